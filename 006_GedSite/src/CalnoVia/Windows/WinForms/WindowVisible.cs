using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CalnoVia.WinForms
{
    /// <summary>
    /// Keeps a window within reach after its place was restored, for example when the screen it
    /// was on is gone.
    /// </summary>
    public static class WindowVisible
    {
        /// <summary>
        /// Moves the window onto the primary screen's working area unless a part of it at least
        /// <paramref name="minimumWidth"/> by <paramref name="minimumHeight"/> pixels lies on some screen.
        /// </summary>
        public static void EnsureVisible(Form form, int minimumWidth, int minimumHeight)
        {
            Rectangle bounds = form.Bounds;
            bool visible = Screen.AllScreens.Any(screen =>
            {
                Rectangle part = Rectangle.Intersect(screen.WorkingArea, bounds);
                return part.Width >= minimumWidth && part.Height >= minimumHeight;
            });
            if (!visible)
            {
                Rectangle area = Screen.PrimaryScreen.WorkingArea;
                form.Location = new Point(area.Left, area.Top);
                if (form.Width > area.Width || form.Height > area.Height)
                {
                    form.Size = new Size(System.Math.Min(form.Width, area.Width), System.Math.Min(form.Height, area.Height));
                }
            }
        }
    }
}
