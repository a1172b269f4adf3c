namespace CalnoVia.Utility
{
    /// <summary>
    /// Adds text before or after a string only when the string is not empty.
    /// </summary>
    public static class AffixExtensions
    {
        public static string Prefix(this string s, string prefix) => s.Wrap(prefix);

        public static string Suffix(this string s, string suffix) => s.Wrap(string.Empty, suffix);

        public static string Wrap(this string s, string begin, string end = "") => string.IsNullOrEmpty(s) ? string.Empty : begin + s + end;
    }
}
