namespace CalnoVia.Html
{
    /// <summary>
    /// Writes style sheet text; theme and layout scripts emit their CSS through it.
    /// </summary>
    public interface ICssBuilder
    {
        /// <summary>Appends CSS text.</summary>
        void Append(string css);

        /// <summary>Appends CSS text and a line break.</summary>
        void AppendLine(string css);

        /// <summary>Appends a CSS comment of the formatted text.</summary>
        void Comment(string format, params object[] args);
    }
}
