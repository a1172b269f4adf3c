namespace GedSite;

/// <summary>
/// Class FormatDataFamilyExplorer.
/// </summary>
public sealed class FormatDataFamilyExplorer : IFormatData
{
	#region Constructors (1) 

	/// <summary>
	/// Initializes a new instance of the <see cref="FormatDataFamilyExplorer"/> class.
	/// </summary>
	/// <param name="personId">The person unique identifier.</param>
	/// <param name="gender">The gender.</param>
	/// <param name="text">The text.</param>
	public FormatDataFamilyExplorer(int personId, char gender, bool showIcon, string? text)
	{
		RecordType = FormatDataRecordType.FamilyExplorer;
		ID = personId;
		Gender = gender;
		ShowIcon = showIcon;
		Text = text;
	}

	#endregion Constructors 

	#region Properties (5) 

	/// <summary>
	/// Gets the gender.
	/// </summary>
	/// <value>The gender.</value>
	public char Gender { get; private set; }

	/// <summary>
	/// Gets the person unique identifier.
	/// </summary>
	/// <value>The person unique identifier.</value>
	public int ID { get; private set; }

	/// <summary>
	/// Gets the record type.
	/// </summary>
	/// <value>The type of the record.</value>
	public FormatDataRecordType RecordType { get; private set; }

	/// <summary>
	/// Gets a value indicating whether [show icon].
	/// </summary>
	/// <value><c>true</c> if [show icon]; otherwise, <c>false</c>.</value>
	public bool ShowIcon { get; private set; }

	/// <summary>
	/// Gets the text.
	/// </summary>
	/// <value>The text.</value>
	public string? Text { get; private set; }

	#endregion Properties 
}
