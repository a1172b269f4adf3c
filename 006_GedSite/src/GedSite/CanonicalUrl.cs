/*
 * Builds the HTML canonical link tag for a generated page from a site base URL. GetLink returns an
 * empty string when no base URL is set.
 */
using CalnoVia.Text;
using System;

namespace GedSite
{
    internal class CanonicalUrl
    {
        private const char kSlashBackward = '\\';
        private const char kSlashForeward = '/';

        private readonly string _baseUrl;

        public CanonicalUrl(string baseUrl)
        {
            baseUrl = baseUrl.Replace(kSlashBackward, kSlashForeward);

            if (!baseUrl.IsNullOrEmpty() && !baseUrl.EndsWith(kSlashForeward))
            {
                baseUrl += "/";
            }

            _baseUrl = baseUrl;
        }

        public string GetLink(string subFolder, string filename)
        {
            if (_baseUrl.IsNullOrEmpty())
            {
                return string.Empty;
            }

            var url = GetUrl(subFolder, filename);

            return @"<link rel=""canonical"" href=""" + url + @""">";
        }

        /// <summary>
        /// An index.htm at the root, or in subfolder "up", maps to the bare base URL. Otherwise,
        /// e.g. ("people", "p1.htm") gives base + "people/p1.htm".
        /// </summary>
        private string GetUrl(string subFolder, string filename)
        {
            if (filename.EqualsIgnoreCase("index.htm"))
            {
                if (subFolder.IsNullOrEmpty() || subFolder.Equals("up"))
                {
                    return _baseUrl;
                }
            }

            return _baseUrl + (subFolder.IsNullOrEmpty() ? filename : subFolder + "/" + filename);
        }

        /// <summary>
        /// The folder name is the prefix followed by the number, e.g. ("p", 3, "x.htm") gives base
        /// + "p3/x.htm".
        /// </summary>
        public string GetLink(string subFolderPrefix, int subFolderNumber, string fileName)
        {
            if (_baseUrl.IsNullOrEmpty())
            {
                return string.Empty;
            }

            return GetLink(subFolderPrefix + subFolderNumber.ToString(), fileName);
        }
    }
}
