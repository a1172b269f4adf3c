/*
 * Locates the files of the currently selected theme. The theme name comes from the theme.theme
 * property and selects a subfolder of the Themes folder set, where the fixed theme.xml, theme.css
 * and theme.cs names are resolved. Graphic lookup runs through the Themes folders in reverse and
 * ends with the theme's own folder. Non-theme properties can be reset against the theme's XML
 * using the theme- prefix.
 */
using System.Windows.Forms;
using CalnoVia.Properties;
using System.Collections.Generic;
using CalnoVia.PropertyControls;
using D = System.Drawing;
using System.IO;

namespace GedSite
{
    internal sealed class GedSiteTheme : CssPropertySet
    {
        private const string kSetType = "Theme";
        private const string kCssFileName = "theme.css";
        private const string kScriptFileName = "theme.cs";
        private const string kPropertiesFileName = "theme.xml";
        private const string kSubFolder = "Themes";

        public GedSiteTheme(PropertiesContext context) : base(context, kSetType)
        {
            propertiesFileName = kPropertiesFileName;
            propertiesProperty = "theme.theme";
        }

        public string ThemePath => Path.Combine(propertiesFolder, kPropertiesFileName);

        protected override string GetPropertiesFolder()
        {
            string themeName = _pc.File.GetValueString("theme.theme", false);
            return _pc.FolderSet.GetSubFolder(kSubFolder, themeName);
        }

        protected override string GetCssFilePath()
        {
            return Path.Combine(propertiesFolder, kCssFileName);
        }

        protected override string GetScriptPath()
        {
            return Path.Combine(propertiesFolder, kScriptFileName);
        }

        protected override List<string> GetGraphicFolders()
        {
            List<string> graphicFolders = new List<string>();
            foreach (string folder in _pc.FolderSet.NewFolderSetForSubFolder(kSubFolder, verifyExists: false).Folders)
            {
                graphicFolders.Add(folder);
            }
            // Example: if the folder set yields A then B, the result is B, A, then the theme
            // folder last.
            graphicFolders.Reverse(); // Make most specific folder first.
            graphicFolders.Add(propertiesFolder); // Most specific of all: the theme folder.
            return graphicFolders;
        }

        public void ResetNonThemeProperties()
        {
            string themePath = Path.Combine(propertiesFolder, propertiesFileName);
            Theme theme = new Theme(kSetType);
            // The reset is driven by this theme's theme.xml, and the theme- prefix is passed
            // through with it.
            theme.ResetNonThemeProperties(_pc, themePath, "theme-");
        }
    }
}
