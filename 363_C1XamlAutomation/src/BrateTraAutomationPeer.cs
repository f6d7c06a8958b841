/*
 * Exposes a grid-like control to UI Automation as a data grid that supports the Grid, Table,
 * Scroll and Selection patterns. The owner is held as a dynamic object, and its Rows, Columns,
 * Selection, SelectionMode and ScrollPosition members are read at run time. Building the child
 * list finds the scroll bars and the cell and column-header panel peers and caches them in fields.
 * The scroll members run that step first through EnsureChildren, while the selection, table and
 * grid members use the cached panel peers as they are and return empty or null results until the
 * children have been built.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;
using Windows.UI.Xaml.Controls.Primitives;

namespace C1.Xaml.Automation
{
    public class BrateTraAutomationPeer : FrameworkElementAutomationPeer, ISelectionProvider, ITableProvider, IGridProvider, IScrollProvider
    {
        /// <summary>
        /// Because the owner is dynamic, every member used on it is bound at run time, and a member
        /// the owner lacks throws a binder exception at the point of use.
        /// </summary>
        private dynamic _owner;
        private ScrollBar _horizonalScrollBar;
        private ScrollBar _verticalScrollBar;
        private BrateTraPanelAutomationPeer _cellsPeer;
        private BrateTraPanelAutomationPeer _columnHeadersPeer;
        /// <summary>
        /// Starts true so the first scroll query builds the children; only GetChildrenCore clears
        /// it.
        /// </summary>
        private bool _childrenIsDirty = true;

        public BrateTraAutomationPeer(FrameworkElement owner) : base(owner)
        {
            _owner = owner;
            var rowCount = _owner.Rows.Count;
            var columnCount = _owner.Columns.Count;
            var selection = _owner.Selection;
        }

        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            if (patternInterface == PatternInterface.Grid) { return this; }
            if (patternInterface == PatternInterface.Table) { return this; }
            if (patternInterface == PatternInterface.Scroll) { return this; }
            if (patternInterface == PatternInterface.Selection) { return this; }
            return null;
        }

        protected override string GetClassNameCore()
        {
            return "BrateTra";
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.DataGrid;
        }

        /// <summary>
        /// The base children are usually a single scroll viewer, so that layer is unwrapped to
        /// reach the scroll bars and panels beneath it. Scroll bars are cached but not returned.
        /// Only visible panels that are cells, column headers or column footers are returned, and
        /// other children are dropped. A cached field is overwritten only when a matching child
        /// turns up, so a value from an earlier call stays if the child is gone.
        /// </summary>
        protected override IList<AutomationPeer> GetChildrenCore()
        {
            var baseChildren = base.GetChildrenCore();
            var result = new List<AutomationPeer>();
            if (baseChildren != null)
            {
                if (baseChildren.Count == 1 && baseChildren[0] is ScrollViewerAutomationPeer)
                {
                    baseChildren = ((ScrollViewerAutomationPeer)baseChildren[0]).GetChildren();
                }

                foreach (AutomationPeer child in baseChildren)
                {
                    if (child is ScrollBarAutomationPeer)
                    {
                        ScrollBarAutomationPeer scrollBarAPeer = (ScrollBarAutomationPeer)child;
                        if (scrollBarAPeer.GetOrientation() == AutomationOrientation.Horizontal)
                        {
                            _horizonalScrollBar = (ScrollBar)scrollBarAPeer.Owner;
                        }
                        else if (scrollBarAPeer.GetOrientation() == AutomationOrientation.Vertical)
                        {
                            _verticalScrollBar = (ScrollBar)scrollBarAPeer.Owner;
                        }
                    }
                    else if (child is BrateTraPanelAutomationPeer)
                    {
                        BrateTraPanelAutomationPeer panelAPeer = (BrateTraPanelAutomationPeer)child;
                        if (panelAPeer.IsVisible)
                        {
                            if (panelAPeer.IsCells || panelAPeer.IsColumnHeader || panelAPeer.IsColumnFooter)
                            {
                                result.Add(child);
                                if (panelAPeer.IsCells)
                                {
                                    _cellsPeer = panelAPeer;
                                }
                                if (panelAPeer.IsColumnHeader)
                                {
                                    _columnHeadersPeer = panelAPeer;
                                }
                            }
                        }
                    }
                }
            }
            _childrenIsDirty = false;
            return result;
        }

        /// <summary>
        /// Header cells sit in row 0 of the header panel, so the column index picks the cell.
        /// Returns null when no header panel has been cached or the panel has no peer there.
        /// </summary>
        internal AutomationPeer GetColumnHeader(int column)
        {
            AutomationPeer cellPeer = null;
            if (_columnHeadersPeer != null)
            {
                cellPeer = _columnHeadersPeer.GetCellPeer(0, column);
            }
            return cellPeer;
        }

        #region ISelectionProvider

        public bool IsSelectionRequired
        {
            get
            {
                return false;
            }
        }

        public bool CanSelectMultiple
        {
            get
            {
                // Multiple selection is reported for every selection mode except the one whose
                // name is exactly "Cell".
                return _owner.SelectionMode.ToString() != "Cell";
            }
        }

        /// <summary>
        /// Reports one rectangular block from the owner's selection, from TopRow and LeftColumn to
        /// BottomRow and RightColumn, as a flat list of cell providers. Returns an empty array when
        /// no cells panel has been cached.
        /// </summary>
        public IRawElementProviderSimple[] GetSelection()
        {
            var result = new List<IRawElementProviderSimple>();

            if (_cellsPeer != null)
            {
                var selection = _owner.Selection;
                var selectedCellsPeers = _cellsPeer.GetCellPeers(
                    selection.TopRow, 
                    selection.LeftColumn, 
                    selection.BottomRow, 
                    selection.RightColumn);
                for (int i = 0; i < selectedCellsPeers.Count; i++)
                {
                    result.Add(ProviderFromPeer(selectedCellsPeers[i]));
                }
            }
            return result.ToArray();
        }

        #endregion

        #region ITableProvider

        /// <summary>
        /// Walks every column index from the owner and skips indexes whose header cell has no peer,
        /// so the array can be shorter than the column count.
        /// </summary>
        IRawElementProviderSimple[] ITableProvider.GetColumnHeaders()
        {
            var result = new List<IRawElementProviderSimple>();
            if (_columnHeadersPeer != null)
            {
                for (int i = 0; i < _owner.Columns.Count; i++)
                {
                    var cellPeer = _columnHeadersPeer.GetCellPeer(0, i);
                    if (cellPeer != null)
                    {
                        result.Add(ProviderFromPeer(cellPeer));
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// No row headers are exposed, so this always returns an empty array.
        /// </summary>
        IRawElementProviderSimple[] ITableProvider.GetRowHeaders()
        {
            var result = new List<IRawElementProviderSimple>();
            return result.ToArray();
        }

        RowOrColumnMajor ITableProvider.RowOrColumnMajor
        {
            get { return RowOrColumnMajor.RowMajor; }
        }

        #endregion

        #region IGridProvider

        int IGridProvider.RowCount
        {
            get { return _owner.Rows.Count; }
        }

        int IGridProvider.ColumnCount
        {
            get { return _owner.Columns.Count; }
        }

        /// <summary>
        /// Returns null when the cells panel is not cached or holds no peer at that row and column.
        /// </summary>
        IRawElementProviderSimple IGridProvider.GetItem(int row, int column)
        {
            IRawElementProviderSimple result = null;
            if (_cellsPeer != null)
            {
                var cellPeer = _cellsPeer.GetCellPeer(row, column);
                if (cellPeer != null)
                {
                    result = ProviderFromPeer(cellPeer);
                }
            }
            return result;
        }
        #endregion

        #region IScroll
        /// <summary>
        /// Scrollable only when the horizontal bar has been found and its Visibility is Visible. A
        /// collapsed bar reports false.
        /// </summary>
        public bool HorizontallyScrollable
        {
            get
            {
                EnsureChildren();
                if (_horizonalScrollBar != null && _horizonalScrollBar.Visibility == Visibility.Visible)
                {
                    return true;
                }
                return false;
            }
        }

        public double HorizontalScrollPercent
        {
            get
            {
                EnsureChildren();
                if (_horizonalScrollBar != null)
                {
                    // Scales the value into 0 to 100 across the bar's range. For example, Minimum 0,
                    // Maximum 200, Value 50 gives 25. When Maximum equals Minimum there is nothing
                    // to scroll and NoScroll is returned.
                    if (_horizonalScrollBar.Maximum == _horizonalScrollBar.Minimum)
                    {
                        return ScrollPatternIdentifiers.NoScroll;
                    }
                    return 100 * (_horizonalScrollBar.Value - _horizonalScrollBar.Minimum)
                        / (_horizonalScrollBar.Maximum - _horizonalScrollBar.Minimum);
                }
                // No horizontal scroll bar was found, so the position reads as 0.
                return 0;
            }
        }

        public double HorizontalViewSize
        {
            get
            {
                EnsureChildren();
                if (_horizonalScrollBar != null)
                {
                    // Viewport size as a percent of the range plus the viewport. For example,
                    // ViewportSize 100 over a range of 0 to 200 gives about 33.3.
                    return 100 * _horizonalScrollBar.ViewportSize / (_horizonalScrollBar.Maximum - _horizonalScrollBar.Minimum + _horizonalScrollBar.ViewportSize);
                }
                return 0;
            }
        }

        /// <summary>
        /// Same rule as the horizontal case, using the vertical bar.
        /// </summary>
        public bool VerticallyScrollable
        {
            get
            {
                EnsureChildren();
                if (_verticalScrollBar != null && _verticalScrollBar.Visibility == Visibility.Visible)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Uses the same scaling as the horizontal percent. For example, Minimum 10, Maximum 110
        /// and Value 60 give 100 * 50 / 100 = 50.
        /// </summary>
        public double VerticalScrollPercent
        {
            get
            {
                EnsureChildren();
                if (_verticalScrollBar != null)
                {
                    if (_verticalScrollBar.Maximum == _verticalScrollBar.Minimum)
                    {
                        return ScrollPatternIdentifiers.NoScroll;
                    }
                    return 100 * (_verticalScrollBar.Value - _verticalScrollBar.Minimum)
                        / (_verticalScrollBar.Maximum - _verticalScrollBar.Minimum);
                }
                return 0;
            }
        }

        /// <summary>
        /// Uses the same formula as the horizontal view size. For example, ViewportSize 50 with
        /// Minimum 0 and Maximum 150 gives 100 * 50 / 200 = 25.
        /// </summary>
        public double VerticalViewSize
        {
            get
            {
                EnsureChildren();
                if (_verticalScrollBar != null)
                {
                    return 100 * _verticalScrollBar.ViewportSize / (_verticalScrollBar.Maximum - _verticalScrollBar.Minimum + _verticalScrollBar.ViewportSize);
                }
                return 0;
            }
        }

        /// <summary>
        /// The scroll bars must already be cached, because this method does not call EnsureChildren
        /// itself. A missing bar or NoScroll leaves that axis change at 0.
        /// </summary>
        public void Scroll(ScrollAmount horizontalAmount, ScrollAmount verticalAmount)
        {
            if (!IsEnabled())
                throw new ElementNotEnabledException();

            double changeX = 0;
            double changeY = 0;

            if (_horizonalScrollBar != null)
            {
                switch (horizontalAmount)
                {
                    // Decrement amounts give a positive change and increment amounts a negative
                    // one. The change is scaled later by this peer's bounding size.
                    case ScrollAmount.LargeDecrement:
                        changeX = _horizonalScrollBar.LargeChange;
                        break;
                    case ScrollAmount.LargeIncrement:
                        changeX = -_horizonalScrollBar.LargeChange;
                        break;
                    case ScrollAmount.SmallDecrement:
                        changeX = _horizonalScrollBar.SmallChange;
                        break;
                    case ScrollAmount.SmallIncrement:
                        changeX = -_horizonalScrollBar.SmallChange;
                        break;
                    default:
                        break;
                }
            }

            if (_verticalScrollBar != null)
            {
                switch (verticalAmount)
                {
                    case ScrollAmount.LargeDecrement:
                        changeY = _verticalScrollBar.LargeChange;
                        break;
                    case ScrollAmount.LargeIncrement:
                        changeY = - _verticalScrollBar.LargeChange;
                        break;
                    case ScrollAmount.SmallDecrement:
                        changeY = _verticalScrollBar.SmallChange;
                        break;
                    case ScrollAmount.SmallIncrement:
                        changeY = -_verticalScrollBar.SmallChange;
                        break;
                    default:
                        break;
                }                
            }

            // Offsets the owner's current scroll position by the change times the peer's bounding
            // width or height. For example, a SmallChange of 0.1 on a 500-wide element moves X by
            // 50.
            Point position = _owner.ScrollPosition;
            var size = GetBoundingRectangle();
            position.X += changeX * size.Width;
            position.Y += changeY * size.Height;

            // Writes back only when the position changed, so a NoScroll request on both axes never
            // touches the owner's setter.
            if (!position.Equals(_owner.ScrollPosition))
            {
                _owner.ScrollPosition = position;
            }
        }

        /// <summary>
        /// Throws ElementNotEnabledException when the element is disabled, like Scroll.
        /// </summary>
        public void SetScrollPercent(double horizontalPercent, double verticalPercent)
        {
            if (!IsEnabled())
                throw new ElementNotEnabledException();

            // The point starts at (0, 0), so any axis whose scroll bar was not cached is set to 0.
            Point position = new Point();
            if (_horizonalScrollBar != null)
            {
                // NoScroll keeps the current X. Any other value is taken as a percent of the bar's
                // Maximum, so 50 with Maximum 400 gives 200.
                position.X = horizontalPercent == ScrollPatternIdentifiers.NoScroll
                    ? ((Point)_owner.ScrollPosition).X
                    : horizontalPercent * 0.01 * _horizonalScrollBar.Maximum;
            }

            if (_verticalScrollBar != null)
            {
                position.Y = verticalPercent == ScrollPatternIdentifiers.NoScroll
                    ? ((Point)_owner.ScrollPosition).Y
                    : verticalPercent * 0.01 * _verticalScrollBar.Maximum;
            }

            // The assignment happens even when the position is unchanged.
            _owner.ScrollPosition = position;
        }

        #endregion

        /// <summary>
        /// Rebuilds the children only while the dirty flag is set. AutomationPeer.GetChildren
        /// reaches GetChildrenCore, which fills the scroll bar and panel fields and clears the
        /// flag.
        /// </summary>
        private void EnsureChildren()
        {
            if (_childrenIsDirty)
            {
                GetChildren();
            }
        }
    }
}
