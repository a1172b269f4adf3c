/*
 * Returns the surname part of the person's own primary name, ignoring any name set on the
 * participant.
 */
using CalnoVia.Genealogy;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
	internal sealed class PersonSurnameHandler: PersonValueHandler
	{
		public PersonSurnameHandler( FormatterContext context, string parameters ): base( context, parameters )
		{
		}

		public override string GetPersonValue(FormatterContext context, Participant participant)
		{
			return participant.Person.Name.Parts["Surname"];
		}
	}
}
