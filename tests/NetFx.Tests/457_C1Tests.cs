using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using WkCoder = C1.FlexMap.WkCoder;
using GeoGeometryType = C1.FlexMap.GeoGeometryType;
using C1.Win.Map;
using C1.Win.Map.Design;
using Xunit;

namespace NetFx.Tests
{
    // 457_C1: the map's design assembly (C1.Win.Map.4.Design), over the map that 148_C1 builds
    public class MapDesignTests
    {
        // KML colours are aabbggrr: ff0000ff is opaque red, ff00ff00 opaque green
        const string Kml = @"<kml xmlns=""http://www.opengis.net/kml/2.2""><Document>
            <Style id=""field""><PolyStyle><color>ff0000ff</color></PolyStyle><LineStyle><color>ff00ff00</color></LineStyle></Style>
            <Placemark><name>Town</name><Point><coordinates>5.5,3</coordinates></Point></Placemark>
            <Placemark><name>Field</name><styleUrl>#field</styleUrl><Polygon><outerBoundaryIs><LinearRing>
              <coordinates>0,0 10,0 10,10 0,10 0,0</coordinates></LinearRing></outerBoundaryIs></Polygon></Placemark>
            <Placemark><name>Road</name><LineString><coordinates>0,0 2,4 6,1</coordinates></LineString></Placemark>
            </Document></kml>";

        [Fact]
        public void TheDesignersVectorFileVerbTurnsAKmlFileIntoVectorItemsWithTheirNamesAndColours()
        {
            // the verb asks for the file in an open-file dialog, then reads it as this step does
            string path = Path.Combine(Path.GetTempPath(), "k23_map_" + Guid.NewGuid().ToString("N") + ".kml");
            File.WriteAllText(path, Kml);
            try
            {
                var load = typeof(Designer).GetMethod("LoadKmlFile", BindingFlags.Instance | BindingFlags.NonPublic);
                var items = ((IEnumerable<VectorItem>)load.Invoke(new Designer(), new object[] { path })).ToList();

                var town = Assert.IsType<VectorPlacemark>(items[0]);
                Assert.Equal("Town", town.Marker.Caption);
                var field = Assert.IsType<VectorPolygon>(items[1]);
                Assert.Equal("Field", field.Tag);
                Assert.Equal(Color.FromArgb(255, 255, 0, 0), field.Style.BackColor);
                Assert.Equal(Color.FromArgb(255, 0, 255, 0), field.Style.Stroke.Color);
                Assert.IsType<VectorPolyline>(items[2]);

                // each item keeps its geometry as well-known binary
                var square = WkCoder.FromBase64String(field.GeometryData);
                Assert.Equal(GeoGeometryType.Polygon, square.Type);
                Assert.Equal(10, square.Bounds.Width);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
