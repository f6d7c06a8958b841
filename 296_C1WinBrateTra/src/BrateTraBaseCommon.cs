using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.Win.BrateTra.Menu;
using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.Util.BaseControls;
using C1.Win.BrateTra.Visitors;
using C1.Win.CoditionalFormatting;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Represents a spread-like grid control that can bind
    /// to data supplied by a standard <see cref="System.Windows.Forms.DataGridView"/> binding source.
    /// </summary>
    public abstract partial class BrateTraBase
    {
        #region Events

        #region Scrolling

        /// <summary>
        /// Occurs after a column is resized by dragging the column header.
        /// </summary>
        [C1Description("AfterResizeColumn", "Fires after a column is resized by dragging the column header.")]
        public event RowColEventHandler AfterResizeColumn;
        /// <summary>
        /// Called when the <see cref="BrateTraBase.AfterResizeColumn">AfterResizeColumn</see> event fires.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data. </param>
        protected internal virtual void OnAfterResizeColumn(RowColEventArgs e)
        {
            if (this.AfterResizeColumn != null)
                this.AfterResizeColumn(this, e);
        }

        /// <summary>
        /// Occurs before rows are frozen by dragging the frozen row divider.
        /// </summary>
        [C1Description("BeforeFreezeRow", "Fires before rows are frozen by dragging the frozen row divider.")]
        public event RowColEventHandler BeforeFreezeRow;
        /// <summary>
        /// Called before rows are frozen by dragging the frozen row divider.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> providing row and column. </param>
        protected internal virtual void OnBeforeFreezeRow(RowColEventArgs e)
        {
            if (this.BeforeFreezeRow != null)
                this.BeforeFreezeRow(this, e);
        }

        /// <summary>
        /// Occurs after rows are frozen by dragging the frozen row divider.
        /// </summary>
        [C1Description("AfterFreezeRow", "Fires after rows are frozen by dragging the frozen row divider.")]
        public event RowColEventHandler AfterFreezeRow;
        /// <summary>
        /// Called after rows are frozen by dragging the frozen row divider.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> providing row and column. </param>
        protected internal virtual void OnAfterFreezeRow(RowColEventArgs e)
        {
            if (this.AfterFreezeRow != null)
                this.AfterFreezeRow(this, e);
        }

        /// <summary>
        /// Occurs before columns are frozen by dragging the frozen column divider.
        /// </summary>
        [C1Description("BeforeFreezeColumn", "Fires before columns are frozen by dragging the frozen column divider.")]
        public event RowColEventHandler BeforeFreezeColumn;
        /// <summary>
        /// Called before columns are frozen by dragging the frozen column divider.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> providing row and column. </param>
        protected internal virtual void OnBeforeFreezeColumn(RowColEventArgs e)
        {
            if (this.BeforeFreezeColumn != null)
                this.BeforeFreezeColumn(this, e);
        }

        /// <summary>
        /// Occurs after columns are frozen by dragging the frozen column divider.
        /// </summary>
        [C1Description("AfterFreezeColumn", "Fires after columns are frozen by dragging the frozen column divider.")]
        public event RowColEventHandler AfterFreezeColumn;
        /// <summary>
        /// Called after columns are frozen by dragging the frozen column divider.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> providing row and column. </param>
        protected internal virtual void OnAfterFreezeColumn(RowColEventArgs e)
        {
            if (this.AfterFreezeColumn != null)
                this.AfterFreezeColumn(this, e);
        }

        /// <summary>
        /// Occurs when the mouse enters or leaves a cell.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use OnMouseLeaveCell and OnMouseEnterCell instead.")]
        [C1Description("MouseHoverCell", "Fires when the mouse enters or leaves a cell.")]
        public event EventHandler MouseHoverCell;
        /// <summary>
        /// Called before the MouseHoverCell event fires.
        /// </summary>
        /// <param name="e">An event argument that contains the event data.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use OnMouseLeaveCell and OnMouseEnterCell instead.")]
        protected internal virtual void OnMouseHoverCell(EventArgs e)
        {
            if (this.MouseHoverCell != null)
                this.MouseHoverCell(this, e);
        }

        /// <summary>
        /// Occurs when the mouse enters a cell.
        /// </summary>
        [C1Description("MouseEnterCell", "Fires when the mouse enters a cell.")]
        public event RowColEventHandler MouseEnterCell;
        /// <summary>
        /// Called before the MouseEnterCell event.
        /// </summary>
        /// <param name="e">An event argument that contains the event data.</param>
        protected virtual void OnMouseEnterCell(RowColEventArgs e)
        {
            if (this.MouseEnterCell != null)
                this.MouseEnterCell(this, e);
        }

        /// <summary>
        /// Occurs when the mouse leaves a cell.
        /// </summary>
        [C1Description("MouseLeaveCell", "Fires when the mouse leaves a cell.")]
        public event RowColEventHandler MouseLeaveCell;
        /// <summary>
        /// Called before the MouseLeaveCell event.
        /// </summary>
        /// <param name="e">An event argument that contains the event data.</param>
        protected virtual void OnMouseLeaveCell(RowColEventArgs e)
        {
            if (this.MouseLeaveCell != null)
                this.MouseLeaveCell(this, e);
        }

        /// <summary>
        /// Occurs before the grid scrolls.
        /// </summary>
        [C1Description("BeforeScroll", "Fires before the grid scrolls.")]
        public event RangeEventHandler BeforeScroll;
        /// <summary>
        /// Called before the BeforeScroll event.
        /// </summary>
        /// <param name="e">An event argument that contains the event data.</param>
        protected internal virtual void OnBeforeScroll(RangeEventArgs e)
        {
            if (this.BeforeScroll != null)
                this.BeforeScroll(this, e);
        }

        /// <summary>
        /// Occurs after the grid scrolls.
        /// </summary>
        [C1Description("AfterScroll", "Fires after the grid scrolls.")]
        public event RangeEventHandler AfterScroll;
        /// <summary>
        /// Called before the AfterScroll event.
        /// </summary>
        /// <param name="e">An event argument that contains the event data.</param>
        protected internal virtual void OnAfterScroll(RangeEventArgs e)
        {
            if (this.AfterScroll != null)
                this.AfterScroll(this, e);
        }

        /// <summary>
        /// Occurs before the vertical ScrollTip is displayed.
        /// </summary>
        [C1Description("ShowScrollTip", "Fires before the vertical ScrollTip is displayed.")]
        public event RowColToolTipEventHandler ShowScrollTip;
        /// <summary>
        /// Called when the <see cref="BrateTraBase.ShowScrollTip"/> event fires.
        /// </summary>
        /// <param name="e">A <see cref="ToolTipEventArgs"/> providing row and column. </param>
        protected internal virtual void OnShowScrollTip(ToolTipEventArgs e)
        {
            if (this.ShowScrollTip != null)
            {
                this.ShowScrollTip(this, e);
            }
        }

        #endregion // Scrolling

        #region Selection

        /// <summary>
        /// Occurs before the current cell changes (Row and Col properties).
        /// </summary>
        /// <remarks>
        /// The <see cref="C1.Win.BrateTra.CellRange"/> structure is used to hold values to be assigned to the cell selection range.
        /// The <see cref="BrateTraBase.BeforeRowColChange">BeforeRowColChange event</see> occurs only when the current cell changes.
        /// The <see cref="BrateTraBase.BeforeSelChange">BeforeSelChange event</see> occurs when either the current cell or the selection changes.
        /// The <see cref="BrateTraBase.AfterRowColChange">AfterRowColChange event</see> occurs only after current cell changes.
        /// <para/>To determine the range of selected cells, use the <see cref="BrateTraBase.Selection">Selection</see> property.
        /// The <see cref="BrateTraBase.Row">Row</see>, <see cref="BrateTraBase.Col">Col</see>,
        /// <see cref="BrateTraBase.RowSel">RowSel</see>, and <see cref="BrateTraBase.ColSel">ColSel</see> properties
        /// are zero-based, so the lowest value is zero, not one.
        /// <seealso cref="C1.Win.BrateTra.RangeEventArgs"/>
        /// </remarks>
        [C1Description("BeforeRowColChange", "Fires before the current cell changes (Row and Col properties).")]
        public event RangeEventHandler BeforeRowColChange;
        /// <summary>
        /// Called before the BeforeRowColChange event.
        /// </summary>
        /// <param name="e">A <see cref="RangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnBeforeRowColChange(RangeEventArgs e)
        {
            // Handlers are not called while _selModeChanging is set, so a selection-mode switch
            // does not surface as user navigation.
            if (this.BeforeRowColChange != null && !_selModeChanging)
            {
                this.BeforeRowColChange(this, e);
            }
        }

        /// <summary>
        /// Occurs after the current cell changes (Row and Col properties).
        /// </summary>
        /// <remarks>
        /// The <see cref="C1.Win.BrateTra.CellRange"/> structure is used to hold values to be assigned to the cell selection range.
        /// The <see cref="BrateTraBase.AfterRowColChange">AfterRowColChange event</see> occurs only when the current cell changes.
        /// The <see cref="BrateTraBase.AfterSelChange">AfterSelChange event</see> occurs when either the current cell or the selection changes.
        /// The <see cref="BrateTraBase.BeforeRowColChange">BeforeRowColChange event</see> occurs only before current cell changes.
        /// <para/>To determine the range of selected cells, use the <see cref="BrateTraBase.Selection">Selection</see> property.
        /// The <see cref="BrateTraBase.Row">Row</see>, <see cref="BrateTraBase.Col">Col</see>,
        /// <see cref="BrateTraBase.RowSel">RowSel</see>, and <see cref="BrateTraBase.ColSel">ColSel</see> properties
        /// are zero-based, so the lowest value is zero, not one.
        /// <seealso cref="C1.Win.BrateTra.RangeEventArgs"/>
        /// </remarks>
        [C1Description("AfterRowColChange", "Fires after the current cell changes (Row and Col properties).")]
        public event RangeEventHandler AfterRowColChange;
        /// <summary>
        /// Called before the AfterRowColChange event.
        /// </summary>
        /// <param name="e">A <see cref="RangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnAfterRowColChange(RangeEventArgs e)
        {
            if (this.AfterRowColChange != null && !_selModeChanging)
            {
                this.AfterRowColChange(this, e);
            }
        }

        /// <summary>
        /// Occurs before the selection changes (Row, Col, RowSel, ColSel properties).
        /// </summary>
        /// <seealso cref="C1.Win.BrateTra.BrateTra.ColSel">ColSel</seealso>
        /// <remarks>
        /// The <see cref="C1.Win.BrateTra.CellRange"/> structure is used to hold values to be assigned to the cell selection range.
        /// The <see cref="BrateTraBase.BeforeSelChange">BeforeSelChange event</see> occurs when either the current cell or the selection changes.
        /// The <see cref="BrateTraBase.BeforeRowColChange">BeforeRowColChange event</see> occurs only when the current cell changes.
        /// Whenever the BeforeSelChange event occurs, the BeforeRowColChange event also occurs.
        /// The <see cref="BrateTraBase.AfterSelChange">AfterSelChange event</see> occurs only after selection changes.
        /// <para/>To determine the range of selected cells, use the <see cref="BrateTraBase.Selection">Selection</see> property.
        /// <seealso cref="C1.Win.BrateTra.RangeEventArgs"/>
        /// <seealso cref="C1.Win.BrateTra.Cell"/>
        /// </remarks>
        [C1Description("BeforeSelChange", "Fires before the selection changes (Row, Col, RowSel, ColSel properties).")]
        public event RangeEventHandler BeforeSelChange;
        /// <summary>
        /// Called before the BeforeSelChange event.
        /// </summary>
        /// <param name="e">A <see cref="RangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnBeforeSelChange(RangeEventArgs e)
        {
            // The selection is snapshotted before the handlers run so that any change a handler
            // makes to Selection can be detected afterwards.
            int c1 = Selection.c1, c2 = Selection.c2, r1 = Selection.r1, r2 = Selection.r2;
            if (this.BeforeSelChange != null && !_selModeChanging)
            {
                this.BeforeSelChange(this, e);
            }
            // Reset on every call: the flag describes only this raise. It becomes true if any
            // corner of Selection differs after the handlers, even when the event was suppressed.
            _selChangedBeforeSelChanged = false;
            if (c1 != Selection.c1 || c2 != Selection.c2 || r1 != Selection.r1 || r2 != Selection.r2)
            {
                _selChangedBeforeSelChanged = true;
            }
        }

        /// <summary>
        /// Occurs after the selection changes (Row, Col, RowSel, ColSel properties).
        /// </summary>
        /// <seealso cref="C1.Win.BrateTra.BrateTra.ColSel">ColSel</seealso>
        /// <remarks>
        /// The <see cref="C1.Win.BrateTra.CellRange"/> structure is used to hold values to be assigned to the cell selection range.
        /// The <see cref="BrateTraBase.AfterSelChange">AfterSelChange event</see> occurs when either the current cell or the selection changes.
        /// The <see cref="BrateTraBase.AfterRowColChange">AfterRowColChange event</see> occurs only when the current cell changes.
        /// Whenever the AfterSelChange event occurs, the AfterRowColChange event also occurs.
        /// The <see cref="BrateTraBase.BeforeSelChange">BeforeSelChange event</see> occurs only before selection changes.
        /// <para/>To determine the range of selected cells, use the <see cref="BrateTraBase.Selection">Selection</see> property.
        /// <seealso cref="C1.Win.BrateTra.RangeEventArgs"/>
        /// <seealso cref="C1.Win.BrateTra.Cell"/>
        /// </remarks>
        [C1Description("AfterSelChange", "Fires after the selection changes (Row, Col, RowSel, ColSel properties).")]
        public event RangeEventHandler AfterSelChange;
        /// <summary>
        /// Called before the AfterSelChange event.
        /// </summary>
        /// <param name="e">A <see cref="RangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnAfterSelChange(RangeEventArgs e)
        {
            // Snapshot taken before HandleRowDetailsVisibilityMode and the handlers, so changes
            // made by either are reflected in _selChangedAfterSelChanged.
            int c1 = Selection.c1, c2 = Selection.c2, r1 = Selection.r1, r2 = Selection.r2;

            // Row details are updated before handlers run, so AfterSelChange handlers see the
            // expanded and collapsed state that matches the new range.
            HandleRowDetailsVisibilityMode(e.OldRange, e.NewRange);

            if (this.AfterSelChange != null && !_selModeChanging)
            {
                this.AfterSelChange(this, e);
            }
            // True when Selection differs after the handlers, whether the detail update or a
            // handler moved it.
            _selChangedAfterSelChanged = false;
            if (c1 != Selection.c1 || c2 != Selection.c2 || r1 != Selection.r1 || r2 != Selection.r2)
            {
                _selChangedAfterSelChanged = true;
            }
        }

        /// <summary>
        /// Acts only with a row detail provider and the VisibleWhenSelected mode. The old range is
        /// collapsed first and the new one expanded second, so rows in both ranges end expanded.
        /// For example, old rows 3..4 and new rows 4..6 leave rows 4, 5 and 6 expanded and row 3
        /// collapsed.
        /// </summary>
        private void HandleRowDetailsVisibilityMode(CellRange oldRange, CellRange newRange)
        {
            if (this._rowDetailProvider != null && _rowDetailsVisibilityMode == RowDetailsVisibilityMode.VisibleWhenSelected)
            {
                // The collapse and expand passes are wrapped in one update so the grid repaints
                // once rather than per row.
                this.BeginUpdate();
                this.ApplyRowDetailsState(oldRange, true);
                this.ApplyRowDetailsState(newRange, false);
                this.EndUpdate();
            }
        }

        /// <summary>
        /// Sets Collapsed on the detail owner of every row from TopRow to BottomRow inclusive. A
        /// range whose TopRow exceeds BottomRow changes nothing.
        /// </summary>
        private void ApplyRowDetailsState(CellRange cellRange, bool collapsed)
        {
            RowCollection rows = this.Rows;

            if (rows != null)
            {
                for (int i = cellRange.TopRow; i <= cellRange.BottomRow; i++)
                {
                    // Fixed rows and indexes past the end are skipped, so an old range that refers
                    // to rows since removed does not fail here.
                    if (Rows.Fixed <= i && i < Rows.Count)
                    {
                        Row row = rows[i];

                        if (row != null)
                        {
                            var detailsOwner = row as RowWithDetails;

                            // A detail row is not itself an owner; its Parent is used so that
                            // selecting the detail row toggles the row it belongs to.
                            if (detailsOwner == null)
                            {
                                detailsOwner = (row as DetailRow)?.Parent;
                            }

                            if (detailsOwner != null)
                            {
                                detailsOwner.Collapsed = collapsed;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Occurs after the current cell changes (Row and Col properties).
        /// </summary>
        [C1Description("RowColChange", "Fires after the current cell changes (Row and Col properties).")]
        public event EventHandler RowColChange;
        /// <summary>
        /// Called before the RowColChange event.
        /// </summary>
        /// <param name="e">An event argument that contains the event data.</param>
        protected internal virtual void OnRowColChange(EventArgs e)
        {
            // Same snapshot pattern as the other selection events; _selChangedRowColChanged
            // records whether a RowColChange handler moved Selection.
            int c1 = Selection.c1, c2 = Selection.c2, r1 = Selection.r1, r2 = Selection.r2;
            if (this.RowColChange != null && !_selModeChanging)
            {
                this.RowColChange(this, e);
            }
            _selChangedRowColChanged = false;
            if (c1 != Selection.c1 || c2 != Selection.c2 || r1 != Selection.r1 || r2 != Selection.r2)
            {
                _selChangedRowColChanged = true;
            }
        }

        /// <summary>
        /// Occurs after the selection changes (Row, Col, RowSel, ColSel properties).
        /// </summary>
        /// <seealso cref="C1.Win.BrateTra.BrateTra.ColSel">ColSel</seealso>
        [C1Description("SelChange", "Fires after the selection changes (Row, Col, RowSel, ColSel properties).")]
        public event EventHandler SelChange;
        /// <summary>
        /// Called before the SelChange event.
        /// </summary>
        /// <param name="e">An event argument that contains the event data.</param>
        protected internal virtual void OnSelChange(EventArgs e)
        {
            // UI Automation is notified after the user handlers, so it reports the position those
            // handlers leave behind.
            if (this.SelChange != null && !_selModeChanging)
            {
                this.SelChange(this, e);
            }
            // Focus is reported only while the grid or a child has focus; selection change is
            // reported either way.
            if (this.ContainsFocus)
            {
                _gridUiaElement?.OnFocusChanged(this.Row, this.Col);
            }
            _gridUiaElement?.OnSelectionChanged();
        }

        /// <summary>
        /// Occurs before the current cell changes (Row and Col properties).
        /// </summary>
        /// <remarks>
        /// The <see cref="BrateTraBase.LeaveCell">LeaveCell event</see> is the counterpart of the
        /// <see cref="BrateTraBase.EnterCell">EnterCell event</see>. Both events allow you to complement
        /// the grid's behavior with additional custom logic when the current cell is entered or left.
        /// You can use these events to monitor the state and contents of the current cell
        /// without having to create a customized grid copy.<br/>
        /// Note that these events might also occur when the current edit cell changes across multiple cells.
        /// </remarks>
        [C1Description("LeaveCell", "Fires before the current cell changes (Row and Col properties).")]
        public event EventHandler LeaveCell;
        /// <summary>
        /// Called before the LeaveCell event.
        /// </summary>
        /// <param name="e">An event argument that contains the event data.</param>
        protected internal virtual void OnLeaveCell(EventArgs e)
        {
            // LeaveCell and EnterCell are not suppressed by _selModeChanging, unlike the other
            // selection events. The snapshot records whether a handler moved Selection.
            int c1 = Selection.c1, c2 = Selection.c2, r1 = Selection.r1, r2 = Selection.r2;
            if (this.LeaveCell != null)
            {
                this.LeaveCell(this, e);
            }
            _selChangedLeaveCell = false;
            if (c1 != Selection.c1 || c2 != Selection.c2 || r1 != Selection.r1 || r2 != Selection.r2)
            {
                _selChangedLeaveCell = true;
            }
        }

        /// <summary>
        /// Occurs after the current cell changes (Row and Col properties).
        /// </summary>
        /// <remarks>
        /// The <see cref="BrateTraBase.EnterCell">EnterCell event</see> is the counterpart of the
        /// <see cref="BrateTraBase.LeaveCell">LeaveCell event</see>. Both events allow you to complement
        /// the grid's behavior with additional custom logic when the current cell is entered or left.
        /// You can use these events to monitor the state and contents of the current cell
        /// without having to create a customized grid copy.<br/>
        /// Note that these events might also occur when the current edit cell changes across multiple cells.
        /// </remarks>
        [C1Description("EnterCell", "Fires after the current cell changes (Row and Col properties).")]
        public event EventHandler EnterCell;
        /// <summary>
        /// Called before the EnterCell event.
        /// </summary>
        /// <param name="e">An event argument that contains the event data.</param>
        protected internal virtual void OnEnterCell(EventArgs e)
        {
            // The snapshot records in _selChangedEnterCell whether an EnterCell handler moved
            // Selection.
            int c1 = Selection.c1, c2 = Selection.c2, r1 = Selection.r1, r2 = Selection.r2;
            if (this.EnterCell != null)
            {
                this.EnterCell(this, e);
            }
            _selChangedEnterCell = false;
            if (c1 != Selection.c1 || c2 != Selection.c2 || r1 != Selection.r1 || r2 != Selection.r2)
            {
                _selChangedEnterCell = true;
            }
        }
        #endregion // Selection

        #region Editing

        /// <summary>
        /// Occurs after an editable cell is selected.
        /// </summary>
        /// <remarks>
        /// <b>BeforeEdit</b> event occurrence depends on the <see cref="BrateTraBase.EditTriggers"/> property value:
        ///    <list type="table">
        ///        <listheader>
        ///            <description>Case</description>
        ///            <description>Behavior</description>
        ///        </listheader>
        ///        <item>
        ///            <term>EditTriggers.DoubleClick</term>
        ///            <description>an editable cell is double clicked</description>
        ///        </item>
        ///        <item>
        ///            <term>EditTriggers.MouseDown</term>
        ///            <description>the left mouse button is pressed inside an editable cell, whether or not the grid has focus</description>
        ///        </item>
        ///        <item>
        ///            <term>EditTriggers.Deferred</term>
        ///            <description>double clicking on an editable cell, or else starting to edit one by pressing a key</description>
        ///        </item>
        ///        <item>
        ///            <term>EditTriggers.AlwaysEdit</term>
        ///            <description>an editable cell is clicked</description>
        ///        </item>
        ///    </list>
        /// <seealso cref="C1.Win.BrateTra.BrateTra.BeginEdit">BeginEdit</seealso>
        /// </remarks>
        [C1Description("BeforeEdit", "Fires after an editable cell is selected.")]
        public event RowColEventHandler BeforeEdit;
        /// <summary>
        /// Called before the <see cref="BrateTraBase.BeforeEdit">BeforeEdit</see> event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnBeforeEdit(RowColEventArgs e)
        {
            // _inBeforeEdit is true only while BeforeEdit handlers run, so code they trigger can
            // tell it is inside this event.
            _inBeforeEdit = true;
            if (this.BeforeEdit != null)
            {
                this.BeforeEdit(this, e);
            }
            _inBeforeEdit = false;
        }

        /// <summary>
        /// Occurs before the control enters edit mode.
        /// </summary>
        [C1Description("StartEdit", "Fires before the control enters edit mode.")]
        public event RowColEventHandler StartEdit;
        /// <summary>
        /// Called before the StartEdit event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnStartEdit(RowColEventArgs e)
        {
            if (this.StartEdit != null)
                this.StartEdit(this, e);
        }

        /// <summary>
        /// Occurs after a cell has been edited.
        /// </summary>
        [C1Description("AfterEdit", "Fires after a cell has been edited.")]
        public event RowColEventHandler AfterEdit;
        /// <summary>
        /// Called before the AfterEdit event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnAfterEdit(RowColEventArgs e)
        {
            if (this.AfterEdit != null)
                this.AfterEdit(this, e);
        }

        /// <summary>
        /// Occurs after the control leaves edit mode.
        /// </summary>
        [C1Description("LeaveEdit", "Fires after the control leaves edit mode.")]
        public event RowColEventHandler LeaveEdit;
        /// <summary>
        /// Called before the LeaveEdit event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnLeaveEdit(RowColEventArgs e)
        {
            // Validation state for the cell is reset before LeaveEdit handlers run, so they see
            // the cell without a pending editor error.
            ResetEditorValidation(e.Row, e.Col);

            if (this.LeaveEdit != null)
                this.LeaveEdit(this, e);
        }
        #endregion // Editing

        #region Automatic grid behavior

        /// <summary>
        /// Occurs after the user clicks a cell button.
        /// </summary>
        [C1Description("CellButtonClick", "Fires after the user clicks a cell button.")]
        public event RowColEventHandler CellButtonClick;
        /// <summary>
        /// Called before the CellButtonClick event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnCellButtonClick(RowColEventArgs e)
        {
            if (this.CellButtonClick != null)
                this.CellButtonClick(this, e);
        }

        /// <summary>
        /// Occurs after a cell editor has been initialized by the grid, to allow additional custom initialization.
        /// </summary>
        [C1Description("SetupEditor", "Fires after a cell editor has been initialized by the grid, to allow additional custom initialization.")]
        public event RowColEventHandler SetupEditor;
        /// <summary>
        /// Called before the SetupEditor event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnSetupEditor(RowColEventArgs e)
        {
            if (this.SetupEditor != null)
                this.SetupEditor(this, e);
        }

        /// <summary>
        /// Occurs before the control exits cell edit mode, while the editor is still active.
        /// </summary>
        [C1Description("ValidateEdit", "Fires before the control exits cell edit mode, while the editor is still active.")]
        public event ValidateEditEventHandler ValidateEdit;
        /// <summary>
        /// Called before the ValidateEdit event.
        /// </summary>
        /// <param name="e">A <see cref="ValidateEditEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnValidateEdit(ValidateEditEventArgs e)
        {
            // ValidateEdit handlers are called only when _shouldValidateEdit is set. Edit mode is
            // then left unless e.Cancel is set, which includes the case where validation was
            // skipped.
            if (this._shouldValidateEdit && this.ValidateEdit != null)
                this.ValidateEdit(this, e);
            // leave edit mode
            if (!e.Cancel)
                OnLeaveEdit(new RowColEventArgs(e.Row, e.Col));
        }
        #endregion // Automatic grid behavior

        #region Namespace members

        /// <summary>
        /// Occurs after a checkbox in a cell is checked or unchecked by the user.
        /// </summary>
        /// <seealso cref="C1.Win.BrateTra.CellTriState">CellTriState</seealso>
        /// <seealso cref="C1.Win.BrateTra.CellRange.CellDataType">CellDataType property</seealso>
        [C1Description("CellChecked", "Fires after a checkbox in a cell is checked or unchecked by the user.")]
        public event RowColEventHandler CellChecked;
        /// <summary>
        /// Called before the CellChecked event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnCellChecked(RowColEventArgs e)
        {
            if (this.CellChecked != null)
                this.CellChecked(this, e);
        }
        #endregion // Namespace members

        #region Editor

        /// <summary>
        /// Occurs after the contents of the editor changes.
        /// </summary>
        /// <seealso cref="BrateTraBase.BeforeEdit">BeforeEdit event</seealso>
        /// <seealso cref="BrateTraBase.CellChanged">CellChanged event</seealso>
        [C1Description("ChangeEdit", "Fires in edit mode, after the contents of the editor change.")]
        public event EventHandler ChangeEdit;
        /// <summary>
        /// Called before the ChangeEdit event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnChangeEdit(EventArgs e)
        {
            if (ChangeEdit != null)
                ChangeEdit(this, e);
        }

        /// <summary>
        /// Occurs after the control activates the dropdown portion of a combo editor cell.
        /// </summary>
        [C1Description("ComboDropDown", "Fires in edit mode, when the dropdown portion of an editor opens.")]
        public event RowColEventHandler ComboDropDown;
        /// <summary>
        /// Called before the ComboDropDown event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnComboDropDown(RowColEventArgs e)
        {
            if (this.ComboDropDown != null)
                this.ComboDropDown(this, e);
        }

        /// <summary>
        /// Occurs after the control closes the dropdown portion of a combo editor cell.
        /// </summary>
        [C1Description("ComboCloseUp", "Fires in edit mode, when the dropdown portion of an editor closes.")]
        public event RowColEventHandler ComboCloseUp;
        /// <summary>
        /// Called before the ComboCloseUp event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnComboCloseUp(RowColEventArgs e)
        {
            if (this.ComboCloseUp != null)
                this.ComboCloseUp(this, e);
        }

        /// <summary>
        /// Raises the GridError event.
        /// </summary>
        /// <param name="e">The event data.</param>
        public void RaiseGridError(GridErrorEventArgs e)
        {
            // This raises GridError directly and does not go through the virtual OnGridError, so
            // an override of OnGridError is not called on this path.
            if (this.GridError != null)
            {
                this.GridError(this, e);
            }
        }

        /// <summary>
        /// Occurs when a key is pressed while the control has focus in edit mode.
        /// </summary>
        /// <remarks>Use this event to watch key presses while an editor is active.
        /// You can even cancel the key press or set the key press value to <b>null</b> or 0
        /// if you would like to exit edit mode without allowing the user to modify the cell further.</remarks>
        [C1Description("KeyDownEdit", "Fires in edit mode, when the user presses a key.")]
        public event KeyEditEventHandler KeyDownEdit;
        /// <summary>
        /// Called before the KeyDownEdit event.
        /// </summary>
        /// <param name="e">A <see cref="KeyEditEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnKeyDownEdit(KeyEditEventArgs e)
        {
            if (this.KeyDownEdit != null)
                this.KeyDownEdit(this, e);
        }

        /// <summary>
        /// Occurs when a key is released while the control has focus in edit mode.
        /// </summary>
        [C1Description("KeyUpEdit", "Fires in edit mode, when the user releases a key.")]
        public event KeyEditEventHandler KeyUpEdit;
        /// <summary>
        /// Called before the KeyUpEdit event.
        /// </summary>
        /// <param name="e">A <see cref="KeyEditEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnKeyUpEdit(KeyEditEventArgs e)
        {
            if (this.KeyUpEdit != null)
                this.KeyUpEdit(this, e);
            // The edit handler's failed-validation mark is cleared after every key release in the
            // editor, after user handlers have run.
            if (_editHandler != null)
                _editHandler._validateFailed = false;
        }

        /// <summary>
        /// Occurs when a character key is pressed while the control has focus in edit mode.
        /// </summary>
        /// <remarks>Use this event to watch character key presses. To test for non-character keys,
        /// use the <see cref="BrateTraBase.KeyDownEdit">KeyDownEdit</see> and
        /// <see cref="BrateTraBase.KeyUpEdit">KeyUpEdit</see> events.</remarks>
        [C1Description("KeyPressEdit", "Fires in edit mode, when the user presses a character key.")]
        public event KeyPressEditEventHandler KeyPressEdit;
        /// <summary>
        /// Called before the KeyPressEdit event.
        /// </summary>
        /// <param name="e">A <see cref="KeyPressEditEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnKeyPressEdit(KeyPressEditEventArgs e)
        {
            if (this.KeyPressEdit != null)
                this.KeyPressEdit(this, e);
        }
        #endregion // Editor

        #region Data events

        /// <summary>
        /// Occurs after the contents of a cell have changed.
        /// </summary>
        /// <remarks>
        /// This event is also triggered when a cell value changes programmically.
        /// Using this event is useful when handling situations when user data is changed through
        /// other objects (like a dialog) rather then through actually editing the cell.
        /// </remarks>
        /// <seealso cref="BrateTraBase.AfterEdit">AfterEdit event</seealso>
        /// <seealso cref="BrateTraBase.ChangeEdit">ChangeEdit event</seealso>
        [C1Description("CellChanged", "Fires after the contents of a cell have changed.")]
        public event RowColEventHandler CellChanged;
        /// <summary>
        /// Called before the CellChanged event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnCellChanged(RowColEventArgs e)
        {
            // For the expression columns this is not required, because we always recalculate the whole row
            if (!Cols[e.Col].IsExpressionColumn)
                _gridModel.ExpressionHelper.Evaluate(e.Row);

            // Unless the changed column is itself an expression column, the row's expressions are
            // re-evaluated before handlers run. Handlers reading expression cells in that row
            // therefore get updated values. An expression column is skipped because its value is
            // computed when read.
            CellChanged?.Invoke(this, e);
        }   // OnCellChanged

        /// <summary>
        /// Occurs after any data source change notifications.
        /// </summary>
        /// <seealso cref="O:C1.Win.BrateTra.BrateTraBase.Update">Update</seealso>
        /// <seealso cref="O:C1.Win.BrateTra.BrateTraBase.Refresh">Refresh</seealso>
        [C1Description("AfterDataRefresh", "Fires after any data source change notifications.")]
        public event ListChangedEventHandler AfterDataRefresh;
        /// <summary>
        /// Called before the AfterDataRefresh event.
        /// </summary>
        /// <param name="e">A <see cref="ListChangedEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnDataRefresh(ListChangedEventArgs e)
        {
            // Groups, data-changed state, expression data and multi-row columns are all brought up
            // to date before AfterDataRefresh. Handlers see the refreshed layout, not the
            // pre-refresh one.
            UpdateGroupsOnDataRefresh(e);
            OnDataChanged(e);
            _gridModel.ExpressionHelper.UpdateCalcData(e);
            MultiRow.UpdateMultiRowColumns();

            if (this.AfterDataRefresh != null)
                this.AfterDataRefresh(this, e);
        }

        /// <summary>
        /// Occurs whenever the data source reports an error condition.
        /// </summary>
        /// <remarks>
        /// This event is fired when the control receives errors from underlying data source.
        /// </remarks>
        [C1Description("GridError", "Fires after the data source reports an error condition.")]
        public event GridErrorEventHandler GridError;
        /// <summary>
        /// Called before the GridError event.
        /// </summary>
        /// <param name="e">A <see cref="GridErrorEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnGridError(GridErrorEventArgs e)
        {
            if (this.GridError != null)
                this.GridError(this, e);
        }

        /// <summary>
        /// Occurs whenever the grid needs to retrieve data for an unbound cell.
        /// </summary>
        /// <remarks>
        /// You can bind the control to an unbound data source, and provide the values of the
        /// cells in code using this event. Alternately, you can bind the control to a bound data source and
        /// supplement it with calculated values for a certain column using this event.
        /// </remarks>
        [C1Description("GetUnboundValue", "Fires when the grid needs to retrieve data for an unbound cell.")]
        public event UnboundValueEventHandler GetUnboundValue;
        /// <summary>
        /// Called before the GetUnboundValue event.
        /// </summary>
        /// <param name="e">A <see cref="UnboundValueEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnGetUnboundValue(UnboundValueEventArgs e)
        {
            // For an expression column, e.Value is filled with the computed result before handlers
            // run. A GetUnboundValue handler can still replace it.
            if (_gridModel.ExpressionHelper.IsExpressionSupported)
            {
                var col = Cols[e.Col];
                if (col.IsExpressionColumn)
                {
                    e.Value = _gridModel.ExpressionHelper.GetCalcData(e.Row, col.Name);
                }
            }
            GetUnboundValue?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs whenever the grid needs to store data in an unbound cell.
        /// </summary>
        [C1Description("SetUnboundValue", "Fires when the grid needs to store data in an unbound cell.")]
        public event UnboundValueEventHandler SetUnboundValue;
        /// <summary>
        /// Called before the SetUnboundValue event.
        /// </summary>
        /// <param name="e">A <see cref="UnboundValueEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnSetUnboundValue(UnboundValueEventArgs e)
        {
            if (this.SetUnboundValue != null)
                this.SetUnboundValue(this, e);
        }

        /// <summary>
        /// Occurs after a data-binding operation has finished.
        /// </summary>
        /// <seealso cref="C1.Win.BrateTra.BrateTraBase.DataSource">DataSource</seealso>
        [C1Description("DataBindingComplete", "Fires after a data-binding operation has finished.")]
        public event EventHandler DataBindingComplete;
        /// <summary>
        /// Called before the DataBindingComplete event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnDataBindingComplete(EventArgs e)
        {
            // The add-new state is reset before handlers so a handler adding rows starts from a
            // clean state.
            AddNewHandler.Reset();
            if (this.DataBindingComplete != null)
            {
                this.DataBindingComplete(this, e);
            }
        }

        /// <summary>
        /// Occurs when the value of the <see cref="BrateTraBase.DataSource">DataSource</see> property changes.
        /// </summary>
        [C1Description("DataSourceChanged", "Fires when the value of the DataSource property changes.")]
        public event EventHandler DataSourceChanged;
        /// <summary>
        /// Called when the DataSource event fires.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnDataSourceChanged(EventArgs e)
        {
            // The expression helper is pointed at the new source before handlers, so expression
            // values read from a handler use it.
            _gridModel.ExpressionHelper.UpdateSource();

            if (this.DataSourceChanged != null)
            {
                this.DataSourceChanged(this, e);
            }
        }

        /// <summary>
        /// Occurs when the value of the DataMember property changes.
        /// </summary>
        [C1Description("DataMemberChanged", "Fires when the value of the DataMember property changes.")]
        public event EventHandler DataMemberChanged;
        /// <summary>
        /// Called when the DataMember event fires.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnDataMemberChanged(EventArgs e)
        {
            // The expression helper follows the new data member before handlers run.
            _gridModel.ExpressionHelper.UpdateDataMember();

            if (this.DataMemberChanged != null)
            {
                this.DataMemberChanged(this, e);
            }
        }
        #endregion // Data events

        #region Tree1

        /// <summary>
        /// Occurs before a node row is collapsed or expanded.
        /// </summary>
        [C1Description("BeforeCollapse", "Fires before a node row is collapsed or expanded.")]
        public event RowColEventHandler BeforeCollapse;
        /// <summary>
        /// Called before the BeforeCollapse event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnBeforeCollapse(RowColEventArgs e)
        {
            if (this.BeforeCollapse != null)
                this.BeforeCollapse(this, e);
        }

        /// <summary>
        /// Occurs after a node row is collapsed or expanded.
        /// </summary>
        [C1Description("AfterCollapse", "Fires after a node row is collapsed or expanded.")]
        public event RowColEventHandler AfterCollapse;
        /// <summary>
        /// Called before the AfterCollapse event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnAfterCollapse(RowColEventArgs e)
        {
            if (this.AfterCollapse != null)
                this.AfterCollapse(this, e);
        }
        #endregion // Tree

        #region Draw events

        /// <summary>
        /// Occurs before the grid draws a cell, when the DrawMode property is set to OwnerDraw.
        /// </summary>
        /// <remarks>
        /// You must set the <see cref="BrateTraBase.DrawMode">DrawMode</see> property
        /// to <b>DrawModeEnum.OwnerDraw</b> to fire this event.
        /// </remarks>
        [C1Description("OwnerDrawCell", "Fires before the grid draws a cell, when the DrawMode property is set to OwnerDraw.")]
        public event OwnerDrawCellEventHandler OwnerDrawCell;
        /// <summary>
        /// Called before the OwnerDrawCell event.
        /// </summary>
        /// <param name="e">An args that contains the owner draw cell event data.</param>
        protected internal virtual void OnOwnerDrawCell(OwnerDrawCellEventArgs e)
        {
            if (this.OwnerDrawCell != null)
                this.OwnerDrawCell(this, e);
        }
        /// <summary>
        /// For internal use. See <see cref="BrateTraBase.OwnerDrawCell"/> for details.
        /// </summary>
        /// <param name="e">The <see cref="OwnerDrawCellEventArgs"/> instance containing the event data.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RiseOwnerDrawCell(OwnerDrawCellEventArgs e)
        {
            // A public entry point that goes through the virtual method, so subclass overrides of
            // OnOwnerDrawCell still run.
            OnOwnerDrawCell(e);
        }

        /// <summary>
        /// Occurs if the cell outline button drawing must be canceled, if the Tree.ShowButtons property is set to AlwaysShow,
        /// in order to implement an alternative one.
        /// </summary>
        /// <remarks>
        /// You must set the <see cref="BrateTraBase.DrawMode">DrawMode</see> property
        /// to <b>DrawModeEnum.OwnerDraw</b> to fire this event.
        /// </remarks>
        [C1Description("OwnerDrawOutlineButton", "Fires before the grid draws a tree outline button, when the DrawMode property is set to OwnerDraw.")]
        public event EventHandler<OwnerDrawOutlineButtonEventArgs> OwnerDrawOutlineButton;
        /// <summary>
        /// Called before the OwnerDrawOutlineButton event.
        /// </summary>
        /// <param name="e">An args that contains the owner draw event data.</param>
        protected virtual void OnOwnerDrawOutlineButton(OwnerDrawOutlineButtonEventArgs e)
        {
            if (OwnerDrawOutlineButton != null)
                OwnerDrawOutlineButton(this, e);
        }
        #endregion // Draw events

        #region Print events

        /// <summary>
        /// Occurs while the control is being printed to provide control over page breaks.
        /// </summary>
        [C1Description("BeforePageBreak", "Fires while the control is being printed to provide control over page breaks.")]
        public event RowColEventHandler BeforePageBreak;
        /// <summary>
        /// Called before the BeforePageBreak event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnBeforePageBreak(RowColEventArgs e)
        {
            if (this.BeforePageBreak != null)
                this.BeforePageBreak(this, e);
        }

        /// <summary>
        /// Occurs before the grid starts printing.
        /// </summary>
        [C1Description("BeginPrint", "Fires before the grid starts printing.")]
        public event PrintEventHandler BeginPrint;
        /// <summary>
        /// Called before the BeginPrint event.
        /// </summary>
        /// <param name="e">A <see cref="PrintEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnBeginPrint(PrintEventArgs e)
        {
            if (this.BeginPrint != null)
                this.BeginPrint(this, e);
        }

        /// <summary>
        /// Occurs after the grid finishes printing.
        /// </summary>
        [C1Description("EndPrint", "Fires after the grid finishes printing.")]
        public event PrintEventHandler EndPrint;
        /// <summary>
        /// Called before the EndPrint event.
        /// </summary>
        /// <param name="e">A <see cref="PrintEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnEndPrint(PrintEventArgs e)
        {
            if (this.EndPrint != null)
                this.EndPrint(this, e);
        }

        /// <summary>
        /// Occurs after the grid finishes printing a page.
        /// </summary>
        [C1Description("PrintPage", "Fires after the grid finishes printing a page.")]
        public event PrintPageEventHandler PrintPage;
        /// <summary>
        /// Called before the PrintPage event.
        /// </summary>
        /// <param name="e">A <see cref="PrintPageEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnPrintPage(PrintPageEventArgs e)
        {
            if (this.PrintPage != null)
                this.PrintPage(this, e);
        }
        #endregion // Print events

        #region Drag and drop events

        /// <summary>
        /// Occurs before the grid starts an automatic OLE drag operation.
        /// </summary>
        [C1Description("StartDrag", "Fires before the grid starts an automatic OLE drag operation.")]
        public event DragEventHandler StartDrag;
        /// <summary>
        /// Called before the StartDrag event.
        /// </summary>
        /// <param name="e">A <see cref="DragEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnStartDrag(DragEventArgs e)
        {
            if (this.StartDrag != null)
                this.StartDrag(this, e);
        }
        #endregion // Drag and drop events

        #region Add/Delete row events

        /// <summary>
        /// Occurs before a new row is added by the user.
        /// </summary>
        [C1Description("BeforeAddRow", "Fires before a new row is added by the user.")]
        public event RowColEventHandler BeforeAddRow;
        /// <summary>
        /// Called before the BeforeAddRow event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnBeforeAddRow(RowColEventArgs e)
        {
            if (this.BeforeAddRow != null)
                this.BeforeAddRow(this, e);
        }

        /// <summary>
        /// Occurs after a new row is added by the user.
        /// </summary>
        [C1Description("AfterAddRow", "Fires after a new row is added by the user.")]
        public event RowColEventHandler AfterAddRow;
        /// <summary>
        /// Called before the AfterAddRow event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnAfterAddRow(RowColEventArgs e)
        {
            if (this.AfterAddRow != null)
                this.AfterAddRow(this, e);
        }

        /// <summary>
        /// Occurs when the cursor leaves the new row without making any changes to it.
        /// </summary>
        [C1Description("CancelAddRow", "Fires when the cursor leaves the new row without making any changes to it.")]
        public event RowColEventHandler CancelAddRow;
        /// <summary>
        /// Called before the CancelAddRow event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnCancelAddRow(RowColEventArgs e)
        {
            if (this.CancelAddRow != null)
                this.CancelAddRow(this, e);
        }

        /// <summary>
        /// Occurs before a row is deleted by the user.
        /// </summary>
        [C1Description("BeforeDeleteRow", "Fires before a row is deleted by the user.")]
        public event RowColEventHandler BeforeDeleteRow;
        /// <summary>
        /// Called before the BeforeDeleteRow event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnBeforeDeleteRow(RowColEventArgs e)
        {
            if (this.BeforeDeleteRow != null)
                this.BeforeDeleteRow(this, e);
        }

        /// <summary>
        /// Occurs after one or more rows are deleted by the user.
        /// </summary>
        [C1Description("AfterDeleteRow", "Fires after one or more rows are deleted by the user.")]
        public event RowColEventHandler AfterDeleteRow;
        /// <summary>
        /// Called before the AfterDeleteRow event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnAfterDeleteRow(RowColEventArgs e)
        {
            if (this.AfterDeleteRow != null)
                this.AfterDeleteRow(this, e);
        }
        #endregion Add/Delete row events

        #region Validation events
        /// <summary>
        /// Occurs when the <see cref="BrateTraBase.ShowErrors">ShowErrors</see> property is <b>true</b> and
        /// the control needs error information for a cell.
        /// </summary>
        [C1Description("GetCellErrorInfo", "Fires when ShowErrors is true and the control needs error information for a cell.")]
        public event GetErrorInfoEventHandler GetCellErrorInfo;
        /// <summary>
        /// Called before the GetCellErrorInfo event.
        /// </summary>
        /// <param name="e">A <see cref="GetErrorInfoEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnGetCellErrorInfo(GetErrorInfoEventArgs e)
        {
            if (this.GetCellErrorInfo != null)
                this.GetCellErrorInfo(this, e);
        }

        /// <summary>
        /// Occurs when the <see cref="BrateTraBase.ShowErrors">ShowErrors</see> property is <b>true</b> and
        /// the control needs error information for a row.
        /// </summary>
        [C1Description("GetRowErrorInfo", "Fires when ShowErrors is true and the control needs error information for a row.")]
        public event GetErrorInfoEventHandler GetRowErrorInfo;
        /// <summary>
        /// Called before the GetRowErrorInfo event.
        /// </summary>
        /// <param name="e">A <see cref="GetErrorInfoEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnGetRowErrorInfo(GetErrorInfoEventArgs e)
        {
            if (this.GetRowErrorInfo != null)
                this.GetRowErrorInfo(this, e);
        }

        /// <summary>
        /// Occurs when <see cref="BrateTraBase.ShowErrors">ShowErrors</see> property is set to <b>true</b> and
        /// the editor validation failed.
        /// </summary>
        [C1Description("GetEditorErrorInfo", "Fires when ShowErrors is set to true and the editor validation failed.")]
        public event EventHandler<GetErrorInfoEventArgs> GetEditorErrorInfo;
        /// <summary>
        /// Called before the GetEditorErrorInfo event.
        /// </summary>
        /// <param name="e">A <see cref="GetErrorInfoEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnGetEditorErrorInfo(GetErrorInfoEventArgs e)
        {
            if (this.GetEditorErrorInfo != null)
                this.GetEditorErrorInfo(this, e);
        }
        #endregion // Validation events

        #region Subtotals
        /// <summary>
        /// Occurs before a subtotal row is added to the grid.
        /// </summary>
        /// <seealso cref="BrateTraBase.AfterSubtotal">AfterSubtotal event</seealso>
        [C1Description("BeforeSubtotal", "Fires before a subtotal row is added to the grid.")]
        public event SubtotalEventHandler BeforeSubtotal;
        /// <summary>
        /// Called before the BeforeSubtotal event.
        /// </summary>
        /// <param name="e">A <see cref="SubtotalEventArgs"/> that contains the event data.</param>
        protected internal void OnBeforeSubtotal(SubtotalEventArgs e)
        {
            if (this.BeforeSubtotal != null)
                this.BeforeSubtotal(this, e);
        }

        /// <summary>
        /// Occurs after a subtotal row has been added to the grid.
        /// </summary>
        /// <seealso cref="BrateTraBase.BeforeSubtotal">BeforeSubtotal event</seealso>
        [C1Description("AfterSubtotal", "Fires after a subtotal row has been added to the grid.")]
        public event SubtotalEventHandler AfterSubtotal;
        /// <summary>
        /// Called before the AfterSubtotal event.
        /// </summary>
        /// <param name="e">A <see cref="SubtotalEventArgs"/> that contains the event data.</param>
        protected internal void OnAfterSubtotal(SubtotalEventArgs e)
        {
            if (this.AfterSubtotal != null)
                this.AfterSubtotal(this, e);
        }

        #endregion // Subtotals

        #region Filtering
        /// <summary>
        /// Occurs before the condition filter value editor is created.
        /// </summary>
        [C1Description("CustomizeFilterEditor", "Fires before creating value editor of condition filter.")]
        public event CustomizeFilterEditorEventHandler CustomizeFilterEditor;
        /// <summary>
        /// Called before the CustomizeFilterEditor event.
        /// </summary>
        /// <param name="e">A <see cref="CustomizeFilterEditorEventArgs"/> that contains the event data.</param>
        protected virtual void OnCustomizeFilterEditor(CustomizeFilterEditorEventArgs e)
        {
            CustomizeFilterEditor?.Invoke(this, e);
        }
        /// <summary>
        /// An internal entry point to the protected virtual method, so overrides of
        /// OnCustomizeFilterEditor still run.
        /// </summary>
        internal void RaiseCustomizeFilterEditor(CustomizeFilterEditorEventArgs e)
        {
            OnCustomizeFilterEditor(e);
        }

        /// <summary>
        /// Occurs before the grid is filtered.
        /// </summary>
        [C1Description("BeforeFilter", "Fires before the column filters are applied to the grid.")]
        public event System.ComponentModel.CancelEventHandler BeforeFilter;
        /// <summary>
        /// Called before the BeforeFilter event.
        /// </summary>
        /// <param name="e">A <see cref="System.ComponentModel.CancelEventArgs"/> that contains the event data.</param>
        protected virtual void OnBeforeFilter(System.ComponentModel.CancelEventArgs e)
        {
            BeforeFilter?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs after the grid is filtered.
        /// </summary>
        [C1Description("AfterFilter", "Fires after the column filters have been applied to the grid.")]
        public event System.EventHandler AfterFilter;
        /// <summary>
        /// Called before the AfterFilter event.
        /// </summary>
        /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
        protected virtual void OnAfterFilter(System.EventArgs e)
        {
            // Cached expression results are dropped before handlers, because filtering changes
            // which rows are visible.
            _gridModel.ExpressionHelper.ClearCalcData();

            AfterFilter?.Invoke(this, e);
        }
        #endregion

        /// <summary>
        /// Occurs before search operation.
        /// </summary>
        [C1Description("SearchApplying", "Fires before the search operation.")]
        public event EventHandler<SearchApplyingEventArgs> SearchApplying;

        protected virtual void OnSearchApplying(SearchApplyingEventArgs e)
        {
            SearchApplying?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs after search operation.
        /// </summary>
        [C1Description("SearchApplied", "Fires after the search operation.")]
        public event EventHandler<SearchAppliedEventArgs> SearchApplied;

        protected virtual void OnSearchApplied(SearchAppliedEventArgs e)
        {
            SearchApplied?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs before the column context menu opens.
        /// </summary>
        [C1Description("ColumnContextMenuOpening", "Fires before the column context menu opens.")]
        public event EventHandler<ColumnContextMenuOpeningEventArgs> ColumnContextMenuOpening;

        protected virtual void OnColumnContextMenuOpening(ColumnContextMenuOpeningEventArgs e)
        {
            ColumnContextMenuOpening?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs after the column context menu opens.
        /// </summary>
        [C1Description("ColumnContextMenuOpened", "Fires after the column context menu opens.")]
        public event EventHandler<ColumnContextMenuOpenedEventArgs> ColumnContextMenuOpened;

        protected virtual void OnColumnContextMenuOpened(ColumnContextMenuOpenedEventArgs e)
        {
            ColumnContextMenuOpened?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs before column picker window opens.
        /// </summary>
        [C1Description("ColumnPickerShowing", "Fires before the column picker window opens.")]
        public event EventHandler<ColumnPickerShowingArgs> ColumnPickerShowing;

        protected virtual void OnColumnPickerShowing(ColumnPickerShowingArgs e)
        {
            ColumnPickerShowing?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs after column picker window opens.
        /// </summary>
        [C1Description("ColumnPickerShown", "Fires after the column picker window opens.")]
        public event EventHandler<ColumnPickerShownArgs> ColumnPickerShown;

        protected virtual void OnColumnPickerShown(ColumnPickerShownArgs e)
        {
            ColumnPickerShown?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs before editor format applying.
        /// </summary>
        [C1Description("EditorFormatApplying", "Fires in edit mode, when the editor applies format.")]
        public event EventHandler<System.ComponentModel.CancelEventArgs> EditorFormatApplying;

        internal virtual void OnEditorFormatApplying(System.ComponentModel.CancelEventArgs e)
        {
            EditorFormatApplying?.Invoke(this, e);
        }

        #endregion // Events

        internal void OnBeforeSelChange()
        {
            CellRange cr = SelHandler._oldRange;
            CellRange vs = SelHandler._newRange;
            // selRowChgd is true when the current cell corner (r1, c1) moves, and selColChgd when
            // the far corner (r2, c2) moves. For example, going from (2,1)-(5,3) to (2,1)-(6,3)
            // only extends the range: selRowChgd is false and selColChgd is true. So LeaveCell and
            // BeforeRowColChange are skipped, and only BeforeSelChange fires.
            bool selRowChgd =
                cr.r1 != vs.r1 ||
                cr.c1 != vs.c1;
            bool selColChgd =
                cr.r2 != vs.r2 ||
                cr.c2 != vs.c2;
            // Rows._selChanged or Cols._selChanged force a selection-change notification even when
            // both corners are unchanged. The flags are not cleared here, so the matching
            // after-pass still sees them; OnAfterSelChange() clears them.
            if (this.Rows._selChanged || this.Cols._selChanged)
            {
                selColChgd = true;
            }
            // Reset on every pass so a cancellation left over from an earlier selection attempt
            // does not block this one.
            SelHandler._selCancel = false;
            if (selRowChgd)
            {
                // LeaveCell is raised before BeforeRowColChange, so LeaveCell handlers still run
                // even if the move is then cancelled.
                OnLeaveCell(EventArgs.Empty);
                RangeEventArgs arg = new RangeEventArgs(cr, vs);
                OnBeforeRowColChange(arg);
                // The cancel from BeforeRowColChange is kept first; the row validation below may
                // overwrite it, but only when that validation runs.
                SelHandler._selCancel = arg.Cancel;
                // Row validation runs only when the row itself changes, not just the column, and
                // only when there was a previous row. An old r1 of -1 means no row was current, so
                // there is nothing to validate.
                if (!SelHandler._selCancel && (cr.r1 != vs.r1) && cr.r1 > -1)
                {
                    RowColEventArgs rowValidating = new RowColEventArgs(cr.r1, cr.c1);
                    OnRowValidating(rowValidating);
                    SelHandler._selCancel = rowValidating.Cancel;
                    // RowValidated is raised only when no RowValidating handler cancelled. A
                    // cancelled validation keeps the current cell on the old row.
                    if (!rowValidating.Cancel)
                    {
                        OnRowValidated(rowValidating);
                    }
                }
            }
            // A cancelled current-cell change returns before BeforeSelChange, so selection
            // handlers never see a move that will not happen.
            if (SelHandler._selCancel)
            {
                return;
            }
            if (selColChgd || selRowChgd)
            {
                RangeEventArgs arg = new RangeEventArgs(cr, vs);
                // This overload snapshots the selection around the handlers and records whether a
                // handler moved it.
                OnBeforeSelChange(arg);
                SelHandler._selCancel = arg.Cancel;
                var flexGrid = this as BrateTra;
                if (!SelHandler._selCancel && flexGrid != null)
                {
                    // Merging counts as on only for modes other than None and Default, checked
                    // separately for scrollable and fixed cells.
                    var isMergingSettingsSet =
                        flexGrid.AllowMerging != AllowMergingEnum.None &&
                        flexGrid.AllowMerging != AllowMergingEnum.Default;
                    var isMergingFixedSettingsSet =
                        flexGrid.AllowMergingFixed != AllowMergingEnum.None &&
                        flexGrid.AllowMergingFixed != AllowMergingEnum.Default;

                    // perform merged cells range logical positioning
                    if ((isMergingSettingsSet || isMergingFixedSettingsSet) && (this.ScrollOptions & ScrollFlags.KeepMergedRangePosition) != 0)
                    {
                        var mergedRange = flexGrid.GetMergedRange(vs.r1, vs.c1);

                        // Normalized first so IsSingleCell is tested on an ordered range whatever
                        // the corner order GetMergedRange returned.
                        mergedRange.Normalize();

                        if (!mergedRange.IsSingleCell)
                        {
                            // Set only when the new current cell lies in a merged range of more
                            // than one cell. It is never cleared in this method.
                            _keepMergedRangeScrollingPosition = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors OnBeforeSelChange(): the same corner tests decide which after-events fire, in
        /// the reverse role order (enter, row/col change, selection change).
        /// </summary>
        internal void OnAfterSelChange()
        {
            CellRange cr = SelHandler._oldRange;
            CellRange vs = SelHandler._newRange;
            bool selRowChgd = cr.r1 != vs.r1 || cr.c1 != vs.c1;
            bool selColChgd = cr.r2 != vs.r2 || cr.c2 != vs.c2;
            if (this.Rows._selChanged || this.Cols._selChanged)
            {
                // Cleared here, at the end of the before/after pair, so the next selection change
                // starts without the forced flag.
                this.Rows._selChanged = this.Cols._selChanged = false;
                selColChgd = true;
            }
            if (selRowChgd)
            {
                // Order is EnterCell, then RowColChange, then AfterRowColChange. Handlers of a
                // later event see any selection move made by an earlier one.
                OnEnterCell(EventArgs.Empty);
                OnRowColChange(EventArgs.Empty);
                OnAfterRowColChange(new RangeEventArgs(cr, vs));
                // The last row is repainted when the current cell moves between a new row and an
                // ordinary row while the last row is on screen. The -1 column covers the whole
                // row. IsValid on both ranges guards the Rows[] lookups against negative indexes.
                if (!string.IsNullOrEmpty(NewRowWatermark)
                    && cr.IsValid
                    && vs.IsValid
                    && Rows[cr.r1].IsNew != Rows[vs.r1].IsNew
                    && BottomRow == Rows.Count - 1)
                {
                    Invalidate(Rows.Count - 1, -1);
                }
            }
            if (selColChgd || selRowChgd)
            {
                var renderer = GetRenderer();
                bool invalidatedLikeTheClick = renderer != null && renderer.TracksSelection;
                // Header repaint is skipped while updates are suspended (UpdateCount above zero).
                if (UpdateCount <= 0)
                {
                    // Both the old and the new header ranges are invalidated so the old highlight
                    // is erased and the new one drawn. A renderer that tracks selection forces
                    // this even when _invColHeaders or _invRowHeaders is off.
                    if (Rows.Fixed > 0 && (_invColHeaders || invalidatedLikeTheClick))
                    {
                        Invalidate(GetHeaderRange(cr, true));
                        Invalidate(GetHeaderRange(vs, true));
                    }
                    if (Cols.Fixed > 0 && (_invRowHeaders || invalidatedLikeTheClick))
                    {
                        Invalidate(GetHeaderRange(cr, false));
                        Invalidate(GetHeaderRange(vs, false));
                    }
                }

                // SelChange is raised before AfterSelChange, and both only when at least one
                // corner moved or a forced flag was set.
                OnSelChange(EventArgs.Empty);
                OnAfterSelChange(new RangeEventArgs(cr, vs));
            }
        }

        /// <summary>
        /// Computed on every read, so each access reflects the current selection. Hidden from the
        /// designer and from serialization because it is derived state.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Collections.Generic.IList<CellRange> SelectionRanges => GetSelectionsNormalized(true, true);

        /// <summary>
        /// Differs from SelectionRanges only in the second argument passed to
        /// GetSelectionsNormalized.
        /// </summary>
        internal System.Collections.Generic.IList<CellRange> GetSelectionsNormalized() => GetSelectionsNormalized(true, false);
    }
}
