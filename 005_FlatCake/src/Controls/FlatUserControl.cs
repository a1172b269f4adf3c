/*
 * Plain container that, after the base paint runs, clears its whole surface to the theme's form
 * back colour for the current mode instead of using its BackColor property. Toggling Enabled
 * forces a repaint.
 */
using FlatCake.Colors;
using System;
using System.Windows.Forms;

namespace FlatCake.Controls;
/// <summary>
/// A usercontrol which has a themed background color.
/// </summary>
public sealed class FlatUserControl : UserControl
{
    /// <summary>Raises the  "Paint"  event.</summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs" /> that contains the event data.</param>
    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        var backColor = FlatPaint.FormColor.BackColor(FlatOptions.Options.Mode);
        e.Graphics.Clear(backColor);
    }

    /// <summary>Raises the  "EnabledChanged"  event.</summary>
    /// <param name="e">A <see cref="T:EventArgs" /> that contains the event data.</param>
    protected override void OnEnabledChanged(EventArgs e)
    {
        base.OnEnabledChanged(e);
        Invalidate();
    }
}
