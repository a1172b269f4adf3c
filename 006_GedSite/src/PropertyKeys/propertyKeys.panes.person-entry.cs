namespace PropertyKeys
{
  /// <summary>
  /// The Person Entry pane properties.
  /// </summary>
  static class PersonEntry
  {
    /// <summary>
    /// P/E Items selected.
    /// </summary>
    public const string PeItems = "person-entry.pe-items";
  }
}
