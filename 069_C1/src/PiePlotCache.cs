/*
 * Maps chart points to screen positions and hit-tests them on a grid of pie charts, where each
 * data point is one pie and each series is one slice within it. The constructor sizes a flat slice
 * array, and SetSliceBounds then records every drawn slice. In the array, each slice's rectangle
 * stores its center as the location, its start angle as Width and its sweep as Height, all in
 * degrees. SetEllipseRadii switches every later computation from circular to elliptical geometry.
 * HitTest finds the grid cell under the cursor, tests only that pie's slices and then that pie's
 * labels. GetPointCount must run before GetPoint or GetSeriesPoints, because it builds the
 * flattened label list they read.
 */
using System;
using System.Drawing;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Data;
using C1.Win.DorviRo;

internal class PiePlotCache : PlotCacheBase, C1.Win.DorviRo.iPlotCache
{
	private RectangleF bounds = RectangleF.Empty;
	/// <summary>
	/// Layout of the pies across bounds; FindNearestSlice divides bounds by these to find the cell
	/// under the cursor.
	/// </summary>
	private int rowCount;
	private int columnCount;
	private int seriesCount;
	private int pointCount;
	private double radiusX;
	private double radiusY;
	private bool useRadii;
	private double radiusScale = 1d;
	/// <summary>
	/// Flat per-slice storage indexed by GetPointBounds; an entry left at RectangleF.Empty means
	/// that slice was never set.
	/// </summary>
	private RectangleF[] sliceRects; 
	/// <summary>
	/// One label list per pie (point), allocated lazily by SetSliceLabels.
	/// </summary>
	private ShapeList[] sliceLabels; // list of segment coordinates
	/// <summary>
	/// Flattened copy of every label shape, rebuilt on each GetPointCount call.
	/// </summary>
	private ShapeList allShapes;

	// -------------------------------------------------------------//
 	// @region PRIVATE CONSTRUCTORS AND METHODS

	internal PiePlotCache(ChartPanel panel, ChartGroup group, RectangleF plotBounds, int rows, int columns, int seriesTotal, int pointTotal)
		: base(panel, group)
	{
		bounds = plotBounds;
		rowCount = rows;
		columnCount = columns;
		seriesCount = seriesTotal;
		pointCount = pointTotal;
		// Every series has a slice in every pie, so the array needs series times points entries.
		int count = seriesCount * pointCount;
		sliceRects = (RectangleF[])(System.Array.CreateInstance(typeof(RectangleF), count));
		for (int index = 0; index < count; index++)
		{
			sliceRects[index] = RectangleF.Empty;
		}
	}
	
