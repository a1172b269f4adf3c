using log4net.Appender;

namespace CalnoVia.Logger
{
    /// <summary>
    /// A rolling log file that can also be rolled on request, so that a log holds one run of a task
    /// (the GEDCOM log is rolled before each GEDCOM file is loaded).
    /// </summary>
    public class RollingAppender : RollingFileAppender
    {
        /// <summary>Moves the current log file to the first backup and starts an empty one.</summary>
        public void RollLogFile()
        {
            lock (this)
            {
                RollOverSize();
            }
        }
    }
}
