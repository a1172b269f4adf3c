using CalnoVia.Genealogy;

namespace GedSite;

/// <summary>
/// Class FormatDataExhibits.
/// </summary>
public sealed class FormatDataExhibits : IFormatData
{
	#region Constructors (1) 

	/// <summary>
	/// Initializes a new instance of the <see cref="FormatDataExhibits"/> class.
	/// </summary>
	/// <param name="section">The exhibit section.</param>
	/// <param name="text">The text.</param>
	/// <param name="primary">if set to <c>true</c> for primary.</param>
	public FormatDataExhibits(FormatDataExhibitsSection section, string? text, PrimaryStatusFilter primary, bool floatContainer)
	{
		Section = section;
		RecordType = FormatDataRecordType.Exhibits;
		Text = text;
		Primary = primary;
		FloatContainer = floatContainer;
	}

	#endregion Constructors 

	#region Methods (1) 

	public string GetContainerClass()
	{
		string cssClass;
		switch (Primary)
		{
			case PrimaryStatusFilter.NonPrimary:
				cssClass = "gs-person-exhibits-non-primary";
				break;
			case PrimaryStatusFilter.Primary:
				cssClass = "gs-person-exhibits-primary";
				break;
			default:
				cssClass = "gs-person-exhibits-both";
				break;
		}
		return cssClass;
	}

	#endregion Methods 

	#region Fields (1) 

	private const string kBaseClass = "gs-person-exhibits-";

	#endregion Fields 

	#region Properties (5) 

	/// <summary>
	/// Gets a value indicating whether the container should float.
	/// </summary>
	/// <value>
	///   <c>true</c> if [float container]; otherwise, <c>false</c>.
	/// </value>
	public bool FloatContainer { get; private set; }

	/// <summary>
	/// Gets an area where exhibits are to appear.
	/// </summary>
	public FormatDataExhibitsSection Section { get; private set; }

	/// <summary>
	/// Gets the record type.
	/// </summary>
	public FormatDataRecordType RecordType { get; private set; }

	/// <summary>
	/// Gets the text.
	/// </summary>
	public string? Text { get; private set; }

	/// <summary>
	/// Gets a value designating whether exhibit is to display with non-primary or primary exhibits.
	/// </summary>
	public PrimaryStatusFilter Primary { get; private set; }

	#endregion Properties 
}
