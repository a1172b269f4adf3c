/*
 * Chooses how each exhibit is rendered: Render maps the exhibit to its adjusted web type,
 * GetHandler picks one of seven handler instances by that type and the page's embedded flag, and
 * the chosen handler's PrepareToRender must succeed before its Render is called. The handlers are
 * created once and reused for every exhibit, so each PrepareToRender call overwrites the Exhibit,
 * Parent and SiteFileName left by the previous exhibit. One FileCopier is shared by all of them.
 */
using CalnoVia.Genealogy;
using CalnoVia.Html;
using CalnoVia.Utility;

namespace GedSite.ExhibitHandlers
{
  /// <summary>
  /// Dispatches an exhibit handler.
  /// </summary>
  internal class ExhibitHandlerDispatcher
  {
    private readonly TextLink _textLink;
    private readonly TextEmbed _textEmbed;
    private readonly DocumentLink _documentLink;
    private readonly ImageEmbed _imageEmbed;
    private readonly ImageLink _imageLink;
    private readonly AudioEmbed _audioEmbed;
    private readonly VideoEmbed _videoEmbed;

    public ExhibitHandlerDispatcher(OutputContext outputContext)
    {
      FileCopier fileCopier = new FileCopier(outputContext.PropertiesContext);
      this._audioEmbed = new AudioEmbed(outputContext, fileCopier);
      this._documentLink = new DocumentLink(outputContext, fileCopier);
      this._imageEmbed = new ImageEmbed(outputContext, fileCopier);
      this._imageLink = new ImageLink(outputContext, fileCopier);
      this._textEmbed = new TextEmbed(outputContext, fileCopier);
      this._textLink = new TextLink(outputContext, fileCopier);
      this._videoEmbed = new VideoEmbed(outputContext, fileCopier);

    }

    /// <summary>
    /// Renders an exhibit
    /// </summary>
    /// <param name="exhibit">The exhibit.</param>
    /// <param name="parent">The exhibit's parent.</param>
    /// <param name="exhibitPage">The exhibit page on which to display the exhibit.</param>
    /// <param name="isFirst">True if the exhibit is the first exhibit rendered.</param>
    public void Render(
      HtmlBuilder html,
      Exhibit exhibit,
      ExhibitPage exhibitPage,
      IHasExhibits parent,
      ExhibitParent parentType,
      IHasExhibits parentForLinks,
      bool isFirst)
    {
      var exhibitType = Exhibit.GetAdjustedWebType(exhibit);
      var exhibitHandler = GetHandler(exhibitType, exhibitPage);
      // A null handler (Unknown type) or a false PrepareToRender, such as for an external exhibit
      // with no file path, skips the exhibit without writing any HTML.
      if (exhibitHandler != null && exhibitHandler.PrepareToRender(
        exhibit,
        exhibitPage,
        parentType))
      {
        // Render the exhibit.
        exhibitHandler.Render(html, isFirst, parent, parentForLinks);
      }
    }

    public ExhibitHandler GetHandler(ExhibitType exhibitType, ExhibitPage exhibitPage)
    {
      switch (exhibitType)
      {
        case ExhibitType.Image:
          // IsEmbedded is tested as a flag bit, so other ExhibitPage bits set alongside it do not
          // change the choice.
          if ((exhibitPage & ExhibitPage.IsEmbedded) != 0)
            return _imageEmbed;
          return _imageLink;

        case ExhibitType.Text:
          if ((exhibitPage & ExhibitPage.IsEmbedded) != 0)
            return _textEmbed;
          return _textLink;

        case ExhibitType.Document:
          return _documentLink;

        // Audio and video without the embedded flag fall back to the document link, which shows an
        // icon linking to the copied file; documents always use it.
        case ExhibitType.Audio:
          return ((exhibitPage & ExhibitPage.IsEmbedded) != 0)
            ? _audioEmbed
            : _documentLink;

        case ExhibitType.Video:
          return ((exhibitPage & ExhibitPage.IsEmbedded) != 0)
            ? _videoEmbed
            : _documentLink;

        case ExhibitType.Unknown:
        default:
          return null;
      }
    }
  }
}
