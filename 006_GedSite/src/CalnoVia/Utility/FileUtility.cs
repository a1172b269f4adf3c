using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace CalnoVia.Utility
{
    /// <summary>
    /// File helpers.
    /// </summary>
    public static class FileUtility
    {
        /// <summary>Writes the text to the file as UTF-8, replacing the file.</summary>
        public static void WriteAllText(string path, StringBuilder text)
        {
            File.WriteAllText(path, text.ToString());
        }

        /// <summary>Gives the file the <paramref name="attributes"/> less the <paramref name="attributesToRemove"/>.</summary>
        public static void RemoveAttributes(string path, FileAttributes attributes, FileAttributes attributesToRemove)
        {
            FileAttributes remaining = attributes & ~attributesToRemove;
            File.SetAttributes(path, remaining == 0 ? FileAttributes.Normal : remaining);
        }

        /// <summary>
        /// Waits until the deleted file or folder is gone (Windows removes it once no one holds it open).
        /// </summary>
        /// <returns>false if it is still there after <paramref name="milliseconds"/></returns>
        public static bool WaitForDeletion(string path, int milliseconds)
        {
            var stopwatch = Stopwatch.StartNew();
            while (Directory.Exists(path) || File.Exists(path))
            {
                if (stopwatch.ElapsedMilliseconds > milliseconds)
                {
                    return false;
                }
                Thread.Sleep(50);
            }
            return true;
        }
    }
}
