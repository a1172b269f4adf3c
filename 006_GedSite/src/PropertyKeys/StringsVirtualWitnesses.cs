namespace PropertyKeys {
    static class StringsVirtualWitnesses {
	    /// <summary>
	    /// Strings for virtual witness ChildBirth
	    /// </summary>
	    public const string ChildBirth = "strings-virtual-witnesses.child-birth";

	    /// <summary>
	    /// Strings for virtual witness ChildBirthLabel
	    /// </summary>
	    public const string ChildBirthLabel = "strings-virtual-witnesses.child-birth-label";

	    /// <summary>
	    /// Strings for virtual witness ChildDeath
	    /// </summary>
	    public const string ChildDeath = "strings-virtual-witnesses.child-death";

	    /// <summary>
	    /// Strings for virtual witness ChildDeathLabel
	    /// </summary>
	    public const string ChildDeathLabel = "strings-virtual-witnesses.child-death-label";

	    /// <summary>
	    /// Strings for virtual witness ParentDeath
	    /// </summary>
	    public const string ParentDeath = "strings-virtual-witnesses.parent-death";

	    /// <summary>
	    /// Strings for virtual witness ParentDeathLabel
	    /// </summary>
	    public const string ParentDeathLabel = "strings-virtual-witnesses.parent-death-label";

	    /// <summary>
	    /// Strings for virtual witness PartnerDeath
	    /// </summary>
	    public const string PartnerDeath = "strings-virtual-witnesses.partner-death";

	    /// <summary>
	    /// Strings for virtual witness PartnerDeathLabel
	    /// </summary>
	    public const string PartnerDeathLabel = "strings-virtual-witnesses.partner-death-label";

	    /// <summary>
	    /// Strings for virtual witness SpouseDeath
	    /// </summary>
	    public const string SpouseDeath = "strings-virtual-witnesses.spouse-death";

	    /// <summary>
	    /// Strings for virtual witness SpouseDeathLabel
	    /// </summary>
	    public const string SpouseDeathLabel = "strings-virtual-witnesses.spouse-death-label";

	    /// <summary>
	    /// Strings for virtual witness WitnessRole
	    /// </summary>
	    public const string WitnessRole = "strings-virtual-witnesses.witness-role";

    }
}
