namespace PropertyKeys {
    static class StringsDatesModifiers {
	    /// <summary>
	    /// Strings for date modifiers M02
	    /// </summary>
	    public const string M02 = "strings-dates-modifiers.m02";

	    /// <summary>
	    /// Strings for date modifiers M03
	    /// </summary>
	    public const string M03 = "strings-dates-modifiers.m03";

	    /// <summary>
	    /// Strings for date modifiers M04
	    /// </summary>
	    public const string M04 = "strings-dates-modifiers.m04";

	    /// <summary>
	    /// Strings for date modifiers M05
	    /// </summary>
	    public const string M05 = "strings-dates-modifiers.m05";

	    /// <summary>
	    /// Strings for date modifiers M06
	    /// </summary>
	    public const string M06 = "strings-dates-modifiers.m06";

	    /// <summary>
	    /// Strings for date modifiers M07
	    /// </summary>
	    public const string M07 = "strings-dates-modifiers.m07";

	    /// <summary>
	    /// Strings for date modifiers M08
	    /// </summary>
	    public const string M08 = "strings-dates-modifiers.m08";

	    /// <summary>
	    /// Strings for date modifiers M09
	    /// </summary>
	    public const string M09 = "strings-dates-modifiers.m09";

	    /// <summary>
	    /// Strings for date modifiers M10
	    /// </summary>
	    public const string M10 = "strings-dates-modifiers.m10";

	    /// <summary>
	    /// Strings for date modifiers M11
	    /// </summary>
	    public const string M11 = "strings-dates-modifiers.m11";

	    /// <summary>
	    /// Strings for date modifiers M13
	    /// </summary>
	    public const string M13 = "strings-dates-modifiers.m13";

	    /// <summary>
	    /// Strings for date modifiers M14
	    /// </summary>
	    public const string M14 = "strings-dates-modifiers.m14";

	    /// <summary>
	    /// Strings for date modifiers M15
	    /// </summary>
	    public const string M15 = "strings-dates-modifiers.m15";

    }
}
