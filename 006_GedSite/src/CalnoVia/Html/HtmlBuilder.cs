/*
 * Writes markup into a StringBuilder and tracks two pieces of shared state: the name of a start
 * tag still being written, and a stack of elements whose end tags are owed. A start tag takes
 * three steps in order. TagOpenStart writes "<name" and holds the name as pending; attribute
 * methods then append to that start tag; TagOpenEnd writes the closing bracket and pushes the name
 * unless the element is void. TagOpen and Tag bundle these steps, and TagClose pops the stack to
 * write end tags. Only attribute values pass through HtmlUtility escaping; every Append, Tag
 * content and TagOpen attribute string goes into the output unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace CalnoVia.Html
{
    /// <summary>
    /// Writes HTML or XHTML into a <see cref="System.Text.StringBuilder"/>, remembering the
    /// elements it has opened: <see cref="TagClose"/> closes the innermost one.  With
    /// <see cref="IsXHtml"/> set, void elements are self-closed.  Attribute values are quoted
    /// and escaped; text and markup given to Append are written as they are.
    /// </summary>
    public class HtmlBuilder : IHtmlBuilder
    {
        /// <summary>
        /// Void elements get no end tag and are never pushed onto openTags, so a TagClose after one
        /// closes the enclosing element instead. The comparison ignores case, so "BR" counts as
        /// void too.
        /// </summary>
        private static readonly HashSet<string> voidElements = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "area", "base", "br", "col", "embed", "hr", "img", "input", "link", "meta", "param", "source", "track", "wbr"
        };

        /// <summary>
        /// Names of elements whose start tag is finished and whose end tag is not yet written, with
        /// the innermost on top.
        /// </summary>
        private readonly Stack<string> openTags = new Stack<string>();
        /// <summary>
        /// Name passed to TagOpenStart whose start tag still awaits TagOpenEnd, or null between
        /// tags. Only one name can be pending, so a second TagOpenStart replaces the first.
        /// </summary>
        private string pendingTag;

        /// <summary>Initializes a new instance writing into a new string builder.</summary>
        public HtmlBuilder()
            : this(new StringBuilder())
        {
        }

        /// <summary>Initializes a new instance writing into a new string builder of the given capacity.</summary>
        public HtmlBuilder(int capacity)
            : this(new StringBuilder(capacity))
        {
        }

        /// <summary>Initializes a new instance writing into (after the content of) the given string builder.</summary>
        public HtmlBuilder(StringBuilder sb)
        {
            // Any text already in the builder stays, and Length and Clear act on the whole
            // builder, that earlier text included.
            StringBuilder = sb;
        }

        /// <inheritdoc/>
        public bool IsXHtml { get; set; }

        /// <inheritdoc/>
        public int Length
        {
            get { return StringBuilder.Length; }
            // Setting Length cuts or pads the text but leaves openTags and pendingTag as they
            // were.
            set { StringBuilder.Length = value; }
        }

        /// <inheritdoc/>
        public StringBuilder StringBuilder { get; }

        /// <summary>Gets or sets the list builder that list items of this output are written with.</summary>
        public HtmlListBuilder ListBuilder { get; set; }

        /// <summary>Converts plain text to HTML (see <see cref="HtmlUtility.TextToHtml(string, string)"/>).</summary>
        public static string TextToHtml(string text, string breakTag)
        {
            return HtmlUtility.TextToHtml(text, breakTag);
        }

        /// <summary>Gets the output.</summary>
        public override string ToString()
        {
            return StringBuilder.ToString();
        }

        #region Text

        /// <inheritdoc/>
        public IHtmlBuilder Append(string text)
        {
            StringBuilder.Append(text);
            return this;
        }

        /// <inheritdoc/>
        public IHtmlBuilder Append(char c)
        {
            StringBuilder.Append(c);
            return this;
        }

        /// <inheritdoc/>
        public IHtmlBuilder Append(int value)
        {
            // Invariant culture keeps the number's form, such as its minus sign, independent of
            // the current culture.
            StringBuilder.Append(value.ToString(CultureInfo.InvariantCulture));
            return this;
        }

        /// <inheritdoc/>
        public IHtmlBuilder Append(StringBuilder sb)
        {
            StringBuilder.Append(sb);
            return this;
        }

        /// <inheritdoc/>
        public IHtmlBuilder Append(IHtmlBuilder html)
        {
            StringBuilder.Append(html.StringBuilder);
            return this;
        }

        /// <inheritdoc/>
        public IHtmlBuilder Append(string format, params object[] args)
        {
            // Neither the format nor the arguments are escaped, and arguments are formatted with
            // the current culture.
            StringBuilder.AppendFormat(format, args);
            return this;
        }

        /// <inheritdoc/>
        public IHtmlBuilder Append(ReadOnlySpan<char> text)
        {
            StringBuilder.Append(text.ToString());
            return this;
        }

        /// <inheritdoc/>
        public IHtmlBuilder AppendLine()
        {
            StringBuilder.AppendLine();
            return this;
        }

        /// <inheritdoc/>
        public IHtmlBuilder AppendLine(string text)
        {
            StringBuilder.AppendLine(text);
            return this;
        }

        /// <inheritdoc/>
        public IHtmlBuilder AppendFormat(string format, params object[] args)
        {
            StringBuilder.AppendFormat(format, args);
            return this;
        }

        /// <inheritdoc/>
        public IHtmlBuilder ConditionalAppend(char c)
        {
            // Adds c only when the builder is not empty and does not already end with c: after
            // "a", ConditionalAppend(' ') gives "a ", and calling it again leaves "a ".
            if (StringBuilder.Length > 0 && StringBuilder[StringBuilder.Length - 1] != c)
            {
                StringBuilder.Append(c);
            }

            return this;
        }

        /// <inheritdoc/>
        public IHtmlBuilder Comment(string text)
        {
            // Replacing "--" with "- -" stops the text from ending the comment early. A null text
            // writes "<!--  -->".
            StringBuilder.Append("<!-- ").Append(text?.Replace("--", "- -")).Append(" -->");
            return this;
        }

        /// <inheritdoc/>
        public IHtmlBuilder Clear()
        {
            StringBuilder.Clear();
            // Resetting the stack and the pending name along with the text stops TagClose from
            // writing end tags for elements no longer in the output.
            openTags.Clear();
            pendingTag = null;
            return this;
        }

        #endregion Text

        #region Tags

        /// <inheritdoc/>
        public IHtmlBuilder TagOpen(string tag, params string[] attributes)
        {
            TagOpenStart(tag);
            foreach (string attribute in attributes)
            {
                // Each entry is a ready-made attribute such as class="x" and is written as given.
                // Null or blank entries are skipped, and the others are trimmed and preceded by a
                // space.
                if (!string.IsNullOrWhiteSpace(attribute))
                {
                    StringBuilder.Append(' ').Append(attribute.Trim());
                }
            }

            return TagOpenEnd();
        }

        /// <inheritdoc/>
        public IHtmlBuilder TagOpenStart(string tag)
        {
            // The start tag is left open so that attribute calls can follow, and TagOpenEnd must
            // come before any content.
            StringBuilder.Append('<').Append(tag);
            pendingTag = tag;
            return this;
        }

        /// <inheritdoc/>
        public IHtmlBuilder TagOpenEnd()
        {
            if (pendingTag == null)
            {
                // This happens when no tag is pending, for example on a second TagOpenEnd for the
                // same tag.
                throw new InvalidOperationException("TagOpenEnd without TagOpenStart");
            }

            if (voidElements.Contains(pendingTag))
            {
                // In HTML mode a void element gets a plain ">" and in XHTML mode " />". In both
                // modes it takes no place on the stack.
                StringBuilder.Append(IsXHtml ? " />" : ">");
            }
            else
            {
                StringBuilder.Append('>');
                openTags.Push(pendingTag);
            }

            pendingTag = null;
            return this;
        }

        /// <inheritdoc/>
        public IHtmlBuilder TagClose()
        {
            if (openTags.Count == 0)
            {
                // This throws when there are more TagClose calls than non-void elements opened
                // since the last Clear.
                throw new InvalidOperationException("TagClose without an open element");
            }

            StringBuilder.Append("</").Append(openTags.Pop()).Append('>');
            return this;
        }

        /// <inheritdoc/>
        public IHtmlBuilder Tag(string tag, string content, params string[] attributes)
        {
            TagOpen(tag, attributes);
            // For a void element the content is dropped and nothing is closed, so Tag("br", "x")
            // writes only "<br>". For other elements the content is written unescaped.
            if (!voidElements.Contains(tag))
            {
                StringBuilder.Append(content);
                TagClose();
            }

            return this;
        }

        #endregion Tags

        #region Attributes

        /// <inheritdoc/>
        public IHtmlBuilder Attribute(string name, string value)
        {
            // Only the value is escaped and the name is written as given. The leading space means
            // the call belongs between TagOpenStart and TagOpenEnd.
            StringBuilder.Append(' ').Append(name).Append("=\"");
            HtmlUtility.AppendAttributeValue(StringBuilder, value);
            StringBuilder.Append('"');
            return this;
        }

        /// <inheritdoc/>
        public IHtmlBuilder Attribute(ReadOnlySpan<char> name, ReadOnlySpan<char> value)
        {
            return Attribute(name.ToString(), value.ToString());
        }

        /// <inheritdoc/>
        public IHtmlBuilder Attribute(string name, int value)
        {
            return Attribute(name, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <inheritdoc/>
        public IHtmlBuilder AttributeNotEmpty(ReadOnlySpan<char> name, ReadOnlySpan<char> value)
        {
            // An empty value writes nothing at all, but a value made of whitespace is still
            // written.
            return value.IsEmpty ? this : Attribute(name, value);
        }

        /// <inheritdoc/>
        public IHtmlBuilder AttributeClass(string cssClass)
        {
            return AttributeClassOf(cssClass);
        }

        /// <inheritdoc/>
        public IHtmlBuilder AttributeClass(string cssClass, string cssClass2)
        {
            return AttributeClassOf(cssClass, cssClass2);
        }

        /// <inheritdoc/>
        public IHtmlBuilder AttributeClass(string cssClass, string cssClass2, string cssClass3)
        {
            return AttributeClassOf(cssClass, cssClass2, cssClass3);
        }

        /// <inheritdoc/>
        public IHtmlBuilder AttributeClass(ReadOnlySpan<char> cssClass)
        {
            return AttributeClassOf(cssClass.ToString());
        }

        /// <inheritdoc/>
        public IHtmlBuilder AttributeClass(ReadOnlySpan<char> cssClass, ReadOnlySpan<char> cssClass2)
        {
            return AttributeClassOf(cssClass.ToString(), cssClass2.ToString());
        }

        /// <inheritdoc/>
        public IHtmlBuilder AttributeClass(ReadOnlySpan<char> cssClass, ReadOnlySpan<char> cssClass2, ReadOnlySpan<char> cssClass3)
        {
            return AttributeClassOf(cssClass.ToString(), cssClass2.ToString(), cssClass3.ToString());
        }

        /// <inheritdoc/>
        public IHtmlBuilder AttributeId(string id)
        {
            // A null or empty id writes nothing.
            return string.IsNullOrEmpty(id) ? this : Attribute("id", id);
        }

        /// <inheritdoc/>
        public IHtmlBuilder AttributeId(ReadOnlySpan<char> id)
        {
            return AttributeId(id.ToString());
        }

        /// <inheritdoc/>
        public IHtmlBuilder AttributeId(string prefix, int id)
        {
            // This overload always writes the attribute: ("p", 12) gives id="p12".
            return Attribute("id", prefix + id.ToString(CultureInfo.InvariantCulture));
        }

        /// <inheritdoc/>
        public IHtmlBuilder AttributeHRef(string href)
        {
            return Attribute("href", href);
        }

        /// <inheritdoc/>
        public IHtmlBuilder AttributeHRef(ReadOnlySpan<char> href)
        {
            return Attribute("href", href.ToString());
        }

        /// <inheritdoc/>
        public IHtmlBuilder AttributeTitle(string title)
        {
            return string.IsNullOrEmpty(title) ? this : Attribute("title", title);
        }

        /// <inheritdoc/>
        public IHtmlBuilder AttributeStart(string name, string value)
        {
            // The closing quote is left off, so further AttributeAdd calls extend the same value
            // until AttributeEnd writes the quote.
            StringBuilder.Append(' ').Append(name).Append("=\"");
            HtmlUtility.AppendAttributeValue(StringBuilder, value);
            return this;
        }

        /// <inheritdoc/>
        public IHtmlBuilder AttributeStart(ReadOnlySpan<char> name, ReadOnlySpan<char> value)
        {
            return AttributeStart(name.ToString(), value.ToString());
        }

        /// <inheritdoc/>
        public IHtmlBuilder AttributeAdd(string name, string value)
        {
            StringBuilder.Append(value);
            HtmlUtility.AppendAttributeValue(StringBuilder, name);
            return this;
        }

        /// <inheritdoc/>
        public IHtmlBuilder AttributeAdd(ReadOnlySpan<char> name, string value)
        {
            return AttributeAdd(name.ToString(), value);
        }

        /// <inheritdoc/>
        public IHtmlBuilder AttributeEnd()
        {
            StringBuilder.Append('"');
            return this;
        }

        /// <inheritdoc/>
        public IHtmlBuilder AttributeEnd(ReadOnlySpan<char> name, string value)
        {
            // The name and value are added through AttributeAdd only when the name is not empty.
            // The closing quote is written in every case.
            if (!name.IsEmpty)
            {
                AttributeAdd(name, value);
            }

            return AttributeEnd();
        }

        private IHtmlBuilder AttributeClassOf(params string[] cssClasses)
        {
            string value = HtmlUtility.JoinClasses(cssClasses);
            // An empty joined result writes no class attribute at all, rather than class="".
            return value.Length == 0 ? this : Attribute("class", value);
        }

        #endregion Attributes
    }
}
