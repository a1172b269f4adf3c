using System;
using System.Text;

namespace CalnoVia.Html
{
    /// <summary>
    /// Writes HTML or XHTML into a string builder, remembering the elements it has opened so
    /// that <see cref="TagClose"/> closes the innermost one.  Scripts write pages through it.
    /// </summary>
    public interface IHtmlBuilder
    {
        /// <summary>Gets or sets a value indicating whether the output is XHTML (void elements self-closed).</summary>
        bool IsXHtml { get; set; }

        /// <summary>Gets or sets the length of the output.</summary>
        int Length { get; set; }

        /// <summary>Gets the string builder that holds the output.</summary>
        StringBuilder StringBuilder { get; }

        /// <summary>Appends text or markup as it is.</summary>
        IHtmlBuilder Append(string text);

        /// <summary>Appends a character.</summary>
        IHtmlBuilder Append(char c);

        /// <summary>Appends the number.</summary>
        IHtmlBuilder Append(int value);

        /// <summary>Appends the content of a string builder.</summary>
        IHtmlBuilder Append(StringBuilder sb);

        /// <summary>Appends the output of another builder.</summary>
        IHtmlBuilder Append(IHtmlBuilder html);

        /// <summary>Appends formatted text.</summary>
        IHtmlBuilder Append(string format, params object[] args);

        /// <summary>Appends characters.</summary>
        IHtmlBuilder Append(ReadOnlySpan<char> text);

        /// <summary>Appends a line break.</summary>
        IHtmlBuilder AppendLine();

        /// <summary>Appends text and a line break.</summary>
        IHtmlBuilder AppendLine(string text);

        /// <summary>Appends formatted text.</summary>
        IHtmlBuilder AppendFormat(string format, params object[] args);

        /// <summary>Appends the (signal) character unless the output is empty or already ends with it.</summary>
        IHtmlBuilder ConditionalAppend(char c);

        /// <summary>Appends a comment.</summary>
        IHtmlBuilder Comment(string text);

        /// <summary>Clears the output and the open elements.</summary>
        IHtmlBuilder Clear();

        /// <summary>Writes a complete start tag with the given attribute strings (see <see cref="HtmlUtility.GetAttribute"/>).</summary>
        IHtmlBuilder TagOpen(string tag, params string[] attributes);

        /// <summary>Writes the start of a start tag; attributes follow, then <see cref="TagOpenEnd"/>.</summary>
        IHtmlBuilder TagOpenStart(string tag);

        /// <summary>Ends the start tag begun by <see cref="TagOpenStart"/>.</summary>
        IHtmlBuilder TagOpenEnd();

        /// <summary>Closes the innermost open element.</summary>
        IHtmlBuilder TagClose();

        /// <summary>Writes a whole element: start tag with the attribute strings, content, end tag.</summary>
        IHtmlBuilder Tag(string tag, string content, params string[] attributes);

        /// <summary>Writes an attribute, its value escaped.</summary>
        IHtmlBuilder Attribute(string name, string value);

        /// <summary>Writes an attribute, its value escaped.</summary>
        IHtmlBuilder Attribute(ReadOnlySpan<char> name, ReadOnlySpan<char> value);

        /// <summary>Writes a number attribute.</summary>
        IHtmlBuilder Attribute(string name, int value);

        /// <summary>Writes an attribute when the value is not empty.</summary>
        IHtmlBuilder AttributeNotEmpty(ReadOnlySpan<char> name, ReadOnlySpan<char> value);

        /// <summary>Writes the class attribute of the non-empty class names, if any.</summary>
        IHtmlBuilder AttributeClass(string cssClass);

        /// <summary>Writes the class attribute of the non-empty class names, if any.</summary>
        IHtmlBuilder AttributeClass(string cssClass, string cssClass2);

        /// <summary>Writes the class attribute of the non-empty class names, if any.</summary>
        IHtmlBuilder AttributeClass(string cssClass, string cssClass2, string cssClass3);

        /// <summary>Writes the class attribute of the non-empty class names, if any.</summary>
        IHtmlBuilder AttributeClass(ReadOnlySpan<char> cssClass);

        /// <summary>Writes the class attribute of the non-empty class names, if any.</summary>
        IHtmlBuilder AttributeClass(ReadOnlySpan<char> cssClass, ReadOnlySpan<char> cssClass2);

        /// <summary>Writes the class attribute of the non-empty class names, if any.</summary>
        IHtmlBuilder AttributeClass(ReadOnlySpan<char> cssClass, ReadOnlySpan<char> cssClass2, ReadOnlySpan<char> cssClass3);

        /// <summary>Writes the id attribute when the id is not empty.</summary>
        IHtmlBuilder AttributeId(string id);

        /// <summary>Writes the id attribute when the id is not empty.</summary>
        IHtmlBuilder AttributeId(ReadOnlySpan<char> id);

        /// <summary>Writes the id attribute made of a prefix and a number.</summary>
        IHtmlBuilder AttributeId(string prefix, int id);

        /// <summary>Writes the href attribute.</summary>
        IHtmlBuilder AttributeHRef(string href);

        /// <summary>Writes the href attribute.</summary>
        IHtmlBuilder AttributeHRef(ReadOnlySpan<char> href);

        /// <summary>Writes the title attribute when the title is not empty.</summary>
        IHtmlBuilder AttributeTitle(string title);

        /// <summary>Starts an attribute whose value is continued by Append/AttributeAdd and ended by AttributeEnd.</summary>
        IHtmlBuilder AttributeStart(string name, string value);

        /// <summary>Starts an attribute whose value is continued by Append/AttributeAdd and ended by AttributeEnd.</summary>
        IHtmlBuilder AttributeStart(ReadOnlySpan<char> name, ReadOnlySpan<char> value);

        /// <summary>Adds a part (such as a class name) after the separator to the started attribute.</summary>
        /// <param name="name">The part to add.</param>
        /// <param name="value">The separator written before the part.</param>
        IHtmlBuilder AttributeAdd(string name, string value);

        /// <summary>Adds a part (such as a class name) after the separator to the started attribute.</summary>
        IHtmlBuilder AttributeAdd(ReadOnlySpan<char> name, string value);

        /// <summary>Ends the started attribute.</summary>
        IHtmlBuilder AttributeEnd();

        /// <summary>Adds a last part after the separator, when the part is not empty, and ends the started attribute.</summary>
        IHtmlBuilder AttributeEnd(ReadOnlySpan<char> name, string value);
    }
}
