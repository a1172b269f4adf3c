/*
 * Reuses the checkbox fore and border colors for a state, replacing only the background with the
 * current mode's form back color.
 */
namespace FlatCake.Colors;

internal static class FlatProgressSpinnerColor
{
	public static CheckBoxColors GetColors(PaintState state)
	{
		var checkboxColors = FlatCheckBoxColor.GetColors(state);
		return new CheckBoxColors {
			BackColor = FlatPaint.FormColor.BackColor(FlatOptions.Options.Mode),
			ForeColor = checkboxColors.ForeColor,
			BorderColor = checkboxColors.BorderColor
		};
	}
}
