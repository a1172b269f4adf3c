namespace PropertyKeys
{
  /// <summary>
  /// The Dates Era titled properties.
  /// </summary>
  static class StringsDatesEra
  {
    /// <summary>
    /// The Before Common Era entry.
    /// </summary>
    public const string BeforeCommonEra = "strings-dates-era.before-common-era";
  }
}
