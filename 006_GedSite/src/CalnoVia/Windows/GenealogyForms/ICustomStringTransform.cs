namespace CalnoVia.Genealogy.Forms
{
    /// <summary>
    /// Turns a key into a string of the application's own, such as the help file of a help key.
    /// </summary>
    public interface ICustomStringTransform
    {
        /// <summary>The string for the key, or an empty string when the application has none.</summary>
        string Transform(string key);
    }
}
