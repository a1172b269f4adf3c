using System;
using System.Collections;
using System.Collections.Generic;

namespace CalnoVia.Scripting;

/// <summary>
/// A text with embedded script parts, split into its items in order:
/// <c>&lt;%= expression %&gt;</c> is an <see cref="MixedContentItemType.EqualScript"/> (its value is written),
/// <c>&lt;%$ key %&gt;</c> a <see cref="MixedContentItemType.Variable"/> (a value key of the site),
/// <c>&lt;% statements %&gt;</c> a <see cref="MixedContentItemType.Script"/>,
/// and the text around them <see cref="MixedContentItemType.Literal"/>.
/// </summary>
public sealed class MixedContent : IEnumerable<IMixedContentItem>
{
    private const string StartMarker = "<%";
    private const string EndMarker = "%>";

    private readonly List<IMixedContentItem> _items = new List<IMixedContentItem>();

    /// <param name="text">The text to split.</param>
    /// <param name="context">Where the text comes from, for the items' names.</param>
    public MixedContent(string text, string context)
    {
        int position = 0;
        int line = 1;

        while (position < text.Length)
        {
            int start = text.IndexOf(StartMarker, position, StringComparison.Ordinal);
            if (start == -1)
            {
                start = text.Length;
            }

            if (start > position)
            {
                _items.Add(new MixedContentItem(MixedContentItemType.Literal, text.Substring(position, start - position), context));
                line += CountLines(text, position, start);
            }

            if (start == text.Length)
            {
                break;
            }

            int codeStart = start + StartMarker.Length;
            int end = text.IndexOf(EndMarker, codeStart, StringComparison.Ordinal);
            if (end == -1)
            {
                throw new FormatException(string.Format("Script started with '{0}' is not closed with '{1}' in {2}, line {3}", StartMarker, EndMarker, context, line));
            }

            MixedContentItemType itemType = MixedContentItemType.Script;
            if (codeStart < end && (text[codeStart] == '=' || text[codeStart] == '$'))
            {
                itemType = text[codeStart] == '=' ? MixedContentItemType.EqualScript : MixedContentItemType.Variable;
                codeStart++;
            }

            _items.Add(new MixedContentItem(itemType, text.Substring(codeStart, end - codeStart).Trim(), string.Format("{0}, line {1}", context, line)));
            line += CountLines(text, start, end);
            position = end + EndMarker.Length;
        }
    }

    public IEnumerator<IMixedContentItem> GetEnumerator()
    {
        return _items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    private static int CountLines(string text, int start, int end)
    {
        int count = 0;
        for (int i = start; i < end; i++)
        {
            if (text[i] == '\n')
            {
                count++;
            }
        }

        return count;
    }
}
