using System;
using System.Reflection;

namespace CalnoVia.Utility
{
    /// <summary>
    /// The version of the running program (the exe's assembly version).
    /// </summary>
    public static class ProgramVersion
    {
        public static Version Version { get; } =
            (Assembly.GetEntryAssembly() ?? typeof(ProgramVersion).Assembly).GetName().Version;

        /// <summary>Major.minor.build, as shown to the user ("3.0.1").</summary>
        public static string ShortVersionString()
        {
            return $"{Version.Major}.{Version.Minor}.{Math.Max(Version.Build, 0)}";
        }

        /// <summary>The version with three digits a part ("003.000.001"), so that versions compare as text.</summary>
        public static string VersionString(Version version)
        {
            return $"{version.Major:000}.{version.Minor:000}.{Math.Max(version.Build, 0):000}";
        }
    }
}
