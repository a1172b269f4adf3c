/*
 * Named palette colours with implicit values, so Black is 0 and Yellow is 13.
 */
namespace FlatCake.Colors;

public enum FlatCakeColor
{
    Black,
    Blue,
    Brown,
    Green,
    Lime,
    Magenta,
    Orange,
    Pink,
    Purple,
    Red,
    Silver,
    Teal,
    White,
    Yellow
}
