/*
 * Runs in-cell editing for a grid view. It decides which kind of editor a cell needs and handles
 * checkbox, toggle-text and popup-button cells directly, without hosting a control. For other
 * cells it shows a reused text, numeric, combo or date control over the cell. StartEditing picks
 * the editor: the grid's custom control for the cell first, otherwise a built-in one. It fires the
 * start event, and ActivateEditor then initializes the control from the cell style, positions it,
 * hooks its key and leave events and forwards the key or click that began the edit. FinishEditing
 * validates, reads the value, unhooks, hides the control and writes the value back, firing
 * after-edit or leave-edit events. A non-null _editor marks an edit in progress, and _row, _col
 * and _args describe that edit for every handler method.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.Util.Styles;
using C1.Win.BrateTra.Classic;

namespace C1.Win.BrateTra
{
	// not Serializable
	internal class GridEditHandler
	{
		/// <summary>
		/// Owning grid; every event, data read and data write of an edit goes through it.
		/// </summary>
		internal BrateTraBase	_view;
		/// <summary>
		/// Cell of the current edit, set by StartEditing and reused by FinishEditing,
		/// UpdatePosition and the key handlers.
		/// </summary>
		internal int			_row;
		internal int			_col;
		/// <summary>
		/// Created once per StartEditing and passed to the start, setup, after-edit and leave-edit
		/// events; its Cancel flag is read after OnStartEditInternal.
		/// </summary>
		internal RowColEventArgs _args;
		/// <summary>
		/// Computed once per StartEditing; HandleBuiltIn and CreateBuiltInEditor branch on it.
		/// </summary>
		internal EditorTypeEnum _editorType;
		/// <summary>
		/// Set when OnValidateEdit reports a failure and cleared at the start of each FinishEditing
		/// that gets past the early exits.
		/// </summary>
		internal bool			_validateFailed;
		internal EditFlags		_options;

		/// <summary>
		/// Built-in controls are created lazily by CreateBuiltInEditor and reused for every later
		/// edit of the same type.
		/// </summary>
		internal Control		_textBox;
		internal Control		_comboBox;
		internal Control		_datePicker;
		internal Control		_numericTextBox;
		/// <summary>
		/// Active editor control; null whenever no edit is open.
		/// </summary>
		internal Control		_editor;
		/// <summary>
		/// Wrapper around _editor created in ActivateEditor; supplies the value, its validity, the
		/// bounds update and which keys finish the edit.
		/// </summary>
		internal IC1EmbeddedEditor _ieditor;

		// set when a key finished the edit, so the matching KeyPress is swallowed
		internal bool _editKeyHandled;
		
		internal GridEditHandler(BrateTraBase view)
		{
			_view = view;
			_options = EditFlags.All;
		}

		internal Control Editor
		{
			get {return _editor;}
			set
			{
				if (value == _editor) return;
				_editor = value;
			}
		}

		#region Editing
		/// <summary>
		/// key 0 means the edit came from the mouse; force skips the CanStartEdit veto. Returns
		/// true if a control editor is now active or a built-in handler (checkbox, toggle text,
		/// popup button) completed the action.
		/// </summary>
		internal bool StartEditing(int row, int col, char key, bool force, Point ptMouse, bool dblClick)
		{
			_editKeyHandled = false;
			// Only one edit at a time; a call during an open edit does nothing.
			if (_editor != null) return false;

			_row = row;
			_col = col;
			_args = new RowColEventArgs(row, col);

			bool canStart = _view.CanStartEdit(row, col);
			if (!force && !canStart)
			{
				_editor = null;
				_ieditor = null;
				return false;
			}

			_editorType = GetEditorType(row, col);

			// allow clicking on [...], but nowhere else
			if (key == 0 && !dblClick && _editorType != EditorTypeEnum.Checkbox) 
			{
				Rectangle rc = _view.GetCellRectDisplay(row, col);
				rc = GetButtonRect(rc);
				if (!rc.Contains(ptMouse)) return false;
			}

			if (_view._showButtons == ShowButtonsEnum.Never)
				_view.Invalidate(row, col);

			if (_editorType != EditorTypeEnum.Checkbox)
			{
				// Checkbox cells skip this because HandleCheckBox decides itself whether the click
				// should select the cell.
				if (!_view.Selection.Contains(row, col)) _view.Select(row, col, false);
			}

			_view.ShowCell(row, col);

			// find out what the editor is going to be
			if (_editor == null) _editor = GetCellEditor(row, col);
			if (_editor == null)
			{
				// AddNewHandler is told before the built-ins run, because a checkbox toggle or
				// popup click completes the edit here and is then reported with SetDataEdit.
				_view.AddNewHandler.ActivateEditor(row, col);
				// handle built-in editors
				bool done = HandleBuiltIn(key, ptMouse, dblClick);
				if (done) 
				{
					_view.AddNewHandler.SetDataEdit(row, col);
					return done;
				}
			}
			// Checkbox, ToggleText and PopUp have no case in CreateBuiltInEditor, so if their
			// handler declined, the edit ends here. A PopEdit handler may already have created the
			// text box, so creation is skipped.
			if (_editor == null && !CreateBuiltInEditor()) return false;

			_view.OnStartEditInternal(_args);
			// A StartEdit handler can cancel or clear Editor; either aborts the edit.
			if (_args.Cancel || _editor == null)
			{
				_editor = null;
				return false;
			}

			ActivateEditor(key, ptMouse, dblClick);
			// ActivateEditor can leave _editor null, either through a SetupEditor handler or when
			// CycleOnDoubleClick finishes the edit at once.
			return _editor != null;
		}

		/// <summary>
		/// Returns true when no edit remains open, and false when the editor must stay up because
		/// validation failed or focus went back to it.
		/// </summary>
		internal bool FinishEditing(bool cancel)
		{
			// check some flags set on our internal "grid" 
			// to determine whether we need to even try to edit

			if (_view == null || _view.IsDisposed || _view.AddNewHandler == null || _view._grid == null)
				return true;
			// While the add-new row wants to keep editing, the call returns true and leaves the
			// editor untouched.
			if (_view.AddNewHandler._keepEditing) return true;
			
			_validateFailed = false;

			if (_editor == null) return true;

			// A cell that is no longer valid, for example after rows were removed, forces a cancel
			// so nothing is written to a stale position.
			if (_view._grid.IsBadRowCol(_row, _col)) cancel = true;

			// let the grid validate
			if (!cancel)
			{
				// allow AddNew row to alter the result
				bool valid = _ieditor != null ? _ieditor.NormeRelValueIsValid() : true;
				// The editor's own validity is passed in; a true result means failure, so the cell
				// is scrolled into view and the editor stays open.
				bool fail = _view.OnValidateEdit(_row, _col, valid);
				if (fail)
				{
					_view.ShowCell(_row, _col);
					_validateFailed = true;
					return false;
				}
			}

			// Checked again because the validation handler can end the edit itself.
			if (_editor == null) return true;
			object value = null;
			if (_ieditor == null) 
			{
				// Without a wrapper no value can be read, so the edit is treated as cancelled.
				cancel = true;
			}
			else
			{
				// could validate value here...
				value = _ieditor.NormeRelGetValue();
			}

			// remove event handlers
			HookupEventHandlers(false);
			
			// release mouse capture
			_editor.Capture = false;

			// set focus back to our grid
			if (_editor.ContainsFocus) _view.Focus();

			// validator may have refocused editor; do not close
			if (_editor != null && _editor.ContainsFocus)
			{
				// reconnect event handlers
				HookupEventHandlers(true);
				// Returns false with handlers restored, so the edit stays fully live.
				return false;
			}

			// OK, at this point we're really OK to hide and forget about the editor
			if (_editor != null) _editor.Visible = false;
			// Cleared before the events below, so a StartEditing or FinishEditing called from them
			// sees no open edit.
			_editor = null;
			_ieditor = null;

			// store the value in the grid or exit on a cancel
			if (!cancel)
			{
				// AfterEdit fires only if SetDataEdit accepts the value; a rejected value raises
				// neither AfterEdit nor LeaveEdit.
				if (_view.SetDataEdit(_row, _col, value, true))
				{
					_view.AddNewHandler.SetDataEdit(_row, _col);
					_view.OnAfterEdit(_args);
				}
			}
			else _view.OnLeaveEdit(_args);
			// Runs for both commit and cancel.
			_view.AddNewHandler.FinishEditing();

			// let data source know when it loses focus
			if (!_view.Focused && _view._grid.IsDataBound()) 
				_view._grid._dataSource.OnLostFocus();

			return true;
		}

		/// <summary>
		/// Opens an editor on the current cell automatically when the grid is focused, editing is
		/// allowed and EditOnRequest is off. Neither key passed is above ' ', so ActivateEditor
		/// types no character. Space is used for DropDown and DatePicker, since '\r' would drop a
		/// combo open. Checkbox, ToggleText and PopUp cells are never opened here.
		/// </summary>
		internal bool EnsureEditorActive()
		{
			if (!_view.AllowEditing ||
				!_view.Focused ||
				!_view.Selection.IsValid ||
				_view.GetEditOption(EditFlags.EditOnRequest))
				return false;

			// when we're mid-operation, don't mess with the editor
			switch (_view._mouseHandler.State)
			{
				case MouseStateEnum.Resizing:
				case MouseStateEnum.Freezing:
				case MouseStateEnum.PreDragging:
				case MouseStateEnum.Dragging:
				case MouseStateEnum.SelectingRows:
					return false;
			}
			switch (GetEditorType(_view.Row, _view.Col))
			{
				case EditorTypeEnum.TextBox:
				case EditorTypeEnum.NumericTextBox:
				case EditorTypeEnum.PopEdit:
					return StartEditing(_view.Row, _view.Col, 
						'\r', true, Point.Empty, false);

				case EditorTypeEnum.DropDown:
				case EditorTypeEnum.DatePicker:
					return StartEditing(_view.Row, _view.Col, 
						' ', true, Point.Empty, false);
			}
			return false;
		}

		internal Control GetCellEditor(int row, int col)
		{
			return _view._grid.GetCellEditor(row, col);
		}

		/// <summary>
		/// Precedence: custom editor style, check value, combo list ("..." is popup, "|..."
		/// editable popup, anything else a list), data map, enum type, DateTime without mask, bool
		/// with format, numeric without mask when UseNumericEditor is on, else TextBox. Example: a
		/// DateTime cell with any edit mask gets a TextBox rather than a DatePicker.
		/// </summary>
		internal EditorTypeEnum GetEditorType(int row, int col)
		{
			Control ctl = GetCellEditor(row, col);
			if (ctl != null)
			{
				// Wrapped only to ask the control for its edit style.
				C1EmbeddedEditor ie = new C1EmbeddedEditor(ctl);
				switch (ie.NormeRelGetStyle())
				{
					case UITypeEditorEditStyle.DropDown:
						return EditorTypeEnum.DropDown;
					case UITypeEditorEditStyle.Modal:
						return EditorTypeEnum.PopUp;
					default:
						return EditorTypeEnum.TextBox;
				}
			}

			if (_view.GetCellCheck(row, col) != CheckEnum.None)
				return EditorTypeEnum.Checkbox;

			string cl = _view._grid.GetCellComboList(row, col);
			if (cl != null && cl.Length > 0)
			{
				if (cl == "...") return EditorTypeEnum.PopUp;
				if (cl == "|...") return EditorTypeEnum.PopEdit;
				return EditorTypeEnum.DropDown;
			}
			DataMap dm =_view._grid.GetCellDataMap(row, col);
			if (dm != null) return EditorTypeEnum.DropDown;

			Type type = _view._grid.GetCellDataType(row, col);
			if (type != null)
			{
				if (type.IsEnum) return EditorTypeEnum.DropDown;
			}

			string mask = _view._grid.GetCellEditMask(row, col);
			// An empty cell mask falls back to the view-wide EditMask.
			if (mask == null || mask.Length == 0)
				mask = _view.EditMask;

			if (type == typeof(DateTime))
				if (mask == null || mask.Length == 0)
					return EditorTypeEnum.DatePicker;
		
			// bool with a format string => toggle text editor

			if (type == typeof(bool)) 
			{
				string fmt = _view._grid.GetCellFormat(row, col);
				if (fmt != null && fmt.Length > 0) return EditorTypeEnum.ToggleText;
			}
			
			if (C1.Win.BrateTra.Util.Types.IsNumeric(type)
				&& _view.GetEditOption(EditFlags.UseNumericEditor))
			{
				if (mask == null || mask.Length == 0)
					return EditorTypeEnum.NumericTextBox;
			}

			return EditorTypeEnum.TextBox;
		}

		/// <summary>
		/// Returns a strip at the right of the content area as wide as a vertical scroll bar.
		/// Example: content X=0, width 100, bar width 17 gives X=83, width 17. Content narrower
		/// than the bar or under 5 pixels tall gives Rectangle.Empty.
		/// </summary>
		internal Rectangle GetButtonRect(Rectangle rc, C1.Win.BrateTra.Util.Styles.Style s)
		{
			// find out the client area
			rc = s.GetContentRectangle(rc);

			// buttons are appended: length it's the size of scroll bar
			int w = SystemInformation.VerticalScrollBarWidth;
			if (rc.Width < w || rc.Height < 5) return Rectangle.Empty;

			// button width is the width of a vertical scroll bar
			rc.X = rc.Right - w;
			rc.Width = w;

			return rc;
		}

		internal Rectangle GetButtonRect(Rectangle rc)
		{
			// Measured with the Normal style, not the cell's own style.
			return GetButtonRect(rc, _view.Styles.Normal._style);
		}

		/// <summary>
		/// Moves the open editor onto its cell's current rectangle, or cancels the edit through the
		/// view if the cell is no longer valid.
		/// </summary>
		internal void UpdatePosition()
		{
			if (_ieditor != null)
			{
				if (_view._grid.IsBadRowCol(_row, _col))
				{
					_view.FinishEditing(true);
					return;
				}
				Rectangle rc = _view.GetCellRectEditor(_row, _col);
				_ieditor.NormeRelUpdateBounds(rc);
			}
		}
		#endregion Editing

		#region Built-In Editors
		
		/// <summary>
		/// Static, so all handlers share one table; ActivateEditor clears and refills it before
		/// each NormeRelInitialize.
		/// </summary>
		static System.Collections.Hashtable _atts = new Hashtable();

		// return true if the grid needs an editor, but it was handled by the support object;
		// return false if the grid should keep handling it
		private bool HandleBuiltIn(char key, Point ptMouse, bool dblClick)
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
				default:
					return false;
			}
		}

		/// <summary>
		/// Keys: for PopUp, space or enter fires the button click and AfterEdit, and other keys are
		/// declined. For PopEdit, any key creates the text box and returns false, so StartEditing
		/// activates it. Mouse: a double click outside the button on PopEdit creates the text box,
		/// and a single click on the button fires the click.
		/// </summary>
		private bool HandlePopup(char key, Point ptMouse, bool dblClick)
		{
			if (key != 0)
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
				// pressing any other key should start the editor
				CreateBuiltInEditor();
				return false;
			}

			Rectangle rc = _view.GetCellRectDisplay(_row, _col);
			rc = GetButtonRect(rc);
			bool pop = rc.Contains(ptMouse);

			if (dblClick)
			{
				// for editable popups, click between borders to start edit
				if (_editorType == EditorTypeEnum.PopEdit && !pop)
				{
					CreateBuiltInEditor();
					return false;
				}
				return false;
			}
			if (!pop) return false;

			if (!_view.Selection.Contains(_row, _col))
				_view.Select(_row, _col, false);

			// mouse down on button - show popup
			_view.Invalidate(_row, _col);
			// Unlike the keyboard path, the mouse path fires no AfterEdit.
			_view.OnCellButtonClick(_args);
			return true;
		}

		/// <summary>
		/// Space and enter toggle. A mouse action toggles only on a single click that hits the
		/// checkbox area, and any other key is declined.
		/// </summary>
		private bool HandleCheckBox(char key, Point ptMouse, bool dblClick)
		{
			switch (key)
			{
				case ' ':
					// toggle check
					break;
				case '\0':
					if (dblClick) return false;
					if (_view.HitTest(ptMouse.X, ptMouse.Y).Type != HitTestTypeEnum.Checkbox)
						return false;
					
					// it's off cell selection so do the equivalent of mouse
					if (!_view.IsCellFixed(_row, _col))
					{
						if (!_view.Selection.Contains(_row, _col)
							&& !_view.Rows[_row].Selected)
						{
							Rectangle rc = _view.GetCellRectDisplay(_view.Row, _view.Col);
							if (!rc.Contains(ptMouse)) _view.Select(_row, _col, false);
						}
					}

					return ToggleCheck(_row, _col);
				default:
					if (key != '\r') return false;
					break;
			}
			return ToggleCheck(_row, _col);
		}

		/// <summary>
		/// Space, enter and double-click toggle; a single click or any other key is declined.
		/// </summary>
		private bool HandleToggleText(char key, Point ptMouse, bool dblClick)
		{
			switch (key)
			{
				case ' ':
					// toggle text
					break;
				case '\0':
					if (!dblClick) return false;
					return ToggleText(_row, _col);
				default:
					if (key != '\r') return false;
					break;
			}
			return ToggleText(_row, _col);
		}

		/// <summary>
		/// The next value is computed once from the clicked cell and applied to every target, and
		/// each target must pass OnStartAndValidateEdit. With MultiCheck in ListBox mode on a
		/// selected row, each selected row with a checkbox in this column changes, working
		/// bottom-up. Otherwise every checkbox in the selection containing the cell changes, and
		/// true is returned even if no cell changed.
		/// </summary>
		private bool ToggleCheck(int row, int col)
		{
			CheckEnum checkType = _view.GetNextCheckValue(row, col);
			if (checkType == CheckEnum.None) return false;

			RowColEventArgs args;

			// if the cell is in a selection, toggle checks for all cells.
			if (_view.GetEditOption(EditFlags.MultiCheck))
			{
				// When in ListBox selection mode, toggle check for all selected rows
				// that have a check box.
				bool listSel = _view.SelectionMode == SelectionModeEnum.ListBox;

				if (listSel && _view.Rows[row].Selected)
				{
					for (int i = _view.Rows.Count - 1; i >= _view.Rows.Fixed; i--)
					{
						if (_view.Rows[i].Selected
							&& _view.GetCellCheck(i, col) != CheckEnum.None)
						{
							args = new RowColEventArgs(i, col);
							if (_view.OnStartAndValidateEdit(args))
							{
								_view.SetCellCheckEdit(i, col, checkType);
								_view.OnAfterEdit(args);
							}
						}
					}
					return true;
				}

				CellRange cr = _view.Selection;
				// Example: selection rows 2 to 5, current row 3, row 5 the new row, so r2 becomes
				// 4.
				if (cr.r2 != _view.Row && _view.Rows[cr.r2].IsNew)
					cr.r2--; // skip the new row
				if (!listSel && cr.Contains(row, col))
				{
					for (int r = cr.r2; r >= cr.r1; r--)
						for (int c = cr.c1; c <= cr.c2; c++)
						{
							if (_view.GetCellCheck(r, c) != CheckEnum.None)
							{
								args = new RowColEventArgs(r, c);
								if (_view.OnStartAndValidateEdit(args)
									&& _view.IsCellValid(r, c))
								{
									_view.SetCellCheckEdit(r, c, checkType);
									_view.OnAfterEdit(args);
								}
							}
						}
					return true;
				}

			}

			// not multicheck: change the checkbox of just this cell
			args = new RowColEventArgs(row, col);
			if (!_view.OnStartAndValidateEdit(args)) return false;

			_view.SetCellCheckEdit(row, col, checkType);
			_view.OnAfterEdit(args);

			return true;
		}

		/// <summary>
		/// A null or non-bool value counts as false, so the first toggle writes true.
		/// </summary>
		private bool ToggleText(int row, int col)
		{
			RowColEventArgs e = new RowColEventArgs(row, col);
			if (!_view.OnStartAndValidateEdit(e)) return false;

			object value = _view.GetData(row, col);
			if (value == null || !(value is bool)) value = false;
			
			_view.SetDataEdit(row, col, !(bool)value, true);
			_view.OnAfterEdit(e);

			return true;
		}

		/// <summary>
		/// Only TextBox and PopEdit, which share the text box, NumericTextBox, DropDown and
		/// DatePicker get a control; other types leave _editor as it was.
		/// </summary>
		private bool CreateBuiltInEditor()
		{
			// no editor so we're left to our own devices
			if (_editorType == EditorTypeEnum.None) return false;

			Control ctl = null;
			switch (_editorType)
			{
				case EditorTypeEnum.TextBox:
				case EditorTypeEnum.PopEdit:
					if (_textBox == null)
					{
						ctl = new GridEditorTextBox(_view);
						_textBox = ctl;
					}
					_editor = _textBox;
					break;
				case EditorTypeEnum.NumericTextBox:
					if (_numericTextBox == null)
					{
						ctl = new GridEditorNumericTextBox();
						_numericTextBox = ctl;
					}
					_editor = _numericTextBox;
					break;
				case EditorTypeEnum.DropDown:
					if (_comboBox == null)
					{
						ctl = new GridEditorComboBox(_view);
						_comboBox = ctl;
					}
					_editor = _comboBox;
					break;
				case EditorTypeEnum.DatePicker:
					if (_datePicker == null)
					{
						ctl = new GridEditorDatePicker(_view);
						_datePicker = ctl;
					}
					_editor = _datePicker;
					break;
			}

			return _editor != null;
		}

		/// <summary>
		/// Order matters: wrap, hide and parent, initialize from attributes, place, fire
		/// SetupEditor, which may clear the editor, hook events, show and focus. After that come
		/// double-click cycling, text selection, and forwarding of the starting key or click.
		/// </summary>
		private void ActivateEditor(char key, Point ptMouse, bool dblClick)
		{
			_ieditor = new C1EmbeddedEditor(_editor);

			_editor.Visible = false;
			_editor.Parent = _view;
			_editor.ImeMode = System.Windows.Forms.ImeMode.Inherit;

			_view.AddNewHandler.ActivateEditor(_row, _col);

			// get raw value
			object value = _view[_row, _col];

			// set editor properties
			_atts.Clear();

			SellaRex cs = _view.GetSellaRexDisplay(_row, _col);
			
			AddAttribute(cs, "DataType");
			AddAttribute(cs, "Font");
			AddAttribute(cs, "BackColor");
			AddAttribute(cs, "ForeColor");
			AddAttribute(cs, "Format");
			AddAttribute(cs, "Wrap", "WordWrap");
			AddAttribute(cs, "Padding", "Margins");

			string mask = cs.EditMask;
			if (mask == null || mask.Length == 0)
				mask = _view.EditMask;
			if (mask != null && mask.Length > 0)
				_atts["EditMask"] = mask;

			// Lets the editor receive Escape, Return, Tab and Shift+Tab itself, so Editor_KeyDown
			// can decide whether they end the edit.
			_atts["AcceptEscape"] = true;
			_atts["AcceptReturn"] = true;
			_atts["AcceptTab"] = true;
			_atts["AcceptShiftTab"] = true;

			// set alignment based on value			
			string v = _view.GetDataDisplay(_row, _col);
			_atts["ContentAlignment"] = cs.GetEditorContentAlign(v);
			
			// "fix" value for masked editor
			if (_atts.Contains("EditMask")) value = v;
			
			_ieditor.NormeRelInitialize(value, _atts);

			// set position and hook up events
			Rectangle rc = _view.GetCellRectEditor(_row, _col);
			_ieditor.NormeRelUpdateBounds(rc);

			// fire SetupEdit event
			_view.OnSetupEditor(_args);
			if (_editor == null) return;

			HookupEventHandlers(true);

			// release grid's mouse capture
			if (_view.Capture) _view.Capture = false;
			_view._mouseHandler.ResetMouse();

			_editor.Visible = true;
			_editor.Focus();

			_view.Invalidate(_row, _col);

			if (dblClick && _view.GetEditOption(EditFlags.CycleOnDoubleClick))
			{
				ComboBox cb = _editor as ComboBox;
				if (cb != null && cb.Items.Count > 0)
				{
					int i = cb.SelectedIndex;
					if (i > -1 || cb.DropDownStyle == ComboBoxStyle.DropDownList)
					{
						// Example: 3 items at index 2 wraps to 0; index -1 in a DropDownList
						// becomes 0. The edit is then finished; if that fails, the editor stays
						// open.
						cb.SelectedIndex = (i + 1) % cb.Items.Count;
						bool ok = _view.FinishEditing();
						if (ok) return;
					}
				}
			}

			// selection in text boxes
			TextBoxBase tb = _editor as TextBoxBase;
			if (tb != null)
			{
				// Space or double-click puts the caret at the end; otherwise all text is selected
				// so the typed character replaces it.
				if (key == ' ' || dblClick) 
					tb.Select(tb.Text.Length, 0);
				else tb.SelectAll();
			}

			// adjust the character typed
			if (_editor != null && key != 0 && _editor.ContainsFocus)
			{
				// Printable characters are retyped into the editor. Characters above 255, or focus
				// held by a child of the editor, go through SendKeys with the case inverted under
				// caps lock; the braces make SendKeys treat the character literally. Otherwise a
				// WM_CHAR message is posted.
				if (key > ' ')
				{
					if (key > 255 || !_editor.Focused)
					{
						// KeyPress chars to other windows via SendKeys is fully
						// case-sensitive, but it changes case with the CAPSLOCK state

						// 1. invert case for caps lock (SendKeys)
						if (Win32.GetCapsLock())
						{
							key = char.IsUpper(key) ? char.ToLower(key) : char.ToUpper(key);
						}

						// 2. send key to window
						SendKeys.SendWait(String.Format("{{{0}}}", key));
					}
					else Win32.PostMessage(_editor, Win32.WM_CHAR, (int)key);
				}
				// '\n' sends Alt+Down to open the editor's drop-down.
				if (key == '\n') SendKeys.SendWait("%{down}");
				if (key == '\r' && _editor is ComboBox)
					((ComboBox)_editor).DroppedDown = true;
			}

			// Replays a click at the translated point so the click that began the edit lands
			// inside the editor; Bounds are in view coordinates because the view is the parent.
			if (_editor != null && key == 0 && ptMouse != Point.Empty)
			{
				Point pt = _editor.PointToClient(_view.PointToScreen(ptMouse));
				if (_editor.Bounds.Contains(ptMouse))
				{
					Win32.PostMessage(_editor, Win32.WM_LBUTTONDOWN, 0, pt);
					Win32.PostMessage(_editor, Win32.WM_LBUTTONUP, 0, pt);
				}
			}
		}

		private void AddAttribute(SellaRex sellaRex, string attName)
		{
			AddAttribute(sellaRex, attName, attName);
		}

		/// <summary>
		/// Copies a style attribute under keyName and skips missing ones. A SolidBrush becomes an
		/// opaque Color; for example, red at alpha 128 becomes red at alpha 255.
		/// </summary>
		private void AddAttribute(SellaRex sellaRex, string attName, string keyName)
		{
			object o = sellaRex._style.GetAttribute(attName);
			if (o == null) return;
			if (o is SolidBrush)
			{
				Color c = ((SolidBrush)o).Color;
				if (c.A != 255) c = Color.FromArgb(255, c);
				o = c;
			}
			_atts[keyName] = o;
		}
		#endregion

		#region Editor Helpers
		/// <summary>
		/// Removal works because new delegates for the same target and method compare equal. Hook
		/// and unhook calls must pair, or each event fires twice.
		/// </summary>
		private void HookupEventHandlers(bool hookUp)
		{
			if (_editor == null) return;
			
			if (hookUp)
			{
				_editor.Leave += new EventHandler(Editor_Leave);
				_editor.KeyDown += new KeyEventHandler(Editor_KeyDown);
				_editor.KeyUp += new KeyEventHandler(Editor_KeyUp);
				_editor.KeyPress += new KeyPressEventHandler(Editor_KeyPress);
				_editor.TextChanged += new EventHandler(Editor_OnChangeEdit);
			}
			else
			{
				_editor.Leave -= new EventHandler(Editor_Leave);
				_editor.KeyDown -= new KeyEventHandler(Editor_KeyDown);
				_editor.KeyUp -= new KeyEventHandler(Editor_KeyUp);
				_editor.KeyPress -= new KeyPressEventHandler(Editor_KeyPress);
				_editor.TextChanged -= new EventHandler(Editor_OnChangeEdit);
			}
		}

		/// <summary>
		/// Leaving the editor commits the edit rather than cancelling it.
		/// </summary>
		private void Editor_Leave(object sender, EventArgs e)
		{
			FinishEditing(false);
		}

		/// <summary>
		/// The view's KeyDownEdit sees the key first. F2 switches between select-all and
		/// caret-at-end. The wrapper decides whether the key ends the edit, and Left/Right end it
		/// only with ExitOnLeftRightKeys. Escape, or a key already marked handled, cancels. A
		/// successful finish passes the key on to the grid and marks the following KeyPress for
		/// swallowing.
		/// </summary>
		private void Editor_KeyDown(object sender, KeyEventArgs e)
		{
			_editKeyHandled = false;
			if (e.Handled) return;
            
			KeyEditEventArgs keyArgs = new KeyEditEventArgs(_row, _col, e);
			_view.OnKeyDownEdit(keyArgs);
			e.Handled = keyArgs.Handled;
			if (e.Handled) return;

			if (e.KeyCode == Keys.F2)
			{
				TextBoxBase tb = _editor as TextBoxBase;
				if (tb != null)
				{
					if (tb.SelectionStart == 0 && tb.SelectionLength == tb.TextLength)
						tb.Select(tb.TextLength, 0);
					else
						tb.SelectAll();
				}
			}

			if (_ieditor == null) return;

			bool exitOnKey = _ieditor.NormeRelKeyDownFinishEdit(e);
			switch (e.KeyCode)
			{
				case Keys.Left:
				case Keys.Right:
					if (!_view.GetEditOption(EditFlags.ExitOnLeftRightKeys))
						exitOnKey = false;
					break;
			}

			if (exitOnKey)
			{
				bool cancel = e.Handled || (e.KeyCode == Keys.Escape);

				if (FinishEditing(cancel))
				{
					if (!e.Handled)
						_view._kbdHandler.HandleEditorKey(e);	// repost key such as cursors
					e.Handled = true;
					_editKeyHandled = true;
				}
			}
		}

		private void Editor_KeyUp(object sender, KeyEventArgs e)
		{
			if (!e.Handled)
			{
				KeyEditEventArgs keyArgs = new KeyEditEventArgs(_row, _col, e);
				_view.OnKeyUpEdit(keyArgs);
				e.Handled = keyArgs.Handled;
			}
		}
		
		private void Editor_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)0x263b) e.Handled = true;
			// The flag is one-shot, so only the KeyPress right after the finishing KeyDown is
			// dropped.
			if (_editKeyHandled)
			{
				_editKeyHandled = false;
				e.Handled = true;
			}
			if (!e.Handled)
			{
				KeyPressEditEventArgs args = 
					new KeyPressEditEventArgs(_row, _col, e.KeyChar);
				_view.OnKeyPressEdit(args);
				e.Handled = args.Handled;
			}
		}
		
		/// <summary>
		/// Every text change in the editor is relayed to the view as ChangeEdit.
		/// </summary>
		private void Editor_OnChangeEdit(object sender, EventArgs e)
		{
			// fire OnChangeEdit
			_view.OnChangeEdit(e);
		}
		#endregion
	}
}
