/*
 * Keeps a layer's vector items in step with the map view by splitting logical map space into tiles
 * of the slice that suits the current zoom. UpdateTiles lists the tiles covering the visible area,
 * drops tiles no longer visible and requests items for new ones from the owner's ItemsSource.
 * Loaded tiles persist in _quadItemsList between calls. Both item collections are then rebuilt
 * from the kept tiles.
 */
using C1.Win.Map;
using System;
using System.Collections.Generic;
using System.Linq;
using C1.FlexMap;
using C1.Win.Interop;

internal class VectorTileLoader
{
    /// <summary>
    /// Equality uses the slice reference and the indices, not Items, so set operations match tiles
    /// whatever they hold.
    /// </summary>
    internal class TileKey
    {
        public MapSlice Slice { get; set; }
        public int LatIndex { get; set; }
        public int LongIndex { get; set; }
        public IList<C1.Win.Map.VectorItem> Items { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as TileKey;
            return other != null && ReferenceEquals(other.Slice, Slice) && other.LatIndex == LatIndex && other.LongIndex == LongIndex;
        }

        public override int GetHashCode()
        {
            return LatIndex.GetHashCode() ^ LongIndex.GetHashCode() ^ Slice.GetHashCode();
        }
    }

    private readonly VirtualLayer _owner;
    private readonly IList<MapSlice> _orderedSlices;

    public VectorTileLoader(VirtualLayer owner)
    {
        _owner = owner;
        // Sorted finest first, so the first slice with Zoom at or below the map zoom is the finest
        // usable one.
        _orderedSlices = _owner.Slices.OrderByDescending(s => s.Zoom).ToList();
    }

    private IList<TileKey> _quadItemsList = new List<TileKey>();

    public bool UpdateTiles(C1FlexMap map, C1.FlexMap.VectorLayer vectorLayer)
    {
        var mapControl = map;

        if (_owner.ItemsSource == null)
        {
            return false;
        }
        var currentSlice = _orderedSlices.FirstOrDefault(s => s.Zoom <= mapControl.Zoom);
        if (currentSlice == null)
        {
            return false;
        }
        var currentSliceIndex = _orderedSlices.IndexOf(currentSlice);
        // With slice zooms 2, 5 and 8 and map zoom 6, the current slice is 5 and nextZoom is 8.
        var nextZoom = currentSliceIndex > 0 ? _orderedSlices[currentSliceIndex - 1].Zoom : mapControl.MaxZoom;

        GetVisibleArea(mapControl, out var leftTop, out var rightBottom);
        var areaQuads = new List<TileKey>();
        // With LongSlices 4 and X from 0.3 to 0.6, i runs 1 to 2, because 1.2 truncates to 1 and
        // the loop runs while i < 2.4.
        for (int i = (int)(leftTop.X * currentSlice.LongSlices); i < rightBottom.X * currentSlice.LongSlices; i++)
        {
            for (int j = (int)(leftTop.Y * currentSlice.LatSlices); j < rightBottom.Y * currentSlice.LatSlices; j ++)
            {
                areaQuads.Add(new TileKey()
                {
                    Slice = currentSlice,
                    LongIndex = i,
                    LatIndex = j,
                });
            }
        }

        var quadsToRemove = _quadItemsList.Except(areaQuads).ToArray();
        var quadsToRequest = areaQuads.Except(_quadItemsList).ToArray();
        if (!quadsToRemove.Any() && !quadsToRequest.Any())
        {
            return false;
        }

        // Intersect keeps the stored keys with their loaded items, and new keys are appended.
        _quadItemsList = _quadItemsList.Intersect(areaQuads).Concat(quadsToRequest).ToList();

        foreach (var ql in quadsToRequest)
        {
            // Logical Y grows downward, so the first corner is the tile's lower-left and the
            // second its upper-right.
            var items = _owner.ItemsSource.Request(currentSlice.Zoom, nextZoom,
                mapControl.LogicToGeographic(new Point((double)ql.LongIndex / currentSlice.LongSlices, (double)(ql.LatIndex+1) / currentSlice.LatSlices)),
                mapControl.LogicToGeographic(new Point((double)(ql.LongIndex+1) / currentSlice.LongSlices, (double)ql.LatIndex / currentSlice.LatSlices))
            );
            if (items != null)
            {
                // A tile whose request returns null keeps Items null and adds nothing below.
                var quadToUpdate = _quadItemsList.FirstOrDefault(q => ql.Equals(q));
                if (quadToUpdate != null)
                {
                    quadToUpdate.Items = items.ToList();
                }
            }
        }

        ((VectorLayerBase)_owner).ItemCollection.Clear();
        vectorLayer.Items.Clear();
        foreach (var quad in _quadItemsList)
        {
            if (quad.Items != null)
            {
                foreach (var sliceVectorItem in quad.Items)
                {
                    ((VectorLayerBase)_owner).ItemCollection.Add(sliceVectorItem);
                    // Items that fail conversion stay in the owner's collection but not in the
                    // vector layer.
                    var temp = VectorItemConverterBase.ToVectorItem(sliceVectorItem, _owner);
                    if (temp != null)
                    {
                        vectorLayer.Items.Add(temp);
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Each corner is clamped to [0,1], so tile indices stay within the slice counts.
    /// </summary>
    private void GetVisibleArea(C1FlexMap map, out Point leftTop, out Point rightBottomPoint)
    {
        leftTop = map.ScreenToLogic(new Point(0, 0));
        rightBottomPoint = map.ScreenToLogic(new Point(map.ViewportBounds.Width, map.ViewportBounds.Height));

        leftTop.X = Math.Min(1, Math.Max(0, leftTop.X));
        rightBottomPoint.X = Math.Min(1, Math.Max(0, rightBottomPoint.X));
        leftTop.Y = Math.Min(1, Math.Max(0, leftTop.Y));
        rightBottomPoint.Y = Math.Min(1, Math.Max(0, rightBottomPoint.Y));
    }

}
