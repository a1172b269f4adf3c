using FlatCake.Colors;
using FlatCake.Design;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Text;

namespace FlatCake.Controls;

/// <summary>
/// Label, that should be used instead of Microsoft`s Label.
/// It can also be used as header and try to have larger text instead of increasing font size.
/// </summary>
[Designer(typeof(FlatLabelDesigner))]
[ToolboxBitmap(typeof(Label))]
public sealed class FlatLabel : Label
{
    #region variables

    private bool _border;

    /// <summary>
    /// Indicates that this label should be selectable
    /// Needed to not create selectable textbox when all we want is text
    /// text
    /// </summary>
    private bool _selectable;
    /// Indicates that we are currently resizing the label
    /// Needed to not have reentrance
    private bool _labelIsResizing;
    /// Indicates that we should auto size on text changed
    private bool _autoSize;
    /// Holds our font, which can not be null
    /// used as base font for everything
    private Font _font;
    /// Custom font, when set overrides _font
    private Font? _fontCustom;
    /// When not 0. Indicates we should use this size for the font instead of dynamically adjusting
    private float _staticFontSize;
    /// Font created for StaticFontSize, owned by this label
    private Font? _staticFont;
    /// How many lines, this label is using
    private int _lines;
    // Textbox for selectable labels to be squre
    // Can be reused as it is in readonly mode
    private readonly DoubleBufferedTextBox _textBox;

    #endregion variables

    #region methods

    public FlatLabel()
    {
        //needed styles to reduce flickering
        SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        base.AutoSize = false;
        Border = false;
        Selectable = false;
        //Set the textbox used to paint selectable label
        _textBox = new DoubleBufferedTextBox
        {
            Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom,
            TabStop = false,
            Visible = false
        };
        AddTextBoxHandlers();
        Controls.Add(_textBox);
        _font = FlatOptions.Options.LabelFont;
        //Options changed
        FlatOptions.Options.Changed += FlatCake_Changed;
        UpdateColorsAndFonts();
    }

    private void FlatCake_Changed(object? sender, EventArgs e)
    {
        UpdateColorsAndFonts();
    }

