using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;

using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.Util.Styles;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Provides support for running editors.
	/// </summary>
	internal class CellEditor
	{
		#region -- working fields --

		/// <summary>
		/// Parent grid (never null).
		/// </summary>
		internal BrateTraBase grid;

		/// <summary>
		/// Current edit row (never out of range).
		/// </summary>
		internal int editRow;

		/// <summary>
		/// Current edit column (never out of range).
		/// </summary>
		internal int editCol;

		/// <summary>
		/// Event args for the parent grid.
		/// </summary>
		internal RowColEventArgs editArgs;

		/// <summary>
		/// Current edit mode.
		/// </summary>
		internal CellEditorType editType;
		
		/// <summary>
		/// True if the validation kept the editor open.
		/// </summary>
		internal bool stayInEditor;

		/// <summary>
		/// Defines the options for cell editors.
		/// </summary>
		internal EditFlags editFlags;

		/// <summary>
		/// Base editor.
		/// </summary>
		internal Control defaultEditor;

		/// <summary>
		/// Drop-down list editor.
		/// </summary>
		internal Control dropDownEditor;

		/// <summary>
		/// Date and time editor.
		/// </summary>
		internal Control dateEditor;

		/// <summary>
		/// For numerical column types
		/// </summary>
		internal Control numericEditor;

		/// <summary>
		/// Current edit control.
		/// </summary>
		internal Control activeEditor;

		/// <summary>
		/// Worker object for the current editor (note: the work object is accessed only in
		/// context of the current editor).
		/// </summary>
		internal IC1EmbeddedEditor embeddedEditor;

		/// <summary>
		/// True when key down was handled so the control don't need to consume corresponding key (it wouldn't to anyway).
		/// </summary>
		internal bool suppressKeyPress;
		#endregion

		#region -- working methods --

		internal CellEditor( BrateTraBase grid)
		{
			this.grid = grid;
			this.editFlags = C1.Win.BrateTra.EditFlags.All;
		}

		

		/// <summary>
		/// The current edit control.
		/// </summary>
		internal Control GetActiveEditor()
		{
			return this.activeEditor;
		}

		

		/// <summary>
		/// The current edit control.
		/// </summary>
		internal void SetActiveEditor( Control editor)
		{
			if (editor == this.activeEditor)
			{
				return;
			}
			this.activeEditor = editor;
		}

		/// <summary>
		/// Stars editing session in a cell starting from specified coordinates with
		/// initial character. Caller must check cell validity before the call. The method
		/// fires BeforeEdit event.
		/// </summary>
		/// <param name="row">Row index.</param>
		/// <param name="col">Column index.</param>
		/// <param name="ch">Code of the initial character.</param>
		/// <param name="force">If true, overrides the <see cref="editFlags" />
		/// setting and can accept the key even when control don't allow such functionality.
		/// </param>
		/// <param name="pt">Mouse position in grid coordinates.</param>
		/// <param name="dblClick">True if editing was started by a double click.</param>
		/// <returns>True if editor has been started, false if some condition have interfered.</returns>
		internal bool StartEdit( int row, int col, char ch, bool force, Point pt, bool dblClick)
		{
			this.suppressKeyPress = false;
			// Only one session runs at a time. A second call while an editor is active is refused.
			if (this.activeEditor != null)
			{
				return false;
			}
			this.editRow = row;
			this.editCol = col;
			this.editArgs = new RowColEventArgs( row, col);
			bool canEdit = this.grid.CanEditCell( row, col);
			if (!force && !canEdit)
			{
				this.activeEditor = null;
				this.embeddedEditor = null;
				return false;
			}
			this.editType = this.GetEditType( row, col);
			Rectangle rc;
			// A plain click, with no character and no double click, starts editing only when it
			// falls inside the cell's drop-button area. Checkboxes are excluded because they
			// handle their own hit test.
			if (ch == 0 && !dblClick && this.editType != CellEditorType.CheckBox)
			{
				rc = this.grid.GetCellRectDisplay( row, col);
				rc = this.ApplyNormalStyleInset( rc);
				if (!rc.Contains( pt))
				{
					return false;
				}
			}
			if (this.grid.RedrawState == 0)
			{
				this.grid.Invalidate( row, col);
			}
			if (this.editType != CellEditorType.CheckBox)
			{
				if (!this.grid.Selection.Contains( row, col))
				{
					this.grid.Select( row, col, false);
				}
			}
			if (this.editType != CellEditorType.Button)
			{
				this.grid.ShowCell( row, col);
			}
			// A custom editor assigned to the cell takes precedence. The built-in handlers and
			// editors are used only when there is none.
			if (this.activeEditor == null)
			{
				this.activeEditor = this.GetEditorControl( row, col);
			}
			bool handled;
			if (this.activeEditor == null)
			{
				this.grid.AddNewHandler.OnSelectionChanged( row, col);
				// Checkbox, boolean and button cells may finish their whole action here without
				// opening any editor control.
				handled = this.HandleSpecialCell( ch, pt, dblClick);
				if (handled)
				{
					this.grid.AddNewHandler.OnCurrentRowEnter( row, col);
					return handled;
				}
			}
			if (this.activeEditor == null && !this.CreateEditor())
			{
				return false;
			}
			this.grid.RaiseBeforeEdit( this.editArgs);
			// A BeforeEdit handler may cancel the edit or clear the editor. In either case no
			// session starts.
			if (this.editArgs.Cancel || this.activeEditor == null)
			{
				this.activeEditor = null;
				return false;
			}
			this.InitializeEditor( ch, pt, dblClick);
			// InitializeEditor can end the session itself, for example by cycling a combo on
			// double click, so the result is read again.
			return this.activeEditor != null;
		}

		internal bool FinishEdit( bool cancel)
		{
			if (this.grid == null || this.grid.IsDisposed || this.grid.AddNewHandler == null  || this.grid.CellData == null)
			{
				return true;
			}
			if (this.grid.AddNewHandler.SuppressSelection)
			{
				return true;
			}
			this.stayInEditor = false;
			if (this.activeEditor == null)
			{
				return true;
			}
			// A cell that has become unavailable, for example a deleted row, is always cancelled
			// and never written back.
			if ( this.grid.CellData.IsCellUnavailable( this.editRow, this.editCol))
			{
				cancel = true;
			}
			bool valid, stay;
			if (!cancel)
			{
				valid = this.embeddedEditor != null ? this.embeddedEditor.NormeRelValueIsValid() : true;
				// A true result from the validate event keeps the editor open, and FinishEdit
				// returns false so callers do not move on.
				stay = this.grid.RaiseValidateEdit( this.editRow, this.editCol, valid);
				if (stay)
				{
					this.grid.ShowCell( this.editRow, this.editCol);
					this.stayInEditor = true;
					return false;
				}
			}
			if (this.activeEditor == null)
			{
				return true;
			}
			object value = null;
			// Without a worker object there is no value to read, so the edit is treated as a
			// cancel.
			if (this.embeddedEditor == null)
			{
				cancel = true;
			}
			else
			{
				value = this.embeddedEditor.NormeRelGetValue();
			}
			// Events are detached first so the Leave raised by moving focus cannot re-enter
			// FinishEdit while this call is still running.
			this.AttachEditorEvents( false);
			this.activeEditor.Capture = false;
			if (this.activeEditor.ContainsFocus)
			{
				// Focus is moved back to the grid before the editor is hidden. If the editor still
				// holds focus afterwards, a handler refused to give it up, so events are
				// reattached and the session stays open.
				this.grid.Focus();
			}
			if (this.activeEditor != null && this.activeEditor.ContainsFocus)
			{
				this.AttachEditorEvents( true);
				return false;
			}
			if (this.activeEditor != null)
			{
				this.activeEditor.Visible = false;
			}
			// The editor references are cleared before SetDataEdit, so events raised while storing
			// the value see no editor running.
			this.activeEditor = null;
			this.embeddedEditor = null;
			if (!cancel)
			{
				if ( this.grid.SetDataEdit( this.editRow, this.editCol, value, true))
				{
					this.grid.AddNewHandler.OnCurrentRowEnter( this.editRow, this.editCol);
					this.grid.OnAfterEdit( this.editArgs);
				}
			}
			else
			{
				this.grid.OnLeaveEdit( this.editArgs);
			}
			this.grid.AddNewHandler.ResetSelectionPending();
			// When focus has left the grid, the pending edit on the bound row is ended so the data
			// source receives it.
			if (!this.grid.Focused && this.grid.CellData.IsDataBound())
			{
				this.grid.CellData.Binding.EndEdit();
			}
			return true;
		}

		/// <summary>
		/// Runs editor on the current cell. Returns true when succeeded. The method is used mostly
		/// internally.
		/// </summary>
		internal bool BeginEditIfAllowed()
		{
			if (!this.grid.AllowEditing || !this.grid.Focused || (!this.grid.Selection.IsValid || this.grid.IsCellFixed( this.grid.Row, this.grid.Col) || this.grid.HasEditFlag( EditFlags.EditOnRequest)))
			{
				return false;
			}
			switch ( this.grid.MouseHandler.GetMode())
			{
			case GridMode.ResizingColumn:
			case GridMode.ResizingRow:
			case GridMode.DraggingColumn:
			case GridMode.DraggingRow:
			case GridMode.ExtendingSelection:
				return false;
			default:
				int row = this.grid.Row;
				int col = this.grid.Col;
				if (!this.grid.CanEditCell( row, col))
				{
					return false;
				}
				switch (this.GetEditType( row, col))
				{
				case CellEditorType.TextBox:
				case CellEditorType.Numeric:
				case CellEditorType.TextButton:
					// Text-like editors start with '\r', which selects all of the text. Lists and
					// dates start with ' ', which places the caret at the end and does not drop
					// the list.
					return this.StartEdit( row, col, '\r', true, Point.Empty, false);
				case CellEditorType.DropDown:
				case CellEditorType.DateTime:
					return this.StartEdit( row, col, ' ', true, Point.Empty, false);
				default:
					return false;
				}
			}
		}

		/// <summary>
		/// Gets the custom editor control assigned to a cell, or null if there is none.
		/// </summary>
		/// <param name="row">Row index.</param>
		/// <param name="col">Column index.</param>
		internal Control GetEditorControl( int row, int col)
		{
			return this.grid.CellData.GetCellEditor( row, col);
		}

		/// <summary>
		/// The priority order is: custom editor, checkbox, combo list ("..." gives a button, "|..."
		/// a text button, anything else a drop-down), data map, enum, then type. A date or numeric
		/// type gets its special editor only when no edit mask applies.
		/// </summary>
		internal CellEditorType GetEditType( int row, int col)
		{
			Control customEditor = this.GetEditorControl( row, col);
			C1EmbeddedEditor embedded;
			if (customEditor != null)
			{
				embedded = new C1EmbeddedEditor( customEditor);
				switch (embedded.NormeRelGetStyle())
				{
				case UITypeEditorEditStyle.DropDown:
					return CellEditorType.DropDown;
				case UITypeEditorEditStyle.Modal:
					return CellEditorType.Button;
				default:
					return CellEditorType.TextBox;
				}
			}
			if (this.grid.GetCellCheck( row, col) != CheckEnum.None)
			{
				return CellEditorType.CheckBox;
			}
			string comboList = this.grid.CellData.GetComboList( row, col);
			if (comboList != null && comboList.Length > 0)
			{
				if (comboList == "...")
				{
					return CellEditorType.Button;
				}
				if (comboList == "|...")
				{
					return CellEditorType.TextButton;
				}
				return CellEditorType.DropDown;
			}
			if (this.grid.CellData.GetDataMap( row, col) != null)
			{
				return CellEditorType.DropDown;
			}
			Type dataType = this.grid.CellData.GetDataType( row, col);
			if (dataType != null && dataType.IsEnum)
			{
				return CellEditorType.DropDown;
			}
			string mask = this.grid.CellData.GetEditMask( row, col);
			if (mask == null || mask.Length == 0)
			{
				mask = this.grid.EditMask;
			}
			if (dataType == typeof( DateTime))
			{
				if (mask == null || mask.Length == 0)
				{
					return CellEditorType.DateTime;
				}
			}
			if (dataType == typeof( bool))
			{
				string format = this.grid.CellData.GetFormat( row, col);
				if (format != null && format.Length > 0)
				{
					return CellEditorType.BooleanToggle;
				}
			}
			if (Util.ValueConverter.IsNumericType( dataType) && this.grid.HasEditFlag( EditFlags.UseNumericEditor))
			{
				if (mask == null || mask.Length == 0)
				{
					return CellEditorType.Numeric;
				}
			}
			return CellEditorType.TextBox;
		}

		/// <summary>
		/// Calculates rectangle for the drop-down button inside a cell given its SellaRex object.
		/// </summary>
		/// <param name="rc">Rectangle of the cell.</param>
		/// <param name="style">Style of the cell.</param>
		/// <returns>Rectangle of the cell's drop-down button.</returns>
		internal Rectangle GetDropButtonRect( Rectangle rc, Style style)
		{
			rc = style.GetContentRect( rc);
			int width = SystemInformation.VerticalScrollBarWidth;
			// A content area narrower than a scroll bar or lower than 5 pixels has no room for a
			// button, so Empty is returned and no point can hit it.
			if (rc.Width < width || rc.Height < 5)
			{
				return Rectangle.Empty;
			}
			// In right-to-left layout the button stays at the left edge of the content area.
			if (!this.grid.Rtl)
			{
				rc.X = rc.Right - width;
			}
			rc.Width = width;
			return rc;
		}

		/// <summary>
		/// Calculates rectangle for the drop-down button inside a cell using the normal style.
		/// </summary>
		/// <param name="rc">Rectangle of the cell.</param>
		/// <returns>Rectangle of the cell's drop-down button.</returns>
		internal Rectangle ApplyNormalStyleInset( Rectangle rc)
		{
			return this.GetDropButtonRect( rc, this.grid.Styles.Normal.BaseStyle);
		}

		/// <summary>
		/// Forces calculation of bounds for the current editor. Call this method when anythig
		/// changes related to the cell, its content, styles or the grid itself.
		/// </summary>
		internal void UpdateEditorBounds()
		{
			if (this.embeddedEditor != null)
			{
				if (this.grid.CellData.IsCellUnavailable( this.editRow, this.editCol))
				{
					this.grid.FinishEditing( true);
					return;
				}
				Rectangle rc = this.grid.GetCellRectEditor( this.editRow, this.editCol);
				this.embeddedEditor.NormeRelUpdateBounds( rc);
			}
		}

		private bool HandleSpecialCell( char ch, Point pt, bool dblClick)
		{
			switch (this.editType)
			{
			case CellEditorType.CheckBox:
				return this.HandleCheckBoxCell( ch, pt, dblClick);
			case CellEditorType.BooleanToggle:
				return this.HandleBooleanCell( ch, pt, dblClick);
			case CellEditorType.Button:
			case CellEditorType.TextButton:
				return this.HandleButtonCell( ch, pt, dblClick);
			default:
				return false;
			}
		}

		/* * *
		 * Canned editors work
		 * * */

		/// <summary>
		/// Processes click, double click, space or enter on cells that show an editor button.
		/// </summary>
		private bool HandleButtonCell( char ch, Point pt, bool dblClick)
		{
			if (ch != 0)
			{
				if (this.editType == CellEditorType.Button)
				{
					if (ch == ' ' || ch == '\r')
					{
						this.grid.Invalidate( this.editRow, this.editCol);
						this.grid.OnCellButtonClick( this.editArgs);
						this.grid.OnAfterEdit( this.editArgs);
						return true;
					}
					return false;
				}
				// Any other key on a text-button cell creates the text editor and returns false,
				// so StartEdit goes on to open it with that key.
				this.CreateEditor();
				return false;
			}
			Rectangle rc = this.grid.GetCellRectDisplay( this.editRow, this.editCol);
			rc = this.ApplyNormalStyleInset( rc);
			bool onButton = rc.Contains( pt);
			if (dblClick)
			{
				if (this.editType == CellEditorType.TextButton && !onButton)
				{
					this.CreateEditor();
					return false;
				}
				return false;
			}
			if (!onButton)
			{
				return false;
			}
			if (!this.grid.Selection.Contains( this.editRow, this.editCol))
			{
				this.grid.Select( this.editRow, this.editCol, false);
			}
			this.grid.Invalidate( this.editRow, this.editCol);
			this.grid.OnCellButtonClick( this.editArgs);
			return true;
		}

		/// <summary>
		/// Processes click, space or enter on checkbox cells.
		/// </summary>
		private bool HandleCheckBoxCell( char ch, Point pt, bool dblClick)
		{
			switch (ch)
			{
			case ' ':
				break;
			case '\0':
				if (dblClick)
				{
					return false;
				}
				if (this.grid.HitTest(pt.X,pt.Y).Type!=HitTestTypeEnum.Checkbox)
				{
					return false;
				}
				if (!this.grid.IsCellFixed( this.editRow, this.editCol))
				{
					Rectangle rc;
					// Clicking the checkbox of a cell outside the selection moves the selection
					// there, unless the click is inside the current cell.
					if (!this.grid.Selection.Contains( this.editRow, this.editCol) && !this.grid.Rows[ this.editRow].Selected)
					{
						rc = this.grid.GetCellRectDisplay( this.grid.Row, this.grid.Col);
						if (!rc.Contains( pt))
						{
							this.grid.Select( this.editRow, this.editCol, false);
						}
					}
				}
				// The hit test already confirmed the click is on the checkbox, so it toggles
				// directly.
				return this.ToggleCheck( this.editRow, this.editCol);
			default:
				if (ch != '\r')
				{
					return false;
				}
				break;
			}
			return this.ToggleCheck( this.editRow, this.editCol);
		}

		/// <summary>
		/// Processes double click, space or enter on boolean cells shown with a format.
		/// </summary>
		private bool HandleBooleanCell( char ch, Point pt, bool dblClick)
		{
			switch (ch)
			{
			case ' ':
				break;
			case '\0':
				if (!dblClick)
				{
					return false;
				}
				return this.ToggleBoolean( this.editRow, this.editCol);
			default:
				if (ch != '\r')
				{
					return false;
				}
				break;
			}
			return this.ToggleBoolean( this.editRow, this.editCol);
		}

		/// <summary>
		/// Toggles the checked state in the specified row and column.
		/// </summary>
		private bool ToggleCheck( int row, int col)
		{
			// The new state is computed once from the clicked cell and applied to every target
			// cell, so mixed cells all end up with the same value.
			CheckEnum newCheck = this.grid.GetToggledCheck( row, col);
			if (newCheck == CheckEnum.None)
			{
				return false;
			}
			RowColEventArgs args;
			if (this.grid.HasEditFlag( EditFlags.MultiCheck))
			{
				bool listBox = this.grid.SelectionMode == SelectionModeEnum.ListBox;
				int r;
				if (listBox && this.grid.Rows[ row].Selected)
				{
					// In ListBox mode every selected row is toggled in this column, walking from
					// the bottom up.
					for (r = this.grid.Rows.Count - 1; r >= this.grid.Rows.Fixed; r--)
					{
						if (this.grid.Cols[ col].AllowEditing && this.grid.Rows[r].AllowEditing && (this.grid.Rows[r].Selected && this.grid.GetCellCheck( r, col) != CheckEnum.None))
						{
							args = new RowColEventArgs( r, col);
							if (this.grid.CanBeginEdit( args))
							{
								this.grid.SetCellCheckEdit( r, col, newCheck);
								this.grid.OnAfterEdit( args);
							}
						}
					}
					return true;
				}
				CellRange sel = this.grid.Selection;
				// A trailing new-row placeholder is left out unless it is the current row, so it
				// is not created by a mass toggle.
				if (sel.EndRow != this.grid.Row && this.grid.Rows[ sel.EndRow].IsNew)
				{
					sel.EndRow = sel.EndRow - 1;
				}
				if (!listBox && sel.Contains( row, col))
				{
					for (int selRow = sel.EndRow; selRow >= sel.StartRow; selRow--)
					{
						for (int selCol = sel.StartCol; selCol <= sel.EndCol; selCol++)
						{
							if (this.grid.Cols[ selCol].AllowEditing && this.grid.Rows[ selRow].AllowEditing && this.grid.GetCellCheck( selRow, selCol) != CheckEnum.None)
							{
								args = new RowColEventArgs( selRow, selCol);
								if (this.grid.CanBeginEdit( args) && this.grid.IsCellValid(selRow,selCol))
								{
									this.grid.SetCellCheckEdit( selRow, selCol, newCheck);
									this.grid.OnCellChecked( args);
									this.grid.OnAfterEdit( args);
								}
							}
						}
					}
					return true;
				}
			}
			args = new RowColEventArgs( row, col);
			if (!this.grid.CanBeginEdit( args))
			{
				return false;
			}
			this.grid.SetCellCheckEdit( row, col, newCheck);
			this.grid.OnAfterEdit( args);
			return true;
		}

		/// <summary>
		/// Toggles the checked state of the boolean cell in the specified row and column.
		/// </summary>
		private bool ToggleBoolean( int row, int col)
		{
			RowColEventArgs args = new RowColEventArgs( row, col);
			if (!grid.CanBeginEdit( args))
			{
				return false;
			}
			object value = this.grid.GetData( row, col);
			// A null or non-bool value counts as false, so the first toggle stores true.
			if (value == null || !(value is bool))
			{
				value = false;
			}
			this.grid.SetDataEdit( row, col, (object)(!(bool)value), true);
			this.grid.OnAfterEdit( args);
			return true;
		}
		/* * *
		 * Editor work
		 * * */

		/// <summary>
		/// Creates or just points to an editor based on <see cref="editType" />
		/// code, but does not initialize editor anyhow. This means the editor is still not editing. Call <see cref="InitializeEditor" />
		/// to start editing session for the editor. The editor is registered in
		/// <see cref="activeEditor" /> before starting editing session. Returns
		/// false if no built-in editor applies to the current edit mode.
		/// </summary>
		private bool CreateEditor()
		{
			if (this.editType == CellEditorType.None)
			{
				return false;
			}
			Control editor = null;
			switch (this.editType)
			{
			case CellEditorType.TextBox:
			case CellEditorType.TextButton:
				if (this.defaultEditor == null)
				{
					editor = new TextBoxEditor(this.grid);
					this.defaultEditor = editor;
				}
				this.activeEditor = this.defaultEditor;
				break;
			case CellEditorType.Numeric:
				if (this.numericEditor == null)
				{
					editor = new NumericEditor();
					this.numericEditor = editor;
				}
				this.activeEditor = this.numericEditor;
				break;
			case CellEditorType.DropDown:
				if (this.dropDownEditor == null)
				{
					editor = new GridComboEditor(this.grid);
					this.dropDownEditor = editor;
				}
				this.activeEditor = this.dropDownEditor;
				break;
			case CellEditorType.DateTime:
				if (this.dateEditor == null)
				{
					editor = new GridDateTimeEditor(this.grid);
					this.dateEditor = editor;
				}
				this.activeEditor = this.dateEditor;
				break;
			}
			if (this.activeEditor != null)
			{
				// The editor is hidden until InitializeEditor has positioned and filled it, which
				// avoids a flash at stale bounds.
				this.activeEditor.Visible = false;
			}
			return this.activeEditor != null;
		}

		/// <summary>
		/// Starts editing session with editor registered in <see cref="activeEditor" />
		/// field The method properly initializes the provided editor for built-in handling within the
		/// grid cell.
		/// </summary>
		/// <param name="ch">Code of the initial character.</param>
		/// <param name="pt">Mouse position in grid coordinates.</param>
		/// <param name="dblClick">True if editing was started by a double click.</param>
		private void InitializeEditor( char ch, Point pt, bool dblClick)
		{
			this.embeddedEditor = new C1EmbeddedEditor( this.activeEditor);
			this.activeEditor.Parent = this.grid;
			this.activeEditor.ImeMode = ImeMode.Inherit;
			this.grid.AddNewHandler.OnSelectionChanged( this.editRow, this.editCol);
			object value = this.grid[ this.editRow, this.editCol];
			// The settings table is static and is shared by all instances, so it is cleared before
			// every initialization.
			CellEditor.editorSettings.Clear();
			SellaRex style = this.grid.GetSellaRexDisplay( this.editRow, this.editCol);
			this.CopyStyleAttribute( style, "DataType");
			this.CopyStyleAttribute( style, "Font");
			this.CopyStyleAttribute( style, "BackColor");
			this.CopyStyleAttribute( style, "ForeColor");
			this.CopyStyleAttribute( style, "Format");
			this.CopyStyleAttribute( style, "Wrap", "WordWrap");
			this.CopyStyleAttribute( style, "Padding", "Margins");
			string mask = style.EditMask;
			if (mask == null || mask.Length == 0)
			{
				mask = this.grid.EditMask;
			}
			if (mask != null && mask.Length > 0)
			{
				CellEditor.editorSettings[ "EditMask"] = mask;
			}
			CellEditor.editorSettings[ "AcceptEscape"] = true;
			CellEditor.editorSettings[ "AcceptReturn"] = true;
			CellEditor.editorSettings[ "AcceptTab"] = true;
			CellEditor.editorSettings[ "AcceptShiftTab"] = true;
			string text = this.grid.GetDataDisplay( this.editRow, this.editCol);
			CellEditor.editorSettings[ "ContentAlignment"] = style.GetContentAlignment( text);
			// When a mask applies, the editor receives the displayed text instead of the raw
			// value, so the mask sees formatted input.
			if (CellEditor.editorSettings.Contains( "EditMask"))
			{
				value = text;
			}
			this.embeddedEditor.NormeRelInitialize( value, CellEditor.editorSettings);
			Rectangle rc = this.grid.GetCellRectEditor( this.editRow, this.editCol);
			// OnSetupEditor and the initializer may end the session, so the references are checked
			// again before use.
			if (this.embeddedEditor == null)
			{
				return;
			}
			this.embeddedEditor.NormeRelUpdateBounds( rc);
			this.grid.OnSetupEditor( this.editArgs);
			if (this.activeEditor == null)
			{
				return;
			}
			this.AttachEditorEvents( true);
			if (this.grid.Capture)
			{
				this.grid.Capture = false;
			}
			this.grid.MouseHandler.ResetMode();
			this.activeEditor.Visible = true;
			this.activeEditor.Focus();
			this.grid.Invalidate( this.editRow, this.editCol);
			if (dblClick && this.grid.HasEditFlag( EditFlags.CycleOnDoubleClick))
			{
				ComboBox combo = this.activeEditor as ComboBox;
				if (combo != null && combo.Items.Count > 0)
				{
					int index = combo.SelectedIndex;
					// Cycling wraps to the first item. With 3 items, index 2 becomes 0. An
					// unselected editable combo is not cycled.
					if (index > -1 || combo.DropDownStyle == ComboBoxStyle.DropDownList)
					{
						combo.SelectedIndex = (index + 1) % combo.Items.Count;
						bool finished = this.grid.FinishEditing();
						if (finished)
						{
							return;
						}
					}
				}
			}
			TextBoxBase textBox = this.activeEditor as TextBoxBase;
			if (textBox != null)
			{
				// Space or a double click places the caret at the end. Other starts select all, so
				// typing replaces the text.
				if (ch == ' ' || dblClick)
				{
					textBox.Select( textBox.Text.Length, 0);
				}
				else
				{
					textBox.SelectAll();
				}
			}
			if (this.activeEditor != null && ch != '\0' && this.activeEditor.ContainsFocus)
			{
				if (ch > ' ')
				{
					// Characters above U+00FF, or an editor that holds focus only through a child
					// control, go through SendKeys instead. Caps Lock is compensated first because
					// SendKeys would apply it again.
					if (ch > '\u00ff' || !this.activeEditor.Focused)
					{
						if (Util.NativeMethods.IsCapsLockOn())
						{
							ch = char.IsUpper( ch) ? char.ToLower( ch) : char.ToUpper( ch);
						}
						// The braces make SendKeys treat the character literally, so characters
						// such as '+', '^' or '%' are typed rather than read as modifiers. For 'a'
						// the format yields "{a}".
						SendKeys.SendWait( string.Format( "{{{0}}}", ch));
					}
					else
					{
						// Printable characters up to U+00FF are replayed by posting message 258
						// straight to the editor, so it receives the key that opened it as typed
						// text.
						Util.NativeMethods.PostMessageWithZeroLParam( this.activeEditor, 258, (int)ch);
					}
				}
				if (ch == '\n')
				{
					SendKeys.SendWait( "%{down}");
				}
				if (ch == '\r' && this.activeEditor is ComboBox)
				{
					((ComboBox)this.activeEditor).DroppedDown = true;
				}
			}
			if (this.activeEditor != null && ch == '\0' && pt != Point.Empty)
			{
				// The click point is converted from grid coordinates to editor coordinates, but
				// the bounds test uses the grid point because Bounds is in the parent's
				// coordinates.
				Point ptEditor = this.activeEditor.PointToClient( this.grid.PointToScreen( pt));
				if (this.activeEditor.Bounds.Contains( pt))
				{
					// Messages 513 and 514 are posted as a down and up pair, so the click that
					// started editing also lands inside the editor.
					Util.NativeMethods.PostPointMessage( this.activeEditor, 513, 0, ptEditor);
					Util.NativeMethods.PostPointMessage( this.activeEditor, 514, 0, ptEditor);
				}
			}
		}

		private void CopyStyleAttribute( SellaRex style, string name)
		{
			this.CopyStyleAttribute( style, name, name);
		}

		private void CopyStyleAttribute( SellaRex style, string name, string key)
		{
			object value = style.BaseStyle.GetAttribute( name);
			if (value == null)
			{
				return;
			}
			if (value is SolidBrush)
			{
				Color color = ((SolidBrush)value).Color;
				// Translucent colours are made opaque so the editor's background paints fully.
				if (color.A != 255)
				{
					// this does fix background issue, except combo box on glass
					color = Color.FromArgb( 255, color);
				}
				value = color;
			}
			CellEditor.editorSettings[ key] = value;
		}

		/* * *
		 * Editor events
		 */
		private void AttachEditorEvents( bool attach)
		{
			if (this.activeEditor == null)
			{
				return;
			}
			if (attach)
			{
				this.activeEditor.Leave += new EventHandler( this.OnEditorLeave);
				this.activeEditor.KeyDown += new KeyEventHandler( this.OnEditorKeyDown);
				this.activeEditor.KeyUp += new KeyEventHandler( this.OnEditorKeyUp);
				this.activeEditor.KeyPress += new KeyPressEventHandler( this.OnEditorKeyPress);
				this.activeEditor.TextChanged += new EventHandler( this.OnEditorTextChanged);
				return;
			}
			this.activeEditor.Leave -= new EventHandler( this.OnEditorLeave);
			this.activeEditor.KeyDown -= new KeyEventHandler( this.OnEditorKeyDown);
			this.activeEditor.KeyUp -= new KeyEventHandler( this.OnEditorKeyUp);
			this.activeEditor.KeyPress -= new KeyPressEventHandler( this.OnEditorKeyPress);
			this.activeEditor.TextChanged -= new EventHandler( this.OnEditorTextChanged);
		}

		private void OnEditorLeave( object sender, EventArgs e)
		{
			this.FinishEdit( false);
		}

		private void OnEditorKeyDown( object sender, KeyEventArgs e)
		{
			this.suppressKeyPress = false;
			if (e.Handled)
			{
				return;
			}
			KeyEditEventArgs args = new KeyEditEventArgs( this.editRow, this.editCol, e);
			this.grid.OnKeyDownEdit( args);
			e.Handled = args.Handled;
			if (args.Handled)
			{
				return;
			}
			if (e.KeyCode == Keys.F2)
			{
				TextBoxBase textBox = this.activeEditor as TextBoxBase;
				if (textBox != null)
				{
					// F2 switches between select-all and a caret at the end.
					if (textBox.SelectionStart == 0 && textBox.SelectionLength == textBox.TextLength)
					{
						textBox.Select( textBox.TextLength, 0);
					}
					else
					{
						textBox.SelectAll();
					}
				}
			}
			if (this.embeddedEditor == null)
			{
				return;
			}
			bool finish = this.embeddedEditor.NormeRelKeyDownFinishEdit( e);
			switch (e.KeyCode)
			{
			case Keys.Left:
			case Keys.Right:
				if (!this.grid.HasEditFlag( EditFlags.ExitOnLeftRightKeys))
				{
					finish = false;
				}
				break;
			}
			if (finish)
			{
				// A key already handled by the editor, or Escape, cancels instead of saving.
				bool cancel = e.Handled || e.KeyCode == Keys.Escape;
				int currentRow = this.grid.Row;
				if (this.FinishEdit( cancel))
				{
					// Once editing has finished, the key is passed on to the grid, for example to
					// move to another cell, and the following KeyPress is swallowed.
					if (!e.Handled)
					{
						this.grid.KeyHandler.ProcessKeyDown( e);
					}
					e.Handled = true;
					this.suppressKeyPress = true;
				}
			}
		}

		private void OnEditorKeyUp( object sender, KeyEventArgs e)
		{
			if (!e.Handled)
			{
				KeyEditEventArgs args = new KeyEditEventArgs( this.editRow, this.editCol, e);
				this.grid.OnKeyUpEdit( args);
				e.Handled = args.Handled;
			}
		}

		private void OnEditorKeyPress( object sender, KeyPressEventArgs e)
		{
			// This character is always swallowed before it reaches the grid's key-press event.
			if (e.KeyChar == '\u263b')
			{
				e.Handled = true;
			}
			if (this.suppressKeyPress)
			{
				this.suppressKeyPress = false;
				e.Handled = true;
			}
			if (!e.Handled)
			{
				KeyPressEditEventArgs args = new KeyPressEditEventArgs( this.editRow, this.editCol, e.KeyChar);
				this.grid.OnKeyPressEdit( args);
				e.Handled = args.Handled;
			}
		}

		private void OnEditorTextChanged( object sender, EventArgs e)
		{
			this.grid.OnChangeEdit( e);
		}

		#endregion

		private static Hashtable editorSettings = new Hashtable();

	}
}
