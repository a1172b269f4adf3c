namespace GedSite;

/// <summary>
/// Heading format.
/// </summary>
public sealed class FormatDataHeading : IFormatData
{
	#region Constructors (3) 

	/// <summary>
	/// Initializes a new instance of the <see cref="FormatDataHeading"/> class.
	/// </summary>
	/// <param name="text">The text.</param>
	public FormatDataHeading(string text)
		: this(text, string.Empty, "h3")
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="FormatDataHeading"/> class.
	/// </summary>
	/// <param name="text">The text.</param>
	/// <param name="cssClass">The CSS class.</param>
	public FormatDataHeading(string text, string cssClass)
		: this(text, cssClass, "h3")
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="FormatDataHeading"/> class.
	/// </summary>
	/// <param name="text">The text.</param>
	/// <param name="cssClass">The class.</param>
	/// <param name="element">The element.</param>
	public FormatDataHeading(string text, string cssClass, string element)
	{
		RecordType = FormatDataRecordType.Heading;
		CssClass = cssClass;
		Element = element;
		Text = text;
	}

	#endregion Constructors 

	#region Properties (4) 

	/// <summary>
	/// Gets the CSS class to be used with the element.
	/// </summary>
	public string CssClass { get; private set; }

	/// <summary>
	/// Gets the element for the heading.
	/// </summary>
	public string Element { get; private set; }

	/// <summary>
	/// Gets the record type.
	/// </summary>
	public FormatDataRecordType RecordType { get; private set; }

	/// <summary>
	/// Gets the text for the heading.
	/// </summary>
	public string Text { get; private set; }

	#endregion Properties 
}
