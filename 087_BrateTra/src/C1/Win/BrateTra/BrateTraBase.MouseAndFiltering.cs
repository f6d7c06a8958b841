/*
 * Routes mouse, scroll and OLE drag input to helper objects (editController, RowSizerRef,
 * ScrollManagerRef) and tracks the cell under the pointer, repainting it when the active renderer
 * or the header and filter state calls for a hover effect. It keeps group descriptions in step
 * with the data source's sort descriptions or the columns' sort flags, picks a primary renderer
 * from VisualStyle, and exposes clipboard, filter and search entry points that raise cancellable
 * before/after events and pass the work to dataBinder. Shared state ties the handlers together:
 * OnMouseDown records pressedButtons for the next OnDoubleClick, OnBeforeScroll stores
 * lastRangeArgs for OnAfterScroll, and lastMouseArgs drops repeated move notifications. The static
 * helpers build lists of named controls from the design-time reference service, or else by walking
 * up to the parent form or container.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.BrateTra.Util;
using C1.Win.CoditionalFormatting;
using C1.Win.BrateTra.MultiRow;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Base class for the <see cref="BrateTra"/> controls.
    /// </summary>
    public abstract partial class BrateTraBase : C1.Win.BrateTra.Util.BaseControls.ScrollableControl, IFlexGridMultiRow, IGridControl, IFormattableView, IFlexDataGrid, ISupportInitialize
    {
        /// <summary>
        /// Holds the hovered cell as a Point whose X is the column and Y the row; (-1, -1) means no
        /// cell. The setter raises leave for the old cell, then hover, then enter for the new cell,
        /// and only then stores the value.
        /// </summary>
        internal Point HoverCellPosition
        {
            get
            {
                return hoverCell;
            }
            set
            {
                // Assigning the same cell again does nothing, so moving the pointer inside one
                // cell raises no repeated leave or enter events.
                if (value == hoverCell) return;

                // Runs while hoverCell still holds the old cell, so the old cell is repainted. The
                // second call after the assignment repaints the new one.
                UpdateHoverCell();

                // A leave event fires only for a real cell. Both coordinates must be non-negative,
                // so leaving from (-1, -1) raises nothing.
                if (hoverCell.X > -1 && hoverCell.Y > -1)
                {
                    if (ItemRendererRef != null) ItemRendererRef.Reset();
                    // RowColEventArgs takes the row first, so Y comes before X here and in the
                    // enter event below.
                    OnMouseLeaveCell(new RowColEventArgs(hoverCell.Y, hoverCell.X));
                }

                // The hover event fires on every real change of position, including a move off the
                // grid to (-1, -1).
                OnMouseHoverCell(EventArgs.Empty);

                if (value.X > -1 && value.Y > -1)
                {
                    OnMouseEnterCell(new RowColEventArgs(value.Y, value.X));
                }

                hoverCell = value;
                UpdateHoverCell();

                // The item renderer is told about the new hover only when the new position is a
                // real cell.
                if (ItemRendererRef != null && hoverCell.X > -1 && hoverCell.Y > -1)
                {
                    ItemRendererRef.HoverCell();
                }
            }
        }

        /// <summary>
        /// Decides whether hoverCell needs a repaint. It does if the renderer tracks the mouse.
        /// Otherwise it does in three cases: a fixed header row while a button is down, a fixed
        /// column while a cell is being edited, or a header-row cell whose column has a filter.
        /// With the column picker tool button shown, the top-left cell (0, 0) also counts. Example:
        /// Rows.Fixed = 1, no tracking renderer, mouse up, hoverCell = (3, 0) and a filter on
        /// column 3, so cell row 0, column 3 is invalidated.
        /// </summary>
        private void UpdateHoverCell()
        {
            // While the mouse state is Disabled no hover repaint happens at all, whatever the
            // renderer.
            if (StateHolder.CurrentState == MouseStateKind.Disabled) return;

            BrateTraRenderer renderer = GetRenderer();
            bool tracks = renderer != null && renderer.TracksMouse;

            if (!tracks)
            {
                // Only header cells can qualify without a tracking renderer. Rows below Rows.Fixed
                // and columns right of Cols.Fixed are skipped unless one of the checks below
                // applies.
                if (hoverCell.X < Cols.Fixed || hoverCell.Y < Rows.Fixed)
                {
                    if ((IsMouseDown && hoverCell.Y < Rows.Fixed) || (IsEditingCell && hoverCell.X < Cols.Fixed))
                        tracks = true;
                }
            }

            if (!tracks)
            {
                // Any Y below Rows.Fixed counts as a header row here, so the filter lookup also
                // runs for columns of the non-fixed area.
                if ((hoverCell.Y < Rows.Fixed) && (ScrollManagerRef.GetColumnFilter(hoverCell.X) != null))
                {
                    tracks = true;
                }
                else
                    if (this.ColumnPickerInfo.ShowToolButton)
                    {
                        // With the tool button shown, only the corner cell at row 0, column 0 is
                        // repainted on hover.
                        if ((hoverCell.Y == 0) && (hoverCell.X == 0)) tracks = true;
                    }
            }

            if (tracks) InvalidateCell(hoverCell);
        }

#region ** mouse

        /// <include file='DX.xml' path='doc/members[@name="BrateTraBase.OnMouseEnter(EventArgs)"]/*'/>
        protected override void OnMouseEnter(EventArgs e)
        {
            // The edit controller sees the enter first; the base implementation runs afterwards.
            editController.HandleMouseEnter(e);
            base.OnMouseEnter(e);
        }

        /// <include file='DX.xml' path='doc/members[@name="BrateTraBase.OnMouseLeave(EventArgs)"]/*'/>
        protected override void OnMouseLeave(EventArgs e)
        {
            // Going through the property raises the leave event for the last hovered cell and
            // repaints it before the item renderer is reset.
            HoverCellPosition = new Point(-1, -1);

            if (ItemRendererRef != null)
            {
                if (ItemRendererRef.Visible) ItemRendererRef.Reset();
            }

            // Clearing the saved arguments makes the next OnMouseMove count as changed, so the
            // first move after re-entry is always processed.
            lastMouseArgs = null;

            editController.HandleMouseLeave(e);

            base.OnMouseLeave(e);
        }

        /// <include file='DX.xml' path='doc/members[@name="BrateTraBase.OnMouseMove(MouseEventArgs)"]/*'/>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Compares every field except Button with the previous move. A move with identical
            // clicks, delta and position is treated as unchanged.
            bool eventChanged =
                lastMouseArgs == null ||
                lastMouseArgs.Clicks != e.Clicks ||
                lastMouseArgs.Delta != e.Delta ||
                lastMouseArgs.Location != e.Location ||
                lastMouseArgs.X != e.X ||
                lastMouseArgs.Y != e.Y;

            // A move whose only change is the button still reaches the base handler. The edit
            // controller gets it only if the previous button was not None. Example: last move at
            // (10, 20) with None, new move at (10, 20) with Left: the edit controller is skipped,
            // the base runs, and the new args are stored. The reverse case, Left then None at the
            // same spot, does reach the edit controller.
            if (eventChanged || lastMouseArgs.Button != e.Button)
            {
                if (eventChanged || lastMouseArgs.Button != MouseButtons.None)
                    editController.HandleMouseMove(e);
                base.OnMouseMove(e);
                lastMouseArgs = e;
            }
        }

        /// <include file='DX.xml' path='doc/members[@name="BrateTraBase.OnMouseDown(MouseEventArgs)"]/*'/>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Control.MouseButtons reads the live button state, not just e.Button. The saved value
            // is what OnDoubleClick later tests.
            pressedButtons = Control.MouseButtons; // remember mouse buttons 
            BeforeMouseDownEventArgs be = new BeforeMouseDownEventArgs(e);
            OnBeforeMouseDown(be);
            // A cancelled press also clears pressedButtons, so a double click that follows raises
            // no before-double-click event and is not forwarded to the edit controller.
            if (be.Cancel)
            {
                pressedButtons = MouseButtons.None;
                return;
            }

            // The item renderer is reset on every press that is not cancelled, before any pending
            // edit is finished.
            if (ItemRendererRef != null)
            {
                ItemRendererRef.Reset();
            }

            // If the pending edit cannot be finished, the press is dropped: neither the edit
            // controller nor the base handler sees it, so no MouseDown event is raised.
            if (!FinishEditing())
            {
                return;
            }

            // Pending key-handler input is committed before the click is handled, so the click
            // acts on committed data.
            if (KeyHandler != null && KeyHandler.IsLoading())
            {
                KeyHandler.Commit();
            }
            // Only a single left click takes focus. If focus still cannot be obtained the press is
            // dropped. Double and right clicks skip this step.
            if (e.Clicks == 1 && (e.Button & MouseButtons.Left) != 0)
            {
                if (!Focused)
                {
                    Focus();
                }
                if (!Focused) return;
            }
            if (editController != null)
                editController.HandleMouseDown(e);

            base.OnMouseDown(e);
        }

        /// <include file='DX.xml' path='doc/members[@name="BrateTraBase.OnMouseUp(MouseEventArgs)"]/*'/>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Releasing the button ends any drag state recorded in the accessibility helper,
            // before the edit controller handles the release.
            if (AccessibilityHelperRef != null)
            {
                AccessibilityHelperRef.IsDragStarted = false;
            }

            if (editController != null)
                editController.HandleMouseUp(e);

            base.OnMouseUp(e);
        }

        /// <include file='DX.xml' path='doc/members[@name="BrateTraBase.OnDoubleClick(EventArgs)"]/*'/>
        protected override void OnDoubleClick(EventArgs e)
        {
            // Exact equality means a press of both buttons together, or None after a cancelled
            // mouse down, raises no before-double-click event.
            if (pressedButtons == MouseButtons.Left || pressedButtons == MouseButtons.Right)
            {
                var be = new BeforeMouseDownEventArgs(this, pressedButtons, 2);
                OnBeforeDoubleClick(be);
                if (be.Cancel)
                {
                    pressedButtons = MouseButtons.None;
                    return;
                }
            }

            // Only a left double click goes to the edit controller. EventArgs carries no position,
            // so the pointer position is read and converted to client coordinates, and a one-click
            // MouseEventArgs is built from it.
            if (pressedButtons == MouseButtons.Left)
            {
                // translate to client coordinates
                Point pt = PointToClient(Control.MousePosition);
                MouseEventArgs e2 = new MouseEventArgs(pressedButtons, 1, pt.X, pt.Y, 0);
                editController.HandleDoubleClick(e2);
            }

            base.OnDoubleClick(e);
        }
        #endregion

        #region Scrolling

        /// <include file='DX.xml' path='doc/members[@name="BrateTraBase.OnHandleCreated(EventArgs)"]/*'/>
        protected override void OnHandleCreated(EventArgs e)
        {
            // The base runs first so the window handle exists when row heights are computed.
            base.OnHandleCreated(e);
            AdjustRowHeights();
        }

        /// <include file='BrateTraBase.csdoc' path='members[@name="OnBeforeScroll(CancelEventArgs)"]/*'/>
        internal override void OnBeforeScroll(CancelEventArgs a)
        {
            // cancelNextScroll is one-shot: it cancels exactly one scroll and is then cleared,
            // without raising the public before-scroll event.
            if (cancelNextScroll)
            {
                a.Cancel = true;
                cancelNextScroll = false;
                return;
            }
            // The visible range before and after the scroll is kept in lastRangeArgs so
            // OnAfterScroll can raise its event with the same arguments. A handler that sets
            // Cancel stops the scroll.
            var oldRange = scrollRange;
            var newRange = GetVisibleRange(ScrollTarget);
            lastRangeArgs = new RangeEventArgs(oldRange, newRange);
            OnBeforeScroll(lastRangeArgs);
            a.Cancel = lastRangeArgs.Cancel;
        }

        /// <include file='DX.xml' path='doc/members[@name="BrateTraBase.OnScroll(ScrollBars)"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void OnScroll(ScrollBars sb)
        {
            // Fixed-area positions are adjusted first, before hover and repaint work for the new
            // scroll position.
            AdjustTopLeftNonScrollable();

            // The grid moved under a stationary pointer, so the hover cell is recomputed by hit
            // test. This happens only while the grid has focus.
            if (Focused)
            {
                HitTestInfo hti = HitTest();
                HoverCellPosition = new Point(hti.Column, hti.Row);
            }

            // With UseScrollWindow and no editor, only the cursor cell is repainted. With an
            // editor open, the region covering the cell and the editor is invalidated where it is
            // now and at both offsets of the scroll delta.
            if (UseScrollWindow)
            {
                Point p = CellCursor.GetPosition();
                if(Editor == null)
                {
                    InvalidateCell(p);
                }
                else
                {
                    // The delta is the old minus the new scroll position. Example:
                    // PreviousScrollPosition.Y = 0 and ScrollPosition.Y = -20 give deltaY = 20, so
                    // the region is also invalidated 20 pixels below and 20 pixels above.
                    int deltaX = PreviousScrollPosition.X - ScrollPosition.X;
                    int deltaY = PreviousScrollPosition.Y - ScrollPosition.Y;
                    Rectangle rc = GetCellRectDisplay(p.Y, p.X);
                    // editor may be wider than the cell
                    Rectangle rcEd = Editor.Bounds;
                    // Moves the editor's left and top edges out by one pixel while keeping its
                    // right and bottom edges, since X and Width, and Y and Height, change by
                    // opposite amounts.
                    rcEd.X--; rcEd.Y--; rcEd.Width++; rcEd.Height++;
                    rc = Rectangle.Union(rc, rcEd);
                    // On a vertical scroll the region is grown by the editor's height above and
                    // below.
                    if (deltaY != 0)
                        rc.Inflate(0, Editor.Bounds.Height);
                    Invalidate(rc);
                    Rectangle rc0 = rc;
                    rc0.Offset(deltaX, deltaY);
                    InvalidateArea(rc0);
                    rc0 = rc;
                    rc0.Offset(-deltaX, -deltaY);
                    InvalidateArea(rc0);
                }
                
            }

            if (sb == ScrollBars.Horizontal || sb == ScrollBars.Both)
            {
                // After a horizontal scroll with a watermark set, the last row is repainted. This
                // happens only when that row is the bottom visible row and is the new row or its
                // template.
                if (UseScrollWindow && !string.IsNullOrEmpty(NewRowWatermark))
                {
                    // invalidate row
                    var lastRow = this.Rows.Count - 1;
                    if (lastRow >= 0 && this.BottomRow == lastRow)
                    {
                        if (Rows[lastRow].IsNew || Rows[lastRow].IsNewTemplate)
                        {
                            this.Invalidate(lastRow, -1);
                        }
                    }
                }
            }
            // Runs on every scroll, after the repaint work. The cell-under-mouse update takes row
            // first, then column.
            AdjustButterfly();
            UpdateCellUnderMouse(HoverCellPosition.Y, HoverCellPosition.X);
        }

        /// <include file='DX.xml' path='doc/members[@name="BrateTraBase.OnAfterScroll(CancelEventArgs)"]/*'/>
        internal override void OnAfterScroll(CancelEventArgs a)
        {
            // Raises the public after-scroll event with the arguments stored by the latest
            // OnBeforeScroll that got past the cancelNextScroll check, so it depends on that call
            // having run first.
            this.OnAfterScroll(lastRangeArgs);
        }

        /// <include file='DX.xml' path='doc/members[@name="BrateTraBase.OnScrollTip(Int32)"]/*'/>
        protected override void OnScrollTip(int newValue)
        {
            // Computes the row to name in the scroll tip. It takes the vertical midpoint of the
            // first non-frozen scrollable row, adds the new scroll value, hit tests, and skips
            // rows of zero display height. Example: Rows.Fixed = 1 and Frozen = 0 give r = 1. With
            // Top = 20 and Bottom = 40, y0 = 30; newValue = 200 hit tests at 230.
            if (Rows.Count > Rows.Fixed)
            {
                // use middle of the tip window for tip string			
                int r = Rows.Fixed + Rows.Frozen;
                // When frozen rows use up every remaining row there is nothing to scroll, so no
                // tip is shown.
                if (r >= Rows.Count) return;
                int y0 = (Rows[r].Top + Rows[r].Bottom) / 2;
                r = Rows.HitTest(y0 + newValue);
                // Stops at the last row even if it is hidden, so r always stays a valid index.
                for (; r < Rows.Count - 1 && Rows[r].HeightDisplay == 0; r++)
                { }
                ToolTipEventArgs e = new ToolTipEventArgs(r, LeftCol, CurrentScrollTipText);
                OnShowScrollTip(e);
                // A handler may change the text or cancel. Cancelling clears the stored tip text
                // to null.
                CurrentScrollTipText = !e.Cancel ? e.ToolTipText : null;
            }
        }
        #endregion

        #region grouping/sorting
        /// <summary>
        /// Looks up a group by the column's name. The null-conditional tolerates a null column, and
        /// a null or empty name gives null.
        /// </summary>
        internal GroupDescription GetGroupDescriptionByColumn(int a)
        {
            return FindGroupDescription(Cols[a]?.Name);
        }

        internal GroupDescription FindGroupDescription(string a)
        {
            string name = a;
            if (String.IsNullOrEmpty(name))
            {
                return null;
            }
            IEnumerable<GroupDescription> groups = GroupDescriptions;
            // Count() enumerates the sequence. An empty or missing group list gives null without
            // searching.
            if (groups == null || groups.Count() == 0)
            {
                return null;
            }
            // Matching uses string ==, an ordinal, case-sensitive comparison, and returns the
            // first group with that property name.
            return groups.FirstOrDefault(g => (g.PropertyName == name));            
        }

        /// <summary>
        /// Re-adds pending ExcludedGroupDescription entries whose property has no group yet.
        /// Pending entries of any other type are ignored. groupDescriptionsList is created if null
        /// before the Add call.
        /// </summary>
        private void RestoreGroups()
        {
            IEnumerable<GroupDescription> pending = pendingGroupDescriptions;
            if (pending == null)
            {
                return;
            }
            foreach (GroupDescription groupDescription in pending)
            {
                ExcludedGroupDescription excludedGroup = groupDescription as ExcludedGroupDescription;
                if (excludedGroup != null && this.FindGroupDescription(excludedGroup.PropertyName) == null)
                {
                    if (this.groupDescriptionsList == null)
                    {
                        this.groupDescriptionsList = new List<GroupDescription>();
                    }
                    GroupDescriptions.Add(excludedGroup);
                }
            }
        }

        /// <summary>
        /// Removes the outdated groups for the current grid.
        /// </summary>
        public void RemoveOutdatedGroups()
        {
            // Computes the column indices of pending groups that are now outdated and hands them
            // to gridHostValue.Remove. With no current group list, these are the pending entries
            // whose Group flag is set. Otherwise they are the pending entries whose property name
            // matches no current group.
            IEnumerable<GroupDescription> pending = pendingGroupDescriptions;
            if (pending == null)
            {
                return;
            }
            IEnumerable<GroupDescription> groups = GroupDescriptions;
            // The query is lazy and is only evaluated when Remove enumerates it. Cols.IndexOf
            // yields -1 for a name with no column.
            IEnumerable<int> vector = (groups == null
                ? pending.Where(g => g.Group)
                : pending.Where(go => !groups.Any(g => g.PropertyName == go.PropertyName))).Select(g => Cols.IndexOf(g.PropertyName));

            gridHostValue.Remove(vector);
        }

        /// <summary>
        /// Returns true only when at least one group is not an ExcludedGroupDescription; groups
        /// made from sort settings alone do not count.
        /// </summary>
        private bool HasCustomGroups()
        {
            IEnumerable<GroupDescription> groups = GroupDescriptions;
            if (groups == null || groups.Count() == 0)
            {
                return false;
            }
            return groups.Any(group => !(group is ExcludedGroupDescription));
        }

        /// <summary>
        /// Turns the current sort into ExcludedGroupDescription entries. If the data source is an
        /// IBindingListView with advanced sorting and a currency manager exists, each sort
        /// description with a valid item property and matching column becomes an entry. Otherwise
        /// each named column sorted Ascending or Descending becomes one. A property that already
        /// has a group is skipped. Entries go straight into groupDescriptionsList, which is not
        /// null-checked here, so it must already exist.
        /// </summary>
        private void SyncSortGroups()
        {
            // initialize grouping description with column sort parameters
            IBindingListView bindingListView = this.GetDataSourceList() as IBindingListView;
            CurrencyManager currencyManager = this.GetCurrencyManager();
            if (bindingListView != null && bindingListView.SupportsAdvancedSorting && bindingListView.SortDescriptions != null && currencyManager != null)
            {
                PropertyDescriptorCollection itemProperties = currencyManager.GetItemProperties();
                foreach (ListSortDescription listSortDescription in bindingListView.SortDescriptions)
                {
                    string name = listSortDescription.PropertyDescriptor.Name;
                    // check that it is a valid property descriptor in item properties
                    if (itemProperties.Find(name, false) != null &&
                        Cols.IndexOf(name) >= 0 &&
                        this.FindGroupDescription(name) == null)
                    {
                        this.groupDescriptionsList.Add(new ExcludedGroupDescription(name, listSortDescription.SortDirection));
                    }
                }
            }
            else
            {
                // When the binder suppresses sorting, no column sort is turned into a group.
                if (dataBinder.IsSortSuppressed())
                {
                    return;
                }
                foreach (Column column in gridHostValue)
                {
                    if (column != null)
                    {
                        var columnName = column.Name;
                        if (!String.IsNullOrEmpty(columnName) && this.FindGroupDescription(columnName) == null)
                        {
                            ListSortDirection direction;
                            switch (column.Sort)
                            {
                                case SortFlags.Ascending:
                                    direction = ListSortDirection.Ascending;
                                    break;
                                case SortFlags.Descending:
                                    direction = ListSortDirection.Descending;
                                    break;
                                default:
                                    // continue inside the switch moves to the next column of the
                                    // foreach, so columns with any other sort flag add nothing.
                                    continue;
                            }
                            this.groupDescriptionsList.Add(new ExcludedGroupDescription(columnName, direction));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds tree layout unless the tree column is visible and is the first visible
        /// non-fixed column. It returns early if there is no tree style or the tree column is out
        /// of range. Example: Cols.Fixed = 1 and Tree.Column = 2 with column 1 visible means the
        /// loop breaks at column 1 and the layout is invalidated. If column 1 were hidden, column 2
        /// would be found first and the method returns.
        /// </summary>
        void UpdateTreeIndent()
        {
            if (Tree.Style == TreeStyleFlags.None)
            {
                return;
            }
            if (Tree.Column < 0 || Tree.Column >= Cols.Count)
            {
                return;
            }
            if (Cols[Tree.Column].Visible && Cols[Tree.Column].WidthDisplay > 0)
            {
                foreach (Column cn in Cols)
                {
                    if (cn.Index >= Cols.Fixed && cn.WidthDisplay > 0)
                    {
                        if (cn.Index < Tree.Column)
                        {
                            break; // tree column is not first visible
                        }
                        return;
                    }
                }
            }
            this.InvalidateTreeLayout();
        }
        #endregion

#region ** OLE drag

        /// <include file='DX.xml' path='doc/members[@name="BrateTraBase.OnDragEnter(DragEventArgs)"]/*'/>
        protected override void OnDragEnter(DragEventArgs e)
        {
            // Drag enter and drag over go to the row sizer only at run time, and always before the
            // base raises the event.
            if (!DesignMode)
                RowSizerRef.HandleDragEnter(e);
            base.OnDragEnter(e);
        }

        /// <include file='DX.xml' path='doc/members[@name="BrateTraBase.OnDragOver(DragEventArgs)"]/*'/>
        protected override void OnDragOver(DragEventArgs e)
        {
            if (!DesignMode)
                RowSizerRef.HandleDragOver(e);
            base.OnDragOver(e);
        }

        /// <include file='DX.xml' path='doc/members[@name="BrateTraBase.OnDragDrop(DragEventArgs)"]/*'/>
        protected override void OnDragDrop(DragEventArgs e)
        {
            // At design time the base drop handling is skipped, yet the row sizer still receives
            // the drop in every mode, after the base.
            if (!DesignMode)
                base.OnDragDrop(e);
            RowSizerRef.HandleDragDrop(e);
        }

#endregion

        #region mouse cursors
        /// <summary>
        /// At design time only Cursor.Current changes, and nothing is remembered. At run time the
        /// first non-default kind saves the control's own cursor in currentCursor, and later kinds
        /// reuse that saved value. Default restores it and clears the field. Default with nothing
        /// saved leaves the cursor as it is.
        /// </summary>
        internal void SetHoverCursor(CursorKind b)
        {
            if (this.DesignMode)
            {
                System.Windows.Forms.Cursor.Current = GetCursorFor(b);
                return;
            }
            if (b == CursorKind.Default)
            {
                if (this.currentCursor != null)
                {
                    this.Cursor = this.currentCursor;
                    this.currentCursor = null;
                    return;
                }
            }
            else
            {
                if (this.currentCursor == null)
                {
                    this.currentCursor = this.Cursor;
                }
                this.Cursor = this.GetCursorFor(b);
            }
        }

        /// <summary>
        /// Builds the map lazily on first use: the system default plus seven cursors loaded from
        /// resources, eight kinds in all. A kind missing from the map makes the dictionary indexer
        /// throw KeyNotFoundException.
        /// </summary>
        private System.Windows.Forms.Cursor GetCursorFor(CursorKind c)
        {
            if (this.cursorMap == null)
            {
                this.cursorMap = new Dictionary<CursorKind, System.Windows.Forms.Cursor>();
                this.cursorMap[CursorKind.Default] = System.Windows.Forms.Cursors.Default;
                this.cursorMap[CursorKind.OleDrag] = new System.Windows.Forms.Cursor(DataBinder.LoadResource("OleDrag.cur"));
                this.cursorMap[CursorKind.FreezeCol] = new System.Windows.Forms.Cursor(DataBinder.LoadResource("FreezeCol.cur"));
                this.cursorMap[CursorKind.FreezeRow] = new System.Windows.Forms.Cursor(DataBinder.LoadResource("FreezeRow.cur"));
                this.cursorMap[CursorKind.VSplit] = new System.Windows.Forms.Cursor(DataBinder.LoadResource("VSplit.cur"));
                this.cursorMap[CursorKind.HSplit] = new System.Windows.Forms.Cursor(DataBinder.LoadResource("HSplit.cur"));
                this.cursorMap[CursorKind.SizeNS] = new System.Windows.Forms.Cursor(DataBinder.LoadResource("SizeNS.cur"));
                this.cursorMap[CursorKind.SizeWE] = new System.Windows.Forms.Cursor(DataBinder.LoadResource("SizeWE.cur"));
            }
            return this.cursorMap[c];
        }
        #endregion

        /// <summary>
        /// Old name kept for compatibility with VS2005.
        /// </summary>
        [Obsolete("Use the ShowScrollTip event instead.")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event RowColEventHandler BeforeScrollTip;

        /// <summary>
        /// Old name kept for compatibility with VS2005.
        /// </summary>
        /// <remarks>
        /// Raises the <see cref="BeforeScrollTip"/> event.
        /// </remarks>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        [Obsolete("Use the ShowScrollTip event instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual void OnBeforeScrollTip(RowColEventArgs e)
        {
            // Raised only when a handler is attached.
            if (BeforeScrollTip != null)
                BeforeScrollTip(this, e);
        }

        #region IFlexGridMultiRow

        /// <summary>
        /// Gets or sets a value that determines the overall appearance of the control.
        /// </summary>
        [C1Description("VisualStyle", "Gets or sets a value that determines the overall appearance of the control.")]
        [C1Category("Appearance")]
        public VisualStyle VisualStyle
        {
            get
            {
                // The value lives in styleStore, keyed by this control.
                return styleStore.GetValue(this);
            }
            set
            {
                // The old value is read first so the change event below fires only on a real
                // change. Setting the same non-custom value still reapplies styles and rebuilds
                // the renderer.
                VisualStyle visualStyle = styleStore.GetValue(this);
                styleStore.SetValue(this, value);
                // Custom leaves the Styles collection and the themed scroll bars untouched. Every
                // other style overwrites the grid styles with that style's colors.
                if (value != VisualStyle.Custom)
                {
                    this.Styles.ApplyVisualStyle(this.VisualStyle);
                    if (ThemeScrollBars != null)
                        ThemeScrollBars.ResetScrollBarsStyle();
                }
                // The renderer is rebuilt on every assignment, Custom included, where it becomes
                // null.
                this.ApplyVisualStyleRenderer();
                if (visualStyle != value)
                {
                    OnVisualStyleChanged();
                }
            }
        }

        /// <summary>
        /// Called when the value of the <see cref="VisualStyle"/> property changes.
        /// </summary>
        protected virtual void OnVisualStyleChanged()
        {
        }

        /// <summary>
        /// Returns True if the <see cref="VisualStyle"/> property should be persisted.
        /// </summary>
        /// <returns><b>True</b> if the <see cref="VisualStyle"/> property change 
        /// should be persisted</returns>
        protected virtual bool ShouldSerializeVisualStyle()
        {
            // Whether the value is persisted is decided entirely by styleStore.
            return styleStore.ShouldSerialize(this);
        }

        /// <summary>
        /// Resets the <see cref="VisualStyle"/> property to its default value.
        /// </summary>
        public void ResetVisualStyle()
        {
            // Unlike the setter, styles are applied even if the reset value is Custom, and
            // OnVisualStyleChanged is not raised.
            styleStore.Reset();
            this.Styles.ApplyVisualStyle(this.VisualStyle);
            this.ApplyVisualStyleRenderer();
        }

        /// <summary>
        /// Called when the value of the <see cref="VisualStyle"/> property is being restored to its ambient value.
        /// </summary>
        protected virtual void OnAmbientChangedVisualStyle()
        {
            // Styles are reapplied only when the binder exists, the style is not Custom and was
            // not set explicitly, and the current style string still equals defaultStyleString. A
            // grid whose styles were edited keeps them, though the renderer is rebuilt in every
            // case.
            if (dataBinder != null &&
                VisualStyle != VisualStyle.Custom &&
                !this.ShouldSerializeVisualStyle() &&
                defaultStyleString == Styles.BuildString(true)
                )
            {
                this.Styles.ApplyVisualStyle(this.VisualStyle);
            }
            this.ApplyVisualStyleRenderer();
        }

        /// <summary>
        /// Maps the visual style to a new primary renderer. Custom and any unlisted value give
        /// null, so GetRenderer then returns only the custom renderer, which may itself be null.
        /// </summary>
        private void ApplyVisualStyleRenderer()
        {
            switch (this.VisualStyle)
            {
                case VisualStyle.Custom:
                    this.primaryRenderer = null;
                    break;

                case VisualStyle.System:
                    this.primaryRenderer = new GridRendererSystem();
                    break;

                case VisualStyle.Office2007Blue:
                    this.primaryRenderer = new GridRendererOffice2007Blue();
                    break;

                case VisualStyle.Office2007Silver:
                    this.primaryRenderer = new GridRendererOffice2007Silver();
                    break;

                case VisualStyle.Office2007Black:
                    this.primaryRenderer = new GridRendererOffice2007Black();
                    break;

                case VisualStyle.Office2010Blue:
                    this.primaryRenderer = new GridRendererOffice2010Blue();
                    break;

                case VisualStyle.Office2010Silver:
                    this.primaryRenderer = new GridRendererOffice2010Silver();
                    break;

                case VisualStyle.Office2010Black:
                    this.primaryRenderer = new GridRendererOffice2010Black();
                    break;

                default:
                    this.primaryRenderer = null;
                    break;
            }
            // Any renderer deriving from GridRendererOffice2007 supplies the highlight back color;
            // for other renderers Styles.Highlight is left as it is.
            var office2007 = this.primaryRenderer as GridRendererOffice2007;
            if (office2007 != null)
            {
                this.Styles.Highlight.BackColor = office2007.Highlight;
            }
            this.Invalidate();
        }

        /// <summary>
        /// Gets or sets specific rendered for the grid. Setting <see cref="Renderer"/> to 
        /// null implies the renderer specified by the <see cref="VisualStyle"/> property will
        /// be used to draw grid's content.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BrateTraRenderer Renderer
        {
            // A custom renderer takes precedence over the one chosen by VisualStyle in
            // GetRenderer.
            get { return customRenderer; }
            set
            {
                // Assigning the same instance does nothing. Setting null does not restore a
                // highlight color copied from an earlier renderer.
                if (customRenderer != value)
                {
                    customRenderer = value;
                    var office2007 = customRenderer as GridRendererOffice2007;
                    if (office2007 != null)
                    {
                        this.Styles.Highlight.BackColor = office2007.Highlight;
                    }
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets the current renderer for grid.
        /// </summary>
        /// <returns>Current renderer of grid</returns>
        public BrateTraRenderer GetRenderer()
        {
            // UpdateHoverCell reads this to check TracksMouse, so a renderer change also changes
            // hover repaint behavior.
            return customRenderer == null ? this.primaryRenderer : customRenderer;
        }

        /// <summary>
        /// Gets or sets a string that is displayed over the new row template.
        /// </summary>
        [C1Description("NewRowWatermark", "Gets or sets a string that is displayed over the new row template.")]
        [C1Category("Data")]
        [DefaultValue(null)]
        public string NewRowWatermark
        {
            // The watermark text is kept in the clipboardText field. A change repaints the whole
            // grid.
            get { return clipboardText; }
            set
            {
                if (value != this.NewRowWatermark)
                {
                    clipboardText = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets what parts of the grid are copied to the clipboard.
        /// </summary>
        [C1Description("ClipboardCopyMode", "Gets or sets what parts of the grid are copied to the clipboard.")]
        [C1Category("Behavior")]
        [DefaultValue(ClipboardCopyModeEnum.DataOnly)]
        public ClipboardCopyModeEnum ClipboardCopyMode
        {
            get { return clipboardCopyMode; }
            set { clipboardCopyMode = value; }
        }

        /// <summary>
        /// Copies the current selection to the clipboard using <see cref="ClipboardCopyMode"/> mode.
        /// </summary>
        public void Copy()
        {
            // When whole rows are selected, their text is copied. Otherwise the text of all
            // selected ranges is copied. A trailing "\r\n" is always appended, and Paste strips
            // one, so copying and pasting within the grid round-trips.
            Clipboard.SetDataObject(
                ((Rows != null && Rows.Selected.Count > 0) ? dataBinder.GetSelectedRowsText(ClipboardCopyMode, true) : this.dataBinder.GetRangesText(this.GetSelectedRanges(), ClipboardCopyMode, true, false)) + "\r\n"
                );
        }

        /// <summary>
        /// Cuts the current selection to the clipboard using <see cref="ClipboardCopyMode"/> mode.
        /// </summary>
        public void Cut()
        {
            // do not clear cells in case of multiple selection
            if (this.GetSelectedRanges().Count > 1) return;
            // Content is cleared only after Copy has put the text on the clipboard. With more than
            // one range selected, neither happens.
            Copy();
            Selection.ClearContent();
        }

        /// <summary>
        /// Pastes data from the clipboard to the grid.
        /// </summary>
        public void Paste()
        {
            IDataObject dataObject = Clipboard.GetDataObject();     

            // Only string data is pasted. Any other clipboard format is ignored silently.
            if (!dataObject.GetDataPresent(typeof(string)))
                return;

            string text = (string)dataObject.GetData(typeof(string));

            // Removes exactly one trailing line break, such as the one Copy appends, so no empty
            // extra row is pasted.
            if (text.EndsWith("\r\n"))
                text = text.Substring(0, text.Length - 2);

            // The target area runs from the current cell to the grid's bottom-right cell.
            var range = GetCellRange(Row, Col, Rows.Count - 1, Cols.Count - 1);
            Size size = this.PasteText(range, text, true, false, false, false);

            // Selects the pasted block, clamped to the grid; y holds the last column. Example: Row
            // = 5, Col = 2, a returned Size of width 3 and height 4, 7 rows and 10 columns give
            // end = min(6, 8) = 6 and y = min(9, 4) = 4, so Select(5, 2, 6, 4). A zero size
            // selects just the current cell.
            int end = Math.Min(Rows.Count - 1, Row + (size.Height > 0 ? size.Height - 1 : 0));
            int y = Math.Min(Cols.Count - 1, Col + (size.Width > 0 ? size.Width - 1 : 0));
            Select(Row, Col, end, y, false);
        }

        /// <summary>
        /// Gets or sets whether the user is allowed to filter the data.
        /// </summary>
        [C1Description("AllowFiltering", "Gets or sets whether the user is allowed to filter the data.")]
        [DefaultValue(false)]
        [C1Category("Behavior")]
        public bool AllowFiltering
        {
            // Stored on the scroll manager; ApplyFilters reads it back when it calls the binder.
            get { return ScrollManagerRef.AllowFilteringValue; }
            set { ScrollManagerRef.AllowFilteringValue = value; }
        }

        /// <summary>
        /// Gets or sets whether the filter should ignore diacritics (accents).
        /// </summary>
        [C1Description("IgnoreDiacritics", "Gets or sets whether the filter should ignore diacritics (accents).")]
        [DefaultValue(false)]
        [C1Category("Behavior")]
        public bool IgnoreDiacritics
        {
            // Also kept on the scroll manager and passed to the binder by ApplyFilters.
            get { return ScrollManagerRef.IgnoreDiacriticsValue; }
            set { ScrollManagerRef.IgnoreDiacriticsValue = value; }
        }

        /// <summary>
        /// Represents an XML string containing the current search state.
        /// </summary>
        [C1Description("SearchDefinition", "Represents an XML string containing the current search state.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Behavior")]
        public string SearchDefinition
        {
            // Returns the text rebuilt by ApplySearchCore on each search that is not cancelled.
            // Assigning an equal string skips parsing.
            get { return searchDefinitionText; }
            set
            {
                if (value != searchDefinitionText)
                    SearchParse(value);
            }
        }

        /// <summary>
        /// Gets or sets an XML string containing the current filter state.
        /// </summary>
        [C1Description("FilterDefinition", "Gets or sets an XML string containing the current filter state.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Behavior")]
        public string FilterDefinition
        {
            // Both directions go to the scroll manager, which serializes and parses the filter
            // XML.
            get { return ScrollManagerRef.GetFilterDefinition(); }
            set { ScrollManagerRef.SetFilterDefinition(value); }
        }

        /// <summary>
        /// Applies the filters specified in the <see cref="Column.Filter"/> objects.
        /// </summary>
        public void ApplyFilters()
        {
            // A cancelled BeforeFilter skips both applying the filters and AfterFilter. The grid
            // is repainted and the cursor shown in every case.
            CancelEventArgs ab = new CancelEventArgs();
            OnBeforeFilter(ab);
            if (!ab.Cancel)
            {
                dataBinder.ApplyFilters(AllowFiltering, IgnoreDiacritics);
                OnAfterFilter(EventArgs.Empty);
            }
            Invalidate();
            ShowCursor();
        }

        /// <summary>
        /// Displays the filter editor for the given column.
        /// </summary>
        /// <param name="col">Index of column to edit.</param>
        public void EditFilter(int col)
        {
            // Brings the column into view first. A FilterIcon hit-test result for that column is
            // then given to the scroll manager to open its filter editor.
            ShowCell(-1, col);
            HitTestInfo b = new HitTestInfo(0, 0, 0, col, HitTestTypeEnum.FilterIcon, false);
            ScrollManagerRef.ShowFilterEditor(b);
        }

        /// <summary>
        /// Displays the filter editor for the given column.
        /// </summary>
        /// <param name="col"><b>Column</b> object to edit.</param>
        public void EditFilter(Column col)
        {
            // A null column throws NullReferenceException when its Index is read.
            EditFilter(col.Index);
        }

        /// <summary>
        /// Clears the filter for the given column.
        /// </summary>
        /// <param name="col">Index of column to clear.</param>
        public void ClearFilter(int col)
        {
            ClearFilter(Cols[col]);
        }

        /// <summary>
        /// Clears the filter for the given column.
        /// </summary>
        /// <param name="col"><b>Column</b> object to clear.</param>
        public void ClearFilter(Column col)
        {
            // Resets one column and reapplies all filters. The parameterless overload resets every
            // column and applies only once.
            col.Filter.Reset();
            ApplyFilters();
        }

        /// <summary>
        /// Clears the filters for all the columns.
        /// </summary>
        public void ClearFilter()
        {
            foreach (Column o in Cols)
                o.Filter.Reset();
            ApplyFilters();
        }

        /// <summary>
        /// Applies the search performed in the grid and filters out non-matching rows.
        /// </summary>
        /// <param name="search">String for searching in the grid.</param>
        /// <param name="highlightMode">Determines how matches are highlighted.</param>
        public void ApplySearch(string search, SearchHighlightMode highlightMode = SearchHighlightMode.OnlyFirst)
        {
            // Goes through the overload chain with filter on and both visibility options off, so
            // non-matching rows are filtered out and hidden columns and rows are searched too.
            ApplySearch(search, highlightMode, true);
        }

        /// <summary>
        /// Applies the search performed in the grid.
        /// </summary>
        /// <param name="search">String for searching in the grid.</param>
        /// <param name="highlight"><b>Obsolete</b>, use the highlightMode argument instead.</param>
        /// <param name="filter">Indicates whether we should only show the matching cells.</param>
        /// <param name="onlyVisibleColumns">Indicates whether we should only search in the visible columns.</param>
        /// <param name="onlyVisibleRows">Indicates whether we should only search in the visible rows.</param>
        [Obsolete("Call method with HighlightMode argument instead.")]
        public void ApplySearch(string search, bool highlight, bool filter, bool onlyVisibleColumns, bool onlyVisibleRows)
        {
            // The obsolete bool maps true to All and false to None.
            ApplySearch(search, highlight ? SearchHighlightMode.All : SearchHighlightMode.None, filter, onlyVisibleColumns, onlyVisibleRows);
        }
        public void ApplySearch(string search, SearchHighlightMode highlightMode, bool filter, bool onlyVisibleColumns, bool onlyVisibleRows)
        {
            // The discard drops the count, and false tells the binder it need not compute one.
            ApplySearchCore(search, highlightMode, filter, onlyVisibleColumns, onlyVisibleRows, false, out int _);
        }
        public void ApplySearch(string search, SearchHighlightMode highlightMode, bool filter, bool onlyVisibleColumns, bool onlyVisibleRows, out int matchesCount)
        {
            // Asks the binder to count matches and returns the count through matchesCount.
            ApplySearchCore(search, highlightMode, filter, onlyVisibleColumns, onlyVisibleRows, true, out matchesCount);
        }
        private void ApplySearchCore(string search, SearchHighlightMode highlightMode, bool filter, bool onlyVisibleColumns, bool onlyVisibleRows, bool calculateMatchesCount, out int matchesCount)
        {
            // matchesCount stays 0 on cancel, when no count was requested, or when the binder
            // returns null.
            matchesCount = 0;
            var args = new SearchApplyingEventArgs(search, highlightMode, filter, onlyVisibleColumns, onlyVisibleRows);
            OnSearchApplying(args);
            // A cancelled search leaves the stored definition, the last result and the display
            // unchanged, and raises no SearchApplied event.
            if (!args.Cancel)
            {
                // The definition text is rebuilt before the search runs, so SearchDefinition
                // reflects these arguments even while the binder is working.
                searchDefinitionText = SearchBuild(search, highlightMode, filter, onlyVisibleColumns, onlyVisibleRows);
                // The result is kept for SearchResultInfo. The match count is its entry count.
                scrollStateValue = dataBinder.ApplySearch(search, highlightMode, filter, onlyVisibleColumns, onlyVisibleRows, calculateMatchesCount);
                if (calculateMatchesCount && scrollStateValue != null)
                {
                    matchesCount = scrollStateValue.Count;
                }
                var eventArgs = new SearchAppliedEventArgs(search, highlightMode, filter, onlyVisibleColumns, onlyVisibleRows);
                OnSearchApplied(eventArgs);
                Invalidate();
            }
        }

        /// <summary>
        /// Applies the search performed in the grid.
        /// </summary>
        /// <param name="search">String for searching in the grid.</param>
        /// <param name="highlight"><b>Obsolete</b>, use the highlightMode argument instead.</param>
        /// <param name="filter">Indicates whether we should only show the matching cells.</param>
        /// <param name="onlyVisibleColumns">Indicates whether we should only search in the visible columns.</param>
        [Obsolete("Call method with HighlightMode argument instead.")]
        public void ApplySearch(string search, bool highlight, bool filter, bool onlyVisibleColumns)
        {
            ApplySearch(search, highlight ? SearchHighlightMode.All : SearchHighlightMode.None, filter, onlyVisibleColumns, false);
        }
        public void ApplySearch(string search, SearchHighlightMode highlightMode, bool filter, bool onlyVisibleColumns)
        {
            ApplySearch(search, highlightMode, filter, onlyVisibleColumns, false);
        }

        /// <summary>
        /// Applies the search performed in the grid.
        /// </summary>
        /// <param name="search">String for searching in the grid.</param>
        /// <param name="highlight"><b>Obsolete</b>, use the highlightMode argument instead.</param>
        /// <param name="filter">Indicates whether we should only show the matching cells.</param>
        [Obsolete("Call method with HighlightMode argument instead.")]
        public void ApplySearch(string search, bool highlight, bool filter)
        {
            ApplySearch(search, highlight ? SearchHighlightMode.All : SearchHighlightMode.None, filter, false);
        }
        public void ApplySearch(string search, SearchHighlightMode highlightMode, bool filter)
        {
            ApplySearch(search, highlightMode, filter, false);
        }

        /// <summary>
        /// Provides the most recent search parameters.
        /// </summary>
        internal ScrollState SearchResultInfo
        {
            // Returns the result of the most recent search that was not cancelled, or null before
            // any search.
            get { return scrollStateValue; }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the grid should add pin buttons to the 
        /// column headers and how the pin buttons behave.
        /// </summary>
        [C1Description("AllowPinning", "Gets or sets a value that determines whether the grid should add pin buttons to the column headers and how the pin buttons behave.")]
        [DefaultValue(AllowPinning.None)]
        [C1Category("Behavior")]
        public AllowPinning AllowPinning
        {
            get { return allowPinning; }
            set
            {
                // Assigning the current value returns early, without a repaint.
                if (allowPinning == value) return;
                // Pinning and a transposed layout are not combined: any value other than None
                // switches transposition off first.
                if (value != AllowPinning.None && Transposed)
                {
                    Transposed = false;
                }
                allowPinning = value;

                this.Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the language to use when localizing the column filters.
        /// </summary>
        [DefaultValue(C1.Util.Localization.Language.Default)]
        [C1Description("Language", "Gets or sets the language to use when localizing the column filters.")]
        [C1Category("Behavior")]
        public C1.Util.Localization.Language Language
        {
            // Only stored here; nothing in this class reads it.
            get { return currentLanguage; }
            set { currentLanguage = value; }
        }


        /// <summary>
        /// Gets or sets whether the CustomDesigner is active.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DesignerActive
        {
            // Forwarded to the data binder, which owns the flag.
            get { return this.dataBinder.DesignerActive; }
            set
            {
                this.dataBinder.DesignerActive = value;
            }
        }

        /// <summary>
        /// Gets or sets whether we show hidden columns.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowHiddenColumns
        {
            get { return this.dataBinder.ShowHiddenColumns; }
            set
            {
                this.dataBinder.ShowHiddenColumns = value;
            }
        }

        /// <summary>
        /// Gets the reference to a control with the given name for the
        /// current <see cref="BrateTraBase"/> control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Control GetControl(BrateTraBase flex, string ctlName)
        {
            // Works on the root grid, so child grids resolve names against the same set of
            // controls. "(default)" means no control and returns null.
            flex = flex.dataBinder.RootGrid;

            if (ctlName == "(default)")
                // Default editor.
                return null;

            foreach (Control ctl in BrateTraBase.GetControls(flex))
            {
                if (ctl.Name == ctlName)
                    return ctl;
            }

            // Still didn't find the control: try to find it in the design environment.
            if (flex.Site != null)
            {
                // A name missing from the candidate list can still be found here: the reference
                // service returns any reference with that name, and non-controls become null
                // through the as cast.
                IReferenceService rs = (IReferenceService)flex.Site.GetService(typeof(IReferenceService));
                if (rs != null)
                    return rs.GetReference(ctlName) as Control;
            }

            return null;
        }

        /// <summary>
        /// Gets the list with the controls list available for binding.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IList GetControls(BrateTraBase flex)
        {
            // At design time with a reference service, the candidates come from all references,
            // and that list is returned even when empty. Otherwise the method walks up to the
            // first parent Form and collects from its control tree. With no Form, it collects from
            // the outermost container seen on the way up.
            ArrayList lstCtls = new ArrayList();

            flex = flex.dataBinder.RootGrid;

            if (flex.Site != null)
            {
                IReferenceService rs = (IReferenceService)flex.Site.GetService(typeof(IReferenceService));
                if (rs != null)
                {
                    foreach (var comp in rs.GetReferences())
                    {
                        if (IsCandidateControl(comp, lstCtls))
                            lstCtls.Add((Control)comp);
                    }
                    return lstCtls;
                }
            }

            Control parent = flex.Parent;
            IContainer container = flex.Container;
            while (parent != null && !(parent is Form))
            {
                if (parent.Container != null)
                {
                    // Each parent with a container overwrites the last one, so the one nearest the
                    // top of the chain wins.
                    container = parent.Container;
                }
                parent = parent.Parent;
            }
            if (parent != null)
                CollectControls(parent, lstCtls);
            else if (container != null)
                CollectFromContainer(container, lstCtls);

            return lstCtls;
        }

        /// <summary>
        /// Recursively collects the candidate controls on the given parent.
        /// </summary>
        static private bool CollectControls(Control parent, ArrayList lstCtl)
        {
            bool bFound = false;

            // First we check in the child controls
            if (parent.Controls != null && parent.Controls.Count > 0)
            {
                foreach (Control c in parent.Controls)
                {
                    bFound |= CollectControls(c, lstCtl);
                }
            }

            // If no child was added, we check the control itself
            if (!bFound)
            {
                if(IsCandidateControl(parent, lstCtl))
                {
                    lstCtl.Add(parent);
                    bFound = true;
                }
            }

            return bFound;
        }

        static private void CollectFromContainer(IContainer container, ArrayList lstCtl)
        {
            ArrayList vctCheckedContainers = new ArrayList();

            CollectContainerComponents(container, lstCtl, vctCheckedContainers);
        }

        /// <summary>
        /// The visited list stops the recursion when controls point back to a container already
        /// scanned.
        /// </summary>
        static private void CollectContainerComponents(IContainer container, ArrayList lstCtl, ArrayList vctCheckedContainers)
        {
            // Avoid iterating over the same container more than once
            if (vctCheckedContainers.Contains(container))
                return;

            vctCheckedContainers.Add(container);

            foreach (object comp in container.Components)
            {
                Control ctl = comp as Control;
                if (ctl != null)
                {
                    // only add controls with a name.
                    if (!string.IsNullOrEmpty(ctl.Name) && !(ctl is Form))
                    {
                        // Avoid adding the same control more than once
                        if (!lstCtl.Contains(ctl))
                            lstCtl.Add(ctl);
                    }

                    if (ctl.Container != null)
                        CollectContainerComponents(ctl.Container, lstCtl, vctCheckedContainers);
                }
            }
        }

        /// <summary>
        /// A candidate is a named Control that is not a form, a grid of this kind, a Panel,
        /// TabControl, TabPage or GroupBox, and not yet in the list. It must also not contain a
        /// candidate itself. Example: a user control holding a named TextBox is rejected, while the
        /// TextBox qualifies.
        /// </summary>
        private static bool IsCandidateControl(object comp, IList listToCompare)
        {
            Control control = comp as Control;
            if (control == null)
                return false;

            if (control is Form || control is BrateTraBase)
                return false;

            if (control is Panel || control is TabControl || control is TabPage || control is GroupBox)
                return false;

            // Control already added
            if (listToCompare.Contains(control))
                return false;

            //Control does not have Name
            if (control.Name == null || control.Name.Length == 0)
                return false;

            // Recurses through the whole subtree. One qualifying descendant at any depth
            // disqualifies the parent.
            foreach(var temp in control.Controls)
            {
                if (IsCandidateControl((Control)temp, listToCompare))
                    return false;
            }

            return true;
        }

        internal object ExpressionCollection
        {
            get { return expressionEditorValue; }
            set { expressionEditorValue = value; }
        }

        internal void OnExpressionEditorCollectionChanged(object collection)
        {
            // Both expression editors and the expression host receive the same collection. The
            // host's name list is cleared and refilled with the two editor names before the host
            // gets the collection. With a null collection the list stays empty.
            this.dataBinder.FilterExpressionEditor.SetCollection(collection);
            this.dataBinder.SortExpressionEditor.SetCollection(collection);
            this.dataBinder.ExpressionHost.ExpressionNames.Clear();
            if (collection != null)
            {
                this.dataBinder.ExpressionHost.ExpressionNames.Add(this.dataBinder.FilterExpressionEditor.Name);
                this.dataBinder.ExpressionHost.ExpressionNames.Add(this.dataBinder.SortExpressionEditor.Name);
            }
            this.dataBinder.ExpressionHost.SetCollection(collection);
        }

        internal bool HasItemFormatting
        {
            // True whenever an item-formatting handler is assigned.
            get { return itemFormattingHandler != null; }
        }
        #endregion
    }
}
