namespace PropertyKeys
{
  /// <summary>
  /// The Age Text string properties.
  /// </summary>
  static class StringsAgeText
  {
    /// <summary>
    /// Child.
    /// </summary>
    public const string Child = "strings-age-text.child";

    /// <summary>
    /// Approximate days.
    /// </summary>
    public const string D = "strings-age-text.d";

    /// <summary>
    /// Day.
    /// </summary>
    public const string Day = "strings-age-text.day";

    /// <summary>
    /// Infant.
    /// </summary>
    public const string Infant = "strings-age-text.infant";

    /// <summary>
    /// Other.
    /// </summary>
    public const string LabelOther = "strings-age-text.label-other";

    /// <summary>
    /// Words.
    /// </summary>
    public const string LabelWords = "strings-age-text.label-words";

    /// <summary>
    /// Ymd.
    /// </summary>
    public const string LabelYmd = "strings-age-text.label-ymd";

    /// <summary>
    /// Ymwd.
    /// </summary>
    public const string LabelYmwd = "strings-age-text.label-ymwd";

    /// <summary>
    /// Less than minimum.
    /// </summary>
    public const string LessThan = "strings-age-text.less-than";

    /// <summary>
    /// Approximate months or days.
    /// </summary>
    public const string M = "strings-age-text.m";

    /// <summary>
    /// Approximate months, days.
    /// </summary>
    public const string Md = "strings-age-text.md";

    /// <summary>
    /// Month.
    /// </summary>
    public const string Month = "strings-age-text.month";

    /// <summary>
    /// Greater than maximum.
    /// </summary>
    public const string MoreThan = "strings-age-text.more-than";

    /// <summary>
    /// Approximate months or weeks.
    /// </summary>
    public const string Mw = "strings-age-text.mw";
    
    /// <summary>
    /// Approximate months, weeks, day.
    /// </summary>
    public const string Mwd = "strings-age-text.mwd";

    /// <summary>
    /// Stillborn.
    /// </summary>
    public const string Stillborn = "strings-age-text.stillborn";

    /// <summary>
    /// Approximate weeks or days.
    /// </summary>
    public const string W = "strings-age-text.w";

    /// <summary>
    /// Approximate weeks, days.
    /// </summary>
    public const string Wd = "strings-age-text.wd";

    /// <summary>
    /// Week.
    /// </summary>
    public const string Week = "strings-age-text.week";

    /// <summary>
    /// Approximate years.
    /// </summary>
    public const string Y = "strings-age-text.y";

    /// <summary>
    /// Approximate years or days.
    /// </summary>
    public const string Yd = "strings-age-text.yd";

    /// <summary>
    /// Year.
    /// </summary>
    public const string Year = "strings-age-text.year";

    /// <summary>
    /// Approximate years or months.
    /// </summary>
    public const string Ym = "strings-age-text.ym";

    /// <summary>
    /// Approximate years, months, day.
    /// </summary>
    public const string Ymd = "strings-age-text.ymd";

    /// <summary>
    /// Approximate years, months, week.
    /// </summary>
    public const string Ymw = "strings-age-text.ymw";

    /// <summary>
    /// Approximate years, months, week, day.
    /// </summary>
    public const string Ymwd = "strings-age-text.ymwd";

    /// <summary>
    /// Approximate years or weeks.
    /// </summary>
    public const string Yw = "strings-age-text.yw";

    /// <summary>
    /// Approximate years, weeks, day.
    /// </summary>
    public const string Ywd = "strings-age-text.ywd";
  }
}
