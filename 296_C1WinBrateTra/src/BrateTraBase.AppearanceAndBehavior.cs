/*
 * Implements the grid control's data access, editing checks, selection, scrolling, sorting and
 * appearance settings, mostly by forwarding to the grid model (_gridModel) and the selection
 * handler (SelHandler). An edit goes through IsEditingAllowed, then CanStartEdit, which raises the
 * before-edit event, then OnValidateEdit, which combines the caller's verdict, the column's editor
 * validation rules and the validate-edit event. OnValidateEdit stores the failure reason and
 * repaints the cell when that reason changes. Accessors that take a column name resolve it with
 * Cols.IndexOf and call the index-based overloads. Most appearance properties store a field and
 * call Invalidate, so the next paint uses the new value. LeftCol and TopRow turn a target index
 * into a clamped ScrollPosition.
 */
using C1.Util.Win;
using C1.Win.BrateTra.ColumnPicker;
using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.Util.BaseControls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.BrateTra
{
	public abstract partial class BrateTraBase
	{
		#region data handling
		/// <summary>
		/// Returns the selected ranges with r1 &lt;= r2 and c1 &lt;= c2. In MultiRange mode it
		/// copies the handler's stored ranges. When includeCurrent is set and a selection is in
		/// progress, it also appends the range being built. In other modes it returns the single
		/// Selection, or an empty list when onlyMultiRange asks for multi-range results only.
		/// </summary>
		internal IList<CellRange> GetSelectionsNormalized(bool includeCurrent, bool onlyMultiRange)
		{
			if (SelectionMode == SelectionModeEnum.MultiRange)
			{
				var res = SelHandler.GetRanges().ToList();
				// normalize
				for (int i = 0; i < res.Count; i++)
				{
					// Each range is normalized so callers can iterate forward. For example, a drag
					// from (5,3) back to (2,1) becomes rows 2..5 and columns 1..3.
					var rg = res[i];
					rg.Normalize();
					res[i] = rg;
				}

				if (includeCurrent && SelHandler._isSelecting)
				{
					var rg = SelHandler.GetRange();
					rg.Normalize();
					// The in-progress range is skipped when it equals the last stored range, so it
					// is not listed twice.
					if (res.Count == 0 || rg != res.Last())
						res.Add(rg);
				}

				return res;
			}
			else
			{
				if (onlyMultiRange)
					return new List<CellRange>();
				else
					return new List<CellRange>() { Selection };
			}
		}

		/// <summary>
		/// Unlike GetSelectionsNormalized, ranges come back as the handler keeps them, so r1 may
		/// exceed r2 after an upward selection. Outside MultiRange mode the handler's single range
		/// is wrapped in a new list.
		/// </summary>
		internal IList<CellRange> GetSelections()
		{
			if (SelectionMode == SelectionModeEnum.MultiRange)
				return SelHandler.GetRanges();
			else
				return new List<CellRange>() { SelHandler.GetRange() };
		}

		/// <summary>
		/// Turns a cell range into its header band. For column headers it keeps the columns and
		/// spans the fixed rows 0..Rows.Fixed-1. For row headers it keeps the rows and spans the
		/// fixed columns. In ListBox mode the row band covers every non-fixed row, so with 2 fixed
		/// rows and 10 rows it spans rows 2..9.
		/// </summary>
		private CellRange GetHeaderRange(CellRange rg, bool columnHeaders)
		{
			if (columnHeaders)
			{
				rg.r1 = 0;
				rg.r2 = Rows.Fixed - 1;
			}
			else
			{
				rg.c1 = 0;
				rg.c2 = Cols.Fixed - 1;
				if (SelectionMode == SelectionModeEnum.ListBox)
				{
					rg.r1 = Rows.Fixed;
					rg.r2 = Rows.Count - 1;
				}
			}

			return rg;
		}

		/// <summary>
		/// Editing starts only if the static checks pass and no before-edit handler sets Cancel on
		/// the event args.
		/// </summary>
		internal bool CanStartEdit(int row, int col)
		{
			if (!IsEditingAllowed(row, col))
				return false;

			RowColEventArgs e = new RowColEventArgs(row, col);
			OnBeforeEdit(e);
			return !e.Cancel;
		}

		/// <summary>
		/// Checks, in this order: the grid-wide AllowEditing flag and index validity, then the
		/// column flag, then the row flag. For checkbox cells on node rows, AllowNodeCellCheck
		/// decides instead of the row's own AllowEditing.
		/// </summary>
		internal bool IsEditingAllowed(int rowIndex, int columnIndex)
		{
			// Index validity is tested first so the Cols and Rows indexers below only receive
			// valid indexes.
			if (!AllowEditing || _gridModel.IsBadRowCol(rowIndex, columnIndex))
				return false;

			if (!Cols[columnIndex].AllowEditing)
				return false;

			if (_editHandler.GetEditorType(rowIndex, columnIndex) == EditorTypeEnum.Checkbox && Rows[rowIndex].IsNode)
			{
				if (!AllowNodeCellCheck)
					return false;
			}
			else if (!Rows[rowIndex].AllowEditing)
				return false;

			// In a multi-row layout a cell position maps to a field name, and that field's column
			// must also allow editing. A null field name skips this check.
			if (this.GridModel.MultiRowHelper.MultiRowEnabled)
			{
				string fname = this.GridModel.MultiRowHelper.GetFieldNameByPos(rowIndex, columnIndex);
				if (fname != null && !Cols[fname].AllowEditing)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Resets the grid editor validation flag.
		/// </summary>
		internal void ResetEditorValidation(int rowIndex, int columnIndex)
		{
			// Repaints only when a failure reason is recorded, so repeated calls on a valid editor
			// do not invalidate again.
			if (_editorValidationFailedReason != EditorValidationFailedReason.None)
			{
				_editorValidationFailedReason = EditorValidationFailedReason.None;
				Invalidate(rowIndex, columnIndex);
			}
		}

		/// <summary>
		/// Returns true when the edit must be cancelled. The incoming valid flag seeds Cancel, the
		/// column's validation rules may then set it, and validate-edit handlers run last and may
		/// change it. _shouldValidateEdit is set to true first and cleared only under the focus
		/// condition below.
		/// </summary>
		internal bool OnValidateEdit(int row, int col, bool valid)
		{
			var check = GetNextCheckValue(row, col);
			var e = new ValidateEditEventArgs(row, col, check);
			_shouldValidateEdit = true;

			var control = Win32.GetFocusedControl();
			if (control != null)
			{
				Form editorForm = control.FindForm();
				// The flag is cleared only when the focused control is on the grid's own form and
				// does not cause validation.
				if (FindForm() == editorForm && !control.CausesValidation)
				{
					var ctrl = control;
					// Walks up the parent chain until it reaches this grid or the form. Reaching
					// the form first means the focused control lies outside the grid.
					for (; ctrl != this && ctrl != editorForm; ctrl = ctrl.Parent)
						;

					if (ctrl == editorForm)
						_shouldValidateEdit = false;
				}
			}

			e.Cancel = !valid;
			// prevReason comes from the fresh event args. The cell is repainted whenever the
			// stored reason ends up different from that initial value.
			var prevReason = e.FailedReason;

			ValidateEditor(e, col);
			OnValidateEdit(e);

			// Success clears the stored reason. Cancellation stores whatever reason the rules or
			// handlers left on the args.
			if (!e.Cancel)
				_editorValidationFailedReason = EditorValidationFailedReason.None;
			else
				_editorValidationFailedReason = e.FailedReason;

			if (prevReason != _editorValidationFailedReason)
				Invalidate(row, col);
			return e.Cancel;
		}

		/// <summary>
		/// Runs the column's validation rules against the embedded editor's value. It returns early
		/// if the edit is already cancelled, the editor is not an IC1EmbeddedEditor, or the column
		/// has no rules.
		/// </summary>
		private void ValidateEditor(ValidateEditEventArgs e, int columnIndex)
		{
			if (e.Cancel) 
				return;

			var embededEditor = this.Editor as IC1EmbeddedEditor;
			if (embededEditor == null)
				return;

			var validations = Cols[columnIndex]?.EditorValidation;
			if (validations == null)
				return;

			var value = embededEditor.NormeRelGetValue();
			// Rule order matters: the first failing rule sets Cancel and its reason, and later
			// rules are not run.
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

		/// <summary>
		/// Raises the start-edit event, then a validate-edit event for the given check value, and
		/// returns false if either handler cancels. Unlike OnValidateEdit(int, int, bool), this
		/// path runs no column rules and stores no failure reason.
		/// </summary>
		internal bool OnStartAndValidateEdit(RowColEventArgs e, CheckEnum check)
		{
			OnStartEditInternal(e);
			if (e.Cancel)
				return false;

			ValidateEditEventArgs ve = new ValidateEditEventArgs(e.Row, e.Col, check);

			OnValidateEdit(ve);
			if (ve.Cancel)
				return false;

			return true;
		}

		internal bool OnStartAndValidateEdit(RowColEventArgs e)
		{
			// Validates against the check value that GetNextCheckValue computes for the cell.
			CheckEnum check = GetNextCheckValue(e.Row, e.Col);
			return OnStartAndValidateEdit(e, check);
		}

		/// <summary>
		/// _onStartEdit is true only while start-edit handlers run. The finally block resets it
		/// even if a handler throws.
		/// </summary>
		internal void OnStartEditInternal(RowColEventArgs e)
		{
			try
			{
				_onStartEdit = true;
				OnStartEdit(e);
			}
			finally
			{
				_onStartEdit = false;
			}
		}

		/// <summary>
		/// Raises the grid-error event so handlers can mark the exception handled. If it stays
		/// unhandled, it is rethrown. _inError blocks re-entry, so an error raised inside a handler
		/// skips the event and is rethrown unless the caller passed handled as true.
		/// </summary>
		internal void OnGridError(int row, int col, Exception exception, bool handled)
		{
			if (GridError != null && !_inError)
			{
				_inError = true;
				GridErrorEventArgs e = new GridErrorEventArgs(row, col, exception, handled);
				OnGridError(e);
				handled = e.Handled;
				_inError = false;
			}

			if (!handled)
				throw exception;
		}

		internal void OnStartDrag(IDataObject data, ref DragDropEffects allowedEffects)
		{
			var p = Control.MousePosition;
			// Both the allowed and the current effect start as allowedEffects. The Effect left by
			// the handler becomes the value handed back to the caller.
			DragEventArgs e = new DragEventArgs(data, (int)Control.ModifierKeys, p.X, p.Y, allowedEffects, allowedEffects);
			OnStartDrag(e);
			allowedEffects = e.Effect;
		}

		/// <summary>
		/// Shorthand for GetData and SetData. Assigning through the indexer coerces the value,
		/// because SetData(row, col, value) passes coerce as true.
		/// </summary>
		public object this[int row, int col]
		{
			get { return GetData(row, col); }
			set { SetData(row, col, value); }
		}
		public object this[int row, string colName]
		{
			// The column name is resolved with Cols.IndexOf(colName, true) before the index-based
			// accessor is called.
			get { return GetData(row, Cols.IndexOf(colName, true)); }
			set { SetData(row, Cols.IndexOf(colName, true), value); }
		}

		/// <summary>
		/// Hidden from the property grid and code completion. Reads and writes pass straight to the
		/// base Control.Text.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		public SellaRex GetSellaRex(int row, string colName)
		{
			return GetSellaRex(row, Cols.IndexOf(colName, true));
		}
		public SellaRex GetSellaRex(int row, int col)
		{
			C1.Win.BrateTra.Util.Styles.Style style = _gridModel.GetSellaRex(row, col);
			// Each call wraps the model style in a new SellaRex. A cell with no style returns
			// null.
			return style == null ? null : new SellaRex(style);
		}
		public void SetSellaRex(int row, string colName, SellaRex newStyle)
		{
			SetSellaRex(row, Cols.IndexOf(colName, true), newStyle);
		}
		public void SetSellaRex(int row, int col, SellaRex newStyle)
		{
			// A null SellaRex clears the cell style by passing a null model style. Otherwise the
			// wrapped _style object is handed to the model.
			C1.Win.BrateTra.Util.Styles.Style style = newStyle == null ? null : newStyle._style;
			SetSellaRex(row, col, style);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void SetSellaRex(int row, int col, C1.Win.BrateTra.Util.Styles.Style newStyle)
		{
			_gridModel.SetSellaRex(row, col, newStyle);
		}
		public void SetSellaRex(int row, int col, string styleName)
		{
			// The named style is looked up in Styles before being assigned to the cell.
			SetSellaRex(row, col, Styles[styleName]);
		}
		public SellaRex GetSellaRexDisplay(int row, int col)
		{
			// Unlike GetSellaRex, this wraps the style from GetStyleDisplay in a new SellaRex
			// unconditionally.
			return new SellaRex(GetStyleDisplay(row, col));
		}

		public Image GetCellImage(int row, string colName)
		{
			// Image accessors forward to the model. Name-based overloads resolve the column with
			// Cols.IndexOf first.
			return _gridModel.GetCellImage(row, Cols.IndexOf(colName, true));
		}
		public Image GetCellImage(int row, int col)
		{
			return _gridModel.GetCellImage(row, col);
		}
		public void SetCellImage(int row, string colName, Image newImage)
		{
			_gridModel.SetCellImage(row, Cols.IndexOf(colName, true), newImage);
		}
		public void SetCellImage(int row, int col, Image newImage)
		{
			_gridModel.SetCellImage(row, col, newImage);
		}
		#endregion

		#region Public Methods

		#region Appearance and Behavior
		[
		C1Description("AllowResizing", "Gets or sets whether the user is allowed to resize rows and columns with the mouse."),
		DefaultValue(AllowResizingEnum.Columns),
		C1Category("Behavior")
		]
		public AllowResizingEnum AllowResizing
		{
			get { return _allowResizing; }
			set
			{
				// A real change marks the column collection dirty and repaints the grid. Assigning
				// the current value does nothing.
				if (value != _allowResizing)
				{
					_allowResizing = value;
					Cols.SetDirty();
					Invalidate();
				}
			}
		}

		[
		C1Description("AllowFreezing", "Gets or sets whether the user is allowed to freeze rows and columns with the mouse."),
		DefaultValue(AllowFreezingEnum.None),
		C1Category("Behavior")
		]
		public AllowFreezingEnum AllowFreezing
		{
			get { return _allowFreezing; }
			set
			{
				// The value is only stored; no repaint follows.
				_allowFreezing = value;
			}
		}

		[
		C1Description("AllowDragging", "Gets or sets whether the user is allowed to drag rows and columns with the mouse."),
		DefaultValue(AllowDraggingEnum.Columns),
		C1Category("Behavior"),
		]
		public AllowDraggingEnum AllowDragging
		{
			get { return _allowDragging; }
			set { _allowDragging = value; }
		}

		[
		C1Description("HighLight", "Gets or sets when to highlight selected cells."),
		DefaultValue(HighLightEnum.Always),
		C1Category("Appearance")
		]
		public HighLightEnum HighLight
		{
			get { return _highlight; }
			set
			{
				if (_highlight != value)
				{
					_highlight = value;
					Invalidate();
				}
			}
		}
		[
		C1Description("FocusRect", "Gets or sets the type of focus rectangle to display."),
		DefaultValue(FocusRectEnum.Light),
		C1Category("Appearance")
		]
		public FocusRectEnum FocusRect
		{
			get { return _focusRect; }
			set
			{
				// Only the cursor range from SelHandler is repainted when the style changes.
				if (_focusRect == value)
					return;
				_focusRect = value;
				var rg = SelHandler.GetCursor();
				Invalidate(rg);
			}
		}

		[
		C1Description("AllowEditing", "Gets or sets whether the user is allowed to edit grid contents."),
		DefaultValue(true),
		C1Category("Behavior")
		]
		public bool AllowEditing
		{
			get { return _allowEditing; }
			set
			{
				if (_allowEditing != value)
				{
					_allowEditing = value;
					Invalidate();
				}
			}
		}

		[
		C1Description("ShowButtons", "Gets or sets when to display combo buttons in cells."),
		DefaultValue(ShowButtonsEnum.WithFocus),
		C1Category("Appearance"),
		]
		public ShowButtonsEnum ShowButtons
		{
			get { return _showButtons; }
			set
			{
				// Repaints on every assignment, even when the value is unchanged.
				_showButtons = value;
				Invalidate();
			}
		}

		[
		C1Description("ShowCursor", "Gets or sets whether the grid displays a record selector image on the first fixed column."),
		DefaultValue(false),
		C1Category("Appearance"),
		]
		public bool ShowCursor
		{
			get { return _showCursor; }
			set
			{
				_showCursor = value;
				Invalidate();
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Obsolete("Please use the ShowSortPosition property instead.")
		]
		public bool ShowSort
		{
			// Reading returns true for any position other than None, including Auto. Writing maps
			// true to ColumnHeaders and false to None.
			get { return ShowSortPosition != ShowSortPositionEnum.None; }
			set
			{
				ShowSortPosition = value ? ShowSortPositionEnum.ColumnHeaders : ShowSortPositionEnum.None;
				Invalidate();
			}
		}

        [
        C1Description("ColumnPickerInfo", "Describes the Column picker info."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        C1Category("Data")
        ]
        public ColumnPickerInfo ColumnPickerInfo { get; private set; }

        #region ColumnPickerView
        [
        DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Never),
        Browsable(false)
        ]
        public IColumnPickerView ColumnPickerView
        {
            get { return _columnPickerView; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetColumnPickerView(Control columnPickerView)
        {
            // Accepts any Control that also implements IColumnPickerView, and keeps it only
            // through that interface. Null or non-implementing controls raise ArgumentException.
            if (columnPickerView == null)
                throw new ArgumentException("Column picker view cannot be null.");
            if (!(columnPickerView is IColumnPickerView))
                throw new ArgumentException("Column picker view must implement IColumnPickerView.");
            _columnPickerView = (IColumnPickerView)columnPickerView;
        }
        #endregion ColumnPickerView

        internal Image ColumnPickerToolIcon
        {
            get
            {
                // The icon is created on first use in the system window-text color.
                // UpdateColumnPickerToolIcon replaces it with an icon in another color.
                if (_columnPickerToolIcon == null)
                    _columnPickerToolIcon = CreateColumnPickerToolIcon(SystemColors.WindowText);
                return _columnPickerToolIcon;
            }
        }

        private protected void UpdateColumnPickerToolIcon(Color iconColor)
        {
            _columnPickerToolIcon = CreateColumnPickerToolIcon(iconColor);
        }

        private Image CreateColumnPickerToolIcon(Color iconColor)
        {
            // Renders the column-picker path icon at 24x16 with smoothing, scaled for the
            // control's device DPI and tinted with iconColor.
            var icon = new C1.Framework.C1PathIcon
            {
                AllowSmoothing = true,
                Data = C1.Framework.C1IconTemplate.ColumnPickerToolIcon,
                Size = new Size(24, 16)
            };

            var renderer = new C1.Framework.PathIconRenderer(icon, this.GetDeviceDPI());
            renderer.Color = iconColor;

            return renderer.GetImage();
        }

        /// <summary>
		/// Gets or sets a value that determines the position of the sort glyphs within column header cells.
		/// </summary>
		[
		C1Description("ShowSort", "Gets or sets a value that determines the position of the sort glyphs within column header cells."),
		DefaultValue(ShowSortPositionEnum.Auto),
		C1Category("Appearance")
		]
		public ShowSortPositionEnum ShowSortPosition
		{
			get { return _sortGlyphPos; }
			set
			{
				// Stores the glyph position and repaints so header cells redraw their sort glyphs.
				_sortGlyphPos = value;
				Invalidate();
			}
		}

		[
		C1Description("ShowErrors", "Gets or sets whether the grid should display error information in cells and rows."),
		DefaultValue(false),
		C1Category("Data")
		]
		public bool ShowErrors
		{
			get { return _showErrors; }
			set
			{
				_showErrors = value;
				Invalidate();
			}
		}
		[
		C1Description("ShowCellLabels", "Gets or sets whether the grid should display labels over cells whose contents are partially hidden."),
		DefaultValue(false),
		C1Category("Behavior")
		]
		public bool ShowCellLabels
		{
			// The getter only reports whether a label control exists.
			get { return _cellLabelControl != null; }
			set
			{
				// Creating or disposing the label control can change activation. The setter
				// therefore records whether the parent form was active and which control had
				// focus, and restores both afterwards.
				Form parent = TopLevelControl as Form;
				bool activateParent = parent != null && parent.ContainsFocus && Form.ActiveForm == parent;
				Control activeControl = parent != null ? parent.ActiveControl : null;

				if (value == true && _cellLabelControl == null)
				{
					// A new label control takes the current CellLabelDelay.
					_cellLabelControl = new CellLabelControl(this);
					_cellLabelControl.CellLabelDelay = CellLabelDelay;
				}
				if (value == false && _cellLabelControl != null)
				{
					_cellLabelControl.Visible = false;
					_cellLabelControl.Dispose();
					_cellLabelControl = null;
				}
				if (activateParent)
				{
					parent.Activate();
					if (activeControl != null && !activeControl.IsDisposed)
						activeControl.Focus();
				}
				// When labels are turned on, ShowCellLabel is called right after focus is
				// restored.
				if (value && _cellLabelControl != null)
					_cellLabelControl.ShowCellLabel();
			}
		}
		/// <summary>
		/// Gets or sets the period of time, in milliseconds, that the mouse pointer remains over a cell 
		/// whose contents are partially hidden, before the tooltip label is displayed.
		/// </summary>
		[
		C1Description("CellLabelDelay", "Represents the period of time, in milliseconds, that the mouse pointer remains over a cell whose contents are partially hidden, before the tooltip label is displayed."),
		DefaultValue(0),
		C1Category("Behavior")
		]
		public int CellLabelDelay
		{
			get { return _cellLabelDelay; }
			set
			{
				// A new delay is pushed into the label control when labels are on.
				if (value != _cellLabelDelay)
				{
					_cellLabelDelay = value;
					if (ShowCellLabels)
					{
						if (_cellLabelControl == null)
							_cellLabelControl = new CellLabelControl(this);
						_cellLabelControl.CellLabelDelay = _cellLabelDelay;
					}
				}
			}
		}

		[
		C1Description("AllowSorting", "Gets or sets whether the user is allowed to sort columns using the mouse."),
		DefaultValue(AllowSortingEnum.Auto),
		C1Category("Behavior"),
		]
		public AllowSortingEnum AllowSorting
		{
			get { return _allowSorting; }
			set
			{
				_allowSorting = value;
				Invalidate();
			}
		}

		[
		C1Description("ExtendLastCol", "Gets or sets whether the last column should be extended to fill the control."),
		DefaultValue(false),
		C1Category("Layout")
		]
		public bool ExtendLastCol
		{
			get { return _extendLastCol; }
			set
			{
				if (_extendLastCol == value)
					return;
				_extendLastCol = value;
				Invalidate();
			}
		}
		#endregion

		#region rows and columns

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Row
		{
			get
			{
				// Row is r1 of the handler's current range (the anchor cell), or -1 before the
				// handler exists. Setting it selects a single cell in the current column, which
				// collapses any extended selection.
				return SelHandler != null ? SelHandler._range.r1 : -1;
			}
			set
			{
				if (value != Row)
					Select(value, Col);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Col
		{
			get
			{
				return SelHandler != null ? SelHandler._range.c1 : -1;
			}
			set
			{
				if (value != Col)
					Select(this.Row, value);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int RowSel
		{
			get { return SelHandler._range.r2; }
			set
			{
				// Moves the far corner of the selection. The handler's last range is extended
				// first, then ExtendSelection reselects from (Row, Col) to (value, ColSel) without
				// scrolling.
				SelHandler.ExtendLastRange(value, ColSel);
				ExtendSelection(value, ColSel, false);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int ColSel
		{
			get { return SelHandler._range.c2; }
			set
			{
				// Same as RowSel, but moves the far corner's column while RowSel stays fixed.
				SelHandler.ExtendLastRange(RowSel, value);
				ExtendSelection(RowSel, value, false);
			}
		}

		#region Rows,Cols properties

		[C1Description("Rows", "Gets the collection of Rows in the grid."), C1Category("Layout")]

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RowCollection Rows
		{
			get { return _gridModel._rows; }
		}

		[C1Description("Cols", "Gets the collection of Columns in the grid."), C1Category("Layout")]

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ColumnCollection Cols
		{
			get { return _gridModel == null ? null : _gridModel._cols; }
			set
			{
				// The collection belongs to the grid model, so assigning it always throws.
				throw new NotSupportedException(RuntimeStrings.Errors.PropIsReadOnly);
			}
		}

        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        RefreshProperties(RefreshProperties.All),
        DefaultValue("1,0,0,0,0,-1,Columns:"),
        Localizable(true)
        ]
        public string ColumnInfo
		{
			// The column layout as a string. During initialization the string is only stored in
			// _columnInfo instead of being parsed into Cols.
			get { return Cols.BuildString(false); }
			set
			{
				if (!_initializing)
					Cols.ParseString(this, value);
				else
					_columnInfo = value;
			}
		}
		#endregion

		#endregion

		#region Scrolling
		/// <summary>
		/// Gets or sets the leftmost visible column.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int LeftCol
		{
			get
			{
				// The cached visible range is recomputed when it has been invalidated.
				if (!_viewRange.IsValid)
					UpdateViewRange();
				return _viewRange.c1;
			}
			// Converts a column index into a horizontal scroll offset. The offset is the pixel
			// distance from the first scrollable column (after fixed and frozen ones) to the
			// target, capped at ScrollSize.Width and applied as a negative X. For example, with 1
			// fixed and 1 frozen column, col0 is 2; if column 2 starts at 150 and column 5 at 450,
			// setting 5 scrolls to X = -300.
			set
			{
				// UpdateCount is zeroed while scrolling and restored at the end, so the grid is
				// not treated as mid-update during the change.
				int localUpdateCount = UpdateCount;
				UpdateCount = 0;
				// While the control is hidden or updates are suspended, the scroll size is
				// recalculated before it is used as the cap.
				if (!Visible || localUpdateCount > 0)
					UpdateScrollSize();
				int col0 = Cols.Fixed + Cols.Frozen;

				// valid values?
				if (value < col0)
					value = col0;
				if (value >= Cols.Count)
					value = Cols.Count - 1;
				// This fails only when clamping to Cols.Count - 1 leaves a value below col0, for
				// example when there is no scrollable column. Scrolling is then left unchanged.
				if (value >= col0)
				{
					// correct value if going out of the scrollable area
					int pos = Cols[value].Left - Cols[col0].Left;
					int max = ScrollSize.Width;
					if (pos > max)
						pos = max;
					ScrollPosition = new Point(-pos, ScrollPosition.Y);
				}
				UpdateCount = localUpdateCount;
			}
		}

		/// <summary>
		/// Gets or sets the topmost visible row.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int TopRow
		{
			get
			{
				if (!_viewRange.IsValid)
					UpdateViewRange();
				return _viewRange.r1;
			}
			// Vertical counterpart of LeftCol. The target row's Top minus the Top of the first
			// scrollable row, capped at ScrollSize.Height, becomes the negative Y offset.
			set
			{
				int localUpdateCount = UpdateCount;
				UpdateCount = 0;
				if (!Visible || localUpdateCount > 0)
					UpdateScrollSize();

				int row0 = Rows.Fixed + Rows.Frozen;

				// valid values?
				if (value < row0)
					value = row0;
				if (value >= Rows.Count)
					value = Rows.Count - 1;
				if (value >= row0)
				{
					// correct value if going out of the scrollable area
					int pos = Rows[value].Top - Rows[row0].Top;
					int max = ScrollSize.Height;
					if (pos > max)
						pos = max;
					ScrollPosition = new Point(ScrollPosition.X, -pos);
				}
				UpdateCount = localUpdateCount;
			}
		}

		/// <summary>
		/// Gets the rightmost visible column.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int RightCol
		{
			get
			{
				if (!_viewRange.IsValid)
					UpdateViewRange();
				return _viewRange.c2;
			}
		}

		/// <summary>
		/// Gets the bottommost visible row.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int BottomRow
		{
			get
			{
				if (!_viewRange.IsValid)
					UpdateViewRange();
				return _viewRange.r2;
			}
		}
		#endregion

		#region Public Methods

		#region  Data

		public virtual bool SetData(int row, int col, object value, bool coerce)
		{
			return SetDataInternal(row, col, value, coerce);
		}
		/// <summary>
		/// Writes one value to every cell of the range. A multi-cell write runs inside
		/// BeginUpdate/EndUpdate, keeps going after a failed cell, and returns false if any cell
		/// write failed.
		/// </summary>
		public virtual bool SetData(CellRange rg, object value, bool coerce)
		{
			bool ret = true;
			rg.Normalize();
			if (rg.IsSingleCell)
				ret = SetDataInternal(rg.r1, rg.c1, value, coerce);
			else
			{
				BeginUpdate();

				// Row objects are collected first and their Index is read at each write, so every
				// original row is written even if a write changes row positions.
				List<Row> rows = new List<Row>();
				for (int i = rg.r1; i <= rg.r2; i++)
					rows.Add(Rows[i]);

				for (int r = 0; r < rows.Count; r++)
				{
					for (int c = rg.c1; c <= rg.c2; c++)
					{
						if (!SetDataInternal(rows[r].Index, c, value, coerce))
							ret = false;
					}
				}
				// For a data-bound grid, the data source's OnLostFocus is called once after the
				// batch and before EndUpdate.
				if (_gridModel.IsDataBound())
					_gridModel.DataSource.OnLostFocus();

				EndUpdate();
			}
			return ret;
		}
		public virtual bool SetData(int row, int col, object value)
		{
			return SetData(row, col, value, true);
		}
		public virtual bool SetData(CellRange rg, object value)
		{
			return SetData(rg, value, true);
		}

		public virtual bool SetData(int row, string colName, object value, bool coerce)
		{
			return SetData(row, Cols.IndexOf(colName, true), value, coerce);
		}
		public virtual bool SetData(int row, string colName, object value)
		{
			return SetData(row, Cols.IndexOf(colName, true), value);
		}
		/// <summary>
		/// Entry point for values coming from the editor. An empty string becomes null first when
		/// _emptyAsNull is set.
		/// </summary>
		protected internal virtual bool SetDataEdit(int row, int col, object data, bool coerce)
		{
			data = HandleEmptyAsNull(data);
			return SetData(row, col, data, coerce);
		}

		internal object HandleEmptyAsNull(object data)
		{
			// Only a zero-length string maps to null. Whitespace strings and non-string values
			// pass through unchanged.
			if (_emptyAsNull)
			{
				string str = data as string;
				if (str != null && str.Length == 0)
					return null;
			}
			return data;
		}

		public virtual object GetData(int row, int col)
		{
			return _gridModel.GetData(row, col);
		}
		public virtual object GetData(int row, int col, bool getCheck)
		{
			// getCheck is passed to the model along with the cell position.
			return _gridModel.GetData(row, col, getCheck);
		}
		public virtual object GetData(int row, string colName)
		{
			return GetData(row, Cols.IndexOf(colName, true));
		}
		public virtual object GetUserData(int row, int col)
		{
			return _gridModel.GetCellUserData(row, col);
		}
		public virtual object GetUserData(int row, string colName)
		{
			return GetUserData(row, Cols.IndexOf(colName, true));
		}
		public virtual void SetUserData(int row, int col, object data)
		{
			_gridModel.SetCellUserData(row, col, data);
		}

		public virtual void SetUserData(int row, string colName, object data)
		{
			SetUserData(row, Cols.IndexOf(colName, true), data);
		}
		public virtual string GetDataDisplay(int row, int col)
		{
			return _gridModel.GetDataDisplay(row, col);
		}
		public virtual string GetDataDisplay(int row, string colName)
		{
			return _gridModel.GetDataDisplay(row, Cols.IndexOf(colName, true));
		}
		public virtual string GetDataDisplay(int row, int col, out Image img, out CheckEnum chk)
		{
			// Besides the display string, returns the cell's image and check state through the out
			// parameters.
			return _gridModel.GetDataDisplay(row, col, out img, out chk);
		}
		public virtual string GetDataDisplay(int row, string colName, out Image img, out CheckEnum chk)
		{
			return _gridModel.GetDataDisplay(row, Cols.IndexOf(colName, true), out img, out chk);
		}

        #endregion

        [
        C1Description("HoverMode", "Grid hover mode."),
        DefaultValue(HoverMode.None),
        C1Category("Behavior"),
        ]
        public HoverMode HoverMode
        {
            get;
            set;
        }

        #region Selection
        /// <summary>
        /// Gets or sets the grid selection mode.
        /// </summary>
        [
		C1Description("SelectionMode", "Gets or sets the grid selection mode."),
		DefaultValue(SelectionModeEnum.Default),
		C1Category("Behavior"),
		]
		public SelectionModeEnum SelectionMode
		{
			get
			{
				return SelHandler.SelectionMode;
			}
			set
			{
				// A real change sets the handler's mode, then reselects the current range without
				// scrolling. _selModeChanging is true only during that work and is reset even if
				// it throws.
				if (value != SelectionMode)
				{
					_selModeChanging = true;
					try
					{
						SelHandler.SelectionMode = value;
						Select(Row, Col, RowSel, ColSel, false);
					}
					finally
					{
						_selModeChanging = false;
					}
				}
			}
		}

		public void Select(CellRange rg, bool show)
		{
			SelHandler.Select(this, rg, show, false);
		}
		public void Select(IList<CellRange> ranges, bool show)
		{
			// Multiple ranges require MultiRange mode; any other mode throws
			// InvalidOperationException.
			if (SelectionMode != SelectionModeEnum.MultiRange)
				throw new InvalidOperationException(RuntimeStrings.Errors.SelectionModeIsNotMultiRange);
			SelHandler.Select(this, ranges, show, false);
		}
		public void Select(CellRange rg)
		{
			Select(rg, true);
		}
		public void Select(IList<CellRange> ranges)
		{
			Select(ranges, true);
		}
		public void Select(int row, int col, int rowSel, int colSel, bool show)
		{
			Select(new CellRange(_gridModel, row, col, rowSel, colSel), show);
		}
		public void Select(int row, int col, int rowSel, int colSel)
		{
			Select(row, col, rowSel, colSel, true);
		}
		public void Select(int row, int col, bool show)
		{
			Select(row, col, row, col, show);
		}
		public void Select(int row, int col)
		{
			Select(row, col, true);
		}

		internal void Select(Point pt, bool show)
		{
			// The point's X is the column and its Y is the row.
			Select(pt.Y, pt.X, show);
		}

		internal void ExtendSelection(int row, int col, bool show)
		{
			// Keeps the anchor (r1, c1) and moves only the far corner. Nothing happens if that
			// corner is already at (row, col).
			CellRange range = SelHandler.GetRange();
			if (range.r2 != row || range.c2 != col)
				Select(range.r1, range.c1, row, col, show);
		}

		internal void ExtendSelection(Point cell, bool show)
		{
			ExtendSelection(cell.Y, cell.X, show);
		}

		internal void SelectList(int row, int col, bool select, RowCollection selRows)
		{
			SelHandler.SelectList(this, row, col, select, selRows);
		}

		internal bool HasCursor()
		{
			return SelHandler.HasCursor();
		}

		#endregion

		#region Sort

		public virtual void Sort(SortFlags order, int col)
		{
			Sort(order, col, col);
		}

		public virtual void Sort(SortFlags order, int col1, int col2)
		{
            // Sorts every non-fixed row, Rows.Fixed through Rows.Count - 1, by columns col1
            // through col2.
            Sort(order, new CellRange(_gridModel, Rows.Fixed, col1, Rows.Count - 1, col2));
        }

		public virtual void Sort(SortFlags order, CellRange rg)
		{
            // Column bounds are clamped to 0..Cols.Count - 1 and recorded with the order in
            // _sortColumnIndexes before sorting. For example, c1 = -1 and c2 = 9 on a 6-column
            // grid gives indexes 0..5.
            int startCol = Math.Max(rg.c1, 0);
            int endCol = Math.Min(rg.c2, Cols.Count - 1);

            var gridIndexes = Enumerable.Range(startCol, endCol - startCol + 1).ToList();
            _sortColumnIndexes.Update(gridIndexes, order);

            Sort(order, rg.r1, rg.r2, gridIndexes, true);
        }

		public virtual void Sort(int rowStart, int rowCount, IComparer comparer)
		{
			// rowCount is a number of rows, not an end index. After a custom-comparer sort,
			// ShowSortAt(SortFlags.None, -1) removes the sort glyph display.
			_gridModel.Sort(rowStart, rowCount, comparer);
			ShowSortAt(SortFlags.None, -1);
		}

		public virtual void Sort(IComparer comparer)
		{
			// Sorts all rows below the fixed ones: start Rows.Fixed, count Rows.Count -
			// Rows.Fixed.
			_gridModel.Sort(Rows.Fixed, Rows.Count - Rows.Fixed, comparer);
			ShowSortAt(SortFlags.None, -1);
		}
		#endregion
		#endregion
		#endregion
	}
}
