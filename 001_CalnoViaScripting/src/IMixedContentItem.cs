/*
 * Describes one mixed-content piece by its kind and name, which can append its text to a
 * StringBuilder.
 */
using System.Text;

namespace CalnoVia.Scripting;

public interface IMixedContentItem
{
    MixedContentItemType ItemType { get; }
    string Name { get; }

    StringBuilder AppendToStringBuilder(StringBuilder sb);
    string ToString();
}
