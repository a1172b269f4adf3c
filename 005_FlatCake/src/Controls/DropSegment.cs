/*
 * Where a drop lands relative to a target: none, above, on, or below.
 */
namespace FlatCake.Controls;
internal enum DropSegment
{
    None,
    Above,
    On,
    Below,
}
