using System.IO;
using System.Text;

namespace CalnoVia.Properties
{
    /// <summary>
    /// Writes the CSS rule of a property group of class "css": &lt;g k="…" c="css" selector="…"&gt;, each
    /// member giving the declaration of its "css" attribute (else its subkey) with the project's value.
    /// A member of type file names an image: it is copied to the styles folder and written as url().
    /// Members without a value are left out.
    /// </summary>
    public class GroupEmitCss
    {
        private readonly string _stylesFolderPath;

        public GroupEmitCss(string stylesFolderPath)
        {
            _stylesFolderPath = stylesFolderPath;
        }

        public void Emit(StringBuilder sb, PropertyDefinitionGroup group, PropertiesContext context)
        {
            string selector = group.GetAttribute("selector");
            if (selector.Length == 0)
            {
                return;
            }

            var declarations = new StringBuilder();
            foreach (var member in group.Properties)
            {
                PropertyDefinition definition = member.Value;
                string value = context.File.GetValueString(definition.Key);
                if (string.IsNullOrEmpty(value))
                {
                    continue;
                }
                if (definition.Type == "file")
                {
                    value = CopyImage(value, context);
                }
                string name = definition.GetAttribute("css");
                if (name.Length == 0)
                {
                    name = definition.SplitKeyIntoGroupAndSubkey().Subkey;
                }
                declarations.Append('\t').Append(name).Append(": ").Append(value).AppendLine(";");
            }

            if (declarations.Length > 0)
            {
                sb.Append(selector).AppendLine(" {").Append(declarations).AppendLine("}");
            }
        }

        private string CopyImage(string path, PropertiesContext context)
        {
            if (!Path.IsPathRooted(path) && context.Paths != null)
            {
                path = context.Paths.InputFile(path);
            }
            string fileName = Path.GetFileName(path);
            if (File.Exists(path))
            {
                Directory.CreateDirectory(_stylesFolderPath);
                File.Copy(path, Path.Combine(_stylesFolderPath, fileName), true);
            }
            return "url('" + fileName + "')";
        }
    }
}
