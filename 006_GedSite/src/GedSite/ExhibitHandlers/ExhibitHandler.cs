using System;
using System.Linq;
using System.IO;
using System.Reflection;
using CalnoVia.Genealogy;
using CalnoVia.Html;
using CalnoVia.Imaging;
using CalnoVia.Properties;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;

namespace GedSite.ExhibitHandlers
{
  /// <summary>
  /// Abstract class for handling exhibits in site pages.
  /// </summary>
  internal abstract class ExhibitHandler
  {
    protected const string kNoExternalFile = "Exhibit must reference an external file: {0}";
    protected const string kCreatingExhibitPageFormat = "Creating exhibit page {0}";
    protected const string kExhibitPageExistsFormat = "Exhibit page {0} already exists";
    protected const string kSubstituteFileNameFormat = "un{0}{1}";
    protected const string kErrorCopyingFileFormat = "Error {0} copying \"{1}\" to \"{2}\"";
    protected const string kCopiedExhibitFileFormat = "Copied exhibit file \"{0}\" to \"{1}\"";
    protected static readonly ILogger log = LogManager.GetLogger(MethodInfo.GetCurrentMethod());

    protected readonly OutputContext outputContext;
    protected readonly FileCopier fileCopier;
    protected readonly ITextHandler textHandler;
    protected string ExhibitFolderPath { get; set; }
    protected string ThumbFolderPath { get; set; }
    protected string linkedPagesFolderPath;

    public ExhibitHandler(OutputContext outputContext, FileCopier fileCopier)
    {
      this.outputContext = outputContext;
      this.fileCopier = fileCopier;
      ExhibitFolderPath = outputContext.PropertiesContext.Paths.OutputFolder(GedSitePaths.ExhibitFolderName);
      this.linkedPagesFolderPath = outputContext.PropertiesContext.Paths.OutputFolder(GedSitePaths.ExhibitPagesFolderName);
      ThumbFolderPath = outputContext.PropertiesContext.Paths.OutputFolder(GedSitePaths.ThumbFolderName);
      this.textHandler = outputContext.SentenceDispatcher.TextHandler;
    }

    public Exhibit Exhibit { get; protected set; }
    public ExhibitPage ExhibitPage { get; protected set; }
    public ExhibitParent Parent { get; protected set; }
    public string SiteFileName { get; protected set; }

    /// <summary>
    /// Gets ready to render.
    /// </summary>
    /// <param name="exhibit">The exhibit.</param>
    /// <param name="exhibitPage">The page on which to display the exhibit.</param>
    /// <param name="parent">The exhibit's parent.</param>
    public bool PrepareToRender(
      Exhibit exhibit,
      ExhibitPage exhibitPage,
      ExhibitParent parent)
    {
      Exhibit = exhibit;
      ExhibitPage = exhibitPage;
      Parent = parent;

      return (!exhibit.IsExternal || ProcessExternalFile());
    }

    /// <summary>
    /// Processes an external file.
    /// </summary>
    /// <returns><c>true</c> if the file was created or already exists.</returns>
    private bool ProcessExternalFile()
    {
      if (String.IsNullOrEmpty(Exhibit.FilePath))
      {
        SiteFileName = String.Empty;
        return false;
      }

      if (Exhibit.ExhibitType == ExhibitType.Text)
        return true;

      // Check if the image needs to be cropped.
      if (Exhibit is ImageExhibit imageExhibit && imageExhibit.IsCropped)
        CropImageExhibit(imageExhibit);

      // The exhibit file should be copied to the output folder.
      if (outputContext.ExhibitsHandler.IsFileCopied(Exhibit.FilePath, out string copiedFileName))
      {
        // Already copied.
        SiteFileName = copiedFileName;
        Exhibit = GetExhibitForOutputFile(Exhibit, copiedFileName);
      }
      else
      {
        // Not yet copied.
        SiteFileName = GetWebSafeFileName();
        CopyExternalFile();
      }

      return true;
    }

    /// <summary>
    /// Crops an image exhibit.
    /// </summary>
    /// <param name="imageExhibit">The image exhibit.</param>
    private void CropImageExhibit(
      ImageExhibit imageExhibit)
    {
      string cropFolderPath = outputContext.PropertiesContext.File.GetValueString("exhibits.media-folder");
      if (cropFolderPath.IsNullOrEmpty())
        return;

      var croppedFilePath = Path.Combine(cropFolderPath, imageExhibit.CroppedFileName);
      if (!File.Exists(croppedFilePath))
      {
        log.Info($"Making cropped exhibit file {croppedFilePath} from {imageExhibit.RawFilePath}");
        CropImage.ToFile(imageExhibit.RawFilePath, imageExhibit.CropArea, croppedFilePath);
      }
      imageExhibit.FilePath = croppedFilePath;
      imageExhibit.UpdateDimensions(imageExhibit.CroppedWidth, imageExhibit.CroppedHeight);
    }


    /// <summary>
    /// Gets the exhibit for output file, enabling an override that supplies
    /// an alternate exhibit.
    /// </summary>
    /// <param name="exhibit">The exhibit.</param>
    /// <param name="outputFile">The output file name.</param>
    /// <returns>An exhibit with the output file, if different from the exhibit.</returns>
    protected virtual Exhibit GetExhibitForOutputFile(
      Exhibit exhibit,
      string outputFile)
    {
      return exhibit;
    }

