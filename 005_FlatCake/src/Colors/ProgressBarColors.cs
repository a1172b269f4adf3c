using System.Drawing;
using CalnoVia.Colors;

namespace FlatCake.Colors;

public readonly struct ProgressBarColors {
    /// <summary>
    /// Initializes a new instance of the <see cref="ProgressBarColors" /> struct.
    /// </summary>
    /// <param name="borderColor">Color of the border.</param>
    /// <param name="fillColor">Color of the fill.</param>
    /// <param name="fillTextColor">Color of the fill text.</param>
    /// <param name="thumbColor">Color of the thumb.</param>
    /// <param name="thumbTextColor">Color of the thumb text.</param>
    public ProgressBarColors(string borderColor, string fillColor, string fillTextColor,
        string thumbColor, string thumbTextColor) {
        BorderColor = borderColor.GetColor();
        FillColor = fillColor.GetColor();
        FillTextColor = fillTextColor.GetColor();
        ThumbColor = thumbColor.GetColor();
        ThumbTextColor = thumbTextColor.GetColor();
    }

    /// <summary>
    /// Gets or initializes the color of the border.
    /// </summary>
    /// <value>
    /// The color of the border.
    /// </value>
    public Color BorderColor { get; init; }
    /// <summary>
    /// Gets or initializes the color of the fill.
    /// </summary>
    /// <value>
    /// The color of the fill.
    /// </value>
    public Color FillColor { get; init; }
    /// <summary>
    /// Gets or initializes the text color of the fill.
    /// </summary>
    /// <value>
    /// The text color of the fill.
    /// </value>
    public Color FillTextColor { get; init; }
    /// <summary>
    /// Gets or initializes the color of the thumb.
    /// </summary>
    /// <value>
    /// The color of the thumb.
    /// </value>
    public Color ThumbColor { get; init; }
    /// <summary>
    /// Gets or initializes the color of the thumb text.
    /// </summary>
    /// <value>
    /// The color of the thumb text.
    /// </value>
    public Color ThumbTextColor { get; init; }

    public override string ToString() {
        return $"Border={BorderColor.ToHex()}, Fill={FillColor.ToHex()}/{FillTextColor.ToHex()}, Thumb={ThumbColor.ToHex()}/{ThumbTextColor.ToHex()}";
    }
}
