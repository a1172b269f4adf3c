/*
 * Supplies the colors that a WinForms ProfessionalColorTable hands to a tool strip renderer, taken
 * from a per-instance dictionary keyed by the nested KnownColors enum instead of fixed values. The
 * constructor creates the dictionary and then calls the virtual InitializeColors, which fills one
 * entry per enum member, partly with fixed values and partly with the stock professional colors
 * read through base. Every color property, whether overriding the base table or newly added, looks
 * up its key through FromKnownColor when it is read. A subclass changes the palette by overriding
 * InitializeColors, calling the base version first and then overwriting the entries it wants.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FlatCake.Menu;

public class FlatMenuColorTable : ProfessionalColorTable
{
    /// <summary>
    /// Name given to instances built with the parameterless constructor.
    /// </summary>
    public static readonly string DefaultName = "Default";

    /// <summary>
    /// Protected so that InitializeColors overrides can overwrite entries; the field is readonly
    /// but the dictionary's contents can still change, and getters read it on every access.
    /// </summary>
    protected readonly Dictionary<KnownColors, Color> _rgbTable;

    public FlatMenuColorTable() : this(DefaultName) { }

    /// <summary>
    /// The dictionary is created before InitializeColors runs because a subclass override is called
    /// from here, before that subclass's own constructor body runs, and it writes into this
    /// dictionary straight away.
    /// </summary>
    public FlatMenuColorTable(string name)
    {
        Name = name;
        _rgbTable = new Dictionary<KnownColors, Color>();

        InitializeColors();
    }

    /// <summary>
    /// Lines that use base.X call ProfessionalColorTable's own getters; calling the overridden
    /// properties in this class instead would look up keys that may not be filled yet and throw
    /// KeyNotFoundException. Each of the 49 enum members is assigned exactly once here.
    /// </summary>
    protected virtual void InitializeColors()
    {
        // One gray shared by ButtonPressedBorder, ButtonSelectedBorder,
        // ButtonSelectedHighlightBorder, MenuItemBorder and MenuItemTopLevelSelectedBorder.
        Color color = Color.FromArgb(0xCC, 0xCC, 0xCC);
        _rgbTable[KnownColors.ButtonPressedBorder] = color;
        _rgbTable[KnownColors.ButtonPressedGradientBegin] = base.ButtonPressedGradientBegin;
        _rgbTable[KnownColors.ButtonPressedGradientEnd] = base.ButtonPressedGradientEnd;
        _rgbTable[KnownColors.ButtonPressedGradientMiddle] = base.ButtonPressedGradientMiddle;
        _rgbTable[KnownColors.ButtonSelectedBorder] = color;
        _rgbTable[KnownColors.ButtonSelectedGradientBegin] = base.ButtonSelectedGradientBegin;
        _rgbTable[KnownColors.ButtonSelectedGradientEnd] = base.ButtonSelectedGradientEnd;
        _rgbTable[KnownColors.ButtonSelectedGradientMiddle] = base.ButtonSelectedGradientMiddle;
        _rgbTable[KnownColors.ButtonSelectedHighlightBorder] = color;
        _rgbTable[KnownColors.CheckBackground] = base.CheckBackground;
        _rgbTable[KnownColors.CheckSelectedBackground] = base.CheckSelectedBackground;
        _rgbTable[KnownColors.GripDark] = base.GripDark;
        _rgbTable[KnownColors.GripLight] = base.GripLight;
        _rgbTable[KnownColors.ImageMarginGradientBegin] = base.ImageMarginGradientBegin;
        _rgbTable[KnownColors.MenuBorder] = base.MenuBorder;
        _rgbTable[KnownColors.MenuItemBorder] = color;
        _rgbTable[KnownColors.MenuItemPressedGradientBegin] = base.MenuItemPressedGradientBegin;
        _rgbTable[KnownColors.MenuItemPressedGradientEnd] = base.MenuItemPressedGradientEnd;
        _rgbTable[KnownColors.MenuItemPressedGradientMiddle] = base.MenuItemPressedGradientMiddle;
        _rgbTable[KnownColors.MenuItemSelected] = base.MenuItemSelected;
        _rgbTable[KnownColors.MenuItemSelectedGradientBegin] = base.MenuItemSelectedGradientBegin;
        _rgbTable[KnownColors.MenuItemSelectedGradientEnd] = base.MenuItemSelectedGradientEnd;
        // The same value is used for MenuItemText, StatusStripText and ToolStripText.
        _rgbTable[KnownColors.MenuItemText] = Color.FromArgb(0x33, 0x33, 0x33);
        _rgbTable[KnownColors.MenuItemTopLevelSelectedBorder] = color;
        // All three top-level selected gradient stops take the stock MenuItemSelected color, so
        // that gradient draws as a single solid color.
        _rgbTable[KnownColors.MenuItemTopLevelSelectedGradientBegin] = base.MenuItemSelected;
        _rgbTable[KnownColors.MenuItemTopLevelSelectedGradientEnd] = base.MenuItemSelected;
        _rgbTable[KnownColors.MenuItemTopLevelSelectedGradientMiddle] = base.MenuItemSelected;
        // Begin and end are equal, so the menu strip gradient, like the status strip and tool
        // strip gradients below, paints as one flat color.
        _rgbTable[KnownColors.MenuStripGradientBegin] = Colors.FlatPaint.ModeBackground.Light;
        _rgbTable[KnownColors.MenuStripGradientEnd] = Colors.FlatPaint.ModeBackground.Light;
        _rgbTable[KnownColors.OverflowButtonGradientBegin] = base.OverflowButtonGradientBegin;
        _rgbTable[KnownColors.OverflowButtonGradientEnd] = base.OverflowButtonGradientEnd;
        _rgbTable[KnownColors.OverflowButtonGradientMiddle] = base.OverflowButtonGradientMiddle;
        _rgbTable[KnownColors.RaftingContainerGradientBegin] = base.RaftingContainerGradientBegin;
        _rgbTable[KnownColors.RaftingContainerGradientEnd] = base.RaftingContainerGradientEnd;
        _rgbTable[KnownColors.SeparatorDark] = base.SeparatorDark;
        _rgbTable[KnownColors.SeparatorLight] = base.SeparatorLight;
        _rgbTable[KnownColors.StatusStripGradientBegin] = Colors.FlatPaint.ModeBackground.Light;
        _rgbTable[KnownColors.StatusStripGradientEnd] = Colors.FlatPaint.ModeBackground.Light;
        _rgbTable[KnownColors.StatusStripText] = Color.FromArgb(0x33, 0x33, 0x33);
        _rgbTable[KnownColors.ToolStripBorder] = base.ToolStripBorder;
        _rgbTable[KnownColors.ToolStripContentPanelGradientBegin] = base.ToolStripContentPanelGradientBegin;
        _rgbTable[KnownColors.ToolStripContentPanelGradientEnd] = base.ToolStripContentPanelGradientEnd;
        _rgbTable[KnownColors.ToolStripDropDownBackground] = base.ToolStripDropDownBackground;
        _rgbTable[KnownColors.ToolStripGradientBegin] = Colors.FlatPaint.ModeBackground.Light;
        _rgbTable[KnownColors.ToolStripGradientEnd] = Colors.FlatPaint.ModeBackground.Light;
        _rgbTable[KnownColors.ToolStripGradientMiddle] = Colors.FlatPaint.ModeBackground.Light;
        _rgbTable[KnownColors.ToolStripPanelGradientBegin] = base.ToolStripPanelGradientBegin;
        _rgbTable[KnownColors.ToolStripPanelGradientEnd] = base.ToolStripPanelGradientEnd;
        _rgbTable[KnownColors.ToolStripText] = Color.FromArgb(0x33, 0x33, 0x33);
    }

    /// <summary>
    /// Set once in the constructor; the parameterless constructor uses DefaultName and
    /// FlatMenuColorTableDark passes "Dark".
    /// </summary>
    public string Name { get; }

    #region ProfessionalColorTable Overrides

    /// <summary>
    /// Each getter reads the dictionary at call time rather than caching, so whatever
    /// InitializeColors last wrote for a key is what the renderer receives.
    /// </summary>
    public override Color ButtonPressedBorder { get => FromKnownColor(KnownColors.ButtonPressedBorder); }
    public override Color ButtonPressedGradientBegin { get => FromKnownColor(KnownColors.ButtonPressedGradientBegin); }
    public override Color ButtonPressedGradientEnd { get => FromKnownColor(KnownColors.ButtonPressedGradientEnd); }
    public override Color ButtonPressedGradientMiddle { get => FromKnownColor(KnownColors.ButtonPressedGradientMiddle); }
    public override Color ButtonSelectedBorder { get => FromKnownColor(KnownColors.ButtonSelectedBorder); }
    public override Color ButtonSelectedGradientBegin { get => FromKnownColor(KnownColors.ButtonSelectedGradientBegin); }
    public override Color ButtonSelectedGradientEnd { get => FromKnownColor(KnownColors.ButtonSelectedGradientEnd); }
    public override Color ButtonSelectedGradientMiddle { get => FromKnownColor(KnownColors.ButtonSelectedGradientMiddle); }
    public override Color ButtonSelectedHighlightBorder { get => FromKnownColor(KnownColors.ButtonSelectedHighlightBorder); }
    public override Color CheckBackground { get => FromKnownColor(KnownColors.CheckBackground); }
    public override Color CheckSelectedBackground { get => FromKnownColor(KnownColors.CheckSelectedBackground); }
    public override Color GripDark { get => FromKnownColor(KnownColors.GripDark); }
    public override Color GripLight { get => FromKnownColor(KnownColors.GripLight); }
    public override Color ImageMarginGradientBegin { get => FromKnownColor(KnownColors.ImageMarginGradientBegin); }
    public override Color MenuBorder { get => FromKnownColor(KnownColors.MenuBorder); }
    public override Color MenuItemBorder { get => FromKnownColor(KnownColors.MenuItemBorder); }
    public override Color MenuItemPressedGradientBegin { get => FromKnownColor(KnownColors.MenuItemPressedGradientBegin); }
    public override Color MenuItemPressedGradientEnd { get => FromKnownColor(KnownColors.MenuItemPressedGradientEnd); }
    public override Color MenuItemPressedGradientMiddle { get => FromKnownColor(KnownColors.MenuItemPressedGradientMiddle); }
    public override Color MenuItemSelected { get => FromKnownColor(KnownColors.MenuItemSelected); }
    /// <summary>
    /// Declared virtual rather than override, so a caller holding only a ProfessionalColorTable
    /// reference does not reach this property or the other text and top-level-selected ones; they
    /// are read through a FlatMenuColorTable reference.
    /// </summary>
    public virtual Color MenuItemText { get => FromKnownColor(KnownColors.MenuItemText); }
    public virtual Color MenuItemTopLevelSelectedBorder { get => FromKnownColor(KnownColors.MenuItemTopLevelSelectedBorder); }
    public virtual Color MenuItemTopLevelSelectedGradientBegin { get => FromKnownColor(KnownColors.MenuItemTopLevelSelectedGradientBegin); }
    public virtual Color MenuItemTopLevelSelectedGradientEnd { get => FromKnownColor(KnownColors.MenuItemTopLevelSelectedGradientEnd); }
    public virtual Color MenuItemTopLevelSelectedGradientMiddle { get => FromKnownColor(KnownColors.MenuItemTopLevelSelectedGradientMiddle); }
    public override Color MenuItemSelectedGradientBegin { get => FromKnownColor(KnownColors.MenuItemSelectedGradientBegin); }
    public override Color MenuItemSelectedGradientEnd { get => FromKnownColor(KnownColors.MenuItemSelectedGradientEnd); }
    public override Color MenuStripGradientBegin { get => FromKnownColor(KnownColors.MenuStripGradientBegin); }
    public override Color MenuStripGradientEnd { get => FromKnownColor(KnownColors.MenuStripGradientEnd); }
    public override Color OverflowButtonGradientBegin { get => FromKnownColor(KnownColors.OverflowButtonGradientBegin); }
    public override Color OverflowButtonGradientEnd { get => FromKnownColor(KnownColors.OverflowButtonGradientEnd); }
    public override Color OverflowButtonGradientMiddle { get => FromKnownColor(KnownColors.OverflowButtonGradientMiddle); }
    public override Color RaftingContainerGradientBegin { get => FromKnownColor(KnownColors.RaftingContainerGradientBegin); }
    public override Color RaftingContainerGradientEnd { get => FromKnownColor(KnownColors.RaftingContainerGradientEnd); }
    public override Color SeparatorDark { get => FromKnownColor(KnownColors.SeparatorDark); }
    public override Color SeparatorLight { get => FromKnownColor(KnownColors.SeparatorLight); }
    public override Color StatusStripGradientBegin { get => FromKnownColor(KnownColors.StatusStripGradientBegin); }
    public override Color StatusStripGradientEnd { get => FromKnownColor(KnownColors.StatusStripGradientEnd); }
    public virtual Color StatusStripText { get => FromKnownColor(KnownColors.StatusStripText); }
    public override Color ToolStripBorder { get => FromKnownColor(KnownColors.ToolStripBorder); }
    public override Color ToolStripContentPanelGradientBegin { get => FromKnownColor(KnownColors.ToolStripContentPanelGradientBegin); }
    public override Color ToolStripContentPanelGradientEnd { get => FromKnownColor(KnownColors.ToolStripContentPanelGradientEnd); }
    public override Color ToolStripDropDownBackground { get => FromKnownColor(KnownColors.ToolStripDropDownBackground); }
    public override Color ToolStripGradientBegin { get => FromKnownColor(KnownColors.ToolStripGradientBegin); }
    public override Color ToolStripGradientEnd { get => FromKnownColor(KnownColors.ToolStripGradientEnd); }
    public override Color ToolStripGradientMiddle { get => FromKnownColor(KnownColors.ToolStripGradientMiddle); }
    public override Color ToolStripPanelGradientBegin { get => FromKnownColor(KnownColors.ToolStripPanelGradientBegin); }
    public override Color ToolStripPanelGradientEnd { get => FromKnownColor(KnownColors.ToolStripPanelGradientEnd); }
    public virtual Color ToolStripText { get => FromKnownColor(KnownColors.ToolStripText); }

    #endregion

    /// <summary>
    /// Uses the Dictionary indexer, which throws KeyNotFoundException for a key that was never
    /// assigned; the base InitializeColors assigns every member, so a subclass that skips the base
    /// call must set all keys itself.
    /// </summary>
    internal Color FromKnownColor(KnownColors color) => ColorTable[color];

    /// <summary>
    /// Private alias for _rgbTable; FromKnownColor reads through it, while InitializeColors writes
    /// the field directly.
    /// </summary>
    private Dictionary<KnownColors, Color> ColorTable => _rgbTable;

    /// <summary>
    /// Keys for the color dictionary. The member order here (ButtonSelectedGradientBegin before
    /// ButtonSelectedBorder) differs from the assignment order but has no effect, since lookups are
    /// by value.
    /// </summary>
    public enum KnownColors
    {
        ButtonPressedBorder,
        ButtonPressedGradientBegin,
        ButtonPressedGradientEnd,
        ButtonPressedGradientMiddle,
        ButtonSelectedGradientBegin,
        ButtonSelectedBorder,
        ButtonSelectedGradientEnd,
        ButtonSelectedGradientMiddle,
        ButtonSelectedHighlightBorder,
        CheckBackground,
        CheckSelectedBackground,
        GripDark,
        GripLight,
        ImageMarginGradientBegin,
        MenuBorder,
        MenuItemBorder,
        MenuItemPressedGradientBegin,
        MenuItemPressedGradientEnd,
        MenuItemPressedGradientMiddle,
        MenuItemSelected,
        MenuItemSelectedGradientBegin,
        MenuItemSelectedGradientEnd,
        MenuItemText,
        MenuItemTopLevelSelectedBorder,
        MenuItemTopLevelSelectedGradientBegin,
        MenuItemTopLevelSelectedGradientEnd,
        MenuItemTopLevelSelectedGradientMiddle,
        MenuStripGradientBegin,
        MenuStripGradientEnd,
        OverflowButtonGradientBegin,
        OverflowButtonGradientEnd,
        OverflowButtonGradientMiddle,
        RaftingContainerGradientBegin,
        RaftingContainerGradientEnd,
        SeparatorDark,
        SeparatorLight,
        StatusStripGradientBegin,
        StatusStripGradientEnd,
        StatusStripText,
        ToolStripBorder,
        ToolStripContentPanelGradientBegin,
        ToolStripContentPanelGradientEnd,
        ToolStripDropDownBackground,
        ToolStripGradientBegin,
        ToolStripGradientEnd,
        ToolStripGradientMiddle,
        ToolStripPanelGradientBegin,
        ToolStripPanelGradientEnd,
        ToolStripText,
    }
}
