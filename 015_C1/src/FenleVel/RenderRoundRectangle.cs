using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;

namespace C1.FenleVel
{
    // Encapsulates a round rectangular shape.
	/// <summary>
	/// Round rectangle data description.
	/// </summary>
	public class RenderRoundRectangle : RenderRectangle
	{
        /// <overload>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class.
        /// </overload>
        public RenderRoundRectangle()
            : this(null)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class
        /// with the specified width and height.
        /// </summary>
        /// <param name="width">Round rectangle width.</param>
        /// <param name="height">Round rectangle height.</param>
        public RenderRoundRectangle(Unit width, Unit height)
            : this(null, width, height)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class
        /// with the specified width, height and the shape line.
        /// </summary>
        public RenderRoundRectangle(Unit width, Unit height, LineDef shapeLine)
            : this(null, width, height, shapeLine)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class
        /// with the specified width, height, the shape line and the fill color.
        /// </summary>
        public RenderRoundRectangle(Unit width, Unit height, LineDef shapeLine, Color shapeFillColor)
            : this(null, width, height, shapeLine, shapeFillColor)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class
        /// with the specified width, height, the shape line and the fill brush.
        /// </summary>
        public RenderRoundRectangle(Unit width, Unit height, LineDef shapeLine, Brush shapeFillBrush)
            : this(null, width, height, shapeLine, shapeFillBrush)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class
        /// with the specified left, top, width and height.
        /// </summary>
        /// <param name="x">Left coordinate of the round rectangle.</param>
        /// <param name="y">Top coordinate of the round rectangle.</param>
        /// <param name="width">Round rectangle width.</param>
        /// <param name="height">Round rectangle height.</param>
        public RenderRoundRectangle(Unit x, Unit y, Unit width, Unit height)
            : this(null, x, y, width, height)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class
        /// with the specified left, top, width, height and the shape line.
        /// </summary>
        public RenderRoundRectangle(Unit x, Unit y, Unit width, Unit height, LineDef shapeLine)
            : this(null, x, y, width, height, shapeLine)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class
        /// with the specified left, top, width, height, the shape line and the fill color.
        /// </summary>
        public RenderRoundRectangle(Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, Color shapeFillColor)
            : this(null, x, y, width, height, shapeLine, shapeFillColor)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class
        /// with the specified left, top, width, height, the shape line and the fill brush.
        /// </summary>
        public RenderRoundRectangle(Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, Brush shapeFillBrush)
            : this(null, x, y, width, height, shapeLine, shapeFillBrush)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class
        /// with the specified left, top, width, height, ellipse width, ellipse height,
        /// the shape line and the fill color.
        /// </summary>
        public RenderRoundRectangle(Unit x, Unit y, Unit width, Unit height, Unit ellipseWidth, Unit ellipseHeight,
            LineDef shapeLine, Color shapeFillColor)
            : this(null, x, y, width, height, ellipseWidth, ellipseHeight, shapeLine, shapeFillColor)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class
        /// with the specified left, top, width, height, ellipse width, ellipse height,
        /// the shape line and the fill brush.
        /// </summary>
        public RenderRoundRectangle(Unit x, Unit y, Unit width, Unit height, Unit ellipseWidth, Unit ellipseHeight,
            LineDef shapeLine, Brush shapeFillBrush)
            : this(null, x, y, width, height, ellipseWidth, ellipseHeight, shapeLine, shapeFillBrush)
        {
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class
		/// for the specified <see cref="C1PrintDocument"/>.
		/// </summary>
		/// <param name="document"><see cref="C1PrintDocument"/> to which the style is assigned.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document)
			: base(document)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class
		/// with the specified <see cref="C1PrintDocument"/> and 
		/// the specified width and height.
		/// </summary>
		/// <param name="document"><see cref="C1PrintDocument"/> to which the style is assigned.</param>
		/// <param name="width">Round rectangle width.</param>
		/// <param name="height">Round rectangle height.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document, Unit width, Unit height)
			: base(document, width, height)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class
		/// with the specified <see cref="C1PrintDocument"/> and 
		/// the specified width, height and the shape line.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document, Unit width, Unit height, LineDef shapeLine)
			: base(document, width, height, shapeLine)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class
		/// with the specified <see cref="C1PrintDocument"/> and 
		/// the specified width, height, the shape line and the fill color.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document, Unit width, Unit height, LineDef shapeLine, Color shapeFillColor)
			: base(document, width, height, shapeLine, shapeFillColor)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class
		/// with the specified <see cref="C1PrintDocument"/> and 
		/// the specified width, height, the shape line and the fill brush.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document, Unit width, Unit height, LineDef shapeLine, Brush shapeFillBrush)
			: base(document, width, height, shapeLine, shapeFillBrush)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class
		/// with the specified <see cref="C1PrintDocument"/> and 
		/// the specified left, top, width and height.
		/// </summary>
		/// <param name="document"><see cref="C1PrintDocument"/> to which the style is assigned.</param>
		/// <param name="x">Left coordinate of the round rectangle.</param>
		/// <param name="y">Top coordinate of the round rectangle.</param>
		/// <param name="width">Round rectangle width.</param>
		/// <param name="height">Round rectangle height.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height)
			: base(document, x, y, width, height)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class
		/// with the specified <see cref="C1PrintDocument"/> and 
		/// the specified left, top, width, height and the shape line.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, LineDef shapeLine)
			: base(document, x, y, width, height, shapeLine)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class
		/// with the specified <see cref="C1PrintDocument"/> and 
		/// the specified left, top, width, height, the shape line and the fill color.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, Color shapeFillColor)
			: base(document, x, y, width, height, shapeLine, shapeFillColor)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class
		/// with the specified <see cref="C1PrintDocument"/> and 
		/// the specified left, top, width, height, the shape line and the fill brush.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, Brush shapeFillBrush)
			: base(document, x, y, width, height, shapeLine, shapeFillBrush)
		{
		}
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class
        /// with the specified left, top, width, height, ellipse width, ellipse height and
        /// the shape line and fill color.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, Unit ellipseWidth, Unit ellipseHeight,
            LineDef shapeLine, Color shapeFillColor)
            : this(document, x, y, width, height, shapeLine, shapeFillColor)
        {
            // Runs after the chained constructor, so the corner sizes override whatever that
            // constructor left in the properties.
            this.RoundRectangle.EllipseWidth = ellipseWidth;
            this.RoundRectangle.EllipseHeight = ellipseHeight;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class
        /// with the specified left, top, width, height, ellipse width, ellipse height and
        /// the shape line and fill brush.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, Unit ellipseWidth, Unit ellipseHeight,
            LineDef shapeLine, Brush shapeFillBrush)
            : base(document, x, y, width, height, shapeLine, shapeFillBrush)
        {
            // Runs after the base constructor, so the RoundRectangle getter can read the shape
            // properties the base created.
            this.RoundRectangle.EllipseWidth = ellipseWidth;
            this.RoundRectangle.EllipseHeight = ellipseHeight;
        }
		/// <summary>
		/// Creates the object holding all the style properties for the <see cref="RenderRoundRectangle"/> and returns it.
		/// </summary>
		/// <returns>An instance of the <see cref="RoundRectangleProps"/> holding the round rectangle properties.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override ShapeProps CreateProps()
		{
			// The RoundRectangle getter casts Shape to RoundRectangleProps. Returning any other
			// type makes that getter throw InvalidCastException.
			return new RoundRectangleProps();
		}

