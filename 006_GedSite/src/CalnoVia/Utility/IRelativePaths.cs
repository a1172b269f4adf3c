namespace CalnoVia.Utility
{
    /// <summary>
    /// Turns a full path into one relative to the project's folders.
    /// </summary>
    public interface IRelativePaths
    {
        string RelativePath(string filepath);
    }
}
