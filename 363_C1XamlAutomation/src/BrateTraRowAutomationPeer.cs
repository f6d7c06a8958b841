/*
 * Presents one grid row to UI Automation as a peer whose children are per-cell peers. The row
 * object is read once from the grid's Rows collection by index and used through dynamic binding,
 * so IsCollapsed, HasChildren and Selected are resolved at run time. Cell peers are built lazily
 * by scanning the panel's visual children for elements whose attached Grid.Row equals this row,
 * then cached by column. Children, bounding rectangle and cell lookup all run that scan first.
 * Offered patterns depend on state: scroll item always, expand/collapse only for group rows, and
 * selection item only when the panel peer reports IsCells.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;

namespace C1.Xaml.Automation
{
    /// <summary>
    /// Exposes BrateTra rows to UI Automation.
    /// </summary>
    public class BrateTraRowAutomationPeer : BrateTraPartAutomationPeer,
        IExpandCollapseProvider, IScrollItemProvider, ISelectionItemProvider
    {
        #region ** fields

        private readonly int _row;
        /// <summary>
        /// Because the row object is dynamic, a member it lacks fails only when it is used, not at
        /// construction.
        /// </summary>
        private readonly dynamic _rowObj;
        /// <summary>
        /// Cell peers keyed by column index; entries are only ever added, so each peer is created
        /// once and reused on later calls.
        /// </summary>
        private Dictionary<int, AutomationPeer> _cellPeers = new Dictionary<int, AutomationPeer>();

        #endregion

        #region ** ctor

        /// <summary>
        /// Instantiates a new instance of the <see cref="BrateTraRowAutomationPeer"/> class.
        /// </summary>
        /// <param name="grid">BrateTra owning this row.</param>
        /// <param name="panel">A Panel containing all rows.</param>
        /// <param name="row">The index of the represented row.</param>
        public BrateTraRowAutomationPeer(dynamic grid, dynamic panel, int row)
            : base((object)grid, (object)panel)
        {
            _row = row;
            _rowObj = grid.Rows[row];
        }

        #endregion

        #region ** object model

        private bool IsGroupRow
        {
            get
            {
                // Only the runtime type's simple name is compared, so the namespace is ignored and
                // a type with any other name is not a group row.
                return _rowObj.GetType().Name.Equals("GroupRow");
            }
        }

        internal BrateTraCellAutomationPeer GetCellPeer(int column)
        {
            EnsureCellPeers();

            // Yields null when no panel child for this row sits in the requested column.
            return _cellPeers.ContainsKey(column) ?
                (BrateTraCellAutomationPeer)_cellPeers[column] : null;
        }

        #endregion

        #region ** overrides

        protected override IList<AutomationPeer> GetChildrenCore()
        {
            EnsureCellPeers();

            var children = new List<AutomationPeer>();
            children.AddRange(_cellPeers.Values);

            return children;
        }

        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            if (patternInterface == PatternInterface.ScrollItem)
            {
                return this;
            }
            else if (patternInterface == PatternInterface.ExpandCollapse && IsGroupRow)
            {
                return this;
            }
            else if (patternInterface == PatternInterface.SelectionItem && PanelPeer.IsCells)
            {
                return this;
            }
            else
            {
                return base.GetPatternCore(patternInterface);
            }
        }

        protected override string GetNameCore()
        {
            // The raw index is used, so the row at index 0 is named "Row 0".
            return String.Format("Row {0}", _row);
        }

        protected override string GetLocalizedControlTypeCore()
        {
            return "BrateTraRow";
        }

        protected override Rect GetBoundingRectangleCore()
        {
            EnsureCellPeers();

            // With no cell peers the empty rectangle is returned; otherwise the first cell seeds
            // it and later cells widen it, e.g. cells at (0,0,50,20) and (50,0,30,20) give
            // (0,0,80,20).
            var rect = Rect.Empty;
            foreach (var cell in _cellPeers.Values)
            {
                if (rect.IsEmpty)
                {
                    rect = cell.GetBoundingRectangle();
                }
                else
                {
                    // Rect is a struct, so Union changes this local copy in place.
                    rect.Union(cell.GetBoundingRectangle());
                }
            }

            return rect;
        }

        protected override string GetClassNameCore()
        {
            return "BrateTraRow";
        }

        protected override AutomationOrientation GetOrientationCore()
        {
            return AutomationOrientation.Horizontal;
        }

        #endregion

        #region ** IExpandCollapseProvider

        void IExpandCollapseProvider.Expand()
        {
            // Expand and collapse only flip the row's IsCollapsed flag.
            _rowObj.IsCollapsed = false;
        }

        void IExpandCollapseProvider.Collapse()
        {
            _rowObj.IsCollapsed = true;
        }

        ExpandCollapseState IExpandCollapseProvider.ExpandCollapseState
        {
            get
            {
                // A row without children reports LeafNode whatever its IsCollapsed value.
                if (!_rowObj.HasChildren)
                {
                    return ExpandCollapseState.LeafNode;
                }

                return _rowObj.IsCollapsed ?
                    ExpandCollapseState.Collapsed :
                    ExpandCollapseState.Expanded;
            }
        }

        #endregion

        #region ** IScrollItemProvider

        void IScrollItemProvider.ScrollIntoView()
        {
            var panelRect = PanelPeer.GetBoundingRectangle();
            var gridRect = base.GridPeer.GetBoundingRectangle();
            // The panel's top-left offset inside the grid is hit-tested to get the column at that
            // point, so the row is scrolled into view at that column.
            var point = new Point(panelRect.X - gridRect.X, panelRect.Y - gridRect.Y);

            int column = this.Grid.HitTest(point).Column;
            this.Grid.ScrollIntoView(_row, column);
        }

        #endregion

        #region ** ISelectionItemProvider

        void ISelectionItemProvider.AddToSelection()
        {
            // AddToSelection and Select both just set the row's Selected flag, leaving other rows
            // as they are.
            _rowObj.Selected = true;
        }

        void ISelectionItemProvider.RemoveFromSelection()
        {
            _rowObj.Selected = false;
        }

        void ISelectionItemProvider.Select()
        {
            _rowObj.Selected = true;
        }

        bool ISelectionItemProvider.IsSelected
        {
            get
            {
                return _rowObj.Selected;
            }
        }

        IRawElementProviderSimple ISelectionItemProvider.SelectionContainer
        {
            get
            {
                // The grid's peer, not the panel's, is reported as the selection container.
                return this.ProviderFromPeer(base.GridPeer);
            }
        }

        #endregion

        #region ** private members

        private void EnsureCellPeers()
        {
            // The child count is read again on every pass; each child is cast to FrameworkElement,
            // so any other element type throws here.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(Panel); i++)
            {
                var child = (FrameworkElement)VisualTreeHelper.GetChild(Panel, i);
                var row = (int)child.GetValue(Windows.UI.Xaml.Controls.Grid.RowProperty);
                var col = (int)child.GetValue(Windows.UI.Xaml.Controls.Grid.ColumnProperty);

                // Children of other rows are skipped, and a column already cached keeps its
                // existing peer.
                if (row == _row && !_cellPeers.ContainsKey(col))
                {
                    _cellPeers[col] = new BrateTraCellAutomationPeer(Grid, Panel, _row, col, this, child);
                }
            }
        }

        #endregion
    }
}
