/*
 * Extension methods that add an ellipse or a rectangle to a PathEx as one figure, ending it with
 * the caller's FigureEnd.
 */
using System.Drawing;

namespace GrapeCity.Documents.Drawing
{
    internal static class IPathExt
    {
        /// <summary>
        /// Starts at the left middle of bounds and draws two clockwise half-ellipse arcs, with
        /// radii of half the width and height, through the right middle and back.
        /// </summary>
        public static void AddEllipse(this PathEx path, RectangleF bounds, FigureEnd figureEnd)
        {
            path.BeginFigure(new PointF(bounds.X, bounds.Y + bounds.Height / 2));
            ArcSegment arcSegment = new ArcSegment();
            arcSegment.ArcSize = ArcSize.Small;
            arcSegment.Point = new PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height / 2);
            arcSegment.RotationAngle = 0;
            arcSegment.Size = new SizeF(bounds.Width / 2, bounds.Height / 2);
            arcSegment.SweepDirection = SweepDirection.Clockwise;
            path.AddArc(arcSegment);

            arcSegment.Point = new PointF(bounds.X, bounds.Y + bounds.Height / 2);
            arcSegment.SweepDirection = SweepDirection.Clockwise;
            path.AddArc(arcSegment);
            path.EndFigure(figureEnd);
        }

        /// <summary>
        /// Adds three edges from the top-left corner; whether the fourth edge back to it is drawn
        /// depends on figureEnd.
        /// </summary>
        public static void AddRect(this PathEx path, RectangleF bounds, FigureEnd figureEnd)
        {
            path.BeginFigure(new PointF(bounds.Left, bounds.Top));
            path.AddLine(new PointF(bounds.Right, bounds.Top));
            path.AddLine(new PointF(bounds.Right, bounds.Bottom));
            path.AddLine(new PointF(bounds.Left, bounds.Bottom));
            path.EndFigure(figureEnd);
        }
    }
}
