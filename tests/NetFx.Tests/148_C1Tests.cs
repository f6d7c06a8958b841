using System.IO;
using System.Linq;
using System.Text;
using C1.FlexMap;
using Xunit;
using Point = C1.Win.Interop.Point;

namespace NetFx.Tests
{
    public class MapTests
    {
        const string Json = @"{ ""type"": ""FeatureCollection"", ""features"": [
            { ""type"": ""Feature"", ""properties"": { ""name"": ""Square"", ""pop"": 12 },
              ""geometry"": { ""type"": ""Polygon"", ""coordinates"": [[[0,0],[10,0],[10,10],[0,10],[0,0]]] } },
            { ""type"": ""Feature"", ""properties"": { ""name"": ""Town"" },
              ""geometry"": { ""type"": ""Point"", ""coordinates"": [5.5, 3] } },
            { ""type"": ""Feature"", ""geometry"": { ""type"": ""LineString"", ""coordinates"": [[0,0],[2,4],[6,1]] } } ] }";

        static System.Collections.Generic.List<GeoGeometryRecord> Read(string json)
        {
            return GeoJsonReader.Read(new MemoryStream(Encoding.UTF8.GetBytes(json)));
        }

        [Fact]
        public void GeoJsonReaderReadsFeaturesWithTheirGeometryAndProperties()
        {
            var records = Read(Json);
            Assert.Equal(new[] { GeoGeometryType.Polygon, GeoGeometryType.Point, GeoGeometryType.LineString },
                records.Select(r => r.Geometry.Type).ToArray());
            Assert.Equal("Square", records[0].Data["NAME"]);
            Assert.Null(records[2].Data);

            var square = (GeoPolygon)records[0].Geometry;
            Assert.Equal(0, square.Bounds.X);
            Assert.Equal(10, square.Bounds.Width);
            var town = (GeoPoint)records[1].Geometry;
            Assert.Equal(new Point(5.5, 3), town.Location);
        }

        [Fact]
        public void GeometryFromGeoJsonGoesThroughWellKnownTextAndBinary()
        {
            var records = Read(Json);
            foreach (var record in records)
            {
                var back = WkCoder.FromBase64String(WkCoder.ToBase64String(record.Geometry, WkCoder.WkbByteOrder.LittleEndian));
                Assert.Equal(record.Geometry.Type, back.Type);
                Assert.Equal(record.Geometry.Bounds, back.Bounds);
            }
            var wkt = WkCoder.ToString(records[2].Geometry);
            Assert.StartsWith("LINESTRING", wkt);
            Assert.Equal(records[2].Geometry.Bounds, WkCoder.FromString(wkt).Bounds);
        }

        [Fact]
        public void MapLayerHoldsTheGeoJsonItemsAndProjectsThemOnTheViewport()
        {
            var map = new C1FlexMap { ViewportBounds = new C1.Win.Interop.Rect(0, 0, 400, 300) };
            var layer = new VectorLayer(map);
            map.Layers.Add(layer);
            foreach (var record in Read(Json))
            {
                VectorItem item = record.Geometry.Type == GeoGeometryType.Point ? (VectorItem)new VectorPlacemark()
                    : record.Geometry.Type == GeoGeometryType.Polygon ? new VectorPolygon() : new VectorPolyline();
                item.Geometry = record.Geometry;
                layer.Items.Add(item);
            }
            Assert.Equal(3, layer.Items.Count);

            // the map's centre (0,0) lies at the viewport's centre; east is right, north is up
            Point centre = map.GeographicToScreen(new Point(0, 0));
            Assert.Equal(200, centre.X, 6);
            Assert.Equal(150, centre.Y, 6);
            Point town = map.GeographicToScreen(((GeoPoint)layer.Items[1].Geometry).Location);
            Assert.True(town.X > centre.X && town.Y < centre.Y);
            Point back = map.ScreenToGeographic(town);
            Assert.Equal(5.5, back.X, 6);
            Assert.Equal(3, back.Y, 6);
        }
    }
}
