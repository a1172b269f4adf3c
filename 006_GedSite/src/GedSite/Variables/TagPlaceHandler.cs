/*
 * Formats the place of an event tag for a variable. The constructor reads option codes, loads
 * prefix and suffix phrases from the dispatcher's strings, and binds the getPlace delegate to one
 * formatting method. If no layout code is given, that choice falls to the part names or part
 * numbers. GetTagValue finds the place with the chosen event-place index and formats it with
 * getPlace. Unless raw output is set, it then cleans the text and adds map links, a suffix phrase
 * and a prefix phrase in that order. The prefix and suffix flags are mutable fields that
 * GetTagValue can clear.
 */
using System;
using System.Text;
using System.Collections.Generic;
using CalnoVia.Text;
using CalnoVia.VariableFormatter;
using CalnoVia.Genealogy;
using CalnoVia.Utility;
using GedSite.Mapping;

namespace GedSite.Variables
{
    sealed class TagPlaceHandler : TagValueHandler
    {
        private readonly List<string> _partNames;
        private readonly List<int> _partNumbers;
        private readonly string _prefixBeforeDetail;
        private readonly string _prefixBeforeNoDetail;
        private readonly string _suffixSinglePart;
        private readonly string _suffixMultiPart;
        private readonly bool _includePlaceLink;
        private readonly bool _noDetail;
        private readonly bool _enableGeoCode;
        /// <summary>
        /// Which place of the event to use, matched against Place.EventPlaceIndex while walking the
        /// NextPlace chain; it defaults to 1.
        /// </summary>
        private readonly int _eventPlaceIndex;
        private bool _includePlaceSuffix;
        private bool _includePlacePrefix;
        private bool _forcePlacePrefix;
        private bool _mapLinksOnly;
        private readonly IPlaceLinks _mapLinks;
        private readonly bool _markPlaceUsed;
        private readonly bool _raw;

        private readonly FormatPlaceStandard      _placeFormatter;
        private readonly FormatPlaceReverse       _placeFormatterReverse;
        /// <summary>
        /// Every formatter takes the context and place and returns plain text; the constructor
        /// picks one and GetTagValue calls it.
        /// </summary>
        private          delegate string          PlaceGetter(FormatterContext context, Place place);
        private readonly PlaceGetter              getPlace;

