/*
 * Keeps a newest-first list of file paths, capped at a maximum, shows it as a menu's drop-down
 * items and writes it to a text file with one path per line. The constructor loads the saved file,
 * skipping blank lines and cutting it to the cap, then builds the menu. Add and Remove edit the
 * list and both go through Changed, which rebuilds the menu before saving, so the menu is current
 * even when the save fails. Every menu item shares the one click handler and carries its path as
 * its text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CalnoVia.Utility;

namespace CalnoVia.Windows
{
    /// <summary>
    /// The files used last, newest first, shown as the items of a menu whose text is the file's
    /// path, and kept between runs in a file of the application's folder of the user's
    /// application data.
    /// </summary>
    public class RecentlyUsedFiles
    {
        private const string kFileName = "RecentFiles.txt";

        private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

        private readonly ToolStripMenuItem _menu;
        private readonly EventHandler _clickHandler;
        private readonly int _maximumCount;
        private readonly string _listPath;
        private readonly List<string> _files;

        public RecentlyUsedFiles(string applicationName, ToolStripMenuItem menu, EventHandler clickHandler, int maximumCount)
        {
            _menu = menu;
            _clickHandler = clickHandler;
            _maximumCount = maximumCount;
            // The list lives at ApplicationData\applicationName\RecentFiles.txt; the folder is
            // created only on the first save, not here.
            _listPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), applicationName, kFileName);
            _files = File.Exists(_listPath)
                ? File.ReadAllLines(_listPath).Where(line => line.Length > 0).Take(maximumCount).ToList()
                : new List<string>();
            RefreshMenu();
        }

        /// <summary>The files, newest first.</summary>
        public IReadOnlyList<string> Files => _files;

        /// <summary>Puts the file first.</summary>
        public void Add(string filePath)
        {
            // Removing every case-insensitive match first keeps a path from being listed twice;
            // adding "C:\A.txt" while "c:\a.txt" is listed leaves only the new spelling, at the
            // top.
            _files.RemoveAll(file => file.Equals(filePath, StringComparison.OrdinalIgnoreCase));
            _files.Insert(0, filePath);
            // With a maximum of 4 and 5 entries after the insert, RemoveRange(4, 1) drops the
            // oldest entry, the one at the end.
            if (_files.Count > _maximumCount)
            {
                _files.RemoveRange(_maximumCount, _files.Count - _maximumCount);
            }
            Changed();
        }

        public void Remove(string filePath)
        {
            _files.RemoveAll(file => file.Equals(filePath, StringComparison.OrdinalIgnoreCase));
            Changed();
        }

        private void Changed()
        {
            RefreshMenu();
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_listPath));
                File.WriteAllLines(_listPath, _files);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                log.Warn("Cannot save the recent files in {0}: {1}", _listPath, ex.Message);
            }
        }

        private void RefreshMenu()
        {
            // Clearing first makes the menu match _files exactly; the old items are dropped
            // together with their handler hookups.
            _menu.DropDownItems.Clear();
            foreach (string file in _files)
            {
                var item = new ToolStripMenuItem(file);
                item.Click += _clickHandler;
                _menu.DropDownItems.Add(item);
            }
        }
    }
}
