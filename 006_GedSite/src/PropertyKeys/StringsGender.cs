namespace PropertyKeys {
    static class StringsGender {
	    /// <summary>
	    /// Strings for gender F
	    /// </summary>
	    public const string F = "strings-gender.f";

	    /// <summary>
	    /// Strings for gender M
	    /// </summary>
	    public const string M = "strings-gender.m";

	    /// <summary>
	    /// Strings for gender U
	    /// </summary>
	    public const string U = "strings-gender.u";

    }
}
