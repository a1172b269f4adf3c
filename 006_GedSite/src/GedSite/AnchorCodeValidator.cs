using System;
using CalnoVia.Properties;

namespace GedSite
{
    /// <summary>
    /// Class to validate an XHTML ID (and by extension, an HREF)
    /// </summary>
    public sealed class AnchorCodeValidator : IPropertyValidator
    {
        /// <summary>
        /// Only ASCII letters, digits, '-', '_' and '.' are accepted.
        /// </summary>
        private const string validCharacters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789-_.";

        /// <summary>
        /// Returns True to accept the anchor code as valid, False otherwise.
        /// </summary>
        public bool IsValid(string value)
        {
            // An empty string has no characters to check, so it passes.
            for (int i = 0; i < value.Length; i++)
                if (validCharacters.IndexOf(value[i]) == -1)
                    return false;
            return true;
        }
    }
}
