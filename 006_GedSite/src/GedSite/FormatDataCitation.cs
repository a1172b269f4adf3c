namespace GedSite;

/// <summary>
/// Citation that contains the details for a citation
/// </summary>
public sealed class FormatDataCitation : IFormatData
{
	#region Constructors (1) 

	/// <summary>
	/// Initializes a new instance of the <see cref="FormatDataCitation"/> class.
	/// </summary>
	/// <param name="sourceId">The ID of the source.</param>
	/// <param name="text">The text for the citation</param>
	/// <param name="target">The citation target reference. Uses the format "sxxx#anchor"</param>
	public FormatDataCitation(int sourceId, string text, string target)
	{
		RecordType = FormatDataRecordType.Citation;
		ID = sourceId;
		Text = text;
		Target = target;
	}

	#endregion Constructors 

	#region Properties (4) 

	/// <summary>
	/// Gets the ID of the source.
	/// </summary>
	public int ID { get; private set; }

	/// <summary>
	/// Gets the record type.
	/// </summary>
	public FormatDataRecordType RecordType { get; private set; }

	/// <summary>
	/// Gets the target reference for the citation
	/// </summary>
	public string Target { get; private set; }

	/// <summary>
	/// Gets the text of the citation.
	/// </summary>
	public string Text { get; private set; }

	#endregion Properties 
}
