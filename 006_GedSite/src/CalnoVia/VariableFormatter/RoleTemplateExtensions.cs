using System.Runtime.CompilerServices;
using CalnoVia.VariableFormatter;

namespace CalnoVia.Genealogy;

/// <summary>
/// Role templates as the formatter reads them. In the program (it needs the formatter's types),
/// in namespace CalnoVia.Genealogy, which all its callers import.
/// </summary>
public static class RoleTemplateExtensions
{
	private static readonly ConditionalWeakTable<IRoleTemplate, ParsedTemplate> _parsed = new ConditionalWeakTable<IRoleTemplate, ParsedTemplate>();

	/// <summary>
	/// The role template parsed into emitters; parsed once for each parser it is read with last.
	/// </summary>
	public static List<IEmitter> GetItems(this IRoleTemplate template, IParser parser)
	{
		ParsedTemplate parsed = _parsed.GetOrCreateValue(template);
		lock (parsed)
		{
			if (!ReferenceEquals(parsed.Parser, parser))
			{
				parsed.Items = parser.ParseFormat(template.Template);
				parsed.Parser = parser;
			}
			return parsed.Items!;
		}
	}

	private sealed class ParsedTemplate
	{
		public IParser? Parser;
		public List<IEmitter>? Items;
	}
}
