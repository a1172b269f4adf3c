/*
 * Configures log4net in code rather than from a config file: the root logger writes at Debug and
 * above to Application.log, which is appended to across runs, and the CalnoVia.GEDCOM logger also
 * writes to GEDCOM.log, which is rewritten. Because log4net loggers pass events up to their
 * ancestors by default, GEDCOM messages land in both files. The constructor must run before
 * logging is expected to reach the files; GetAppenderByName then finds either appender by its name
 * constant.
 */
using System.IO;
using System.Linq;
using CalnoVia.Logger;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace CalnoVia.Logging
{
    /// <summary>
    /// Sets up log4net in code: every logger writes to Application.log, and the GEDCOM reader's
    /// loggers (CalnoVia.GEDCOM) also write to GEDCOM.log, the appender named LogFileForGEDCOM.
    /// </summary>
    public class Log4netFactory
    {
        private const string kApplicationAppenderName = "LogFileForApplication";
        private const string kGedcomAppenderName = "LogFileForGEDCOM";
        private const string kApplicationLogFileName = "Application.log";
        private const string kGedcomLogFileName = "GEDCOM.log";
        private const string kGedcomLoggerName = "CalnoVia.GEDCOM";
        private const string kLayout = "%date %-5level %logger - %message%newline";

        private readonly Hierarchy _hierarchy;

        /// <summary>Writes the log files in <paramref name="logsFolderPath"/>, creating it if needed.</summary>
        public Log4netFactory(string logsFolderPath)
        {
            Directory.CreateDirectory(logsFolderPath);
            _hierarchy = (Hierarchy)LogManager.GetRepository(typeof(Log4netFactory).Assembly);
            // Clears any earlier setup first, so that building the factory again does not add a
            // second pair of appenders writing to the same files.
            _hierarchy.ResetConfiguration();

            _hierarchy.Root.AddAppender(NewAppender(kApplicationAppenderName, Path.Combine(logsFolderPath, kApplicationLogFileName), true));
            _hierarchy.Root.Level = Level.Debug;

            var gedcomLogger = (log4net.Repository.Hierarchy.Logger)_hierarchy.GetLogger(kGedcomLoggerName);
            // No level is set here, so this logger inherits the root's Debug level.
            gedcomLogger.AddAppender(NewAppender(kGedcomAppenderName, Path.Combine(logsFolderPath, kGedcomLogFileName), false));

            // Marks the repository as set up, so log4net does not treat it as unconfigured.
            _hierarchy.Configured = true;
        }

        /// <summary>Returns the appender of that name, or null.</summary>
        public IAppender GetAppenderByName(string name)
        {
            // Searches every appender in the repository, those on the root and on named loggers
            // alike.
            return _hierarchy.GetAppenders().FirstOrDefault(a => a.Name == name);
        }

        private static RollingAppender NewAppender(string name, string filePath, bool appendToFile)
        {
            var layout = new PatternLayout(kLayout);
            // log4net components take effect only after ActivateOptions, which the layout needs
            // before the appender uses it.
            layout.ActivateOptions();
            // Asks for rolling by size, with at most one 10MB backup and a fixed file name, so
            // each log's disk use stays bounded.
            var appender = new RollingAppender
            {
                Name = name,
                File = filePath,
                AppendToFile = appendToFile,
                RollingStyle = RollingFileAppender.RollingMode.Size,
                MaximumFileSize = "10MB",
                MaxSizeRollBackups = 1,
                StaticLogFileName = true,
                Layout = layout
            };
            // Only after this call does log4net apply the settings, including opening the file.
            appender.ActivateOptions();
            return appender;
        }
    }
}
