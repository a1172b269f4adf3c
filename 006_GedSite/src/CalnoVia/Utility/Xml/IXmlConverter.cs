namespace CalnoVia.Xml
{
    /// <summary>
    /// Marks an object that converts a property file's XML (the strings files) as it is read;
    /// the callers only hand it on.
    /// </summary>
    public interface IXmlConverter
    {
    }
}
