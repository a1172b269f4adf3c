/*
 * Derives scroll bar colors from the toggle palette. The bar gets a fixed value ("666" in dark
 * mode, "999" otherwise), and the thumb uses the toggle's fill-on or fill-off color depending on
 * state.
 */
using FlatCake.Colors;
using CalnoVia.Colors;

namespace FlatCake.Colors;

internal static class FlatScrollBarColor
{
	public static ScrollBarColors GetColors(PaintState state)
	{
		var barColor = FlatOptions.Options.Mode == FlatMode.Dark ? "666".GetColor() : "999".GetColor();
		switch (state) {
			case PaintState.Disabled: {
				var toggleColors = FlatToggleColor.GetColors(PaintState.Disabled);
				return new ScrollBarColors {
					BarColor = barColor,
					ThumbColor = toggleColors.FillOnColor
				};
			}
			default: {
				var toggleColors = FlatToggleColor.GetColors(PaintState.Normal);
				// Normal takes the off fill. Every other non-disabled state takes the on fill,
				// still read from the Normal toggle entry.
				return state switch {
					PaintState.Normal => new ScrollBarColors {
						BarColor = barColor,
						ThumbColor = toggleColors.FillOffColor
					},
					_ => new ScrollBarColors {
						BarColor = barColor,
						ThumbColor = toggleColors.FillOnColor
					}
				};
			}
		}
	}
}
