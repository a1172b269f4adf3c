/*
 * A Button subclass painted entirely by its own OnPaint: a state-colored background, an outline
 * while pressed, an optional large count at the top-right, and its Text at the bottom-left with a
 * focus rectangle. Pressed and focused flags are toggled by left mouse, the Space key and focus
 * events, each followed by Invalidate so the next paint shows them. It implements
 * IContainerControl to record an active child, and takes its label font from the global options,
 * reapplied on each Changed until Dispose.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using FlatCake.Colors;
using FlatCake.Design;

namespace FlatCake.Controls;

/// <summary>
///     Simple tile for organising buttons into small squares.
/// </summary>
[Designer(typeof (FlatTileDesigner))]
[ToolboxBitmap(typeof (Button))]
public sealed class FlatTile : Button, IContainerControl
{
  /// <summary>
  /// Set by a left mouse press or Space key down. Cleared on mouse up, on any key up, and on focus
  /// loss. While set, OnPaint draws the outline.
  /// </summary>
  private bool _isPressed;
  /// <summary>
  /// Set on Enter/GotFocus and cleared on Leave/LostFocus; while set, a focus rectangle is drawn
  /// around the text.
  /// </summary>
  private bool _isFocused;
  private Control activeControl;
  /// <summary>
  /// Values of zero or below are not drawn.
  /// </summary>
  private int tileCount;
  /// <summary>
  /// Fixed 32-pixel font owned by this tile and disposed in Dispose; option changes do not affect
  /// it.
  /// </summary>
  private readonly Font _tileCountFont;

  /// <summary>
  ///     Initialises a new instance of the <see cref="FlatTile" /> class.
  /// </summary>
  public FlatTile()
  {
    _tileCountFont = new Font("Segoe UI", 32.0F, FontStyle.Regular, GraphicsUnit.Pixel);

    // UserPaint makes OnPaint replace Button's own drawing, and the buffering flags paint it
    // off-screen first.
    SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

    FlatOptions.Options.Changed += FlatCake_Changed;

    UpdateFonts();
  }

  private void FlatCake_Changed(object sender, EventArgs e)
  {
    UpdateFonts();
  }

  private void UpdateFonts()
  {
    FlatOptions.Options.SetLabelFont(this);
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing)
    {
      FlatOptions.Options.Changed -= FlatCake_Changed;
      _tileCountFont.Dispose();
    }

    base.Dispose(disposing);
  }

  /// <summary>
  /// Gets or sets the active control.
  /// </summary>
  [DefaultValue(null)]
  [Browsable(false)]
  public Control ActiveControl
  {
    get => activeControl;
    set => activeControl = value;
  }

  /// <summary>
  /// Gets or sets the value on the top-right tile.
  /// </summary>
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
  public int TileCount
  {
    get => tileCount;
    set
    {
      if (tileCount != value)
      {
        tileCount = value;
        Invalidate();
      }
    }
  }
  
  /// <inheritdoc/>
  protected override void OnPaint(PaintEventArgs e)
  {
    // GetPaintState only yields Disabled or Normal, so pressed and focused show only through the
    // outline and focus rectangle.
    ButtonColors paint = FlatTileColor.GetColors(GetPaintState());

    e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
    e.Graphics.CompositingQuality = CompositingQuality.HighQuality;

    // Fill panel background.
    e.Graphics.Clear(paint.BackColor);

    // Draw a border while the tile is pressed.
    if (_isPressed)
    {
      using Pen pen = new(FlatPaint.FormColor.ForeColor(FlatOptions.Options.Mode));
      Point[] points =
      {
        new(0, 0), new(Width - 1, 0), new(Width - 1, Height - 1), new(0, Height - 1)
      };
      e.Graphics.DrawPolygon(pen, points);
    }

    if (TileCount > 0)
    {
      // The count is right-aligned at the top edge. For example, a 100-wide tile and a count
      // measured 30 wide give x = 70.
      Size size = TextRenderer.MeasureText(TileCount.ToString(), _tileCountFont);
      e.Graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
      TextRenderer.DrawText(e.Graphics, TileCount.ToString(), _tileCountFont, 
        new Point(Width - size.Width, 0), paint.ForeColor);
      e.Graphics.TextRenderingHint = TextRenderingHint.SystemDefault;
    }

    // Draw text in normal gravity direction.
    Size size1 = TextRenderer.MeasureText(Text, Font);
    // Placed 2 pixels from the left and bottom edges. For example, a Height of 100 and a text
    // height of 15 give y = 83.
    TextRenderer.DrawText(e.Graphics, Text, Font, new Point(2, Height - size1.Height - 2),
      paint.ForeColor, paint.BackColor);

    if (_isFocused)
    {
      // The focus rectangle uses the same origin and measured size as the text it surrounds.
      Rectangle rect = new(2, Height - size1.Height - 2,
        size1.Width, size1.Height);
      ControlPaint.DrawFocusRectangle(e.Graphics, rect,
        paint.ForeColor, paint.BackColor);
    }

    // Refresh children, as we don't want them behind us...
    // Always draw over them!
    for (int i = 0; i < Controls.Count; ++i)
    {
      Controls[i].Refresh();
    }
  }
  
  private PaintState GetPaintState()
  {
    if (!Enabled)
    {
      return PaintState.Disabled;
    }

    return PaintState.Normal;
  }
  
  /// <inheritdoc/>
  public bool ActivateControl(Control control)
  {
    if (Controls.Contains(control))
    {
      control.Select();

      activeControl = control;
      return true;
    }
    return false;
  }
  
  /// <inheritdoc/>
  protected override void OnEnter(EventArgs e)
  {
    _isFocused = true;
    Invalidate();
    base.OnEnter(e);
  }
  
  /// <inheritdoc/>
  protected override void OnGotFocus(EventArgs e)
  {
    _isFocused = true;
    Invalidate();
    base.OnGotFocus(e);
  }
  
  /// <inheritdoc/>
  protected override void OnLostFocus(EventArgs e)
  {
    _isFocused = false;
    // Clearing the pressed flag as well keeps a press interrupted by focus loss from leaving the
    // outline drawn.
    _isPressed = false;
    Invalidate();
    base.OnLostFocus(e);
  }
  
  /// <inheritdoc/>
  protected override void OnLeave(EventArgs e)
  {
    _isFocused = false;
    _isPressed = false;
    Invalidate();
    base.OnLeave(e);
  }
  
  /// <inheritdoc/>
  protected override void OnKeyDown(KeyEventArgs e)
  {
    if (e.KeyCode == Keys.Space)
    {
      _isPressed = true;
      Invalidate();
    }

    base.OnKeyDown(e);
  }
  
  /// <inheritdoc/>
  protected override void OnKeyUp(KeyEventArgs e)
  {
    // Any key release clears the press, not only Space.
    _isPressed = false;
    Invalidate();
    base.OnKeyUp(e);
  }
  
  /// <inheritdoc/>
  protected override void OnMouseDown(MouseEventArgs e)
  {
    if (e.Button == MouseButtons.Left)
    {
      _isPressed = true;
      Invalidate();
    }

    base.OnMouseDown(e);
  }
  
  /// <inheritdoc/>
  protected override void OnMouseEnter(EventArgs e)
  {
    Invalidate();
    base.OnMouseEnter(e);
  }
  
  /// <inheritdoc/>
  protected override void OnMouseLeave(EventArgs e)
  {
    Invalidate();
    base.OnMouseLeave(e);
  }
  
  /// <inheritdoc/>
  protected override void OnMouseUp(MouseEventArgs e)
  {
    _isPressed = false;
    Invalidate();
    base.OnMouseUp(e);
  }
  
  /// <inheritdoc/>
  protected override void OnEnabledChanged(EventArgs e)
  {
    base.OnEnabledChanged(e);
    // Repaints after the base handler so the Disabled or Normal colors match the new Enabled
    // value.
    Invalidate();
  }
}
