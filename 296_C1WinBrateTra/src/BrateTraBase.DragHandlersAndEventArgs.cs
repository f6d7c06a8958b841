using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;

// disable "obsolete" warnings
#pragma warning disable 618

namespace C1.Win.BrateTra
{
    #region drag/drop

    internal class GridDropHandler
    {
        private BrateTraBase _view;

        private DropModeEnum _mode;

        // timing for control dragging
        private long _lastTime;
        private int _scrollCount;
        /// <summary>
        /// Delays are in milliseconds, matching the clock at line 167, which divides 100-nanosecond
        /// ticks by 10000. The first scroll waits _delayStart and later ones wait _delayScroll.
        /// </summary>
        private long _delayStart = 500, _delayScroll = 50, _delay = 500;
        private Point _ptScroll;

        //---------------------------------------------------------------
        #region ** ctor

        internal GridDropHandler(BrateTraBase view)
        {
            // Drop is off by default. Setting Mode is what turns on AllowDrop on the view.
            _view = view;
            _mode = DropModeEnum.None;
            _ptScroll = new Point(0, 0);
        }

        #endregion

        //---------------------------------------------------------------
        #region ** object model

        /// <summary>
        /// Gets or sets a value that determines how the control handles drag and drop operations.
        /// </summary>
        public DropModeEnum Mode
        {
            get
            {
                return _mode;
            }
            set
            {
                _mode = value;
                // Keeps the control's AllowDrop in step with the mode, so setting None also stops
                // the control from receiving drag events at all.
                _view.AllowDrop = (_mode != DropModeEnum.None);
            }
        }
        #endregion

        //---------------------------------------------------------------
        #region ** drop/drop implementation

        /// <summary>
        /// Called from the grid view OnDragEnter override.
        /// </summary>
        /// <param name="e"></param>
        public void OnDragEnter(DragEventArgs e)
        {
            // is the mode automatic?
            if (_mode != DropModeEnum.Automatic)
                return;

            // allow only valid data
            e.Effect = DragDropEffects.None;
            // Only text or file-name data is accepted. Anything else leaves the effect at None, so
            // OnDragOver and OnDragDrop ignore it.
            if (GetDropString(e.Data).Length > 0)
                e.Effect = GetDropEffect(e);
        }

        /// <summary>
        /// Called from the grid view OnDragOver override.
        /// </summary>
        /// <param name="e"></param>
        public void OnDragOver(DragEventArgs e)
        {
            // is the mode automatic?
            if (_mode != DropModeEnum.Automatic)
                return;

            // continue doing what we did before (repeat is here to avoid dependency on OnDragEnter)
            if (e.Effect != DragDropEffects.None)
                e.Effect = GetDropEffect(e);

            // check if scrolling is required
            if (e.Effect != DragDropEffects.None)
                HandleDragScroll(e);
        }

        /// <summary>
        /// Called from the grid view OnDragDrop override.
        /// </summary>
        /// <param name="e"></param>
        public void OnDragDrop(DragEventArgs e)
        {
            // is the mode automatic?
            if (_mode != DropModeEnum.Automatic || e.AllowedEffect == DragDropEffects.None)
                return;

            // get drop position
            var hit = _view.HitTest();
            // Drop target is the cell under the cursor, expanded to its range. A drop on a fixed
            // row or column is refused.
            var rg = _view.GetCellRange(hit.Row, hit.Column);

            // no can drop on a fixed cell
            if (rg.r1 < _view.Rows.Fixed || rg.c1 < _view.Cols.Fixed)
                return;

            // extend range to full bottom/right if possible
            rg.r2 = _view.Rows.Count - 1;
            // The range is widened to the last row and column so the paste can fill as much as the
            // text needs. It is trimmed back to the pasted size after SetClipRange.
            rg.c2 = _view.Cols.Count - 1;

            // paste from within the same ListBox grid should always start at
            // left column (the target is the entire row)
            if (object.Equals(e.Data.GetData(GridDragHandler.CF_GRIDSRC), _view.GridModel) &&
                _view.SelectionMode == SelectionModeEnum.ListBox)
            {
                // In ListBox mode a drag from this same grid carries whole rows, so the paste
                // starts at the first scrollable column instead of the dropped-on column.
                rg.c1 = _view.Cols.Fixed;
            }

            // get the text to paste
            var txt = GetDropString(e.Data);
            // An empty string means there is nothing usable to paste, so the grid and selection
            // are left unchanged.
            if (txt.Length == 0)
                return;

            // and paste it
            var sz = _view.SetClipRange(rg, txt, true, false, true, true);
            // SetClipRange reports the size actually filled. For example, a 3-column by 2-row
            // paste at r1=5, c1=2 selects rows 5 to 6 and columns 2 to 4.
            rg.c2 = rg.c1 + sz.Width - 1;
            rg.r2 = rg.r1 + sz.Height - 1;
            // The pasted area becomes the selection. On a same-grid move, the drag handler reads
            // this selection back after DoDragDrop returns.
            _view.Select(rg, false);

            // Notify the source grid that we pasted on a different grid.
            try
            {
                // Tags the data with the target grid's model. A source grid that sees its own
                // model here knows the drop landed on itself. A failure only loses this tag, so it
                // is swallowed.
                e.Data.SetData(GridDragHandler.CF_GRIDDST, _view.GridModel);
            }
            catch { } // ignore errors
        }

