using CalnoVia.Genealogy;

namespace GedSite;

/// <summary>
/// Participant format.
/// </summary>
public sealed class FormatDataParticipant : IFormatData
{
	#region Constructors (2) 

	/// <summary>
	/// Initializes a new instance of the <see cref="FormatDataParticipant"/> class.
	/// </summary>
	/// <param name="person">The person.</param>
	/// <param name="isPrimary">if set to <c>true</c> the Participant is a primary member of the Family.</param>
	/// <param name="isPrincipal">if set to <c>true</c> the Participant is a principal member of the family.</param>
	/// <param name="role">The role.</param>
	public FormatDataParticipant(FormatDataPerson person, bool isPrimary, bool isPrincipal, string role)
	{
		RecordType = FormatDataRecordType.Participant;
		Person = person;
		IsPrimary = isPrimary;
		IsPrincipal = isPrincipal;
		Role = role;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="FormatDataParticipant"/> class.
	/// </summary>
	/// <param name="person">The person.</param>
	/// <param name="participant">The participant.</param>
	public FormatDataParticipant(FormatDataPerson person, Participant participant)
	{
		RecordType = FormatDataRecordType.Participant;
		Person = person;
		IsPrimary = participant.IsPrimary;
		IsPrincipal = participant.IsPrincipal;
		Role = participant.Role;
	}

	#endregion Constructors 

	#region Properties (5) 

	/// <summary>
	/// Gets a value indicating whether [is primary].
	/// </summary>
	/// <value><c>true</c> if [is primary]; otherwise, <c>false</c>.</value>
	public bool IsPrimary { get; private set; }

	/// <summary>
	/// Gets a value indicating whether [is principal].
	/// </summary>
	/// <value><c>true</c> if [is principal]; otherwise, <c>false</c>.</value>
	public bool IsPrincipal { get; private set; }

	/// <summary>
	/// Gets the person.
	/// </summary>
	/// <value>The person.</value>
	public FormatDataPerson Person { get; private set; }

	/// <summary>
	/// Gets the record type.
	/// </summary>
	/// <value>The type of the record.</value>
	public FormatDataRecordType RecordType { get; private set; }

	/// <summary>
	/// Gets the role.
	/// </summary>
	/// <value>The role.</value>
	public string Role { get; private set; }

	#endregion Properties 
}
