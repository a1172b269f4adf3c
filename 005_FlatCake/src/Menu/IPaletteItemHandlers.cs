/*
 * Declares event handlers for hosting a control as a menu item. Two SetHandlers overloads accept
 * either a plain Control or a ToolStripControlHost. Each handler's parameters match a WinForms
 * Control or ToolStripDropDown event, so it can be attached as that event's delegate.
 */
using FlatCake.Drawing;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace FlatCake.Menu;

public interface IPaletteItemHandlers
{
    void SetHandlers(Control control);
    void SetHandlers(ToolStripControlHost control);

    void MenuItem_OnDisposed(object sender, EventArgs e);

    void MenuItem_OnEnter(object sender, EventArgs e);

    void MenuItem_OnGotFocus(object sender, EventArgs e);

    void MenuItem_OnHandleCreated(object sender, EventArgs e);

    void MenuItem_OnHandleDestroyed(object sender, EventArgs e);

    void MenuItem_OnLayout(object sender, LayoutEventArgs e);

    void MenuItem_OnLeave(object sender, EventArgs e);

    void MenuItem_OnLostFocus(object sender, EventArgs e);

    void MenuItem_OnParentChanged(object sender, EventArgs e);

    void MenuItem_OnVisibleChanged(object sender, EventArgs e);

    /// <summary>
    /// The DropDown_ handlers take the argument types of the drop-down's Closed, Closing,
    /// ItemAdded, ItemRemoved, Opened and Opening events. Opening's CancelEventArgs lets an
    /// implementer cancel the opening.
    /// </summary>
    void DropDown_OnClosed(object sender, ToolStripDropDownClosedEventArgs e);

    void DropDown_OnClosing(object sender, ToolStripDropDownClosingEventArgs e);

    void DropDown_OnItemAdded(object sender, ToolStripItemEventArgs e);

    void DropDown_OnItemRemoved(object sender, ToolStripItemEventArgs e);

    void DropDown_OnOpened(object sender, EventArgs e);

    void DropDown_OnOpening(object sender, CancelEventArgs e);
}
