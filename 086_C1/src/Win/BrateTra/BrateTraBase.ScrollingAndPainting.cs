/*
 * Handles row validation events, row- and column-aligned scrolling, cursor movement, cell
 * hit-testing and cell rectangles, column sorting, tracking of the visible range, and grid
 * painting. Scrollbar requests arrive in OnChangeScrollBarPosition. When ScrollByRowColumn is set,
 * it turns line, page and thumb commands into positions that line up with row or column edges.
 * UpdateScrollSizes takes the scroll extent from the last row and column, then calls
 * UpdateVisibleRange, which recomputes VisibleRange and moves the active editor. PaintGrid draws
 * the scrollable rows first and the fixed and frozen rows after them. It then draws the
 * locked-structure column overlays and fills the empty area past the last cell.
 */
namespace C1.Win.BrateTra {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using C1.Win.BrateTra.Util;
    using C1.Win.BrateTra.Util.Styles;

    public abstract partial class BrateTraBase : C1.Win.BrateTra.Util.BaseControls.ScrollableControl, 
        C1.Util.Localization.ILocalizableGrid, ISupportInitialize
    {
        #region Event Members

        /// <summary>
        /// Subscribers are kept in beforeTreeNodeHandler. Add and remove both use a
        /// compare-and-swap loop, so two threads subscribing at once cannot overwrite each other's
        /// change.
        /// </summary>
        [C1.Win.Localization.C1Description(typeof(RuntimeStrings), "RowValidating", "Fires when a row is losing focus and needs to be validated.")]
        public event RowColEventHandler RowValidating {
            add {
                // Add the new subscriber in a thread safe way
                RowColEventHandler oldHandler;
                // Each pass reads the current delegate and builds the combined list. It publishes
                // that list only if the field still holds the value it read. If another thread
                // changed the field in between, CompareExchange returns a different delegate and
                // the loop retries with the new value.
                do {
                    oldHandler = beforeTreeNodeHandler;
                    RowColEventHandler newHandler = (RowColEventHandler)System.Delegate.Combine(oldHandler, value);
                    if (System.Threading.Interlocked.CompareExchange<RowColEventHandler>(ref beforeTreeNodeHandler, newHandler, oldHandler) == oldHandler) {
                        break;
                    }
                } while (true);
            }
            remove {
                RowColEventHandler oldHandler;
                // Uses the same retry pattern as add, with Delegate.Remove. Removing a handler
                // that was never added leaves the list as it is, and the swap then succeeds on the
                // first pass.
                do {
                    oldHandler = beforeTreeNodeHandler;
                    RowColEventHandler newHandler = (RowColEventHandler)System.Delegate.Remove(oldHandler, value);
                    if (System.Threading.Interlocked.CompareExchange<RowColEventHandler>(ref beforeTreeNodeHandler, newHandler, oldHandler) == oldHandler) {
                        break;
                    }
                } while (true);
            }
        }

        /// <summary>
        /// Raises the <see cref="RowValidating"/> event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected virtual void OnRowValidating(RowColEventArgs e) {
            // Handlers may set Cancel on e. OnValidating copies that flag back to the control's
            // own CancelEventArgs.
            if (this.beforeTreeNodeHandler != null) {
                this.beforeTreeNodeHandler(this, e);
            }
        }
        
        /// <summary>
        /// Subscribers are kept in afterTreeNodeHandler, using the same lock-free add and remove
        /// loop as RowValidating.
        /// </summary>
        [C1.Win.Localization.C1Description(typeof(RuntimeStrings), "RowValidated", "Fires after a row lost focus and has been validated.")]
        public event RowColEventHandler RowValidated {
            add {
                // Add the new subscriber in a thread safe way
                RowColEventHandler oldHandler;
                do {
                    oldHandler = afterTreeNodeHandler;
                    RowColEventHandler newHandler = (RowColEventHandler)System.Delegate.Combine(oldHandler, value);
                    if (System.Threading.Interlocked.CompareExchange<RowColEventHandler>(ref afterTreeNodeHandler, newHandler, oldHandler) == oldHandler) {
                        break;
                    }
                } while (true);
            }
            remove {
                RowColEventHandler oldHandler;
                do {
                    oldHandler = afterTreeNodeHandler;
                    RowColEventHandler newHandler = (RowColEventHandler)System.Delegate.Remove(oldHandler, value);
                    if (System.Threading.Interlocked.CompareExchange<RowColEventHandler>(ref afterTreeNodeHandler, newHandler, oldHandler) == oldHandler) {
                        break;
                    }
                } while (true);
            }
        }

