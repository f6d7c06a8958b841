/*
 * Adapts polar mapping to radar charts, where the angle comes from a category position instead of
 * a continuous X value. Categories are the angular axis's major tick values, read once in the
 * constructor. DataToPoint places category i at a quarter turn plus i/count of the circle, and
 * GetScreenPoint snaps a pixel back to the nearest category. Once SetCategoryIndex has been
 * called, radial values come from that index through FindMatchingPoint. The final region gives
 * per-series access to the renderer's entries in Items.
 */
using System;
using System.Drawing;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Win.DorviRo;

internal class RadarPlotCache : PolarPlotCache
{
	protected double[] categoryValues;
	protected SeriesPointIndex categoryIndex;

	// -------------------------------------------------------------//
	// @region PRIVATE CONSTRUCTORS AND METHODS

	internal RadarPlotCache(ChartPanel panel, ChartGroup group):base(panel, group)
	{
		categoryValues = Options().GetMajorTickValues();
	}

	internal void SetCategoryIndex(SeriesPointIndex index)
	{
		categoryIndex = index;
	}

	protected override bool HasPendingEntries()
	{
		// Pending-entry lookups happen only after SetCategoryIndex has supplied an index.
		return categoryIndex != null;
	}

	// @endregion PRIVATE CONSTRUCTORS AND METHODS
	// -------------------------------------------------------------//

	// -------------------------------------------------------------//
	// @region Implementing PlotCacheBase

	public override Point DataToPoint(double x, double y)
	{
		Point result = GetEmptyPoint();
		int count = categoryValues.Length;
		int index = 0;
		for (index = 0; index < count; index++)
		{
			if (x == categoryValues[index])
			{
				break;
			}
		}
		// An X that is not exactly one of the categories has no spoke, so the empty point is
		// returned.
		if (index >= count)
		{
			return result;
		}
		x = circularSettings._circularMax;
		// E.g. circular max 360 and 4 categories: index 1 sits at 90 + 90 = 180 before the offset.
		x = 0.25 * x + (index * x / count);
		double angle = circularSettings.ToRadiansIfDegrees(x + angleOffset);
		double radius;
		if (isReversed)
		{
			radius = originRadius - y;
		}
		else
		{
			radius = y - originRadius;
		}
		// Both terms are negated relative to the polar base, matching the sign flips in
		// GetScreenPoint below.
		result.X = (int)Math.Round(-directionSign * radius * Math.Cos(angle) * scale + center.X);
		result.Y = (int)Math.Round(-radius * Math.Sin(angle) * scale + center.Y);
		return result;
	}
	
	public override PointD GetScreenPoint(int x, int y)
	{
		// nomalize x,y
		double dx = x - center.X;
		double dy = y - center.Y;
		double distance = Math.Sqrt(dx * dx + dy * dy);
		if (distance != 0)
		{
			dx /= (-distance*directionSign);
			dy /= (-distance);
		}

		// get radians from x,y
		double angle = Math.Atan2(dy, dx);

		double fullCircle = 2 * Math.PI;
		angle -= circularSettings.GetStartRadians();
		// Removes the extra quarter turn added in DataToPoint.
		angle -= Math.PI/2;
		angle %= fullCircle;
		if (angle < 0)
		{
			angle += fullCircle;
		}
		
		int count = categoryValues.Length;
		// determining index of category
		double step = fullCircle / count;
		int index = ScaleToPixel(angle/step);
		if (index < count-1)
		{
			// Snaps to the nearer spoke: with step π/2 and angle 1.4, if the division gives index
			// 0, then 1.4 is farther from 0 than from 1.571, so index 1 is chosen.
			if (Math.Abs(angle - index*step) > Math.Abs((index+1)*step - angle))
				++index;
		}
		else
			if (Math.Abs(angle - index*step) > Math.Abs(fullCircle - angle))
			index = 0;

		// getting y from pixels
		distance /= scale;
		if (isReversed)
		{
			distance = originRadius - distance;
		}
		else
		{
			distance += originRadius;
		}
		PointD result = new PointD(categoryValues[index], distance);
		return result;
	}

	
	public override PointD FindMatchingPoint(int series, int point, PointD coordinate)
	{
		SeriesPointIndex.PointGroup group = categoryIndex.FindGroup(coordinate.X);
		if (group == null)
		{
			return GetEmptyCoordinate();
		}
		SeriesPointIndex.SeriesPoint entry = group.FindPointBySeries(series);
		// The matched entry's XValue becomes the radial value, and it must be inside the axis
		// range and not a hole.
		if (entry == null || entry.XValue < minLimit || entry.XValue > maxLimit || GetChartData().IsHole(entry.XValue))
		{
			return GetEmptyCoordinate();
		}
		coordinate.Y = entry.XValue;
		return coordinate;
	}

	public override Point PixelToData(int series, int point)
	{
		if (categoryIndex == null)
		{
			// Without a category index, plain polar mapping applies.
			return base.PixelToData(series, point);
		}
		PointD coordinate = GetCoordinate(series, point);
		if (!IsCoordinateValid(coordinate))
			return GetEmptyPoint();
		if (HasPendingEntries())
			coordinate = FindMatchingPoint(series, point, coordinate);
		// Don't bother with points where y is beyond the acceptable range
		if (coordinate.Y < minLimit || coordinate.Y > maxLimit)
			return GetEmptyPoint();
		return DataToPoint(coordinate.X, coordinate.Y);
	}

	#region Slab Series Stuff
	
	/// <summary>
	/// Linear scan of Items counting the entries of one series.
	/// </summary>
	public virtual int CountPoints(int series)
	{
		int count = 0;
		if (Items != null)
		{
			foreach (AreaRenderer.ChartDataEntry entry in Items)
			{
				if (entry.SeriesIndex == series)
					++count;
			}
		}
		return count;
	}
	
	private AreaRenderer.ChartDataEntry FindEntry(int series, int point)
	{
		if (Items != null)
		{
			foreach (AreaRenderer.ChartDataEntry entry in Items)
			{
				// An entry matches when its series equals series and its MathHelper equals point.
				if (entry.SeriesIndex == series && entry.MathHelper == point)
				{
					return entry;
				}
			}
		}
		return null;
	}

	public virtual double[] GetXValues(int series, int point)
	{
		AreaRenderer.ChartDataEntry entry = FindEntry(series, point);
		if (entry != null)
		{
			// Null when no entry matches.
			return entry.XValues;
		}
		return null;
	}

	public virtual double[] GetYValues(int series, int point)
	{
		AreaRenderer.ChartDataEntry entry = FindEntry(series, point);
		if (entry != null)
		{
			return entry.YValues;
		}
		return null;
	}
	
	#endregion Slab Series Stuff
	
}
