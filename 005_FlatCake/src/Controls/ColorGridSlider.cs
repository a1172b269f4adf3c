/*
 * Pairs a ColorGrid2D with a ColorSlider1D that share one fixed axis, keeps both on the same
 * colour, and re-raises their selection changes as its own event. When either child reports a
 * change, its handler copies that child's HSB into this control. The setter then pushes the colour
 * to the other child, while a flag stops it being pushed back to the child that started the
 * change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalnoVia.Colors;

namespace FlatCake.Controls
{
	/// <summary>
	/// Provides a color grid 2D and color slider 1D in one control.
	/// </summary>
	public class ColorGridSlider : UserControl
	{
		// Appearance.
		private ColorAxis axis = ColorAxis.H;

		private IContainer? components = null;

		private ColorGrid2D colorGrid;
		private ColorSlider1D slider;

		// Selected color.
		private ColorHsb hsb;

		private Color rgb;

		/// <summary>
		/// True while a change from the slider or the grid is being handled; UpdateControls skips
		/// that child, and the handler ignores a nested event from it.
		/// </summary>
		private bool sliderChanging;
		private bool colorGridChanging;

		/// <summary>
		/// Initializes a new instance of the <see cref="ColorGridSlider"/> class.
		/// </summary>
		public ColorGridSlider()
		{
			InitializeComponent();
			// Subscribed after InitializeComponent, so the initial colours set on the children are
			// not handled here.
			slider.SelectionChanged += Slider_SelectionChanged;
			colorGrid.SelectionChanged += ColorGrid_SelectionChanged;
		}

		/// <summary>
		/// Occurs when the color selection is changed.
		/// </summary>
		public event EventHandler<ColorControlChangedEventArgs>? SelectionChanged;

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
				// Programmatic changes update both children and raise no SelectionChanged.
				UpdateControls();
			}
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
				UpdateControls();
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
			get => axis;

			set
			{
				axis = value;
				// Both children get the same axis, so the slider varies the component the grid
				// holds fixed.
				slider.Axis = axis;
				colorGrid.Axis = axis;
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
		/// Called when the Slider selection changes.
		/// </summary>
		private void Slider_SelectionChanged(object? sender, ColorControlChangedEventArgs e)
		{
			if (!sliderChanging)
			{
				try
				{
					sliderChanging = true;

					// Assigning HSB runs UpdateControls, which updates only the grid while
					// sliderChanging is set.
					HSB = slider.HSB;

					// The child's event args are passed on unchanged, so the sender is this
					// control but the coordinates come from the child.
					OnSelectionChanged(e);
				}
				finally
				{
					// Cleared in finally so an exception from a subscriber doesn't leave the guard
					// stuck on.
					sliderChanging = false;
				}
			}
		}

		/// <summary>
		/// Called when the ColorGrid selection changes.
		/// </summary>
		private void ColorGrid_SelectionChanged(object? sender, ColorControlChangedEventArgs e)
		{
			if (!colorGridChanging)
			{
				try
				{
					colorGridChanging = true;

					// Same path as the slider handler: with colorGridChanging set, UpdateControls
					// pushes the grid's colour only to the slider.
					HSB = colorGrid.HSB;

					OnSelectionChanged(e);
				}
				finally
				{
					colorGridChanging = false;
				}
			}
		}

		/// <summary>
		/// Updates controls to reflect change in the selected color.
		/// </summary>
		private void UpdateControls()
		{
			if (!sliderChanging)
			{
				slider.HSB = hsb;
			}

			if (!colorGridChanging)
			{
				colorGrid.HSB = hsb;
			}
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
			// Create controls.
			slider = new ColorSlider1D();
			colorGrid = new ColorGrid2D();
			SuspendLayout();

			// Setup ColorSlider1D control.
			slider.Axis = ColorAxis.H;
			slider.Location = new Point(263, 0);
			slider.Margin = new Padding(4, 3, 4, 3);
			slider.MaximumSize = new Size(47, 265);
			slider.MinimumSize = new Size(28, 265);
			slider.Name = "slider";
			slider.RGB = Color.FromArgb(255, 0, 0);
			slider.Size = new Size(37, 265);
			slider.TabIndex = 1;

			// Setup ColorGrid2D control.
			colorGrid.Axis = ColorAxis.H;
			colorGrid.Location = new Point(0, 3);
			colorGrid.Margin = new Padding(0, 0, 0, 0);
			colorGrid.MaximumSize = new Size(258, 258);
			colorGrid.MinimumSize = new Size(258, 258);
			colorGrid.Name = "colorGrid";
			colorGrid.RGB = Color.Red;
			colorGrid.Size = new Size(258, 258);
			colorGrid.TabIndex = 0;

			// Setup this control.
			AutoScaleDimensions = new SizeF(7F, 15F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(slider);
			Controls.Add(colorGrid);
			Margin = new Padding(4, 3, 4, 3);
			Name = "ColorGridSlider";
			Size = new Size(302, 268);
			ResumeLayout(false);
		}
	}
}
