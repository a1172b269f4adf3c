using System.Text;

namespace CalnoVia.Utility
{
    /// <summary>
    /// File names that can be used as they are in a web address.
    /// </summary>
    public static class WebSafeFileName
    {
        /// <summary>Replaces every character other than an ASCII letter, digit, '-', '_' or '.' by '_'.</summary>
        public static string SafeName(string fileName)
        {
            var sb = new StringBuilder(fileName.Length);
            foreach (char c in fileName)
            {
                bool safe = (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9')
                    || c == '-' || c == '_' || c == '.';
                sb.Append(safe ? c : '_');
            }
            return sb.ToString();
        }
    }
}
