namespace CalnoVia.Genealogy.Criteria;

/// <summary>A condition on a person, or on one of a person's tags.</summary>
public abstract class CriteriaTerm
{
	/// <summary>Whether the person meets the condition; a condition on tags is met when one of the person's tags meets it.</summary>
	public bool Evaluate(Person person) => Evaluate(person, null);

	/// <summary>Whether the person and the tag meet the condition; without a tag, as <see cref="Evaluate(Person)"/>.</summary>
	public abstract bool Evaluate(Person person, Tag? tag);
}
