/*
 * The one place that holds the look of every FlatCake control: the day/night mode, the theme
 * colour and the button, label and text fonts. Setting any of them raises Changed, which every
 * control, the menu renderer and the colour editor listen to, so that they take the new look and
 * repaint.
 */
using FlatCake.Colors;
using FlatCake.Menu;

namespace FlatCake;

/// <summary>
/// Shared look of the FlatCake controls.
/// </summary>
public sealed class FlatOptions
{
    #region Private Fields
    private FlatMode _mode = FlatMode.Light;
    private bool _modeSet;
    private FlatCakeColor _color = FlatCakeColor.Blue;
    private Font _buttonFont = new("Segoe UI", 9.75F);
    private Font _labelFont = new("Segoe UI", 9.75F);
    private Font _textFont = new("Segoe UI", 9.75F);
    private FlatToolStripRenderer? _renderer;
    #endregion

    //-------------------------------------//

    #region Properties
    /// <summary>
    /// Gets the options that all FlatCake controls read.
    /// </summary>
    public static FlatOptions Options { get; } = new();

    /// <summary>
    /// Occurs when the mode, the colour or a font changes.
    /// </summary>
    public event EventHandler? Changed;

    /// <summary>
    /// Gets or sets the day (light) or night (dark) mode.
    /// </summary>
    public FlatMode Mode
    {
        get => _mode;
        set
        {
            _modeSet = true;
            if (_mode != value)
            {
                _mode = value;
                OnChanged();
            }
        }
    }

    /// <summary>
    /// Gets or sets the theme colour.
    /// </summary>
    public FlatCakeColor Color
    {
        get => _color;
        set
        {
            if (_color != value)
            {
                _color = value;
                OnChanged();
            }
        }
    }

    /// <summary>
    /// Gets the border colour, which is the theme colour.
    /// </summary>
    public Color BorderColor => FlatCakeColorDictionary.GetColor(_color);

    /// <summary>
    /// Gets or sets the font of buttons.
    /// </summary>
    public Font ButtonFont
    {
        get => _buttonFont;
        set => SetFont(ref _buttonFont, value);
    }

    /// <summary>
    /// Gets or sets the font of labels.
    /// </summary>
    public Font LabelFont
    {
        get => _labelFont;
        set => SetFont(ref _labelFont, value);
    }

    /// <summary>
    /// Gets or sets the font of text boxes, lists and trees.
    /// </summary>
    public Font TextFont
    {
        get => _textFont;
        set => SetFont(ref _textFont, value);
    }
    #endregion

    //-------------------------------------//

    #region Methods
    /// <summary>
    /// Sets the mode unless a mode has already been chosen.
    /// </summary>
    public void SetInitialMode(FlatMode mode)
    {
        if (!_modeSet)
        {
            Mode = mode;
        }
    }

    /// <summary>
    /// Colours a window for the current mode.
    /// </summary>
    public void SetWindowMode(Form form)
    {
        form.BackColor = FlatPaint.FormColor.BackColor(_mode);
        form.ForeColor = FlatPaint.FormColor.ForeColor(_mode);
    }

    /// <summary>
    /// Makes the flat renderer paint every tool strip and menu.
    /// </summary>
    public void SetMenuRenderer()
    {
        ToolStripManager.Renderer = _renderer ??= new FlatToolStripRenderer();
    }

    public void SetButtonFont(Control control) => control.Font = _buttonFont;

    public void SetLabelFont(Control control) => control.Font = _labelFont;

    public void SetTextFont(Control control) => control.Font = _textFont;

    private void SetFont(ref Font font, Font value)
    {
        if (!Equals(font, value))
        {
            font = value;
            OnChanged();
        }
    }

    private void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
    #endregion
}
