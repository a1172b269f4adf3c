/*
 * Renders one icon from either a symbol value or an encoded text string. Setting Symbol resolves a
 * glyph and assigns Text, and setting Text parses it into a list of drawing operations. Setting
 * Size recreates the font those operations draw with. Draw replays the operations in order onto a
 * square scratch bitmap, copies it inside the padding and optional border, and then strokes a
 * circle or square border. Width, Height, the background fill and the glyph offset all derive from
 * the same Size, Padding, Shape and ShapeBorderWidth values, so they agree whenever any of these
 * changes.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using System.Windows.Forms;

using FlatCake.Controls;

namespace FlatCake.Drawing
{
    /// <summary>
    /// Represents one character in the Segoe MDL2 font.
    /// </summary>
    public class CharacterIcon : IDisposable
    {
        private const int kShapeBorderWidthDefault = 2;
        /// <summary>
        /// Created by the Size setter, and disposed both when Size changes and in Dispose.
        /// </summary>
        private Font _font;
        /// <summary>
        /// The parsed form of _text. It is rebuilt only when Text changes, and it stays empty until
        /// the first non-empty Text is assigned.
        /// </summary>
        private List<IconOperation> _operations;
        private int _size;
        private FlatIconSymbol _symbol;
        private string _text;

        public CharacterIcon()
        {
            _operations = new();
            // Text starts empty, and a later assignment of an empty string is skipped by the
            // equality check. The operation list then stays empty, so Draw renders only the
            // background and border.
            _text = string.Empty;

            Padding = new(4);
            Shape = FlatIconShape.None;
            ShapeBorderWidth = kShapeBorderWidthDefault;
            // _size starts at 0, so this assignment always passes the change check and creates the
            // first font. Without it, _font would stay null when Draw uses it.
            Size = 20;
            UseBorderColor = false;
        }

        public int Height
        {
            // The border counts twice, once on each side, and only when a shape is drawn. With the
            // defaults (Size 20, padding 4) Height is 28; with a shape and border width 2 it is
            // 32.
            get { return Size + Padding.Top + Padding.Bottom + ((Shape == FlatIconShape.None) ? 0 : ShapeBorderWidth * 2); }
        }

        public Font SymbolFont
        {
            get { return _font; }
        }

        public int Size
        {
            get { return _size; }
            set
            {
                // Equal sizes are skipped, so an identical font is not disposed and fetched again.
                if (_size != value)
                {
                    _size = value;
                    // The old font is disposed before the new one is fetched, so a Font read
                    // earlier from SymbolFont can no longer be used after Size changes.
                    _font?.Dispose();

                    _font = FlatIcon.GetFont(_size, false);
                }
            }
        }

        public Padding Padding { get; set; }

        public FlatIconShape Shape { get; set; }

        public int ShapeBorderWidth { get; set; }

        public FlatIconSymbol Symbol
        {
            get { return _symbol; }
            [MemberNotNull("Text")]
            set
            {
                _symbol = value;
                // A symbol with no table entry does not throw. Text falls back to one fixed glyph
                // instead.
                if (FlatIconSymbols.TryGetSymbol(_symbol, out char c))
                {
                    Text = c.ToString();
                }
                else
                {
                    Text = "\uE711";
                }
            }
        }

        public string Text
        {
            get { return _text; }
            set
            {
                if (_text != value)
                {
                    _text = value;
                    // Rebuilding the list here keeps _operations in step with _text, since Draw
                    // reads only the list.
                    _operations = AssignOperations(_text);
                }
            }
        }

        public bool UseBorderColor { get; set; }

        public int Width
        {
            // Mirrors Height using the left and right padding. Draw fills exactly Width by Height.
            get { return Size + Padding.Left + Padding.Right + ((Shape == FlatIconShape.None) ? 0 : ShapeBorderWidth * 2); }
        }

        /// <summary>
        /// Parses a semicolon-separated list. Four-character entries are hex code points and
        /// one-character entries are literal characters. FH and FV add a flip, and OL marks the
        /// next character entry as an overlay. Entries of any other length and unknown two-letter
        /// codes are ignored, and an empty string yields an empty list. Example: "a;FH;OL;b" gives
        /// Character a, FlipHorizontal, then Overlay b.
        /// </summary>
        private static List<IconOperation> AssignOperations(string text)
        {
            List<IconOperation> iconOperations = new();
            // opCode is a one-shot prefix. It stays Overlay only until the next character entry
            // uses it up.
            IconOperationCode opCode = IconOperationCode.Character;
            foreach (string s in text.Split(';'))
            {
                if (s.Length == 4)
                {
                    // Hex encoded characters
                    if (short.TryParse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out short val))
                    {
                        // Hex values above 7FFF parse as negative shorts, because the hex style
                        // reads the digits as a bit pattern. The char cast restores the same 16
                        // bits.
                        iconOperations.Add(new(opCode, ((char)val).ToString()));
                    }
                    // The pending overlay prefix is cleared even when the hex fails to parse. The
                    // invalid entry is dropped and does not pass Overlay on to the entry after it.
                    opCode = IconOperationCode.Character;
                }
                else if (s.Length == 2)
                {
                    // Codes match regardless of case, so fh and FH add the same operation.
                    switch (s.ToUpper())
                    {
                        case "FH":
                            // Flips carry no parameter. When replayed, they act on everything
                            // already drawn onto the bitmap at that point.
                            iconOperations.Add(new(IconOperationCode.FlipHorizontal, string.Empty));
                            break;

                        case "FV":
                            iconOperations.Add(new(IconOperationCode.FlipVertical, string.Empty));
                            break;

                        case "OL":
                            opCode = IconOperationCode.Overlay;
                            break;
                    }
                }
                else if (s.Length == 1)
                {
                    iconOperations.Add(new(opCode, s));
                    opCode = IconOperationCode.Character;
                }
            }
            return iconOperations;
        }

        /// <summary>
        ///     Renders the flat icon to the specified graphics.
        /// </summary>
        /// <param name="g">The graphics.</param>
        /// <param name="x">The x-coordinate.</param>
        /// <param name="y">The y-coordinate.</param>
        /// <param name="foreColor">The foreground color.</param>
        /// <param name="backColor">The background color.</param>
        public void Draw(Graphics g, int x, int y, Color foreColor, Color backColor)
        {
            using SolidBrush brush = new(backColor);

            // The background covers the whole outer area, padding and border included, before
            // anything else is drawn.
            g.FillRectangle(brush, x, y, Width, Height);

            // The glyph origin skips the border and the padding. For x 0, border 2 and padding 4
            // with a shape set, sx is 6.
            int sx = x + ((Shape == FlatIconShape.None) ? 0 : ShapeBorderWidth) + Padding.Left;
            int sy = y + ((Shape == FlatIconShape.None) ? 0 : ShapeBorderWidth) + Padding.Top;

            using Bitmap icon = new(Size, Size);
            using Graphics iconGraphics = Graphics.FromImage(icon);

            iconGraphics.TextRenderingHint = TextRenderingHint.AntiAlias;

            // Operations replay in parse order, so a flip affects only the parts drawn before it.
            for (int i = 0; i < _operations.Count; i++)
            {
                DrawIconPart(icon, iconGraphics, _operations[i], _font, foreColor, backColor);
            }
            // The scratch bitmap starts transparent, so only pixels drawn by the operations cover
            // the background fill.
            g.DrawImage(icon, sx, sy);

            if (Shape != FlatIconShape.None)
            {
                using Pen pen = new(UseBorderColor ? FlatOptions.Options.BorderColor : foreColor, ShapeBorderWidth);
                // The pen is ShapeBorderWidth wide. Its color comes from FlatOptions when
                // UseBorderColor is set, and from foreColor otherwise.
                if (Shape == FlatIconShape.Circle)
                {
                    using UseAntiAlias smoothing = new(g);
                    // The ellipse spans the full outer rectangle. It is drawn inside a
                    // UseAntiAlias scope that ends with this block.
                    g.DrawEllipse(pen, x, y, Width, Height);
                }
                else if (Shape == FlatIconShape.Square)
                {
                    g.DrawRectangle(pen, x + ShapeBorderWidth - 1, y + ShapeBorderWidth - 1, Width - 1, Height - 1);
                }
            }
        }

        /// <summary>
        /// Applies one operation to the scratch bitmap. Characters are drawn at its top-left
        /// corner, and flips transform the bitmap in place while g keeps drawing onto it. Overlays
        /// draw a separately rendered glyph on top.
        /// </summary>
        private void DrawIconPart(Bitmap icon, Graphics g, IconOperation iconOperation, Font font, Color foreColor, Color backColor)
        {
            switch (iconOperation.Code)
            {
                case IconOperationCode.Character:
                    using (SolidBrush brush = new(foreColor))
                    {
                        // GenericTypographic drops the extra spacing GDI+ adds around text, so the
                        // glyph starts at the bitmap origin.
                        g.DrawString(iconOperation.Parameter, font, brush, 0, 0, StringFormat.GenericTypographic);
                    }
                    break;

                case IconOperationCode.FlipHorizontal:
                    icon.RotateFlip(RotateFlipType.RotateNoneFlipX);
                    break;

                case IconOperationCode.FlipVertical:
                    icon.RotateFlip(RotateFlipType.RotateNoneFlipY);
                    break;

                case IconOperationCode.Overlay:

                    OverlayBitmapHole overlay = new();
                    // Parameter holds at least one character here, because the parser creates
                    // overlays only from one-character or hex entries. The glyph is rendered to
                    // its own transparent bitmap of the icon size and passed with backColor to
                    // OverlayBitmapHole. The image returned is drawn over whatever earlier
                    // operations left, and both temporary images are disposed afterwards.
                    using (Bitmap iconImage = GetIconImage(iconOperation.Parameter[0], Size, font, foreColor))
                    using (Image res = overlay.FillHolePixels(iconImage, backColor, backColor))
                    using (new UseAntiAlias(g))
                    {
                        g.DrawImage(res, 0, 0);
                    }
                    break;
            }
        }

        /// <summary>
        ///     Gets the icon image for the specified character in the MDL2 font.
        /// </summary>
        /// <param name="c">The character.</param>
        /// <param name="iconSize">Size of the icon.</param>
        /// <param name="font">The font.</param>
        /// <param name="foreColor">Color of the foreground.</param>
        /// <param name="backColor">Color of the background.</param>
        /// <returns>A <see cref="Bitmap"/>.</returns>
        public static Bitmap GetIconImage(char c, int iconSize, Font font, Color foreColor, Color? backColor = null)
        {
            // The caller owns the returned bitmap and must dispose it. Only the Graphics is
            // disposed here.
            Bitmap iconImage = new Bitmap(iconSize, iconSize);
            using (Graphics g = Graphics.FromImage(iconImage))
            {
                // With no backColor, the bitmap keeps its initial fully transparent pixels, so
                // only the glyph is opaque.
                if (backColor != null)
                {
                    g.Clear(backColor.Value);
                }

                g.SmoothingMode = SmoothingMode.AntiAlias;
                using (SolidBrush fg = new SolidBrush(foreColor))
                {
                    g.TextRenderingHint = TextRenderingHint.AntiAlias;
                    g.DrawString(c.ToString(), font, fg, 0, 0, StringFormat.GenericTypographic);
                    return iconImage;
                }
            }
        }

        #region IDisposable Support

        private bool _disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            // _disposedValue makes repeated calls do nothing. The font is released only on the
            // explicit Dispose path, not from a finalizer.
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _font?.Dispose();
                }

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable Support
    }
}
