namespace FlatCake.Drawing;

/// <summary>
/// Defines the border style of the <see cref="FlatCake.Controls.FlatLabel"/> control.
/// </summary>
public enum FlatLabelBorderStyle
{
    None,
    Single,
    Underline
}
