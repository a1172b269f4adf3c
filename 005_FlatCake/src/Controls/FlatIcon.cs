/*
 * Draws one icon from a symbol font by parsing Text into a list of glyph, flip and overlay
 * operations. DrawIcon replays that list onto a fresh IconSize square bitmap, copies it inside the
 * padding and can outline it with a circle or square. The font name is chosen once per process
 * from the first installed entry in _fontNames, and each instance caches its glyph font until
 * IconSize changes. The control's size is derived from IconSize, Padding and the shape border, and
 * the Size, Width and Height setters ignore assignments. Colors follow the shared FlatOptions
 * theme through its Changed event.
 */
using FlatCake.Colors;
using FlatCake.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using System.Windows.Forms;

namespace FlatCake.Controls;

/// <summary>
/// Icon display
/// Icons have different sizes depending.
/// Symbols are all 20X20
/// Glyphs are 16X16 (https://developer.microsoft.com/en-us/windows/downloads/sample-code/symbols-and-glyphs/glyph-layouts/)
/// </summary>
/// <seealso cref="System.Windows.Forms.Control" />
[Designer(typeof(Design.FlatIconDesigner))]
[ToolboxBitmap(typeof(PictureBox))]
public class FlatIcon : Control
{
    #region Constructor

    static FlatIcon()
    {
        // Static field initializers run before this body, so _fontNames is already set when the
        // scan runs.
        _fontName = GetDefaultFontName();
    }

    /// <summary>
    /// Returns the first installed candidate in list order, or an empty string when none is
    /// installed.
    /// </summary>
    public static string GetDefaultFontName()
    {
        var count = _fontNames.Length;
        for (var index = 0; index < count; index++)
        {
            if (FontExists(_fontNames[index]))
                return _fontNames[index];
        }
        return string.Empty;
    }

    private static bool FontExists(string fontName)
    {
        using var font = new Font(fontName, 12F, FontStyle.Regular, GraphicsUnit.Pixel);
        // GDI+ substitutes a fallback family for an unknown name, so a matching Name means the
        // font is installed.
        return font.Name == fontName;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FlatIcon"/> class.
    /// </summary>
    public FlatIcon()
    {
        SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        // -1 never equals IconSize - 1 for a positive IconSize, so the first GetFont call builds
        // the font.
        _fontSize = -1;
        // The list must exist before Symbol is set, because setting it changes Text and triggers
        // AssignOperations.
        _operations = [];
        FontBold = true;
        // With zero padding and no shape, IconSize 32 gives a 32x32 control.
        IconSize = 32;
        Symbol = FlatIconSymbol.Accept;

        FlatOptions.Options.Changed += FlatCake_Changed;
        UpdateColors();
    }

    private void FlatCake_Changed(object? sender, EventArgs e)
    {
        UpdateColors();
    }

    private void UpdateColors()
    {
        // The background comes from the form color for the current mode and the foreground from
        // the Normal label palette; both are reapplied on every theme change.
        BackColor = FlatPaint.FormColor.BackColor(FlatOptions.Options.Mode);
        var labelColor = FlatLabelColor.GetColors(PaintState.Normal);
        ForeColor = labelColor.ForeColor;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            _iconFont?.Dispose();
            FlatOptions.Options.Changed -= FlatCake_Changed;
        }

        base.Dispose(disposing);
    }
    #endregion Constructor

    /// <summary>
    /// The name of a valid and installed font to be used with the Flat Icon control.
    /// </summary>
    [Browsable(false), DefaultValue(null)]
    public string FontName => _fontName;

    #region Browsable Properties

    /// <summary>
    /// Gets or sets a value indicating whether [make text bold].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [make text bold]; otherwise, <c>false</c>.
    /// </value>
    [Browsable(true), Category("Appearance"), DefaultValue(true)]
    public bool FontBold { get; set; }

    /// <summary>
    /// The size of the icon
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new int Height
    {
        set
        {
        }
        // Reports the size computed by SetSize; assignments are ignored.
        get => _size.Height;
    }

