/*
 * Three things are checked here: FolderSet's lookup order between a user folder and a runtime
 * folder, log4net output set up through Log4netFactory, and zero-padded version strings. Each test
 * instance creates its own uniquely named root under the temp folder. Dispose resets the log4net
 * configuration before deleting that root, and ReadShared opens log files for reading without
 * taking them from the appenders that still write to them.
 */
using System;
using System.IO;
using System.Linq;
using CalnoVia.Logger;
using CalnoVia.Logging;
using CalnoVia.Utility;
using Xunit;

namespace CalnoVia.Utility.Tests
{
    public class UtilityTests : IDisposable
    {
        /// <summary>
        /// The GUID suffix gives each instance its own folder, so files left by one test cannot
        /// satisfy another test's lookups.
        /// </summary>
        private readonly string _root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "utility-tests-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            // Resetting first closes the file appenders set up under _root; otherwise the log
            // files would still be open when the folder is deleted.
            log4net.LogManager.GetRepository(typeof(Log4netFactory).Assembly).ResetConfiguration();
            Directory.Delete(_root, true);
        }

        private string MakeFile(string folder, string relativePath)
        {
            string path = Path.Combine(_root, folder, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The file's content is the name of its top folder, which makes it possible to tell
            // which root a lookup resolved to.
            File.WriteAllText(path, folder);
            return path;
        }

        [Fact]
        public void FolderSet_UserFolderComesBeforeRuntimeFolder()
        {
            MakeFile("rt", "properties.xml");
            string userFile = MakeFile("user", "properties.xml");
            string rtOnly = MakeFile("rt", Path.Combine("Templates", "new.gpfile"));
            MakeFile("rt", Path.Combine("Javascript", "a.js"));
            MakeFile("user", Path.Combine("Javascript", "a.js"));

            var folders = new FolderSet(Path.Combine(_root, "rt"));
            // The user folder is added at position 0 and searched first: properties.xml resolves
            // to the user copy, a file found only in rt still resolves there, and a file found in
            // neither gives null.
            folders.AddFolder(Path.Combine(_root, "user"), 0);

            Assert.Equal(userFile, folders.GetFilePath("properties.xml"));
            Assert.Equal(rtOnly, folders.GetFilePath(Path.Combine("Templates", "new.gpfile")));
            Assert.Null(folders.GetFilePath("missing.xml"));
            // Copied in turn, so the user's copy is applied last and wins.
            Assert.Equal(new[] { "rt", "user" }, folders.GetSubFolders("Javascript", false).Select(f => Path.GetFileName(Path.GetDirectoryName(f))));
            // A subfolder found in no root gives an empty list, not an error.
            Assert.Empty(folders.GetSubFolders("Themes", false));
            // The folder set made for the subfolder keeps the user folder first, so a.js resolves
            // to the user's copy.
            Assert.Equal(userFile.Replace("properties.xml", Path.Combine("Javascript", "a.js")),
                folders.NewFolderSetForSubFolder("Javascript", false).GetFilePath("a.js"));
        }

        [Fact]
        public void LoggedLinesReachApplicationLog_AndGedcomLogRolls()
        {
            // The factory configures log4net with _root as the log folder; the assertions show
            // everything reaching Application.log and the GEDCOM logger also reaching GEDCOM.log.
            var factory = new Log4netFactory(_root);
            ILogger log = LogManager.GetLogger(typeof(UtilityTests));
            log.Info("Read {0} lines from {1}", 12, "a.ged");
            // With no arguments the text is written unformatted, so the braces appear literally
            // instead of failing as a format string.
            log.Error("no {braces} formatting");
            log4net.LogManager.GetLogger("CalnoVia.GEDCOM.GedFile").Warn("Unknown tag _XYZ");

            string application = ReadShared(Path.Combine(_root, "Application.log"));
            Assert.Contains("INFO  CalnoVia.Utility.Tests.UtilityTests - Read 12 lines from a.ged", application);
            Assert.Contains("no {braces} formatting", application);
            Assert.Contains("Unknown tag _XYZ", ReadShared(Path.Combine(_root, "GEDCOM.log")));

            ((RollingAppender)factory.GetAppenderByName("LogFileForGEDCOM")).RollLogFile();

            // After the roll the current GEDCOM.log is empty and its earlier lines are in
            // GEDCOM.log.1.
            Assert.Equal(string.Empty, ReadShared(Path.Combine(_root, "GEDCOM.log")));
            Assert.Contains("Unknown tag _XYZ", ReadShared(Path.Combine(_root, "GEDCOM.log.1")));
        }

        [Fact]
        public void VersionString_ComparesAsText()
        {
            // Each part is padded to three digits, so ordinal text order matches version order:
            // "002.009.005" sorts before "002.010.000", whereas unpadded "2.9.5" would sort after
            // "2.10.0".
            Assert.Equal("002.010.000", ProgramVersion.VersionString(new Version(2, 10, 0)));
            Assert.True(string.CompareOrdinal(ProgramVersion.VersionString(new Version(2, 9, 5)), "002.010.000") < 0);
        }

        private static string ReadShared(string path)
        {
            // FileShare.ReadWrite is needed because the appenders still hold the logs open for
            // writing.
            using var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            return reader.ReadToEnd();
        }
    }
}