    /// <summary>
    /// Copies the exhibit file, enabling an override to perform
    /// an alternate action.
    /// </summary>
    /// <param name="exhibit">The exhibit.</param>
    /// <param name="outputFileName">The output file name.</param>
    /// <returns>The exhibit that was copied.</returns>
    protected virtual Exhibit CopyExhibitFile(
      Exhibit exhibit,
      string outputFileName)
    {
      fileCopier.Copy(
        exhibit.FilePath,
        GedSitePaths.ExhibitFolderName,
        outputFileName,
        overWrite: false);

      return exhibit;
    }

    /// <summary>
    /// Copies an external file.
    /// </summary>
    private void CopyExternalFile()
    {
      try
      {
        Exhibit = CopyExhibitFile(Exhibit, SiteFileName);
      }
      catch (Exception ex)
      {
        string outputPath = Path.Combine(ExhibitFolderPath, SiteFileName);
        log.Error(kErrorCopyingFileFormat, ex.Message, Exhibit.FilePath, outputPath);
      }

      outputContext.ExhibitsHandler.FileCopied(Exhibit.FilePath, SiteFileName);
    }

    /// <summary>
    /// Gets a website-safe version of the exhibit's file name.
    /// </summary>
    /// <returns>A safe web file name.</returns>
    private string GetWebSafeFileName()
    {
      string fileName = Path.GetFileName(Exhibit.FilePath);
      string webSafeName = WebSafeFileName.SafeName(fileName);

      // Make sure the converted name doesn't exist.
      if (File.Exists(Path.Combine(ExhibitFolderPath, webSafeName)))
      {
        // Generate an alternate name.
        webSafeName = String.Format(
          kSubstituteFileNameFormat,
          Exhibit.ID.ToString("d5"),
          Path.GetExtension(fileName));
      }

      return webSafeName;
    }

    protected string PrepareExhibitText(string text)
    {
      if (Exhibit.ExhibitType == ExhibitType.Text && Exhibit.IsExternal)
        text = TextDecoder.DetectAndDecode(Exhibit.FilePath);

      if (!string.IsNullOrEmpty(text))
      {
        text = HtmlBuilder.TextToHtml(text, outputContext.BreakTag);
        text = textHandler.Format(outputContext.SentenceDispatcher, text);
      }

      return text;
    }

    protected string LinkToDocument(HtmlBuilder html)
    {
      string href = GedSitePaths.ExhibitFolderHRef + SiteFileName;
      html.TagOpen("a", HtmlUtility.GetAttribute("href", href));
      html.Tag("img",
        string.Empty,
        HtmlUtility.GetAttribute("alt", string.Empty),
        HtmlUtility.GetAttribute("src", GedSitePaths.StylesFolderHRef + GedIcon.GetIconFilename(SiteFileName)),
        HtmlUtility.GetTitleAttribute(Exhibit.Title));
      html.TagClose();
      return href;
    }

    protected string LinkToUrl(HtmlBuilder html)
    {
      html.TagOpen("a", HtmlUtility.GetAttribute("href", Exhibit.Url));

      html.Tag("img",
        string.Empty,
        HtmlUtility.GetAttribute("alt", string.Empty),
        HtmlUtility.GetAttribute("src", GedSitePaths.StylesFolderHRef + GedIcon.GetIconFilename(".url")),
        HtmlUtility.GetTitleAttribute(Exhibit.Title));
      html.TagClose();
      return Exhibit.Url;
    }

    /// <summary>
    /// Converts internal links in a link to full links for this website.
    /// </summary>
    /// <param name="href">The href to convert.</param>
    /// <returns>A full, outputtable link for this web site.</returns>
    protected string LinkResolver(string href)
    {
      try
      {
        var (control, id, _) = href.SplitAt('#');
        if (control.EqualsIgnoreCase("p") && id.IsAllDigits())
        {
          int personId = int.Parse(id);
          href = this.outputContext.PersonLink.GetFullHRef(personId);
        }
      }
      catch
      {
        log.Error("Error resolving link for {0}", href);
      }
      return href;
    }

    protected string GetParentHRef(IHasExhibits parent)
    {
      if (parent is Person)
        return outputContext.PersonLink.GetFullHRef((parent as Person).ID);
      if (parent is Source)
        return outputContext.SourceLink.GetHRef((parent as Source).ID);
      if (parent is Place)
        return PlaceLink.GetHRef((parent as Place).ID);

      return string.Empty;
    }

    /// <summary>
    /// Renders the exhibit.
    /// </summary>
    /// <param name="html">The html builder.</param>
    /// <param name="isFirst">True if this is the first exhibit rendered for the parent.</param>
    /// <param name="parent">The exhibit parent, used to get the exhibit link, if required.</param>
    /// <param name="parentForLinks">The parent to use to act as the referenced link and exhibit link.</param>
    public abstract void Render(HtmlBuilder html, bool isFirst, IHasExhibits parent, IHasExhibits parentForLinks);
  }
}
