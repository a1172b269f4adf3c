using System;
using System.IO;

namespace CalnoVia.Utility
{
    /// <summary>
    /// Where the program finds its runtime data: the folder of the exe, beside which the build
    /// copies properties.xml, Templates\, Languages\ and the rest.
    /// </summary>
    public class RuntimeConfigurationPath
    {
        public RuntimeConfigurationPath(string baseDirectory)
        {
            BaseDirectory = baseDirectory;
        }

        public string BaseDirectory { get; }

        /// <summary>The user's own folder of the application, whose files take the place of the runtime ones.</summary>
        public static string GetUserApplicationFolder()
        {
            return Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                ApplicationInformation.ApplicationName);
        }
    }
}
