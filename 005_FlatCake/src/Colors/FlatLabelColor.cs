/*
 * Labels share the check box state colors by forwarding the paint state to FlatCheckBoxColor.
 */
namespace FlatCake.Colors;

public static class FlatLabelColor
{
    public static CheckBoxColors GetColors(PaintState state) => FlatCheckBoxColor.GetColors(state);
}
