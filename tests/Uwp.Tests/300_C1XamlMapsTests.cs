using System;
using C1.Xaml.Maps;
using Windows.Foundation;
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

    // The map waits for its tile source's InitializeCompleted; a source without a key has no metadata to fetch and
    // reports completion once.
    [Fact]
    public void TileSourceCompletesInitializationOnce()
    {
        var source = new VirtualEarthRoadSource();
        int completed = 0;
        source.InitializeCompleted += (s, e) => completed++;
        source.Initialize();
        Assert.Equal(1, completed);
    }

    [Fact]
    public void NoTileAtOrBelowLevelEight()
    {
        var source = new VirtualEarthAerialSource();
        Assert.Null(source.InternalGetTileLayers(8, 0, 0));
        Assert.Equal(new Uri("http://ecn.t0.tiles.virtualearth.net/tiles/a0.png?g=1769"), source.InternalGetTileLayers(9, 0, 0));
        Assert.Equal(string.Empty, QuadTreeTileSource.QuadTreeCodify(0, 1, 1, "0213"));
    }

    // The map's default projection (as C1Maps's defaults make it): the world fills 0..1, north up, latitudes held
    // within the map's limits; unprojecting gives the point back (to WinRT's single-precision Point).
    [Fact]
    public void MapProjectionFillsTheUnitSquareAndGoesBack()
    {
        var projection = new MercatorProjection(1 / (2 * Math.PI), -1 / (2 * Math.PI), 0.5, 0.5);
        Assert.Equal(new Point(0.5, 0.5), projection.Project(new Point(0, 0)));
        Assert.Equal(0, projection.Project(new Point(0, 90)).Y, 6);
        var back = projection.Unproject(projection.Project(new Point(139.69, 35.69)));
        Assert.Equal(139.69, back.X, 3);
        Assert.Equal(35.69, back.Y, 3);
    }

    // The tiles the tiles layer's image shows for the viewport the layer gives it: at zoom 1 (half the world across
    // 512 pixels) the level-1 tiles from the viewport's corner on, the first one half off the screen.
    [Fact]
    public void TileImageShowsTheTilesOfTheViewport()
    {
        var tiles = MultiScaleTiles.GetVisible(new Point(0.125, 0.25), 0.5, 512, 256, 256, 256);
        Assert.Equal(new[] { Tuple.Create(1, 0, 1), Tuple.Create(1, 1, 1), Tuple.Create(1, 2, 1) }, tiles.Keys);
        Assert.Equal(new Rect(-128, 0, 256, 256), tiles[Tuple.Create(1, 0, 1)]);
    }
}
