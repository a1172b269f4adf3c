using System.Text.RegularExpressions;

namespace CalnoVia.Genealogy.FamilyHistorian
{
    /// <summary>
    /// Family Historian's private notes: text between double braces, <c>{{like this}}</c>, that the
    /// researcher keeps for himself and that no report shows.
    /// </summary>
    public static class FhPrivateNotes
    {
        private static readonly Regex _privateNoteRe = new Regex(@"\{\{.*?\}\}", RegexOptions.Singleline | RegexOptions.Compiled);

        /// <returns>the text without its private notes</returns>
        public static string Remove(string text)
        {
            if (string.IsNullOrEmpty(text) || !text.Contains("{{"))
                return text;
            return _privateNoteRe.Replace(text, string.Empty);
        }
    }
}
