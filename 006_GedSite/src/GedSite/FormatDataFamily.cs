using System.Collections.Generic;

namespace GedSite;

/// <summary>
/// Family format.
/// </summary>
public sealed class FormatDataFamily : IFormatData
{
	#region Fields (1) 

	private readonly IReadOnlyList<FormatDataPersonChild> _listChildren;
	private readonly FormatDataExhibits _exhibits;
	private string _heading;
	private string _label;
	private string _note;
	private int _number;
	private readonly FormatDataPersonPartner _partner;
	private readonly FormatDataRecordType _recordType;
	private string _value;

	#endregion Fields 

	#region Constructors (1) 

	/// <summary>
	/// Initializes a new instance of the <see cref="FormatDataFamily"/> class.
	/// </summary>
	/// <param name="partner">The spouse.</param>
	/// <param name="children">The children.</param>
	public FormatDataFamily(FormatDataPersonPartner partner, List<FormatDataPersonChild> children, FormatDataExhibits exhibits)
	{
		_recordType = FormatDataRecordType.Family;
		_partner = partner;
		_listChildren = children;
		_exhibits = exhibits;

		Heading = string.Empty;
		Label = string.Empty;
		Note = string.Empty;
		Value = string.Empty;
	}

	#endregion Constructors 

	#region Properties (8) 

	/// <summary>
	/// Gets the children.
	/// </summary>
	public IReadOnlyList<FormatDataPersonChild> Children
	{
		get { return _listChildren; }
	}

	/// <summary>
	/// Gets the exhibits.
	/// </summary>
	/// <value>The exhibits.</value>
	public FormatDataExhibits Exhibits
	{
		get { return _exhibits; }
	}

	/// <summary>
	/// Gets or sets the heading text.
	/// </summary>
	public string Heading
	{
		get { return _heading; }
		set { _heading = value; }
	}

	/// <summary>
	/// Gets or sets the label text.
	/// </summary>
	public string Label
	{
		get { return _label; }
		set { _label = value; }
	}

	/// <summary>
	/// Gets or sets the note text.
	/// </summary>
	public string Note
	{
		get { return _note; }
		set { _note = value; }
	}

	/// <summary>
	/// Gets or sets the ordinal number.
	/// </summary>
	public int Number
	{
		get { return _number; }
		set { _number = value; }
	}

	/// <summary>
	/// Gets the partner.
	/// </summary>
	public FormatDataPersonPartner Partner
	{
		get { return _partner; }
	}

	/// <summary>
	/// Gets the record type.
	/// </summary>
	public FormatDataRecordType RecordType
	{
		get { return _recordType; }
	}

	/// <summary>
	/// Gets or sets the data text.
	/// </summary>
	public string Value
	{
		get { return _value; }
		set { _value = value; }
	}

	#endregion Properties 
}
