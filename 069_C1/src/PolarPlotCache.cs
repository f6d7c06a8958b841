/*
 * Converts between polar data coordinates and screen pixels and finds the data point or line
 * segment nearest to a pixel. The constructor copies angular settings from the X axis and radial
 * settings from the Y axis into fields. DataToPoint and GetScreenPoint use those fields to map in
 * opposite directions. HitTest and HitTestLine scan series point by point, using MeasureDistance
 * or a line distance for each candidate. When pending entries exist, FindMatchingPoint replaces a
 * point's radial value with the matching entry's Y before it is mapped or measured.
 */
using System;
using System.Drawing;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Win.DorviRo;

internal class PolarPlotCache : PlotCacheBase
{
	//
	//	Class members
	//
	protected double directionSign = 1;
	protected Circular circularSettings;
	/// <summary>
	/// originRadius is the data value drawn at the center; angleOffset is added to every angle
	/// before it is mapped to the screen.
	/// </summary>
	protected double originRadius, angleOffset;
	protected bool isAngleSnapped, isReversed;
	protected PointD center = PointD.Zero;
	protected double scale = 1;
	/// <summary>
	/// Radial data range; PixelToData drops points outside it.
	/// </summary>
	protected double maxLimit = double.NaN;
	protected double minLimit = double.NaN;

	//
	//	Constructor
	//
	// -------------------------------------------------------------//
	// @region PRIVATE CONSTRUCTORS AND METHODS

	internal PolarPlotCache(ChartPanel panel, ChartGroup group)
		: base(panel, group)
	{
		ChartAxis axis = Options();
		if (axis.IsReversed())
		{
			// The angular axis sets the direction: reversed gives +1 and normal gives -1.
			directionSign = 1;
		}
		else
		{
			directionSign = -1;
		}
		circularSettings = axis.CircularChart();
		angleOffset = (double)(axis.StartAngle());
		center = new PointD(axis.PlotCenterF());
		isAngleSnapped = (axis.IsDegrees());
		scale = (double)(axis.ScaleFactor());
		
		axis = GroupOptions();
		isReversed = (axis.IsReversed());
		if (isReversed)
		{
			// A reversed radial axis puts its maximum at the center, so radii count down from
			// there.
			originRadius = (double)(axis.Maximum());
		}
		else
		{
			originRadius = (double)(axis.Minimum());
		}
		minLimit = (double)(axis.Minimum());
		maxLimit = (double)(axis.Maximum());
	}

	internal ChartAxis Options()
	{
		return Host.GetChartHost().GetAxisX();
	}
	
	internal ChartAxis GroupOptions()
	{
		return Host.GetChartHost().GetAxisY();
	}
	
	// @endregion PRIVATE CONSTRUCTORS AND METHODS
	// -------------------------------------------------------------//

	//
	//	Overriding PlotCacheBase methods
	//
	public override Point DataToPoint(double x, double y)
	{
		Point result = GetEmptyPoint();
		// Data angle plus offset, converted to radians only when the chart works in degrees.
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
		// E.g. center (100,100), scale 10, sign -1, origin 0: x 90 degrees, y 5 gives cos 0 and
		// sin 1, so the pixel is (100, 100 - 50) = (100, 50).
		result.X = (int)Math.Round((radius * Math.Cos(angle)) * scale + center.X);
		result.Y = (int)Math.Round(((radius * Math.Sin(angle)) * directionSign) * scale + center.Y);
		return result;
	}

	/// <summary>
	/// Inverse of DataToPoint: returns (angle, radial value) for a pixel, with the angle in
	/// circular units when the chart uses degrees.
	/// </summary>
	public override PointD GetScreenPoint(int x, int y)
	{
		// nomalize x,y
		double dx = x - center.X;
		double dy = y - center.Y;
		double distance = Math.Sqrt(dx * dx + dy * dy);
		if (distance != 0)
		{
			dx /= distance;
			// Dividing dy by the sign undoes the flip from DataToPoint; for (100,50) this gives dx
			// 0 and dy 1, i.e. angle π/2.
			dy /= (distance * directionSign);
		}
		else
		{
			// A pixel at the center has no direction, so the angle comes out as 0.
			dx = dy = 0;
		}

		// get radians from x,y
		double angle = Math.Atan2(dy, dx);

		double fullCircle = 2 * Math.PI;
		angle -= circularSettings.GetStartRadians();
		// Wraps into 0..2π after removing the start angle.
		angle %= fullCircle;
		if (angle < 0)
		{
			angle += fullCircle;
		}
		// Undo the effects of CircularUnits in radius
		if (isAngleSnapped)
		{
			angle = circularSettings.FromRadiansInput(angle);
		}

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
		PointD result = new PointD(angle, distance);
		return result;
	}

	/// <summary>
	/// Looks for a pending entry with the same series and X and takes its Y; returns an empty
	/// coordinate when there is no match.
	/// </summary>
	public virtual PointD FindMatchingPoint(int series, int point, PointD coordinate)
	{
		int index = 0;
		int count = (PendingEntries.Count);
		for (; index < count; index++)
		{
			PlotCacheBase.CoordinateEntry entry = PendingEntries[index];
			if (entry.SeriesIndex == series && entry.X == coordinate.X)
			{
				coordinate.Y = entry.Y;
				break;
			}
		}
		if (index == count)
		{
			return GetEmptyCoordinate();
		}
		return coordinate;
	}

