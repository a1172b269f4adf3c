/*
 * Renders a 256 by 256 plane of colours in which two components vary with x and y, while the
 * component chosen by Axis stays at the current colour's value. Mouse drags and arrow or paging
 * keys become a new selected colour. Input goes through MarkerMoved, which limits the point to the
 * plane; SetColorByMarker then erases the old marker, updates the shared hsb and rgb fields, and
 * draws the new marker before SelectionChanged is raised. Setting HSB, RGB or Axis works the other
 * way: the marker position is computed from the colour, the whole control is redrawn, and no event
 * is raised.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using CalnoVia.Colors;

namespace FlatCake.Controls
{
	/// <summary>
	/// This control allows the user to choose two of the three components of an <see
	/// cref="System.Drawing.Color"/>, a <see cref="CalnoVia.Colors.ColorHsb"/>, or a
	/// <see cref="CalnoVia.Colors.ColorHsl"/>. The third component is determined at runtime by
	/// the value of the <see cref="Axis"/> property. Changes to the selected color are signalled by
	/// raising events. This control is designed to be used with the <see
	/// cref="ColorSlider1D"/> control.
	/// </summary>
	public class ColorGrid2D : System.Windows.Forms.UserControl
	{
		// Constants.
		private const int kBorderWidth = 1;
		/// <summary>
		/// The marker is a 9-pixel circle whose box starts 4 pixels left of and above the marker
		/// point, so ClearMarker and DrawMarker must use the same offset and diameter.
		/// </summary>
		private const int kMarkerOffset = 4;
		private const int kMarkerDiameter = 9;
		/// <summary>
		/// Maps plane coordinates 0..255 to the 0..1 range used by ColorHsb components; for example
		/// x = 51 gives 0.2.
		/// </summary>
		private const double kDoubleColorMax = 255d;
		private const byte kByteColorMax = 255;

		// The state of the control.
		private bool isDragging = false;
		/// <summary>
		/// Marker position in plane coordinates, 0..255 on each axis; control coordinates are these
		/// plus kBorderWidth.
		/// </summary>
		private int markerX;
		private int markerY;

		// Appearance.
		private ColorAxis colorAxis;

		// Selected color.
		private ColorHsb hsb;
		/// <summary>
		/// hsb and rgb describe the same colour; each setter and SetColorByMarker assigns one and
		/// converts it into the other.
		/// </summary>
		private Color rgb;

		private IContainer? components = null;

		// Events.
		/// <summary>
		/// Occurs when the color selection is changed.
		/// </summary>
		public event EventHandler<ColorControlChangedEventArgs>? SelectionChanged;

		/// <summary>
		/// Initializes a new instance of the <see cref="ColorGrid2D"/> class.
		/// </summary>
		public ColorGrid2D()
		{
			InitializeComponent();
			SetStyle(ControlStyles.Selectable, true);
			TabStop = true;
			// The marker fields stay at 0,0 until HSB, RGB or Axis is set, since nothing here
			// calls SetMarkerByColor.
			hsb = new ColorHsb(1, 1, 1);
			rgb = hsb;
			colorAxis = ColorAxis.R;
		}

		/// <summary>
		/// Gets or sets the selected color by its hue, saturation, and brightness components.
		/// </summary>
		/// <remarks>
		/// If the hue value changes while the <see cref="Axis"/> property is set to <see
		/// cref="ColorAxis.H"/> it will not have any effect on the selected color.
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ColorHsb HSB
		{
			get => hsb;

			set
			{
				hsb = value;

				rgb = hsb;

				// The marker is recomputed before the redraw so DrawMarker paints it at the new
				// colour's position; programmatic changes raise no SelectionChanged.
				SetMarkerByColor();

				RedrawAll();
			}
		}

		/// <summary>
		/// Gets or sets the color selected by its combination of red, green, and blue components.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color RGB
		{
			get => rgb;

			set
			{
				rgb = value;

				hsb = rgb;

				SetMarkerByColor();

				RedrawAll();
			}
		}

		/// <summary>
		/// Gets or sets the the color component which will be kept constant and fixed. The remaining
		/// two components will vary along the x and y axis respectively.
		/// </summary>
		/// <remarks>
		/// Note that for <see cref="ColorAxis.H"/> the x-axis component will be the color's
		/// saturation level and the y-axis the color's brightness level.
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public ColorAxis Axis
		{
			get => colorAxis;

			set
			{
				colorAxis = value;

				// The colour is kept, but the marker moves because the same colour sits at a
				// different point on the new plane.
				SetMarkerByColor();

				RedrawAll();
			}
		}

		/// <summary>
		/// Arrow key navigation.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			// Reporting arrow keys, with or without Ctrl, as input keys stops the form from using
			// them for focus navigation, so OnKeyDown receives them.
			return keyData switch
			{
				Keys.Left or Keys.Up or Keys.Right or Keys.Down
				or Keys.Control | Keys.Left or Keys.Control | Keys.Up or Keys.Control | Keys.Right or Keys.Control | Keys.Down => true,
				_ => base.IsInputKey(keyData),
			};
		}

		/// <summary>
		/// Handles keydown navigation. Be sure to handle TabIndex and Focus changes in keyup, not keydown.
		/// this message isn't received for tab/back-tab etc.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			// Ctrl moves 8 plane pixels per key press, otherwise 1; PageUp and PageDown always
			// move 8, vertically, or horizontally with Alt.
			int direction = e.Control ? 8 : 1;

			switch (e.KeyCode)
			{
				case Keys.Up:
					MarkerMoved(markerX, markerY - direction);
					break;
				case Keys.Down:
					MarkerMoved(markerX, markerY + direction);
					break;
				case Keys.Left:
					MarkerMoved(markerX - direction, markerY);
					break;
				case Keys.Right:
					MarkerMoved(markerX + direction, markerY);
					break;
				case Keys.PageUp:
					if (e.Alt)
					{
						MarkerMoved(markerX - 8, markerY);
					}
					else
					{
						MarkerMoved(markerX, markerY - 8);
					}

					break;
				case Keys.PageDown:
					if (e.Alt)
					{
						MarkerMoved(markerX + 8, markerY);
					}
					else
					{
						MarkerMoved(markerX, markerY + 8);
					}

					break;
				case Keys.Home:
					// Home and End jump to opposite corners; MarkerMoved limits any out-of-range
					// result from the other keys.
					MarkerMoved(0, 0);
					break;
				case Keys.End:
					MarkerMoved(kByteColorMax, kByteColorMax);
					break;
			}
		}

		/// <summary>
		/// MouseDown event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			if (e.Button.HasFlag(MouseButtons.Left))
			{
				isDragging = true;

				// Subtracting the border converts control coordinates to plane coordinates, so a
				// click at (1, 1) selects plane point (0, 0).
				MarkerMoved(e.X - kBorderWidth, e.Y - kBorderWidth);
			}
		}

		/// <summary>
		/// MouseMove event.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if (isDragging)
			{
				MarkerMoved(e.X - kBorderWidth, e.Y - kBorderWidth);
			}
		}

		/// <summary>
		/// MouseUp event.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			if (e.Button.HasFlag(MouseButtons.Left) && isDragging)
			{
				isDragging = false;

				// The release point is applied as well, so the final position of a drag is used
				// even without a last move event.
				MarkerMoved(e.X - kBorderWidth, e.Y - kBorderWidth);
			}
		}

		/// <summary>
		/// Called whenever the marker has moved. Raises the <see cref="SelectionChanged"/> event.
		/// </summary>
		private void MarkerMoved(int x, int y)
		{
			// Points outside the plane, such as a drag past the edge, are brought into 0..255 so
			// the marker stops at the edge.
			x = x.LimitToRange(0, kByteColorMax);
			y = y.LimitToRange(0, kByteColorMax);

			// An unchanged position raises no event, so repeated keys at an edge are ignored.
			if (x != markerX || y != markerY)
			{
				SetColorByMarker(x, y);

				// Raised after the fields and marker are updated; the event carries the new rgb
				// plus the plane coordinates.
				OnSelectionChanged(new ColorControlChangedEventArgs(rgb, x, y));
			}
		}

		/// <summary>
		/// This method is called whenever the selected color has changed. Raises the <see
		/// cref="SelectionChanged"/> event.
		/// </summary>
		protected virtual void OnSelectionChanged(ColorControlChangedEventArgs e)
		{
			SelectionChanged?.Invoke(this, e);
		}

		/// <summary>
		/// OnLostFocus event.
		/// </summary>
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);

			// The marker looks different when focused, so the control is redrawn on every focus
			// change.
			RedrawAll();
		}

		/// <summary>
		/// OnGotFocus event.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);

			RedrawAll();
		}

		/// <summary>
		/// OnLoad event.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
		}

		/// <summary>
		/// OnPaint event.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Painting goes through CreateGraphics in RedrawAll rather than e.Graphics, so the
			// whole plane is rebuilt on every paint.
			RedrawAll();
		}

		/// <summary>
		/// Clears the marker.
		/// </summary>
		private void ClearMarker()
		{
			// Rebuilds only the patch of the plane under the marker box. Example: markerX = 2
			// gives left -2, limited to 0, and right 7, so the patch spans plane x 0..7, 8 pixels
			// wide; markerX = 255 gives right 260, limited to 255, so the patch is 5 pixels wide.
			int left = markerX - kMarkerOffset;
			int top = markerY - kMarkerOffset;
			int right = left + kMarkerDiameter;
			int bottom = top + kMarkerDiameter;

			left = Math.Max(0, left);
			top = Math.Max(0, top);
			right = Math.Min(right, kByteColorMax);
			bottom = Math.Min(bottom, kByteColorMax);

			Rectangle rect = new Rectangle(left, top, right - left + 1, bottom - top + 1);

			using Image image = GetColorPlaneBitmap(rect, Axis);

			using Graphics g = CreateGraphics();

			// The patch is built in plane coordinates and shifted by the border when drawn,
			// covering the same box as DrawMarker's ellipse.
			g.DrawImageUnscaled(image, left + kBorderWidth, top + kBorderWidth);
		}

		/// <summary>
		/// Draws the marker.
		/// </summary>
		private void DrawMarker()
		{
			using (Graphics g = CreateGraphics())
			{
				Pen pen = GetContrastingPen();
				// Control coordinates: the marker box shifted by the one-pixel border.
				int left = markerX - kMarkerOffset + kBorderWidth;
				int top = markerY - kMarkerOffset + kBorderWidth;

				g.DrawEllipse(pen, left, top, kMarkerDiameter, kMarkerDiameter);

				// A focused control shows a filled black disc with a 3-pixel white dot at the
				// marker point; an unfocused one shows only the ring.
				if (Focused)
				{
					g.FillEllipse(Brushes.Black, left + 1, top + 1, kMarkerDiameter - 2, kMarkerDiameter - 2);
					g.FillEllipse(Brushes.White, markerX + kBorderWidth - 1, markerY + kBorderWidth - 1, 3, 3);
				}
			}

			// Marker ellipses near an edge can overlap the one-pixel border, so the border is
			// drawn again on top.
			DrawBorder();
		}

		/// <summary>
		/// Gets a contrasting pen for the marker.
		/// </summary>
		private Pen GetContrastingPen()
		{
			// Use the luminence signal to give appropriate contrast.
			Color contrast = Luminence.GetContrastingColor(rgb);

			// A contrasting colour with zero red gives a black ring and anything else a white one,
			// so the ring stays visible against the selected colour beneath it.
			return contrast.R == 0 ? Pens.Black : Pens.White;
		}

		/// <summary>
		/// Draws the control border.
		/// </summary>
		private void DrawBorder()
		{
			using Graphics g = CreateGraphics();
			using Pen pen = new Pen(FlatOptions.Options.BorderColor);

			// Width - 1 and Height - 1 keep the right and bottom edges inside the 258-pixel
			// control.
			g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
		}

		/// <summary>
		/// Draws the content.
		/// </summary>
		private void DrawContent()
		{
			// The full plane is 256 by 256 pixels, which leaves room for a one-pixel border on
			// each side of the 258-pixel control.
			Rectangle rect = new Rectangle(0, 0, 256, 256);

			using Image image = GetColorPlaneBitmap(rect, Axis);

			using Graphics g = CreateGraphics();

			g.DrawImageUnscaled(image, kBorderWidth, kBorderWidth);
		}

		/// <summary>
		/// Gets the bitmap for the color plane.
		/// </summary>
		private Bitmap GetColorPlaneBitmap(Rectangle rect, ColorAxis comp)
		{
			// HSB axes need one delegate that returns a whole colour; RGB axes need three that
			// each return one byte, one of which returns the fixed component from rgb.
			GetColorByHsb? getColorByHsb = null;
			GetByteByColor? getByteByRed = null;
			GetByteByColor? getByteByGreen = null;
			GetByteByColor? getByteByBlue = null;

			switch (comp)
			{
				case ColorAxis.H:
					getColorByHsb = GetColorByHue;
					break;

				case ColorAxis.S:
					getColorByHsb = GetColorBySaturation;
					break;

				case ColorAxis.B:
					getColorByHsb = GetColorByBrightness;
					break;

				case ColorAxis.R:
					getByteByRed = GetByteByRedR;
					getByteByGreen = GetByteByRedG;
					getByteByBlue = GetByteByRedB;
					break;

				case ColorAxis.G:
					getByteByRed = GetByteByGreenR;
					getByteByGreen = GetByteByGreenG;
					getByteByBlue = GetByteByGreenB;
					break;

				case ColorAxis.B3:
					getByteByRed = GetByteByBlueR;
					getByteByGreen = GetByteByBlueG;
					getByteByBlue = GetByteByBlueB;
					break;

				default:
					throw new ArgumentException("Unexpected ColorAxis value");
			}

			PixelFormat fmt = PixelFormat.Format24bppRgb;
			Bitmap bmp = new Bitmap(rect.Width, rect.Height, PixelFormat.Format32bppPArgb);
			BitmapData data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.WriteOnly, fmt);
			
			if (getColorByHsb != null)
			{
				// The switch fills exactly one of the two delegate sets, so this null check
				// chooses the path.
				ColorTheMapByHsb(rect, data, getColorByHsb);
			}
			else
			{
				ColorTheMapByRgb(rect, data, getByteByRed!, getByteByGreen!, getByteByBlue!);
			}

			bmp.UnlockBits(data);

			// The caller owns the bitmap and disposes it after drawing.
			return bmp;
		}

		/// <summary>
		/// Draws the bitmap in the given rectangle by the HSB color representation.
		/// </summary>
		private unsafe void ColorTheMapByHsb(Rectangle rect, BitmapData mapData, GetColorByHsb getColorByHsb)
		{
			byte* pt0 = (byte*)mapData.Scan0;

			// Rows are filled in parallel, and each row writes only its own stride-sized slice of
			// the buffer. The delegates receive plane coordinates, while the buffer is addressed
			// from the rectangle's corner, so partial patches get the same colours as the full
			// plane.
			Parallel.For(rect.Top, rect.Bottom, (y) =>
			{
				int yy = y - rect.Top;

				for (int x = rect.Left; x < rect.Right; x++)
				{
					// Stride includes the pad bytes that round the image data out to multiples of 4 bytes per pixel line. Those bytes are
					// product of the system and bitmap specifications, they are not part of the pixel data. We also need to compensate for
					// the fact that we only draw a portion of the given bitmap.
					byte* pt = pt0 + mapData.Stride * yy + 3 * (x - rect.Left);
					
					// Bytes are written blue, green, red, the byte order of 24-bit GDI+ pixel
					// data.
					Color color = getColorByHsb(x, y);

					*(pt + 2) = color.R;
					*(pt + 1) = color.G;
					*(pt) = color.B;
				}
			});
		}

		private Color GetColorByHue(int x, int y)
		{
			// Example: x = 51 and y = 204 give saturation 0.2 and brightness 1 - 0.8 = 0.2, so the
			// top row has full brightness.
			return new ColorHsb(hsb.H, x / kDoubleColorMax, 1 - y / kDoubleColorMax);
		}

		private Color GetColorBySaturation(int x, int y)
		{
			return new ColorHsb(x / kDoubleColorMax, hsb.S, 1 - y / kDoubleColorMax);
		}

		private Color GetColorByBrightness(int x, int y)
		{
			return new ColorHsb(x / kDoubleColorMax, 1 - y / kDoubleColorMax, hsb.B);
		}

		/// <summary>
		/// Draws the bitmap in the given rectangle by the RGB color coordinates.
		/// </summary>
		private unsafe void ColorTheMapByRgb(Rectangle rect, BitmapData mapData, GetByteByColor getRed, GetByteByColor getGreen, GetByteByColor getBlue)
		{
			byte* pt0 = (byte*)mapData.Scan0;

			Parallel.For(rect.Top, rect.Bottom, (y) =>
			{
				int yy = y - rect.Top;

				for (int x = rect.Left; x < rect.Right; x++)
				{
					// Stride includes the pad bytes that round the image data out to multiples of 4 bytes per pixel line. Those bytes are
					// product of the system and bitmap specifications, they are not part of the pixel data. We also need to compensate for
					// the fact that we only draw a portion of the given bitmap.
					byte* pt = pt0 + mapData.Stride * yy + 3 * (x - rect.Left);
					
					*(pt + 2) = getRed(x, y);
					*(pt + 1) = getGreen(x, y);
					*(pt) = getBlue(x, y);
				}
			});
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private byte GetByteByRedR(int x, int y)
		{
			// The fixed component, read from the current selection for every pixel.
			return rgb.R;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private byte GetByteByRedG(int x, int y)
		{
			// y is flipped so the top row has the largest value: y = 0 gives 255 and y = 255 gives
			// 0.
			return (byte)(kByteColorMax - y);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private byte GetByteByRedB(int x, int y)
		{
			return (byte)x;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private byte GetByteByGreenR(int x, int y)
		{
			return (byte)(kByteColorMax - y);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private byte GetByteByGreenG(int x, int y)
		{
			return rgb.G;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private byte GetByteByGreenB(int x, int y)
		{
			return (byte)x;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private byte GetByteByBlueR(int x, int y)
		{
			return (byte)x;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private byte GetByteByBlueG(int x, int y)
		{
			return (byte)(kByteColorMax - y);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private byte GetByteByBlueB(int x, int y)
		{
			return rgb.B;
		}

		/// <summary>
		/// Redraws all coomponents of the control.
		/// </summary>
		public void RedrawAll()
		{
			// Order matters: the content bitmap would cover the marker, so the marker is drawn
			// last.
			DrawBorder();
			DrawContent();
			DrawMarker();
		}

		private void SetMarkerByColor()
		{
			switch (Axis)
			{
				case ColorAxis.H:
					// The inverse of SetColorByMarker; for example, S = 1 and B = 1 give marker
					// (255, 0), the top right corner.
					markerX = (int)Math.Round(kDoubleColorMax * hsb.S);
					markerY = (int)Math.Round(kDoubleColorMax * (1 - hsb.B));
					break;

				case ColorAxis.S:
					markerX = (int)Math.Round(kDoubleColorMax * hsb.H);
					markerY = (int)Math.Round(kDoubleColorMax * (1 - hsb.B));
					break;

				case ColorAxis.B:
					markerX = (int)Math.Round(kDoubleColorMax * hsb.H);
					markerY = (int)Math.Round(kDoubleColorMax * (1 - hsb.S));
					break;

				case ColorAxis.R:
					// Example with axis R and pure red (255, 0, 0): x = blue 0 and y = 255 - green
					// = 255, the bottom left corner.
					markerX = rgb.B;
					markerY = kByteColorMax - rgb.G;
					break;

				case ColorAxis.G:
					markerX = rgb.B;
					markerY = kByteColorMax - rgb.R;
					break;

				case ColorAxis.B3:
					markerX = rgb.R;
					markerY = kByteColorMax - rgb.G;
					break;

				default:
					throw new ArgumentException("Unexpected ColorAxis value");
			}
		}

		private void SetColorByMarker(int x, int y)
		{
			// The old marker is erased before markerX and markerY change, because ClearMarker
			// repaints the box at the current position.
			ClearMarker();

			markerX = x.LimitToRange(0, kByteColorMax);
			markerY = y.LimitToRange(0, kByteColorMax);

			switch (Axis)
			{
				case ColorAxis.H:
					// Only the two grid components change and the fixed one keeps its value; rgb
					// is then rebuilt from hsb.
					hsb.S = markerX / kDoubleColorMax;
					hsb.B = 1 - markerY / kDoubleColorMax;
					rgb = hsb;
					break;

				case ColorAxis.S:
					hsb.H = markerX / kDoubleColorMax;
					hsb.B = 1 - markerY / kDoubleColorMax;
					rgb = hsb;
					break;

				case ColorAxis.B:
					hsb.H = markerX / kDoubleColorMax;
					hsb.S = 1 - markerY / kDoubleColorMax;
					rgb = hsb;
					break;

				case ColorAxis.R:
					// Example: marker (64, 55) with red 200 gives colour (200, 200, 64), and hsb
					// is then rebuilt from rgb.
					rgb = Color.FromArgb(rgb.R, kByteColorMax - markerY, markerX);
					hsb = rgb;
					break;

				case ColorAxis.G:
					rgb = Color.FromArgb(kByteColorMax - markerY, rgb.G, markerX);
					hsb = rgb;
					break;

				case ColorAxis.B3:
					rgb = Color.FromArgb(markerX, kByteColorMax - markerY, rgb.B);
					hsb = rgb;
					break;

				default:
					throw new ArgumentException("Unexpected ColorAxis value");
			}

			DrawMarker();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				components?.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify the contents of this method with
		/// the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			SuspendLayout();

			// Setup this control.
			AutoScaleDimensions = new SizeF(7F, 15F);
			AutoScaleMode = AutoScaleMode.Font;
			Margin = new Padding(4, 3, 4, 3);
			MaximumSize = new Size(258, 258);
			MinimumSize = new Size(258, 258);
			Name = "ColorGrid2D";
			Size = new Size(258, 258);
			ResumeLayout(false);
		}

		/// <summary>
		/// Returns one byte of the pixel at plane point (x, y).
		/// </summary>
		private delegate byte GetByteByColor(int x, int y);

		/// <summary>
		/// Returns the colour of the pixel at plane point (x, y), built from HSB components.
		/// </summary>
		private delegate Color GetColorByHsb(int x, int y);
	}
}
