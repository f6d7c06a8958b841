using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Map;
using C1.Win.Map.Design;

namespace Examples
{
    /// <summary>
    /// 457_C1 (C1.Win.Map.4.Design): a DesignSurface plays Visual Studio's part; its host meets C1Map's licence
    /// check, which refuses. The map designer's "load vector file" verb asks for a file in an open-file dialog and
    /// reads it: that step is run on a KML file (args[0], else a small sample written to the temp folder), whose
    /// placemarks become a vector layer's placemarks, polylines and polygons with their names and KML colours.
    /// </summary>
    public static class MapDesign
    {
        const string Kml = @"<kml xmlns=""http://www.opengis.net/kml/2.2""><Document>
            <Style id=""field""><PolyStyle><color>ff0000ff</color></PolyStyle><LineStyle><color>ff00ff00</color></LineStyle></Style>
            <Placemark><name>Town</name><Point><coordinates>5.5,3</coordinates></Point></Placemark>
            <Placemark><name>Field</name><styleUrl>#field</styleUrl><Polygon><outerBoundaryIs><LinearRing>
              <coordinates>0,0 10,0 10,10 0,10 0,0</coordinates></LinearRing></outerBoundaryIs></Polygon></Placemark>
            <Placemark><name>Road</name><LineString><coordinates>0,0 2,4 6,1</coordinates></LineString></Placemark>
            </Document></kml>";

        public static void Run(string[] args)
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(UserControl));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                try
                {
                    host.CreateComponent(typeof(C1Map));
                }
                catch (Exception e)
                {
                    Console.WriteLine("the designer host's C1Map refused: " + (e.InnerException ?? e).Message);
                }
            }

            string path = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "mapdesign.kml");
            if (args.Length == 0)
                File.WriteAllText(path, Kml);
            var load = typeof(Designer).GetMethod("LoadKmlFile", BindingFlags.Instance | BindingFlags.NonPublic);
            var layer = new VectorLayer { Name = Path.GetFileName(path) };
            foreach (VectorItem item in (IEnumerable<VectorItem>)load.Invoke(new Designer(), new object[] { path }))
            {
                layer.Items.Add(item);
                Console.WriteLine(item.GetType().Name + " " + item.Tag + ": fill " + item.Style.BackColor + ", stroke " + item.Style.Stroke.Color);
            }
            Console.WriteLine("layer " + layer.Name + " holds " + layer.Items.Count + " items");
        }
    }
}
