using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Xml.XPath;

using C1.Win.BrateTra.Util;
using C1.Util.Localization;

namespace C1.Win.BrateTra
{
	public abstract partial class BrateTraBase : Util.BaseControls.ScrollableControl, ISupportInitialize
	{
		// ** events (more in Main module)

		/// <summary>
		/// Fires after a cell has been edited.
		/// </summary>
		[C1Description("AfterEdit", "Fires after a cell has been edited.")]
		public event RowColEventHandler AfterEdit;

		/// <summary>
		/// Fires after the control leaves edit mode.
		/// </summary>
		[C1Description("LeaveEdit", "Fires after the control leaves edit mode.")]
		public event RowColEventHandler LeaveEdit;

		/// <summary>
		/// Fires after the user clicks a cell button.
		/// </summary>
		[C1Description("CellButtonClick", "Fires after the user clicks a cell button.")]
		public event RowColEventHandler CellButtonClick;

		/// <summary>
		/// Fires after a cell editor has been initialized by the grid,
		/// to allow additional custom initialization.
		/// </summary>
		[C1Description("SetupEditor", "Fires after a cell editor has been initialized by the grid, to allow additional custom initialization.")]
		public event RowColEventHandler SetupEditor;

		/// <summary>
		/// Fires before the control exits cell edit mode, while the editor
		/// is still active.
		/// </summary>
		[C1Description("ValidateEdit", "Fires before the control exits cell edit mode, while the editor is still active.")]
		public event ValidateEditEventHandler ValidateEdit;

		/// <summary>
		/// Fires after a checkbox in a cell is checked or unchecked by the user.
		/// </summary>
		[C1Description("CellChecked", "Fires after a checkbox in a cell is checked or unchecked by the user.")]
		public event RowColEventHandler CellChecked;

		/// <summary>
		/// Fires in edit mode, after the contents of the editor change.
		/// </summary>
		[C1Description("ChangeEdit", "Fires in edit mode, after the contents of the editor change.")]
		public event EventHandler ChangeEdit;

		/// <summary>
		/// Fires in edit mode, when the dropdown portion of an editor opens.
		/// </summary>
		[C1Description("ComboDropDown", "Fires in edit mode, when the dropdown portion of an editor opens.")]
		public event RowColEventHandler ComboDropDown;

		/// <summary>
		/// Fires in edit mode, when the dropdown portion of an editor closes.
		/// </summary>
		[C1Description("ComboCloseUp", "Fires in edit mode, when the dropdown portion of an editor closes.")]
		public event RowColEventHandler ComboCloseUp;

		/// <summary>
		/// Fires in edit mode, when the user presses a key.
		/// </summary>
		[C1Description("KeyDownEdit", "Fires in edit mode, when the user presses a key.")]
		public event KeyEditEventHandler KeyDownEdit;

		/// <summary>
		/// Fires in edit mode, when the user releases a key.
		/// </summary>
		[C1Description("KeyUpEdit", "Fires in edit mode, when the user releases a key.")]
		public event KeyEditEventHandler KeyUpEdit;

		/// <summary>
		/// Fires in edit mode, when the user presses a character key.
		/// </summary>
		[C1Description("KeyPressEdit", "Fires in edit mode, when the user presses a character key.")]
		public event KeyPressEditEventHandler KeyPressEdit;

		/// <summary>
		/// Fires after the contents of a cell have changed.
		/// </summary>
		[C1Description("CellChanged", "Fires after the contents of a cell have changed.")]
		public event RowColEventHandler CellChanged;

		/// <summary>
		/// Fires after any data source change notifications.
		/// </summary>
		[C1Description("AfterDataRefresh", "Fires after any data source change notifications.")]
		public event ListChangedEventHandler AfterDataRefresh;

		/// <summary>
		/// Fires after the data source reports an error condition.
		/// </summary>
		[C1Description("GridError", "Fires after the data source reports an error condition.")]
		public event GridErrorEventHandler GridError;

		/// <summary>
		/// Fires when the grid needs to retrieve data for an unbound cell.
		/// </summary>
		[C1Description("GetUnboundValue", "Fires when the grid needs to retrieve data for an unbound cell.")]
		public event UnboundValueEventHandler GetUnboundValue;

