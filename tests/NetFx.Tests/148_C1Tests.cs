using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using C1.FlexMap;
using C1.Win.Map;
using C1.Win.Map.Rendering;
using Xunit;
using GeoJsonReader = C1.FlexMap.GeoJsonReader;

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

        // the map's Point and Rect (C1.Win.Interop) are named through the map's own members only: another
        // library's internal copy of those names is visible to the tests too
        static C1FlexMap NewMap(double width, double height)
        {
            var map = new C1FlexMap();
            var bounds = map.ViewportBounds;
            bounds.Width = width;
            bounds.Height = height;
            map.ViewportBounds = bounds;
            return map;
        }

        static System.Collections.Generic.List<GeoGeometryRecord> Read(string json)
        {
            return GeoJsonReader.Read(new MemoryStream(Encoding.UTF8.GetBytes(json)));
        }

        const string Kml = @"<kml xmlns=""http://www.opengis.net/kml/2.2""><Document>
            <Style id=""red""><PolyStyle><color>ff0000ff</color></PolyStyle></Style>
            <Placemark><name>Town</name><Point><coordinates>5.5,3</coordinates></Point></Placemark>
            <Placemark><name>Field</name><styleUrl>#red</styleUrl><Polygon><outerBoundaryIs><LinearRing>
              <coordinates>0,0 10,0 10,10 0,10 0,0</coordinates></LinearRing></outerBoundaryIs></Polygon></Placemark>
            </Document></kml>";

        [Fact]
        public void KmlReaderReadsPlacemarksFromKmlAndKmz()
        {
            var plain = KmlReader.Read(new MemoryStream(Encoding.UTF8.GetBytes(Kml))).ToList();
            Assert.Equal(2, plain.Count);
            Assert.IsType<GeoPoint>(plain[0].Geometry);
            Assert.IsType<GeoPolygon>(plain[1].Geometry);
            Assert.Equal("Field", plain[1].Data[KmlReader.ItemName]);

            var kmz = new MemoryStream();
            new C1.Zip.C1ZipFile(kmz, true).Entries.Add(new MemoryStream(Encoding.UTF8.GetBytes(Kml)), "doc.kml");
            kmz.Position = 0;
            var zipped = KmlReader.Read(kmz).ToList();
            Assert.Equal(2, zipped.Count);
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
            Assert.Equal(5.5, town.Location.X);
            Assert.Equal(3, town.Location.Y);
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
        public void ShapeReaderReadsMultiPointsAroundANullRecord()
        {
            // a multi-point shapefile: two points, a Null record, then one point
            var shp = new MemoryStream();
            var w = new BinaryWriter(shp);
            void BigEndian(int v) { w.Write(System.Net.IPAddress.HostToNetworkOrder(v)); }
            BigEndian(9994);
            for (int i = 0; i < 5; i++) BigEndian(0);
            BigEndian(0); // file length, not read
            w.Write(1000);
            w.Write(8);
            for (int i = 0; i < 8; i++) w.Write(0.0);
            void MultiPoint(int number, params double[] xy)
            {
                BigEndian(number);
                BigEndian((4 + 32 + 4 + 8 * xy.Length) / 2);
                w.Write(8);
                for (int i = 0; i < 4; i++) w.Write(0.0);
                w.Write(xy.Length / 2);
                foreach (var v in xy) w.Write(v);
            }
            MultiPoint(1, 1, 2, 3, 4);
            BigEndian(2);
            BigEndian(2);
            w.Write(0);
            MultiPoint(3, 5, 6);
            w.Flush();
            shp.Position = 0;

            var records = ShapeReader.Read(shp, null).ToList();
            Assert.Equal(2, records.Count);
            var first = ((GeoMultiPoint)records[0].Geometry).Points.ToList();
            Assert.Equal(new[] { 1.0, 3.0 }, first.Select(p => p.Location.X));
            Assert.Equal(new[] { 2.0, 4.0 }, first.Select(p => p.Location.Y));
            var last = ((GeoMultiPoint)records[1].Geometry).Points.Single();
            Assert.Equal(5, last.Location.X);
            Assert.Equal(6, last.Location.Y);
        }

        [Fact]
        public void ReadersTakeEmptyAndUnusualInputWithoutThrowing()
        {
            // a shapefile whose header type is Null holds no shapes
            var shp = new MemoryStream();
            var w = new BinaryWriter(shp);
            w.Write(System.Net.IPAddress.HostToNetworkOrder(9994));
            for (int i = 0; i < 6; i++) w.Write(0);
            w.Write(1000);
            w.Write(0);
            for (int i = 0; i < 8; i++) w.Write(0.0);
            w.Flush();
            shp.Position = 0;
            Assert.Empty(ShapeReader.Read(shp, null));

            // an RSS 1.0 feed is neither RSS 2.0 nor Atom
            var rdf = @"<rdf:RDF xmlns:rdf=""http://www.w3.org/1999/02/22-rdf-syntax-ns#"" xmlns=""http://purl.org/rss/1.0/""><item><title>A</title></item></rdf:RDF>";
            Assert.Empty(GeoRssReader.Read(new MemoryStream(Encoding.UTF8.GetBytes(rdf))));

            // a multipolygon holding an empty polygon is bounded by the others
            var square = (GeoPolygon)Read(Json)[0].Geometry;
            var multi = new GeoMultiPolygon(new[] { new GeoPolygon(new GeoLinearRing[0]), square });
            Assert.Equal(square.Bounds, multi.Bounds);

            // the KML name field is listed once
            var record = KmlReader.Read(new MemoryStream(Encoding.UTF8.GetBytes(Kml))).First();
            Assert.Single(((GeoGeometryRecordData)record.Data).Fields, f => f.Name == KmlReader.ItemName);
        }

        [Fact]
        public void KmlWriterKeepsThePolygonsHoles()
        {
            var outer = new[] { new GeoPoint(0, 0), new GeoPoint(10, 0), new GeoPoint(10, 10), new GeoPoint(0, 10), new GeoPoint(0, 0) };
            var hole = new[] { new GeoPoint(2, 2), new GeoPoint(4, 2), new GeoPoint(4, 4), new GeoPoint(2, 2) };
            var hole2 = new[] { new GeoPoint(6, 6), new GeoPoint(8, 6), new GeoPoint(8, 8), new GeoPoint(6, 6) };
            var item = new C1.Win.Map.VectorPolygon { Geometry = new GeoPolygon(new[] { new GeoLinearRing(outer), new GeoLinearRing(hole), new GeoLinearRing(hole2) }) };
            var kml = new MemoryStream();
            KmlWriter.Write(kml, new C1.Win.Map.VectorItem[] { item }, null, null);
            kml.Position = 0;
            var polygon = Assert.IsType<GeoPolygon>(KmlReader.Read(kml).Single().Geometry);
            Assert.Equal(new[] { 0.0, 2.0, 6.0 }, polygon.Rings.Select(r => r.Points.First().X));
        }

        [Fact]
        public void PlacemarkWithoutLabelGetsItsMarkerBounds()
        {
            var map = NewMap(400, 300);
            map.Zoom = 4;
            map.Center = new GeoPoint(5, 5).Location;
            var layer = new C1.FlexMap.VectorLayer(map);
            map.Layers.Add(layer);
            var marker = new MapMarker { MarkerShape = MarkerShape.Circle };
            var size = marker.Size;
            size.Width = 12;
            size.Height = 12;
            marker.Size = size;
            var placemark = new C1.FlexMap.VectorPlacemark { Geometry = new GeoPoint(5.5, 3), Marker = marker };
            layer.Items.Add(placemark);
            using (var bmp = new Bitmap(400, 300))
            using (var g = Graphics.FromImage(bmp))
            {
                map.Render(new SimpleMapDevice(null, g));
            }
            var bounds = placemark.Points[0].MarkerBounds;
            var town = map.GeographicToScreen(new GeoPoint(5.5, 3).Location);
            Assert.Equal(12, bounds.Width, 6);
            Assert.Equal(town.X - 6, bounds.X, 6);
            Assert.Equal(town.Y - 6, bounds.Y, 6);
        }

        [Fact]
        public void ZoomDeltaRaisesZoomChanged()
        {
            var map = NewMap(400, 300);
            int raised = 0;
            map.ZoomChanged += (s, e) => raised++;
            map.ZoomDelta(2);
            Assert.Equal(2, map.Zoom);
            Assert.Equal(1, raised);
        }

        [Fact]
        public void LicenceCheckRefusesTheMapWithoutALicence()
        {
            Assert.Throws<LicenseException>(() => new C1Map());
        }

        [Fact]
        public void GeoJsonLayerIsDrawnWithItsStylesAndMarkers()
        {
            // the map control's layer, filled from GeoJSON as a program does, goes to the map engine through
            // the control's converter and is drawn by its device
            var layer = new C1.Win.Map.VectorLayer();
            foreach (var record in Read(Json))
            {
                C1.Win.Map.VectorItem item;
                if (record.Geometry.Type == GeoGeometryType.Point)
                {
                    var placemark = new C1.Win.Map.VectorPlacemark();
                    placemark.Marker.Shape = MarkerShape.Circle;
                    placemark.Marker.Size = new SizeF(12, 12);
                    placemark.Marker.Caption = (string)record.Data["name"];
                    item = placemark;
                }
                else if (record.Geometry.Type == GeoGeometryType.Polygon)
                    item = new C1.Win.Map.VectorPolygon();
                else
                    item = new C1.Win.Map.VectorPolyline();
                item.Geometry = record.Geometry;
                layer.Items.Add(item);
            }
            ((C1.Win.Map.VectorPolygon)layer.Items[0]).Style.BackColor = Color.Red;
            layer.Items[1].Style.BackColor = Color.Blue;

            var map = NewMap(400, 300);
            map.Zoom = 4;
            map.Center = new GeoPoint(5, 5).Location;
            map.Layers.Add(new VectorLayerConverter().Convert(layer, map));
            Assert.Equal(3, ((C1.FlexMap.VectorLayer)map.Layers[0]).Items.Count);
            using (var bmp = new Bitmap(400, 300))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                map.Render(new SimpleMapDevice(null, g));
                var square = map.GeographicToScreen(new GeoPoint(2, 2).Location);
                Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel((int)square.X, (int)square.Y).ToArgb());
                var town = map.GeographicToScreen(new GeoPoint(5.5, 3).Location);
                Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel((int)town.X, (int)town.Y).ToArgb());
            }
        }

        [Fact]
        public void DrawnShapesKeepTheirScreenBoundsInPixels()
        {
            // a placemark and a line drawn by the map take their screen bounds from their points on the screen
            var records = Read(Json);
            var layer = new C1.Win.Map.VectorLayer();
            layer.Items.Add(new C1.Win.Map.VectorPlacemark { Geometry = records[1].Geometry });
            layer.Items.Add(new C1.Win.Map.VectorPolyline { Geometry = records[2].Geometry });
            var map = NewMap(400, 300);
            map.Zoom = 4;
            map.Center = new GeoPoint(5, 5).Location;
            map.Layers.Add(new VectorLayerConverter().Convert(layer, map));
            using (var bmp = new Bitmap(400, 300))
            using (var g = Graphics.FromImage(bmp))
            {
                map.Render(new SimpleMapDevice(null, g));
            }
            var items = ((C1.FlexMap.VectorLayer)map.Layers[0]).Items;
            var town = map.GeographicToScreen(new GeoPoint(5.5, 3).Location);
            Assert.Equal(town.X, items[0].GetScreenBounds().X, 6);
            Assert.Equal(town.Y, items[0].GetScreenBounds().Y, 6);
            Assert.True(items[1].GetScreenBounds().Contains(map.GeographicToScreen(new GeoPoint(3, 2).Location)));
        }

        [Fact]
        public void MapLayerHoldsTheGeoJsonItemsAndProjectsThemOnTheViewport()
        {
            var map = NewMap(400, 300);
            var layer = new C1.FlexMap.VectorLayer(map);
            map.Layers.Add(layer);
            foreach (var record in Read(Json))
            {
                C1.FlexMap.VectorItem item = record.Geometry.Type == GeoGeometryType.Point ? (C1.FlexMap.VectorItem)new C1.FlexMap.VectorPlacemark()
                    : record.Geometry.Type == GeoGeometryType.Polygon ? new C1.FlexMap.VectorPolygon() : new C1.FlexMap.VectorPolyline();
                item.Geometry = record.Geometry;
                layer.Items.Add(item);
            }
            Assert.Equal(3, layer.Items.Count);

            // the map's centre (0,0) lies at the viewport's centre; east is right, north is up
            var centre = map.GeographicToScreen(new GeoPoint(0, 0).Location);
            Assert.Equal(200, centre.X, 6);
            Assert.Equal(150, centre.Y, 6);
            var town = map.GeographicToScreen(((GeoPoint)layer.Items[1].Geometry).Location);
            Assert.True(town.X > centre.X && town.Y < centre.Y);
            var back = map.ScreenToGeographic(town);
            Assert.Equal(5.5, back.X, 6);
            Assert.Equal(3, back.Y, 6);
        }
    }
}
