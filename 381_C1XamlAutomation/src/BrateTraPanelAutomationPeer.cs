/*
 * Exposes a grid panel to UI Automation as a pane whose children are per-row peers. The owner is
 * held as dynamic, so the grid, its rows, view range and cell type are read through late binding
 * at run time. Row peers are created on demand by EnsureRowPeers and cached by row index, both
 * when a client enumerates children and when a single cell peer is requested. Native child peers
 * from the base class are captured on each child enumeration so that GetNativeChildren can later
 * match them to an area by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using C1.Xaml.Automation.Ranges;
using Windows.Foundation;

namespace C1.Xaml.Automation
{
    public class BrateTraPanelAutomationPeer : FrameworkElementAutomationPeer
    {
        dynamic _owner;
        /// <summary>
        /// Cached row peers keyed by row index; entries are added lazily and never removed here, so
        /// the same peer is reused for an index.
        /// </summary>
        Dictionary<int, BrateTraRowAutomationPeer> _rowPeers = new Dictionary<int, BrateTraRowAutomationPeer>();
        /// <summary>
        /// Snapshot of the base class children, refreshed on each GetChildrenCore call and empty
        /// until the first one.
        /// </summary>
        List<AutomationPeer> _nativeChildPeers = new List<AutomationPeer>();

        /// <summary>
        /// BrateTraPanelAutomationPeer
        /// </summary>
        public BrateTraPanelAutomationPeer(FrameworkElement owner) : base(owner)
        {
            _owner = owner;
        }

        // owner as FlexGridPanel
        dynamic Grid { get { return _owner.Grid; } }

        Panel OwnerPanel
        {
            get { return (Panel)Owner; }
        }

        internal bool IsCells { get { return _owner.CellType.ToString() == "Cell"; } }
        internal bool IsColumnHeader { get { return _owner.CellType.ToString() == "ColumnHeader"; } }
        internal bool IsColumnFooter { get { return _owner.CellType.ToString() == "ColumnFooter"; } }
        /// <summary>
        /// Not visible when the bounding rectangle is empty or has zero width or height.
        /// </summary>
        internal bool IsVisible { get { Rect rect = GetBoundingRectangle(); return !rect.IsEmpty && rect.Height > 0 && rect.Width > 0; } }

        internal List<AutomationPeer> GetNativeChildren(Rect rect)
        {
            var children = new List<AutomationPeer>();
            foreach (var peer in _nativeChildPeers)
            {
                var peerRect = peer.GetBoundingRectangle();
                // A peer belongs to the area containing its center, e.g. bounds at (10,20) sized
                // 40x10 give the point (30,25).
                var peerPoint = new Point(peerRect.X + peerRect.Width / 2, peerRect.Y + peerRect.Height / 2);
                if (rect.Contains(peerPoint))
                    children.Add(peer);
            }
            return children;
        }

        internal BrateTraCellAutomationPeer GetCellPeer(int row, int column)
        {
            // Creates the row peer if needed, then delegates the column lookup to it; null is
            // returned when the grid has no rows.
            EnsureRowPeers(row, row);
            if (_rowPeers.ContainsKey(row))
                return _rowPeers[row].GetCellPeer(column);
            return null;
        }

        //-----------------------------------------------------------------
        // AutomationPeer overrides

        protected override string GetClassNameCore()
        {
            // A ColumnHeader panel, for example, reports the class name
            // "BrateTraPanelColumnHeader".
            return "BrateTraPanel" + Convert.ToString(_owner.CellType);
        }
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Pane;
        }

        protected override string GetNameCore()
        {
            string name = Convert.ToString(_owner.CellType);
            if (name == "Cell")
                name = "Cells";
            return name;
        }

        protected override IList<AutomationPeer> GetChildrenCore()
        {
            _nativeChildPeers.Clear();
            var native = base.GetChildrenCore();
            if (native != null)
                _nativeChildPeers.AddRange(native);

            var rg = Grid.ViewRange;
            // Only the cell panel maps to the visible rows; header and footer panels expose a
            // single row peer at index 0.
            int top = IsCells ? rg.TopRow : 0;
            int bottom = IsCells ? rg.BottomRow : 0;
            EnsureRowPeers(top, bottom);
            var children = new List<AutomationPeer>();
            // When the grid has no rows EnsureRowPeers adds nothing, and this check avoids looking
            // up absent rows.
            if (_rowPeers.Count > 0)
            {
                for (int i = top; i <= bottom; i++)
                    children.Add(_rowPeers[i]);
            }
            return children;
        }

        void EnsureRowPeers(int top, int bottom)
        {
            if (Grid.Rows.Count > 0)
            {
                for (int i = top; i <= bottom; i++)
                {
                    if (!_rowPeers.ContainsKey(i))
                        _rowPeers[i] = new BrateTraRowAutomationPeer(Grid, _owner, i);
                }
            }
        }

        //------------------------------------------------------------
        void ParseHint(string hint, out int row, out int col)
        {
            row = -1;
            col = -1;
            if (string.IsNullOrEmpty(hint))
                return;
            var parts = hint.Split(',');
            // A hint such as "3,5" yields row 3 and column 5; any other part count leaves both at
            // -1, and a non-numeric part becomes 0 because TryParse writes 0 on failure.
            if (parts.Length == 2 || parts.Length == 4)
            {
                int.TryParse(parts[0], out row);
                int.TryParse(parts[1], out col);
            }
        }
    }
}
