using CalnoVia.Genealogy;

namespace GedSite.Variables;

/// <summary>
/// A rule that always uses pronouns for this subject except for the first occurrence. This
/// presumes it is the first name mentioned in a set of people.
/// </summary>
internal class PronounRuleAlwaysExceptFirst : IPronounRule
{
	public Person? GetLastNamed(Person subject, Person current, Person? lastNamed)
	{
		if (lastNamed is null && current != subject)
			return null;

		return subject;
	}

	public bool UsePronoun(Person subject, Person current, Person? lastNamed)
	{
		return lastNamed is not null && subject == current;
	}
}
