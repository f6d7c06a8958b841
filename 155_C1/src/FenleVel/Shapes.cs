// In no part: the base of the newer engine's shapes and of their fragments, and the shape properties no part
// declares, written from their callers: 015's RenderRectangle, RenderRoundRectangle, RenderEllipse, RenderPie,
// RenderArc and their fragments, 017's RenderLineBase, RenderLine, RenderPolygon, LineProps and RectangleProps,
// the HTML exporter's polygons. RenderShapeBase holds the shape's properties (made by each kind's CreateProps)
// and draws it with the style's shape line; RenderShapeFragment resolves the shape's lengths when the layout
// sizes the fragment and takes its auto size from the shape.
using System;
using System.Drawing;
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
    /// <summary>The base of the shapes (lines, polygons, rectangles, ellipses ...).</summary>
    public abstract partial class RenderShapeBase : RenderObject
    {
        /// <summary>The background a pen draws its gaps with when it has none (dashed lines).</summary>
        internal static readonly Color c_TransparentColor = Color.Transparent;

        private ShapeProps _shape;

        // the C1d form (103's RenderShapeBase): the shape's properties, read into the ones the kind makes
        [System.Xml.Serialization.XmlElement("Properties")]
        [C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.Content)]
        private ShapeProps SerializeProperties
        {
            get { return Shape; }
        }

        private bool ShouldSerializeProperties()
        {
            return _shape != null;
        }

        protected RenderShapeBase()
            : this((C1PrintDocument)null)
        {
        }

        protected RenderShapeBase(C1PrintDocument document)
            : base(document)
        {
        }

        /// <summary>The shape's properties, made by the kind (CreateProps) on first use.</summary>
        public ShapeProps Shape
        {
            get
            {
                if (_shape == null)
                    _shape = CreateProps();
                return _shape;
            }
        }

        protected abstract ShapeProps CreateProps();

        /// <summary>The pen of the style's shape line and its width in pixels at <paramref name="dpi"/> (at least
        /// one pixel for a line of some width); a null pen without a shape line.</summary>
        protected void GetPen(float dpi, out LineDef pen, out int penWidth)
        {
            pen = Style.ShapeLine;
            penWidth = 0;
            if (pen == null)
                return;
            double width = Document != null
                ? Document.ConvertUnit(pen.Width, UnitTypeEnum.Pixel, dpi)
                : pen.Width.Value * dpi / 72.0;
            penWidth = width > 0 ? Math.Max(1, Utils.Round(width)) : 0;
        }

        /// <summary>Draws the shape into <paramref name="drawBoundsPx"/> (device pixels) with the style's pen.</summary>
        public virtual void DrawShape(Graphics g, Rectangle drawBoundsPx)
        {
            ShapeParams shapeParams = new ShapeParams();
            LineDef pen;
            int penWidth;
            GetPen(g.DpiX, out pen, out penWidth);
            shapeParams.Pen = pen;
            shapeParams.PenWidth = penWidth;
            shapeParams.Context = FirstFragment;
            DrawShape(g, drawBoundsPx, shapeParams);
        }

        /// <summary>Draws the shape with the pen and shadow given; a kind overrides it.</summary>
        protected virtual void DrawShape(Graphics g, Rectangle drawBoundsPx, ShapeParams shapeParams)
        {
        }

        /// <summary>A shape's resolved info also says whether its lengths are resolved or being resolved.</summary>
        internal override FragmentResolvedInfo CreateResolvedInfo()
        {
            return new ShapeResolvedInfo(this);
        }

        /// <summary>Resetting the layout's dimensions makes the shape's lengths resolve again.</summary>
        protected override void InternalResetLayoutDimensions(RefDim dimensions)
        {
            base.InternalResetLayoutDimensions(dimensions);
            ShapeResolvedInfo info = InternalResolvedInfo as ShapeResolvedInfo;
            if (info != null)
                info.IsShapeResolved = false;
        }

        public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
        {
            base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
            RenderShapeBase shape = source as RenderShapeBase;
            if (shape != null && shape._shape != null)
                Shape.AssignFrom(shape._shape);
        }

        /// <summary>What a shape is drawn with: the pen and its width in pixels, the context its style is read
        /// in, and the shadow (drawn when visible).</summary>
        public class ShapeParams
        {
            public LineDef Pen;
            public int PenWidth;
            public IScriptContext Context;
            public bool ShadowVisible;
            public ShadowInfo ShadowParams;
        }

        /// <summary>A shadow: its offset in pixels, its size against the shape's, its colour.</summary>
        public class ShadowInfo
        {
            public int Dx;
            public int Dy;
            public double SizeKoef = 1;
            public Color Color = Color.Gray;
        }
    }

    /// <summary>The fragment of a shape: resolves the shape's lengths against the fragment and sizes itself
    /// to the shape when its size is auto.</summary>
    public abstract class RenderShapeFragment : RenderFragment
    {
        internal RenderShapeFragment()
        {
        }

        internal RenderShapeFragment(RenderObject ro)
            : base(ro)
        {
        }

        /// <summary>The shape's properties, where the fragment resolves its lengths.</summary>
        public ShapeProps Shape
        {
            get
            {
                RenderShapeBase shape = base.RenderObject as RenderShapeBase;
                return shape != null ? shape.Shape : null;
            }
        }

        /// <summary>Marks the shape unresolved: the layout calls it when the shape's lengths refer back to the
        /// fragment's own auto size.</summary>
        protected abstract void ResolveShapeCyclicReference();

        /// <summary>Resolves the shape's lengths against the fragment.</summary>
        protected abstract void ResolveShape();

        /// <summary>The extent the resolved shape needs from the fragment's inner top left corner.</summary>
        protected abstract void GetMaxWidthHeight(out double width, out double height);

        protected abstract bool IsShapeEmpty();

        /// <summary>Once the fragment's size is laid out, the shape resolves again against it.</summary>
        protected override void ResolveChildrenLayout(LengthBase width, LengthBase height)
        {
            base.ResolveChildrenLayout(width, height);
            ShapeResolvedInfo info = base.RenderObject != null ? base.RenderObject.InternalResolvedInfo as ShapeResolvedInfo : null;
            if (info != null)
                info.IsShapeResolved = false;
            ResolveForAutoSize();
        }

        /// <summary>The auto size is the shape's extent.</summary>
        protected internal override void GetContentAutoSize(ref double width, ref double height)
        {
            ResolveForAutoSize();
            GetMaxWidthHeight(out width, out height);
        }

        protected internal override void GetContentAutoWidth(double height, ref double width)
        {
            ResolveForAutoSize();
            double h;
            GetMaxWidthHeight(out width, out h);
        }

        protected internal override void GetContentAutoHeight(double width, ref double height)
        {
            ResolveForAutoSize();
            double w;
            GetMaxWidthHeight(out w, out height);
        }

        /// <summary>Resolves the shape once (ShapeResolvedInfo tells whether it is): a resolve asked for while
        /// the shape's own lengths are being resolved (they refer back to the fragment's auto size) is a cyclic
        /// reference, and the shape resolves as unresolved (ResolveShapeCyclicReference) for it.</summary>
        private void ResolveForAutoSize()
        {
            ShapeResolvedInfo info = base.RenderObject != null ? base.RenderObject.InternalResolvedInfo as ShapeResolvedInfo : null;
            if (info == null)
            {
                ResolveShape();
                return;
            }
            if (info.IsShapeResolved)
                return;
            if (info.IsShapeResolving)
            {
                ResolveShapeCyclicReference();
                return;
            }
            info.IsShapeResolving = true;
            try
            {
                ResolveShape();
                info.IsShapeResolved = true;
            }
            finally
            {
                info.IsShapeResolving = false;
            }
        }

        protected override DrawingFlagsEnum GetDrawingFlags(bool renderInputControls)
        {
            DrawingFlagsEnum result = base.GetDrawingFlags(renderInputControls);
            if (IsShapeEmpty())
                result |= DrawingFlagsEnum.ContentIsEmpty;
            return result;
        }

        protected override void InternalDraw(Graphics graphics, Rectangle clipRect, Rectangle drawRect, bool renderInputControls, bool renderChildren, bool writeMetafileComments)
        {
            RenderShapeBase shape = base.RenderObject as RenderShapeBase;
            if (shape != null && !IsShapeEmpty())
                shape.DrawShape(graphics, drawRect);
            base.InternalDraw(graphics, clipRect, drawRect, renderInputControls, renderChildren, writeMetafileComments);
        }
    }

    /// <summary>The points of a line or polygon: as set (lengths) and as resolved in the fragment.</summary>
    public abstract partial class LinePropsBase : ShapeProps
    {
        private UnitPoint[] _points;
        private PointD[] _resolvedPoints;

        public UnitPoint[] Points
        {
            get { return _points; }
            set { _points = value; }
        }

        internal PointD[] ResolvedPoints
        {
            get { return _resolvedPoints; }
            set { _resolvedPoints = value; }
        }

        public override void AssignFrom(ShapeProps source)
        {
            base.AssignFrom(source);
            LinePropsBase line = source as LinePropsBase;
            if (line != null)
                _points = line._points != null ? (UnitPoint[])line._points.Clone() : null;
        }
    }

    /// <summary>A polygon's points, closed (the last joined to the first, the inside filled) or not.</summary>
    public class PolygonProps : LinePropsBase
    {
        private bool _closed = true;

        public PolygonProps()
        {
        }

        public bool Closed
        {
            get { return _closed; }
            set { _closed = value; }
        }

        public override void AssignFrom(ShapeProps source)
        {
            base.AssignFrom(source);
            PolygonProps polygon = source as PolygonProps;
            if (polygon != null)
                _closed = polygon._closed;
        }
    }

    /// <summary>A rectangle with rounded corners: the corner ellipse's size as set and as resolved.</summary>
    public class RoundRectangleProps : RectangleProps
    {
        private Unit _ellipseWidth = Unit.Empty;
        private Unit _ellipseHeight = Unit.Empty;
        private double _resolvedEllipseWidth;
        private double _resolvedEllipseHeight;

        public RoundRectangleProps()
        {
        }

        public Unit EllipseWidth
        {
            get { return _ellipseWidth; }
            set { _ellipseWidth = value; }
        }

        public Unit EllipseHeight
        {
            get { return _ellipseHeight; }
            set { _ellipseHeight = value; }
        }

        internal double ResolvedEllipseWidth
        {
            get { return _resolvedEllipseWidth; }
            set { _resolvedEllipseWidth = value; }
        }

        internal double ResolvedEllipseHeight
        {
            get { return _resolvedEllipseHeight; }
            set { _resolvedEllipseHeight = value; }
        }

        public override void AssignFrom(ShapeProps source)
        {
            base.AssignFrom(source);
            RoundRectangleProps rr = source as RoundRectangleProps;
            if (rr != null)
            {
                _ellipseWidth = rr._ellipseWidth;
                _ellipseHeight = rr._ellipseHeight;
            }
        }
    }
}
