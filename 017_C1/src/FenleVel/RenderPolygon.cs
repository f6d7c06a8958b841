using System;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace C1.FenleVel
{
	/// <summary>
	/// Describes polygon in a render document. For this type of shape Fill property make sense.
	/// </summary>
	public class RenderPolygon : RenderLineBase
	{
		#region ** ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderPolygon"/> class.
		/// </summary>
		public RenderPolygon() : this(null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderPolygon"/> class.
		/// </summary>
		/// <param name="document">The document that this render object will belong to.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderPolygon(C1PrintDocument document)
			: base(document)
		{
		}
		#endregion

		/// <summary>
		/// Creates props of specified type for render object.
		/// </summary>
		/// <returns>Props for can be created using CreateProps.</returns>
		protected override ShapeProps CreateProps()
		{
			return new PolygonProps();
		}

		#region Public properties

		/// <summary>
		/// Describes line geometry in a render document.
		/// </summary>
		public new PolygonProps Line
		{
			get
			{
				return (PolygonProps)base.Line;
			}
		}
		#endregion

		/// <summary>
		/// Draws the shape in resolved points specified on the current canvas of the <see cref="Graphics"/> object in specified rectangle.
		/// </summary>
		/// <param name="g">Current graphics with clipping that should not be changed.</param>
		/// <param name="points">The polyline points (coordinates are absolute)</param>
		/// <param name="shapeParams">The line and fill color for shape and shadow and additional parameters.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void DrawShape(Graphics g, Point[] points, RenderShapeBase.ShapeParams shapeParams)
		{
			// The first point starts the figure and every other point is a plain line segment;
			// the figure is closed only through CloseAllFigures.
			byte[] types = new byte[points.Length];
			for (int i = 0; i < types.Length; i++) types[i] = i == 0 ? (byte)PathPointType.Start : (byte)PathPointType.Line;
			using (GraphicsPath path = new GraphicsPath(points, types))
			{
				if (Line.Closed)
				{
					path.CloseAllFigures();
				}
				// fill shape
				if (Line.Closed && Style.IsHasShapeFill(shapeParams.Context))
				{
					if (shapeParams.ShadowVisible)
					{
						using (GraphicsPath shadowPath = (GraphicsPath)path.Clone())
						{
							if (shapeParams.Pen != null)
							{
								// The shadow outline is widened by the pen so that the filled
								// shadow also covers the stroke.
								using (Pen shadowPen = shapeParams.Pen.CreatePen(shapeParams.PenWidth, true, true)) shadowPath.Widen(shadowPen);
							}
							using (Matrix m = new Matrix(1, 0, 0, 1, shapeParams.ShadowParams.Dx, shapeParams.ShadowParams.Dy))
							{
								shadowPath.Transform(m);
								using (SolidBrush shadowBrush = new SolidBrush(Utils.FromWpfColor(shapeParams.ShadowParams.Color)))
								{
									g.FillPath(shadowBrush, shadowPath);
								}
							}
						}
					}
					// The bounding box of the points is the area passed to the fill; the clip then
					// limits the fill to the polygon's inside.
					int pathX = int.MaxValue;
					int pathY = int.MaxValue;
					int pathRight = int.MinValue;
					int pathBottom = int.MinValue;
					for (int i = 0; i < points.Length; i++)
					{
						pathX = Math.Min(pathX, points[i].X);
						pathY = Math.Min(pathY, points[i].Y);
						pathRight = Math.Max(pathRight, points[i].X);
						pathBottom = Math.Max(pathBottom, points[i].Y);
					}
					// The caller's clip must be restored, so it is saved here and put back in
					// finally even if the fill throws.
					Region saveRegion = g.Clip;
					try
					{
						g.SetClip(path, CombineMode.Intersect);
						GraphicsUtils.FillRect(g, Style, shapeParams.Context, Style.c_propShapeFillColor, Style.c_propShapeFillBrush, pathX, pathY, pathRight - pathX, pathBottom - pathY);
					}
					finally
					{
						g.SetClip(saveRegion, CombineMode.Replace);
						// g.Clip returns a copy, so the saved region is disposed once it has been
						// put back.
						saveRegion.Dispose();
					}
				}
				// draw shadow
				else if (shapeParams.ShadowVisible && shapeParams.Pen != null)
				{
					using (GraphicsPath shadowPath = (GraphicsPath)path.Clone())
					{
						using (Matrix m = new Matrix(1, 0, 0, 1, shapeParams.ShadowParams.Dx, shapeParams.ShadowParams.Dy))
						{
							shadowPath.Transform(m);
							shapeParams.Pen.DrawPath(g, shapeParams.PenWidth, shapeParams.ShadowParams.Color, c_TransparentColor, shadowPath, true, true);
						}
					}
				}
				// draw shape
				if (shapeParams.Pen != null)
				{
					// The outline is drawn last so it sits over the fill and the shadow.
					shapeParams.Pen.DrawPath(g, shapeParams.PenWidth, path);
				}
			}
		}
	}
}
