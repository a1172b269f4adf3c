/*
 * Resolves a ';'-separated list of candidate tool paths to the first file that exists on disk. The
 * static constructor sets four base folders once. Find maps relative entries that start with
 * AppData\, Program Files (x86)\ or Program Files\ onto those folders, roots any other relative
 * entry at the system drive, and returns an empty string if no candidate exists.
 */
using System;
using System.IO;
using CalnoVia.Text;

namespace GedcomPublisher
{
    internal class FindExternalTool
    {
        private static readonly string appData;
        private static readonly string pathRoot;
        private static readonly string programFilesFolder;
        private static readonly string programFilesX86Folder;

        static FindExternalTool()
        {
            // Remove (x86) b/c on x64 system when viewed from the 64-bit process (even with AnyCPU)
            // we want to find explicit "Program Files" paths without the (x86).
            programFilesFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)
                                             .Replace(" (x86)", string.Empty);
            programFilesX86Folder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
            // Takes the drive root of the Program Files folder, e.g. C:\Program Files gives C:\,
            // which is used for relative entries with no known prefix.
            pathRoot = Path.GetPathRoot(programFilesFolder + "/");
            appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // Tinkerer uses 'C:\Users\<user>\AppData\Roaming'
            // while WindirStat 1.1.2 uses 'C:\Users\<user>\AppData\Local'
            // Remove the last folder to get 'C:\Users\<user>\AppData'.
            appData = appData.RemoveSuffix(@"\Local");
            appData = appData.RemoveSuffix(@"\LocalLow");
            appData = appData.RemoveSuffix(@"\Roaming");
        }

        /// <summary>
        /// Entries are tried in order and the first existing file wins; rooted entries are checked
        /// as given, and an empty or separator-only list yields an empty string.
        /// </summary>
        internal static string Find( string paths )
        {
            // Paths are ';' delimited.
            foreach ( string token in paths.Split( ';', StringSplitOptions.RemoveEmptyEntries ) )
            {
                string toolpath = token;
                if ( Path.IsPathRooted( toolpath ) == false )
                {
                    if ( toolpath.StartsWithIgnoreCase( @"AppData\" ) )
                    {
                        // Strips the prefix and joins the rest to the trimmed AppData base, e.g.
                        // AppData\Tool\t.exe becomes C:\Users\<user>\AppData\Tool\t.exe.
                        toolpath = Path.Combine( appData, toolpath[ @"AppData\".Length.. ] );
                    }
                    else if ( toolpath.StartsWithIgnoreCase( @"Program Files (x86)\" ) )
                    {
                        toolpath = Path.Combine( programFilesX86Folder, toolpath[ @"Program Files (x86)\".Length.. ] );
                    }
                    else if ( toolpath.StartsWithIgnoreCase( @"Program Files\" ) )
                    {
                        toolpath = Path.Combine( programFilesFolder, toolpath[ @"Program Files\".Length.. ] );
                    }
                }
                // Reached by relative entries with none of the three prefixes, e.g. Tools\t.exe
                // becomes C:\Tools\t.exe.
                if ( Path.IsPathRooted( toolpath ) == false )
                {
                    toolpath = Path.Combine( pathRoot, toolpath );
                }
                if ( File.Exists( toolpath ) == true )
                {
                    return toolpath;
                }
            }
            return string.Empty;
        }
    }
}
