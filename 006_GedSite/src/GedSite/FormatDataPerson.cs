using CalnoVia.Genealogy;
using System.Diagnostics;

namespace GedSite;

/// <summary>
/// Person format.
/// </summary>
[DebuggerDisplay("{Name}")]
public class FormatDataPerson : IFormatData
{
	private string _prefix;
	private bool _showPrefix;

	#region Constructors (1) 

	/// <summary>
	/// Initializes a new instance of the <see cref="FormatDataPerson" /> class.
	/// </summary>
	/// <param name="person">The person.</param>
	/// <param name="name">The name.</param>
	/// <param name="lifespan">The lifespan.</param>
	/// <param name="isPrimary">if set to <c>true</c> the person is a primary member of the family.</param>
	/// <param name="showPrimary">if set to <c>true</c> [show primary].</param>
	public FormatDataPerson(Person person, string name, string lifespan, bool isPrimary, bool showPrimary = false)
	{
		RecordType = FormatDataRecordType.Person;
		ID = person.ID;
		Name = name;
		Gender = person.Gender;
		Lifespan = lifespan;
		Living = person.Living;
		IsPrimary = isPrimary;
		ShowPrimary = showPrimary;
		Prefix = "";
		ShowPrefix = false;
	}

	#endregion Constructors 

	#region Properties (10) 

	/// <summary>
	/// Gets the gender.
	/// </summary>
	/// <value>The gender.</value>
	public char Gender { get; private set; }

	/// <summary>
	/// Gets the i d.
	/// </summary>
	/// <value>The i d.</value>
	public int ID { get; private set; }

	/// <summary>
	/// Gets a value indicating whether this instance is primary.
	/// </summary>
	/// <value><c>true</c> if this instance is primary; otherwise, <c>false</c>.</value>
	public bool IsPrimary { get; private set; }

	/// <summary>
	/// Gets the lifespan.
	/// </summary>
	/// <value>The lifespan.</value>
	public string Lifespan { get; private set; }

	/// <summary>
	/// Gets a value indicating whether this <see cref="FormatDataPerson"/> is living.
	/// </summary>
	/// <value><c>true</c> if living; otherwise, <c>false</c>.</value>
	public bool Living { get; private set; }

	/// <summary>
	/// Gets the name.
	/// </summary>
	/// <value>The name.</value>
	public string Name { get; protected set; }

	/// <summary>
	/// Gets or sets the prefix.
	/// </summary>
	/// <value>The prefix.</value>
	public string Prefix
	{
		get { return _prefix; }
		set { _prefix = value; }
	}

	/// <summary>
	/// <c>true</c> to show prefix; otherwise, <c>false</c>.
	/// </summary>
	public bool ShowPrefix
	{
		get { return _showPrefix; }
		set { _showPrefix = value; }
	}

	/// <summary>
	/// Gets a value indicating whether [show primary].
	/// </summary>
	/// <value><c>true</c> if [show primary]; otherwise, <c>false</c>.</value>
	public bool ShowPrimary { get; private set; }

	public FormatDataRecordType RecordType { get; protected set; }

	#endregion Properties 
}
