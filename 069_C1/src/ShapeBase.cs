/*
 * Base for drawable shapes, ordered by sortKey through CompareTo. By default it draws nothing,
 * reports Double.MaxValue as its distance and has no outline. A hit point left at (-1,-1) comes
 * back as Point.Empty.
 */
using C1.Win.DorviRoBase;
using System;
using System.Drawing;

internal abstract class ShapeBase : IComparable
{
	public int CompareTo(object value)
	{
		ShapeBase other = (ShapeBase) value;
		if (this.sortKey > other.sortKey)
		{
			return 1;
		}
		if (this.sortKey < other.sortKey)
		{
			return -1;
		}
		return 0;
	}
	public virtual void DrawShape(Graphics g)
	{}

	public virtual double GetDistance(float x, float y)
	{
		return System.Double.MaxValue;
	}
	public System.Drawing.Point GetHitPoint()
	{
		if (this.hitX == -1 && this.hitY == -1)
		{
			return System.Drawing.Point.Empty;
		}
		return new System.Drawing.Point(this.hitX, this.hitY);
	}
	public virtual PointF[] GetOutline()
	{
		return null;
	}

	internal double sortKey;

	internal Pen outlinePen;

	internal Brush fillBrush;

	internal int hitX = -1;

	internal int hitY = -1;
}
