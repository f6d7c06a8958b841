using System.Drawing;
using System.ComponentModel;
using C1.Util.Licensing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;

namespace C1.FenleVel
{
	/// <summary>
	/// Render a rectangle of the specified dimensions and style.
	/// </summary>
	public class RenderRectangle : RenderShapeBase
	{
		#region ** constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRectangle"/> class.
		/// </summary>
		public RenderRectangle()
			: this((C1PrintDocument)null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRectangle"/> class.
		/// </summary>
		/// <param name="width">The width of rectangle.</param>
		/// <param name="height">The height of rectangle.</param>
		public RenderRectangle(Unit width, Unit height)
			: this((C1PrintDocument)null, width, height)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRectangle"/> class.
		/// </summary>
		/// <param name="width">The width of rectangle.</param>
		/// <param name="height">The height of rectangle.</param>
		/// <param name="shapeLine">Style information that specifies how to draw the outline of a shape.</param>
		public RenderRectangle(Unit width, Unit height, LineDef shapeLine)
			: this((C1PrintDocument)null, width, height, shapeLine)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRectangle"/> class.
		/// </summary>
		/// <param name="width">The width of rectangle.</param>
		/// <param name="height">The height of rectangle.</param>
		/// <param name="shapeLine">Style information that specifies how to draw the outline of a shape.</param>
		/// <param name="shapeFillColor">The color used to fill a <see cref="T:HatchBrush"/>. After setting the color there is no need to initialize the brush.</param>
		public RenderRectangle(Unit width, Unit height, LineDef shapeLine, Color shapeFillColor)
			: this((C1PrintDocument)null, width, height, shapeLine, shapeFillColor)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRectangle"/> class.
		/// </summary>
		/// <param name="width">The width of rectangle.</param>
		/// <param name="height">The height of rectangle.</param>
		/// <param name="shapeLine">Style information that specifies how to draw the outline of a shape.</param>
		/// <param name="shapeFillBrush">The <see cref="System.Drawing.Brush"/> instance to fill a rectangle. Null (Nothing) if no need to fill the rectangle area.</param>
		public RenderRectangle(Unit width, Unit height, LineDef shapeLine, Brush shapeFillBrush)
			: this((C1PrintDocument)null, width, height, shapeLine, shapeFillBrush)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRectangle"/> class.
		/// </summary>
		/// <param name="x">The x location of rectangle.</param>
		/// <param name="y">The y location of rectangle.</param>
		/// <param name="width">The width of rectangle.</param>
		/// <param name="height">The height of rectangle.</param>
		public RenderRectangle(Unit x, Unit y, Unit width, Unit height)
			: this((C1PrintDocument)null, x, y, width, height)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRectangle"/> class.
		/// </summary>
		/// <param name="x">The x location of rectangle.</param>
		/// <param name="y">The y location of rectangle.</param>
		/// <param name="width">The width of rectangle.</param>
		/// <param name="height">The height of rectangle.</param>
		/// <param name="shapeLine">Style information that specifies how to draw the outline of a shape.</param>
		public RenderRectangle(Unit x, Unit y, Unit width, Unit height, LineDef shapeLine)
			: this((C1PrintDocument)null, x, y, width, height, shapeLine)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRectangle"/> class.
		/// </summary>
		/// <param name="x">The x location of rectangle.</param>
		/// <param name="y">The y location of rectangle.</param>
		/// <param name="width">The width of rectangle.</param>
		/// <param name="height">The height of rectangle.</param>
		/// <param name="shapeLine">Style information that specifies how to draw the outline of a shape.</param>
		/// <param name="shapeFillColor">The color used to fill a <see cref="T:HatchBrush"/>. After setting the color there is no need to initialize the brush.</param>
		public RenderRectangle(Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, Color shapeFillColor)
			: this((C1PrintDocument)null, x, y, width, height, shapeLine, shapeFillColor)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRectangle"/> class.
		/// </summary>
		/// <param name="x">The x location of rectangle.</param>
		/// <param name="y">The y location of rectangle.</param>
		/// <param name="width">The width of rectangle.</param>
		/// <param name="height">The height of rectangle.</param>
		/// <param name="shapeLine">Style information that specifies how to draw the outline of a shape.</param>
		public RenderRectangle(Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, Brush shapeFillBrush)
			: this((C1PrintDocument)null, x, y, width, height, shapeLine, shapeFillBrush)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRectangle"/> class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument document)
			: base(document)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRectangle"/> class.
		/// </summary>
		/// <param name="width">The width of rectangle.</param>
		/// <param name="height">The height of rectangle.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument document, Unit width, Unit height)
			: this(document)
		{
			// Only size is set here; position stays as the base constructor left it.
			Rectangle.Width = width;
			Rectangle.Height = height;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRectangle"/> class.
		/// </summary>
		/// <param name="width">The width of rectangle.</param>
		/// <param name="height">The height of rectangle.</param>
		/// <param name="shapeLine">Style information that specifies how to draw the outline of a shape.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument document, Unit width, Unit height, LineDef shapeLine)
			: this(document, width, height)
		{
			// These constructors chain from the simplest up, so each one adds one setting on top
			// of the width and height set earlier.
			this.Style.ShapeLine = shapeLine;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRectangle"/> class.
		/// </summary>
		/// <param name="width">The width of rectangle.</param>
		/// <param name="height">The height of rectangle.</param>
		/// <param name="shapeLine">Style information that specifies how to draw the outline of a shape.</param>
		/// <param name="shapeFillColor">The color used to fill a <see cref="T:HatchBrush"/>. After setting the color there is no need to initialize the brush.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument document, Unit width, Unit height, LineDef shapeLine, Color shapeFillColor)
			: this(document, width, height, shapeLine)
		{
			this.Style.ShapeFillColor = shapeFillColor;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRectangle"/> class.
		/// </summary>
		/// <param name="width">The width of rectangle.</param>
		/// <param name="height">The height of rectangle.</param>
		/// <param name="shapeLine">Style information that specifies how to draw the outline of a shape.</param>
		/// <param name="shapeFillBrush">The <see cref="System.Drawing.Brush"/> instance to fill a rectangle. Null (Nothing) if no need to fill the rectangle area.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument document, Unit width, Unit height, LineDef shapeLine, Brush shapeFillBrush)
			: this(document, width, height, shapeLine)
		{
			this.Style.ShapeFillBrush = shapeFillBrush;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRectangle"/> class.
		/// </summary>
		/// <param name="x">The x location of rectangle.</param>
		/// <param name="y">The y location of rectangle.</param>
		/// <param name="width">The width of rectangle.</param>
		/// <param name="height">The height of rectangle.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height)
			: this(document, width, height)
		{
			// Width and Height are set again after the chained constructor has already set them;
			// both writes store the same values.
			Rectangle.X = x;
			Rectangle.Y = y;
			Rectangle.Width = width;
			Rectangle.Height = height;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRectangle"/> class.
		/// </summary>
		/// <param name="x">The x location of rectangle.</param>
		/// <param name="y">The y location of rectangle.</param>
		/// <param name="width">The width of rectangle.</param>
		/// <param name="height">The height of rectangle.</param>
		/// <param name="shapeLine">Style information that specifies how to draw the outline of a shape.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, LineDef shapeLine)
			: this(document, x, y, width, height)
		{
			this.Style.ShapeLine = shapeLine;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRectangle"/> class.
		/// </summary>
		/// <param name="x">The x location of rectangle.</param>
		/// <param name="y">The y location of rectangle.</param>
		/// <param name="width">The width of rectangle.</param>
		/// <param name="height">The height of rectangle.</param>
		/// <param name="shapeLine">Style information that specifies how to draw the outline of a shape.</param>
		/// <param name="shapeFillColor">The color used to fill a <see cref="T:HatchBrush"/>. After setting the color there is no need to initialize the brush.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, Color shapeFillColor)
			: this(document, x, y, width, height, shapeLine)
		{
			this.Style.ShapeFillColor = shapeFillColor;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRectangle"/> class.
		/// </summary>
		/// <param name="x">The x location of rectangle.</param>
		/// <param name="y">The y location of rectangle.</param>
		/// <param name="width">The width of rectangle.</param>
		/// <param name="height">The height of rectangle.</param>
		/// <param name="shapeLine">Style information that specifies how to draw the outline of a shape.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, Brush shapeFillBrush)
			: this(document, x, y, width, height, shapeLine)
		{
			this.Style.ShapeFillBrush = shapeFillBrush;
		}

		#endregion

		#region overrides

		/// <summary>
		/// Creates a new <see cref="T:RectangleProps"/> instance.
		/// </summary>
		/// <returns>The created <see cref="T:RectangleProps"/> instance.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override ShapeProps CreateProps()
		{
			return new RectangleProps();
		}
		/// <summary>
		/// Gets the Shape properties.
		/// </summary>
		public RectangleProps Rectangle
		{
			get { return (RectangleProps)Shape; }
		}
		#endregion

		#region base on visualworld implementation
		/// <summary>
		/// Draws the shape in the specified graphics.
		/// </summary>
		/// <param name="g">The <see cref="System.Drawing.Graphics"/> instance in which to drawing operation.</param>
		/// <param name="rectanglePx">The <see href="System.Drawing.Rectangle"/> that represents a rectangle in pixels.</param>
		/// <param name="pen">The <see cref="C1.FenleVel.LineDef"/> instance that specifies how to draw a shape.</param>
		/// <param name="penWidth">The pen width in pixel.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void DrawShape(Graphics g, Rectangle rectanglePx, LineDef pen, int penWidth)
		{
			// The fill goes first so that the outline is drawn on top of it. Whether anything is
			// painted depends on the style's fill settings.
			GraphicsUtils.FillRect(
				g, 
				Style,
				55, 
				54, 
				rectanglePx.X, 
				rectanglePx.Y, 
				rectanglePx.Width, 
				rectanglePx.Height
			);
			
			// A null pen means the rectangle is filled but has no outline.
			if (pen != null)
			{
				pen.DrawRectangle(
					g, 
					penWidth, 
					rectanglePx.X, 
					rectanglePx.Y, 
					rectanglePx.Width, 
					rectanglePx.Height
				);
			}
		}

		/// <summary>
		/// Builds a rectangle-specific fragment and processes the children into it, so subclasses
		/// such as the ellipse use the same fragment type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override RenderFragment InternalBuildFragment()
		{
			RenderRectangleFragment res = new RenderRectangleFragment(this);
			BuildMainFragmentProcessChildren(res);
			return res;
		}

		/// <summary>
		/// Draws the shape in the specified graphics. The 'drawBoundsPx' shall be used as shape bounds. 
		/// </summary>
		/// <param name="g">The <see cref="System.Drawing.Graphics"/> instance in which to drawing operation.</param>
		/// <param name="drawBoundsPx">The rectangle that specifies the bounds in pixels.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void DrawShape(Graphics g, Rectangle drawBoundsPx)
		{
			LineDef pen;
			int penWidth;
			// The pen width is worked out from the horizontal DPI only.
			GetPen(g.DpiX, out pen, out penWidth);

			// The resolved bounds are converted to pixels relative to the shape, then offset by
			// the drawing bounds to give device positions.
			Rectangle rectanglePx = Document.FromRU(Rectangle.ResolvedBounds, g.DpiX, g.DpiY, true);
			rectanglePx.Offset(drawBoundsPx.Left, drawBoundsPx.Top);

			DrawShape(g, rectanglePx, pen, penWidth);
		}
		#endregion
	}
}
