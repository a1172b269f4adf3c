/*
 * Builds a dark variant of the flat menu palette by letting the base InitializeColors fill every
 * key and then overwriting a subset with fixed RGB values. Keys left alone, such as
 * CheckBackground, MenuItemBorder, MenuItemSelected and the MenuItemPressed gradient, keep the
 * light table's values.
 */
using System.Drawing;

namespace FlatCake.Menu;

public class FlatMenuColorTableDark : FlatMenuColorTable
{
    /// <summary>
    /// Passes "Dark" as the Name; there is no constructor taking a custom name.
    /// </summary>
    public FlatMenuColorTableDark() : base("Dark") { }

    /// <summary>
    /// Runs from inside the base constructor, so only _rgbTable and base members are ready to use
    /// at this point.
    /// </summary>
    protected override void InitializeColors()
    {
        // Must come first: it creates an entry for each key, and the lines below then replace some
        // of them. Dropping this call would leave keys such as CheckBackground unassigned, and
        // reading them would throw KeyNotFoundException.
        base.InitializeColors();

        // ButtonPressedBorder and ButtonSelectedHighlightBorder get the same value, but
        // ButtonSelectedBorder keeps the base gray.
        _rgbTable[KnownColors.ButtonPressedBorder] = Color.FromArgb(0x91, 0x99, 0xA4);
        _rgbTable[KnownColors.ButtonPressedGradientBegin] = Color.FromArgb(0x8D, 0xAA, 0xFD);
        _rgbTable[KnownColors.ButtonPressedGradientEnd] = Color.FromArgb(0x62, 0x65, 0xFC);
        _rgbTable[KnownColors.ButtonPressedGradientMiddle] = Color.FromArgb(0x2B, 0x5D, 0xFF);
        _rgbTable[KnownColors.ButtonSelectedGradientBegin] = Color.FromArgb(0x6A, 0x6D, 0xE4);
        _rgbTable[KnownColors.ButtonSelectedGradientEnd] = Color.FromArgb(0x58, 0x6F, 0xE2);
        _rgbTable[KnownColors.ButtonSelectedGradientMiddle] = Color.FromArgb(0x27, 0x27, 0xD9);
        _rgbTable[KnownColors.ButtonSelectedHighlightBorder] = Color.FromArgb(0x91, 0x99, 0xA4);
        _rgbTable[KnownColors.GripDark] = Color.FromArgb(0x66, 0x66, 0x66);
        _rgbTable[KnownColors.GripLight] = Color.FromArgb(0xB6, 0xB6, 0xB6);
        _rgbTable[KnownColors.ImageMarginGradientBegin] = Color.FromArgb(0xEE, 0xEE, 0xEE);
        _rgbTable[KnownColors.MenuBorder] = Color.FromArgb(0x33, 0x33, 0x33);
        _rgbTable[KnownColors.MenuItemSelectedGradientBegin] = Color.FromArgb(0xE7, 0xEF, 0xF3);
        _rgbTable[KnownColors.MenuItemSelectedGradientEnd] = Color.FromArgb(0xDA, 0xEB, 0xF3);
        // All three text keys (MenuItemText, StatusStripText, ToolStripText) are moved to the same
        // value.
        _rgbTable[KnownColors.MenuItemText] = Color.FromArgb(0xFF, 0xFF, 0xFF);
        _rgbTable[KnownColors.MenuItemTopLevelSelectedBorder] = Color.FromArgb(0xCC, 0xCC, 0xCC);
        // Only the Begin stop is replaced; the End and Middle stops keep the base MenuItemSelected
        // color, so the top-level selection now draws as a gradient instead of a flat fill.
        _rgbTable[KnownColors.MenuItemTopLevelSelectedGradientBegin] = Color.FromArgb(0xCD, 0xD0, 0xD5);
        // Begin equals end here and in the status strip and tool strip entries below, so those
        // backgrounds stay solid as in the base table.
        _rgbTable[KnownColors.MenuStripGradientBegin] = Color.FromArgb(0x33, 0x33, 0x33);
        _rgbTable[KnownColors.MenuStripGradientEnd] = Color.FromArgb(0x33, 0x33, 0x33);
        _rgbTable[KnownColors.OverflowButtonGradientBegin] = Color.FromArgb(0x88, 0x90, 0xFE);
        _rgbTable[KnownColors.OverflowButtonGradientEnd] = Color.FromArgb(0x6F, 0x91, 0xFF);
        _rgbTable[KnownColors.OverflowButtonGradientMiddle] = Color.FromArgb(0x2A, 0x34, 0xFE);
        _rgbTable[KnownColors.RaftingContainerGradientBegin] = Color.FromArgb(0x53, 0x53, 0x53);
        _rgbTable[KnownColors.RaftingContainerGradientEnd] = Color.FromArgb(0x53, 0x53, 0x53);
        _rgbTable[KnownColors.SeparatorDark] = Color.FromArgb(0x66, 0x66, 0x66);
        _rgbTable[KnownColors.SeparatorLight] = Color.FromArgb(0xB6, 0xB6, 0xB6);
        _rgbTable[KnownColors.StatusStripGradientBegin] = Color.FromArgb(0x33, 0x33, 0x33);
        _rgbTable[KnownColors.StatusStripGradientEnd] = Color.FromArgb(0x33, 0x33, 0x33);
        _rgbTable[KnownColors.StatusStripText] = Color.FromArgb(0xFF, 0xFF, 0xFF);
        _rgbTable[KnownColors.ToolStripBorder] = Color.FromArgb(0x66, 0x66, 0x66);
        // Content panel and panel gradients get distinct begin and end values, so these areas draw
        // as real gradients rather than flat fills.
        _rgbTable[KnownColors.ToolStripContentPanelGradientBegin] = Color.FromArgb(0x2A, 0x2A, 0x2A);
        _rgbTable[KnownColors.ToolStripContentPanelGradientEnd] = Color.FromArgb(0x0A, 0x0A, 0x0A);
        _rgbTable[KnownColors.ToolStripDropDownBackground] = Color.FromArgb(0xF8, 0xF8, 0xF8);
        _rgbTable[KnownColors.ToolStripGradientBegin] = Color.FromArgb(0x33, 0x33, 0x33);
        _rgbTable[KnownColors.ToolStripGradientEnd] = Color.FromArgb(0x33, 0x33, 0x33);
        _rgbTable[KnownColors.ToolStripGradientMiddle] = Color.FromArgb(0x33, 0x33, 0x33);
        _rgbTable[KnownColors.ToolStripPanelGradientBegin] = Color.FromArgb(0x0C, 0x0C, 0x0C);
        _rgbTable[KnownColors.ToolStripPanelGradientEnd] = Color.FromArgb(0x02, 0x02, 0x02);
        _rgbTable[KnownColors.ToolStripText] = Color.FromArgb(0xFF, 0xFF, 0xFF);
    }
}