		/// <summary>
		/// Fires when the grid needs to store data in an unbound cell.
		/// </summary>
		[C1Description("SetUnboundValue", "Fires when the grid needs to store data in an unbound cell.")]
		public event UnboundValueEventHandler SetUnboundValue;

		/// <summary>
		/// Fires after a data-binding operation has finished.
		/// </summary>
		[C1Description("DataBindingComplete", "Fires after a data-binding operation has finished.")]
		public event EventHandler DataBindingComplete;

		// additional C1 events

		/// <summary>
		/// Fires when the value of the <see cref="BrateTraBase.DataSource"/> property changes.
		/// </summary>
		[C1Description("DataSourceChanged", "Fires when the value of the DataSource property changes.")]
		public event EventHandler DataSourceChanged;

		/// <summary>
		/// Fires when the value of the <see cref="BrateTraBase.DataMember"/> property changes.
		/// </summary>
		[C1Description("DataMemberChanged", "Fires when the value of the DataMember property changes.")]
		public event EventHandler DataMemberChanged;

		/// <summary>
		/// Fires before a node row is collapsed or expanded.
		/// </summary>
		[C1Description("BeforeCollapse", "Fires before a node row is collapsed or expanded.")]
		public event RowColEventHandler BeforeCollapse;

		/// <summary>
		/// Fires after a node row is collapsed or expanded.
		/// </summary>
		[C1Description("AfterCollapse", "Fires after a node row is collapsed or expanded.")]
		public event RowColEventHandler AfterCollapse;

		/// <summary>
		/// Fires before the grid draws a cell, when the <see cref="BrateTraBase.DrawMode"/>
		/// property is set to <see cref="DrawModeEnum.OwnerDraw"/>.
		/// </summary>
		[C1Description("OwnerDrawCell", "Fires before the grid draws a cell, when the DrawMode property is set to OwnerDraw.")]
		public event OwnerDrawCellEventHandler OwnerDrawCell;

		/// <summary>
		/// Fires while the control is being printed to provide control over page
		/// breaks.
		/// </summary>
		[C1Description("BeforePageBreak", "Fires while the control is being printed to provide control over page breaks.")]
		public event RowColEventHandler BeforePageBreak;

		/// <summary>
		/// Fires before the grid starts printing.
		/// </summary>
		[C1Description("BeginPrint", "Fires before the grid starts printing.")]
		public event PrintEventHandler BeginPrint;

		/// <summary>
		/// Fires after the grid finishes printing.
		/// </summary>
		[C1Description("EndPrint", "Fires after the grid finishes printing.")]
		public event PrintEventHandler EndPrint;

		/// <summary>
		/// Fires after the grid finishes printing a page.
		/// </summary>
		[C1Description("PrintPage", "Fires after the grid finishes printing a page.")]
		public event PrintPageEventHandler PrintPage;

		/// <summary>
		/// Fires before the grid starts an automatic OLE drag operation.
		/// </summary>
		[C1Description("StartDrag", "Fires before the grid starts an automatic OLE drag operation.")]
		public event DragEventHandler StartDrag;


		/// <summary>
		/// Fires before a new row is added by the user.
		/// </summary>
		[C1Description("BeforeAddRow", "Fires before a new row is added by the user.")]
		public event RowColEventHandler BeforeAddRow;

		/// <summary>
		/// Fires after a new row is added by the user.
		/// </summary>
		[C1Description("AfterAddRow", "Fires after a new row is added by the user.")]
		public event RowColEventHandler AfterAddRow;

		/// <summary>
		/// Fires when the cursor leaves the new row without making any changes to
		/// it.
		/// </summary>
		[C1Description("CancelAddRow", "Fires when the cursor leaves the new row without making any changes to it.")]
		public event RowColEventHandler CancelAddRow;

		/// <summary>
		/// Fires before a row is deleted by the user.
		/// </summary>
		[C1Description("BeforeDeleteRow", "Fires before a row is deleted by the user.")]
		public event RowColEventHandler BeforeDeleteRow;

