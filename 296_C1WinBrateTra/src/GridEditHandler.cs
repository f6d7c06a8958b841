namespace C1.Win.BrateTra
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Reflection;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using C1.Win.BrateTra.Util;
	using C1.Win.BrateTra.Util.Styles;
	using C1.Util.Win;

    #region GridEditHandler

    /// <summary>
    /// Handles edit related operations.
    /// </summary>
	internal class GridEditHandler : IDisposable
	{
		private bool _disposed;
		internal BrateTraBase _view;
		private int _row, _col;
		internal RowColEventArgs _args;

		internal EditorTypeEnum _editorType;
		static Hashtable _atts = new Hashtable();
		internal bool _validateFailed;
		internal EditFlags _options;
		internal GridEditorTextBox _textBox;
		internal GridEditorComboBox _comboBox;
		internal GridEditorDatePicker _datePicker;
		internal GridEditorNumericTextBox _numericTextBox;
		internal Control _editor;
		internal bool _editKeyHandled;
		internal bool _escPassThrough;
		internal bool _startEditAfterMovingSelection;
		ImeMode _editorImeMode;
		internal IC1EmbeddedEditor _ieditor;
        #region Construction

		internal GridEditHandler(BrateTraBase view)
        {
            _view = view;
			_options = EditFlags.All;
		}
		~GridEditHandler()
		{
			Dispose(false);
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		protected virtual void Dispose(bool disposing)
		{
			if (_disposed) return;
			if (disposing)
			{
				if (_textBox != null) _textBox.Dispose();
				if (_comboBox != null) _comboBox.Dispose();
				if (_datePicker != null) _datePicker.Dispose();
				if (_numericTextBox != null) _numericTextBox.Dispose();
			}
			_disposed = true;
		}
        #endregion
		#region public methods
        #region Properties
		internal Control Editor
		{
			get { return _editor; }
			set 
			{
				if ((object)value != _editor) _editor = value;
			}
		}
		internal int Row
		{
			get
			{
				return _row;
			}
		}
		internal int Col
		{
			get
			{
				return _col;
			}
		}
        #endregion
		/// <summary>
		/// Opens an in-cell editor for (row, col). key is the typed character, '\0' for a mouse
		/// action, '\r' or ' ' when started by code. Returns false when editing is already active,
		/// is refused or cancelled, or when a mouse click misses the cell button. Returns true when
		/// a built-in handler (checkbox, toggle, popup) did the whole edit without showing an
		/// editor.
		/// </summary>
		internal bool StartEditing(int row, int col, char key, bool force, Point ptMouse, bool dblClick)
		{
			_editKeyHandled = false;
			// Only one editor may be active at a time, so a second request is ignored while
			// _editor is set.
			if ( _editor != null) return false;
			_row = row; _col = col;
			_args = new RowColEventArgs(row, col);

			// start editing event
			bool canEdit = _view.CanStartEdit(row, col);
			if (!force && !canEdit)
			{	// reset editor, NOTE: actually, none of editors created yet
				_editor = null;
				_ieditor = null;
				return false;
			}

			// type of editor depending on the data type
			_editorType = GetEditorType(row, col);

			// forcefully start edit? by pressing alphanumeric key?
			if (key == '\0' && !dblClick && _editorType!= EditorTypeEnum.Checkbox)
			{
				Rectangle rc = _view.GetCellRectDisplay(row, col);
				rc = GetButtonRect(rc);
				if (!rc.Contains(ptMouse))
					return false;
			}

			// update show buttons property of the column
			if (_view.Cols[col].GetShowButtons() == ShowButtonsEnum.WhenEditing) 
				_view.Invalidate(row, col);

			// select cell to indicate edit.
			if (_editorType != EditorTypeEnum.Checkbox)
			{
				CellRange rg = _view.Selection;
				if (!rg.Contains(row, col))
				{
					// set current cell keeping selection if cell was contained in merged range
					BrateTra grid = _view as BrateTra;
					if (grid != null)
					{
						if (!grid.GetMergedRange(row, col, false).Intersects(_view.Selection))
							_view.Select(row, col, false);
					}
					else
						_view.Select(row, col, false);
				}
			}
			// ensure cell is valid
			if (!_view.IsCellValid(row, col)) return false;
			// not for popups
			if (_editorType != EditorTypeEnum.PopUp)
				_view.ShowCell(row, col);

			// custom editor from the model
			if (_editor == null) _editor = GetCellEditor(row, col);
			// No editor was supplied for the cell, so the add-new handler is asked first, and then
			// the built-in click handlers may finish the edit without any editor.
			if (_editor == null)
			{
				// custom editor from event
				if (!_view.AddNewHandler.ActivateEditor(row, col))
				{
					_editor = null;
					return false;
				}
				try
				{
					if (HandleBuiltIn(key, ptMouse, dblClick))
					{
						// even custom event fired, we should set cell data edit
						_view.AddNewHandler.SetDataEdit(row, col);
						return true;
					}
				}
				catch
				{
					// existing exception (in e.g. other build-in editor checking) is thrown when the action executed with cell out of range
					if (!_view.IsCellValid(row, col)) 
						return false;
					throw;
				}
			}
			// built in combo, if needed
			if (_editor == null && !CreateBuiltInEditor())
					return false;
			// These combo lists are captured before OnStartEditInternal so the code below can
			// detect whether the handler changed them.
			string comboList = _view.ComboList;
			string colComboList = _view.Cols[col].ComboList;
			string rowComboList = _view.Rows[row].ComboList;
			// notepad and other custom editor
			_view.OnStartEditInternal(_args);
			//如果此时取消输入则不激活编辑
			if(_args.Cancel||_editor==null)
			{
				_editor=null;
				return false;
			}
			// if startedit handler replaced editor with analoguos
			// we need to update the reset combo items
			if (_editor is GridEditorTextBox && (
				comboList!=_view.ComboList ||
				colComboList != _view.Cols[col].ComboList ||
				rowComboList != _view.Rows[row].ComboList))
			{
				_editorType = GetEditorType(row, col);
				CreateBuiltInEditor();
			}
			
			// ok, lets go
			ActivateEditor(key, ptMouse, dblClick);
			return (_editor != null);
        }
		/// <summary>
		/// Ends the current edit. Returns false when validation fails or the editor keeps focus,
		/// and in that case editing continues. With cancel set, the value is dropped and
		/// OnLeaveEdit fires instead of OnAfterEdit.
		/// </summary>
		internal bool FinishEditing(bool cancel)
		{
			// handle exceptions and the cases when grid was destroyed :(
			// also don't finish edit in add new
			if (_view == null || _view.IsDisposed 
				|| _view.AddNewHandler == null || _view.GridModel == null
				|| _view.AddNewHandler._keepEditing) 
				return true;

			_validateFailed = false;
			if (_editor == null)
				return true;

			// don't finish editing if cell is now bad (bug 96350)
			if (_view.GridModel.IsBadRowCol(_row, _col)) cancel = true;
			
			if (!cancel)
			{
				bool isValid = (_ieditor != null) ? _ieditor.NormeRelValueIsValid() : true;
				// A true result from OnValidateEdit means the edit is rejected. The cell is
				// scrolled into view and the editor stays open, and _validateFailed tells the
				// caller why.
				if (_view.OnValidateEdit(_row, _col, isValid))
				{
					_view.ShowCell(_row, _col);
					_validateFailed = true;
					return false;
				}
			}
			// leave was called on the editor? bun call get value now
			if (_editor == null)
				return true;

			// get the editor value now
			object value;
			value = null;

			if (_ieditor == null)
				cancel = true;
			else
				value = _ieditor.NormeRelGetValue();

			// remove event handlers for the built-in edit controls
			this.HookupEventHandlers(false);

			// only for non text controls, when we click when they are visible,
			// they loose focus and we get null value, so we should catch this
			if (_editor != null)
			{
				_editor.Capture = false;
				if (_editor.ContainsFocus)
				{
					_view.Focus();
					// These controls can report a stale or null value while they hold focus, so
					// the value is read again once focus has moved to the grid.
					if ((_editor is DateTimePicker) || (_editor is NumericUpDown)) value = _ieditor.NormeRelGetValue();
				}
			}
			// _editor.ContainsFocus above does not report true if _editor is ButtonEdits or NumberEdit !!!!
			if (_editor != null && _editor.ContainsFocus)
			{
				HookupEventHandlers(true);
				return false;
			}

			// finish editing
			if (_editor != null)
			{
				_editor.Visible = false;
				// restore IME mode
				_editor.ImeMode = _editorImeMode;
			}

			// Cleared before the data is stored, so event handlers fired by SetDataEdit see no
			// active editor.
			_editor = null;
			_ieditor = null;

			// store the value and notify about the finished edit
			if (!cancel && _view.SetDataEdit(_row, _col, value, true))
			{
				_view.AddNewHandler.SetDataEdit(_row, _col);
				_view.OnAfterEdit(_args);
			}
			else
				_view.OnLeaveEdit(_args);

			// Handlers of AfterEdit or LeaveEdit may have detached the grid from its model.
			if (_view.GridModel == null)
				return false;

			// also, notify add new mechanism
			_view.AddNewHandler.FinishEditing(cancel);
			// unbound grid position changed when lost focus
			if (!_view.Focused && _view.GridModel.IsDataBound())
				_view.GridModel.DataSource.OnLostFocus();

			return true;
		}

		/// <summary>
		/// Opens an editor without user action once the grid is focused and idle. Only text-like,
		/// drop-down and date editors are opened this way. New rows, node rows and fixed cells are
		/// excluded.
		/// </summary>
		internal bool EnsureEditorActive()
		{
			// wait for user to do smth.
			if (!_view.AllowEditing || !_view.Focused || 
				!_view.Selection.IsValid || _view.IsCellFixed(_view.Row, _view.Col) || _view.GetEditOption(EditFlags.EditOnRequest))
				return false;

			// These mouse operations own the mouse, and an editor that took focus would interrupt
			// them.
			switch (_view.MouseState)
			{
				case MouseStateEnum.Resizing:
				case MouseStateEnum.Freezing:
				case MouseStateEnum.PreDragging:
				case MouseStateEnum.Dragging:
				case MouseStateEnum.SelectingRows:
					return false;
			}

			int row = _view.Row, col = _view.Col;
			if (!_view.CanStartEdit(row, col)) return false;
			// grids#11067 - do not activate editing for the new row
			if (_view.Rows[row].IsNew) return false;
            // grids#13780 - do not activate editing for the node row
            if (_view.Rows[row].IsNode) return false;

			switch (GetEditorType(row, col))
			{
				case EditorTypeEnum.TextBox:
				case EditorTypeEnum.NumericTextBox:
				case EditorTypeEnum.NumericTextBoxNullable:
				case EditorTypeEnum.PopEdit:
					// '\r' starts the edit by code without inserting text. Drop-down and date
					// editors use ' ' instead, which puts the caret at the end rather than
					// selecting all.
					return StartEditing(row, col, '\r', true, Point.Empty, false);
				
				case EditorTypeEnum.DropDown:
				case EditorTypeEnum.DatePicker:
				case EditorTypeEnum.DatePickerNullable:
					return StartEditing(row, col, ' ', true, Point.Empty, false);
				default:
					return false;

			}
		}
        #endregion

		internal Control GetCellEditor(int row, int col)
		{
			return _view.GridModel.GetCellEditor(row, col);
		}

		/// <summary>
		/// Picks the editor kind. The order of precedence is: a custom editor control, a checkbox,
		/// the combo list ("..." gives a popup, "|..." gives an editable popup, anything else a
		/// drop-down), a data map or enum type, a numeric type, a date type without a mask, a
		/// formatted bool, and finally a text box.
		/// </summary>
		internal EditorTypeEnum GetEditorType(int row, int col)
		{
			Control ce = GetCellEditor(row, col);
			if (ce != null)
			{
				C1EmbeddedEditor ee = new C1EmbeddedEditor(ce);
				switch (ee.NormeRelGetStyle())
				{
					case System.Drawing.Design.UITypeEditorEditStyle.DropDown:
						return EditorTypeEnum.DropDown;
					case System.Drawing.Design.UITypeEditorEditStyle.Modal:
						return EditorTypeEnum.PopUp;
					default:
						return EditorTypeEnum.TextBox;
				}
			}
			if (_view.GetCellCheck(row, col) != CheckEnum.None) 
				return EditorTypeEnum.Checkbox;
			string clist = _view.GridModel.GetCellComboList(row, col);
			if (clist != null && clist.Length > 0)
			{
				if (clist =="...")
					return EditorTypeEnum.PopUp;
				else if (clist =="|...")
					return EditorTypeEnum.PopEdit;
				else
					return EditorTypeEnum.DropDown;
			}
			// auto-created combo: use drop down when there is datamap for column				
			if (_view.GridModel.GetCellDataMap(row, col) != null)
				return EditorTypeEnum.DropDown;

			Type dataType = _view.GridModel.GetCellDataType(row, col);
			if (dataType != null && dataType.IsEnum)
				return EditorTypeEnum.DropDown;

			string mask = _view.GridModel.GetCellEditMask(row, col);
			if (string.IsNullOrEmpty(mask))
				mask = _view.EditMask;
			
			// numeric editor
			if (Types.IsNumeric(dataType) && (_view.GetEditOption(EditFlags.UseNumericEditor)))
			{
				Column vColumn = _view.Cols[col];

				DataColumn mColumn = vColumn.GetDataColumn();

				// With a bound DataColumn, its AllowDBNull setting decides whether the numeric
				// editor accepts null. Otherwise a Nullable<T> type decides.
				if (mColumn != null)
				{
					if (mColumn.AllowDBNull == false)
					{
						return EditorTypeEnum.NumericTextBox;
					}
					else
					{
						return EditorTypeEnum.NumericTextBoxNullable;
					}
				}
				else if (Nullable.GetUnderlyingType(dataType) != null)
				{
					return EditorTypeEnum.NumericTextBoxNullable;
				}
				else
				{
                    return EditorTypeEnum.NumericTextBox;
				}
			}
				
			// date editor
			if (string.IsNullOrEmpty(mask))
			{
				if (dataType == typeof(DateTime))
				{
					// bug 92635: use nullable datapicker in unbound mode when AllowNull = true
					Column column = _view.Cols[col];
					DataColumn dc = column.GetDataColumn();
					// The non-nullable picker is used when the column cannot hold nulls: the grid
					// is bound, or the unbound column has AllowNull off, and any DataColumn
					// disallows DBNull.
					if (((_view.GridModel.IsDataBound() || !column.AllowNull)) &&
						((dc == null) || dc.AllowDBNull == false))
						return EditorTypeEnum.DatePicker;
					else
                        return EditorTypeEnum.DatePickerNullable;
				}
				if (dataType == typeof(DateTime?))
					return EditorTypeEnum.DatePickerNullable;
			}

			// bug 46158: display only text when edit mask is empty string
			if (dataType == typeof(bool) && !string.IsNullOrEmpty(_view.GridModel.GetCellFormat(row, col)))
				return EditorTypeEnum.ToggleText;
			
			// default type
			return EditorTypeEnum.TextBox;
		}

		/// <summary>
		/// Returns the drop-down button area at the trailing edge of the cell content, one
		/// scrollbar wide. In RTL mode it sits at the left edge. Returns Rectangle.Empty when the
		/// content is narrower than the button or shorter than 5 pixels, so no click can hit it.
		/// </summary>
		internal Rectangle GetButtonRect(Rectangle rc, Style s)
		{
			rc = s.GetContentRectangle(rc);
			int buttonWidth = SystemInformation.VerticalScrollBarWidth;
			if (rc.Width < buttonWidth || rc.Height < 5)
				return Rectangle.Empty;
			if (!_view.Rtl)
				rc.X = rc.Right - buttonWidth;
			rc.Width = buttonWidth;
			return rc;
		}

		internal Rectangle GetButtonRect(Rectangle rc)
		{
			return GetButtonRect(rc, _view.Styles.Normal._style);
		}

		Rectangle GetButtonRect(int row, int col)
		{
			return GetButtonRect(_view.GetCellRectDisplay(row, col));
		}

		#region internal stuff

    #region Update Position of Editor
		/// <summary>
		/// Moves the active editor to follow the cell after scrolling or resizing. The edit is
		/// cancelled if the cell no longer exists.
		/// </summary>
		internal void UpdatePosition()
		{
			if (_ieditor != null)
			{
				if (_view.GridModel.IsBadRowCol(_row, _col))
				{
					_view.FinishEditing(true);
					return;
				}

				Rectangle rc = _view.GetCellRectEditor(_row, _col);
				_ieditor.NormeRelUpdateBounds(rc);
			}
		}
    #endregion

		#region Built in editor click handlers
		bool HandleBuiltIn(char key, Point ptMouse, bool dblClick)
		{
			switch (_editorType)
			{
				case EditorTypeEnum.Checkbox:
					return HandleCheckBox(key, ptMouse, dblClick);
				case EditorTypeEnum.ToggleText:
					return HandleToggleText(key, ptMouse, dblClick);
				case EditorTypeEnum.PopUp:
				case EditorTypeEnum.PopEdit:
					return HandlePopup(key, ptMouse, dblClick);
			}
			return false;
		}
		/// <summary>
		/// For a popup cell, Space or Enter fires the cell button event. An editable popup instead
		/// gets a text box, and false is returned so that StartEditing goes on to show it. A mouse
		/// click fires the button only when it hits the button rectangle.
		/// </summary>
		bool HandlePopup(char key, Point ptMouse, bool dblClick)
		{
			if (key != '\0')
			{
				if (_editorType == EditorTypeEnum.PopUp)
				{
					if (key == ' ' || key == '\r')
					{
						_view.Invalidate(_row, _col);
						_view.OnCellButtonClick(_args);
						_view.OnAfterEdit(_args);
						return true;
					}
					return false;
				}
				else
				{
					CreateBuiltInEditor();
					return false;
				}
			}
			Rectangle rc = _view.GetCellRectDisplay(_row, _col);
			rc = GetButtonRect(rc);
			bool buttonClick = rc.Contains(ptMouse);

			if (dblClick)
			{
				// Double-clicking the text part of an editable popup edits its text.
				// Double-clicking the button does nothing.
				if (_editorType == EditorTypeEnum.PopEdit && !buttonClick)
				{
					CreateBuiltInEditor();
					return false;
				}
				return false;
			}

			if (!buttonClick)
					return false;
			if (!_view.Selection.Contains(_row, _col))
				_view.Select(_row, _col, false);
			_view.Invalidate(_row, _col);
			_view.OnCellButtonClick(_args);
			return true;
		}
		bool HandleCheckBox(char key, Point ptMouse, bool dblClick)
		{
			switch (key)
			{
				case ' ':
					break;
				// The selection is moved only when the click is outside the current cell. This
				// keeps a multi-row selection intact, so MultiCheck can toggle all of it.
				case '\0':
					if (dblClick) return false;
					if (_view.HitTest(ptMouse.X, ptMouse.Y).Type != HitTestTypeEnum.Checkbox) 
						return false;
					if (!_view.IsCellFixed(_row, _col))
					{
						if (!_view.Selection.Contains(_row, _col) && !_view.Rows[_row].Selected)
						{
							if (!_view.GetCellRectDisplay(_view.Row, _view.Col).Contains(ptMouse))
								_view.Select(_row, _col, false);
						}
					}
					// fall through
					return ToggleCheck(_row, _col);
				default:
					if (key != '\r') return false;
					break;
			}
			// toggle check if toggle key was pressed or we clicked on the box
			return ToggleCheck(_row, _col);
		}
		bool HandleToggleText(char key, Point ptMouse, bool dblClick)
		{
			switch (key)
			{
				case ' ':
					break;
				case '\0':
					// Unlike checkboxes, toggle-text cells flip only on a double-click, so a
					// single click can still select them.
					if (!dblClick) return false;
                    // fall through
                    return ToggleText(_row, _col);
				default:
					if (key != '\r') return false;
					break;
			}
			// toggle check if toggle key was pressed or we clicked on the box
			return ToggleText(_row, _col);
		}
		/// <summary>
		/// Sets the next check state on the cell. With MultiCheck, every eligible selected cell is
		/// set to the same state. Each cell passes its own start and validate events, and the
		/// return value tells whether any cell changed.
		/// </summary>
		bool ToggleCheck(int row, int col)
		{
			CheckEnum check = _view.GetNextCheckValue(row, col);
			if (check == CheckEnum.None) return false;
			RowColEventArgs args;
			if (_view.GetEditOption(EditFlags.MultiCheck))
			{
				// when clicking on selected row, toggle selected rows checkboxes
				bool hasWork = false;
				bool listBox = (_view.SelectionMode == SelectionModeEnum.ListBox);
				if (listBox && _view.Rows[row].Selected)
				{
					// toggle check for the selected rows now
					for (int r = _view.Rows.Count - 1; r >= _view.Rows.Fixed; r--)
					{
						if (_view.Cols[col].AllowEditing && _view.Rows[r].AllowEditing &&
							_view.Rows[r].Selected && _view.GetCellCheck(r, col) != CheckEnum.None)
						{
							args = new RowColEventArgs(r, col);
							if (_view.OnStartAndValidateEdit(args))
							{
								hasWork = true;
								_view.SetCellCheckEdit(r, col, check);
								_view.OnCellChecked(args);
								_view.OnAfterEdit(args);
							}
						}
					}
					return hasWork;
				}
				// otherwise when clicking on the cell in selection, toggle checks for the selected rows in the column
				CellRange sel = _view.Selection;
				// A selection extended into the new row or a footer row excludes that row, unless
				// it is the current row.
				if (sel.r2 != _view.Row)
				{
					// move back from the last new row or footer
					if (_view.Rows[sel.r2].IsNew || _view.Rows[sel.r2].IsFooter) sel.r2--;
				}
				if (!listBox && sel.Contains(row, col))
				{
					for (int r = sel.r2; r >= sel.r1; r--)
					{
						for (int c = sel.c1; c <= sel.c2; c++)
						{
							if (_view.IsEditingAllowed(r, c))
							{
								CheckEnum checkOld = _view.GetCellCheck(r, c);
								// Only cells that have a check and differ from the target state
								// are changed, so each cell gets the same state rather than being
								// flipped.
								if (checkOld != CheckEnum.None && checkOld != check)
								{
									args = new RowColEventArgs(r, c);
									if (_view.OnStartAndValidateEdit(args, check))
									{
										hasWork = true;
										if (_view.IsCellValid(r, c))
										{
											_view.SetCellCheckEdit(r, c, check);
											_view.OnCellChecked(args);
											_view.OnAfterEdit(args);
										}
									}
								}
							}
						}
					}
					return hasWork;
				}
			}
			// toggle check for the cell specified
			args = new RowColEventArgs(row, col);
			if (!_view.OnStartAndValidateEdit(args))
				return false;
			// A validate handler may have removed the cell, so it is checked again before the
			// write.
			if (_view.IsCellValid(row, col))
			{
				_view.SetCellCheckEdit(row, col, check);
				_view.OnCellChecked(args);
				_view.OnAfterEdit(args);
			}
			return true;
		}
		bool ToggleText(int row, int col)
		{
			RowColEventArgs args = new RowColEventArgs(row, col);
			if (!_view.OnStartAndValidateEdit(args))
				return false;
			object val = _view.GetData(row, col);
			// Any value that is not a bool counts as false, so the first toggle sets the cell to
			// true.
			if (val == null || !(val is bool)) val = false;
			_view.SetDataEdit(row, col, !(bool)val, true);
			_view.OnAfterEdit(args);
			return true;
		}
		#endregion
		#region private

		//Creates a built-in editor (textbox, numerictextbox, combobox or date.-picker) and sets _editor property.
		bool CreateBuiltInEditor()
		{
			// Reuses one cached instance of each built-in editor type. The editor is kept hidden
			// until ActivateEditor has set its bounds and value.
			if (_editorType == EditorTypeEnum.None) return false;
			switch (_editorType)
			{
				case EditorTypeEnum.TextBox:
				case EditorTypeEnum.PopEdit:
					if (ReferenceEquals(_textBox, null)) _textBox = new GridEditorTextBox(_view);
					_editor = _textBox;
					break;
				case EditorTypeEnum.NumericTextBox:
				case EditorTypeEnum.NumericTextBoxNullable:
					if (ReferenceEquals(_numericTextBox, null)) _numericTextBox = new GridEditorNumericTextBox(_view);
					_numericTextBox.AllowNulls = _editorType == EditorTypeEnum.NumericTextBoxNullable;
					_editor = _numericTextBox;
					break;
				case EditorTypeEnum.DropDown:
					if (ReferenceEquals(_comboBox, null)) _comboBox = new GridEditorComboBox(_view);
					_editor = _comboBox;
					break;
				case EditorTypeEnum.DatePicker:
				case EditorTypeEnum.DatePickerNullable:
					if (ReferenceEquals(_datePicker, null)) _datePicker = new GridEditorDatePicker(_view);
					// The checkbox is shown only for the nullable picker. Checked is reset so each
					// edit starts with a value present.
					_datePicker.ShowCheckBox = _editorType == EditorTypeEnum.DatePickerNullable;
					_datePicker.Checked = true;
					_editor = _datePicker;
					break;
			}
			if (_editor != null) 
				_editor.Visible = false;
			return _editor != null;
		}
		/// <summary>
		/// Positions and initializes the editor, shows it and gives it focus. The key or click that
		/// started the edit is then replayed into it.
		/// </summary>
		void ActivateEditor(char key, Point ptMouse, bool dblClick)
		{
			_ieditor = new C1EmbeddedEditor(_editor);

			Rectangle rc = _view.GetCellRectEditor(_row, _col);

			_ieditor.NormeRelUpdateBounds(rc);

			_editor.Parent = _view;

			// The editor's IME mode is stored here and restored in FinishEditing, because it
			// inherits the grid's mode while editing.
			_editorImeMode = _editor.ImeMode;
			_editor.ImeMode = ImeMode.Inherit;
			_view.AddNewHandler.ActivateEditor(_row, _col);

			// value of the cell to edit
			object val = _view[_row, _col];
            
			// style property
			_atts.Clear();
			SellaRex cstyle = _view.GetSellaRexDisplay(_row, _col);
			AddAttribute(cstyle, "DataType");
			AddAttribute(cstyle, "Font");
			AddAttribute(cstyle, "BackColor");
			AddAttribute(cstyle, "ForeColor");
			AddAttribute(cstyle, "Format");
			AddAttribute(cstyle, "Wrap", "WordWrap");
			AddAttribute(cstyle, "Padding", "Margins");

			// copy edit mask property, first we check cell edit mask value,
			// then check grid edit mask value
			string mask = cstyle.EditMask;
			if (mask == null || mask.Length == 0) mask = _view.EditMask;
			if (mask!=null && mask.Length > 0)
				_atts["EditMask"] = mask;
			// make sure editor knows what keys to accept
			_atts["AcceptEscape"] = true;
			_atts["AcceptReturn"] = true;
			_atts["AcceptTab"] = true;
			_atts["AcceptShiftTab"] = true;
			// since bug 89989 call to display value with rightalign padding will result in error,
			// because it will be adjusted in FormFormatted
			string dispVal = _view.GetDataDisplay(_row, _col);
			_atts["ContentAlignment"] = cstyle.GetEditorContentAlign(_view, dispVal);
			// With an edit mask, the formatted display text is edited, except when the value is
			// numeric and the numeric editor is on.
			if (_atts.Contains("EditMask"))
			{
				// set editor text if we have mask

				if (val == null || !Types.IsNumeric(val.GetType()) || !_view.GetEditOption(EditFlags.UseNumericEditor))
					 val = dispVal;
			}
			
			// initialize the editor
			_ieditor.NormeRelInitialize(val, _atts);
			// NormeRelInitialize may end the edit through events, which clears _ieditor.
			if (_ieditor == null) 
				return;
			_ieditor.NormeRelUpdateBounds(rc);
			TextBoxBase tb = GetTextBoxFromEditor(_editor);
			if (tb != null)
			{
				Column c = _view?.Cols?[_col];
				if (c != null)
				{
					int maxlength = c.MaxLength;
					// A negative MaxLength leaves the text box limit unchanged.
					if (0 <= maxlength)
					{
						tb.MaxLength = maxlength;
					}
				}
			}
			// call event before showing to allow custom editor replacement
			_view.OnSetupEditor(_args);
			// OnSetupEditor handlers may cancel the edit by clearing _editor.
			if (_editor == null) return;
			// hookup event handlers for the built-in edit controls
			HookupEventHandlers(true);
			// release capture in case the mouse is captured
			if (_view.Capture)
				_view.Capture = false;
			_view.ResetMouseOperation();
			// Show editor
			_editor.Visible = true;
			// fokus
			_editor.Focus();
			// hide text
			_view.Invalidate(_row, _col);

			// changed/Cycle value of editor with double clicked		
			if (dblClick && _view.GetEditOption(EditFlags.CycleOnDoubleClick))
			{
				// combobox cycling items
				if (_editor is ComboBox)
				{
					ComboBox combo = _editor as ComboBox;
					if (combo.Items.Count > 0)
					{
						int selIndex = combo.SelectedIndex;
						if (selIndex > -1 || combo.DropDownStyle == ComboBoxStyle.DropDownList)
						{
							// The double-click moves to the next item, wrapping to the first (with
							// 3 items, index 2 goes to 0), and the edit ends at once. A free-text
							// combo with no selection is not cycled.
							combo.SelectedIndex = (selIndex + 1) % combo.Items.Count;
							if (_view.FinishEditing()) 
								return;
						}
					}
				}
			}

			// select text with double-click or space
			TextBoxBase tb2 = GetTextBoxFromEditor(_editor);
			if (tb2 != null)
			{
				// Space or a double-click puts the caret at the end. Any other start selects all,
				// so typing replaces the text.
				if (key == ' ' | dblClick)
					tb2.Select(tb2.Text.Length, 0);
				else
					tb2.SelectAll();
			}

			// some cases:
			if (_editor != null && key != '\0' && _editor.ContainsFocus)
			{
				// typing in editor when editing started
				if (key > ' ')
				{
					// A typed printable key is replayed into the editor. Text and list controls
					// get a posted character message. Other editors get simulated input, with the
					// case flipped when Caps Lock is on, because simulated input applies Caps Lock
					// again.
					Control ctl = GetControlForPostMessageInput(_editor);
					if (ctl == null)
					{
						// caps key not return proper value from PostMessage
						if (Win32.GetCapsLock())
							key = (Char.IsUpper(key)) ? Char.ToLower(key) : Char.ToUpper(key);
						// after send SendKey, the keyborad buffer is unsupported,
						// so we need use PostMessage for sub TextBox of ComBox
						Win32.SendKeyAsInput(key);
					}
					else
					{
						// use Post message for TextBox and ListBox
						Win32.PostMessageW(ctl, 0x0102, (int)key);
					}
				}
				// alt-down arrow - open dropdown
				if (key == '\u000A')
				{
					if (_editor is ComboBox)
						((ComboBox)_editor).DroppedDown = true;
					else if (_editor.GetType().GetProperty("DroppedDown") != null)
						SendKeys.SendWait("%{down}");
				}
			}

			// want mouse message to get through? if clicked on the button and edit operation did not start then clicked on the button - ignore this position.
			if (_editor != null && key == '\0' && ptMouse != Point.Empty)
			{
				DateTimePicker dtp = _editor as DateTimePicker;
				// A click on the button below a short date picker is moved up into the picker, so
				// the click still opens it.
				if (dtp != null && GetButtonRect(_row, _col).Contains(ptMouse)
					&& _editor.Location.Y + _editor.Height < ptMouse.Y) ptMouse.Y = _editor.Location.Y;
				Point pt = _editor.PointToClient(_view.PointToScreen(ptMouse));
				// For a date picker with a checkbox, a click inside its square (x within one
				// height) is not forwarded. Otherwise it would toggle the null checkbox.
				if (dtp == null || 
					(!dtp.ShowCheckBox || pt.X > dtp.Height))		// don't do for checkbox
				{
					if (_editor.Bounds.Contains(ptMouse))
					{
						// The mouse down and up are posted at the editor's client point, so the
						// click that started editing also acts in the editor.
						Win32.PostMessage(_editor.Handle, 0x0201, 0, pt);
						Win32.PostMessage(_editor.Handle, 0x0202, 0, pt);
					}
				}
			}
		}
		
		/// <summary>
		/// Determines whether the specified control is the same type
		/// as specified by class name.
		/// </summary>
		/// <param name="ctl">The CTL.</param>
		/// <param name="className">Name of the class.</param>
		/// <returns>
		/// 	<c>true</c> if the specified control is a type specified by the class name; otherwise, <c>false</c>.
		/// </returns>
		bool IsControlGivenByClassName(Control ctl, string className)
		{
			for (Type t = ctl.GetType();
				t != typeof(Control);
				t = t.BaseType)
			{
				if (t.ToString() == className)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Gets a text box from the given editor control. If none is found, returns null.
		/// Use this method instead of repeated casting to TextBoxBase
		/// because most of them inevitably fail.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <returns>The embedded TextBoxBase control or null if none is found.</returns>
		TextBoxBase GetTextBoxFromEditor(Control control)
		{
			TextBoxBase tb = control as TextBoxBase;
			if (tb != null)
				return tb;

			return null;
		}

		/// <summary>
		/// Finds the control that should receive posted character messages: the editor itself if it
		/// is a text or list control, else its first text or list child window.
		/// </summary>
		Control GetControlForPostMessageInput(Control control)
		{
			if (control is TextBoxBase || control is ListControl)
				return control;

			// we don't have wrappers for Editbase, so try using it as TextBoxBase
			TextBoxBase tb = GetTextBoxFromEditor(control);
			if (tb != null)
				return tb;
			List<IntPtr> handles = new List<IntPtr>();
			// The list is passed to the native callback as a GCHandle pointer. The handle is freed
			// in finally so the list is not pinned forever.
			GCHandle gch = GCHandle.Alloc(handles);
			IntPtr ptr = GCHandle.ToIntPtr(gch);
			try
			{
				Win32.EnumWindowProc ewp = FindFirstChildControlForPostMessageInput;
				Win32.EnumChildWindows(_editor, ewp, ptr);
			}
			finally
			{
				gch.Free();
			}

			if(handles.Count > 0)
				return Control.FromHandle(handles[0]);

			if (IsControlGivenByClassName(control, "GrapeCity.Win.Editors.EditBase"))
				return control;

			return null;
		}

		bool FindFirstChildControlForPostMessageInput(IntPtr hWnd, IntPtr lParam)
		{
			GCHandle gch = GCHandle.FromIntPtr(lParam);
			if (gch.Target == null)
				return false;
			List<IntPtr> handles = gch.Target as List<IntPtr>;
			Control control = Control.FromHandle(hWnd);
			if (GetTextBoxFromEditor(control) != null || control is ListControl)
			{
				handles.Add(hWnd);
				// Returning false stops the enumeration after the first match.
				return false;
			}
			return true;
		}

		/// <summary>
		/// Copy an attribute from cell styles to editor attributes collection.
		/// </summary>
		/// <param name="sellaRex">Cell style to copy attribute value from.</param>
		/// <param name="attName">Name of attribute.</param>
		void AddAttribute(SellaRex sellaRex, string attName)
		{
			AddAttribute(sellaRex, attName, attName);
		}

		/// <summary>
		/// Copy an attribute from cell styles to editor attributes collection.
		/// </summary>
		/// <param name="sellaRex">Cell style to copy attribute value from.</param>
		/// <param name="attName">Name of attribute.</param>
		/// <param name="keyName">Name of key in attribute collection.</param>
		void AddAttribute(SellaRex sellaRex, string attName, string keyName)
		{
			object value = sellaRex._style.GetAttribute(attName);
			if (value == null)
				return;
			// copy alpha
			if (value is SolidBrush)
			{
				Color clr = ((SolidBrush)value).Color;
				// Editors cannot use translucent colors, so the alpha is forced to 255.
				if (clr.A != 255)
					clr = Color.FromArgb(255, clr);
				value = clr;
			}
			_atts[keyName] = value;
		}

		void HookupEventHandlers(bool hookUp)
		{
			if (_editor != null)
			{
				if (hookUp)
				{
					_editor.Leave += new EventHandler(Editor_Leave);
					_editor.KeyDown += new KeyEventHandler(this.Editor_KeyDown);
					_editor.KeyUp += new KeyEventHandler(this.Editor_KeyUp);
					_editor.KeyPress += new KeyPressEventHandler(this.Editor_KeyPress);
					_editor.TextChanged += new EventHandler(this.Editor_OnChangeEdit);
                }
				else
				{
					_editor.Leave -= new EventHandler(Editor_Leave);
					_editor.KeyDown -= new KeyEventHandler(this.Editor_KeyDown);
					_editor.KeyUp -= new KeyEventHandler(this.Editor_KeyUp);
					_editor.KeyPress -= new KeyPressEventHandler(this.Editor_KeyPress);
					_editor.TextChanged -= new EventHandler(this.Editor_OnChangeEdit);
				}
			}
		}
		void Editor_Leave(object sender, EventArgs e)
		{
			FinishEditing(false);
		}
		void FinishEditingByKeyEvent(KeyEventArgs e)
		{
			if (_ieditor == null)
				return;
			// is it finish edit keys?
			bool fe = _ieditor.NormeRelKeyDownFinishEdit(e);
			// check arrow keys
			Keys key = e.KeyCode;
			// Left and Right end the edit only when ExitOnLeftRightKeys is set. Otherwise they
			// move the caret.
			if (key == Keys.Left || key == Keys.Right)
				if (!_view.GetEditOption(EditFlags.ExitOnLeftRightKeys))
					fe = false;
			
			// try finish edit
			if (fe)
			{
				// cancel changes on 'escape' and on handled
				bool cancel = e.Handled || e.KeyCode == Keys.Escape;
				int row = _view.Row;
				// this is to notify that original selection is being changed
				_startEditAfterMovingSelection = _editor != null; // editing option may be reset by handler
				if (FinishEditing(cancel))
				{
					// After a successful finish, an unhandled key goes on to grid navigation.
					// _editKeyHandled then suppresses the matching KeyPress.
					if (!e.Handled)
						_view._kbdHandler.HandleEditorKey(e);
					e.Handled = true;
					_editKeyHandled = true;
				}
				_startEditAfterMovingSelection = false;
			}
		}
		void Editor_KeyDown(object sender, KeyEventArgs e)
		{
			_editKeyHandled = false;
			if (e.Handled) 
				return;

			KeyEditEventArgs ekea = new KeyEditEventArgs(_row, _col, e);
			_view.OnKeyDownEdit(ekea);
			e.Handled = ekea.Handled;
			if (ekea.Handled) return;

			if (e.KeyCode == Keys.F2)
			{
				TextBoxBase tb = GetTextBoxFromEditor(_editor);
				if (tb != null)
				{
					// like Excel: if cursor at the beginning and all the text is selected, move cursor to the end!
					// F2 key toggles between these two edit modes.
					if (tb.SelectionStart == 0 && tb.SelectionLength == tb.TextLength)
					{
						tb.Select(tb.TextLength, 0);
					}
					else 
						tb.SelectAll();
				}
			}

			// With _escPassThrough, finish keys are handled on KeyUp instead of KeyDown.
			if (!_escPassThrough)
				FinishEditingByKeyEvent(e);
			//	update selection mechanism as added action of edited cell by key
			MoveSelectionOfEmptyEditedCellByKey(e.KeyCode, Keys.Home, _view.Cols.Fixed);
			MoveSelectionOfEmptyEditedCellByKey(e.KeyCode, Keys.End, _view.Cols.Count - 1);
		}

		//	update selection mechanism as added action of edited cell by key
		void MoveSelectionOfEmptyEditedCellByKey(Keys inputKey, Keys checkKey, int moveToCol)
		{
			if (inputKey == checkKey && _col != moveToCol)
			{
				if (_ieditor != null)
				{
					object editorValue = _ieditor.NormeRelGetValue();
					if (editorValue == null || editorValue is DBNull || (editorValue is string && string.IsNullOrEmpty(editorValue.ToString())))
					{
						object cellValue = _view[_row, _col];
						if (cellValue == null || cellValue is DBNull || (cellValue is string && string.IsNullOrEmpty(cellValue.ToString())))
						{
							FinishEditing(true);
						}
						else
						{
							FinishEditing(false);
						}
						_view.AddNewHandler.SelectionChanged(_view.Rows.Count - 1, _view.Col);
						_view.Col = moveToCol;
					}
				}
			}
		}

		void Editor_KeyUp(object sender, KeyEventArgs e)
		{
			if (!e.Handled)
			{
				KeyEditEventArgs ekea = new KeyEditEventArgs(_row, _col, e);
				_view.OnKeyUpEdit(ekea);
				e.Handled = ekea.Handled;
			}
			if (_escPassThrough)
				FinishEditingByKeyEvent(e);
		}


		void Editor_KeyPress(object sender, KeyPressEventArgs e)
		{
			// This character is always dropped before it reaches the editor or user handlers.
			if (e.KeyChar == '\u263b')
				e.Handled = true;
			if (_editKeyHandled)
			{
				_editKeyHandled = false;
				e.Handled = true;
			}
			if (!e.Handled)
			{
				KeyPressEditEventArgs kpeea = new KeyPressEditEventArgs(_row, _col, e.KeyChar);
				_view.OnKeyPressEdit(kpeea);
				e.Handled = kpeea.Handled;
			}
		}
		void Editor_OnChangeEdit(object sender, EventArgs e)
		{
			_view.OnChangeEdit(e);
		}
        #endregion
		#endregion
    }
    #endregion
}