        /// <summary>
        /// Show mouse cursor for scrolling when dragging near the edge of the grid.
        /// </summary>
        /// <param name="e"></param>
        private void HandleDragScroll(DragEventArgs e)
        {
            // see if we are dragging near the grid edge
            var key = QueryDragScroll(e);
            // Outside the edge band the Scroll bit is cleared and the timer reset. Re-entering the
            // band then waits the full start delay again.
            if (key == Keys.None)
            {
                e.Effect &= ~DragDropEffects.Scroll;
                _lastTime = 0;
                return;
            }
            // Scroll is OR'ed into the effect so the cursor shows scrolling while the copy or move
            // effect is kept.
            e.Effect |= DragDropEffects.Scroll;

            // see if enough time passed since last scroll
            var time = DateTime.Now.Ticks / 10000;
            // The first tick inside the edge band only arms the timer and resets the step sizes.
            // No scrolling happens until _delayStart has passed.
            if (_lastTime == 0)
            {
                _scrollCount = 0;
                // Horizontal step is a third of a default column width and vertical step half a
                // default row height. With 20-pixel rows the first vertical step is 10 pixels.
                _ptScroll.X = _view.Cols.DefaultSizeDisplay / 3;
                _ptScroll.Y = _view.Rows.DefaultSizeDisplay / 2;
                _lastTime = time;
                _delay = _delayStart;
                return;
            }
            // Example: the first scroll comes 500 ms after entering the band, then one every 50 ms
            // for as long as the cursor stays there.
            if (time - _lastTime < _delay)
                return;
            _lastTime = time;
            // After the first scroll the delay drops to the short repeat interval.
            _delay = _delayScroll;

            // scroll the grid
            _scrollCount++;
            // Every 20th scroll the vertical step grows by half a row, up to 10 default rows. With
            // 20-pixel rows it goes 10, 20, 30 and so on, stopping at 200 pixels. The horizontal
            // step never changes.
            if (_scrollCount % 20 == 0) // accelerate
            {
                if (_ptScroll.Y < 10 * _view.Rows.DefaultSizeDisplay)
                {
                    _ptScroll.Y += _view.Rows.DefaultSizeDisplay / 2;
                }
            }
            // Left and Up add to ScrollPosition while Right and Down subtract. Keep this sign
            // pairing if the directions are touched.
            var pt = _view.ScrollPosition;
            switch (key)
            {
                case Keys.Left: pt.X += _ptScroll.X; break;
                case Keys.Right: pt.X -= _ptScroll.X; break;
                case Keys.Up: pt.Y += _ptScroll.Y; break;
                case Keys.Down: pt.Y -= _ptScroll.Y; break;
            }
            // Writing ScrollPosition back is what actually moves the grid. Only one direction is
            // applied per tick.
            _view.ScrollPosition = pt;
        }

        /// <summary>
        /// Returns the direction to scroll when the cursor is within dragInset pixels of the
        /// scrollable area's edge, or Keys.None otherwise.
        /// </summary>
        private Keys QueryDragScroll(DragEventArgs e)
        {
            const int dragInset = 10;

            // get scrollable rectangle
            var rc = _view.ScrollableRectangle;
            // Grows the area by one pixel on each side so a cursor exactly on the border still
            // counts as inside.
            rc.Inflate(+1, +1);

            // and convert to client coordinates
            Point pt = new Point(e.X, e.Y);
            // DragEventArgs gives screen coordinates, so they are converted before testing against
            // the client-space rectangle.
            pt = _view.PointToClient(pt);
            if (rc.Contains(pt))
            {
                // Checks run left, right, top, bottom. In a corner the horizontal direction wins,
                // and only one direction is returned.
                if (pt.X <= rc.Left + dragInset) return Keys.Left;
                if (pt.X >= rc.Right - dragInset) return Keys.Right;
                if (pt.Y <= rc.Top + dragInset) return Keys.Up;
                if (pt.Y >= rc.Bottom - dragInset) return Keys.Down;
            }
            return Keys.None;
        }

        // decide whether to move or copy
        private DragDropEffects GetDropEffect(DragEventArgs e)
        {
            // default is copy, use move if ALT pressed
            var eff = (DragDropEffects)((e.KeyState & 8) != 0 ? 1 : 2);

            // check if ALT key is allowed
            if (eff == DragDropEffects.Move && (e.AllowedEffect & DragDropEffects.Move) == 0)
                eff = DragDropEffects.Copy; // not allowed

            // can't move down from file manager
            if (eff == DragDropEffects.Move && e.Data.GetDataPresent(DataFormats.FileDrop))
                eff = DragDropEffects.Copy;

            // done
            return eff;
        }

        // get text or file names from drop data
        private string GetDropString(System.Windows.Forms.IDataObject data)
        {
            // Plain text takes precedence over a file list when the data carries both.
            if (data.GetDataPresent(DataFormats.Text))
            {
                return (string)data.GetData(DataFormats.Text);
            }
            if (data.GetDataPresent(DataFormats.FileDrop))
            {
                // File names are joined with CRLF, one name per line. An empty file list yields an
                // empty string, which the callers treat as no usable data.
                var files = (string[])data.GetData(DataFormats.FileDrop);
                var names = string.Empty;
                for (int i = 0; i < files.Length; i++)
                {
                    if (i > 0) names += "\r\n";
                    names += files[i];
                }
                return names;
            }
            return string.Empty;
        }

