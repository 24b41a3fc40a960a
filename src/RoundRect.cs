/*
 * Builds a closed GraphicsPath for a rectangle whose chosen corners are quarter-circle arcs and
 * whose other corners stay square. The overloads fill in defaults (all corners, radius 5) or
 * unpack a Rectangle and end in the six-argument Create, which the panels in Form1 use to draw
 * their rounded shapes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace TeldaVik
{
    /// <summary>
    /// Utility class for creating a <see cref="GraphicsPath" />
    /// for a round rectangle.
    /// </summary>
    public abstract class RoundRect
    {
        /// <summary>
        /// Each corner is its own bit, so corners combine with |; TopLeft | BottomRight is 9 and
        /// All is 15.
        /// </summary>
        [Flags]
        public enum RectangleCorners
        {
            None = 0,
            TopLeft = 1,
            TopRight = 2,
            BottomLeft = 4,
            BottomRight = 8,
            All = TopLeft | TopRight | BottomLeft | BottomRight
        }

        /// <summary>
        /// Walks the outline clockwise from the top-left, drawing each corner as a 90-degree arc in
        /// a box of side 2*radius, and GraphicsPath links the consecutive segments of one figure.
        /// With x=0, y=0, width=100, height=50, radius=6 the top-left arc sits in box (0,0,12,12)
        /// from 180 to 270 degrees and the top edge runs from x=6 to 94.
        /// </summary>
        public static GraphicsPath Create(int x, int y, int width, int height, int radius, RectangleCorners corners)
        {
            int xw = x + width;
            int yh = y + height;
            int xwr = xw - radius;
            int yhr = yh - radius;
            int xr = x + radius;
            int yr = y + radius;
            int r2 = radius * 2;
            int xwr2 = xw - r2;
            int yhr2 = yh - r2;

            GraphicsPath p = new GraphicsPath();
            p.StartFigure();


            // A corner is rounded only when its bit is set in corners.
            if ((RectangleCorners.TopLeft & corners) == RectangleCorners.TopLeft)
            { p.AddArc(x, y, r2, r2, 180, 90); }
            else
            {
                // The square corner's two lines start and end where the arc would, so the straight
                // edges keep the same endpoints either way.
                p.AddLine(x, yr, x, y);
                p.AddLine(x, y, xr, y);
            }

            p.AddLine(xr, y, xwr, y);

            if ((RectangleCorners.TopRight & corners) == RectangleCorners.TopRight)
            { p.AddArc(xwr2, y, r2, r2, 270, 90); }
            else
            {
                p.AddLine(xwr, y, xw, y);
                p.AddLine(xw, y, xw, yr);
            }

            p.AddLine(xw, yr, xw, yhr);

            if ((RectangleCorners.BottomRight & corners) == RectangleCorners.BottomRight)
            { p.AddArc(xwr2, yhr2, r2, r2, 0, 90); }
            else
            {
                p.AddLine(xw, yhr, xw, yh);
                p.AddLine(xw, yh, xwr, yh);
            }

            p.AddLine(xwr, yh, xr, yh);

            if ((RectangleCorners.BottomLeft & corners) == RectangleCorners.BottomLeft)
            { p.AddArc(x, yhr2, r2, r2, 90, 90); }
            else
            {
                p.AddLine(xr, yh, x, yh);
                p.AddLine(x, yh, x, yhr);
            }

            p.AddLine(x, yhr, x, yr);

            // Closing joins the last point back to the start.
            p.CloseFigure();

            return p;
        }

        public static GraphicsPath Create(Rectangle rect, int radius, RectangleCorners c)
        {
            return Create(rect.X, rect.Y, rect.Width, rect.Height, radius, c);
        }

        /// <summary>
        /// Rounds all four corners.
        /// </summary>
        public static GraphicsPath Create(int x, int y, int width, int height, int radius)
        {
            return Create(x, y, width, height, radius, RectangleCorners.All);
        }

        public static GraphicsPath Create(Rectangle rect, int radius)
        {
            return Create(rect.X, rect.Y, rect.Width, rect.Height, radius);
        }

        /// <summary>
        /// Uses radius 5.
        /// </summary>
        public static GraphicsPath Create(int x, int y, int width, int height)
        {
            return Create(x, y, width, height, 5);
        }

        public static GraphicsPath Create(Rectangle rect)
        {
            return Create(rect.X, rect.Y, rect.Width, rect.Height);
        }
    }
}