    /// <summary>
    /// Size of the font used to draw the Icon
    /// </summary>
    /// <value>
    /// The size of the icon.
    /// </value>
    [Browsable(true), DefaultValue(32)]
    public int IconSize
    {
        get => _iconSize;
        set
        {
            _iconSize = value;
            // Resizes the control before repainting; GetFont rebuilds the glyph font lazily on the
            // next paint.
            SetSize();
            Invalidate();
        }
    }

    private void SetSize()
    {
        // The 2-pixel shape border is added only if Shape is not None when this runs: IconSize 32,
        // padding 4 on every side and a circle give 42x42.
        var border = Shape == FlatIconShape.None ? 0 : kShapeBorderWidth;
        _size = new Size
        (
            Padding.Horizontal + IconSize + border,
            Padding.Vertical + IconSize + border
        );
        // Writes through base.Size because the hiding Size property ignores assignments.
        base.Size = _size;
    }

    /// <summary>
    /// Gets or sets the overlay color.
    /// </summary>
    [Browsable(true), DefaultValue(null)]
    public Color? OverlayColor
    {
        get => _overlayColor;
        set
        {
            _overlayColor = value;
            Invalidate();
        }
    }

    /// <summary>
    /// Gets or sets the symbol displayed by the icon.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public FlatIconSymbol Symbol
    {
        get => _symbol;
        set
        {
            _symbol = value;
            // Known symbols become their single character and unknown ones use a fixed fallback
            // character; either way the Text setter rebuilds the operations.
            if (FlatIconSymbols.TryGetSymbol(_symbol, out var chr))
                Text = chr.ToString();
            else
                Text = "\uE10B";
        }
    }

    /// <summary>
    /// Gets or sets the shape of the icon. The default is None.
    /// </summary>
    /// <value>
    /// The shape.
    /// </value>
    [Browsable(true), DefaultValue(FlatIconShape.None)]
    public FlatIconShape Shape
    {
        get => _shape;
        set
        {
            _shape = value;
            SetSize();
            Invalidate();
        }
    }

    /// <summary>
    /// Gets the size of the icon.
    /// </summary>
    /// <value>
    /// The size of the icon.
    /// </value>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new Size Size
    {
        get => _size;
        set
        {
        }
    }

