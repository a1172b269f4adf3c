using System.Collections.Generic;

namespace GedSite;

/// <summary>
/// Format data for a list of citations
/// </summary>
public sealed class FormatDataCitationList : IFormatData
{
	#region Constructors (2) 

	/// <summary>
	/// Initializes a new instance of the <see cref="FormatDataCitationList"/> class.
	/// </summary>
	/// <param name="citations">The citations.</param>
	public FormatDataCitationList(List<FormatDataCitation> citations)
	{
		RecordType = FormatDataRecordType.CitationList;
		Citations = citations;
		EmbedBefore = false;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="FormatDataCitationList"/> class.
	/// </summary>
	/// <param name="citations">The citations.</param>
	/// <param name="embedBefore">if set to <c>true</c> embed list before transform. Mainly useful for FamilySearch.</param>
	public FormatDataCitationList(List<FormatDataCitation> citations, bool embedBefore)
	{
		RecordType = FormatDataRecordType.CitationList;
		Citations = citations;
		EmbedBefore = embedBefore;
	}

	#endregion Constructors 

	#region Properties (3) 

	/// <summary>
	/// Gets the citations.
	/// </summary>
	/// <value>
	/// The citations.
	/// </value>
	public IReadOnlyList<FormatDataCitation> Citations { get; private set; }

	/// <summary>
	/// Gets a value indicating whether to embed list before application of transforms.
	/// </summary>
	/// <value>
	///   <c>true</c> if citation data is embedded in a fieldset before the transform is run; otherwise, <c>false</c>.
	/// </value>
	public bool EmbedBefore { get; private set; }

	/// <summary>
	/// Gets the record type.
	/// </summary>
	/// <value>
	/// The type of the record.
	/// </value>
	public FormatDataRecordType RecordType { get; private set; }

	#endregion Properties 
}
