using FlatCake.Colors;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace FlatCake.Controls;

/// <summary>
/// A flat styled progress bar displayed as a ring.
/// </summary>
[Designer(typeof(Design.FlatProgressSpinnerDesigner))]
[ToolboxBitmap(typeof(ProgressBar))]
public sealed class FlatProgressSpinner : Control
{
  private readonly System.Windows.Forms.Timer _timer;
  private int _progress;
  private int _minimum, _maximum = 100;
  private float _angle = 270.0F, _speed;
  private bool _backwards, _ensureVisible = true;
  private bool _isFocused;

  /// <summary>
  /// Creates a new <see cref="FlatProgressSpinner"/> with custom settings.
  /// </summary>
  public FlatProgressSpinner()
  {
    SetStyle(ControlStyles.UserPaint
            | ControlStyles.OptimizedDoubleBuffer
            | ControlStyles.ResizeRedraw
            | ControlStyles.AllPaintingInWmPaint,
            true);

    _timer = new System.Windows.Forms.Timer
    {
      Interval = 20
    };
    _timer.Tick += Timer_Tick;
    _timer.Enabled = true;

    base.Width = 16;
    base.Height = 16;
    _speed = 1.0F;
  }

  /// <summary>
  /// Gets or sets a value indicating whether to animate the ring in backwards.
  /// </summary>
  /// <returns>The default is <c>false</c>.</returns>
  [DefaultValue(false)]
  [Category("Behaviour")]
  public bool Backwards
  {
    get => _backwards;
    set
    {
      _backwards = value;
      Refresh();
    }
  }

  /// <summary>
  /// Gets or sets whether or not the progress spinner “forgets” the beginning part of the ring, allowing the user to see the whole progress bar.
  /// </summary>
  /// <returns>The default is <c>true</c>.</returns>
  [DefaultValue(true)]
  [Category("Appearance")]
  public bool EnsureVisible
  {
    get => _ensureVisible;
    set
    {
      _ensureVisible = value;
      Refresh();
    }
  }

  /// <summary>
  /// Gets or sets whether or not the control animates the ring.
  /// </summary>
  /// <returns>The default is <c>true</c>.</returns>
  [DefaultValue(true)]
  [Category("Behaviour")]
  public bool Spinning
  {
    get => _timer.Enabled;
    set => _timer.Enabled = value;
  }

  /// <summary>
  /// Gets or sets the customizable range for the ring.
  /// </summary>
  /// <returns>The default is 100.</returns>
  [DefaultValue(100)]
  [Category("Appearance")]
  public int Maximum
  {
    get => _maximum;
    set
    {
      if (value <= _minimum)
      {
        throw new ArgumentOutOfRangeException(paramName: nameof(Maximum), message: "Maximum must be > Minimum.");
      }
      _maximum = value;
      if (_progress > _maximum)
      {
        _progress = _maximum;
      }
      Refresh();
    }
  }

  /// <summary>
  /// Gets or sets the customizable range for the ring. The minimum value must be greater than or equal to 0.
  /// </summary>
  /// <returns>The default is 0.</returns>
  [DefaultValue(0)]
  [Category("Appearance")]
  public int Minimum
  {
    get => _minimum;
    set
    {
      if (value < 0)
      {
        throw new ArgumentOutOfRangeException(paramName: nameof(Minimum), message: "Minimum must be >= 0.");
      }
      if (value >= _maximum)
      {
        throw new ArgumentOutOfRangeException(paramName: nameof(Minimum), message: "Minimum must be < Maximum.");
      }
      _minimum = value;
      if (_progress != -1 && _progress < _minimum)
      {
        _progress = _minimum;
      }
      Refresh();
    }
  }

  /// <summary>
  /// Gets or set a value indicating how fast this Ring will be spinning.
  /// </summary>
  /// <returns>The default is 1.0</returns>
  [DefaultValue(1.0f)]
  [Category("Behaviour")]
  public float Speed
  {

    get => _speed;
    set
    {
      if (value <= 0 || value > 10)
      {
        throw new ArgumentOutOfRangeException(paramName: nameof(Speed), message: "Speed must be > 0 and <= 10.");
      }
      _speed = value;
    }
  }

