using System.Collections.Generic;

namespace GedSite;

/// <summary>
/// Class FormatDataParentSection.
/// </summary>
public sealed class FormatDataParentSection : IFormatData
{
	#region Constructors (1) 

	/// <summary>
	/// Initializes a new instance of the <see cref="FormatDataParentSection"/> class.
	/// </summary>
	/// <param name="parents">The parents.</param>
	/// <param name="exhibits">The Exhibits</param>
	public FormatDataParentSection(List<FormatDataPersonParent> parents, FormatDataExhibits exhibits)
	{
		RecordType = FormatDataRecordType.ParentSection;
		Parents = parents;
		Exhibits = exhibits;
	}

	#endregion Constructors 

	#region Properties (3) 

	/// <summary>
	/// Gets the exhibits.
	/// </summary>
	/// <value>The exhibits.</value>
	public FormatDataExhibits Exhibits { get; private set; }

	/// <summary>
	/// Gets the parents.
	/// </summary>
	public IReadOnlyList<FormatDataPersonParent> Parents { get; private set; }

	/// <summary>
	/// Gets the record type.
	/// </summary>
	public FormatDataRecordType RecordType { get; private set; }

	#endregion Properties 
}
