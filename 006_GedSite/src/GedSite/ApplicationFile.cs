/*
 * Manages the life of the one application document held in the shared PropertiesContext: creating
 * it from a template, opening, closing with a prompt to save, and saving under the same or a new
 * path. Create, Open and Choose each run ConditionalClose first, and stop if the user cancels.
 * Load swaps a freshly parsed PropertyFile into _pc.File and _pc.ParentElement. Owners learn of
 * each change through the Opened, Saved and Closed events. Close itself only raises
 * ApplicationFileClosed and leaves _pc.File set, so listeners do any teardown.
 */
using CalnoVia.PropertyControls;
using CalnoVia.Properties;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.Xml;
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;


namespace GedSite;


internal sealed class ApplicationFile
{
    private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

    private readonly string _applicationName;
    /// <summary>
    /// Built in the constructor as "." plus the extension with its "." prefix removed; used for the
    /// template name and the dialog filter.
    /// </summary>
    private readonly string _extension;
    private readonly Form _ownerForm;
    private readonly PropertiesContext _pc;

    public event EventHandler<ApplicationFileOpenedEventArgs> ApplicationFileOpened;
    public event EventHandler<ApplicationFileSavedEventArgs> ApplicationFileSaved;
    public event EventHandler<EventArgs> ApplicationFileClosed;


    public ApplicationFile(Form ownerForm, PropertiesContext propertiesContext, string applicationName, string extension)
    {
        _ownerForm = ownerForm;
        _pc = propertiesContext;
        _applicationName = applicationName;
        _extension = "." + extension.RemovePrefix(".");
        // Default dialog filter, e.g. application name "GedSite" with extension "gsp" gives
        // "GedSite Files|*.gsp".
        FileFilter = applicationName + " Files|*" + _extension;
    }

    #region Properties

    /// <summary>
    /// Only read by Choose, where it widens the open filter.
    /// </summary>
    private bool _allowSdfFile;
    public bool AllowSdfFile { get => _allowSdfFile; set => _allowSdfFile = value; }

    private string _fileFilter;
    public string FileFilter { get => _fileFilter; set => _fileFilter = value; }

    private CalnoVia.Xml.IXmlConverter _stringsConverter;
    public CalnoVia.Xml.IXmlConverter StringsConverter { get => _stringsConverter; set => _stringsConverter = value; }

    #endregion Properties


    #region Create, Open, Choose

    /// <summary>
    /// Loads the new-file template, then forces a Save As. It returns false if the user cancels
    /// either the close prompt or the save dialog. saveAsFilePath only sets the dialog's starting
    /// folder and whether the old input folder is copied. When the save dialog is cancelled, Close
    /// is raised so the unsaved template is not left as the working file.
    /// </summary>
    public bool Create(string culture, string saveAsFilePath = "")
    {
        if (ConditionalClose())
        {
            var templatePath = GetNewTemplatePath();
            log.Info("Creating new {0} file from template '{1}'", _applicationName, templatePath);
            this.Open(templatePath, true, culture);

            if (!SaveAs(saveAsFilePath))
            {
                Close();
                return false;
            }
            return true;
        }
        return false;
    }

    private string GetNewTemplatePath()
    {
        // Looks up "Templates\new" plus the extension through the folder set, e.g.
        // Templates\new.gsp. A null or empty result becomes a FileNotFoundException.
        var path = _pc.FolderSet.GetFilePath(@"Templates\new" + _extension);
        if (!string.IsNullOrEmpty(path))
            return path;

        throw new FileNotFoundException("New file template not found");
    }

    public void Open(string filePath)
    {
        Open(filePath, false, string.Empty);
    }

