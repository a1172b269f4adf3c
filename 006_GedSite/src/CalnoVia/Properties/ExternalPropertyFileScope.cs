namespace CalnoVia.Properties
{
    /// <summary>
    /// Which copy of an external property file is edited: the one for all projects (Global),
    /// the one beside the current file (Local), or the user's own (User).
    /// </summary>
    public enum ExternalPropertyFileScope
    {
        Global,
        Local,
        User
    }
}