        #endregion
    }

    /// <summary>
    /// Starts drag operations from the grid's selection when the drag mode is automatic, and clears
    /// the source cells after a move.
    /// </summary>
    internal class GridDragHandler
    {
        /// <summary>
        /// Width in pixels of the band just inside the selection border where a mouse press is
        /// treated as the start of a drag.
        /// </summary>
        internal const int USERDD_TOL = 3;
        /// <summary>
        /// Custom clipboard formats. CF_GRIDSRC marks the grid model a drag came from, and
        /// CF_GRIDDST is written back by the drop target.
        /// </summary>
        internal const string CF_GRIDSRC = "c1fg_src";
        internal const string CF_GRIDDST = "c1fg_dst";

        private BrateTraBase _view;

        private DragModeEnum _mode;

        //---------------------------------------------------------------
        #region ** ctor

        internal GridDragHandler(BrateTraBase view)
        {
            _view = view;
            // Dragging is off by default. Manual makes both mouse handlers return immediately.
            _mode = DragModeEnum.Manual;
        }

        #endregion

        //---------------------------------------------------------------
        #region ** object model

        /// <summary>
        /// Gets or sets a value that determines how the control handles drag and drop operations.
        /// </summary>
        public DragModeEnum Mode
        {
            get { return _mode; }
            set { _mode = value; }
        }
        #endregion

        //---------------------------------------------------------------
        #region ** drop/drop implementation

        public bool HandleMouseMove(MouseEventArgs e)
        {
            // check if automatic drag and drop is enabled
            if (_mode == DragModeEnum.Manual)
                return false;

            // if the grid does not have focus, don't drag
            if (!_view.Focused)
                return false;

            // Verify that the cell clicked is not a fixed cell.
            var cell = _view.GetCellAt(e.X, e.Y);
            // A press on a fixed row or column never starts a drag.
            if (cell.Y < _view.Rows.Fixed || cell.X < _view.Cols.Fixed)
                return false;

            // get the selection
            Rectangle rc = new Rectangle(-100, -100, -100, -100);
            if (_view.SelectionMode == SelectionModeEnum.ListBox)
            {
                // In ListBox mode only the single cell under the cursor is tested, and only if its
                // row is selected.
                if (_view.Rows[cell.Y].Selected)
                {
                    rc = _view.GetCellRect(cell.Y, cell.X, false);
                }
            }
            else
            {
                CellRange r = _view.Selection;
                Rectangle rc1 = _view.GetCellRect(r.r1, r.c1, false);
                Rectangle rc2 = _view.GetCellRect(r.r2, r.c2, false);
                // Otherwise the hit area is the union of the selection's first and last cell
                // rectangles.
                rc = Rectangle.Union(rc1, rc2);
            }

            // check if we hit the selection
            if (!rc.Contains(e.X, e.Y))
                return false;
            // Shrinking by the tolerance and rejecting points still inside leaves only the 3-pixel
            // ring along the selection's edge. Presses in the interior keep their normal selection
            // behavior.
            rc.Inflate(-USERDD_TOL, -USERDD_TOL);
            if (rc.Contains(e.X, e.Y))
                return false;

            return true;
        }

        // start dragging the selection when automatic dragging is enabled
        public void HandleMouseDown(MouseEventArgs e)
        {
            // Check if automatic drag and drop is enabled
            DragDropEffects DropEffect = DragDropEffects.None;
            // Manual does nothing. The automatic modes fix which effects the drag may offer the
            // target.
            switch (_mode)
            {
                case DragModeEnum.Manual:
                    return;
                case DragModeEnum.Automatic:
                    DropEffect = DragDropEffects.Copy | DragDropEffects.Move;
                    break;
                case DragModeEnum.AutomaticCopy:
                    DropEffect = DragDropEffects.Copy;
                    break;
                case DragModeEnum.AutomaticMove:
                    DropEffect = DragDropEffects.Move;
                    break;
            }

            // get selection
            CellRange sel = _view.Selection;
            // The payload is built from data only, before the StartDrag event, so a handler can
            // inspect or replace its contents. ListBox mode copies selected rows, and other modes
            // copy the selection range.
            System.Windows.Forms.IDataObject DataObject =
                new DataObject((_view.SelectionMode == SelectionModeEnum.ListBox)
                    ? _view.GridModel.GetClipSelRows(ClipboardCopyModeEnum.DataOnly, true)
                    : _view.GridModel.GetClipRange(sel, ClipboardCopyModeEnum.DataOnly, true, true));

            // fire the event to allow users to override
            _view.OnStartDrag(DataObject, ref DropEffect);
            // A handler can cancel the drag by setting the effect to None.
            if (DropEffect != DragDropEffects.None)
            {
                // Tags the payload with this grid's model so a drop handler can tell that the drag
                // came from the same grid.
                DataObject.SetData(CF_GRIDSRC, _view.GridModel);
                var effect = _view.DoDragDrop(DataObject, DropEffect);
                // Only a move clears the source. A copy leaves the original cells untouched.
                if ((effect & DragDropEffects.Move) != 0)
                {
                    // Cut
                    CellRange TargetRange = _view.GetCellRange(-1, -1);
                    // When the drop landed on this same grid, the drop handler has already
                    // selected the pasted range. That range is passed to the clear instead of the
                    // empty default.
                    if (object.Equals(DataObject.GetData(CF_GRIDDST), _view.GridModel))
                        TargetRange = _view.Selection;
                    sel.ClearDataContent(TargetRange);
                }
            }
        }
        #endregion
    }
    #endregion

