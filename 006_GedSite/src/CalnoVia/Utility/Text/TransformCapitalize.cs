/*
 * Upper-cases the first letter of each word under the chosen culture's casing rules and leaves
 * anything between '<' and '>' untouched, so HTML markup passes through unchanged.
 */
using System.Globalization;
using System.Text;

namespace CalnoVia.Text
{
    /// <summary>
    /// Capitalizes the first letter of each word, in the casing rules of a language; the other
    /// letters are left as they are.
    /// </summary>
    public class TransformCapitalize : ITextTransform
    {
        private readonly CultureInfo _culture;

        public TransformCapitalize(string language)
        {
            try
            {
                // An unknown language name falls back to the current culture instead of failing.
                _culture = string.IsNullOrEmpty(language) ? CultureInfo.CurrentCulture : CultureInfo.GetCultureInfo(language);
            }
            catch (CultureNotFoundException)
            {
                _culture = CultureInfo.CurrentCulture;
            }
        }

        public string Apply(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            var sb = new StringBuilder(text);
            bool startOfWord = true;
            bool inTag = false;
            for (int i = 0; i < sb.Length; i++)
            {
                char c = sb[i];
                if (inTag || c == '<')
                {
                    // A tag runs up to and including the next '>'; the word-start flag is kept
                    // across it, so "<b>john" becomes "<b>John".
                    inTag = c != '>';
                }
                else if (char.IsLetter(c))
                {
                    if (startOfWord)
                    {
                        sb[i] = char.ToUpper(c, _culture);
                    }
                    startOfWord = false;
                }
                else
                {
                    // Digits and apostrophes end a word start, so "(o'neil) 3rd" becomes "(O'neil)
                    // 3rd".
                    startOfWord = char.IsWhiteSpace(c) || c == '-' || c == '(' || c == '"';
                }
            }
            return sb.ToString();
        }
    }
}
