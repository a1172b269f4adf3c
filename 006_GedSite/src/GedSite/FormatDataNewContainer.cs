namespace GedSite;

/// <summary>
/// Class FormatDataNewContainer.
/// </summary>
internal sealed class FormatDataNewContainer : IFormatData
{
	#region Properties (2) 

	/// <summary>
	/// Gets a value indicating whether [open new container].
	/// </summary>
	/// <value><c>true</c> if [open new container]; otherwise, <c>false</c>.</value>
	public bool OpenNewContainer { get => true; }

	/// <summary>
	/// Gets the type of the record.
	/// </summary>
	/// <value>The type of the record.</value>
	public FormatDataRecordType RecordType { get; private set; }

	#endregion Properties 
}
