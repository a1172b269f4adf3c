/*
 * Writes property-file elements as text (<p k="key" v="value"/>, and an open/close pair around an
 * item's properties, optionally starting with item.enabled = 1), for code that builds property XML
 * in a StringBuilder before loading it.
 */
using System.Security;
using System.Text;

namespace CalnoVia.Properties
{
    public static class PropertyXmlExtensions
    {
        public static StringBuilder AppendPropertyTag(this StringBuilder sb, string key, string value) =>
            sb.Append("<p k=\"").Append(SecurityElement.Escape(key)).Append("\" v=\"").Append(SecurityElement.Escape(value)).AppendLine("\" />");

        public static StringBuilder AppendPropertyTagOpen(this StringBuilder sb, string key, bool enabled = false)
        {
            sb.Append("<p k=\"").Append(SecurityElement.Escape(key)).AppendLine("\">");
            return enabled ? sb.AppendPropertyTag("item.enabled", "1") : sb;
        }

        public static StringBuilder AppendPropertyTagClose(this StringBuilder sb) => sb.AppendLine("</p>");
    }
}
