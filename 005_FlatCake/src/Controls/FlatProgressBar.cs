using FlatCake.Colors;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FlatCake.Controls;

/// <summary>
/// A flat style progress bar which can be controlled via the value property.
/// </summary>
[Designer(typeof(Design.FlatProgressBarDesigner))]
[ToolboxBitmap(typeof(ProgressBar))]
public sealed class FlatProgressBar : Control
{
  private ContentAlignment _textAlign;
  private bool _isFocused;
  private bool _isHovered;
  private bool _showProgressText;
  private readonly StringFormat _stringFormat;
  private Rectangle _outerBorderRect, _innerBorderRect, _barRect;
  private Rectangle _thumbRect, _fillRect, _textRect;
  private int _value, _maximum, _minimum;
  private StringAlignment _horizontalAlignment;

  /// <summary>
  /// Instantiates a new <see cref="FlatProgressBar"/> with custom settings.
  /// </summary>
  public FlatProgressBar()
  {
    SetStyle(ControlStyles.UserPaint
            | ControlStyles.OptimizedDoubleBuffer
            | ControlStyles.ResizeRedraw
            | ControlStyles.AllPaintingInWmPaint,
            true);

    _showProgressText = true;
    _stringFormat = new StringFormat
    {
      Alignment = StringAlignment.Far,
      LineAlignment = StringAlignment.Center
    };
    _textAlign = ContentAlignment.MiddleRight;
    _horizontalAlignment = StringAlignment.Far;
    _minimum = 0;
    _maximum = 100;
    _value = 0;
    FlatOptions.Options.Changed += FlatCake_Changed;
    UpdateColorsAndFonts();
  }

