using FlatCake.Colors;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace FlatCake.Controls;

/// <summary>
/// A flat styled radio button.
/// </summary>
[System.ComponentModel.Designer(typeof(Design.FlatRadioButtonDesigner))]
[ToolboxBitmap(typeof(RadioButton))]
public sealed class FlatRadioButton : RadioButton
{
  private bool isHovered, isPressed, isFocused;
  private float _staticFontSize;
  private Font _staticFont;

  /// <summary>
  /// Instantiates a new <see cref="FlatRadioButton"/>.
  /// </summary>
  public FlatRadioButton()
  {
    SetStyle(ControlStyles.UserPaint
            | ControlStyles.OptimizedDoubleBuffer
            | ControlStyles.ResizeRedraw
            | ControlStyles.AllPaintingInWmPaint,
            true);
    FlatOptions.Options.Changed += FlatCake_Changed;
    UpdateColorsAndFonts();
  }

  private void FlatCake_Changed(object sender, EventArgs e)
  {
    UpdateColorsAndFonts();
  }

  private void UpdateColorsAndFonts()
  {
    if (StaticFontSize != 0.0f)
    {
      var previousFont = _staticFont;
      _staticFont = new Font(FlatOptions.Options.LabelFont.FontFamily, StaticFontSize);
      Font = _staticFont;
      // .NET's Font setter keeps the control's own font when the new one is equal to it
      if (previousFont != Font)
      {
        previousFont?.Dispose();
      }
    }
    else
    {
      FlatOptions.Options.SetLabelFont(this);
    }
  }

