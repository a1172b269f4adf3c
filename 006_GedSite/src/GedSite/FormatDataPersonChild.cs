using CalnoVia.Genealogy;

namespace GedSite;

/// <summary>
/// Child of family format.
/// </summary>
public sealed class FormatDataPersonChild : FormatDataPerson
{
	#region Fields (3) 

	private readonly bool _hasChildren;
	private readonly string _label;
	private readonly int _number;

	#endregion Fields 

	#region Constructors (1) 

	/// <summary>
	/// Initializes a new instance of the <see cref="FormatDataPersonChild"/> class.
	/// </summary>
	/// <param name="participant">The participant.</param>
	/// <param name="name">The name.</param>
	/// <param name="lifespan">The lifespan.</param>
	/// <param name="isPrimary">if set to <c>true</c> is primary.</param>
	/// <param name="showPrimary">if set to <c>true</c> show primary.</param>
	/// <param name="number">The ordinal number.</param>
	/// <param name="hasChildren">if set to <c>true</c> the person has children.</param>
	/// <param name="label">The label.</param>
	public FormatDataPersonChild(Participant participant, string name, string lifespan, bool isPrimary, bool showPrimary, int number, bool hasChildren, string label)
		: base(participant.Person!, name, lifespan, isPrimary, showPrimary)
	{
		RecordType = FormatDataRecordType.PersonChild;
		_number = number;
		_hasChildren = hasChildren;
		_label = label;
	}

	#endregion Constructors 

	#region Properties (3) 

	/// <summary>
	/// Gets a value indicating whether this instance has children.
	/// </summary>
	/// <value><c>true</c> if this instance has children; otherwise, <c>false</c>.</value>
	public bool HasChildren
	{
		get { return _hasChildren; }
	}

	/// <summary>
	/// Gets the label.
	/// </summary>
	/// <value>The label.</value>
	public string Label
	{
		get { return _label; }
	}

	/// <summary>
	/// Gets the number.
	/// </summary>
	/// <value>The number.</value>
	public int Number
	{
		get { return _number; }
	}

	#endregion Properties 
}