		/// <summary>
		/// Fires after one or more rows are deleted by the user.
		/// </summary>
		[C1Description("AfterDeleteRow", "Fires after one or more rows are deleted by the user.")]
		public event RowColEventHandler AfterDeleteRow;
		/// <summary>
		/// Fires when <see cref="BrateTraBase.ShowErrors"/> is true and the control needs error information for a cell.
		/// </summary>
		[C1Description("GetCellErrorInfo", "Fires when ShowErrors is true and the control needs error information for a cell.")]
		public event GetErrorInfoEventHandler GetCellErrorInfo;

		/// <summary>
		/// Fires when <see cref="BrateTraBase.ShowErrors"/> is true and the control needs error information for a row.
		/// </summary>
		[C1Description("GetRowErrorInfo", "Fires when ShowErrors is true and the control needs error information for a row.")]
		public event GetErrorInfoEventHandler GetRowErrorInfo;

		/// <summary>
		/// Fires before a subtotal row is added to the grid.
		/// </summary>
		[C1Description("BeforeSubtotal", "Fires before a subtotal row is added to the grid.")]
		public event SubtotalEventHandler BeforeSubtotal;

		/// <summary>
		/// Fires after a subtotal row has been added to the grid.
		/// </summary>
		[C1Description("AfterSubtotal", "Fires after a subtotal row has been added to the grid.")]
		public event SubtotalEventHandler AfterSubtotal;

		/// <summary>
		/// Fires before the column filters are applied to the grid.
		/// </summary>
		[C1Description("BeforeFilter", "Fires before the column filters are applied to the grid.")]
		public event CancelEventHandler BeforeFilter;

		/// <summary>
		/// Fires after the column filters have been applied to the grid.
		/// </summary>
		[C1Description("AfterFilter", "Fires after the column filters have been applied to the grid.")]
		public event EventHandler AfterFilter;


		// ** overrides

