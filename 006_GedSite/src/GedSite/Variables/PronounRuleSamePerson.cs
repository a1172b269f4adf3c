using CalnoVia.Genealogy;

namespace GedSite.Variables;

/// <summary>
/// Represents a rule to determine when to use a pronoun. This rule uses a pronoun when
/// the person listed is the same person who was named last.
/// </summary>
internal class PronounRuleSamePerson : IPronounRule
{
	public Person GetLastNamed(Person subject, Person current, Person? lastNamed)
	{
		return current;
	}

	public bool UsePronoun(Person subject, Person current, Person? lastNamed)
	{
		return subject == current && subject == lastNamed;
	}
}