    /// <summary>
    /// Gets or sets the text associated with this control.
    /// </summary>
    /// <value>The text.</value>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Localizable(false)]
    public override string? Text
    {
        get => base.Text;
        set
        {
            // Operations are rebuilt only when the text actually changes.
            if (base.Text != value)
            {
                base.Text = value;
                AssignOperations();
                Invalidate();
            }
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [use border color].
    /// </summary>
    /// <value>
    /// <c>true</c> if [use border color]; otherwise, <c>false</c>.
    /// </value>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public bool UseBorderColor
    {
        get => _useBorderColor;
        set
        {
            _useBorderColor = value;
            // The border color is used only by the shape outline, so no repaint is needed without
            // a shape.
            if (Shape != FlatIconShape.None)
                Invalidate();
        }
    }

    /// <summary>
    /// The size of the icon
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new int Width
    {
        set
        {
        }
        // Reports the size computed by SetSize; assignments are ignored.
        get => _size.Width;
    }

    #endregion Browsable Properties

    #region Overrides

    protected override void OnPaddingChanged(EventArgs e)
    {
        // Padding is part of the control size, so the size is recomputed before the base handler
        // runs.
        SetSize();
        base.OnPaddingChanged(e);
    }

    /// <summary>
    /// Raises the paint event.
    /// </summary>
    /// <param name="e">The <see cref="System.Windows.Forms.PaintEventArgs" /> instance containing the event data.</param>
    protected override void OnPaint(PaintEventArgs e)
    {
        DrawIcon(e.Graphics);
    }

    public void DrawIcon(Graphics g)
    {
        DrawIcon(g, ForeColor, BackColor);
    }

    /// <summary>
    /// Draws the icon.
    /// </summary>
    /// <param name="g">The Graphics surface.</param>
    /// <param name="foreColor">Color of the foreground.</param>
    /// <param name="backColor">Color of the background.</param>
    public void DrawIcon(Graphics g, Color foreColor, Color backColor)
    {
        var font = GetFont();

        // Clears the whole surface, and the icon is then drawn at the padding offset.
        g.Clear(backColor);

        // A new transparent bitmap is made on each call and the operations draw into it in order,
        // so a flip affects only the parts drawn before it.
        using var icon = new Bitmap(IconSize, IconSize);
        using var gt = Graphics.FromImage(icon);
        gt.TextRenderingHint = TextRenderingHint.AntiAlias;

        for (var index = 0; index < _operations.Count; index++)
            DrawIconPart(icon, gt, _operations[index], font, foreColor, backColor);

        g.DrawImage(icon, Padding.Left, Padding.Top);

        if (Shape != FlatIconShape.None)
        {
            // UseBorderColor uses the theme border color for the outline instead of the glyph
            // color.
            var color = UseBorderColor ? FlatOptions.Options.BorderColor : foreColor;
            // Width 34 gives a 32-pixel outline: a circle from 0,0 and a square from 1,1 sized 31,
            // both drawn with a 2-pixel pen.
            var dimension = Width - kShapeBorderWidth;

            using var pen = new Pen(color, kShapeBorderWidth);
            if (Shape == FlatIconShape.Circle)
            {
                using var _ = new UseAntiAlias(g);
                g.DrawEllipse(pen, 0, 0, dimension, dimension);
            }
            else if (Shape == FlatIconShape.Square)
                g.DrawRectangle(pen, 1, 1, dimension - 1, dimension - 1);
        }
    }

    /// <summary>
    /// Draws the icon part.
    /// </summary>
    /// <param name="icon">The target.</param>
    /// <param name="g">The g.</param>
    /// <param name="iconOperation">The icon operation.</param>
    /// <param name="font">The font.</param>
    /// <param name="foreColor">Color of the foreground.</param>
    /// <param name="backColor">Color of the background.</param>
    private void DrawIconPart(Bitmap icon, Graphics g, IconOperation iconOperation, Font font, Color foreColor, Color backColor)
    {
        switch (iconOperation.Code)
        {
            case IconOperationCode.Character:
                using (var solidBrush = new SolidBrush(foreColor))
                    g.DrawString(iconOperation.Parameter, font, solidBrush, 0, 0, StringFormat.GenericTypographic);
                break;
            case IconOperationCode.FlipHorizontal:
                // Flips the bitmap in place, mirroring everything drawn so far; parts drawn later
                // are not mirrored.
                icon.RotateFlip(RotateFlipType.RotateNoneFlipX);
                break;
            case IconOperationCode.FlipVertical:
                icon.RotateFlip(RotateFlipType.RotateNoneFlipY);
                break;
            case IconOperationCode.Overlay:
                // The overlay glyph, whose Parameter holds one character, is rendered to its own
                // bitmap at the same size, passed through FillHolePixels with the background color
                // and drawn over the earlier parts.
                var overlayBitmapHole = new OverlayBitmapHole();
                using (var overlayIcon = GetIconImage(iconOperation.Parameter[0], _iconSize, font, foreColor))
                using (var image = overlayBitmapHole.FillHolePixels(overlayIcon, backColor, backColor))
                using (new UseAntiAlias(g))
                    g.DrawImage(image, 0, 0);
                break;
        }
    }

    /// <summary>
    /// Gets the icon image.
    /// </summary>
    /// <param name="c">The symbol.</param>
    /// <param name="iconSize">Size of the icon.</param>
    /// <param name="font">The font.</param>
    /// <param name="foreColor">Color of the font.</param>
    /// <param name="backColor">Color of the background, null for transparent.</param>
    /// <returns>An Image containing the icon (must call Dispose() on the returned value).</returns>
    public static Bitmap GetIconImage(char c, int iconSize, Font font, Color foreColor, Color? backColor = null)
    {
        // The caller owns and must dispose the returned bitmap; without a backColor it stays
        // transparent.
        var icon = new Bitmap(iconSize, iconSize);
        using var gt = Graphics.FromImage(icon);
        if (backColor != null)
            gt.Clear((Color)backColor);
        gt.SmoothingMode = SmoothingMode.AntiAlias;
        using var solidBrush = new SolidBrush(foreColor);
        gt.TextRenderingHint = TextRenderingHint.AntiAlias;
        gt.DrawString(c.ToString(), font, solidBrush, 0, 0, StringFormat.GenericTypographic);
        return icon;
    }

    #endregion Overrides

    #region Methods

    /// <summary>
    /// Assigns the operations.
    /// </summary>
    private void AssignOperations()
    {
        // Text is split on ';' and each group is read by its length: four hex digits give a
        // character, two letters give a command and one character is taken literally; groups of
        // any other length are skipped.
        var useCode = IconOperationCode.Character;
        _operations.Clear();
        var groups = Text.Split(';');
        foreach (var group in groups)
        {
            if (group.Length == 4)
            {
                // Parsed as a hexadecimal short, and groups that fail to parse are dropped; for
                // example "0041" yields 'A'.
                if (short.TryParse(group, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var chr))
                    _operations.Add(new IconOperation(useCode, ((char)chr).ToString()));
                // An OL marker applies only to the next character group, because each character
                // resets the code.
                useCode = IconOperationCode.Character;
            }
            else if (group.Length == 2)
            {
                // FH and FV add flips at their position in the list, case-insensitively, while OL
                // only marks the next character as an overlay, so "A;OL;B" draws A and then
                // overlays B. Other two-letter groups are ignored.
                switch (group.ToUpper())
                {
                    case "FH":
                        _operations.Add(new IconOperation(IconOperationCode.FlipHorizontal, string.Empty));
                        break;
                    case "FV":
                        _operations.Add(new IconOperation(IconOperationCode.FlipVertical, string.Empty));
                        break;
                    case "OL":
                        useCode = IconOperationCode.Overlay;
                        break;
                }
            }
            else if (group.Length == 1)
            {
                _operations.Add(new IconOperation(useCode, group));
                useCode = IconOperationCode.Character;
            }
        }
    }

    private Font GetFont()
    {
        // Rebuilds only when IconSize has changed, disposing the old font first; IconSize 32 gives
        // a 31-pixel font.
        if (_fontSize != _iconSize - 1)
        {
            _fontSize = _iconSize - 1;
            _iconFont?.Dispose();
            _iconFont = GetFont(_fontSize, FontBold);
        }
        return _iconFont!;
    }

    /// <summary>
    /// Gets the font.
    /// </summary>
    /// <param name="fontSize">Size of the font.</param>
    /// <param name="bold">if set to <c>true</c> [bold].</param>
    /// <returns></returns>
    public static Font GetFont(int fontSize, bool bold)
    {
        // The size is in pixels, matching the bitmap dimensions used for drawing.
        return new Font(_fontName, fontSize, bold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel);
    }

    #endregion Methods

    #region Fields

    /// <summary>
    /// Pen width for the shape outline, also added to the control size when a shape is set.
    /// </summary>
    private const int kShapeBorderWidth = 2;
    private static readonly string[] _fontNames = ["Segoe Fluent Icons", "Segoe MDL2 Assets"];
    private static readonly string _fontName;
    /// <summary>
    /// Built by AssignOperations from Text and replayed in order by DrawIcon.
    /// </summary>
    private readonly List<IconOperation> _operations;
    /// <summary>
    /// Owned by this control and disposed both when it is rebuilt and in Dispose.
    /// </summary>
    private Font? _iconFont;
    /// <summary>
    /// Pixel size of _iconFont, compared with IconSize - 1 to detect a stale font.
    /// </summary>
    private int _fontSize;
    private int _iconSize;
    private Size _size;
    private FlatIconShape _shape;
    private FlatIconSymbol _symbol;
    private bool _useBorderColor;
    private Color? _overlayColor;
    #endregion Fields
}
