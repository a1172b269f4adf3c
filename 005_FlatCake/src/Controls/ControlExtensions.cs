/*
 * Checks whether the mouse cursor is inside the control's client area by converting the screen
 * cursor position to client coordinates.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace FlatCake.Controls
{
	internal static class ControlExtensions
	{
        public static bool MouseIsOverControl(this Control control)
		{
            return control.ClientRectangle.Contains
				(control.PointToClient(Cursor.Position));
		}
    }
}