    /// <summary>
    /// Only XmlException is caught and shown to the user; other exceptions from loading propagate.
    /// For a template, languages are set and string references resolved before
    /// ApplicationFileOpened fires, so handlers see the finished content.
    /// </summary>
    public void Open(string filePath, bool isNewTemplate, string culture)
    {
        if (ConditionalClose())
        {
            log.Info("Opening {0} file '{1}'", _applicationName, filePath);
            try
            {
                Load(filePath, isNewTemplate);
                if (isNewTemplate)
                {
                    SetLanguageProperties(culture);
                    ConvertStringReferences();
                }

                OnFileOpened(filePath, isNewTemplate);
            }
            catch (XmlException ex)
            {
                log.Error(ex.Message);
                Messenger.ShowMsg(Messenger.MessageSeverity.Error, ex.Message, MessageBoxButtons.OK, "error-opening-gedsite-file");
            }
        }
    }

    /// <summary>
    /// Both the sentence language and the site language take the same culture.
    /// </summary>
    private void SetLanguageProperties(string culture)
    {
        ApplyStrings(culture);
        _pc.File.SetPropertyValue("language.sentence-language", culture);
        _pc.File.SetPropertyValue("language.site-language", culture);
    }

    private void ApplyStrings(string language)
    {
        // StringsConverter is passed as it stands and may be null if it was never assigned.
        var strings = new PropertyStrings
        {
            Converter = StringsConverter
        };

        strings.ApplyStrings(_pc, language);
    }

    private void ConvertStringReferences()
    {
        foreach (XmlElement e in _pc.File.DocumentElement.GetNodeList("//p[@v and string-length(@v)!=0]"))
        {
            var value = e.GetAttributeValue("v", "");
            if (value.Length > 2 && value[0] == '[' && value[1] == '@')
            {
                string name = value[2..^1], value2;

                if (name.StartsWithIgnoreCase("strings-"))
                    value2 = _pc.GetStringsValue(name);
                else
                    value2 = _pc.GetName(name);

                e.SetAttributeOrInnerText("v", value2);
            }
        }
    }

    private void OnFileOpened(string filePath, bool isNewTemplate)
    {
        ApplicationFileOpened?.Invoke(this, new(filePath, isNewTemplate));
    }

    /// <summary>
    /// Returns the chosen path without opening it; the caller passes it to Open. It returns an
    /// empty string when the close is cancelled or the dialog is dismissed.
    /// </summary>
    public string Choose()
    {
        if (ConditionalClose())
        {
            using var dlg = new OpenFileDialog();
            dlg.InitialDirectory = CalnoVia.Utility.ApplicationInformation.UserApplicationFolder;

            if (AllowSdfFile)
                dlg.Filter = FileFilter + ";*.sdf";
            else
                dlg.Filter = FileFilter;

            dlg.FilterIndex = 0;
            dlg.Multiselect = false;

            if (DialogResult.OK == dlg.ShowDialog(_ownerForm))
                return dlg.FileName;
        }

        return string.Empty;
    }

    /// <summary>
    /// _pc.File is replaced only after file.Load returns, so if parsing throws, the earlier file
    /// stays in the context. SetVersion runs only for template-based files.
    /// </summary>
    private void Load(string filePath, bool isNewTemplate)
    {
        var file = new PropertyFile(_pc.Definitions);
        file.Load(filePath);
        _pc.File = file;
        _pc.ParentElement = file.DocumentElement;

        if (isNewTemplate)
        {
            file.SetVersion();
        }
    }

    #endregion Create, Open, Choose


    #region Close

    /// <summary>
    /// Returns true when there is no file, when an unchanged file is closed, or when the user
    /// answers Yes or No. It returns false when the prompt ends any other way, e.g. Cancel.
    /// </summary>
    public bool ConditionalClose()
    {
        if (_pc.File is not null)
        {
            if (_pc.File.Changed)
            {
                return AskSaveAndCloseOrCancel(true);
            }
            else
            {
                Close();
            }
        }

        return true;
    }

    /// <summary>
    /// The "ui.file-save" text is formatted with the current path as {0}. Yes does a forced save to
    /// the current path and then closes; No closes without saving. Any other result returns false
    /// and leaves the file open. With allowCancel false, only Yes and No are offered.
    /// </summary>
    public bool AskSaveAndCloseOrCancel(bool allowCancel)
    {
        var buttons = allowCancel ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo;
        var msg = string.Format(_pc.GetName("ui.file-save"), _pc.File.FilePath);

        switch (Messenger.ShowMsg(MessageBoxIcon.Question, msg, buttons))
        {
            case DialogResult.Yes:
                Save(_pc.File.FilePath);
                this.Close();
                return true;

            case DialogResult.No:
                Close();
                return true;
        }

        return false;
    }

