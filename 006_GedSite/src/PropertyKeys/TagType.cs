namespace PropertyKeys {
    static class TagType {
	    /// <summary>
	    /// Key for TagType.Group
	    /// </summary>
	    public const string Group = "tag-type.group";

	    /// <summary>
	    /// Values for TagType.Group
	    /// </summary>
	    public const string Group_Default = "default";
	    public const string Group_Name = "name";
	    public const string Group_Birth = "birth";
	    public const string Group_Baptism = "baptism";
	    public const string Group_Marriage = "marriage";
	    public const string Group_Divorce = "divorce";
	    public const string Group_Death = "death";
	    public const string Group_Burial = "burial";
	    public const string Group_Other = "other";

	    /// <summary>
	    /// Key for TagType.Label
	    /// </summary>
	    public const string Label = "tag-type.label";

	    /// <summary>
	    /// Key for TagType.Name
	    /// </summary>
	    public const string Name = "tag-type.name";

	    /// <summary>
	    /// Key for TagType.Origin
	    /// </summary>
	    public const string Origin = "tag-type.origin";

	    /// <summary>
	    /// Key for TagType.Roles
	    /// </summary>
	    public const string Roles = "tag-type.roles";

    }
}
