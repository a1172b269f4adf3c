using CalnoVia.Genealogy;

namespace GedSite;

/// <summary>
/// Class FormatDataPersonParent.
/// </summary>
public sealed class FormatDataPersonParent : FormatDataPerson
{
	#region Fields (1) 

	private readonly string _label;

	#endregion Fields 

	#region Constructors (1) 

	/// <summary>
	/// Initializes a new instance of the <see cref="FormatDataPersonParent"/> class.
	/// </summary>
	/// <param name="person">The person.</param>
	/// <param name="name">The name.</param>
	/// <param name="lifespan">The lifespan.</param>
	/// <param name="isPrimary">if set to <c>true</c> is primary.</param>
	/// <param name="showPrimary">if set to <c>true</c> [show primary].</param>
	/// <param name="label">The label.</param>
	public FormatDataPersonParent(Person person, string name, string lifespan, bool isPrimary, bool showPrimary, string label)
		: base(person, name, lifespan, isPrimary, showPrimary)
	{
		RecordType = FormatDataRecordType.PersonParent;
		_label = label;
	}

	#endregion Constructors 

	#region Properties (1) 

	/// <summary>
	/// Gets the label.
	/// </summary>
	/// <value>The label.</value>
	public string Label
	{
		get { return _label; }
	}

	#endregion Properties 
}
