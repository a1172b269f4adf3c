namespace PropertyKeys {
    static class StringsDatesMonths {
	    /// <summary>
	    /// Strings for month M01
	    /// </summary>
	    public const string M01 = "strings-dates-months.m01";

	    /// <summary>
	    /// Strings for month M02
	    /// </summary>
	    public const string M02 = "strings-dates-months.m02";

	    /// <summary>
	    /// Strings for month M03
	    /// </summary>
	    public const string M03 = "strings-dates-months.m03";

	    /// <summary>
	    /// Strings for month M04
	    /// </summary>
	    public const string M04 = "strings-dates-months.m04";

	    /// <summary>
	    /// Strings for month M05
	    /// </summary>
	    public const string M05 = "strings-dates-months.m05";

	    /// <summary>
	    /// Strings for month M06
	    /// </summary>
	    public const string M06 = "strings-dates-months.m06";

	    /// <summary>
	    /// Strings for month M07
	    /// </summary>
	    public const string M07 = "strings-dates-months.m07";

	    /// <summary>
	    /// Strings for month M08
	    /// </summary>
	    public const string M08 = "strings-dates-months.m08";

	    /// <summary>
	    /// Strings for month M09
	    /// </summary>
	    public const string M09 = "strings-dates-months.m09";

	    /// <summary>
	    /// Strings for month M10
	    /// </summary>
	    public const string M10 = "strings-dates-months.m10";

	    /// <summary>
	    /// Strings for month M11
	    /// </summary>
	    public const string M11 = "strings-dates-months.m11";

	    /// <summary>
	    /// Strings for month M12
	    /// </summary>
	    public const string M12 = "strings-dates-months.m12";

    }
}