	internal int GetPointBounds(int series, int point)
	{
		if (series < 0 || series >= seriesCount)
		{
			throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("Invalid series index specified"));
		}
		if (point < 0 || point >= pointCount)
		{
			throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("Invalid point index specified"));
		}
		// Slices of one pie are contiguous: with 3 series, series 1 of point 2 maps to 2*3+1 = 7.
		return (point * seriesCount + series);
	}

	/// <summary>
	/// Reverses GetPointBounds: the pie index is returned and the slice's series is whatever
	/// remains after removing point*seriesCount.
	/// </summary>
	internal int SplitSliceIndex(int index, out int series)
	{
		if (index < 0 || index >= seriesCount * pointCount)
		{
			throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("Invalid index specified"));
		}
		int point = ClampToPixels(index, seriesCount);
		series = index - (point * seriesCount);
		return point;
	}
	
	internal void SetRadiusScale(double scale)
	{
		radiusScale = scale;
	}
	
	internal void SetEllipseRadii(double xRadius, double yRadius)
	{
		radiusX = xRadius;
		radiusY = yRadius;
		// From here on ComputeSlicePoint, FindNearestSlice and AdjustAngle use the ellipse radii
		// instead of radiusScale.
		useRadii = true;
	}
	
	internal void SetSliceBounds(int series, int point, double x, double y, double startAngle, double sweepAngle)
	{
		int index = GetPointBounds(series, point);
		// The four doubles are packed as center X, center Y, start angle and sweep angle, which is
		// why later code reads angles from Width and Height.
		sliceRects[index] = new RectangleD(x, y, startAngle, sweepAngle).ToRectangleF();
	}
	
	/// <summary>
	/// Returns the point on the rim at the middle of the slice's arc, or with unitVector set, only
	/// the direction to it from the origin.
	/// </summary>
	private PointD ComputeSlicePoint(int series, int point, bool unitVector)
	{
		int index = GetPointBounds(series, point);
		RectangleF slice = sliceRects[index];
		// An unset slice cannot be located, so the caller gets an exception; GetAnchorPoint turns
		// it into an empty coordinate.
		if (slice.Equals(RectangleF.Empty))
		{
			throw (new System.ArgumentException(C1.Util.Localization.LocalizationManager.GetString("Pie slice does not exist")));
		}
		double radius;
		PointD result;
		if (unitVector)
		{
			radius = 1;
			result = new PointD(0, 0);
		}
		else
		{
			radius = radiusScale;
			result = new PointD(slice.Location);
		}
		// On an ellipse the arc midpoint is taken between the ellipse's parametric angles, so both
		// ends are converted with NormalizeAngle first.
		if (useRadii)
		{
			double start = slice.Width;
			start *= (Math.PI / 180);
			double end = slice.Width + slice.Height;
			end *= (Math.PI / 180);
			start = NormalizeAngle(start);
			end = NormalizeAngle(end);
			// A slice crossing zero has end before start; adding a full turn keeps the midpoint
			// inside the slice.
			if (end < start)
				end += 2 * Math.PI;
			double middle = (start + end) / 2;
			if (unitVector)
			{
				result.X = result.X + Math.Cos(middle);
				// The direction keeps X at unit length and scales Y by the axis ratio, so it
				// follows the ellipse's shape.
				result.Y = result.Y + (radiusY / radiusX) * Math.Sin(middle);
			}
			else
			{
				result.X = result.X + radiusX * Math.Cos(middle);
				result.Y = result.Y + radiusY * Math.Sin(middle);
			}
		}
		else
		{
			// Circular case: start plus half the sweep, e.g. start 30 and sweep 60 give 60
			// degrees, so the point is (cos 60, sin 60) times the radius from the center.
			double angle = slice.Width + slice.Height / 2;
			angle *= (Math.PI / 180);
			result.X = result.X + radius * Math.Cos(angle);
			result.Y = result.Y + radius * Math.Sin(angle);
		}
		return result;
	}
	
	public override Point PixelToData(int series, int point)
	{
		Point result = ComputeSlicePoint(series, point, false).ToPoint();
		return result;
	}

	public override PointD GetAnchorPoint(int series, int point)
	{
		try
		{
			return ComputeSlicePoint(series, point, true);
		}
		catch
		{
			return GetEmptyCoordinate();
		}
	}

	public override PointD GetDirectionPoint(int series, int point)
	{
		return GetAnchorPoint(series, point);
	}

	public override bool HitTest(int x, int y, CoordinateFocusEnum focus, ref int series, out int point, out int distance)
	{
		// All outputs stay -1 when no slice is found.
		series = point = distance = -1;
		if (seriesCount <= 0 || pointCount <= 0)
			return false;
		double nearest = double.MaxValue;
		int slice = FindNearestSlice(x, y, out nearest);
		if (slice >= 0)
		{
			distance = (int)Math.Round(nearest);
			point = SplitSliceIndex(slice, out series);
		}
		return true;
	}
	
	/// <summary>
	/// Returns the flat index of the slice nearest to (x, y), or -1; distance is 0 for a point
	/// inside a slice.
	/// </summary>
	internal int FindNearestSlice(double x, double y, out double distance)
	{
		int nearest = -1;
		distance = double.MaxValue;
		double cellWidth = bounds.Width / columnCount;
		double cellHeight = bounds.Height / rowCount;
		int column = ScaleToPixel((x - bounds.X) / cellWidth);
		if (column < 0)
			column = 0;
		if (column >= columnCount)
			column = columnCount - 1;
		int row = ScaleToPixel((y - bounds.Y) / cellHeight);
		if (row < 0)
			row = 0;
		if (row >= rowCount)
			row = rowCount - 1;
		// The last grid row may hold fewer pies than cells. With 3 columns and 5 points, cell
		// (1,2) gives pie 5; pie 4 exists, so the position inside the cell decides between moving
		// up a row and moving left. If the cell to the left is also empty, the search moves up a
		// row.
		int pie = row * columnCount + column;
		if (pie >= pointCount)
		{
			if ((pie - 1 >= pointCount))
				pie -= columnCount;
			else if ((y - (bounds.Top + row * cellHeight)) <= (x - (bounds.Left + column * cellWidth)))
				pie -= columnCount;
			else
				pie--;
		}
		double radiusSquared = radiusScale * radiusScale;
		// Only the slices of the chosen pie are tested, from series 0 to the last series.
		int index = GetPointBounds(0, pie);
		int last = index + seriesCount;
		for (; index < last; index++)
		{
			if (useRadii)
			{
				double current = DistanceToEllipticSlice(index, x, y);
				if (current < distance)
				{
					distance = current;
					nearest = index;
				}
				// An exact hit cannot be beaten, so the search stops.
				if (distance == 0)
					break;
			}
			else
			{
				RectangleF slice = sliceRects[index];
				if (!GetChartData().IsHole(slice.X) && !GetChartData().IsHole(slice.Y))
				{
					double dx = x - slice.X;
					double dy = y - slice.Y;
					double squared = dx * dx + dy * dy;
					// Screen Y grows downward, so dy is negated to get a conventional angle, which
					// is then folded into 0..360.
					double angle = (Math.Atan2(-dy, dx) * 180 / Math.PI) % 360;
					if (angle < 0)
						angle += 360;
					double start = -slice.Width;
					double end = -(slice.Width + slice.Height);
					if ((angle >= start && angle <= end) ||
						(end >= 360 && (angle + 360) <= end))
					{
						// The point is internal to the pie slice
						if (squared <= radiusSquared)
						{
							// Inside both the angular range and the radius: exact hit.
							distance = 0;
							nearest = index;
							break;
						}
						else
						{
							// Within the angle but past the rim: the distance is how far the point
							// lies beyond the radius.
							double gap = Math.Sqrt(squared) - radiusScale;
							if (gap < distance)
							{
								distance = gap;
								nearest = index;
							}
						}
					}
					else
					{
						// Outside the angular range: the slice's two edge rays are rebuilt from
						// their angles, and the smaller ComputeScaledValue result for the two
						// counts as the distance.
						start *= (Math.PI / 180);
						end *= (Math.PI / 180);
						double startX = slice.X + radiusScale * Math.Cos(start);
						double startY = slice.Y - radiusScale * Math.Sin(start);
						double endX = slice.X + radiusScale * Math.Cos(end);
						double endY = slice.Y - radiusScale * Math.Sin(end);
						double edge = ComputeScaledValue(slice.X, slice.Y, startX, startY, x, y);
						if (edge < distance)
						{
							distance = edge;
							nearest = index;
						}
						edge = ComputeScaledValue(slice.X, slice.Y, endX, endY, x, y);
						if (edge < distance)
						{
							distance = edge;
							nearest = index;
						}
					}
				}
			}
		}
		// Check for hit within pie labels
		int labelSeries = -1, labelPoint = -1;
		double labelDistance = 0;
		// Labels are checked only after a miss, and only the current pie's labels, with the slice
		// distance as the limit; a label hit replaces the slice result.
		if (sliceLabels != null && distance != 0 && pie < sliceLabels.Length && sliceLabels[pie] != null && sliceLabels[pie].HitTest(x, y, distance, out labelSeries, out labelPoint, out labelDistance))
		{
			nearest = GetPointBounds(labelSeries, labelPoint);
			distance = labelDistance;
		}
		return nearest;
	}

	public override Rectangle GetRawPoint(int series, int point)
	{
		Rectangle rect = Rectangle.Empty;
		int index = GetPointBounds(series, point);
		RectangleF slice = sliceRects[index];
		if (!GetChartData().IsHole(slice.X) && !GetChartData().IsHole(slice.Y))
		{
			rect.X = RoundToPixel(slice.X);
			rect.Y = RoundToPixel(slice.Y);
			rect.Width = RoundToPixel(slice.Width);
			// Width is the rounded start angle and Height becomes start plus sweep, so the
			// rectangle carries the end angle rather than the sweep.
			rect.Height = rect.Width + RoundToPixel(slice.Height);
		}
		return rect;
	}
	
	/// <summary>
	/// Converts an angle between polar and ellipse-parametric form by scaling its tangent by the
	/// radius ratio; in circular mode the angle passes through unchanged.
	/// </summary>
	internal double AdjustAngle(double angle, bool inverse)
	{
		if (!useRadii)
			return angle;
		double ratio;
		if (inverse)
			ratio = (radiusY / radiusX);
		else
			ratio = (radiusX / radiusY);
		// The angle is first brought into 0..2π so the quadrant test below works.
		while (angle < 0)
			angle += 2 * Math.PI;
		for (; angle > 2 * Math.PI; angle -= 2 * Math.PI)
			;
		// Atan only returns values between -π/2 and π/2, so angles in the second and third
		// quadrants get π added back, and negative results are wrapped. With ratio 2 and angle
		// π/4, the result is atan(2), about 1.107.
		double result = Math.Atan(ratio * Math.Tan(angle));
		if (angle > Math.PI / 2 && angle <= 3 * Math.PI / 2)
		{
			result += Math.PI;
		}
		if (result < 0)
			result += 2 * Math.PI;
		return result;
	}

	internal double NormalizeAngle(double angle)
	{
		double result = AdjustAngle(angle, false);
		return result;
	}
	
	private double DistanceToEllipticSlice(int index, double x, double y)
	{
		// Holes keep MaxValue, so they never win the comparison in FindNearestSlice.
		double distance = double.MaxValue;
		RectangleF slice = sliceRects[index];
		if (!GetChartData().IsHole(slice.X) && !GetChartData().IsHole(slice.Y))
		{
			double dx = x - slice.X;
			double dy = y - slice.Y;
			double squared = dx * dx + dy * dy;
			// Unlike the circular test, dy is not negated here, and start and end are compared in
			// degrees.
			double angle = (Math.Atan2(dy, dx) * 180 / Math.PI);
			if (angle < 0)
				angle += 360;
			double start = slice.Width;
			double end = slice.Width + slice.Height;
			double adjusted = NormalizeAngle((angle * Math.PI) / 180);
			if ((angle >= start && angle <= end) ||
				(end >= 360 && (angle + 360) <= end))
			{
				// The point is internal to the pie slice
				double edgeX = radiusX * Math.Cos(adjusted);
				double edgeY = radiusY * Math.Sin(adjusted);
				double edgeSquared = edgeX * edgeX + edgeY * edgeY;
				if (squared <= edgeSquared)
				{
					distance = 0;
				}
				else
				{
					// Past the rim, the distance is the gap between the point's radius and the
					// ellipse's radius in that direction.
					double gap = Math.Sqrt(squared) - Math.Sqrt(edgeSquared);
					if (gap < distance)
					{
						distance = gap;
					}
				}
			}
			else
			{
				// The edge rays use parametric angles, so their endpoints lie on the ellipse.
				start *= (Math.PI / 180);
				end *= (Math.PI / 180);
				start = NormalizeAngle(start);
				end = NormalizeAngle(end);
				double startX = slice.X + radiusX * Math.Cos(start);
				double startY = slice.Y + radiusY * Math.Sin(start);
				double endX = slice.X + radiusX * Math.Cos(end);
				double endY = slice.Y + radiusY * Math.Sin(end);
				double edge = ComputeScaledValue(slice.X, slice.Y, startX, startY, x, y);
				if (edge < distance)
				{
					distance = edge;
				}
				edge = ComputeScaledValue(slice.X, slice.Y, endX, endY, x, y);
				if (edge < distance)
				{
					distance = edge;
				}
			}
		}
		return distance;
	}
	
	internal void SetSliceLabels(int point, ShapeList labels)
	{
		if (sliceLabels == null)
		{
			// Sized by pie count, because there is one label list per pie.
			sliceLabels = (ShapeList[])System.Array.CreateInstance(typeof(ShapeList), pointCount);
		}
		// Labels for a point past the last pie are dropped.
		if (point < pointCount)
			sliceLabels[point] = labels;
	}

	/// <summary>
	/// Rebuilds allShapes by concatenating every pie's label shapes in pie order and returns the
	/// total count; returns 0 while no labels have been set.
	/// </summary>
	public virtual int GetPointCount()
	{
		if (sliceLabels != null)
		{
			if (allShapes == null)
			{
				allShapes = new ShapeList();
			}
			else
			{
				allShapes.Clear();
			}
			for (int index = 0; index < sliceLabels.Length; index++)
			{
				// in some cases the plot is visible, but no points and segments are
				// created because all y values are null
				if (sliceLabels[index] != null)
				{
					allShapes.AddRange(sliceLabels[index].ToArray(typeof(ShapeBase)));
				}
			}
			return allShapes.Count;
		}
		return 0;
	}
	
	public virtual Point GetPoint(int index)
	{
		// Indices refer to the list built by the last GetPointCount call; anything out of range
		// returns Point.Empty.
		if (allShapes != null && index >= 0 && index < allShapes.Count)
		{
			return allShapes.GetShape(index).GetHitPoint();
		}
		return Point.Empty;
	}
	
	PointF[] C1.Win.DorviRo.iPlotCache.GetSeriesPoints(int index)
	{
		if (allShapes != null && index >= 0 && index < allShapes.Count)
			return allShapes.GetShape(index).GetOutline();
		return null;
	}
}
