/*
 * PropertiesControl panels are built from the definitions and template project in the runtime "rt"
 * folder, and their layout and value handling are checked. The checks cover scrolling a group
 * taller than the form, a text-box row settling under a large font without a resize loop, and
 * Restore default passing through the PropertyValueChanged handler before the value is stored.
 * NewContext builds a context for a given definitions group key, with new.gpfile loaded as its
 * file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CalnoVia.Properties;
using CalnoVia.Utility;
using FlatCake;
using FlatCake.Controls;
using Xunit;

namespace CalnoVia.Windows.Tests
{
    public sealed class PropertiesControlTests
    {
        private static readonly string _rt = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "rt");

        private static PropertiesContext NewContext(string groupKey)
        {
            var pc = new PropertiesContext(new FolderSet(_rt), "properties.xml", new PropertyDefinitions(), "en", "en-us") { DefinitionsGroupKey = groupKey };
            var file = new PropertyFile(pc.Definitions);
            file.Load(Path.Combine(_rt, "Templates", "new.gpfile"));
            pc.File = file;
            return pc;
        }

        [Fact]
        public void LastEditorOfATallGroupCanBeScrolledIntoView()
        {
            using var form = new Form { ClientSize = new Size(600, 300) };
            // The form's client area is 300 pixels high, so the "dates" group is taller than the
            // visible space.
            var panel = PropertiesControl.AddPropertiesControl(form, NewContext("dates"));
            form.Show();
            panel.AddGroups();
            Application.DoEvents();

            // The panel's first control in Panel2 is the scrolling panel that holds the editors.
            var editors = (Panel)panel.Panel2.Controls[0];
            var last = panel.GetControlByKey("dates.subject-lifespan-format");
            Assert.True(last.Bottom > editors.ClientSize.Height);
            editors.ScrollControlIntoView(last);

            // After scrolling, the last editor lies entirely inside the visible height.
            Assert.InRange(last.Top, 0, editors.ClientSize.Height - last.Height);
        }

        [Fact]
        public void TextEditorRowWithALargeTextFontLaysOutAndStops()
        {
            // FlatOptions.Options is shared by every control, so the font is saved here and
            // restored in finally.
            Font font = FlatOptions.Options.TextFont;
            Exception loop = null;
            // An exception thrown in an event handler during DoEvents goes to
            // Application.ThreadException instead of to the test, so it is captured in loop and
            // checked afterwards.
            ThreadExceptionEventHandler caught = (sender, e) => loop = e.Exception;
            Application.ThreadException += caught;
            try
            {
                FlatOptions.Options.TextFont = new Font("DejaVu Serif", 16);
                using var form = new Form();
                var panel = PropertiesControl.AddPropertiesControl(form, NewContext("root-groups"));
                form.Show();
                panel.AddGroups();
                var title = panel.GetControlByKey("main.site-title");
                var box = title.Controls.Cast<Control>().SelectMany(row => row.Controls.OfType<FlatTextBox>()).Single();
                // A row and a text box that resize each other never leave the message loop: broken off here.
                int resizes = 0;
                // More than 100 resizes is treated as a loop between the row and the box; the
                // throw lands in loop and fails Assert.Null.
                box.Resize += (sender, e) =>
                {
                    if (++resizes > 100)
                    {
                        throw new InvalidOperationException("The row and its text box resize each other.");
                    }
                };
                // Twenty passes of the message loop give the layout time to settle, or give the
                // resize counter time to trip.
                for (int i = 0; i < 20; i++)
                {
                    Application.DoEvents();
                }

                Assert.Null(loop);
                // The 16-point font makes the box taller than 26 pixels; its row must match that
                // height, and the title must cover its padding, the box and at least 20 more
                // pixels.
                Assert.True(box.Height > 26);
                Assert.Equal(box.Height, box.Parent.Height);
                Assert.True(title.Height >= title.Padding.Vertical + box.Height + 20);
            }
            finally
            {
                Application.ThreadException -= caught;
                FlatOptions.Options.TextFont = font;
            }
        }

        [Fact]
        public void EditInPanelRaisesChangeAndStoresTheValueTheHandlerLeaves()
        {
            var pc = new PropertiesContext(new FolderSet(_rt), "properties.xml", new PropertyDefinitions(), "en", "en-us") { DefinitionsGroupKey = "root-groups" };
            var file = new PropertyFile(pc.Definitions);
            file.Load(Path.Combine(_rt, "Templates", "new.gpfile"));
            pc.File = file;
            pc.File.SetPropertyValue("main.site-title", "Old Title");
            // Changed is cleared so that only the restore below can set it.
            pc.File.Changed = false;

            using var form = new Form();
            var panel = PropertiesControl.AddPropertiesControl(form, pc);
            form.Show();
            panel.AddGroups();
            string raised = null;
            // The handler sees the default value and replaces it with its upper-case form; the
            // assertions show that the stored value is the one the handler left.
            panel.PropertyValueChanged += (sender, e) =>
            {
                raised = e.PropertyValue.Value;
                e.PropertyValue.Value = raised.ToUpperInvariant();
            };

            // Edit > Restore default on the title's editor (the group shown first is "main").
            var control = panel.GetControlByKey("main.site-title");
            Assert.Equal("Old Title", control.PropertyValue);
            control.RestoreDefaultValue();

            // "My Family" is the title's default, restored in place of "Old Title".
            Assert.Equal("My Family", raised);
            Assert.Equal("MY FAMILY", pc.File.GetValueString("main.site-title"));
            Assert.Equal("MY FAMILY", control.PropertyValue);
            Assert.True(pc.File.Changed);
            // Adding the control to the form also records it on the context.
            Assert.Same(panel, pc.PropertiesControl);
        }
    }
}