	public override Point PixelToData(int series, int point)
	{
		// We need to get rid of double.NaN and xview.Min double 
		// values - it's beyond our computational ability
		PointD coordinate = GetCoordinate(series, point);
		if (!IsCoordinateValid(coordinate))
			return GetEmptyPoint();
		if (HasPendingEntries())
			coordinate = FindMatchingPoint(series, point, coordinate);
		// Points outside the radial axis range get no pixel.
		if (coordinate.Y < minLimit || coordinate.Y > maxLimit)
			return GetEmptyPoint();
		return DataToPoint(coordinate.X, coordinate.Y);
	}

	public override PointD GetAnchorPoint(int series, int point)
	{
		PointD position = GetPointCoordinate(series, point);
		PointD origin = center;
		// Unit direction from the plot center toward the point's position.
		return PlotCacheBase.ComputeUnitDirection(origin.X, origin.Y, position.X, position.Y);
	}

	public override PointD GetDirectionPoint(int series, int point)
	{
		return GetAnchorPoint(series, point);
	}

	// Gets the minimum distance
	double MeasureDistance(int x, int y, CoordinateFocusEnum focus, int series, int point)
	{
		double distance = double.MaxValue;
		PointD probe = GetEmptyCoordinate();
		PointD target = GetEmptyCoordinate();
		switch (focus)
		{
			case (CoordinateFocusEnum.XCoord) :
				probe = GetScreenPoint(x, y);
				target = GetCoordinate(series, point);
				// Compared in data units along the angle only.
				distance = Math.Abs(target.X - probe.X);
				break;

			case (CoordinateFocusEnum.YCoord) :
				probe = GetScreenPoint(x, y);
				target = GetCoordinate(series, point);
				if (HasPendingEntries())
					target = FindMatchingPoint(series, point, target);
				// Compared in data units along the radius only, after applying any pending-entry
				// match.
				distance = Math.Abs(target.Y - probe.Y);
				break;

			case (CoordinateFocusEnum.XandYCoord) :
				// Euclidean distance in pixels between the point's position and (x, y).
				target = GetPointCoordinate(series, point);
				probe.X = target.X - x;
				probe.Y = target.Y - y;
			   	distance = Math.Sqrt(probe.X * probe.X + probe.Y * probe.Y);
				break;
		}
		return distance;
	}

	public override bool HitTest(int x, int y, CoordinateFocusEnum focus, ref int series, out int point, out int distance)
	{
		bool found = false;
		point = -1;
		distance = -1;

		double best = double.MaxValue;
		double current = 0;
		int seriesEnd = GetSeriesList().Count;
		int seriesIndex = 0;
		// Check for a predefined visible series
		if (series >= 0 && series < seriesEnd)
		{
			seriesIndex = series;
			seriesEnd = series + 1;
		}
		// Check all visible series
		for (; seriesIndex < seriesEnd; seriesIndex++)
		{
			ChartDataSeries data = GetSeriesList()[seriesIndex];
			PointD[] points = data.PointData.GetPointArray();
			for (int count = points.Length, index = 0; index < count; index++)
			{
				PointD value = points[index];
				if (!data.IsHole(value.X) && !data.IsHole(value.Y))
				{
					current = MeasureDistance(x, y, focus, seriesIndex, index);
					// A strict comparison keeps the first of equally near points.
					if (current < best)
					{
						series = seriesIndex;
						point = index;
						best = current;
						found = true;
					}
				}
			}
		}
		if (found)
		{
			// series is changed only when something is found; point and distance stay -1
			// otherwise.
			distance = (int)Math.Round(best);
		}
		return found;
	}

	public override bool HitTestLine(int x, int y, ref int series, out int distance)
	{
		bool found = false;
		distance = -1;

		double best = double.MaxValue;
		double current = 0;
		int seriesEnd = GetSeriesList().Count;
		int seriesIndex = 0;
		// Check for a predefined visible series
		if (series >= 0 && series < seriesEnd)
		{
			seriesIndex = series;
			seriesEnd = series + 1;
		}
		// Check all visible series
		for (; seriesIndex < seriesEnd; seriesIndex++)
		{
			ChartDataSeries data = GetSeriesList()[seriesIndex];
			PointD[] points = data.PointData.GetPointArray();
			// Each pair of neighbors forms a segment, so a series with fewer than two points is
			// skipped.
			for (int count = points.Length, index = 0; index < count - 1; index++)
			{
				PointD first = points[index];
				PointD second = points[index + 1];
				// A segment with a hole at either end is not tested.
				if (!data.IsHole(first.X) && !data.IsHole(first.Y) &&
					!data.IsHole(second.X) && !data.IsHole(second.Y))
				{
					first = GetPointCoordinate(seriesIndex, index);
					second = GetPointCoordinate(seriesIndex, index + 1);
					current = C1.Win.DorviRoBase.ChartPainter.DistanceFromLine2(first.X, first.Y, second.X, second.Y, x, y);
					if (current < best)
					{
						series = seriesIndex;
						best = current;
						found = true;
					}
				}
			}
		}
		if (found)
		{
			distance = (int)Math.Round(best);
		}
		return found;
	}
}
