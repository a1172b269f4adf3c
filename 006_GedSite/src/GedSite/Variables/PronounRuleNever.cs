using CalnoVia.Genealogy;

namespace GedSite.Variables;

/// <summary>
/// Represents a rule to determine when to use a pronoun. This rule never uses a pronoun.
/// </summary>
internal class PronounRuleNever : IPronounRule
{
	public Person GetLastNamed(Person subject, Person current, Person? lastNamed)
	{
		return current;
	}

	public bool UsePronoun(Person subject, Person current, Person? lastNamed)
	{
		return false;
	}
}
