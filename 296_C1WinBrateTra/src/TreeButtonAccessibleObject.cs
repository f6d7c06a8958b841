/*
 * Exposes the expand and collapse button of a tree cell. It reports Expanded or Collapsed state, a
 * + or - value, and an Expand or Collapse action. The tree node is found again through the row at
 * the stored index on every call, so each answer reflects the node's state at that moment. Grid
 * access goes through the parent's GetGrid method, and a missing grid, row or node reads as
 * collapsed.
 */
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// FlexGrid tree button accessible object implementation.
    /// </summary>
    internal class TreeButtonAccessibleObject : AccessibleObject
    {
        /// <summary>
        /// Parent passed in at construction. It is returned as Parent and supplies the grid through
        /// GetGrid.
        /// </summary>
        private CellAccessible _parent;
        private int _rowIndex;
        private int _columnIndex;

        internal TreeButtonAccessibleObject(CellAccessible parent, int rowIndex, int columnIndex)
        {
            _parent = parent;
            _rowIndex = rowIndex;
            _columnIndex = columnIndex;
        }

        #region overrides

        public override AccessibleObject Parent
        {
            get { return _parent; }
        }

        public override string Name
        {
            // Named after the row only. The column index is not part of the name.
            get { return string.Format("Row {0} outline button", _rowIndex); }
        }

        public override AccessibleRole Role
        {
            get { return AccessibleRole.OutlineButton; }
        }

        public override AccessibleStates State
        {
            get
            {
                AccessibleStates state = AccessibleStates.Default;
                // Exactly one of Expanded or Collapsed is set. A row without a node reports
                // Collapsed.
                if (IsExpanded)
                {
                    state |= AccessibleStates.Expanded;
                }
                else
                {
                    state |= AccessibleStates.Collapsed;
                }
                return state;
            }
        }

        #endregion

        #region location navigation

        public override Rectangle Bounds
        {
            get
            {
                var grid = Grid;
                if (grid == null)
                    return Rectangle.Empty;
                var tree = grid.Tree;
                if (tree == null)
                    return Rectangle.Empty;
                // The tree supplies the button rectangle, which is converted to screen coordinates
                // through the grid control, as cell bounds are.
                Rectangle rcButton = tree.GetButtonRect(_rowIndex, _columnIndex);
                return grid.RectangleToScreen(rcButton);
            }
        }

        #endregion

        #region value

        public override string Value
        {
            get
            {
                // + means the node is not expanded, and - that it is. A missing node shows +.
                if (!IsExpanded)
                    return "+";
                return "-";
            }
        }

        #endregion

        #region action

        public override string DefaultAction
        {
            get
            {
                // Names the toggle that DoDefaultAction performs, so Expand is offered while the
                // node is collapsed.
                if (!IsExpanded)
                    return "Expand";
                return "Collapse";
            }
        }

        public override void DoDefaultAction()
        {
            // With no node there is nothing to toggle, so the call does nothing.
            if (Node == null)
                return;
            // Flips the node's Expanded flag. The next State, Value or DefaultAction read sees the
            // new state, because each reads the node again.
            Node.Expanded = !Node.Expanded;
        }

        #endregion

        #region helpers

        internal BrateTraBase Grid
        {
            get { return _parent?.GetGrid(); }
        }

        private Node Node
        {
            get
            {
                // Looks the node up again on every access, from the row at the stored index. A
                // missing grid, rows collection or row gives null.
                var rows = Grid?.Rows;
                if (rows == null)
                    return null;
                var row = rows[_rowIndex];
                if (row == null)
                    return null;
                return row.Node;
            }
        }

        private bool IsExpanded
        {
            get
            {
                var node = Node;
                if (node == null)
                    return false;
                return node.Expanded;
            }
        }

        #endregion
    }
}
