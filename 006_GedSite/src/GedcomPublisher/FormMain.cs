/*
 * Main window of a publisher that reads a genealogy data file, either a GEDCOM file or a TMG
 * project chosen by the ".PJC" extension, and makes a book from it according to the settings in a
 * project property file. The constructor builds the properties context, language lists, menus and
 * external tool menus, then wires the application file events. Opening a project file adds the
 * properties control and starts an asynchronous load. When the load completes, the shared Database
 * is filled, tag types are loaded, and a book is made if the command line asked for one. The
 * _makingOrLoading flag and the "database.database" resource-in-use mark are set together before
 * every load or make and cleared together when it ends, so overlapping work is refused.
 * EnableMenuItems recomputes the state of every menu after each of these steps, and window
 * placements, fonts and UI mode go to the user settings, which are saved when the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using GedSite;
using CalnoVia.GEDCOM;
using CalnoVia.Genealogy;
using CalnoVia.Genealogy.Criteria;
using CalnoVia.Genealogy.Forms;
using CalnoVia.Html;
using CalnoVia.Logger;
using CalnoVia.Menus;
using CalnoVia.Properties;
using CalnoVia.PropertyControls;
using CalnoVia.TMG;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;
using CalnoVia.Windows;
using CalnoVia.WinForms;
using CalnoVia.Text;

namespace GedcomPublisher
{
    public partial class FormMain : FormBase, ICustomStringTransform
    {
        #region Constant Values

        /// <summary>
        /// Key of the data list registered by AddChapterListSource. Its items are computed on
        /// demand by GetChapterListSource each time the list is read, so they follow the current
        /// chapters.
        /// </summary>
        private const string kChapterListSource = "chapter-list";
        /// <summary>
        /// UI language that needs no localization pass at startup: InitializeMenuCustomize calls
        /// LocalizeUserInterface only when the saved language differs from this value. It is also
        /// passed to the PropertiesContext constructor.
        /// </summary>
        private const string kDefaultLanguage = "en-us";
        private const string kHtmlEditorFolder = "HtmlEditor";
        /// <summary>
        /// Prefix of the menu tags for the per-language File &gt; New items.
        /// MenuFileNewLanguage_Click strips it to recover the culture, so "ui.menu-file-new-"
        /// followed by "fr-fr" gives back "fr-fr".
        /// </summary>
        private const string kMenuFileNewPrefix = "ui.menu-file-new-";

        #endregion

        #region Private Fields

        /// <summary>
        /// Language key/display pairs, sorted by display value in LoadLanguageSourceList. Menus and
        /// lists use only the entries whose key is five characters long, such as "en-us". The list
        /// must be loaded before InitializeMenus, which iterates over it.
        /// </summary>
        private List<KeyValuePair<string, string>> _languages;
        private ApplicationFile _appFile;
        private RecentlyUsedFiles _recentlyUsedFiles;
        private readonly HelpPage _helpPage;
        private readonly Messenger _messenger;
        private readonly Startup _startup;
        /// <summary>
        /// True while a data loader or the book maker is running. It is set just before a worker's
        /// Run and cleared in that worker's completion handler, or in the catch block if setup
        /// fails. While it is true, MakeBookAsync returns, ReloadDataFile warns instead of loading,
        /// and most File items are disabled.
        /// </summary>
        private bool _makingOrLoading = false;
        /// <summary>
        /// CSS text built from the rich text classes of the last GEDCOM load and handed to
        /// BookMakerAsync. It stays null until a GEDCOM load completes, and TMG loads leave it
        /// unchanged.
        /// </summary>
        private string _rtClasses = null;
        /// <summary>
        /// When true, InitializeRootElement shows the GEDCOM loader rules once they are loaded. The
        /// field is readonly and initialized to false.
        /// </summary>
        private readonly bool _showGedcomLoadRules = false;
        /// <summary>
        /// Last opened record browser. It is kept so the PeopleChanged handler can close it and the
        /// form's Dispose can dispose it. Each open replaces the reference with a new window.
        /// </summary>
        private FormRecordBrowser _recordBrowser = null;
        /// <summary>
        /// Last opened sentence tester, held for the same closing and disposal reasons as the
        /// record browser.
        /// </summary>
        private FormSentence _sentenceWindow = null;

        /// <summary>
        /// Source text handler of the last TMG project that loaded without error. It is reset to
        /// null at the start of every GEDCOM or TMG load, so it never refers to data from an
        /// earlier file.
        /// </summary>
        internal TextHandlerForSources TmgSourceTextHandler { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Order matters in this constructor. The properties context is set before the language
        /// lists are read from it, the language lists are built before the menus iterate over them,
        /// the tool menus are filled after the File menu items they populate exist, and menu state
        /// is computed last.
        /// </summary>
        public FormMain()
        {
            // The command-line arguments decide which file opens on load, and whether a book is
            // made and the form closed automatically through MakePending and ExitPending.
            _startup = new Startup(System.Environment.GetCommandLineArgs());
            SetInitialFonts();

            InitializeComponent();
            Text = ApplicationInformation.ApplicationName;
            ApplicationInformation.FormIcon = this.Icon;
            // The help page takes the form itself as its key transform, so help keys pass through
            // Transform below.
            _helpPage = InitializeHelpRequestHandling();
            CreateAppDataFolder();

            PropertiesContext pc = InitializePropertiesContext();
            // The steps after this call read _pc, so they must follow it.
            SetPropertiesContext(pc);

            // Icons are prepared from the context just set.
            PropertyFontIcons.Initialize(pc);

            // Builds the site language list that LoadSentenceLanguageSourceList copies, so the
            // order of these two calls is fixed.
            LoadLanguageSourceList();
            LoadSentenceLanguageSourceList();
            // Menu construction iterates over _languages, which LoadLanguageSourceList filled.
            InitializeMenus();
            // Fills the Browse and Convert drop-downs, which InitializeMenuFile creates, so this
            // call must come after InitializeMenus.
            InitializeTools();

            // The HTML editor files are looked up in a subfolder of the runtime base directory.
            TextEditor.EditorFolderPath = Path.Combine(ApplicationInformation.RtPath.BaseDirectory, kHtmlEditorFolder);
            PropertyHelpHandler.PropertyHelpRequested += PropertyHelpHandler_PropertyHelpRequested;
            // The application file needs _pc and raises the opened, saved and closed events
            // handled further down.
            InitializeApplicationFile();
            // The messenger is created only after _pc exists because it is built from the context.
            _messenger = Messenger.CreateInstance(this, _pc);
            Messenger.ProgramName = ApplicationInformation.ApplicationName;
            SetScriptAssemblies();
            // Sets the initial menu state, with no project file open yet.
            EnableMenuItems();
        }

        #endregion

        /// <summary>
        /// Applies the saved UI mode and color theme, then each saved font. A font setting is
        /// applied only when its string is non-empty, so a fresh install keeps the default fonts.
        /// The stored strings are in the format that FontToSettings writes.
        /// </summary>
        private static void SetInitialFonts()
        {
            FlatCake.FlatOptions.Options.Mode = (FlatCake.Colors.FlatMode)Properties.Settings.Default.ui_mode;
            FlatCake.FlatOptions.Options.Color = (FlatCake.Colors.FlatCakeColor)Properties.Settings.Default.ui_color_theme;
            FlatCake.FlatOptions.Options.SetMenuRenderer();
            if (!string.IsNullOrEmpty(Properties.Settings.Default.ui_button_font))
            {
                FlatCake.FlatOptions.Options.ButtonFont = FontFromSettings("ui_button_font");
            }
            if (!string.IsNullOrEmpty(Properties.Settings.Default.ui_label_font))
            {
                FlatCake.FlatOptions.Options.LabelFont = FontFromSettings("ui_label_font");
            }
            if (!string.IsNullOrEmpty(Properties.Settings.Default.ui_text_font))
            {
                FlatCake.FlatOptions.Options.TextFont = FontFromSettings("ui_text_font");
            }
        }

        private void InitializeApplicationFile()
        {
            // Project files use the ".gpfile" extension. The three handlers keep the window title,
            // the recent file list, the properties control and the loaded data in step with the
            // open file.
            _appFile = new ApplicationFile(this, _pc, "Gedcom Publisher", ".gpfile");
            _appFile.ApplicationFileOpened += ApplicationFileOpened;
            _appFile.ApplicationFileSaved += ApplicationFileSaved;
            _appFile.ApplicationFileClosed += ApplicationFileClosed;
        }

        /// <summary>
        /// Called once per run from FormLoad, before the startup document opens.
        /// </summary>
        private void ShowOneTimeDialogs()
        {
            VerifyLicense();
            SetUpgradeCheckFrequency();
        }

        /// <summary>
        /// Makes up to three passes. Each pass builds contact information from the application name
        /// and key, adjusts it, and returns after marking the properties as loaded when it is
        /// valid. Otherwise the license dialog is shown. Cancel ends the check at once, and any
        /// other result tries again. After three invalid passes the method ends without setting
        /// PropertiesLoaded.
        /// </summary>
        private void VerifyLicense()
        {
            int limit = 3;
            // Post-decrement makes the test see 3, 2 and 1 as true and 0 as false, so the loop
            // runs exactly three times.
            while (limit-- > 0)
            {
                ContactInformation info = new ContactInformation(ApplicationInformation.ApplicationName, ApplicationInformation.ApplicationKey);
                AdjustInstanceKey(info);
                if (info.IsValid())
                {
                    log.Info("Registered to {0}", info.Name);
                    ApplicationInformation.PropertiesLoaded = true;
                    return;
                }
                else
                {
                    log.Info("Showing license form");
                    var form = new FormLicense();
                    form.InitializeForm(_pc, info);
                    form.ShowDialog();
                    log.Info("License form closed, {0}", form.DialogResult);
                    if (form.DialogResult == DialogResult.Cancel)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Upper-cases the key value and replaces the letter O with the digit zero, so comparison
        /// ignores case and that O/0 difference. If the result matches either of the two listed
        /// values, the value is cleared before IsValid checks it.
        /// </summary>
        private static void AdjustInstanceKey(ContactInformation instanceKey)
        {
            var franksConstant = instanceKey.FranksConstant.ToUpper().Replace('O', '0');
            if (franksConstant.Equals("XXXXX-XXXXX-XXXXX-XXXXX-00001")
                || franksConstant.Equals("XXXXX-XXXXX-XXXXX-XXXXX-00002"))
            {
                instanceKey.FranksConstant = string.Empty;
            }
        }

        /// <summary>
        /// Creates a folder named after the application under the user's roaming application data
        /// folder. The existence test only skips an unneeded call, because CreateDirectory does
        /// nothing for an existing folder.
        /// </summary>
        private static void CreateAppDataFolder()
        {
            var folder = System.IO.Path.Combine(
                System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
                ApplicationInformation.ApplicationName);
            if (!System.IO.Directory.Exists(folder))
            {
                System.IO.Directory.CreateDirectory(folder);
            }
        }

        private void ResetUpgradeQuery_Click(object sender, EventArgs e)
        {
            // Clearing this flag makes SetUpgradeCheckFrequency show the upgrade period dialog
            // again at the next start, unless its date branch applies first.
            Properties.Settings.Default.upgrade_query_set = false;
        }

        /// <summary>
        /// Registers the assemblies that scripts may reference. The path of the running executable
        /// is included so scripts can use this program's own types.
        /// </summary>
        private static void SetScriptAssemblies()
        {
            string applicationLocation = System.Reflection.Assembly.GetExecutingAssembly().Location;
            GedSite.Scripting.ScriptManager.AddAssemblies(["CalnoVia.Html.dll",
                "ScriptLibrary.dll",
                "CalnoVia.Genealogy.dll",
                applicationLocation]);
        }

        /// <summary>
        /// Only the first file given on the command line is opened, and any further files are
        /// ignored.
        /// </summary>
        private void OpenStartupDocument(Startup startup)
        {
            if (startup.Files.Count > 0)
            {
                _appFile.Open(startup.Files[0]);
                SetWindowTitle();
            }
        }

        /// <summary>
        /// Adds a palette submenu with one swatch per FlatCakeColor value, labelled with the enum
        /// name. Columns is set to the number of colors, so all swatches sit in a single row.
        /// </summary>
        private void AddThemeColorItem(ToolStripMenuItem menu)
        {
            FlatCake.Menu.PaletteMenuItem paletteMenuItem = new FlatCake.Menu.PaletteMenuItem(
                menu, "User Interface Color", new FlatCake.Menu.PaletteItemHandlers());
            FlatCake.Colors.FlatCakeColor[] colors = (FlatCake.Colors.FlatCakeColor[])Enum.GetValues(typeof(FlatCake.Colors.FlatCakeColor));
            var palette = paletteMenuItem.Palette;
            if (palette != null)
            {
                foreach (FlatCake.Colors.FlatCakeColor color in colors)
            {
                palette.AddColor(FlatCake.Colors.FlatCakeColorDictionary.GetColor(color), color.ToString());
            }
            }
            paletteMenuItem.Palette.Columns = colors.Length;
            paletteMenuItem.ColorSelected += Item_ColorSelected;
            // The tag gives the new menu item a key in the same "ui.menu-…" form as the other menu
            // items.
            paletteMenuItem.MenuItem.Tag = "ui.menu-customize-color";
        }

        /// <summary>
        /// Maps the chosen swatch color back to its enum value, applies it, and stores it as an
        /// int, which SetInitialFonts casts back at the next start.
        /// </summary>
        private void Item_ColorSelected(object sender, FlatCake.Controls.ColorPaletteEntry e)
        {
            FlatCake.Colors.FlatCakeColor color = FlatCake.Colors.FlatCakeColorDictionary.GetFlatCakeColor(e.Color);
            FlatCake.FlatOptions.Options.Color = color;
            Properties.Settings.Default.ui_color_theme = (int)color;
        }

        private void MenuButtonFont_Click(object sender, EventArgs e)
        {
            FlatCake.FlatOptions.Options.ButtonFont = GetFont(FlatCake.FlatOptions.Options.ButtonFont, "ui_button_font");
        }

        private void MenuLabelFont_Click(object sender, EventArgs e)
        {
            FlatCake.FlatOptions.Options.LabelFont = GetFont(FlatCake.FlatOptions.Options.LabelFont, "ui_label_font");
        }

        private void MenuTextFont_Click(object sender, EventArgs e)
        {
            FlatCake.FlatOptions.Options.TextFont = GetFont(FlatCake.FlatOptions.Options.TextFont, "ui_text_font");
        }

        /// <summary>
        /// Shows a font dialog limited to sizes 8 through 40. On OK the chosen font is stored under
        /// the given setting name and returned. On any other result the original font is returned,
        /// so the caller's assignment changes nothing.
        /// </summary>
        static private System.Drawing.Font GetFont(System.Drawing.Font font, string settings_name)
        {
            using (FormFontDialog dialog = new FormFontDialog())
            {
                dialog.MaximumFontSize = 40;
                dialog.MinimumFontSize = 8;
                dialog.CurrentFont = font;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    FontToSettings(dialog.CurrentFont, settings_name);
                    return dialog.CurrentFont;
                }
                return font;
            }
        }

        /// <summary>
        /// Stores the font as the string its TypeConverter produces, a family name followed by a
        /// size such as "&lt;family&gt;, 9pt", so FontFromSettings can parse it back.
        /// </summary>
        static private void FontToSettings(System.Drawing.Font font, string settings_name)
        {
            var ftc = System.ComponentModel.TypeDescriptor.GetConverter(typeof(System.Drawing.Font));
            string font_value = ftc.ConvertToString(font);
            Properties.Settings.Default[settings_name] = font_value;
        }

        /// <summary>
        /// Inverse of FontToSettings. The callers check only that the stored string is non-empty,
        /// and a string the converter cannot parse makes ConvertFromString throw.
        /// </summary>
        static private System.Drawing.Font FontFromSettings(string settings_name)
        {
            var ftc = System.ComponentModel.TypeDescriptor.GetConverter(typeof(System.Drawing.Font));
            string font_value = (string)Properties.Settings.Default[settings_name];
            return (System.Drawing.Font)ftc.ConvertFromString(font_value);
        }

        /// <summary>
        /// Flips between Night and Day, resets the menu renderer so menus take the new colors,
        /// stores the mode as an int, and repaints the form.
        /// </summary>
        private void MenuToggleMode_Click(object sender, EventArgs e)
        {
            FlatCake.FlatOptions.Options.Mode =
                FlatCake.FlatOptions.Options.Mode == FlatCake.Colors.FlatMode.Night ? FlatCake.Colors.FlatMode.Day : FlatCake.Colors.FlatMode.Night;
            FlatCake.FlatOptions.Options.SetMenuRenderer();
            Properties.Settings.Default.ui_mode = (int)FlatCake.FlatOptions.Options.Mode;
            Refresh();
        }

        /// <summary>
        /// Rebuilds the viewer and converter drop-downs from the discovered tools. Each drop-down
        /// is cleared first, so calling this again after editing tools does not duplicate items.
        /// Each item carries its tool object in Tag for the click handlers.
        /// </summary>
        private void InitializeTools()
        {
            var viewers = FindExternalTools.GetViewers();
            var viewerMenu = MenuManager.GetMenuItem("ui.menu-file-browse-site");
            viewerMenu.DropDownItems.Clear();
            foreach (ViewerTool tool in viewers)
            {
                FormBase.log.Info("Loading viewer tool {0}, {1}", tool.Name, tool.ToolPath);
                ToolStripMenuItem item = new ToolStripMenuItem(tool.Name);
                item.Tag = tool;
                item.Click += ViewerItem_Click;
                viewerMenu.DropDownItems.Add(item);
                // The count is 1 right after the first item is added, so only the first viewer
                // gets Ctrl+B.
                if (viewerMenu.DropDownItems.Count == 1) // first one
                {
                    item.ShortcutKeys = Keys.Control | Keys.B;
                }
            }

            // Converter items get no shortcut key.
            var converters = FindExternalTools.GetConverters();
            var converterMenu = MenuManager.GetMenuItem("ui.menu-file-convert-book");
            converterMenu.DropDownItems.Clear();
            foreach (ConverterTool tool in converters)
            {
                FormBase.log.Info("Loading converter tool {0}, {1}", tool.Name, tool.ToolPath);
                ToolStripMenuItem item = new ToolStripMenuItem(tool.Name);
                item.Tag = tool;
                item.Click += ConverterItem_Click;
                converterMenu.DropDownItems.Add(item);
            }
        }

        /// <summary>
        /// Launches the viewer stored in the clicked item's Tag. A sender or tag of another type is
        /// ignored.
        /// </summary>
        private void ViewerItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                ViewerTool tool = item.Tag as ViewerTool;
                if (tool != null)
                {
                    tool.OpenViewer(_pc);
                }
            }
        }

        /// <summary>
        /// Runs the converter stored in the clicked item's Tag, with this form as owner.
        /// </summary>
        private void ConverterItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                ConverterTool tool = item.Tag as ConverterTool;
                if (tool != null)
                {
                    tool.ConvertBook(this, _pc);
                }
            }
        }

        /// <summary>
        /// The menu manager must exist before any menu is built. Utilities is inserted before the
        /// Customize menu, and the labels are refreshed once every item exists.
        /// </summary>
        private void InitializeMenus()
        {
            InitializeMenuManager();
            InitializeMenuFile();
            InitializeMenuEdit();
            InitializeMenuUtilities();
            InitializeMenuCustomize();
            InitializeMenuHelp();
            RefreshMenuLabels();
        }

        private void InitializeMenuEdit()
        {
            InitializeEditMenuManager();
            // Restore Default acts on the control returned by PropertyControl.GetPropertyControl.
            MenuManager.AddClickHandler("ui.menu-edit-restore-default", new EventHandler(MenuEditRestoreDefault_Click));
        }

        private void InitializeMenuFile()
        {
            MenuManager.EnableItem("ui.menu-file", true);

            // Initialize recent file list.
            var recentMenu = MenuManager.GetItem("ui.menu-file-recent") as ToolStripMenuItem;
            // The recent list holds at most 20 entries and is created only when the recent menu
            // item exists.
            if (recentMenu != null)
            {
                _recentlyUsedFiles = new RecentlyUsedFiles(
                    ApplicationInformation.ApplicationName, recentMenu, new EventHandler(MenuRecentFile_Click), 20);
            }

            // File -> New creation menus

            MenuManager.AddClickHandler("ui.menu-file-new", new EventHandler(MenuFileNew_Click));
            var newLanguageMenu = MenuManager.GetMenuItem("ui.menu-file-new-language");
            MenuManager.EnableItem("ui.menu-file-new-language");

            // Adds one File > New item per five-character language key, each tagged with
            // kMenuFileNewPrefix plus the key. Shorter keys such as a bare "en" get no item.
            foreach (var language in _languages)
            {
                if (language.Key.Length == 5)
                {
                    string itemKey = kMenuFileNewPrefix + language.Key;
                    var newLanguageItem = MenuManager.GetNewMenuItem(language.Value, itemKey);
                    newLanguageItem.Click += MenuFileNewLanguage_Click;
                    MenuManager.AddItem(newLanguageMenu, newLanguageItem);
                    MenuManager.EnableItem(itemKey);
                }
            }

            // Open, save, close...

            MenuManager.AddClickHandler("ui.menu-file-open", new EventHandler(MenuFileOpen_Click));
            MenuManager.AddClickHandler("ui.menu-file-save", new EventHandler(MenuFileSave_Click));
            MenuManager.AddClickHandler("ui.menu-file-save-as", new EventHandler(MenuFileSaveAs_Click));
            MenuManager.AddClickHandler("ui.menu-file-close", new EventHandler(MenuFileClose_Click));
            MenuManager.AddClickHandler("ui.menu-file-exit", new EventHandler(MenuFileExit_Click));

            // Additions to File menu...

            var print = MenuManager.GetMenuItem("ui.menu-file-print");
            // The new items are each inserted before the separator that precedes Print, in the
            // order reload, make, browse, convert, so they appear in that order above the
            // separator.
            ToolStripSeparator separatorBeforePrint = MenuManager.GetSeparatorBefore(print);

            var menuReloadDataFile = MenuManager.GetNewMenuItem("Reload &Data File", "ui.menu-file-reload-data-file");
            // Ctrl+G reloads the data file without asking for confirmation, because
            // MenuFileReload_Click passes false.
            menuReloadDataFile.ShortcutKeys = Keys.Control | Keys.G;
            menuReloadDataFile.Click += MenuFileReload_Click;
            MenuManager.InsertItemBefore(separatorBeforePrint, menuReloadDataFile);

            var menuMakeSite = MenuManager.GetNewMenuItem("&Make Book", "ui.menu-file-make-site");
            menuMakeSite.ShortcutKeys = Keys.Control | Keys.M;
            menuMakeSite.Click += MenuFileMakeSite_Click;
            MenuManager.InsertItemBefore(separatorBeforePrint, menuMakeSite);

            var menuBrowseSite = MenuManager.GetNewMenuItem("&Browse Book", "ui.menu-file-browse-site");
            MenuManager.InsertItemBefore(separatorBeforePrint, menuBrowseSite);

            var menuConvertSite = MenuManager.GetNewMenuItem("&Browse Book", "ui.menu-file-convert-book");
            MenuManager.InsertItemBefore(separatorBeforePrint, menuConvertSite);

            // Only the listed File items are made visible.
            MenuManager.ShowItems(
            [
                "ui.menu-file-open",
                "ui.menu-file-recent",
                "ui.menu-file-save",
                "ui.menu-file-save-as",
                "ui.menu-file-close",
                "ui.menu-file-reload-data-file",
                "ui.menu-file-make-site",
                "ui.menu-file-browse-site",
                "ui.menu-file-convert-book",
                "ui.menu-file-exit"
            ]);
        }
                
        /// <summary>
        /// Inserts the new-version check just above the separator before About, and enables the
        /// Help items.
        /// </summary>
        private void InitializeMenuHelp()
        {
            MenuManager.AddClickHandler("ui.menu-help-current", new EventHandler(MenuHelpCurrent_Click));
            ToolStripMenuItem menuHelpAbout = MenuManager.GetMenuItem("ui.menu-help-about");
            ToolStripSeparator separatorBeforeHelpAbout = MenuManager.GetSeparatorBefore(menuHelpAbout);
            var newVersionMenu = MenuManager.GetNewMenuItem("&Check for a New Version...", "ui.menu-help-new-version");
            newVersionMenu.Click += MenuHelpNewVersion_Click;
            MenuManager.InsertItemBefore(separatorBeforeHelpAbout, newVersionMenu);
            MenuManager.EnableItems(["ui.menu-help", "ui.menu-help-current", "ui.menu-help-new-version", "ui.menu-help-about"]);
        }

        private void InitializeMenuCustomize()
        {
            ToolStripMenuItem customizeMenu = MenuManager.GetMenuItem("ui.menu-customize");
            MenuManager.EnableItem("ui.menu-customize");
            // The saved UI language is applied before the language submenu is built, so the menu
            // captions are localized at startup.
            string newLanguage = Properties.Settings.Default.ui_language;
            if (!newLanguage.Equals(kDefaultLanguage))
            {
                _pc.Localizer.LocalizeUserInterface(newLanguage, _pc.Definitions);
            }
            var languageMenu = MenuManager.GetNewMenuItem("&Language", "ui.menu-language");
            MenuManager.AddItem("ui.menu-customize", languageMenu);
            MenuManager.EnableItem("ui.menu-language");

            // One language item per five-character key. An item is checked when its key equals the
            // saved UI language, so at most one item starts checked.
            foreach (var language in _languages)
            {
                if (language.Key.Length == 5)
                {
                    var languageItem = MenuManager.GetNewMenuItem(language.Value, language.Key);
                    languageItem.Checked = newLanguage == language.Key;
                    languageItem.Click += MenuLanguage_Click;
                    MenuManager.AddItem(languageMenu, languageItem);
                    MenuManager.EnableItem(language.Key);
                }
            }

            // The true argument here and on Edit Preferences, against false for the font items, is
            // passed to MenuManager.AddItem.
            var toggleMode = MenuManager.GetNewMenuItem("Toggle Window &Mode", "ui.menu-customize-window-mode");
            MenuManager.AddItem("ui.menu-customize", toggleMode, true);
            MenuManager.EnableItem("ui.menu-customize-window-mode");
            toggleMode.Click += MenuToggleMode_Click;

            // The color palette goes into the Customize menu between the window mode item and the
            // font items.
            AddThemeColorItem(customizeMenu);

            var menuButtonFont = MenuManager.GetNewMenuItem("Set &Button Font...", "ui.menu-customize-button-font");
            MenuManager.AddItem("ui.menu-customize", menuButtonFont, false);
            MenuManager.EnableItem("ui.menu-customize-button-font");
            menuButtonFont.Click += MenuButtonFont_Click;

            var menuLabelFont = MenuManager.GetNewMenuItem("Set &Label Font...", "ui.menu-customize-label-font");
            MenuManager.AddItem("ui.menu-customize", menuLabelFont, false);
            MenuManager.EnableItem("ui.menu-customize-label-font");
            menuLabelFont.Click += MenuLabelFont_Click;

            var menuTextFont = MenuManager.GetNewMenuItem("Set &Text Font...", "ui.menu-customize-text-font");
            MenuManager.AddItem("ui.menu-customize", menuTextFont, false);
            MenuManager.EnableItem("ui.menu-customize-text-font");
            menuTextFont.Click += MenuTextFont_Click;

            var editPreferences = MenuManager.GetNewMenuItem("Edit &Preferences...", "ui.menu-edit-preferences");
            editPreferences.Click += MenuEditPreferences_Click;
            MenuManager.AddItem("ui.menu-customize", editPreferences, true);
            MenuManager.ShowItem("ui.menu-edit-preferences");
        }

        /// <summary>
        /// Builds the Utilities menu in front of Customize: input folder, logs, tag types, strings,
        /// external tools, record browser and sentence tester. Enabling is left to
        /// EnableUtilityMenuItems.
        /// </summary>
        private void InitializeMenuUtilities()
        {
            // *** Add "Utilities" menu item.

            var menuUtilities = MenuManager.GetNewMenuItem("&Utilities", "ui.menu-utilities");
            var menu = MenuManager.GetItem("ui.menu-customize");
            MenuManager.InsertMenuBefore(menu, menuUtilities);
            MenuManager.EnableItem("ui.menu-utilities");

            // *** Utilities/Input Folder, explore.

            var folder = MenuManager.GetNewMenuItem("&Input Folder", "ui.menu-input-folder");
            MenuManager.AddItem(menuUtilities, folder);
            MenuManager.EnableItem("ui.menu-input-folder");

            var explorer = MenuManager.GetNewMenuItem("&Explore", "ui.menu-input-folder-explore");
            explorer.Click += MenuInputFolderExplore_Click;
            MenuManager.AddItem(folder, explorer);
            MenuManager.ShowItem("ui.menu-input-folder-explore");

            // *** Utilities/Logs.

            var logsMenu = MenuManager.GetNewMenuItem("&Logs", "ui.menu-logs");
            MenuManager.AddItem(menuUtilities, logsMenu, true);
            MenuManager.EnableItem("ui.menu-logs");

            // *** Utilities/Logs/Open app log file.

            var appLog = MenuManager.GetNewMenuItem("Open &Application Log...", "ui.menu-logs-application");
            appLog.Click += MenuLogsApplication_Click;
            MenuManager.AddItem(logsMenu, appLog);
            MenuManager.ShowItem("ui.menu-logs-application");

            // *** Utilities/Logs/Open gedcom log file.

            var gedcomLog = MenuManager.GetNewMenuItem("Open &GEDCOM Log...", "ui.menu-logs-gedcom");
            gedcomLog.Click += MenuLogsGedcom_Click;
            MenuManager.AddItem(logsMenu, gedcomLog);
            MenuManager.ShowItem("ui.menu-logs-gedcom");

            // *** Utilities/Edit Tag Types.

            var tagTypes = MenuManager.GetNewMenuItem("&Edit Tag Types", "ui.menu-edit-tag-types");
            MenuManager.AddItem(menuUtilities, tagTypes, true);
            MenuManager.EnableItem("ui.menu-edit-tag-types");

            // *** Utilities/Edit Tag Types/All Data Files.

            var tagTypesGlobal = MenuManager.GetNewMenuItem("&All Data Files...", "ui.menu-edit-tag-types-global");
            // Both tag type items share one handler, which tells them apart by their menu tag
            // ("…-global" or "…-local").
            tagTypesGlobal.Click += MenuTagTypesFile_Click;
            MenuManager.AddItem(tagTypes, tagTypesGlobal);
            MenuManager.ShowItem("ui.menu-edit-tag-types-global");

            // *** Utilities/Edit Tag Types/Current Folder.

            var tagTypesLocal = MenuManager.GetNewMenuItem("&Current Datafile Folder...", "ui.menu-edit-tag-types-local");
            tagTypesLocal.Click += MenuTagTypesFile_Click;
            MenuManager.AddItem(tagTypes, tagTypesLocal);
            MenuManager.ShowItem("ui.menu-edit-tag-types-local");

            // *** Utilities/Edit Strings.

            var stringFile = MenuManager.GetNewMenuItem("Edit &Strings", "ui.menu-edit-strings");
            MenuManager.AddItem(menuUtilities, stringFile);
            MenuManager.EnableItem("ui.menu-edit-strings");

            // *** Utilities/Edit Strings/All Sites.

            var tagStringsGlobal = MenuManager.GetNewMenuItem("&All Sites...", "ui.menu-edit-strings-global");
            // Both string items share one handler, which chooses the scope from the menu tag.
            tagStringsGlobal.Click += MenuStringsFile_Click;
            MenuManager.AddItem(stringFile, tagStringsGlobal);
            MenuManager.ShowItem("ui.menu-edit-strings-global");

            // *** Utilities/Edit Strings/Current Folder.

            var stringLocal = MenuManager.GetNewMenuItem("&Current Folder Sites...", "ui.menu-edit-strings-local");
            stringLocal.Click += MenuStringsFile_Click;
            MenuManager.AddItem(stringFile, stringLocal);
            MenuManager.ShowItem("ui.menu-edit-strings-local");

            // *** Utilities/External tools...

            var externalTools = MenuManager.GetNewMenuItem("&Open Record Browser", "ui.menu-external-tools");
            externalTools.Click += EditTools_Click;
            MenuManager.AddItem(menuUtilities, externalTools);
            MenuManager.ShowItem("ui.menu-external-tools");

            // *** Utilities/Open record browser.

            var openRecordBrowser = MenuManager.GetNewMenuItem("&Open Record Browser", "ui.menu-record-browser");
            // Ctrl+Shift+B and Ctrl+Shift+T open the record browser and the sentence tester. Both
            // need a file with a data path.
            openRecordBrowser.ShortcutKeys = Keys.Control | Keys.Shift | Keys.B;
            openRecordBrowser.Click += MenuUtilityOpenRecordBrowser_Click;
            MenuManager.AddItem(menuUtilities, openRecordBrowser, true);
            MenuManager.ShowItem("ui.menu-record-browser");

            // *** Utilities/Open sentence tester.

            var openSentenceTest = MenuManager.GetNewMenuItem("Open Sentence &Tester", "ui.menu-sentence-test");
            openSentenceTest.ShortcutKeys = Keys.Control | Keys.Shift | Keys.T;
            openSentenceTest.Click += MenuUtilityOpenSentenceTest_Click;
            MenuManager.AddItem(menuUtilities, openSentenceTest);
            MenuManager.ShowItem("ui.menu-sentence-test");
        }

        /// <summary>
        /// Preferences are editable only while a project file is open.
        /// </summary>
        private void EnableCustomizeMenuItems()
        {
            bool hasFile = _pc.File != null;
            MenuManager.EnableItem("ui.menu-edit-preferences", hasFile);
        }

        /// <summary>
        /// Recomputes the File menu. Open, New and Exit are disabled while a load or make runs.
        /// Save depends only on unsaved changes. Make Book needs loaded people. Browse and Convert
        /// need the EPUB output and at least one tool. Print is always disabled.
        /// </summary>
        private void EnableFileMenuItems()
        {
            bool hasFile = (_pc.File != null);

            // Reload needs a non-empty data file path in the open file.
            bool fileNameChosenOrEditedInProperties
                = hasFile
                && _pc.File.GetValueString("database.database").Length > 0;

            // People are read from the shared static Database, which the loaders fill and
            // ApplicationFileClosed clears.
            bool peopleIsLoaded = (Database.People != null && Database.People.Count > 0);

            MenuManager.EnableItems(
                new List<string> { "ui.menu-file-new", "ui.menu-file-new-language", "ui.menu-file-open", "ui.menu-file-recent", "ui.menu-file-exit" },
                !_makingOrLoading);
            MenuManager.EnableItem("ui.menu-file-close", hasFile && !_makingOrLoading);
            MenuManager.EnableItem("ui.menu-file-save", hasFile && _pc.File.Changed);
            MenuManager.EnableItem("ui.menu-file-save-as", hasFile && !_makingOrLoading);
            MenuManager.EnableItem("ui.menu-file-reload-data-file", fileNameChosenOrEditedInProperties && !_makingOrLoading);
            MenuManager.EnableItem("ui.menu-file-make-site", hasFile & peopleIsLoaded && !_makingOrLoading);
            MenuManager.EnableItem("ui.menu-file-browse-site", hasFile && CanViewEPub() && !_makingOrLoading);
            MenuManager.EnableItem("ui.menu-file-convert-book", hasFile && CanConvertEPub() && !_makingOrLoading);
            MenuManager.EnableItem("ui.menu-file-print", false);
        }

        /// <summary>
        /// Log items are enabled only when their log file exists. String and tag type editing need
        /// an open file. The record browser, sentence tester and tool editor also need a data file
        /// path, but not loaded data.
        /// </summary>
        private void EnableUtilityMenuItems()
        {
            // *** Enable menu item state.

            bool hasFile = (_pc.File != null);
            // With no file open, the null-conditional gives a null length and "null > 0" is false,
            // so the flag is false.
            bool database = _pc.File?.GetValueString("database.database").Length > 0;

            MenuManager.EnableItem("ui.menu-logs", true);
            MenuManager.EnableItem("ui.menu-logs-application",
                File.Exists(GetLogFileName(GedSiteConstants.ApplicationLogFilename)));
            MenuManager.EnableItem("ui.menu-logs-gedcom",
                File.Exists(GetLogFileName(GedSiteConstants.GedcomLogFilename)));

            MenuManager.EnableItem("ui.menu-input-folder", hasFile);
            MenuManager.EnableItem("ui.menu-input-folder-explore", true);

            MenuManager.EnableItem("ui.menu-edit-strings", hasFile);
            MenuManager.EnableItem("ui.menu-edit-strings-global", hasFile);
            MenuManager.EnableItem("ui.menu-edit-strings-local", hasFile);

            MenuManager.EnableItem("ui.menu-edit-tag-types", hasFile);
            MenuManager.EnableItem("ui.menu-edit-tag-types-global", hasFile);
            MenuManager.EnableItem("ui.menu-edit-tag-types-local", hasFile);

            MenuManager.EnableItem("ui.menu-external-tools", hasFile & database);
            MenuManager.EnableItem("ui.menu-record-browser", hasFile & database);
            MenuManager.EnableItem("ui.menu-sentence-test", hasFile & database);
        }

        /// <summary>
        /// Sorts the language dictionary by display value and registers a site language list. The
        /// list items show the .NET culture display name rather than the dictionary value. Keys
        /// that are not five characters long are left out. GetCultureInfo throws for a culture name
        /// .NET does not know.
        /// </summary>
        private void LoadLanguageSourceList()
        {
            _languages = _pc.Localizer.GetLanguageDictionary().ToList();

            _languages.Sort((a, b) => a.Value.CompareTo(b.Value));

            var list = new List<IPropertySourceListItem>();

            foreach (var language in _languages)
            {
                if (language.Key.Length == 5)
                {
                    var name = System.Globalization.CultureInfo.GetCultureInfo(language.Key).DisplayName;
                    list.Add(new PropertySourceListItem(language.Key, name));
                }
            }
            _pc.AddDataList(GedSiteConstants.LanguageList, list);
        }

        /// <summary>
        /// Sentence test page uses the Site Language source list 
        /// plus the custom sentence language codes.
        /// </summary>
        private void LoadSentenceLanguageSourceList()
        {
            // The site languages come first, followed by the custom sentence language codes.
            var dataList = new List<IPropertySourceListItem>();
            var siteLanguages = _pc.GetDataList(GedSiteConstants.LanguageList);
            dataList.AddRange(siteLanguages);
            foreach (var customLanguageKVP in Project.GetCustomSentenceCodes())
            {
                dataList.Add(new PropertySourceListItem(customLanguageKVP.Key, customLanguageKVP.Value));
            }
            _pc.AddDataList(GedSiteConstants.SentenceLanguageList, dataList);
        }

        /// <summary>
        /// Stores the new UI language, re-localizes the definitions, refreshes the properties
        /// control when a file is open, and moves the check mark to the clicked item alone.
        /// </summary>
        private void MenuLanguage_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                // The tag prefix is removed before storing. A tag without the prefix is stored as
                // it is.
                Properties.Settings.Default.ui_language = item.Tag.ToString().RemovePrefix("ui.menu-language-");
                var cultures = _pc.Localizer.GetCultures(Properties.Settings.Default.ui_language);
                log.Info("Language changed to {0}", string.Join(", ", cultures));
                _pc.Localizer.LocalizeUserInterface(Properties.Settings.Default.ui_language, _pc.Definitions);
                // The properties control is null while no file is open, hence the null-conditional
                // calls.
                _psc?.RefreshUserInterface(Properties.Settings.Default.ui_language);
                _psc?.RefreshGroup();

                MenuManager.SetOneItemChecked(MenuManager.GetMenuItem("ui.menu-language"), item);

                // Fix up menus whose captions aren't set 
                // in _pc.Localizer.LocalizeUserInterface.
                RefreshMenuLabels();
            }
        }

        /// <summary>
        /// The attribute tells nullability analysis that _helpPage is set after this call. The
        /// constructor assigns the returned value to that field.
        /// </summary>
        [MemberNotNull(nameof(_helpPage))]
        private HelpPage InitializeHelpRequestHandling()
        {
            // Help file names are computed by Transform through KeyTransform, and RootKey is the
            // key used at the top of the help tree.
            HelpPage helpPage = new HelpPage()
            {
                BaseDirectoryPath = ApplicationInformation.RtPath.BaseDirectory,
                BaseUrlFormat = "https://help.example/{0}{1}/{2}",
                KeyTransform = this,
                RootKey = "using"
            };

            helpPage.AddHelpFiles("en-help-files.xml");
            return helpPage;
        }

        /// <summary>
        /// The culture is read from the settings at every request, so a language change takes
        /// effect on the next help request.
        /// </summary>
        private void PropertyHelpHandler_PropertyHelpRequested(object sender, HelpRequestedByKeyEventArgs e)
        {
            _helpPage.Culture = Properties.Settings.Default.ui_language;
            _helpPage.OpenHelpPage(_pc, e.Key);
        }

        private void MenuHelpCurrent_Click(object sender, EventArgs e)
        {
            PropertyHelpHandler.DoPropertyHelpRequested(this, _pc.DefinitionsGroupKey);
        }

        /// <summary>
        /// Checks for a new version on demand and records the current time. That resets the
        /// interval used by the background query in UpgradeQueryInBackground.
        /// </summary>
        private void MenuHelpNewVersion_Click(object sender, EventArgs e)
        {
            _helpPage.Culture = Properties.Settings.Default.ui_language;
            CheckForNewVersion.Check(_pc, ProgramVersion.Version, _helpPage);
            Properties.Settings.Default.upgrade_query_last = DateTime.Now;
        }

        /// <summary>
        /// Maps help keys to page file names. Keys starting with "gpn", case-insensitive, get
        /// ".htm" appended, so "GPN-start" becomes "GPN-start.htm". Any other key yields an empty
        /// string.
        /// </summary>
        public string Transform(string key)
        {
            if (key.StartsWithIgnoreCase("gpn"))
            {
                return key + ".htm";
            }
            return string.Empty;
        }

        /// <summary>
        /// Builds the properties context from the runtime base directory plus the user application
        /// folder, added at index 0. Definitions come from the assembly holding CriteriaFactory.
        /// Editor window placements and the splitter position are restored from the settings, and
        /// the HTML editor is the default only when the setting equals "html".
        /// </summary>
        private static PropertiesContext InitializePropertiesContext()
        {
            FolderSet folders = new FolderSet(ApplicationInformation.RtPath.BaseDirectory);
            folders.AddFolder(RuntimeConfigurationPath.GetUserApplicationFolder(), 0);
            PropertyDefinitions definitions = new PropertyDefinitions();
            definitions.AddAssembly(typeof(CriteriaFactory).Assembly);
            
            return new PropertiesContext(
                folders,
                "properties.xml",
                definitions,
                "en",
                kDefaultLanguage)
            {
                DefinitionsGroupKey = "root-groups",
                 EditorWindowSplitterDistance = Properties.Settings.Default.form_item_editor_splitter,
                 TextEditorWindowPlacement = Properties.Settings.Default.form_text_editor_placement,
                 ItemEditorWindowPlacement = Properties.Settings.Default.form_item_editor_placement,
                 Paths = new GedPubPaths(),
                 HtmlEditorIsDefault = Properties.Settings.Default.ui_default_html_editor.Equals("html")
            };
        }

        /// <summary>
        /// F1 anywhere in the form opens help for the current definitions group. Returning true
        /// keeps the key from being processed further.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                PropertyHelpHandler.DoPropertyHelpRequested(this, _pc.DefinitionsGroupKey);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Resets the group key to the root, creates the properties control, and subscribes to its
        /// events. RemovePropertiesControl undoes each subscription, so opening several files in a
        /// row never doubles the handlers.
        /// </summary>
        private void AddPropertiesControl()
        {
            _pc.DefinitionsGroupKey = "root-groups";
            _psc = PropertiesControl.AddPropertiesControl(this, _pc);
            _psc.PropertyValueChanged += this.PropertyValueChanged;
            _psc.EditStateChanged += this.EditStateChanged;
            // The splitter position is restored from the settings and saved back on every move.
            _psc.SplitterDistance = Properties.Settings.Default.form_main_splitter;
            _psc.SplitterMoved += PropertiesControl_SplitterMoved;

            _psc.AddGroups();
            _psc.RefreshUserInterface(Properties.Settings.Default.ui_language);
            EditMenuManager.UpdateState();
        }

        /// <summary>
        /// Edit menu state and the Restore Default command follow the editing state of the current
        /// control.
        /// </summary>
        private void EditStateChanged(object sender, EventArgs e)
        {
            EditMenuManager.UpdateState();
            EnableRestoreCommand();
        }

        /// <summary>
        /// Unsubscribes, removes and disposes the control, then nulls the field, so the form's
        /// Dispose and the "_psc?." calls skip it afterwards.
        /// </summary>
        private void RemovePropertiesControl()
        {
            if (_psc != null)
            {
                _psc.PropertyValueChanged -= this.PropertyValueChanged;
                _psc.EditStateChanged -= this.EditStateChanged;
                _psc.SplitterMoved -= PropertiesControl_SplitterMoved;
                this.Controls.Remove(_psc);
                _psc.Dispose();
                _psc = null;
            }
        }

        /// <summary>
        /// Writes the value to the file first, so the loaders and localizers below read the new
        /// value. A new data path starts a fresh load, with the TMG dataset reset. A new site
        /// language reloads tag types and localizes file values. Properties whose class marks them
        /// as load factors trigger a confirmed reload, but only for the source type they affect.
        /// </summary>
        private void PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            _pc.File.SetPropertyValue(e.PropertyValue);
            var propertyDefinition = _pc.Definitions[e.PropertyValue.Key];

            if (e.PropertyValue.Key.Equals("database.database", StringComparison.OrdinalIgnoreCase))
            {
                // Loading may clear the path through SetNoDataFile, so the stored value is copied
                // back into the event for the control to show.
                LoadDataDocumentAsync(false);
                e.PropertyValue.Value = _pc.File.GetValueString(e.PropertyValue.Key);
            }
            else if (e.PropertyValue.Key.Equals("language.site-language", StringComparison.OrdinalIgnoreCase))
            {
                TagTypeLoader.LoadTagTypeProperties(_pc);
                _pc.Localizer.LocalizeFileValues(e.PropertyValue.Value, _pc.Definitions);
            }
            // GEDCOM factors matter only when the current data did not come from a TMG project,
            // and TMG factors only when it did, judged by Database.SourceApplication.
            if (propertyDefinition.Class.ContainsIgnoreCase("gedcom-factor"))
            {
                if (!Database.SourceApplication.Equals("TMG Project"))
                {
                    ReloadDataFile(true);
                }
            }
            else if (propertyDefinition.Class.ContainsIgnoreCase("tmg-file-factor"))
            {
                if (Database.SourceApplication.Equals("TMG Project"))
                {
                    ReloadDataFile(true);
                }
            }

            EnableMenuItems();
        }

        /// <summary>
        /// SplitX is the new position of the main splitter. It is stored in the settings, which are
        /// saved when the form closes.
        /// </summary>
        private void PropertiesControl_SplitterMoved(object sender, SplitterEventArgs e)
        {
            Properties.Settings.Default.form_main_splitter = e.SplitX;
        }

        private void MenuEditRestoreDefault_Click(object sender, EventArgs e)
        {
            PropertyControl control = PropertyControl.GetPropertyControl();
            if (control != null && control.CanRestoreDefault)
            {
                control.RestoreDefaultValue();
            }
        }

        /// <summary>
        /// License and upgrade dialogs come first, then the command-line document opens. The saved
        /// placement is restored only when one exists, and EnsureVisible keeps the window on
        /// screen. The background upgrade query starts last.
        /// </summary>
        private void FormLoad(object sender, EventArgs e)
        {
            ShowOneTimeDialogs();
            OpenStartupDocument(_startup);
            string placement = Properties.Settings.Default.form_main_placement;
            if (!string.IsNullOrEmpty(placement))
            {
                WindowPlacement.SetPlacement(this.Handle, placement);
                WindowVisible.EnsureVisible(this, 50, 50);
            }

            Activate();
            UpgradeQueryInBackground();
        }

        /// <summary>
        /// async void, started from FormLoad. The 10-second delay keeps the network check out of
        /// startup. QueryUpgrade decides from the saved period and last-query time, and calls
        /// ShowUpgradeAvailableButton when a newer version exists. The last-query time is updated
        /// only when it reports true.
        /// </summary>
        private async void UpgradeQueryInBackground()
        {
            await Task.Delay(10000); // delay 10 seconds

            Version currentVersion = ProgramVersion.Version;
            string period = Properties.Settings.Default.upgrade_query_period;
            DateTime last = Properties.Settings.Default.upgrade_query_last;
            if (CheckForNewVersion.QueryUpgrade(period, last, currentVersion, new Action(ShowUpgradeAvailableButton)))
            {
                Properties.Settings.Default.upgrade_query_last = DateTime.Now;
            }
        }

        /// <summary>
        /// Adds an orange button with the localized caption to the menu bar. Clicking it runs the
        /// same check as Help &gt; Check for a New Version.
        /// </summary>
        private void ShowUpgradeAvailableButton()
        {
            FlatCake.Menu.ToolStripButtonHighlight highlighter
                = new FlatCake.Menu.ToolStripButtonHighlight(_pc.GetName("ui.check-version-update-caption"));
            highlighter.Click += MenuHelpNewVersion_Click;
            highlighter.Margin = new Padding(10, 0, 0, 0);
            highlighter.BackColor = System.Drawing.Color.Orange;
            highlighter.ForeColor = System.Drawing.Color.Black;
            MenuManager.MenuBar.Items.Add(highlighter);
        }

        /// <summary>
        /// Only user closes and Application.Exit calls ask about unsaved changes. The close is
        /// cancelled when AskSaveAndCloseOrCancel returns false. Other close reasons end without a
        /// prompt.
        /// </summary>
        private void FormClosing_Click(object sender, FormClosingEventArgs e)
        {
            log.Info("Form closing, {0}", e.CloseReason);
            switch (e.CloseReason)
            {
                case CloseReason.UserClosing:
                case CloseReason.ApplicationExitCall:
                    if (_pc.File != null && _pc.File.Changed)
                    {
                        e.Cancel = _appFile.AskSaveAndCloseOrCancel(true) == false;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Copies the window placements and the editor splitter into the settings. This is the only
        /// Save call in this file, so setting changes made elsewhere are written to disk here.
        /// </summary>
        private void FormClosed_Click(object sender, FormClosedEventArgs e)
        {
            log.Info("Form closed, {0}", e.CloseReason);
            
            Properties.Settings.Default.form_main_placement = WindowPlacement.GetPlacement(this.Handle);
            Properties.Settings.Default.form_text_editor_placement = _pc.TextEditorWindowPlacement;
            Properties.Settings.Default.form_item_editor_placement = _pc.ItemEditorWindowPlacement;
            Properties.Settings.Default.form_item_editor_splitter = _pc.EditorWindowSplitterDistance;
            Properties.Settings.Default.Save();
        }

        private void MenuFileExit_Click(object sender, EventArgs e)
        {
            log.Info("Entering FileExit_Click");
            Close();
            log.Info("Exiting FileExit_Click");
        }

        /// <summary>
        /// Choose returns an empty or null path when the user cancels, and nothing opens then.
        /// </summary>
        private void MenuFileOpen_Click(object sender, EventArgs e)
        {
            string filePath = _appFile.Choose();
            if (!string.IsNullOrEmpty(filePath))
            {
                _appFile.Open(filePath);
            }
        }

        /// <summary>
        /// A recent item's text is the full file path. A file that no longer exists is reported and
        /// dropped from the recent list instead of opened.
        /// </summary>
        private void MenuRecentFile_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                string filePath = item.Text;
                if (!File.Exists(filePath))
                {
                    _messenger.ShowFormat(Messenger.MessageSeverity.Error, "ui.error-gedsite-file-not-found", filePath);
                    _recentlyUsedFiles.Remove(filePath);
                }
                else
                {
                    _appFile.Open(filePath);
                }
            }
        }

        /// <summary>
        /// Saves to the current path. The true argument is passed to ApplicationFile.Save, as when
        /// a new file is saved.
        /// </summary>
        private void MenuFileSave_Click(object sender, EventArgs e)
        {
            _appFile.Save(_pc.File.FilePath, true);
        }

        private void MenuFileSaveAs_Click(object sender, EventArgs e)
        {
            _appFile.SaveAs(_pc.File.FilePath);
        }

        private void MenuFileClose_Click(object sender, EventArgs e)
        {
            _appFile.ConditionalClose();
        }

        /// <summary>
        /// File &gt; New uses the current UI language as the culture of the new file.
        /// </summary>
        private void MenuFileNew_Click(object sender, EventArgs e)
        {
            MakeNewApplicationmFile(Properties.Settings.Default.ui_language);
        }

        /// <summary>
        /// The culture comes from the item tag with kMenuFileNewPrefix removed, for example
        /// "fr-fr".
        /// </summary>
        private void MenuFileNewLanguage_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                var culture = item.Tag.ToString().RemovePrefix(kMenuFileNewPrefix);
                MakeNewApplicationmFile(culture);
            }
        }

        /// <summary>
        /// Create returns true when a file was made. The method then creates the input folder,
        /// fills the author fields from the registration contact, and assigns fresh EPUB and MOBI
        /// identifiers. It saves at once, so the new file exists on disk with those values.
        /// </summary>
        private void MakeNewApplicationmFile(string culture)
        {
            if (_appFile.Create(culture, "") && _pc.File != null)
            {
                Directory.CreateDirectory(_pc.Paths.InputFolder());

                ContactInformation info = new ContactInformation(
                    ApplicationInformation.ApplicationName,
                    ApplicationInformation.ApplicationKey);

                _psc.SetPropertyValue("metadata.author", info.Name);
                // The file-as form is "Last, First", for example FirstName "Ann" and LastName
                // "Lee" give "Lee, Ann".
                _psc.SetPropertyValue("metadata.author-file-as", info.LastName + ", " + info.FirstName);
                
                // Each new file gets its own random GUIDs, so two books made from separate files
                // do not share identifiers.
                _pc.File.SetPropertyValue("metadata.epub-identifier-uuid", Guid.NewGuid().ToString());
                _pc.File.SetPropertyValue("metadata.mobi-identifier-uuid", Guid.NewGuid().ToString());
                _appFile.Save(_pc.File.FilePath, true);
            }
            EnableMenuItems();
        }

        /// <summary>
        /// For a file opened from disk (not a new template), sets the base path, title, recent
        /// entry and input folder. It then upgrades the file's format, warns when the file is newer
        /// than the program, builds the properties control and the dynamic lists, and localizes.
        /// Data is loaded only for files from disk.
        /// </summary>
        private void ApplicationFileOpened(object sender, ApplicationFileOpenedEventArgs e)
        {
            if (!e.IsFromNewTemplate)
            {
                _pc.Paths.BasePath = e.FilePath;
                SetWindowTitle();
                _recentlyUsedFiles.Add(e.FilePath);
                Directory.CreateDirectory(_pc.Paths.InputFolder());
            }

            // Conversion runs before the properties control is built, so the control shows the
            // converted values.
            GedPubFileConverter converter = new GedPubFileConverter(_pc.File);
            converter.Convert();

            // A positive CompareTo means the file's version is newer than the program's.
            if (_pc.File.Version.CompareTo(ProgramVersion.Version) > 0)
            {
                string text = string.Format(
                    _pc.GetName("ui.file-version-newer-than-program"),
                    _pc.File.ShortVersion,
                    ProgramVersion.ShortVersionString());
                _messenger.ShowMessage(
                    this,
                    Messenger.MessageSeverity.Warning,
                    text,
                    MessageBoxButtons.OK,
                    "error-gedsite-file-version-newer");
            }

            AddPropertiesControl();
            AddPropertySourceInputFolder();
            AddChapterListSource();
            // File values are localized to the file's site language, while UI strings use the
            // user's UI language.
            var culture = _pc.File.GetValueString("language.site-language");
            _pc.Localizer.LocalizeFileValues(culture, _pc.Definitions);
            ApplyStrings(Properties.Settings.Default.ui_language);

            if (!e.IsFromNewTemplate)
            {
                // The true argument makes a TMG load keep the saved dataset instead of asking
                // again.
                LoadDataDocumentAsync(true);
                EnableMenuItems();
            }
        }

        /// <summary>
        /// Lists the input folder's subfolders, leaving out the system ones. The list is computed
        /// each time the data list is read, so newly created folders show up without a reload. A
        /// missing input folder gives an empty list.
        /// </summary>
        private List<IPropertySourceListItem> GetUserSubFolderList()
        {
            List<IPropertySourceListItem> list = new List<IPropertySourceListItem>();
            var inputFolder = _pc.Paths.InputFolder();
            if (Directory.Exists(inputFolder))
            {
                DirectoryInfo directory = new DirectoryInfo(inputFolder);
                foreach (var subFolder in directory.GetDirectories())
                {
                    if (IsUserFolder(subFolder.Name))
                    list.Add(new PropertySourceListItem(subFolder.Name, subFolder.Name));
                }
            }
            return list;
        }

        /// <summary>
        /// Case-insensitive test against the five system folder names. Any other name counts as a
        /// user folder.
        /// </summary>
        private static bool IsUserFolder(string folderName)
        {
            var system_folders = new List<string>() { "ex", "include", "js", "st", "ti" };
            return !system_folders.ContainsIgnoreCase(folderName);
        }

        private void AddPropertySourceInputFolder()
        {
            _pc.AddDataListFunction(GedSiteConstants.UserFoldersSource, GetUserSubFolderList);
        }

        private void AddChapterListSource()
        {
            _pc.AddDataListFunction(kChapterListSource, GetChapterListSource);
        }

        private List<IPropertySourceListItem> GetChapterListSource()
        {
            return Chapters.GetChapterListSource(_pc);
        }

        /// <summary>
        /// The recent list is updated only on Save As, because opening the file already added its
        /// path.
        /// </summary>
        private void ApplicationFileSaved(object sender, ApplicationFileSavedEventArgs e)
        {
            SetWindowTitle();
            if (e.IsSaveAs)
            {
                _recentlyUsedFiles.Add(e.FilePath);
            }
            EnableMenuItems();
        }

        /// <summary>
        /// Removes the properties control and clears the file and the shared people and sources,
        /// then updates menus and title. _pc.File is null afterwards, so the file-dependent menus
        /// disable.
        /// </summary>
        private void ApplicationFileClosed(object sender, EventArgs e)
        {
            RemovePropertiesControl();
            _pc.File = null;
            Database.People = null;
            Database.Sources = null;
            EnableMenuItems();
            SetWindowTitle();
        }

        private void SetWindowTitle()
        {
            // The title becomes "Gedcom Publisher - <name>", using the file name without its
            // extension, or the bare name when no file is open.
            string text = "Gedcom Publisher";
            if (_pc.File != null)
            {
                text += " - " + System.IO.Path.GetFileNameWithoutExtension(_pc.File.FilePath);
            }
            Text = text;
        }

        private void MenuFileReload_Click(object sender, EventArgs e)
        {
            ReloadDataFile(false);
        }

        /// <summary>
        /// Does nothing without a data path. When confirm is true the user must answer Yes. While
        /// another load or make runs, the user is warned instead of a load starting. A reload keeps
        /// the saved TMG dataset.
        /// </summary>
        private void ReloadDataFile(bool confirm = true)
        {
            if (_pc.File.GetValueString("database.database").IsNullOrEmpty())
            {
                return;
            }

            if (confirm && _messenger.Show(Messenger.MessageSeverity.Question, MessageBoxButtons.YesNo,
                "data-file-factor", "ui.data-reload-confirm") != DialogResult.Yes)
            {
                return;
            }

            if (!_makingOrLoading)
            {
                LoadDataDocumentAsync(true);
            }
            else
            {
                _messenger.ShowFormat(Messenger.MessageSeverity.Warning, MessageBoxButtons.OK, "ui.data-reload-blocked");
            }
        }
                
        /// <summary>
        /// Reports the missing file and clears the data path, so later reloads stop until a new
        /// path is chosen.
        /// </summary>
        private void DataFileNotFound(string filePath)
        {
            _messenger.ShowFormat(Messenger.MessageSeverity.Error, "ui.error-data-file-not-found", filePath);
            SetNoDataFile();
        }

        /// <summary>
        /// Clears the path in the file and in the visible control, so both show no data file.
        /// </summary>
        private void SetNoDataFile()
        {
            _pc.File.SetPropertyValue("database.database", string.Empty);
            var control = _psc.GetControlByKey("database.database");
            if (control != null)
            {
                control.PropertyValue = string.Empty;
            }
        }

        /// <summary>
        /// Chooses the loader by extension: a path ending in ".PJC", in any case, is a TMG project,
        /// and anything else is read as GEDCOM. The reload flag is used only by the TMG loader.
        /// </summary>
        private void LoadDataDocumentAsync(bool reload)
        {
            if (_pc.File.GetValueString("database.database").EndsWithIgnoreCase(".PJC"))
            {
                LoadTmgProjectAsync(reload);
            }
            else
            {
                LoadGedcomDocumentAsync();
            }
        }
                      
        /// <summary>
        /// Checks that the path is set and exists, rolls the GEDCOM log, and clears any TMG text
        /// handler. It marks the resource and the busy flag before Run, and the completion handler
        /// clears both. If setup throws, the catch clears them at once. The finally block updates
        /// the menus to match.
        /// </summary>
        private void LoadGedcomDocumentAsync()
        {
            string filePath = _pc.File.GetValueString("database.database");
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }

            if (!File.Exists(filePath))
            {
                DataFileNotFound(filePath);
                return;
            }

            log.Info($"Opening GEDCOM file \"{filePath}\"");
            TruncateGedcomLogFile();
            TmgSourceTextHandler = null;
            _pc.AddResourceInUse("database.database");
            _makingOrLoading = true;

            try
            {
                // The shared database is cleared before the new document is built, so no records
                // from the previous file remain.
                Database.Clear();
                var rootElement = InitializeRootElement(filePath, ApplicationInformation.RtPath, GetCharRecordValue());
                GedcomLoaderAsync worker = new GedcomLoaderAsync(this, filePath, rootElement, _pc);
                worker.WorkCompleted += GedcomLoaderCompleted;
                worker.Run();
            }
            catch (Exception ex)
            {
                _makingOrLoading = false;
                _pc.RemoveResourceInUse("database.database");
                log.Error(ex.Message);
                _messenger.ShowFormat(Messenger.MessageSeverity.Error, "ui.error-data-file-error", filePath, ex.Message);
            }
            finally
            {
                EnableMenuItems();
            }
        }

        /// <summary>
        /// "from-file" yields an empty string, passed on as the preview loader's CharRecordValue.
        /// Any other setting is upper-cased, for example "utf-8" becomes "UTF-8".
        /// </summary>
        private string GetCharRecordValue()
        {
            var setting = _pc.File.GetValueString("database.char-value");
            string result;
            if (setting == "from-file")
            {
                result = string.Empty;
            }
            else
            {
                result = setting.ToUpper();
            }
            return result;
        }
        /// <summary>
        /// Clears the busy state before anything else, so it is released even if the code below
        /// throws. It closes the progress window, logs the line count, and stores the rich text
        /// CSS. On success it loads tag types and runs a pending book make. On error it reports the
        /// problem and registers an empty tag type list.
        /// </summary>
        private void GedcomLoaderCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            log.Info("GEDCOM file load complete");
            _pc.RemoveResourceInUse("database.database");
            _makingOrLoading = false;
            try
            {
                string filePath = "GEDCOM file";
                GedcomLoaderAsync worker = sender as GedcomLoaderAsync;
                if (worker != null)
                {
                    FormProgress.ProgressDelayedClose(worker);
                    GedFile gedFile = worker.GedFile;
                    if (gedFile != null)
                    {
                        filePath = gedFile.FilePath ?? filePath;
                        // N0 formatting groups digits, so 12345 lines are logged as "12,345" in an
                        // English culture.
                        log.Info("Read {0} lines from {1}", gedFile.LineCount.ToString("N0"), filePath);
                    }

                  UpdateRichTextClasses(worker.RtClasses);
                }
                if (e.Error == null)
                {
                    TagTypeLoader.LoadTagTypeProperties(_pc);
                }
                if (e.Error != null)
                {
                    log.Error("Error \"{0}\" loading '{1}'{2}{3}", e.Error.Message, filePath, Environment.NewLine, e.Error.ToString());
                    _messenger.ShowMessage(Messenger.MessageSeverity.Error, string.Format("Error \"{0}\" loading '{1}'", e.Error.Message, filePath), MessageBoxButtons.OK, "");
                    _pc.AddDataList(TagTypeLoader.TagTypesGroupKey, new List<IPropertySourceListItem>());
                }
                else
                {
                    MakePendingBook();
                }
            }
            finally
            {
                EnableMenuItems();
            }
        }

        /// <summary>
        /// Turns each rich text class into one CSS rule line, so name "hi", parameter "color" and
        /// value "red" give ".hi{color:red}". A null or empty set gives an empty string, so the
        /// book maker gets no rules.
        /// </summary>
        private void UpdateRichTextClasses(RtClasses rtClasses)
        {
            if (rtClasses is null || rtClasses.Classes.Count == 0)
            {
                _rtClasses = string.Empty;
                return;
            }
            StringBuilder sb = new StringBuilder();
            foreach (var rtClass in rtClasses.Classes)
            {
                sb.Append('.').Append(rtClass.Name).Append('{');
                sb.Append(rtClass.Parameter).Append(':').Append(rtClass.Value).AppendLine("}");
            }
            _rtClasses = sb.ToString();
        }

        /// <summary>
        /// Rolls the GEDCOM log file.
        /// </summary>
        private static void TruncateGedcomLogFile()
        {
            // Rolls only when the named appender exists and is a RollingAppender, so each load
            // starts a fresh GEDCOM log. Otherwise nothing happens.
            if (Program.Log4netFactory.GetAppenderByName("LogFileForGEDCOM")
                is RollingAppender rollingAppender)
            {
                rollingAppender.RollLogFile();
            }
        }

        /// <summary>
        /// Finds "gedcom.xml" through the same folder set as the properties, previews the file for
        /// encoding and header values, and creates the document. Rule sets are then loaded in this
        /// order: "Default", "GedSite", the source application, its major version, and its full
        /// version. Document metadata, tag types, source keywords and the element factory are
        /// filled from the rules. Errors are logged and rethrown to the caller.
        /// </summary>
        public GedDocument InitializeRootElement(string gedcomFilePath,
            RuntimeConfigurationPath rtPath, string charRecordValue)
        {
            FolderSet folders = new FolderSet(ApplicationInformation.RtPath.BaseDirectory);
            folders.AddFolder(RuntimeConfigurationPath.GetUserApplicationFolder(), 0);
            var rulePath = folders.GetFilePath("gedcom.xml");
            GedDocument doc;
            try
            {
                GedcomPreviewLoader preview = new GedcomPreviewLoader(gedcomFilePath);
                preview.CharRecordValue = charRecordValue;
                doc = new GedDocument(preview.FileEncoding);
                doc.PropertyCollection = _pc.File;
                GedcomLoaderRules loaderRules = new GedcomLoaderRules();

                loaderRules.LoadRuleTagSet(rulePath, "Default", "");
                loaderRules.LoadRuleTagSet(rulePath, "GedSite", "");

                // Application-specific rules load only when the preview found a source record
                // value. Without one the document keeps the generic rules and no source
                // application data.
                if (preview.SourRecordValue.Length > 0)
                {
                    loaderRules.LoadRuleTagSet(rulePath, preview.SourRecordValue, "");
                    var majorVersion = loaderRules.GetMajorVersion(preview.VersRecordValue);
                    // The major-version set is loaded only when it differs from the full version,
                    // so a version string that is already its own major version is loaded once,
                    // not twice.
                    if (!majorVersion.Equals(preview.VersRecordValue))
                    {
                        loaderRules.LoadRuleTagSet(rulePath, preview.SourRecordValue, majorVersion);
                    }
                    loaderRules.LoadRuleTagSet(rulePath, preview.SourRecordValue, preview.VersRecordValue);

                    doc.SourceApplication = loaderRules.Application;
                    doc.SourceApplicationVersion = preview.VersRecordValue;
                    // The major version is stored as an int, or 0 when it is not a plain integer.
                    doc.SourceApplicationMajorVersion = GetIntegerOrZero(majorVersion);
                }

                if (_showGedcomLoadRules)
                {
                    loaderRules.ShowRules();
                }
                loaderRules.AddTagTypesToDocument(doc);
                loaderRules.AddSourceKeywordsToDocument(doc);
                loaderRules.AddTagsToFactory(doc.ElementFactory);
                doc.SourceTemplateMaker = GedSite.SourceTemplates.GetSourceTemplateMaker(_pc, doc.SourceApplication);
            }
            catch (Exception exc)
            {
                log.Error("Error initializing GEDCOM reader: " + exc.ToString());
                // Rethrowing lets LoadGedcomDocumentAsync's catch clear the busy state and show
                // the error.
                throw;
            }
            doc.Editor = GedLineEditor.EditorFromPropertyFile(_pc.File);
            return doc;
        }

        /// <summary>
        /// Parses with int.TryParse, so "7" gives 7, while "7.1" or "" give 0.
        /// </summary>
        private static int GetIntegerOrZero(string s)
        {
            if (int.TryParse(s, out int result))
            {
                return result;
            }
            return 0;
        }

        /// <summary>
        /// Checks that the path is set and exists, then picks a dataset. When reload is false the
        /// saved dataset id is replaced by 0, so GetTmgPathAndDSID takes the only dataset or asks.
        /// It sets the same busy state as the GEDCOM path, starts the loader, and undoes the state
        /// if setup throws.
        /// </summary>
        private void LoadTmgProjectAsync(bool reload)
        {
            string filePath = _pc.File.GetValueString("database.database");
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }

            if (!File.Exists(filePath))
            {
                DataFileNotFound(filePath);
                return;
            }
            TmgSourceTextHandler = null;
            int datasetId = _pc.File.GetValueInt("database.dataset");
            if (!reload)
            {
                datasetId = 0;
            }

            log.Info($"Opening TMG project \"{filePath}\" ({datasetId})");

            _pc.AddResourceInUse("database.database");
            _makingOrLoading = true;

            try
            {
                Database.Clear();

                (filePath, datasetId, bool updatePropertyFile) = GetTmgPathAndDSID(filePath, datasetId);
                // The chosen dataset is written back only when it differs from the stored one,
                // which marks the file as changed.
                if (updatePropertyFile)
                {
                    _pc.File.SetPropertyValue("database.dataset", datasetId.ToString());
                }

                TmgLoaderAsync loader = new TmgLoaderAsync(this, filePath, datasetId, _pc);
                var locale = _pc.File.GetValueString("language.sentence-language");
                // Punctuation for the printer codes follows the file's sentence language.
                loader.PrinterCodes = new PrinterCodes(PunctuationHandlerFactory.GetHandler(locale));
                loader.WorkCompleted += TmgProjectLoaderCompleted;
                loader.Run();
            }
            catch (Exception ex)
            {
                _makingOrLoading = false;
                _pc.RemoveResourceInUse("database.database");
                log.Error(ex.Message);
                _messenger.ShowFormat(Messenger.MessageSeverity.Error, "ui.error-data-file-error", filePath, ex.Message);
            }
            finally
            {
                EnableMenuItems();
            }
        }

        /// <summary>
        /// A positive saved id that exists in the project is kept without updating the file. A
        /// project with exactly one dataset uses it, and asks for an update only if its id differs.
        /// Otherwise a dialog lists the datasets, and its DatasetID is returned with the update
        /// flag set. For example, saved 0 with one dataset of id 5 returns 5 and true.
        /// </summary>
        private (string FilePath, int DatasetID, bool UpdatePropertyFile) GetTmgPathAndDSID(string filePath, int dsid)
        {
            TmgDatasetsRow selectedRow = null;
            var datasets = Project.GetDatasets(filePath);

            if (dsid > 0)
            {
                selectedRow = datasets.GetItemOrNull(dsid);
                if (selectedRow != null)
                {
                    log.Info($"Dataset #{selectedRow.ID} = {selectedRow.Name}");
                    return (filePath, dsid, false);
                }
            }

            if (datasets.Count == 1)
            {
                selectedRow = datasets.GetItem(datasets.HighestID);
                log.Info($"Dataset #{selectedRow.ID} = {selectedRow.Name}");
                if (selectedRow.ID == dsid)
                {
                    return (filePath, selectedRow.ID, false);
                }
                else
                {
                    return (filePath, selectedRow.ID, true);
                }
            }

            using FormChooseDataset form = new FormChooseDataset();
            // Reached only when the saved id was missing or invalid and the project has more or
            // fewer than one dataset.
            form.InitializeForm(_pc);
            form.SetChoices(datasets);
            form.ShowDialog(this);
            dsid = form.DatasetID;
            log.Info($"Dataset #{dsid} = {form.DatasetName}");

            return (filePath, dsid, true);
        }

        /// <summary>
        /// Releases the busy state first. Only a non-null project without error fills the shared
        /// Database: people, sources, repositories and a fresh tag type collection.
        /// SourceApplication is set to the exact string that PropertyValueChanged compares against.
        /// Its source text handler is also stored. Errors are reported like GEDCOM errors, and a
        /// successful load runs any pending book make.
        /// </summary>
        private void TmgProjectLoaderCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            log.Info("TMG project load completed");
            _pc.RemoveResourceInUse("database.database");
            _makingOrLoading = false;
            try
            {
                string filePath = "TMG project";
                TmgLoaderAsync worker = sender as TmgLoaderAsync;
                if (worker != null)
                {
                    FormProgress.ProgressDelayedClose(worker);
                    var tmgProject = worker.TmgProject;
                    if (tmgProject != null)
                    {
                        filePath = tmgProject.BasePath;
                        if (e.Error == null)
                        {
                            Database.SourceApplication = "TMG Project";
                            Database.People = tmgProject.PersonConverter.People;
                            Database.Sources = tmgProject.SourceConverter.Sources;
                            Database.Repositories = tmgProject.RepositoryConverter.Repositories;
                            // A new collection is built and filled one tag type at a time from the
                            // project's list.
                            Database.TagTypes = new GenTagTypes();
                            foreach (GenTagType tagType in tmgProject.TagTypes.GetTagTypeList())
                            {
                                Database.TagTypes.AddTagType(tagType);
                            }
                            TagTypeLoader.LoadTagTypeProperties(_pc);

                            TmgSourceTextHandler = tmgProject.TextHandlerForSources;

                            tmgProject.Loaded(false);
                        }
                    }
                }
                if (e.Error != null)
                {
                    log.Error("Error \"{0}\" loading '{1}'{2}{3}", e.Error.Message, filePath, Environment.NewLine, e.Error.ToString());
                    _messenger.ShowMessage(Messenger.MessageSeverity.Error, string.Format("Error \"{0}\" loading '{1}'", e.Error.Message, filePath), MessageBoxButtons.OK, "");
                    _pc.AddDataList(TagTypeLoader.TagTypesGroupKey, new List<IPropertySourceListItem>());
                }
                else
                {
                    MakePendingBook();
                }
            }
            finally
            {
                EnableMenuItems();
            }
        }

        private void MenuFileMakeSite_Click(object sender, EventArgs e)
        {
            MakeBookAsync();
        }

        /// <summary>Makes the book once the data is loaded, when the program was started with -m or -mx.</summary>
        private void MakePendingBook()
        {
            // The flag is cleared before making, so a later reload does not make the book again.
            if (_startup.MakePending)
            {
                _startup.MakePending = false;
                MakeBookAsync();
            }
        }

        /// <summary>
        /// Returns at once if a load or make is running. Otherwise it marks the busy state and
        /// prepares the output folders; failing to delete the old output only warns and the make
        /// still starts. The book maker gets the current rich text classes. If setup throws, the
        /// error is shown and the busy state is undone, and BookMakerCompleted clears it otherwise.
        /// </summary>
        private void MakeBookAsync()
        {
            if (_makingOrLoading)
            {
                return;
            }
            _makingOrLoading = true;
            _pc.AddResourceInUse("database.database");

            log.Info("Making Book");
            if (!OutputFolderManager.MakeOutputFolders(_pc))
            {
                _messenger.ShowFormat(Messenger.MessageSeverity.Warning, "ui.warn-cannot-delete-output-folder", _pc.Paths.OutputFolder());
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Processing pending messages lets the wait cursor appear before the worker is set
                // up.
                Application.DoEvents();
                BookMakerAsync bookMaker = new BookMakerAsync(this, _pc)
                {
                    RichTextClasses = _rtClasses
                };
                bookMaker.WorkCompleted += BookMakerCompleted;
                bookMaker.Run();
            }
            catch (Exception ex)
            {
                string message = string.Format(_pc.GetName("ui.error-making-site"), ex.Message);
                _messenger.ShowMessage(
                    Messenger.MessageSeverity.Error, message, MessageBoxButtons.OK, "");
                log.Error(ex.ToString());
                _pc.RemoveResourceInUse("database.database");
                _makingOrLoading = false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                EnableMenuItems();
            }
        }

        /// <summary>
        /// Releases the busy state and closes the progress window, then logs and reports a cancel,
        /// an error, or success. Compiled tag type sentences are reset after every make. When the
        /// command line asked to exit after making, the form closes here.
        /// </summary>
        private void BookMakerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _pc.RemoveResourceInUse("database.database");
            _makingOrLoading = false;
            BookMakerAsync worker = sender as BookMakerAsync;
            if (worker != null)
            {
                FormProgress.ProgressDelayedClose(worker);
            }
            if (e.Cancelled)
            {
                log.Info("BookMakerAsync was canceled by the user");
                _messenger.Show(Messenger.MessageSeverity.Error, "ui.make-site-canceled");
            }
            else if (e.Error != null)
            {
                log.Info("BookMakerAsync has completed in error");
                log.Error(e.Error.ToString());
                _messenger.ShowFormat(Messenger.MessageSeverity.Error, "ui.error-making-site", e.Error.Message);
            }
            else
            {
                log.Info("BookMakerAsync completed successfully");
            }
            TagTypeLoader.ResetTagTypeSentenceCompilation();
            EnableMenuItems();
            if (_startup.ExitPending)
            {
                Close();
            }
        }
        
        private void MenuUtilityOpenSentenceTest_Click(object sender, EventArgs e)
        {
            OpenSentenceWindow();
        }

        /// <summary>
        /// Opens a new sentence tester only when people are loaded, and does nothing otherwise. Any
        /// change to the shared people closes it through SentenceTest_Close, so it never shows
        /// stale data. Errors are logged and rethrown.
        /// </summary>
        private void OpenSentenceWindow()
        {
            try
            {
                if (Database.People != null)
                {
                    _sentenceWindow = new FormSentence();
                    _sentenceWindow.Initialize(_pc);
                    _sentenceWindow.Load += SentenceTest_Load;
                    Database.PeopleChanged += SentenceTest_Close;
                    _sentenceWindow.FormClosed += SentenceTest_FormClosed;
                    _sentenceWindow.Text = ApplicationInformation.ApplicationName + " - " + _pc.GetName("ui.sentence-window-title");
                    _sentenceWindow.Show();
                }
            }
            catch (Exception exc)
            {
                log.Error(string.Format("Error opening sentence tester: {0}", exc.Message));
                throw;
            }
        }

        /// <summary>
        /// Saves the window placement and unsubscribes, so a closed tester no longer receives
        /// PeopleChanged.
        /// </summary>
        private void SentenceTest_FormClosed(object sender, FormClosedEventArgs e)
        {
            Form form = sender as Form;
            if (form != null)
            {
                Properties.Settings.Default.form_sentence_test_placement = WindowPlacement.GetPlacement(form);
            }
            Database.PeopleChanged -= SentenceTest_Close;
        }

        /// <summary>
        /// PeopleChanged may be raised off the UI thread, so the close is marshalled with Invoke
        /// when needed.
        /// </summary>
        private void SentenceTest_Close()
        {
            if (this.InvokeRequired)
            {
                Invoke(new Action(() =>
                {
                    _sentenceWindow?.Close();
                }));
            }
            else
            {
                _sentenceWindow?.Close();
            }
        }

        /// <summary>
        /// Restores the saved placement when one exists, keeping the window on screen.
        /// </summary>
        private void SentenceTest_Load(object sender, EventArgs e)
        {
            Form form = sender as Form;
            if (form != null)
            {
                string placement = Properties.Settings.Default.form_sentence_test_placement;
                if (!string.IsNullOrEmpty(placement))
                {
                    WindowPlacement.SetPlacement(form.Handle, placement);
                    WindowVisible.EnsureVisible(form, 50, 50);
                }
            }
        }

        private void MenuUtilityOpenRecordBrowser_Click(object sender, EventArgs e)
        {
            OpenRecordBrowser();
        }

        /// <summary>
        /// Same pattern as the sentence tester: it opens only with loaded people, restores the
        /// attribute and citation display options from the settings, and closes when the people
        /// change. Each call creates a new window.
        /// </summary>
        private void OpenRecordBrowser()
        {
            try
            {
                if (Database.People != null)
                {
                    _recordBrowser = new FormRecordBrowser()
                    {
                        ShowAttributes = Properties.Settings.Default.form_record_browser_show_attributes,
                        ShowCitations = Properties.Settings.Default.form_record_browser_show_citations
                    };
                    _recordBrowser.Text = ApplicationInformation.ApplicationName + " - " + _pc.GetName("ui.record-browser-window-title");
                    Database.PeopleChanged += RecordBrowser_Close;
                    _recordBrowser.Initialize(
                        _pc, Database.People, Database.Picklist);
                    _recordBrowser.Load += this.RecordBrowser_Load;
                    _recordBrowser.FormClosed += RecordBrowser_FormClosed;
                    _recordBrowser.Show();
                }
            }
            catch (Exception exc)
            {
                log.Error(string.Format("Error opening record browser: {0}", exc.Message));
                throw;
            }
        }

        /// <summary>
        /// Marshals the close to the UI thread when PeopleChanged arrives from another thread.
        /// </summary>
        private void RecordBrowser_Close()
        {
            if (this.InvokeRequired)
            {
                Invoke(new Action( () =>
                {
                    _recordBrowser?.Close();
                }));
            }
            else
            {
                _recordBrowser?.Close();
            }
        }

        /// <summary>
        /// Saves the display options and placement, then unsubscribes from PeopleChanged.
        /// </summary>
        private void RecordBrowser_FormClosed(object sender, FormClosedEventArgs e)
        {
            FormRecordBrowser form = sender as FormRecordBrowser;
            Properties.Settings.Default.form_record_browser_show_attributes = form.ShowAttributes;
            Properties.Settings.Default.form_record_browser_show_citations = form.ShowCitations;
            Properties.Settings.Default.form_record_browser_placement = WindowPlacement.GetPlacement(form);
            Database.PeopleChanged -= RecordBrowser_Close;
        }

        /// <summary>
        /// Restores the saved placement only when one exists.
        /// </summary>
        private void RecordBrowser_Load(object sender, EventArgs e)
        {
            Form form = sender as Form;
            string placement = Properties.Settings.Default.form_record_browser_placement;
            if (!string.IsNullOrEmpty(placement))
            {
                WindowPlacement.SetPlacement(form.Handle, placement);
                WindowVisible.EnsureVisible(form, 50, 50);
            }
        }

        private void MenuLogsApplication_Click(object sender, EventArgs e)
        {
            OpenExternalFile(GetLogFileName(GedSiteConstants.ApplicationLogFilename));
        }

        /// <summary>
        /// Looks first for this process's log, so base name "app" with process id 4242 gives
        /// "app-p4242.log" in the logs folder. If that file does not exist it returns the plain
        /// "app.log" path, which may itself be missing, and the callers check that.
        /// </summary>
        private static string GetLogFileName(string applicationLogFilename)
        {
            string processId = Process.GetCurrentProcess().Id.ToString();
            string file_name = $"{applicationLogFilename}-p{processId}.log";
            string path = Path.Combine(ApplicationInformation.LogsFolderPath, file_name);
            if (File.Exists(path))
            {
                return path;
            }
            else
            {
                return Path.Combine(ApplicationInformation.LogsFolderPath, applicationLogFilename + ".log");
            }
        }

        private void MenuLogsGedcom_Click(object sender, EventArgs e)
        {
            OpenExternalFile(GetLogFileName(GedSiteConstants.GedcomLogFilename));
        }

        private void MenuInputFolderExplore_Click(object sender, EventArgs e)
        {
            // The input folder path depends on the open file, so nothing happens without one.
            if (_pc.File != null)
            {
                ExploreFolder(_pc.Paths.InputFolder());
            }
        }
        
        /// <summary>
        /// Reports a missing file, or a file the desktop cannot open, with localized messages, and
        /// otherwise opens the file with its associated program.
        /// </summary>
        private void OpenExternalFile(string path)
        {
            if (!File.Exists(path))
            {
                string message = string.Format(_pc.GetName("ui.error-data-file-not-found"), path);
                    _messenger.ShowMessage(
                        Messenger.MessageSeverity.Error,
                        message,
                        MessageBoxButtons.OK, "");
            }
            else if (!DesktopOpener.Open(path))
            {
                _messenger.ShowMessage(
                    Messenger.MessageSeverity.Error,
                    string.Format(_pc.GetName("ui.error-cannot-open"), path),
                    MessageBoxButtons.OK, "");
            }
        }

        /// <summary>
        /// Same checks as OpenExternalFile, applied to a folder.
        /// </summary>
        private void OpenExternalDirectory(string path)
        {
            if (!Directory.Exists(path))
            {
                string message = string.Format(_pc.GetName("ui.error-folder-not-found"), path);
                _messenger.ShowMessage(
                    Messenger.MessageSeverity.Error,
                    message,
                    MessageBoxButtons.OK, "");
            }
            else if (!DesktopOpener.Open(path))
            {
                _messenger.ShowMessage(
                    Messenger.MessageSeverity.Error,
                    string.Format(_pc.GetName("ui.error-cannot-open"), path),
                    MessageBoxButtons.OK, "");
            }
        }
        
        /// <summary>
        /// Checks for the folder and reports it missing before handing it to OpenExternalDirectory.
        /// </summary>
        private void ExploreFolder(string folderPath)
        {
            if (!Directory.Exists(folderPath))
            {
                string message = string.Format(_pc.GetName("ui.error-folder-not-found"), folderPath);
                _messenger.ShowMessage(
                    Messenger.MessageSeverity.Error,
                    message,
                    MessageBoxButtons.OK, "");
                return;
            }
            OpenExternalDirectory(folderPath);
        }

        /// <summary>
        /// If the last-query setting still equals the date written in the code, it is set to now
        /// and no dialog appears. Otherwise, until the user has confirmed a period, the upgrade
        /// period dialog is shown. Only OK stores the period and sets the flag that stops the
        /// dialog from returning.
        /// </summary>
        private void SetUpgradeCheckFrequency()
        {
            if (Properties.Settings.Default.upgrade_query_last.Equals(new DateTime(2018, 6, 1)))
            {
                Properties.Settings.Default.upgrade_query_last = DateTime.Now;
            }
            else if (!Properties.Settings.Default.upgrade_query_set)
            {
                FormUpgradeQuery upgradeQuery = new FormUpgradeQuery();
                upgradeQuery.InitializeForm(_pc, Properties.Settings.Default.upgrade_query_period);
                upgradeQuery.ShowDialog();
                if (upgradeQuery.DialogResult == DialogResult.OK)
                {
                    Properties.Settings.Default.upgrade_query_period = upgradeQuery.Period;
                    Properties.Settings.Default.upgrade_query_set = true;
                }
            }
        }

        /// <summary>
        /// Shows the preferences editor. On OK it applies the list tooltip and default HTML editor
        /// settings. The properties group is refreshed whatever the result. Errors are logged and
        /// shown rather than thrown.
        /// </summary>
        private void MenuEditPreferences_Click(object sender, EventArgs e)
        {
            try
            {
                var values = new PreferenceValues();
                EditPreferences editPreferences = new EditPreferences(_pc, values);
                if (editPreferences.Edit() == DialogResult.OK)
                {
                    PropertyControlTree.ShowListItemToolTips = Properties.Settings.Default.ui_show_list_tooltips;
                    _pc.HtmlEditorIsDefault = Properties.Settings.Default.ui_default_html_editor.Equals("html");
                }
                _psc.RefreshGroup();
            }
            catch (Exception exc)
            {
                string errorMessage = $"Error editing preferences: {exc.Message}";
                log.Error(errorMessage);
                _messenger.ShowMessage(
                    Messenger.MessageSeverity.Error,
                    errorMessage,
                    MessageBoxButtons.OK, "");
            }
        }
        
        private void MenuTagTypesFile_Click(object sender, EventArgs e)
        {
            if (sender is not ToolStripMenuItem menuItem)
            {
                return;
            }
            
            try
            {
                EditExternalSentences editor = new EditExternalSentences(_pc);
                // The scope is chosen from the clicked item's tag, telling the global item from
                // the local one.
                var scope = ExternalPropertyFilePreparer.GetScope(menuItem.Tag.ToString());
                if (editor.Edit(scope) == DialogResult.OK)
                {
                    // Tag types are reloaded only after an OK, so edits take effect without
                    // reopening the file.
                    TagTypeLoader.LoadTagTypeProperties(_pc);
                }
            }
            catch (Exception exc)
            {
                string errorMessage = $"Error editing Tag Types: {exc.Message}";
                log.Error(errorMessage);
                _messenger.ShowMessage(
                    Messenger.MessageSeverity.Error,
                    errorMessage,
                    MessageBoxButtons.OK, "");
            }
        }

        private void MenuStringsFile_Click(object sender, EventArgs e)
        {
            if (sender is not ToolStripMenuItem menuItem)
            {
                return;
            }

            try
            {
                EditExternalStrings editor = new EditExternalStrings(_pc);                
                var scope = ExternalPropertyFilePreparer.GetScope(menuItem.Tag.ToString());
                // Any result other than Cancel reapplies the strings in the current UI language.
                if (editor.Edit(scope) != DialogResult.Cancel)
                {
                    ApplyStrings(Properties.Settings.Default.ui_language);
                }
            }
            catch (Exception exc)
            {
                string errorMessage = $"Error editing strings: {exc.Message}";
                log.Error(errorMessage);
                _messenger.ShowMessage(
                    Messenger.MessageSeverity.Error,
                    errorMessage,
                    MessageBoxButtons.OK, "");
            }
        }

        /// <summary>
        /// Applies the string overrides for the given language to the context.
        /// </summary>
        private void ApplyStrings(string language)
        {
            var propertyStrings = new PropertyStrings();
            propertyStrings.ApplyStrings(_pc, language);
        }

        /// <summary>
        /// Rebuilds the tool menus when the tool list was saved with OK, then updates menu state,
        /// which also covers a failed edit.
        /// </summary>
        private void EditTools_Click(object sender, EventArgs e)
        {
            try
            {
                EditExternalTools editExternalTools = new EditExternalTools(_pc);
                if (editExternalTools.Edit() == DialogResult.OK)
                {
                    InitializeTools();
                }
            }
            catch (Exception exc)
            {
                string errorMessage = $"Error editing tools: {exc.Message}";
                log.Error(errorMessage);
                _messenger.ShowMessage(
                    Messenger.MessageSeverity.Error,
                    errorMessage,
                    MessageBoxButtons.OK, "");
            }
            EnableMenuItems();
        }
        
        /// <summary>
        /// Runs the base enabling first, then this form's menus. Exceptions are logged and
        /// swallowed, because many callers run this from finally blocks where a throw would hide
        /// the first error.
        /// </summary>
        protected override void EnableMenuItems()
        {
            base.EnableMenuItems();

            try
            {
                MenuManager.EnableMenubar(true);
                EnableFileMenuItems();

                // Edit menu items
                
                MenuManager.EnableItem("ui.menu-edit");
                MenuManager.ShowItems(
                [
                    "ui.menu-edit-undo",
                    "ui.menu-edit-restore-default",
                    "ui.menu-edit-cut",
                    "ui.menu-edit-copy",
                    "ui.menu-edit-paste",
                    "ui.menu-edit-select-all",
                    "ui.menu-edit-open-editor",
                    "ui.menu-edit-open-editor-alternate"
                ]);

                EnableUtilityMenuItems();
                EnableCustomizeMenuItems();

                EnableRestoreCommand();

            }
            catch (Exception ex)
            {
                log.Error("Error enabling menus: " + ex.Message);
            }
        }

        /// <summary>
        /// Convert is possible only when a file named by the base path plus ".epub" exists and at
        /// least one converter was found.
        /// </summary>
        private bool CanConvertEPub()
        {
            if (!File.Exists((_pc.Paths as GedPubPaths).BasePath + ".epub"))
            {
                return false;
            }

            return MenuManager.GetMenuItem("ui.menu-file-convert-book").DropDownItems.Count > 0;
        }

        /// <summary>
        /// Same test as CanConvertEPub, but counting viewer tools.
        /// </summary>
        private bool CanViewEPub()
        {
            if (!File.Exists((_pc.Paths as GedPubPaths).BasePath + ".epub"))
            {
                return false;
            }

            return MenuManager.GetMenuItem("ui.menu-file-browse-site").DropDownItems.Count > 0;
        }

        /// <summary>
        /// Generates a language strings file that can be used for translation.
        /// </summary>
        public void WriteStringsFile()
        {
            // Keys are sorted case-insensitively, so the output order does not depend on case.
            var keys = _pc.Definitions.KeysToList();

            keys.Sort(StringComparer.OrdinalIgnoreCase);

            string cultureName = Properties.Settings.Default.ui_language;

            HtmlBuilder xml = new HtmlBuilder();
            xml.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            xml.TagOpen("strings", HtmlUtility.GetAttribute("lang", cultureName)).AppendLine("");

            try
            {
                // Two passes: stage 0 writes keys not starting with "strings", and stage 1 writes
                // the "strings" keys after a reminder comment. Keys containing "-properties." are
                // skipped in both passes.
                for (int stage = 0; stage <= 1; stage++)
                {
                    // In stage 1 "options" is true, which selects the keys starting with
                    // "strings".
                    bool options = stage == 1;
                    if (stage == 1)
                    {
                        xml.AppendLine().AppendLine("  <!-- Reminder: The following string properties are for the labels that appear -->");
                        xml.AppendLine("  <!-- in application windows, not for the values that are used to build the book.  -->");
                    }

                    foreach (var key in keys)
                    {
                        if (key.StartsWith("strings") == options)
                        {
                            var prop = _pc.Definitions[key];
                            if (!key.Contains("-properties.", StringComparison.OrdinalIgnoreCase))
                            {
                                prop.AppendLocalizedXml(xml);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An error is logged and the partial XML is still closed and offered for saving.
                FormBase.log.Error("Error creating strings XML: {0}", ex.ToString());
            }

            xml.TagClose();

            string folder = Path.Combine(ApplicationInformation.UserApplicationFolder, "Languages");
            Directory.CreateDirectory(folder);
            // The file is named after the UI culture inside "Languages" in the user folder, for
            // example "de-de.xml". It is written as UTF-8 only after the user confirms.
            folder = Path.Combine(folder, cultureName + ".xml");
            if (_messenger.ShowMessage(
                Messenger.MessageSeverity.Question,
                string.Format(_pc.GetName("ui.translate-save-language-file"),
                    Properties.Settings.Default.ui_language,
                    folder),
                MessageBoxButtons.OKCancel, "") == DialogResult.OK)
            {
                File.WriteAllText(folder, xml.ToString(), System.Text.Encoding.UTF8);
            }
        }

        private void RadMenuItemEditCopyHelp_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only runs in builds that define DEBUG. Builds HTML for the current group: an overview
        /// heading, then one h3 per non-group property, with the subkey as id and the default value
        /// escaped. The result goes to the clipboard.
        /// </summary>
        [Conditional("DEBUG")]
        public static void CopyHelpHtml(PropertiesContext propertiesContext)
        {
            string text = string.Empty;

            PropertyDefinitionGroup group = propertiesContext.Definitions.GetGroup(propertiesContext.DefinitionsGroupKey);
            string groupName = propertiesContext.GetName(propertiesContext.DefinitionsGroupKey);
            text += string.Format("<h2>Overview</h2>\n\n<p>The {0} section</p>\n\n", groupName);

            foreach (var kvp in group.Properties)
            {
                if (!(kvp.Value is PropertyDefinitionGroup))
                {
                    string subkey = new PropertyKey(kvp.Key).Subkey;
                    string propName = propertiesContext.GetName(kvp.Key);
                    string defaultValue = propertiesContext.File.GetValueString(propertiesContext.ParentElement, kvp.Key);

                    // Only angle brackets are escaped, so a default of "<b>" becomes "&lt;b&gt;"
                    // inside the code element.
                    defaultValue = defaultValue.Replace("<", "&lt;").Replace(">", "&gt;");
                    text += string.Format("<h3 id=\"{0}\">{1}</h3>\n\n<p><em>{1}</em>. The default value is \"<code>{2}</code>\".</p>\n\n", subkey, propName, defaultValue);
                }
            }
            Clipboard.SetText(text);
        }
    }
}
