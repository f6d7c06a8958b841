using System;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;
using Windows.UI.Xaml.Automation.Text;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;

namespace C1.Xaml.Automation
{
    /// <summary>
    /// Represents the automation peer for the <see cref="C1.Xaml.FlexGrid.BrateTra"/>.
    /// </summary>
    public class BrateTraAutomationPeer : FrameworkElementAutomationPeer, ISelectionProvider, ITableProvider, IGridProvider, IScrollProvider
    {
        private dynamic _owner;
        private ScrollBar _horizonalScrollBar, _verticalScrollBar;
        private bool _childrenIsDirty = true;
        private BrateTraPanelAutomationPeer _cellsPeer;
        private BrateTraPanelAutomationPeer _columnHeadersPeer;

        /// <summary>
        /// Initializes a new instance of the <see cref="BrateTraAutomationPeer"/> class.
        /// </summary>
        /// <param name="owner">A <see cref="C1.Xaml.FlexGrid.BrateTra"/> that is associated with this BrateTraAutomationPeer.</param>
        public BrateTraAutomationPeer(FrameworkElement owner) : base(owner)
        {
            _owner = owner;

            var rowCount = _owner.Rows.Count;
            var columnCount = _owner.Columns.Count;
            var selection = _owner.Selection;
        }

        /// <summary>
        /// Gets the control pattern that is associated with the specified <see cref="PatternInterface" />.
        /// </summary>
        /// <param name="patternInterface">A value from the <see cref="PatternInterface" /> enumeration.</param>
        /// <returns></returns>
        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            // The grid, table, selection and scroll patterns are all served by this one object.
            // Every other pattern yields null.
            if (patternInterface == PatternInterface.Grid)
                return this;
            if (patternInterface == PatternInterface.Table)
                return this;
            if (patternInterface == PatternInterface.Selection)
                return this;
            if (patternInterface == PatternInterface.Scroll)
                return this;
            return null;
        }

        /// <summary>
        /// Gets the name of the class for the control that is associated with this automation peer.
        /// </summary>
        /// <returns>The string that contains "BrateTra".</returns>
        protected override string GetClassNameCore()
        {
            return "BrateTra";
        }

