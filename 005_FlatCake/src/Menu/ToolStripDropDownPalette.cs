/*
 * Hosts a new ColorPalette as a tool strip item. Whenever the palette reports a colour, the host
 * raises ColorSelected first and then performs a click on itself, so Click handlers on the host
 * run after every ColorSelected subscriber.
 */
using FlatCake.Controls;

namespace FlatCake.Menu;

/// <summary>
/// A drop-down palette for <see cref="ToolStripMenuItem"/> or <see cref="ToolStripButton"/>
/// </summary>
public class ToolStripDropDownPalette : ToolStripControlHost
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ToolStripDropDownPalette"/> class.
    /// </summary>
    public ToolStripDropDownPalette()
        : base(new ColorPalette())
    {
        Palette.ColorSelected += Palette_MenuColorSelected;
    }

    /// <summary>
    /// Occurs when a color is selected from the palette.
    /// </summary>
    public event EventHandler<ColorPaletteEntry>? ColorSelected;

    /// <summary>
    /// Gets the <see cref="ColorPalette"/>. Readonly property.
    /// </summary>
    /// <exception cref="InvalidOperationException">Control is not a ColorPalette</exception>
    public ColorPalette Palette
    {
        get
        {
            if (Control is ColorPalette color)
            {
                return color;
            }

            throw new InvalidOperationException("Control is not a ColorPalette");
        }
    }

    // Handles the color select messages.
    private void Palette_MenuColorSelected(object? sender, ColorPaletteEntry e)
    {
        // Fire our ColorSelected event.
        ColorSelected?.Invoke(this, e);

        // Perform the click operation.
        PerformClick();
    }
}
