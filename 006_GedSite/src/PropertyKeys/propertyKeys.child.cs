namespace PropertyKeys
{
  /// <summary>
  /// The Child title properties.
  /// </summary>
  static class StringsChild
  {
    /// <summary>
    /// The Female title.
    /// </summary>
    public const string F = "strings-child.f";

    /// <summary>
    /// The has-children title.
    /// </summary>
    public const string HasChildren = "strings-child.has-children";

    /// <summary>
    /// The Male title.
    /// </summary>
    public const string M = "strings-child.m";

    /// <summary>
    /// The Unknown title.
    /// </summary>
    public const string U = "strings-child.u";
  }
}