		// fires row/col change events, cancelable selection change events
		internal void ProcessSelectionChanging()
		{
			// partial key - no movement
			CellRange oriSel = SelHandler.h;
			// oriSel and newSel are compared field by field below. Start corners drive the row
			// flag, and end corners the selection flag.
			CellRange newSel = SelHandler.i;

			// get flags first
			bool changedRow = oriSel.StartRow != newSel.StartRow || oriSel.StartCol != newSel.StartCol;
			// A flag on Rows or Cols forces the selection to count as changed even when both
			// corners match. This pass only reads the flags; ProcessSelectionChanged clears them,
			// so both passes see the same value.
			bool changedSel = oriSel.EndRow != newSel.EndRow || oriSel.EndCol != newSel.EndCol;
			if (Rows.j || Cols.j)
				changedSel = true;
			// Reset before any handler runs so a cancel left from an earlier move cannot block
			// this one. Each later step overwrites it with its own Cancel, and the early return
			// below checks it.
			SelHandler.j = false;

			// current row changed (user navigation)
			if (changedRow)
			{
				// fire leaving edit mode event - this is irreversible
				OnLeaveCell(EventArgs.Empty);

				// fire BeforeRowColChange event
				RangeEventArgs e = new RangeEventArgs(oriSel, newSel);
				OnBeforeRowColChange(e);
				// OnLeaveCell has already fired and is not undone when a handler cancels here.
				// Only the steps below are skipped.
				SelHandler.j = e.Cancel;

				// fire RowValidating events
				if (!e.Cancel && oriSel.StartRow != newSel.StartRow && oriSel.StartRow > -1)
				{
					// RowValidating fires only when the start row itself moves, not on a
					// column-only move, and only when there was a current row (StartRow > -1). It
					// reports the row and column being left.
					RowColEventArgs e2 = new RowColEventArgs(oriSel.StartRow, oriSel.StartCol);
					OnRowValidating(e2);
					// A RowValidating cancel blocks the whole move and suppresses RowValidated. A
					// successful BeforeRowColChange does not protect against it.
					SelHandler.j = e2.Cancel;
					if (!e2.Cancel)
						OnRowValidated(e2);
				}
			}

			// cancel selection change?
			if (SelHandler.j)
				return;

			// fire BeforeSelChange event
			if (changedRow || changedSel)
			{
				// Reached only if nothing above cancelled. If neither flag is set, no event fires
				// and SelHandler.j stays false from the reset above.
				RangeEventArgs e = new RangeEventArgs(oriSel, newSel);
				OnBeforeSelChange(e);
				SelHandler.j = e.Cancel;
			}
		}
		// fires row/col change events, invalidates headers
		internal void ProcessSelectionChanged()
		{
			// partial key - no movement
			CellRange oriSel = SelHandler.h;
			CellRange newSel = SelHandler.i;

			// get flags first
			bool changedRow = oriSel.StartRow != newSel.StartRow || oriSel.StartCol != newSel.StartCol;
			// Same flags as in ProcessSelectionChanging, recomputed from the same two ranges, so
			// both passes agree on what changed.
			bool changedSel = oriSel.EndRow != newSel.EndRow || oriSel.EndCol != newSel.EndCol;
			if (Rows.j || Cols.j)
			{
				// Cleared here rather than in ProcessSelectionChanging, so the flags survive from
				// the cancelable pass into this one and are consumed once.
				Rows.j = Cols.j = false;
				changedSel = true;
			}

			// current row changed
			if (changedRow)
			{
				// fire current cell changed events
				OnEnterCell(EventArgs.Empty);
				// Current-cell events fire before the selection events below. Handlers of
				// AfterSelChange can rely on EnterCell and AfterRowColChange having run.
				OnRowColChange(EventArgs.Empty);
				OnAfterRowColChange(new RangeEventArgs(oriSel, newSel));
				// Repaints the last row only when a watermark is set and both ranges are valid, so
				// the Rows indexers are safe. The current row must also move into or out of the
				// new row, and BottomRow must be the last row. Otherwise the last row's watermark
				// cannot have changed on screen.
				if (!string.IsNullOrEmpty(NewRowWatermark) && oriSel.IsValid && newSel.IsValid && Rows[oriSel.StartRow].IsNew != Rows[newSel.StartRow].IsNew
				    && BottomRow == Rows.Count - 1)
				{
					// The whole last row is invalidated.
					Invalidate(Rows.Count - 1, -1);
				}
			}

			// did selection/current row change?
			BrateTraRenderer renderer;
			// Decides whether both header strips are repainted regardless of the ai and aj
			// settings.
			bool isListBox;

			// The header repaint and selection events also run on a pure row change. A move of the
			// start cell alone therefore still raises SelChange.
			if (changedSel || changedRow)
			{
				renderer = g();
				// A null renderer counts as not tracking the selection.
				isListBox = renderer != null && renderer.TracksSelection;

				// invalidate header cells
				if (UpdateCount <= 0)
				{
					// refresh old and new row headers
					if (Rows.Fixed > 0)
						if (ai || isListBox)
						{
							// Both the old and new ranges are repainted, so the previous header
							// highlight is cleared as the new one is drawn.
							Invalidate(GetHeaderRange(oriSel, true));
							Invalidate(GetHeaderRange(newSel, true));
						}

					// refresh old and new column headers
					if (Cols.Fixed > 0)
						if (aj || isListBox)
						{
							Invalidate(GetHeaderRange(oriSel, false));
							Invalidate(GetHeaderRange(newSel, false));
						}
				}

				// fire selection changed events
				OnSelChange(EventArgs.Empty);
				// SelChange fires before AfterSelChange, and both always follow the header
				// invalidation.
				OnAfterSelChange(new RangeEventArgs(oriSel, newSel));
			}
		}

		/// <summary>
		/// Maps a selection onto its header cells. Take Rows.Fixed = 1, Cols.Fixed = 1 and a
		/// selection of rows 3..5, cols 2..4. With rowHeaders true the result is rows 0..0, cols
		/// 2..4. With false it is rows 3..5, cols 0..0, and in ListBox mode rows 1..Rows.Count-1,
		/// cols 0..0. Callers check that the relevant Fixed count is positive; with zero, EndRow or
		/// EndCol would be -1.
		/// </summary>
		CellRange GetHeaderRange(CellRange range, bool rowHeaders)
		{
			if (rowHeaders)
			{
				range.StartRow = 0;
				range.EndRow = Rows.Fixed - 1;
			}
			else
			{
				range.StartCol = 0;
				range.EndCol = Cols.Fixed - 1;
				if (SelectionMode == SelectionModeEnum.ListBox)
				{
					// In ListBox mode every scrollable row's header is refreshed, not only the
					// selected rows.
					range.StartRow = Rows.Fixed;
					range.EndRow = Rows.Count - 1;
				}
			}
			return range;
		}

