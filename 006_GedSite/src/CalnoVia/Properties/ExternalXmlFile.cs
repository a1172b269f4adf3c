using System.Collections.Generic;
using System.Linq;
using System.Xml;
using CalnoVia.Xml;

namespace CalnoVia.Properties
{
    /// <summary>
    /// An external property file kept as XML on disk. With <see cref="BaseFiles"/> (the layers it
    /// overrides) it is shown over them, and saved with only what differs from them. Elements are
    /// matched by key, and items of a list by key and name (the value of their "key.name").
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

        /// <summary>The files under this one, in the order they apply (the program's first).</summary>
        public IList<string> BaseFiles { get; set; } = new List<string>();

        public XmlElement Load()
        {
            XmlElement data = null;
            foreach (string path in BaseFiles.Append(_filePath))
            {
                var document = new XmlDocument();
                document.Load(path);
                if (data == null)
                {
                    data = document.DocumentElement;
                }
                else
                {
                    Merge(data, document.DocumentElement);
                }
            }
            return data;
        }

        public void Save(XmlElement dataElement)
        {
            var document = new XmlDocument();
            var saved = (XmlElement)document.AppendChild(document.ImportNode(dataElement, true));
            if (BaseFiles.Count > 0)
            {
                var below = new ExternalXmlFile(BaseFiles.Last()) { BaseFiles = BaseFiles.Take(BaseFiles.Count - 1).ToList() };
                RemoveUnchanged(saved, below.Load());
            }
            PropertyFile.Save(document, _filePath);
        }

        /// <summary>Gives <paramref name="into"/> the values of <paramref name="from"/> and the elements it lacks.</summary>
        private static void Merge(XmlElement into, XmlElement from)
        {
            foreach (XmlElement child in from.ChildNodes.OfType<XmlElement>())
            {
                XmlElement same = Find(into, child);
                if (same == null)
                {
                    into.AppendChild(into.OwnerDocument.ImportNode(child, true));
                    continue;
                }
                foreach (XmlAttribute attribute in child.Attributes)
                {
                    same.SetAttribute(attribute.Name, attribute.Value);
                }
                if (child.ChildNodes.OfType<XmlElement>().Any())
                {
                    Merge(same, child);
                }
                else if (child.HasChildNodes)
                {
                    same.InnerXml = child.InnerXml;
                }
            }
        }

        /// <summary>Removes what <paramref name="below"/> holds the same; true when something of the element's own is left.</summary>
        private static bool RemoveUnchanged(XmlElement element, XmlElement below)
        {
            if (below == null)
            {
                return true;
            }
            bool own = element.Attributes.Cast<XmlAttribute>().Any(a => below.GetAttribute(a.Name) != a.Value)
                || (!element.ChildNodes.OfType<XmlElement>().Any() && element.InnerText != below.InnerText);
            foreach (XmlElement child in element.ChildNodes.OfType<XmlElement>().ToList())
            {
                if (RemoveUnchanged(child, Find(below, child)))
                {
                    own = true;
                }
                else if (child.GetAttribute("k") != element.GetAttribute("k") + ".name")
                {
                    element.RemoveChild(child);
                }
            }
            return own;
        }

        private static XmlElement Find(XmlElement parent, XmlElement like)
        {
            string identity = Identity(like);
            return parent.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.Name == like.Name && Identity(e) == identity);
        }

        /// <summary>The key, and for an item of a list its name.</summary>
        private static string Identity(XmlElement element)
        {
            string key = element.GetAttribute("k");
            return element.SelectSingleNode("p[@k='" + key + ".name']") is XmlElement name ? key + "\n" + name.GetAttribute("v") : key;
        }
    }
}
