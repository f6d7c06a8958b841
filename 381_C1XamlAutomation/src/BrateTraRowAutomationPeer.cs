/*
 * Exposes one row of a grid panel to UI Automation, offering scroll-item always, selection-item
 * only when the panel peer reports cells, and expand/collapse only for group rows. Cell peers are
 * built lazily from the panel's visual children whose Grid.Row attached value equals this row, and
 * are cached by column so later scans reuse them. The row's screen rectangle is found by
 * hit-testing downward through the grid from the panel's top edge. Selection and collapse state
 * are read and written straight on the grid's row objects, so automation clients see the grid's
 * own state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Automation
{
    public class BrateTraRowAutomationPeer : BrateTraPartAutomationPeer,
        IExpandCollapseProvider,
        IScrollItemProvider,
        ISelectionItemProvider
    {
        /// <summary>
        /// Row index given at construction; it drives the name, the hit-test match and the
        /// selection lookups.
        /// </summary>
        private readonly int _row;
        /// <summary>
        /// Row object captured once at construction; expand/collapse use it, while the selection
        /// members re-index Grid.Rows on every call.
        /// </summary>
        private readonly dynamic _rowObj;
        /// <summary>
        /// Keyed by column; entries are only ever added, so a cell peer persists once created.
        /// </summary>
        private Dictionary<int, AutomationPeer> _cellPeers = new Dictionary<int, AutomationPeer>();

        public BrateTraRowAutomationPeer(dynamic grid, dynamic panel, int row)
            : base(grid, panel)
        {
            this._row = row;
            this._rowObj = grid.Rows[row];
        }

        private bool IsGroupRow
        {
            get
            {
                object rowObj = this._rowObj;
                // Compares the runtime type's short name only, so a row type with another name is
                // not treated as a group row.
                return rowObj.GetType().Name.Equals("GroupRow");
            }
        }

        internal BrateTraCellAutomationPeer GetCellPeer(int column)
        {
            this.EnsureCellPeers();
            // Yields null when no visual child for that column was found in this row.
            if (this._cellPeers.ContainsKey(column))
            {
                return (BrateTraCellAutomationPeer)this._cellPeers[column];
            }
            return null;
        }

        protected override IList<AutomationPeer> GetChildrenCore()
        {
            this.EnsureCellPeers();
            var children = new List<AutomationPeer>();

            // Children come out in the dictionary's enumeration order, not sorted by column.
            children.AddRange(this._cellPeers.Values);
            return children;
        }

        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            if (patternInterface == PatternInterface.ScrollItem)
            {
                return this;
            }

            if (patternInterface == PatternInterface.SelectionItem && this.PanelPeer.IsCells)
            {
                return this;
            }

            if (patternInterface == PatternInterface.ExpandCollapse && this.IsGroupRow)
            {
                return this;
            }

            return base.GetPatternCore(patternInterface);
        }

        protected override string GetNameCore()
        {
            return string.Format("Row {0}", this._row);
        }

        protected override string GetLocalizedControlTypeCore()
        {
            return "BrateTraRow";
        }

        protected override Rect GetBoundingRectangleCore()
        {
            var boundingRectangle = this.PanelPeer.GetBoundingRectangle();
            var gridBoundingRectangle = this.GridPeer.GetBoundingRectangle();

            // For panels that are not cells, the whole panel rectangle is returned unchanged.
            if (this.PanelPeer.IsCells)
            {
                // Height starts at zero, so if the loop ends without a match the result is a
                // zero-height rectangle at the panel's top.
                boundingRectangle.Height = 0;

                // The panel's top-left corner is turned into grid-relative coordinates, which is
                // what HitTest takes.
                var point = new Point(boundingRectangle.X - gridBoundingRectangle.X, boundingRectangle.Y - gridBoundingRectangle.Y);

                do
                {
                    var hitTest = this.Grid.HitTest(point);
                    if (hitTest.Panel == this.Panel &&
                        hitTest.Row == this._row)
                    {
                        boundingRectangle.Y = boundingRectangle.Y + hitTest.Rect.Y;
                        boundingRectangle.Height = hitTest.Rect.Height;
                        break;
                    }

                    // An empty hit rectangle would give a zero step and the loop could not
                    // advance, so the search stops with a default rectangle.
                    if (hitTest.Rect == Rect.Empty)
                    {
                        return default(Rect);
                    }

                    // Steps to the next row below; e.g. a panel starting at grid Y 30 with
                    // 20-pixel rows probes Y 30, 50, 70 until the row matches or Y reaches the
                    // grid height.
                    point.Y += hitTest.Rect.Height;
                } while (point.Y < gridBoundingRectangle.Height);
            }

            return boundingRectangle;
        }

        protected override string GetClassNameCore()
        {
            return "BrateTraRow";
        }

        protected override AutomationOrientation GetOrientationCore()
        {
            return AutomationOrientation.Horizontal;
        }

        void IExpandCollapseProvider.Expand()
        {
            this._rowObj.IsCollapsed = false;
        }

        void IExpandCollapseProvider.Collapse()
        {
            this._rowObj.IsCollapsed = true;
        }

        ExpandCollapseState IExpandCollapseProvider.ExpandCollapseState
        {
            get
            {
                // Leaf is checked first, so a childless row reports LeafNode even when IsCollapsed
                // is true.
                if (!this._rowObj.HasChildren)
                {
                    return ExpandCollapseState.LeafNode;
                }

                if (this._rowObj.IsCollapsed)
                {
                    return ExpandCollapseState.Collapsed;
                }

                return ExpandCollapseState.Expanded;
            }
        }

        void IScrollItemProvider.ScrollIntoView()
        {
            var boundingRectangle = this.PanelPeer.GetBoundingRectangle();
            var gridBoundingRectangle = this.GridPeer.GetBoundingRectangle();

            var point = new Point(boundingRectangle.X - gridBoundingRectangle.X, boundingRectangle.Y - gridBoundingRectangle.Y);

            // Takes the column under the panel's top-left corner, so scrolling brings the row into
            // view at that column.
            int column = this.Grid.HitTest(point).Column;
            this.Grid.ScrollIntoView(this._row, column);
        }

        void ISelectionItemProvider.AddToSelection()
        {
            this.Grid.Rows[this._row].Selected = true;
        }

        void ISelectionItemProvider.RemoveFromSelection()
        {
            this.Grid.Rows[this._row].Selected = false;
        }

        void ISelectionItemProvider.Select()
        {
            // Same as AddToSelection; other rows' selection is left as it is.
            this.Grid.Rows[this._row].Selected = true;
        }

        bool ISelectionItemProvider.IsSelected
        {
            get
            {
                return this.Grid.Rows[this._row].Selected;
            }
        }

        IRawElementProviderSimple ISelectionItemProvider.SelectionContainer
        {
            get
            {
                return this.ProviderFromPeer(this.PanelPeer);
            }
        }

        private void EnsureCellPeers()
        {
            int index = 0;
            // Child count is re-read on each pass rather than cached.
            while (index < VisualTreeHelper.GetChildrenCount(this.Panel))
            {
                var obj = (FrameworkElement)VisualTreeHelper.GetChild(this.Panel, index);

                // Each child is cast to FrameworkElement and its Grid.Row and Grid.Column values
                // read as ints, so every child must be such an element.
                var row = (int)obj.GetValue(Windows.UI.Xaml.Controls.Grid.RowProperty);
                var column = (int)obj.GetValue(Windows.UI.Xaml.Controls.Grid.ColumnProperty);
                if (row == this._row &&
                    !this._cellPeers.ContainsKey(column))
                {
                    // The new cell peer gets this row peer as its parent along with the visual
                    // element found.
                    this._cellPeers[column] = new BrateTraCellAutomationPeer(this.Grid, this.Panel, this._row, column, this, obj);
                }
                index++;
            }
        }
    }
}