  /// <summary>
  /// Gets or sets the current value of this.
  /// </summary>
  /// <returns>The default is 0.</returns>
  [DefaultValue(0)]
  [Category("Appearance")]
  public int Value
  {
    get => _progress;
    set
    {
      if (value != -1 && (value < _minimum || value > _maximum))
      {
        throw new ArgumentOutOfRangeException(paramName: nameof(Value), message: "Value must be -1 or between Minimum and Maximum.");
      }
      _progress = value;
      Refresh();
    }
  }

  /// <summary>
  /// Resets the ring to the '0%' position and updates accordingly.
  /// </summary>
  public void Reset()
  {
    _progress = _minimum;
    _angle = 270;
    Refresh();
  }

  /// <summary>
  /// Overridden. Releases the animation timer together with the control.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    if (disposing)
    {
      _timer.Dispose();
    }
    base.Dispose(disposing);
  }

  private void Timer_Tick(object sender, EventArgs e)
  {
    if (!DesignMode)
    {
      _angle = (_angle + 6.0f * _speed * (_backwards ? -1 : 1)) % 360f;
      Refresh();
    }
  }

  /// <summary>
  /// Overridden. Draws the entire control and everything in it.
  /// </summary>
  protected override void OnPaint(PaintEventArgs e)
  {
    var state = GetPaintState();
    CheckBoxColors colors = FlatProgressSpinnerColor.GetColors(state);
    var backcolor = colors.BackColor;
    var forecolor = colors.ForeColor;
    if (Parent is FlatTile tile)
    {
      ButtonColors tileColors = FlatTileColor.GetColors(state);
      backcolor = tileColors.ForeColor;
      forecolor = tileColors.BackColor;
    }
    e.Graphics.Clear(backcolor);
    using (var pen = new Pen(forecolor, Width / 5.0f))
    {
      int offset = (int)Math.Ceiling(Width / 10.0f);
      e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
      if (_progress != -1)
      {
        float currentArcValue = 30f + 300f * (_progress - _minimum) / (_maximum - _minimum);
        if (!_ensureVisible)
        {
          currentArcValue = 360f * (_progress - _minimum) / (_maximum - _minimum);
        }
        if (_backwards)
        {
          currentArcValue = -currentArcValue;
        }

        e.Graphics.DrawArc(pen, offset, offset, Width - 2 * offset - 1, Height - 2 * offset - 1, _angle, currentArcValue);
      }
      else
      {
        const float SECTION_SIZE = 15.0f;
        for (float offSetValue = 0; offSetValue <= 180; offSetValue += SECTION_SIZE)
        {
          int alpha = 290 - (int)(offSetValue * 290 / 180);
          if (alpha > 255)
          {
            alpha = 255;
          }
          if (alpha < 0)
          {
            alpha = 0;
          }
          using (var p = new Pen(Color.FromArgb(alpha, pen.Color), pen.Width))
          {
            var sweepAngle = SECTION_SIZE * (_backwards ? 1 : -1);
            var actualAngle = _angle + (offSetValue - (_ensureVisible ? 30 : 0)) * (_backwards ? 1 : -1);

            e.Graphics.DrawArc(p, offset, offset, Width - 2 * offset - 1, Height - 2 * offset - 1, actualAngle, sweepAngle);
          }
        }
      }
    }

    if (_isFocused)
    {
      ControlPaint.DrawFocusRectangle(e.Graphics, ClientRectangle, forecolor, backcolor);
    }
  }

  private PaintState GetPaintState()
  {
    if (!Enabled)
    {
      return PaintState.Disabled;
    }
    else
    {
      return PaintState.Normal;
    }
  }

  /// <summary>
  /// Overridden. Sets a flag so the control knows it's focused and invaldiates the visuals to force a repaint. The base <see cref="OnGotFocus"/> function is then also called.
  /// </summary>
  protected override void OnGotFocus(EventArgs e)
  {
    _isFocused = true;
    Invalidate();
    base.OnGotFocus(e);
  }

  /// <summary>
  /// Overridden. Sets a flag so the control knows it's no longer focused and invaldiates the visuals to force a repaint. The base <see cref="OnLostFocus"/> function is then also called.
  /// </summary>
  protected override void OnLostFocus(EventArgs e)
  {
    _isFocused = false;
    Invalidate();
    base.OnLostFocus(e);
  }
}
