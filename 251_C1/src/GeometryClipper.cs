/*
 * Clips map geometry to a rectangle; Top is the smaller Y, Bottom the larger. Points are filtered
 * with Rect.Contains. Polylines are split into two-point segments, each clipped with an outcode
 * test. Polygon rings are clipped edge by edge against the four sides of the rectangle. The result
 * is new arrays and lists; a polyline comes back as separate segments, not rejoined lines.
 */
using C1.Win.Interop;
using System;
using System.Collections.Generic;
using System.Linq;

internal class GeometryClipper
{
	public static Point[] ClipPoints(IEnumerable<Point> points, Rect bounds)
	{
		return Enumerable.ToArray<Point>(Enumerable.Where<Point>(points, new Func<Point, bool>(bounds.Contains)));
	}

	public static IList<Point[]> ClipPolylines(IList<Point[]> polylines, Rect bounds)
	{
		List<Point[]> list = new List<Point[]>();
		foreach (Point[] polyline in polylines)
		{
			list.AddRange(GeometryClipper.ClipPolyline(polyline, bounds));
		}
		return list;
	}

	/// <summary>
	/// Each consecutive pair becomes its own segment, and fully rejected segments are dropped; a
	/// polyline with fewer than two points yields an empty list.
	/// </summary>
	private static IList<Point[]> ClipPolyline(Point[] polyline, Rect bounds)
	{
		List<Point[]> list = new List<Point[]>();
		int count = polyline.Length;
		for (int i = 1; i < count; i++)
		{
			Point[] segment = new Point[]
			{
				polyline[i - 1],
				polyline[i]
			};
			Point[] clipped = GeometryClipper.ClipSegment(bounds, segment);
			if (clipped != null)
			{
				list.Add(clipped);
			}
		}
		return list;
	}

