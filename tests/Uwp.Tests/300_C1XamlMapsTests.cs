using System;
using C1.Xaml.Maps;
using Xunit;

public class C1XamlMapsTests
{
    // The map asks its tile source for the address of each tile (level, column, row); the Virtual Earth source
    // turns the position into a quad key (one digit a level, the first eight levels skipped) and fills its format.
    [Fact]
    public void TileSourceAddressesTileByQuadKey()
    {
        var source = new VirtualEarthRoadSource();
        source.Initialize();
        // level 11 -> 3 digits; x = 101, y = 011 in binary: indices 2, 1, 3 of "0213" -> "123"; server = index of '3'
        Assert.Equal(new Uri("http://ecn.t3.tiles.virtualearth.net/tiles/r123.png?g=1769"), source.InternalGetTileLayers(11, 5, 3));
    }

    [Fact]
    public void NoTileAtOrBelowLevelEight()
    {
        var source = new VirtualEarthAerialSource();
        Assert.Null(source.InternalGetTileLayers(8, 0, 0));
        Assert.Equal(new Uri("http://ecn.t0.tiles.virtualearth.net/tiles/a0.png?g=1769"), source.InternalGetTileLayers(9, 0, 0));
        Assert.Equal(string.Empty, QuadTreeTileSource.QuadTreeCodify(0, 1, 1, "0213"));
    }
}
