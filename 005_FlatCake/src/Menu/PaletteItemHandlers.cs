/*
 * Wires a control's lifecycle, focus, layout and visibility events, plus a drop-down's open, close
 * and item events, to virtual handlers that a subclass overrides to react. Every handler is empty
 * except DropDown_OnClosed, which disposes each hosted control in the closing drop-down and
 * empties its item list. A drop-down wired through SetHandlers therefore loses its items on every
 * close and must be refilled before it reopens. SetHandlers only adds subscriptions and never
 * removes them, so calling it twice on one object runs each handler twice per event.
 */
using System.ComponentModel;

namespace FlatCake.Menu;

/// <summary>
/// Defines event handlers to ColorPalette controls.
/// </summary>
public class PaletteItemHandlers : IPaletteItemHandlers
{
    /// <summary>
    /// Defines the event handlers to necessary 
    /// menu item, color palett and drop down form events.
    /// </summary>
    /// <param name="control"></param>
    public void SetHandlers(Control control)
    {
        // Each subscription gives the control a reference to this handler object, keeping it alive
        // as long as the control.
        control.Disposed += MenuItem_OnDisposed;
        // Enter and Leave fire when focus moves into or out of the control or any of its children,
        // while GotFocus and LostFocus fire only for the control itself, so both pairs are wired.
        control.Enter += MenuItem_OnEnter;
        control.GotFocus += MenuItem_OnGotFocus;
        // HandleCreated and HandleDestroyed fire again whenever the window handle is recreated, so
        // overrides must tolerate repeats.
        control.HandleCreated += MenuItem_OnHandleCreated;
        control.HandleDestroyed += MenuItem_OnHandleDestroyed;
        control.Leave += MenuItem_OnLeave;
        control.LostFocus += MenuItem_OnLostFocus;
        // Layout carries LayoutEventArgs, which is why its handler's signature differs from the
        // others.
        control.Layout += MenuItem_OnLayout;
        control.ParentChanged += MenuItem_OnParentChanged;
        control.VisibleChanged += MenuItem_OnVisibleChanged;

        // Drop-down events are attached only when the control is a ToolStripDropDown; for any
        // other control the DropDown_ handlers never run.
        if (control is ToolStripDropDown toolStrip)
        {
            // Closing comes before Closed and carries a cancellable argument. An override of
            // DropDown_OnClosing can therefore keep the drop-down open, and then Closed and its
            // item disposal do not run.
            toolStrip.Closing += DropDown_OnClosing;
            toolStrip.Closed += DropDown_OnClosed;
            toolStrip.ItemAdded += DropDown_OnItemAdded;
            toolStrip.ItemRemoved += DropDown_OnItemRemoved;
            // Opening takes CancelEventArgs, so an override can stop the drop-down from showing;
            // Opened follows only when it is not cancelled.
            toolStrip.Opening += DropDown_OnOpening;
            toolStrip.Opened += DropDown_OnOpened;
        }
    }

    /// <summary>
    /// Defines the event handlers to necessary 
    /// menu item, color palett and drop down host form events.
    /// </summary>
    /// <param name="controlHost"></param>
    public void SetHandlers(ToolStripControlHost controlHost)
    {
        // Only these three events are attached for a host item; the Enter, Layout and drop-down
        // handlers never run for it through this overload.
        controlHost.Disposed += MenuItem_OnDisposed;
        controlHost.GotFocus += MenuItem_OnGotFocus;
        controlHost.LostFocus += MenuItem_OnLostFocus;
    }

    /// <summary>
    /// Event handler for the Disposed event.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">An EventArgs object that contains the event data.</param>
    public virtual void MenuItem_OnDisposed(object? sender, EventArgs e)
    {
    }

    /// <summary>
    /// Event handler for the Enter event.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">An EventArgs object that contains the event data.</param>
    public virtual void MenuItem_OnEnter(object? sender, EventArgs e)
    {
    }

    /// <summary>
    /// Event handler for the GotFocus event.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">An EventArgs object that contains the event data.</param>
    public virtual void MenuItem_OnGotFocus(object? sender, EventArgs e)
    {
    }

