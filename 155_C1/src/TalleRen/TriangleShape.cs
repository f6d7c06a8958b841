/*
 * Triangle shapes: the base class turns the three vertices returned by a subclass's GetPoints into
 * either a closed FenleVel polygon or a design-view polygon. Subclasses supply only vertices in
 * the coordinates of the bounds they are given. Render shifts those vertices to the element's own
 * origin, while DrawDesign rounds them to integer pixels and hands them to the shared ShapeBase
 * polygon drawing.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.TalleRen
{
    /// <summary>
    /// Represents triangle shape in a TalleRen document.
    /// </summary>
    public abstract class TriangleShapeBase : ShapeBase
    {
        /// <summary>
        /// The owner is only passed on to ShapeBase.
        /// </summary>
        internal TriangleShapeBase(Field owner)
            : base(owner)
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TriangleShapeBase"/> class.
        /// </summary>
        public TriangleShapeBase()
        {
        }

        #region Rendering
        /// <summary>
        /// Vertices come from GetPoints in absolute coordinates and are shifted by bounds.X/Y. For
        /// an isosceles triangle with bounds (100,200,400,300), (100,500),(300,200),(500,500)
        /// become (0,300),(200,0),(400,300). These numbers are then wrapped as twip Units for
        /// Points, and the same shifted array becomes ResolvedPoints.
        /// </summary>
        internal override C1.FenleVel.RenderShapeBase Render(Layout layout, C1.FenleVel.RectangleD bounds, double lineWidthTw)
        {
            var polygon = new C1.FenleVel.RenderPolygon(layout._doc);
            var points = GetPoints(bounds);
            for (var i = 0; i < points.Length; i++)
            {
                // The array is changed in place, which relies on GetPoints returning a new array
                // on each call.
                points[i].X -= bounds.X;
                points[i].Y -= bounds.Y;
            }
            var lengthPoints = new C1.FenleVel.UnitPoint[points.Length];
            for (var i = 0; i < points.Length; i++)
            {
                lengthPoints[i] = new C1.FenleVel.UnitPoint(new C1.FenleVel.Unit(points[i].X, C1.FenleVel.UnitTypeEnum.Twip), new C1.FenleVel.Unit(points[i].Y, C1.FenleVel.UnitTypeEnum.Twip));
            }
            polygon.Line.Points = lengthPoints;
            // Closed joins the last vertex back to the first, completing the third side.
            polygon.Line.Closed = true;
            polygon.Line.ResolvedPoints = points;
            return polygon;
        }
        #endregion

        /// <summary>
        /// Must return the vertices inside the given bounds as a new array, because Render shifts
        /// the elements in place.
        /// </summary>
        internal abstract C1.FenleVel.PointD[] GetPoints(C1.FenleVel.RectangleD bounds);

        internal override void DrawDesign(Graphics g, Rectangle bounds, Pen pen, Color backColor)
        {
            // The integer Rectangle is converted to RectangleD so the same GetPoints serves both
            // paths; each vertex is then rounded to an integer Point.
            C1.FenleVel.PointD[] pp = GetPoints((C1.FenleVel.RectangleD)bounds);
            Point[] p = new Point[pp.Length];
            for (int i = 0; i < p.Length; i++)
            {
                p[i] = C1.FenleVel.Utils.Round(pp[i]);
            }
            ShapeBase.PolygonDrawDesign(g, bounds, pen, backColor, p, true);
        }
    }

    /// <summary>
    /// Represents isosceles triangle shape in a TalleRen document.
    /// </summary>
    public class IsoscelesTriangleShape : TriangleShapeBase
    {
        internal IsoscelesTriangleShape(Field owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IsoscelesTriangleShape"/> class.
        /// </summary>
        public IsoscelesTriangleShape()
        {
        }

        /// <summary>
        /// Base along the bottom edge and apex at the top centre; with an odd width the apex is
        /// fractional, e.g. Left 0 and width 401 give 200.5, which DrawDesign rounds.
        /// </summary>
        internal override C1.FenleVel.PointD[] GetPoints(C1.FenleVel.RectangleD bounds)
        {
            return new C1.FenleVel.PointD[] {
                    new C1.FenleVel.PointD(bounds.Left, bounds.Bottom),
                    new C1.FenleVel.PointD(bounds.Left + bounds.Width/2, bounds.Top),
                    new C1.FenleVel.PointD(bounds.Right, bounds.Bottom)
                };
        }

        /// <summary>
        /// Gets shape type.
        /// </summary>
        public override ShapeType ShapeType
        {
            // Reported type IsoscelesTriangle.
            get { return ShapeType.IsoscelesTriangle; }
        }
    }

    /// <summary>
    /// Represents right triangle shape in a TalleRen document.
    /// </summary>
    public class RightTriangleShape : TriangleShapeBase
    {
        internal RightTriangleShape(Field owner)
            : base(owner)
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RightTriangleShape"/> class.
        /// </summary>
        public RightTriangleShape()
        {
        }

        /// <summary>
        /// Right angle at the bottom-left corner; the vertices are bottom-left, top-left and
        /// bottom-right.
        /// </summary>
        internal override C1.FenleVel.PointD[] GetPoints(C1.FenleVel.RectangleD bounds)
        {
            return new C1.FenleVel.PointD[] {
                    new C1.FenleVel.PointD(bounds.Left, bounds.Bottom),
                    new C1.FenleVel.PointD(bounds.Left, bounds.Top),
                    new C1.FenleVel.PointD(bounds.Right, bounds.Bottom)
                };
        }

        /// <summary>
        /// Gets shape type.
        /// </summary>
        public override ShapeType ShapeType
        {
            // Reported type RightTriangle.
            get { return ShapeType.RightTriangle; }
        }
    }
}
