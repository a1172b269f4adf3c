namespace PropertyKeys {
    static class Tmg {
	    /// <summary>
	    /// Key for Tmg.DoubleExcluded
	    /// </summary>
	    public const string DoubleExcluded = "tmg.double-excluded";

	    /// <summary>
	    /// Key for Tmg.ExcludedCitations
	    /// </summary>
	    public const string ExcludedCitations = "tmg.excluded-citations";

	    /// <summary>
	    /// Key for Tmg.PlaceL1
	    /// </summary>
	    public const string PlaceL1 = "tmg.place-l1";

	    /// <summary>
	    /// Key for Tmg.PlaceL10
	    /// </summary>
	    public const string PlaceL10 = "tmg.place-l10";

	    /// <summary>
	    /// Key for Tmg.PlaceL2
	    /// </summary>
	    public const string PlaceL2 = "tmg.place-l2";

	    /// <summary>
	    /// Key for Tmg.PlaceL3
	    /// </summary>
	    public const string PlaceL3 = "tmg.place-l3";

	    /// <summary>
	    /// Key for Tmg.PlaceL4
	    /// </summary>
	    public const string PlaceL4 = "tmg.place-l4";

	    /// <summary>
	    /// Key for Tmg.PlaceL5
	    /// </summary>
	    public const string PlaceL5 = "tmg.place-l5";

	    /// <summary>
	    /// Key for Tmg.PlaceL6
	    /// </summary>
	    public const string PlaceL6 = "tmg.place-l6";

	    /// <summary>
	    /// Key for Tmg.PlaceL7
	    /// </summary>
	    public const string PlaceL7 = "tmg.place-l7";

	    /// <summary>
	    /// Key for Tmg.PlaceL8
	    /// </summary>
	    public const string PlaceL8 = "tmg.place-l8";

	    /// <summary>
	    /// Key for Tmg.PlaceL9
	    /// </summary>
	    public const string PlaceL9 = "tmg.place-l9";

	    /// <summary>
	    /// Key for Tmg.ShortFootnoteSurnameOnly
	    /// </summary>
	    public const string ShortFootnoteSurnameOnly = "tmg.short-footnote-surname-only";

	    /// <summary>
	    /// Key for Tmg.SingleExcluded
	    /// </summary>
	    public const string SingleExcluded = "tmg.single-excluded";

	    /// <summary>
	    /// Key for Tmg.SourceTemplate
	    /// </summary>
	    public const string SourceTemplate = "tmg.source-template";

	    /// <summary>
	    /// Key for Tmg.Subtitle
	    /// </summary>
	    public const string Subtitle = "tmg.subtitle";

	    /// <summary>
	    /// Key for Tmg.SubtitleMemo
	    /// </summary>
	    public const string SubtitleMemo = "tmg.subtitle-memo";

	    /// <summary>
	    /// Key for Tmg.SubtitlePlaces
	    /// </summary>
	    public const string SubtitlePlaces = "tmg.subtitle-places";

	    /// <summary>
	    /// Key for Tmg.SubtitleSources
	    /// </summary>
	    public const string SubtitleSources = "tmg.subtitle-sources";

	    /// <summary>
	    /// Key for Tmg.SuppressMemo
	    /// </summary>
	    public const string SuppressMemo = "tmg.suppress-memo";

	    /// <summary>
	    /// Key for Tmg.SuppressPrimaryNameMemo
	    /// </summary>
	    public const string SuppressPrimaryNameMemo = "tmg.suppress-primary-name-memo";

	    /// <summary>
	    /// Key for Tmg.UsePlaceStyle
	    /// </summary>
	    public const string UsePlaceStyle = "tmg.use-place-style";

    }
}
