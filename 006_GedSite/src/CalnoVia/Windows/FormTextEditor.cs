/*
 * Shows a text for editing in a modal window with OK and Cancel, either in a plain multi-line text
 * box or as HTML inside the editor page loaded into a browser control. For HTML, the constructor
 * only hooks the page-load handler, OnShown starts the navigation, and once the page has loaded
 * the handler writes the text into the element with id "editor". The caller reads EditedText after
 * the window closes: it comes from the text box, or from that element's HTML, falling back to the
 * original text when no page or element is there.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CalnoVia.Utility;
using FlatCake;
using FlatCake.Controls;

namespace CalnoVia.Windows
{
    /// <summary>
    /// The window of the <see cref="TextEditor"/>: the text in a multi-line text box, or, as HTML,
    /// in the editor page of <see cref="TextEditor.EditorFolderPath"/> shown by the framework's
    /// browser control. Where the browser control has no engine to run it (Mono), the window says
    /// so and closes as cancelled.
    /// </summary>
    public sealed class FormTextEditor : Form
    {
        private const string kEditorPage = "editor.htm";
        private const string kEditorElement = "editor";
        /// <summary>
        /// Grace time for the browser to leave its Uninitialized state after navigation starts;
        /// past it, the window gives up and cancels.
        /// </summary>
        private const int kBrowserWaitMilliseconds = 3000;
        private const string kNoBrowserMessage = "The HTML editor needs a web browser engine, and this system has none. Open Alternate Editor edits the text as plain text.";

        private readonly string _text;
        private readonly TextBox _textBox;
        private readonly WebBrowser _browser;

        public FormTextEditor(string title, string text, bool html)
        {
            // A null text becomes empty, so neither the text box, the page element nor the
            // EditedText fallback ever gets null.
            _text = text ?? string.Empty;
            Text = title;
            Icon = ApplicationInformation.FormIcon;
            ShowIcon = Icon != null;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(700, 480);
            FlatOptions.Options.SetWindowMode(this);

            // Right-to-left flow puts the first button added rightmost, so Cancel sits at the edge
            // and OK to its left.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
            var cancel = new FlatButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Width = 90 };
            var ok = new FlatButton { Text = "OK", DialogResult = DialogResult.OK, Width = 90 };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            // No AcceptButton is set, so Enter stays with the editor and Esc cancels.
            CancelButton = cancel;

            if (html)
            {
                _browser = new WebBrowser { Dock = DockStyle.Fill };
                // Fills the editor element only after the page has fully loaded, since the element
                // does not exist before then.
                _browser.DocumentCompleted += (sender, e) => _browser.Document.GetElementById(kEditorElement).InnerHtml = _text;
                Controls.Add(_browser);
            }
            else
            {
                _textBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical, Text = _text };
                FlatOptions.Options.SetTextFont(_textBox);
                Controls.Add(_textBox);
            }
            // Added after the filling control so it docks first and keeps the bottom strip; the
            // editor fills only what remains.
            Controls.Add(buttons);
        }

        /// <summary>The text as edited.</summary>
        public string EditedText => _browser != null
            ? _browser.Document?.GetElementById(kEditorElement)?.InnerHtml ?? _text
            : _textBox.Text;

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (_browser == null)
            {
                // Puts the caret at the start with nothing selected.
                _textBox.Select(0, 0);
                return;
            }

            _browser.Navigate(new Uri(Path.Combine(TextEditor.EditorFolderPath, kEditorPage)));
            var timer = new System.Windows.Forms.Timer { Interval = kBrowserWaitMilliseconds };
            timer.Tick += (sender, args) =>
            {
                // Disposing in the first tick makes the timer fire exactly once.
                timer.Dispose();
                // The window may already have closed within the three seconds; setting
                // DialogResult then closes the modal window as cancelled.
                if (!IsDisposed && _browser.ReadyState == WebBrowserReadyState.Uninitialized)
                {
                    MessageBox.Show(this, kNoBrowserMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    DialogResult = DialogResult.Cancel;
                }
            };
            timer.Start();
        }
    }
}
