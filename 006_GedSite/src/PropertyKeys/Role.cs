namespace PropertyKeys
{
  /// <summary>
  /// The Role feature of the stylesheet feature properties.
  /// </summary>
  static class Role
  {
    /// <summary>
    /// The Role for a man or male sentence.
    /// </summary>
    public const string A = "role.a";

    /// <summary>
    /// The Role for a woman or female sentence.
    /// </summary>
    public const string F = "role.f";

    /// <summary>
    /// The role label.
    /// </summary>
    public const string Label = "role.label";

    /// <summary>
    /// The Role for a man or male sentence.
    /// </summary>
    public const string M = "role.m";

    /// <summary>
    /// Use role substitution for names and roles.
    /// </summary>
    public const string Mode = "role.mode";

    /// <summary>
    /// A mode.
    /// </summary>
    public const string Mode_OneForAll = "one-for-all";

    /// <summary>
    /// A mode.
    /// </summary>
    public const string Mode_PerGender = "per-gender";

    /// <summary>
    /// The role name.
    /// </summary>
    public const string Name = "role.name";
  }
}
