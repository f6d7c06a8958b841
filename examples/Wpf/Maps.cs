using System.Windows;
using C1.Silverlight.Maps;

namespace Examples
{
    /// <summary>
    /// 551_C1SilverlightMaps with 495_C1WPFMaps's layers: the map control over the Virtual Earth road tiles, centred
    /// and zoomed on a city; the window's title follows the zoom and the tiles still loading. Its default style (the
    /// Layers, Tiles and Tools parts) comes with the WPF default styles.
    /// </summary>
    public static class Maps
    {
        public static void Run(string[] args)
        {
            var map = new C1Maps { Source = new VirtualEarthRoadSource(), Center = new Point(2.35, 48.86), TargetZoom = 11 };
            var window = new Window { Title = "C1Maps", Content = map, Width = 800, Height = 600 };
            map.ZoomChanged += (s, e) => window.Title = "C1Maps, zoom " + e.NewValue.ToString("0.0");
            map.TilesLoadProgress += (s, e) => window.Title = "C1Maps, " + e.TilesRemaining + " tiles loading";
            new Application().Run(window);
        }
    }
}
