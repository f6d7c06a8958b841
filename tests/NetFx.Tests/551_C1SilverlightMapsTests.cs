using System;
using System.Collections.Generic;
using System.Windows;
using C1.Silverlight.Maps;
using C1.WPF.Maps;
using Xunit;

namespace NetFx.Tests
{
    // C1.Silverlight.Maps: the map's coordinate converter (a point's X is the longitude, Y the latitude) reads and
    // writes the three formats of its legend.
    public class C1SilverlightMapsTests
    {
        [Fact]
        public void LongLatConverterReadsAllThreeFormatsAndWritesThemBack()
        {
            var conv = new LongLatConverter();
            var p = (Point)conv.ConvertFromString("41.141, 1.124");
            Assert.Equal(1.124, p.X, 6);
            Assert.Equal(41.141, p.Y, 6);

            var dm = (Point)conv.ConvertFromString("41°8.460'N 1°7.440'W");
            Assert.Equal(-1.124, dm.X, 6);
            Assert.Equal(41.141, dm.Y, 6);

            var dms = (Point)conv.ConvertFromString("41°8'27.6\"S 1°7'26.4\"E");
            Assert.Equal(1.124, dms.X, 6);
            Assert.Equal(-41.141, dms.Y, 6);

            conv.Format = LongLatFormat.DegreesMinutes;
            Assert.Equal("41°8.460'N 1°7.440'W", conv.ConvertToString(new Point(-1.124, 41.141)));
            conv.Format = LongLatFormat.DegreesMinutesSeconds;
            Assert.Equal("41°8'27.60\"S 1°7'26.40\"E", conv.ConvertToString(new Point(1.124, -41.141)));
            conv.Format = LongLatFormat.SignedDegrees;
            Assert.Equal("41.141, 1.124", conv.ConvertTo(null, null, new Point(1.124, 41.141), typeof(string)));
        }

        [Fact]
        public void LongLatConverterRefusesUnknownTextAndTypes()
        {
            var conv = new LongLatConverter();
            Assert.Throws<NotSupportedException>(() => conv.ConvertFromString("north pole"));
            Assert.Throws<NotSupportedException>(() => conv.ConvertToString("41, 1"));
            Assert.Throws<NotSupportedException>(() => conv.ConvertFrom(null, null, 41.0));
        }

        // The quad-tree tile source under the road map's source (whose keyless tiles it addresses; the road source
        // itself asks WPF's Application, which Mono lacks): a tile's image address holds its quad key and, for the
        // server, the place of the key's last digit in the source's code.
        private class RoadTiles : QuadTreeTileSource
        {
            public RoadTiles() : base("http://ecn.t{0}.tiles.virtualearth.net/tiles/r{1}.png?g=1769", "0213", 1 << 27, 1 << 8)
            {
            }

            public List<object> Tiles(int level, int x, int y)
            {
                var sources = new List<object>();
                GetTileLayers(level, x, y, sources);
                return sources;
            }
        }

        [Fact]
        public void RoadSourceAddressesATileByItsQuadKey()
        {
            var tiles = new RoadTiles().Tiles(10, 1, 2);
            Assert.Equal(new Uri("http://ecn.t2.tiles.virtualearth.net/tiles/r21.png?g=1769"), Assert.Single(tiles));
        }

        [Fact]
        public void RoadSourceGivesNoTileUpToLevelEight()
        {
            Assert.Empty(new RoadTiles().Tiles(8, 0, 0));
        }

        // The map control's default projection (as C1Maps makes it): the world fills 0..1, north up, latitudes held
        // within the map's limits, and unprojecting gives the point back.
        [Fact]
        public void MapProjectionFillsTheUnitSquareAndGoesBack()
        {
            var projection = new MercatorProjection(1 / (2 * Math.PI), -1 / (2 * Math.PI), 0.5, 0.5);
            Assert.Equal(new Point(0.5, 0.5), projection.Project(new Point(0, 0)));
            Assert.Equal(1, projection.Project(new Point(180, 0)).X, 9);
            Assert.Equal(0, projection.Project(new Point(-10, C1Maps.MaxLatValue)).Y, 6);
            Assert.Equal(projection.Project(new Point(20, C1Maps.MinLatValue)), projection.Project(new Point(20, -90)));
            var back = projection.Unproject(projection.Project(new Point(-73.98, 40.75)));
            Assert.Equal(-73.98, back.X, 9);
            Assert.Equal(40.75, back.Y, 9);
        }

        // The tiles the map's tile image shows for a viewport (origin and width in the projected 0..1 units, as the
        // tiles layer sets them): the level nearest the zoom, each tile placed and scaled on the screen.
        [Fact]
        public void TileImageShowsTheTilesOfTheViewportAtItsZoom()
        {
            var world = MultiScaleTiles.GetVisible(new Point(), 1, 512, 512, 256, 256);
            Assert.Equal(4, world.Count);
            Assert.Equal(new Rect(256, 256, 256, 256), world[Tuple.Create(0, 1, 1)]);

            // zoom 2 (a quarter of the world across 512 pixels), panned half a tile right of the middle
            var zoomed = MultiScaleTiles.GetVisible(new Point(0.5 + 128.0 / 2048, 0.5), 0.25, 512, 256, 256, 256);
            Assert.Equal(new[] { Tuple.Create(2, 4, 4), Tuple.Create(2, 5, 4), Tuple.Create(2, 6, 4) }, zoomed.Keys);
            Assert.Equal(new Rect(-128, 0, 256, 256), zoomed[Tuple.Create(2, 4, 4)]);

            // between levels the nearer level is stretched: zoom 2.4 draws level 2 tiles 2^0.4 times larger
            var between = MultiScaleTiles.GetVisible(new Point(), 0.25 / Math.Pow(2, 0.4), 512, 256, 256, 256);
            Assert.Equal(256 * Math.Pow(2, 0.4), between[Tuple.Create(2, 0, 0)].Width, 9);
            Assert.DoesNotContain(Tuple.Create(2, 2, 0), between.Keys);
        }
    }
}