        /// <summary>
        /// Raises the <see cref="RowValidated"/> event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected virtual void OnRowValidated(RowColEventArgs e) {
            // OnValidated calls this only when the grid has a current row.
            if (this.afterTreeNodeHandler != null) {
                this.afterTreeNodeHandler(this, e);
            }
        }

        #endregion

        #region Scrolling
        /// <summary>
        /// These command codes are passed as cmd to OnChangeScrollBarPosition. Their values follow
        /// the standard Windows scrollbar request codes, SB_LINEUP through SB_ENDSCROLL.
        /// </summary>
        private const int SB_LINEUP = 0;
        private const int SB_LINEDOWN = 1;
        private const int SB_PAGEUP = 2;
        private const int SB_PAGEDOWN = 3;
        private const int SB_THUMBPOSITION = 4;
        private const int SB_THUMBTRACK = 5;
        private const int SB_TOP = 6;
        private const int SB_BOTTOM = 7;
        private const int SB_ENDSCROLL = 8;

        /// <summary>
        /// Returns the new scroll position in pixels. Without ScrollByRowColumn, the base class
        /// decides. Otherwise, line and page moves stop where a row or column edge meets the
        /// viewport edge. Thumb commands are turned into line moves starting at the thumb position.
        /// </summary>
        protected override int OnChangeScrollBarPosition(int cmd, bool verticalBar, int curPos, int trackPos) {
            if ((this.ScrollOptions & ScrollFlags.ScrollByRowColumn) == 0) {
                return base.OnChangeScrollBarPosition(cmd, verticalBar, curPos, trackPos);
            }

            Rectangle rect;
            int index;
            switch (cmd) {
                // Top maps to position 0 and bottom to the largest int, which stands for the far
                // end of the content.
                case SB_TOP:
                    return 0;
                case SB_BOTTOM:
                    return int.MaxValue;
                // Handles thumb dragging. When ScrollTrackInternal is off, the view stays put
                // during the drag. lastRowIndex holds the previous track position across messages,
                // and -1 means no drag has started. The first message only records that position.
                // For example, with lastRowIndex 100 and trackPos 140, the request becomes a
                // line-down measured from 140, and 140 is stored for the next message.
                case SB_THUMBTRACK:
                    if (!ScrollTrackInternal)
                        return curPos;
                    if (lastRowIndex < 0)
                        lastRowIndex = trackPos;
                    if (trackPos == lastRowIndex)
                        return curPos;
                    cmd = trackPos > lastRowIndex ? SB_LINEDOWN : SB_LINEUP;
                    lastRowIndex = trackPos;
                    curPos = trackPos;
                    break;
                // Handles thumb release. It has an effect only with DelayedScroll set, and then
                // the direction from curPos to trackPos picks a line move starting at trackPos.
                case SB_THUMBPOSITION:
                    if ((this.ScrollOptions & ScrollFlags.DelayedScroll) == 0) {
                        return curPos;
                    }
                    if (trackPos == curPos)
                        return curPos;
                    cmd = trackPos > curPos ? SB_LINEDOWN : SB_LINEUP;
                    curPos = trackPos;
                    break;
                // Clears the drag memory. No inner case matches SB_ENDSCROLL, so control reaches
                // the final return and the position is left unchanged.
                case SB_ENDSCROLL:
                    lastRowIndex = -1;
                    break;
            }

            // Shifts the viewport into content coordinates by the current position, so its edges
            // can be compared directly with row Top/Bottom and column Left/Right.
            rect = this.ScrollableRectangle;
            if (verticalBar) {
                rect.Offset(0, curPos);
                switch (cmd) {
                    case SB_LINEDOWN:
                        // Walks down from the row under the viewport bottom to the first row that
                        // extends past that bottom, then scrolls just enough to show it fully. For
                        // example, with rect.Bottom 300 and that row's Bottom 320, the result is
                        // curPos + 20. If no row extends further, control breaks out and returns
                        // curPos.
                        index = this.Rows.FindIndexAt(rect.Bottom);
                        while (index > -1 && index < this.Rows.Count) {
                            int newBottom = this.Rows[index].Bottom;
                            if (newBottom > rect.Bottom) {
                                return curPos + (newBottom - rect.Bottom);
                            }
                            index++;
                        }
                        break;
                    case SB_LINEUP:
                        // Walks up from the row at the viewport top to the first row whose top
                        // lies above it. The result is negative, which aligns that row's top with
                        // the viewport top. If FindIndexAt returns -1, the loop does not run.
                        for (index = this.Rows.FindIndexAt(rect.Top); index >= 0; index--) {
                            int newTop = this.Rows[index].Top;
                            if (newTop < rect.Top) {
                                return curPos + (newTop - rect.Top);
                            }
                        }
                        break;
                    case SB_PAGEDOWN:
                        // Starts two rows before the row one viewport height below the bottom,
                        // then returns the first row bottom past the current bottom, which is
                        // nearly a full page. A negative lookup (no row at that point) makes the
                        // start index negative, so the loop is skipped and the result is the far
                        // end.
                        for (index = this.Rows.FindIndexAt(rect.Bottom + rect.Height) - 2; index > -1 && index < this.Rows.Count; index++) {
                            int bottom = this.Rows[index].Bottom;
                            if (bottom > rect.Bottom) {
                                return curPos + (bottom - rect.Bottom);
                            }
                        }
                        return int.MaxValue;
                    case SB_PAGEUP:
                        // Starts two rows after the row one viewport height above the top, capped
                        // at the last row, and walks up to the first top above the viewport. Row 0
                        // is never examined; when nothing is found, the result is 0.
                        for (index = System.Math.Min(this.Rows.Count - 1, this.Rows.FindIndexAt(rect.Top - rect.Height) + 2); index > 0; index--) {
                            int top = this.Rows[index].Top;
                            if (top < rect.Top) {
                                return curPos + (top - rect.Top);
                            }
                        }
                        return 0;
                }
            }

            else {
                // The horizontal case mirrors the vertical one, using column Left and Right edges
                // and the viewport width.
                rect.Offset(curPos, 0);
                switch (cmd) {
                    case SB_LINEDOWN:
                        for (index = this.Cols.FindIndexAt(rect.Right); index > -1 && index < this.Cols.Count; index++) {
                            int right = this.Cols[index].Right;
                            if (right > rect.Right) {
                                return curPos + (right - rect.Right);
                            }
                        }
                        break;
                    case SB_LINEUP:
                        for (index = this.Cols.FindIndexAt(rect.Left); index >= 0; index--) {
                            int left = this.Cols[index].Left;
                            if (left < rect.Left) {
                                return curPos + (left - rect.Left);
                            }
                        }
                        break;
                    case SB_PAGEDOWN:
                        // As with rows, a lookup beyond the last column makes the start negative,
                        // and the page-right move goes to the far end.
                        for (index = this.Cols.FindIndexAt(rect.Right + rect.Width) - 2; index > -1 && index < this.Cols.Count; index++) {
                            int right = this.Cols[index].Right;
                            if (right > rect.Right) {
                                return curPos + (right - rect.Right);
                            }
                        }
                        return int.MaxValue;
                    case SB_PAGEUP:
                        for (index = System.Math.Min(this.Cols.Count - 1, this.Cols.FindIndexAt(rect.Left - rect.Width) + 2); index > 0; index--) {
                            int left = this.Cols[index].Left;
                            if (left < rect.Left) {
                                return curPos + (left - rect.Left);
                            }
                        }
                        return 0;
                }
            }

            // Reached for SB_ENDSCROLL, for line moves that found no further edge, and for any
            // command not handled above.
            return curPos;
        }
        #endregion Scrolling

        #region Validation

        /// <summary>
        /// Staying in edit mode vetoes focus loss. That cancel state is passed into RowValidating,
        /// and whatever the handlers leave behind is written back. A handler can therefore cancel,
        /// or undo a cancel, before the base raises Validating.
        /// </summary>
        protected override void OnValidating(System.ComponentModel.CancelEventArgs e) {
            if (this.Editor != null &&
                    this.EditHandler.stayInEdit) {
                e.Cancel = true;
            }

            // A row of -1 means there is no current row, so no row-level event is raised.
            if (this.Row > -1) {
                RowColEventArgs e2 = new RowColEventArgs(this.Row, this.Col);
                e2.Cancel = e.Cancel;
                this.OnRowValidating(e2);
                e.Cancel = e2.Cancel;
            }
            base.OnValidating(e);
        }

        /// <summary>
        /// RowValidated is raised before the control-level Validated event.
        /// </summary>
        protected override void OnValidated(EventArgs e) {
            if (this.Row > -1) {
                RowColEventArgs e2 = new RowColEventArgs(this.Row, this.Col);
                this.OnRowValidated(e2);
            }
            base.OnValidated(e);
        }
