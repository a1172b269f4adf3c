namespace PropertyKeys
{
  /// <summary>
  /// The Sources and Citations stylesheet feature properties.
  /// </summary>
  static class Sources
  {
    /// <summary>
    /// Whether to add a pool of source exhibits to a primary citation footer.
    /// </summary>
    public const string AddSourceExhibitsToCitation = "sources.add-source-exhibits-to-citation";

    /// <summary>
    /// Whether to add a note to a source/citation, when the source description documents
    /// a limited citation view.
    /// </summary>
    public const string AddSourceNote = "sources.add-source-note";

    /// <summary>
    /// A heading setting.
    /// </summary>
    public const string AddSourceNote_Ignore = "ignore";

    /// <summary>
    /// A heading setting.
    /// </summary>
    public const string AddSourceNote_AppendToCitations = "append-to-citations";

    /// <summary>
    /// A heading setting.
    /// </summary>
    public const string AddSourceNote_AppendToSources = "append-to-sources";

    /// <summary>
    /// A heading setting.
    /// </summary>
    public const string AddSourceNote_AppendToBoth = "append-to-both";

    /// <summary>
    /// Text to add, with substitutions, to a source/citation, when the source
    /// description documents a limited citation view.
    /// </summary>
    public const string AddSourceText = "sources.add-source-text";

    /// <summary>
    /// The citation sentence.
    /// </summary>
    public const string CitationTemplate = "sources.citation-template";

    /// <summary>
    /// A citation sentence format.
    /// </summary>
    public const string CitationTemplate_F = "f";

    /// <summary>
    /// A citation sentence format.
    /// </summary>
    public const string CitationTemplate_S = "s";

    /// <summary>
    /// A citation sentence format.
    /// </summary>
    public const string CitationTemplate_FS = "f-s";

    /// <summary>
    /// The maximum character length of a URL.
    /// </summary>
    public const string MaxUrlLength = "sources.max-url-length";

    /// <summary>
    /// The citation's custom GEDCOM tag to store the indexed repository ID.
    /// </summary>
    public const string RepositoryIdField = "sources.repository-id-field";

    /// <summary>
    /// Whether to include a citations section.
    /// </summary>
    public const string ShowCitations = "sources.show-citations";

    /// <summary>
    /// Whether to include a S# reference within the Source sentence for each Citation.
    /// </summary>
    public const string ShowSourceNumber = "sources.show-source-number";

    /// <summary>
    /// Whether to include a sources section.
    /// </summary>
    public const string ShowSources = "sources.show-sources";

    /// <summary>
    /// The title-citation-footnote reference system.
    /// </summary>
    public const string TCF = "sources.t-c-f";

    /// <summary>
    /// The title-citation-source reference system.
    /// </summary>
    public const string TCS = "sources.t-c-s";

    /// <summary>
    /// The title-source-footnote reference system.
    /// </summary>
    public const string TSF = "sources.t-s-f";

    /// <summary>
    /// Apply the bibliography types to source/citation documentation.
    /// </summary>
    public const string UseApplicationTypes = "sources.use-application-types";

    /// <summary>
    /// Whether to show references as links.
    /// </summary>
    public const string UseLinkedReferences = "sources.use-linked-references";

    /// <summary>
    /// Whether to show superscript references.
    /// </summary>
    public const string UseSuperscriptReferences = "sources.use-superscript-references";
  }
}
