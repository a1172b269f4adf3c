/*
 * Renders a person's name, or a pronoun in its place, for one participant of a template variable.
 * The constructor parses colon-separated option codes once and settles on one NameGetter delegate,
 * plus an optional formatter, part names and flags. GetPersonValue calls that delegate, then
 * updates the shared last-named person that the pronoun rule reads on later calls. Most getters
 * end by optionally linking the text and adding a possessive suffix. The full-name getters may add
 * a trailing comma instead of the suffix.
 */
using System.Collections.Generic;
using System.Text;
using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
	internal sealed class PersonNameHandler: PersonValueHandler
	{
		/// <summary>
		/// When the current code ends with this alias (in any case), it behaves as if NP had been
		/// appended to the parameters.
		/// </summary>
		private const string kAliasNoPronoun = ">NP";

		private const char kComma = ',';

		private const string kPossessiveSuffix = "'s";

		private const string kParameterCasual = "CASUAL";

		private const string kParameterFirst = "FIRST";

		private const string kParameterFullNick = "FULLNICK";

		private const string kParameterFullUsed = "FULLUSED";

		private const string kParameterIgnoreN = "N";

		private const string kParameterMiddleInitials = "MI";

		private const string kParameterMiddle = "MIDDLE";

		private const string kParameterNameUsed = "NAMEUSED";

		private const string kParameterNickname = "NICKNAME";

		private const string kParameterNoLink = "NL";

		private const string kParameterNoPronoun = "NP";

		private const string kParameterNoSuffix = "NS";

		private const string kParameterPossessive = "POSS";

		private const string kParameterS = "S";

		private const string kParameterSurname = "SURNAME";

		private const string kParameterSurnameFirst = "SF";

		private readonly bool _addPossessive;

		/// <summary>
		/// Stays null unless MI, FULLNICK, FULLUSED or SF is given.
		/// </summary>
		private readonly INameFormat _formatter;

		/// <summary>
		/// Chosen once by the constructor, and the last getter-selecting option wins. A non-empty
		/// part list replaces it with GetNameParts.
		/// </summary>
		private readonly NameGetter _getName;

		/// <summary>
		/// Name part read by the nickname, name-used and full-given-part getters: either "Nickname"
		/// or "NameUsed".
		/// </summary>
		private readonly string _partName;

		// Options
		private readonly bool _isCasual;

		private readonly bool _noLink;

		/// <summary>
		/// Part codes from FIRST, MIDDLE, S and unrecognised codes, kept in parameter order; the
		/// output follows that order.
		/// </summary>
		private readonly List<string> _partNames;

		// Pronouns
		private readonly string _pronounMale;

		private readonly string _pronounFemale;

		private readonly string _pronounUnknown;

		private readonly IPronounRule _pronounRule;

		/// <summary>
		/// Not readonly because GetPersonValue clears it during comparisons; NS clears it at
		/// construction.
		/// </summary>
		private bool _addComma;

		public PersonNameHandler( FormatterContext context, string parameters ): base( context, parameters )
		{
			Handler = this;

			var names = new List<string>();

			if( context.CurrentCode.EndsWithIgnoreCase( kAliasNoPronoun ) )
			{
				parameters = parameters.AppendWithDelimiter( ':', kParameterNoPronoun );
			}

			_pronounRule = variableContext.PronounRule;
			// The default is full name or pronoun, and later options may replace it.
			_getName = GetNameFullOrPronoun;
			_addComma = true;

			// Remembers MI so that a formatter created by a later FULLNICK, FULLUSED or SF still
			// uses middle initials. For example, "MI:SF" keeps initials; with "SF:MI", MI sets
			// them on the existing SF formatter.
			var middleinitials = false;

			// Each pass splits off the first code with CodeAndParameters and continues on the
			// remainder until nothing is left.
			while( parameters.Length > 0 )
			{
				var newParameters = new CodeAndParameters( parameters );
				switch( newParameters.Code )
				{
				// "N" is accepted and ignored, so the list handler can pass it through and get the
				// default name.
				case kParameterIgnoreN:
					break;

				case kParameterCasual:
					// Casual mode uses the nickname, or the first given piece, and returns it with
					// no link and no possessive.
					_isCasual = true;
					_getName = GetNamePartOrFirst;
					_partName = "Nickname";
					// Each getter-selecting option discards part codes gathered so far, so only
					// parts after the last such option count. For example, "FIRST:NICKNAME" yields
					// the nickname, while "NICKNAME:FIRST" yields the FIRST part.
					names.Clear();
					break;

				case kParameterFirst:
					names.Add( kParameterFirst );
					break;

				case kParameterFullNick:
					_formatter = new FormatNameStandard { UseMiddleInitials = middleinitials };
					_getName = GetNameFullGivenPart;
					_partName = "Nickname";
					names.Clear();
					break;

				case kParameterFullUsed:
					_formatter = new FormatNameStandard { UseMiddleInitials = middleinitials };
					_getName = GetNameFullGivenPart;
					_partName = "NameUsed";
					names.Clear();
					break;

				case kParameterMiddle:
					names.Add( kParameterMiddle );
					break;

				case kParameterMiddleInitials:
					// Reuses an existing formatter, so an MI placed after SF keeps the
					// surname-first formatter.
					if( _formatter == null )
					{
						_formatter = new FormatNameStandard();
					}
					_formatter.UseMiddleInitials = true;
					middleinitials = true;
					break;

				case kParameterNameUsed:
					_getName = GetNamePartOrFirst;
					_partName = "NameUsed";
					names.Clear();
					break;

				case kParameterNickname:
					_getName = GetNamePartOrFirst;
					_partName = "Nickname";
					names.Clear();
					break;

				case kParameterNoLink:
					_noLink = true;
					break;

				case kParameterNoSuffix:
					_addComma = false;
					break;

				case kParameterNoPronoun:
					// NP only matters while the pronoun path is still selected; the other getters
					// never produce pronouns.
					if( _getName == GetNameFullOrPronoun )
					{
						_getName = GetNameFull;
					}
					break;

				case kParameterPossessive:
					_addPossessive = true;
					break;

				case kParameterS:
					names.Add( kParameterSurname );
					break;

				case kParameterSurnameFirst:
					_formatter = new FormatNameSurnameFirst { UseMiddleInitials = middleinitials };
					_getName = GetNameSurnameFirst;
					names.Clear();
					break;

				default:
					// Any unrecognised code is treated as a key looked up directly in the name's
					// parts.
					names.Add( newParameters.Code );
					break;
				}

				parameters = newParameters.Parameters;
			}

			// A part list overrides whatever getter the options chose.
			if( names.Count > 0 )
			{
				_partNames = names;
				_getName = GetNameParts;
			}
			else
			{
				// Pronoun substitution also needs the output setting; without it the plain full
				// name is used.
				if( _getName == GetNameFullOrPronoun )
				{
					if( !variableContext.OutputContext.PronounSubstitutionEnabled )
					{
						_getName = GetNameFull;
					}
				}
				// Pronoun strings are loaded only when the pronoun path survives. POSS selects the
				// possessive set, so the pronoun stands in for the possessive name.
				if( _getName == GetNameFullOrPronoun )
				{
					if( _addPossessive )
					{
						_pronounMale = dispatcher.GetStringsValue( "strings-pronouns.possessive-pronoun-male" );
						_pronounFemale = dispatcher.GetStringsValue( "strings-pronouns.possessive-pronoun-female" );
						_pronounUnknown = dispatcher.GetStringsValue( "strings-pronouns.possessive-pronoun-unknown" );
					}
					else
					{
						_pronounMale = dispatcher.GetStringsValue( "strings-pronouns.subject-pronoun-male" );
						_pronounFemale = dispatcher.GetStringsValue( "strings-pronouns.subject-pronoun-female" );
						_pronounUnknown = dispatcher.GetStringsValue( "strings-pronouns.subject-pronoun-unknown" );
					}
				}
			}
		}

		#region Person Name

		private delegate string NameGetter( FormatterContext context, Participant participant );

		public override string GetPersonValue(FormatterContext context, Participant participant)
		{
			// In a comparison the trailing comma is suppressed, and the field stays false for
			// later calls on this handler.
			if ( context.InComparison )
			{
				_addComma = false;
			}
			var value = _getName( context, participant );
			// Records this person as last named after every value, so the next pronoun decision
			// sees it.
			variableContext.LastNamed = _pronounRule.GetLastNamed( variableContext.OutputContext.Subject, participant.Person, variableContext.LastNamed);
			return value;
		}

		private string GetNameFull(FormatterContext context, Participant participant )
		{
			// A name set on the participant, such as the tag chosen by PersonNameListHandler, is
			// preferred over the person's primary name.
			var name = ( participant.Name ?? participant.Person.Name ).Format( _formatter );
			return FinishName( context, participant, name );
		}

		private string GetNameFullGivenPart(FormatterContext context, Participant participant )
		{
			var name = ( participant.Name ?? participant.Person.Name );
			var sb = new StringBuilder();
			( _formatter as FormatNameStandard ).FormatWithGivenPart( sb, name.Parts, _partName );
			return FinishName( context, participant, sb.ToString() );
		}

		private string FinishName(FormatterContext context, Participant participant, string name)
		{
			// The comma test runs on the plain text before linking, so the quotes in the link
			// markup cannot affect quote tracking. "Smith, John" becomes "Smith, John,", while
			// "John Smith" and a name already ending in ',' get no comma.
			var addComma = ( _addComma && name.Length > 0 && name[name.Length - 1] != kComma && ContainsCommaNotQuoted( name ) );
			name = _noLink ? name : GetLinkedName( context, participant, name );
			// Possessive takes precedence over the comma, and either is appended after any link
			// markup.
			if( _addPossessive )
			{
				name += kPossessiveSuffix;
			}
			else if( addComma )
			{
				name += kComma;
			}
			return name;
		}

		private static bool ContainsCommaNotQuoted( string name )
		{
			// Each double quote toggles a quoted span, so commas inside quotes are ignored. `John
			// "Jack, Jr" Smith` gives false; `Smith, John` gives true.
			var inQuotes = false;
			foreach( var c in name )
			{
				if( c == '"' )
				{
					inQuotes = !inQuotes;
				}
				else if( !inQuotes && c == kComma )
				{
					return true;
				}
			}
			return false;
		}

		private string GetNameFullOrPronoun(FormatterContext context, Participant participant )
		{
			// A pronoun is used only when nothing has been written to the current builder yet and
			// the rule agrees, given the output subject and the last-named person.
			if( context.StringBuilder.Length == 0
					&& _pronounRule.UsePronoun(
					variableContext.OutputContext.Subject,
					participant.Person,
					variableContext.LastNamed ) )
			{
				return GetPronoun( participant );
			}

			return GetNameFull( context, participant );
		}

		private string GetNameSurnameFirst(FormatterContext context, Participant participant )
		{
			var name = ( participant.Name ?? participant.Person.Name );
			var sb = new StringBuilder();
			_formatter.Format( sb, name.Parts );
			return FinishName( context, participant, sb.ToString() );
		}

		private string GetNamePartOrFirst(FormatterContext context, Participant participant )
		{
			var name = ( participant.Name ?? participant.Person.Name );
			// When the chosen part is empty, the first piece that SplitOnceAt takes from the given
			// names is used instead.
			var text = name.Parts[_partName];
			if( text.IsNullOrEmpty() )
			{
				text = name.Parts["Given"];
				text.SplitOnceAt( out text, out string _ );
			}
			// An empty result returns empty, which the base list code then drops.
			if( text.IsNullOrEmpty() )
			{
				return string.Empty;
			}

			// Casual text skips both link and possessive.
			if( _isCasual )
			{
				return text;
			}

			string linkedName = _noLink ? text : GetLinkedName( context, participant, text );
			if( _addPossessive )
			{
				linkedName += kPossessiveSuffix;
			}
			return linkedName;
		}

		private string GetNameParts(FormatterContext context, Participant participant )
		{
			var name = ( participant.Name ?? participant.Person.Name );
			string text;
			// A single part is used as is. With several, empty parts are skipped and the rest
			// joined by single spaces: FIRST "John", MIDDLE "" and a surname "Smith" give "John
			// Smith".
			if( _partNames.Count == 1 )
			{
				text = GetPart( name, _partNames[0] );
			}
			else
			{
				var sb = new StringBuilder();
				for( var i = 0; i < _partNames.Count; i++ )
				{
					var part = GetPart( name, _partNames[i] );
					if( !string.IsNullOrEmpty( part ) )
					{
						if( sb.Length > 0 )
						{
							sb.Append(/* separator */  ' ' );
						}
						sb.Append( part );
					}
				}
				text = sb.ToString();
			}

			string linkedName = _noLink ? text : GetLinkedName( context, participant, text );
			if( _addPossessive )
			{
				linkedName += kPossessiveSuffix;
			}
			return linkedName;
		}

		private static string GetPart( TagName tagName, string partname )
		{
			// A stored part with this key wins. Otherwise FIRST and MIDDLE come from splitting
			// Given once into its first piece and the remainder, and any other key gives empty.
			var text = tagName.Parts[partname];
			if( text.Length > 0 )
			{
				return text;
			}

			switch( partname )
			{
			case kParameterFirst:
				tagName.Parts["Given"].SplitOnceAt( out string partA, out string _);
				return partA;
			case kParameterMiddle:
				tagName.Parts["Given"].SplitOnceAt( out string _, out string partB);
				return partB;
			default:
				return string.Empty;
			}
		}

		#endregion

		#region Pronoun

		private string GetPronoun(Participant participant)
		{
			// 'M' and 'F' pick their forms; any other gender value gets the unknown form.
			if( participant.Person.Gender == 'M' )
			{
				return _pronounMale;
			}
			if( participant.Person.Gender == 'F' )
			{
				return _pronounFemale;
			}
			return _pronounUnknown;
		}

		#endregion
	}
}