		/// <summary>
		/// Gets the object holding all the style properties for the <see cref="RenderRoundRectangle"/>.
		/// </summary>
		public RoundRectangleProps RoundRectangle
		{
			// This cast holds only while CreateProps returns a RoundRectangleProps.
			get { return (RoundRectangleProps) this.Shape; }
		}
        internal override RenderFragment InternalBuildFragment()
        {
            // A round-rectangle-specific fragment is created here, and child objects are processed
            // into it before it is returned.
            RenderFragment mainFragment = new RenderRoundRectangleFragment(this);
            BuildMainFragmentProcessChildren(mainFragment);
            return mainFragment;
        }

		/// <summary>
		/// Renders the round rectangle.
		/// </summary>
		/// <param name="g">The device context.</param>
		/// <param name="rectanglePx">The rectangle to draw the round rectangle in. The value is in pixels and negative if the paint
		/// occurs on the popup screen rather than to the <see cref="RenderObject.Document"/>.</param>
		/// <param name="pen">A combination of <see cref="LineDef"/> properties colors suitable for GDI+.</param>
		/// <param name="penWidth">Pen width in pixels.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void DrawShape(Graphics g, Rectangle rectanglePx, LineDef pen, int penWidth)
		{
            // Corner sizes are resolved and then converted to device pixels, using DpiX for the
            // width and DpiY for the height. On a device whose axes have different resolutions,
            // the same Unit therefore gives a different pixel count on each axis.
            Size ellipseSizePt = new Size(this.Document.FromRU(this.RoundRectangle.ResolvedEllipseWidth, g.DpiX, false),
                this.Document.FromRU(this.RoundRectangle.ResolvedEllipseHeight, g.DpiY, false));
            // One path serves both as the fill clip and as the outline, so the two always match.
            // It is disposed only after both have used it.
            using (GraphicsPath path = GraphicsUtils.CreateRoundRectPath(rectanglePx, ellipseSizePt))
            {
                // The fill goes first so the outline drawn afterwards sits on top of its edge.
                if (this.Style.IsShapeFillDefined())
                {
                    // The Graphics.Clip getter returns a copy, which is kept so it can be restored
                    // and then disposed.
                    Region oldClip = g.Clip;
                    try
                    {
                        // Intersect keeps the caller's existing clip, and the rectangle fill is
                        // cut to the rounded outline, so the corners stay unfilled.
                        g.SetClip(path, CombineMode.Intersect);
                        GraphicsUtils.FillRect(g, this.Style, 55, 54,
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
                // A null pen means no outline is drawn, and the shape is only filled.
                if (pen != null)
                {
                    pen.DrawPath(g, penWidth, path);
                }
            }
		}
	}
}
