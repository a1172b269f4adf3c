/*
 * Tiles take their colors from the button table by handing each paint state to FlatButtonColor.
 */
namespace FlatCake.Colors;
internal static class FlatTileColor
{
    public static ButtonColors GetColors(PaintState state)
        => FlatButtonColor.GetColors(state);
}
