/*
 * Gives radio buttons the checkbox palette unchanged for every state.
 */
namespace FlatCake.Colors;

internal static class FlatRadioButtonColor
{
	public static CheckBoxColors GetColors(PaintState state)
	{
		return FlatCheckBoxColor.GetColors(state);
	}
}
