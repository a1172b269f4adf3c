/*
 * Defines four item kinds; each later member is an alias carrying one of those same four values,
 * so Plain equals Literal.
 */
namespace CalnoVia.Scripting;

public enum MixedContentItemType
{
    Literal,
    Variable,
    Script,
    EqualScript,
    Plain = Literal, MarkupText = Literal,
    DirectScript = Variable,
    InlineScript = Script, ExpressionScript = Script,
    EqtScript = EqualScript, EqualSignScript = EqualScript,
}
