/*
 * Supports map rendering: unit and tolerance constants, geometry helpers, a layer visibility test
 * and two legend layout pieces. The geometry helpers project geographic coordinates to screen
 * space through the map, clamp and bound points, and hit-test screen points against geographic
 * rectangles. They also pull point, line and polygon coordinates out of geo geometry values.
 * AutoTableLayout picks between a grid and a flow legend layout from the shape of the space
 * offered. LegendSymbol sizes and centers a legend marker within a fixed margin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.FlexMap;
using C1.Win.Interop;

internal class UnitConversions
{
    /// <summary>
    /// Same 1.5 pixel value that ReduceScreenPoints writes out as a literal threshold.
    /// </summary>
    public const double ScreenTolerance = 1.5;

    public const int DefaultLimit = 20;

    public const float MilesPerKilometer = 0.621f;

    public const float EarthEquatorialRadius = 6.378137e+06f;

    public const float OneMillion = 1000000f;

    public const float OneHundredThousand = 100000f;

    public const float TenThousand = 10000f;

    public const float OneThousand = 1000f;

    public const float One = 1f;

    public const float OneThousandth = 0.001f;

    public const float OneHundredth = 0.01f;

    public const float OneTenth = 0.1f;

    public const float Unity = 1f;

    public const float InchesPerMile = 63360f;

    public const float FeetPerMile = 5280f;

    public const float YardsPerTwoMiles = 3520f;

    public const float YardsPerMile = 1760f;

    public const float FurlongsPerMile = 8f;

    public const float OneUnit = 1f;

    public const float MetersPerInch = 0.0254f;

    public const float MetersPerFoot = 0.3048f;

    public const float MetersPerYard = 0.9144f;

    public const float MetersPerTwoYards = 1.8288f;

    public const float MetersPerFurlong = 201.17f;

    public const float MetersPerMile = 1609.344f;

    public const float KilometersPerMeter = 0.001f;

    public const float MilesPerMeter = 0.00018939393f;
}
internal static class MapGeometry
{
	private const double BorderDistanceForSynchingCurves = 1.5;

	/// <summary>
	/// Clamps each axis on its own, so a point outside a corner lands on that corner: (15, -3)
	/// against a rect at 0,0 sized 10x10 becomes (10, 0). An empty rectangle leaves the point
	/// unchanged.
	/// </summary>
	public static Point ClampToRect(Point point, Rect rectangle)
	{
		if (rectangle.IsEmpty)
		{
			return point;
		}
		if (point.X < rectangle.X)
		{
			point.X = rectangle.X;
		}
		if (point.X > rectangle.Right)
		{
			point.X = rectangle.Right;
		}
		if (point.Y < rectangle.Y)
		{
			point.Y = rectangle.Y;
		}
		if (point.Y > rectangle.Bottom)
		{
			point.Y = rectangle.Bottom;
		}
		return point;
	}

	/// <summary>
	/// Counts a rectangle as empty only when both sides are non-positive, so a 0x5 rectangle is not
	/// empty here.
	/// </summary>
	public static bool IsEmpty(Rect rect)
	{
		return rect.Width <= 0.0 && rect.Height <= 0.0;
	}

	/// <summary>
	/// Uses inclusive comparisons, so rectangles that only share an edge intersect: a at X 0, width
	/// 10 and b at X 10 pass because 10 &gt;= 10.
	/// </summary>
	public static bool RectsIntersect(Rect a, Rect b)
	{
		return a.X <= b.X + b.Width && a.X + a.Width >= b.X && a.Y <= b.Y + b.Height && a.Y + a.Height >= b.Y;
	}

	/// <summary>
	/// Projects each coordinate and always keeps the first one. After that, a point is kept only if
	/// it moved at least 1.5 pixels on X or Y from the last kept point, not the last seen one, so
	/// slow drift still adds a point once it builds up. Null input gives an empty array.
	/// </summary>
	public static Point[] ReduceScreenPoints(Point[] coordinates, C1FlexMap map)
	{
		List<Point> list = new List<Point>();
		if (coordinates != null)
		{
			bool flag = true;
			Point point = default(Point);
			foreach (Point coordinate in coordinates)
			{
				if (flag)
				{
					point = map.GeographicToScreen(coordinate);
					list.Add(point);
					flag = false;
					continue;
				}
				Point point2 = map.GeographicToScreen(coordinate);
				if (Math.Abs(point2.X - point.X) >= 1.5 || Math.Abs(point2.Y - point.Y) >= 1.5)
				{
					list.Add(point2);
					point = point2;
				}
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Accepts the two corners in any order and returns non-negative width and height.
	/// </summary>
	public static Rect RectFromPoints(Point p1, Point p2)
	{
		return new Rect(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Abs(p1.X - p2.X), Math.Abs(p1.Y - p2.Y));
	}

	public static Rect BoundingRect(IEnumerable<Point> points)
	{
		if (points != null)
		{
			double num = double.MaxValue;
			double num2 = double.MaxValue;
			double num3 = double.MinValue;
			double num4 = double.MinValue;
			// Stays true until the first point, so null or empty input gives Rect.Empty. A single
			// point gives a zero-size rect at that point.
			bool flag = true;
			foreach (Point point in points)
			{
				flag = false;
				if (point.X < num)
				{
					num = point.X;
				}
				if (point.X > num3)
				{
					num3 = point.X;
				}
				if (point.Y < num2)
				{
					num2 = point.Y;
				}
				if (point.Y > num4)
				{
					num4 = point.Y;
				}
			}
			if (!flag)
			{
				return new Rect(num, num2, num3 - num, num4 - num2);
			}
		}
		return Rect.Empty;
	}

	/// <summary>
	/// Walks the corners bottom-left, bottom-right, top-right, top-left and does not repeat the
	/// first. Where the projection curves parallels or meridians, it adds a point at each whole
	/// unit strictly inside that edge, so the projected outline can bend. For example, Left 0.5 and
	/// Right 3.2 add bottom points at 1 and 2, because the loop stops before floor(3.2) = 3.
	/// </summary>
	public static IEnumerable<Point> RectOutlinePoints(IMapProjection projection, Rect rect)
	{
		List<Point> list = new List<Point>();
		list.Add(new Point(rect.Left, rect.Bottom));
		if (projection.IsParallelCurved())
		{
			for (double num = Math.Ceiling(rect.Left); num < Math.Floor(rect.Right); num += 1.0)
			{
				list.Add(new Point(num, rect.Bottom));
			}
		}
		list.Add(new Point(rect.Right, rect.Bottom));
		if (projection.IsMeridianCurved())
		{
			for (double num2 = Math.Floor(rect.Bottom); num2 > Math.Ceiling(rect.Top); num2 -= 1.0)
			{
				list.Add(new Point(rect.Right, num2));
			}
		}
		list.Add(new Point(rect.Right, rect.Top));
		if (projection.IsParallelCurved())
		{
			for (double num3 = Math.Floor(rect.Right); num3 > Math.Ceiling(rect.Left); num3 -= 1.0)
			{
				list.Add(new Point(num3, rect.Top));
			}
		}
		list.Add(new Point(rect.Left, rect.Top));
		if (projection.IsMeridianCurved())
		{
			for (double num4 = Math.Ceiling(rect.Top); num4 < Math.Floor(rect.Bottom); num4 += 1.0)
			{
				list.Add(new Point(rect.Left, num4));
			}
		}
		return list;
	}

	/// <summary>
	/// The point is in screen coordinates. Curved projections test it against the projected,
	/// densified outline polygon. Otherwise the rect is projected as a rectangle and tested
	/// directly.
	/// </summary>
	public static bool IsPointInGeoRect(C1FlexMap map, Rect rect, Point point)
	{
		if (map.CoordinateSystem.IsMeridianCurved() || map.CoordinateSystem.IsParallelCurved())
		{
			Point[] points = RectOutlinePoints(map.CoordinateSystem, rect).Select(map.GeographicToScreen).ToArray();
			HitGeometry hitGeometry = HitGeometry.Create();
			hitGeometry.AddPolygon(points);
			return hitGeometry.Contains(point);
		}
		Rect rect2 = map.GeographicToScreen(rect);
		return rect2.Contains(point);
	}

	/// <summary>
	/// Copies X and Y as they are, with no call to GeographicToScreen. Geometries that are neither
	/// a point nor a multipoint give an empty array.
	/// </summary>
	public static Point[] ToScreenPoints(GeoGeometry geometry)
	{
		IEnumerable<GeoPoint> enumerable = GetPoints(geometry);
		if (enumerable == null)
		{
			return null;
		}
		return enumerable.Select((GeoPoint p) => new Point(p.X, p.Y)).ToArray();
	}

	private static IEnumerable<GeoPoint> GetPoints(GeoGeometry value)
	{
		if (value is GeoPoint geoPoint)
		{
			return new GeoPoint[1] { geoPoint };
		}
		if (value is GeoMultiPoint geoMultiPoint)
		{
			return geoMultiPoint.Points;
		}
		return Enumerable.Empty<GeoPoint>();
	}

	/// <summary>
	/// Gives one array per line string, so a single line gives a one-item list and any other
	/// geometry gives an empty list.
	/// </summary>
	public static IList<Point[]> ToScreenLines(GeoGeometry value)
	{
		return GetLines(value).Select((GeoLineString line) => line.Points.Select((GeoPoint p) => new Point(p.X, p.Y)).ToArray()).ToList();
	}

	private static IEnumerable<GeoLineString> GetLines(GeoGeometry value)
	{
		if (value is GeoLineString geoLineString)
		{
			return new GeoLineString[1] { geoLineString };
		}
		if (value is GeoMultiLineString geoMultiLineString)
		{
			return geoMultiLineString.Lines;
		}
		return Enumerable.Empty<GeoLineString>();
	}

	/// <summary>
	/// Each polygon becomes a list of its rings in order, and each ring becomes an array of its raw
	/// X/Y coordinates.
	/// </summary>
	public static IList<IList<Point[]>> ToScreenPolygons(GeoGeometry geometry)
	{
		IEnumerable<GeoPolygon> enumerable = GetPolygons(geometry);
		if (enumerable == null)
		{
			return null;
		}
		return enumerable.Select((GeoPolygon polygon) => (IList<Point[]>)polygon.Rings.Select((GeoLinearRing ring) => ring.Points.Select((GeoPoint p) => new Point(p.X, p.Y)).ToArray()).ToList()).ToList();
	}

	private static IEnumerable<GeoPolygon> GetPolygons(GeoGeometry value)
	{
		if (value is GeoPolygon geoPolygon)
		{
			return new GeoPolygon[1] { geoPolygon };
		}
		if (value is GeoMultiPolygon geoMultiPolygon)
		{
			return geoMultiPolygon.Polygons;
		}
		return Enumerable.Empty<GeoPolygon>();
	}

	public static bool IsLayerVisibleAtZoom(IMapLayer layer, double zoomLevel)
	{
		if (!layer.Visible)
		{
			return false;
		}
		LOD lod = layer.Lod;
		// The LOD range is inclusive at both ends and is ignored when empty.
		if (!lod.IsEmpty && (zoomLevel < lod.MinZoom || zoomLevel > lod.MaxZoom))
		{
			return false;
		}
		// Tile layers also need a parent map at the default zoom size, using a geographic
		// coordinate system with a Mercator projection. Otherwise they are reported hidden.
		if (layer is TileLayer tileLayer)
		{
			C1FlexMap parentMap = tileLayer.ParentMap;
			if (parentMap == null || parentMap.ZoomSize != C1FlexMap.DefaultSize)
			{
				return false;
			}
			if (!(parentMap.CoordinateSystem is GeographicCoordinateSystem geographicCoordinateSystem))
			{
				return false;
			}
			if (!(geographicCoordinateSystem.Projection is MercatorProjection))
			{
				return false;
			}
		}
		return true;
	}
}
/// <summary>
/// Forwards to a grid or flow layout chosen from the shape of each request. Each layout is built
/// lazily on first use and then reused, so both share the same legend and rows.
/// </summary>
internal class AutoTableLayout : ILayoutElement
{
	private readonly MapLegend legend;

	private readonly IEnumerable<LegendRow> legendRows;

	private ColumnGridLayout gridLayout;

	private ColumnFlowLayout flowLayout;

	private ILayoutElement GridLayout
	{
		get
		{
			return gridLayout ?? (gridLayout = new ColumnGridLayout(legend, legendRows));
		}
	}

	private ILayoutElement FlowLayout
	{
		get
		{
			return flowLayout ?? (flowLayout = new ColumnFlowLayout(legend, legendRows));
		}
	}

	public AutoTableLayout(MapLegend legend, IEnumerable<LegendRow> legendRows)
	{
		if (legend == null)
		{
			throw new ArgumentNullException("legend");
		}
		if (legendRows == null)
		{
			throw new ArgumentNullException("legendRows");
		}
		this.legend = legend;
		this.legendRows = legendRows;
	}

	public Size FitSize(IMapDevice device, Size size, out bool isOverflowed)
	{
		return SelectLayout(size).FitSize(device, size, out isOverflowed);
	}

	public void FitBounds(IMapDevice device, Rect bounds, out bool isOverflowed)
	{
		// Uses the size of the bounds, so the layout chosen here matches FitSize for the same
		// dimensions.
		SelectLayout(new Size(bounds.Width, bounds.Height)).FitBounds(device, bounds, out isOverflowed);
	}

	private ILayoutElement SelectLayout(Size from)
	{
		// Square or wide space, such as 200x100, uses the grid. Taller space, such as 100x200,
		// uses the flow layout.
		if (!(from.Width < from.Height))
		{
			return GridLayout;
		}
		return FlowLayout;
	}
}
internal sealed class LegendSymbol : ILegendContent
{
	private readonly MapLegendItem item;

	public LegendSymbol(MapLegendItem item)
	{
		this.item = item;
	}

	private Size GetMarkerSize(IMapDevice device)
	{
		return device.GetLegendMarkerSize(item);
	}

	public Size GetPreferredSize(IMapDevice device, Size available)
	{
		Size size = GetMarkerSize(device);
		// Adds 4, which is 2 on each side, matching the Inflate(-2, -2) margin in ArrangeBounds.
		return new Size(size.Width + 4.0, size.Height + 4.0);
	}

	public void ArrangeBounds(IMapDevice device, Rect bounds)
	{
		// Shrinks the bounds by 2 on each side, then centers the marker in what remains. For
		// bounds 0,0 sized 20x20 and a 10x10 marker, this gives 2,2 sized 16x16, then X and Y each
		// grow by (16 - 10) / 2 = 3, so the marker is drawn at 5,5.
		Size size = GetMarkerSize(device);
		Rect rect = bounds;
		rect.Inflate(-2.0, -2.0);
		rect.X += (rect.Width - size.Width) / 2.0;
		rect.Y += (rect.Height - size.Height) / 2.0;
		Rect markerRect = new Rect(rect.X, rect.Y, size.Width, size.Height);
		device.RenderLegendMarker(item, markerRect);
	}
}
