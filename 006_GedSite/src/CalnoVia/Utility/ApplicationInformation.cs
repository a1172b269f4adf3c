using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;

namespace CalnoVia.Utility
{
    /// <summary>
    /// Facts about the running application: its names, taken from the exe's assembly, and its folders.
    /// </summary>
    public static class ApplicationInformation
    {
        private const string kLogsFolderName = "Logs";
        private const string kVersionCheckUrlSetting = "VersionCheckUrl";

        private static readonly Assembly _entryAssembly = Assembly.GetEntryAssembly() ?? typeof(ApplicationInformation).Assembly;

        private static RuntimeConfigurationPath _rtPath;

        /// <summary>The product name of the exe (its AssemblyProduct), else its assembly name.</summary>
        public static string ApplicationName { get; } =
            _entryAssembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product is string product && product.Length > 0
                ? product
                : _entryAssembly.GetName().Name;

        /// <summary>The application's short code, the initials of its name in lower case ("gp").</summary>
        /// <remarks>TMG sentences mark text for this application only with [CODE:]…[:CODE].</remarks>
        public static string ApplicationCode { get; } =
            new string(ApplicationName.Where(char.IsUpper).ToArray()).ToLowerInvariant();

        /// <summary>The key under which the application's registration is kept: the exe's assembly name.</summary>
        public static string ApplicationKey => _entryAssembly.GetName().Name;

        /// <summary>The prefix of the help pages that announce a new version ("gpn001").</summary>
        public static string NewsLetterPrefix => ApplicationCode + "n";

        /// <summary>The address asked for a newer version: the appSettings entry VersionCheckUrl of the exe's config file.</summary>
        public static string VersionCheckUrl => ConfigurationManager.AppSettings[kVersionCheckUrlSetting] ?? string.Empty;

        public static RuntimeConfigurationPath RtPath =>
            _rtPath ??= new RuntimeConfigurationPath(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));

        public static string UserApplicationFolder => RuntimeConfigurationPath.GetUserApplicationFolder();

        public static string LogsFolderPath => Path.Combine(UserApplicationFolder, kLogsFolderName);

        /// <summary>The main window's icon, for the other windows.</summary>
        public static Icon FormIcon { get; set; }

        /// <summary>Set once the registration is found valid.</summary>
        public static bool PropertiesLoaded { get; set; }
    }
}
