/*
 * Reads the settings of one name index from a property file into read-only properties. When
 * valueElement is the file's document element, the site-wide keys are read (page-sizes.* and
 * names.first-page-content). For any other element, the per-item keys (item.* and
 * item-custom-index-main.*) are read instead. The first-page content goes to exactly one of
 * FirstSurnamePageContent and FirstNamePageContent, and the other is left empty.
 */
using System.Windows.Forms;
using System.Xml;

using CalnoVia.Properties;
using CalnoVia.Utility;
using CalnoVia.Windows;
using CalnoVia.Text;

namespace GedSite.UserItems
{
    /// <summary>
    /// Contains the options for a name index.
    /// </summary>
    internal sealed class NameIndexOptions
    {
        public NameIndexOptions(PropertiesContext pc, XmlElement valueElement, string folder, string title)
        {
            this.Folder = folder;
            this.Title = title;
            this.TitlePrefix = title.Wrap(string.Empty, " - ");

            // Page sizes.
            PropertyFile file = pc.File;
            this.AddReferences = GetValueBoolean(file, valueElement, "page-sizes.add-references-off", "item.add-references-off");
            this.SurnamesPerPage = GetValueInt(file, valueElement, "page-sizes.surnames-per-page", "item.surnames-per-page");
            this.SurnameIndexReserve = GetValueInt(file, valueElement, "page-sizes.surname-index-reserve", "item.surname-index-reserve");
            this.NamesPerIndexPage = GetValueInt(file, valueElement, "page-sizes.names-per-index-page", "item.names-per-index-page");
            this.NameIndexReserve = GetValueInt(file, valueElement, "page-sizes.name-index-reserve", "item.name-index-reserve");

            // A reference comparison with the root element decides between site-wide and per-item
            // settings; the site-wide index always puts its first-page content on the surname
            // page.
            if (valueElement == file.DocumentElement)
            {
                this.FirstSurnamePageContent = file.GetValueString(valueElement, "names.first-page-content");
                this.FirstNamePageContent = string.Empty;
            }
            else
            {
                // Only the value surname-page routes the content to the surname page; any other
                // value sends it to the first name page.
                if (file.GetValueString(valueElement, "item-custom-index-main.link-to") == "surname-page")
                {
                    this.FirstSurnamePageContent = file.GetValueString(valueElement, "item-custom-index-main.first-page-content");
                    this.FirstNamePageContent = string.Empty;
                }
                else
                {
                    this.FirstNamePageContent = file.GetValueString(valueElement, "item-custom-index-main.first-page-content");
                    this.FirstSurnamePageContent = string.Empty;
                }
            }
        }

        /// <summary>
        /// Both helpers apply the same root test as the constructor, so a single call names the
        /// site-wide key and the per-item key together.
        /// </summary>
        private static int GetValueInt(PropertyFile file, XmlElement valueElement, string key1, string key2)
        {
            return valueElement == file.DocumentElement ? file.GetValueInt(valueElement, key1, false) : file.GetValueInt(valueElement, key2, false);
        }

        private static bool GetValueBoolean(PropertyFile file, XmlElement valueElement, string key1, string key2)
        {
            return valueElement == file.DocumentElement ? file.GetValueBoolean(valueElement, key1, false) : file.GetValueBoolean(valueElement, key2, false);
        }

        //
        //  Data Members
        //
        public bool AddReferences { get; }
        public string FirstNamePageContent { get; }
        public string FirstSurnamePageContent { get; }
        public int NameIndexReserve { get; }
        public int NamesPerIndexPage { get; }
        public string Folder { get; }
        public int SurnameIndexReserve { get; }
        public int SurnamesPerPage { get; }
        public string Title { get; }
        public string TitlePrefix { get; }
    }
}
