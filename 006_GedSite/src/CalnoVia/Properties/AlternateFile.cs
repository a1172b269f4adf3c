using System.IO;

namespace CalnoVia.Properties
{
    /// <summary>
    /// A folder that holds other copies of the data file's media files, under the same relative
    /// paths (or the same names): a copy found there is used in place of the original.
    /// </summary>
    public class AlternateFile : IAlternateFile
    {
        private readonly string _alternateFolder;
        private readonly string _dataFolder;

        public AlternateFile(string alternateFolder, string dataFolder)
        {
            _alternateFolder = alternateFolder ?? string.Empty;
            _dataFolder = dataFolder ?? string.Empty;
        }

        public (string FilePath, bool IsAlternate) GetFilePathAndSource(string filePath)
        {
            if (_alternateFolder.Length > 0 && !string.IsNullOrEmpty(filePath))
            {
                string relativePath = filePath;
                if (Path.IsPathRooted(filePath))
                {
                    string dataFolder = _dataFolder.TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
                    relativePath = _dataFolder.Length > 0 && filePath.StartsWith(dataFolder, System.StringComparison.OrdinalIgnoreCase)
                        ? filePath.Substring(dataFolder.Length)
                        : Path.GetFileName(filePath);
                }

                foreach (string candidate in new[] { relativePath, Path.GetFileName(filePath) })
                {
                    string alternatePath = Path.Combine(_alternateFolder, candidate);
                    if (File.Exists(alternatePath))
                    {
                        return (alternatePath, true);
                    }
                }
            }

            return (filePath, false);
        }
    }
}
