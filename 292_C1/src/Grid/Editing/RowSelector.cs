/*
 * Keeps a grid's SelectedRowCollection in step with row clicks, using the current modifier keys to
 * decide whether to extend, toggle or replace the selection. An anchor row, -1 when unset, is
 * recorded when the first row enters an empty selection or when a Shift range starts without one.
 * Shift ranges extend from that anchor, and ClearSelection and ResetAnchor drop it.
 */
using System;
using System.Windows.Forms;

using C1.Win.C1TrueDBGrid;

namespace Grid.Editing
{
    /// <summary>
    /// used to support extending keyboard/mouse based row selection.
    /// </summary>
    internal class RowSelector
    {
        private SelectedRowCollection selectedRowColl;
        private C1.Win.C1TrueDBGrid.BaseGrid.View view;
        /// <summary>
        /// -1 means no anchor; RemoveRow leaves it as is, so a later Shift range can start from a
        /// row that is no longer selected.
        /// </summary>
        private int anchorRow = -1;

        /// <summary>
        /// to initialize the selectedRow objects.
        /// </summary>
        /// <param name="view">The View object to provide selectedRow with several layout details</param>
        /// <param name="selRowColl">the selected row collection object, which will contain selected rows.</param>
        internal RowSelector(C1.Win.C1TrueDBGrid.BaseGrid.View view, SelectedRowCollection selRowColl)
        {
            this.view = view;
            this.selectedRowColl = selRowColl;
        }
        internal void SelectRow(int relRow)
        {
            // Shift is checked first, so Shift+Ctrl extends a range rather than toggling the row.
            Keys mods = Control.ModifierKeys;
            if ((mods & Keys.Shift) != 0)
                ShiftSelect(relRow);
            else if ((mods & Keys.Control) != 0)
            {
                if (this.selectedRowColl.IndexOf(relRow) == -1)
                    AddRow(relRow);
                else
                    RemoveRow(relRow);
            }
            else
            {
                ClearSelection();
                AddRow(relRow);
            }
        }

        private void ShiftSelect(int relRow)
        {
            // With no anchor, the clicked row becomes the anchor and is the only row added.
            if (this.anchorRow == -1)
            {
                this.anchorRow = relRow;
                this.selectedRowColl.Add(relRow);
                return;
            }
            this.selectedRowColl.BeginUpdate(false);
            // Every row between anchor and click is added, inclusive, e.g. anchor 5 and click 2
            // adds rows 2, 3, 4 and 5, and the anchor stays at 5.
            int startIndex = Math.Min(relRow, this.anchorRow);
            int endIndex = Math.Max(relRow, this.anchorRow);
            for (int index = startIndex; index <= endIndex; ++index)
                this.selectedRowColl.Add(index);
        }

        /// <summary>
        /// Rows already in a non-empty collection are skipped; the first row added to an empty
        /// collection becomes the anchor.
        /// </summary>
        internal void AddRow(int relRow)
        {
            if (this.selectedRowColl.Count > 0)
            {
                if (this.selectedRowColl.IndexOf(relRow) != -1)
                    return;
                this.selectedRowColl.Add(relRow);
            }
            else
            {
                this.anchorRow = relRow;
                this.selectedRowColl.Add(relRow);
            }
        }

        internal void RemoveRow(int relRow)
        {
            int index = this.selectedRowColl.IndexOf(relRow);
            if (index == -1)
                return;
            this.selectedRowColl.RemoveAt(index);
        }

        internal void ClearSelection()
        {
            ResetAnchor();
            this.selectedRowColl.BeginUpdate(false);
        }
        internal void ResetAnchor()
        {
            this.anchorRow = -1;
        }
    }
}
