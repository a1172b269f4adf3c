/*
 * Runs an external converter tool as a child process behind a progress window and saves everything
 * it printed to a log. Run stores the start settings and opens the progress form with this object
 * as its task. DoWork launches the process and collects its error output through OutputHandler and
 * its normal output by reading the stream. RunWorkerCompleted writes both buffers to a log named
 * after the tool and then raises WorkCompleted. The two buffers and toolExe carry state between
 * these steps, so DoWork must finish before RunWorkerCompleted.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using CalnoVia.Properties;
using CalnoVia.Utility;
using CalnoVia.Windows;

namespace GedcomPublisher
{
    class ConverterTaskAsync : IFormProgressTask, IDisposable
    {
        private readonly ConverterTool _converterTool;
        private readonly Control _owner;
        private readonly PropertiesContext _pc;
        private readonly StringBuilder _standardError;
        private readonly StringBuilder _standardOutput;
        /// <summary>
        /// Set by Run and read by DoWork, which also changes its redirect and window settings.
        /// </summary>
        private ProcessStartInfo processStartInfo;
        private FormProgress progressForm;
        /// <summary>
        /// Filled in by DoWork; RunWorkerCompleted uses it as the log file name.
        /// </summary>
        private string toolExe;

        public event RunWorkerCompletedEventHandler WorkCompleted;

        public ConverterTaskAsync(Control owner, PropertiesContext propertiesContext, ConverterTool converterTool)
        {
            _owner = owner;
            _pc = propertiesContext;
            _converterTool = converterTool;
            _standardError = new StringBuilder();
            _standardOutput = new StringBuilder();
        }

        public object GetProgressForm => progressForm;

        public void Run(ProcessStartInfo processStartInfo)
        {
            this.processStartInfo = processStartInfo;

            // Cancel is turned off because nothing here could stop the running process.
            progressForm = new FormProgress(_owner, _pc.GetName("ui.button-cancel"))
            {
                Title = 
                    ApplicationInformation.ApplicationName + " " +
                    _pc.GetName("ui.convert-book-progress-title"),
                AllowCancel = false
            };
            progressForm.ShowWaitingBar();
            progressForm.ShowAndStart(this);
        }

        public void DoWork(object sender, DoWorkEventArgs e)
        {
            progressForm.Message = string.Format(_pc.GetName("ui.convert-book-progress-message-format"), _converterTool.Name);

            // For a tool at C:\tools\conv.exe this yields "conv", so its log is conv.log.
            toolExe = Path.GetFileNameWithoutExtension(processStartInfo.FileName);

            _standardError.AppendLine("Tool: " + processStartInfo.FileName);
            _standardError.AppendLine("Arguments: " + processStartInfo.Arguments);
            _standardError.AppendLine("Standard Error:");
            _standardOutput.AppendLine("Standard Output:");
            try
            {
                // Redirecting the output streams only works when UseShellExecute is false.
                processStartInfo.CreateNoWindow = true;

                //tell it to redirect the output to the stream, this is so we can capture it.
                processStartInfo.RedirectStandardError = true;
                processStartInfo.RedirectStandardOutput = true;
                //and set eh shell to false so it launches in this process.
                processStartInfo.UseShellExecute = false;

                //setup the process, and point it to out dump handler
                using var p = new Process
                {
                    StartInfo = processStartInfo
                };
                p.ErrorDataReceived += OutputHandler;

                

                //start the process
                p.Start();
                // Error output is read asynchronously while normal output is read on this thread,
                // so neither pipe can fill up and stall the tool.
                p.BeginErrorReadLine();
                // Blocks until the tool closes its output stream, usually when it exits.
                _standardOutput.Append(p.StandardOutput.ReadToEnd());
                // Waiting without a timeout also lets the asynchronous error reader reach the end
                // of the stream.
                p.WaitForExit();
            }
            catch (Exception exception)
            {
                // The exception is recorded in the log text, then rethrown so the caller still
                // sees the failure.
                _standardError.Append(exception);
                throw;
            }
        }
        /// <summary>
        /// This is the out put handler, so basically this is used to capture the output.
        /// The system process sends back information and says its ready to dump the data.
        /// This handler directs it where to go.
        /// </summary>
        /// <param name="sendingProcess"></param>
        /// <param name="outLine"></param>
        private void OutputHandler(object sendingProcess, DataReceivedEventArgs outLine)
        {
            // A null Data value marks the end of the stream, so it is ignored.
            if (outLine.Data != null)
            {
                _standardError.AppendLine(outLine.Data);        
            }
        }
        public void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Overwrites any earlier log for the same tool; the Logs folder must already exist or
            // opening the file throws.
            using (StreamWriter w = new StreamWriter(Path.Combine(ApplicationInformation.UserApplicationFolder, "Logs", toolExe + ".log")))
            {
                w.WriteLine(_standardError.ToString());
                w.WriteLine(_standardOutput.ToString());
            }

            progressForm.Progress = 100;
            // Listeners are told only after the log is written, with the same completion
            // arguments.
            WorkCompleted?.Invoke(this, e);
        }

        #region IDisposable Support
        private bool _disposedValue = false;

        private void Dispose(bool disposing)
        {
            // Repeated Dispose calls do nothing after the first.
            if (!_disposedValue)
            {
                if (disposing)
                {
                    progressForm?.Dispose();
                }

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
