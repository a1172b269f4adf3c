using System.ComponentModel;

namespace CalnoVia.Utility
{
    /// <summary>
    /// A task that a progress window runs on a background worker.
    /// </summary>
    public interface IFormProgressTask
    {
        /// <summary>Runs on the worker's thread.</summary>
        void DoWork(object sender, DoWorkEventArgs e);

        /// <summary>Runs on the window's thread when the work is done.</summary>
        void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e);
    }
}
