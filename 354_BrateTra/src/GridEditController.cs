/*
 * Runs in-cell editing for a grid. It decides which editor kind a cell needs. Check boxes, boolean
 * pickers and button cells are changed or acted on directly; other cells get a reusable editor
 * control shown over the cell, and its value is committed or discarded when editing ends.
 * BeginEdit picks the kind with GetEditorKind, gets or creates a control through GetEditorControl
 * or CreateEditor, and prepares it in SetupEditor. SetupEditor wraps the control in an
 * EmbeddedEditorAdapter, passes style values through a shared static Hashtable and subscribes key,
 * text and leave handlers. EndEdit undoes this: it validates, unsubscribes, hides the control,
 * writes the value back and notifies the grid. activeEditor and embeddedEditor are the shared
 * state that marks an edit in progress, and the built-in editor controls are created lazily,
 * reused and released in Dispose.
 */
using System;
using System.Collections.Generic;
using C1.Win.BrateTra;
using System.Windows.Forms;
using System.Drawing;
using C1.Util.Win;
using System.Runtime.InteropServices;
using C1.Win.BrateTra.Util.Styles;
using System.Drawing.Design;
using System.Data;
using System.Collections;
using C1.Win.BrateTra.Util;
using System.Reflection;

#pragma warning disable 1591

    /// <summary>
    /// Holds at most one built-in editor control per kind, created on first use and reused across
    /// edits, and tracks the single cell currently being edited.
    /// </summary>
    internal class GridEditController : IDisposable
    {
		/// <summary>
		/// Set by Dispose(bool) so that the editor controls are released only on the first call.
		/// </summary>
		private bool _disposed;

		#region Disposing
		
		~GridEditController()
		{
			// Do not re-create Dispose clean-up code here.
			// Calling Dispose(false) is optimal in terms of
			// readability and maintainability.
            this.Dispose(false);
		}

		public void Dispose()
		{
			//Take yourself off the FinalizationQueue 
			// to prevent finalization code for this object
			// from executing a second time.
			Dispose(true);
            GC.SuppressFinalize(this);
		}

		// Dispose(bool disposing) executes in two distinct scenarios.
		// If disposing equals true, the method has been called directly
		// or indirectly by a user's code. Managed and unmanaged resources
		// can be disposed.
		// If disposing equals false, the method has been called by the 
		// runtime from inside the finalizer and you should not reference 
		// other objects. Only unmanaged resources can be disposed.
		protected virtual void Dispose(bool disposing)
		{
			// Check to see if Dispose has already been called.
			if(!this._disposed)
			{
				// If disposing equals true, dispose all managed 
				// and unmanaged resources.
				if(disposing)
				{
					// Dispose managed resources.
					if (this.textEditor != null)
						this.textEditor.Dispose();
					if (this.comboEditor != null)
						this.comboEditor.Dispose();
					if (this.dateEditor != null)
						this.dateEditor.Dispose();
					if (this.numericEditor != null)
						this.numericEditor.Dispose();
				}
			}
            _disposed = true;
		}


		#endregion

		#region ** fields

		internal BrateTraBase			Grid;
        	/// <summary>
        	/// The edited cell. BeginEdit sets it before any check, so it holds the last attempted
        	/// cell even when BeginEdit returns false; EndEdit and the key handlers read it.
        	/// </summary>
        	private int								m_row;
		private int 							m_col;
		/// <summary>
		/// Created once per BeginEdit and passed to the StartEdit, SetupEditor, AfterEdit and
		/// LeaveEdit notifications, so a Cancel set by a StartEdit handler is read back from this
		/// same instance.
		/// </summary>
		internal RowColEventArgs		cellArgs;
		/// <summary>
		/// Result of GetEditorKind for the edited cell; CreateEditor and ProcessCellWithoutEditor
		/// switch on it.
		/// </summary>
		internal CellEditorKind			currentKind;
		/// <summary>
		/// Cleared at the start of each EndEdit call and set when EndEdit keeps the editor open
		/// because Grid.IsValidEdit returned true.
		/// </summary>
		internal bool							showPending;
        internal EditFlags flags;
        internal GridEditorTextBox textEditor;
        internal GridEditorComboBox comboEditor;
        internal GridEditorDatePicker dateEditor;
        internal GridEditorNumericTextBox numericEditor;
        /// <summary>
        /// Non-null while an editor control is in use; BeginEdit returns false at once while it is
        /// set, so only one edit runs at a time.
        /// </summary>
        internal Control activeEditor;

        /// <summary>
        /// Set by ProcessKeyDown when a key ended the edit, so that m_editor_KeyPress swallows the
        /// character produced by that same key; reset by BeginEdit and by each KeyDown.
        /// </summary>
        internal bool keyHandled;
        /// <summary>
        /// When true, the finish-edit check in ProcessKeyDown runs from KeyUp instead of KeyDown.
        /// </summary>
        internal bool routeKeysToEditor;
        /// <summary>
        /// True only while ProcessKeyDown is inside its EndEdit call.
        /// </summary>
        internal bool inKeyCommit;
        /// <summary>
        /// The editor's own ImeMode, saved in SetupEditor and restored in EndEdit when the editor
        /// is hidden.
        /// </summary>
        private ImeMode m_lastImeMode;
        /// <summary>
        /// Adapter over activeEditor that is used for values, bounds and finish-key decisions; null
        /// whenever no editor control is shown.
        /// </summary>
        internal IC1EmbeddedEditor embeddedEditor;

		#endregion

		#region ** initialization

        internal GridEditController(BrateTraBase grid)
		{
			Grid = grid;
			flags = EditFlags.All;
		}

		#endregion

		#region ** IEditProvider

		internal Control		ActiveControl						
		{
			get {return activeEditor;}
			set 
			{
				if (value != activeEditor)
					activeEditor = value;
			}
		}

		internal int			EditRowIndex						
		{
			get {return m_row;}
		}

		internal int			EditColIndex						
		{
			get {return m_col;}
		}

        #endregion

		#region ** public methods

		/// <summary>
		/// key is '\0' for a mouse start, ' ' or '\r' from the keyboard, or a typed character that
		/// is forwarded to the editor. fClickEdit skips the AllowEditOrSelect check, p is the mouse
		/// point in grid coordinates, and bCycleEvenUnevent marks the double-click path. Returns
		/// true when an editor is shown or the cell was changed directly.
		/// </summary>
		internal bool BeginEdit(int row, int col, char key, bool fClickEdit, Point p, bool bCycleEvenUnevent)
		{
			keyHandled = false;
			if (this.activeEditor != null)
				return false;
			
			this.m_row = row;
			this.m_col = col;
			cellArgs = new RowColEventArgs(row, col);

			bool allowEditOrSelect = Grid.AllowEditOrSelect(row, col);
			if (!fClickEdit && !allowEditOrSelect)
			{
				activeEditor = null;
				embeddedEditor = null;
				return false;
			}
			
			currentKind = GetEditorKind(row, col);
			

			// A plain mouse press starts editing only inside the cell's button area, except on
			// check boxes; see GetButtonRect for how that area is sized.
			if (key == 0 && !bCycleEvenUnevent && currentKind != CellEditorKind.CheckBox)
			{
				Rectangle rcCell = Grid.GetCellRectDisplay(row, col);
				rcCell = ToButtonRect(rcCell);
				if (!rcCell.Contains(p))
					return false;
			}

			if (Grid.Cols[col].Width == 0)
				Grid.Invalidate(row, col);
			
			// Moves the selection to the cell unless the cell is already inside it. On a BrateTra
			// grid, a selection that already equals the merged range containing the cell is left
			// alone so that it is not collapsed.
			if (currentKind != CellEditorKind.CheckBox)
			{
				CellRange cr = Grid.Selection;
				if (!cr.Contains(row, col))
				{
					BrateTra gridImpl = Grid as BrateTra;
					if (gridImpl != null)
					{
                        var mergedRange = gridImpl.GetMergedRange(row, col, false);
						if (!mergedRange.Equals(Grid.Selection))
						{
							Grid.Select(row, col, false);
						}
					}
					else
					{
						Grid.Select(row, col, false);
					}
				}
			}

            if (!Grid.IsCellValid(row, col))
                return false;
					
			// Button editor cells are not scrolled into view.
			if (currentKind != CellEditorKind.ButtonEditor)
				Grid.ShowCell(row, col);

			// A control supplied by VirtualMode for this cell takes precedence over the built-in
			// editors.
			if (activeEditor == null)
                activeEditor = GetEditorControl(row, col);

			if (activeEditor == null)
			{
				// Without a custom control, the grid's edit handler must accept the cell first; if
				// it refuses, editing does not start.
				if (!Grid.m_edtHandler.StartEditingCell(row, col))
				{
					activeEditor = null;
					return false;
				}

				// Check boxes, boolean pickers and button cells are handled here with no editor
				// control. If the handling throws and the cell has meanwhile become invalid, false
				// is returned instead of rethrowing.
				try
				{
					if (ProcessCellWithoutEditor(key, p, bCycleEvenUnevent))
					{
						Grid.m_edtHandler.RaiseChangeCommitted(row, col);
						return true;
					}
				}catch
				{
					if (!Grid.IsCellValid(row, col))
                        return false;
                    throw;
				}
			}

			// Falls back to the built-in editor. CreateEditor leaves activeEditor null for kinds
			// it does not map, such as CheckBox, ButtonEditor or ComboBoxBool, so those end here
			// with false.
			if (activeEditor == null && !CreateEditor())
                return false;

            // Snapshots the three combo lists so that a StartEdit handler that changes any of them
            // can be detected afterwards.
            string oldComboList = Grid.ComboList;
			string oldColList = Grid.Cols[col].ComboList;
			string oldRowList = Grid.Rows[row].ComboList;
			
			Grid.RaiseStartEdit(cellArgs);
			if (cellArgs.Cancel || activeEditor == null)
			{
				activeEditor = null;
				return false;
			}

			// If a handler changed a combo list while a text box was chosen, the kind is computed
			// again and the editor replaced. For example, a column ComboList set in StartEdit
			// turns a TextBox cell into a ComboBox editor.
			if (activeEditor is GridEditorTextBox && (
				oldComboList != Grid.ComboList || 
				oldColList != Grid.Cols[col].ComboList	||
				oldRowList != Grid.Rows[row].ComboList))
			{
				currentKind = GetEditorKind(row, col);
				CreateEditor();
			}

			SetupEditor(key, p, bCycleEvenUnevent);	
			return activeEditor != null;
		}

		/// <summary>
		/// Returns true when editing is finished or there was nothing to finish, and false when the
		/// editor stays open. cancel discards the editor's value.
		/// </summary>
		internal bool EndEdit(bool cancel)
		{
			if (Grid == null || Grid.IsDisposed
                || Grid.m_edtHandler == null
                || Grid.VirtualMode == null)
				return true;

			// Guards against re-entry while the edit handler is already finishing.
			if (Grid.m_edtHandler.bNowFinishing)
				return true;

			showPending = false;
			
			if (activeEditor == null)
				return true;			

			// Read-only cells always end as cancelled, so their value is never written back.
			if (Grid.VirtualMode.IsReadOnlyCell(m_row, m_col))
			{
				cancel = true;
			}

			// The adapter's validity result goes to Grid.IsValidEdit. When that returns true, the
			// cell is shown, showPending is set and the editor stays open.
			if (!cancel)
			{
				bool isValidEditValue = embeddedEditor != null
					? embeddedEditor.NormeRelValueIsValid()
					: true;

				if (Grid.IsValidEdit(m_row, m_col, isValidEditValue))
				{
					Grid.ShowCell(m_row, m_col);
					showPending = true;
					return false;
				}
			}
			if (activeEditor == null)
				return true;

			// Without an adapter there is no value to read, so the edit becomes a cancel.
			object newVal = null;
			if (this.embeddedEditor == null)
                cancel = true;
			else
				newVal = this.embeddedEditor.NormeRelGetValue();

			// Handlers are removed before focus returns to the grid so that the editor's Leave
			// event does not call EndEdit again.
			SubscribeNormeRelEvents(false);
			if (activeEditor != null)
			{
				activeEditor.Capture = false;
				if (activeEditor.ContainsFocus)
				{
					Grid.Focus();
					// The value is read again after focus moves, so a value these controls settle
					// on losing focus is the one committed.
					if (activeEditor is DateTimePicker || activeEditor is NumericUpDown)
						newVal = embeddedEditor.NormeRelGetValue();
				}
			}

			// If the editor still holds focus, the handlers are restored and the edit stays open.
			if (activeEditor != null && activeEditor.ContainsFocus)
			{
				SubscribeNormeRelEvents(true);
				return false;
			}

			if (activeEditor != null)
			{
				activeEditor.Visible = false;
				activeEditor.ImeMode = m_lastImeMode;
			}
			activeEditor = null;
			embeddedEditor = null;

			// The value is written only when not cancelled. A successful write raises
			// ChangeCommitted and AfterEdit; a cancel or a rejected write raises LeaveEdit
			// instead.
			if (!cancel && Grid.SetDataEdit(m_row, m_col, newVal, true))
			{
				Grid.m_edtHandler.RaiseChangeCommitted(m_row, m_col);
				Grid.OnAfterEdit(cellArgs);
			}
			else
			{
				Grid.OnLeaveEdit(cellArgs);
			}
			
			// VirtualMode can be cleared by the handlers raised above, and then EndEdit stops here
			// with false.
			if (this.Grid.VirtualMode == null)
				return false;

			this.Grid.m_edtHandler.EditingEnded(cancel);

			// When the grid is not focused and is bound to a list, the data source's pending edit
			// is ended too.
			if (!this.Grid.Focused && this.Grid.VirtualMode.IsListMember())
				this.Grid.VirtualMode.DataSource.EndCurrentEdit();

			return true;
		}

		/// <summary>
		/// Starts editing on the cursor cell only when the grid is focused and editable, the
		/// selection is valid, the cell is not fixed and EditOnRequest is off. Range selection
		/// modes, new rows and node rows are excluded.
		/// </summary>
		internal bool StartEditAtCursor()
		{
			if (!this.Grid.AllowEditing || 
				!this.Grid.Focused || 
				!this.Grid.Selection.IsValid ||
				this.Grid.IsCellFixed(this.Grid.Row, this.Grid.Col) ||
				Grid.IsEditOptionSet(EditFlags.EditOnRequest))
				return false;

			switch (this.Grid._snMode)
			{
				case VisibilityMode.CellRange:
				case VisibilityMode.Column:
				case VisibilityMode.Row:
				case VisibilityMode.Cell:
				case VisibilityMode.ListBox:
					return false; // No auto edit for range modes
				default:
					break;
			}
			int row = this.Grid.Row;
			int col = this.Grid.Col;

			if (!this.Grid.AllowEditOrSelect(row, col))
				return false;


			if (this.Grid.Rows[row].IsNew)
				return false;

			if (this.Grid.Rows[row].IsNode)
				return false;

			// Text-like kinds start with '\r', so SetupEditor selects all text; combo and date
			// kinds start with ' ', which puts the caret at the end. Neither character is
			// forwarded to the editor.
			switch (GetEditorKind(row, col))
			{
				case CellEditorKind.TextBox:
				case CellEditorKind.NumericText:
				case CellEditorKind.NNumericText:
				case CellEditorKind.ButtonLookUp:
					return BeginEdit(row, col, '\r', true, Point.Empty, false);
				case CellEditorKind.ComboBox:
				case CellEditorKind.DatePicker:
				case CellEditorKind.NDatePicker:
					return BeginEdit(row, col, ' ', true, Point.Empty, false);
				default:
					return false;
			}
		}

		internal System.Windows.Forms.Control GetEditorControl(int row, int col)
		{
			return this.Grid.VirtualMode.GetEditControl(row, col);
		}

		/// <summary>
		/// The checks run in priority order: custom control, check box, combo list, string list,
		/// enum type, numeric type, date type and bool with a true/false list; anything else is a
		/// TextBox. For example, a combo list of "..." gives ButtonEditor, "|..." gives
		/// ButtonLookUp and "A|B" gives ComboBox.
		/// </summary>
		internal CellEditorKind GetEditorKind(int row, int col)
		{
			System.Windows.Forms.Control editControl = GetEditorControl(row, col);
			if (editControl != null)
			{
				// The adapter is built only to read the control's edit style: DropDown maps to
				// ComboBox, Modal maps to ButtonEditor and any other style maps to TextBox.
				EmbeddedEditorAdapter ue = new EmbeddedEditorAdapter(editControl);
				UITypeEditorEditStyle style = ue.NormeRelGetStyle();
				switch (style)
				{
					case UITypeEditorEditStyle.DropDown:
						return CellEditorKind.ComboBox;
					case UITypeEditorEditStyle.Modal:
						return CellEditorKind.ButtonEditor;
					default:
						return CellEditorKind.TextBox;
				}
			}
			else if (this.Grid.GetCellCheck(row, col) != CheckEnum.None)
				return CellEditorKind.CheckBox;

			string sComboList = this.Grid.VirtualMode.GetComboList(row, col);
			if (sComboList != null && sComboList.Length > 0)
			{
				if (sComboList == "...")
					return CellEditorKind.ButtonEditor;
				else if (sComboList == "|...")
					return CellEditorKind.ButtonLookUp;
				else
					return CellEditorKind.ComboBox;
			}
			if (this.Grid.VirtualMode.GetStrings(row, col) != null)
			{
				return CellEditorKind.ComboBox;
			}
			Type colType = this.Grid.VirtualMode.ColumnDataType(row, col);
			if (colType != null && colType.IsEnum)
			{
				return CellEditorKind.ComboBox;
			}

			// The cell's mask falls back to the grid's EditMask. The mask only decides whether
			// date pickers are used; the numeric check below ignores it.
			string mask = this.Grid.VirtualMode.GetEditMask(row, col);
			if (string.IsNullOrEmpty(mask))
				mask = this.Grid.EditMask;

			// For numeric types with UseNumericEditor set, a bound DataColumn decides nullability
			// through AllowDBNull. Otherwise a Nullable type such as an unbound int? gets the
			// nullable editor.
			if (Types.IsNumeric(colType) && this.Grid.IsEditOptionSet(EditFlags.UseNumericEditor))
			{
					DataColumn dc = this.Grid.Cols[col].GetDataColumn();
					if (dc != null)
					{
						if (!dc.AllowDBNull)
							return CellEditorKind.NumericText;
						else
							return CellEditorKind.NNumericText;
					}
					else if (Nullable.GetUnderlyingType(colType) != null)
					{
						return CellEditorKind.NNumericText; 
					}
					else
					{
						return CellEditorKind.NumericText; 
					}
			}

			// Date pickers are used only without a mask. A DateTime column gets the plain picker
			// when the grid is list-bound or the column disallows null, and there is no DataColumn
			// or it disallows DBNull. Every other DateTime case, and every DateTime?, gets the
			// picker with a check box.
			if (string.IsNullOrEmpty(mask))
			{
				if (colType == typeof(DateTime))
				{
					Column col2 = this.Grid.Cols[col];
					DataColumn colData = col2.GetDataColumn();
					if (this.Grid.VirtualMode.IsListMember()
						|| !col2.AllowNull)
						if (colData == null || !colData.AllowDBNull)
							return CellEditorKind.DatePicker;
					return CellEditorKind.NDatePicker;
				}
                if (colType == typeof(DateTime?))
                    return CellEditorKind.NDatePicker;
			}

			if (colType == typeof(bool) && 
				!string.IsNullOrEmpty(this.Grid.VirtualMode.GetTrueFalseList(row, col)))
				return CellEditorKind.ComboBoxBool;

			return CellEditorKind.TextBox;
		}

		/// <summary>
		/// Returns the button strip on the trailing edge of the cell's content rect, one vertical
		/// scroll bar wide, or Rectangle.Empty when the content is narrower than that or under 5
		/// pixels high. For example, content at X 0 to 99 with a bar width of 17 gives X 83 to 99;
		/// right-to-left grids keep the strip at the left edge.
		/// </summary>
		internal Rectangle GetButtonRect(Rectangle rcCell, Style style)
		{
			rcCell = style.GetContentRect(rcCell);
			int	dimButton = SystemInformation.VerticalScrollBarWidth;
			if (rcCell.Width < dimButton || rcCell.Height < 5)
				return Rectangle.Empty;
			if (! Grid.IsRightToLeft)
				rcCell.X = rcCell.Right - dimButton;
			rcCell.Width = dimButton;
			return rcCell;
		}

		internal Rectangle ToButtonRect(Rectangle rcCell)
		{
			return GetButtonRect(rcCell, this.Grid.Styles.Normal.BaseStyle);
		}
		
		private Rectangle GetCellButtonRect(int row, int col)
		{
			return ToButtonRect(this.Grid.GetCellRectDisplay(row, col));
		}

		#endregion
		#region ** internal methods

        /// <summary>
        /// Moves the editor to the cell's current editor rect after a layout change. If the cell
        /// has become read-only, editing is ended through Grid.FinishEditing(true) instead.
        /// </summary>
        internal void UpdateEditorBounds()
        {
            if (embeddedEditor != null)
            {
                if (this.Grid.VirtualMode.IsReadOnlyCell(m_row, m_col))
                {
                    this.Grid.FinishEditing(true);
                    return;
                }
                Rectangle rccell = this.Grid.GetCellRectEditor(m_row, m_col);
                this.embeddedEditor.NormeRelUpdateBounds(rccell);
            }
        }

		/// <summary>
		/// Returns true only when the cell was acted on, which makes BeginEdit raise
		/// ChangeCommitted.
		/// </summary>
		private bool ProcessCellWithoutEditor(char key, Point p, bool bCycleEvenUnevent)
		{
			/* Proper values for char:
				space (in case of keyboard -> forward)
				0 (only mouse -> no forward equivalent)
				return
			*/
			switch (currentKind)
			{
				case CellEditorKind.CheckBox:
					return ProcessCheckBox(key, p, bCycleEvenUnevent);
				case CellEditorKind.ComboBoxBool:
					return ProcessComboBoxBool(key, p, bCycleEvenUnevent);
				case CellEditorKind.ButtonEditor:
				case CellEditorKind.ButtonLookUp:
					return ProcessButtonEditor(key, p, bCycleEvenUnevent);
				default:
					return false;
			}
		}
		
		/// <summary>
		/// From the keyboard, a ButtonEditor fires the button click on space or Enter. A
		/// ButtonLookUp instead gets the text editor through CreateEditor and returns false, so
		/// BeginEdit carries on with that editor. From the mouse, only presses inside the button
		/// area fire the click. On the double-click path, a ButtonLookUp press outside the button
		/// opens the text editor.
		/// </summary>
		private bool ProcessButtonEditor(char key, Point p, bool bCycleEvenUnevent)
		{
			if (key != 0)
			{
				if (currentKind == CellEditorKind.ButtonEditor)
				{
					if (key == ' ' || key == '\r')
					{
						Grid.Invalidate(m_row, m_col);
						Grid.OnCellButtonClick(cellArgs);
						Grid.OnAfterEdit(cellArgs);
						return true;
					}
					else
						return false;
				}
				CreateEditor();
				return false;
			}
			// no key, so it's mouse
			Rectangle rcCell = this.Grid.GetCellRectDisplay(m_row, m_col);
			rcCell = ToButtonRect(rcCell);
			bool bInEditorButton = rcCell.Contains(p);
			if (bCycleEvenUnevent)
			{
				if (currentKind == CellEditorKind.ButtonLookUp && !bInEditorButton)
				{
					CreateEditor();
					return false;
				}
				return false; // stationary
			}			
			if (!bInEditorButton)
				return false;
			if (!Grid.Selection.Contains(m_row, m_col))
			{
				Grid.Select(m_row, m_col, false);
			}
			Grid.Invalidate(m_row, m_col);
			Grid.OnCellButtonClick(cellArgs);
			return true;
		}

		/// <summary>
		/// Space and Enter toggle the value; a mouse start toggles only on the double-click path.
		/// </summary>
		private bool ProcessComboBoxBool(char key, Point p, bool bCycleEvenUnevent)
		{
			switch (key)
			{
				case ' ':
					break;
				case '\0':
					if (!bCycleEvenUnevent)
						return false;
					return C1Grid_ChangePickerCheckbox(m_row, m_col);
				default:
					if (key != '\r')
						return false;
					break;
			}

			return C1Grid_ChangePickerCheckbox(m_row, m_col);
		}

		/// <summary>
		/// Space and Enter toggle the box. A mouse start toggles only off the double-click path and
		/// only when the hit test reports the check box glyph. The cell is selected first unless it
		/// is fixed, already selected, in a selected row, or the point lies inside the cursor cell.
		/// </summary>
		private bool ProcessCheckBox(char key, Point p, bool bCycleEvenUnevent)
		{
			switch (key)
			{
				case ' ':
					break;
				case '\0':
					if (bCycleEvenUnevent)
						return false;
					if (this.Grid.HitTest(p.X, p.Y).Type != HitTestTypeEnum.Checkbox)
						return false;
					if (!Grid.IsCellFixed(m_row, m_col)
						&& !Grid.Selection.Contains(m_row, m_col)
						&& !Grid.Rows[m_row].Selected)
						if (!Grid.GetCellRectDisplay(this.Grid.Row, this.Grid.Col).Contains(p))
							Grid.Select(m_row, m_col, false);
					return C1Grid_ChangeCheckBox(m_row, m_col);
				default:
					if (key != '\r')
						return false;
					break;
			}
			return C1Grid_ChangeCheckBox(m_row, m_col);
		}
		
		/// <summary>
		/// The state to apply, ce, is read once for the clicked cell and then written to every
		/// target. With MultiCheck in ListBox mode on a selected row, it goes to every selected
		/// editable row with a check box in that column, bottom up. Otherwise, when the click is
		/// inside the selection, it goes to every visible check box cell in the range that differs
		/// from ce. Returns whether anything changed.
		/// </summary>
		private bool C1Grid_ChangeCheckBox(int row, int col)
		{
			CheckEnum ce = this.Grid.GetCellCheckComplex(row, col);
			if (ce == CheckEnum.None)
				return false;
			RowColEventArgs rce;
			if (Grid.IsEditOptionSet(EditFlags.MultiCheck))
			{
				bool bAnyChanged = false;
				bool bListBox = this.Grid.SelectionMode == SelectionModeEnum.ListBox;
				if (bListBox && Grid.Rows[row].Selected)
				{
					for (int i=Grid.Rows.Count-1; i>=Grid.Rows.Fixed; i--)
					{
						if (this.Grid.Cols[col].AllowEditing && this.Grid.Rows[i].AllowEditing
							&& this.Grid.Rows[i].Selected
							&& this.Grid.GetCellCheck(i, col) != CheckEnum.None)
						{
							rce = new RowColEventArgs(i, col);
							if (Grid.RaiseBeforeEdit(rce))
							{
								bAnyChanged = true;
								Grid.SetCellCheckEdit(i, col, ce);
								Grid.OnCellChecked(rce);
								Grid.OnAfterEdit(rce);
							}
						}
					}
					return bAnyChanged;
				}

				CellRange cr = this.Grid.Selection;
				// A last selected row that is the new row or a marked row is dropped unless it is
				// the cursor row. For example, with rows 3 to 7 selected, the cursor on 3 and row
				// 7 new, rows 3 to 6 are changed.
				if (cr.r2 != Grid.Row)
				{
					if (Grid.Rows[cr.r2].IsNew
						|| ((RowCol)Grid.Rows[cr.r2]).IsMarked)
					{
						cr.r2--;
					}
				}

				if (!bListBox && cr.Contains(row, col))
				{
					for (int r=cr.r2; r>=cr.r1; r--)
					{
						for (int c=cr.c1; c<=cr.c2; c++)
						{
							if (this.Grid.IsCellVisible(r, c))
							{
								CheckEnum currentCE = this.Grid.GetCellCheck(r, c);
								if (currentCE != CheckEnum.None && currentCE != ce)
								{
									rce = new RowColEventArgs(r, c);
									if (Grid.RaiseBeforeEdit(rce, ce))
									{
										bAnyChanged = true;
										if (Grid.IsCellValid(r, c))
										{
											//if row not valid, don't set it
											Grid.SetCellCheckEdit(r, c, ce);
											Grid.OnCellChecked(rce);
											Grid.OnAfterEdit(rce);
										}
									}
								}
							}
						}
					}
					return bAnyChanged;
				}
			}
			// In the single-cell path, true is returned once BeforeEdit allows the change, even if
			// the cell turns out invalid and is left unchanged.
			rce = new RowColEventArgs(row, col);
			if (!Grid.RaiseBeforeEdit(rce))
				return false;

			//if row not valid, don't set it
			if (Grid.IsCellValid(row, col))
			{
				this.Grid.SetCellCheckEdit(row, col, ce);
				Grid.OnCellChecked(rce);
				Grid.OnAfterEdit(rce);
			}
			return true;
		}
		
		/// <summary>
		/// A null or non-bool value counts as false, so the first toggle of such a cell writes
		/// true.
		/// </summary>
		private bool C1Grid_ChangePickerCheckbox(int row, int col)
		{
			RowColEventArgs rce = new RowColEventArgs(row, col);
			if (!Grid.RaiseBeforeEdit(rce))
				return false;

			object o = this.Grid.GetData(row, col);
			if (o == null || !(o is bool))
				o = false;

			Grid.SetDataEdit(row, col, !((bool)o), true);
			Grid.OnAfterEdit(rce);
			return true;
		}
		#endregion

		#region ** private
		/// <summary>
		/// Reuses the existing control of each kind. The nullable kinds only switch AllowNulls or
		/// ShowCheckBox, and Checked is set so the picker starts with a value. The editor stays
		/// hidden until SetupEditor shows it.
		/// </summary>
		private bool CreateEditor()
		{
			if (currentKind == CellEditorKind.None)
				return false;

			switch(currentKind)
			{
				case CellEditorKind.TextBox:
				case CellEditorKind.ButtonLookUp:
					if (this.textEditor == null)
						this.textEditor = new GridEditorTextBox(Grid);
					activeEditor					= textEditor;
					break;
				case CellEditorKind.NumericText:
				case CellEditorKind.NNumericText:
					if (numericEditor == null)
						numericEditor = new GridEditorNumericTextBox(Grid);
					numericEditor.AllowNulls = (currentKind == CellEditorKind.NNumericText);
					activeEditor					=  numericEditor;
					break;

				case CellEditorKind.ComboBox:
					if (comboEditor == null)
						comboEditor = new GridEditorComboBox(Grid);
					activeEditor					=  comboEditor;
					break;

				case CellEditorKind.DatePicker:
				case CellEditorKind.NDatePicker:
					if (this.dateEditor == null)
						this.dateEditor = new GridEditorDatePicker(Grid);
					dateEditor.ShowCheckBox = (currentKind == CellEditorKind.NDatePicker);
					dateEditor.Checked = true;
					activeEditor					= dateEditor;
					break;
			}
			if (activeEditor != null)
				activeEditor.Visible = false;
			return activeEditor != null;
		}
		
		/// <summary>
		/// Shared by every instance and cleared at each SetupEditor, so it only holds the
		/// parameters of the most recent setup.
		/// </summary>
		static Hashtable	s_ht = new Hashtable();
		/// <summary>
		/// Wraps the control, sizes and parents it, copies style parameters, initializes the value,
		/// then subscribes handlers, shows and focuses it and replays the starting key or click.
		/// OnSetupEditor runs before the handlers are attached.
		/// </summary>
		private void SetupEditor(char key, Point p, bool bCycleEvenUnevent)
		{

			embeddedEditor = new EmbeddedEditorAdapter(activeEditor);

			// important: because of layout/wrapping, get the rect again.
			Rectangle rccell = this.Grid.GetCellRectEditor(m_row, m_col);
			embeddedEditor.NormeRelUpdateBounds(rccell);

			// The editor is placed inside the grid, so its bounds and the mouse point below use
			// grid coordinates.
			activeEditor.Parent = this.Grid;

			m_lastImeMode = activeEditor.ImeMode;
			// While editing, the editor inherits the grid's IME mode; EndEdit restores the saved
			// mode.
			activeEditor.ImeMode = ImeMode.Inherit;

			this.Grid.m_edtHandler.StartEditingCell(m_row, m_col);
			object val = this.Grid[m_row, m_col];

			//if editor supports parameters pass them
			s_ht.Clear();
			SellaRex cs = Grid.GetSellaRexDisplay(m_row, m_col);
			// Style attributes are copied under the names the editor expects, such as Wrap to
			// WordWrap and Padding to Margins. Attributes the style lacks are left out.
			SetHashtableValue(cs, "DataType");
			SetHashtableValue(cs, "Font");
			SetHashtableValue(cs, "BackColor");
			SetHashtableValue(cs, "ForeColor");
			SetHashtableValue(cs, "Format");
			SetHashtableValue(cs, "Wrap", "WordWrap");
			SetHashtableValue(cs, "Padding", "Margins");

			string editMask = cs.EditMask;
			if (editMask == null || editMask.Length == 0)
				editMask = Grid.EditMask;
			if (editMask != null && editMask.Length > 0)
				s_ht["EditMask"] = editMask;

			s_ht["AcceptEscape"]   = true;
			s_ht["AcceptReturn"]   = true;
			s_ht["AcceptTab"]      = true;
			s_ht["AcceptShiftTab"] = true;
			string strData = Grid.GetDataDisplay(m_row, m_col);

			s_ht["ContentAlignment"] = cs.GetContentAlignment(Grid, strData);

			// With a mask, the editor gets the displayed string instead of the raw value, unless
			// the value is numeric and UseNumericEditor is set.
			if (s_ht.Contains("EditMask")) // if no editmask nothing changes
			{
				if (val == null || !Types.IsNumeric(val.GetType()) || !Grid.IsEditOptionSet(EditFlags.UseNumericEditor))
					val = strData;
			}
			
			embeddedEditor.NormeRelInitialize(val, s_ht);
			if (embeddedEditor == null)
                return;

			embeddedEditor.NormeRelUpdateBounds(rccell);		// recalculate, because texts could be changed

			TextBoxBase tbb;
			tbb = GetTextBox(activeEditor);

			if (tbb != null)
			{
				// A negative column MaxLength leaves the text box limit unchanged; zero or more is
				// applied.
				Column col = Grid?.Cols?[m_col];
				if (col != null)
				{
					int gridMaxLength = col.MaxLength;
					if (0 <= gridMaxLength)
					{
						tbb.MaxLength = gridMaxLength;
					}
				}
			}

			// OnSetupEditor handlers can end the edit, so the editor is checked again.
			Grid.OnSetupEditor(cellArgs);
			if (activeEditor == null)
				return;
			SubscribeNormeRelEvents(true);
			if (Grid.Capture)
				Grid.Capture = false;					// just in case 'cause the  editor will have capture
            Grid.GetSellaRexDisplay_ResetCache();
			activeEditor.Visible = true;	
			activeEditor.Focus();
			Grid.Invalidate(m_row, m_col);
			// On a double-click, the combo advances one item with wrap-around and editing is then
			// finished. For example, index 2 of 3 becomes 0, and no selection (-1) in a
			// DropDownList becomes 0.
			if (bCycleEvenUnevent && Grid.IsEditOptionSet(EditFlags.CycleOnDoubleClick) && (activeEditor is ComboBox))
			{
				// cycle handling if wanted
				ComboBox tempCombobox = activeEditor as ComboBox;
				if (tempCombobox.Items.Count > 0)
				{
					int selIndex = tempCombobox.SelectedIndex;
					if (selIndex > -1 || tempCombobox.DropDownStyle == ComboBoxStyle.DropDownList)
					{
						tempCombobox.SelectedIndex = (selIndex + 1) % tempCombobox.Items.Count;
						if (Grid.FinishEditing())
							return;
					}
				}
			}

			TextBoxBase tbbf = GetTextBox(activeEditor);
			if (tbbf != null)
			{
				if (!tbbf.Focused)
					tbbf.Focus();
				// A space start or a double-click puts the caret at the end; any other start
				// selects all text.
				if (key == ' ' || bCycleEvenUnevent)
					tbbf.Select(tbbf.Text.Length, 0);
				else
					tbbf.SelectAll();
			}
			if (activeEditor != null)
			{
				// Printable keys are replayed into the editor. When no inner text box or list is
				// found, they are sent as simulated input; otherwise they are posted as a
				// character message to that inner control. '\n' opens the drop-down.
				if (key != 0 && activeEditor.ContainsFocus)
				{										// let the edit control handle the key
					if (key > ' ')
					{
						Control c=GetFocusableControlRecursive(activeEditor);
						if (c == null)
						{
							// change case of character according to its state on which the key was pressed
							if (Win32.GetCapsLock())
								key = Char.IsUpper(key) ? Char.ToLower(key) : Char.ToUpper(key);
							Win32.SendKeyAsInput(key);
						}
						else
							Win32.PostMessageW(c, 0x102/* WM_CHAR */, key);
					}
					if (key == '\n')
						if (activeEditor is ComboBox)
							((ComboBox)activeEditor).DroppedDown = true;
						else if (activeEditor.GetType().GetProperty("DroppedDown") != null)
							SendKeys.SendWait("%{down}");
				}
				// A mouse start replays the press as native button down and up at the same point,
				// so the control reacts to the click that opened it. For a date picker with a
				// check box, presses within its first Height pixels are not replayed.
				if (key == 0 && p != Point.Empty)
				{
					if (activeEditor is DateTimePicker)
					{
						Rectangle rc = GetCellButtonRect(m_row, m_col);
						if (rc.Contains(p))
						{
							// A press in the button area but below the picker is moved up to the
							// picker's top edge so that it lands on the control.
							if (activeEditor.Location.Y + activeEditor.Height < p.Y)
								p.Y = activeEditor.Location.Y;
						}
					}

					// simulate mouse clicks on embedded native controls.
					Point p2 = activeEditor.PointToClient(this.Grid.PointToScreen(p));
					if ((activeEditor as DateTimePicker == null || !(activeEditor as DateTimePicker).ShowCheckBox || p2.X > (activeEditor as DateTimePicker).Height) && activeEditor.Bounds.Contains(p))
					{
						C1.Util.Win.Win32.PostMessage(activeEditor.Handle, 0x201/*WM_LBUTTONDOWN*/, 0, p2);
						C1.Util.Win.Win32.PostMessage(activeEditor.Handle, 0x202/*WM_LBUTTONUP*/, 0, p2);
					}
				}
			}
		}

		#region control helper methods
		/// <summary>
		/// Checks if <paramref name="control"/> has an ancestor class of which
		/// the full name matches <paramref name="fullname"/>.
		/// </summary>
		private bool HasAncestorTypeNamed(Control control, string fullname)
		{
			// Walks base types up to, but not including, Control and compares each full type name.
			for (Type type = control.GetType(); type != typeof(Control); type = type.BaseType)
			{
				if (type.ToString() == fullname)
				{
					return true;
				}
			}
			
			return false;
		}

		private TextBoxBase GetTextBox(Control control)
		{
			TextBoxBase tbb = control as TextBoxBase;
			if (tbb != null)
				return tbb;

			return null;
		}

		/// <summary>
		/// Returns the control itself when it is a text box or list. Otherwise returns the first
		/// text box or list among the active editor's native child windows, then the control itself
		/// if it derives from the named type, and otherwise null.
		/// </summary>
		private Control GetFocusableControlRecursive(Control control)
		{
			if (control is TextBoxBase || control is ListControl)
				return control;
			TextBoxBase tbb = GetTextBox(control);
			if (tbb != null)
				return tbb;
			List<IntPtr> foundCtls = new List<IntPtr>();
			// The GCHandle carries the result list through lParam to EnumChildCallback and is
			// freed in finally even if enumeration throws.
			GCHandle gcFoundCtls = GCHandle.Alloc(foundCtls);
			IntPtr ptrToFoundCtls = GCHandle.ToIntPtr(gcFoundCtls);
			try
			{
                Win32.EnumWindowProc epwProcedure = new Win32.EnumWindowProc(EnumChildCallback);
                Win32.EnumChildWindows(this.activeEditor, epwProcedure, ptrToFoundCtls);
			}
			finally
			{
				gcFoundCtls.Free();
			}

			if (foundCtls.Count > 0)
				return Control.FromHandle(foundCtls[0]);
			if (HasAncestorTypeNamed(control, "GrapeCity.Win.Editors.EditBase"))
				return control;
			return null;
		}

		/// <summary>
		/// Returning false stops the enumeration at the first text box or list child; returning
		/// true continues it.
		/// </summary>
		private bool EnumChildCallback(IntPtr hwnd, IntPtr lParam)
		{
			GCHandle gch = GCHandle.FromIntPtr(lParam);
			if (gch.Target == null)
				return false;
			List<IntPtr> foundctrls = gch.Target as List<IntPtr>;
			Control c = Control.FromHandle(hwnd);
			if (GetTextBox(c) != null || c is ListControl)
			{
				foundctrls.Add(hwnd);
				return false;
			}
			return true; // continue enumeration
		}

		private void SetHashtableValue(SellaRex cs, string name)
		{
			SetHashtableValue(cs, name, name);
		}

		/// <summary>
		/// Attributes the style lacks are skipped so the editor keeps its own defaults. A
		/// SolidBrush is sent as its colour made opaque, so a red brush with alpha 128 arrives as
		/// red with alpha 255.
		/// </summary>
		private void SetHashtableValue(SellaRex cs, string name, string psName)
		{
			object objValue = cs.BaseStyle.GetAttribute(name);
			if (objValue == null)
				return;
			if (objValue is System.Drawing.SolidBrush)
			{	// always send a color value, not a Brush value
				Color clValue = ((SolidBrush)objValue).Color;
				if (clValue.A != (Byte)255)
					clValue = Color.FromArgb((Byte)255, clValue);	// always send non-transparent colors
				objValue = clValue;
			}
			s_ht[psName] = objValue;
		}


		/// <summary>
		/// Subscribe and unsubscribe calls must stay paired on the same activeEditor, or handlers
		/// would run twice or stay attached to a hidden control.
		/// </summary>
		private void SubscribeNormeRelEvents(bool subscribe)
		{
			if (activeEditor == null)
				return;
			if (subscribe)
			{
				activeEditor.Leave			+= new EventHandler(m_editor_Leave);
				activeEditor.KeyDown		+= new System.Windows.Forms.KeyEventHandler(m_editor_KeyDown);
				activeEditor.KeyUp += new System.Windows.Forms.KeyEventHandler(m_editor_KeyUp);
				activeEditor.KeyPress		+= new KeyPressEventHandler(m_editor_KeyPress);
				activeEditor.TextChanged	+= new System.EventHandler(m_editor_TextChanged);
				return;
			}
			activeEditor.Leave			-= new EventHandler(m_editor_Leave);
			activeEditor.KeyDown		-= new System.Windows.Forms.KeyEventHandler(m_editor_KeyDown);
			activeEditor.KeyUp			-= new System.Windows.Forms.KeyEventHandler(m_editor_KeyUp);
			activeEditor.KeyPress		-= new KeyPressEventHandler(m_editor_KeyPress);
			activeEditor.TextChanged	-= new System.EventHandler(m_editor_TextChanged);
		}


		#endregion

		#region ** editor eventhandlers
		/// <summary>
		/// Moving focus away from the editor commits the edit.
		/// </summary>
		private void m_editor_Leave(object sender, EventArgs e)
		{
			EndEdit(false);
		}

		/// <summary>
		/// The adapter decides whether a key finishes the edit. Left and Right finish it only with
		/// ExitOnLeftRightKeys set, and Escape or an already handled key cancels. When EndEdit
		/// succeeds, an unhandled key goes on to the grid's key handler, for example to move the
		/// cursor, and keyHandled suppresses its KeyPress.
		/// </summary>
		private void ProcessKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			if (embeddedEditor == null)
				return;
			bool finishEdit = embeddedEditor.NormeRelKeyDownFinishEdit(e);
			Keys keyCode = e.KeyCode;
			if (keyCode == Keys.Left || keyCode == Keys.Right)
			{
				if (!Grid.IsEditOptionSet(EditFlags.ExitOnLeftRightKeys))
					finishEdit = false;
			}
			if (finishEdit)
			{
				bool cancel = e.Handled || e.KeyCode == Keys.Escape;
				inKeyCommit = activeEditor != null;
				if (EndEdit(cancel))
				{
					if (!e.Handled)
						Grid.m_keyHandler.ProcessKeyDown(e);
					e.Handled = true;
					keyHandled = true;
				}
				inKeyCommit = false;
			}
		}

		/// <summary>
		/// The grid's KeyDownEdit handlers run first and can consume the key. F2 toggles between
		/// all text selected and the caret at the end.
		/// </summary>
		private void m_editor_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			this.keyHandled = false;
			if (e.Handled)
				return;

			KeyEditEventArgs kea = new KeyEditEventArgs(m_row, m_col, e);
			this.Grid.OnKeyDownEdit(kea);
			e.Handled = kea.Handled;
			if (kea.Handled)
				return;
			if (e.KeyCode == Keys.F2)
			{
				TextBoxBase txt = GetTextBox(activeEditor);
				if (txt != null)
				{
					if (txt.SelectionStart == 0 && txt.SelectionLength == txt.TextLength)
						txt.Select(txt.TextLength, 0);
					else
						txt.SelectAll();
				}
			}

			if (!routeKeysToEditor)
				ProcessKeyDown(e);

			MoveCursorRightAfterScrollToLastItem(e.KeyCode, Keys.Home, this.Grid.Cols.Fixed);
			MoveCursorRightAfterScrollToLastItem(e.KeyCode, Keys.End, this.Grid.Cols.Count - 1);
		}

		/// <summary>
		/// When Home or End is pressed in an empty editor outside the target column, editing ends:
		/// it commits if the cell has a stored value and cancels otherwise. The editing cell then
		/// moves to the last row and the cursor moves to the target column. For example, End on a
		/// grid with 5 columns goes to column 4.
		/// </summary>
		private void MoveCursorRightAfterScrollToLastItem(Keys keyCode, Keys cursorKeyCode, int cursorAimCol)
		{
			if (keyCode == cursorKeyCode && this.m_col != cursorAimCol && this.embeddedEditor != null)
			{
				
				object o = this.embeddedEditor.NormeRelGetValue();
				if (o == null || o is DBNull || o is string && string.IsNullOrEmpty(o.ToString()))
				{
					o = this.Grid[this.m_row, this.m_col];
					if (o == null || o is DBNull || o is string && string.IsNullOrEmpty(o.ToString()))
						this.EndEdit(true);
					else
						this.EndEdit(false);
					this.Grid.m_edtHandler.MoveEditingCell(this.Grid.Rows.Count - 1, this.Grid.Col);
					this.Grid.Col = cursorAimCol;
				}
			}
		}

		/// <summary>
		/// The grid's KeyUpEdit handlers get the key first; the finish check runs here only when
		/// routeKeysToEditor is set.
		/// </summary>
		private void m_editor_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (!e.Handled)
			{
				KeyEditEventArgs kea = new KeyEditEventArgs(m_row, m_col, e);
				this.Grid.OnKeyUpEdit(kea);
				e.Handled = kea.Handled;
			}

			if (routeKeysToEditor)
				ProcessKeyDown(e);
		}

		/// <summary>
		/// One specific character is always swallowed, as is the character following a key that
		/// already ended the edit. Anything left goes to the grid's KeyPressEdit handlers.
		/// </summary>
		private void m_editor_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\u263B')
				e.Handled = true;

			if (this.keyHandled)
			{
				this.keyHandled = false;
				e.Handled = true;
			}

			if (!e.Handled)
			{
				KeyPressEditEventArgs kpea = new KeyPressEditEventArgs(m_row, m_col, e.KeyChar);
				this.Grid.OnKeyPressEdit(kpea);
				e.Handled = kpea.Handled;
			}
		}

		private void m_editor_TextChanged(object sender, System.EventArgs e)
		{
			this.Grid.OnChangeEdit(e);
		}
		#endregion

		#endregion
	}
