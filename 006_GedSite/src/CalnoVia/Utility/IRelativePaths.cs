namespace CalnoVia.Utility
{
    /// <summary>
    /// The folders of a project file (its input, output and cache folders beside it),
    /// and paths and addresses relative to them.
    /// </summary>
    public interface IRelativePaths
    {
        /// <summary>The project file's path, from which the folders are named.</summary>
        string BasePath { get; set; }

        string CacheFolder();

        string GetInputFolderPath(string path);

        string InputFolder();

        string InputFolder(string subfolder);

        string InputFile(string filename);

        string InputFile(string subfolder, string filename);

        string OutputFolder();

        string OutputFolder(string subfolder);

        string OutputFile(string filename);

        string OutputFile(string subfolder, string filename);

        string RelativePath(string filepath);

        string RelativeUrl(string filepath);
    }
}
