/*
 * Builds UI Automation peers for a grid panel. Each panel peer keeps a cache of row peers built
 * from the panel's rows by a selector, and reports as children only the rows in the panel's
 * current view range. Cache events dispose unloaded row peers and reset the children cache. Scroll
 * changes go to the cached row peers first, then reset the children. The panel's screen rectangle
 * comes from global cell offsets.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using C1.DataCollection;
using System.Collections.Generic;

namespace C1.WPF.Grid.Automation
{
    /// <summary>
    /// Adds no behavior to the base peer for its owner element.
    /// </summary>
    public class GridCellViewAutomationPeer : FrameworkElementAutomationPeer
    {
        public GridCellViewAutomationPeer(FrameworkElement owner) : base(owner)
        {

        }
    }

    public class GridPanelPeer : GridVirtualAutomationPeer, IDisposable
    {
        /// <summary>
        /// Row peers, indexed by the row's position in the panel's Rows.
        /// </summary>
        private C1CacheDataCollection<GridRowAutomationPeer> _rows;

        public GridPanelPeer(FlexGridAutomationPeer gridPeer, GridPanel panel)
        {
            GridPeer = gridPeer;
            Panel = panel;
            // The selector ignores the index and gives each row peer this panel as its parent.
            _rows = new C1CacheDataCollection<GridRowAutomationPeer>(new C1SelectDataCollection<GridRow, GridRowAutomationPeer>(panel.Rows, (index, row) =>
            {
                return new GridRowAutomationPeer(this, row);
            }));
            // Without these handlers, unloaded row peers would stay undisposed and the children
            // list would go stale after row changes.
            _rows.ItemUnloaded += OnRowUnloaded;
            _rows.CollectionChanged += OnRowsChanged;
        }

        /// <summary>
        /// The cache event handlers are detached here and cached row peers are disposed.
        /// </summary>
        public void Dispose()
        {
            _rows.ItemUnloaded -= OnRowUnloaded;
            _rows.CollectionChanged -= OnRowsChanged;
            // Only peers still cached are disposed here, because unloaded ones were already
            // disposed by OnRowUnloaded.
            foreach (var item in _rows.GetCachedItems())
            {
                item.Item.Dispose();
            }
        }

        private void OnRowUnloaded(object sender, CacheDataCollectionItemEventArgs<GridRowAutomationPeer> e)
        {
            e.Item.Dispose();
        }

        public FlexGridAutomationPeer GridPeer { get; }
        public GridPanel Panel { get; }

        /// <summary>
        /// True for any cell type other than Cell.
        /// </summary>
        public bool IsHeader => Panel.CellType != GridCellType.Cell;

        /// <summary>
        /// The panel exposes no control patterns.
        /// </summary>
        public override object GetPattern(PatternInterface patternInterface)
        {
            return null;
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Pane;
        }

        internal void OnScrollChanged()
        {
            // Row peers are updated before the children cache is reset, so the next children query
            // sees their new state.
            foreach(var item in _rows.GetCachedItems())
            {
                item.Item.OnScrollChanged();
            }
            ResetChildrenCache();
        }

        protected override List<AutomationPeer> GetChildrenCore()
        {
            var list = new List<AutomationPeer>();
            // The result is an empty list when there is no view range or no rows.
            if (Panel.ViewRange != null && _rows.Count > 0)
            {
                foreach(var row in Panel.ViewRange.Rows)
                {
                    // Each row index in the view range picks its peer from the cache.
                    list.Add(_rows[row]);
                }
            }
            return list;
        }

        protected override string GetNameCore()
        {
            return "";
        }

        protected override string GetClassNameCore()
        {
            return "GridPanel";
        }

        protected override AutomationOrientation GetOrientationCore()
        {
            return AutomationOrientation.Vertical;
        }

        protected override bool IsOffscreenCore()
        {
            return false;
        }

        protected override Rect GetBoundingRectangleCore()
        {
            var gridRect = GridPeer.GetBoundingRectangle();
            var grid = GridPeer.Grid;
            var factory = grid.CellFactory;
            var range = factory.ConvertToGlobalRange(Panel.CellType, Panel.DisplayRange);
            // Offsets of the first row and column in the global range give the top-left corner.
            var topLeft = new Point(factory.GetColumnOffset(0, range.Column), factory.GetRowOffset(0, range.Row));
            // Uses the index just past the range: a range starting at column 2 that spans 3
            // columns ends at the offset of column 5.
            var bottomRight = new Point(factory.GetColumnOffset(0, range.Column + range.ColumnsCount), factory.GetRowOffset(0, range.Row + range.RowsCount));
            var screenTopLeft = grid.ConvertToScreenPoint(topLeft);
            var screenBottomRight = grid.ConvertToScreenPoint(bottomRight);
            var panelScreenRect = new Rect(screenTopLeft.X, screenTopLeft.Y, screenBottomRight.X - screenTopLeft.X, screenBottomRight.Y - screenTopLeft.Y);
            // The panel rectangle is shifted by the grid's bounding rectangle origin.
            return new Rect(gridRect.Left + panelScreenRect.Left, gridRect.Top + panelScreenRect.Top, panelScreenRect.Width, panelScreenRect.Height);
        }

        internal GridCellAutomationPeer GetCellPeer(int row, int column)
        {
            // The row index picks the row peer, and that peer looks up the column.
            return _rows[row].GetCellPeer(column);
        }

        internal GridRowAutomationPeer GetRowPeer(int row)
        {
            return _rows[row];
        }

        private void OnRowsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any change in the row cache resets the children.
            ResetChildrenCache();
        }
    }
}
