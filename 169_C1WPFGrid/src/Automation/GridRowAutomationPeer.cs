/*
 * Exposes one grid row to UI Automation, with a peer for each of the panel's columns as its
 * children. The control type, name and supported patterns depend on three things: whether the
 * panel holds headers, whether the row is a grouping row, and whether the grid has an ItemsSource.
 * The child list, offscreen state and bounds come from the current view range, scroll position and
 * zoom. The children cache is reset whenever the cell collection changes or OnScrollChanged is
 * called. Dispose removes the handler the constructor attaches.
 */
using System.Collections.Generic;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using C1.WPF.Core;

namespace C1.WPF.Grid.Automation
{
    /// <summary>
    /// Exposes <see cref="GridRow"/> to UI Automation.
    /// </summary>
    public class GridRowAutomationPeer : GridVirtualAutomationPeer, IScrollItemProvider, ISelectionItemProvider, System.IDisposable
    {
        /// <summary>
        /// Creates <see cref="GridRowAutomationPeer"/> instance.
        /// </summary>
        public GridRowAutomationPeer(GridPanelPeer panelPeer, GridRow row)
        {
            PanelPeer = panelPeer;
            Panel = panelPeer.Panel;
            _row = row;
            // Projects Panel.Columns into cell peers through a cache collection, and each cell
            // peer gets this row peer, the panel's CellType, the row and its column.
            _cells = new C1.DataCollection.C1CacheDataCollection<GridCellAutomationPeer>(
                new C1.DataCollection.C1SelectDataCollection<GridColumn, GridCellAutomationPeer>(Panel.Columns, (index, column) =>
                        {
                            return new GridCellAutomationPeer(this, Panel.CellType, row, column);
                        }
                    )
                );
            // Column changes reset the children cache, and Dispose detaches this handler.
            _cells.CollectionChanged += OnCellsChanged;
        }

        #region IDisposable Support
        public void Dispose()
        {
            _cells.CollectionChanged -= OnCellsChanged;
        }
        #endregion

        //---------------------------------------------------------------
        #region object model

        /// <summary>
        /// Gets the <see cref="GridPanelPeer"/> that owns this <see cref="GridRowAutomationPeer"/>.
        /// </summary>
        public GridPanelPeer PanelPeer { get; }

        /// <summary>
        /// Gets the <see cref="FlexGridAutomationPeer"/> that owns this <see cref="GridRowAutomationPeer"/>.
        /// </summary>
        public FlexGridAutomationPeer GridPeer => PanelPeer.GridPeer;

        private GridRow _row;
        public GridPanel Panel { get; }
        public FlexGrid Grid => _row.Grid;

        public bool IsHeader => Panel.CellType != GridCellType.Cell;
        public bool IsGroup => (_row is GridGroupRow ? ((GridGroupRow)_row).IsGrouping : false);
        private bool IsBound => Grid.ItemsSource != null;

        #endregion

        //---------------------------------------------------------------
        #region overrides

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            // Header takes precedence over group, and group over bound, so a grouping row in an
            // unbound grid still reports Group while a plain unbound row reports Custom.
            return IsHeader ? AutomationControlType.Header : IsGroup ? AutomationControlType.Group :
                IsBound ? AutomationControlType.DataItem : AutomationControlType.Custom;
        }

        public override object GetPattern(PatternInterface patternInterface)
        {
            // Header rows expose no patterns, so automation clients cannot scroll or select them.
            return !IsHeader && (patternInterface == PatternInterface.ScrollItem || patternInterface == PatternInterface.SelectionItem)
                ? (object)this : null;
        }

        protected override List<AutomationPeer> GetChildrenCore()
        {
            var items = new List<AutomationPeer>();
            // A panel without a view range, or a row with a negative index, yields an empty child
            // list.
            if (Panel.ViewRange != null && _row.Index >= 0)
            {
                foreach (var c in Panel.ViewRange.Columns)
                {
                    var cell = _cells[c];
                    // Skips a peer whose Range points to another row or column, so each listed
                    // child is anchored at this row and column c.
                    if (cell.Range.Row == _row.Index && cell.Range.Column == c)
                    {
                        items.Add(cell);
                    }
                }
            }
            return items;
        }
        #endregion

