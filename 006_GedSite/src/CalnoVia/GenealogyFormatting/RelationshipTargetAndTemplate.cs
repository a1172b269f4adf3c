using CalnoVia.VariableFormatter;

namespace CalnoVia.Genealogy;

/// <summary>
/// One relationship found for a subject: the person the sentence names, the parsed sentence, and
/// the partner through whom the relationship runs (the subject's, or the target's, or neither).
/// </summary>
public class RelationshipTargetAndTemplate
{
	public RelationshipTargetAndTemplate(Person target, List<IEmitter> template, Person? subjectsPartner, Person? targetsPartner)
	{
		Target = target;
		Template = template;
		SubjectsPartner = subjectsPartner;
		TargetsPartner = targetsPartner;
	}

	public Person Target { get; }

	public List<IEmitter> Template { get; }

	/// <summary>The subject's partner who is related to the target.</summary>
	public Person? SubjectsPartner { get; }

	/// <summary>The partner of <see cref="Target"/>, the person chosen as a target, when the subject is related to the target's partner.</summary>
	public Person? TargetsPartner { get; }

	/// <summary>True when the subject's partner is the target itself.</summary>
	public bool IsSamePerson => SubjectsPartner != null && SubjectsPartner == Target;
}
