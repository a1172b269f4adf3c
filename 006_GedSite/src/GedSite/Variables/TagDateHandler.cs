/*
 * Formats the date of a tag for a template variable. The constructor reads the current code and
 * then the option codes one at a time, setting flags and choosing a date adjuster, a date
 * formatter and the prepositions to place in front. GetTagValue adjusts the tag's date and emits
 * one of several forms: a fixed comparison form, a full rendering, or a year-only rendering with
 * or without the modifier. It finally adds a preposition chosen by how precise the date is.
 */
using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
   
   sealed internal class TagDateHandler : TagValueHandler
      {
      private delegate GenDateRange GetDateValue(GenDateRange value);
      private const string kParmComparisonValue = "CV";
      private const string kParmDecade = "X";
      private const string kParmIgnore = "IGNORE";
      private const string kParmLftFrom = "LFTFROM";
      private const string kParmNoModifier = "NM";
      private const string kParmNoPrefix = "NP";
      private const string kParmWithPrefix = "WP";
      private const string kParmYearOnly = "Y";
      private const string kParmYearRanges = "R";

      private readonly bool _comparisonFormat;

      /// <summary>
      /// _forceDatePrefix adds the preposition whatever IncludePrefix says, while
      /// _includeDatePrefix adds it only when a caller sets IncludePrefix. Every option that sets
      /// force also sets include.
      /// </summary>
      private readonly bool _forceDatePrefix;
      private readonly bool _includeDatePrefix;
      private readonly bool _includeModifer;
      private readonly bool _useSortDate;
      private readonly bool _yearOnly;
      private readonly bool _yearRanges;

      /// <summary>
      /// Loaded only when _includeDatePrefix is still set after option parsing, which covers every
      /// case in which GetTagValue adds a prefix.
      /// </summary>
      private readonly string _beforeYear;
      private readonly string _beforeDay;
      private readonly string _beforeMonth;

      private readonly GenDateFormat _dateFormatter;

      private readonly IGenDateFormatInformation _date1Information;
      private readonly IGenDateFormatInformation _date2Information;

      private readonly GetDateValue _getAdjustedDateValue;

      /// <summary>
      /// Truncates a positive year to its decade and drops the month and day, so 1987 becomes 1980.
      /// Dates without a positive year pass through unchanged.
      /// </summary>
      private static GenDateRange ForceDecadeDate( GenDateRange date )
         {
         if( date.Year > 0 )
            {
            var year = (int)date.Year;
            return new GenDateRange( (short)( year - year % 10 ), 0, 0 );
            }

         return date;
         }

      private static GenDateRange ForceDateNoOp( GenDateRange date )
         {
         return date;
         }

      /// <summary>
      /// Turns a regular date into a FromTo range with the same two dates; other dates are returned
      /// unchanged.
      /// </summary>
      private static GenDateRange ForceFromDate( GenDateRange date )
         {
         if( date.IsRegular )
            {
            return new GenDateRange
                      {
                      RangeType = GenDateRangeType.FromTo,
                      Date1 = date.Date1,
                      Date2 = date.Date2
                      };
            }

         return date;
         }

      public TagDateHandler( FormatterContext context, string parameters )
         {
         Handler = this;
         var vd = (VariableDispatcher)context.VariableDispatcher!;
         var oc = ( (VariableContext)context.AppContext! ).OutputContext!;
         _dateFormatter = oc.DateFormats.PersonEntryDate;
         _date1Information = oc.Date1FormatInformation;
         _date2Information = oc.Date2FormatInformation;
         _includeDatePrefix = true;
         _includeModifer = true;
         // The code T>SD selects the sort date. Any code ending in >Y switches to year-only output
         // and overrides that choice.
         _useSortDate = context.CurrentCode.EqualsIgnoreCase( "T>SD" );
         if( context.CurrentCode.EndsWith( ">Y" ) )
            {
            _useSortDate = false;
            _yearOnly = true;
            }

         _getAdjustedDateValue = ForceDateNoOp;
         var cp = new CodeAndParameters( string.Empty );

         // Each pass peels one option code off the front. Later codes override flags set by
         // earlier ones, so NP followed by WP leaves prefixes forced on.
         while( parameters.Length > 0 )
            {
            cp.Reset( parameters );
            switch( cp.Code )
               {
               case kParmYearRanges:
                  _yearRanges = true;
                  break;

               case kParmYearOnly:
                  _yearOnly = true;
                  break;

               case kParmNoModifier:
                  _forceDatePrefix = false;
                  _includeDatePrefix = false;
                  _includeModifer = false;
                  break;

               case kParmNoPrefix:
                  _forceDatePrefix = false;
                  _includeDatePrefix = false;
                  break;

               case kParmWithPrefix:
                  _forceDatePrefix = true;
                  _includeDatePrefix = true;
                  break;

               case kParmLftFrom:
                  _getAdjustedDateValue = ForceFromDate;
                  break;

               case kParmComparisonValue:
                  _forceDatePrefix = false;
                  _includeDatePrefix = false;
                  _comparisonFormat = true;
                  break;

               case kParmDecade:
                  _getAdjustedDateValue = ForceDecadeDate;
                  _yearOnly = true;
                  _includeModifer = false;
                  _forceDatePrefix = false;
                  _includeDatePrefix = false;
                  break;

               // IGNORE hands output to a TagValueEmptyHandler and skips the rest of the setup.
               case kParmIgnore:
                  Handler = new TagValueEmptyHandler();
                  return;

               default:
                  break;
               }

            parameters = cp.Parameters;
            }

         // When R is also given, the formatter becomes year-only but _yearOnly is cleared, so
         // GetTagValue takes the full Format path. Y or X alone keeps _yearOnly for the year-only
         // paths.
         if( _yearOnly && _yearRanges )
            {
            _dateFormatter = _dateFormatter.ToYearOnly();
            _yearOnly = false;
            }
         else if( _yearOnly )
            {
            _dateFormatter = _dateFormatter.ToYearOnly();
            }

         if( _includeDatePrefix )
            {
            _beforeDay = vd.GetStringsValue( "strings-dates-prepositions.before-day" );
            _beforeMonth = vd.GetStringsValue( "strings-dates-prepositions.before-month" );
            _beforeYear = vd.GetStringsValue( "strings-dates-prepositions.before-year" );

            // Year-precise output uses the before-year preposition at every depth, and the return
            // skips the month adjustment. A year-month formatter uses the before-month preposition
            // for day-precise dates.
            if( _yearOnly || _dateFormatter.IsYearOnly )
               {
               _beforeDay = _beforeYear;
               _beforeMonth = _beforeYear;
               return;
               }

            if( _dateFormatter.IsYearMonthOnly )
               {
               _beforeDay = _beforeMonth;
               }
            }
         }

      public override string GetTagValue( FormatterContext context,
                                          Participant participant, Tag tag )

         {
         var result = string.Empty;
         var date = _useSortDate ? tag.SortDate : tag.Date;
         if( date != null )
            {
            date = _getAdjustedDateValue( date );
            // CV yields a sortable yyyy-MM-dd of the first date, such as 1987-03-05, with no
            // prefix. It applies only to regular dates; other dates fall through to normal
            // formatting.
            if( _comparisonFormat && date.IsRegular )
               {
               var gd = date.Date1;
               return $"{gd.Year:0000}-{gd.Month:00}-{gd.Day:00}";
               }

            // In year-only mode, FormatYearOnly is used when NM or X removed the modifier;
            // otherwise FormatYear is used with the formatter.
            if( !_yearOnly )
               {
               result = date.Format( _dateFormatter, _date1Information, _date2Information );
               }
            else if( !_includeModifer )
               {
               result = date.FormatYearOnly( _date1Information );
               }
            else
               {
               result = date.FormatYear( _dateFormatter, _date1Information );
               }
            }

         if( result.Length > 0 )
            {
            // The preposition follows the date's depth; any other depth gets a single leading
            // space instead.
            if( ( IncludePrefix && _includeDatePrefix ) || _forceDatePrefix )
               {
               switch( date.Depth )
                  {
                  case DateDepth.Day:
                     result = AddPrefix( result, _beforeDay );
                     break;

                  case DateDepth.Month:
                     result = AddPrefix( result, _beforeMonth );
                     break;

                  case DateDepth.Year:
                     result = AddPrefix( result, _beforeYear );
                     break;

                  default:
                     result = " " + result;
                     break;
                  }
               }
            }

         return result;
         }
      }
   }
