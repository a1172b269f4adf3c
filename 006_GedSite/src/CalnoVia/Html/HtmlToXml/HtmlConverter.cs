/*
 * Turns loose HTML into well-formed XML text by parsing it with HtmlAgilityPack, which is told to
 * close elements still open at the end and to fix bad nesting, and then walking the parsed tree
 * with a private writer. The writer keeps a stack of elements it has started but not yet closed.
 * Before each node it checks that stack, so an element whose own end tag comes earlier in the
 * source is closed at that point rather than where the parser nested it. Text, attribute values
 * and comments pass through escaping helpers so the result stays well-formed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using CalnoVia.Text;
using HtmlAgilityPack;

namespace HtmlToXml
{
    /// <summary>
    /// Converts HTML (a fragment or a page, possibly loose: unclosed elements, valueless
    /// attributes, HTML entities) to well-formed XML/XHTML.
    /// </summary>
    public class HtmlConverter
    {
        private static readonly HashSet<string> voidElements = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "area", "base", "br", "col", "embed", "hr", "img", "input", "link", "meta", "param", "source", "track", "wbr"
        };

        /// <summary>Converts the HTML to well-formed XML.</summary>
        /// <param name="html">The HTML.</param>
        /// <returns>The XML.</returns>
        public string Convert(string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return html;
            }

            // The capacity allows about an eighth more than the input for added escapes and end
            // tags: 800 characters of HTML reserve 900.
            var output = new StringBuilder(html.Length + html.Length / 8);
            ConvertText(html, output);
            return output.ToString();
        }

        /// <summary>Converts the HTML from the parser's position to the end, appending the XML to the output.</summary>
        /// <param name="parser">The parser over the HTML.</param>
        /// <param name="output">The output.</param>
        public void Convert(StringBuilderParser parser, StringBuilder output)
        {
            // Only the text from the parser's current position to the end is converted.
            ConvertText(parser.Substring(parser.Position), output);
        }

        private static void ConvertText(string html, StringBuilder output)
        {
            var document = new HtmlDocument
            {
                OptionAutoCloseOnEnd = true,
                OptionFixNestedTags = true
            };
            document.LoadHtml(html);
            new Writer(output).WriteNodes(document.DocumentNode);
        }

        /// <summary>
        /// Writes the parsed nodes as XML.  The parser leaves an end tag unused when an element
        /// inside is still open (&lt;div&gt;&lt;p&gt;a&lt;/div&gt;b puts b in the p); the writer
        /// closes such an element, and those inside it, at its end tag's position instead.
        /// </summary>
        private sealed class Writer
        {
            private readonly StringBuilder output;
            /// <summary>
            /// Stack of elements whose start tags are written and whose end tags are not; index 0
            /// is the outermost.
            /// </summary>
            private readonly List<HtmlNode> open = new List<HtmlNode>();

            public Writer(StringBuilder output)
            {
                this.output = output;
            }

            public void WriteNodes(HtmlNode parent)
            {
                foreach (HtmlNode node in parent.ChildNodes)
                {
                    switch (node.NodeType)
                    {
                        case HtmlNodeType.Element:
                            WriteElement(node);
                            break;
                        case HtmlNodeType.Text:
                            // Text and comments can come after an end tag that the parser ignored,
                            // so the elements that tag belongs to are closed before this node is
                            // written.
                            CloseEndedBefore(node.StreamPosition);
                            AppendEscaped(output, HtmlEntity.DeEntitize(((HtmlTextNode)node).Text), false);
                            break;
                        case HtmlNodeType.Comment:
                            CloseEndedBefore(node.StreamPosition);
                            WriteComment(((HtmlCommentNode)node).Comment, output);
                            break;
                    }
                }
            }

            private void WriteElement(HtmlNode node)
            {
                CloseEndedBefore(node.StreamPosition);
                string name = node.Name;
                // A tag whose name is not a valid XML name is left out, but its children are still
                // written in its place.
                if (!IsXmlName(name))
                {
                    WriteNodes(node);
                    return;
                }

                output.Append('<').Append(name);
                var written = new HashSet<string>(StringComparer.Ordinal);
                foreach (HtmlAttribute attribute in node.Attributes)
                {
                    string attributeName = attribute.Name;
                    // Attributes with invalid names are dropped, and for a repeated name only the
                    // first one is kept, since XML forbids duplicates.
                    if (IsXmlName(attributeName) && written.Add(attributeName))
                    {
                        // An attribute without a value takes its own name as the value: checked
                        // becomes checked="checked".
                        string value = attribute.QuoteType == AttributeValueQuote.WithoutValue ? attributeName : attribute.DeEntitizeValue;
                        output.Append(' ').Append(attributeName).Append("=\"");
                        AppendEscaped(output, value, true);
                        output.Append('"');
                    }
                }

                // Void elements are self-closed and never pushed on the stack, so anything the
                // parser put inside them is not written.
                if (voidElements.Contains(name))
                {
                    output.Append(" />");
                    return;
                }

                output.Append('>');
                if (name == "script" || name == "style")
                {
                    string text = node.InnerHtml;
                    if (text.IndexOf('<') >= 0 || text.IndexOf('&') >= 0)
                    {
                        // Each ]]> is split across two CDATA sections so it cannot end the section
                        // early.
                        text = "<![CDATA[" + text.Replace("]]>", "]]]]><![CDATA[>") + "]]>";
                    }

                    output.Append(text).Append("</").Append(name).Append('>');
                    return;
                }

                int depth = open.Count;
                open.Add(node);
                WriteNodes(node);
                // The element is closed here only if it is still on the stack at its own depth;
                // CloseEndedBefore may already have closed it when its end tag came earlier.
                if (open.Count > depth && open[depth] == node)
                {
                    CloseTo(depth);
                }
            }

            private void CloseEndedBefore(int position)
            {
                for (int i = 0; i < open.Count; i++)
                {
                    HtmlNode end = open[i].EndNode;
                    // Closes the outermost open element whose end tag comes before the position,
                    // and every element inside it. For <div><p>a</div>b the div's end tag lies
                    // before b, so the output is <div><p>a</p></div>b.
                    if (end != null && end != open[i] && end.StreamPosition > open[i].StreamPosition && end.StreamPosition < position)
                    {
                        CloseTo(i);
                        return;
                    }
                }
            }

            private void CloseTo(int depth)
            {
                while (open.Count > depth)
                {
                    output.Append("</").Append(open[open.Count - 1].Name).Append('>');
                    open.RemoveAt(open.Count - 1);
                }
            }
        }

        private static void WriteComment(string comment, StringBuilder output)
        {
            // The length test keeps the start and end markers from overlapping. XML comments may
            // not hold -- or end with -, so " a--b-" becomes " a- -b".
            if (comment.StartsWith("<!--", StringComparison.Ordinal) && comment.EndsWith("-->", StringComparison.Ordinal) && comment.Length >= 7)
            {
                string text = comment.Substring(4, comment.Length - 7);
                output.Append("<!--").Append(text.Replace("--", "- -").TrimEnd('-')).Append("-->");
            }
            else if (comment.StartsWith("<!", StringComparison.Ordinal) || comment.StartsWith("<?", StringComparison.Ordinal))
            {
                // A document type declaration or a processing instruction.
                output.Append(comment);
            }
        }

        private static void AppendEscaped(StringBuilder output, string text, bool isAttribute)
        {
            foreach (char c in text)
            {
                switch (c)
                {
                    case '&':
                        output.Append("&amp;");
                        break;
                    case '<':
                        output.Append("&lt;");
                        break;
                    case '>':
                        output.Append("&gt;");
                        break;
                    case '"' when isAttribute:
                        output.Append("&quot;");
                        break;
                    default:
                        // Other control characters are dropped because XML 1.0 does not allow
                        // them; surrogate halves are kept so that pairs come through unchanged.
                        if (c >= ' ' || c == '\t' || c == '\n' || c == '\r' || char.IsSurrogate(c))
                        {
                            output.Append(c);
                        }

                        break;
                }
            }
        }

        private static bool IsXmlName(string name)
        {
            try
            {
                // VerifyName throws XmlException for an invalid name, and that is turned into
                // false.
                return !string.IsNullOrEmpty(name) && XmlConvert.VerifyName(name) != null;
            }
            catch (XmlException)
            {
                return false;
            }
        }
    }
}
