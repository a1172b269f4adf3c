/*
 * The style sheet writer that theme scripts receive: CSS text and comments appended to the sheet
 * being built for the project whose properties it is given.
 */
using System.Text;
using CalnoVia.Html;

namespace CalnoVia.Properties
{
    public sealed class CssBuilder : ICssBuilder
    {
        private readonly StringBuilder _sb;

        public CssBuilder(PropertiesContext propertiesContext, StringBuilder sb)
        {
            PropertiesContext = propertiesContext;
            _sb = sb;
        }

        public PropertiesContext PropertiesContext { get; }

        public void Append(string css) => _sb.Append(css);

        public void AppendLine(string css) => _sb.AppendLine(css);

        public void Comment(string format, params object[] args) =>
            _sb.Append("/* ").Append(string.Format(format, args).Replace("*/", "* /")).AppendLine(" */");
    }
}