    #region EventArg classes

    /// <summary>
    /// Provides data for the <see cref="BrateTraBase.BeforeMouseDown"/> event and the 
    /// <see cref="BrateTraBase.CellButtonClick"/> event of the <see cref="BrateTraBase"/> control.
    /// </summary>
    public class BeforeMouseDownEventArgs : EventArgs
    {
        /// <summary>
        /// Copies the values out of the mouse event so the arguments stay valid after the original
        /// event object is gone.
        /// </summary>
        public BeforeMouseDownEventArgs(MouseEventArgs e)
        {
            Button = e.Button;
            Clicks = e.Clicks;
            X = e.X;
            Y = e.Y;
            Delta = e.Delta;
            Cancel = false;
        }

        /// <summary>
        /// Used when no mouse event is at hand. The position is read from the current cursor and
        /// converted to client coordinates, and the wheel delta is zero.
        /// </summary>
        public BeforeMouseDownEventArgs(BrateTraBase view, MouseButtons buttons, int clicks)
        {
            Button = buttons;
            Clicks = clicks;
            var pt = view.PointToClient(Control.MousePosition);
            X = pt.X;
            Y = pt.Y;
            Delta = 0;
            Cancel = false;
        }

        /// <summary>
        /// Gets which mouse button was pressed.
        /// </summary>
        public MouseButtons Button { get; }

        /// <summary>
        /// Gets the number of times the mouse button was pressed and released.
        /// </summary>
        public int Clicks { get; }

        /// <summary>
        /// Gets the x-coordinate of a mouse click, in pixels.
        /// </summary>
        public int X { get; }

        /// <summary>
        /// Gets the y-coordinate of a mouse click, in pixels.
        /// </summary>
        public int Y { get; }

        /// <summary>
        /// Gets a signed count of the number of detents the mouse wheel has rotated.
        /// </summary>
        public int Delta { get; }

        /// <summary>
        /// Gets/sets a value indicating whether the event should be canceled.
        /// </summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Provides data for the <see cref="BrateTraBase.BeforeDragColumn"/>,
    /// <see cref="BrateTraBase.AfterDragColumn"/>, <see cref="BrateTraBase.BeforeDragRow"/> and
    /// <see cref="BrateTraBase.AfterDragRow"/> of the <see cref="BrateTraBase"/> control.
    /// </summary>
    public class DragRowColEventArgs : EventArgs
    {
        public DragRowColEventArgs(int row, int col, int position)
        {
            Row = row;
            Col = col;
            Position = position;
            Cancel = false;
        }

        /// <summary>
        /// Gets the current row being moved.
        /// </summary>
        public int Row { get; }

        /// <summary>
        /// Gets the current column being moved.
        /// </summary>
        public int Col { get; }

