namespace PropertyKeys
{
  /// <summary>
  /// The Silhouette P/E Item stylesheet feature properties.
  /// </summary>
  static class PeItemSilhouette
  {
    /// <summary>
    /// The vertical size, in the units chosen for the size.
    /// </summary>
    public const string Height = "pe-item-silhouette.height";

    /// <summary>
    /// The image to use for the silhouette.
    /// </summary>
    public const string Image = "pe-item-silhouette.image";

    /// <summary>
    /// The text to display in the popup that appears when the mouse cursor is move over the image.
    /// </summary>
    public const string ToolTip = "pe-item-silhouette.tool-tip";

    /// <summary>
    /// The horizonal size, in the units chosen for the size.
    /// </summary>
    public const string Width = "pe-item-silhouette.width";
  }
}