	/// <summary>
	/// The first ring of each polygon is its outer ring. If it clips to fewer than three points,
	/// the whole polygon, holes included, is dropped. Inner rings below three points are dropped on
	/// their own, and empty ring lists are skipped.
	/// </summary>
	public static IList<IList<Point[]>> ClipPolygons(IList<IList<Point[]>> polygons, Rect bounds)
	{
		List<IList<Point[]>> list = new List<IList<Point[]>>();
		foreach (IList<Point[]> rings in polygons)
		{
			if (rings.Count != 0)
			{
				Point[] outer = GeometryClipper.ClipPolygon(rings[0], bounds);
				if (outer != null && outer.Length >= 3)
				{
					List<Point[]> clippedRings = new List<Point[]>
					{
						outer
					};
					list.Add(clippedRings);
					for (int i = 1; i < rings.Count; i++)
					{
						Point[] ring = GeometryClipper.ClipPolygon(rings[i], bounds);
						if (ring != null && ring.Length >= 3)
						{
							clippedRings.Add(ring);
						}
					}
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Clips against the top, right, bottom and left edges in turn, each pass feeding the next.
	/// Edge directions run clockwise in screen coordinates, which is what IsInside relies on.
	/// </summary>
	private static Point[] ClipPolygon(Point[] polygon, Rect bounds)
	{
		if (polygon.Length < 2)
		{
			return null;
		}
		return GeometryClipper.ClipAgainstEdge(GeometryClipper.ClipAgainstEdge(GeometryClipper.ClipAgainstEdge(GeometryClipper.ClipAgainstEdge(polygon, new Point(bounds.Left, bounds.Top), new Point(bounds.Right, bounds.Top)), new Point(bounds.Right, bounds.Top), new Point(bounds.Right, bounds.Bottom)), new Point(bounds.Right, bounds.Bottom), new Point(bounds.Left, bounds.Bottom)), new Point(bounds.Left, bounds.Bottom), new Point(bounds.Left, bounds.Top));
	}

	/// <summary>
	/// Walks the edges from the last vertex around to the first. An in-to-in step keeps the current
	/// point, out-to-in adds the crossing then the point, in-to-out adds only the crossing, and
	/// out-to-out adds nothing.
	/// </summary>
	private static Point[] ClipAgainstEdge(Point[] polygon, Point edgeStart, Point edgeEnd)
	{
		List<Point> list = new List<Point>();
		int count = polygon.Length;
		if (count > 0)
		{
			Point previous = polygon[count - 1];
			for (int i = 0; i < count; i++)
			{
				Point current = polygon[i];
				if (GeometryClipper.IsInside(current, edgeStart, edgeEnd))
				{
					if (GeometryClipper.IsInside(previous, edgeStart, edgeEnd))
					{
						list.Add(current);
					}
					else
					{
						list.Add(GeometryClipper.Intersect(previous, current, edgeStart, edgeEnd));
						list.Add(current);
					}
				}
				else if (GeometryClipper.IsInside(previous, edgeStart, edgeEnd))
				{
					list.Add(GeometryClipper.Intersect(previous, current, edgeStart, edgeEnd));
				}
				previous = current;
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Bits: 1 left of Left, 2 right of Right, 4 below Bottom (Y &gt; Bottom), 8 above Top (Y &lt;
	/// Top); 0 means inside or on the border.
	/// </summary>
	private static int ComputeOutCode(Rect bounds, Point point)
	{
		int code = 0;
		if (point.X < bounds.Left)
		{
			code++;
		}
		else if (point.X > bounds.Right)
		{
			code += 2;
		}
		if (point.Y > bounds.Bottom)
		{
			code += 4;
		}
		else if (point.Y < bounds.Top)
		{
			code += 8;
		}
		return code;
	}

	/// <summary>
	/// Moves the outside endpoint to the boundary line its outcode names until both codes are 0
	/// (accept) or share a bit (reject). It makes at most five passes and returns null if it has
	/// not accepted by then. Example: bounds 0..10, segment (-5,5)-(5,5): code 1 moves start to
	/// (0,5), giving code 0 and accept. A vertical segment keeps slope 0, which is harmless: bits 1
	/// or 2 can only be set when both ends share them, which rejects first.
	/// </summary>
	private static Point[] ClipSegment(Rect bounds, Point[] segment)
	{
		double inverseSlope = 0.0;
		double slope = 0.0;
		bool accepted = false;
		Point start = segment[0];
		Point end = segment[1];
		int startCode = GeometryClipper.ComputeOutCode(bounds, start);
		int endCode = GeometryClipper.ComputeOutCode(bounds, end);
		double dx = end.X - start.X;
		double dy = end.Y - start.Y;
		if (dx != 0.0)
		{
			slope = dy / dx;
		}
		else if (dy == 0.0)
		{
			if (startCode == 0 && endCode == 0)
			{
				return new Point[]
				{
					start,
					end
				};
			}
			return null;
		}
		if (dy != 0.0)
		{
			inverseSlope = dx / dy;
		}
		int attempts = 4;
		do
		{
			if ((startCode & endCode) > 0)
			{
				break;
			}
			if (startCode == 0 && endCode == 0)
			{
				accepted = true;
				break;
			}
			// The swap means the moved end is always the outside one, so the returned segment may
			// run in the opposite direction to the input.
			if (startCode == 0)
			{
				int code = startCode;
				startCode = endCode;
				endCode = code;
				double value = start.X;
				start.X = end.X;
				end.X = value;
				value = start.Y;
				start.Y = end.Y;
				end.Y = value;
			}
			if ((startCode & 1) > 0)
			{
				start.Y += slope * (bounds.Left - start.X);
				start.X = bounds.Left;
			}
			else if ((startCode & 2) > 0)
			{
				start.Y += slope * (bounds.Right - start.X);
				start.X = bounds.Right;
			}
			else if ((startCode & 4) > 0)
			{
				start.X += inverseSlope * (bounds.Bottom - start.Y);
				start.Y = bounds.Bottom;
			}
			else if ((startCode & 8) > 0)
			{
				start.X += inverseSlope * (bounds.Top - start.Y);
				start.Y = bounds.Top;
			}
			startCode = GeometryClipper.ComputeOutCode(bounds, start);
			attempts--;
		}
		while (attempts >= 0);
		if (accepted)
		{
			return new Point[]
			{
				start,
				end
			};
		}
		return null;
	}

	/// <summary>
	/// The edge direction picks the side. Top edge (X rising) keeps Y &gt;= Top, right edge (Y
	/// rising) keeps X &lt;= Right, bottom edge keeps Y &lt;= Bottom, and left edge keeps X &gt;=
	/// Left.
	/// </summary>
	private static bool IsInside(Point point, Point edgeStart, Point edgeEnd)
	{
		return (edgeEnd.X > edgeStart.X && point.Y >= edgeStart.Y) || (edgeEnd.X < edgeStart.X && point.Y <= edgeStart.Y) || (edgeEnd.Y > edgeStart.Y && point.X <= edgeEnd.X) || (edgeEnd.Y < edgeStart.Y && point.X >= edgeEnd.X);
	}

	/// <summary>
	/// Called only when the two points lie on opposite sides of the edge, so the denominator along
	/// the crossing axis is non-zero.
	/// </summary>
	private static Point Intersect(Point first, Point second, Point edgeStart, Point edgeEnd)
	{
		Point result = default(Point);
		if (edgeStart.Y == edgeEnd.Y)
		{
			result.Y = edgeStart.Y;
			result.X = first.X + (edgeStart.Y - first.Y) * (second.X - first.X) / (second.Y - first.Y);
		}
		else
		{
			result.X = edgeStart.X;
			result.Y = first.Y + (edgeStart.X - first.X) * (second.Y - first.Y) / (second.X - first.X);
		}
		return result;
	}
}
