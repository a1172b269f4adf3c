/*
 * Each test parses a template with one dialect's parser and hands the resulting tree, together
 * with a dispatcher holding the named parts, to a new Formatter that appends the text to a
 * StringBuilder. The cases cover a section dropped for a missing part, a value switch choosing
 * between alternatives, and an unclosed bracket raising an error.
 */
using System.Text;
using CalnoVia.Genealogy;
using CalnoVia.RootsMagic;
using CalnoVia.VariableFormatter;
using GedSite.Variables;
using Xunit;

namespace GedcomPublisher.Tests;

/// <summary>
/// Templates parsed once by a dialect parser and formatted by the Formatter over named parts.
/// </summary>
public class SentenceFormatterTests
{
	private static string Format(Parser parser, string template, IVariableDispatcher dispatcher)
	{
		var sb = new StringBuilder();
		new Formatter().Format(dispatcher, parser.ParseFormat(template), sb);
		return sb.ToString();
	}

	[Fact]
	public void LegacyTemplateMapsVariablesAndDropsEmptySections()
	{
		var dispatcher = new PartsOnlyDispatcher();
		dispatcher.SetParts("default", new NamedParts { ["S"] = "John Smith", ["D"] = "1 Jan 1900" });

		// [Name] and [Date] come out as the S and D parts; [Place] has no part, so its whole <...>
		// section vanishes along with the literal " in".
		string text = Format(new LegacyParser(false), "[Name] was born< on [Date]>< in [Place]>", dispatcher);

		Assert.Equal("John Smith was born on 1 Jan 1900", text);
	}

	[Theory]
	[InlineData("12", "Smith, page 12.")]
	[InlineData("", "Smith, no page.")]
	public void RootsMagicValueSwitchChoosesAlternative(string page, string expected)
	{
		var dispatcher = new SourceDispatcher(null!);
		dispatcher.RegisterHandlers();
		dispatcher.SetParts("default", new NamedParts { ["Author"] = "Smith", ["Page"] = page });
		var parser = new RootsMagicParser(false, "by-subject-type") { IsSourceTemplate = true };

		// With an empty Page the text after the second bar is chosen, giving "Smith, no page.";
		// with "12" the first alternative is used.
		Assert.Equal(expected, Format(parser, "[Author]<?[Page]|, page [Page]|, no page>.", dispatcher));
	}

	[Fact]
	public void UnbalancedBracketIsReported()
	{
		Assert.Throws<UnbalancedException>(() => new Parser().ParseFormat("born [D"));
	}
}
