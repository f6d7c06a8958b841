using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// In Automatic drag modes, starts a drag of the selected cells. After a move, it clears the
    /// source cells when the drop marked this grid as the target.
    /// </summary>
    internal class GridDragHandler
    {
        internal const int DragBorderWidth = 3;
        /// <summary>
        /// The drop handler writes DestFormat with this grid's reference to confirm the paste
        /// landed here.
        /// </summary>
        internal const string SourceFormat = "c1fg_src";
        internal const string DestFormat = "c1fg_dst";

        BrateTraBase _grid;
        DragModeEnum _dragMode;

        internal GridDragHandler(BrateTraBase grid)
        {
            _grid = grid;
            _dragMode = DragModeEnum.Manual;
        }

        public DragModeEnum DragMode
        {
            get { return _dragMode; }
            set { _dragMode = value; }
        }

        public bool CanStartDrag(MouseEventArgs e)
        {
            if (_dragMode == DragModeEnum.Manual)
                return false;

            // don't start drag on [harmless] inactive clicks
            if (!_grid.Focused)
                return false;

            // don't start drag on fixed cells
            var hit = _grid.cr(e.X, e.Y);
            if (hit.Y < _grid.Rows.Fixed || hit.X < _grid.Cols.Fixed)
                return false;

            // Get selected rectangle
            Rectangle rcSel = new Rectangle(-100, -100, -100, -100);
            if (_grid.SelectionMode == SelectionModeEnum.ListBox)
            {
                // ListBox: use the cell under the mouse if its row is selected
                if (_grid.Rows[hit.Y].Selected)
                    rcSel = _grid.GetCellRect(hit.Y, hit.X, false);
            }
            else
            {
                // drag on a range or multiple cells on current row
                CellRange sel = _grid.Selection;
                Rectangle rTL = _grid.GetCellRect(sel.r1, sel.c1, false);
                Rectangle rBR = _grid.GetCellRect(sel.r2, sel.c2, false);
                // The union of the corner cells covers the whole selection.
                rcSel = Rectangle.Union(rTL, rBR);
            }
            if (!rcSel.Contains(e.X, e.Y))
                return false;

            // only start dragging from the outer edge of the selection
            rcSel.Inflate(-DragBorderWidth, -DragBorderWidth);
            if (rcSel.Contains(e.X, e.Y))
                return false;

            return true;
        }

        public void StartDrag(MouseEventArgs e)
        {
            // evaluate what to do
            var allowed = DragDropEffects.None;
            switch (_dragMode)
            {
                case DragModeEnum.Manual:
                    return;
                case DragModeEnum.Automatic:
                    allowed = DragDropEffects.Copy | DragDropEffects.Move;
                    break;
                case DragModeEnum.AutomaticCopy:
                    allowed = DragDropEffects.Copy;
                    break;
                case DragModeEnum.AutomaticMove:
                    allowed = DragDropEffects.Move;
                    break;
            }

            // prepare to drag
            var sel = _grid.Selection;
            // ListBox mode drags the selected rows; other modes drag the selection range.
            IDataObject data = new DataObject(_grid.SelectionMode == SelectionModeEnum.ListBox
                ? _grid.al_.ac(ClipboardCopyModeEnum.DataOnly, true)
                : _grid.al_.ad(sel, ClipboardCopyModeEnum.DataOnly, true, true));

            // drag
            _grid.an(data, ref allowed);
            if (allowed != DragDropEffects.None)
            {
                // include reference to self
                data.SetData(SourceFormat, _grid.al_);
                if ((_grid.DoDragDrop(data, allowed) & DragDropEffects.Move) != 0)
                {
                    // assume no cells to delete
                    CellRange rngDel = _grid.GetCellRange(-1, -1);

                    // get selection if the target is us
                    if (object.Equals(data.GetData(DestFormat), _grid.al_))
                        rngDel = _grid.Selection;

                    // delete source cells
                    sel.a(rngDel);
                }
            }
        }
    }
}
