using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace CalnoVia.WinForms
{
    /// <summary>
    /// A window's place as a string, kept in the settings between runs: its bounds when it is
    /// neither minimized nor maximized, and whether it is maximized ("left,top,width,height,state").
    /// </summary>
    public static class WindowPlacement
    {
        public static string GetPlacement(IntPtr handle)
        {
            return Control.FromHandle(handle) is Form form ? GetPlacement(form) : string.Empty;
        }

        public static string GetPlacement(Form form)
        {
            Rectangle bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
            FormWindowState state = form.WindowState == FormWindowState.Maximized ? FormWindowState.Maximized : FormWindowState.Normal;
            return string.Join(",", bounds.X, bounds.Y, bounds.Width, bounds.Height, (int)state);
        }

        /// <summary>Puts the window where the placement says; a placement that cannot be read changes nothing.</summary>
        public static void SetPlacement(IntPtr handle, string placement)
        {
            if (Control.FromHandle(handle) is not Form form || string.IsNullOrEmpty(placement))
            {
                return;
            }
            string[] parts = placement.Split(',');
            var values = new int[5];
            if (parts.Length != values.Length)
            {
                return;
            }
            for (int i = 0; i < parts.Length; i++)
            {
                if (!int.TryParse(parts[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out values[i]))
                {
                    return;
                }
            }
            form.StartPosition = FormStartPosition.Manual;
            form.WindowState = FormWindowState.Normal;
            form.Bounds = new Rectangle(values[0], values[1], values[2], values[3]);
            if (values[4] == (int)FormWindowState.Maximized)
            {
                form.WindowState = FormWindowState.Maximized;
            }
        }
    }
}
