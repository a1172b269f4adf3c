using System.Text;
using CalnoVia.FamilyHistorian;
using CalnoVia.Genealogy;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;
using GedSite.Variables;
using Xunit;

namespace GedcomPublisher.Tests;

public class SourceTemplateTests
{
	// a citation formatted by its source's own Family Historian template, as SourceTemplates sets it up
	[Theory]
	[InlineData(SourceContext.Citation, "Parish register. Film 12.")]
	[InlineData(SourceContext.Source, "Parish register.")]
	public void CitationReadsTheSourcePartsAndAddsTheSourceTextInItsContext(SourceContext kind, string expected)
	{
		var dispatcher = new SourceDispatcher(new DateFormatterContext(default, null!, null!));
		dispatcher.RegisterHandlers();
		var formatter = new FormatSourceWithTemplate(new FamilyHistorianParser(false) { IsSourceTemplate = true }, dispatcher, null, "{%SOUR.TITL%}", "", "", "test");
		var source = new Source(1) { Formatter = formatter };
		source.Parts["TITLE"] = "Parish register";
		source.Parts["NOTE"] = "Film 12";
		var citation = new Citation(source);

		_ = formatter.Dispatcher.SetParts("default", new CitationParts(citation));
		formatter.Dispatcher.SetAppContext(new SourceFormatterContext(kind, "append-to-citations", "{%SOUR.NOTE%}"));
		var sb = new StringBuilder();
		citation.FormatCustom(sb, null, PartsFormatType.Full);

		Assert.Equal(expected, sb.ToString());
	}

	// a source's text without codes, as SourceTemplates.FormatSource hands it to a Family Historian file's text handler, loses the private notes
	[Fact]
	public void FamilyHistorianPrivateNoteIsLeftOutOfTheSourceText()
	{
		var sb = new StringBuilder();
		new TextHandlerFH().Format(null!, sb, new StringBuilder("Parish register{{ ask Ann }}"));

		Assert.Equal("Parish register", sb.ToString());
	}
}
