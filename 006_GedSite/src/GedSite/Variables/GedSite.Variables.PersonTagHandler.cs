/*
 * Shows a person's birth or death event through a tag-variable handler built from this variable's
 * parameters. The suffix of the current code picks birth or death at construction. GetPersonValue
 * checks the person filter for the details area, then passes the event to the child handler.
 */
using CalnoVia.Genealogy;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
	internal sealed class PersonTagHandler: PersonValueHandler
	{
		private readonly TagValueHandler childHandler;

		private readonly TagGetter tagGetter;

		public PersonTagHandler(FormatterContext context, string parameters ): base( context, parameters )
		{
			var currentCode = context.CurrentCode;
			if( currentCode.EndsWith( ">PB" ) )
			{
				tagGetter = GetPrimaryBirth;
			}
			else if( currentCode.EndsWith( ">PD" ) )
			{
				tagGetter = GetPrimaryDeath;
			}
			if( string.IsNullOrEmpty( parameters ) )
			{
				// With no parameters the child code becomes "T>D".
				parameters = "D";
			}
			var handler = context.VariableDispatcher.GetItemHandler( context, "T>" + parameters );
			childHandler = handler as TagValueHandler;
			// When the dispatcher returns something other than a tag handler, Handler points at
			// the dispatcher so callers go there instead of using this object.
			if( childHandler == null )
			{
				Handler = context.VariableDispatcher;
			}
		}

		public override string GetPersonValue(FormatterContext context, Participant participant)
		{
			TagEvent tag = null;
			if( ShowBirthOrDeath( participant ) )
			{
				tag = tagGetter( participant.Person );
			}
			if( tag != null )
			{
				// The prefix setting is copied on each call, so the child uses whatever the caller
				// set on this handler.
				childHandler.IncludePrefix = IncludePrefix;
				return childHandler.GetTagValue( context, participant, tag );
			}
			return string.Empty;
		}

		private bool ShowBirthOrDeath(Participant participant)
		{
			return personFilter.ShowPersonByArea( participant.Person, PersonFilterArea.Details );
		}

		private TagEvent GetPrimaryBirth(Person person)
		{
			return person.Birth;
		}

		private TagEvent GetPrimaryDeath(Person person)
		{
			return person.Death;
		}

		private delegate TagEvent TagGetter( Person person );
	}
}
