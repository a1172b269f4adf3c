using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CalnoVia.Utility
{
    /// <summary>
    /// Folders that hold the same layout of runtime files, each able to replace the files of the
    /// ones below it: the runtime folder at the bottom, the user's folder above it.
    /// </summary>
    /// <remarks>
    /// A file is looked for from the top (priority 0) down; <see cref="Folders"/> and
    /// <see cref="GetSubFolders"/> list them from the bottom up, so that a later folder's files
    /// take the place of an earlier one's when they are applied in turn.
    /// </remarks>
    public class FolderSet
    {
        private readonly List<string> _searchOrder = new List<string>();

        public FolderSet(string folder)
        {
            _searchOrder.Add(folder);
        }

        private FolderSet(IEnumerable<string> searchOrder)
        {
            _searchOrder.AddRange(searchOrder);
        }

        /// <summary>The folders, least specific first.</summary>
        public IEnumerable<string> Folders => Enumerable.Reverse(_searchOrder);

        /// <summary>Adds a folder at that place in the search order; 0 is searched first.</summary>
        public void AddFolder(string folder, int priority)
        {
            _searchOrder.Insert(priority, folder);
        }

        /// <summary>Returns the full path of the relative file in the first folder that has it, else null.</summary>
        public string GetFilePath(string relativePath)
        {
            return _searchOrder
                .Select(folder => Path.Combine(folder, relativePath))
                .FirstOrDefault(File.Exists);
        }

        /// <summary>Returns the subfolder in the first folder that has it, else the one of the runtime folder.</summary>
        public string GetSubFolder(string subFolder, string name)
        {
            string relativePath = Path.Combine(subFolder, name);
            return _searchOrder
                .Select(folder => Path.Combine(folder, relativePath))
                .FirstOrDefault(Directory.Exists)
                ?? Path.Combine(_searchOrder[_searchOrder.Count - 1], relativePath);
        }

        /// <summary>
        /// Returns the subfolder of each folder that has it, least specific first;
        /// with <paramref name="verifyExists"/>, throws when no folder has it.
        /// </summary>
        public IEnumerable<string> GetSubFolders(string subFolder, bool verifyExists)
        {
            var subFolders = Folders.Select(folder => Path.Combine(folder, subFolder)).Where(Directory.Exists).ToList();
            if (verifyExists && subFolders.Count == 0)
            {
                throw new DirectoryNotFoundException($"Folder '{subFolder}' not found");
            }
            return subFolders;
        }

        /// <summary>Returns the set of that subfolder of each folder that has it, in the same order.</summary>
        public FolderSet NewFolderSetForSubFolder(string subFolder, bool verifyExists)
        {
            return new FolderSet(GetSubFolders(subFolder, verifyExists).Reverse());
        }
    }
}
