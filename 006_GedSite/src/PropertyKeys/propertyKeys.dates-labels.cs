namespace PropertyKeys
{
  /// <summary>
  /// The Dates labels titled properties.
  /// </summary>
  static class StringsDatesLabels
  {
    /// <summary>
    /// The Birth entry for P/E Items.
    /// </summary>
    public const string LifespanBirth = "strings-dates-labels.lifespan-birth";

    /// <summary>
    /// The Death entry for P/E Items.
    /// </summary>
    public const string LifespanDeath = "strings-dates-labels.lifespan-death";

    /// <summary>
    /// The Marriage entry for P/E Items.
    /// </summary>
    public const string Marriage = "strings-dates-labels.marriage";
  }
}