		// ** event firing

		// event forwarders

		/// <summary>
		/// Raises the <see cref="BrateTraBase.StartEdit"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnStartEdit(RowColEventArgs e)
		{
			// Every raiser below follows the same pattern: a null event has no subscribers, so
			// nothing is called.
			if (StartEdit != null)
				StartEdit(this, e);
		}

		// event forwarders (not private)		

		/// <summary>
		/// Raises the <see cref="BrateTraBase.AfterEdit"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnAfterEdit(RowColEventArgs e)
		{
			if (AfterEdit != null)
				AfterEdit(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.LeaveEdit"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnLeaveEdit(RowColEventArgs e)
		{
			if (LeaveEdit != null)
				LeaveEdit(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.CellButtonClick"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnCellButtonClick(RowColEventArgs e)
		{
			if (CellButtonClick != null)
				CellButtonClick(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.SetupEditor"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnSetupEditor(RowColEventArgs e)
		{
			if (SetupEditor != null)
				SetupEditor(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.ValidateEdit"/> event.
		/// </summary>
		/// <param name="e">A <see cref="ValidateEditEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnValidateEdit(ValidateEditEventArgs e)
		{
			if (ValidateEdit != null)
				ValidateEdit(this, e);
			// LeaveEdit follows only an uncancelled validation. When ValidateCellEdit presets
			// Cancel and no handler clears it, LeaveEdit never fires.
			if (!e.Cancel)
				OnLeaveEdit(new RowColEventArgs(e.Row, e.Col));
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.CellChecked"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnCellChecked(RowColEventArgs e)
		{
			if (CellChecked != null)
				CellChecked(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.ChangeEdit"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected internal virtual void OnChangeEdit(EventArgs e)
		{
			if (ChangeEdit != null)
				ChangeEdit(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.ComboDropDown"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnComboDropDown(RowColEventArgs e)
		{
			if (ComboDropDown != null)
				ComboDropDown(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.ComboCloseUp"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnComboCloseUp(RowColEventArgs e)
		{
			if (ComboCloseUp != null)
				ComboCloseUp(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.KeyDownEdit"/> event.
		/// </summary>
		/// <param name="e">A <see cref="KeyEditEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnKeyDownEdit(KeyEditEventArgs e)
		{
			if (KeyDownEdit != null)
				KeyDownEdit(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.KeyUpEdit"/> event.
		/// </summary>
		/// <param name="e">A <see cref="KeyEditEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnKeyUpEdit(KeyEditEventArgs e)
		{
			if (KeyUpEdit != null)
				KeyUpEdit(this, e);
			// The flag is cleared after the KeyUpEdit handlers return, and only when hb exists.
			if (hb != null)
				hb.f = false; // clear internal flag
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.KeyPressEdit"/> event.
		/// </summary>
		/// <param name="e">A <see cref="KeyPressEditEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnKeyPressEdit(KeyPressEditEventArgs e)
		{
			if (KeyPressEdit != null)
				KeyPressEdit(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.CellChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnCellChanged(RowColEventArgs e)
		{
			if (CellChanged != null)
				CellChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.AfterDataRefresh"/> event.
		/// </summary>
		/// <param name="e">A <see cref="ListChangedEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnDataRefresh(ListChangedEventArgs e)
		{
			if (AfterDataRefresh != null)
				AfterDataRefresh(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.GridError"/> event.
		/// </summary>
		/// <param name="e">A <see cref="GridErrorEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnGridError(GridErrorEventArgs e)
		{
			if (GridError != null)
				GridError(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.GetUnboundValue"/> event.
		/// </summary>
		/// <param name="e">A <see cref="UnboundValueEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnGetUnboundValue(UnboundValueEventArgs e)
		{
			if (GetUnboundValue != null)
				GetUnboundValue(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.SetUnboundValue"/> event.
		/// </summary>
		/// <param name="e">A <see cref="UnboundValueEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnSetUnboundValue(UnboundValueEventArgs e)
		{
			if (SetUnboundValue != null)
				SetUnboundValue(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.DataBindingComplete"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnDataBindingComplete(EventArgs e)
		{
			// Protected rather than protected internal, so it is not reachable from elsewhere in
			// the assembly.
			if (DataBindingComplete != null)
				DataBindingComplete(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.DataSourceChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnDataSourceChanged(EventArgs e)
		{
			if (DataSourceChanged != null)
				DataSourceChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.DataMemberChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnDataMemberChanged(EventArgs e)
		{
			if (DataMemberChanged != null)
				DataMemberChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.BeforeCollapse"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnBeforeCollapse(RowColEventArgs e)
		{
			if (BeforeCollapse != null)
				BeforeCollapse(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.AfterCollapse"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnAfterCollapse(RowColEventArgs e)
		{
			if (AfterCollapse != null)
				AfterCollapse(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.OwnerDrawCell"/> event.
		/// </summary>
		/// <param name="e">A <see cref="OwnerDrawCellEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnOwnerDrawCell(OwnerDrawCellEventArgs e)
		{
			if (OwnerDrawCell != null)
				OwnerDrawCell(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.BeforePageBreak"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnBeforePageBreak(RowColEventArgs e)
		{
			if (BeforePageBreak != null)
				BeforePageBreak(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.BeginPrint"/> event.
		/// </summary>
		/// <param name="e">A <see cref="PrintEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnBeginPrint(PrintEventArgs e)
		{
			if (BeginPrint != null)
				BeginPrint(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.EndPrint"/> event.
		/// </summary>
		/// <param name="e">A <see cref="PrintEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnEndPrint(PrintEventArgs e)
		{
			if (EndPrint != null)
				EndPrint(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.PrintPage"/> event.
		/// </summary>
		/// <param name="e">A <see cref="PrintPageEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnPrintPage(PrintPageEventArgs e)
		{
			if (PrintPage != null)
				PrintPage(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.StartDrag"/> event.
		/// </summary>
		/// <param name="e">A <see cref="DragEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnStartDrag(DragEventArgs e)
		{
			if (StartDrag != null)
				StartDrag(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.BeforeAddRow"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnBeforeAddRow(RowColEventArgs e)
		{
			if (BeforeAddRow != null)
				BeforeAddRow(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.AfterAddRow"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnAfterAddRow(RowColEventArgs e)
		{
			if (AfterAddRow != null)
				AfterAddRow(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.CancelAddRow"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnCancelAddRow(RowColEventArgs e)
		{
			if (CancelAddRow != null)
				CancelAddRow(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.BeforeDeleteRow"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnBeforeDeleteRow(RowColEventArgs e)
		{
			if (BeforeDeleteRow != null)
				BeforeDeleteRow(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.AfterDeleteRow"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnAfterDeleteRow(RowColEventArgs e)
		{
			if (AfterDeleteRow != null)
				AfterDeleteRow(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.GetCellErrorInfo"/> event.
		/// </summary>
		/// <param name="e">A <see cref="GetErrorInfoEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnGetCellErrorInfo(GetErrorInfoEventArgs e)
		{
			if (GetCellErrorInfo != null)
				GetCellErrorInfo(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.GetRowErrorInfo"/> event.
		/// </summary>
		/// <param name="e">A <see cref="GetErrorInfoEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnGetRowErrorInfo(GetErrorInfoEventArgs e)
		{
			if (GetRowErrorInfo != null)
				GetRowErrorInfo(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.BeforeSubtotal"/> event.
		/// </summary>
		/// <param name="e">A <see cref="SubtotalEventArgs"/> that contains the event data.</param>
		protected internal void OnBeforeSubtotal(SubtotalEventArgs e)
		{
			// Not virtual, unlike most raisers here, so a derived class cannot override it. Only
			// handlers attached to BeforeSubtotal see the call.
			if (BeforeSubtotal != null)
				BeforeSubtotal(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.AfterSubtotal"/> event.
		/// </summary>
		/// <param name="e">A <see cref="SubtotalEventArgs"/> that contains the event data.</param>
		protected internal void OnAfterSubtotal(SubtotalEventArgs e)
		{
			// Also not virtual; AfterSubtotal is reachable only through its handlers.
			if (AfterSubtotal != null)
				AfterSubtotal(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.BeforeFilter"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
		protected void OnBeforeFilter(CancelEventArgs e)
		{
			// Protected and not virtual, so it is callable from derived classes but cannot be
			// overridden.
			if (BeforeFilter != null)
				BeforeFilter(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BrateTraBase.AfterFilter"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected void OnAfterFilter(EventArgs e)
		{
			if (AfterFilter != null)
				AfterFilter(this, e);
		}

		// ** internal features

		// fires BeforeEdit event to query whether the grid can edit the cell
		internal bool CanEditCell(int row, int col)
		{
			// check whether the control allows editing
			if (!AllowEditing || gy.m(row, col))
				return false;

			// check row / col / cell AllowEdit properties
			if (!Cols[col].AllowEditing || !Rows[row].AllowEditing)
				return false;

			// fire BeforeEdit event
			RowColEventArgs e = new RowColEventArgs(row, col);
			OnBeforeEdit(e);
			// A BeforeEdit cancel vetoes editing even when every AllowEditing setting permits it.
			return !e.Cancel;
		}
		// returns true if the edit was cancelled
		// fires ValidateEdit event to let the user cancel the edit
		internal bool ValidateCellEdit(int row, int col, bool accept)
		{
			CheckEnum chk = j(row, col);
			ValidateEditEventArgs e = new ValidateEditEventArgs(row, col, chk);
			// Cancel starts as !accept, so handlers see a rejected edit as already cancelled and
			// may clear it to accept. A true return means the edit ends up cancelled.
			e.Cancel = !accept;
			// fire ValidateEdit event
			OnValidateEdit(e);
			return e.Cancel;
		}
		// returns true if the edit was started and validated
		internal bool TryEndEdit(RowColEventArgs args)
		{
			// StartEdit handlers may set Cancel to block validation
			BeginEdit(args);
			// StartEdit handlers can stop the edit here, and ValidateEdit is then never raised.
			if (args.Cancel)
				return false;

			CheckEnum chk = j(args.Row, args.Col);
			// Unlike ValidateCellEdit, Cancel starts false here, so the edit is accepted unless a
			// handler cancels it.
			ValidateEditEventArgs e = new ValidateEditEventArgs(args.Row, args.Col, chk);
			// fire ValidateEdit event
			OnValidateEdit(e);
			// check if user cancelled edit
			if (e.Cancel)
				return false;
			return true;
		}
		// fires StartEdit event while the starting-edit flag is set
		internal void BeginEdit(RowColEventArgs args)
		{
			try
			{
				// The flag is set only while StartEdit handlers run. The finally clears it even
				// when a handler throws, so it cannot stay set.
				bq = true;
				OnStartEdit(args);
			}
			finally
			{
				bq = false;
			}
		}
		// error handling
		internal void HandleGridError(int row, int col, Exception exception, bool handled)
		{
			// cannot call event again if the handler will throw an exception,
			// so check for recursive error handling and just throw those
			if (GridError != null && !cu)
			{
				// A GridError raised from inside a GridError handler skips the event. The caller's
				// handled value is then used, and with false the exception is thrown directly.
				cu = true; // recursive calls check this flag
				GridErrorEventArgs gee = new GridErrorEventArgs(row, col, exception, handled);
				OnGridError(gee);
				// The handler's decision replaces the caller's value. Setting Handled to true
				// swallows the exception.
				handled = gee.Handled;
				cu = false; // reset flag
			}
			// With no GridError subscriber, handled keeps the value passed in by the caller.
			if (!handled)
				throw exception;
		}
		// used for automatic oledrag and drop
		internal void StartDragOperation(System.Windows.Forms.IDataObject data, ref DragDropEffects effects)
		{
			// MousePosition is in screen coordinates and is read at call time, not at the moment
			// the drag gesture began.
			System.Drawing.Point pt = System.Windows.Forms.Control.MousePosition;
			// The incoming effects serve as both the allowed and the initial effect. ModifierKeys
			// is cast to int for the key-state argument.
			DragEventArgs e = new DragEventArgs(data, (int)System.Windows.Forms.Control.ModifierKeys, pt.X, pt.Y, effects, effects);
			OnStartDrag(e);
			// The handler's chosen Effect is written back through the ref parameter. Setting it to
			// None leaves the caller with no permitted effect.
			effects = e.Effect;
		}
	}
}
