// Written from its callers (BrateTraGroupPanel.FlexGrid and the panel's group mouse events): drags a column header of
// the grid onto the group panel to group by that column, and a group within the panel to move it, or off the panel to
// remove it. While a drag is over the panel, the panel's marker shows where the group would go.
namespace C1.Win.BrateTra
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    internal class GroupDragHelper : IDisposable
    {
        private readonly BrateTra _grid;
        private readonly BrateTraGroupPanel _panel;
        private string _draggedColumn;      // a column of the grid whose header is being dragged
        private string _draggedGroup;       // a group of the panel that is being dragged
        private bool _groupMoved;

        public GroupDragHelper(BrateTra grid, BrateTraGroupPanel panel)
        {
            _grid = grid;
            _panel = panel;
            _grid.MouseDown += Grid_MouseDown;
            _grid.MouseMove += Grid_MouseMove;
            _grid.MouseUp += Grid_MouseUp;
            _grid.BeforeDragColumn += Grid_BeforeDragColumn;
            _panel.GroupMouseDown += Panel_GroupMouseDown;
            _panel.GroupMouseMove += Panel_GroupMouseMove;
            _panel.GroupMouseUp += Panel_GroupMouseUp;
        }

        public void Dispose()
        {
            _grid.MouseDown -= Grid_MouseDown;
            _grid.MouseMove -= Grid_MouseMove;
            _grid.MouseUp -= Grid_MouseUp;
            _grid.BeforeDragColumn -= Grid_BeforeDragColumn;
            _panel.GroupMouseDown -= Panel_GroupMouseDown;
            _panel.GroupMouseMove -= Panel_GroupMouseMove;
            _panel.GroupMouseUp -= Panel_GroupMouseUp;
        }

        /// <summary>Whether the screen point lies over the panel.</summary>
        internal bool IsOverPanel(Point screenPoint)
        {
            return _panel.Visible && _panel.RectangleToScreen(_panel.ClientRectangle).Contains(screenPoint);
        }

        /// <summary>Starts dragging a column when its header is pressed.</summary>
        internal void BeginColumnDrag(int x, int y)
        {
            var hit = _grid.HitTest(x, y);
            _draggedColumn = null;
            if (hit.Type != HitTestTypeEnum.ColumnHeader || hit.Column < _grid.Cols.Fixed)
                return;
            string name = _grid.Cols[hit.Column].Name;
            if (!string.IsNullOrEmpty(name) && _panel.FindIndexOfGroupDescription(name) < 0)
                _draggedColumn = name;
        }

        /// <summary>Ends a column drag: dropped on the panel, the grid is grouped by the column there.</summary>
        internal void EndColumnDrag(Point screenPoint)
        {
            string name = _draggedColumn;
            _draggedColumn = null;
            _panel.SetNewGroupMarkerVisibility(false);
            if (name == null || !IsOverPanel(screenPoint))
                return;
            var groups = _panel.GetFlexGridGroupDescriptionsList();
            if (_panel.CanAddNewGroup(groups))
                _panel.AddGroup(name, _panel.GetIndexOfNewGroup(), groups);
        }

        /// <summary>Ends a group drag: dropped off the panel the group goes, on it the group moves there.</summary>
        internal void EndGroupDrag(Point screenPoint)
        {
            string name = _draggedGroup;
            bool moved = _groupMoved;
            _draggedGroup = null;
            _groupMoved = false;
            _panel.SetNewGroupMarkerVisibility(false);
            if (name == null || !moved)
                return;
            if (IsOverPanel(screenPoint))
                _panel.MoveGroupToNewPosition(name, _panel.GetIndexOfNewGroup());
            else
                _panel.RemoveGroup(name);
        }

        private void Grid_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                BeginColumnDrag(e.X, e.Y);
        }

        private void Grid_MouseMove(object sender, MouseEventArgs e)
        {
            if (_draggedColumn != null)
                _panel.SetNewGroupMarkerVisibility(IsOverPanel(Control.MousePosition));
        }

        private void Grid_MouseUp(object sender, MouseEventArgs e)
        {
            if (_draggedColumn != null)
                EndColumnDrag(Control.MousePosition);
        }

        // a header let go over the panel groups (on the mouse-up that follows); the grid does not move its column
        private void Grid_BeforeDragColumn(object sender, DragRowColEventArgs e)
        {
            if (IsOverPanel(Control.MousePosition))
                e.Cancel = true;
        }

        private void Panel_GroupMouseDown(object sender, GroupMouseEventArgs e)
        {
            _draggedGroup = e.GroupName;
            _groupMoved = false;
        }

        private void Panel_GroupMouseMove(object sender, GroupMouseEventArgs e)
        {
            if (_draggedGroup == null)
                return;
            _groupMoved = true;
            _panel.SetNewGroupMarkerVisibility(IsOverPanel(Control.MousePosition));
        }

        private void Panel_GroupMouseUp(object sender, GroupMouseEventArgs e)
        {
            EndGroupDrag(Control.MousePosition);
        }
    }
}
