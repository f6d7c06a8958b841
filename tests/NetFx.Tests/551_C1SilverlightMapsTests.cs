using System;
using System.Collections.Generic;
using System.Windows;
using C1.Silverlight.Maps;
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
    }
}