        public TagPlaceHandler(FormatterContext context, string parameters)
        {
            Handler = this;

            VariableContext    appContext = context.AppContext as VariableContext;
            VariableDispatcher dispatcher = context.VariableDispatcher as VariableDispatcher;
            _prefixBeforeDetail = dispatcher.GetStringsValue("strings-places.prefix-detail");
            _prefixBeforeNoDetail = dispatcher.GetStringsValue("strings-places.prefix-no-detail");
            _suffixSinglePart = dispatcher.GetStringsValue("strings-places.suffix-single-part");
            _suffixMultiPart = dispatcher.GetStringsValue("strings-places.suffix-multi-part");
            _includePlaceSuffix = true;
            _includePlacePrefix = true;
            _eventPlaceIndex = 1;
            _enableGeoCode = true;
            // The value CG copies into _enableGeoCode; geocoding is otherwise on by default.
            bool enableGeoCodeDefault = appContext.OutputContext.MapLinks.AddP1toP2;

            getPlace = new(GetPlaceFull);

            _partNames = new List<string>();
            _partNumbers = new List<int>();
            // Codes are applied in order, so a later code can override an earlier one. Examples:
            // "IN" then "NP" drops the forced prefix, and the last layout code (FIRST, LAST,
            // SHORT, REV...) decides getPlace.
            while (parameters.Length > 0)
            {
                CodeAndParameters codeParam = new CodeAndParameters(parameters);
                parameters = codeParam.Parameters;
                switch (codeParam.Code)
                {
                    // AT, FROM, IN, ON and TO all use one phrase whether or not the place has
                    // detail, and force the prefix even if the caller did not ask for one.
                    case "AT":
                        _prefixBeforeDetail   = dispatcher.GetStringsValue("strings-places.prefix-at");
                        _prefixBeforeNoDetail = _prefixBeforeDetail;
                        _forcePlacePrefix     = true;
                        break;

                    case "CG":
                        _enableGeoCode = enableGeoCodeDefault;
                        break;

                    case "CLEAN":
                        _raw = false;
                        break;

                    case "FIRST":
                        getPlace = new(GetPlaceFirst);
                        break;

                    case "FROM":
                        _prefixBeforeDetail   = "from";
                        _prefixBeforeNoDetail = _prefixBeforeDetail;
                        _forcePlacePrefix     = true;
                        break;

                    case "GC":
                        _enableGeoCode = true;
                        break;

                    case "IN":
                        _prefixBeforeDetail   = dispatcher.GetStringsValue("strings-places.prefix-in");
                        _prefixBeforeNoDetail = _prefixBeforeDetail;
                        _forcePlacePrefix     = true;
                        break;

                    case "LAST":
                        getPlace = new(GetPlaceLast);
                        break;

                    case "LATLONG":
                        getPlace = new(GetPlaceLatLong);
                        // Lat/long output is raw, so GetTagValue returns it without cleaning,
                        // links, suffix or prefix.
                        _raw     = true;
                        break;

                    // LINKS outputs only map links: getPlace is skipped, and the prefix and suffix
                    // are switched off.
                    case "LINKS":
                        _includePlaceLink     = true;
                        _mapLinksOnly         = true;
                        _includePlacePrefix   = false;
                        _includePlaceSuffix   = false;
                        break;

                    case "MUP":
                        // MUP is only honoured when the constructor's AppContext implements
                        // IUsedParts, so the cast in GetPlacePartName has an object to call.
                        if (context.AppContext is not IUsedParts)
                        {
                            break;
                        }
                        _markPlaceUsed = true;
                        break;

                    case "ND":               // No Detail
                        _noDetail = true;
                        break;

                    case "NP":               // No Prefix
                        _includePlacePrefix = false;
                        _forcePlacePrefix   = false;
                        break;

                    case "NS":               // No Suffix
                        _includePlaceSuffix = false;
                        break;

                    case "NG":
                        _enableGeoCode = false;
                        break;

                    case "ON":
                        _prefixBeforeDetail   = "on";
                        _prefixBeforeNoDetail = _prefixBeforeDetail;
                        _forcePlacePrefix     = true;
                        break;

                    case "RAW":
                        _raw = true;
                        break;

                    case "REVCOMMA":
                        getPlace = new(GetPlaceReverse);
                        // REVCOMMA and REVPERIOD bind the same method and differ only in the
                        // delimiter given to the reverse formatter.
                        _placeFormatterReverse = new FormatPlaceReverse
                        {
                            Delimiter = ", "
                        };
                        break;

                    case "REVPERIOD":
                        getPlace = new(GetPlaceReverse);
                        _placeFormatterReverse = new FormatPlaceReverse
                        {
                            Delimiter = ". "
                        };
                        break;

                    case "SHORT":
                        getPlace = new(GetPlaceShort);
                        break;

                    case "TO":
                        _prefixBeforeDetail   = "to";
                        _prefixBeforeNoDetail = _prefixBeforeDetail;
                        _forcePlacePrefix     = true;
                        break;

                    case "WP":               // with prefix phrase
                        _forcePlacePrefix     = true;
                        break;
                    
                    case "WS":               // with suffix phrase
                        _includePlaceSuffix   = true;
                        break;

                    default:
                        // "I3" or "i3" selects event place 3, "2" asks for the second comma part
                        // and "-1" for the last. Any other code is taken as a place part name. "&
                        // 15" turns a digit character into its value, so '3' (0x33) gives 3.
                        if (codeParam.Code.Length == 2 && "Ii".IndexOf(codeParam.Code[0]) != -1 && "123456789".IndexOf(codeParam.Code[1]) != -1)
                        {
                            _eventPlaceIndex = codeParam.Code[1] & 15;
                        }
                        else if (codeParam.Code.Length == 1 && "123456789".IndexOf(codeParam.Code[0]) != -1)
                        {
                            _partNumbers.Add(codeParam.Code[0] & 15);
                        }
                        else if (codeParam.Code.Length == 2 && codeParam.Code[0] == '-' && "123456789".IndexOf(codeParam.Code[1]) != -1)
                        {
                            _partNumbers.Add(0 - (codeParam.Code[1] & 15));
                        }
                        else
                        {
                            _partNames.Add(codeParam.Code);
                        }
                        break;
                }
            }
            _mapLinks       = appContext.OutputContext.MapLinks;
            _placeFormatter = new FormatPlaceStandard(_noDetail);
            // Part names and numbers only matter when no layout code replaced the full formatter,
            // and names take precedence over numbers. Only the plain full-place form with no parts
            // turns on map links by default.
            if (getPlace == GetPlaceFull)
            {
                if (_partNames.Count == 1)
                {
                    getPlace = new(GetPlacePartName);
                    return;
                }
                if (_partNames.Count > 1)
                {
                    getPlace = new(GetPlacePartNames);
                    return;
                }
                if (_partNumbers.Count == 1)
                {
                    getPlace = new(GetPlacePartNumber);
                    return;
                }
                if (_partNumbers.Count > 1)
                {
                    getPlace = new(GetPlacePartNumbers);
                    return;
                }

                _includePlaceLink = true;
            }
        }

