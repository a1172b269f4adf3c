using System.IO;

namespace CalnoVia.Utility
{
    public static class RelativePathsExtensions
    {
        /// <summary>
        /// Returns the subfolder of the input folder that holds the file ("ui"), or an empty string
        /// when the file lies directly in the input folder or outside it.
        /// </summary>
        public static string GetSubfolder(this IRelativePaths paths, string filePath)
        {
            return DirectoryUtility.TryGetRelativePath(paths.InputFolder(), Path.GetDirectoryName(filePath));
        }
    }
}
