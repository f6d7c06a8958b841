// In no part: the base of a report field's shapes (C1.TalleRen: 155's RectangleShape, EllipseShape, the
// triangle, arc, pie and line shapes, 019's LineShapeBase), written from their callers (018's Field and
// TalleRen, which make a shape by its ShapeType, clone it, own it and load its saved properties): a shape
// makes the document's render shape for its field's bounds (Render) and draws itself in the designer
// (DrawDesign).
using System;
using System.ComponentModel;
using System.Drawing;

namespace C1.TalleRen
{
    /// <summary>The base of a report field's shapes.</summary>
    public abstract class ShapeBase
    {
        private Field _owner;

        internal ShapeBase(Field owner)
        {
            _owner = owner;
        }

        public ShapeBase()
        {
        }

        /// <summary>The field the shape belongs to.</summary>
        [Browsable(false)]
        public Field Owner
        {
            get { return _owner; }
            internal set { _owner = value; }
        }

        /// <summary>Tells the owner field that a property of its shape changed (the report becomes dirty).</summary>
        protected void OnPropertyChanged()
        {
            if (_owner != null)
                _owner.OnPropertyChanged();
        }

        /// <summary>The kind of the shape.</summary>
        public abstract ShapeType ShapeType { get; }

        /// <summary>The document's render object that draws the shape in <paramref name="bounds"/> (twips).</summary>
        internal abstract C1.FenleVel.RenderShapeBase Render(Layout layout, C1.FenleVel.RectangleD bounds, double lineWidthTw);

        /// <summary>Draws the shape in the designer.</summary>
        internal abstract void DrawDesign(Graphics g, Rectangle bounds, Pen pen, Color backColor);

        /// <summary>The properties the report file saves for the shape (none for a plain shape).</summary>
        internal virtual C1.TalleRen.Util.TblPersister.PropDesc[] GetSaveLoadProps()
        {
            return null;
        }

        public virtual void AssignFrom(ShapeBase source)
        {
        }

        /// <summary>A shape of the same kind with the same properties, owned by the same field.</summary>
        public ShapeBase Clone()
        {
            ShapeBase result = CreateShape(ShapeType, _owner);
            if (result != null)
                result.AssignFrom(this);
            return result;
        }

        /// <summary>The shape of a kind for a field; null for ShapeType.None.</summary>
        internal static ShapeBase CreateShape(ShapeType type, Field owner)
        {
            switch (type)
            {
                case ShapeType.None:
                    return null;
                case ShapeType.Line:
                    return new LineShape(owner);
                case ShapeType.IsoscelesTriangle:
                    return new IsoscelesTriangleShape(owner);
                case ShapeType.RightTriangle:
                    return new RightTriangleShape(owner);
                case ShapeType.Rectangle:
                    return new RectangleShape(owner);
                case ShapeType.Ellipse:
                    return new EllipseShape(owner);
                case ShapeType.Arc:
                    return new ArcShape(owner);
                case ShapeType.Pie:
                    return new PieShape(owner);
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }

        /// <summary>Draws a polygon in the designer: filled with the back colour (when closed and not
        /// transparent), outlined with the pen (when there is one).</summary>
        internal static void PolygonDrawDesign(Graphics g, Rectangle bounds, Pen pen, Color backColor, Point[] points, bool closed)
        {
            if (points == null || points.Length < 2)
                return;
            if (closed && !C1.FenleVel.Utils.IsColorTransparent(backColor))
            {
                using (SolidBrush brush = new SolidBrush(backColor))
                    g.FillPolygon(brush, points);
            }
            if (pen != null)
            {
                if (closed)
                    g.DrawPolygon(pen, points);
                else
                    g.DrawLines(pen, points);
            }
        }
    }
}
