/*
 * Chooses between the tall-table and wide-table legend layouts on each call. A box narrower than
 * it is tall uses the tall table, and any other box, including a square, uses the wide table. Both
 * layouts are created on first use and cached. Measure chooses from the constraints and Arrange
 * from the bounds size, so the two can pick different layouts when the aspect differs.
 */
using C1.Win.Interop;
using System;
using System.Collections.Generic;

namespace C1.FlexMap
{
    internal class MapLegendAutoTableLayout : IMapLegendLayout
    {
        private readonly MapLegend _legend;
        private readonly IEnumerable<MapLegendRow> _legendRows;
        private MapLegendWideTableLayout _wideTable;
        private MapLegendTallTableLayout _tallTable;

        public MapLegendAutoTableLayout(MapLegend legend, IEnumerable<MapLegendRow> legendRows)
        {
            // Both arguments are required because they are passed on to whichever table layout
            // gets created.
            if (legend == null)
                throw new ArgumentNullException("legend");
            if (legendRows == null)
                throw new ArgumentNullException("legendRows");
            _legend = legend;
            _legendRows = legendRows;
        }

        public Size Measure(IMapDevice device, Size constraints, out bool isFit)
        {
            var layout = GetActualLayout(constraints);
            return layout.Measure(device, constraints, out isFit);
        }

        public void Arrange(IMapDevice device, Rect bounds, out bool isFit)
        {
            var layout = GetActualLayout(new Size(bounds.Width, bounds.Height));
            layout.Arrange(device, bounds, out isFit);
        }

        private IMapLegendLayout WideTableLayout
        {
            get { return _wideTable ?? (_wideTable = new MapLegendWideTableLayout(_legend, _legendRows)); }
        }

        private IMapLegendLayout TallTableLayout
        {
            get { return _tallTable ?? (_tallTable = new MapLegendTallTableLayout(_legend, _legendRows)); }
        }

        private IMapLegendLayout GetActualLayout(Size legendSize)
        {
            return legendSize.Width < legendSize.Height ? TallTableLayout : WideTableLayout;
        }
    }
}
