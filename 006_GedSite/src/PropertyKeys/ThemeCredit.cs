namespace PropertyKeys {
    static class ThemeCredit {
	    /// <summary>
	    /// Key for ThemeCredit.Credit
	    /// </summary>
	    public const string Credit = "theme-credit.credit";

    }
}
