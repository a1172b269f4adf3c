using System.IO;
using System.Xml;
using System.Xml.Xsl;

namespace CalnoVia.Xml
{
    /// <summary>Applies an XSLT style sheet to an XML file and returns the result as text.</summary>
    public class XmlTransform
    {
        public string Transform(string xsltFilePath, string xmlFilePath)
        {
            var xslt = new XslCompiledTransform();
            xslt.Load(MapPath(xsltFilePath));

            // The text goes into a page, so it carries no XML declaration.
            XmlWriterSettings settings = xslt.OutputSettings?.Clone() ?? new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            settings.ConformanceLevel = ConformanceLevel.Auto;

            using var text = new StringWriter();
            using (XmlReader reader = XmlReader.Create(MapPath(xmlFilePath)))
            using (XmlWriter writer = XmlWriter.Create(text, settings))
            {
                xslt.Transform(reader, writer);
            }
            return text.ToString();
        }

        /// <summary>The callers write Windows paths; elsewhere the separators are mapped.</summary>
        private static string MapPath(string path)
        {
            return Path.DirectorySeparatorChar == '\\' ? path : path.Replace('\\', Path.DirectorySeparatorChar);
        }
    }
}
