/*
 * Runs in-place cell editing for the grid. BeginEdit picks an editor kind through GetEditStyle. It
 * then either acts directly on check box, boolean combo and button cells, or chooses a custom
 * control or a lazily created stock editor. finishStartEditing parents, initializes, sizes and
 * shows that control, then forwards the starting key or click to it. While the control is active,
 * hooked Leave and key handlers pass keys through the grid's edit events and ProcessEditKey, which
 * calls EndEdit to validate, read the value, hide the control and write the value back. editRow,
 * editCol, cellArgs, editStyle and activeControl are set in BeginEdit and read by every later
 * step; a non-null activeControl marks an edit in progress.
 */
using System;
using System.Windows.Forms.VisualStyles;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.Util.Styles;
using System.Data;
using System.Reflection;
using System.Runtime.InteropServices;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Manages cell editing.
	/// </summary>
	internal class GridEditor
	{
		/// <summary>
		/// Windows message ids used to forward a typed character and a synthetic left click to the
		/// editor control.
		/// </summary>
		const int WM_CHAR = 0x0102;
		const int WM_LBUTTONDOWN = 0x0201;
		const int WM_LBUTTONUP = 0x0202;

		internal BrateTraBase grid;
		/// <summary>
		/// Cell being edited, set at the start of BeginEdit and read later by EndEdit, the key
		/// handlers and UpdateEditorBounds.
		/// </summary>
		internal int editRow;
		internal int editCol;
		/// <summary>
		/// One args object shared by StartEdit2, OnSetupEditor, OnAfterEdit and OnLeaveEdit;
		/// BeginEdit checks its Cancel flag after StartEdit2.
		/// </summary>
		internal RowColEventArgs cellArgs;
		/// <summary>
		/// Set in BeginEdit from GetEditStyle; it chooses both the direct-action path and which
		/// stock editor is created.
		/// </summary>
		internal CellEditorType editStyle;
		/// <summary>
		/// Cleared on every EndEdit and set only when ValidateCellEdit asks to keep focus in the
		/// editor.
		/// </summary>
		internal bool stayInEdit;
		internal EditFlags editFlags;
		/// <summary>
		/// Stock editors are created on first need by CreateStockEditor and reused for later edits
		/// of the same kind.
		/// </summary>
		internal TextEditor textEditor;
		internal GridComboBoxEditor dropDownEditor;
		internal GridDateTimeEditor checkEditor;
		internal NumericEditor numericEditor;
		/// <summary>
		/// Non-null while an edit is in progress, so BeginEdit refuses to start a second edit while
		/// it is set.
		/// </summary>
		internal Control activeControl;
		/// <summary>
		/// Wrapper built around activeControl in finishStartEditing; EndEdit reads the value
		/// through it and then clears it.
		/// </summary>
		internal IC1EmbeddedEditor embeddedEditor;
		/// <summary>
		/// Set when a key finished editing, so the KeyPress that follows that key is swallowed in
		/// OnEditorKeyPress.
		/// </summary>
		internal bool keyHandled;
		/// <summary>
		/// When true, edit keys are checked on KeyUp instead of KeyDown.
		/// </summary>
		internal bool deferKeyProcessing;

		internal GridEditor(BrateTraBase grid)
		{
			this.grid = grid;
			editFlags = EditFlags.All;
		}

		internal Control EditorControl
		{
			get { return activeControl; }
			set
			{
				if (value != activeControl)
				{
					activeControl = value;
				}
			}
		}

		/// <summary>
		/// Start editing the current cell.
		/// </summary>
		/// <returns>True if the edit operation started, False if not.</returns>
		internal bool BeginEdit(int row, int col, char ch, bool selAll, Point pos, bool fromMouse)
		{
			// Reset so a stale flag from an earlier edit cannot swallow the next KeyPress.
			keyHandled = false;

			if (activeControl != null)
				return false; // avoid recursion

			editRow = row;
			editCol = col;
			cellArgs = new RowColEventArgs(row, col);

			bool canEdit = grid.CanEditCell2(row, col);

			// A true selAll lets the start continue even when CanEditCell2 refuses the cell.
			if (!selAll && !canEdit)
			{
				activeControl = null;
				embeddedEditor = null;
				return false;
			}

			editStyle = this.GetEditStyle(row, col);

			// A start with no key and no mouse, except for check boxes, only counts when pos falls
			// inside the cell's button rectangle.
			if (ch == '\0' && !fromMouse && editStyle != CellEditorType.CheckBox)
			{
				Rectangle er = grid.GetCellRectDisplay(row, col);
				er = GetNormalButtonRect(er);
				if (!er.Contains(pos))
					return false;
			}

			if (grid.HighLightMode == HighLightEnum.Never)
			{
				// invalidate so it shows
				grid.Invalidate(row, col);
			}

			// if cell is not selected, select it now but ignore current selection
			if (editStyle != CellEditorType.CheckBox)
			{
				// Check box cells skip this step because AddNewWithCheckbox applies its own
				// selection rule.
				if (!grid.Selection.Contains(row, col))
					grid.Select(row, col, false);
			}

            // Selection and invalidation above may have changed the grid, so the cell is checked
            // again.
            if (!grid.IsCellValid(row, col))
                return false;
            
			// Modal button cells are not scrolled into view.
			if (editStyle != CellEditorType.ModalButton)
				grid.ShowCell(row, col);

			// get custom editor if we still don't have one
			if (activeControl == null)
				activeControl = FindEditorControl(row, col);

			// Without a custom editor, HandleRowEnter may refuse the cell. Otherwise the direct
			// actions are tried first, and a stock editor is created only when none of them
			// applies.
			if (activeControl == null)
			{
                bool allowAddNewCell = grid.AddNewHandler.HandleRowEnter(row, col);
                if (!allowAddNewCell)
                {
                    activeControl = null;
                    return false;
                }
                
                bool startAdding = false;
                // Exceptions from the direct actions are rethrown only while the cell is still
                // valid; otherwise the edit just fails.
                try
                {
                    // try editing without an editor control
                    startAdding = TryStartAddingNewItem(ch, pos, fromMouse);
                    if (startAdding)
                    {
                        grid.AddNewHandler.ResetState(row, col);
                        return true;
                    }
                }
                catch
                {
                    // if the cell is no longer valid, just fail the edit
                    if (grid.IsCellValid(row, col))
                        throw;
                    return false;
                }
        
				// AddNewWithModalButton may already have created the text editor for ComboButton
				// cells, and the activeControl check skips a second creation.
				if (activeControl == null && !CreateStockEditor())
				{
					// leave cell "as is"
					return false;
				}
			}

			// raise starting event
			grid.StartEdit2(cellArgs);
			// StartEdit2 handlers may cancel the edit or clear the editor control.
			if (cellArgs.Cancel || activeControl == null)
			{
				activeControl = null;
				return false;
			}

			this.finishStartEditing(ch, pos, fromMouse);
			// finishStartEditing can end the edit itself (double-click cycling), which clears
			// activeControl, so the result is computed after it.
			return activeControl != null;
		}

		internal bool EndEdit(bool cancel)
		{
			// During teardown there is nothing to commit, and true tells callers the edit is over.
			if (grid == null || grid.IsDisposed || grid.AddNewHandler == null || grid.Core == null)
				return true;

			// prevent recursion
			if (grid.AddNewHandler.Reentrant)
				return true;
			
			stayInEdit = false;

			if (activeControl == null)
				return true;

			// see if the cell wants to cancel editing
			if (grid.Core.IsCellOutOfRange(editRow, editCol))
				cancel = true;

			// ask user if we should accept unfinished changes
			if (!cancel)
			{
				// ValidateCellEdit gets the editor's own validity and returns true to keep focus
				// in the editor; false is returned so callers stay in the cell.
				bool uvalid = embeddedEditor != null ? embeddedEditor.NormeRelValueIsValid() : true;
				bool restoreFocus = grid.ValidateCellEdit(editRow, editCol, uvalid);
				if (restoreFocus)
				{
					grid.ShowCell(editRow, editCol);
					stayInEdit = true;
					return false; // stay in control
				}
			}

			// editor may have been closed during the event; ignore changes and exit.
			if (activeControl == null)
				return true;

			// get value from editor
			object val = null;
			// Without a wrapper there is no value to read, so the edit is treated as cancelled.
			if (embeddedEditor == null)
				cancel = true;
			else
				val = embeddedEditor.NormeRelGetValue();

			// unhook editor events
			HookEditorEvents(false);

			if (activeControl != null)
			{
				activeControl.Capture = false;
				if (activeControl.ContainsFocus)
				{
					grid.Focus();
					// A DateTimePicker's value is read again after focus moves to the grid, and
					// this later read is the one used.
					if (activeControl is DateTimePicker)
						val = embeddedEditor.NormeRelGetValue();
				}
			}
			// If focus could not leave the editor, handlers are hooked again and false reports the
			// edit as still open.
			if (activeControl != null && activeControl.ContainsFocus)
			{
				HookEditorEvents(true);
				return false;
			}

			// got the value, hide editor
			if (activeControl != null)
				activeControl.Visible = false;
			// Cleared before the grid is updated, so handlers of the events below see no edit in
			// progress and a new BeginEdit is not blocked.
			activeControl = null;
			embeddedEditor = null;

			// update the grid
			if (cancel)
			{
				grid.OnLeaveEdit(cellArgs);
			}
			else
			{
				// When SetDataEdit rejects the value, OnLeaveEdit is raised instead of
				// OnAfterEdit.
				if (grid.SetDataEdit(editRow, editCol, val, true))
				{
					grid.AddNewHandler.ResetState(editRow, editCol);
					grid.OnAfterEdit(cellArgs);
				}
				else
				{
					grid.OnLeaveEdit(cellArgs);
				}
			}
         
            // event handlers may have released the grid's internals
            if (grid.Core == null)
                return false;

			grid.AddNewHandler.ResetEditing(cancel);			            
			// Focus returns to the grid after the editor closes, when the grid can take it.
			if (!grid.Focused && grid.CanFocus)
			{
				grid.Focus();
			}

			return true;
		}

		/// <summary>
		/// Starts editing the current cell from the keyboard.
		/// </summary>
		internal bool EditCurrentCell()
		{
			// Keyboard starts need an editable, focused grid, a valid selection and a non-fixed
			// cell, and are skipped when EditOnRequest is set.
			if (!grid.AllowEditing || !grid.Focused || !grid.Selection.IsValid || grid.IsCellFixed(grid.Row, grid.Col)
				|| grid.HasEditFlag(EditFlags.EditOnRequest))
				return false;

			// Drag operations in progress block keyboard editing.
			switch (grid.HitTester.DragState)
			{
				case DragMode.Resizing:
				case DragMode.Freezing:
				case DragMode.Dragging:
				case DragMode.SelectingRows:
				case DragMode.SelectingColumns:
					return false;
			}

			int nr = grid.Row;
			int nc = grid.Col;

			if (!grid.CanEditCell2(nr, nc))
				return false;

			if (grid.Rows[nr].IsNew)
				return false; // can't edit NewItem with keyboard!

			// A '\r' start makes finishStartEditing select all text, while ' ' puts the caret at
			// the end. Neither key is above ' ' or equal to '\n', so no character is forwarded and
			// no list drops down.
			switch (this.GetEditStyle(nr, nc))
			{
				case CellEditorType.EditBox:
				case CellEditorType.DataBoundNumeric:
				case CellEditorType.DataBoundNumericNull:
				case CellEditorType.ComboButton:
					return this.BeginEdit(nr, nc, '\r', true, Point.Empty, false);
				
				case CellEditorType.ComboList:
				case CellEditorType.DropDownCalendar:
				case CellEditorType.DropDownCalendarCheck:
					return this.BeginEdit(nr, nc, ' ', true, Point.Empty, false);
			}
			return false;
		}

		/// <summary>
		/// Gets the custom editor control assigned to the specified cell.
		/// </summary>
		internal Control FindEditorControl(int row, int col)
		{
			return grid.Core.GetCellEditor(row, col);
		}

		/// <summary>
		/// Returns a CellEditorType describing the editor used for this cell.
		/// </summary>
		internal CellEditorType GetEditStyle(int row, int col)
		{
			// Precedence: custom control, check box, combo list string, data map, enum type, then
			// mask or data type, then boolean combo, and finally a plain edit box.
			Control ed = FindEditorControl(row, col);
			if (ed != null)
			{
				// A DropDown style maps to ComboList, Modal to ModalButton, and any other style to
				// EditBox.
				C1EmbeddedEditor ee = new C1EmbeddedEditor(ed);
				switch (ee.NormeRelGetStyle())
				{
					case UITypeEditorEditStyle.DropDown: return CellEditorType.ComboList;
					case UITypeEditorEditStyle.Modal: return CellEditorType.ModalButton;
					default: return CellEditorType.EditBox;
				}
			}
			
			if (grid.GetCellCheck(row, col) != CheckEnum.None)
				return CellEditorType.CheckBox;

			// drop-down buttons
			string buttonAction = grid.Core.GetCellComboList(row, col);
			// "..." gives a button only, "|..." gives a text box plus button, and any other
			// non-empty list gives a drop-down list.
			if (buttonAction != null && buttonAction.Length > 0)
			{
				if (buttonAction == "...") // modal button
					return CellEditorType.ModalButton;

				if (buttonAction == "|...") // text box with modal button
					return CellEditorType.ComboButton;
				
				return CellEditorType.ComboList; // ComboBox button
			}
            
			// use drop-down list editor for cells with lookup tables
			if (grid.Core.GetCellDataMap(row, col) != null)
			{
				return CellEditorType.ComboList;
			}

			Type dt = grid.Core.GetCellDataType(row, col); // enum types use a drop-down list
			if (dt != null && dt.IsEnum)
				return CellEditorType.ComboList;

			// get EditMask or guess type by data type
			string mask = grid.Core.GetCellEditMask(row, col);
			// The cell mask overrides the grid mask. Any mask skips the numeric and calendar
			// editors below, so masked cells get a text box.
			if (string.IsNullOrEmpty(mask))
				mask = grid.EditMask;
			
			if (string.IsNullOrEmpty(mask))
			{
				// Data-bound columns take nullability from AllowDBNull; otherwise a Nullable type
				// decides, so an unbound int? column gives DataBoundNumericNull.
				if (GridValues.IsNumericType(dt) && grid.HasEditFlag(EditFlags.UseNumericEditor))
				{
					DataColumn dc = grid.Cols[col].GetDataColumn();
					if (dc != null)
						return (dc.AllowDBNull) ? CellEditorType.DataBoundNumericNull : CellEditorType.DataBoundNumeric;
					else if (Nullable.GetUnderlyingType(dt) != null)
                        return CellEditorType.DataBoundNumericNull;
                    else
						return CellEditorType.DataBoundNumeric;
				}
				else if (dt == typeof(DateTime))
				{
					DataColumn dc = grid.Cols[col].GetDataColumn();
					// Unbound or non-null DateTime columns get a calendar without a check box.
					if (dc == null || !dc.AllowDBNull)
						return CellEditorType.DropDownCalendar;
					else
						return CellEditorType.DropDownCalendarCheck;
				}
				else if (dt == typeof(DateTime?))
				{
					return CellEditorType.DropDownCalendarCheck;
				}
			}

			// boolean cells with a combo list toggle their value
			if (dt == typeof(bool))
			{
				string cs = grid.Core.GetCellComboList(row, col);
				if (!string.IsNullOrEmpty(cs))
					return CellEditorType.DataBoundCombo;
			}

			return CellEditorType.EditBox;
		}

		internal Rectangle GetButtonRect(Rectangle rc, Style style)
		{
			// The button is one vertical scroll bar wide, at the right edge or, in RTL, at the
			// left edge. For example, style bounds X=100 and Width=80 with a width of 17 give
			// X=163 and Width=17.
			rc = style.GetBounds(rc);

			int size = SystemInformation.VerticalScrollBarWidth;
			// Cells narrower than the button or under 5 pixels high get no button.
			if (rc.Width < size || rc.Height < 5)
				return Rectangle.Empty;

			if (!grid.Rtl)
				rc.X = rc.Right - size;

			rc.Width = size;
			return rc;
		}

		internal Rectangle GetNormalButtonRect(Rectangle rc)
		{
			return GetButtonRect(rc, grid.Styles.Normal.nativeStyle);
		}

		internal void UpdateEditorBounds()
		{
			if (embeddedEditor != null)
			{
				// If the edited cell is out of range, the grid finishes the edit instead of moving
				// the editor.
				if (grid.Core.IsCellOutOfRange(editRow, editCol))
				{
					grid.FinishEditing(true);
				}
				else
				{
					Rectangle rc = grid.GetCellRectEditor(editRow, editCol);
					embeddedEditor.NormeRelUpdateBounds(rc);
				}
			}
		}

		bool TryStartAddingNewItem(char ch, Point pos, bool fromMouse)
		{
			// A true result means the cell was acted on directly, so BeginEdit returns true
			// without showing an editor.
			switch (editStyle)
			{
				case CellEditorType.CheckBox:
					return this.AddNewWithCheckbox(ch, pos, fromMouse);
				case CellEditorType.DataBoundCombo:
					return this.AddNewWithCombo(ch, pos, fromMouse);
				case CellEditorType.ModalButton:
				case CellEditorType.ComboButton:
					return this.AddNewWithModalButton(ch, pos, fromMouse);
			}

			return false;
		}

		bool AddNewWithModalButton(char ch, Point pos, bool fromMouse)
		{
			// From a key, a ModalButton cell responds only to space or enter by raising button
			// click and AfterEdit. A ComboButton cell creates the text editor and returns false so
			// BeginEdit goes on with it.
			if (ch != '\0')
			{
				if (editStyle == CellEditorType.ModalButton)
				{
					if (ch == ' ' || ch == '\r')
					{
						grid.Invalidate(editRow, editCol);
						grid.OnCellButtonClick(cellArgs);
						grid.OnAfterEdit(cellArgs);
						return true;
					}
					return false;
				}

				this.CreateStockEditor();
				return false;
			}

			Rectangle rc = grid.GetCellRectDisplay(editRow, editCol);
			rc = GetNormalButtonRect(rc);
			bool inBtn = rc.Contains(pos);
			// Mouse starts always return false here; a ComboButton click outside the button first
			// creates the text editor.
			if (fromMouse)
			{
				if (editStyle == CellEditorType.ComboButton && !inBtn)
				{
					this.CreateStockEditor();
					return false;
				}
				return false;
			}

			// Non-mouse starts without a key act only when the point is inside the button, like a
			// button click but without AfterEdit.
			if (!inBtn)
				return false;

			if (!grid.Selection.Contains(editRow, editCol))
				grid.Select(editRow, editCol, false);

			// similar to cell button click
			grid.Invalidate(editRow, editCol);
			grid.OnCellButtonClick(cellArgs);
			return true;
		}

		bool AddNewWithCheckbox(char ch, Point pos, bool fromMouse)
		{
			// Space and enter toggle directly. A '\0' start toggles only for non-mouse callers
			// whose point hits the check box glyph; other keys do nothing.
			switch (ch)
			{
				case ' ':
					break;

				case '\0':
					if (fromMouse)
						return false;
					HitTestInfo info = grid.HitTest(pos.X, pos.Y);
					if (info.Type != HitTestTypeEnum.Checkbox)
						return false;

					if (!grid.IsCellFixed(editRow, editCol))
					{
						// The cell is selected only when it is outside the selection, its row is
						// not selected and the point is outside the current cell.
						if (!grid.Selection.Contains(editRow, editCol) && !grid.Rows[editRow].Selected)
						{
							Rectangle rc = grid.GetCellRectDisplay(grid.Row, grid.Col);
							if (!rc.Contains(pos))
								grid.Select(editRow, editCol, false);
						}
					}
					return this.DoCheckboxEdit(editRow, editCol);

				case '\r':
					break;

				default:
					return false;
			}

			return this.DoCheckboxEdit(editRow, editCol);
		}

		bool AddNewWithCombo(char ch, Point pos, bool fromMouse)
		{
			// Space, enter and mouse starts toggle the value; a '\0' start without the mouse does
			// nothing.
			switch (ch)
			{
				case ' ':
					break;

				case '\0':
					if (!fromMouse)
						return false;
					return this.DoComboEdit(editRow, editCol);

				case '\r':
					break;

				default:
					return false;
			}

			return this.DoComboEdit(editRow, editCol);
		}

		// toggle the check state of a cell (or of the selected cells)
		bool DoCheckboxEdit(int row, int col)
		{
			// None means the cell has no check box to toggle.
			CheckEnum newState = grid.GetToggledCheck(row, col);
			if (newState == CheckEnum.None)
				return false;

			RowColEventArgs args;
			if (grid.HasEditFlag(EditFlags.MultiCheck))
			{
				bool listBoxMode = grid.SelectionMode == SelectionModeEnum.ListBox;
				// In ListBox mode with the row selected, every selected editable row whose cell in
				// this column has a check box gets the new state, bottom up to the first non-fixed
				// row. True is returned even when none changed.
				if (listBoxMode && grid.Rows[row].Selected)
				{
					for (int rowIndex = grid.Rows.Count - 1; rowIndex >= grid.Rows.Fixed; rowIndex--)
					{
						if (grid.Cols[col].AllowEditing && grid.Rows[rowIndex].AllowEditing && grid.Rows[rowIndex].Selected && grid.GetCellCheck(rowIndex, col) != CheckEnum.None)
						{
							args = new RowColEventArgs(rowIndex, col);
							if (grid.ValidateCurrentCell(args))
							{
								grid.SetCellCheckEdit(rowIndex, col, newState);
								grid.OnCellChecked(args);
								grid.OnAfterEdit(args);
							}
						}
					}
					return true;
				}

				CellRange sel = grid.Selection;
				// A trailing new-item row is left out unless it is the current row. For example, a
				// selection of rows 2..5 with row 5 new and Row=3 loops over rows 4..2.
				if (sel.r2 != grid.Row && grid.Rows[sel.r2].IsNew)
					sel.r2 = sel.r2 - 1;

				if (!listBoxMode && sel.Contains(row, col))
				{
					for (int rowIndex = sel.r2; rowIndex >= sel.r1; rowIndex--)
					{
						for (int colIndex = sel.c1; colIndex <= sel.c2; colIndex++)
						{
							if (grid.Cols[colIndex].AllowEditing && grid.Rows[rowIndex].AllowEditing)
							{
								CheckEnum state = grid.GetCellCheck(rowIndex, colIndex);
								// Only cells with a check box whose state differs from the new one
								// are changed.
								if (state != CheckEnum.None && state != newState)
								{
									args = new RowColEventArgs(rowIndex, colIndex);
									if (grid.ValidateRowEdit(args, newState) && grid.IsCellValid(rowIndex, colIndex))
									{
										grid.SetCellCheckEdit(rowIndex, colIndex, newState);
										grid.OnCellChecked(args);
										grid.OnAfterEdit(args);
									}
								}
							}
						}
					}
					return true;
				}
			}

			args = new RowColEventArgs(row, col);
			if (!grid.ValidateCurrentCell(args))
				return false;

			// Once validation passes, true is returned even if the cell became invalid and was
			// left unchanged.
			if (grid.IsCellValid(row, col))
			{
				grid.SetCellCheckEdit(row, col, newState);
				grid.OnCellChecked(args);
				grid.OnAfterEdit(args);
			}
			return true;
		}

		// toggle a boolean cell value
		bool DoComboEdit(int row, int col)
		{
			RowColEventArgs args = new RowColEventArgs(row, col);
			if (!grid.ValidateCurrentCell(args))
				return false;

			object value = grid.GetData(row, col);
			// Null or non-bool values count as false, so the first toggle writes true.
			if (value == null || !(value is bool))
				value = false;

			grid.SetDataEdit(row, col, !(bool)value, true);
			grid.OnAfterEdit(args);
			return true;
		}

		// create one of the built-in editors for the current edit style
		bool CreateStockEditor()
		{
			if (editStyle == CellEditorType.None)
				return false;

			// One instance of each kind is reused. Styles not listed leave activeControl as it
			// was, so the result reflects any control already chosen.
			switch (editStyle)
			{
				case CellEditorType.EditBox:
				case CellEditorType.ComboButton:
					if (textEditor == null)
						textEditor = new TextEditor(grid);
					activeControl = textEditor;
					break;

				case CellEditorType.DataBoundNumeric:
				case CellEditorType.DataBoundNumericNull:
					if (numericEditor == null)
						numericEditor = new NumericEditor();
					// Only the nullable numeric style lets the editor be left empty.
					numericEditor.AllowEmpty = (editStyle == CellEditorType.DataBoundNumericNull);
					activeControl = numericEditor;
					break;

				case CellEditorType.ComboList:
					if (dropDownEditor == null)
						dropDownEditor = new GridComboBoxEditor(grid);
					activeControl = dropDownEditor;
					break;

				case CellEditorType.DropDownCalendar:
				case CellEditorType.DropDownCalendarCheck:
					if (checkEditor == null)
						checkEditor = new GridDateTimeEditor(grid);

					checkEditor.ShowCheckBox = (editStyle == CellEditorType.DropDownCalendarCheck);
					// Checked is reset to true on each start before the editor is initialized with
					// the cell value.
					checkEditor.Checked = true;

					activeControl = checkEditor;
					break;
			}

			// The editor stays hidden until finishStartEditing has sized it and raised
			// SetupEditor.
			if (activeControl != null)
				activeControl.Visible = false;

			return activeControl != null;
		}

		/// <summary>
		/// The order matters: wrap, parent, read value, build params, initialize, size, raise
		/// SetupEditor (which may clear the control), hook events, show and focus, then cycle,
		/// select text and forward the key or click.
		/// </summary>
		void finishStartEditing(char ch, Point pos, bool fromMouse)
		{
			// attach to editor and initialize it
			embeddedEditor = new C1EmbeddedEditor(activeControl);
            
			// insert editor in grid
			activeControl.Parent = grid;

			// ** IME from inherit parent
			activeControl.ImeMode = ImeMode.Inherit;

			grid.AddNewHandler.HandleRowEnter(editRow, editCol);
			Object oVal = grid[editRow, editCol];
            
			// store styles in editor params
			editParams.Clear();
			SellaRex cs = grid.GetSellaRexDisplay(editRow, editCol);
			this.SetupEditorParam(cs, "DataType");
			this.SetupEditorParam(cs, "Font");
			this.SetupEditorParam(cs, "BackColor");
			this.SetupEditorParam(cs, "ForeColor");
			this.SetupEditorParam(cs, "Format");
			// Style attribute names are mapped to editor parameter names where they differ: Wrap
			// becomes WordWrap and Padding becomes Margins.
			this.SetupEditorParam(cs, "Wrap", "WordWrap");
			this.SetupEditorParam(cs, "Padding", "Margins");

			// setup edit mask
			string mask = cs.EditMask;
			if (mask == null || mask.Length == 0)
				mask = grid.EditMask;
			if (mask != null && mask.Length > 0)
				editParams["EditMask"] = mask;

			editParams["AcceptEscape"] = true;
			editParams["AcceptReturn"] = true;
			editParams["AcceptTab"] = true;
			editParams["AcceptShiftTab"] = true;

			string strData = grid.GetDataDisplay(editRow, editCol);
			editParams["ContentAlignment"] = cs.GetContentAlignment(grid, strData);

			// if we have a mask, show the display value
			if (editParams.Contains("EditMask"))
				oVal = strData;

			// initialize editor
			embeddedEditor.NormeRelInitialize(oVal, editParams);

			// size editor to fit cell
			Rectangle rc = grid.GetCellRectEditor(editRow, editCol);
			if (embeddedEditor == null)
				return;

			embeddedEditor.NormeRelUpdateBounds(rc);

			// raise SetupEditor event
			grid.OnSetupEditor(cellArgs);

			// check editor
			if (activeControl == null)
				return;

			// hook events on editor
			HookEditorEvents(true);

			// show editor
			if (grid.Capture)
				grid.Capture = false;
			grid.HitTester.ResetOperation();
			activeControl.Visible = true;
			activeControl.Focus();
			grid.Invalidate(editRow, editCol);

			// special case: cycle combo box with double-click
			if (fromMouse)
			{
				if (grid.HasEditFlag(EditFlags.CycleOnDoubleClick))
				{
					ComboBox cb = activeControl as ComboBox;
					if (cb != null && cb.Items.Count > 0)
					{
						int index = cb.SelectedIndex;
						// Advances the selection and wraps: with 3 items, index 2 becomes 0. An
						// index of -1 advances only for DropDownList, giving 0. If FinishEditing
						// closes the editor, nothing else is done.
						if (index > -1 || cb.DropDownStyle == ComboBoxStyle.DropDownList)
						{
							cb.SelectedIndex = (index + 1) % cb.Items.Count;
							bool closed = grid.FinishEditing();
							if (closed)
								return;
						}
					}
				}
			}

			// select subset of text in editor:
			TextBoxBase ep = activeControl as TextBoxBase;
			if (ep != null)
			{
				// Space and mouse starts put the caret at the end; other keys select everything so
				// the typed character replaces it.
				if (ch == ' ' || fromMouse)
					ep.Select(ep.Text.Length, 0); // end (f2)
				else
					ep.SelectAll(); // all buffer
			}

            // only send keys to the editor while it has the focus
            if (activeControl != null && ch != '\0' && activeControl.ContainsFocus)
            {
                // send keystroke to editor (if printable)
                if (ch > ' ')
                {
                    // When no inner text or list control is found, the character is sent as input
                    // with its case flipped if Caps Lock is on; otherwise it is posted as WM_CHAR
                    // to that control.
                    Control focused = FindWinformsControl(activeControl);
                    if (focused == null)
                    {
                        if (GridControlHelper.IsCapsLockOn())
                            ch = char.IsUpper(ch) ? char.ToLower(ch) : char.ToUpper(ch);
                        GridControlHelper.SendChar(ch);
                    }
                    else
                    {
                        // send keystroke directly to the internal control
                        GridControlHelper.SendCharMessage(focused, WM_CHAR, ch);
                    }
                }

                // bring up drop-down list
                if (ch == '\n')
                {
                    // A '\n' start opens the list: ComboBox directly, other controls exposing
                    // DroppedDown through an Alt+Down keystroke.
                    if (activeControl is ComboBox)
                        ((ComboBox)activeControl).DroppedDown = true;
                    else if (activeControl.GetType().GetProperty("DroppedDown") != null)
                        System.Windows.Forms.SendKeys.SendWait("%{down}");
                }
            }

            // if editing was started with the mouse, pass the click to the editor
            if (activeControl != null && ch == '\0' && pos != Point.Empty)
            {
                // The start point goes from grid to screen to editor client coordinates. A
                // DateTimePicker with a check box is not clicked when x is within one control
                // height of its left edge.
                Point pt = activeControl.PointToClient(grid.PointToScreen(pos));

                // avoid clicks on DTP checkbox
                DateTimePicker dtp = activeControl as DateTimePicker;
                if (dtp == null || !(dtp.ShowCheckBox && pt.X <= dtp.Height))
                {
                    // Bounds and pos are both in grid coordinates, since the editor is parented to
                    // the grid.
                    if (activeControl.Bounds.Contains(pos))
                    {
                        GridControlHelper.SendMouseMessage(activeControl, WM_LBUTTONDOWN, 0, pt);
                        GridControlHelper.SendMouseMessage(activeControl, WM_LBUTTONUP, 0, pt);
                    }
                }
            }
		}

		// Check if the type of the control is related to the specified class.
		bool TypeRelatedToClass(Control ctrl, string className)
		{
			// Walks the base types and compares full type names until reaching Control.
			for (Type t = ctrl.GetType(); t != typeof(Control); t = t.BaseType)
			{
				if (t.ToString() == className)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the control itself if it is a text or list control; otherwise returns the first
		/// such native child window, then a match by class name. Null sends finishStartEditing down
		/// the plain SendChar path.
		/// </summary>
		Control FindWinformsControl(Control ctrl)
		{
			// return Winforms control if found
			if (ctrl is TextBoxBase || ctrl is ListControl)
				return ctrl;

			// search internal controls
			List<IntPtr> l = new List<IntPtr>();
			// The GCHandle passes the result list to the native callback through lParam and is
			// freed in finally even if enumeration throws.
			GCHandle gch = GCHandle.Alloc(l);
			IntPtr h = GCHandle.ToIntPtr(gch);
			try
			{
				GridControlHelper.EnumChildCallback ecd = new GridControlHelper.EnumChildCallback(this.EnumChildrenCallback);
				GridControlHelper.EnumChildWindows(activeControl, ecd, h);
			}
			finally
			{
				gch.Free();
			}

			if (l.Count > 0)
				return Control.FromHandle(l[0]);

            if (this.TypeRelatedToClass(ctrl, "GrapeCity.Win.Editors.EditBase"))
                return ctrl;

            // didn't find control, return null
            return null;
		}

		/// <summary>
		/// Returning false stops enumeration, so at most one matching child is collected.
		/// </summary>
		bool EnumChildrenCallback(IntPtr hwnd, IntPtr lParam)
		{
			GCHandle gch = GCHandle.FromIntPtr(lParam);
			if (gch.Target == null)
				return false;

			List<IntPtr> l = gch.Target as List<IntPtr>;
			Control ctrl = Control.FromHandle(hwnd);
			if (ctrl is TextBoxBase || ctrl is ListControl)
			{
				l.Add(hwnd);
				return false;
			}

			return true;
		}

		// save editing parameter
		void SetupEditorParam(SellaRex cs, string styleShortName)
		{
			SetupEditorParam(cs, styleShortName, styleShortName);
		}

		void SetupEditorParam(SellaRex cs, string styleShortName, string paramName)
		{
			// get style
			object val = cs.nativeStyle.GetAttribute(styleShortName);
			// A missing attribute adds no entry, so the editor keeps its own setting.
			if (val == null)
				return;

			// convert solid brushes to colors
			if (val is SolidBrush)
			{
				Color c = ((SolidBrush)val).Color;
				// Alpha is forced to 255, so ARGB (128,255,0,0) becomes (255,255,0,0). Brushes
				// other than SolidBrush are stored as they are.
				if (c.A != 255) // editors need opaque colors
					c = Color.FromArgb(255, c);
				val = c;
			}

			// save it in the edit param hashtable
			editParams[paramName] = val;
		}

		/// <summary>
		/// Unhooking must run against the same activeControl that was hooked; hooking twice without
		/// unhooking adds duplicate handlers.
		/// </summary>
		void HookEditorEvents(bool fHook)
		{
			if (activeControl == null)
				return;

			if (fHook)
			{
				activeControl.Leave += new EventHandler(this.OnEditorLeave);
				activeControl.KeyDown += new KeyEventHandler(this.OnEditorKeyDown);
				activeControl.KeyUp += new KeyEventHandler(this.OnEditorKeyUp);
				activeControl.KeyPress += new KeyPressEventHandler(this.OnEditorKeyPress);
				activeControl.TextChanged += new EventHandler(this.OnEditorTextChanged);
			}
			else
			{
				activeControl.Leave -= new EventHandler(this.OnEditorLeave);
				activeControl.KeyDown -= new KeyEventHandler(this.OnEditorKeyDown);
				activeControl.KeyUp -= new KeyEventHandler(this.OnEditorKeyUp);
				activeControl.KeyPress -= new KeyPressEventHandler(this.OnEditorKeyPress);
				activeControl.TextChanged -= new EventHandler(this.OnEditorTextChanged);
			}
		}

		void OnEditorLeave(object sender, EventArgs e)
		{
			// Losing focus commits the edit rather than cancelling it.
			this.EndEdit(false);
		}

		void ProcessEditKey(KeyEventArgs e)
		{
			if (embeddedEditor == null)
				return;

			// check edit key
			bool finishEdit = embeddedEditor.NormeRelKeyDownFinishEdit(e);

			// don't leave the cell with left/right keys unless required
			switch (e.KeyCode)
			{
				case Keys.Left:
				case Keys.Right:
					// Left and Right never finish the edit unless ExitOnLeftRightKeys is set.
					if (!grid.HasEditFlag(EditFlags.ExitOnLeftRightKeys))
						finishEdit = false;
					break;
			}

			if (finishEdit)
			{
				// A key already handled, or Escape, cancels instead of committing.
				bool cancelEdit = e.Handled || e.KeyCode == Keys.Escape;

				// end editing
				if (this.EndEdit(cancelEdit))
				{
					// After a successful end, an unhandled key is passed on to the grid's key
					// handling. keyHandled then swallows the matching KeyPress.
					if (!e.Handled)
						grid.KeyHandler.ProcessKeyDown(e);
					e.Handled = true;
					keyHandled = true;
				}
			}
		}
		
		void OnEditorKeyDown(object sender, KeyEventArgs e)
		{
			keyHandled = false;
			if (e.Handled)
				return;

			// fire KeyDown event
			KeyEditEventArgs ee = new KeyEditEventArgs(editRow, editCol, e);
			// Handlers of OnKeyDownEdit can consume the key before the grid looks at it.
			grid.OnKeyDownEdit(ee);
			e.Handled = ee.Handled;
			if (ee.Handled)
				return;

			// F2 toggles between selecting all text and moving to the end
			if (e.KeyCode == Keys.F2)
			{
				TextBoxBase t = activeControl as TextBoxBase;
				if (t != null)
				{
					// F2 selects all text unless everything is already selected, in which case it
					// moves the caret to the end.
					if (t.SelectionStart == 0 && t.SelectionLength == t.TextLength)
						t.Select(t.TextLength, 0);
					else
						t.SelectAll();
				}
			}
			
			// check navigation and return/escape
			if (!deferKeyProcessing)
				this.ProcessEditKey(e);
		}

		void OnEditorKeyUp(object sender, KeyEventArgs e)
		{
			// With deferKeyProcessing set, navigation and commit keys are handled here after the
			// KeyUp edit event.
			if (!e.Handled)
			{
				// fire KeyUp event
				KeyEditEventArgs ee = new KeyEditEventArgs(editRow, editCol, e);
				grid.OnKeyUpEdit(ee);
				e.Handled = ee.Handled;
			}

			// check navigation and return/escape
			if (deferKeyProcessing)
				this.ProcessEditKey(e);
		}

		void OnEditorKeyPress(object sender, KeyPressEventArgs e)
		{
			// This one character is always marked handled.
			if (e.KeyChar == '\u263B')
				e.Handled = true;

			// if the key that finished editing was handled,
			// keep the editor from "eating" the character
			if (keyHandled)
			{
				keyHandled = false;
				e.Handled = true;
			}

			// fire KeyPressEdit event
			if (!e.Handled)
			{
				KeyPressEditEventArgs ee = new KeyPressEditEventArgs(editRow, editCol, e.KeyChar);
				grid.OnKeyPressEdit(ee);
				e.Handled = ee.Handled;
			}
		}

		/// <summary>
		/// Every text change in the editor is reported through the grid's change-edit event.
		/// </summary>
		void OnEditorTextChanged(object sender, System.EventArgs e)
		{
			// raise event
			grid.OnChangeEdit(e);
		}
		
		// store parameters in a hash table
		static Hashtable editParams = new Hashtable();
	}
}
