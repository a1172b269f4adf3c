namespace GedSite.ScriptLibrary
{
    using System;

    /// <summary>
    /// Extensions to System.String.
    /// </summary>
    public static class ScriptingStringExtensions
    {
        /// <summary>
        /// Return the specified string wrapped by the specified prefix and suffix
        /// not counting empty strings.  Used by scripting languages to concatenate
        /// optional HTML attributes with double quotation marks without introducing
        /// double spaces.
        /// </summary>
        /// <param name="s">The string to wrap.</param>
        /// <param name="prefix">The prefix.</param>
        /// <param name="suffix">The suffix.</param>
        public static string Wrap(this string s, string prefix, string suffix)
        {
            if (String.IsNullOrEmpty(s))
            {
                return String.Empty;
            }

            return prefix + s + suffix;
        }
    }
}
