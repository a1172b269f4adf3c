using System;
using System.IO;
using System.Windows.Forms;
using CalnoVia.Properties;
using CalnoVia.Utility;
using Xunit;

namespace CalnoVia.Windows.Tests
{
    public sealed class PropertiesControlTests
    {
        private static readonly string _rt = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "rt");

        [Fact]
        public void EditInPanelRaisesChangeAndStoresTheValueTheHandlerLeaves()
        {
            var pc = new PropertiesContext(new FolderSet(_rt), "properties.xml", new PropertyDefinitions(), "en", "en-us") { DefinitionsGroupKey = "root-groups" };
            var file = new PropertyFile(pc.Definitions);
            file.Load(Path.Combine(_rt, "Templates", "new.gpfile"));
            pc.File = file;
            pc.File.SetPropertyValue("main.site-title", "Old Title");
            pc.File.Changed = false;

            using var form = new Form();
            var panel = PropertiesControl.AddPropertiesControl(form, pc);
            form.Show();
            panel.AddGroups();
            string raised = null;
            panel.PropertyValueChanged += (sender, e) =>
            {
                raised = e.PropertyValue.Value;
                e.PropertyValue.Value = raised.ToUpperInvariant();
            };

            // Edit > Restore default on the title's editor (the group shown first is "main").
            var control = panel.GetControlByKey("main.site-title");
            Assert.Equal("Old Title", control.PropertyValue);
            control.RestoreDefaultValue();

            Assert.Equal("My Family", raised);
            Assert.Equal("MY FAMILY", pc.File.GetValueString("main.site-title"));
            Assert.Equal("MY FAMILY", control.PropertyValue);
            Assert.True(pc.File.Changed);
            Assert.Same(panel, pc.PropertiesControl);
        }
    }
}
