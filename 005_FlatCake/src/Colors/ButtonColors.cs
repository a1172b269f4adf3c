/*
 * Holds the three colours of one button state, converted from CSS colour strings once, when the
 * value is created.
 */
namespace FlatCake.Colors
{
	using System.Drawing;
	using CalnoVia.Colors;

	/// <summary>
	/// Colors for Flat Control
	/// </summary>
	internal readonly struct ButtonColors
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ButtonColors"/> struct.
		/// Definition of Flat Colors
		/// </summary>
		/// <param name="backColor">background color in css color strings</param>
		/// <param name="borderColor">border color in css color strings</param>
		/// <param name="foreColor">foreground color in css color strings</param>
		public ButtonColors(string backColor, string borderColor, string foreColor)
		{
			// The strings passed in are CSS names such as deepskyblue or hex forms such as #333
			// and #0f990f; converting here means painting never parses strings.
			BackColor = CssColor.GetColor(backColor);
			BorderColor = CssColor.GetColor(borderColor);
			ForeColor = CssColor.GetColor(foreColor);
		}

		/// <summary>
		/// Gets the Flat Text background Color
		/// </summary>
		public Color BackColor { get; init; }

		/// <summary>
		/// Gets the Flat Text border Color
		/// </summary>
		public Color BorderColor { get; init; }

		/// <summary>
		/// Gets the Flat Text foreground Color
		/// </summary>
		public Color ForeColor { get; init; }

		/// <summary>
		/// Identifies the struct if used for debugging
		/// </summary>
		/// <returns>A string representation of the struct.</returns>
		public override string ToString()
		{
			// Lists border first, then back and fore, which differs from the constructor's back,
			// border, fore order.
			return $"Border={BorderColor.ToHex()}, Back={BackColor.ToHex()}, Fore={ForeColor.ToHex()}";
		}
	}
}
