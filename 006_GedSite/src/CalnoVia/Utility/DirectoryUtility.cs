using System;
using System.IO;

namespace CalnoVia.Utility
{
    /// <summary>
    /// Folder helpers.
    /// </summary>
    public static class DirectoryUtility
    {
        /// <summary>Copies the folder's files, and with <paramref name="recursive"/> its subfolders, into the destination folder.</summary>
        public static void Copy(string sourceFolder, string destinationFolder, bool recursive, bool overwrite)
        {
            Directory.CreateDirectory(destinationFolder);
            foreach (string file in Directory.GetFiles(sourceFolder))
            {
                string destination = Path.Combine(destinationFolder, Path.GetFileName(file));
                if (overwrite || !File.Exists(destination))
                {
                    File.Copy(file, destination, overwrite);
                }
            }
            if (recursive)
            {
                foreach (string folder in Directory.GetDirectories(sourceFolder))
                {
                    Copy(folder, Path.Combine(destinationFolder, Path.GetFileName(folder)), true, overwrite);
                }
            }
        }

        /// <summary>Returns the path relative to the base folder, or an empty string if it is not within it.</summary>
        public static string TryGetRelativePath(string basePath, string path)
        {
            if (string.IsNullOrEmpty(basePath) || string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }
            string folder = basePath.TrimEnd('\\', '/');
            if (path.Length > folder.Length + 1
                && path.StartsWith(folder, StringComparison.OrdinalIgnoreCase)
                && (path[folder.Length] == '\\' || path[folder.Length] == '/'))
            {
                return path.Substring(folder.Length + 1);
            }
            return string.Empty;
        }

        /// <summary>The folder's path ending in a separator, so that a file name can follow it on a command line.</summary>
        public static string QualifyPath(string path)
        {
            return path.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal) ? path : path + Path.DirectorySeparatorChar;
        }
    }
}
