namespace PropertyKeys
{
  /// <summary>
  /// The Tag-Set (Virtual) P/E Item stylsheet feature properties.
  /// </summary>
  static class PeItemTagSetVirtual
  {
    /// <summary>
    /// Whether a child birth virtual tag is to be included.
    /// </summary>
    public const string ChildBirth = "pe-item-tag-set-virtual.child-birth";

    /// <summary>
    /// Whether a child death virtual tag is to be included.
    /// </summary>
    public const string ChildDeath = "pe-item-tag-set-virtual.child-death";

    /// <summary>
    /// Whether to use the special virtual tag set.
    /// </summary>
    public const string Enabled = "pe-item-tag-set-virtual.enabled";

    /// <summary>
    /// Whether a parent death virtual tag is to be included.
    /// </summary>
    public const string ParentDeath = "pe-item-tag-set-virtual.parent-death";

    /// <summary>
    /// Whether a partner death virtual tag is to be included.
    /// </summary>
    public const string PartnerDeath = "pe-item-tag-set-virtual.partner-death";

    /// <summary>
    /// Whether a spouse death virtual tag is to be included.
    /// </summary>
    public const string SpouseDeath = "pe-item-tag-set-virtual.spouse-death";
  }
}
