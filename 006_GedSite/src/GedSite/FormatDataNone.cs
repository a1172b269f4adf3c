namespace GedSite;

/// <summary>
/// None format.
/// </summary>
public sealed class FormatDataNone : IFormatData
{
	#region Properties (1) 

	/// <summary>
	/// Gets the record type.
	/// </summary>
	public FormatDataRecordType RecordType { get; private set; }

	#endregion Properties 
}
