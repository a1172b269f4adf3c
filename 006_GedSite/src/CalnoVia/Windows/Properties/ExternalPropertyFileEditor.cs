using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using CalnoVia.Utility;
using FlatCake.Controls;

namespace CalnoVia.Properties
{
    /// <summary>
    /// Edits property values kept outside the project file (preferences, the book's wording, tag
    /// types, tools) in a window with the properties panel: the values of the document, grouped by
    /// the group part of their keys, each with the editor of its definition (text when it has none).
    /// OK saves the document.
    /// </summary>
    public class ExternalPropertyFileEditor
    {
        private readonly PropertiesContext _pc;
        private readonly IExternalDocument _document;

        public ExternalPropertyFileEditor(PropertiesContext propertiesContext, IExternalDocument document)
        {
            _pc = propertiesContext;
            _document = document;
        }

        /// <summary>Shown after the window's title (the path of the file edited).</summary>
        public string WindowTitleSuffix { get; set; } = string.Empty;

        public DialogResult Show()
        {
            XmlElement data = _document.Load();
            var context = _pc.ShallowCopy();
            context.File = new PropertyFile(_pc.Definitions);
            context.ParentElement = data;

            var groups = new Dictionary<string, List<PropertyDefinition>>();
            foreach (XmlElement element in data.SelectNodes("p[@k]"))
            {
                string key = element.GetAttribute("k");
                string group = new PropertyKey(key).Group;
                if (!groups.TryGetValue(group, out var members))
                {
                    groups[group] = members = new List<PropertyDefinition>();
                }
                if (members.All(m => m.Key != key))
                {
                    members.Add(_pc.Definitions.GetProperty(key) ?? new PropertyDefinition(key));
                }
            }

            string title = _pc.GetName(data.GetAttribute("k").Length > 0 ? data.GetAttribute("k") : data.Name);
            using var form = new Form
            {
                Text = string.IsNullOrEmpty(WindowTitleSuffix) ? title : title + " - " + WindowTitleSuffix,
                Icon = ApplicationInformation.FormIcon,
                ShowIcon = ApplicationInformation.FormIcon != null,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.CenterParent,
                Size = new Size(900, 620)
            };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
            var cancel = new FlatButton { Text = _pc.GetName("ui.button-cancel"), DialogResult = DialogResult.Cancel, Width = 90 };
            var ok = new FlatButton { Text = "OK", Width = 90 };
            ok.Click += (sender, e) =>
            {
                // The value being typed is given first.
                form.ActiveControl = null;
                form.DialogResult = DialogResult.OK;
            };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            form.AcceptButton = ok;
            form.CancelButton = cancel;

            var panel = new PropertiesControl(context);
            form.Controls.Add(panel);
            form.Controls.Add(buttons);
            panel.AddGroups(groups);

            DialogResult result = form.ShowDialog();
            if (result == DialogResult.OK)
            {
                _document.Save(data);
            }
            return result;
        }
    }
}