        //---------------------------------------------------------------
        #region IScrollItemProvider

        public void ScrollIntoView()
        {
            Grid.ScrollIntoView(_row.Index, -1, 8d, false);
        }
        #endregion

        //---------------------------------------------------------------
        #region AutomationPeer overrides
        protected override string GetClassNameCore()
        {
            return nameof(GridRow);
        }

        protected override string GetNameCore()
        {
            if (IsHeader || !IsBound)
                return "";

            // Group rows use GroupText; data rows use DataItem.ToString(), and an empty string
            // when the item is null.
            return !IsGroup ? _row?.DataItem?.ToString() ??"": ((GridGroupRow)_row).GroupText;
        }

        protected override AutomationOrientation GetOrientationCore()
        {
            return AutomationOrientation.Horizontal;
        }

        protected override bool IsOffscreenCore()
        {
            // Tests this row across _cells.Count columns; for row 5 with 10 columns the range is
            // (5,0)-(5,9). Header rows always report onscreen.
            return !IsHeader && !Grid.ViewRange.Intersects(new GridCellRange(_row.Index, 0, _row.Index, _cells.Count - 1));
        }
        #endregion

        protected override System.Windows.Rect GetBoundingRectangleCore()
        {
            var rect = GridPeer.GetBoundingRectangle();

            GridCellRange r = new GridCellRange(_row.Index, 0, _row.Index, Grid.GetColumnCollection(Panel.CellType.GetColumnType()).Count - 1);
            GridCellFactory f = Grid.CellFactory;
            // The panel-local range is converted to global coordinates before its position is
            // measured within the full range, and the result is then zoom-scaled.
            System.Windows.Rect cbr = f.GetCellPosition(f.FullRange, f.ConvertToGlobalRange(Panel.CellType, r));
            cbr = cbr.Scale(Grid.ZoomScale);

            // Offsets the cell position by the grid's rectangle minus the scroll position: grid
            // left 100, scroll X 50 and cell left 200 give a left edge of 250.
            return new System.Windows.Rect(rect.Left - Grid.ScrollPosition.X + cbr.Left, rect.Top - Grid.ScrollPosition.Y + cbr.Top, cbr.Width, cbr.Height);
        }

        internal GridCellAutomationPeer GetCellPeer(int column)
        {
            if (_row.Index < 0)
                return null;

            // Resolves the column through the merge manager, so every column inside a merged cell
            // returns the peer of the merged range's first column.
            var r = Grid.MergeManager.GetMergedRange(Panel.CellType, new GridCellRange(_row.Index, column));
            return _cells[r.Column];
        }
        
        #region cells
        private C1.DataCollection.IDataCollection<GridCellAutomationPeer> _cells;

        /// <summary>
        /// Forces the <see cref="GridRowAutomationPeer"/> to repopulate its children next time they are requested.
        /// </summary>
        private void OnCellsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            ResetChildrenCache();
        }
        #endregion

        /// <summary>
        /// Lets the owner refresh the visible cells on scroll, because GetChildrenCore depends on
        /// Panel.ViewRange.
        /// </summary>
        internal void OnScrollChanged()
        {
            ResetChildrenCache();
        }

        //---------------------------------------------------------------
        #region ISelectionItemProvider

        public bool IsSelected
        {
            get
            {
                var list = Grid.SelectedRanges;
                if (list == null)
                    return false;
                // The row counts as selected if any selected range contains its index, whatever
                // columns that range covers.
                foreach (var r in list)
                {
                    if (r.ContainsRow(_row.Index))
                        return true;
                }
                return false;
            }
        }

        public  System.Windows.Automation.Provider.IRawElementProviderSimple SelectionContainer
        {
            get { return this.ProviderFromPeer(GridPeer); }
        }

        public void AddToSelection()
        {
            // Only Select changes the selection through automation; adding and removing throw.
            throw new System.NotSupportedException();
        }

        public void RemoveFromSelection()
        {
            throw new System.NotSupportedException();
        }

        public void Select()
        {
            // Passes the row index with column -1.
            Grid.Select(_row.Index, -1, true, false);
        }
        #endregion
    }
}
