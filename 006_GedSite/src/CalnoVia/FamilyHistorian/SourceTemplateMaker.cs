using CalnoVia.Genealogy;
using CalnoVia.VariableFormatter;

namespace CalnoVia.FamilyHistorian
{
    /// <summary>
    /// The source template maker of Family Historian GEDCOM files: it holds the parser of Family
    /// Historian's source templates and the date formats the templates' dates are written with.
    /// </summary>
    public sealed class SourceTemplateMaker : ISourceTemplateMaker
    {
        private readonly Parser _parser;
        private readonly IDateFormatterContext _dateFormatterContext;

        public SourceTemplateMaker(Parser parser, IDateFormatterContext dateFormatterContext)
        {
            _parser = parser;
            _dateFormatterContext = dateFormatterContext;
        }
    }
}
