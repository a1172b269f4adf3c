/*
 * Upgrades a loaded property file from the version it was saved with to the layout the current
 * program expects. The file is an XML document of p elements keyed by a k attribute. Convert
 * checks the file's version string against a fixed series of thresholds in ascending order and
 * runs each fix whose threshold the file predates, so an old file passes through every later step
 * in turn. The fixes edit the document in place through the PropertyFile and raw XPath queries.
 * The rekey and add helpers count each edited element in ChangeCount, which Convert logs and
 * returns.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.Xml;

namespace GedSite
{
    #region GedPubFileConverter

    /// <summary>
    /// Converts a gpfile from an older version to the most recent version.
    /// </summary>
    internal sealed class GedPubFileConverter
    {
        #region fields

        // only used to find child element by key in html fragment, not the actual document.
        private const string kQueryChildByKey = "p[@k='{0}']";

        private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

        /// <summary>
        /// The property file being converted; every fix writes straight into its document.
        /// </summary>
        private readonly CalnoVia.Properties.PropertyFile _appFile;

        #endregion fields

        #region properties

        /// <summary>
        /// The number of elements edited by the counting helpers. It is never reset, so a second
        /// Convert call on the same instance adds to the earlier total.
        /// </summary>
        public int ChangeCount { get; private set; }

        #endregion properties

        #region constructors

        public GedPubFileConverter(CalnoVia.Properties.PropertyFile appFile)
        {
            _appFile = appFile;
        }

        #endregion constructors

        #region public methods

        #region Convert

        /// <summary>
        /// Converts the gpfile to the most recent version, if necessary.
        /// </summary>
        /// <returns>
        /// The number of changes made to the format of the appFile.
        /// </returns>
        public int Convert()
        {
            Version version = this._appFile.Version;

            string sversion = ProgramVersion.VersionString(version);
            // The first two fixes run only when the file's version is below the running program's
            // version.
            if (version.CompareTo(ProgramVersion.Version) < 0)
            {
                if (sversion.LessThan("001") && sversion.LessThan("000.001.006"))
                {
                    this.FixPersonEntryPersonExhibits();
                }

                if (sversion.LessThan("001.002.003"))
                {
                    this.FixCriteriaLastEdited();
                }
            }

            // From here on the steps compare only the version string, so each one runs whenever
            // the string predates its threshold.
            if (sversion.LessThan("002.001.002"))
            {
                // Tag-set filter criteria are rewritten by a separate converter that works on the
                // same file.
                var tagSetConverter = new TagSetFilterConverter(this._appFile);
                tagSetConverter.ConvertTagSetFilterCriteria();
            }

            if (sversion.LessThan("002.003.004"))
            {
                this.AddCitationRepositories();
            }

            if (sversion.LessThan("003.000.001"))
            {
                this.ChangeNameLinkDefault();
            }

            // Logs the count and clears the file's Changed flag, but only when the counting
            // helpers recorded at least one edit.
            if (this.ChangeCount > 0)
            {
                log.Info("{0} conversion changes", this.ChangeCount.ToString("d0"));
                this._appFile.Changed = false;
            }

            return this.ChangeCount;
        }

        #endregion Convert

        #endregion public methods

        #region private methods

        /// <summary>
        /// Renames every element keyed with the misspelled key, anywhere in the document; each
        /// renamed element adds one to ChangeCount.
        /// </summary>
        private void FixCriteriaLastEdited()
        {
            // some attempts created with criteria-person-last-edited were saved with critera-person-last-edited. 
            // could have extracted and re-added but easier to just change key!
            this.RekeyItem("critera-person-last-edited", "criteria-person-last-edited");
        }

        private void AddCitationRepositories()
        {
            // If the citation-repositories element already holds at least one child p, the file is
            // left untouched.
            if (this._appFile.DocumentElement.SelectSingleNode("p[@k='citation-repositories']/p") != null)
            {
                return;
            }

            // Setting an empty value comes first so that the element can be selected below; if it
            // still cannot be found, nothing is added.
            this._appFile.SetPropertyValue("citation-repositories", string.Empty);
            var repositoriesNode = (XmlElement)this._appFile.DocumentElement.SelectSingleNode("p[@k='citation-repositories']");
            if (repositoriesNode == null)
            {
                return;
            }

            var templateDocument = new XmlDocument();
            // The default repository entries come from the new-file template under the
            // application's base directory.
            templateDocument.Load(Path.Combine(ApplicationInformation.RtPath.BaseDirectory, @"Templates\new.gpfile"));
            XmlElement citationRepositories = templateDocument.DocumentElement.SelectSingleElement("p[@k='citation-repositories']");
            // Nodes from the template document must be imported into this file's document before
            // they can be appended; the deep import copies the whole subtree.
            citationRepositories = (XmlElement)repositoriesNode.OwnerDocument.ImportNode(citationRepositories, true);
            XmlNodeList children = citationRepositories.SelectNodes("p");
            // Each child p of the imported copy is appended under the file's citation-repositories
            // element.
            for (var i = 0; i < children.Count; i++)
            {
                repositoriesNode.AppendChild(children[i]);
            }
        }

        private void ChangeNameLinkDefault()
        {
            // Overwrites any earlier value of names.name-links with all-references.
            this._appFile.SetPropertyValue("names.name-links", "all-references");
        }

        private void FixPersonEntryPersonExhibits()
        {
            // Adds an item.title child with the value Person Exhibits under each
            // pe-item-person-exhibits entry in person-entry.pe-items.
            this.AddPersonEntryChildItems("pe-item-person-exhibits", "item.title", "Person Exhibits");
        }

        /// <summary>
        /// Creates XmlElements in local document to hold imported nodes, from specified parent.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="text"></param>
        private void AddItemsToParent(XmlElement parent, string text)
        {
            // Imported elements must belong to the parent's document before AppendChild accepts
            // them.
            XmlDocument parentDocument = parent.OwnerDocument;
            try
            {
                var doc = new XmlDocument();
                // The text must be well-formed XML. If it is not, LoadXml throws before anything
                // is appended, so parent is unchanged when the error is logged and rethrown.
                doc.LoadXml(text);
                XmlNodeList nodes = doc.DocumentElement.SelectNodes("p");
                foreach (XmlElement element in nodes)
                {
                    var childElement = (XmlElement)parentDocument.ImportNode(element, true);
                    parent.AppendChild(childElement);
                }
            }
            catch (XmlException x)
            {
                log.Error("Error adding items to parent: {0}", x);
                throw;
            }
        }

        private void CopyPropertyValue(string fromKey, string toKey)
        {
            // Reads the string value stored under fromKey and writes it under toKey; the fromKey
            // entry is not removed here.
            string value = this._appFile.GetValueString(fromKey);
            this._appFile.SetPropertyValue(toKey, value);
        }

        /// <summary>
        /// Returns the value attribute and removes it if specified.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="query"></param>
        /// <param name="remove"></param>
        /// <returns></returns>
        private string GetValue(XmlElement parent, string query, bool remove)
        {

            // When no child matches, the result is an empty string and nothing is removed.
            XmlElement child = parent.SelectSingleElement(query);
            if (child == null)
            {
                return string.Empty;
            }

            // The v attribute is read first. If it is missing or empty, the text of a child v
            // element is used instead, so <p k="x"><v>text</v></p> gives "text".
            string value = child.GetAttribute("v");
            if (value.IsNullOrEmpty())
            {
                XmlElement vElement = child.SelectSingleElement("v");
                if (vElement != null)
                {
                    value = vElement.InnerText;
                }

            }

            // The child is removed only after its value has been read.
            if (remove)
            {
                parent.RemoveChild(child);
            }
            return value;
        }

        /// <summary>
        /// Performs a find and replace on a specific key.
        /// </summary>
        /// <param name="oldKey"></param>
        /// <param name="newKey"></param>
        private void RekeyItem(string oldKey, string newKey)
        {
            // The leading // matches keyed elements at any depth, not only direct children of the
            // root.
            string query = string.Format("//p[@k='{0}']", oldKey);
            XmlNodeList list = this._appFile.DocumentElement.SelectNodes(query);
            foreach (XmlElement element in list)
            {
                element.SetAttribute("k", newKey);
                this.ChangeCount++;
            }
        }

        private void RekeyChildItems(string parentKey, string oldKey, string newKey)
        {
            // The child query is relative, so only direct p children of each matching parent are
            // renamed.
            string childQuery = string.Format(kQueryChildByKey, oldKey);
            string query = string.Format("//p[@k='{0}']", parentKey);
            XmlNodeList groups = this._appFile.DocumentElement.SelectNodes(query);
            foreach (XmlElement group in groups)
            {
                XmlNodeList children = group.SelectNodes(childQuery);
                foreach (XmlElement child in children)
                {
                    child.SetAttribute("k", newKey);
                    this.ChangeCount++;
                }
            }
        }

        private void RemoveChildItems(string parentKey, string oldKey)
        {
            // As in RekeyChildItems, only direct p children of each matching parent are removed,
            // each counting as one change.
            string childQuery = string.Format(kQueryChildByKey, oldKey);
            string query = string.Format("//p[@k='{0}']", parentKey);
            XmlNodeList groups = this._appFile.DocumentElement.SelectNodes(query);
            foreach (XmlElement group in groups)
            {
                XmlNodeList children = group.SelectNodes(childQuery);
                foreach (XmlElement child in children)
                {
                    child.ParentNode.RemoveChild(child);
                    this.ChangeCount++;
                }
            }
        }

        private static string GetPersonEntryParentQuery(string itemKey)
        {
            // Matches only item entries that are direct children of the person-entry.pe-items
            // element.
            return string.Format("//p[@k='person-entry.pe-items']/p[@k='{0}']", itemKey);
        }

        private void AddPersonEntryChildItems(string parentKey, string itemKey, string value)
        {
            string query = GetPersonEntryParentQuery(parentKey);
            XmlNodeList parents = this._appFile.DocumentElement.SelectNodes(query);
            foreach (XmlElement parent in parents)
            {
                // Each matching parent gets the item and counts as one change.
                this._appFile.SetPropertyValue(parent, itemKey, value);
                this.ChangeCount++;
            }
        }
        #endregion private methods

        #region private static methods

        private static string GetSelectForNodesByKey(string groupKey, bool global)
        {
            // With global true the result is "//p[@k='key']", which matches at any depth; with
            // false it is "p[@k='key']", which matches direct children only.
            return string.Format("{0}p[@k='{1}']",
                global ? "//" : string.Empty, groupKey);
        }

        private static void SetItemValueAttribute(XmlElement parent, string kItemUrlFixed, string value)
        {
            // Stores the value in the child's v attribute and removes its text node, so the value
            // sits only where GetValue looks first.
            var child = (XmlElement)parent.SelectSingleNode(string.Format(kQueryChildByKey, kItemUrlFixed));
            child.SetAttribute("v", value);
            child.RemoveTextNode();
        }
        #endregion private static methods
    }

    #endregion GedPubFileConverter
}
