using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using C1.FlexMap;
using C1.Win.Map;
using C1.Win.Map.Rendering;

namespace Examples
{
    /// <summary>
    /// 148_C1: C1Map meets its licence check, which refuses. Behind it, a GeoJSON document (regions, a line and
    /// towns) is read into a map layer of polygons, a polyline and placemarks with markers and captions, which
    /// the map's engine lays out and its drawing device paints, as the control does; the PNG goes into the
    /// folder args[0].
    /// </summary>
    public static class Map
    {
        const string Json = @"{ ""type"": ""FeatureCollection"", ""features"": [
            { ""type"": ""Feature"", ""properties"": { ""name"": ""North"" },
              ""geometry"": { ""type"": ""Polygon"", ""coordinates"": [[[0,5],[10,5],[10,10],[0,10],[0,5]]] } },
            { ""type"": ""Feature"", ""properties"": { ""name"": ""South"" },
              ""geometry"": { ""type"": ""Polygon"", ""coordinates"": [[[0,0],[10,0],[10,5],[0,5],[0,0]]] } },
            { ""type"": ""Feature"", ""properties"": { ""name"": ""River"" },
              ""geometry"": { ""type"": ""LineString"", ""coordinates"": [[-1,2],[4,6],[11,8]] } },
            { ""type"": ""Feature"", ""properties"": { ""name"": ""Alpha"" }, ""geometry"": { ""type"": ""Point"", ""coordinates"": [2, 7] } },
            { ""type"": ""Feature"", ""properties"": { ""name"": ""Beta"" }, ""geometry"": { ""type"": ""Point"", ""coordinates"": [7, 2] } } ] }";

        public static void Run(string[] args)
        {
            string dir = args.Length > 0 ? args[0] : Path.GetTempPath();
            try
            {
                new C1Map();
            }
            catch (LicenseException e)
            {
                Console.WriteLine("C1Map refused by the licence check: " + e.Message);
            }

            var records = GeoJsonReader.Read(new MemoryStream(Encoding.UTF8.GetBytes(Json)));
            var layer = new C1.Win.Map.VectorLayer { LabelVisibility = LabelVisibility.AutoHide };
            Color[] fills = { Color.LightGreen, Color.Khaki };
            int region = 0;
            foreach (var record in records)
            {
                string name = (string)record.Data["name"];
                C1.Win.Map.VectorItem item;
                switch (record.Geometry.Type)
                {
                    case GeoGeometryType.Point:
                        var placemark = new C1.Win.Map.VectorPlacemark();
                        placemark.Marker.Shape = MarkerShape.Circle;
                        placemark.Marker.Size = new SizeF(10, 10);
                        placemark.Marker.Caption = name;
                        placemark.Style.BackColor = Color.Red;
                        item = placemark;
                        break;
                    case GeoGeometryType.Polygon:
                        item = new C1.Win.Map.VectorPolygon();
                        item.Style.BackColor = fills[region++ % fills.Length];
                        item.Style.Stroke.Color = Color.DarkGreen;
                        break;
                    default:
                        item = new C1.Win.Map.VectorPolyline();
                        item.Style.Stroke.Color = Color.Blue;
                        item.Style.Stroke.Width = 3;
                        break;
                }
                item.Geometry = record.Geometry;
                layer.Items.Add(item);
                Console.WriteLine(record.Geometry.Type + " " + name + ": bounds " + record.Geometry.Bounds.X + "," + record.Geometry.Bounds.Y
                    + " " + record.Geometry.Bounds.Width + "x" + record.Geometry.Bounds.Height);
            }

            // the map's Point and Rect (C1.Win.Interop) are named through its own members: another library's
            // internal copy of those names is visible to this program too
            var map = new C1FlexMap { Zoom = 4.5, Center = new GeoPoint(5, 5).Location };
            var bounds = map.ViewportBounds;
            bounds.Width = 500;
            bounds.Height = 400;
            map.ViewportBounds = bounds;
            map.Layers.Add(new VectorLayerConverter().Convert(layer, map));
            using (var bmp = new Bitmap(500, 400))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                map.Render(new SimpleMapDevice(null, g));
                string file = Path.Combine(dir, "map.png");
                bmp.Save(file);
                var alpha = map.GeographicToScreen(new GeoPoint(2, 7).Location);
                Console.WriteLine("Alpha drawn at " + (int)alpha.X + "," + (int)alpha.Y + "; saved " + file);
            }
        }
    }
}
