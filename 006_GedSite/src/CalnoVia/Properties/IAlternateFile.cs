namespace CalnoVia.Properties
{
    public interface IAlternateFile
    {
        /// <summary>Returns the path to use for the file, and whether it is the alternate copy.</summary>
        (string FilePath, bool IsAlternate) GetFilePathAndSource(string filePath);
    }
}
