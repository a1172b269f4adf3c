using CalnoVia.Genealogy;
using CalnoVia.VariableFormatter;

namespace CalnoVia.RootsMagic;

/// <summary>
/// Makes the source templates of a RootsMagic file: holds the source parser and the date formats
/// the templates are formatted with.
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
