/*
 * Models an elliptical arc extruded downward by a fixed depth, like the side wall of a 3D pie
 * slice, for drawing and hit testing. DrawShape turns the arc and a copy shifted by depth into one
 * closed band, then fills and outlines it with whichever base brush and pen are set. GetDistance
 * measures a point's distance to that band, and GetOutline returns it as a polygon.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal class ExtrudedArc : ShapeBase
{

	internal RectangleF arcBounds;

	private float startAngle;

	private float sweepAngle;

	private float depth;

	internal ExtrudedArc(int hitX, int hitY, RectangleF bounds, float startAngle, float sweepAngle, float depth)
	{
		base.hitX = hitX;
		base.hitY = hitY;
		this.arcBounds = bounds;
		this.startAngle = startAngle;
		this.sweepAngle = sweepAngle;
		this.depth = depth;
	}
	public override void DrawShape(Graphics graphics)
	{
		GraphicsPath g = new GraphicsPath();
		RectangleF bounds = this.arcBounds;
		g.AddArc(bounds, this.startAngle, this.sweepAngle);
		bounds.Offset(0f, this.depth);
		// Reversing the top arc makes the path run end-to-start along the top and then
		// start-to-end along the shifted arc, so the joining lines form the two vertical sides.
		g.Reverse();
		g.AddArc(bounds, this.startAngle, this.sweepAngle);
		g.CloseFigure();
		if (base.fillBrush != null)
		{
			graphics.FillPath(base.fillBrush, g);
		}
		if (base.outlinePen != null)
		{
			graphics.DrawPath(base.outlinePen, g);
		}
		g.Dispose();
	}

	public override double GetDistance(float x, float y)
	{
		double distance = System.Double.MaxValue;
		PointF startPoint = C1.Win.DorviRo.PieSegment.GetPointOnEllipse(this.arcBounds, this.startAngle);
		float endAngle = this.startAngle + this.sweepAngle;
		// Wraps the end angle once past 360.
		if (endAngle > 360f)
		{
			endAngle -= 360f;
		}
		PointF endPoint = C1.Win.DorviRo.PieSegment.GetPointOnEllipse(this.arcBounds, endAngle);
		// Left of the end point, the distance is to the vertical side at the end point; right of
		// the start point, it is to the side at the start point.
		if (x < endPoint.X)
		{
			distance = C1.Win.DorviRoBase.ChartPainter.DistanceFromLine2((double) endPoint.X, (double) endPoint.Y, (double) endPoint.X, (double) (endPoint.Y + this.depth), (double) x, (double) y);
		}
		else
		{
			if (x > startPoint.X)
			{
				distance = C1.Win.DorviRoBase.ChartPainter.DistanceFromLine2((double) startPoint.X, (double) startPoint.Y, (double) startPoint.X, (double) (startPoint.Y + this.depth), (double) x, (double) y);
			}
			else
			{
				float width = this.arcBounds.Width * 0.5f;
				float height = this.arcBounds.Height * 0.5f;
				float centerX = this.arcBounds.X + width;
				float centerY = this.arcBounds.Y + height;
				float dx = x - centerX;
				// Lower half of the ellipse at x. For example, bounds (0,0,100,50) at x=50 give
				// edgeY=50; with a depth of 20, y=40 gives 10, y=75 gives 5 and y=60 gives 0.
				float edgeY = (float) ((double) centerY + (double) height * System.Math.Sqrt((double) (1f - dx * dx / (width * width))));
				if (y < edgeY)
				{
					distance = (double) (edgeY - y);
				}
				else
				{
					if (y > edgeY + this.depth)
					{
						distance = (double) (y - edgeY - this.depth);
					}
					else
					{
						distance = 0.0;
					}
				}
			}
		}
		return distance;
	}
	public override PointF[] GetOutline()
	{
		int x = C1.Win.DorviRoBase.ChartDrawing.c(this.arcBounds.X + this.arcBounds.Width * 0.5f);
		int y = C1.Win.DorviRoBase.ChartDrawing.c(this.arcBounds.Y + this.arcBounds.Height * 0.5f);
		int width = C1.Win.DorviRoBase.ChartDrawing.c(this.arcBounds.Width * 0.5f);
		int height = C1.Win.DorviRoBase.ChartDrawing.c(this.arcBounds.Height * 0.5f);
		int start = C1.Win.DorviRoBase.ChartDrawing.c(this.startAngle);
		int end = C1.Win.DorviRoBase.ChartDrawing.c(this.startAngle + this.sweepAngle);
		Point[] arcPoints = C1.Win.DorviRoBase.ChartPainter.getEllipsePoints(new Point(x, y), start, end, width, height);
		// Builds 2n-2 points: arc points 1 to n-1 in order along the top, then the same points
		// shifted by depth in reverse. For n=4 the loop has 6 points; i=1 fills indexes 0 and 5,
		// and i=3 fills indexes 2 and 3.
		PointF[] loop = (PointF[])Array.CreateInstance(typeof(PointF), 2 * arcPoints.Length - 2);
		for (int i = 1; i < arcPoints.Length; i++)
		{
			loop[i - 1].X = (float) arcPoints[i].X;
			loop[i - 1].Y = (float) arcPoints[i].Y;
			loop[loop.Length - i].X = (float) arcPoints[i].X;
			loop[loop.Length - i].Y = arcPoints[i].Y + this.depth;
		}
		return loop;
	}
}
