namespace PropertyKeys {
    static class StringsNames {
	    /// <summary>
	    /// Strings for name generation MissingGiven
	    /// </summary>
	    public const string MissingGiven = "strings-names.missing-given";

	    /// <summary>
	    /// Strings for name generation MissingSurname
	    /// </summary>
	    public const string MissingSurname = "strings-names.missing-surname";

	    /// <summary>
	    /// Strings for name generation MissingSurnameCharacter
	    /// </summary>
	    public const string MissingSurnameCharacter = "strings-names.missing-surname-character";

    }
}
