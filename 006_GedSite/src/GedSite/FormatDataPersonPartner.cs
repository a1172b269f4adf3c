using CalnoVia.Genealogy;

namespace GedSite;

/// <summary>
/// Class FormatDataPersonPartner.
/// </summary>
public sealed class FormatDataPersonPartner : FormatDataPerson
{
	#region Constructors (1) 

	/// <summary>
	/// Initializes a new instance of the <see cref="FormatDataPersonPartner" /> class.
	/// </summary>
	/// <param name="person">The person.</param>
	/// <param name="name">The name.</param>
	/// <param name="lifespan">The lifespan.</param>
	public FormatDataPersonPartner(Person person, string name, string lifespan)
		: base(person, name, lifespan, true, false)
	{
		RecordType = FormatDataRecordType.PersonPartner;
	}

	#endregion Constructors 
}
