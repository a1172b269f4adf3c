/*
 * These tests show real FormBase-derived forms and check the Edit menu machinery. The menu's
 * enabled items follow the focused text box; Open Editor on a property panel's text box sends the
 * text through FormTextEditor and back into the property file; FormProgress runs a background task
 * and disposes itself after it completes. Instead of blocking, the tests pump the message loop
 * with Application.DoEvents under time limits, and parallel runs are turned off for the assembly
 * so only one form competes for focus.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalnoVia.Genealogy.Forms;
using CalnoVia.Menus;
using CalnoVia.Properties;
using CalnoVia.Utility;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalnoVia.Windows.Tests
{
    public sealed class FormBaseTests
    {
        /// <summary>
        /// The text box is added before the menus are set up, the menu manager is initialized
        /// before the edit-menu manager, and only Copy and Select All are shown under Edit.
        /// </summary>
        private sealed class EditorForm : FormBase
        {
            public readonly TextBox TextBox = new TextBox { Text = "hello world" };

            public EditorForm()
            {
                Controls.Add(TextBox);
                InitializeMenuManager();
                InitializeEditMenuManager();
                MenuManager.EnableMenubar(true);
                MenuManager.EnableItem(MenuKey.Edit);
                MenuManager.ShowItems(new[] { MenuKey.EditCopy, MenuKey.EditSelectAll });
            }

            public ToolStripMenuItem Item(string key) => MenuManager.GetMenuItem(key);
        }

        /// <summary>
        /// The properties context is set before the menu managers are initialized, and the
        /// PropertiesControl is added last; Panel exposes it to the test.
        /// </summary>
        private sealed class PanelForm : FormBase
        {
            public PanelForm(PropertiesContext pc)
            {
                SetPropertiesContext(pc);
                InitializeMenuManager();
                InitializeEditMenuManager();
                MenuManager.EnableMenubar(true);
                MenuManager.EnableItem(MenuKey.Edit);
                MenuManager.ShowItems(new[] { MenuKey.EditOpenEditor, MenuKey.EditOpenEditorAlt });
                _psc = PropertiesControl.AddPropertiesControl(this, pc);
            }

            public PropertiesControl Panel => _psc;

            public ToolStripMenuItem Item(string key) => MenuManager.GetMenuItem(key);
        }

        /// <summary>
        /// DoWork runs on the worker thread and receives the FormProgress window as its argument:
        /// it sets the message and reports 50%. RunWorkerCompleted records completion and asks the
        /// window to close after a delay, which the test waits for through IsDisposed.
        /// </summary>
        private sealed class CountingTask : IFormProgressTask
        {
            public object Argument;
            public bool Completed;

            public void DoWork(object sender, DoWorkEventArgs e)
            {
                Argument = e.Argument;
                ((FormProgress)e.Argument).Message = "Counting";
                ((BackgroundWorker)sender).ReportProgress(50);
            }

            public void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
            {
                Completed = true;
                FormProgress.ProgressDelayedClose(this);
            }
        }

        [Fact]
        public void EditMenuOfTheBaseFormRunsOnTheFocusedTextBox()
        {
            using var form = new EditorForm();
            form.Show();
            // An empty selection keeps Copy disabled while Select All stays enabled.
            form.TextBox.Select(0, 0);
            // Focus may not take until the shown window is active, so the call is retried while
            // events are pumped, for up to 5 seconds.
            for (var clock = Stopwatch.StartNew(); !form.TextBox.Focused && clock.ElapsedMilliseconds < 5000;)
            {
                form.TextBox.Focus();
                Application.DoEvents();
            }

            ToolStripMenuItem edit = form.Item(MenuKey.Edit);
            // Opening the drop-down is what refreshes the items' enabled state from the focused
            // control.
            edit.ShowDropDown();
            Assert.True(form.Item(MenuKey.EditSelectAll).Enabled);
            Assert.False(form.Item(MenuKey.EditCopy).Enabled);
            form.Item(MenuKey.EditSelectAll).PerformClick();
            edit.HideDropDown();

            Assert.Equal(form.TextBox.Text.Length, form.TextBox.SelectionLength);
        }

        [Fact]
        public void OpenEditorOnAPanelTextBoxGivesTheEditedTextToTheProperty()
        {
            string rt = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "rt");
            // The definitions come from the "rt" folder beside the test binaries; "root-groups"
            // selects the group tree, and the loaded template supplies the project's values.
            var pc = new PropertiesContext(new FolderSet(rt), "properties.xml", new PropertyDefinitions(), "en", "en-us") { DefinitionsGroupKey = "root-groups" };
            var file = new PropertyFile(pc.Definitions);
            file.Load(Path.Combine(rt, "Templates", "new.gpfile"));
            pc.File = file;
            pc.File.SetPropertyValue("main.site-title", "Old Title");
            using var form = new PanelForm(pc);
            form.Show();
            form.Panel.AddGroups();
            var title = form.Panel.GetControlByKey("main.site-title");
            // The editor's text box sits two levels down (editor control, then row, then a flat
            // container), and Single also checks that there is exactly one.
            TextBox box = title.Controls.Cast<Control>().SelectMany(row => row.Controls.Cast<Control>()).SelectMany(flat => flat.Controls.OfType<TextBox>()).Single();
            for (var clock = Stopwatch.StartNew(); !box.Focused && clock.ElapsedMilliseconds < 5000;)
            {
                box.Focus();
                Application.DoEvents();
            }

            string shown = null;
            EventHandler edit = null;
            // The editor is modal, so PerformClick does not return while it is open; Idle fires
            // inside the dialog's loop, and the handler unsubscribes first so it acts once: it
            // records the text shown, types new text and closes the dialog with OK.
            edit = (sender, e) =>
            {
                if (Application.OpenForms.OfType<FormTextEditor>().FirstOrDefault() is FormTextEditor editor)
                {
                    Application.Idle -= edit;
                    shown = editor.EditedText;
                    editor.Controls.OfType<TextBox>().Single().Text = "New Title";
                    editor.DialogResult = DialogResult.OK;
                }
            };
            Application.Idle += edit;
            form.Item(MenuKey.Edit).ShowDropDown();
            Assert.True(form.Item(MenuKey.EditOpenEditor).Enabled);
            // This returns only after the Idle handler has closed the editor.
            form.Item(MenuKey.EditOpenEditor).PerformClick();
            form.Item(MenuKey.Edit).HideDropDown();

            // The editor was opened on the current value, and OK wrote the edited text to both the
            // property file and the panel's control.
            Assert.Equal("Old Title", shown);
            Assert.Equal("New Title", pc.File.GetValueString("main.site-title"));
            Assert.Equal("New Title", title.PropertyValue);
        }

        [Fact]
        public void ProgressWindowRunsTheTaskAndClosesAfterIt()
        {
            using var owner = new Form();
            owner.Show();
            var task = new CountingTask();
            var progress = new FormProgress(owner, "Cancel") { Title = "Counting" };
            // The window itself is passed to the task as its argument, which the Assert.Same below
            // checks.
            progress.ShowAndStart(task);

            var clock = Stopwatch.StartNew();
            // Events are pumped until the delayed close disposes the window, or for at most 10
            // seconds.
            while (!progress.IsDisposed && clock.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
            }

            Assert.True(task.Completed);
            Assert.Same(progress, task.Argument);
            Assert.True(progress.IsDisposed);
        }
    }
}
