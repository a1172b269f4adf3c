/*
 * Internal icon operation kinds; NoOp is zero, the default when nothing is set.
 */
namespace FlatCake.Drawing;

internal enum IconOperationCode
{
    NoOp,
    Character,
    Overlay,
    FlipVertical,
    FlipHorizontal
}
