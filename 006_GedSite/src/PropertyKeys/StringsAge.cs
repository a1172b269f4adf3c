namespace PropertyKeys
{
  /// <summary>
  /// The Age strings properties.
  /// </summary>
  static class StringsAge
  {
    /// <summary>
    /// Approximate age marker.
    /// </summary>
    public const string AgeApproximateMarker = "strings-age.age-approximate-marker";

    /// <summary>
    /// Age at format.
    /// </summary>
    public const string AgeAtFormat = "strings-age.age-at-format";

    /// <summary>
    /// Age commas format.
    /// </summary>
    public const string AgeCommasFormat = "strings-age.age-commas-format";

    /// <summary>
    /// Age when range template.
    /// </summary>
    public const string WhenRangeTemplate = "strings-age.when-range-template";

    /// <summary>
    /// Age when template.
    /// </summary>
    public const string WhenTemplate = "strings-age.when-template";
  }
}
