namespace CalnoVia.Scripting;

public enum MixedContentItemType
{
    Literal,
    Variable,
    Script,
    EqualScript,
}
