/*
 * Pairs one geometry with its attribute data; both properties are settable and may hold null.
 */
namespace C1.FlexMap
{
    public class GeoGeometryRecord
    {
        public GeoGeometryRecord(GeoGeometry geometry, IGeoGeometryRecordData data)
        {
            Geometry = geometry;
            Data = data;
        }

        public GeoGeometry Geometry { get; set; }

        public IGeoGeometryRecordData Data { get; set; }
    }
}
