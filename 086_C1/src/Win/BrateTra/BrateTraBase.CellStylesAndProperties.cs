using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Security.Permissions;
using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.Util.Styles;
using C1.Win.Localization;
using C1.Win.BrateTra.Util.BaseControls;
using C1.Util.Localization;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Abstract class that serves as a base type for all grid types.
    /// </summary>
    public abstract partial class BrateTraBase : C1.Win.BrateTra.Util.BaseControls.ScrollableControl, ILocalizableGrid, ISupportInitialize
    {
        #region events

        /// <summary>
        /// Occurs when the cursor leaves the new row without making changes to it.
        /// </summary>
        [C1Description(typeof(RuntimeStrings), "CancelAddRow",
            "Fires when the cursor leaves the new row without making any changes to it.")]
        public event RowColEventHandler CancelAddRow
        {
            add { beforeFocusHandler = (RowColEventHandler)Delegate.Combine(beforeFocusHandler, value); }
            remove { beforeFocusHandler = (RowColEventHandler)Delegate.Remove(beforeFocusHandler, value); }
        }
        /// <summary>
        /// Fires the <see cref="CancelAddRow"/> event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnCancelAddRow(RowColEventArgs e)
        {
            // Handlers run only when at least one is attached.
            if (beforeFocusHandler != null) 
                beforeFocusHandler(this, e);
        }

        /// <summary>
        /// Occurs when a row or a selection of rows is about to be deleted by the user.
        /// </summary>
        [C1Description(typeof(RuntimeStrings), "BeforeDeleteRow",
            "Fires before a row is deleted by the user.")]
        public event RowColEventHandler BeforeDeleteRow
        {
            add { afterFocusHandler = (RowColEventHandler)Delegate.Combine(afterFocusHandler, value); }
            remove { afterFocusHandler = (RowColEventHandler)Delegate.Remove(afterFocusHandler, value); }
        }
        /// <summary>
        /// Fires the <see cref="BeforeDeleteRow"/> event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnBeforeDeleteRow(RowColEventArgs e)
        {
            if (afterFocusHandler != null) 
                afterFocusHandler(this, e);
        }

        /// <summary>
        /// Occurs after a row or a selection of rows is deleted by the user.
        /// </summary>
        [C1Description(typeof(RuntimeStrings), "AfterDeleteRow",
            "Fires after one or more rows are deleted by the user.")]
        public event RowColEventHandler AfterDeleteRow
        {
            add { afterCellValueHandler = (RowColEventHandler)Delegate.Combine(afterCellValueHandler, value); }
            remove { afterCellValueHandler = (RowColEventHandler)Delegate.Remove(afterCellValueHandler, value); }
        }
        /// <summary>
        /// Fires the <see cref="AfterDeleteRow"/> event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnAfterDeleteRow(RowColEventArgs e)
        {
            if (afterCellValueHandler != null) 
                afterCellValueHandler(this, e);
        }

        /// <summary>
        /// Occurs when the control needs error information for a cell, only when <see cref="ShowErrors"/> is true.
        /// </summary>
        [C1Description(typeof(RuntimeStrings), "GetCellErrorInfo",
            "Fires when ShowErrors is true and the control needs error information for a cell.")]
        public event GetErrorInfoEventHandler GetCellErrorInfo
        {
            add { getCellErrorInfo = (GetErrorInfoEventHandler)Delegate.Combine(getCellErrorInfo, value); }
            remove { getCellErrorInfo = (GetErrorInfoEventHandler)Delegate.Remove(getCellErrorInfo, value); }
        }
        /// <summary>
        /// Fires the <see cref="GetCellErrorInfo"/> event.
        /// </summary>
        /// <param name="e">A <see cref="GetErrorInfoEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnGetCellErrorInfo(GetErrorInfoEventArgs e)
        {
            // Raised only when handlers are attached. The event text ties it to ShowErrors being
            // true.
            if (getCellErrorInfo != null) getCellErrorInfo(this, e);
        }

        /// <summary>
        /// Occurs when the control needs error information for a row, only when <see cref="ShowErrors"/> is true.
        /// </summary>
        [C1Description(typeof(RuntimeStrings), "GetRowErrorInfo",
            "Fires when ShowErrors is true and the control needs error information for a row.")]
        public event GetErrorInfoEventHandler GetRowErrorInfo
        {
            add { getErrorInfoAltHandler = (GetErrorInfoEventHandler)Delegate.Combine(getErrorInfoAltHandler, value); }
            remove { getErrorInfoAltHandler = (GetErrorInfoEventHandler)Delegate.Remove(getErrorInfoAltHandler, value); }
        }
        /// <summary>
        /// Fires the <see cref="GetRowErrorInfo"/> event.
        /// </summary>
        /// <param name="e">A <see cref="GetErrorInfoEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnGetRowErrorInfo(GetErrorInfoEventArgs e)
        {
            if (getErrorInfoAltHandler != null) getErrorInfoAltHandler(this, e);
        }

        /// <summary>
        /// Occurs before a subtotal row is added to the grid.
        /// </summary>
        [C1Description(typeof(RuntimeStrings), "BeforeSubtotal",
            "Fires before a subtotal row is added to the grid.")]
        public event SubtotalEventHandler BeforeSubtotal
        {
            add { beforeSubtotal = (SubtotalEventHandler) Delegate.Combine(beforeSubtotal, value); }
            remove { beforeSubtotal = (SubtotalEventHandler)Delegate.Remove(beforeSubtotal, value); }
        }
        /// <summary>
        /// Fires the <see cref="BeforeSubtotal"/> event.
        /// </summary>
        /// <param name="e">A <see cref="SubtotalEventArgs"/> that contains the event data.</param>
        protected internal void OnBeforeSubtotal(SubtotalEventArgs e)
        {
            if (beforeSubtotal != null) beforeSubtotal(this, e);
        }

        /// <summary>
        /// Occurs after a subtotal row has been added to the grid.
        /// </summary>
        [C1Description(typeof(RuntimeStrings), "AfterSubtotal",
            "Fires after a subtotal row has been added to the grid.")]
        public event SubtotalEventHandler AfterSubtotal
        {
            add { afterSubtotal = (SubtotalEventHandler)Delegate.Combine(afterSubtotal, value); }
            remove { afterSubtotal = (SubtotalEventHandler)Delegate.Remove(afterSubtotal, value); }
        }
        /// <summary>
        /// Fires the <see cref="AfterSubtotal"/> event.
        /// </summary>
        /// <param name="e">A <see cref="SubtotalEventArgs"/> that contains the event data.</param>
        protected internal void OnAfterSubtotal(SubtotalEventArgs e)
        {
            if (afterSubtotal != null) afterSubtotal(this, e);
        }

        /// <summary>
        /// Occurs before the column filters are applied to the grid.
        /// </summary>
        [C1Description(typeof(RuntimeStrings), "BeforeFilter",
            "Fires before the column filters are applied to the grid.")]
        public event CancelEventHandler BeforeFilter
        {
            add { beforeCloseHandler = (CancelEventHandler)Delegate.Combine(beforeCloseHandler, value); }
            remove { beforeCloseHandler = (CancelEventHandler)Delegate.Remove(beforeCloseHandler, value); }
        }
        /// <summary>
        /// Fires the <see cref="BeforeFilter"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
        protected virtual void OnBeforeFilter(CancelEventArgs e)
        {
            // Handlers may set Cancel in the CancelEventArgs to stop the filter.
            if (beforeCloseHandler != null) beforeCloseHandler(this, e);
        }

        /// <summary>
        /// Occurs after the column filters have been applied to the grid.
        /// </summary>
        [C1Description(typeof(RuntimeStrings), "AfterFilter",
            "Fires after the column filters have been applied to the grid.")]
        public event EventHandler AfterFilter
        {
            add { BindingCompleteSubscribers = (EventHandler)Delegate.Combine(BindingCompleteSubscribers, value); }
            remove { BindingCompleteSubscribers = (EventHandler)Delegate.Remove(BindingCompleteSubscribers, value); }
        }
        /// <summary>
        /// Fires the <see cref="AfterFilter"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnAfterFilter(EventArgs e)
        {
            if (BindingCompleteSubscribers != null) BindingCompleteSubscribers(this, e);
        }

        #endregion

        #region selection/edit event handlers

        // checks a pending selection change (e.g. Row/Col change), but doesn't actually make the selection;
        // fires the events LeaveCell, BeforeRowColChange, RowValidating, RowValidated, BeforeSelChange.
        internal void CheckSelectionChange()
        {
            CellRange oldRange = SelHandler.PreviousSelection;
            CellRange newRange = SelHandler.PendingSelection;

            bool bCellChange = oldRange.r1 != newRange.r1 || oldRange.c1 != newRange.c1;
            bool bRangeChange = oldRange.r2 != newRange.r2 || oldRange.c2 != newRange.c2;

            // A change in row or column visibility counts as a range change even when the corners
            // are equal. The flags are not cleared here, so RaiseSelectionChanged still sees them
            // and clears them after firing.
            if (Rows.VisibleChanged || Cols.VisibleChanged)
                bRangeChange = true;

            // FiringEvent doubles as the cancel flag for the pending selection change. It is
            // cleared first so an earlier cancellation does not carry over, and any handler below
            // that cancels sets it back to true.
            SelHandler.IsSelectionLocked = false;
            if (bCellChange)
            {
                OnLeaveCell(EventArgs.Empty);

                RangeEventArgs args = new RangeEventArgs(oldRange, newRange);
                OnBeforeRowColChange(args);
                SelHandler.IsSelectionLocked = args.Cancel;
                // validate the row that is being left
                if (!args.Cancel && oldRange.r1 != newRange.r1 && oldRange.r1 > -1)
                {
                    RowColEventArgs e = new RowColEventArgs(oldRange.r1, oldRange.c1);
                    OnRowValidating(e);
                    SelHandler.IsSelectionLocked = e.Cancel;
                    // RowValidated fires only when no RowValidating handler cancelled.
                    if (!e.Cancel)
                        OnRowValidated(e);
                }
            }
            // Once a cancel is recorded, BeforeSelChange is not raised, so a refused row or column
            // change never reaches selection handlers.
            if (SelHandler.IsSelectionLocked)
                return;
            if (bCellChange || bRangeChange)
            {
                RangeEventArgs args = new RangeEventArgs(oldRange, newRange);
                OnBeforeSelChange(args);
                SelHandler.IsSelectionLocked = args.Cancel;
            }
        }

        // fires the events EnterCell, RowColChange, SelChange
        internal void RaiseSelectionChanged()
        {
            CellRange oldRange = SelHandler.PreviousSelection;
            CellRange newRange = SelHandler.PendingSelection;

            bool bCellChange = oldRange.r1 != newRange.r1 || oldRange.c1 != newRange.c1;
            bool bRangeChange = oldRange.r2 != newRange.r2 || oldRange.c2 != newRange.c2;

            if (Rows.VisibleChanged || Cols.VisibleChanged)
            {
                // The flags are cleared here, after CheckSelectionChange has already read them, so
                // each visibility change forces exactly one SelChange notification.
                Rows.VisibleChanged = Cols.VisibleChanged = false;
                bRangeChange = true;
            }

            if (bCellChange)
            {
                OnEnterCell(EventArgs.Empty);
                OnRowColChange(EventArgs.Empty);
                OnAfterRowColChange(new RangeEventArgs(oldRange, newRange));
                // The new-row watermark is repainted only when the cursor moves into or out of the
                // new row and the last row is in view. Both ranges must be valid because their r1
                // values index Rows.
                if (!string.IsNullOrEmpty(NewRowWatermark)
                    && oldRange.IsValid && newRange.IsValid && Rows[oldRange.r1].IsNew != Rows[newRange.r1].IsNew
                    && BottomRow == Rows.Count - 1)
                {
                    // Repaints only the last row, where the watermark is drawn.
                    Invalidate(Rows.Count - 1, -1);
                }
            }

            if (bRangeChange || bCellChange)
            {
                var renderer = GetRenderer();
                bool tracksSelection = renderer != null && renderer.TracksSelection;
                // While updates are suspended (UpdateCount > 0) the header repaint is skipped, but
                // SelChange and AfterSelChange below still fire.
                if (UpdateCount <= 0)
                {
                    // Both old and new header areas are invalidated so the highlight is removed
                    // from the old position and drawn at the new one.
                    if (Rows.Fixed > 0 && (ColHeaderStyled || tracksSelection))
                    {
                        Invalidate(GetFixedRange(oldRange, true));
                        Invalidate(GetFixedRange(newRange, true));
                    }
                    if (Cols.Fixed > 0 && (RefreshFixedCols || tracksSelection))
                    {
                        Invalidate(GetFixedRange(oldRange, false));
                        Invalidate(GetFixedRange(newRange, false));
                    }
                }
                OnSelChange(EventArgs.Empty);
                OnAfterSelChange(new RangeEventArgs(oldRange, newRange));
            }
        }

        /// <summary>
        /// Projects a selection onto the fixed header band. Example: one fixed row and a selection
        /// of rows 3..5, columns 2..4 gives rows 0..0, columns 2..4 when bRows is true.
        /// </summary>
        private CellRange GetFixedRange(CellRange cr, bool bRows)
        {
            CellRange rng = cr;
            if (bRows)
            {
                rng.r1 = 0;
                rng.r2 = Rows.Fixed - 1;
            }
            else
            {
                rng.c1 = 0;
                rng.c2 = Cols.Fixed - 1;
                // In ListBox mode the fixed-column area spans every scrollable row, from
                // Rows.Fixed to the last row, instead of only the selected rows.
                if (SelectionMode == SelectionModeEnum.ListBox)
                {
                    rng.r1 = Rows.Fixed;
                    rng.r2 = Rows.Count - 1;
                }
            }
            return rng;
        }

        /// <summary>
        /// Grid-level, column-level and row-level flags are checked before BeforeEdit, so the event
        /// is raised only for cells that could be edited. An out-of-range cell returns false
        /// without raising it.
        /// </summary>
        internal bool CanEditCell2(int row, int col)
        {
            // check if editing is completely disabled in grid
            if (!AllowEditing || Core.IsCellOutOfRange(row, col)) return false;

            // check if editing is allowed in row and column
            if (!Cols[col].AllowEditing || !Rows[row].AllowEditing)
                return false;

            // check if user canceled edit
            RowColEventArgs e = new RowColEventArgs(row, col);
            OnBeforeEdit(e);
            // True means editing may start.
            return !e.Cancel;
        }

        /// <summary>
        /// Returns true when the edit must be cancelled, which is the opposite of ValidateRowEdit,
        /// where true means success.
        /// </summary>
        internal bool ValidateCellEdit(int row, int col, bool bCalledFromKeyMore)
        {
            // get validation mode
            CheckEnum checkType = GetToggledCheck(row, col);

            // fire event so user can cancel
            ValidateEditEventArgs e = new ValidateEditEventArgs(row, col, checkType);

            // get the current focus
            System.Windows.Forms.Control ctlFocus = GridControlHelper.GetFocusedControl();
            if (ctlFocus != null)
            {
                // get the form of the focused control
                Form frmParent = ctlFocus.FindForm();

                // if the focused control is on our form and doesn't cause validation,
                // look for ourselves in its parent chain
                if (this.FindForm() == frmParent && !ctlFocus.CausesValidation)
                {
                    Control ctlParent = ctlFocus;

                    // The loop ends because ctlFocus is on frmParent, so its parent chain reaches
                    // either this grid or the form.
                    while (ctlParent != this && ctlParent != frmParent)
                        ctlParent = ctlParent.Parent;

                    // if we didn't find ourselves before the form
                    // cancel the validation (don't need validate)
                    if (ctlParent == frmParent)
                        e.Cancel = true;
                }
            }
            else
            {
                // With no focused control, validation is cancelled unless the call came from
                // keyboard handling.
                e.Cancel = !bCalledFromKeyMore;
            }
            // The preset Cancel value is passed in, so a ValidateEdit handler can still override
            // it; the column's editor validation rules run first.
            ValidateEditor(e, col);
            OnValidateEdit(e);
            return e.Cancel;
        }

        /// <summary>
        /// Runs the column's EditorValidation rules in order against the embedded editor's value.
        /// The first failing rule sets Cancel and the reason, and later rules are skipped.
        /// </summary>
        private void ValidateEditor(ValidateEditEventArgs e, int columnIndex)
        {
            // An edit already rejected keeps its existing reason and is not checked again.
            if (e.Cancel)
                return;

            var embededEditor = this.Editor as IC1EmbeddedEditor;
            if (embededEditor == null)
                return;

            var validations = Cols[columnIndex]?.EditorValidation;
            if (validations == null)
                return;

            var value = embededEditor.NormeRelGetValue();
            foreach (ValidationRule validation in validations)
            {
                var reason = validation.Validate(value);
                if (reason != EditorValidationFailedReason.None)
                {
                    e.Cancel = true;
                    e.FailedReason = reason;
                    return;
                }
            }
        }

        internal bool ValidateRowEdit(RowColEventArgs raa, CheckEnum checkType)
        {
            // let the user validate cancel the edit
            StartEdit2(raa);
            // If a StartEdit handler cancels, ValidateEdit is never raised.
            if (raa.Cancel)
                return false;

            // fire the outcell event so the user can validate/cancel
            ValidateEditEventArgs e = new ValidateEditEventArgs(raa.Row, raa.Col, checkType);
            OnValidateEdit(e);
            if (e.Cancel)
                return false;

            return true;
        }

        internal bool ValidateCurrentCell(RowColEventArgs raa)
        {
            // get the type of validation
            CheckEnum checkType = GetToggledCheck(raa.Row, raa.Col);

            // let the user validate cancel the edit
            return ValidateRowEdit(raa, checkType);
        }

        // fires the StartEdit event
        internal void StartEdit2(RowColEventArgs raa)
        {
            // LayoutPending stays true only for the duration of the StartEdit handlers. The
            // finally block resets it even if a handler throws.
            try
            {
                LayoutPending = true;
                OnStartEdit(raa);
            }
            finally
            {
                LayoutPending = false;
            }
        }

        // this is called when a non-fatal error (like a failed edit) has occurred.
        // the user gets to choose whether to throw an exception or not
        internal void HandleGridError(int row, int col, Exception exception, bool handled)
        {
            // ResizePending guards against re-entry. If a GridError handler triggers another
            // error, the nested call skips the event and decides from its own handled argument.
            if (gridErrorHandler != null && !ResizePending)
            {
                ResizePending = true;
                // the user gets to find out about this error...
                GridErrorEventArgs e = new GridErrorEventArgs(row, col, exception, handled);
                OnGridError(e);

                // A handler can mark the error handled and so suppress the throw below.
                handled = e.Handled;
                ResizePending = false;
            }

            // if it wasn't handled, throw the exception
            if (!handled)
                throw exception;
        }

        // fires the StartDrag event
        internal void RaiseStartDrag(IDataObject data, ref DragDropEffects effect)
        {
            // Control.MousePosition is in screen coordinates. The allowed and current effects both
            // start as the caller's effect.
            Point pt = Control.MousePosition;
            DragEventArgs e = new DragEventArgs(data, (int)Control.ModifierKeys, pt.X, pt.Y, effect, effect);
            OnStartDrag(e);
            // A StartDrag handler may change Effect. The new value is passed back through the ref
            // parameter.
            effect = e.Effect;
        }

        #endregion

        #region indexers

        /// <summary>
        /// Gets or sets the data in the cell at the given row and column indexes.
        /// </summary>
        public object this[int row, int col]
        {
            get { return GetData(row, col); }
            set { SetData(row, col, value); }
        }

        /// <summary>
        /// Gets or sets the data in the cell at the given row index and column name.
        /// </summary>
        public object this[int row, string colName]
        {
            get { return GetData(row, Cols.IndexOf(colName, true)); }
            // The column name is resolved to an index on each access.
            set { SetData(row, Cols.IndexOf(colName, true), value); }
        }

        #endregion

        #region cell styles

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        /// <summary>
        /// Returns the <see cref="SellaRex"/> object associated with the given row and column indexes.
        /// </summary>
        public SellaRex GetSellaRex(int row, int col)
        {
            Style style = Core.GetCellOwnStyle(row, col);
            // Returns null when the cell has no style of its own. Inherited row, column or grid
            // styles are not reported here; use GetSellaRexDisplay for those.
            if (style == null)
                return null;
            // Each call returns a new SellaRex wrapper around the same underlying Style.
            return new SellaRex(style);
        }

        /// <summary>
        /// Sets the <see cref="SellaRex"/> associated with the given row and column indexes.
        /// </summary>
        public void SetSellaRex(int row, int col, SellaRex newStyle)
        {
            // Passing null removes the cell's own style.
            Style s = (newStyle == null) ? null : newStyle.nativeStyle;
            SetSellaRex(row, col, s);
        }
        /// <summary>
        /// Sets the <see cref="Style"/> associated with the given row and column indexes.
        /// </summary>
        protected void SetSellaRex(int row, int col, Style newStyle)
        {
            Core.SetSellaRex(row, col, newStyle);
        }
        /// <summary>
        /// Sets the style assigned to the given row and column indexes.
        /// </summary>
        /// <param name="row">Row</param>
        /// <param name="col">Column</param>
        /// <param name="styleName">Name of the style</param>
        public void SetSellaRex(int row, int col, string styleName)
        {
            SetSellaRex(row, col, Styles[styleName]);
        }

        /// <summary>
        /// Returns the <see cref="SellaRex"/> object that represents the actual appearance of the
        /// cell at the given row and column indexes.
        /// </summary>
        public SellaRex GetSellaRexDisplay(int row, int col)
        {
            // Unlike GetSellaRex, this always returns a wrapper of the resolved style that is
            // actually used to draw the cell.
            Style style = ResolveSellaRex(row, col);
            return new SellaRex(style);
        }

        #endregion

        #region cell images

        /// <summary>
        /// Returns the image associated with the given row and column index.
        /// </summary>
        public Image GetCellImage(int row, int col)
        {
            return Core.GetCellImage(row, col);
        }

        /// <summary>
        /// Associates the given image to the given row and column indexes.
        /// </summary>
        public void SetCellImage(int row, int col, Image newImage)
        {
            Core.SetCellImage(row, col, newImage);
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets whether the user is allowed to resize rows and columns with the mouse.
        /// </summary>
        [Browsable(true)]
        [C1Description(typeof(RuntimeStrings), "AllowResizing",
            "Gets or sets whether the user is allowed to resize rows and columns with the mouse.")]
        [DefaultValue(AllowResizingEnum.Columns)]
        [C1Category(typeof(RuntimeStrings), "Behavior")]
        public AllowResizingEnum AllowResizing
        {
            get { return AllowResizingMode; }
            set
            {
                // Columns are notified and the grid is repainted only on an actual change.
                if (value != AllowResizingMode)
                {
                    AllowResizingMode = value;
                    Cols.MarkDirty();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the user is allowed to freeze rows and columns with the mouse.
        /// </summary>
        [Browsable(true)]
        [C1Description(typeof(RuntimeStrings), "AllowFreezing",
            "Gets or sets whether the user is allowed to freeze rows and columns with the mouse.")]
        [C1Category(typeof(RuntimeStrings), "Behavior")]
        [DefaultValue(AllowFreezingEnum.None)]
        public AllowFreezingEnum AllowFreezing
        {
            get { return AllowFreezingMode; }
            set
            {
                AllowFreezingMode = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the user is allowed to drag rows and columns with the mouse.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(AllowDraggingEnum.Columns)]
        [C1Category(typeof(RuntimeStrings), "Behavior")]
        [C1Description(typeof(RuntimeStrings), "AllowDragging",
            "Gets or sets whether the user is allowed to drag rows and columns with the mouse.")]
        public AllowDraggingEnum AllowDragging
        {
            get { return AllowDraggingMode; }
            set
            {
                AllowDraggingMode = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to highlight selected cells.
        /// </summary>
        [Browsable(true)]
        [C1Description(typeof(RuntimeStrings), "HighLight",
            "Gets or sets when to highlight selected cells.")]
        [DefaultValue(HighLightEnum.Always)]
        [Category("Appearance")]
        public HighLightEnum HighLight
        {
            get { return HighLightMode; }
            set
            {
                if (HighLightMode != value)
                {
                    HighLightMode = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of focus rectangle to display.
        /// </summary>
        [Category("Appearance")]
        [C1Description(typeof(RuntimeStrings), "FocusRect", 
            "Gets or sets the type of focus rectangle to display.")]
        [Browsable(true)]
        [DefaultValue(FocusRectEnum.Light)]
        public FocusRectEnum FocusRect
        {
            get { return FocusRect2; }
            set
            {
                if (FocusRect2 == value) return;
                FocusRect2 = value;
                // Only the area around the focus cell is refreshed, not the whole grid.
                Invalidate(SelHandler.GetFocusRange());
            }
        }

        /// <summary>
        /// Gets or sets whether the user is allowed to edit grid contents.
        /// </summary>
        [DefaultValue(true)]
        [Browsable(true)]
        [C1Description(typeof(RuntimeStrings), "AllowEditing",
            "Gets or sets whether the user is allowed to edit grid contents.")]
        [C1Category(typeof(RuntimeStrings), "Behavior")]
        public bool AllowEditing
        {
            get { return EditingAllowedFlag; }
            set
            {
                if (EditingAllowedFlag != value)
                {
                    EditingAllowedFlag = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether and when to display combo buttons in cells.
        /// </summary>
        [DefaultValue(ShowButtonsEnum.WithFocus)]
        [Browsable(true)]
        [C1Description(typeof(RuntimeStrings), "ShowButtons",
            "Gets or sets when to display combo buttons in cells.")]
        [Category("Appearance")]
        public ShowButtonsEnum ShowButtons
        {
            get { return ShowButtons2; }
            set
            {
                ShowButtons2 = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets whether the grid displays a record selector
        /// image on the first fixed column.
        /// </summary>
        [C1Description(typeof(RuntimeStrings), "ShowCursor",
            "Gets or sets whether the grid displays a record selector image on the first fixed column.")]
        [Browsable(true)]
        [DefaultValue(false)]
        [Category("Appearance")]
        public bool ShowCursor
        {
            get { return IsLayoutPending; }
            set
            {
                IsLayoutPending = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets whether the grid displays sort-order glyphs
        /// in column headers.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Please use the ShowSortPosition property instead.")]
        [Browsable(false)]
        public bool ShowSort
        {
            // Any position other than None reads as true, including Auto. Writing true always
            // stores Above.
            get { return ShowSortPosition != ShowSortPositionEnum.None; }
            set
            {
                ShowSortPosition = value
                                ? global::C1.Win.BrateTra.ShowSortPositionEnum.Above
                                : global::C1.Win.BrateTra.ShowSortPositionEnum.None;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets a value that determines the position of the sort glyphs within column header cells.
        /// </summary>
        [Category("Appearance")]
        [C1Description(typeof(RuntimeStrings), "ShowSort",
           "Gets or sets a value that determines the position of the sort glyphs within column header cells.")]
        [Browsable(true)]
        [DefaultValue(ShowSortPositionEnum.Auto)]
        public ShowSortPositionEnum ShowSortPosition
        {
            get { return SortGlyphPositionMode; }
            set
            {
                SortGlyphPositionMode = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets whether the grid should display error information in cells and rows.
        /// </summary>
        [DefaultValue(false)]
        [Browsable(true)]
        [C1Description(typeof(RuntimeStrings), "ShowErrors",
            "Gets or sets whether the grid should display error information in cells and rows.")]
        [C1Category(typeof(RuntimeStrings), "Data")]
        public bool ShowErrors
        {
            get { return ShowErrorGlyph; }
            set
            {
                ShowErrorGlyph = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets whether the grid should display labels over cells whose contents are partially hidden.
        /// </summary>
        [C1Category(typeof(RuntimeStrings), "Behavior")]
        [Browsable(true)]
        [DefaultValue(false)]
        [C1Description(typeof(RuntimeStrings), "ShowCellLabels",
            "Gets or sets whether the grid should display labels over cells whose contents are partially hidden.")]
        public bool ShowCellLabels
        {
            // Whether a CellOverflowLabel exists is itself the property value. There is no
            // separate flag.
            get { return ScrollTip != null; }
            set
            {
                // Focus and activation are recorded first so they can be restored after the label
                // is created or disposed below.
                bool bHadFocus = TopLevelControl is Form && ((Form)TopLevelControl).ContainsFocus
                    && Form.ActiveForm == (Form)TopLevelControl;

                Control ctlFocus = TopLevelControl is Form ? ((Form)TopLevelControl).ActiveControl : null;

                if (value && (ScrollTip == null))
                    ScrollTip = new CellOverflowLabel(this);

                if (!value && (ScrollTip != null))
                {
                    // The label is hidden before disposal, and the field is nulled so the getter
                    // reports false.
                    ScrollTip.Visible = false;
                    ScrollTip.Dispose();
                    ScrollTip = null;
                }
                
                if (bHadFocus)
                {
                    ((Form)TopLevelControl).Activate();

                    // The previously focused control may have been disposed in the meantime. It is
                    // refocused only if it still exists.
                    if (ctlFocus != null && !ctlFocus.IsDisposed)
                        ctlFocus.Focus();
                }
                // A newly enabled label is shown at once for the current cell.
                if (value && ScrollTip != null)
                    ScrollTip.ShowForCell();
            }
        }

        /// <summary>
        /// Gets or sets whether the user is allowed to sort columns using the mouse.
        /// </summary>
        [C1Description(typeof(RuntimeStrings), "AllowSorting",
            "Gets or sets whether the user is allowed to sort columns using the mouse.")]
        [C1Category(typeof(RuntimeStrings), "Behavior")]
        [Browsable(true)]
        [DefaultValue(AllowSortingEnum.SingleColumn)]
        public AllowSortingEnum AllowSorting
        {
            get { return AllowSortingMode; }
            set
            {
                AllowSortingMode = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets whether the last column should be extended to fill the control.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        [C1Description(typeof(RuntimeStrings), "ExtendLastCol",
            "Gets or sets whether the last column should be extended to fill the control.")]
        [C1Category(typeof(RuntimeStrings), "Layout")]
        public bool ExtendLastCol
        {
            get { return ExtendLastColFlag; }
            set
            {
                if (ExtendLastColFlag == value) return;
                ExtendLastColFlag = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the active cell's row index.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int Row
        {
            get { return SelHandler.Selection.r1; }
            set
            {
                // Select runs only when the value differs, so assigning the current row raises no
                // selection events.
                if (value != Row) Select(value, Col);
            }
        }

        /// <summary>
        /// Gets or sets the active cell's column index.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int Col
        {
            get { return SelHandler.Selection.c1; }
            set
            {
                // Select runs only when the value differs, so assigning the current column raises
                // no selection events.
                if (value != Col) Select(Row, value);
            }
        }

        /// <summary>
        /// Gets or sets the last row in the new selected region.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int RowSel
        {
            get { return SelHandler.Selection.r2; }
            // The anchor cell (Row, Col) is kept and only the far corner of the selection moves.
            set { ExtendSelectionTo(value, ColSel, false); }
        }

        /// <summary>
        /// Gets or sets the last column in the new selected region.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int ColSel
        {
            get { return SelHandler.Selection.c2; }
            // The anchor cell (Row, Col) is kept and only the far corner of the selection moves.
            set { ExtendSelectionTo(RowSel, value, false); }
        }

        /// <summary>
        /// Gets the collection of rows in the grid.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description(typeof(RuntimeStrings), "Rows",
            "Gets the collection of Rows in the grid.")]
        [Browsable(true)]
        [C1Category(typeof(RuntimeStrings), "Layout")]
        public RowCollection Rows
        {
            get { return Core.Rows; }
        }

        /// <summary>
        /// Gets the collection of columns in the grid.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category(typeof(RuntimeStrings), "Layout")]
        [C1Description(typeof(RuntimeStrings), "Cols",
            "Gets the collection of Columns in the grid.")]
        [Browsable(true)]
        public ColumnCollection Cols
        {
            get { return Core.Columns; }
            set
            {
                // The collection belongs to the grid core and cannot be replaced. Every assignment
                // throws.
                throw new NotSupportedException(RuntimeStrings.Errors.PropIsReadOnly);
            }
        }

        /// <summary>
        /// Gets or sets a string that fully describes all non-fixed columns
        /// in the grid. The string contains information for the width,
        /// alignment, caption, and other attributes of each column in the grid.
        /// </summary>
        /// <example>
        /// Setting the ColumnInfo property:
        /// <code lang="vbs">
        /// 'VisualBasic:
        /// MyGrid.ColumnInfo = "0,0,10,0,0,60,Name|0,0,20,0,0,60,ID|0,0,0,0,0,60,Country|2,0,15,0,0,60,Artist";
        /// </code>
        /// <code lang="cs">
        /// //CSharp:
        /// MyGrid.ColumnInfo = "0,0,10,0,0,60,Name|0,0,20,0,0,60,ID|0,0,0,0,0,60,Country|2,0,15,0,0,60,Artist";
        /// </code>
        /// </example>
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue("1,0,0,0,0,80,Columns:")]
        [Localizable(true)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ColumnInfo
        {
            get { return Cols.BuildString(false); }
            set
            {
                // Text is parsed into columns immediately only at design time outside
                // initialization. Otherwise it is kept in columnInfoText.
                if (!InitializingFlag && DesignMode)
                    Cols.ParseString(this, value);
                else
                    columnInfoText = value;
            }
        }

        /// <summary>
        /// Gets or sets the first non-fixed column that appears on the left side of the grid.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int LeftCol
        {
            // The visible range is recomputed on demand if it has been invalidated.
            get { if (!VisibleRange.IsValid) this.UpdateVisibleRange(); return VisibleRange.c1; }
            set
            {
                int OldCount = UpdateCount;
                // UpdateCount is zeroed temporarily so scrolling takes effect, and it is restored
                // on every exit path. Scroll sizes are refreshed first when the control is hidden
                // or updates were suspended, because they may be stale.
                UpdateCount = 0;                    // no real layout needed
                if (!Visible || OldCount > 0) this.UpdateScrollSizes(); // but update the scrollbars

                // Fixed and frozen columns never scroll, so the first scrollable column is the
                // lower limit.
                int Leftmost = Cols.Fixed + Cols.Frozen;
                if (value < Leftmost) value = Leftmost;
                if (value >= Cols.Count) value = Cols.Count - 1;

                // no scrollable columns
                if (value < Leftmost)
                {
                    this.UpdateCount = OldCount;
                    return;
                }

                // Pixel offset of the target column from the first scrollable one, capped at the
                // scroll extent. Example: Leftmost at x=40 and target at x=240 give 200. With
                // ScrollSize.Width 150 the value becomes 150, and ScrollPosition.X is set to -150.
                int maxRW = Cols[value].Left - Cols[Leftmost].Left;
                int sw = ScrollSize.Width;
                if (maxRW > sw) maxRW = sw;

                this.ScrollPosition = new Point(-maxRW, this.ScrollPosition.Y);
                this.UpdateCount = OldCount;
            }
        }
        #endregion

    }
}
