namespace C1.FlexMap
{
	/// <summary>Represents a record that is composed of <see cref="GeoGeometry"/> and <see cref="IGeoGeometryRecordData"/>. </summary>
	public class GeoGeometryRecord
	{
	/// <summary>Creates an instance of <see cref="C1.FlexMap.GeoGeometryRecord" />.</summary>
	/// <param name="geometry"><see cref="C1.FlexMap.GeoGeometry" /> area in an instance of <see cref="C1.FlexMap.GeoGeometryRecord" />.</param>
	/// <param name="data"><see cref="C1.FlexMap.IGeoGeometryRecordData" /> data in an instance of <see cref="C1.FlexMap.GeoGeometryRecord" />.</param>
	public GeoGeometryRecord(GeoGeometry geometry, IGeoGeometryRecordData data)
		{
			// Both values are stored as given, and null is not rejected.
			Geometry = geometry;
			Data = data;
		}

	/// <summary>Gets or sets a GeoGeometry area in a GeoGeometryRecord.</summary>
	public GeoGeometry Geometry { get; set; }

	/// <summary>Gets or sets a data in a GeoGeometryRecord.</summary>
	public IGeoGeometryRecordData Data { get; set; }
	}
}
