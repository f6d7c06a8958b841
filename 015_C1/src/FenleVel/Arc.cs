using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;

namespace C1.FenleVel
{
    /// <summary>
    /// Extension over the <see cref="EllipsePartProps"/>.
    /// </summary>
    public class ArcProps : EllipsePartProps
    {
        /// <summary>
        /// Specifies whether closed start and end points for the arc.
        /// </summary>
        [XmlAttribute("Closed")]
        [DefaultValue(false)]
        private bool _closed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArcProps"/> class
        /// </summary>
        public ArcProps()
        {
        }

        /// <summary>
        /// Assigns the parameters from the specified <paramref name="source"/> object.
        /// </summary>
        /// <param name="source">An object to assign the parameters from.</param>
        public override void AssignFrom(ShapeProps source)
        {
            // Base values are copied first, and then only the arc-specific flag is copied on top
            // of them.
            base.AssignFrom(source);
            // When the source is not an ArcProps, _closed keeps its current value instead of being
            // reset.
            ArcProps a = source as ArcProps;
            if (a != null)
            {
                this._closed = a._closed;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to display lines from start and end points to the center of the arc's orbit.
        /// </summary>
        public bool Closed
        {
            // Defaults to false, which means the outline is drawn as an open arc only.
            get { return _closed; }
            set { _closed = value; }
        }
    }

    /// <summary>
    /// Arc data description.
    /// </summary>
    public class RenderArc : RenderEllipse
    {
        /// <overload>
        /// Initializes a new instance of the <see cref="RenderArc"/> class.
        /// </overload>
        public RenderArc()
            : this(null)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class
        /// with the specified width, height, start angle and sweep angle.
        /// </summary>
        /// <param name="width">Arc bounding rectangle width.</param>
        /// <param name="height">Arc bounding rectangle height.</param>
        /// <param name="startAngle">Arc drawing start angle.</param>
        /// <param name="sweepAngle">Arc arc angle width.</param>
        public RenderArc(Unit width, Unit height, float startAngle, float sweepAngle)
            : this(null, width, height, startAngle, sweepAngle)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class
        /// with the specified width, height, start angle, sweep angle and the shape line.
        /// </summary>
        public RenderArc(Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine)
            : this(null, width, height, startAngle, sweepAngle, shapeLine)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class
        /// with the specified width, height, start angle, sweep angle, the shape line and the fill color.
        /// </summary>
        public RenderArc(Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, Color shapeFillColor)
            : this(null, width, height, startAngle, sweepAngle, shapeLine, shapeFillColor)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class
        /// with the specified width, height, start angle, sweep angle, the shape line and the fill brush.
        /// </summary>
        public RenderArc(Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, Brush shapeFillBrush)
            : this(null, width, height, startAngle, sweepAngle, shapeLine, shapeFillBrush)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class
        /// with the specified left, top, width, height, start angle, sweep angle.
        /// </summary>
        /// <param name="x">Left coordinate of the arc.</param>
        /// <param name="y">Top coordinate of the arc.</param>
        /// <param name="width">Arc bounding rectangle width.</param>
        /// <param name="height">Arc bounding rectangle height.</param>
        /// <param name="startAngle">Arc drawing start angle.</param>
        /// <param name="sweepAngle">Arc arc angle width.</param>
        public RenderArc(Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle)
            : this(null, x, y, width, height, startAngle, sweepAngle)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class
        /// with the specified left, top, width, height, start angle, sweep angle  and the shape line.
        /// </summary>
        public RenderArc(Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine)
            : this(null, x, y, width, height, startAngle, sweepAngle, shapeLine)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class
        /// with the specified left, top, width, height, start angle, sweep angle, the shape line and the fill color.
        /// </summary>
        public RenderArc(Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, Color shapeFillColor)
            : this(null, x, y, width, height, startAngle, sweepAngle, shapeLine, shapeFillColor)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class
        /// with the specified left, top, width, height, start angle, sweep angle, 
        /// the shape line and the fill brush.
        /// </summary>
        public RenderArc(Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, Brush shapeFillBrush)
            : this(null, x, y, width, height, startAngle, sweepAngle, shapeLine, shapeFillBrush)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class
        /// for the specified <see cref="C1PrintDocument"/>.
        /// </summary>
        /// <param name="document"><see cref="C1PrintDocument"/> to which the style is assigned.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderArc(C1PrintDocument document)
            : base(document)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class
        /// with the specified <see cref="C1PrintDocument"/> and 
        /// the specified width, height, start angle, sweep angle.
        /// </summary>
        /// <param name="document"><see cref="C1PrintDocument"/> to which the style is assigned.</param>
        /// <param name="width">Arc bounding rectangle width.</param>
        /// <param name="height">Arc bounding rectangle height.</param>
        /// <param name="startAngle">Arc drawing start angle.</param>
        /// <param name="sweepAngle">Arc arc angle width.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderArc(C1PrintDocument document, Unit width, Unit height, float startAngle, float sweepAngle)
            : base(document, width, height)
        {
            // Angles are set after the base constructor, because the Arc getter reads the
            // properties object the base holds. They are degrees, clockwise from the positive x
            // axis.
            this.Arc.StartAngle = startAngle;
            this.Arc.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class
        /// with the specified <see cref="C1PrintDocument"/> and 
        /// the specified width, height, start angle, sweep angle and the shape line.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderArc(C1PrintDocument document, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine)
            : base(document, width, height, shapeLine)
        {
            // Set after the base constructor, since the Arc getter needs the base properties
            // object.
            this.Arc.StartAngle = startAngle;
            this.Arc.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class
        /// with the specified <see cref="C1PrintDocument"/> and 
        /// the specified width, height, start angle, sweep angle, the shape line and the fill color.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderArc(C1PrintDocument document, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, Color shapeFillColor)
            : base(document, width, height, shapeLine, shapeFillColor)
        {
            // Set after the base constructor, since the Arc getter needs the base properties
            // object.
            this.Arc.StartAngle = startAngle;
            this.Arc.SweepAngle = sweepAngle;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class
        /// with the specified <see cref="C1PrintDocument"/> and 
        /// the specified width, height, start angle, sweep angle, the shape line and the fill brush.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderArc(C1PrintDocument document, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, Brush shapeFillBrush)
            : base(document, width, height, shapeLine, shapeFillBrush)
        {
            // Set after the base constructor, since the Arc getter needs the base properties
            // object.
            this.Arc.StartAngle = startAngle;
            this.Arc.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class
        /// with the specified <see cref="C1PrintDocument"/> and 
        /// the specified left, top, width, height, start angle, sweep angle.
        /// </summary>
        /// <param name="document"><see cref="C1PrintDocument"/> to which the style is assigned.</param>
        /// <param name="x">Left coordinate of the arc.</param>
        /// <param name="y">Top coordinate of the arc.</param>
        /// <param name="width">Arc bounding rectangle width.</param>
        /// <param name="height">Arc bounding rectangle height.</param>
        /// <param name="startAngle">Arc drawing start angle.</param>
        /// <param name="sweepAngle">Arc arc angle width.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderArc(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle)
            : base(document, x, y, width, height)
        {
            // Set after the base constructor, since the Arc getter needs the base properties
            // object. Position and size come from the base.
            this.Arc.StartAngle = startAngle;
            this.Arc.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class
        /// with the specified <see cref="C1PrintDocument"/> and 
        /// the specified left, top, width, height, start angle, sweep angle  and the shape line.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderArc(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine)
            : base(document, x, y, width, height, shapeLine)
        {
            // Set after the base constructor, since the Arc getter needs the base properties
            // object.
            this.Arc.StartAngle = startAngle;
            this.Arc.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class
        /// with the specified <see cref="C1PrintDocument"/> and 
        /// the specified left, top, width, height, start angle, sweep angle, the shape line and the fill color.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderArc(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, Color shapeFillColor)
            : base(document, x, y, width, height, shapeLine, shapeFillColor)
        {
            // Set after the base constructor, since the Arc getter needs the base properties
            // object.
            this.Arc.StartAngle = startAngle;
            this.Arc.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class
        /// with the specified <see cref="C1PrintDocument"/> and 
        /// the specified left, top, width, height, start angle, sweep angle, the shape line and the fill brush.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderArc(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, Brush shapeFillBrush)
            : base(document, x, y, width, height, shapeLine, shapeFillBrush)
        {
            // Set after the base constructor, since the Arc getter needs the base properties
            // object.
            this.Arc.StartAngle = startAngle;
            this.Arc.SweepAngle = sweepAngle;
        }
        /// <summary>
        /// Creates the object holding all the style properties for the <see cref="RenderArc"/> and returns it.
        /// </summary>
        /// <returns>An instance of the <see cref="ArcProps"/> holding the arc properties.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override ShapeProps CreateProps()
        {
            // The Arc getter casts to ArcProps, and the Closed flag lives only there. Returning a
            // plain EllipsePartProps would make that getter throw.
            return new ArcProps();
        }
        /// <summary>
        /// Gets the object holding all the style properties for the <see cref="RenderArc"/>.
        /// </summary>
        public ArcProps Arc
        {
            // This cast holds only while CreateProps returns an ArcProps.
            get { return (ArcProps)this.Ellipse; }
        }
        /// <summary>
        /// Renders the arc.
        /// </summary>
        /// <param name="g">The device context.</param>
        /// <param name="rectanglePx">The rectangle to draw the arc in.</param>
        /// <param name="pen">A combination of <see cref="LineDef"/> properties colors suitable for GDI+.</param>
        /// <param name="penWidth">Pen width in pixels.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void DrawShape(Graphics g, Rectangle rectanglePx, LineDef pen, int penWidth)
        {
            // The fill does not depend on Closed. It is always applied to the closed figure, and
            // it is drawn before the outline so the outline stays on top.
            if (Style.IsShapeFillDefined())
            {
                using (GraphicsPath path = new GraphicsPath())
                {
                    path.AddArc(rectanglePx, Arc.StartAngle, Arc.SweepAngle);
                    // Closing the figure joins the arc's end point back to its start with a
                    // straight line. The filled area is therefore the segment between the arc and
                    // that chord, not a pie slice.
                    path.CloseAllFigures();
                    // The Graphics.Clip getter returns a copy, which is kept so it can be restored
                    // and then disposed.
                    Region oldClip = g.Clip;
                    try
                    {
                        // Intersect keeps any clip the caller already set. The fill covers the
                        // whole bounding rectangle and is trimmed to the segment.
                        g.SetClip(path, CombineMode.Intersect);
                        GraphicsUtils.FillRect(g, Style, 55, 54,
                            rectanglePx.X, rectanglePx.Y, rectanglePx.Width, rectanglePx.Height);
                    }
                    finally
                    {
                        // This runs in finally so the caller's clip is restored even if the fill
                        // throws.
                        g.SetClip(oldClip, CombineMode.Replace);
                        oldClip.Dispose();
                    }
                }
            }
            // A null pen means no outline, and only the fill is drawn.
            if (pen != null)
            {
                // When Closed, the outline is the same closed figure used for the fill: the arc
                // plus the straight line from its end back to its start.
                if (Arc.Closed)
                {
                    // A fresh path is built because the fill path only exists when a fill is
                    // defined and was disposed when its using block ended.
                    using ( GraphicsPath path = new GraphicsPath() )
                    {
                        path.AddArc(rectanglePx, Arc.StartAngle, Arc.SweepAngle);
                        path.CloseAllFigures();
                        pen.DrawPath(g, penWidth, path);
                    }
                }
                else
                {
                    // When not closed, only the curved part is stroked. A fill, if defined, still
                    // shows its chord edge without an outline along it.
                    pen.DrawArc(g, penWidth, rectanglePx, Arc.StartAngle, Arc.SweepAngle);
                }
            }
        }
    }
}
