namespace PropertyKeys
{
  /// <summary>
  /// The P/E Item Citation List P/E Item stylesheet feature properties.
  /// </summary>
  static class PeItemCitationList
  {
    /// <summary>
    /// The title to show for the citation list.
    /// </summary>
    public const string ShowTitle = "pe-item-citation-list.show-title";
  }
}
