/*
 * Emits a possessive pronoun for a variable's participants, bypassing the base class's joining of
 * per-person values. Female, male, multiple and unknown forms are looked up once in the strings
 * resources. With a parameter string of exactly CAPS in any case, each form gets a capital first
 * letter. A single participant gets the form for its gender code. Any group gets the multiple
 * form. The chosen text goes through the context transforms and is appended to the builder.
 */
using System.Collections.Generic;
using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
	internal sealed class PersonPossessivePronounHandler: PersonValueHandler
	{
		private const string kParameterCaps = "CAPS";

		private readonly string _pronounFemale;

		private readonly string _pronounMale;

		private readonly string _pronounMultiple;

		private readonly string _pronounUnknown;

		public PersonPossessivePronounHandler( FormatterContext context, string parameters ): base( context, parameters )
		{
			var varDispatcher = context.VariableDispatcher as VariableDispatcher;
			_pronounFemale = varDispatcher.GetStringsValue( "strings-pronouns.possessive-pronoun-female" );
			_pronounMale = varDispatcher.GetStringsValue( "strings-pronouns.possessive-pronoun-male" );
			_pronounMultiple = varDispatcher.GetStringsValue( "strings-pronouns.possessive-pronoun-multiple" );
			_pronounUnknown = varDispatcher.GetStringsValue( "strings-pronouns.possessive-pronoun-unknown" );
			if( parameters.EqualsIgnoreCase(kParameterCaps) )
			{
				_pronounFemale = _pronounFemale.CapitalizeFirstLetter();
				_pronounMale = _pronounMale.CapitalizeFirstLetter();
				_pronounMultiple = _pronounMultiple.CapitalizeFirstLetter();
				_pronounUnknown = _pronounUnknown.CapitalizeFirstLetter();
			}
		}

		public override bool MultipleParticipants(FormatterContext context, List<Participant> participants)
		{
			context.StringBuilder.Append( context.Transforms.Apply( _pronounMultiple ) );
			return true;
		}

		public override bool OneParticipant(FormatterContext context, Participant participant)
		{
			// 'F' and 'M' select their forms; every other gender code falls to the unknown form.
			var text = (participant.Person.Gender) switch
			{
				'F' => _pronounFemale,
				'M' => _pronounMale,
				_ => _pronounUnknown,
			};
			context.StringBuilder.Append( context.Transforms.Apply( text ) );
			return true;
		}

		/// <summary>
		/// Unused by the two overrides above, and yields empty text.
		/// </summary>
		public override string GetPersonValue(FormatterContext context, Participant participant)
		{
			return string.Empty;
		}
	}
}
