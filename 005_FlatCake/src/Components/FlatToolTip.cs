/*
 * Draws tooltips itself instead of using the system look: the constructor turns on owner drawing
 * and hooks the Popup and Draw events. Popup enlarges the size the tooltip asked for. Draw then
 * fills that area with a back colour, a one-pixel border and centred text, all taken from the mode
 * opposite to the current FlatOptions mode.
 */
namespace FlatCake.Components
{
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using FlatCake.Colors;
	using FlatCake.Design;

	/// <summary>
	/// Flat tool tip control
	/// </summary>
	[Designer(typeof(FlatToolTipDesigner))]
	[ToolboxBitmap(typeof(ToolTip))]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Use expression body for method", Justification = "Why?")]
	public class FlatToolTip : ToolTip
	{
		/// <summary>
		/// Font used to draw text
		/// </summary>
		private readonly Font _toolTipFont;

		/// <summary>
		/// Initializes a new instance of the <see cref="FlatToolTip"/> class.
		/// </summary>
		public FlatToolTip()
		{
			// The size is in pixels rather than points; the font is created once and reused for
			// every draw.
			_toolTipFont = new Font("Segoe UI", 13, FontStyle.Regular, GraphicsUnit.Pixel);
			// Without OwnerDraw the Draw event is not raised and the system paints the tooltip.
			OwnerDraw = true;
			ShowAlways = true;
			Draw += this.FlatToolTip_Draw;
			Popup += this.FlatToolTip_Popup;
		}

		/// <summary>
		/// Associates a ToolTip with the specified control new caption text
		/// </summary>
		/// <param name="control">The control associated with the tool tip</param>
		/// <param name="caption">Text associated with control</param>
		public void SetToolTip(Control control, string caption)
		{
			base.SetToolTip(control, caption);
		}

		/// <summary>
		/// Called when the ToolTip is about to be drawn
		/// </summary>
		/// <param name="sender">Object raising the event</param>
		/// <param name="e">event arguments</param>
		private void FlatToolTip_Draw(object? sender, DrawToolTipEventArgs e)
		{
			// Colours come from the other mode, so a light interface shows a dark tooltip and a
			// dark interface shows a light one.
			FlatMode mode = (FlatOptions.Options.Mode == FlatMode.Light) ? FlatMode.Dark : FlatMode.Light;

			Color backColor = FlatPaint.FormColor.BackColor(mode);
			Color borderColor = FlatPaint.BorderColor.FlatToolTip.Normal(mode);
			Color foreColor = FlatPaint.ForeColor.Label.Normal(mode);

			using (SolidBrush brush = new SolidBrush(backColor))
			{
				e.Graphics.FillRectangle(brush, e.Bounds);
			}

			using (Pen pen = new Pen(borderColor))
			{
				// Width and height less one keep the right and bottom border lines inside the
				// bounds; drawing at full size would put them one pixel outside.
				e.Graphics.DrawRectangle(pen, new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1));
			}

			TextRenderer.DrawText(e.Graphics, e.ToolTipText, _toolTipFont, e.Bounds, foreColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
		}

		/// <summary>
		/// Called when tool tip is about to popup
		/// </summary>
		/// <param name="sender">Object raising the event</param>
		/// <param name="e">Event arguments</param>
		private void FlatToolTip_Popup(object? sender, PopupEventArgs e)
		{
			// Adds 24 pixels of width and 9 of height as room around the centred text: a measured
			// 100 by 20 becomes 124 by 29.
			e.ToolTipSize = new Size(e.ToolTipSize.Width + 24, e.ToolTipSize.Height + 9);
		}

		/// <summary>
		/// Releases the resources used by the tool tip
		/// </summary>
		/// <param name="disposing">True to release managed resources</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_toolTipFont.Dispose();
			}

			base.Dispose(disposing);
		}
	}
}
