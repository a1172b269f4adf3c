using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using CalnoVia.Genealogy.Forms;
using CalnoVia.Menus;
using CalnoVia.Utility;
using Xunit;

namespace CalnoVia.Windows.Tests
{
    public sealed class FormBaseTests
    {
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
            form.TextBox.Select(0, 0);
            for (var clock = Stopwatch.StartNew(); !form.TextBox.Focused && clock.ElapsedMilliseconds < 5000;)
            {
                form.TextBox.Focus();
                Application.DoEvents();
            }

            ToolStripMenuItem edit = form.Item(MenuKey.Edit);
            edit.ShowDropDown();
            Assert.True(form.Item(MenuKey.EditSelectAll).Enabled);
            Assert.False(form.Item(MenuKey.EditCopy).Enabled);
            form.Item(MenuKey.EditSelectAll).PerformClick();
            edit.HideDropDown();

            Assert.Equal(form.TextBox.Text.Length, form.TextBox.SelectionLength);
        }

        [Fact]
        public void ProgressWindowRunsTheTaskAndClosesAfterIt()
        {
            using var owner = new Form();
            owner.Show();
            var task = new CountingTask();
            var progress = new FormProgress(owner, "Cancel") { Title = "Counting" };
            progress.ShowAndStart(task);

            var clock = Stopwatch.StartNew();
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