#endregion

#region Implementation
        /// <summary>
        /// Does nothing while UpdateCount is positive. The extent is the Right of the last column
        /// and the Bottom of the last row; an empty axis stays 0.
        /// </summary>
        private void UpdateScrollSizes() {
            if (UpdateCount <= 0) {
                Size scrollSize = Size.Empty;

                int count = this.Cols.Count;
                if (count > 0) {
                    scrollSize.Width = Cols[count - 1].Right;
                }
                count = this.Rows.Count;
                if (count > 0) {
                    scrollSize.Height = Rows[count - 1].Bottom;
                }
         
                this.ScrollSize = scrollSize;
                // The visible range is recomputed after the scroll size changes, because it reads
                // the scrollable rectangle and the scroll position.
                this.UpdateVisibleRange();

                Size smallChange;
                // The line-scroll step is the far edge of the first column and first row, never
                // less than 5 pixels. For example, a first row ending at 18 gives a vertical step
                // of 18, and one ending at 3 gives 5. With no rows or columns, the collections'
                // DefaultSize is used instead.
                if (this.Cols != null && this.Rows != null && this.Cols.Count > 0 && this.Rows.Count > 0) {
                    smallChange = new Size(System.Math.Max(5, this.Cols[0].Right), System.Math.Max(5, this.Rows[0].Bottom));
                }
                else {
                    smallChange = new Size(System.Math.Max(5, this.Cols.DefaultSize), System.Math.Max(5, this.Rows.DefaultSize));
                }
                this.SmallChange = smallChange;
            }
        }

        /// <summary>
        /// These short accessors give access to the core's selection, the edit state and the core's
        /// Merger object under the names used in this file.
        /// </summary>
        internal GridSelection SelHandler {
            get {
                return this.Core.Selection;
            }
        }
        internal GridEditor EditHandler {
            get {
                return this.EditState;
            }
        }
        internal NewRowManager AddNewHandler {
            get {
                return this.Core.Merger;
            }
        }

        #region accessibility

        /// <summary>
        /// Returns a Point whose X is the column and Y is the row, with -1 where nothing is hit. In
        /// right-to-left layout, x is mirrored first. With fixedOK, fixed and frozen rows and
        /// columns are tested in unscrolled client coordinates before anything else. Any other
        /// point has the scroll offset removed, which is the reverse of the shift
        /// GetCellRectDisplay applies.
        /// </summary>
        internal virtual Point GetCellAt(int x, int y, bool fixedOK) {
            Point point = new Point(-1, -1);
            if (this.Rtl) {
                x = this.ClientRectangle.Width - x;
            }

            if (fixedOK) {
                int fixedExp = Rows.Fixed + Rows.Frozen;
                for (int i = 0; i < fixedExp; i++) {
                    if (Rows[i].Bottom > y) {
                        point.Y = i;
                        break;
                    }
                }
            }
            if (point.Y < 0) {
                point.Y = Rows.FindIndexAt(y - ScrollPosition.Y);
            }

            if (fixedOK) {
                int fixedCexp = Cols.Fixed + Cols.Frozen;
                for (int i = 0; i < fixedCexp; i++) {
                    if (Cols[i].Right > x) {
                        point.X = i;
                        break;
                    }
                }
            }
            if (point.X < 0) {
                point.X = Cols.FindIndexAt(x - ScrollPosition.X);
            }
            // A point right of the last column maps to the last visible column when
            // ExtendLastColFlag is set. This matches GetCellRectDisplay stretching that column to
            // the client edge.
            if (point.X < 0 && this.ExtendLastColFlag && x > 0) {
                point.X = Cols.LastVisibleIndex();
            }

            return point;
        }

        internal Point GetCellAtIncludingFixed(int x, int y) {
            return GetCellAt(x, y, true);
        }
        #endregion accessibility


        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal virtual void MoveSelection(MoveCursorEnum move, bool extend) {
            // A plain move starts from the anchor corner (r1, c1) of the selection. An extending
            // move starts from the moving corner (r2, c2).
            CellRange range = SelHandler.GetSelection();
            int row = extend ? range.r2: range.r1;
            int col = extend ? range.c2: range.c1;

            MoveSelection(move, extend, row, col);
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal virtual void MoveSelection(MoveCursorEnum move, bool extend, int row, int col) {
            int tmp;
            CellRange range;

            switch (move) {
                // At the left edge, the cursor wraps to the last visible column of the previous
                // row. On the first row it stays where it is.
                case MoveCursorEnum.CellPrev:
                    tmp = Cols.GetPrevious(col);
                    if (tmp != col) {
                        col = tmp;
                    }
                    else {
                        tmp = Rows.GetPrevious(row);
                        if (tmp != row) {
                            row = tmp;
                            col = Cols.LastVisibleIndex();
                        }
                    }
                    break;

                // At the right edge, the cursor wraps to the first visible column of the next row.
                // On the last row it stays where it is.
                case MoveCursorEnum.CellNext:
                    tmp = Cols.GetNext(col);
                    if (tmp != col) {
                        col = tmp;
                    }
                    else {
                        tmp = Rows.GetNext(row);
                        if (tmp != row) {
                            row = tmp;
                            col = Cols.FirstVisibleIndex();
                        }
                    }
                    break;

                case MoveCursorEnum.CellUp:
                    row = Rows.GetPrevious(row);
                    break;

                case MoveCursorEnum.CellDown:
                    row = Rows.GetNext(row);
                    break;

                // Page moves step by the size of the viewport. The bool argument chooses height
                // for rows and width for columns.
                case MoveCursorEnum.PageUp:
                    row = GetPageUpIndex(Rows, row, true);
                    break;

                case MoveCursorEnum.PageDown:
                    row = GetPageDownIndex(Rows, row, true);
                    break;

                case MoveCursorEnum.PageLeft:
                    col = GetPageUpIndex(Cols, col, false);
                    break;

                case MoveCursorEnum.PageRight:
                    col = GetPageDownIndex(Cols, col, false);
                    break;

                case MoveCursorEnum.HomeUp:
                    row = Rows.FirstVisibleIndex();
                    break;

                case MoveCursorEnum.EndDown:
                    row = Rows.LastVisibleIndex();
                    break;

                case MoveCursorEnum.HomeLeft:
                    col = Cols.FirstVisibleIndex();
                    break;

                case MoveCursorEnum.EndRight:
                    col = Cols.LastVisibleIndex();
                    break;

                // At the left or right edge, the tree logic picks a new row and the column stays
                // the same.
                case MoveCursorEnum.CellLeft:
                    tmp = Cols.GetPrevious(col);
                    if (tmp == col) {
                        row = Core.Tree.MoveCursorByTree(row, MoveCursorEnum.CellLeft);
                    }
                    else {
                        col = tmp;
                    }
                    break;

                case MoveCursorEnum.CellRight:
                    tmp = Cols.GetNext(col);
                    if (tmp == col) {
                        row = Core.Tree.MoveCursorByTree(row, MoveCursorEnum.CellRight);
                    }
                    else {
                        col = tmp;
                    }
                    break;
            }

            // Extending keeps the anchor and moves only the r2/c2 corner. Otherwise the selection
            // collapses to the single target cell.
            if (extend) {
                range = SelHandler.GetSelection();
                range.r2 = row;
                range.c2 = col;
            }
            else {
                range = new CellRange(this.Core, row, col);
            }

            SelHandler.SelectQuietly(this, range, true, false);
        }

        /// <summary>
        /// Adds up the display sizes of the items after index until they fill the viewport, and
        /// returns the item just before the one that filled it. For example, with a size of 100,
        /// index 5 and rows of 20, adding row 10 reaches 100 and the result is 9.
        /// </summary>
        internal int GetPageDownIndex(RowColCollection coll, int index, bool vert) {
            // Indexes below -1 are returned unchanged. An index of -1 starts the sum at item 0.
            if (index < -1) {
                return index;
            }			

            Rectangle rect = this.ScrollableRectangle;
            int size = vert ? rect.Height : rect.Width;
            int newSize = 0;
            int newIndex = -1;

            for (int i = index; i < coll.Count - 1; i++) {
                newSize += coll[i + 1].SizeDisplay;
                if (newSize >= size) {
                    newIndex = i;
                    break;
                }
            }
            // If the remaining items cannot fill the viewport, the move goes to the last item.
            if (newIndex < 0) {
                newIndex = coll.Count - 1;
            }
            // A hidden target (display size 0) moves to the next visible item. If that is still
            // hidden, for example at the end, it steps back to the previous one.
            if (coll[newIndex].SizeDisplay == 0) {
                newIndex = coll.GetNext(newIndex);
            }
            if (coll[newIndex].SizeDisplay == 0) {
                newIndex = coll.GetPrevious(newIndex);
            }
            // Ensures the move advances by at least one item unless the index is already the last.
            if (newIndex == index && newIndex < coll.Count - 1) {
                newIndex = coll.GetNext(newIndex);
            }
            return newIndex;
        }

        /// <summary>
        /// Mirrors GetPageDownIndex going upward, never entering the fixed items. For example, with
        /// a size of 100, index 15 and rows of 20, adding row 10 fills the viewport at i = 11, and
        /// 11 is returned.
        /// </summary>
        internal int GetPageUpIndex(RowColCollection coll, int index, bool vert) {
            if (index <= coll.Fixed) {
                return index;
            }

            Rectangle rect = this.ScrollableRectangle;
            int size = vert ? rect.Height : rect.Width;
            int newSize = 0;
            int newIndex = -1;

            for (int i = index; i > coll.Fixed; i--) {
                newSize += coll[i - 1].SizeDisplay;
                if (newSize >= size) {
                    newIndex = i;
                    break;
                }
            }
            // If the items above cannot fill a viewport, the move goes to the first non-fixed
            // index.
            if (newIndex < 0) {
                newIndex = coll.Fixed;
            }
            if (coll[newIndex].SizeDisplay == 0) {
                newIndex = coll.GetPrevious(newIndex);
            }
            if (coll[newIndex].SizeDisplay == 0) {
                newIndex = coll.GetNext(newIndex);
            }
            // Ensures the move goes back at least one item unless the index is already at the
            // first non-fixed item.
            if (newIndex == index && newIndex > coll.Fixed) {
                newIndex = coll.GetPrevious(newIndex);
            }
            return newIndex;
        }
        
        /// <summary>
        /// The result is the core's subtotal row flags for the row at the given level.
        /// </summary>
        protected internal virtual int CheckNodeChildren(int row, int col, int level) {
            return Core.GetSubtotalRowFlags(row, level);
        }
        
        /// <summary>
        /// Returns the cell's rectangle in client coordinates. A row or column of -1 spans the
        /// whole client extent on that axis. Only items past the fixed and frozen ones are shifted
        /// by ScrollPosition. Clipping trims scrolled cells at the first scrollable edge and limits
        /// them to 3 pixels past the client's right and bottom edges.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal virtual Rectangle GetCellRectDisplay(int row, int col, bool clipHorz, bool clipVert) {
            if ((col >= Cols.Count) || (row >= Rows.Count)) {
                return Rectangle.Empty;
            }
            Rectangle rect = this.ClientRectangle;
            Rectangle cellRect = rect;
            if (col > -1) {
                cellRect.X = Cols[col].Left;
                cellRect.Width = Cols[col].WidthDisplay;
            }
            if (row > -1) {
                cellRect.Y = Rows[row].Top;
                cellRect.Height = Rows[row].HeightDisplay;
            }

            int fixedExp = Rows.Fixed + Rows.Frozen;
            int fixedCexp = Cols.Fixed + Cols.Frozen;
            if (row >= fixedExp) {
                cellRect.Y += this.ScrollPosition.Y;
            }
            if (col >= fixedCexp) {
                cellRect.X += this.ScrollPosition.X;
            }

            int cexp, rexp;
            
            if (clipHorz) {
                // Keeps scrolled cells from drawing under frozen ones. For example, if the first
                // scrollable column starts at 50 and a cell has X 30 and width 60, the result is X
                // 50 and width 40.
                if (col >= fixedCexp) {
                    cexp = Cols[fixedCexp].Left;
                    if (cellRect.X < cexp) {
                        cellRect.Width = cellRect.Width - (cexp - cellRect.X);
                        cellRect.X = cexp;
                    }
                }
                // A cell that starts entirely past the right edge collapses to zero width at that
                // edge plus 3.
                if (cellRect.X > rect.Right + 3) {
                    cellRect.X = rect.Right + 3;
                    cellRect.Width = 0;
                }
                if (cellRect.Right > rect.Right + 3) {
                    cellRect.Width = cellRect.Width - (cellRect.Right - rect.Right - 3);
                }
            }

            if (clipVert) {
                if (row >= fixedExp) {
                    rexp = Rows[fixedExp].Top;
                    if (cellRect.Y < rexp) {
                        cellRect.Height = cellRect.Height - (rexp - cellRect.Y);
                        cellRect.Y = rexp;
                    }
                }
                if (cellRect.Y > rect.Bottom + 3) {
                    cellRect.Y = rect.Bottom + 3;
                    cellRect.Height = 0;
                }
                if (cellRect.Bottom > rect.Bottom + 3) {
                    cellRect.Height = cellRect.Height - (cellRect.Bottom - rect.Bottom - 3);
                }
            }

            // When the columns end before the client edge, the last visible column stretches to
            // the edge, and any columns after it are placed just beyond it.
            if (this.ExtendLastColFlag && cellRect.Right < (rect.Right)) {
                int lastbCol = Cols.LastVisibleIndex();
                if (col == lastbCol) {
                    cellRect.Width = (rect.Right) - cellRect.Left;
                }
                if (col > lastbCol) {
                    cellRect.X = (rect.Right) + 1;
                }
            }
            if (cellRect.Width < 0) {
                cellRect.Width = 0;
            }
            if (cellRect.Height < 0) {
                cellRect.Height = 0;
            }

            // Mirroring for right-to-left is done last, after all clipping in left-to-right space.
            // For example, with a client width of 500, X 10 and width 40 become X 450.
            if (Rtl) {
                cellRect.X = ClientRectangle.Width - cellRect.Right;
            }
            return cellRect;
        }

        /// <summary>
        /// Applies the same clipping flag to both axes.
        /// </summary>
        internal Rectangle GetCellRect2(int row, int col, bool clipHorz) {
            return this.GetCellRectDisplay(row, col, clipHorz, clipHorz);
        }

        [ EditorBrowsable(EditorBrowsableState.Advanced) ]
        protected internal Rectangle GetCellRectDisplay(int row, int col) {
            return this.GetCellRectDisplay(row, col, false, false);
        }

        /// <summary>
        /// Clips the display rectangle, then limits non-frozen cells to the scrollable area. It
        /// then shrinks to the style's content area and removes the tree indent. The indent applies
        /// only when more than 12 pixels remain, and in right-to-left layout only the width
        /// shrinks.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal virtual Rectangle GetCellRectEditor(int row, int col) {
            Rectangle rect = this.GetCellRectDisplay(row, col, true, true);
            if (!this.Core.IsFrozenCell(row, col)) {
                rect.Intersect(this.ScrollableRectangle);
            }

            SellaRex sellaRex = this.GetSellaRexDisplay(row, col);
            rect = sellaRex.GetContentRectangle(rect);

            int indent = this.Core.Tree.GetRowIndent(row, col);
            if (indent > 0 && rect.Width > 12) {
                if (!this.Rtl) {
                    rect.X += indent;
                }
                rect.Width -= indent;
            }
            return rect;
        }

        internal bool GetScrollOffset(int x) {
            return this.ExtendLastColFlag && x == this.Cols.LastVisibleIndex();
        }

        /// <summary>
        /// Sorts by column col. A column not currently marked Ascending sorts ascending; one marked
        /// Ascending switches to Descending. BeforeSort can cancel the sort. It can also handle the
        /// sort itself, in which case only the column's sort order is recorded.
        /// </summary>
        internal void GetScrollPosition(int col) {
            SortColEventArgs sortEvent = new SortColEventArgs(col, SortFlags.None);
            Column column = Cols[col];
            bool asc = (int)(column.Sort & SortFlags.Ascending) == 0;
            // choose base sort order according to sort being performed
            sortEvent.Order = (SortFlags)((asc ? ((int)sortEvent.Order | (int)SortFlags.Ascending) & ~(int)SortFlags.Descending : ((int)sortEvent.Order | (int)SortFlags.Descending) & ~(int)SortFlags.Ascending));

            this.OnBeforeSort(sortEvent);

            if (sortEvent.Cancel) {
                return;
            }
            if (sortEvent.Handled) {
                this.Core.SetColumnSort(sortEvent.Order, col);
                return;
            }

            int colStart = col;
            // For multi-column sorting, unsorted columns to the left become Ascending, and the
            // sort covers every column from the first non-fixed one up to col.
            if (AllowSorting == AllowSortingEnum.MultiColumn) {
                colStart = Cols.Fixed;
                for (int i = Cols.Fixed; i < col; i++) {
                    if (Cols[i].Sort == SortFlags.None) {
                        Cols[i].Sort = SortFlags.Ascending;
                    }
                }
            }
            column.Sort = sortEvent.Order;

            if (!this.Core.IsDataBound()) {
                this.Sort(SortFlags.UseColSort, colStart, col);
            }
            else {
                // For bound data, editing is finished and the pending edit is committed before the
                // data source applies the sort.
                this.FinishEditing();
                this.Core.Binding.CommitPendingEdit();
                this.Core.Binding.ApplySort(SortFlags.UseColSort, colStart, col);
            }
            // Scrolls so the current row stays in view after the rows are reordered.
            this.ShowCell(this.Row, -1);

            this.OnAfterSort(sortEvent);
        }

        /// <summary>
        /// isMouseCaptured serves as a guard here: it is set for the duration of the work and
        /// cleared in finally. A call that arrives while one is already running does nothing.
        /// </summary>
        internal void UpdateVisibleRange() {
            if (this.Core == null) {
                return;
            }
            if (!this.isMouseCaptured) {
                try {
                    this.isMouseCaptured = true;
                    CellRange cellRect = new CellRange(this.Core, -1, -1);
                    Rectangle clntRect = this.ScrollableRectangle;
                    int fixedExp = this.Rows.Fixed + this.Rows.Frozen;
                    int num3;
                    if (fixedExp < this.Rows.Count) {
                        // The first visible scrollable row is found at the first scrollable row's
                        // top, corrected by the scroll offset. The last visible row is found one
                        // viewport height further down. A negative lookup means the view extends
                        // past the content, so the last row is used.
                        num3 = this.Rows[fixedExp].Top - this.ScrollPosition.Y;
                        cellRect.r1 = this.Rows.FindIndexAt(num3);
                        cellRect.r2 = this.Rows.FindIndexAt(num3 + clntRect.Height - 1);
                        if (cellRect.r2 < 0) {
                            cellRect.r2 = this.Rows.Count - 1;
                        }
                        // If the row found last lies in the fixed area, both ends collapse to the
                        // first scrollable row.
                        if (cellRect.r2 < this.Rows.Fixed) {
                            cellRect.r1 = (cellRect.r2 = fixedExp);
                        }
                    }
                    if (cellRect.r2 < cellRect.r1) {
                        cellRect.r2 = cellRect.r1;
                    }
                    int fixedCexp = this.Cols.Fixed + this.Cols.Frozen;
                    int num5;
                    if (fixedCexp < this.Cols.Count) {
                        num5 = this.Cols[fixedCexp].Left - this.ScrollPosition.X;
                        cellRect.c1 = this.Cols.FindIndexAt(num5);
                        cellRect.c2 = this.Cols.FindIndexAt(num5 + clntRect.Width - 1);
                        if (cellRect.c2 < 0) {
                            cellRect.c2 = this.Cols.Count - 1;
                        }
                        if (cellRect.c2 < fixedCexp) {
                            cellRect.c1 = (cellRect.c2 = fixedCexp);
                        }
                    }
                    // Keeps the range well-formed when no scrollable column exists or the lookups
                    // come out reversed.
                    if (cellRect.c2 < cellRect.c1) {
                        cellRect.c2 = cellRect.c1;
                    }

                    this.VisibleRange = cellRect;

                    // Once the range is published, the open editor is repositioned and the list
                    // tracker is given the new top row.
                    if (this.Editor != null) {
                        this.EditHandler.UpdateEditorBounds();
                    }
                    if (this.Core.Binding.ListTracker != null) {
                        this.Core.Binding.ListTracker.NotifyScrolled(this.Core.Binding.GetTopRowIndex());
                    }
                }
                finally {
                    this.isMouseCaptured = false;
                }
            }
        }
        #endregion Implementation

        
        #region Painting
        internal Brush SkipBrush {
            get {
                // The brush is held by the style context. The setter stores only a fully opaque
                // SolidBrush and replaces anything else with null.
                return Core.SellaRexs.Context.GetBackgroundBrush();
            }
            set {
                SolidBrush br = value as SolidBrush;
                if (br == null || br.Color.A != 0xFF)
                    value = null;
                Core.SellaRexs.Context.SetBackgroundBrush(value);
            }
        }

        private void PaintColumnOverlay(PaintEventArgs e, int col, int height) {
            // Draws nothing unless the structure is locked and bit 1 of the column's flags is set.
            if (!this.Core.GetStructureLocked() || ((int)Cols[col].flags & 1) == 0) {
                return;
            }
            Rectangle rect = this.GetCellRectDisplay(this.TopRow, col, true, true);
            // A translucent light-gray band covers the column's horizontal span from the client
            // top down to the given height. It is skipped when it lies past the right edge, has no
            // width, or falls outside the clip.
            Color color = Color.FromArgb(0x78, Color.LightGray);
            Rectangle rect2 = this.ClientRectangle;
            rect.Y = rect2.Top;
            rect.Height = height;
            if (((rect.X >= rect2.Right) || (rect.Width <= 0)) || !e.Graphics.IsVisible(rect)) {
                return;
            }
            SolidBrush brush = new SolidBrush(color);
            try {
                e.Graphics.FillRectangle(brush, rect);
            }
            finally {
                if (brush != null) {
                    ((IDisposable)brush).Dispose();
                }
            }
        }

        private void PaintGrid(PaintEventArgs e) {
            Graphics g = e.Graphics;
            Rectangle rect;
            Rectangle rect2;
            // With no rows or columns, the whole client area is filled with the EmptyArea
            // background.
            if (this.Rows.Count == 0 || this.Cols.Count == 0) {
                SellaRex emptyArea = this.Styles[SellaRexEnum.EmptyArea];
                g.FillRectangle(emptyArea.BackColorBrush, this.ClientRectangle);
                return;
            }
            // The themed-header flags are recomputed on every paint. They can be set only when
            // visual styles are enabled, and Auto applies them only with the XpThemes border.
            this.ThemedRows = ThemedColumns = false;
            if (ThemeRenderer.IsVisualStyleEnabled) {
                switch (this.ShowThemedHeadersMode) {
                    case ShowThemedHeadersEnum.Auto:
                        if (this.BorderStyle == Util.BaseControls.BorderStyleEnum.XpThemes) {
                            this.ThemedRows = ThemedColumns = true;
                        }
                        break;
                    case ShowThemedHeadersEnum.Rows:
                        ThemedRows = true;
                        break;
                    case ShowThemedHeadersEnum.Columns:
                        ThemedColumns = true;
                        break;
                    case ShowThemedHeadersEnum.Both:
                        ThemedRows = ThemedColumns = true;
                        break;
                    default:
                        break;
                }
            }
            
            ColHeaderStyled = this.Styles.SelectedColumnHeader.DefinedElements != StyleElementFlags.None;
            RefreshFixedCols = this.Styles.SelectedRowHeader.DefinedElements != StyleElementFlags.None;

            // The background brush is supplied only for double-buffered painting when the
            // control's BackColor matches the Normal style's back color.
            this.SkipBrush = (this.DoubleBuffer && this.BackColor == Styles.Normal.BackColor) ? Styles.Normal.BackColorBrush : null;

            int fixedExp = this.Rows.Fixed + this.Rows.Frozen;
            // Scrollable rows are drawn first under the saved clip. The fixed and frozen rows are
            // drawn afterwards with no background brush, so they paint on top.
            int num2 = Math.Max(fixedExp, this.TopRow);
            int num3 = Math.Min(this.BottomRow, this.Rows.Count - 1);
            Region clip = g.Clip;
            
            for (int i = num2; i <= num3; i++) {
                this.DrawRow(e, i);
            }
            g.Clip = clip;
            this.SkipBrush = null;
            for (int j = 0; j < fixedExp; j++) {
                this.DrawRow(e, j);
            }
            rect2 = this.ClientRectangle;
            // The unclipped rectangle of the last cell marks where the content ends. It sets the
            // overlay height and the start of the empty area.
            rect = this.GetCellRectDisplay(this.Rows.Count - 1, this.Cols.Count - 1, false, false);
            if (this.Core.GetStructureLocked() && this.Rows.Count > 0) {
                int leftCol = this.LeftCol;
                int rightCol = this.RightCol;
                if (leftCol > -1 && rightCol > -1) {
                    for (int k = leftCol; k <= rightCol; k++) {
                        this.PaintColumnOverlay(e, k, rect.Bottom);
                    }
                }
                int fixedCexp = this.Cols.Fixed + this.Cols.Frozen;
                for (int i = 0; i < fixedCexp; i++) {
                    this.PaintColumnOverlay(e, i, rect.Bottom);
                }
            }

            // rect3 is the strip below the content across the full width. rect4 is the strip
            // beside the content, on the right or, in right-to-left layout, on the left. Both are
            // filled with EmptyArea, and a border is drawn along the content edge when the style's
            // direction includes that axis.
            Rectangle rect3 = new Rectangle(0, rect.Bottom, rect2.Width, rect2.Bottom - rect.Bottom);
            Rectangle rect4 = new Rectangle(Rtl ? 0 : rect.Right, 0, Rtl ? rect.X : rect2.Right - rect.Right, rect.Bottom);
            if (rect3.Height > 0 || rect4.Width > 0) {
                SellaRex emptyArea2 = this.Styles[SellaRexEnum.EmptyArea];
                Brush backColorBrush = emptyArea2.BackColorBrush;
                Brush borderBrush = emptyArea2.BorderBrush;
                int num11 = emptyArea2.Border.Width;
                if (rect4.Width > 0) {
                    g.FillRectangle(backColorBrush, rect4);
                    if (borderBrush != null && num11 > 0) {
                        BorderDirEnum direction = emptyArea2.Border.Direction;
                        if (direction == BorderDirEnum.Both || direction == BorderDirEnum.Vertical) {
                            var startX = Rtl ? rect4.Right : rect4.X;
                            g.FillRectangle(borderBrush, startX, 0, num11, rect.Bottom + num11);
                        }
                    }
                }
                if (rect3.Height > 0) {
                    g.FillRectangle(backColorBrush, rect3);
                    if (borderBrush != null && num11 > 0) {
                        BorderDirEnum num13 = emptyArea2.Border.Direction;
                        if (num13 == BorderDirEnum.Both || num13 == BorderDirEnum.Horizontal) {
                            g.FillRectangle(borderBrush, Rtl ? rect.X : 0, rect.Bottom, rect2.Width - rect4.Width, num11);
                        }
                    }
                }
            }
        }
       
        /// <summary>
        /// Draws a single row of client cells for the current paint operation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void DrawRow(PaintEventArgs e, int row) {
            // Rows past the end, rows with zero display height, and grids with no columns are
            // skipped.
            if (row >= this.Rows.Count) {
                return;
            }

            if (this.Cols.Count == 0 || this.Rows[row].HeightDisplay == 0) {
                return;
            }

            Region clip = e.Graphics.Clip;
            // Scrollable cells are drawn inside the scrollable rectangle, so they cannot spill
            // over the fixed columns. The fixed and frozen cells are drawn next with the original
            // clip and no background brush, and that brush is restored at the end.
            e.Graphics.IntersectClip(this.BuildScrollableRectangle(1, 0));
            
            int leftCol = this.LeftCol;
            int rightCol = this.RightCol;
            
            if (leftCol > -1 && rightCol > -1) {
                
                for (int i = leftCol; i <= rightCol; i++) {
                    this.DrawCell(e, row, i);
                }
            }
            e.Graphics.Clip = clip;
            Brush originalSkipper = this.SkipBrush;
            if (originalSkipper != null) {
                this.SkipBrush = null;
            }
            for (int i = 0; i < this.Cols.Fixed + this.Cols.Frozen; i++) {
                this.DrawCell(e, row, i);
            }
            // The watermark is drawn only on a new row that is not selected. It spans the
            // scrollable width at the row's vertical position.
            if (!string.IsNullOrEmpty(this.NewRowWatermark) && this.Rows[row].IsNew) {
                if (!this.Selection.ContainsRow(row)) {
                    Rectangle rect = this.GetCellRectDisplay(row, 0);
                    Rectangle desc = GetScrollableRectangle(false);
                    desc.Y = rect.Y;
                    desc.Height = rect.Height;
                    this.Styles.NewRow.Render(e.Graphics, desc, this.NewRowWatermark);
                }
            }
            this.SkipBrush = originalSkipper;
        }
        
        
        /// <summary>
        /// Draws a single cell in the current paint operation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual int DrawCell(PaintEventArgs e, int row, int col) {
            Rectangle displayRect;
            Image image;
            CheckEnum dataCheck;
            String cellText;
            C1.Win.BrateTra.Util.Styles.Style style;

            // Every path returns col unchanged. A cell is skipped when its width is zero, when it
            // lies outside the client area horizontally, or when it falls outside the clip region.
            // Otherwise it gets its text, image, check state and style, and DrawCellContent draws
            // it.
            displayRect = this.GetCellRectDisplay(row, col);
            Rectangle bounds = this.ClientRectangle;
            if (displayRect.Width == 0 || displayRect.Left > bounds.Right || displayRect.Right < bounds.Left) {
                return col;
            }
            if (!e.Graphics.IsVisible(displayRect)) {
                return col;
            }
            
            cellText = GetDataDisplay(row, col, out image, out dataCheck);
            style = this.ResolveSellaRex(row, col);

            DrawCellContent(e.Graphics, row, col, style, displayRect, cellText, image, dataCheck);

            return col;
        }

#endregion

    } // class
} // namespace
