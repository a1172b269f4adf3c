/*
 * Managed stand-in for the image-list drag calls of comctl32 (ImageList_BeginDrag and the rest),
 * which throw under Mono. It keeps whether a drag is under way: BeginDrag starts one and EndDrag
 * ends it. No drag image is drawn, as an image list's handle does not give its images back under
 * Mono; the tree still draws its own drop marker while the node is dragged.
 */
namespace FlatCake.Native;

/// <summary>
/// Image-list drag operations.
/// </summary>
public static class DragHelper
{
    private static bool _dragging;

    /// <summary>
    /// Starts dragging image <paramref name="index"/> of <paramref name="imageList"/>, held at
    /// (<paramref name="x"/>, <paramref name="y"/>). Returns false if a drag is under way.
    /// </summary>
    public static bool ImageList_BeginDrag(IntPtr imageList, int index, int x, int y)
    {
        if (_dragging)
        {
            return false;
        }
        _dragging = true;
        return true;
    }

    /// <summary>
    /// Shows the drag image over <paramref name="window"/>.
    /// </summary>
    public static bool ImageList_DragEnter(IntPtr window, int x, int y) => _dragging;

    /// <summary>
    /// Moves the drag image.
    /// </summary>
    public static bool ImageList_DragMove(int x, int y) => _dragging;

    /// <summary>
    /// Hides the drag image.
    /// </summary>
    public static bool ImageList_DragLeave(IntPtr window) => _dragging;

    /// <summary>
    /// Ends the drag.
    /// </summary>
    public static void ImageList_EndDrag()
    {
        _dragging = false;
    }
}