  /// <summary>
  /// Clean up any resources being used.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    if (disposing)
    {
      FlatOptions.Options.Changed -= FlatCake_Changed;
    }
    base.Dispose(disposing);
  }

  /// <summary>
  /// Gets or sets a value indicating whether the size of the radio button scales with the height, or if it furnishes with a new height and remains static. Useful for things like web comboboxes and sidebars where the appearance is finnicky. Useful in situations where changing the size of the control is impractical.
  /// </summary>
  [System.ComponentModel.Category("Behavior")]
  [System.ComponentModel.DefaultValue(0.0f)]
  [System.ComponentModel.Description("When set to a value other than zero, the Font will stay this size. Intended only for layouts where changing the height would be tedious or impractical.")]
  public float StaticFontSize
  {
    get => _staticFontSize;
    set
    {
      _staticFontSize = value;
      if (_staticFontSize >= 0.0f)
      {
        UpdateColorsAndFonts();
      }
    }
  }

  /// <summary>
  /// Overridden. Draws the entire control and everything in it.
  /// </summary>
  protected override void OnPaint(PaintEventArgs e)
  {
    CheckBoxColors colors = FlatRadioButtonColor.GetColors(GetPaintState());
    var backcolor = FlatPaint.FormColor.BackColor(FlatOptions.Options.Mode);
    e.Graphics.Clear(backcolor);
    e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
    var halfheight = GetBoxHalfHeight();
    var circle = new Rectangle(0, Height / 2 - halfheight, halfheight * 2, halfheight * 2);
    using (var borderPen = new Pen(colors.BorderColor))
    {
      e.Graphics.DrawEllipse(borderPen, circle);
    }
    if ((isPressed && !Checked) || Checked)
    {
      using (var foreBrush = new SolidBrush(colors.ForeColor))
      {
        circle = new Rectangle(circle.Left + 3, circle.Top + 3, circle.Width - 6, circle.Height - 6);
        e.Graphics.FillEllipse(foreBrush, circle);
      }
    }
    e.Graphics.SmoothingMode = SmoothingMode.Default;
    var textRect = new Rectangle(halfheight * 3, 0, Width - halfheight * 3, Height);
    TextRenderer.DrawText(e.Graphics, Text, Font, textRect, colors.ForeColor, backcolor, FlatPaint.GetTextFormatFlags(TextAlign));
    if (isFocused)
    {
      var focusRect = Rectangle.Inflate(textRect, -2, -1);
      ControlPaint.DrawFocusRectangle(e.Graphics, focusRect, colors.ForeColor, backcolor);
    }
  }

  private int GetBoxHalfHeight()
  {
    return (int)(Math.Floor(Math.Min(Font.Height, Height) * 0.8) / 2);
  }

  private PaintState GetPaintState()
  {
    if (!Enabled)
    {
      return PaintState.Disabled;
    }
    else if (isHovered && !isPressed)
    {
      return PaintState.Hover;
    }
    else if (isPressed)
    {
      return PaintState.Pressed;
    }
    else if (isFocused)
    {
      return PaintState.Focused;
    }
    else
    {
      return PaintState.Normal;
    }
  }

  /// <summary>
  /// Overridden. Sets a flag so the control knows it's focused and invaldiates the visuals to force a repaint. The base <see cref="OnEnter"/> function is then also called.
  /// </summary>
  protected override void OnEnter(EventArgs e)
  {
    isFocused = true;
    Invalidate();
    base.OnEnter(e);
  }

  /// <summary>
  /// Overridden. Sets a flag so the control knows it's focused and invaldiates the visuals to force a repaint. The base <see cref="OnGotFocus"/> function is then also called.
  /// </summary>
  protected override void OnGotFocus(EventArgs e)
  {
    isFocused = true;
    Invalidate();
    base.OnGotFocus(e);
  }

  /// <summary>
  /// Overridden. Sets a flag so the control knows it's no longer focused and invaldiates the visuals to force a repaint. The base <see cref="OnLostFocus"/> function is then also called.
  ///</summary>
  protected override void OnLostFocus(EventArgs e)
  {
    isFocused = false;
    isHovered = false;
    isPressed = false;
    Invalidate();
    base.OnLostFocus(e);
  }

  /// <summary>
  /// Overridden. Sets a flag so the control knows it's no longer focused and invaldiates the visuals to force a repaint. The base <see cref="OnLeave"/> function is then also called.
  /// </summary>
  protected override void OnLeave(EventArgs e)
  {
    isFocused = false;
    isHovered = false;
    isPressed = false;
    Invalidate();
    base.OnLeave(e);
  }

  /// <summary>
  /// Overridden. Sets a flag so the control knows that a key's being held down. The base <see cref="OnKeyDown"/> function is then also called.
  /// </summary>
  protected override void OnKeyDown(KeyEventArgs e)
  {
    if (e.KeyCode == Keys.Space)
    {
      isHovered = isPressed = true;
      Invalidate();
    }
    base.OnKeyDown(e);
  }

  /// <summary>
  /// Overridden. Sets a flag so the control knows that a key's no longer being held down. The base <see cref="OnKeyUp"/> function is then also called.
  /// </summary>
  protected override void OnKeyUp(KeyEventArgs e)
  {
    isHovered = isPressed = false;
    Invalidate();
    base.OnKeyUp(e);
  }

  /// <summary>
  /// Overridden. Sets a flag so the control knows when a mouse button's being pressed.  The base <see cref="OnMouseDown"/> function is then also called.
  /// </summary>
  protected override void OnMouseDown(MouseEventArgs e)
  {
    if (e.Button == MouseButtons.Left)
    {
      isPressed = true;
      Invalidate();
    }
    base.OnMouseDown(e);
  }

  /// <summary>
  /// Overridden. Sets a flag so the control knows when the mouse enters its boundaries. The base <see cref="OnMouseEnter"/> function is then also called.
  /// </summary>
  protected override void OnMouseEnter(EventArgs e)
  {
    isHovered = true;
    Invalidate();
    base.OnMouseEnter(e);
  }

  /// <summary>
  /// Overridden. Sets a flag so the control knows when the mouse leaves its boundaries. The base <see cref="OnMouseLeave"/> function is then also called.
  /// </summary>
  protected override void OnMouseLeave(EventArgs e)
  {
    isHovered = false;
    Invalidate();
    base.OnMouseLeave(e);
  }

  /// <summary>
  /// Overridden. Sets a flag so the control knows when a mouse button's no longer being pressed.  The base <see cref="OnMouseUp"/> function is then also called.
  /// </summary>
  protected override void OnMouseUp(MouseEventArgs e)
  {
    isPressed = false;
    Invalidate();
    base.OnMouseUp(e);
  }

  /// <summary>
  /// Overridden. Invalidates the visual to force a repaint.
  /// </summary>
  protected override void OnEnabledChanged(EventArgs e)
  {
    base.OnEnabledChanged(e);
    Invalidate();
  }

  /// <summary>
  /// Overridden. Invalidates the visual to force a repaint.
  /// </summary>
  protected override void OnCheckedChanged(EventArgs e)
  {
    base.OnCheckedChanged(e);
    Invalidate();
  }

  /// <summary>
  /// Overridden. Used to calculate the extra padding then adding it to the size of the text and returns the preferred size of the control.
  /// </summary>
  /// <param name="proposedSize">The proposed size of the control.</param>
  /// <returns>The preferred size of the control.</returns>
  public override Size GetPreferredSize(Size proposedSize)
  {
    base.GetPreferredSize(proposedSize);
    Size preferredSize;
    using (var g = CreateGraphics())
    {
      proposedSize = new Size(int.MaxValue, int.MaxValue);
      preferredSize = TextRenderer.MeasureText(g, Text, Font, proposedSize, FlatPaint.GetTextFormatFlags(TextAlign));
      preferredSize.Width += GetBoxHalfHeight() * 3;
    }
    return preferredSize;
  }
}
