using C1.Win.CoditionalFormatting;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.BrateTra
{

	/// <summary>
	/// FlexGrid control is a bound and unbound tabular display and data manipulation grid.
	/// </summary>
	[ComplexBindingProperties("DataSource", "DataMember")]
	public abstract partial class BrateTraBase : C1.Win.BrateTra.Util.BaseControls.ScrollableControl,
		C1.Win.BrateTra.MultiRow.IFlexGridMultiRow, IGridControl, IFormattableView, IFlexDataGrid, ISupportInitialize
	{
		#region Events

		/// <summary>
		/// Raises the MouseHoverCell event. Obsolete, use OnMouseLeaveCell and OnMouseEnterCell instead.
		/// </summary>
		[Obsolete("Use OnMouseLeaveCell and OnMouseEnterCell instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal virtual void OnMouseHoverCell(EventArgs e)
		{
			if (this.MouseHoverCell != null) this.MouseHoverCell(this, e);
		}

		/// <summary>
		/// Fires when the mouse enters a cell.
		/// </summary>
		[C1Description("MouseEnterCell", "Fires when the mouse enters a cell.")]
		public event RowColEventHandler MouseEnterCell;
		/// <summary>
		/// Fires when the mouse enters a cell.
		/// </summary>
		protected virtual void OnMouseEnterCell(RowColEventArgs e)
		{
			if (this.MouseEnterCell != null) this.MouseEnterCell(this, e);
		}

		/// <summary>
		/// Fires when the mouse leaves a cell.
		/// </summary>
		[C1Description("MouseLeaveCell", "Fires when the mouse leaves a cell.")]
		public event RowColEventHandler MouseLeaveCell;
		/// <summary>
		/// Fires when the mouse leaves a cell.
		/// </summary>
		protected virtual void OnMouseLeaveCell(RowColEventArgs e)
		{
			if (this.MouseLeaveCell != null) this.MouseLeaveCell(this, e);
		}

		/// <summary>
		/// Fires before the grid scrolls.
		/// </summary>
		[C1Description("BeforeScroll", "Fires before the grid scrolls.")]
		public event RangeEventHandler BeforeScroll;
		/// <summary>
		/// Fires before the grid scrolls.
		/// </summary>
		protected internal virtual void OnBeforeScroll(RangeEventArgs e)
		{
			if (this.BeforeScroll != null) this.BeforeScroll(this, e);
		}

		/// <summary>
		/// Fires when the user scrolls the grid.
		/// </summary>
		[C1Description("AfterScroll", "Fires after the grid scrolls.")]
		public event RangeEventHandler AfterScroll;
		/// <summary>
		/// Fires when the user scrolls the grid.
		/// </summary>
		protected internal virtual void OnAfterScroll(RangeEventArgs e)
		{
			if (this.AfterScroll != null) this.AfterScroll(this, e);
		}

		/// <summary>
		/// Fires before the vertical ScrollTip is displayed.
		/// </summary>
		[C1Description("ShowScrollTip", "Fires before the vertical ScrollTip is displayed.")]
		public event RowColToolTipEventHandler ShowScrollTip;
		/// <summary>
		/// Fires before the vertical ScrollTip is displayed.
		/// </summary>
		protected internal virtual void OnShowScrollTip(ToolTipEventArgs e)
		{
			if (this.ShowScrollTip != null) this.ShowScrollTip(this, e);
		}

		/// <summary>
		/// Fires before the current cell changes (Row and Col properties).
		/// </summary>
		[C1Description("BeforeRowColChange", "Fires before the current cell changes (Row and Col properties).")]
		public event RangeEventHandler BeforeRowColChange;
		/// <summary>
		/// Fires before the current cell changes (Row and Col properties).
		/// </summary>
		protected internal virtual void OnBeforeRowColChange(RangeEventArgs e)
		{
			// Suppressed while isCellCheckChanged is set, as are AfterRowColChange, SelChange and
			// the Sel events.
			if (this.BeforeRowColChange != null && !this.isCellCheckChanged) this.BeforeRowColChange(this, e);
		}

		/// <summary>
		/// Fires after the current cell changes (Row and Col properties).
		/// </summary>
		[C1Description("AfterRowColChange", "Fires after the current cell changes (Row and Col properties).")]
		public event RangeEventHandler AfterRowColChange;
		/// <summary>
		/// Fires after the current cell changes (Row and Col properties).
		/// </summary>
		protected internal virtual void OnAfterRowColChange(RangeEventArgs e)
		{
			if (this.AfterRowColChange != null && !this.isCellCheckChanged) this.AfterRowColChange(this, e);
		}

		/// <summary>
		/// Fires before the selection changes (Row, Col, RowSel, ColSel properties).
		/// </summary>
		[C1Description("BeforeSelChange", "Fires before the selection changes (Row, Col, RowSel, ColSel properties).")]
		public event RangeEventHandler BeforeSelChange;
		/// <summary>
		/// Fires before the selection changes (Row, Col, RowSel, ColSel properties).
		/// </summary>
		protected internal virtual void OnBeforeSelChange(RangeEventArgs e)
		{
			// Selection is captured before the handlers run, so IsMarqueeActive ends true only if
			// a BeforeSelChange handler moved Selection. While isCellCheckChanged is set no
			// handler runs, so the flag ends false.
			int col = this.Selection.c1, col2 = this.Selection.c2;
			int row = this.Selection.r1, row2 = this.Selection.r2;

			if (this.BeforeSelChange != null && !this.isCellCheckChanged) this.BeforeSelChange(this, e);

			this.IsMarqueeActive = false;
			if (col != this.Selection.c1 ||
				col2 != this.Selection.c2 ||
				row != this.Selection.r1 ||
				row2 != this.Selection.r2)
			{
				this.IsMarqueeActive = true;
			}
		}

		/// <summary>
		/// Fires after the selection changes (Row, Col, RowSel, ColSel properties).
		/// </summary>
		[C1Description("AfterSelChange", "Fires after the selection changes (Row, Col, RowSel, ColSel properties).")]
		public event RangeEventHandler AfterSelChange;
		/// <summary>
		/// Fires after the selection changes (Row, Col, RowSel, ColSel properties).
		/// </summary>
		protected internal virtual void OnAfterSelChange(RangeEventArgs e)
		{
			// Captured before ApplyRowDetailCollapse as well as the handlers, so a Selection
			// change caused by either one sets IsGroupingActive.
			int col = this.Selection.c1, col2 = this.Selection.c2;
			int row = this.Selection.r1, row2 = this.Selection.r2;

			this.ApplyRowDetailCollapse(e.OldRange, e.NewRange);

			if (this.AfterSelChange != null && !this.isCellCheckChanged) this.AfterSelChange(this, e);

			this.IsGroupingActive = false;
			if (col != this.Selection.c1 ||
				col2 != this.Selection.c2 ||
				row != this.Selection.r1 ||
				row2 != this.Selection.r2)
			{
				this.IsGroupingActive = true;
			}
		}

		void ApplyRowDetailCollapse(CellRange oldRange, CellRange newRange)
		{
			if (this.rowDetailProvider != null && this.rowDetailsMode == RowDetailsVisibilityMode.VisibleWhenSelected)
			{
				// BeginUpdate and EndUpdate batch all the toggles into one update.
				this.BeginUpdate();
				// This acts only in VisibleWhenSelected mode with a detail provider. The old range
				// is collapsed before the new one is expanded, so a row in both ranges ends
				// expanded.
				this.SetRowDetailsCollapsed(oldRange, true);
				this.SetRowDetailsCollapsed(newRange, false);
				this.EndUpdate();
			}
		}

		void SetRowDetailsCollapsed(CellRange range, bool collapsed)
		{
			RowCollection rows = this.Rows;
			if (rows == null)
				return;

			// The range is walked inclusively from TopRow to BottomRow. When BottomRow is below
			// TopRow the loop does nothing.
			for (int r = range.TopRow; r <= range.BottomRow; r++)
			{
				// Fixed rows and indexes past the end are skipped. For example, with Fixed 1 and
				// rows 0..3, only rows 1..3 are touched.
				if (r < this.Rows.Fixed || r >= this.Rows.Count)
					continue;

				Row row = rows[r];
				if (row == null)
					continue;

				RowWithDetails detailsRow = row as RowWithDetails;
				if (detailsRow == null)
					detailsRow = (row as DetailRow)?.Parent;

				if (detailsRow != null)
					detailsRow.Collapsed = collapsed;
			}
		}

		/// <summary>
		/// Fires after the current cell changes (Row and Col properties).
		/// </summary>
		[C1Description("RowColChange", "Fires after the current cell changes (Row and Col properties).")]
		public event EventHandler RowColChange;
		/// <summary>
		/// Fires after the current cell changes (Row and Col properties).
		/// </summary>
		protected internal virtual void OnRowColChange(EventArgs e)
		{
			// Same pattern: IsFilterVisible ends true only if a RowColChange handler moved
			// Selection.
			int col = this.Selection.c1, col2 = this.Selection.c2;
			int row = this.Selection.r1, row2 = this.Selection.r2;

			if (this.RowColChange != null && !this.isCellCheckChanged) this.RowColChange(this, e);

			this.IsFilterVisible = false;
			if (col != this.Selection.c1 ||
				col2 != this.Selection.c2 ||
				row != this.Selection.r1 ||
				row2 != this.Selection.r2)
			{
				this.IsFilterVisible = true;
			}
		}

		/// <summary>
		/// Fires after the selection changes (Row, Col, RowSel, ColSel properties).
		/// </summary>
		[C1Description("SelChange", "Fires after the selection changes (Row, Col, RowSel, ColSel properties).")]
		public event EventHandler SelChange;
		/// <summary>
		/// Fires after the selection changes (Row, Col, RowSel, ColSel properties).
		/// </summary>
		protected internal virtual void OnSelChange(EventArgs e)
		{
			if (this.SelChange != null && !this.isCellCheckChanged) this.SelChange(this, e);

			// Row and Col are read after the SelChange handlers, so a move made by a handler is
			// what reaches accessibleProviderValue.
			if (accessibleProviderValue != null)
			{
				accessibleProviderValue.g(Row, Col);
				accessibleProviderValue.h();
			}
		}

		/// <summary>
		/// Fires before the current cell changes (Row and Col properties).
		/// </summary>
		[C1Description("LeaveCell", "Fires before the current cell changes (Row and Col properties).")]
		public event EventHandler LeaveCell;
		/// <summary>
		/// Fires before the current cell changes (Row and Col properties).
		/// </summary>
		protected internal virtual void OnLeaveCell(EventArgs e)
		{
			// LeaveCell, unlike the RowCol and Sel events, fires even while isCellCheckChanged is
			// set. IsTooltipVisible ends true only if a handler moved Selection.
			int col = this.Selection.c1, col2 = this.Selection.c2;
			int row = this.Selection.r1, row2 = this.Selection.r2;

			if (this.LeaveCell != null) this.LeaveCell(this, e);

			this.IsTooltipVisible = false;
			if (col != this.Selection.c1 ||
				col2 != this.Selection.c2 ||
				row != this.Selection.r1 ||
				row2 != this.Selection.r2)
			{
				this.IsTooltipVisible = true;
			}
		}

		/// <summary>
		/// Fires after the current cell changes (Row and Col properties).
		/// </summary>
		[C1Description("EnterCell", "Fires after the current cell changes (Row and Col properties).")]
		public event EventHandler EnterCell;
		/// <summary>
		/// Fires after the current cell changes (Row and Col properties).
		/// </summary>
		protected internal virtual void OnEnterCell(EventArgs e)
		{
			// EnterCell also ignores isCellCheckChanged. IsHoverTracking ends true only if a
			// handler moved Selection.
			int col = this.Selection.c1, col2 = this.Selection.c2;
			int row = this.Selection.r1, row2 = this.Selection.r2;

			if (this.EnterCell != null) this.EnterCell(this, e);

			this.IsHoverTracking = false;
			if (col != this.Selection.c1 ||
				col2 != this.Selection.c2 ||
				row != this.Selection.r1 ||
				row2 != this.Selection.r2)
			{
				this.IsHoverTracking = true;
			}
		}

		/// <summary>
		/// Fires after an editable cell is selected.
		/// </summary>
		[C1Description("BeforeEdit", "Fires after an editable cell is selected.")]
		public event RowColEventHandler BeforeEdit;
		/// <summary>
		/// Fires after an editable cell is selected.
		/// </summary>
		protected internal virtual void OnBeforeEdit(RowColEventArgs e)
		{
			// IsFrozen is true only while BeforeEdit handlers run.
			this.IsFrozen = true;
			if (this.BeforeEdit != null) this.BeforeEdit(this, e);
			this.IsFrozen = false;
		}

		/// <summary>
		/// Fires before the control enters edit mode.
		/// </summary>
		[C1Description("StartEdit", "Fires before the control enters edit mode.")]
		public event RowColEventHandler StartEdit;
		/// <summary>
		/// Fires before the control enters edit mode.
		/// </summary>
		protected internal virtual void OnStartEdit(RowColEventArgs e)
		{
			if (this.StartEdit != null) this.StartEdit(this, e);
		}

		/// <summary>
		/// Fires after a cell has been edited.
		/// </summary>
		[C1Description("AfterEdit", "Fires after a cell has been edited.")]
		public event RowColEventHandler AfterEdit;
		/// <summary>
		/// Fires after a cell has been edited.
		/// </summary>
		protected internal virtual void OnAfterEdit(RowColEventArgs e)
		{
			if (this.AfterEdit != null) this.AfterEdit(this, e);
		}

		/// <summary>
		/// Fires after the control leaves edit mode.
		/// </summary>
		[C1Description("LeaveEdit", "Fires after the control leaves edit mode.")]
		public event RowColEventHandler LeaveEdit;
		/// <summary>
		/// Fires after the control leaves edit mode.
		/// </summary>
		protected internal virtual void OnLeaveEdit(RowColEventArgs e)
		{
			// The editor error is cleared before the LeaveEdit handlers run, so they see no
			// pending failure.
			this.ClearEditorError(e.Row, e.Col);
			if (this.LeaveEdit != null) this.LeaveEdit(this, e);
		}

		/// <summary>
		/// Fires after the user clicks a cell button.
		/// </summary>
		[C1Description("CellButtonClick", "Fires after the user clicks a cell button.")]
		public event RowColEventHandler CellButtonClick;
		/// <summary>
		/// Fires after the user clicks a cell button.
		/// </summary>
		protected internal virtual void OnCellButtonClick(RowColEventArgs e)
		{
			if (this.CellButtonClick != null) this.CellButtonClick(this, e);
		}

		/// <summary>
		/// Fires after a cell editor has been initialized by the grid, to allow additional
		/// custom initialization.
		/// </summary>
		[C1Description("SetupEditor", "Fires after a cell editor has been initialized by the grid, to allow additional custom initialization.")]
		public event RowColEventHandler SetupEditor;
		/// <summary>
		/// Fires after a cell editor has been initialized by the grid, to allow additional
		/// custom initialization.
		/// </summary>
		protected internal virtual void OnSetupEditor(RowColEventArgs e)
		{
			if (this.SetupEditor != null) this.SetupEditor(this, e);
		}

		/// <summary>
		/// Fires before the control exits cell edit mode, while the editor is
		/// still active.
		/// </summary>
		[C1Description("ValidateEdit", "Fires before the control exits cell edit mode, while the editor is still active.")]
		public event ValidateEditEventHandler ValidateEdit;
		/// <summary>
		/// Fires before the control exits cell edit mode, while the editor is
		/// still active.
		/// </summary>
		protected internal virtual void OnValidateEdit(ValidateEditEventArgs e)
		{
			// ValidateEdit handlers run only when validatingEdit is set. LeaveEdit follows unless
			// e.Cancel ends true, so a handler that cancels keeps the editor active.
			if (this.validatingEdit && this.ValidateEdit != null) this.ValidateEdit(this, e);
			if (!e.Cancel) this.OnLeaveEdit(new RowColEventArgs(e.Row, e.Col));
		}

		/// <summary>
		/// Fires after a checkbox in a cell is checked or unchecked by the user.
		/// </summary>
		[C1Description("CellChecked", "Fires after a checkbox in a cell is checked or unchecked by the user.")]
		public event RowColEventHandler CellChecked;
		/// <summary>
		/// Fires after a checkbox in a cell is checked or unchecked by the user.
		/// </summary>
		protected internal virtual void OnCellChecked(RowColEventArgs e)
		{
			if (this.CellChecked != null) this.CellChecked(this, e);
		}

		/// <summary>
		/// Fires in edit mode, after the contents of the editor change.
		/// </summary>
		[C1Description("ChangeEdit", "Fires in edit mode, after the contents of the editor change.")]
		public event EventHandler ChangeEdit;
		/// <summary>
		/// Fires in edit mode, after the contents of the editor change.
		/// </summary>
		protected internal virtual void OnChangeEdit(EventArgs e)
		{
			if (this.ChangeEdit != null) this.ChangeEdit(this, e);
		}

		/// <summary>
		/// Fires in edit mode, when the dropdown portion of an editor opens.
		/// </summary>
		[C1Description("ComboDropDown", "Fires in edit mode, when the dropdown portion of an editor opens.")]
		public event RowColEventHandler ComboDropDown;
		/// <summary>
		/// Fires in edit mode, when the dropdown portion of an editor opens.
		/// </summary>
		protected internal virtual void OnComboDropDown(RowColEventArgs e)
		{
			if (this.ComboDropDown != null) this.ComboDropDown(this, e);
		}

		/// <summary>
		/// Fires in edit mode, when the dropdown portion of an editor closes.
		/// </summary>
		[C1Description("ComboCloseUp", "Fires in edit mode, when the dropdown portion of an editor closes.")]
		public event RowColEventHandler ComboCloseUp;
		/// <summary>
		/// Fires in edit mode, when the dropdown portion of an editor closes.
		/// </summary>
		protected internal virtual void OnComboCloseUp(RowColEventArgs e)
		{
			if (this.ComboCloseUp != null) this.ComboCloseUp(this, e);
		}

		/// <summary>
		/// Internal use only. Fires an error event.
		/// </summary>
		public void RaiseGridError(GridErrorEventArgs e)
		{
			// GridError is raised directly, bypassing the virtual OnGridError, so overrides of it
			// are not called on this path.
			if (this.GridError != null) this.GridError(this, e);
		}

		/// <summary>
		/// Fires in edit mode, when the user presses a key.
		/// </summary>
		[C1Description("KeyDownEdit", "Fires in edit mode, when the user presses a key.")]
		public event KeyEditEventHandler KeyDownEdit;
		/// <summary>
		/// Fires in edit mode, when the user presses a key.
		/// </summary>
		protected internal virtual void OnKeyDownEdit(KeyEditEventArgs e)
		{
			if (this.KeyDownEdit != null) this.KeyDownEdit(this, e);
		}

		/// <summary>
		/// Fires in edit mode, when the user releases a key.
		/// </summary>
		[C1Description("KeyUpEdit", "Fires in edit mode, when the user releases a key.")]
		public event KeyEditEventHandler KeyUpEdit;
		/// <summary>
		/// Fires in edit mode, when the user releases a key.
		/// </summary>
		protected internal virtual void OnKeyUpEdit(KeyEditEventArgs e)
		{
			if (this.KeyUpEdit != null) this.KeyUpEdit(this, e);
			if (this.AccessibilityHelperRef != null) this.AccessibilityHelperRef.pc = false;
		}

		/// <summary>
		/// Fires in edit mode, when the user presses a character key. 
		/// </summary>
		[C1Description("KeyPressEdit", "Fires in edit mode, when the user presses a character key.")]
		public event KeyPressEditEventHandler KeyPressEdit;
		/// <summary>
		/// Fires in edit mode, when the user presses a character key.
		/// </summary>
		protected internal virtual void OnKeyPressEdit(KeyPressEditEventArgs e)
		{
			if (this.KeyPressEdit != null) this.KeyPressEdit(this, e);
		}

		/// <summary>
		/// Fires after the contents of a cell have changed.
		/// </summary>
		[C1Description("CellChanged", "Fires after the contents of a cell have changed.")]
		public event RowColEventHandler CellChanged;
		/// <summary>
		/// Fires after the contents of a cell have changed.
		/// </summary>
		protected internal virtual void OnCellChanged(RowColEventArgs e)
		{
			// For columns without ch_, the row is evaluated before the CellChanged handlers run.
			if (!this.Cols[e.Col].ch_)
			{
				dataBinder.bh_.Evaluate(e.Row);
			}
			if (this.CellChanged != null) this.CellChanged(this, e);
		}

		/// <summary>
		/// Fires after any data source change notifications.
		/// </summary>
		[C1Description("AfterDataRefresh", "Fires after any data source change notifications.")]
		public event ListChangedEventHandler AfterDataRefresh;
		/// <summary>
		/// Fires after any data source change notifications.
		/// </summary>
		protected internal virtual void OnDataRefresh(ListChangedEventArgs e)
		{
			// All internal updates run before AfterDataRefresh, so handlers see the grid after the
			// change.
			HandleListChanged(e);
			RaiseDataChanged(e);
			dataBinder.bh_.c(e);
			CoreGrid.r();
			if (this.AfterDataRefresh != null) this.AfterDataRefresh(this, e);
		}

		/// <summary>
		/// Fires after the data source reports an error condition.
		/// </summary>
		[C1Description("GridError", "Fires after the data source reports an error condition.")]
		public event GridErrorEventHandler GridError;
		/// <summary>
		/// Fires after the data source reports an error condition.
		/// </summary>
		protected internal virtual void OnGridError(GridErrorEventArgs e)
		{
			if (this.GridError != null) this.GridError(this, e);
		}

		/// <summary>
		/// Fires when the grid needs to retrieve data for an unbound cell.
		/// </summary>
		[C1Description("GetUnboundValue", "Fires when the grid needs to retrieve data for an unbound cell.")]
		public event UnboundValueEventHandler GetUnboundValue;
		/// <summary>
		/// Fires when the grid needs to retrieve data for an unbound cell.
		/// </summary>
		protected internal virtual void OnGetUnboundValue(UnboundValueEventArgs e)
		{
			// For ch_ columns, and only when bh_.b_ is set, the grid fills e.Value first.
			// GetUnboundValue handlers run afterwards and may replace it.
			if (this.dataBinder.bh_.b_)
			{
				Column cd = this.Cols[e.Col];
				if (cd.ch_)
				{
					e.Value = this.dataBinder.bh_.e(e.Row, cd.Name);
				}
			}
			if (this.GetUnboundValue != null) this.GetUnboundValue(this, e);
		}

		/// <summary>
		/// Fires when the grid needs to store data in an unbound cell.
		/// </summary>
		[C1Description("SetUnboundValue", "Fires when the grid needs to store data in an unbound cell.")]
		public event UnboundValueEventHandler SetUnboundValue;
		/// <summary>
		/// Fires when the grid needs to store data in an unbound cell.
		/// </summary>
		protected internal virtual void OnSetUnboundValue(UnboundValueEventArgs e)
		{
			if (this.SetUnboundValue != null) this.SetUnboundValue(this, e);
		}

		/// <summary>
		/// Fires after a data-binding operation has finished.
		/// </summary>
		[C1Description("DataBindingComplete", "Fires after a data-binding operation has finished.")]
		public event EventHandler DataBindingComplete;
		/// <summary>
		/// Fires after a data-binding operation has finished.
		/// </summary>
		protected virtual void OnDataBindingComplete(EventArgs e)
		{
			// Navigator is updated before DataBindingComplete handlers run.
			Navigator.m();
			if (this.DataBindingComplete != null) this.DataBindingComplete(this, e);
		}

		/// <summary>
		/// Fires when the value of the DataSource property changes.
		/// </summary>
		[C1Description("DataSourceChanged", "Fires when the value of the DataSource property changes.")]
		public event EventHandler DataSourceChanged;
		/// <summary>
		/// Fires when the value of the DataSource property changes.
		/// </summary>
		protected virtual void OnDataSourceChanged(EventArgs e)
		{
			((BoundDataView)dataBinder.bh_).b();
			// Raised after the bound view has been updated.
			if (this.DataSourceChanged != null) this.DataSourceChanged(this, e);
		}

		/// <summary>
		/// Fires when the value of the DataMember property changes.
		/// </summary>
		[C1Description("DataMemberChanged", "Fires when the value of the DataMember property changes.")]
		public event EventHandler DataMemberChanged;
		/// <summary>
		/// Fires when the value of the DataMember property changes.
		/// </summary>
		protected virtual void OnDataMemberChanged(EventArgs e)
		{
			// The bound data is updated before DataMemberChanged handlers run.
			dataBinder.bh_.c();
			if (this.DataMemberChanged != null) this.DataMemberChanged(this, e);
		}

		/// <summary>
		/// Fires before a node row is collapsed or expanded.
		/// </summary>
		[C1Description("BeforeCollapse", "Fires before a node row is collapsed or expanded.")]
		public event RowColEventHandler BeforeCollapse;
		/// <summary>
		/// Fires before a node row is collapsed or expanded.
		/// </summary>
		protected internal virtual void OnBeforeCollapse(RowColEventArgs e)
		{
			if (this.BeforeCollapse != null) this.BeforeCollapse(this, e);
		}

		/// <summary>
		/// Fires after a node row is collapsed or expanded.
		/// </summary>
		[C1Description("AfterCollapse", "Fires after a node row is collapsed or expanded.")]
		public event RowColEventHandler AfterCollapse;
		/// <summary>
		/// Fires after a node row is collapsed or expanded.
		/// </summary>
		protected internal virtual void OnAfterCollapse(RowColEventArgs e)
		{
			if (this.AfterCollapse != null) this.AfterCollapse(this, e);
		}

		/// <summary>
		/// Fires before the grid draws a cell, when the DrawMode property is set to OwnerDraw.
		/// </summary>
		[C1Description("OwnerDrawCell", "Fires before the grid draws a cell, when the DrawMode property is set to OwnerDraw.")]
		public event OwnerDrawCellEventHandler OwnerDrawCell;
		/// <summary>
		/// Fires before the grid draws a cell, when the DrawMode property is set to OwnerDraw.
		/// </summary>
		protected internal virtual void OnOwnerDrawCell(OwnerDrawCellEventArgs e)
		{
			if (this.OwnerDrawCell != null) this.OwnerDrawCell(this, e);
		}

		/// <summary>
		/// Internal use only. Fires the OwnerDrawCell event.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RiseOwnerDrawCell(OwnerDrawCellEventArgs e)
		{
			// This goes through the virtual OnOwnerDrawCell, so derived overrides still apply.
			OnOwnerDrawCell(e);
		}

		/// <summary>
		/// Fires before the grid draws a tree outline button, when the DrawMode property is set to OwnerDraw.
		/// </summary>
		[C1Description("OwnerDrawOutlineButton", "Fires before the grid draws a tree outline button, when the DrawMode property is set to OwnerDraw.")]
		public event EventHandler<OwnerDrawOutlineButtonEventArgs> OwnerDrawOutlineButton;
		/// <summary>
		/// Fires before the grid draws a tree outline button, when the DrawMode property is set to OwnerDraw.
		/// </summary>
		protected virtual void OnOwnerDrawOutlineButton(OwnerDrawOutlineButtonEventArgs e)
		{
			if (this.OwnerDrawOutlineButton != null) this.OwnerDrawOutlineButton(this, e);
		}

		/// <summary>
		/// Fires while the control is being printed to provide control over page breaks.
		/// </summary>
		[C1Description("BeforePageBreak", "Fires while the control is being printed to provide control over page breaks.")]
		public event RowColEventHandler BeforePageBreak;
		/// <summary>
		/// Fires while the control is being printed to provide control over page breaks.
		/// </summary>
		protected internal virtual void OnBeforePageBreak(RowColEventArgs e)
		{
			if (this.BeforePageBreak != null) this.BeforePageBreak(this, e);
		}

		/// <summary>
		/// Fires before the grid starts printing.
		/// </summary>
		[C1Description("BeginPrint", "Fires before the grid starts printing.")]
		public event PrintEventHandler BeginPrint;
		/// <summary>
		/// Fires before the grid starts printing.
		/// </summary>
		protected internal virtual void OnBeginPrint(PrintEventArgs e)
		{
			if (this.BeginPrint != null) this.BeginPrint(this, e);
		}

		/// <summary>
		/// Fires after the grid finishes printing.
		/// </summary>
		[C1Description("EndPrint", "Fires after the grid finishes printing.")]
		public event PrintEventHandler EndPrint;
		/// <summary>
		/// Fires after the grid finishes printing.
		/// </summary>
		protected internal virtual void OnEndPrint(PrintEventArgs e)
		{
			if (this.EndPrint != null) this.EndPrint(this, e);
		}

		/// <summary>
		/// Fires after the grid finishes printing a page.
		/// </summary>
		[C1Description("PrintPage", "Fires after the grid finishes printing a page.")]
		public event PrintPageEventHandler PrintPage;
		/// <summary>
		/// Fires after the grid finishes printing a page.
		/// </summary>
		protected internal virtual void OnPrintPage(PrintPageEventArgs e)
		{
			if (this.PrintPage != null) this.PrintPage(this, e);
		}

		/// <summary>
		/// Fires before the grid starts an automatic OLE drag operation.
		/// </summary>
		[C1Description("StartDrag", "Fires before the grid starts an automatic OLE drag operation.")]
		public event DragEventHandler StartDrag;
		/// <summary>
		/// Fires before the grid starts an automatic OLE drag operation.
		/// </summary>
		protected internal virtual void OnStartDrag(DragEventArgs e)
		{
			if (this.StartDrag != null) this.StartDrag(this, e);
		}

		/// <summary>
		/// Fires before a new row is added by the user.
		/// </summary>
		[C1Description("BeforeAddRow", "Fires before a new row is added by the user.")]
		public event RowColEventHandler BeforeAddRow;
		/// <summary>
		/// Fires before a new row is added by the user.
		/// </summary>
		protected internal virtual void OnBeforeAddRow(RowColEventArgs e)
		{
			if (this.BeforeAddRow != null) this.BeforeAddRow(this, e);
		}

		/// <summary>
		/// Fires after a new row is added by the user.
		/// </summary>
		[C1Description("AfterAddRow", "Fires after a new row is added by the user.")]
		public event RowColEventHandler AfterAddRow;
		/// <summary>
		/// Fires after a new row is added by the user.
		/// </summary>
		protected internal virtual void OnAfterAddRow(RowColEventArgs e)
		{
			if (this.AfterAddRow != null) this.AfterAddRow(this, e);
		}

		/// <summary>
		/// Fires when the cursor leaves the new row without making any changes to it.
		/// </summary>
		[C1Description("CancelAddRow", "Fires when the cursor leaves the new row without making any changes to it.")]
		public event RowColEventHandler CancelAddRow;
		/// <summary>
		/// Fires when the cursor leaves the new row without making any changes to it.
		/// </summary>
		protected internal virtual void OnCancelAddRow(RowColEventArgs e)
		{
			if (this.CancelAddRow != null) this.CancelAddRow(this, e);
		}

		/// <summary>
		/// Fires before a row is deleted by the user.
		/// </summary>
		[C1Description("BeforeDeleteRow", "Fires before a row is deleted by the user.")]
		public event RowColEventHandler BeforeDeleteRow;
		/// <summary>
		/// Fires before a row is deleted by the user.
		/// </summary>
		protected internal virtual void OnBeforeDeleteRow(RowColEventArgs e)
		{
			if (this.BeforeDeleteRow != null) this.BeforeDeleteRow(this, e);
		}

		/// <summary>
		/// Fires after one or more rows are deleted by the user.
		/// </summary>
		[C1Description("AfterDeleteRow", "Fires after one or more rows are deleted by the user.")]
		public event RowColEventHandler AfterDeleteRow;
		/// <summary>
		/// Fires after one or more rows are deleted by the user.
		/// </summary>
		protected internal virtual void OnAfterDeleteRow(RowColEventArgs e)
		{
			if (this.AfterDeleteRow != null) this.AfterDeleteRow(this, e);
		}

		/// <summary>
		/// Fires when ShowErrors is true and the control needs error information for a cell.
		/// </summary>
		[C1Description("GetCellErrorInfo", "Fires when ShowErrors is true and the control needs error information for a cell.")]
		public event GetErrorInfoEventHandler GetCellErrorInfo;
		/// <summary>
		/// Fires when ShowErrors is true and the control needs error information for a cell.
		/// </summary>
		protected internal virtual void OnGetCellErrorInfo(GetErrorInfoEventArgs e)
		{
			if (this.GetCellErrorInfo != null) this.GetCellErrorInfo(this, e);
		}

		/// <summary>
		/// Fires when ShowErrors is true and the control needs error information for a row.
		/// </summary>
		[C1Description("GetRowErrorInfo", "Fires when ShowErrors is true and the control needs error information for a row.")]
		public event GetErrorInfoEventHandler GetRowErrorInfo;
		/// <summary>
		/// Fires when ShowErrors is true and the control needs error information for a row.
		/// </summary>
		protected internal virtual void OnGetRowErrorInfo(GetErrorInfoEventArgs e)
		{
			if (this.GetRowErrorInfo != null) this.GetRowErrorInfo(this, e);
		}


		/// <summary>
		/// Fires when ShowErrors is set to true and the editor validation failed.
		/// </summary>
		[C1Description("GetEditorErrorInfo", "Fires when ShowErrors is set to true and the editor validation failed.")]
		public event EventHandler<GetErrorInfoEventArgs> GetEditorErrorInfo;
		protected internal virtual void OnGetEditorErrorInfo(GetErrorInfoEventArgs e)
		{
			if (this.GetEditorErrorInfo != null) this.GetEditorErrorInfo(this, e);
		}		

		/// <summary>
		/// Fires before a subtotal row is added to the grid.
		/// </summary>
		[C1Description("BeforeSubtotal", "Fires before a subtotal row is added to the grid.")]
		public event SubtotalEventHandler BeforeSubtotal;
		/// <summary>
		/// Fires before a subtotal row is added to the grid.
		/// </summary>
		protected internal void OnBeforeSubtotal(SubtotalEventArgs e)
		{
			// This method is not virtual, so the BeforeSubtotal and AfterSubtotal events are the
			// only hooks.
			if (this.BeforeSubtotal != null) this.BeforeSubtotal(this, e);
		}

		/// <summary>
		/// Fires after a subtotal row has been added to the grid.
		/// </summary>
		[C1Description("AfterSubtotal", "Fires after a subtotal row has been added to the grid.")]
		public event SubtotalEventHandler AfterSubtotal;
		/// <summary>
		/// Fires after a subtotal row has been added to the grid.
		/// </summary>
		protected internal void OnAfterSubtotal(SubtotalEventArgs e)
		{
			if (this.AfterSubtotal != null) this.AfterSubtotal(this, e);
		}

		/// <summary>
		/// Fires before creating value editor of condition filter.
		/// </summary>
		[C1Description("CustomizeFilterEditor", "Fires before creating value editor of condition filter.")]
		public event CustomizeFilterEditorEventHandler CustomizeFilterEditor;
		protected virtual void OnCustomizeFilterEditor(CustomizeFilterEditorEventArgs e)
		{
			if (this.CustomizeFilterEditor != null) this.CustomizeFilterEditor(this, e);
		}
		internal void RaiseCustomizeFilterEditor(CustomizeFilterEditorEventArgs a)
		{
			this.OnCustomizeFilterEditor(a);
		}

		/// <summary>
		/// Fires before the column filters are applied to the grid.
		/// </summary>
		[C1Description("BeforeFilter", "Fires before the column filters are applied to the grid.")]
		public event CancelEventHandler BeforeFilter;
		/// <summary>
		/// Fires before the column filters are applied to the grid.
		/// </summary>
		protected virtual void OnBeforeFilter(CancelEventArgs e)
		{
			if (this.BeforeFilter != null) this.BeforeFilter(this, e);
		}

		/// <summary>
		/// Fires after the column filters have been applied to the grid.
		/// </summary>
		[C1Description("AfterFilter", "Fires after the column filters have been applied to the grid.")]
		public event EventHandler AfterFilter;
		/// <summary>
		/// Fires after the column filters have been applied to the grid.
		/// </summary>
		protected virtual void OnAfterFilter(EventArgs e)
		{
			// Runs after filtering and before AfterFilter handlers.
			dataBinder.bh_.b();
			if (this.AfterFilter != null) this.AfterFilter(this, e);
		}

		/// <summary>
		/// Fires before the search operation.
		/// </summary>
		[C1Description("SearchApplying", "Fires before the search operation.")]
		public event EventHandler<SearchApplyingEventArgs> SearchApplying;
		protected virtual void OnSearchApplying(SearchApplyingEventArgs e)
		{
			if (this.SearchApplying != null) this.SearchApplying(this, e);
		}

		/// <summary>
		/// Fires after the search operation.
		/// </summary>
		[C1Description("SearchApplied", "Fires after the search operation.")]
		public event EventHandler<SearchAppliedEventArgs> SearchApplied;
		protected virtual void OnSearchApplied(SearchAppliedEventArgs e)
		{
			if (this.SearchApplied != null) this.SearchApplied(this, e);
		}

		/// <summary>
		/// Fires before the column context menu opens.
		/// </summary>
		[C1Description("ColumnContextMenuOpening", "Fires before the column context menu opens.")]
		public event EventHandler<ColumnContextMenuOpeningEventArgs> ColumnContextMenuOpening;
		protected virtual void OnColumnContextMenuOpening(ColumnContextMenuOpeningEventArgs e)
		{
			if (ColumnContextMenuOpening != null) this.ColumnContextMenuOpening(this, e);
		}

		/// <summary>
		/// Fires after the column context menu opens.
		/// </summary>
		[C1Description("ColumnContextMenuOpened", "Fires after the column context menu opens.")]
		public event EventHandler<ColumnContextMenuOpenedEventArgs> ColumnContextMenuOpened;
		protected virtual void OnColumnContextMenuOpened(ColumnContextMenuOpenedEventArgs e)
		{
			if (ColumnContextMenuOpened != null) this.ColumnContextMenuOpened(this, e);
		}

		/// <summary>
		/// Fires before the column picker window opens.
		/// </summary>
		[C1Description("ColumnPickerShowing", "Fires before the column picker window opens.")]
		public event EventHandler<ColumnPickerShowingArgs> ColumnPickerShowing;
		protected virtual void OnColumnPickerShowing(ColumnPickerShowingArgs e)
		{
			if (this.ColumnPickerShowing != null) this.ColumnPickerShowing(this, e);
		}

		/// <summary>
		/// Fires after the column picker window opens.
		/// </summary>
		[C1Description("ColumnPickerShown", "Fires after the column picker window opens.")]
		public event EventHandler<ColumnPickerShownArgs> ColumnPickerShown;
		protected virtual void OnColumnPickerShown(ColumnPickerShownArgs e)
		{
			if (this.ColumnPickerShown != null) this.ColumnPickerShown(this, e);
		}

		/// <summary>
		/// Fires in edit mode, when the editor applies format.
		/// </summary>
		[C1Description("EditorFormatApplying", "Fires in edit mode, when the editor applies format.")]
		public event EventHandler<CancelEventArgs> EditorFormatApplying;
		internal virtual void RaiseEditorFormatApplying(CancelEventArgs a)
		{
			if (this.EditorFormatApplying != null) this.EditorFormatApplying(this, a);
		}
		#endregion

		#region c2. Cursors and selection methods (inc. SelectionRanges and SelectionMode)

		internal void HandleSelectionChanging()
		{
			CellRange oldRange = Selection2.aee;
			CellRange newRange = Selection2.aef;

			// Only the anchor (r1, c1) decides whether the current cell moved. A change in r2 or
			// c2 alone counts as an extent change and raises only the selection events.
			bool cellChanged = ((oldRange.r1 != newRange.r1) || (oldRange.c1 != newRange.c1));
			bool extentChanged = ((oldRange.r2 != newRange.r2) || (oldRange.c2 != newRange.c2));

			// Rows.adr or Cols.adr force an extent change. The flags stay set here and are cleared
			// only in HandleSelectionChanged, so both passes treat the same move alike.
			if (Rows.adr || Cols.adr)
				extentChanged = true;

			Selection2.aeg = false;

			if (cellChanged)
			{
				// LeaveCell fires before BeforeRowColChange and is not undone if that event is
				// then cancelled.
				this.OnLeaveCell(EventArgs.Empty);
				RangeEventArgs re = new RangeEventArgs(oldRange, newRange);
				this.OnBeforeRowColChange(re);
				Selection2.aeg = re.Cancel;

				// Row validation runs only when the row itself changes and the old row is a real
				// index (r1 > -1). Moving between columns of one row skips it, and so does a
				// cancelled BeforeRowColChange.
				if (!re.Cancel && oldRange.r1 != newRange.r1 && oldRange.r1 > -1)
				{
					RowColEventArgs e = new RowColEventArgs(oldRange.r1, oldRange.c1);
					this.OnRowValidating(e);
					// This is reached only when BeforeRowColChange was not cancelled, so aeg now
					// holds only the validation outcome. RowValidated follows only if validation
					// passed.
					Selection2.aeg = e.Cancel;
					if (!e.Cancel)
						this.OnRowValidated(e);
				}
			}
			// Once the move is cancelled, BeforeSelChange is not raised and the merged-range check
			// is skipped.
			if (Selection2.aeg)
				return;

			if (cellChanged || extentChanged)
			{
				RangeEventArgs re2 = new RangeEventArgs(oldRange, newRange);
				this.OnBeforeSelChange(re2);
				Selection2.aeg = re2.Cancel;

				BrateTra brateTra = this as BrateTra;

				if (!Selection2.aeg && brateTra != null)
				{
					// None and Default both count as merging off, for both scrollable and fixed
					// cells.
					bool mergingEnabled = (brateTra.AllowMerging != AllowMergingEnum.None) &&
						(brateTra.AllowMerging != AllowMergingEnum.Default);

					bool mergingEnabled2 = (brateTra.AllowMergingFixed != AllowMergingEnum.None) &&
						(brateTra.AllowMergingFixed != AllowMergingEnum.Default);

					if ((mergingEnabled || mergingEnabled2) && ((this.ScrollOptions & ScrollFlags.KeepMergedRangePosition) != 0))
					{
						// If the new anchor lies in a merged range of more than one cell,
						// cancelNextScroll is set so the next scroll is skipped. Normalize comes
						// first so the single-cell test does not depend on corner order.
						CellRange mergedRange = brateTra.GetMergedRange(newRange.r1, newRange.c1);
						mergedRange.Normalize();
						if (!mergedRange.IsSingleCell)
							cancelNextScroll = true;
					}
				}
			}
		}

		internal void HandleSelectionChanged()
		{
			CellRange oldRange = Selection2.aee;
			CellRange newRange = Selection2.aef;

			bool cellChanged = ((oldRange.r1 != newRange.r1) || (oldRange.c1 != newRange.c1));
			bool extentChanged = ((oldRange.r2 != newRange.r2) || (oldRange.c2 != newRange.c2));

			if (Rows.adr || Cols.adr)
			{
				// The flags are cleared here, after HandleSelectionChanging has read them for the
				// same move.
				Rows.adr = Cols.adr = false;
				extentChanged = true;
			}

			if (cellChanged)
			{
				// After a cell move the order is EnterCell, RowColChange, AfterRowColChange, then
				// SelChange and AfterSelChange below.
				this.OnEnterCell(EventArgs.Empty);
				this.OnRowColChange(EventArgs.Empty);
				this.OnAfterRowColChange(new RangeEventArgs(oldRange, newRange));

				// Refresh New Record message.
				if (!string.IsNullOrEmpty(this.NewRowWatermark) && oldRange.IsValid && newRange.IsValid)
				{
					// The last row is repainted only when the cursor crosses into or out of the
					// new row and that row is the bottom visible one.
					if ( Rows[oldRange.r1].IsNew != Rows[newRange.r1].IsNew && 
						BottomRow == Rows.Count - 1)
						this.Invalidate(Rows.Count - 1, -1);
				}
			}

			if (extentChanged || cellChanged)
			{
				BrateTraRenderer renderer = GetRenderer();
				bool tracksselection = renderer != null && renderer.TracksSelection;
				// invalidate fixed cells:
				if (this.cv_ <= 0)
				{
					// Both the old and new ranges are repainted, so the highlight leaves the old
					// headers and shows on the new ones. Fixed rows are repainted only after
					// HasScrolled or when the renderer tracks selection.
					if (this.Rows.Fixed > 0 && (this.HasScrolled || tracksselection))
					{
						this.Invalidate(GetFixedSelectionRange(oldRange, true));
						this.Invalidate(GetFixedSelectionRange(newRange, true));
					}
					// Fixed columns are repainted only while IsAutoSizing or when the renderer
					// tracks selection.
					if (this.Cols.Fixed > 0 && (this.IsAutoSizing || tracksselection))
					{
						this.Invalidate(GetFixedSelectionRange(oldRange, false));
						this.Invalidate(GetFixedSelectionRange(newRange, false));
					}
				}

				// SelChange runs before AfterSelChange, so row details are collapsed or expanded
				// only after SelChange handlers have run.
				this.OnSelChange(EventArgs.Empty);
				this.OnAfterSelChange(new RangeEventArgs(oldRange, newRange));
			}
		}
		/// <summary>
		/// The list of selection ranges. Use <see cref="SelectionMode"/> to set single vs. multiple ranges of selection. 
		/// When SelectionMode is set to MultiRange, this list will contain all the ordinary selections made by user,
		/// ctrl+clicks, plus the extended selection (the one made with shift+click, or extended wtih shift+arrows).
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Collections.Generic.IList<CellRange> SelectionRanges
		{
			get
			{
				return GetSelectionRanges(true, true);
			}
		}
		internal System.Collections.Generic.IList<CellRange> GetSelectionRangesWithoutFocus()
		{
			return GetSelectionRanges(true, false);
		}
		internal System.Collections.Generic.IList<CellRange> GetSelectionRanges(bool includes, bool alwaysCreate)
		{
			if (this.SelectionMode == SelectionModeEnum.MultiRange)
			{
				// This works on a new list, so appending the extended range below leaves the list
				// from Selection2.k() unchanged. Each range is normalized to top-left to
				// bottom-right order.
				var l = (from m in Selection2.k() select m).ToList();
				for (int i = 0; i < l.Count; i++)
				{
					CellRange cr = l[i];
					cr.Normalize();
					l[i] = cr;
				}
				if (includes && Selection2.aeh)
				{
					CellRange cr = Selection2.j();
					cr.Normalize();
					// Only the last entry is compared. An extended range equal to it is dropped,
					// but an equal range earlier in the list is still added. With an empty list it
					// is always added.
					if (l.Count == 0 || cr != l.Last()) l.Add(cr);
				}
				return l;
			}

			// Outside MultiRange, GetSelectionRangesWithoutFocus gets a one-item list with the
			// current Selection. SelectionRanges gets an empty list.
			if(!alwaysCreate)
				return new List<CellRange>() { Selection };

			return new List<CellRange>();
		}
		internal System.Collections.Generic.IList<CellRange> GetSelectionRangesRaw()
		{
			// Unlike GetSelectionRanges, this passes on what Selection2.k() gives without copying
			// or normalizing, and leaves out the extended range.
			if (this.SelectionMode == SelectionModeEnum.MultiRange)
				return Selection2.k();
			return new List<CellRange>() { Selection2.l() };
		}

		/// <summary>
		/// Stretches range a across the fixed header band. With b true it covers rows
		/// 0..Rows.Fixed-1 and keeps the columns. For example, Rows.Fixed 2 and a = rows 5..7, cols
		/// 3..4 gives rows 0..1, cols 3..4. With b false it covers columns 0..Cols.Fixed-1 and
		/// keeps the rows. Callers use it only when the matching Fixed count is above zero; with
		/// zero, r2 or c2 would be -1.
		/// </summary>
		CellRange GetFixedSelectionRange(CellRange a, bool b)
		{
			if (b)
			{
				a.r1 = 0;
				a.r2 = this.Rows.Fixed - 1;
			}
			else
			{
				a.c1 = 0;
				a.c2 = this.Cols.Fixed - 1;
				// exclude header area that contains checkboxes:
				if (this.SelectionMode == SelectionModeEnum.ListBox)
				{
					// For example, Rows.Fixed 1 and Rows.Count 10 give rows 1..9.
					a.r1 = this.Rows.Fixed;
					a.r2 = this.Rows.Count - 1;
				}
			}
			return a;
		}
		#endregion

		#region c3. Editing (inc. OwnerDrawn editor support)

		internal bool CanBeginEdit(int a, int b)
		{
			// BeforeEdit is raised only for cells that pass IsCellEditable, and a handler can
			// still cancel the edit.
			if (!IsCellEditable(a, b))
				return false;
			RowColEventArgs rce = new RowColEventArgs(a, b);
			this.OnBeforeEdit(rce);
			return !rce.Cancel;
		}
		internal bool IsCellEditable(int a, int b)
		{
			// Checks go from grid to column to row, and the first false ends the test.
			if (!AllowEditing || dataBinder.d(a, b))
				return false;

			Column cd = Cols[b];
			if (!cd.AllowEditing)
				return false;

			// For node rows in the Node2 state, AllowNodeCellCheck decides, and the row's own
			// AllowEditing is not consulted.
			if(AccessibilityHelperRef.e(a, b) == CellEditState.Node2 && Rows[a].IsNode)
			{
				if (!AllowNodeCellCheck)
					return false;
			}
			else if (!Rows[a].AllowEditing)
			{
				return false;
			}

			// When Model.bj_.m is set, the column named for this position must also allow editing.
			// A null name adds no check.
			if (Model.bj_.m)
			{
				string s = Model.bj_.GetFieldNameByPos(a, b);
				if(s != null)
				{
					Column c = Cols[s];
					if(!c.AllowEditing)
						return false;
				}
			}
			return true;
		}

		internal void ClearEditorError(int a, int b)
		{
			// The cell is repainted only when a failure was recorded, so repeated calls do no
			// extra work.
			if (this.editorValidationFailure != EditorValidationFailedReason.None)
			{
				this.editorValidationFailure = EditorValidationFailedReason.None;
				this.Invalidate(a, b);
			}
		}
		#endregion
	}
}
