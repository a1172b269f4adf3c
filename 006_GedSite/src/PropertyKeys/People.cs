namespace PropertyKeys
{
  /// <summary>
  /// The People stylesheet features properties.
  /// </summary>
  static class People
  {
    /// <summary>
    /// Exclude explicit child references.
    /// </summary>
    public const string ExcLimChild = "people.exc-lim-child";

    /// <summary>
    /// Exclude explicit name labels.
    /// </summary>
    public const string ExcLimLabel = "people.exc-lim-label";

    /// <summary>
    /// Exclude explicit parent references.
    /// </summary>
    public const string ExcLimParent = "people.exc-lim-parent";

    /// <summary>
    /// Exclude explicit primary image tags.
    /// </summary>
    public const string ExcLimPrimImg = "people.exc-lim-prim-img";

    /// <summary>
    /// Exclude explicit primary burial, death, or birth tags.
    /// </summary>
    public const string ExcLimPrincBdb = "people.exc-lim-princ-bdb";

    /// <summary>
    /// Exclude explicit primary marriage tags.
    /// </summary>
    public const string ExcLimPrincMarriage = "people.exc-lim-princ-marriage";

    /// <summary>
    /// Exclude explicit primary miscellaneous tags.
    /// </summary>
    public const string ExcLimPrincOther = "people.exc-lim-princ-other";

    /// <summary>
    /// Exclude explicit witness references.
    /// </summary>
    public const string ExcLimWitness = "people.exc-lim-witness";

    /// <summary>
    /// Exclude unlimited child tags.
    /// </summary>
    public const string ExcUnlChild = "people.exc-unl-child";

    /// <summary>
    /// Exclude unlimited name labels.
    /// </summary>
    public const string ExcUnlLabel = "people.exc-unl-label";

    /// <summary>
    /// Exclude unlimited parent tags.
    /// </summary>
    public const string ExcUnlParent = "people.exc-unl-parent";

    /// <summary>
    /// Exclude unlimited primary image tags.
    /// </summary>
    public const string ExcUnlPrimImg = "people.exc-unl-prim-img";

    /// <summary>
    /// Exclude unlimited primary burial, death, or birth tags.
    /// </summary>
    public const string ExcUnlPrincBdb = "people.exc-unl-princ-bdb";

    /// <summary>
    /// Exclude unlimited primary marriage tags.
    /// </summary>
    public const string ExcUnlPrincMarriage = "people.exc-unl-princ-marriage";

    /// <summary>
    /// Exclude unlimited primary miscellaneous tags.
    /// </summary>
    public const string ExcUnlPrincOther = "people.exc-unl-princ-other";

    /// <summary>
    /// Exclude unlimited witness tags.
    /// </summary>
    public const string ExcUnlWitness = "people.exc-unl-witness";

    /// <summary>
    /// Don't show the living marker.
    /// </summary>
    public const string ExcludeLiving = "people.exclude-living";

    /// <summary>
    /// Include explicit child references.
    /// </summary>
    public const string IncLimChild = "people.inc-lim-child";

    /// <summary>
    /// Include explicit name labels.
    /// </summary>
    public const string IncLimLabel = "people.inc-lim-label";

    /// <summary>
    /// Include explicit parent references.
    /// </summary>
    public const string IncLimParent = "people.inc-lim-parent";

    /// <summary>
    /// Include explicit primary image tags.
    /// </summary>
    public const string IncLimPrimImg = "people.inc-lim-prim-img";

    /// <summary>
    /// Include explicit primary burial, death, or birth tags.
    /// </summary>
    public const string IncLimPrincBdb = "people.inc-lim-princ-bdb";

    /// <summary>
    /// Include explicit primary marriage tags.
    /// </summary>
    public const string IncLimPrincMarriage = "people.inc-lim-princ-marriage";

    /// <summary>
    /// Include explicit primary miscellaneous tags.
    /// </summary>
    public const string IncLimPrincOther = "people.inc-lim-princ-other";

    /// <summary>
    /// Include explicit witness references.
    /// </summary>
    public const string IncLimWitness = "people.inc-lim-witness";

    /// <summary>
    /// How to show any limited tags.
    /// </summary>
    public const string LimitDetails = "people.limit-details";

    /// <summary>
    /// What the G/H/I numbering should look like.
    /// </summary>
    public const string SeqNoFormat = "people.seq-no-format";

    /// <summary>
    /// A format value.
    /// </summary>
    public const string SeqNoFormat_N0 = "n0";

    /// <summary>
    /// A format value.
    /// </summary>
    public const string SeqNoFormat_D0 = "d0";

    /// <summary>
    /// Whether to include parent relationships for initial/spouse people.
    /// </summary>
    public const string ShowNonPrimaryParents = "people.show-non-primary-parents";
  }
}
