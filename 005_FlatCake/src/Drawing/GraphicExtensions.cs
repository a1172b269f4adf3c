/*
 * Extension methods that draw or fill circles and rounded rectangles on a Graphics. DrawCircle and
 * both rounded-rectangle helpers switch to high-quality smoothing for the call and restore the
 * caller's mode in a finally block. FillCircle uses whatever mode is already set. The
 * rounded-rectangle helpers build their outline with GetRoundedRectPath and dispose it after use.
 */
using System.Drawing.Drawing2D;

namespace FlatCake.Drawing
{
    internal static class GraphicExtensions
    {
        public static void DrawCircle(this Graphics g, Pen pen, float centerX, float centerY, float radius)
        {
            SmoothingMode savedSmoothingMode = g.SmoothingMode;
            try
            {
                g.SmoothingMode = SmoothingMode.HighQuality;
                // Center and radius become a bounding box. Center (10, 10) with radius 5 gives a
                // rectangle at (5, 5) sized 10 by 10.
                g.DrawEllipse(pen, centerX - radius, centerY - radius, radius + radius, radius + radius);
            }
            finally
            {
                g.SmoothingMode = savedSmoothingMode;
            }
        }

        public static void DrawRoundedRectangle(this Graphics g, Pen pen, Rectangle bounds, int radius)
        {
            ArgumentNullException.ThrowIfNull(g);
            ArgumentNullException.ThrowIfNull(pen);

            using (GraphicsPath path = GraphicExtensions.GetRoundedRectPath(bounds, radius))
            {
                SmoothingMode savedSmoothingMode = g.SmoothingMode;
                try
                {
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.DrawPath(pen, path);
                }
                finally
                {
                    g.SmoothingMode = savedSmoothingMode;
                }
            }
        }

        public static void FillCircle(this Graphics g, Brush brush, float centerX, float centerY, float radius)
        {
            g.FillEllipse(brush, centerX - radius, centerY - radius, radius + radius, radius + radius);
        }

        public static void FillRoundedRectangle(this Graphics g, Brush brush, Rectangle bounds, int radius)
        {
            ArgumentNullException.ThrowIfNull(g);
            ArgumentNullException.ThrowIfNull(brush);

            using (GraphicsPath path = GraphicExtensions.GetRoundedRectPath(bounds, radius))
            {
                SmoothingMode savedSmoothingMode = g.SmoothingMode;
                try
                {
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.FillPath(brush, path);
                }
                finally
                {
                    g.SmoothingMode = savedSmoothingMode;
                }
            }
        }

        /// <summary>
        /// Traces the corners clockwise from the top left as quarter arcs inside a diameter-sized
        /// square that moves to each corner. GDI+ joins consecutive arcs with straight edges, and
        /// CloseFigure adds the final left edge. For bounds (0, 0, 100, 50) and radius 10, the
        /// squares sit at (0, 0), (80, 0), (80, 30) and (0, 30). The caller owns the returned path.
        /// </summary>
        public static GraphicsPath GetRoundedRectPath(Rectangle bounds, int radius)
        {
            int diameter = radius * 2;
            Rectangle arcRect = new(bounds.Location, new(diameter, diameter));
            GraphicsPath path = new();

            // A zero radius yields a plain rectangle and skips the arcs entirely.
            if (radius == 0)
            {
                path.AddRectangle(bounds);
                return path;
            }

            // top left arc
            path.AddArc(arcRect, 180, 90);

            // top right arc
            arcRect.X = bounds.Right - diameter;
            path.AddArc(arcRect, 270, 90);

            // bottom right arc
            arcRect.Y = bounds.Bottom - diameter;
            path.AddArc(arcRect, 0, 90);

            // bottom left arc
            arcRect.X = bounds.Left;
            path.AddArc(arcRect, 90, 90);

            path.CloseFigure();
            return path;
        }
    }
}
