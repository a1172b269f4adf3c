/*
 * Wraps a borderless ValidatingTextBox, docked inside a padded UserControl, and draws the flat
 * background and border around it. Most text-box properties, methods and input events are
 * forwarded to and from that inner box. Colors follow a paint state built from Enabled, focus
 * (tracked through the inner box's Enter/Leave) and hover: SetChildColors applies them to the
 * inner box while OnPaint draws the surrounding panel. Fonts come from the global FlatOptions,
 * whose Changed event re-runs UpdateColorsAndFonts, unless StaticFontSize pins the size. In
 * single-line mode the height is derived from measured text plus Padding, and a MaxLength of 16 or
 * less sizes the control to that many sample characters.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using FlatCake.Colors;
using FlatCake.Design;
using FlatCake.Drawing;

namespace FlatCake.Controls;

/// <summary>
///     Text box that is drawn in a flat design.
/// </summary>
[Designer(typeof (FlatTextBoxDesigner))]
[DefaultEvent(nameof (TextChanged))]
public class FlatTextBox : UserControl
{
  /// <summary>
  /// Pen width in pixels for the border OnPaint draws.
  /// </summary>
  private const int kBorderWidth = 1;

  /// <summary>
  /// Single draws a full rectangle and None draws nothing. Any other value draws only a bottom
  /// line. SetChildColors also uses it to pick the inner box's colors.
  /// </summary>
  private FlatLabelBorderStyle _borderStyle;

  /// <summary>
  /// Set from the inner box's Enter/Leave, because keyboard focus lands on the child rather than on
  /// this control.
  /// </summary>
  private bool _isFocused;
  /// <summary>
  /// The inner box's MouseEnter/MouseLeave are forwarded to OnMouseEnter/OnMouseLeave, so hovering
  /// over the child also sets this.
  /// </summary>
  private bool _isHovered;
  /// <summary>
  /// Kept separately because the inner box's AutoSize is only switched on when it is single-line.
  /// </summary>
  private bool _autoSize; // Stores the AutoSize value
  /// <summary>
  /// Zero means the size follows the options font.
  /// </summary>
  private float _staticFontSize;
  /// <summary>
  /// Kept so the previous static font can be disposed when a new one replaces it.
  /// </summary>
  private Font _staticFont;

  private IContainer components;
  private ValidatingTextBox textBox;


  /// <summary>
  /// InitializeComponent must run first, because UpdateColorsAndFonts and the overridden property
  /// setters all write to textBox.
  /// </summary>
  public FlatTextBox()
  {
    InitializeComponent();

    DoubleBuffered = true;
    ResizeRedraw = true;

    _borderStyle = FlatLabelBorderStyle.Single;

    // Removed again in Dispose.
    FlatOptions.Options.Changed += FlatCake_Changed;

    UpdateColorsAndFonts();
  }


  private void FlatCake_Changed(object sender, EventArgs e)
  {
    UpdateColorsAndFonts();
  }

  /// <summary>
  /// Runs from the constructor, on every options change and whenever StaticFontSize changes.
  /// </summary>
  private void UpdateColorsAndFonts()
  {
    if (StaticFontSize != 0)
    {
      // Use the font family from options, with the static size.
      var previousFont = _staticFont;
      // For example, a StaticFontSize of 9 gives a 9-point font in whatever family the options
      // currently use.
      _staticFont = new Font(FlatOptions.Options.TextFont.FontFamily, StaticFontSize);
      Font = _staticFont;
      // .NET's Font setter keeps the control's own font when the new one is equal to it
      if (previousFont != Font)
      {
        // Disposed only when the control no longer returns it as its Font, so a font still in use
        // is not released.
        previousFont?.Dispose();
      }
    }
    else
    {
      // With no static size, the options decide the font and apply it through SetTextFont.
      FlatOptions.Options.SetTextFont(this);
    }

    SetChildColors();

    // Both are invalidated: the child repaints with its new colors and this control repaints its
    // border.
    textBox.Invalidate();
    Invalidate();
  }

  [DefaultValue(false)]
  [Category("Behavior")]
  public bool AcceptsReturn
  {
    get => textBox.AcceptsReturn;
    set => textBox.AcceptsReturn = value;
  }

  [DefaultValue(false)]
  [Category("Behavior")]
  public bool AcceptsTab
  {
    get => textBox.AcceptsTab;
    set => textBox.AcceptsTab = value;
  }

  [DefaultValue(false)]
  [Category("Behavior")]
  public override bool AutoSize
  {
    get => _autoSize;
    set
    {
      _autoSize = value;
      // Single-line AutoSize lets the child's height follow its font; a multiline child keeps its
      // docked size.
      textBox.AutoSize = value && !textBox.Multiline;
    }
  }

  /// <summary>
  /// Gets or sets the <see cref="FlatLabelBorderStyle"/> for this <see cref="FlatTextBox"/>.
  /// </summary>
  [DefaultValue(FlatLabelBorderStyle.Single)]
  [Category("Appearance")]
  public FlatLabelBorderStyle BorderStyle
  {
    get => _borderStyle;
    set
    {
      if (_borderStyle != value)
      {
        _borderStyle = value;
        // Repaints only on an actual change.
        Invalidate();
      }
    }
  }

  [Category("Appearance")]
  public override Font Font
  {
    get => base.Font;
    [param: AllowNull]
    set
    {
      // The font is also copied to the inner box and the height recalculated, so any font change
      // resizes a single-line control.
      base.Font = value;

      textBox.Font = value;
      UpdateControlHeight();
    }
  }

  [Category("Behavior")]
  [DefaultValue(32767)]
  public int MaxLength
  {
    get => textBox.MaxLength;
    set
    {
      // Setting a MaxLength of 4, for example, shrinks the width to fit "MAIM" plus padding.
      textBox.MaxLength = value;

      // We direcly change the size property here to avoid changing the size
      // of the applications design protoype (double resize).
      base.Size = GetPreferredSize(base.Size);
    }
  }

  /// <summary>
  /// When MaxLength is above 16 or the box is multiline, returns the proposed size (or MinimumSize
  /// if it is empty). Otherwise measures the first MaxLength characters of a sample string, adds
  /// Padding on each side, and clamps the result to MinimumSize and MaximumSize. For example, a
  /// measured 40x17 with Padding 4 becomes 48x25 before clamping.
  /// </summary>
  public override Size GetPreferredSize(Size proposedSize)
  {
    if (MaxLength > 16 || Multiline)
    {
      // Return the current size. We don't want AutoSize to kick in when the max length is > 16.
      return proposedSize.IsEmpty ? MinimumSize : proposedSize;
    }

    // The sample has exactly 16 characters, which matches the threshold above so the slice stays
    // in range.
    ReadOnlySpan<char> s = "MAIMMAIMMAIMMAIM".AsSpan().Slice(0, MaxLength);

    // Determine the height of the text using the normal TextRenderer method (this wraps GDI32).
    Size widthAndHeight;
    int height;

    using (Graphics g = CreateGraphics())
    {
      // The caller's size is replaced by an unbounded one, so the measurement is not limited by
      // the size being asked about.
      proposedSize = new Size(int.MaxValue, int.MaxValue);
      widthAndHeight = TextRenderer.MeasureText(g, s.ToString(), Font, proposedSize);

      // Add the control's padding on every side.
      height = widthAndHeight.Height + Padding.Top + Padding.Bottom;
      int width = widthAndHeight.Width + Padding.Left + Padding.Right;

      // A MaximumSize dimension of 0 is treated as no upper limit.
      height = Math.Clamp(height, MinimumSize.Height, MaximumSize.Height == 0 ? int.MaxValue : MaximumSize.Height);

      widthAndHeight = new Size(
        Math.Clamp(width, MinimumSize.Width, MaximumSize.Width == 0 ? int.MaxValue : MaximumSize.Width),
        height);
    }

    return widthAndHeight;
  }

  [DefaultValue(false)]
  [Category("Behavior")]
  public bool Multiline
  {
    get => textBox.Multiline;
    set
    {
      if (textBox.Multiline != value)
      {
        // The inner box raises MultilineChanged, which TextBox_MultilineChanged re-raises from
        // this control.
        textBox.Multiline = value;
      }
    }
  }

  [DefaultValue('\0')]
  [Category("Behavior")]
  public char PasswordChar
  {
    get => textBox.PasswordChar;
    set => textBox.PasswordChar = value;
  }

  [DefaultValue("")]
  [Browsable(true)]
  public string PlaceholderText
  {
    get => textBox.PlaceholderText;
    set => textBox.PlaceholderText = value;
  }

  [DefaultValue(false)]
  [Category("Behavior")]
  public bool ReadOnly
  {
    get => textBox.ReadOnly;
    set => textBox.ReadOnly = value;
  }

  [DefaultValue(ScrollBars.None)]
  [Category("Behavior")]
  public ScrollBars ScrollBars
  {
    get => textBox.ScrollBars;
    set
    {
      if (textBox.ScrollBars != value)
      {
        textBox.ScrollBars = value;
      }
    }
  }

  [Category("Appearance")]
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public int SelectionLength
  {
    get => textBox.SelectionLength;
    set => textBox.SelectionLength = value;
  }

  [Category("Appearance")]
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public int SelectionStart
  {
    get => textBox.SelectionStart;
    set => textBox.SelectionStart = value;
  }

  /// <summary>
  /// Hides Control.Size so every assignment through this type passes through GetPreferredSize. For
  /// a short single-line MaxLength, the requested size is replaced by the measured one.
  /// </summary>
  [Category("Layout")]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
  public new Size Size
  {
    get => base.Size;
    set
    {
      base.Size = GetPreferredSize(value);
    }
  }

  [Category("Behavior")]
  [DefaultValue(0f)]
  [Description(
    "When set to a value other than zero, the Font will stay this size. Intended only for layouts where changing the height would be tedious or impractical.")]
  public float StaticFontSize
  {
    get => _staticFontSize;
    set
    {
      if (_staticFontSize != value)
      {
        _staticFontSize = value;
        // Rebuilds the font immediately; setting it back to 0 returns the control to the options
        // font.
        UpdateColorsAndFonts();
      }
    }
  }

  [EditorBrowsable(EditorBrowsableState.Always)]
  [Browsable(true)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
  [Bindable(true)]
  public override string Text
  {
    // Text lives only in the inner box; reading or writing this control's Text goes straight to
    // it.
    get => textBox.Text;
    [param: AllowNull]
    set => textBox.Text = value;
  }

  [DefaultValue(false)]
  [Category("Behavior")]
  public bool UseSystemPasswordChar
  {
    get => textBox.UseSystemPasswordChar;
    set => textBox.UseSystemPasswordChar = value;
  }

  [DefaultValue(true)]
  [Category("Behavior")]
  public bool WordWrap
  {
    get => textBox.WordWrap;
    set
    {
      if (textBox.WordWrap != value)
      {
        textBox.WordWrap = value;
      }
    }
  }

  /// <summary>
  /// Both events are raised from the inner box's events, with this control as sender.
  /// </summary>
  public event EventHandler AcceptsTabChanged;
  public event EventHandler MultilineChanged;


  /// <summary>
  /// Hides Control.TextChanged and fires from the inner box's TextChanged. Handlers attached
  /// through a Control-typed reference subscribe to the base event instead.
  /// </summary>
  [Browsable(true)]
  [EditorBrowsable(EditorBrowsableState.Always)]
  public new event EventHandler TextChanged;

  [Browsable(true)]
  public event EventHandler<TextValidationEventArgs> TextValidating;


  /// <summary>
  /// Single fills with the state's back color. Other styles use the form background so the box
  /// blends into its parent, matching the choice SetChildColors makes for the inner box.
  /// </summary>
  protected override void OnPaint(PaintEventArgs e)
  {
    TextBoxColors paint = FlatTextBoxColor.GetColors(GetPaintState());

    // Fill panel background.
    Color backColor = BorderStyle == FlatLabelBorderStyle.Single
      ? paint.BackColor
      : FlatPaint.FormColor.BackColor(FlatOptions.Options.Mode);

    e.Graphics.Clear(backColor);

    // Only draw border if the text box is not borderless.
    if (BorderStyle != FlatLabelBorderStyle.None)
    {
      using Pen pen = new(paint.BorderColor, kBorderWidth);

      if (BorderStyle == FlatLabelBorderStyle.Single)
      {
        // Width - 1 and Height - 1 keep the one-pixel outline inside the client area.
        e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
      }
      else
      {
        e.Graphics.DrawLine(pen, 0, Height - 1, Width, Height - 1);
      }
    }
  }


  /// <summary>
  /// Priority is Disabled, then Focused, then Hover, so a focused box under the mouse still paints
  /// as Focused.
  /// </summary>
  private PaintState GetPaintState()
  {
    if (!Enabled)
    {
      return PaintState.Disabled;
    }

    if (_isFocused)
    {
      return PaintState.Focused;
    }

    return _isHovered ? PaintState.Hover : PaintState.Normal;
  }

  /// <summary>
  /// True when either the inner box or this control itself has focus.
  /// </summary>
  public override bool Focused => textBox.Focused || base.Focused;

  /// <summary>
  /// Colors and height are reapplied once the control is loaded.
  /// </summary>
  protected override void OnLoad(EventArgs e)
  {
    base.OnLoad(e);

    SetChildColors();
    UpdateControlHeight();
  }

  protected override void OnMouseEnter(EventArgs e)
  {
    // Refresh repaints synchronously, so the hover colors appear at once.
    _isHovered = true;
    Refresh();
    base.OnMouseEnter(e);
  }

  protected override void OnMouseLeave(EventArgs e)
  {
    _isHovered = false;
    Refresh();
    base.OnMouseLeave(e);
  }


  /// <summary>
  /// Every resize recalculates the height, so in single-line mode Height cannot be set freely.
  /// </summary>
  protected override void OnResize(EventArgs e)
  {
    base.OnResize(e);
    UpdateControlHeight();
  }


  private void TextBox_AcceptsTabChanged(object sender, EventArgs e)
  {
    AcceptsTabChanged?.Invoke(this, e);
  }

  /// <summary>
  /// These handlers re-raise the inner box's input events through this control's On methods, so
  /// subscribers of this control see clicks, keys and mouse moves made on the child.
  /// </summary>
  private void TextBox_Click(object sender, EventArgs e)
  {
    OnClick(e);
  }

  private void TextBox_DoubleClick(object sender, EventArgs e)
  {
    OnDoubleClick(e);
  }

  private void TextBox_Enter(object sender, EventArgs e)
  {
    // The focus flag must be set before SetChildColors, which reads it through GetPaintState.
    _isFocused = true;
    SetChildColors();
    Invalidate();
  }

  private void TextBox_KeyDown(object sender, KeyEventArgs e)
  {
    OnKeyDown(e);
  }

  private void TextBox_KeyUp(object sender, KeyEventArgs e)
  {
    OnKeyUp(e);
  }

  private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
  {
    OnKeyPress(e);
  }

  private void TextBox_Layout(object sender, LayoutEventArgs e)
  {
    OnLayout(e);
  }

  private void TextBox_Leave(object sender, EventArgs e)
  {
    _isFocused = false;
    SetChildColors();
    Invalidate();
  }

  private void TextBox_MouseClick(object sender, MouseEventArgs e)
  {
    OnMouseClick(e);
  }

  private void TextBox_MouseDoubleClick(object sender, MouseEventArgs e)
  {
    OnMouseDoubleClick(e);
  }

  private void TextBox_MouseDown(object sender, MouseEventArgs e)
  {
    OnMouseDown(e);
  }

  private void TextBox_MouseEnter(object sender, EventArgs e)
  {
    OnMouseEnter(e);
  }

  private void TextBox_MouseHover(object sender, EventArgs e)
  {
    OnMouseHover(e);
  }

  private void TextBox_MouseLeave(object sender, EventArgs e)
  {
    OnMouseLeave(e);
  }

  private void TextBox_MouseMove(object sender, MouseEventArgs e)
  {
    OnMouseMove(e);
  }

  private void TextBox_MouseUp(object sender, MouseEventArgs e)
  {
    OnMouseUp(e);
  }

  private void TextBox_Move(object sender, EventArgs e)
  {
    OnMove(e);
  }

  private void TextBox_MultilineChanged(object sender, EventArgs e)
  {
    MultilineChanged?.Invoke(this, e);
  }

  private void TextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
  {
    OnPreviewKeyDown(e);
  }

  private void TextBox_TextChanged(object sender, System.EventArgs e)
  {
    TextChanged?.Invoke(this, e);
  }

  private void TextBox_TextValidating(object sender, TextValidationEventArgs e)
  {
    TextValidating?.Invoke(this, e);
  }

  public void AppendText(string text)
  {
    textBox.AppendText(text);
  }

  public void Clear()
  {
    textBox.Text = null;
  }

  public void ClearUndo()
  {
    textBox.ClearUndo();
  }

  public void Copy()
  {
    textBox.Copy();
  }

  public void Cut()
  {
    textBox.Cut();
  }

  public void DeselectAll()
  {
    // Clears the selection but leaves the caret at SelectionStart.
    textBox.SelectionLength = 0;
  }

  public void Select(int start, int length)
  {
    textBox.Select(start, length);
  }

  public void SelectAll()
  {
    textBox.SelectAll();
  }

  public void Paste()
  {
    textBox.Paste();
  }

  public void ScrollToCaret()
  {
    textBox.ScrollToCaret();
  }

  public override string ToString()
  {
    return textBox.ToString();
  }

  /// <summary>
  /// Single uses the state's back and fore colors. Other styles put the text on the form background
  /// using BorderLessForeColor, matching OnPaint.
  /// </summary>
  private void SetChildColors()
  {
    TextBoxColors paint = FlatTextBoxColor.GetColors(GetPaintState());

    if (BorderStyle == FlatLabelBorderStyle.Single)
    {
      textBox.BackColor = paint.BackColor;
      textBox.ForeColor = paint.ForeColor;
    }
    else
    {
      textBox.BackColor = FlatPaint.FormColor.BackColor(FlatOptions.Options.Mode);
      textBox.ForeColor = paint.BorderLessForeColor;
    }
  }

  /// <summary>
  /// Single-line only. Measures "Text" in the current font, adds 1, and forces the inner box to
  /// that height; this control's Height becomes that value plus top and bottom Padding. For
  /// example, a measured 16 gives 17, and with Padding 4 the Height is 25.
  /// </summary>
  private void UpdateControlHeight()
  {
    if (!textBox.Multiline)
    {
      // Determine the height of the text using the normal TextRenderer method (this wraps GDI32).
      Size size = TextRenderer.MeasureText("Text", Font);
      int h = size.Height + 1; // +1 to fit.

      // We temporarily enable multi line mode on the text box to fix its height
      // to match the text height. This is so the text after it is actually cropped.

      // Although WinForms will no allow lower than the font height, this allows it
      // to match our own calculation.
      textBox.Multiline = true;
      textBox.MinimumSize = new Size(0, h);
      textBox.Multiline = false;

      // Setting Height raises OnResize, which calls back in here. The second pass computes the
      // same height, so it does not change again.
      Height = h + Padding.Top + Padding.Bottom;
    }
  }

  /// <summary>
  /// Unsubscribing from the global options stops later option changes from reaching a disposed
  /// control.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
    {
      components.Dispose();
    }

    if (disposing)
    {
      FlatOptions.Options.Changed -= FlatCake_Changed;
    }

    base.Dispose(disposing);
  }


  /// <summary>
  /// textBox is created before the Font assignment because that assignment goes through the
  /// overridden setter, which writes to textBox and calls UpdateControlHeight. The child is docked
  /// to Fill inside a Padding of 4.
  /// </summary>
  private void InitializeComponent()
  {
    textBox = new ValidatingTextBox();
    SuspendLayout();
    // 
    // textBox
    // 
    textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
    textBox.Dock = DockStyle.Fill;
    textBox.Location = new Point(4, 4);
    textBox.Margin = new Padding(0);
    textBox.Name = "textBox";
    textBox.Size = new Size(242, 15);
    textBox.TabIndex = 0;
    textBox.TextValidating += TextBox_TextValidating;
    textBox.AcceptsTabChanged += TextBox_AcceptsTabChanged;
    textBox.Click += TextBox_Click;
    textBox.MouseClick += TextBox_MouseClick;
    textBox.MultilineChanged += TextBox_MultilineChanged;
    textBox.TextChanged += TextBox_TextChanged;
    textBox.DoubleClick += TextBox_DoubleClick;
    textBox.Enter += TextBox_Enter;
    textBox.KeyDown += TextBox_KeyDown;
    textBox.KeyPress += TextBox_KeyPress;
    textBox.KeyUp += TextBox_KeyUp;
    textBox.Layout += TextBox_Layout;
    textBox.Leave += TextBox_Leave;
    textBox.MouseDoubleClick += TextBox_MouseDoubleClick;
    textBox.MouseDown += TextBox_MouseDown;
    textBox.MouseEnter += TextBox_MouseEnter;
    textBox.MouseLeave += TextBox_MouseLeave;
    textBox.MouseHover += TextBox_MouseHover;
    textBox.MouseMove += TextBox_MouseMove;
    textBox.MouseUp += TextBox_MouseUp;
    textBox.Move += TextBox_Move;
    textBox.PreviewKeyDown += TextBox_PreviewKeyDown;
    // 
    // FlatTextBox
    // 
    AutoScaleMode = AutoScaleMode.None;
    BackColor = SystemColors.Window;
    Controls.Add(textBox);
    Font = new Font("Microsoft Sans Serif", 9.5F, FontStyle.Regular, GraphicsUnit.Point, 0);
    ForeColor = Color.DimGray;
    Name = "FlatTextBox";
    Padding = new Padding(4);
    Size = new Size(250, 30);
    ResumeLayout(false);
    PerformLayout();
  }
}
