using System;
using System.IO;
using System.Text;

namespace CalnoVia.Text
{
    /// <summary>
    /// Reads a text file whose encoding is not known: a byte order mark decides, else UTF-8 if the
    /// bytes are valid UTF-8, else Windows-1252.
    /// </summary>
    public static class TextDecoder
    {
        /// <param name="filePath">The file to read.</param>
        /// <param name="maxLength">The most characters to return; -1 for all.</param>
        public static string DetectAndDecode(string filePath, int maxLength = -1)
        {
            byte[] bytes = File.ReadAllBytes(filePath);
            string text = Decode(bytes);
            return maxLength >= 0 && text.Length > maxLength ? text.Substring(0, maxLength) : text;
        }

        private static string Decode(byte[] bytes)
        {
            foreach (var encoding in new Encoding[] { new UTF32Encoding(false, true), Encoding.UTF8, Encoding.Unicode, Encoding.BigEndianUnicode })
            {
                byte[] preamble = encoding.GetPreamble();
                if (bytes.Length >= preamble.Length && bytes.AsSpan(0, preamble.Length).SequenceEqual(preamble))
                {
                    return encoding.GetString(bytes, preamble.Length, bytes.Length - preamble.Length);
                }
            }
            try
            {
                return new UTF8Encoding(false, true).GetString(bytes);
            }
            catch (DecoderFallbackException)
            {
                return GetWindowsEncoding().GetString(bytes);
            }
        }

        private static Encoding GetWindowsEncoding()
        {
            try
            {
                return Encoding.GetEncoding(1252);
            }
            catch (Exception)
            {
                return Encoding.GetEncoding(28591);
            }
        }
    }
}
