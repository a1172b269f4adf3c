using System.Runtime.CompilerServices;
using CalnoVia.VariableFormatter;

namespace CalnoVia.Genealogy;

/// <summary>
/// Parses role sentences into emitters. In the program (not the CalnoVia.Genealogy assembly)
/// because the parser and its emitters are the program's. The parsed items are kept per template
/// and parser until <see cref="TagTypeLoader.ResetTagTypeSentenceCompilation"/>.
/// </summary>
public static class RoleTemplateExtensions
{
	private sealed class Parsed
	{
		public Parser Parser;
		public int Version;
		public List<IEmitter> Items;
	}

	private static readonly ConditionalWeakTable<IRoleTemplate, Parsed> Cache = new ConditionalWeakTable<IRoleTemplate, Parsed>();

	public static List<IEmitter> GetItems(this IRoleTemplate template, Parser parser)
	{
		if (Cache.TryGetValue(template, out var parsed) && parsed.Parser == parser && parsed.Version == TagTypeLoader.SentenceCompilationVersion)
		{
			return parsed.Items;
		}
		var items = parser.ParseFormat(template.Template);
		Cache.Remove(template);
		Cache.Add(template, new Parsed { Parser = parser, Version = TagTypeLoader.SentenceCompilationVersion, Items = items });
		return items;
	}
}
