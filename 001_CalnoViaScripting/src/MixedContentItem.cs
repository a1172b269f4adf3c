using System.Text;

namespace CalnoVia.Scripting;

/// <summary>
/// One part of a <see cref="MixedContent"/>: plain text, or the code or value key between script markers.
/// </summary>
public sealed class MixedContentItem(MixedContentItemType itemType, string text, string name) : IMixedContentItem
{
    public MixedContentItemType ItemType { get; } = itemType;

    /// <summary>
    /// Gets where the item stands (the content's context and line), used as the script's name in error messages.
    /// </summary>
    public string Name { get; } = name;

    public StringBuilder AppendToStringBuilder(StringBuilder sb)
    {
        return sb.Append(text);
    }

    public override string ToString()
    {
        return text;
    }
}
