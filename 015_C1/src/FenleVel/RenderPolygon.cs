using System;
using System.Drawing;
using System.ComponentModel;
using C1.Util.Licensing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;

namespace C1.FenleVel
{
	/// <summary>
	/// Represents a multi-segment line.
	/// </summary>
	public class RenderPolygon : RenderLineBase
	{
		#region object model
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderPolygon"/> class..
		/// </summary>
		public RenderPolygon()
			: this(null)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderPolygon"/> class..
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderPolygon(C1PrintDocument document)
			: base(document)
		{
		}
		#endregion

		#region overrides

		/// <summary>
		/// Creates a new <see cref="T:PolygonProps"/> instance.
		/// </summary>
		/// <returns>The created <see cref="T:PolygonProps"/> instance.</returns>
		protected override ShapeProps CreateProps()
		{
			return new PolygonProps();
		}

		/// <summary>
		/// Gets the Shape properties.
		/// </summary>
		public PolygonProps Line
		{
			get { return (PolygonProps)base.Line; }
		}

		#endregion

		#region base on visualworld implementation
		/// <summary>
		/// Draws the shape in the specified graphics.
		/// </summary>
		/// <param name="g">The <see cref="System.Drawing.Graphics"/> instance in which to drawing operation.</param>
		/// <param name="points">The points array.</param>
		/// <param name="pen">The <see cref="C1.FenleVel.LineDef"/> instance that specifies how to draw a shape.</param>
		/// <param name="penWidth">The pen width in pixel.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void DrawShape(Graphics g, Point[] points, LineDef pen, int penWidth)
		{
			// Every point is joined with a straight segment; GraphicsPath requires one type byte
			// for each point.
			byte[] drawingTypes = new byte[points.Length];
			for (int i = 0; i < drawingTypes.Length; i++)
			{
				drawingTypes[i] = (byte)(i == 0 ? PathPointType.Start : PathPointType.Line);
			}

			using (GraphicsPath gp = new GraphicsPath(points, drawingTypes))
			{
				// Closing the figure adds the segment from the last point back to the first.
				if (Line.Closed)
				{
					gp.CloseAllFigures();
				}

				// Only a closed path is filled. The fill is painted over the points' bounding box
				// and clipped to the path, so that brush-based fills line up with that box.
				if (Line.Closed && Style.IsShapeFillDefined())
				{
					int minX = int.MaxValue;
					int minY = int.MaxValue;
					int maxX = int.MinValue;
					int maxY = int.MinValue;
					for (int i = 0; i < points.Length; i++)
					{
						minX = Math.Min(minX, points[i].X);
						minY = Math.Min(minY, points[i].Y);
						maxX = Math.Max(maxX, points[i].X);
						maxY = Math.Max(maxY, points[i].Y);
					}
											
					// The clip is restored and the saved copy disposed in finally, so a failed
					// fill does not leave the Graphics clipped.
					System.Drawing.Region oldClip = g.Clip;
					try
					{
						g.SetClip(gp, CombineMode.Intersect);
						GraphicsUtils.FillRect(
							g, 
							Style,
							55, 
							54, 
							minX, 
							minY, 
							maxX - minX, 
							maxY - minY
						);
					}
					finally
					{
						g.SetClip(oldClip, CombineMode.Replace);
						oldClip.Dispose();
					}
				}

				// A null pen means there is no outline. The outline is drawn after the fill so
				// that the fill does not cover it.
				if (pen != null)
				{
					pen.DrawPath(g, penWidth, gp);
				}
			}
		}
		#endregion
	}
}
