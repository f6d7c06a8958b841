/*
 * Builds GDI+ outlines for chart markers and stroked data curves, each returned as a new
 * GraphicsPath. SymbolPathBuilder centres a shape of a given overall size on a point and derives
 * arm widths and insets from fixed fractions of that size. Its open variants add a second, smaller
 * outline inside the first. CurvePathBuilder lays out the points as lines, a spline or Béziers,
 * then widens the result with a round pen. The path then describes the area covered by the stroke
 * rather than its centreline.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.DorviRo
{
	internal class SymbolPathBuilder : global::Util.VisualEffects.ColoredPathEffect
	{
		/// <summary>
		/// Sine of 60 degrees, about 0.866; places the triangle base corners on a circle.
		/// </summary>
		private static float sqrt3Half = (float)(Math.Sqrt(3)*0.5);
		/// <summary>
		/// About 0.7071; scales offsets that run along 45-degree diagonals.
		/// </summary>
		private static float sqrt2Half = (float)(Math.Sqrt(2)*0.5);
	
		private static GraphicsPath CreateSymbolPath(PointF center, C1.Win.DorviRo.SymbolShapeEnum shape, float size)
		{
			// None yields no path; any value not matched by a case below also reaches the final
			// return with null.
			if (shape == C1.Win.DorviRo.SymbolShapeEnum.None)
			{
				return null;
			}
			GraphicsPath graphicsPath = null;
			switch (shape)
			{
				case C1.Win.DorviRo.SymbolShapeEnum.Box:
				case C1.Win.DorviRo.SymbolShapeEnum.Square:
				{
					graphicsPath = new GraphicsPath();
					float num = size * 0.5f;
					// The outer square is size wide on each side, so size 10 at (cx,cy) spans cx-5
					// to cx+5.
					graphicsPath.AddRectangle(new RectangleF(center.X - num, center.Y - num, size, size));
					float num2 = 0.2f * size;
					if (shape == C1.Win.DorviRo.SymbolShapeEnum.Square)
					{
						// Square adds a second rectangle inset 0.2*size on every side, for size 10
						// a 6x6 box from cx-3. Under the path's default alternate fill mode the
						// inner area stays unfilled, giving a hollow frame.
						graphicsPath.AddRectangle(new RectangleF(center.X - num + num2, center.Y - num + num2, size - num2 * 2f, size - num2 * 2f));
					}
				}
				break;
				case C1.Win.DorviRo.SymbolShapeEnum.Dot:
				case C1.Win.DorviRo.SymbolShapeEnum.Circle:
				{
					graphicsPath = new GraphicsPath();
					float num = size * 0.5f;
					// Same geometry as Box but with ellipses; Circle's inner ellipse uses the same
					// 0.2*size inset, and Dot stays a single ellipse.
					graphicsPath.AddEllipse(new RectangleF(center.X - num, center.Y - num, size, size));
					float num2 = 0.2f * size;
					if (shape == C1.Win.DorviRo.SymbolShapeEnum.Circle)
					{
						graphicsPath.AddEllipse(new RectangleF(center.X - num + num2, center.Y - num + num2, size - num2 * 2f, size - num2 * 2f));
					}
				}
				break;
				case C1.Win.DorviRo.SymbolShapeEnum.Cross:
				{
					graphicsPath = new GraphicsPath();
					float num = size * 0.5f;
					float num2 = 0.2f * size;
					// num3 is half the arm thickness, so the arms are 0.2*size thick; for size 10
					// they reach ±5 and are 2 wide.
					float num3 = 0.5f * num2;
					PointF[] pointF = new PointF[]{
													  new PointF(center.X - num3, center.Y - num),
													  new PointF(center.X + num3, center.Y - num), 
													  new PointF(center.X + num3, center.Y - num3),
													  new PointF(center.X + num, center.Y - num3),
													  new PointF(center.X + num, center.Y + num3),
													  new PointF(center.X + num3, center.Y + num3),
													  new PointF(center.X + num3, center.Y + num),
													  new PointF(center.X - num3, center.Y + num),
													  new PointF(center.X - num3, center.Y + num3),
													  new PointF(center.X - num, center.Y + num3),
													  new PointF(center.X - num, center.Y - num3),
													  new PointF(center.X - num3, center.Y - num3),
													  new PointF(center.X - num3, center.Y - num)
												  };
					// Twelve corners trace a plus sign starting at the top arm's left edge; the
					// repeated first point closes it explicitly.
					graphicsPath.AddPolygon(pointF);
				}
				break;
				case C1.Win.DorviRo.SymbolShapeEnum.DiagCross:
				{
					graphicsPath = new GraphicsPath();
					// Arm tips sit on a square of half-side size/2 times sqrt(2)/2, so its corners
					// lie on the same radius size/2 as the other shapes. Size 10 gives num about
					// 3.54 and num2 about 1.41.
					float num = size * 0.5f * sqrt2Half;
					float num2 = 0.4f * num;
					PointF[] pointF = new PointF[] {
													   new PointF(center.X - num + num2, center.Y - num),
													   new PointF(center.X, center.Y - num2),
													   new PointF(center.X + num - num2, center.Y - num),
													   new PointF(center.X + num, center.Y - num + num2),
													   new PointF(center.X + num2, center.Y),
													   new PointF(center.X + num, center.Y + num - num2),
													   new PointF(center.X + num - num2, center.Y + num), 
													   new PointF(center.X, center.Y + num2),
													   new PointF(center.X - num + num2, center.Y + num), 
													   new PointF(center.X - num, center.Y + num - num2),
													   new PointF(center.X - num2, center.Y),
													   new PointF(center.X - num, center.Y - num + num2),
													   new PointF(center.X - num + num2, center.Y - num)
												   };
					// Inner corners at (0,±num2) and (±num2,0) form the crossing; each arm end is
					// a pair of points num2 apart along the bounding square's edge.
					graphicsPath.AddPolygon(pointF);
				}
				break;
				case C1.Win.DorviRo.SymbolShapeEnum.Star:
				{
					graphicsPath = new GraphicsPath();
					float num = size * 0.5f;
					float num2 = 0.2f * size;
					float num3 = 0.5f * num2;
					// num4 is the arm width projected onto 45 degrees, which sets the width of the
					// diagonal arms; size 10 gives num 5, num3 1 and num4 about 1.41.
					float num4 = num2 * sqrt2Half;
					PointF[] pointF = new PointF[] {
													   new PointF(center.X - num + num4, center.Y - num),
													   new PointF(center.X - num3, center.Y - num + num3 + num4),
													   new PointF(center.X - num3, center.Y - num),
													   new PointF(center.X + num3, center.Y - num),
													   new PointF(center.X + num3, center.Y - num + num3 + num4),
													   new PointF(center.X + num - num4, center.Y - num),
													   new PointF(center.X + num, center.Y - num + num4),
													   new PointF(center.X + (num - num3 - num4), center.Y - num3),
													   new PointF(center.X + num, center.Y - num3),
													   new PointF(center.X + num, center.Y + num3),
													   new PointF(center.X + (num - num3 - num4), center.Y + num3),
													   new PointF(center.X + num, center.Y + num - num4),
													   new PointF(center.X + num - num4, center.Y + num),
													   new PointF(center.X + num3, center.Y + (num - num3 - num4)),
													   new PointF(center.X + num3, center.Y + num),
													   new PointF(center.X - num3, center.Y + num),
													   new PointF(center.X - num3, center.Y + (num - num3 - num4)),
													   new PointF(center.X - num + num4, center.Y + num),
													   new PointF(center.X - num, center.Y + num - num4),
													   new PointF(center.X - (num - num3 - num4), center.Y + num3),
													   new PointF(center.X - num, center.Y + num3),
													   new PointF(center.X - num, center.Y - num3),
													   new PointF(center.X - (num - num3 - num4), center.Y - num3),
													   new PointF(center.X - num, center.Y - num + num4),
													   new PointF(center.X - num + num4, center.Y - num)
												   };
					// The 25 points, the last equal to the first, interleave four straight arms of
					// a cross with four diagonal corner arms, giving an eight-pointed star.
					graphicsPath.AddPolygon(pointF);
				}
				break;
				case C1.Win.DorviRo.SymbolShapeEnum.Diamond:
				case C1.Win.DorviRo.SymbolShapeEnum.OpenDiamond:
				{
					graphicsPath = new GraphicsPath();
					// Corners sit on the axes at distance size/2, which forms a square rotated 45
					// degrees.
					float num = size * 0.5f;
					PointF[] pointF = new PointF[] {
													   new PointF(center.X - num, center.Y),
													   new PointF(center.X, center.Y - num),
													   new PointF(center.X + num, center.Y),
													   new PointF(center.X, center.Y + num),
													   new PointF(center.X - num, center.Y)
												   };
					graphicsPath.AddPolygon(pointF);
					if (shape == C1.Win.DorviRo.SymbolShapeEnum.OpenDiamond)
					{
						// OpenDiamond's inner outline pulls each corner 0.2*size toward the centre
						// along its axis.
						float num2 = 0.2f * size;
						pointF = new PointF[] {
												  new PointF(center.X - num + num2, center.Y),
												  new PointF(center.X, center.Y - num + num2), 
												  new PointF(center.X + num - num2, center.Y),
												  new PointF(center.X, center.Y + num - num2),
												  new PointF(center.X - num + num2, center.Y)
											  };
						graphicsPath.AddPolygon(pointF);
					}
				}
				break;
				case C1.Win.DorviRo.SymbolShapeEnum.Tri:
				case C1.Win.DorviRo.SymbolShapeEnum.OpenTri:
				{
					graphicsPath = new GraphicsPath();
					float num = size * 0.5f;
					float num2 = num * 0.5f;
					// The vertices lie on a circle of radius size/2 around center: the apex points
					// straight up and the base corners sit at y+num/2. Size 10 gives the apex
					// (cx,cy-5) and base corners (cx±4.33,cy+2.5).
					float num3 = num * sqrt3Half;
					PointF[] pointF = new PointF[] {
													   new PointF(center.X, center.Y - num),
													   new PointF(center.X + num3, center.Y + num2),
													   new PointF(center.X - num3, center.Y + num2),
													   new PointF(center.X, center.Y - num)
												   };
					graphicsPath.AddPolygon(pointF);
					if (shape == C1.Win.DorviRo.SymbolShapeEnum.OpenTri)
					{
						// Scaling all three offsets by 0.6 keeps the inner triangle concentric
						// with the outer one.
						num *= 0.6f;
						num2 *= 0.6f;
						num3 *= 0.6f;
						pointF = new PointF[] {
												  new PointF(center.X, center.Y - num),
												  new PointF(center.X + num3, center.Y + num2),
												  new PointF(center.X - num3, center.Y + num2),
												  new PointF(center.X, center.Y - num)
											  };
						graphicsPath.AddPolygon(pointF);
					}
				}
				break;
				case C1.Win.DorviRo.SymbolShapeEnum.InvertedTri:
				case C1.Win.DorviRo.SymbolShapeEnum.OpenInvertedTri:
				{
					graphicsPath = new GraphicsPath();
					float num = size * 0.5f;
					float num2 = num * 0.5f;
					float num3 = num * sqrt3Half;
					// Mirror of Tri across the horizontal axis, so the apex points down.
					PointF[] pointF = new PointF[] {
													   new PointF(center.X, center.Y + num),
													   new PointF(center.X + num3, center.Y - num2),
													   new PointF(center.X - num3, center.Y - num2),
													   new PointF(center.X, center.Y + num)
												   };
					graphicsPath.AddPolygon(pointF);
					if (shape == C1.Win.DorviRo.SymbolShapeEnum.OpenInvertedTri)
					{
						num *= 0.6f;
						num2 *= 0.6f;
						num3 *= 0.6f;
						pointF = new PointF[] {
												  new PointF(center.X, center.Y + num),
												  new PointF(center.X + num3, center.Y - num2),
												  new PointF(center.X - num3, center.Y - num2),
												  new PointF(center.X, center.Y + num)
											  };
						graphicsPath.AddPolygon(pointF);
					}
				}
				break;
				case C1.Win.DorviRo.SymbolShapeEnum.HorizontalLine:
				{
					graphicsPath = new GraphicsPath();
					float num = size * 0.5f;
					float num2 = 0.2f * size;
					float num3 = 0.5f * num2;
					// A bar the full size wide and 0.2*size tall, for example 10 by 2 for size 10.
					PointF[] pointF = new PointF[] {
													   new PointF(center.X - num, center.Y - num3),
													   new PointF(center.X + num, center.Y - num3), 
													   new PointF(center.X + num, center.Y + num3),
													   new PointF(center.X - num, center.Y + num3),
													   new PointF(center.X - num, center.Y - num3)
												   };
					graphicsPath.AddPolygon(pointF);
				}
				break;
				case C1.Win.DorviRo.SymbolShapeEnum.VerticalLine:
				{
					graphicsPath = new GraphicsPath();
					float num = size * 0.5f;
					float num2 = 0.2f * size;
					float num3 = 0.5f * num2;
					// The same bar turned upright: 0.2*size wide and size tall.
					PointF[] pointF = new PointF[] {
													   new PointF(center.X - num3, center.Y - num),
													   new PointF(center.X + num3, center.Y - num),
													   new PointF(center.X + num3, center.Y + num),
													   new PointF(center.X - num3, center.Y + num),
													   new PointF(center.X - num3, center.Y - num)
												   };
					graphicsPath.AddPolygon(pointF);
				}
				break;
			}
			return graphicsPath;
		}
	}
	
	internal class CurvePathBuilder : global::Util.VisualEffects.ColoredPathEffect
	{
		private static GraphicsPath CreateCurvePath(PointF[] points, float width, C1.Win.DorviRo.FitTypeEnum fitType)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			// Any fitType not listed leaves the path empty, so widening then has nothing to
			// outline.
			switch (fitType)
			{
				case C1.Win.DorviRo.FitTypeEnum.Line:
				{
					graphicsPath.AddLines(points);
					break;
				}
				case C1.Win.DorviRo.FitTypeEnum.Spline:
				{
					// AddCurve draws a cardinal spline that passes through every point, using the
					// GDI+ default tension.
					graphicsPath.AddCurve(points);
					break;
				}
				case C1.Win.DorviRo.FitTypeEnum.Beziers:
				{
					// AddBeziers takes the first point as the start and each following group of
					// three as two control points and an end point, so the array is expected to
					// hold 3n+1 points.
					graphicsPath.AddBeziers(points);
					break;
				}
			}
			// Widening is applied whatever the fit type, so every path returned here is the
			// outline of a stroke.
			WidenPath(graphicsPath, width);
			return graphicsPath;
		}
		private static void WidenPath(GraphicsPath path, float width)
		{
			// width is the full stroke thickness; a width of 4 puts the outline 2 units either
			// side of the curve.
			Pen pen = new Pen(Color.Black, width);
			pen.LineJoin = LineJoin.Round;
			pen.StartCap = LineCap.Round;
			pen.EndCap = LineCap.Round;
			// Widen replaces the path's contents with the outline of the area the pen would cover;
			// the round joins and caps make corners and ends rounded.
			path.Widen(pen);
			// The pen is only needed for the Widen call, so its GDI+ handle is released straight
			// away.
			pen.Dispose();
		}	
	}
}