        public override string GetTagValue(FormatterContext context, Participant participant, Tag tag)
        {
            // Inside a comparison the prefix and suffix phrases are switched off by writing the
            // fields themselves.
            if (context.InComparison)
            {
                _forcePlacePrefix   = false;
                _includePlacePrefix = false;
                _includePlaceSuffix = false;
            }
            var       tagEvent = tag as TagEvent;
            var       place    = GetIndexedPlace(tagEvent);
            if (place == null)
            {
                return string.Empty;
            }

            string output;
            if (!_mapLinksOnly)
            {
                output = getPlace(context, place);
            }
            else
            {
                output = string.Empty;
            }
            // Raw output skips cleaning, links, suffix and prefix.
            if (_raw)
            {
                return output;
            }
            if (output.Length > 0)
            {
                output = Place.GetCleanedPlace(output);
            }
            // In links-only mode the block runs even with empty text, so the links alone can be
            // returned.
            if (output.Length > 0 || _mapLinksOnly)
            {
                if (_includePlaceLink)
                {
                    int priorLength = output.Length;
                    output += _mapLinks.GetLinks(tagEvent, place, _enableGeoCode | place.HasLatLong, true);
                    if (output.Length != priorLength)
                    {
                        output = output.ConditionalAppend('\u0003');
                    }
                }
                if (_includePlaceSuffix)
                {
                    // A comma after the first character marks a multi-part place. Example:
                    // "Springfield, Ohio" gets the multi-part suffix, "Ohio" the single-part one.
                    if (output.IndexOf(',') > 0)
                    {
                        output = AddSuffix(output, _suffixMultiPart);
                    }
                    else
                    {
                        output = AddSuffix(output, _suffixSinglePart);
                    }
                }
                // && binds tighter than ||, so a forced prefix always applies, and otherwise both
                // the caller's IncludePrefix and this handler's flag must be true. The result is
                // written back to IncludePrefix.
                IncludePrefix = IncludePrefix && _includePlacePrefix || _forcePlacePrefix;
                if (IncludePrefix)
                {
                    // The detail or no-detail phrase is chosen by whether the place has an "at"
                    // part, given the ND setting.
                    if (place.HasAtPart(!_noDetail))
                    {
                        output = AddPrefix(output, _prefixBeforeDetail);
                    }
                    else
                    {
                        output = AddPrefix(output, _prefixBeforeNoDetail);
                    }
                }
            }
            return output;
        }

        /// <summary>
        /// Returns null for a non-event tag or when no place in the chain has the wanted index;
        /// GetTagValue then outputs an empty string.
        /// </summary>
        private Place GetIndexedPlace(TagEvent tagEvent)
        {
            if (tagEvent == null)
            {
                return null;
            }

            var place = tagEvent.Place;
            while (place != null)
            {
                if (place.EventPlaceIndex == _eventPlaceIndex)
                {
                    break;
                }
                place = place.NextPlace;
            }
            return place;
        }
        private string GetFormattedPlace(FormatterContext context, Place place)
        {
            // A place with its own formatter is given the dispatcher's AppContext as IUsedParts.
            // Otherwise the standard formatter built with the ND setting is used.
            if (place.HasCustomFormatter)
            {
                return place.Format(context.VariableDispatcher.AppContext as IUsedParts);
            }
            else
            {
                return place.Format(_placeFormatter);
            }
        }

