namespace C1.FlexMap
{
	/// <summary>
	/// Defines kinds of geo geometry.
	/// </summary>
	public enum GeoGeometryType
	{
		/// <summary>
		/// Generic geometry.
		/// </summary>
		Geometry,
		/// <summary>
		/// Point.
		/// </summary>
		Point,
		/// <summary>
		/// Line string.
		/// </summary>
		LineString,
		/// <summary>
		/// Polygon.
		/// </summary>
		Polygon,
		/// <summary>
		/// Multi point.
		/// </summary>
		MultiPoint,
		/// <summary>
		/// Multi line string.
		/// </summary>
		MultiLineString,
		/// <summary>
		/// Multi polygon.
		/// </summary>
		MultiPolygon,
		/// <summary>
		/// Geometry collection.
		/// </summary>
		GeometryCollection,
		/// <summary>
		/// Circular string.
		/// </summary>
		CircularString,
		/// <summary>
		/// Compound curve.
		/// </summary>
		CompoundCurve,
		/// <summary>
		/// Curve polygon.
		/// </summary>
		CurvePolygon,
		/// <summary>
		/// Multi curve.
		/// </summary>
		MultiCurve,
		/// <summary>
		/// Multi surface.
		/// </summary>
		MultiSurface,
		/// <summary>
		/// Curve.
		/// </summary>
		Curve,
		/// <summary>
		/// Surface.
		/// </summary>
		Surface,
		/// <summary>
		/// Polyhedral surface.
		/// </summary>
		PolyhedralSurface,
		/// <summary>
		/// Triangulated irregular network.
		/// </summary>
		Tin,
		/// <summary>
		/// Triangle.
		/// </summary>
		Triangle
	}
}
