/*
 * The text box inside FlatTextBox. Before a typed character or a backspace changes the text, it
 * raises TextValidating with the text that would result, and a handler that sets Cancel keeps the
 * text as it is. While it is empty and without focus it shows PlaceholderText in the theme's
 * placeholder colour (the net48 TextBox has no placeholder of its own).
 */
using FlatCake.Colors;

namespace FlatCake.Controls;

/// <summary>
/// Text box that validates typed text and shows a placeholder.
/// </summary>
public class ValidatingTextBox : TextBox
{
    private const int WM_PAINT = 0x000F;

    private string _placeholderText = string.Empty;

    /// <summary>
    /// Occurs before typing changes the text.
    /// </summary>
    public event EventHandler<TextValidationEventArgs>? TextValidating;

    /// <summary>
    /// Gets or sets the text shown while the box is empty and without focus.
    /// </summary>
    public string PlaceholderText
    {
        get => _placeholderText;
        set
        {
            _placeholderText = value ?? string.Empty;
            Invalidate();
        }
    }

    protected override void OnKeyPress(KeyPressEventArgs e)
    {
        base.OnKeyPress(e);
        if (e.Handled || ReadOnly || (char.IsControl(e.KeyChar) && e.KeyChar != '\b'))
        {
            return;
        }
        string text = Text;
        int start = SelectionStart, length = SelectionLength;
        if (e.KeyChar != '\b')
        {
            text = text.Remove(start, length).Insert(start, e.KeyChar.ToString());
        }
        else if (length > 0)
        {
            text = text.Remove(start, length);
        }
        else if (start > 0)
        {
            text = text.Remove(start - 1, 1);
        }
        var args = new TextValidationEventArgs(text);
        TextValidating?.Invoke(this, args);
        e.Handled = args.Cancel;
    }

    protected override void OnGotFocus(EventArgs e)
    {
        base.OnGotFocus(e);
        Invalidate();
    }

    protected override void OnLostFocus(EventArgs e)
    {
        base.OnLostFocus(e);
        Invalidate();
    }

    protected override void WndProc(ref Message m)
    {
        base.WndProc(ref m);
        if (m.Msg == WM_PAINT && TextLength == 0 && !Focused && _placeholderText.Length > 0)
        {
            using var g = CreateGraphics();
            TextRenderer.DrawText(g, _placeholderText, Font, ClientRectangle,
                FlatTextBoxColor.GetColors(PaintState.Normal).PlaceHolderColor, BackColor,
                TextFormatFlags.Left | TextFormatFlags.Top | TextFormatFlags.NoPadding);
        }
    }
}
