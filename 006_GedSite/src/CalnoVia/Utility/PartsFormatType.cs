namespace CalnoVia.Utility
{
    /// <summary>
    /// How the parts of a name are put together.
    /// </summary>
    public enum PartsFormatType
    {
        None,
        Normal,
        Full,
        Short,
        Bibliography,
        BirthName,
        DeriveByName,
        ForIndex,
        Plain
    }
}
