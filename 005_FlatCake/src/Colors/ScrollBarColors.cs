/*
 * Pairs a bar color and a thumb Color; the string constructor parses both through GetColor, and
 * ToString prints them as hex.
 */
using System.Drawing;
using CalnoVia.Colors;

namespace FlatCake.Colors;

internal readonly struct ScrollBarColors
{
	public ScrollBarColors(string barColor, string thumbColor)
	{
		BarColor = barColor.GetColor();
		ThumbColor = thumbColor.GetColor();
	}

	public Color BarColor { get; init; }
	public Color ThumbColor { get; init; }

	public override string ToString()
	{
		return "Bar=" + BarColor.ToHex() + ", Thumb=" + ThumbColor.ToHex();
	}
}
