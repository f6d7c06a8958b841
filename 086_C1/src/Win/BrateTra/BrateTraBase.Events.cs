/*
 * Declares the grid's public events with custom add and remove accessors that keep subscribers in
 * private delegate fields, together with the protected virtual On methods that invoke those
 * fields. Each raiser checks its field for null, so an event with no subscribers raises nothing.
 * The six row/column and selection change raisers skip their handlers while isLocalized is true.
 * Three of them snapshot the selection bounds first and set a flag if a handler moved the
 * selection. OnValidateEdit chains into OnLeaveEdit, and OnSelChange follows its handlers with
 * accessibility and automation notifications. Backing field names do not follow event names, so
 * each subscriber list is identified only by the field its accessors use.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Localization;

namespace C1.Win.BrateTra
{
	#region BrateTraBase

	/// <summary>
	/// The <see cref="BrateTraBase"/> class implements a scrollable control
	/// that provides formatted viewing and editing of tabular data.
	/// </summary>
	public abstract partial class BrateTraBase
	{		
		#region Events

		#region Freeze events

		/// <summary>
		/// BeforeFreezeRow keeps its subscribers in RowColSubscribers, and OnBeforeFreezeRow reads
		/// the same field, so the accessors and the raiser have to change together.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "BeforeFreezeRow", "Fires before rows are frozen by dragging the frozen row divider.")]
		public event RowColEventHandler BeforeFreezeRow
		{
			add { RowColSubscribers += value; }
			remove { RowColSubscribers -= value; }
		}
		/// <summary>
		/// Raises the <see cref="BeforeFreezeRow"/> event.
		/// </summary>
		/// <param name="e">(see <see cref="RowColEventArgs"/>)</param>
		protected internal virtual void OnBeforeFreezeRow(RowColEventArgs e)
		{
            // With no subscribers the delegate field is null, so this check skips the call rather
            // than throwing a NullReferenceException.
            if (RowColSubscribers != null)
                RowColSubscribers(this, e);
		}
		/// <summary>
		/// AfterFreezeRow is stored in afterFreezeRowHandler by both accessors and invoked from
		/// there by OnAfterFreezeRow.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "AfterFreezeRow", "Fires after rows are frozen by dragging the frozen row divider.")]
		public event RowColEventHandler AfterFreezeRow
		{
			add { afterFreezeRowHandler += value; }
			remove { afterFreezeRowHandler -= value; }
		}
		/// <summary>
		/// Raises the <see cref="AfterFreezeRow"/> event.
		/// </summary>
		/// <param name="e">(see <see cref="RowColEventArgs"/>)</param>
		protected internal virtual void OnAfterFreezeRow(RowColEventArgs e)
		{
            if (afterFreezeRowHandler != null)
                afterFreezeRowHandler(this, e);
		}

		/// <summary>
		/// BeforeFreezeColumn stores its handlers in beforeEditHandler, a field separate from
		/// beforeEditHandler2, which backs BeforeEdit, so the two events do not share subscribers.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "BeforeFreezeColumn", "Fires before columns are frozen by dragging the frozen column divider.")]
		public event RowColEventHandler BeforeFreezeColumn
		{
			add { beforeEditHandler += value; }
			remove { beforeEditHandler -= value; }
		}
		/// <summary>
		/// Raises the <see cref="BeforeFreezeColumn"/> event.
		/// </summary>
		/// <param name="e">(see <see cref="RowColEventArgs"/>)</param>
		protected internal virtual void OnBeforeFreezeColumn(RowColEventArgs e)
		{
            if (beforeEditHandler != null)
                beforeEditHandler(this, e);
		}
		/// <summary>
		/// AfterFreezeColumn uses afterEditHandler, which is distinct from afterEditHandler2 behind
		/// AfterEdit.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "AfterFreezeColumn", "Fires after columns are frozen by dragging the frozen column divider.")]
		public event RowColEventHandler AfterFreezeColumn
		{
			add { afterEditHandler += value; }
			remove { afterEditHandler -= value; }
		}
		/// <summary>
		/// Raises the <see cref="AfterFreezeColumn"/> event.
		/// </summary>
		/// <param name="e">(see <see cref="RowColEventArgs"/>)</param>
		protected internal virtual void OnAfterFreezeColumn(RowColEventArgs e)
		{
            if (afterEditHandler != null)
                afterEditHandler(this, e);
		}

		#endregion Freeze events

		/// <summary>
		/// Marked obsolete and hidden from the property grid and code completion, this event is
		/// still wired. Handlers added here are invoked by OnMouseHoverCell with plain EventArgs,
		/// which carry no row or column.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "MouseHoverCell", "Fires when the mouse enters or leaves a cell.")]
		[Obsolete("Use OnMouseLeaveCell and OnMouseEnterCell instead.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public event EventHandler MouseHoverCell
		{
			add { mouseHoverCellHandler += value; }
			remove { mouseHoverCellHandler -= value; }
		}
		/// <summary>
		/// Raises the <see cref="MouseHoverCell"/> event.
		/// </summary>
		/// <param name="e">(see <see cref="EventArgs"/>)</param>
        [Obsolete("Use OnMouseLeaveCell and OnMouseEnterCell instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual void OnMouseHoverCell(EventArgs e)
		{
            if (mouseHoverCellHandler != null)
                mouseHoverCellHandler(this, e);
		}

		/// <summary>
		/// MouseEnterCell keeps its handlers in beforeScrollHandler and MouseLeaveCell keeps them
		/// in afterScrollHandler. The scroll events below use other fields, so cell hover and
		/// scrolling subscribers stay apart.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "MouseEnterCell", "Fires when the mouse enters a cell.")]
		public event RowColEventHandler MouseEnterCell
		{
			add { beforeScrollHandler += value; }
			remove { beforeScrollHandler -= value; }
		}

		/// <summary>
		/// Raises the <see cref="MouseEnterCell"/> event.
		/// </summary>
		/// <param name="e">(see <see cref="RowColEventArgs"/>)</param>
		protected virtual void OnMouseEnterCell(RowColEventArgs e)
		{
            // This raiser and OnMouseLeaveCell are protected rather than protected internal like
            // the other raisers here, so only derived classes can call them.
            if (beforeScrollHandler != null)
                beforeScrollHandler(this, e);
		}
        
		[C1Description(typeof(RuntimeStrings), "MouseLeaveCell", "Fires when the mouse leaves a cell.")]
		public event RowColEventHandler MouseLeaveCell
		{
			add { afterScrollHandler += value; }
			remove { afterScrollHandler -= value; }
		}
        
        /// <summary>
		/// Raises the <see cref="MouseLeaveCell"/> event.
		/// </summary>
		/// <param name="e">(see <see cref="RowColEventArgs"/>)</param>
		protected virtual void OnMouseLeaveCell(RowColEventArgs e)
		{
            if (afterScrollHandler != null)
                afterScrollHandler(this, e);
		}
		
		#region Scroll events

		/// <summary>
		/// BeforeScroll and AfterScroll pass RangeEventArgs and are backed by
		/// beforeCopyRangeHandler and afterCopyRangeHandler respectively.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "BeforeScroll", "Fires before the grid scrolls.")]
		public event RangeEventHandler BeforeScroll
		{
			add { beforeCopyRangeHandler += value; }
			remove { beforeCopyRangeHandler -= value; }
		}
		/// <summary>
		/// Raises the <see cref="BeforeScroll"/> event.
		/// </summary>
		/// <param name="e">(see <see cref="RangeEventArgs"/>)</param>
		protected internal virtual void OnBeforeScroll(RangeEventArgs e)
		{
            if (beforeCopyRangeHandler != null)
                beforeCopyRangeHandler(this, e);
		}
		[C1Description(typeof(RuntimeStrings), "AfterScroll", "Fires after the grid scrolls.")]
		public event RangeEventHandler AfterScroll
		{
			add { afterCopyRangeHandler += value; }
			remove { afterCopyRangeHandler -= value; }
		}
		/// <summary>
		/// Raises the <see cref="AfterScroll"/> event.
		/// </summary>
		/// <param name="e">(see <see cref="RangeEventArgs"/>)</param>
		protected internal virtual void OnAfterScroll(RangeEventArgs e)
		{
            if (afterCopyRangeHandler != null)
                afterCopyRangeHandler(this, e);
		}

		[C1Description(typeof(RuntimeStrings), "ShowScrollTip", "Fires before the vertical ScrollTip is displayed.")]
		public event RowColToolTipEventHandler ShowScrollTip
		{
			add { showScrollTipHandler += value; }
			remove { showScrollTipHandler -= value; }
		}
		/// <summary>
		/// Raises the <see cref="ShowScrollTip"/> event.
		/// </summary>
		/// <param name="e">(see <see cref="ToolTipEventArgs"/>)</param>
		protected internal virtual void OnShowScrollTip(ToolTipEventArgs e)
		{
            if (showScrollTipHandler != null)
                showScrollTipHandler(this, e);
		}

		#endregion Scroll events

		#region Selection events

		/// <summary>
		/// BeforeRowColChange and AfterRowColChange are backed by beforePasteHandler and
		/// afterPasteHandler.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "BeforeRowColChange", "Fires before the current cell changes (Row and Col properties).")]
		public event RangeEventHandler BeforeRowColChange
		{
			add { beforePasteHandler += value; }
			remove { beforePasteHandler -= value; }
		}
		/// <summary>
		/// Raises the <see cref="BeforeRowColChange"/> event.
		/// </summary>
		/// <param name="e">(see <see cref="RangeEventArgs"/>)</param>
		protected internal virtual void OnBeforeRowColChange(RangeEventArgs e)
		{
            // While isLocalized is true the handlers are skipped. The same gate applies to the
            // BeforeRowColChange, AfterRowColChange, BeforeSelChange, AfterSelChange, RowColChange
            // and SelChange raisers, but not to LeaveCell or EnterCell.
            if (beforePasteHandler != null && !isLocalized)
                beforePasteHandler(this, e);
		}
		[C1Description(typeof(RuntimeStrings), "AfterRowColChange", "Fires after the current cell changes (Row and Col properties).")]
		public event RangeEventHandler AfterRowColChange
		{
			add { afterPasteHandler += value; }
			remove { afterPasteHandler -= value; }
		}
		/// <summary>
		/// Raises the <see cref="AfterRowColChange"/> event.
		/// </summary>
		/// <param name="e">(see <see cref="RangeEventArgs"/>)</param>
		protected internal virtual void OnAfterRowColChange(RangeEventArgs e)
		{
            if (afterPasteHandler != null && !isLocalized)
                afterPasteHandler(this, e);
		}

		/// <summary>
		/// BeforeSelChange is backed by beforeDeleteHandler.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "BeforeSelChange", "Fires before the selection changes (Row, Col, RowSel, ColSel properties).")]
		public event RangeEventHandler BeforeSelChange
		{
			add { beforeDeleteHandler += value; }
			remove { beforeDeleteHandler -= value; }
		}
		/// <summary>
		/// Raises the <see cref="BeforeSelChange"/> event.
		/// </summary>
		/// <param name="e">(see <see cref="RangeEventArgs"/>)</param>
		protected internal virtual void OnBeforeSelChange(RangeEventArgs e)
		{
			// The four selection bounds are copied before any handler runs, so the method can tell
			// afterwards whether a handler changed the selection.
			int start_c1 = this.Selection.c1, start_c2 = this.Selection.c2;
			int start_r1 = this.Selection.r1, start_r2 = this.Selection.r2;
            if (beforeDeleteHandler != null && !isLocalized)
                beforeDeleteHandler(this, e);
			// IsLoading is reset on every call and then set true only if some bound differs. For
			// example, a handler that moves c2 from 5 to 7 leaves IsLoading true. No handlers,
			// handlers that leave all four bounds equal, or handlers blocked by isLocalized all
			// leave it false.
			IsLoading = false;
			if (start_c1 != this.Selection.c1 || start_c2 != this.Selection.c2 ||
				start_r1 != this.Selection.r1 || start_r2 != this.Selection.r2)
				IsLoading = true;
        }
		[C1Description(typeof(RuntimeStrings), "AfterSelChange", "Fires after the selection changes (Row, Col, RowSel, ColSel properties).")]
		public event RangeEventHandler AfterSelChange
		{
			add { afterDeleteHandler += value; }
			remove { afterDeleteHandler -= value; }
		}
		/// <summary>
		/// Raises the <see cref="AfterSelChange"/> event.
		/// </summary>
		/// <param name="e">(see <see cref="RangeEventArgs"/>)</param>
		protected internal virtual void OnAfterSelChange(RangeEventArgs e)
		{
			// This uses the same snapshot pattern as OnBeforeSelChange but records the outcome in
			// SelectionChangedAfter.
			int start_c1 = this.Selection.c1, start_c2 = this.Selection.c2;
			int start_r1 = this.Selection.r1, start_r2 = this.Selection.r2;
			if (afterDeleteHandler != null && !isLocalized)
				afterDeleteHandler(this, e);
			// The flag is reset first so that a change detected on an earlier call does not carry
			// over. It ends true only when an AfterSelChange handler altered a selection bound.
			SelectionChangedAfter = false;
			if (start_c1 != this.Selection.c1 || start_c2 != this.Selection.c2 ||
				start_r1 != this.Selection.r1 || start_r2 != this.Selection.r2)
				SelectionChangedAfter = true;
        }

		/// <summary>
		/// RowColChange is backed by beforeRefreshHandler and SelChange by afterRefreshHandler.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "RowColChange", "Fires after the current cell changes (Row and Col properties).")]
		public event EventHandler RowColChange
		{
			add { beforeRefreshHandler += value; }
			remove { beforeRefreshHandler -= value; }
		}
		/// <summary>
		/// Raises the <see cref="RowColChange"/> event.
		/// </summary>
		/// <param name="e">(see <see cref="EventArgs"/>)</param>
		protected internal virtual void OnRowColChange(EventArgs e)
		{
			// The bounds are snapshotted before handlers for the CellChanged2 comparison below.
			int start_c1 = this.Selection.c1, start_c2 = this.Selection.c2;
			int start_r1 = this.Selection.r1, start_r2 = this.Selection.r2;
            if (beforeRefreshHandler != null && !isLocalized)
                beforeRefreshHandler(this, e);
			// CellChanged2 is cleared on each call and ends true only when a RowColChange handler
			// altered any of the four selection bounds.
			CellChanged2 = false;
			if (start_c1 != this.Selection.c1 || start_c2 != this.Selection.c2 ||
				start_r1 != this.Selection.r1 || start_r2 != this.Selection.r2)
				CellChanged2 = true;
        }
		[C1Description(typeof(RuntimeStrings), "SelChange", "Fires after the selection changes (Row, Col, RowSel, ColSel properties).")]
		public event EventHandler SelChange
		{
			add { afterRefreshHandler += value; }
			remove { afterRefreshHandler -= value; }
		}
		/// <summary>
		/// Raises the <see cref="SelChange"/> event.
		/// </summary>
		/// <param name="e">(see <see cref="EventArgs"/>)</param>
		protected internal virtual void OnSelChange(EventArgs e)
		{
            if (afterRefreshHandler != null && !isLocalized)
                afterRefreshHandler(this, e);
            // These notifications run whether or not handlers were called, including while
            // isLocalized suppresses them. Focus is announced for the current Row and Col only
            // when the control or a child holds input focus, and it is announced before Selection.
            if (ContainsFocus)
                this.AccessibilityNotifyClients(AccessibleEvents.Focus, Row, Col);
            this.AccessibilityNotifyClients(AccessibleEvents.Selection, Row, Col);
            // Automation is notified last, after both accessibility notifications.
            NotifyAutomationOfSelection();
        }

		/// <summary>
		/// LeaveCell and EnterCell are backed by beforeLoadHandler and afterLoadHandler. Unlike the
		/// other selection events, they are raised regardless of isLocalized.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "LeaveCell", "Fires before the current cell changes (Row and Col properties).")]
		public event EventHandler LeaveCell
		{
			add { beforeLoadHandler += value; }
			remove { beforeLoadHandler -= value; }
		}
		/// <summary>
		/// Raises the <see cref="LeaveCell"/> event.
		/// </summary>
		/// <param name="e">(see <see cref="EventArgs"/>)</param>
		protected internal virtual void OnLeaveCell(EventArgs e)
		{
            if (beforeLoadHandler != null)
                beforeLoadHandler(this, e);
		}
		[C1Description(typeof(RuntimeStrings), "EnterCell", "Fires after the current cell changes (Row and Col properties).")]
		public event EventHandler EnterCell
		{
			add { afterLoadHandler += value; }
			remove { afterLoadHandler -= value; }
		}
		/// <summary>
		/// Raises the <see cref="EnterCell"/> event.
		/// </summary>
		/// <param name="e">(see <see cref="EventArgs"/>)</param>
		protected internal virtual void OnEnterCell(EventArgs e)
		{
            if (afterLoadHandler != null)
                afterLoadHandler(this, e);
		}

		#endregion Selection events

		#region Edit events

		/// <summary>
		/// BeforeEdit is backed by beforeEditHandler2.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "BeforeEdit", "Fires after an editable cell is selected.")]
		public event RowColEventHandler BeforeEdit
		{
			add { beforeEditHandler2 += value; }
			remove { beforeEditHandler2 -= value; }
		}
		/// <summary>
		/// Raises the <see cref="BeforeEdit"/> event.
		/// </summary>
		/// <param name="e">(see <see cref="RowColEventArgs"/>)</param>
		protected internal virtual void OnBeforeEdit(RowColEventArgs e)
		{
			// InBeforeEdit is true only while BeforeEdit handlers are running, so code reached
			// from a handler sees it set. It is cleared once the handlers return.
			InBeforeEdit = true;
            if (beforeEditHandler2 != null)
                beforeEditHandler2(this, e);
			InBeforeEdit = false;
		}

		/// <summary>
		/// StartEdit is backed by cellDoubleClickHandler.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "StartEdit", "Fires before the control enters edit mode.")]
		public event RowColEventHandler StartEdit
		{
			add { cellDoubleClickHandler += value; }
			remove { cellDoubleClickHandler -= value; }
		}
		/// <summary>
		/// Raises the <see cref="StartEdit"/> event.
		/// </summary>
		/// <param name="e">(see <see cref="RowColEventArgs"/>)</param>
		protected internal virtual void OnStartEdit(RowColEventArgs e)
		{
            if (cellDoubleClickHandler != null)
                cellDoubleClickHandler(this, e);
		}

		/// <summary>
		/// AfterEdit is backed by afterEditHandler2.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "AfterEdit", "Fires after a cell has been edited.")]
		public event RowColEventHandler AfterEdit
		{
			add { afterEditHandler2 += value; }
			remove { afterEditHandler2 -= value; }
		}
		/// <summary>
		/// Raises the <see cref="AfterEdit"/> event.
		/// </summary>
		/// <param name="e">(see <see cref="RowColEventArgs"/>)</param>
		protected internal virtual void OnAfterEdit(RowColEventArgs e)
		{
            if (afterEditHandler2 != null)
                afterEditHandler2(this, e);
		}

		/// <summary>
		/// LeaveEdit is backed by leaveEditHandler. Besides direct calls to OnLeaveEdit, it is
		/// raised by OnValidateEdit when validation is not cancelled.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "LeaveEdit", "Fires after the control leaves edit mode.")]
		public event RowColEventHandler LeaveEdit
		{
			add { leaveEditHandler += value; }
			remove { leaveEditHandler -= value; }
		}
		/// <summary>
		/// Raises the <see cref="LeaveEdit"/> event.
		/// </summary>
		/// <param name="e">(see <see cref="RowColEventArgs"/>)</param>
		protected internal virtual void OnLeaveEdit(RowColEventArgs e)
		{
            if (leaveEditHandler != null)
                leaveEditHandler(this, e);
		}

		/// <summary>
		/// CellButtonClick is backed by cellButtonClickHandler.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "CellButtonClick", "Fires after the user clicks a cell button.")]
		public event RowColEventHandler CellButtonClick
		{
			add { cellButtonClickHandler += value; }
			remove { cellButtonClickHandler -= value; }
		}
		/// <summary>
		/// Raises the <see cref="CellButtonClick"/> event.
		/// </summary>
		/// <param name="e">(see <see cref="RowColEventArgs"/>)</param>
		protected internal virtual void OnCellButtonClick(RowColEventArgs e)
		{
            if (cellButtonClickHandler != null)
                cellButtonClickHandler(this, e);
		}

		/// <summary>
		/// SetupEditor stores its handlers in colRemovedHandler, and OnSetupEditor invokes them
		/// from there.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "SetupEditor", "Fires after a cell editor has been initialized by the grid, to allow additional custom initialization.")]
		public event RowColEventHandler SetupEditor
		{
			add { colRemovedHandler += value; }
			remove { colRemovedHandler -= value; }
		}
		/// <summary>
		/// Raises the <see cref="SetupEditor"/> event.
		/// </summary>
		/// <param name="e">(see <see cref="RowColEventArgs"/>)</param>
		protected internal virtual void OnSetupEditor(RowColEventArgs e)
		{
            if (colRemovedHandler != null)
                colRemovedHandler(this, e);
		}

		/// <summary>
		/// ValidateEdit is backed by validateEditHandler.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "ValidateEdit", "Fires before the control exits cell edit mode, while the editor is still active.")]
		public event ValidateEditEventHandler ValidateEdit
		{
			add { validateEditHandler += value; }
			remove { validateEditHandler -= value; }
		}
		/// <summary>
		/// Raises the <see cref="ValidateEdit"/> event.
		/// </summary>
		/// <param name="e">(see <see cref="ValidateEditEventArgs"/>)</param>
		protected internal virtual void OnValidateEdit(ValidateEditEventArgs e)
		{
            // If the caller passes arguments with Cancel already true, the handlers are skipped
            // and LeaveEdit is not raised either.
            if (!e.Cancel && validateEditHandler != null)
                validateEditHandler(this, e);
            // Cancel is read again after the handlers, so a handler that sets it to true prevents
            // LeaveEdit. Otherwise LeaveEdit fires with the same Row and Col as the validated
            // cell, and an override that does not call the base method loses this raise.
            if (!e.Cancel)
                OnLeaveEdit(new RowColEventArgs(e.Row, e.Col));
		}

		#endregion Edit events

		#endregion Events
    }

    #endregion BrateTraBase
}
