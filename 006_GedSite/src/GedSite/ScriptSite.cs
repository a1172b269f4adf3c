/*
 * Gives page scripts access to site data: property values, localized strings, output data items,
 * image tags and menus, all read through the PropertiesContext and OutputContext passed in.
 * GetMenuItems selects items by location flags and appends the page's own previous and next links
 * for page menus. GetValue chooses its source from the property's definition class, and the
 * indexer forwards reads to GetValue and writes to SetValue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using GedSite.ScriptLibrary;
using CalnoVia.Colors;
using CalnoVia.Html;
using CalnoVia.Properties;
using CalnoVia.Text;

namespace GedSite
{
    public class ScriptSite : IScriptSite
    {
        private readonly bool _isXHtml;
        /// <summary>
        /// Created empty in the constructor; nothing in this class adds to it.
        /// </summary>
        private readonly List<IMenuItem> _menuItems;
        private readonly OutputContext _outputContext;
        private readonly PropertiesContext _pc;

        public ScriptSite(PropertiesContext propertiesContext, bool isXHtml, OutputContext outputContext)
        {
            _pc = propertiesContext;
            _isXHtml = isXHtml;
            _outputContext = outputContext;
            _menuItems = new List<IMenuItem>();
        }

        public string GetDataItem(string name)
        {
            return _outputContext.GetDataItem(name);
        }

        public List<IMenuItem> GetMenuItems(IScriptPage page, MenuLocation location)
        {
            List<IMenuItem> items = new List<IMenuItem>();
            // Location is a flag set, so an item matches when any of its flags overlaps the
            // requested ones; an item flagged for both left and right page menus is returned for
            // either.
            foreach (IMenuItem item in _menuItems)
                if ((item.Location & location) != 0)
                    items.Add(item);

            // Previous and next links are appended after the filtered items, so they come last in
            // the list.
            AddPreviousAndNext(items, page, location);

            return items;
        }

        private static void AddPreviousAndNext(List<IMenuItem> items, IScriptPage page, MenuLocation location)
        {
            // Only the left or right page menu locations receive previous/next links; a missing
            // link is simply skipped.
            if ((location & (MenuLocation.LeftPageMenu | MenuLocation.RightPageMenu)) != 0)
            {
                if (page.PreviousPageItem != null)
                    items.Add(page.PreviousPageItem);
                if (page.NextPageItem != null)
                    items.Add(page.NextPageItem);
            }
        }

        public string GetImage(string imageCode)
        {
            // The user images folder is searched first and the styles folder second, so a user
            // image overrides a style image with the same code.
            string imagePath = GetImagePath(imageCode);
            if (!string.IsNullOrEmpty(imagePath))
            {
                HtmlImage image = new HtmlImage(imagePath);
                image.HRef = _pc.Paths.RelativeUrl(imagePath);
                // The full-size link is the same relative URL, so the image links to its own file.
                image.FullSizeHRef = image.HRef;
                HtmlBuilder html = new HtmlBuilder();
                html.IsXHtml = _isXHtml;
                image.AddImageTag(html, true);
                return html.ToString();
            }
            // An empty string is returned when the code is found in neither folder.
            return string.Empty;
        }

        private string GetImagePath(string imageCode)
        {
            string path = ImageCode.GetFilePath(_pc.Paths.OutputFolder(GedSitePaths.UserImagesFolderName), imageCode);
            if (!string.IsNullOrEmpty(path))
                return path;
            return ImageCode.GetFilePath(_pc.Paths.OutputFolder(GedSitePaths.StylesFolderName), imageCode);
        }

        public string GetPlainText(string text)
        {
            // Line breaks become " - " before tags are stripped so that separate lines don't run
            // together; for example "A<br>B" yields "A - B".
            text = text.Replace("<br>", " - ");
            text = text.Replace("<br/>", " - ");
            return text.RemoveHtmlTags();
        }

        public string GetString(string key)
        {
            return _pc.GetStringsValue(key);
        }

        public string GetValue(string key)
        {
            string value;
            PropertyDefinition definition = _pc.Definitions.GetProperty(key);
            // Properties of class "string" come from the localized strings; every other class
            // comes from the property file, and "color" values are also passed through
            // CssColor.ColorValue.
            if (definition.Class.Equals("string", StringComparison.Ordinal))
            {
                value = _pc.GetStringsValue(key);
            }
            else
            {
                value = _pc.File.GetValueString(key, true);
                if (definition.Class.Equals("color", StringComparison.Ordinal))
                    value = CssColor.ColorValue(value);
            }
            return value;
        }

        public int GetValueAsInteger(string key)
        {
            // int.Parse throws a FormatException when the stored value is not an integer.
            return int.Parse(this.GetValue(key));
        }

        public string GetValuePlain(string key)
        {
            string value = GetValue(key);
            return this.GetPlainText(value);
        }

        public string HtmlEncode(string s)
        {
            return HttpUtility.HtmlEncode(s);
        }

        public void SetValue(string key, string value)
        {
            _pc.File.SetPropertyValue(key, value);
        }

        public string this[string key]
        {
            get
            {
                return GetValue(key);
            }
            set
            {
                SetValue(key, value);
            }
        }
    }
}
