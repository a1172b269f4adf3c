/*
 * Picks one of a person's names by 1-based position and renders it through an inner name or
 * tag-label handler. The constructor reads an optional leading index and builds the inner handler
 * from the remaining parameters. GetPersonValue finds the tag, sets it as the Name of a cloned
 * participant, and hands that clone to the inner handler.
 */
using System;
using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
	internal sealed class PersonNameListHandler: PersonValueHandler
	{
		private const string kOptionName = "N";

		private const string kOptionTagLabel = "TL";

		/// <summary>
		/// Stays 0 when the first code is not a number; GetTag then never matches, and the value is
		/// empty.
		/// </summary>
		private readonly int _index;

		private readonly TagValueHandler _tagLabelHandler;

		private readonly PersonValueHandler _nameHandler;

		public PersonNameListHandler( FormatterContext context, string parameters ): base( context, parameters )
		{
			if( parameters.Length > 0 )
			{
				var newParameters = new CodeAndParameters( parameters );
				if( int.TryParse( newParameters.Code, out int index ) )
				{
					_index = index;
				}
				// The first code is consumed whether or not it parsed as a number.
				parameters = newParameters.Parameters;
			}

			// Compares the whole remaining text, so only an exact "TL" (in any case) picks the tag
			// label. Empty, "N" or anything else goes to PersonNameHandler, which ignores "N".
			switch( parameters.ToUpper() )
			{
			case kOptionTagLabel:
				var handler = new TagLabelHandler( context, parameters );
				_tagLabelHandler = handler.Handler as TagValueHandler;
				break;
			case kOptionName:
			default:
				var nameHandler = new PersonNameHandler( context, parameters );
				_nameHandler = nameHandler.Handler as PersonValueHandler;
				break;
			}
		}

		#region Handler Methods

		public override string GetPersonValue(FormatterContext context, Participant participant)
		{
			var tag = GetTag( participant.Person, _index );
			if( tag == null )
			{
				return string.Empty;
			}

			// The clone carries the tag as its Name, which the name getters use in place of
			// Person.Name.
			participant = participant.Clone( participant.Code );
			participant.Name = tag;

			if( _nameHandler != null )
			{
				return _nameHandler.GetPersonValue( context, participant );
			}
			if( _tagLabelHandler != null )
			{
				return _tagLabelHandler.GetTagValue( context, participant, participant.Name );
			}
			return string.Empty;
		}

		#endregion

		#region Private

		private static TagName  GetTag(Person person, int index)
		{
			// Index 1 is the primary name. Higher indexes count the other name tags in order,
			// skipping any equal to the primary, so index 2 is the first such tag.
			if( index == 1 )
			{
				return person.Name;
			}

			var count = 1;
			for( int i = 0; i < person.Tags.Count; i++ )
			{
				if( person.Tags[i] is TagName tag && !tag.Equals( person.Name ) )
				{
					++count;
					if( count == index )
					{
						return tag;
					}
				}
			}
			return null;
		}

		#endregion
	}
}
