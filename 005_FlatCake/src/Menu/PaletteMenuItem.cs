/*
 * Builds a labelled entry under a given parent menu item, whose drop-down holds one hosted colour
 * palette, and re-raises the palette's colour choice as its own ColorSelected with itself as
 * sender. The constructor creates the host and subscribes to it, names the palette from the label
 * with spaces removed ("Back Color" gives "BackColor") and passes the palette to the handler
 * object. It then wraps the host in a new drop-down and adds the entry to the parent.
 */
namespace FlatCake.Menu;

/// <summary>
/// Represents a menu item that displays a color palette in a dropdown.
/// </summary>
public sealed class PaletteMenuItem
{
    // Event handlers for the palette menu item.
    private readonly IPaletteItemHandlers _handlers;

    // The color palette displayed in the dropdown.
    private readonly FlatCake.Controls.ColorPalette _palette;

    // The menu item that displays the palette.
    private readonly ToolStripMenuItem _menuItem;

    /// <summary>
    /// Initializes a new instance of the <see cref="PaletteMenuItem"/> class with the specified parent item, label, and event handlers.
    /// </summary>
    /// <param name="parentItem">The parent <see cref="ToolStripMenuItem"/> to which this palette menu item will be added.</param>
    /// <param name="label">The label text for the palette menu item.</param>
    /// <param name="eventHandlers">The event handlers to be associated with the palette.</param>
    public PaletteMenuItem(ToolStripMenuItem parentItem, string label, IPaletteItemHandlers eventHandlers)
    {
        // Set the event handlers for the palette menu item.
        _handlers = eventHandlers;

        // Create a drop-down palette for the menu item.
        var dropDownPalette = new ToolStripDropDownPalette();

        // Forward color selections from the palette.
        dropDownPalette.ColorSelected += ToolStripPalette_ColorSelected;

        // Set the palette for the menu item.
        _palette = dropDownPalette.Palette;

        // Parse label into ControlName
        _palette.Name = label.Replace(" ", "");

        // Only the palette control is passed, so the Control overload applies; the drop-down
        // created below is never passed, so the DropDown_ handlers are not attached to it.
        _handlers.SetHandlers(dropDownPalette.Palette);

        // Create a drop-down item and add the palette to it.
        var dropDown = new ToolStripDropDown();

        dropDown.Items.Add(dropDownPalette);

        // Create the top-level menu item with the dropdown.
        _menuItem = new ToolStripMenuItem
        {
            Text = label,
            DropDown = dropDown,
        };

        // Add the new menu item to the parent item's drop down.
        parentItem.DropDownItems.Add(_menuItem);
    }

    /// <summary>
    /// Gets the color palette displayed in the dropdown.
    /// </summary>
    public FlatCake.Controls.ColorPalette Palette => _palette;

    /// <summary>
    /// Gets the top-level <see cref="ToolStripMenuItem"/> that contains the palette dropdown.
    /// </summary>
    public ToolStripMenuItem MenuItem => _menuItem;

    /// <summary>
    /// Raised once per selection, after the host has raised its own ColorSelected and before the
    /// host's PerformClick runs.
    /// </summary>
    public event EventHandler<FlatCake.Controls.ColorPaletteEntry>? ColorSelected;

    private void ToolStripPalette_ColorSelected(object? sender, FlatCake.Controls.ColorPaletteEntry e)
    {
        ColorSelected?.Invoke(this, e);
    }
}
