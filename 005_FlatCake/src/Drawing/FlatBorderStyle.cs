namespace FlatCake.Drawing;

/// <summary>
/// Draws a none and a single style border for the button controls
/// </summary>
public enum FlatBorderStyle
{
    None,
    Single,
}
