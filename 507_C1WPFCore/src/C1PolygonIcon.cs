/*
 * Clones a polygon icon and builds its geometry as a single path figure through the points, closed
 * or left open according to IsClosed.
 */
using System.Windows;
using System.Windows.Media;
using C1.CodeGeneration;

namespace C1.WPF.Core
{
    partial class C1PolygonIcon
    {
        /// <summary>
        /// Creates a deep copy of the current <see cref="C1PolygonIcon"/>.
        /// </summary>
        /// <returns></returns>
        public C1PolygonIcon Clone()
        {
            // Copying the array keeps later edits to the source array out of the clone.
            return new C1PolygonIcon
            {
                Points = Points?.Clone() as Point[],
                IsClosed = IsClosed,
                ViewBox = ViewBox,
                Foreground = Foreground,
                Background = Background,
            };
        }

        /// <summary>
        /// An open polyline gets no fill, so only its stroke shows.
        /// </summary>
        internal override bool IsFilled => IsClosed;

        protected override Geometry CreateGeometry()
        {
            PathGeometry pg = new PathGeometry();
            pg.FillRule = FillRule.Nonzero; // W3C fill default value

            // The figure is added even when there are no points, which gives an empty geometry
            // rather than null.
            PathFigure pf = new PathFigure();

            // No data?
            if (Points != null && Points.Length > 0)
            {
                // Set first point start
                pf.StartPoint = Points[0];

                // Polyline
                PolyLineSegment ps = new PolyLineSegment();
                // For example, three points give a triangle when closed and a two-edge line when
                // open.
                foreach (Point p in Points)
                {
                    ps.Points.Add(p);
                }

                // Closed shape?
                pf.IsClosed = IsClosed;

                pf.Segments.Add(ps);
            }

            pg.Figures.Add(pf);

            return pg;
        }
    }
}
