/*
 * Base for a style set whose subclasses supply its folders, script and CSS file paths. Load reads
 * the set's properties from propertiesFileName inside the folder the subclass reports.
 * propertiesFileName and propertiesProperty are not assigned by this class, so subclasses set
 * them. MakeCss appends to one StringBuilder in a fixed order: a comment naming the set, the
 * compiled CSS file, then CSS emitted by the theme script. CopyFiles copies image and CSS assets
 * into the output styles folder.
 */
using CalnoVia.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CalnoVia.Scripting;
using CalnoVia.Utility;
using System.Linq;
using GedSite.Scripting;
using System.Reflection;

namespace GedSite;


public abstract class CssPropertySet
{
    private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

    protected PropertiesContext _pc;
    protected string _type;
    protected string propertiesFolder;
    protected string propertiesFileName;
    protected string propertiesProperty;

    protected abstract List<string> GetGraphicFolders();
    protected abstract string GetPropertiesFolder();
    protected abstract string GetScriptPath();
    protected abstract string GetCssFilePath();


    #region Constructors

    public CssPropertySet(PropertiesContext context, string type)
    {
        _pc = context;
        _type = type;
        propertiesFolder = string.Empty;
    }

    #endregion Constructors


    #region General

    /// <summary>
    /// The styles output folder is created first. Only files directly in each graphic folder are
    /// copied, with no subfolders, and only when the extension is .css, .gif, .jpg or .png,
    /// compared ignoring case.
    /// </summary>
    public virtual void CopyFiles()
    {
        var copier = new FileCopier(_pc);
        var extensions = new List<string>
        {
            ".css", ".gif", ".jpg", ".png"
        };
        var graphicFolders = GetGraphicFolders();

        _ = Directory.CreateDirectory(_pc.Paths.OutputFolder(GedSitePaths.StylesFolderName));
        var destinationRelativeFolder = GedSitePaths.StylesFolderName;

        foreach (var from in graphicFolders)
        {
            foreach (var path in Directory.EnumerateFiles(from))
            {
                var extension = Path.GetExtension(path);
                if (extensions.Contains(extension, StringComparer.OrdinalIgnoreCase))
                {
                    copier.Copy(path, destinationRelativeFolder, true);
                }
            }
        }
    }

    public void MakeCss(StringBuilder sb, GedSiteCss gedSiteCss)
    {
        var css = new CssBuilder(_pc, sb);
        // The property's value labels the comment, followed by _type.
        var comment = _pc.File.GetValueString(propertiesProperty, false);
        css.Comment("{0}: {1}", comment, _type);

        AddCssFromFile(sb, gedSiteCss);
        AddCssFromScript(css);
    }

    private void AddCssFromFile(StringBuilder sb, GedSiteCss gedSiteCss)
    {
        // A missing or empty path is skipped silently, as is a path whose file does not exist.
        var path = GetCssFilePath();

        if (string.IsNullOrEmpty(path) || !File.Exists(path))
        {
            return;
        }

        var css = File.ReadAllText(path);
        // The file name is passed along with the text to the compiler.
        css = gedSiteCss.Compile(css, Path.GetFileName(path));
        _ = sb.Append(css);
    }

    private void AddCssFromScript(CssBuilder css)
    {
        var path = GetScriptPath();
        if (string.IsNullOrEmpty(path) || !File.Exists(path))
        {
            return;
        }

        // The script is prepared with the shared theme template and bound to a context holding
        // this CssBuilder, so EmitCss writes into the same StringBuilder as the file CSS.
        var prepare = new PrepareWithTemplate(_pc.FolderSet, @"Templates\theme-template.cs");
        var theme = ScriptManager.GetThemeScript(path, prepare);

        var scriptSite = new GedSite.ScriptSite(_pc, false, null);
        ScriptManager.ApplyContext(theme, new ScriptContext(scriptSite, null, css));

        theme.EmitCss();
    }

    /// <summary>
    /// An empty properties folder raises an ArgumentException with the localized message naming
    /// _type. themeChange is passed straight to Theme.Load.
    /// </summary>
    public void Load(bool themeChange = false)
    {
        propertiesFolder = GetPropertiesFolder();

        if (string.IsNullOrEmpty(propertiesFolder))
        {
            throw new ArgumentException(string.Format(_pc.GetName("ui.error-theme-folder-missing"), _type));
        }

        log.Info("{0} folder = {1}", _type, propertiesFolder);

        var theme = new Theme(_type);
        theme.Load(_pc, Path.Combine(propertiesFolder, propertiesFileName), themeChange);
    }

    #endregion General
}
