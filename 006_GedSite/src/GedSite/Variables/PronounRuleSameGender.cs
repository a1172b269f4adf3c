using CalnoVia.Genealogy;

namespace GedSite.Variables
{
	/// <summary>
	/// A rule to properly choose the pronoun used when two people of the same gender are mentioned. This rule
	/// presumes that they are mentioned in Subject, Other [, Subject] order.
	/// </summary>
	internal class PronounRuleSameGender : IPronounRule
	{
		public Person GetLastNamed(Person subject, Person current, Person? lastNamed)
		{
			if (current == subject)
				return subject;

			if (lastNamed != subject)
				return current;

			if (current.Gender == subject.Gender)
				return current;

			return subject;
		}

		public bool UsePronoun(Person subject, Person current, Person? lastNamed)
		{
			return subject == current && subject == lastNamed;
		}
	}
}
