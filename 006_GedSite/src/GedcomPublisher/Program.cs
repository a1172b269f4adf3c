using System;
using System.Windows.Forms;
using CalnoVia.Logging;
using CalnoVia.Utility;

namespace GedcomPublisher
{
    /// <summary>
    /// The start: logging to the user's Logs folder, then the main window.
    /// </summary>
    internal static class Program
    {
        /// <summary>The log files; FormMain rolls the GEDCOM log before each load.</summary>
        internal static Log4netFactory Log4netFactory { get; private set; }

        [STAThread]
        private static void Main()
        {
            Log4netFactory = new Log4netFactory(ApplicationInformation.LogsFolderPath);
            LogManager.GetLogger(typeof(Program)).Info("Starting {0} {1}", ApplicationInformation.ApplicationName, ProgramVersion.ShortVersionString());
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMain());
        }
    }
}
