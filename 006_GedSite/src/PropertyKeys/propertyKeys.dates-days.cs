namespace PropertyKeys
{
  /// <summary>
  /// The Dates, Days titled properties.
  /// </summary>
  static class StringsDatesDays
  {
    /// <summary>
    /// Sunday.
    /// </summary>
    public const string D0 = "strings-dates-days.d0";

    /// <summary>
    /// Monday.
    /// </summary>
    public const string D1 = "strings-dates-days.d1";

    /// <summary>
    /// Tuesday.
    /// </summary>
    public const string D2 = "strings-dates-days.d2";

    /// <summary>
    /// Wednesday.
    /// </summary>
    public const string D3 = "strings-dates-days.d3";

    /// <summary>
    /// Thursday.
    /// </summary>
    public const string D4 = "strings-dates-days.d4";

    /// <summary>
    /// Friday.
    /// </summary>
    public const string D5 = "strings-dates-days.d5";

    /// <summary>
    /// Saturday.
    /// </summary>
    public const string D6 = "strings-dates-days.d6";
  }
}
