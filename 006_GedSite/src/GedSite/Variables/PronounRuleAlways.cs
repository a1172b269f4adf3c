using CalnoVia.Genealogy;

namespace GedSite.Variables;

/// <summary>
/// Represents a rule to determine when to use a pronoun. This rule always uses a pronoun and does so for all occurrences.
/// </summary>
internal class PronounRuleAlways : IPronounRule
{
	public Person GetLastNamed(Person subject, Person current, Person? lastNamed)
	{
		return current;
	}

	public bool UsePronoun(Person subject, Person current, Person? lastNamed)
	{
		return subject == current;
	}
}
