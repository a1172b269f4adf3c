using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using CalnoVia.Utility;

namespace CalnoVia.Windows
{
    /// <summary>
    /// The window that shows how far a long task has come. <see cref="ShowAndStart"/> runs the
    /// task on a <see cref="BackgroundWorker"/> (whose argument is this window), shows the
    /// progress the worker reports and the <see cref="Message"/> the task sets from its thread,
    /// and offers Cancel when <see cref="AllowCancel"/> is set.
    /// </summary>
    public class FormProgress : Form
    {
        private const int kCloseDelayMilliseconds = 500;

        /// <summary>The window of each task started, for <see cref="ProgressDelayedClose"/>.</summary>
        private static readonly ConditionalWeakTable<IFormProgressTask, FormProgress> _taskForms = new ConditionalWeakTable<IFormProgressTask, FormProgress>();

        private readonly Control _owner;
        private readonly Label _labelMessage;
        private readonly ProgressBar _progressBar;
        private readonly Button _buttonCancel;
        private BackgroundWorker _worker;

        public FormProgress(Control owner, string cancelText)
        {
            _owner = owner;
            _labelMessage = new Label { Location = new Point(12, 12), Size = new Size(396, 40), AutoEllipsis = true };
            _progressBar = new ProgressBar { Location = new Point(12, 58), Size = new Size(396, 22), Minimum = 0, Maximum = 100 };
            _buttonCancel = new Button { Text = cancelText, Location = new Point(308, 92), Size = new Size(100, 28), Visible = false };
            _buttonCancel.Click += ButtonCancel_Click;

            SuspendLayout();
            ClientSize = new Size(420, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Controls.AddRange(new Control[] { _labelMessage, _progressBar, _buttonCancel });
            if (ApplicationInformation.FormIcon is Icon icon)
            {
                Icon = icon;
            }
            ResumeLayout(false);
        }

        /// <summary>The window's title.</summary>
        public string Title
        {
            get => Text;
            set => Text = value;
        }

        /// <summary>What the task is doing; may be set from the task's thread.</summary>
        public string Message
        {
            get => _labelMessage.Text;
            set => OnWindowThread(() => _labelMessage.Text = value);
        }

        /// <summary>The progress, 0 to 100; may be set from the task's thread.</summary>
        public int Progress
        {
            get => _progressBar.Value;
            set => OnWindowThread(() =>
            {
                _progressBar.Style = ProgressBarStyle.Continuous;
                _progressBar.Value = Math.Max(0, Math.Min(100, value));
            });
        }

        /// <summary>Whether the Cancel button is shown; Cancel asks the worker to stop.</summary>
        public bool AllowCancel
        {
            get => _buttonCancel.Visible;
            set => _buttonCancel.Visible = value;
        }

        /// <summary>Shows a moving bar, for a task that reports no progress.</summary>
        public void ShowWaitingBar()
        {
            _progressBar.Style = ProgressBarStyle.Marquee;
        }

        /// <summary>Shows the window over its owner and starts the task on a background worker.</summary>
        public void ShowAndStart(IFormProgressTask task)
        {
            _worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            _worker.DoWork += task.DoWork;
            _worker.ProgressChanged += (sender, e) => Progress = e.ProgressPercentage;
            _worker.RunWorkerCompleted += task.RunWorkerCompleted;

            Form ownerForm = _owner?.FindForm();
            if (ownerForm != null)
            {
                Location = new Point(
                    ownerForm.Left + (ownerForm.Width - Width) / 2,
                    ownerForm.Top + (ownerForm.Height - Height) / 2);
            }
            _taskForms.Remove(task);
            _taskForms.Add(task, this);
            Show(ownerForm);
            _worker.RunWorkerAsync(this);
        }

        /// <summary>Closes the task's window after a moment, so that its last state is seen.</summary>
        public static void ProgressDelayedClose(IFormProgressTask task)
        {
            if (_taskForms.TryGetValue(task, out FormProgress form) && !form.IsDisposed)
            {
                form.DelayedClose();
            }
        }

        private void DelayedClose()
        {
            if (_progressBar.Style != ProgressBarStyle.Marquee)
            {
                Progress = 100;
            }
            _buttonCancel.Enabled = false;
            var timer = new System.Windows.Forms.Timer { Interval = kCloseDelayMilliseconds };
            timer.Tick += (sender, e) =>
            {
                timer.Dispose();
                // Disposed rather than closed: under Mono, Close does nothing while a message
                // box that the caller shows after the task is open.
                Dispose();
                // Mono (with no window manager) leaves the keyboard with no window once this one goes: the owner's control gets it back.
                Control focused = _owner?.FindForm();
                while (focused is ContainerControl container && container.ActiveControl != null)
                {
                    focused = container.ActiveControl;
                }
                focused?.Focus();
            };
            timer.Start();
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            _buttonCancel.Enabled = false;
            _worker?.CancelAsync();
        }

        private void OnWindowThread(Action action)
        {
            if (IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _worker?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
