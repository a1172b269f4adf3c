namespace GedSite;

/// <summary>
/// Class FormatDataField.
/// </summary>
public sealed class FormatDataField : IFormatData
{
	#region Constructors (1) 

	/// <summary>
	/// Initializes a new instance of the <see cref="FormatDataField"/> class.
	/// </summary>
	/// <param name="label">The label.</param>
	/// <param name="value">The value.</param>
	/// <param name="cssClass">The CSS class.</param>
	/// <param name="openNewContainer">True to open new container.</param>
	public FormatDataField(string? label, string value, string? cssClass, bool openNewContainer)
	{
		RecordType = FormatDataRecordType.Field;
		Label = label;
		Value = value;
		CssClass = cssClass;
		OpenNewContainer = openNewContainer;
	}

	#endregion Constructors 

	#region Properties (4) 

	/// <summary>
	/// Gets the CSS class.
	/// </summary>
	public string? CssClass { get; }

	/// <summary>
	/// Gets the label.
	/// </summary>
	public string? Label { get; }

	/// <summary>
	/// Gets a value indicating whether [open new container].
	/// </summary>
	/// <value><c>true</c> if [open new container]; otherwise, <c>false</c>.</value>
	public bool OpenNewContainer { get; }

	/// <summary>
	/// Gets the type of the record.
	/// </summary>
	public FormatDataRecordType RecordType { get; }

	/// <summary>
	/// Gets the value.
	/// </summary>
	public string Value { get; }

	#endregion Properties 
}
