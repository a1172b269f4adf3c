namespace PropertyKeys
{
  /// <summary>
  /// The Family Sections P/E Item stylsheet feature properties.
  /// </summary>
  static class PeItemFamilySections
  {
    /// <summary>
    /// The layout of the person child lists.
    /// </summary>
    public const string ChildListFormat = "pe-item-family-sections.child-list-format";

    /// <summary>
    /// The format for listing children.
    /// </summary>
    public const string ChildListFormat_Default = "default";

    /// <summary>
    /// The format for listing children.
    /// </summary>
    public const string ChildListFormat_NumberedDefault = "numbered-default";

    /// <summary>
    /// The format for listing children.
    /// </summary>
    public const string ChildListFormat_Grid = "grid";

    /// <summary>
    /// The format for listing children.
    /// </summary>
    public const string ChildListFormat_NumberedGrid = "numbered-grid";

    /// <summary>
    /// The format for listing children.
    /// </summary>
    public const string ChildListFormat_List = "list";

    /// <summary>
    /// The format for listing children.
    /// </summary>
    public const string ChildListFormat_NumberedList = "numbered-list";

    /// <summary>
    /// The fact type to show for the family sentences.
    /// </summary>
    public const string FsnEvent = "pe-item-family-sections.fsn-event";

    /// <summary>
    /// The fact type value.
    /// </summary>
    public const string FsnEvent_None = "none";

    /// <summary>
    /// Control what information to show for the children heading.
    /// </summary>
    public const string HeadingLabel = "pe-item-family-sections.heading-label";

    /// <summary>
    /// Control what information to show for the subheadings.
    /// </summary>
    public const string HeadingOption = "pe-item-family-sections.heading-option";

    /// <summary>
    /// The subheading style.
    /// </summary>
    public const string HeadingOption_ChildrenOf = "children-of";

    /// <summary>
    /// The subheading style.
    /// </summary>
    public const string HeadingOption_FamilyN = "family-n";

    /// <summary>
    /// The subheading style.
    /// </summary>
    public const string HeadingOption_Sentence = "sentence";

    /// <summary>
    /// The sentence to display as the family subheading.
    /// </summary>
    public const string HeadingSentence = "pe-item-family-sections.heading-sentence";

    /// <summary>
    /// Which spouses are to have a heading prefix.
    /// </summary>
    public const string PrefixFor = "pe-item-family-sections.prefix-for";

    /// <summary>
    /// A prefix value.
    /// </summary>
    public const string PrefixFor_All = "all";

    /// <summary>
    /// A prefix value.
    /// </summary>
    public const string PrefixFor_Children = "children";

    /// <summary>
    /// A prefix value.
    /// </summary>
    public const string PrefixFor_Spouses = "spouses";

    /// <summary>
    /// Whether to show the head for a section.
    /// </summary>
    public const string ShowTitle = "pe-item-family-sections.show-title";

    /// <summary>
    /// What to include for spouse subjects.
    /// </summary>
    public const string Spouses = "pe-item-family-sections.spouses";

    /// <summary>
    /// What to include for spouse subjects.
    /// </summary>
    public const string Spouses_AllSpouses = "all-spouses";

    /// <summary>
    /// What to include for spouse subjects.
    /// </summary>
    public const string Spouses_SpousesWithChildren = "spouses-with-children";
  }
}
