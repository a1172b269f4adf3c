/*
 * Produces a text label for a tag: the tag type's label, or its name when the current code ends
 * with TN, overridden by a name tag's non-empty _type part. The constructor reads the option codes
 * in sequence. GetTagValue can first switch an event to the participant's name tag, then applies
 * lowercasing, first-letter lowercasing, year removal and the primary marker, in that order.
 */
using System.Text.RegularExpressions;
using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
   internal partial class TagLabelHandler : TagValueHandler
      {
      private const string kOptionLowercase = "L";
      private const string kOptionLowercaseFirst = "LF";
      private const string kOptionPrimaryMarker = "PM";
      private const string kOptionRemoveYear = "RY";
      private const string kOptionFromNameTag = "N";
      private const string kVariableTagName = "TN";

      private readonly bool _lowercase;
      private readonly bool _lowercaseFirst;
      private readonly bool _primaryMarker;
      private readonly string _marker;
      private readonly bool _fromNameTag;
      private readonly bool _removeYear;
      private readonly Regex _removeYearReX;
      private readonly bool _tagName;

      /// <summary>
      /// Matches four digits at the very start or the very end. Replace removes both, so '1900
      /// Census 1910' becomes ' Census ', keeping the surrounding spaces.
      /// </summary>
      private static readonly Regex _removeYearRe = new(@"(?:^\d{4}|\d{4}$)", RegexOptions.None);
      private static Regex RemoveYearRe() => _removeYearRe;

      public TagLabelHandler( FormatterContext context, string parameters )
         {
         Handler = this;
         _tagName = context.CurrentCode.EndsWith( kVariableTagName,
                                                  System.StringComparison.OrdinalIgnoreCase );

         var cp = new CodeAndParameters( parameters );
         // Each pass handles one code and continues with the text after it, stopping when no code
         // is left.
         while( cp.Code.Length > 0 )
            {
            var name = cp.Parameters;
            switch( cp.Code )
               {
               case kOptionFromNameTag:
                  _fromNameTag = true;
                  break;

               case kOptionLowercase:
                  _lowercase = true;
                  break;

               case kOptionLowercaseFirst:
                  _lowercaseFirst = true;
                  break;

               case kOptionPrimaryMarker:
                  _primaryMarker = true;
                  var oc = ( (VariableContext)context.AppContext! ).OutputContext!;
                  _marker = oc.PropertiesContext.GetStringsValue(
                                   "strings-person-entry.primary-indicator" );
                  break;

               case kOptionRemoveYear:
                  _removeYear = true;
                  _removeYearReX = RemoveYearRe();
                  break;

               default:
                  break;
               }

            cp.Reset( name );
            }
         }

      public override string GetTagValue( FormatterContext context,
                                          Participant participant, Tag tag )

         {
         // With N, an event is replaced by the participant's own name tag or, if there is none,
         // the person's name. The participant then becomes that tag's first participant.
         if( _fromNameTag && tag is TagEvent )
            {
            tag = participant.Name ?? participant.Person.Name;
            participant = tag.Participants[0];
            }

         var result = _tagName ? tag.TagType.Name : tag.TagType.Label;
         if( tag is TagName tn )
            {
            var type = tn.Parts["_type"];
            if( !type.IsNullOrEmpty() )
               {
               result = type;
               }
            }

         if( _lowercase )
            {
            result = result.ToLower();
            }

         if( _lowercaseFirst )
            {
            result = result.LowercaseFirstNonSpace();
            }

         if( _removeYear )
            {
            result = _removeYearReX.Replace( result, "" );
            }

         if( _primaryMarker && participant.IsPrimary )
            {
            result += _marker;
            }

         return result;
         }
      }
   }
