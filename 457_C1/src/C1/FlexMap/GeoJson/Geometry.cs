/*
 * Geometry types of the typed GeoJSON model, with positions stored as GeoPoint values. Points,
 * multi points and line strings get their arrays assigned whole. Multi line strings, polygons and
 * multi polygons expose read-only lists that are created once and filled by Add.
 */
using System.Collections.Generic;

namespace C1.FlexMap.GeoJson
{
	#region Geometries

	internal abstract class Geometry : GeoJsonObject
	{
		protected Geometry() { }
	}

	internal class Point : Geometry
	{
		public GeoPoint Coordinates { get; set; }
	}

	internal class MultiPoint : Geometry
	{
		public GeoPoint[] Coordinates { get; set; }
	}

	internal class LineString : Geometry
	{
		public GeoPoint[] Coordinates { get; set; }
	}

	internal class MultiLineString : Geometry
	{
		List<LineString> lines = new List<LineString>();
		public List<LineString> Lines
		{
			get
			{
				return lines;
			}
		}
	}

	internal class Polygon : Geometry
	{
		/// <summary>
		/// Each array is one ring, and rings are added in the order they appear in the source.
		/// </summary>
		List<GeoPoint[]> coordinates = new List<GeoPoint[]>();
		public List<GeoPoint[]> Coordinates
		{
			get
			{
				return coordinates;
			}
		}
	}

	internal class MultiPolygon : Geometry
	{
		List<Polygon> polygons = new List<Polygon>();
		public List<Polygon> Polygons
		{
			get
			{
				return polygons;
			}
		}
	}

	#endregion
}
