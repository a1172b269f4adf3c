namespace PropertyKeys
{
  /// <summary>
  /// The Chart strings properties.
  /// </summary>
  static class StringsChart
  {
    /// <summary>
    /// The Child sentence.
    /// </summary>
    public const string Child = "strings-chart.child";

    /// <summary>
    /// Collapse child images.
    /// </summary>
    public const string Collapse = "strings-chart.collapse";

    /// <summary>
    /// The Daughter sentence.
    /// </summary>
    public const string Daughter = "strings-chart.daughter";

    /// <summary>
    /// Duplicate reference.
    /// </summary>
    public const string Duplicate = "strings-chart.duplicate";

    /// <summary>
    /// Expand child images.
    /// </summary>
    public const string Expand = "strings-chart.expand";

    /// <summary>
    /// The Father sentence.
    /// </summary>
    public const string Father = "strings-chart.father";

    /// <summary>
    /// The Female sentence.
    /// </summary>
    public const string Female = "strings-chart.female";

    /// <summary>
    /// Legend title.
    /// </summary>
    public const string LegendTitle = "strings-chart.legend-title";

    /// <summary>
    /// The Male sentense.
    /// </summary>
    public const string Male = "strings-chart.male";

    /// <summary>
    /// The Mother sentence.
    /// </summary>
    public const string Mother = "strings-chart.mother";

    /// <summary>
    /// The Parent sentence.
    /// </summary>
    public const string Parent = "strings-chart.parent";

    /// <summary>
    /// The Son sentence.
    /// </summary>
    public const string Son = "strings-chart.son";

    /// <summary>
    /// The Spouse sentence.
    /// </summary>
    public const string Spouse = "strings-chart.spouse";

    /// <summary>
    /// The Subject sentence.
    /// </summary>
    public const string Subject = "strings-chart.subject";

    /// <summary>
    /// The unknown gender sentence.
    /// </summary>
    public const string UnknownGender = "strings-chart.unknown-gender";
  }
}