  /// <summary>
  /// Clean up any resources being used.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    if (disposing)
    {
      FlatOptions.Options.Changed -= FlatCake_Changed;
      _stringFormat.Dispose();
    }
    base.Dispose(disposing);
  }

  private void FlatCake_Changed(object sender, EventArgs e)
  {
    UpdateColorsAndFonts();
    Refresh();
  }

  private void UpdateColorsAndFonts()
  {
    FlatOptions.Options.SetLabelFont(this);
    UpdateRectangles();
  }

  private void UpdateRectangles()
  {
    _outerBorderRect = new Rectangle(0, 0, ClientRectangle.Width - 1, ClientRectangle.Height - 1);
    _innerBorderRect = new Rectangle(1, 1, _outerBorderRect.Width - 2, _outerBorderRect.Height - 2);
    _barRect = new Rectangle(3, 3, _innerBorderRect.Width - 3, _innerBorderRect.Height - 3);

    var thumbWidth = (int)(_barRect.Width * ProgressTotalValue);
    var fillWidth = _barRect.Width - thumbWidth;
    _thumbRect = new Rectangle(_barRect.Left, _barRect.Top, thumbWidth, _barRect.Height);
    _fillRect = new Rectangle(_barRect.Left + thumbWidth, _barRect.Top, fillWidth, _barRect.Height);

    using (var g = CreateGraphics())
    {
      var textWidth = 1 + (int)g.MeasureString("000%", Font, _barRect.Width, _stringFormat).Width;
      if (_horizontalAlignment == StringAlignment.Near)
      {
        _textRect = new Rectangle(_barRect.Left, _barRect.Top, textWidth, _barRect.Height - 1);
      }
      else if (_horizontalAlignment == StringAlignment.Center)
      {
        var textLeft = _barRect.Left + (_barRect.Width / 2) - (textWidth / 2);
        _textRect = new Rectangle(textLeft, _barRect.Top, textWidth, _barRect.Height - 1);
      }
      else
      {
        _textRect = new Rectangle(_barRect.Right - (textWidth + 1), _barRect.Top, textWidth, _barRect.Height - 1);
      }
    }
  }

  private void UpdateStringFormat(ContentAlignment textAlign)
  {
    switch (textAlign)
    {
      case ContentAlignment.BottomLeft:
      case ContentAlignment.MiddleLeft:
      case ContentAlignment.TopLeft:
        _stringFormat.Alignment = StringAlignment.Far;
        _horizontalAlignment = StringAlignment.Near;
        break;
      case ContentAlignment.BottomCenter:
      case ContentAlignment.MiddleCenter:
      case ContentAlignment.TopCenter:
        _stringFormat.Alignment = StringAlignment.Center;
        _horizontalAlignment = StringAlignment.Center;
        break;
      case ContentAlignment.BottomRight:
      case ContentAlignment.MiddleRight:
      case ContentAlignment.TopRight:
        _stringFormat.Alignment = StringAlignment.Far;
        _horizontalAlignment = StringAlignment.Far;
        break;
    }

    switch (textAlign)
    {
      case ContentAlignment.TopLeft:
      case ContentAlignment.TopCenter:
      case ContentAlignment.TopRight:
        _stringFormat.LineAlignment = StringAlignment.Near;
        break;
      case ContentAlignment.MiddleLeft:
      case ContentAlignment.MiddleCenter:
      case ContentAlignment.MiddleRight:
        _stringFormat.LineAlignment = StringAlignment.Center;
        break;
      case ContentAlignment.BottomLeft:
      case ContentAlignment.BottomCenter:
      case ContentAlignment.BottomRight:
        _stringFormat.LineAlignment = StringAlignment.Far;
        break;
    }
    UpdateRectangles();
  }

  /// <summary>
  /// Gets or sets the alignment of the text. Used only to update the string format with somewhere for the text to be drawn.
  /// </summary>
  /// <value>The text align.</value>
  /// <returns>One of the <see cref="T:System.Windows.Forms.ContentAlignment"></see> values. The default is <see cref="ContentAlignment.MiddleRight"/>.</returns>
  [Category("Appearance")]
  [DefaultValue(ContentAlignment.MiddleRight)]
  public ContentAlignment TextAlign
  {
    get => _textAlign;
    set
    {
      _textAlign = value;
      UpdateStringFormat(_textAlign);
      Invalidate();
    }
  }

  /// <summary>
  /// Gets or sets a value indicating whether the label is shown on the progress bar.
  /// </summary>
  /// <value><c>true</c> if progress text is shown; otherwise <c>false</c>.</value>
  /// <returns>The default is <c>true</c></returns>
  [Category("Appearance")]
  [DefaultValue(true)]
  public bool ShowProgressText
  {
    get => _showProgressText;
    set
    {
      _showProgressText = value;
      Invalidate();
    }
  }

  /// <summary>
  /// Gets or sets the maximum value of the range of the control. Setting this value also adjusts the Value property as needed. 
  /// </summary>
  /// <value>An integer. Set it to a number that's less than the minimum value and it will be reset.</value>
  /// <returns>The default is 100.</returns>
  [Category("Behavior")]
  [DefaultValue(100)]
  public int Maximum
  {
    get => _maximum;
    set
    {
      if (value < _minimum)
      {
        value = _minimum;
      }
      _maximum = value;
      _value = Math.Clamp(_value, Minimum, Maximum);
      UpdateRectangles();
      Invalidate();
    }
  }

  /// <summary>
  /// Gets or sets the minimum value of the range of the control. Setting this value also adjusts the Value property as needed. 
  /// </summary>
  /// <value>An integer. Set it to a number that's higher than the maximum value and it will be reset.</value>
  /// <returns>The default is 0.</returns>
  [Category("Behavior")]
  [DefaultValue(0)]
  public int Minimum
  {
    get => _minimum;
    set
    {
      if (value > _maximum)
      {
        value = _maximum;
      }
      _minimum = value;
      _value = Math.Clamp(_value, Minimum, Maximum);
      UpdateRectangles();
      Invalidate();
    }
  }

  /// <summary>
  /// Gets the progress total percent.
  /// </summary>
  /// <value>A double representing the current and maximum value in percent.</value>
  [Browsable(false)]
  public double ProgressTotalPercent => ProgressTotalValue * 100;

  /// <summary>
  /// Gets the progress total value.
  /// </summary>
  /// <value>A double representing the current and maximum value as a fraction.</value>
  [Browsable(false)]
  public double ProgressTotalValue => Maximum == Minimum ? 0.0 : (double)(Value - Minimum) / (Maximum - Minimum);

  /// <summary>
  /// Gets the progress percent text.
  /// </summary>
  /// <value>A string representing the current and maximum value in percent.</value>
  [Browsable(false)]
  public string ProgressPercentText => $"{Math.Round(ProgressTotalPercent)}%";

  /// <summary>
  /// Gets or sets the value indicating the current progress.
  /// </summary>
  /// <value>An integer between Minimum and Maximum. Set it to a higher or lower number than that and it will be reset once it gets validated.</value>
  /// <returns>The default is 0.</returns>
  [Category("Behavior")]
  [DefaultValue(0)]
  public int Value
  {
    get => _value;
    set
    {
      if (value == _value)
      {
        return;
      }
      _value = Math.Clamp(value, Minimum, Maximum);
      UpdateRectangles();
      Invalidate();
    }
  }

  /// <summary>
  /// Overridden. Draws the entire control and everything in it.
  /// </summary>
  protected override void OnPaint(PaintEventArgs e)
  {
    ProgressBarColors colors = FlatProgressBarColor.GetColors(GetPaintState());
    e.Graphics.Clear(colors.FillColor);
    using (var borderPen = new Pen(colors.BorderColor))
    {
      e.Graphics.DrawRectangle(borderPen, _outerBorderRect);
      var percent = ProgressPercentText;
      if (_thumbRect.Width > 0)
      {
        using (var thumbBrush = new SolidBrush(colors.ThumbColor))
        {
          e.Graphics.FillRectangle(thumbBrush, _thumbRect);
          if (ShowProgressText && Enabled)
          {
            var rect = Rectangle.Intersect(_textRect, _thumbRect);
            if (!rect.IsEmpty)
            {
              using var oldclip = e.Graphics.Clip;
              using var newclip = new Region(rect);
              e.Graphics.Clip = newclip;
              using (var thumbTextBrush = new SolidBrush(colors.ThumbTextColor))
              {
                e.Graphics.DrawString(percent, Font, thumbTextBrush, _textRect, _stringFormat);
              }
              e.Graphics.Clip = oldclip;
            }
          }
        }
      }
      if (_fillRect.Width > 0)
      {
        using (var backgroundBrush = new SolidBrush(colors.FillColor))
        {
          e.Graphics.FillRectangle(backgroundBrush, _fillRect);
          if (ShowProgressText && Enabled)
          {
            var rect = Rectangle.Intersect(_textRect, _fillRect);
            if (!rect.IsEmpty)
            {
              using var oldclip = e.Graphics.Clip;
              using var newclip = new Region(rect);
              e.Graphics.Clip = newclip;
              using (var fillTextBrush = new SolidBrush(colors.FillTextColor))
              {
                e.Graphics.DrawString(percent, Font, fillTextBrush, _textRect, _stringFormat);
              }
              e.Graphics.Clip = oldclip;
            }
          }
        }
      }
    }
  }

  private PaintState GetPaintState()
  {
    if (!Enabled)
    {
      return PaintState.Disabled;
    }
    else if (_isFocused)
    {
      return PaintState.Focused;
    }
    else if (_isHovered)
    {
      return PaintState.Normal;
    }
    return PaintState.Normal;
  }

  /// <summary>
  /// Overridden. Sets a flag so the control knows that the cursor is hovered over it.
  /// </summary>
  protected override void OnEnter(EventArgs e)
  {
    _isHovered = true;
    base.OnEnter(e);
  }

  /// <summary>
  /// Overridden. Sets a flag so the control knows it's focused.
  /// </summary>
  protected override void OnGotFocus(EventArgs e)
  {
    _isFocused = true;
    Invalidate();
    base.OnGotFocus(e);
  }

  /// <summary>
  /// Overridden. Sets a flag so the control knows it's no longer focused.
  /// </summary>
  protected override void OnLostFocus(EventArgs e)
  {
    _isFocused = false;
    _isHovered = false;
    Invalidate();
    base.OnLostFocus(e);
  }

  /// <summary>
  /// Overridden. Sets a flag so the control knows that the cursor is not hovered over it.
  /// </summary>
  protected override void OnLeave(EventArgs e)
  {
    _isFocused = false;
    _isHovered = false;
    base.OnLeave(e);
  }

  /// <summary>
  /// Overridden. Updates the rectangles used for drawing the control.
  /// </summary>
  protected override void OnLayout(LayoutEventArgs e)
  {
    UpdateRectangles();
    base.OnLayout(e);
  }
}