        private string GetPlaceFull(FormatterContext context, Place place)
        {
            return GetFormattedPlace(context, place);
        }

        private string GetPlaceFirst(FormatterContext context, Place place)
        {
            string output = GetFormattedPlace(context, place);
            int first = output.IndexOf(',');
            // Cuts at the first comma only when it is neither the first nor the last character.
            // "Springfield, Ohio, USA" gives "Springfield"; ", Ohio" is returned as it is.
            if (first > 0 && first < output.Length - 1)
            {
                output = output.Substring(0, first);
            }
            return output;
        }

        private string GetPlaceReverse(FormatterContext context, Place place)
        {
            return place.Format(_placeFormatterReverse);
        }
        private string GetPlaceLast(FormatterContext context, Place place)
        {
            string output = GetFormattedPlace(context, place);
            int last = output.LastIndexOf(',');
            if (last > 0 && last < output.Length - 1)
            {
                // ++last skips the comma itself. "Springfield, Ohio, USA" gives "USA" after
                // trimming; text with no usable comma is returned whole.
                output = output[++last..].Trim();
            }
            return output;
        }

        private string GetPlaceLatLong(FormatterContext context, Place place)
        {
            if (!place.HasLatLong)
            {
                return string.Empty;
            }
            return place.LatLong.ToString();
        }

        private string GetPlacePartName(FormatterContext context, Place place)
        {
            if (_markPlaceUsed)
            {
                (context.AppContext as IUsedParts).MarkPartUsed(_partNames[0], true);
            }
            return place.Parts[_partNames[0]];
        }
        private string GetPlacePartNames(FormatterContext context, Place place)
        {
            var         sbOutput = new StringBuilder();
            for (int i = 0; i < _partNames.Count; i++)
            {
                string namePart = place.Parts[_partNames[i]];
                if (!string.IsNullOrEmpty(namePart))
                {
                    if (sbOutput.Length > 0)
                    {
                        sbOutput.Append(", ");
                    }
                    sbOutput.Append(namePart);
                }
            }
            return sbOutput.ToString();
        }

        private string GetPlacePartNumber(FormatterContext context, Place place)
        {
            string[] partsFormatted = GetFormattedPlace(context, place).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
            // Positive numbers count from the front and negative ones from the end, on the
            // trimmed, non-empty comma parts. For "Springfield, Ohio, USA", 2 gives index 1 "Ohio"
            // and -1 gives 3 + -1 = index 2 "USA". Any index out of range gives an empty string.
            int partNumber = _partNumbers[0] > 0 ? _partNumbers[0] - 1 : partsFormatted.Length + _partNumbers[0];
            if (partNumber >= 0 && partNumber < partsFormatted.Length)
            {
                return partsFormatted[partNumber];
            }
            return string.Empty;
        }

        private string GetPlacePartNumbers(FormatterContext context, Place place)
        {
            string[] partsFormatted = GetFormattedPlace(context, place).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
            var sbOutput = new StringBuilder();
            // Parts come out in the order the numbers were given, joined by ", ". Out-of-range
            // numbers are skipped, so codes "1" and "-1" give "Springfield, USA".
            for (int nextPartNumber = 0; nextPartNumber < _partNumbers.Count; nextPartNumber++)
            {
                int partNumber = _partNumbers[nextPartNumber] > 0 ? _partNumbers[nextPartNumber] - 1 : partsFormatted.Length + _partNumbers[nextPartNumber];
                if (partNumber >= 0 && partNumber < partsFormatted.Length)
                {
                    string namePart = partsFormatted[partNumber];
                    if (!string.IsNullOrEmpty(namePart))
                    {
                        if (sbOutput.Length > 0)
                        {
                            sbOutput.Append(", ");
                        }
                        sbOutput.Append(namePart);
                    }
                }
            }
            return sbOutput.ToString();
        }

        private string GetPlaceShort(FormatterContext context, Place place)
        {
            // Uses the "@Short" part when it is non-empty, otherwise the full formatted place.
            string shortName = place.Parts["@Short"];
            if (!string.IsNullOrEmpty(shortName))
            {
                return shortName;
            }
            return GetFormattedPlace(context, place);
        }
    }
}
