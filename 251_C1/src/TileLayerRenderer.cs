/*
 * Builds a tile layer from scratch on every Render. It derives an integer tile zoom and a stretch
 * factor from the map zoom, then walks from the centre tile back to the first column and row whose
 * tile starts at or before screen coordinate 0. It asks the tile source for each tile in the grid
 * needed to cover the viewport and hands the list to the device. Nothing is cached between frames,
 * so Invalidate and Dispose have no work.
 */
using C1.FlexMap;
using C1.Win.Interop;
using System;
using System.Collections.Generic;

internal class TileLayerRenderer : LayerRenderer, IDisposable
{
    private readonly TileLayer tileLayer;

    private readonly C1FlexMap map;

    private double tileScale;

    private int tileZoom;

    private double mapZoom;

    private Point logicCenter;

    public TileLayerRenderer(TileLayer tileLayer)
    {
        map = tileLayer.ParentMap;
        this.tileLayer = tileLayer;
    }

    public void Invalidate()
    {
    }

    public void Render(IMapDevice device)
    {
        // Tile zoom is the map zoom plus one, rounded; tileScale stretches tiles to cover the
        // fraction. Example: Zoom 2.3 gives mapZoom 3.3, tileZoom 3 and tileScale 2^0.3 ≈ 1.23, so
        // 256-pixel tiles draw about 315 pixels wide.
        mapZoom = map.Zoom + 1.0;
        tileZoom = (int)Math.Round(mapZoom);
        tileScale = GetTileScale(tileZoom, mapZoom);
        // GetFirstTile multiplies this by the tile count to get a fractional tile position.
        logicCenter = map.GeographicToLogic(map.Center);

        device.ResetLayer(tileLayer);

        var first = GetFirstTile();
        var viewportSize = GetViewportSize();
        var tilesize = GetTileSize();
        double max = GetTileCount();
        // Columns and rows left before the edge of the tile grid; for example, 8 tiles at tileZoom
        // 3 and first column 5 leave 3.
        double viewportCols = max - first.Col;
        double viewportRows = max - first.Row;
        // Tiles needed to span from the first tile's left edge to the viewport's right side,
        // rounded up.
        double numCols = Math.Ceiling((viewportSize.Width - (first.Bounds.X - map.ViewportBounds.Left)) / tilesize.Width);
        // With horizontal looping the column count is not capped, and column indices are passed to
        // the tile source unchanged.
        if (!map.HorizontalLoop)
        {
            numCols = Math.Min(viewportCols, numCols);
        }

        double numRows = Math.Min(viewportRows, Math.Ceiling((viewportSize.Height - (first.Bounds.Y - map.ViewportBounds.Top)) / tilesize.Height));
        var tileItems = new List<TileItem>();
        for (int row = first.Row; row < first.Row + numRows; row++)
        {
            for (int col = first.Col; col < first.Col + numCols; col++)
            {
                double posx = first.Bounds.X + tilesize.Width * (col - first.Col);
                double posy = first.Bounds.Y + tilesize.Height * (row - first.Row);
                string uri;
                object imgtile;
                // The source's URI and image outputs are stored on the tile exactly as returned.
                tileLayer.TileSource.GetTile(tileZoom, col, row, out uri, out imgtile);
                TileItem tile = new TileItem
                {
                    Col = col,
                    Row = row,
                    Bounds = new Rect(new Point(posx, posy), tilesize),
                    ZoomLevel = tileZoom,
                    Uri = uri,
                    Image = imgtile,
                };
                tileItems.Add(tile);
            }
        }
        device.RenderTiles(tileItems);
    }

    public void Dispose()
    {
    }

    private TileItem GetFirstTile()
    {
        double ns = GetTileCount();
        // The integer part of this position is the centre tile, and the fractional part is how far
        // into that tile the map centre lies.
        Point value = new Point(logicCenter.X * ns, logicCenter.Y * ns);
        Size tilesize = GetTileSize();
        int row = (int)Math.Floor(value.Y);
        int col = (int)Math.Floor(value.X);
        Point point4 = GetViewportCenter();
        // Moves from the viewport centre back to the centre tile's top-left corner in screen
        // pixels.
        point4.Offset(0.0 - value.X % 1.0 * tilesize.Width, 0.0 - value.Y % 1.0 * tilesize.Height);
        // Steps one tile left until the tile's left edge is at or below screen X 0; without
        // looping it also stops at column 0. Example: a left edge at 300 with 256-pixel tiles
        // steps twice, to 44 and then -212.
        while (map.HorizontalLoop || col > 0)
        {
            if (point4.X <= 0.0)
            {
                break;
            }
            col--;
            point4.X -= tilesize.Width;
        }
        // Rows never loop, so the upward walk always stops at row 0.
        while (row > 0 && point4.Y > 0.0)
        {
            row--;
            point4.Y -= tilesize.Height;
        }
        return new TileItem
        {
            Col = col,
            Row = row,
            Bounds = new Rect(point4, tilesize),
            ZoomLevel = tileZoom
        };
    }

    private double GetTileScale(double requestedTileZoom, double mapZoom)
    {
        // 2 raised to the gap between map and tile zoom; because tileZoom is mapZoom rounded, this
        // stays between about 0.71 and 1.41.
        return Math.Pow(2.0, mapZoom - requestedTileZoom);
    }

    private Size GetTileSize()
    {
        return new Size(tileLayer.TileSource.TileWidth * tileScale, tileLayer.TileSource.TileHeight * tileScale);
    }

    private double GetTileCount()
    {
        return Math.Pow(2.0, tileZoom);
    }

    private Size GetViewportSize()
    {
        return map.ViewportBounds.Size;
    }

    private Point GetViewportCenter()
    {
        Size viewportSize = GetViewportSize();
        return new Point(map.ViewportBounds.Left + viewportSize.Width / 2.0, map.ViewportBounds.Top + viewportSize.Height / 2.0);
    }
}
