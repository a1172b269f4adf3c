using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using CalnoVia.Genealogy.Forms;
using CalnoVia.Properties;
using CalnoVia.Utility;

namespace CalnoVia.PropertyControls
{
    /// <summary>
    /// Opens the help page of a property key. The help files (added by name, found in
    /// <see cref="BaseDirectoryPath"/>) map keys to pages: &lt;help&gt;&lt;p k="key" v="page.htm"/&gt;…&lt;/help&gt;.
    /// A key without a page falls back to its group, then to <see cref="RootKey"/>; a
    /// <see cref="KeyTransform"/> that answers a page for the key wins over the files. The address is
    /// <see cref="BaseUrlFormat"/> with {0} the language of <see cref="Culture"/> ("en"), {1} its
    /// region with a dash ("-us", or nothing) and {2} the page; a copy of the page in the folder
    /// Help\&lt;culture&gt; of <see cref="BaseDirectoryPath"/> is opened instead when there is one.
    /// </summary>
    public class HelpPage
    {
        private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

        private readonly Dictionary<string, string> _pages = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public string BaseDirectoryPath { get; set; } = string.Empty;

        public string BaseUrlFormat { get; set; } = string.Empty;

        public ICustomStringTransform KeyTransform { get; set; }

        public string RootKey { get; set; } = string.Empty;

        public string Culture { get; set; } = "en-us";

        public void AddHelpFiles(string fileName)
        {
            string path = Path.Combine(BaseDirectoryPath, fileName);
            if (!File.Exists(path))
            {
                log.Warn("Help file '{0}' not found", path);
                return;
            }

            var document = new XmlDocument();
            document.Load(path);
            foreach (XmlElement element in document.DocumentElement.SelectNodes("p[@k and @v]"))
            {
                _pages[element.GetAttribute("k")] = element.GetAttribute("v");
            }
        }

        public void OpenHelpPage(PropertiesContext propertiesContext, string key)
        {
            string page = GetPage(key ?? string.Empty);
            if (string.IsNullOrEmpty(page))
            {
                log.Info("No help page for '{0}'", key);
                return;
            }

            string culture = string.IsNullOrEmpty(Culture) ? "en-us" : Culture.ToLowerInvariant();
            string localPath = Path.Combine(BaseDirectoryPath, "Help", culture, page);
            int dash = culture.IndexOf('-');
            string address = File.Exists(localPath)
                ? localPath
                : string.Format(BaseUrlFormat, dash < 0 ? culture : culture.Substring(0, dash), dash < 0 ? string.Empty : culture.Substring(dash), page);
            log.Info("Opening help '{0}' for '{1}'", address, key);
            DesktopOpener.Open(address);
        }

        private string GetPage(string key)
        {
            string page = KeyTransform?.Transform(key);
            if (!string.IsNullOrEmpty(page))
            {
                return page;
            }

            foreach (string candidate in new[] { key, new PropertyKey(key).Group, RootKey })
            {
                if (!string.IsNullOrEmpty(candidate) && _pages.TryGetValue(candidate, out page))
                {
                    return page;
                }
            }
            return null;
        }
    }
}