    /// <summary>
    /// Event handler for the HandleCreated event.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">An EventArgs object that contains the event data.</param>
    public virtual void MenuItem_OnHandleCreated(object? sender, EventArgs e)
    {
    }

    /// <summary>
    /// Event handler for the HandleDestroyed event.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">An EventArgs object that contains the event data.</param>
    public virtual void MenuItem_OnHandleDestroyed(object? sender, EventArgs e)
    {
    }

    /// <summary>
    /// Event handler for the Layout event.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">An EventArgs object that contains the event data.</param>
    public virtual void MenuItem_OnLayout(object? sender, LayoutEventArgs e)
    {
    }

    /// <summary>
    /// Event handler for the Leave event.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">An EventArgs object that contains the event data.</param>
    public virtual void MenuItem_OnLeave(object? sender, EventArgs e)
    {
    }

    /// <summary>
    /// Event handler for the LostFocus event.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">An EventArgs object that contains the event data.</param>
    public virtual void MenuItem_OnLostFocus(object? sender, EventArgs e)
    {
    }

    /// <summary>
    /// Event handler for the ParentChanged event.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">An EventArgs object that contains the event data.</param>
    public virtual void MenuItem_OnParentChanged(object? sender, EventArgs e)
    {
    }

    /// <summary>
    /// Event handler for the VisibleChanged event.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">An EventArgs object that contains the event data.</param>
    public virtual void MenuItem_OnVisibleChanged(object? sender, EventArgs e)
    {
    }

    /// <summary>
    /// Event handler for the Closed event of a ToolStripDropDown.
    /// Cleans up any ToolStripControlHosts in the dropdown.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">A ToolStripDropDownClosedEventArgs that contains the event data.</param>	
    public virtual void DropDown_OnClosed(object? sender, ToolStripDropDownClosedEventArgs e)
    {
        // Ensure the ToolStrip is not null
        if (sender is ToolStripDropDown toolStrip)
        {
            // Iterate through the items in reverse order and dispose of any ToolStripControlHosts
            for (int i = toolStrip.Items.Count - 1; i >= 0; i--)
            {
                // Counting down means any removal that a disposal causes only shifts indices
                // already visited. With items [separator, host A, host B], B at index 2 and A at
                // index 1 are disposed, and the separator at index 0 is skipped.
                if (toolStrip.Items[i] is ToolStripControlHost item)
                {
                    // Disposing a host also disposes the control it wraps, so that control cannot
                    // be shown again. Non-host items are not disposed; the Clear that follows only
                    // removes them.
                    item.Dispose();
                }
            }

            // Clear the items in the ToolStrip
            toolStrip.Items.Clear();
        }
    }

    /// <summary>
    /// Event handler for the Closing event of a ToolStripDropDown.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">A ToolStripDropDownClosingEventArgs that contains the event data.</param>	
    public virtual void DropDown_OnClosing(object? sender, ToolStripDropDownClosingEventArgs e)
    {
    }

    /// <summary>
    /// Event handler for the ItemAdded event of a ToolStripDropDown.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">A ToolStripItemEventArgs that contains the event data.</param>	
    public virtual void DropDown_OnItemAdded(object? sender, ToolStripItemEventArgs e)
    {
    }

    /// <summary>
    /// Event handler for the ItemRemoved event of a ToolStripDropDown.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">A ToolStripItemEventArgs that contains the event data.</param>	
    public virtual void DropDown_OnItemRemoved(object? sender, ToolStripItemEventArgs e)
    {
    }

    /// <summary>
    /// Event handler for the Opened event of a ToolStripDropDown.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">An EventArgs object that contains the event data.</param>	
    public virtual void DropDown_OnOpened(object? sender, EventArgs e)
    {
    }

    /// <summary>
    /// Event handler for the Opening event of a ToolStripDropDown.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">A CancelEventArgs that contains the event data.</param>	
    public virtual void DropDown_OnOpening(object? sender, CancelEventArgs e)
    {
    }
}
