/*
 * Base for variables that render one value per participant: subclasses supply GetPersonValue, and
 * this class joins the values into context.StringBuilder. The constructor caches the dispatcher,
 * the variable context, its person filter and the list punctuation strings. OneParticipant and
 * MultipleParticipants report whether anything was written. GetLinkedName gives subclasses one way
 * to wrap a name in a person link and add the trailing marker.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
	internal abstract class PersonValueHandler: IVariableHandler
	{
		protected VariableDispatcher dispatcher;

		protected VariableContext variableContext;

		protected PersonFilter personFilter;

		private readonly string _punctuationBetweenItems;

		private readonly string _conjunctionForTwoItems;

		private readonly string _conjunctionForMoreItems;

		private bool _includePrefix;

		private const string kLinkFormat = "<a href=\"{0}\">{1}</a>";

		public PersonValueHandler(FormatterContext context, string parameters)
		{
			// Subclasses may replace Handler, for example with the dispatcher, to redirect
			// callers.
			Handler                     = this;
			dispatcher                  = context.VariableDispatcher as VariableDispatcher;
			variableContext             = context.AppContext as VariableContext;
			personFilter                = variableContext.OutputContext.PersonFilter;
			_punctuationBetweenItems    = dispatcher.GetStringsValue("strings-sentences.punctuation-between-items");
			_conjunctionForTwoItems     = dispatcher.GetStringsValue("strings-sentences.conjunction-two-items");
			_conjunctionForMoreItems    = dispatcher.GetStringsValue("strings-sentences.conjunction-more-items");
		}

		public IVariableHandler Handler {
			get; protected set;
		}

		public bool IncludePrefix {
			[System.Diagnostics.DebuggerStepThrough]
			get {
				return _includePrefix;
			}
			set {
				_includePrefix = value;
			}
		}

		/// <summary>
		/// Always false; output goes through the participant methods.
		/// </summary>
		public bool Emit(FormatterContext context, string parameters)
		{
			return false;
		}

		public virtual bool MultipleParticipants(FormatterContext context, List<Participant> participants )
		{
			// Empty values are dropped first, so separators are chosen from the count of non-empty
			// values only.
			var participantList = new List<string>();
			var stringBuilder = context.StringBuilder;
			foreach( var participant in participants )
			{
				string personValue = GetPersonValue(context, participant );
				if( personValue.Length > 0 )
				{
					participantList.Add( personValue );
				}
			}
			// One leading space separates the list from preceding text when a prefix is requested.
			if( participantList.Count > 0 && IncludePrefix )
			{
				stringBuilder.Append( ' ' );
			}
			for( int i = 0; i < participantList.Count; i++ )
			{
				if( i != 0 )
				{
					// Two items give A, the two-item conjunction, then B. Three give A, the
					// punctuation, B, the more-items conjunction, then C.
					if( i == participantList.Count - 1 && participantList.Count == 2 )
					{
						AppendConjunction( stringBuilder, _conjunctionForTwoItems );
					}
					else if( i == participantList.Count - 1 )
					{
						AppendConjunction( stringBuilder, _conjunctionForMoreItems );
					}
					else if( i < participantList.Count - 1 )
					{
						AppendConjunction( stringBuilder, _punctuationBetweenItems );
					}
				}
				stringBuilder.Append( participantList[i] );
			}
			if( participantList.Count > 0 )
			{
				stringBuilder.ConditionalAppend( '\u0003' );
			}
			return participantList.Count > 0;
		}

		private static void AppendConjunction( StringBuilder sb, string conjunction )
		{
			// If the builder ends in a comma, such as the one FinishName adds after "Smith, John",
			// and the conjunction starts with one, the builder's comma is dropped so only one
			// remains. The index is in range because an item is always appended before any
			// conjunction.
			if( sb[sb.Length - 1] == ',' && conjunction.Length > 0 && conjunction[0] == ',' )
			{
				sb.Length--;
			}
			sb.Append( conjunction );
		}

		public virtual bool OneParticipant(FormatterContext context, Participant participant)
		{
			var stringBuilder = context.StringBuilder;
			var personValue = GetPersonValue(context, participant);
			if( personValue.Length > 0 )
			{
				if( IncludePrefix )
				{
					stringBuilder.Append( ' ' );
				}
				stringBuilder.Append( personValue );
				return true;
			}
			return false;
		}

		public virtual bool ZeroParticipants(FormatterContext context)
		{
			// With no participants nothing is written and false is returned.
			return false;
		}

		public abstract string GetPersonValue( FormatterContext context, Participant participant );

		protected string GetLinkedName(FormatterContext context, Participant participant, string name )
		{
			// Empty names return unchanged, without link or marker.
			if( name.IsNullOrEmpty() )
			{
				return name;
			}

			var outputContext = variableContext.OutputContext;
			// A link needs person links enabled and the optional-link rule to accept the person.
			// An empty href leaves the name as plain text.
			if( !outputContext.NoPersonLinks && ShouldMakeNameALink(outputContext, participant.Person ) )
			{
				var href = outputContext.PersonLink.GetHRef( outputContext.CurrentPersonPage, participant.Person.ID );
				if( !string.IsNullOrEmpty( href ) )
				{
					name = string.Format( kLinkFormat, href, name );
				}
			}
			// The marker is appended whether or not a link was made.
			return name.ConditionalAppend( '\u0003' );
		}

		private static bool ShouldMakeNameALink(OutputContext outputContext, Person person)
		{
			return outputContext.OptionalNameLink.PersonShouldBeLinked( person );
		}
	}
}