    private void UpdateColorsAndFonts()
    {
        if (StaticFontSize != 0)
        {
            var oldStaticFont = _staticFont;
            _staticFont = new Font(FlatOptions.Options.LabelFont.FontFamily, StaticFontSize);
            Font = _staticFont;
            oldStaticFont?.Dispose();
        }
        else if (_fontCustom == null)
        {
            //Scale font size if needed
            FlatOptions.Options.SetLabelFont(this);
        }
        SetSize();
        Refresh();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            FlatOptions.Options.Changed -= FlatCake_Changed;
        }
        base.Dispose(disposing);
    }

    #endregion methods

    #region properties

    [Category("Behavior")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public new bool AutoSize
    {
        get => _autoSize;
        set
        {
            _autoSize = value;
            SetSize();
        }
    }

    [Category("Appearance")]
    [DefaultValue(false)]
    public bool Border
    {
        get => _border;
        set
        {
            _border = value;
            Invalidate();
        }
    }

    [Browsable(false)]
    public override Font Font
    {
        get => _fontCustom ?? _font;
        [param: AllowNull]
        set
        {
            ArgumentNullException.ThrowIfNull(value, nameof(Font));
            _font = value;
            Invalidate();
        }
    }

    [Browsable(false)]
    [DefaultValue(null)]
    public Font? FontCustom
    {
        get => _fontCustom;
        set
        {
            _fontCustom = value;
            SetSize();
            Invalidate();
        }
    }

    [Category("Behavior")]
    [DefaultValue(false)]
    public bool Selectable
    {
        get => _selectable;
        set
        {
            _selectable = value;
            Invalidate();
        }
    }

    [Category("Behavior")]
    [DefaultValue(0f)]
    [Description("When set to a value other than zero, the Font will stay this size. Intended only for layouts where changing the height would be tedious or impractical.")]
    public float StaticFontSize
    {
        get => _staticFontSize;
        set
        {
            if (_staticFontSize != value)
            {
                _staticFontSize = value;
                UpdateColorsAndFonts();
            }
        }
    }

    #endregion properties

    #region paint
    protected override void OnPaint(PaintEventArgs e)
    {
        var colors = GetColors(GetPaintState());
        e.Graphics.Clear(colors.BackColor);
        if (Selectable)
        {
            ShowTextBox();
            UpdateTextBox(colors);
        }
        else
        {
            HideTextBox();
            //Draw using Gdi, as its better at measuring text than GDI+
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, colors.ForeColor, colors.BackColor, GetTextFormatFlags());
        }
        //Draws the border around the label. if any
        if (Border)
        {
            var dimensions = new Rectangle(0, 0, Width - 1, Height - 1);
            using (var pen = new Pen(colors.ForeColor))
            {
                e.Graphics.DrawRectangle(pen, dimensions);
            }
        }
    }

    private TextFormatFlags GetTextFormatFlags()
    {
        // Configure the text format options.
        return FlatPaint.GetTextFormatFlags(TextAlign) | TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl;
    }

    private PaintState GetPaintState()
    {
        if (!Enabled)
        {
            return PaintState.Disabled;
        }
        return PaintState.Normal;
    }

    private CheckBoxColors GetColors(PaintState state)
    {
        if (Parent is FlatTile)
        {
            var selectedColor = FlatTileColor.GetColors(state);
            return new CheckBoxColors
            {
                BackColor = selectedColor.BackColor,
                BorderColor = selectedColor.BorderColor,
                ForeColor = selectedColor.ForeColor
            };
        }
        else
        {
            var selectedColor = FlatLabelColor.GetColors(state);
            return new CheckBoxColors
            {
                BackColor = FlatPaint.FormColor.BackColor(FlatOptions.Options.Mode),
                BorderColor = selectedColor.BorderColor,
                ForeColor = selectedColor.ForeColor
            };
        }
    }

    public override Size GetPreferredSize(Size proposedSize)
    {
        return GetSize();
    }

    protected override void OnEnabledChanged(EventArgs e)
    {
        base.OnEnabledChanged(e);
        Invalidate();
    }

    protected override void OnLayout(LayoutEventArgs e)
    {
        var offset = Border ? 1 : 0;
        _textBox.Location = new Point(offset, offset);
        _textBox.Size = new Size(Width - (offset * 2),
                          Height - (offset * 3));
        base.OnLayout(e);
    }

    public override void Refresh()
    {
        if (Selectable)
        {
            UpdateTextBox(GetColors(GetPaintState()));
            _textBox.Refresh();
        }
        base.Refresh();
    }

    private void ShowTextBox()
    {
        if (_textBox.Visible)
        {
            return;
        }
        _textBox.Visible = true;
        _textBox.BorderStyle = BorderStyle.None;
        _textBox.Font = Font;
        _textBox.Location = Border ? new Point(1, 1) : new Point(0, 0);
        _textBox.Text = RemoveAmpersands(Text);
        _textBox.ReadOnly = true;
        //The colors are set in UpdateTextBox
        var cachedPreferredSize = GetPreferredSize(Size.Empty);
        var height = cachedPreferredSize.Height;
        var width = cachedPreferredSize.Width;
        if (Border)
        {
            height -= 2;
            width -= 2;
        }
        height -= 3;
        width -= 2;
        _textBox.Size = new Size(width, height);
        _textBox.Multiline = true;
        Controls.Add(_textBox);
    }

    // Textbox does not like ampersands
    private static string RemoveAmpersands(string text)
    {
        if (text.Contains('&'))
        {
            return text.Replace("&", "");
        }
        return text;
    }

    private void HideTextBox()
    {
        if (!_textBox.Visible)
        {
            return;
        }
        _textBox.Visible = false;
    }

    private void UpdateTextBox(CheckBoxColors colors)
    {
        if (!_textBox.Visible)
        {
            return;
        }
        _textBox.SuspendLayout();
        _textBox.BackColor = colors.BackColor;
        _textBox.ForeColor = colors.ForeColor;
        _textBox.Font = Font;
        //TextBoxes do not like ampersand so just remove them from the string
        _textBox.Text = RemoveAmpersands(Text);
        _textBox.ResumeLayout();
    }

    #endregion paint

    #region sizing

    //Sets the size of the control based on the text. Taking consideration of the AutoSize property
    private void SetSize()
    {
        if (_labelIsResizing || !_autoSize || string.IsNullOrEmpty(Text))
        {
            return;
        }
        try
        {
            _labelIsResizing = true;
            var preferredSize = GetSize();
            if (NeedNewLines() && AddNewLines())
            {
                preferredSize = GetSize();
            }
            Size = preferredSize;
        }
        finally
        {
            _labelIsResizing = false;
        }
    }

    private bool AddNewLines()
    {
        //Need to have a MaximumSize to be able to figure where to add new lines
        //a bit misleading name. If width is zero the Sizing is just to a single line.
        if (MaximumSize.Width == 0)
        {
            return false;
        }
        var words = Text.Replace("\n", "").Split('-').Select(w => w.Trim()).Where(w => w.Length > 0).ToArray();
        if (words.Length < 2)
        {
            return false;
        }
        var format = GetTextFormatFlags();
        var font = _fontCustom ?? Font;
        var maximumWidth = MaximumSize.Width;
        var proposedSize = new Size(maximumWidth, int.MaxValue);
        using var g = CreateGraphics();
        var hyphenSize = TextRenderer.MeasureText(g, "-", font, proposedSize, format);
        // Sizes and constructs new text
        var newString = new StringBuilder(Text.Length + (words.Length * 2));
        var currentLineSize = 0;
        var anyNewLine = false;
        var isNewString = true;
        for (var i = 0; i < words.Length; i++)
        {
            var word = words[i];
            if (string.IsNullOrEmpty(word))
            {
                continue;
            }
            var wordSize = TextRenderer.MeasureText(g, word, font, proposedSize, format);
            if (!isNewString)
            {
                wordSize.Width += hyphenSize.Width;
            }
            if (currentLineSize == 0 || currentLineSize + wordSize.Width <= maximumWidth)
            {
                if (!isNewString)
                {
                    newString.Append('-');
                }
            }
            else
            {
                if (!isNewString)
                {
                    newString.Append('\n');
                    newString.Append('-');
                    anyNewLine = true;
                }
                currentLineSize = 0;
            }
            newString.Append(word);
            currentLineSize += wordSize.Width;
            isNewString = false;
        }
        if (!anyNewLine)
        {
            return false;
        }
        Text = newString.ToString();
        return true;
    }

    private bool NeedNewLines()
    {
        if (_lines <= 1)
        {
            return false;
        }
        return !(Text.IndexOf('-') == -1);
    }

    // Calculates the prefered size based on the set font.
    // If width is zero, it is calculated on one line.
    private Size GetSize()
    {
        Size preferredSize;
        using (var g = CreateGraphics())
        {
            var proposedSize = new Size(MaximumSize.Width > 0 ? MaximumSize.Width : int.MaxValue, MaximumSize.Height > 0 ? MaximumSize.Height : int.MaxValue);
            var font = _fontCustom ?? Font;
            var size = TextRenderer.MeasureText(g, Text, font, proposedSize, GetTextFormatFlags());
            _lines = (size.Height + font.Height - 1) / font.Height;
            int width = size.Width;
            int height = size.Height;
            if (MaximumSize.Width > 0 && width > MaximumSize.Width)
            {
                height += width / MaximumSize.Width * Font.Height;
            }
            if (Border)
            {
                // Add border
                height += 2;
                width += 2;
            }
            if (Selectable)
            {
                height += 2;
                width += 2;
            }
            preferredSize = new Size(width, height);
        }
        return preferredSize;
    }

    // .net label does not change its width or height when text changes. 
    // In my opinon this is a bug. Until microsoft fixes it, this onTextChanged is reguired.
    protected override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);
        SetSize();
    }

    protected override void OnFontChanged(EventArgs e)
    {
        base.OnFontChanged(e);
        SetSize();
    }

    protected override void OnSizeChanged(EventArgs e)
    {
        base.OnSizeChanged(e);
        SetSize();
    }

    #endregion sizing

    #region TextBox Handlers

    private void AddTextBoxHandlers()
    {
        _textBox.GotFocus += TextBox_OnGotFocus;
    }

    private void TextBox_OnGotFocus(object? sender, EventArgs e)
    {
        _textBox.SelectionLength = 0;
    }

    #endregion

    private class DoubleBufferedTextBox : TextBox
    {
        public DoubleBufferedTextBox()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }
    }
}
