namespace FlatCake.Drawing;

/// <summary>
/// Represents the different shapes one an icon can draw behind it's character.
/// </summary>
public enum FlatIconShape
{
    None, Circle, Square
}