    public void Close()
    {
        OnFileClosed();
    }

    private void OnFileClosed()
    {
        ApplicationFileClosed?.Invoke(this, new());
    }

    #endregion Close


    #region Save, SaveAs

    /// <summary>
    /// Does nothing when no file is loaded. With force false, an unchanged file is not written.
    /// Changed is cleared after the write, so a following ConditionalClose will not prompt.
    /// </summary>
    public void Save(string filePath, bool force = true)
    {
        if (_pc.File is not null)
        {
            // Either force a save, or save only if changed
            if (force || _pc.File.Changed)
            {
                _pc.File.SaveAs(filePath);
                _pc.File.Changed = false;
                OnFileSaved(filePath, false);
            }
        }
    }

    /// <summary>
    /// currentPath only picks the dialog's starting folder and decides whether the old input folder
    /// is copied across. Cancelling returns false and changes nothing.
    /// </summary>
    public bool SaveAs(string currentPath)
    {
        bool hadOldPath = false;

        using (var dlg = new SaveFileDialog())
        {
            if (string.IsNullOrEmpty(currentPath))
            {
                dlg.InitialDirectory = CalnoVia.Utility.ApplicationInformation.UserApplicationFolder;
            }
            else
            {
                dlg.InitialDirectory = Path.GetDirectoryName(currentPath);
                hadOldPath = true;
            }

            dlg.FileName = string.Empty;
            dlg.Filter = FileFilter;
            dlg.FilterIndex = 0;
            dlg.RestoreDirectory = true;

            if (DialogResult.OK == dlg.ShowDialog())
            {
                // Read before BasePath changes, so it still reflects the previous location.
                var oldFolder = _pc.Paths.InputFolder();
                _pc.File.SaveAs(dlg.FileName);
                _pc.Paths.BasePath = dlg.FileName;

                var newFolder = _pc.Paths.InputFolder();

                if (hadOldPath)
                {
                    CopyInputFolder(oldFolder, newFolder);
                }
                // Created even when nothing was copied, so the new location always has an input
                // folder.
                Directory.CreateDirectory(newFolder);

                OnFileSaved(dlg.FileName, true);
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Skipped when the old path is empty, equals the new one ignoring case, or does not exist on
    /// disk.
    /// </summary>
    public static void CopyInputFolder(string oldPath, string newPath)
    {
        if (!oldPath.IsNullOrEmpty()
            && !oldPath.EqualsIgnoreCase(newPath)
            && Directory.Exists(oldPath))
        {
            CalnoVia.Utility.DirectoryUtility.Copy(oldPath, newPath, true, true);
        }
    }

    private void OnFileSaved(string filePath, bool isSaveAs)
    {
        // BasePath is updated before the event so handlers already see the new location.
        _pc.Paths.BasePath = filePath;
        ApplicationFileSaved?.Invoke(this, new(filePath, isSaveAs));
    }

    #endregion Save
}


/// <summary>
/// IsFromNewTemplate is true only for files opened through Create.
/// </summary>
internal sealed class ApplicationFileOpenedEventArgs : EventArgs
{
    public ApplicationFileOpenedEventArgs(string filePath, bool isFromNewTemplate)
    {
        FilePath = filePath;
        IsFromNewTemplate = isFromNewTemplate;
    }

    public string FilePath { get; private set; }
    public bool IsFromNewTemplate { get; private set; }
}


/// <summary>
/// IsSaveAs is true only when raised from SaveAs; Save passes false.
/// </summary>
internal sealed class ApplicationFileSavedEventArgs : EventArgs
{
    public ApplicationFileSavedEventArgs(string filePath, bool isSaveAs)
    {
        FilePath = filePath;
        IsSaveAs = isSaveAs;
    }

    public string FilePath { get; private set; }
    public bool IsSaveAs { get; private set; }
}
