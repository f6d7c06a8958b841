/*
 * Exposes a grid panel to UI Automation as a pane whose children are row peers, created on demand,
 * stored by row index and reused across calls. The owner is held as dynamic, so its CellType and
 * Grid (rows, view range) are resolved at run time. GetChildrenCore refreshes the native child
 * peers and returns row peers for the visible rows when the panel holds cells, or row 0 otherwise.
 * GetCellPeer and GetCellPeers create any needed row peers through EnsureRowPeers before asking a
 * row peer for its cells. GetNativeChildren matches the stored native peers against a rectangle,
 * so its result reflects the last GetChildrenCore call.
 */
using System;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Automation
{
    /// <summary>
    /// Implements the automation peer for the content presenter inside the flex grid.
    /// </summary>
    public class BrateTraPanelAutomationPeer : FrameworkElementAutomationPeer
    {
        #region Constructor

        /// <summary>
        /// Initializes the instance of <see cref="BrateTraPanelAutomationPeer"/>.
        /// </summary>
        /// <param name="owner">A <see cref="FrameworkElement"/> that is associated with this <see cref="BrateTraPanelAutomationPeer"/>.</param>
        public BrateTraPanelAutomationPeer(FrameworkElement owner) : base(owner)
        {
            _owner = owner;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Held as dynamic so that members such as Grid and CellType, which FrameworkElement does
        /// not have, bind at run time.
        /// </summary>
        private dynamic _owner;

        /// <summary>
        /// Row peers stored by row index; entries are added here but never removed, so a row keeps
        /// the same peer across calls.
        /// </summary>
        private Dictionary<int, BrateTraRowAutomationPeer> _rowPeers = new Dictionary<int, BrateTraRowAutomationPeer>();
        /// <summary>
        /// Filled by GetChildrenCore; GetNativeChildren reads whatever this list held after that
        /// call.
        /// </summary>
        List<AutomationPeer> _nativeChildPeers = new List<AutomationPeer>();

        #endregion

        #region Private

        private dynamic Grid => _owner.Grid;

        private Panel OwnerPanel => (Panel)Owner;

        #endregion

        #region ObjectModel


        internal bool IsCells => _owner.CellType.ToString() == "Cell";
        internal bool IsColumnHeader => _owner.CellType.ToString() == "ColumnHeader";

        internal bool IsColumnFooter => _owner.CellType.ToString() == "ColumnFooter";

        internal bool IsVisible
        {
            get
            {
                var rect = base.GetBoundingRectangle();

                // An empty rectangle, or one with zero width or height, counts as not visible.
                return !rect.IsEmpty && rect.Height > 0 && rect.Width > 0;
            }
        }

        internal List<AutomationPeer> GetNativeChildren(Rect rect)
        {
            var children = new List<AutomationPeer>();

            foreach (var peer in _nativeChildPeers)
            {
                var b = peer.GetBoundingRectangle();
                // A native peer belongs to the rectangle when its centre does: bounds at X 10, Y
                // 20, width 30, height 40 give the point (25, 40).
                var candidate = new Point(b.X + b.Width / 2, b.Y + b.Height / 2);

                if (rect.Contains(candidate))
                {
                    children.Add(peer);
                }
            }

            return children;
        }

        internal BrateTraCellAutomationPeer GetCellPeer(int row, int column)
        {
            // Creates the row peer if it is missing; when the grid has no rows, none is made and
            // null is returned.
            EnsureRowPeers(row, row);

            if (_rowPeers.ContainsKey(row))
                return _rowPeers[row].GetCellPeer(column);

            return null;
        }

        internal List<BrateTraCellAutomationPeer> GetCellPeers(int topRow, int leftColumn, int bottomRow, int rightColumn)
        {
            var list = new List<BrateTraCellAutomationPeer>();

            // Negative start indices are clamped to 0. Peers are created only up to the last grid
            // row; rows past it that have no stored peer, and cells for which the row peer returns
            // null, are skipped.
            topRow = Math.Max(topRow, 0);
            leftColumn = Math.Max(leftColumn, 0);

            EnsureRowPeers(topRow, Math.Min(bottomRow, (int)Grid.Rows.Count - 1));

            for (var row = topRow; row <= bottomRow; row++)
            {
                for (var col = leftColumn; col <= rightColumn; col++)
                {
                    if (_rowPeers.ContainsKey(row))
                    {
                        var peer = _rowPeers[row].GetCellPeer(col);

                        if (peer != null)
                            list.Add(peer);
                    }
                }
            }

            return list;
        }
        #endregion

        #region ControlledElementPeer

        protected override string GetClassNameCore()
        {
            return "BrateTraPanel" + Convert.ToString(_owner.CellType);
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Pane;
        }

        protected override string GetNameCore()
        {
            string name = Convert.ToString(_owner.CellType);

            // The cell panel gets a plural name; other cell types keep their own text.
            if (name == "Cell")
                name = "Cells";

            return name;
        }

        protected override IList<AutomationPeer> GetChildrenCore()
        {
            // Cleared first so that native peers from an earlier call do not linger.
            _nativeChildPeers.Clear();

            var children = base.GetChildrenCore();

            //all children of the presenter are native owned
            if (children != null)
                _nativeChildPeers.AddRange(children);

            var gridParent = (Grid.ViewRange);
            // Cell panels expose the rows of the current view range; header and footer panels
            // expose only row 0.
            int top = IsCells ? gridParent.TopRow : 0;
            int bottom = IsCells ? gridParent.BottomRow : 0;

            EnsureRowPeers(top, bottom);

            var peers = new List<AutomationPeer>();

            if (_rowPeers.Count > 0)
            {
                for (var i = top; i <= bottom; i++)
                {
                    peers.Add(_rowPeers[i]);
                }
            }

            return peers;
        }

        private void EnsureRowPeers(int top, int bottom)
        {
            if (Grid.Rows.Count > 0)
            {
                for (var i = top; i <= bottom; i++)
                {
                    // Only missing indices get a new peer, so repeated calls reuse existing peers
                    // and keep their identity.
                    if (!_rowPeers.ContainsKey(i))
                        _rowPeers[i] = new BrateTraRowAutomationPeer(Grid, _owner, i);
                }
            }
        }

        private void ParseHint(string hint, out int row, out int col)
        {
            row = -1;
            col = -1;

            if (!string.IsNullOrEmpty(hint))
            {
                var parts = hint.Split(new char[] { ',' });

                // Two or four comma-separated parts are accepted, and the first two are read as
                // row and column: "3,5" gives row 3, column 5. Any other count leaves both at -1.
                // A part that fails to parse becomes 0, because TryParse sets its output to 0 on
                // failure.
                if (parts.Length == 2 || parts.Length == 4)
                {
                    int.TryParse(parts[0], out row);
                    int.TryParse(parts[1], out col);
                }
            }
        }

        #endregion
    }
}