        /// <summary>
        /// Gets the value that represents the <see cref="AutomationControlType" />.
        /// </summary>
        /// <returns>The data grid control type for the control.</returns>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.DataGrid;
        }

        /// <summary>
        /// Gets the collection of child elements of the BrateTraAutomationPeer.
        /// </summary>
        /// <returns>A list of elements that are child elements from BrateTraAutomationPeer.</returns>
        protected override IList<AutomationPeer> GetChildrenCore()
        {
            var children = base.GetChildrenCore();
            var result = new List<AutomationPeer>();
            if (children != null)
            {
                // When the only child is a ScrollViewer peer, use its children instead, so that
                // the scroll bars and grid panels are found one level down.
                if (children.Count == 1 && children[0] is ScrollViewerAutomationPeer)
                {
                    children = ((ScrollViewerAutomationPeer)children[0]).GetChildren();
                }


                foreach (var peer in children)
                {

                    // Scroll bars are recorded but not added to the result, so they never appear
                    // as children of the grid.
                    if (peer is ScrollBarAutomationPeer)
                    {
                        var scrollBarPeer = (ScrollBarAutomationPeer)peer;

                        // remember peers of the vertical and horizontal scrollbars
                        // so that we can respond correctly to calls of the scroll methods.
                        if (scrollBarPeer.GetOrientation() == AutomationOrientation.Horizontal)
                        {
                            // These fields are filled only here. The scroll members therefore
                            // depend on this method having run at least once, which EnsureChildren
                            // arranges.
                            _horizonalScrollBar = (ScrollBar)scrollBarPeer.Owner;
                        }
                        else if (scrollBarPeer.GetOrientation() == AutomationOrientation.Vertical)
                        {
                            _verticalScrollBar = (ScrollBar)scrollBarPeer.Owner;
                        }
                    }
                    else if (peer is BrateTraPanelAutomationPeer)
                    {
                        var panelPeer = (BrateTraPanelAutomationPeer)peer;
                        // Hidden panels are skipped entirely. Their cells are not exposed and they
                        // do not replace a panel stored on an earlier pass.
                        if (panelPeer.IsVisible)
                        {
                            // Only cell, column header and column footer panels are exposed as
                            // children. Any other panel kind is dropped.
                            if (panelPeer.IsCells || panelPeer.IsColumnHeader || panelPeer.IsColumnFooter)
                            {
                                result.Add(peer);

                                if (panelPeer.IsCells)
                                {
                                    
                                    // Selection, GetItem and GetSelection all resolve cells
                                    // through this panel. Until it is found, those calls return
                                    // empty results or null.
                                    _cellsPeer = panelPeer;
                                }

                                if (panelPeer.IsColumnHeader)
                                {
                                    // Column headers are read from row 0 of this panel.
                                    _columnHeadersPeer = panelPeer;
                                }
                            }
                        }
                    }
                }
            }
            // After this, EnsureChildren no longer rebuilds the children and scroll bar
            // references.
            _childrenIsDirty = false;
            return result;
        }



        internal AutomationPeer GetColumnHeader(int column)
        {
            AutomationPeer result = null;
            if (_columnHeadersPeer != null)
            {
                // Returns null when no header panel has been found or when the panel has no peer
                // for that column.
                result = _columnHeadersPeer.GetCellPeer(0, column);
            }
            return result;
        }

        #region ISelectionProvider
        public bool IsSelectionRequired
        {
            get
            {
                return false;
                // True if the provider always has at least one child element selected; otherwise, false.
            }
        }
        public bool CanSelectMultiple
        {
            get
            {
                // Multiple selection is reported for every selection mode except the one whose name
                // is exactly "Cell". The mode is compared by its enum name.
                return _owner.SelectionMode.ToString() != "Cell";
                // True if more than one child element can be selected at the same time; otherwise, false.
            }
        }

        public IRawElementProviderSimple[] GetSelection()
        {
            List<IRawElementProviderSimple> result = new List<IRawElementProviderSimple>();

            if (_cellsPeer != null)
            {
                dynamic selection = _owner.Selection;
                // The selection rectangle is walked row by row, with both bounds inclusive. A
                // range from row 1 to 2 and column 0 to 1 yields four cells.
                for (int r = selection.TopRow; r <= selection.BottomRow; r++)
                {
                    for (int c = selection.LeftColumn; c <= selection.RightColumn; c++)
                    {
                        // Skips negative indexes. A selection reporting -1, as when no cell is
                        // selected, contributes nothing.
                        if (r >= 0 && c >= 0)
                        {
                            var cellPeer = _cellsPeer.GetCellPeer(r, c);
                            // Cells with no peer, such as those not currently realized, are left
                            // out. The returned array can therefore be shorter than the selected
                            // range.
                            if (cellPeer != null)
                            {
                                result.Add(ProviderFromPeer(cellPeer));
                            }
                        }
                    }
                }
            }

            return result.ToArray();
            // Gets the collection of providers that represent the children of the automation element associated with this implementation of ISelectionProvider.
        }
        #endregion


        #region ITableProvider
        IRawElementProviderSimple[] ITableProvider.GetColumnHeaders()
        {
            List<IRawElementProviderSimple> result = new List<IRawElementProviderSimple>();

            if (_columnHeadersPeer != null)
            {
                // Header peers are requested for every column in the grid. Columns without a peer
                // are skipped, so the result need not match Columns.Count.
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
            // Gets the collection of UI Automation providers that represent all the column headers in a table.
        }

        IRawElementProviderSimple[] ITableProvider.GetRowHeaders()
        {
            List<IRawElementProviderSimple> result = new List<IRawElementProviderSimple>();
            // No row headers are exposed, so this is always an empty array.
            return result.ToArray();
            // Gets the collection of UI Automation providers that represent all the row headers in a table.
        }

        RowOrColumnMajor ITableProvider.RowOrColumnMajor
        {
            get
            {
                return RowOrColumnMajor.RowMajor;
                // Whether the underlying data of the data provider is arranged primarily as an arrow of rows or as an array of columns.
            }
        }
        #endregion



        #region IGridProvider
        int IGridProvider.RowCount
        {
            get
            {
                return _owner.Rows.Count;
                // The total number of rows within the grid.
            }
        }

        int IGridProvider.ColumnCount
        {
            get
            {
                return _owner.Columns.Count;
                // The total number of columns within the grid.
            }
        }

        IRawElementProviderSimple IGridProvider.GetItem(int row, int column)
        {
            IRawElementProviderSimple result = null;
            if (_cellsPeer != null)
            {
                // Row and column are passed through unchecked. Out-of-range or unrealized cells
                // yield null.
                var cellPeer = _cellsPeer.GetCellPeer(row, column);
                if (cellPeer != null)
                {
                    result = ProviderFromPeer(cellPeer);
                }
            }
            return result;
            // Returns a UI Automation provider for the specified row and column.
        }
        #endregion

        #region IScrollProvider

        public bool HorizontallyScrollable
        {
            get
            {
                // The scroll bar fields are populated lazily by GetChildrenCore, so they must be
                // ensured before they are read.
                EnsureChildren();

                // A scroll bar that is present but collapsed counts as not scrollable.
                if (_horizonalScrollBar != null && _horizonalScrollBar.Visibility == Visibility.Visible)
                {
                    return true;
                }
                return false;
                // True if the provider can scroll horizontally; otherwise, false.
            }
        }

        public double HorizontalScrollPercent
        {
            get
            {
                EnsureChildren();

                if (_horizonalScrollBar != null)
                {
                    // Maps Value into the Minimum to Maximum range. With Minimum 0, Maximum 400
                    // and Value 100, the result is 25. With nothing to scroll it is NoScroll.
                    if (_horizonalScrollBar.Maximum == _horizonalScrollBar.Minimum)
                    {
                        return ScrollPatternIdentifiers.NoScroll;
                    }
                    return 100 * (_horizonalScrollBar.Value - _horizonalScrollBar.Minimum) / (_horizonalScrollBar.Maximum - _horizonalScrollBar.Minimum);
                }
                return 0;
                // The horizontal scroll position.
            }
        }

        public double HorizontalViewSize
        {
            get
            {
                EnsureChildren();

                if (_horizonalScrollBar != null)
                {
                    // The viewport as a percent of the scroll range plus the viewport. With a
                    // ViewportSize of 200 over a range of 0 to 400, the result is about 33.3.
                    return 100 * _horizonalScrollBar.ViewportSize / (_horizonalScrollBar.Maximum - _horizonalScrollBar.Minimum + _horizonalScrollBar.ViewportSize);
                }
                return 0;
                // The horizontal viewable size.
            }
        }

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
                // True if the provider can scroll vertically; otherwise, false.
            }
        }

        public double VerticalScrollPercent
        {
            get
            {
                EnsureChildren();

                if (_verticalScrollBar != null)
                {
                    // Same mapping as the horizontal percent, using the vertical scroll bar.
                    if (_verticalScrollBar.Maximum == _verticalScrollBar.Minimum)
                    {
                        return ScrollPatternIdentifiers.NoScroll;
                    }
                    return 100 * (_verticalScrollBar.Value - _verticalScrollBar.Minimum) / (_verticalScrollBar.Maximum - _verticalScrollBar.Minimum);
                }
                return 0;
                // The vertical scroll position.
            }
        }

        public double VerticalViewSize
        {
            get
            {
                EnsureChildren();

                if (_verticalScrollBar != null)
                {
                    // Same percent as the horizontal view size, using the vertical scroll bar.
                    return 100 * _verticalScrollBar.ViewportSize / (_verticalScrollBar.Maximum - _verticalScrollBar.Minimum + _verticalScrollBar.ViewportSize);
                }
                return 0;
                // The vertical viewable size.
            }
        }
        public void Scroll(ScrollAmount horizontalAmount, ScrollAmount verticalAmount)
        {
            // Scrolling a disabled grid throws ElementNotEnabledException, as UI Automation
            // expects.
            if (!IsEnabled())
            {
                throw new ElementNotEnabledException();
            }
            // Start from the grid's current offset so that an axis whose amount is NoScroll, or
            // whose scroll bar has not been found, keeps its position.
            Point scrollPosition = _owner.ScrollPosition;

            // The grid's scroll offsets are inverted.
            if (_horizonalScrollBar != null)
            {
                switch (horizontalAmount)
                {
                    // The offsets grow more negative as content moves further in. A decrement
                    // therefore adds the scroll bar's change and an increment subtracts it. For
                    // example, with a LargeChange of 100, a LargeIncrement takes X from -200 to
                    // -300.
                    case ScrollAmount.LargeDecrement:
                        scrollPosition.X += _horizonalScrollBar.LargeChange;
                        break;
                    case ScrollAmount.LargeIncrement:
                        scrollPosition.X -= _horizonalScrollBar.LargeChange;
                        break;
                    case ScrollAmount.SmallDecrement:
                        scrollPosition.X += _horizonalScrollBar.SmallChange;
                        break;
                    case ScrollAmount.SmallIncrement:
                        scrollPosition.X -= _horizonalScrollBar.SmallChange;
                        break;
                    default:
                        break;
                }
            }

            // The grid's scroll offsets are inverted.
            if (_verticalScrollBar != null)
            {
                switch (verticalAmount)
                {
                    // The vertical axis follows the same inverted sign rule as the horizontal one,
                    // using the vertical scroll bar's LargeChange and SmallChange.
                    case ScrollAmount.LargeDecrement:
                        scrollPosition.Y += _verticalScrollBar.LargeChange;
                        break;
                    case ScrollAmount.LargeIncrement:
                        scrollPosition.Y -= _verticalScrollBar.LargeChange;
                        break;
                    case ScrollAmount.SmallDecrement:
                        scrollPosition.Y += _verticalScrollBar.SmallChange;
                        break;
                    case ScrollAmount.SmallIncrement:
                        scrollPosition.Y -= _verticalScrollBar.SmallChange;
                        break;
                    default:
                        break;
                }
            }

            // only set the value if it is actually different.
            if (!scrollPosition.Equals(_owner.ScrollPosition))
            {
                // Assign only when at least one axis moved. A call with NoScroll on both axes, or
                // with no scroll bars found, then leaves the grid's ScrollPosition untouched.
                _owner.ScrollPosition = scrollPosition;
            }
            
        }

        public void SetScrollPercent(double horizontalPercent, double verticalPercent)
        {
            if (!IsEnabled())
            {
                throw new ElementNotEnabledException();
            }

            // Starts at the current offset. An axis whose scroll bar has not been found, or whose
            // percent is NoScroll, keeps its current offset.
            Point scrollPosition = _owner.ScrollPosition;

            // The grid's scroll offsets are inverted.
            if (_horizonalScrollBar != null && horizontalPercent != ScrollPatternIdentifiers.NoScroll)
            {
                // Percent is negated to match the grid's inverted offsets and is scaled by Maximum
                // alone. With a Maximum of 400, a horizontalPercent of 50 gives an X of -200.
                scrollPosition.X = -horizontalPercent / 100 * _horizonalScrollBar.Maximum;

            }

            // The grid's scroll offsets are inverted.
            if (_verticalScrollBar != null && verticalPercent != ScrollPatternIdentifiers.NoScroll)
            {
                scrollPosition.Y = -verticalPercent / 100 * _verticalScrollBar.Maximum;
            }

            // Always assigned, even when the position is unchanged, unlike in Scroll.
            _owner.ScrollPosition = scrollPosition;
        }


        #endregion

        private void EnsureChildren()
        {
            if (_childrenIsDirty)
            {
                // GetChildren goes through the automation framework and, in turn, calls
                // GetChildrenCore, which fills in the scroll bar fields.
                GetChildren();
            }
        }


    }
}
