using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace CalnoVia.Utility
{
    /// <summary>
    /// Opens a folder, a file or a web address with the desktop's program: on Windows through the
    /// shell, elsewhere by starting xdg-open with the path as its argument (Mono's shell execute does
    /// not reach the desktop's opener there).
    /// </summary>
    public static class DesktopOpener
    {
        private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

        /// <summary>Starts the desktop's program on the path.</summary>
        /// <returns>false, the reason logged, when it could not be started</returns>
        public static bool Open(string path)
        {
            var startInfo = Environment.OSVersion.Platform == PlatformID.Win32NT
                ? new ProcessStartInfo(path) { UseShellExecute = true }
                : new ProcessStartInfo("xdg-open", "\"" + path.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"") { UseShellExecute = false };
            try
            {
                Process.Start(startInfo)?.Dispose();
                return true;
            }
            catch (Exception ex) when (ex is Win32Exception || ex is InvalidOperationException || ex is FileNotFoundException)
            {
                log.Error("'{0}' could not be opened: {1}", path, ex.Message);
                return false;
            }
        }
    }
}
