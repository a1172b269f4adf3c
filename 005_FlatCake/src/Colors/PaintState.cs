/*
 * Visual states of a control; Normal is zero, so it is the default value.
 */
namespace FlatCake.Colors;

public enum PaintState
{
    Normal,
    Disabled,
    Focused,
    Hover,
    Pressed
}
