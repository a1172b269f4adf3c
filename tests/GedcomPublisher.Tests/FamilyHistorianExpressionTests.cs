/*
 * Formats source templates through the chain the loader uses, which is parser, dispatcher and
 * formatter. The tests check operator precedence, references to source and repository data, and
 * that malformed expressions are rejected.
 */
using System.Text;
using CalnoVia.FamilyHistorian;
using CalnoVia.Genealogy;
using CalnoVia.VariableFormatter;
using GedSite.Variables;
using Xunit;

namespace GedcomPublisher.Tests;

public class FamilyHistorianExpressionTests
{
	// a Family Historian source template, formatted as the loader does: FamilyHistorianParser, SourceDispatcher, Formatter
	private static string Format(string template)
	{
		var items = new FamilyHistorianParser(false) { IsSourceTemplate = true }.ParseFormat(template);
		var dispatcher = new SourceDispatcher(new DateFormatterContext(default, null!, null!));
		dispatcher.RegisterHandlers();
		// The "default" parts answer %SOUR.TITL% and the "Repository" parts answer
		// %SOUR.REPO.CALN%. No part supplies a NOTE.
		dispatcher.SetParts("default", new NamedParts { ["TITLE"] = "Parish register" });
		dispatcher.SetParts("Repository", new NamedParts { ["CallNumber"] = "RG 4" });
		var sb = new StringBuilder();
		new Formatter().Format(dispatcher, items, sb);
		return sb.ToString();
	}

	/// <summary>
	/// Each result ends with a full stop added by the formatting. 1 + 2 * 3 gives 7, so * binds
	/// tighter. 10 - 3 - 2 gives 5, so subtraction runs left to right. 'b' != 'B' is true, so text
	/// comparison is case-sensitive.
	/// </summary>
	[Theory]
	[InlineData("{=Calc(1 + 2 * 3)}", "7.")]
	[InlineData("{=Calc((1 + 2) * 3)}", "9.")]
	[InlineData("{=Calc(10 - 3 - 2)}", "5.")]
	[InlineData("{=TextIf(2 == 2 and 'b' != 'B' or 1, 'yes', 'no')}", "yes.")]
	[InlineData("{=Text(0 ? 'a' : 'b' ~ 'c')}", "bc.")]
	public void FunctionEvaluatesOperatorsByPrecedence(string template, string expected)
	{
		Assert.Equal(expected, Format(template));
	}

	/// <summary>
	/// With the call number "RG 4" the brackets are kept. With the empty NOTE, CombineText drops
	/// its surrounding text too.
	/// </summary>
	[Theory]
	[InlineData("{%SOUR.TITL%}{=CombineText(' (', %SOUR.REPO.CALN%, ')')}", "Parish register (RG 4).")]
	[InlineData("{%SOUR.TITL%}{=CombineText(' (', %SOUR.NOTE%, ')')}", "Parish register.")]
	public void DataReferencesReadTheSourceAndRepositoryParts(string template, string expected)
	{
		Assert.Equal(expected, Format(template));
	}

	/// <summary>
	/// Two operands with no operator, an operator with no right operand, and an unknown character
	/// must each raise a ParserException or a subclass of it.
	/// </summary>
	[Theory]
	[InlineData("{=Calc(1 2)}")]
	[InlineData("{=Calc(1 +)}")]
	[InlineData("{=Calc(1 # 2)}")]
	public void MalformedFunctionIsAParserError(string template)
	{
		Assert.ThrowsAny<ParserException>(() => Format(template));
	}
}
