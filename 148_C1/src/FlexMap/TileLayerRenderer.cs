/*
 * Renders a tile layer by working out which tiles cover the viewport at the current zoom and
 * passing them all to the device in one call. Render first sets the tile zoom, scale and logical
 * center in fields, which the helpers then read, so those helpers are only meaningful during
 * Render.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using C1.Win.Interop;

namespace C1.FlexMap
{
    internal class TileLayerRenderer : IMapLayerRenderer
    {
        private readonly TileLayer _layer;
        private readonly C1FlexMap _map;
        private double _tileScale;
        private int _baseZoom;
        private double _targetZoom;
        private Point _center;

        public TileLayerRenderer(TileLayer layer)
        {
            _map = layer.ParentMap;
            _layer = layer;
        }

        /// <summary>
        /// Tile positions are recomputed on every Render, so there is nothing to invalidate.
        /// </summary>
        public void SetFullRepaint() {
        }

        public void Render(IMapDevice device)
        {
            _targetZoom = _map.Zoom + 1;
            // Tiles are fetched at the whole zoom level nearest to Zoom + 1 and stretched by the
            // remainder; e.g. Zoom 2.3 gives target 3.3, base 3 and scale 2^0.3 ≈ 1.23. Math.Round
            // rounds halves to even, so 2.5 becomes 2.
            _baseZoom = (int)Math.Round(_targetZoom);
            _tileScale = GetTileScale(_baseZoom, _targetZoom);
            _center = _map.GeographicToLogic(_map.Center);

            device.ResetLayer(_layer);
            TileItem leftTopItem = GetLeftTopTileItem();
            Size viewSize = GetViewSize();
            Size tileSize = GetTileSize();
            double maxTileCount = GetMaxTileCount();
            double maxScreenColCount = maxTileCount - leftTopItem.Col;
            double maxScreenRowCount = maxTileCount - leftTopItem.Row;
            // Columns run from the first tile's left edge to the viewport's right edge; e.g. a
            // view 800 wide, a first tile 50 left of the viewport and tiles 256 wide give
            // ceil(850/256) = 4.
            double totalColCount = Math.Ceiling((viewSize.Width - (leftTopItem.Bounds.X - _map.ViewportBounds.Left)) / tileSize.Width);
            if (!_map.HorizontalLoop)
                totalColCount = Math.Min(maxScreenColCount, totalColCount);
            // Rows are always capped at the last tile row, since only horizontal wrapping exists.
            double totalRowCount = Math.Min(maxScreenRowCount, Math.Ceiling((viewSize.Height - (leftTopItem.Bounds.Y - _map.ViewportBounds.Top)) / tileSize.Height));
            var tiles = new List<TileItem>();
            for (int row = leftTopItem.Row; row < leftTopItem.Row + totalRowCount; row++)
            {
                for (int col = leftTopItem.Col; col < leftTopItem.Col + totalColCount; col++)
                {
                    double x = leftTopItem.Bounds.X + tileSize.Width * (col - leftTopItem.Col);
                    double y = leftTopItem.Bounds.Y + tileSize.Height * (row - leftTopItem.Row);

                    string uri;
                    object img;
                    // With horizontal looping, col can be negative or past the tile count, and it
                    // is passed to the tile source unchanged.
                    _layer.TileSource.GetTile(_baseZoom, col, row, out uri, out img);

                    var tile = new TileItem
                        {
                            Col = col,
                            Row = row,
                            Bounds = new Rect(new Point(x, y), tileSize),
                            ZoomLevel = _baseZoom,
                            Uri = uri,
                            Image = img,
                        };
                    tiles.Add(tile);
                }
            }

            device.RenderTiles(tiles);
        }

        public void Dispose()
        {
        }

        private TileItem GetLeftTopTileItem()
        {
            double maxTileCount = GetMaxTileCount();
            // Scaling the logical center by the tile count makes its integer part the center tile
            // index and its fraction the position inside that tile.
            var centerInMeters = new Point(_center.X * maxTileCount, _center.Y * maxTileCount);
            Size tileSize = GetTileSize();
            int row = (int)Math.Floor(centerInMeters.Y);
            int col = (int)Math.Floor(centerInMeters.X);
            Point startPoint = GetViewCenter();
            // Moves from the view center back to the top-left corner of the center tile on screen.
            startPoint.Offset(-(centerInMeters.X % 1) * tileSize.Width, -(centerInMeters.Y % 1) * tileSize.Height);

            // Steps one tile at a time until the tile's edge is at or before screen 0. Without
            // horizontal looping, columns stop at 0; rows always stop at 0.
            while ((_map.HorizontalLoop || col > 0) && startPoint.X > 0)
            {
                col -= 1;
                startPoint.X -= tileSize.Width;
            }

            while (row > 0 && startPoint.Y > 0)
            {
                row -= 1;
                startPoint.Y -= tileSize.Height;
            }

            return new TileItem
            {
                Col = col,
                Row = row,
                Bounds = new Rect(startPoint, tileSize),
                ZoomLevel = _baseZoom,
            };
        }

        private double GetTileScale(double baseZoom, double targetZoom)
        {
            return Math.Pow(2, targetZoom - baseZoom);
        }

        private Size GetTileSize()
        {
            return new Size(_layer.TileSource.TileWidth * _tileScale, _layer.TileSource.TileHeight * _tileScale);
        }

        private double GetMaxTileCount()
        {
            return Math.Pow(2, _baseZoom);
        }

        private Size GetViewSize()
        {
            return _map.ViewportBounds.Size;
        }

        private Point GetViewCenter()
        {
            Size viewSize = GetViewSize();
            return new Point(_map.ViewportBounds.Left + viewSize.Width / 2, _map.ViewportBounds.Top + viewSize.Height / 2);
        }
    }
}