        /// <summary>
        /// Gets the position in which the row or column is being placed.
        /// </summary>
        public int Position { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the event should be canceled.
        /// </summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Provides data for the <see cref="BrateTraBase.BeforeSort"/> and <see cref="BrateTraBase.AfterSort"/> events
    /// of the <see cref="BrateTraBase"/> control.
    /// </summary>
    public class SortColEventArgs : EventArgs
    {
        public SortColEventArgs(int col, SortFlags order)
        {
            Col = col;
            Order = order;
            // Both flags start false. A handler sets Handled when it has sorted the data itself.
            Cancel = this.Handled = false;
        }

        /// <summary>
        /// Gets the number of the column that is being sorted.
        /// </summary>
        public int Col { get; }

        /// <summary>
        /// Gets or sets a <see cref="SortFlags"/> value with the sort order for the new columns setting.
        /// </summary>
        public SortFlags Order { get; set; }

        /// <summary>
        /// Gets/sets a value indicating whether the event should be canceled.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the sorting operation has been handled by the event handler.
        /// </summary>
        public bool Handled { get; set; }
    }

    /// <summary>
    /// Provides data for the <see cref="BrateTraBase.CellButtonClick"/>,
    /// <see cref="BrateTraBase.BeforeMergeCells"/> and <see cref="BrateTraBase.AfterMergeCells"/> events
    /// of the <see cref="BrateTraBase"/> control.
    /// </summary>
    public class RowColEventArgs : EventArgs
    {
        public RowColEventArgs(int row, int col)
        {
            Row = row;
            Col = col;
            Cancel = false;
        }

        /// <summary>
        /// Gets the row index for the cell whose edit button was clicked or
        /// where two cells are merged.
        /// </summary>
        public int Row { get; }

        /// <summary>
        /// Gets the column index for the cell whose edit button was clicked or
        /// where two cells are merged.
        /// </summary>
        public int Col { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the event should be canceled.
        /// </summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Provides data for the <see cref="BrateTraBase.BeforeSelChange"/> and 
    /// <see cref="BrateTraBase.AfterSelChange"/> events of the <see cref="BrateTraBase"/> control.
    /// </summary>
    public class RangeEventArgs : EventArgs
    {
        public RangeEventArgs(CellRange rgOld, CellRange rgNew)
        {
            OldRange = rgOld;
            NewRange = rgNew;
            Cancel = false;
        }

        /// <summary>
        /// Gets a <see cref="CellRange"/> that represents the current selection.
        /// </summary>
        public CellRange OldRange { get; }

        /// <summary>
        /// Gets a <see cref="CellRange"/> that represents the range being selected.
        /// </summary>
        public CellRange NewRange { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the event should be canceled.
        /// </summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Provides data for the <see cref="BrateTraBase.GetToolTipText"/> event of
    /// the <see cref="BrateTraBase"/> control.
    /// </summary>
    public class ToolTipEventArgs : RowColEventArgs
    {
        public ToolTipEventArgs(int row, int col, string toolTipText)
            : base(row, col)
        {
            ToolTipText = toolTipText;
        }

        /// <summary>
        /// Gets or sets the tool tip text.
        /// </summary>
        public string ToolTipText { get; set; }
    }

    /// <summary>
    /// Provides data for the <see cref="BrateTraBase.KeyDownEdit"/> and 
    /// <see cref="BrateTraBase.KeyUpEdit"/> events of the <see cref="BrateTraBase"/> control.
    /// </summary>
    public class KeyEditEventArgs : EventArgs
    {
        public KeyEditEventArgs(int row, int col, KeyEventArgs e)
        {
            Row = row;
            Col = col;
            Alt = e.Alt;
            Shift = e.Shift;
            Control = e.Control;
            KeyCode = e.KeyCode;
            KeyData = e.KeyData;
            KeyValue = e.KeyValue;
            Modifiers = e.Modifiers;
            Handled = false;
        }

        /// <summary>
        /// Gets the row that corresponds to the cell being edited.
        /// </summary>
        public int Row { get; }

        /// <summary>
        /// Gets the column that corresponds to the cell being edited.
        /// </summary>
        public int Col { get; }

        /// <summary>
        /// Gets the keyboard value for the edited cell.
        /// </summary>
        public int KeyValue { get; }

        /// <summary>
        /// Gets a System.Windows.Forms.Keys representing the key code for the edited cell.
        /// </summary>
        public Keys KeyCode { get; }

        /// <summary>
        /// Gets a System.Windows.Forms.Keys representing the key data for the edited cell.
        /// </summary>
        public Keys KeyData { get; }

        /// <summary>
        /// Gets a System.Windows.Forms.Keys representing the modifier flags (CTRL, SHIFT,
        /// and ALT) that indicate which combination of modifier keys were pressed.
        /// </summary>
        public Keys Modifiers { get; }

        /// <summary>
        /// Gets a value indicating whether the ALT key was pressed.
        /// </summary>
        public bool Alt { get; }

        /// <summary>
        /// Gets a value indicating whether the CTRL key was pressed.
        /// </summary>
        public bool Control { get; }

        /// <summary>
        /// Gets a value indicating whether the SHIFT key was pressed.
        /// </summary>
        public bool Shift { get; }

        /// <summary>
        /// Gets or sets a value indicating whether or not an event is handled.
        /// </summary>
        public bool Handled { get; set; }
    }

    /// <summary>
    /// Provides data for the <see cref="BrateTraBase.KeyPressEdit"/> 
    /// event of the <see cref="BrateTraBase"/> control.
    /// </summary>
    public class KeyPressEditEventArgs : EventArgs
    {
        #region Instance Variables
        private int _row;
        private int _col;
        private char _keyChar;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the row that corresponds to the cell being edited.
        /// </summary>
        public int Row
        {
            get
            {
                return _row;
            }
        }

        /// <summary>
        /// Gets the column that corresponds to the cell being edited.
        /// </summary>
        public int Col
        {
            get
            {
                return _col;
            }
        }

        /// <summary>
        /// Gets the value of the pressed key.
        /// </summary>
        public char KeyChar
        {
            get
            {
                return _keyChar;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the event has been handled.
        /// </summary>
        public bool Handled { get; set; }

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the KeyPressEditEventArgs class
        /// with the specified parameters.
        /// </summary>
        /// <param name="row">The row that corresponds to the cell being edited.</param>
        /// <param name="col">The column that corresponds to the cell being edited.</param>
        /// <param name="key">The value of the key that was pressed.</param>
        public KeyPressEditEventArgs(int row, int col, Char key)
        {
            _row = row;
            _col = col;
            _keyChar = key;
            Handled = false;
        }
        #endregion
    }

    /// <summary>
    /// Provides data for the <see cref="BrateTraBase.ValidateEdit"/> and
    /// <see cref="BrateTraBase.ChangeEdit"/> events of a <see cref="BrateTraBase"/>.
    /// </summary>
    public class ValidateEditEventArgs : EventArgs
    {
        public ValidateEditEventArgs(int row, int col, CheckEnum check)
        {
            Row = row;
            Col = col;
            Checkbox = check;
            Cancel = false;
        }

        /// <summary>
        /// Gets the zero-based index for the row in the control that is validated.
        /// </summary>
        public int Row { get; }

        /// <summary>
        /// Gets the zero-based index for the column in the control that is validated.
        /// </summary>
        public int Col { get; }

        /// <summary>
        /// Gets a <see cref="CheckEnum"/> value that represents the state of a cell in the control that is validated.
        /// </summary>
        public CheckEnum Checkbox { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the event should be canceled.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating why editor validation failed.
        /// </summary>
        public EditorValidationFailedReason FailedReason { get; set; }
    }

    /// <summary>
    /// Provides data for the <see cref="BrateTraBase.Error"/> event of
    /// the <see cref="BrateTraBase"/> control.
    /// </summary>
    public class GridErrorEventArgs : EventArgs
    {
        public GridErrorEventArgs(int row, int col, Exception exception, bool handled)
        {
            Row = row;
            Col = col;
            Exception = exception;
            Handled = handled;
        }

        /// <summary>
        /// Gets the current row index.
        /// </summary>
        public int Row { get; }

        /// <summary>
        /// Gets the current column index.
        /// </summary>
        public int Col { get; }

        /// <summary>
        /// Gets an <see cref="Exception"/> object that is being raised.
        /// </summary>
        public Exception Exception { get; }

        /// <summary>
        /// Gets or sets a value indicating whether or not an event is handled.
        /// </summary>
        public bool Handled { get; set; }
    }

    /// <summary>
    /// Provides data for the <see cref="BrateTraBase.GetErrorInfo"/> event of
    /// the <see cref="BrateTra"/> control.
    /// </summary>
    public class GetErrorInfoEventArgs : EventArgs
    {
        public GetErrorInfoEventArgs(int row, int col)
        {
            Row = row;
            Col = col;
            ErrorText = string.Empty;
        }

        /// <summary>
        /// Gets the current row index.
        /// </summary>
        public int Row { get; }

        /// <summary>
        /// Gets the current column index.
        /// </summary>
        public int Col { get; }

        /// <summary>
        /// Gets or sets the error description text.
        /// </summary>
        public string ErrorText { get; set; }
    }

    /// <summary>
    /// Provides data for the <see cref="BrateTraBase.OwnerDrawCell"/> event
    /// of the <see cref="BrateTraBase"/> control.
    /// </summary>
    public class OwnerDrawCellEventArgs : EventArgs
    {
        #region ** fields

        private BrateTraBase _view;
        private Graphics _graphics;
        private int _row;
        private int _col;
        private SellaRex _sellaRex;
        private Rectangle _bounds;
        private string _text;
        private IList<CharacterRange> _search;
        private Image _image;
        private bool _measuring;
        private Sparkline _sparkline;
        private DrawColorMode _colorMode;
        private Image _checkImage;

        #endregion 
        #region ** ctor/dtor

        /// <summary>
        /// Initializes a new instance of the <see cref="OwnerDrawCellEventArgs"/> class.
        /// </summary>
        /// <param name="view">Parent <see cref="BrateTraBase"/> control.</param>
        /// <param name="graphics">The <see cref="Graphics"/> used to paint the cell.</param>
        /// <param name="row">The current row index.</param>
        /// <param name="col">The current column index.</param>
        /// <param name="style">A <see cref="SellaRex"/> associated with the cell.</param>
        /// <param name="bounds">A <see cref="Rectangle"/> that represents the size and position of the cell.</param>
        /// <param name="text">The formatted text of the cell.</param>
        /// <param name="img">The image of the cell.</param>
        /// <param name="colorMode">Specifies whether BackColor will be inverted for measuring.</param>
        public OwnerDrawCellEventArgs(
            BrateTraBase view,
            Graphics graphics, int row, int col, SellaRex style,
            Rectangle bounds, string text, Image img, DrawColorMode colorMode = DrawColorMode.Color)
        {
            // initialize
            _view = view;
            _graphics = graphics;
            _row = row;
            _col = col;
            _sellaRex = style;
            _bounds = bounds;
            _text = text;
            _image = img;
            // An empty bounds rectangle marks a measuring pass. DrawCell then draws nothing.
            _measuring = bounds.Equals(Rectangle.Empty);
            _colorMode = colorMode;
            Handled = false;
        }

        /// <summary>
        /// Carries the search highlight ranges, sparkline and check image, which the public
        /// constructor leaves null.
        /// </summary>
        internal OwnerDrawCellEventArgs(
            BrateTraBase view,
            Graphics graphics, int row, int col, SellaRex style,
            Rectangle bounds, string text, IList<CharacterRange> search, 
            Image img, Sparkline sparkline, DrawColorMode colorMode, Image checkImage)
        {
            // initialize
            _view = view;
            _graphics = graphics;
            _row = row;
            _col = col;
            _sellaRex = style;
            _bounds = bounds;
            _text = text;
            _search = search;
            _image = img;
            _measuring = bounds.Equals(Rectangle.Empty);
            _sparkline = sparkline;
            _colorMode = colorMode;
            _checkImage = checkImage;
            Handled = false;
        }
        #endregion

        //------------------------------------------------------------
        #region ** object model

        /// <summary>
        /// Gets the graphics object where the cell will be drawn.
        /// </summary>
        public Graphics Graphics
        {
            get { return _graphics; }
        }

        /// <summary>
        /// Gets the index for the row that contains the given cell.
        /// </summary>
        public int Row
        {
            get { return _row; }
        }

        /// <summary>
        /// Gets the index for the column that contains the given cell.
        /// </summary>
        public int Col
        {
            get { return _col; }
        }

        /// <summary>
        /// Gets or sets the <see cref="SellaRex"/> used to paint the cell.
        /// </summary>
        public SellaRex Style
        {
            get { return _sellaRex; }
            set { _sellaRex = value; }
        }

        /// <summary>
        /// Gets a <see cref="Rectangle"/> that represents the boundaries of the cell that is being painted.
        /// </summary>
        public Rectangle Bounds
        {
            get { return _bounds; }
        }

        /// <summary>
        /// Gets or sets the string representation of the cell.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        internal IList<CharacterRange> Search
        {
            get { return _search; }
        }

        internal Sparkline Sparkline
        {
            get { return _sparkline; }
        }

        internal Image CheckImage
        {
            get { return _checkImage; }
            set { _checkImage = value; }
        }

        /// <summary>
        /// Gets or sets the image to be displayed for the cell.
        /// </summary>
        public Image Image
        {
            get { return _image; }
            set { _image = value; }
        }

        /// <summary>
        /// Gets a value that indicates whether the cell is being measured (no drawing).
        /// </summary>
        public bool Measuring
        {
            get { return _measuring; }
        }

        /// <summary>
        /// Gets a value that indicates whether BackColor will be inverted for measuring.
        /// </summary>
        public DrawColorMode ColorMode
        {
            get { return _colorMode; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not an event is handled.
        /// </summary>
        public bool Handled { get; set; }

        #endregion

        //------------------------------------------------------------
        #region ** implementation

        /// <summary>
        /// Draws the current cell on the grid.
        /// </summary>
        /// <param name="flags"></param>
        public void DrawCell(DrawCellFlags flags)
        {
            // cannot draw if measuring
            if (Measuring || Bounds.Width == 0 || Bounds.Height == 0)
                return;

            // draw cell
            _view.DrawCellBase(_graphics, Row, Col, StyleDisplay, Bounds, Text, Search, Image, flags, Sparkline, ColorMode, CheckImage);

            // mark as handled so grid will not repaint cell.
            Handled = true;
        }

        /// <summary>
        /// Draws the current cell on the grid  (This is overloaded).
        /// </summary>
        public void DrawCell()
        {
            // Draws every part of the cell and marks the event handled.
            DrawCell(DrawCellFlags.All);
        }

        /// <summary>
        /// Gets the <see cref="C1.Win.BrateTra.Util.Styles.Style"/> for the cell after inheritance.
        /// This property is intended for internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1.Win.BrateTra.Util.Styles.Style StyleDisplay
        {
            // Throws when a handler has set Style to null, since there is no style to resolve.
            get
            {
                if (_sellaRex == null)
                    throw new NullReferenceException(RuntimeStrings.Errors.NullStyleInOwnerDraw);

                // get the style and parent
                C1.Win.BrateTra.Util.Styles.Style us = _sellaRex._style;
                // If the user's style, or its parent, is already the cell's display style, it is
                // returned as is. Otherwise the style is re-parented onto the display style so
                // inherited settings still apply.
                var usp = us.GetParent();

                // get the display style
                var disp = _view.GetStyleDisplay(Row, Col);

                // fixup parent style for inherited and display styles
                if (disp.Equals(us) || disp.Equals(usp))
                {
                    // this is the normal case -
                    // the us style is directly on the cell
                    // or it's the parent of the inherited style,
                    // so there's no need for fixups
                    return us;
                }
                else
                {
                    // the cell has two or more styles applied to it
                    // (row and column, user and cell, etc.), so the
                    // user's style is based on the display style
                    var disp2 = us.SetParent(disp, false);

                    // done
                    return disp2;
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Provides data for the <see cref="BrateTraBase.GetUnboundValue"/> and
    /// and the <see cref="BrateTraBase.SetUnboundValue"/> events of
    /// the <see cref="BrateTraBase"/> control.
    /// </summary>
    public class UnboundValueEventArgs : EventArgs
    {
        public UnboundValueEventArgs(int row, int col, object value)
        {
            Row = row;
            Col = col;
            Value = value;
        }

        /// <summary>
        /// Gets the row that corresponds to the current cell.
        /// </summary>
        public int Row { get; }

        /// <summary>
        /// Gets the column that corresponds to the current cell.
        /// </summary>
        public int Col { get; }

        /// <summary>
        /// Gets or sets the value of the current cell.
        /// </summary>
        public object Value { get; set; }
    }

    /// <summary>
    /// Provides data for the <see cref="BrateTraBase.BeforeDelete"/>, 
    /// <see cref="BrateTraBase.AfterDelete"/>, <see cref="BrateTraBase.BeforeInsert"/>, 
    /// <see cref="BrateTraBase.AfterInsert"/>, <see cref="BrateTraBase.SubtotalPosition"/> 
    /// events on the <see cref="BrateTraBase"/> control.
    /// </summary>
    public class SubtotalEventArgs : EventArgs
    {
        public SubtotalEventArgs(
            AggregateEnum function, int level, int groupFrom, int groupTo, 
            int totalOn, string caption, int newRowIndex, bool isNewRow, 
            int top, int bottom, object aggregateValue, SellaRex style)
        {
            Function = function;
            Level = level;
            GroupFrom = groupFrom;
            GroupTo = groupTo;
            TotalOn = totalOn;
            Caption = caption;
            NewRowIndex = newRowIndex;
            IsNewRow = isNewRow;
            Top = top;
            Bottom = bottom;
            AggregateValue = aggregateValue;
            Style = style;
        }

        /// <summary>
        /// Gets the function of the <see cref="Subtotal"/> being removed.
        /// </summary>
        public AggregateEnum Function { get; }

        /// <summary>
        /// Gets the outline level of the <see cref="Subtotal"/> being removed.
        /// </summary>
        public int Level { get; }

        /// <summary>
        /// Gets the index of the first row in the range over which the <see cref="Subtotal"/> is being removed.
        /// </summary>
        public int GroupFrom { get; }

        /// <summary>
        /// Gets the index of the last row in the range over which the <see cref="Subtotal"/> is being removed.
        /// </summary>
        public int GroupTo { get; }

        /// <summary>
        /// Gets the index of the column over which the <see cref="Subtotal"/> is being removed.
        /// </summary>
        public int TotalOn { get; }

        /// <summary>
        /// Gets or sets the text of the caption of the <see cref="Subtotal"/> being removed.
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// For <see cref="GridModel.BeforeInsert"/> and <see cref="GridModel.AfterInsert"/>
        /// events, this parameter is the index of the new subtotal row.
        /// </summary>
        public int NewRowIndex { get; }

        /// <summary>
        /// For <see cref="GridModel.BeforeInsert"/> and <see cref="GridModel.AfterInsert"/>
        /// events, this parameter is True if the row is being inserted and False if an existing 
        /// row is being replaced.
        /// </summary>
        public bool IsNewRow { get; }

        /// <summary>
        /// For <see cref="GridModel.BeforeDelete"/> and <see cref="GridModel.AfterDelete"/>
        /// and <see cref="GridModel.BeforeInsert"/> and <see cref="GridModel.AfterInsert"/> events, 
        /// these parameters contains all the range of rows deleted or inserted.
        /// </summary>
        public int Top { get; }

        /// <summary>
        /// For <see cref="GridModel.BeforeDelete"/> and <see cref="GridModel.AfterDelete"/>
        /// and <see cref="GridModel.BeforeInsert"/> and <see cref="GridModel.AfterInsert"/> events, 
        /// these parameters contains all the range of rows deleted or inserted.
        /// </summary>
        public int Bottom { get; }

        /// <summary>
        /// Gets or sets the value of the subtotal or total to be displayed in cell.
        /// The parameter is valid for <see cref="GridModel.SubtotalPosition"/>.
        /// </summary>
        public object AggregateValue { get; set; }

        /// <summary>
        /// Gets or sets the name of the <see cref="SellaRex"/> to be applied to a subtotal or total.
        /// The parameter is valid for <see cref="GridModel.SubtotalPosition"/>.
        /// </summary>
        public SellaRex Style { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the event should be canceled.
        /// </summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Provides data for the <see cref="BrateTraBase.GetLocalizedString"/> event.
    /// </summary>
    public class GetLocalizedStringEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetLocalizedStringEventArgs"/> class.
        /// </summary>
        /// <param name="value">The localized value of the string property.</param>
        /// <param name="componentName">The <see cref="P:System.ComponentModel.Component.Name"/> property of the component.</param>
        /// <param name="parent">The parent control of the component.</param>
        /// <param name="component">The component.</param>
        public GetLocalizedStringEventArgs(String value, string componentName, Control parent, Component component)
        {
            Value = value;
            ComponentName = componentName;
            Parent = parent;
            Component = component;
        }

        /// <summary>
        /// Gets or sets the value of the string property.
        /// </summary>
        public String Value { get; set; }

        /// <summary>
        /// Gets the <see cref="P:System.ComponentModel.Component.Name"/> property of the component.
        /// </summary>
        public string ComponentName { get; }

        /// <summary>
        /// Gets the parent control of the component.
        /// </summary>
        public Control Parent { get; }

        /// <summary>
        /// Gets the component.
        /// </summary>
        public Component Component { get; }
    }

    /// <summary>
    /// Provides data for the <see cref="BrateTraBase.CustomizeFilterEditor"/> event.
    /// </summary>
    public class CustomizeFilterEditorEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets an UI element uses to define filter settings.
        /// </summary>
        public Control Control { get; set; }
        /// <summary>
        /// Gets a Column that the filter is defined for.
        /// </summary>
        public Column Column { get; private set; }
        /// <summary>
        /// Gets an editor type of Control that will be passed into Control property.
        /// Null value means that no editor is defined for a column.
        /// </summary>
        public Type EditorType { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomizeFilterEditorEventArgs"/> class with the specified parameters.
        /// </summary>
        /// <param name="column">The column that the filter is defined for.</param>
        /// <param name="editorType">Type of Control that can be passed into Control property. If it is null then no editor is defined for a column.</param>
        public CustomizeFilterEditorEventArgs(Column column, Type editorType)
        {
            Column = column;
            EditorType = editorType;
        }
    }
    #endregion

}
