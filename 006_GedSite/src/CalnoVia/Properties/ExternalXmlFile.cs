using System.Xml;
using CalnoVia.Xml;

namespace CalnoVia.Properties
{
    /// <summary>
    /// An external property file kept as XML on disk.
    /// </summary>
    public class ExternalXmlFile : IExternalDocument
    {
        private readonly string _filePath;

        public ExternalXmlFile(string filePath)
        {
            _filePath = filePath;
        }

        /// <summary>Kept for the caller that reads it; nothing is converted here.</summary>
        public IXmlConverter Converter { get; set; }

        public XmlElement Load()
        {
            var document = new XmlDocument();
            document.Load(_filePath);
            return document.DocumentElement;
        }

        public void Save(XmlElement dataElement)
        {
            var document = new XmlDocument();
            document.AppendChild(document.ImportNode(dataElement, true));
            PropertyFile.Save(document, _filePath);
        }
    }
}
