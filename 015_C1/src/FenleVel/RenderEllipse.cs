using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using C1.Util.Licensing;

namespace C1.FenleVel
{
	/// <summary>
	/// Render an ellipse of the specified dimensions and style.
	/// </summary>
	public class RenderEllipse : RenderRectangle
	{
		#region object model

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderEllipse"/> class.
		/// </summary>
		public RenderEllipse()
			: this((C1PrintDocument)null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderEllipse"/> class.
		/// </summary>
		/// <param name="width">The width of ellipse.</param>
		/// <param name="height">The height of ellipse.</param>
		public RenderEllipse(Unit width, Unit height)
			: this((C1PrintDocument)null, width, height)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderEllipse"/> class.
		/// </summary>
		/// <param name="width">The width of ellipse.</param>
		/// <param name="height">The height of ellipse.</param>
		/// <param name="shapeLine">Style information that specifies how to draw the outline of a shape.</param>
		public RenderEllipse(Unit width, Unit height, LineDef shapeLine)
			: this((C1PrintDocument)null, width, height, shapeLine)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderEllipse"/> class.
		/// </summary>
		/// <param name="width">The width of ellipse.</param>
		/// <param name="height">The height of ellipse.</param>
		/// <param name="shapeLine">Style information that specifies how to draw the outline of a shape.</param>
		/// <param name="shapeFillColor">The color used to fill a <see cref="T:HatchBrush"/>. After setting the color there is no need to initialize the brush.</param>
		public RenderEllipse(Unit width, Unit height, LineDef shapeLine, Color shapeFillColor)
			: this((C1PrintDocument)null, width, height, shapeLine, shapeFillColor)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderEllipse"/> class.
		/// </summary>
		/// <param name="width">The width of ellipse.</param>
		/// <param name="height">The height of ellipse.</param>
		/// <param name="shapeLine">Style information that specifies how to draw the outline of a shape.</param>
		/// <param name="shapeFillBrush">The <see cref="System.Drawing.Brush"/> instance to fill a ellipse. Null (Nothing) if no need to fill the ellipse area.</param>
		public RenderEllipse(Unit width, Unit height, LineDef shapeLine, Brush shapeFillBrush)
			: this((C1PrintDocument)null, width, height, shapeLine, shapeFillBrush)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderEllipse"/> class.
		/// </summary>
		/// <param name="x">The x location of ellipse.</param>
		/// <param name="y">The y location of ellipse.</param>
		/// <param name="width">The width of ellipse.</param>
		///<param name="height">The height of ellipse.</param>
		public RenderEllipse(Unit x, Unit y, Unit width, Unit height)
			: this((C1PrintDocument)null, x, y, width, height)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderEllipse"/> class.
		/// </summary>
		/// <param name="x">The x location of ellipse.</param>
		/// <param name="y">The y location of ellipse.</param>
		/// <param name="width">The width of ellipse.</param>
		///<param name="height">The height of ellipse.</param>
		/// <param name="shapeLine">Style information that specifies how to draw the outline of a shape.</param>
		public RenderEllipse(Unit x, Unit y, Unit width, Unit height, LineDef shapeLine)
			: this((C1PrintDocument)null, x, y, width, height, shapeLine)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderEllipse"/> class.
		/// </summary>
		/// <param name="x">The x location of ellipse.</param>
		/// <param name="y">The y location of ellipse.</param>
		/// <param name="width">The width of ellipse.</param>
		///<param name="height">The height of ellipse.</param>
		/// <param name="shapeLine">Style information that specifies how to draw the outline of a shape.</param>
		/// <param name="shapeFillColor">The color used to fill a <see cref="T:HatchBrush"/>. After setting the color there is no need to initialize the brush.</param>
		public RenderEllipse(Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, Color shapeFillColor)
			: this((C1PrintDocument)null, x, y, width, height, shapeLine, shapeFillColor)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderEllipse"/> class.
		/// </summary>
		/// <param name="x">The x location of ellipse.</param>
		/// <param name="y">The y location of ellipse.</param>
		/// <param name="width">The width of ellipse.</param>
		///<param name="height">The height of ellipse.</param>
		/// <param name="shapeLine">Style information that specifies how to draw the outline of a shape.</param>
		/// <param name="shapeFillBrush">The <see cref="System.Drawing.Brush"/> instance to fill a ellipse. Null (Nothing) if no need to fill the ellipse area.</param>
		public RenderEllipse(Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, Brush shapeFillBrush)
			: this((C1PrintDocument)null, x, y, width, height, shapeLine, shapeFillBrush)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderEllipse"/> class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderEllipse(C1PrintDocument document)
			: base(document)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderEllipse"/> class.
		/// </summary>
		/// <param name="width">The width of ellipse.</param>
		/// <param name="height">The height of ellipse.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderEllipse(C1PrintDocument document, Unit width, Unit height)
			: base(document, width, height)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderEllipse"/> class.
		/// </summary>
		/// <param name="width">The width of ellipse.</param>
		/// <param name="height">The height of ellipse.</param>
		/// <param name="shapeLine">Style information that specifies how to draw the outline of a shape.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderEllipse(C1PrintDocument document, Unit width, Unit height, LineDef shapeLine)
			: base(document, width, height, shapeLine)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderEllipse"/> class.
		/// </summary>
		/// <param name="width">The width of ellipse.</param>
		/// <param name="height">The height of ellipse.</param>
		/// <param name="shapeLine">Style information that specifies how to draw the outline of a shape.</param>
		/// <param name="shapeFillColor">The color used to fill a <see cref="T:HatchBrush"/>. After setting the color there is no need to initialize the brush.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderEllipse(C1PrintDocument document, Unit width, Unit height, LineDef shapeLine, Color shapeFillColor)
			: base(document, width, height, shapeLine, shapeFillColor)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderEllipse"/> class.
		/// </summary>
		/// <param name="width">The width of ellipse.</param>
		/// <param name="height">The height of ellipse.</param>
		/// <param name="shapeLine">Style information that specifies how to draw the outline of a shape.</param>
		/// <param name="shapeFillBrush">The <see cref="System.Drawing.Brush"/> instance to fill a ellipse. Null (Nothing) if no need to fill the ellipse area.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderEllipse(C1PrintDocument document, Unit width, Unit height, LineDef shapeLine, Brush shapeFillBrush)
			: base(document, width, height, shapeLine, shapeFillBrush)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderEllipse"/> class.
		/// </summary>
		/// <param name="x">The x location of ellipse.</param>
		/// <param name="y">The y location of ellipse.</param>
		/// <param name="width">The width of ellipse.</param>
		///<param name="height">The height of ellipse.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderEllipse(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height)
			: base(document, x, y, width, height)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderEllipse"/> class.
		/// </summary>
		/// <param name="x">The x location of ellipse.</param>
		/// <param name="y">The y location of ellipse.</param>
		/// <param name="width">The width of ellipse.</param>
		///<param name="height">The height of ellipse.</param>
		/// <param name="shapeLine">Style information that specifies how to draw the outline of a shape.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderEllipse(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, LineDef shapeLine)
			: base(document, x, y, width, height, shapeLine)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderEllipse"/> class.
		/// </summary>
		/// <param name="x">The x location of ellipse.</param>
		/// <param name="y">The y location of ellipse.</param>
		/// <param name="width">The width of ellipse.</param>
		///<param name="height">The height of ellipse.</param>
		/// <param name="shapeLine">Style information that specifies how to draw the outline of a shape.</param>
		/// <param name="shapeFillColor">The color used to fill a <see cref="T:HatchBrush"/>. After setting the color there is no need to initialize the brush.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderEllipse(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, Color shapeFillColor)
			: base(document, x, y, width, height, shapeLine, shapeFillColor)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderEllipse"/> class.
		/// </summary>
		/// <param name="x">The x location of ellipse.</param>
		/// <param name="y">The y location of ellipse.</param>
		/// <param name="width">The width of ellipse.</param>
		///<param name="height">The height of ellipse.</param>
		/// <param name="shapeLine">Style information that specifies how to draw the outline of a shape.</param>
		/// <param name="shapeFillBrush">The <see cref="System.Drawing.Brush"/> instance to fill a ellipse. Null (Nothing) if no need to fill the ellipse area.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderEllipse(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, Brush shapeFillBrush)
			: base(document, x, y, width, height, shapeLine, shapeFillBrush)
		{
		}

		#endregion
		#region base on visualworld implementation
		/// <summary>
		/// Gets the Shape properties.
		/// </summary>
		public RectangleProps Ellipse
		{
			// Ellipse shares its properties with Rectangle; the ellipse is the one inscribed in
			// those bounds.
			get { return this.Rectangle; }
		}

		/// <summary>
		/// Draws the shape in the specified graphics.
		/// </summary>
		/// <param name="g">The <see cref="System.Drawing.Graphics"/> instance in which to drawing operation.</param>
		/// <param name="rectanglePx">The <see href="System.Drawing.Rectangle"/> that represents an ellipse in pixels.</param>
		/// <param name="pen">The <see cref="C1.FenleVel.LineDef"/> instance that specifies how to draw a shape.</param>
		/// <param name="penWidth">The pen width in pixel.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void DrawShape(Graphics g, Rectangle rectanglePx, LineDef pen, int penWidth)
		{
			// Unlike the rectangle, the fill is skipped entirely when no fill is defined, which
			// avoids creating a path and changing the clip.
			if (Style.IsShapeFillDefined())
			{
				using (GraphicsPath gp = new GraphicsPath())
				{
					// The clip path is the ellipse inscribed in the pixel rectangle, so the fill
					// is painted over that rectangle and cut to the ellipse.
					gp.AddEllipse(rectanglePx);

					System.Drawing.Region oldClip = g.Clip;
					try
					{
						// Intersect keeps any clip the caller has already set.
						g.SetClip(gp, CombineMode.Intersect);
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
					}
					finally
					{
						// The old clip is restored and disposed in finally; the Clip getter
						// returns a Region that this method owns and must dispose.
						g.SetClip(oldClip, CombineMode.Replace);
						oldClip.Dispose();
					}
				}
			}

			// The outline is drawn after the fill and clip restore, so it is not cut by the
			// ellipse clip and stays fully visible.
			if (pen != null)
			{
				pen.DrawEllipse(
					g, 
					penWidth, 
					rectanglePx.X, 
					rectanglePx.Y, 
					rectanglePx.Width, 
					rectanglePx.Height
				);
			}
		}
		#endregion
	}
}
