/*
 * The two user32 calls the flat controls make, written with Windows Forms (managed), so that they
 * run under Mono as well as on Windows. Handles are those of Windows Forms controls.
 */
namespace FlatCake.Native;

/// <summary>
/// Window calls of the flat controls.
/// </summary>
public static class WinApi
{
    private const uint WM_VSCROLL = 0x0115;
    private const nuint SB_LINEUP = 0;
    private const nuint SB_LINEDOWN = 1;

    /// <summary>
    /// Shows or hides the window's own scroll bars. The flat tab controls call it after every
    /// message to hide them where they paint their own. Managed code cannot reach the scroll bars
    /// that Mono draws for a scrollable control, so they are left as they are; the call only
    /// tells whether the handle is a control's.
    /// </summary>
    public static bool ShowScrollBar(IntPtr hWnd, int wBar, int bShow) => Control.FromHandle(hWnd) is not null;

    /// <summary>
    /// Sends a message to a control. Only the one the flat controls send is known: WM_VSCROLL with
    /// SB_LINEUP or SB_LINEDOWN, which scrolls a tree view by one line.
    /// </summary>
    public static IntPtr SendMessage(IntPtr hWnd, uint msg, nuint wParam, int lParam)
    {
        if (msg == WM_VSCROLL && Control.FromHandle(hWnd) is TreeView tree && tree.TopNode is TreeNode top)
        {
            var next = wParam == SB_LINEUP ? top.PrevVisibleNode : wParam == SB_LINEDOWN ? top.NextVisibleNode : null;
            if (next is not null)
            {
                tree.TopNode = next;
            }
        }
        return IntPtr.Zero;
    }
}
