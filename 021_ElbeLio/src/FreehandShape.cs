/*
 * Builds a freehand path from float points and notes whether any curve point was added; Draw
 * passes a copy of the points to the owner canvas, and HitTest compares a point set against the
 * shape's bounds.
 */
using C1.ElbeLio.Objects;
using System;
using System.Drawing.Drawing2D;
using System.Collections.Generic;

internal class FreehandShape : RtfShape
{
	private bool hasCurves;

	private List<ShapePoint> points;

	public bool HasCurves => this.hasCurves;

	internal FreehandShape(RtfObject owner)
		: base(owner, global::ShapeKind.a)
	{
		this.points = new List<ShapePoint>();
	}

	public void AddPoint(double x, double y)
	{
		int count = this.points.Count - 1;
		// Only the last point is compared, after casting to float, so consecutive repeats are
		// dropped but an earlier point may recur.
		if (count < 0 || this.points[count].a != (float)x || this.points[count].zy != (float)y)
		{
			this.points.Add(new ShapePoint((float)x, (float)y));
		}
	}

	public void AddCurvePoint(double x, double y)
	{
		int count = this.points.Count - 1;
		if (count < 0 || this.points[count].a != (float)x || this.points[count].zy != (float)y)
		{
			this.points.Add(new ShapePoint((float)x, (float)y, true));
			this.hasCurves = true;
		}
	}

	internal void Draw(bool a)
	{
		RtfDrawingCanvas rtfDrawingCanvas = base.Owner as RtfDrawingCanvas;
		ShapePoint[] a2 = this.points.ToArray();
		rtfDrawingCanvas.g(this, a2, a);
	}

	internal bool HitTest(System.Drawing.PointF[] a)
	{
		if (a.Length <= 2)
		{
			return false;
		}
		double num = double.MaxValue;
		double num2 = double.MaxValue;
		double num3 = double.MinValue;
		double num4 = double.MinValue;
		for (int i = 0; i < a.Length; i++)
		{
			num = Math.Min((double)a[i].X, num);
			num3 = Math.Max((double)a[i].X, num3);
			num2 = Math.Min((double)a[i].Y, num2);
			num4 = Math.Max((double)a[i].Y, num4);
		}
		// Margin example: LineWidth 19050 gives 2, kept at least 1, and becomes 20 once any curve
		// point exists.
		float num5 = this.LineWidth / 9525f;
		num5 = (float)Math.Max(num5, 1f) * (this.hasCurves ? 10f : 1f);
		// True only when the points' bounding box, widened by the margin on every side, encloses
		// Left, Top, Right and Bottom.
		if (num - (double)num5 > base.Left || num2 - (double)num5 > (double)this.Top || num3 + (double)num5 < (double)this.Right || num4 + (double)num5 < (double)this.Bottom)
		{
			return false;
		}
		return true;
	}
}
