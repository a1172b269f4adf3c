using System.Text;
using System.Xml;

namespace CalnoVia.Xml
{
    /// <summary>
    /// Helpers for the property files, whose elements carry their value in the attribute <c>v</c>
    /// or, for long text, in their inner text or a <c>v</c> child element.
    /// </summary>
    public static class XmlExtensions
    {
        /// <summary>Returns the first element the XPath selects, or null.</summary>
        public static XmlElement SelectSingleElement(this XmlNode node, string xpath)
        {
            return node.SelectSingleNode(xpath) as XmlElement;
        }

        /// <summary>Returns the first child element the XPath selects, or null.</summary>
        public static XmlElement GetChild(this XmlNode node, string xpath)
        {
            return node.SelectSingleElement(xpath);
        }

        /// <summary>Returns the nodes the XPath selects.</summary>
        public static XmlNodeList GetNodeList(this XmlNode node, string xpath)
        {
            return node.SelectNodes(xpath);
        }

        /// <summary>Returns the attribute's value, or <paramref name="defaultValue"/> when it is absent.</summary>
        public static string GetAttributeValue(this XmlElement element, string name, string defaultValue)
        {
            return element.HasAttribute(name) ? element.GetAttribute(name) : defaultValue;
        }

        /// <summary>Reads "true" or "false" (any case); anything else gives <paramref name="defaultValue"/>.</summary>
        public static bool GetAttributeBoolean(this XmlElement element, string name, bool defaultValue)
        {
            return bool.TryParse(element.GetAttribute(name), out bool result) ? result : defaultValue;
        }

        /// <summary>Returns the attribute, else the element's inner text, else <paramref name="defaultValue"/>.</summary>
        public static string GetAttributeOrText(this XmlElement element, string name, string defaultValue)
        {
            if (element.HasAttribute(name))
            {
                return element.GetAttribute(name);
            }
            return element.HasChildNodes ? element.InnerText : defaultValue;
        }

        /// <summary>Returns the attribute, else the text of the child element of the same name, else <paramref name="defaultValue"/>.</summary>
        public static string GetAttributeOrElementText(this XmlElement element, string name, string defaultValue)
        {
            if (element.HasAttribute(name))
            {
                return element.GetAttribute(name);
            }
            return element[name]?.InnerText ?? defaultValue;
        }

        /// <summary>Writes the value where the element keeps it: the attribute when present, else the inner text.</summary>
        public static void SetAttributeOrInnerText(this XmlElement element, string name, string value)
        {
            if (element.HasAttribute(name) || !element.HasChildNodes)
            {
                element.SetAttribute(name, value);
            }
            else
            {
                element.InnerText = value;
            }
        }

        /// <summary>Removes the element's text children, once its value has moved into an attribute.</summary>
        public static void RemoveTextNode(this XmlElement element)
        {
            for (int i = element.ChildNodes.Count - 1; i >= 0; i--)
            {
                XmlNode child = element.ChildNodes[i];
                if (child is XmlText || child is XmlCDataSection || child is XmlWhitespace || child is XmlSignificantWhitespace)
                {
                    element.RemoveChild(child);
                }
            }
        }

        /// <summary>
        /// Replaces a placeholder element with <paramref name="value"/> as text; an empty value
        /// removes the element that holds the placeholder instead, so no empty entry is left.
        /// </summary>
        public static void ReplaceOrRemove(this XmlElement element, string value)
        {
            XmlNode parent = element.ParentNode;
            if (parent == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(value))
            {
                parent.ParentNode?.RemoveChild(parent);
            }
            else
            {
                parent.ReplaceChild(element.OwnerDocument.CreateTextNode(value), element);
            }
        }

        /// <summary>Saves the document indented, as UTF-8 without a byte order mark.</summary>
        public static void WriteToUtf8File(this XmlDocument document, string path)
        {
            var settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true };
            using XmlWriter writer = XmlWriter.Create(path, settings);
            document.Save(writer);
        }
    }
}
