namespace PropertyKeys
{
  /// <summary>
  /// The P/E Item Clear stylesheet feature properties.
  /// </summary>
  static class PeItemClear
  {
    /// <summary>
    /// The Cascading Style Sheet clear property settings.
    /// </summary>
    public const string Clear = "pe-item-clear.clear";

    /// <summary>
    /// Clear setting.
    /// </summary>
    public const string Clear_Left = "left";

    /// <summary>
    /// Clear setting.
    /// </summary>
    public const string Clear_Right = "right";

    /// <summary>
    /// Clear setting.
    /// </summary>
    public const string Clear_Both = "both";
  }
}
