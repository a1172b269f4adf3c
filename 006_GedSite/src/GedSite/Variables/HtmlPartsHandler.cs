/*
 * Writes one named part of the current item into the page, optionally reformatted as a date or as
 * an HTML table. The constructor reads the part name and options from the parameters once. It
 * builds a NamedPartsHandler for the lookup and, for DATE, captures the person-entry date format
 * and the two date format informations from the output context. Emit fetches the part's text
 * through that handler and picks one conversion: DATE first, then GRID when the text contains the
 * grid delimiter, otherwise plain text turned into HTML with <br> line breaks.
 */
using System;
using CalnoVia.Genealogy;
using CalnoVia.Html;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
    /// <summary>
    /// Variable handler which emits a named part as HTML, optionally
    /// formatted as a date or converted to a grid.
    /// </summary>
    internal sealed class HtmlPartsHandler : IVariableHandler
    {
        /// <summary>
        /// Set by the GRID option; _textToGrid holds its settings and stays null otherwise.
        /// </summary>
        readonly bool _convertToGrid;
        readonly GenDateFormat _dateFormatter;
        readonly IGenDateFormatInformation _date1Information;
        readonly IGenDateFormatInformation _date2Information;
        /// <summary>
        /// Set by the DATE option; the three date fields below are assigned only in that case, and
        /// DATE wins over GRID in Emit.
        /// </summary>
        readonly bool _formatDate;
        readonly NamedPartsHandler _namedPartsHandler;
        readonly string _part;
        readonly TextToGrid _textToGrid;

        bool _includePrefix;

        /// <summary>
        /// Initializes a new instance of the <see cref="HtmlPartsHandler"/> class.
        /// </summary>
        /// <param name="context">The formatter context.</param>
        /// <param name="parameters">The parameters.</param>
        public HtmlPartsHandler(FormatterContext context, string parameters)
        {
            Handler = this;

            // The first code is the part name; the rest of the parameter text carries options such
            // as GRID or DATE.
            var mainParameters = new CodeAndParameters(parameters);
            _part = mainParameters.Code;
            _namedPartsHandler = new NamedPartsHandler(context, _part, string.Empty, null).Handler as NamedPartsHandler;

            // Options themselves split on commas, so GRID can carry its own settings, e.g.
            // GRID,BAR,NO-HEADER.
            var subParameters = new CodeAndParameters(string.Empty)
            {
                Delimiter = ','
            };
            while (mainParameters.Parameters.Length > 0)
            {
                // Each pass re-parses the remaining text so that Code becomes the next option, and
                // the loop stops once nothing remains after it. Unrecognised options fall through
                // the switch and are ignored.
                mainParameters.Reset(mainParameters.Parameters);
                subParameters.Reset(mainParameters.Code);
                switch (subParameters.Code)
                {
                    case "GRID":
                        _convertToGrid = true;
                        _textToGrid = GetTextToGrid(subParameters);
                        break;

                    case "DATE":
                        _formatDate = true;
                        break;
                }
            }

            if (_formatDate)
            {
                var outputContext = (context.AppContext as VariableContext).OutputContext;
                _dateFormatter = outputContext.DateFormats.PersonEntryDate;
                _date1Information = outputContext.Date1FormatInformation;
                _date2Information = outputContext.Date2FormatInformation;
            }
        }

        /// <summary>
        /// Gets the ready-to-use IVariableHandler interface.
        /// Ordinarily this is simply a reference to this instance,
        /// but the handler may chose to return a proxy.</summary>
        public IVariableHandler Handler { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the result from emitting
        /// this variable should include the prefix text.
        /// </summary>
        public bool IncludePrefix
        {
            get => _includePrefix;
            set => _includePrefix = value;
        }

        /// <summary>
        /// Method which processes the variable and emits text.
        /// </summary>
        /// <param name="context">The current formatting context.</param>
        /// <param name="parameters">The parameters for this variable.</param>
        /// <returns>false if no value available to format, otherwise true.</returns>
        public bool Emit(FormatterContext context, string parameters)
        {
            var value = _namedPartsHandler.GetValue(context, _part);
            // Emptiness is checked on the raw part before any conversion, so an empty part emits
            // nothing and returns false.
            if (value.Length > 0)
            {
                if (_formatDate)
                {
                    value = GetDateValue(value);
                }
                else if (_convertToGrid && _textToGrid.HasValueDelimiter(value))
                {
                    value = _textToGrid.GetHtml(value);
                }
                else
                {
                    value = HtmlUtility.TextToHtml(value, "<br>");
                }

                context.StringBuilder.Append(value);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Parses the part as a date range and formats it with the captured formats; any parse or
        /// format exception is swallowed and yields an empty string.
        /// </summary>
        private string GetDateValue(string value)
        {
            var genDate = new GenDateRange();
            try
            {
                GenDate.genDateParser.Parse(genDate, value);
                return genDate.Format(_dateFormatter, _date1Information, _date2Information);
            }
            catch
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Starts from tab-delimited, header-row defaults with the gs-pan CSS classes, then applies
        /// each comma-separated setting in order, so a later setting overrides an earlier one:
        /// GRID,BAR,TAB ends with a tab delimiter.
        /// </summary>
        private static TextToGrid GetTextToGrid(CodeAndParameters subParameters)
        {
            var result = new TextToGrid
            {
                Delimiter = '\t',
                HasHeaderRow = true,
                TableParameters = HtmlUtility.GetClassAttribute("gs-pan-table", "gs-source-text-table"),
                HeadingParameters = HtmlUtility.GetClassAttribute("gs-pan-th"),
                CellParameters = HtmlUtility.GetClassAttribute("gs-pan-td")
            };

            while (subParameters.Parameters.Length > 0)
            {
                subParameters.Reset(subParameters.Parameters);
                switch (subParameters.Code)
                {
                    case "TAB":
                        result.Delimiter = '\t';
                        break;

                    case "SEMICOLON":
                        result.Delimiter = ';';
                        break;

                    case "BAR":
                        result.Delimiter = '|';
                        break;

                    case "REMOVE-BAR":
                        result.DataPrefix = '|';
                        break;

                    case "NO-HEADER":
                        result.HasHeaderRow = false;
                        break;

                    case "HEADER":
                        result.HasHeaderRow = true;
                        break;
                }
            }

            return result;
        }
    }
}
