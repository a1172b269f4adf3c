using System.Xml;

namespace CalnoVia.Properties
{
    /// <summary>
    /// Property values kept outside the project file: Load gives them as a &lt;p&gt; element of
    /// &lt;p k="key" v="value"&gt; children, Save takes them back.
    /// </summary>
    public interface IExternalDocument
    {
        XmlElement Load();

        void Save(XmlElement dataElement);
    }
}
