/*
 * Runs a design-time column editor for a grid. The editor works on two grids: _flexUser, the grid
 * being designed, and _flex, a preview grid that the form hosts next to a property grid. On Load
 * the two grids are linked to each other through DataSource. The preview's column layout, row
 * counts and add/delete/sort settings are saved, and those features are switched off while
 * editing. Each selection change goes through UpdateSelection, which caches the selected column
 * range in _col1/_col2/_cnt; the toolbar, combo and color handlers then act on that cached range.
 * Style edits read a column's display style and write to its new style. Undo replays the saved
 * layout string, and Closing restores the saved settings and replaces the DataSource link.
 */
using System;
using System.Globalization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Data;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.BrateTra.Design
{
	/// <summary>
	/// Owns the preview grid _flex, built in InitializeComponent, and keeps a reference to the grid
	/// under design, _flexUser, which is passed to the constructor; most editing goes through
	/// _flex.
	/// </summary>
	internal class GridColumnEditorForm : Form
	{
		#region ** fields

		/// <summary>
		/// Shared by every instance and created on the first constructor call; _flex_OwnerDrawCell
		/// paints it over the header cells of the selected columns.
		/// </summary>
		static Brush        _brush;
		/// <summary>
		/// Assigned only at the end of the parameterized constructor, so it is null during the rest
		/// of that constructor; Load and the data buttons depend on it.
		/// </summary>
		BrateTraBase      _flexUser;
		/// <summary>
		/// First selected column index, or negative when nothing is selected; refreshed only by
		/// UpdateSelection.
		/// </summary>
		int					_col1;
		/// <summary>
		/// Last selected column index (inclusive); TrySelNextCol and Insert After start from it.
		/// </summary>
		int					_col2;
		/// <summary>
		/// Number of selected columns, _col2 - _col1 + 1, or 0 with no selection; every per-column
		/// loop runs this many times starting at _col1.
		/// </summary>
		int					_cnt;
        /// <summary>
        /// While true, SelChange does not call UpdateSelection, so a button that inserts or removes
        /// several columns causes one recompute afterwards instead of one per step.
        /// </summary>
        bool                _freezeUpdate;
        /// <summary>
        /// Column layout captured by BuildString(true) at Load; Undo feeds it back through
        /// ParseString.
        /// </summary>
        string              _originalInfo;
        /// <summary>
        /// Column counts saved at Load; Undo restores them before it replays _originalInfo.
        /// </summary>
        int                 _originalCount;
        int                 _originalFixed;
        int                 _originalFrozen;
        /// <summary>
        /// Row settings saved at Load, because Load changes them for the preview; Closing puts them
        /// back.
        /// </summary>
        int                 _originalRowCount;
        int                 _originalRowFrozen;
        /// <summary>
        /// Add/delete/sort flags saved at Load, switched off for editing, and restored on Closing.
        /// </summary>
        bool                _originalAddNew;
        bool                _originalDelete;
        AllowSortingEnum    _originalSorting;
        /// <summary>
        /// These three items are created in the constructor rather than in InitializeComponent, and
        /// are inserted into toolStripText there.
        /// </summary>
        FontNameComboBox    _comboFontName;
        ColorPickerItem     _pickerBack;
        ColorPickerItem     _pickerFore;

        // designer fields
        IContainer                  components;
        Panel                       panel1;
        StatusStrip                 statusStrip1;
        Button                      btnCancel;
        Button                      btnOK;
        ToolStripContainer          toolStripContainer1;
        ToolStrip                   toolStripCol;
        ToolStripComboBox           comboColumns;
        ToolStripSeparator          toolStripSeparator4;
        ToolStripButton             _btnInsertBefore;
        ToolStripButton             _btnDeleteColumn;
        ToolStripSeparator          toolStripSeparator5;
        ToolStripButton             _btnColSameSize;
        ToolStripButton             _btnColWider;
        ToolStripButton             _btnColNarrower;
        ToolStrip                   toolStripText;
        ToolStripComboBox           _comboFontSize;
        ToolStripSeparator          toolStripSeparator1;
        ToolStripButton             _btnBold;
        ToolStripButton             _btnItalics;
        ToolStripButton             _btnUnderline;
        ToolStripSeparator          toolStripSeparator2;
        ToolStripButton             _btnAlignLeft;
        ToolStripButton             _btnAlignCenter;
        ToolStripButton             _btnAlignRight;
        ToolStripSeparator          toolStripSeparator3;
        ToolStripButton             _btnAlignTop;
        ToolStripButton             _btnAlignMiddle;
        ToolStripButton             _btnAlignBottom;
        SplitContainer              splitContainer1;
        PropertyGrid                _ppg;
        BrateTra                  _flex;
        ToolStripButton             _btnInsertAfter;
        ToolStripSeparator          toolStripSeparator6;
        ToolStripButton             _btnVisToggle;
        ToolStripButton             _btnVisShowAll;
        ToolStripButton             _btnVisShowHidden;
        ToolStrip                   toolStripGeneral;
        ToolStripButton             _btnAutoSize;
        ToolStripButton             _btnDataRefresh;
        ToolStripSeparator          toolStripSeparator7;
        ToolStripButton             _btnUndo;
        ToolStripSeparator          toolStripSeparator8;
        ToolStripButton             _btnToggleFixedScrollable;
        ToolStripButton             _btnBackColor;
        ToolStripButton             _btnForeColor;
        ToolStripSeparator          toolStripSeparator9;
        ToolStripButton             _btnHelp;
        ToolStripSeparator          toolStripSeparator10;
        ToolStripButton             btnHeader2;
        ToolStripButton             btnHeader1;
        ToolStripButton             _btnAlignGeneral;
        ToolStripStatusLabel        _statusLabel;

		#endregion//** fields

		#region ** ctor

		/// <summary>
		/// Builds the controls and then localizes their texts from DesignStrings; the other
		/// constructor chains here so every control exists before it uses them.
		/// </summary>
		public GridColumnEditorForm()
		{
			this.InitializeComponent();
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.BrateTra.Design.DesignStrings), this, typeof(GridColumnEditorForm));
        }
		/// <summary>
		/// Sets up the toolbar items that InitializeComponent does not create, and stores the grid
		/// to edit.
		/// </summary>
		public GridColumnEditorForm(BrateTraBase flex) : this()
		{
			this.ShowInTaskbar = false;

            // new callback - combo change on column drag
            _flex.AfterDragColumn += delegate(object s, DragRowColEventArgs e) { SyncColumnCombo(true); };

            // add combo font name
            FontNameHost host = new FontNameHost();
            // The host item wraps the font-name combo so it can sit in a ToolStrip; index 0 puts
            // it ahead of the font-size combo.
            _comboFontName = host.FontCombo;
            toolStripText.Items.Insert(0, host);

            // add color pickers
            _pickerBack = new ColorPickerItem();
            _pickerFore = new ColorPickerItem();
            // Each picker goes directly after its button. The second IndexOf runs after the first
            // insert has shifted the items, so it still finds the right position.
            int i = toolStripText.Items.IndexOf(_btnBackColor);
            toolStripText.Items.Insert(i + 1, _pickerBack);
            i = toolStripText.Items.IndexOf(_btnForeColor);
            toolStripText.Items.Insert(i + 1, _pickerFore);
            // Starting colors come from the preview grid's Normal style; SyncColor paints them
            // into the button swatches and stores them in the buttons' Tag.
            Color backColor = _flex.Styles.Normal.BackColor;
            Color foreColor = _flex.Styles.Normal.ForeColor;
            _pickerBack.Color = backColor;
            _pickerFore.Color = foreColor;
            this.SyncColor(backColor, true);
            this.SyncColor(foreColor, false);

            // make selection brush
            if (_brush == null)
            {
                // Alpha 40 out of 255 keeps the header text readable under the highlight.
                _brush = new SolidBrush(Color.FromArgb(40, SystemColors.Highlight));
            }

			// configure grid
			_flexUser = flex;
		}
		#endregion//** ctor

		#region ** events

		private void GridColumnEditorForm_Load(object sender, System.EventArgs e)
		{
			// Links the two grids both ways. Every value saved below is read from _flex after this
			// link is made.
			_flex.DataSource = _flexUser;
			_flexUser.DataSource = _flex;
			_originalCount = _flex.Cols.Count;
			_originalFixed = _flex.Cols.Fixed;
			_originalFrozen = _flex.Cols.Frozen;
			// Saving the layout string here is what lets Undo return the columns to this exact
			// state.
			_originalInfo = _flex.Cols.BuildString(true);
			_originalAddNew = _flex.AllowAddNew;
			_originalDelete = _flex.AllowDelete;
			_originalSorting = _flex.AllowSorting;
			_originalRowCount = _flex.Rows.Count;
			_originalRowFrozen = _flex.Rows.Frozen;

			//Design Time issues: this property prevents edit events in LightEdit behavior
			_flex.DesignerActive = true;

			// Filled before the row count is changed, so the combo lists the columns as they were
			// loaded.
			FillColumnCombo();
			// show original column widths...
			_flex.Rows.Frozen = 0;
			// Shows the fixed rows plus 12 scrollable rows as a sample. For example, with 1 fixed
			// row the preview gets 13 rows. Closing restores the saved count.
			_flex.Rows.Count = _flex.Rows.Fixed + 12;

            // synch toolstrip
            _btnAutoSize.Checked = _flexUser.AutoResize;
            _btnHelp.Checked = _ppg.HelpVisible;
            // Auto-size and data refresh are enabled only when the designed grid has a data source
            // to reload.
            bool bound = (_flexUser.DataSource != null);
            _btnAutoSize.Enabled = bound;
            _btnDataRefresh.Enabled = bound;

            // Turned off so clicks in the preview cannot add rows, delete rows or sort; the saved
            // values come back on Closing.
            _flex.AllowAddNew = false;
            _flex.AllowDelete = false;
            _flex.AllowSorting = AllowSortingEnum.None;
            // Runs UpdateSelection once so the status text, property grid and buttons match the
            // initial selection.
            this.UpdateSelection();

			// callback for color picker
			_pickerBack.ColorChanged += new EventHandler(this._OnBackColorChanged);
			// The pickers are hooked only here, after the constructor has set their colors. Even
			// if setting Color raises ColorChanged, those first assignments cannot reach
			// HandleButton.
			_pickerFore.ColorChanged += new EventHandler(this._OnForeColorChanged);

            // hook up font name
            _comboFontName.SelectedIndexChanged += new EventHandler(comboFontName_SelectedIndexChanged);

            // hook up font size
            _comboFontSize.KeyPress += new KeyPressEventHandler(comboFontSize_KeyPress);
            _comboFontSize.SelectedIndexChanged += new EventHandler(comboFontSize_SelectedIndexChanged);
            // LostFocus shares the size handler, so a typed size is applied when focus leaves the
            // combo as well as on Enter.
            _comboFontSize.LostFocus += new EventHandler(comboFontSize_SelectedIndexChanged);
		}
		/// <summary>
		/// Unhooks the editor handlers and then puts back the flags and row settings that Load
		/// changed.
		/// </summary>
		private void GridColumnEditorForm_Closing(object sender, CancelEventArgs e)
		{
			_pickerBack.ColorChanged -= new EventHandler(this._OnBackColorChanged);
			_pickerFore.ColorChanged -= new EventHandler(this._OnForeColorChanged);
            _comboFontName.SelectedIndexChanged -= new EventHandler(comboFontName_SelectedIndexChanged);
            _comboFontSize.KeyPress -= new KeyPressEventHandler(comboFontSize_KeyPress);
            _comboFontSize.SelectedIndexChanged -= new EventHandler(comboFontSize_SelectedIndexChanged);
			_flex.AllowAddNew = _originalAddNew;
			_flex.AllowDelete = _originalDelete;
			_flex.AllowSorting = _originalSorting;
			_flex.Rows.Frozen = _originalRowFrozen;
			_flex.Rows.Count = _originalRowCount;
			// Turned off after the settings are restored; Load turned it on to block edit events
			// in the preview.
			_flex.DesignerActive = false;

			//Design-Time Issues: reset _flex.DataSource on dispose because _flex can be recreated
			//by the Designer (+ assigned to property) and destroyed before this dialog.
			//If recreated _flex have the same DataSource assigned, we have an infinite loop:
			// _flex.DataSource -> _flexUser -> _flex.DataSource -> ...
			_flex.DataSource = new BrateTra();
		}

		/// <summary>
		/// Skipped while a toolbar action runs; toolStrip_ItemClicked calls UpdateSelection itself
		/// once the action is done.
		/// </summary>
		private void _flex_SelChange(object sender, System.EventArgs e)
		{
			if (!_freezeUpdate)UpdateSelection();
		}
		/// <summary>
		/// Draws the cell normally first, then tints only header (fixed-row) cells whose column
		/// lies in _col1.._col2. Cells with zero width are skipped.
		/// </summary>
		private void _flex_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
		{
			e.DrawCell();
			if (e.Row < _flex.Rows.Fixed && e.Col >= _col1 && e.Col <= _col2)
			{
				if (e.Bounds.Width > 0)
				{
					e.Graphics.FillRectangle(_brush, e.Bounds);
				}
			}
		}
		/// <summary>
		/// Header text editing starts only from the first row and only when the grid has fixed
		/// rows.
		/// </summary>
		private void _flex_DoubleClick(object sender, System.EventArgs e)
		{
			// start edit mode when double-clicking in headers
			HitTestInfo hti = _flex.HitTest();
			int row = hti.Row, col = hti.Column;
			if (row == 0 && col > -1 && _flex.Rows.Fixed > 0)
			{
				// make sure click was inside text editor
				Rectangle rc = _flex.GetCellRect(row, col, true);
				// Shrinks the cell by 5 pixels on each side, so a double-click within 5 pixels of
				// a column edge does not start editing.
				rc.Inflate(-5, 0);
				// MousePosition is in screen coordinates and must be converted before comparing it
				// with the cell rectangle.
				Point p = _flex.PointToClient(System.Windows.Forms.Control.MousePosition);
				if (rc.Contains(p)) _flex.StartEditing(row, col);
			}
		}
		// make sure selection does not change past column 0
		private void _flex_BeforeMouseDown(object sender, BeforeMouseDownEventArgs e)
		{
			// Only clicks on column headers are handled here; any other click keeps the grid's
			// default behavior.
			HitTestInfo hti = _flex.HitTest(e.X, e.Y);
			if (hti.Type != HitTestTypeEnum.ColumnHeader) return;

            // support shift+click to extend selection
            if ((ModifierKeys & Keys.Shift) != 0)
            {
                // Shift extends the selection from the current column to the clicked one. Passing
                // -1 for the rows selects whole columns.
                _flex.Select(-1, _flex.Col, -1, hti.Column, true);
            }
            else
            {
                // The selection is set even for a fixed column; only the grid's own mouse handling
                // is cancelled below.
                _flex.Select(-1, hti.Column, true);
            }

			// reject click on fixed columns
			if (hti.Column < _flex.Cols.Fixed) e.Cancel = true;
		}
		#endregion//** events

		//-----------------------------------------------------------------------
		#region ** buttons

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Cancel undoes every change. The button's DialogResult then closes the form, and
			// Closing restores the remaining settings.
			this.Undo();
		}
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Changes are applied to the columns as they are made, so OK only has to commit a
			// header edit that is still open.
			_flex.FinishEditing();
		}

        // handles all toolstrip buttons
        private void toolStrip_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
        {
            // Commits any open header edit before columns are changed, then freezes the SelChange
            // updates for the whole action.
            _flex.FinishEditing(true);
            _freezeUpdate = true;
            HandleButton(e.ClickedItem);
            _freezeUpdate = false;
            // One refresh after the action picks up any column count or selection changes, and
            // refreshes the property grid.
            UpdateSelection();
            _ppg.Refresh();
        }

        // called for toolstrip buttons.
        // must sync toolstrip after calling this.
        private void HandleButton(ToolStripItem item)
        {
            // Shift only changes the three width buttons.
            bool shift = (Control.ModifierKeys & Keys.Shift) != 0;

            // stay here after pressing these buttons
            if (item == _btnToggleFixedScrollable)
            {
                // CheckOnClick has already flipped this button; its CheckStateChanged handler also
                // swaps the image.
                SyncButtonState();
                return;
            }

            // insert before current selection
            if (item == _btnInsertBefore)
            {
                // An empty grid has no selection to insert around, so a single column is added and
                // made current.
                if (_flex.Cols.Count == 0)
                {
                    _flex.Cols.Add();
                    _flex.Col = 0;
                }
                else
                {
                    // Each insert at _col1 pushes the earlier inserts right. Example: with columns
                    // 2..3 selected, two new columns end up at 2 and 3, the old ones move to 4 and
                    // 5, and Col goes to 2. With _cnt 0 nothing is inserted.
                    int pos = _col1;
                    for (int i = 0; i < _cnt; i++)
                    {
                        _flex.Cols.Insert(_col1);
                    }
                    _flex.Col = pos;
                }
                this.SyncColumnCombo(true);
                return;
            }

            // insert after current selection
            if (item == _btnInsertAfter)
            {
                if (_flex.Cols.Count == 0)
                {
                    _flex.Cols.Add();
                    _flex.Col = 0;
                }
                else
                {
                    // Example: with columns 2..3 selected, two columns are inserted at 4, and Col
                    // moves to the first new column, 4.
                    int pos = _col2 + 1;
                    for (int i = 0; i < _cnt; i++)
                    {
                        _flex.Cols.Insert(_col2 + 1);
                    }
                    _flex.Col = pos;
                }
                this.SyncColumnCombo(true);
                return;
            }

            // delete current selection
            if (item == _btnDeleteColumn)
            {
                // Removes at the same index _cnt times because later columns shift left. Example:
                // with 5 columns and 3..4 selected, index 3 is removed twice, 3 columns remain,
                // and the selection clamps to 2. If no column remains, Col is left alone.
                int sel = _col1;
                for (int i = 0; i < _cnt; i++)
                {
                    _flex.Cols.Remove(sel);
                }
                if (sel >= _flex.Cols.Count) sel = _flex.Cols.Count - 1;
                if (sel >= 0) _flex.Col = sel;
                this.SyncColumnCombo(true);
                return;
            }

            // font styles
            if (item == _btnBold)
            {
                this.ToggleFontStyle(FontStyle.Bold);
                return;
            }
            if (item == _btnItalics)
            {
                this.ToggleFontStyle(FontStyle.Italic);
                return;
            }
            if (item == _btnUnderline)
            {
                this.ToggleFontStyle(FontStyle.Underline);
                return;
            }

            // alignment
            if (item == _btnAlignGeneral)
            {
                this.ChangeHorzAlign(0);
                return;
            }
            if (item == _btnAlignLeft)
            {
                this.ChangeHorzAlign(1);
                return;
            }
            if (item == _btnAlignCenter)
            {
                this.ChangeHorzAlign(2);
                return;
            }
            if (item == _btnAlignRight)
            {
                this.ChangeHorzAlign(3);
                return;
            }
            if (item == _btnAlignTop)
            {
                this.ChangeVertAlign(0);
                return;
            }
            if (item == _btnAlignMiddle)
            {
                this.ChangeVertAlign(1);
                return;
            }
            if (item == _btnAlignBottom)
            {
                this.ChangeVertAlign(2);
                return;
            }

            // colors (when selected from Button)
            if (item == _btnBackColor)
            {
                // Tag holds the last color that SyncColor stored, so a plain button click
                // reapplies that color.
                if (_btnBackColor.Tag != null)
                {
                    this.ChangeColor((Color)_btnBackColor.Tag, true);
                }
                return;
            }
            if (item == _btnForeColor)
            {
                if (_btnForeColor.Tag != null)
                {
                    this.ChangeColor((Color)_btnForeColor.Tag, false);
                }
                return;
            }

            // size
            if (item == _btnColSameSize)
            {
                // Copies the first selected column's width to all selected columns. With Shift,
                // each selected column gets width -1 instead.
                int w = (_cnt == 0 || shift) ? -1 : _flex.Cols[_col1].Width;
                for (int i = 0; i < _cnt; i++)
                {
                    _flex.Cols[_col1 + i].Width = w;
                }
                return;
            }
            if (item == _btnColWider)
            {
                // Uses the first column's displayed width, so a mixed selection also ends up
                // equal. Example: 60 becomes 61 for every selected column.
                int w = (_cnt == 0 || shift) ? -1 : _flex.Cols[_col1].WidthDisplay + 1;
                for (int i = 0; i < _cnt; i++)
                {
                    _flex.Cols[_col1 + i].Width = w;
                }
                return;
            }
            if (item == _btnColNarrower)
            {
                int w = (_cnt == 0 || shift) ? -1 : _flex.Cols[_col1].WidthDisplay - 1;
                // Stops when the result would be 0. For example, a 1-pixel first column is not
                // narrowed further. The Shift value -1 still goes through.
                if (w == 0) return;
                for (int i = 0; i < _cnt; i++)
                {
                    _flex.Cols[_col1 + i].Width = w;
                }
                return;
            }

            // visibility
            if (item == _btnVisToggle)
            {
                // Reads the first selected column's Visible with ShowHiddenColumns off, then
                // restores that setting; the opposite value is applied to the whole selection.
                if (_col1 < 0 || _col1 >= _flex.Cols.Count) return;
                bool cur = _flex.ShowHiddenColumns;
                _flex.ShowHiddenColumns = false;
                bool visible = !_flex.Cols[_col1].Visible;
                _flex.ShowHiddenColumns = cur;
                for (int i = 0; i < _cnt; i++)
                {
                    _flex.Cols[_col1 + i].Visible = visible;
                }

                // A column hidden while hidden columns are not shown would leave the selection on
                // it, so the selection moves to a neighboring column.
                if (!visible && !_flex.ShowHiddenColumns)
                {
                    TrySelNextCol();
                }
                return;
            }
            if (item == _btnVisShowAll)
            {
                for (int i = 0; i < _flex.Cols.Count; i++)
                {
                    _flex.Cols[i].Visible = true;
                }
                // Scrolls the current column into view after every column is unhidden.
                _flex.ShowCell(0, _flex.Col);
                return;
            }
            if (item == _btnVisShowHidden)
            {
                _flex.ShowHiddenColumns = !_flex.ShowHiddenColumns;
                this.SyncButtonState();
                return;
            }

            // general
            if (item == _btnAutoSize)
            {
                _flexUser.AutoResize = !_btnAutoSize.Checked;
                return;
            }
            if (item == _btnDataRefresh)
            {
                // Clearing DataSource before rebinding the same source and member reloads the
                // columns from the data.
                object ds = _flexUser.DataSource;
                string dm = _flexUser.DataMember;
                _flexUser.DataSource = null;
                _flexUser.SetDataBinding(ds, dm);
                return;
            }
            if (item == _btnUndo)
            {
                this.Undo();
                return;
            }
            if (item == _btnHelp)
            {
                _ppg.HelpVisible = !_btnHelp.Checked;
                return;
            }
        }

        // get a column's display or new style based on the fixed/scrollable toggle
        private C1.Win.BrateTra.SellaRex GetColumnStyle(int col, bool disp)
        {
            // With disp true it returns the style used to read current values; otherwise it
            // returns the style that edits are written to. The toggle button chooses the fixed-row
            // versions of these styles.
            bool fs = _btnToggleFixedScrollable.Checked;
            if (disp)
            {
                return fs ? _flex.Cols[col].StyleFixedDisplay : _flex.Cols[col].StyleDisplay;
            }
            return fs ? _flex.Cols[col].StyleFixedNew : _flex.Cols[col].StyleNew;
        }
		#endregion//** buttons

		//-----------------------------------------------------------------------
		#region ** editors

        // styles
		private void ToggleFontStyle(FontStyle fs)
		{
			// Each column's own bit is flipped, so in a mixed selection every column toggles
			// independently. Example: Bold|Italic with Bold pressed becomes Italic. A column's
			// style is written only when its font actually changes.
			if (_col1 < 0 || _col1 >= _flex.Cols.Count) return;
			for (int i = 0; i < _cnt; i++)
			{
				C1.Win.BrateTra.SellaRex sty = this.GetColumnStyle(_col1 + i, true);
				FontStyle fs1 = sty.Font.Style;
				if ((fs1 & fs) != 0)
				{
					fs1 = fs1 & ~fs;
				}
				else
				{
					fs1 = fs1 | fs;
				}
                Font f = new Font(sty.Font, fs1);
                if (!f.Equals(sty.Font))
                {
                    this.GetColumnStyle(_col1 + i, false).Font = f;
                }
			}
			SyncButtonState();
		}
        /// <summary>
        /// Keeps each column's own size and style and replaces only the family name.
        /// </summary>
        private void comboFontName_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_col1 < 0 || _col1 >= _flex.Cols.Count) return;
            for (int i = 0; i < _cnt; i++)
            {
                SellaRex sty = this.GetColumnStyle(_col1 + i, true);
                float size = sty.Font.Size;
                FontStyle fs = sty.Font.Style;
                Font f = new Font(_comboFontName.SelectedItem.ToString(), size, fs);
                if (!f.Equals(sty.Font))
                {
                    this.GetColumnStyle(_col1 + i, false).Font = f;
                }
            }
        }
		/// <summary>
		/// Writes the color into each selected column's edit style without comparing it with the
		/// current color.
		/// </summary>
		private void ChangeColor(Color color, bool back)
		{
			if (_col1 < 0 || _col1 >= _flex.Cols.Count) return;
			for (int i = 0; i < _cnt; i++)
			{
				C1.Win.BrateTra.SellaRex sty = this.GetColumnStyle(_col1 + i, false);
				if (back)
				{
					sty.BackColor = color;
				}
				else
				{
					sty.ForeColor = color;
				}
			}
		}
		/// <summary>
		/// realSize starts as the first column's displayed size. If the text does not parse, for
		/// example "abc", the catch writes that size back into the combo.
		/// </summary>
		private void ChangeFontSize()
		{
            if (_col1 < 0 || _col1 >= _flex.Cols.Count) return;

            // keep track of real font size
            float realSize = _flex.Cols[_col1].StyleDisplay.Font.Size;
            try
            {
                // change selected columns' styles
                realSize = (float)Convert.ToDouble(_comboFontSize.Text);
                for (int i = 0; i < _cnt; i++)
                {
                    SellaRex sty = this.GetColumnStyle(_col1 + i, true);
                    FontStyle fs = sty.Font.Style;
                    Font f = new Font(sty.Font.FontFamily, realSize, fs);
                    if (!f.Equals(sty.Font))
                    {
                        this.GetColumnStyle(_col1 + i, false).Font = f;
                    }
                }
            }
            catch
            {
                _comboFontSize.Text = realSize.ToString();
            }
            finally
            {
                // Focus returns to the grid whether or not the size was applied.
                _flex.Focus();
            }
        }
        private void comboFontSize_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.ChangeFontSize();
        }
        private void comboFontSize_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter applies the typed size; other keys only edit the text.
            if (e.KeyChar == '\r')
            {
                this.ChangeFontSize();
            }
        }
		#endregion//** editors

		//-----------------------------------------------------------------------
		#region ** column combo

		private void comboColumns_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// A combo index equals a column index because FillColumnCombo adds the columns in
			// order. Setting Col raises SelChange, which updates _col1 before the combo is synced.
			int index = comboColumns.SelectedIndex;
			if (index < 0) return;
			_flex.Col = index;
			SyncColumnCombo(false);
			_flex.Focus();
		}
		private void FillColumnCombo()
		{
			// Adds one entry per column and stops after index 1000, so at most 1001 entries. A
			// column past that has no entry, and SyncColumnCombo shows no selection for it.
			comboColumns.Items.Clear();
			comboColumns.BeginUpdate();
			for (int i = 0; i < _flex.Cols.Count; i++)
			{
				string s = _flex.Cols[i].Caption;
				// A column without a caption is listed by index, for example "[Col-3]".
				if (s == null || s.Length == 0) s = string.Format("[Col-{0}]", i);
				this.comboColumns.Items.Add(s);
				if (i >= 1000) break; // limit to reasonable size
			}
			comboColumns.EndUpdate();
		}
		private void SyncColumnCombo(bool reset)
		{
			if (reset) this.FillColumnCombo();
			// Selects the entry for _col1, or none when _col1 is out of the combo's range.
			comboColumns.SelectedIndex = (_col1 > -1 && _col1 < comboColumns.Items.Count) ? _col1 : -1;
		}
		#endregion//** column combo

		//-----------------------------------------------------------------------
		#region ** color picker

		private void _OnBackColorChanged(object sender, System.EventArgs e)
		{
			// The swatch and Tag must be updated before HandleButton, because HandleButton reads
			// the color from Tag. This path does not go through toolStrip_ItemClicked.
			ColorPickerItem cp = sender as ColorPickerItem;
			if (cp != null)
			{
				this.SyncColor(cp.Color, true);
				this.HandleButton(_btnBackColor);
			}
		}
		private void _OnForeColorChanged(object sender, System.EventArgs e)
		{
			ColorPickerItem cp = sender as ColorPickerItem;
			if (cp != null)
			{
				this.SyncColor(cp.Color, false);
				this.HandleButton(_btnForeColor);
			}
		}
		// update button color to match color picker
		private void SyncColor(Color color, bool back)
		{
			// Paints a 4-pixel strip along the bottom of the button image, inset 2 pixels on each
			// side. Example: a 16x16 image gets the rectangle X=2, Y=12, width 12, height 4. The
			// image is changed in place.
			Image i = (back) ? _btnBackColor.Image : _btnForeColor.Image;
			Rectangle r = new Rectangle(0, 0, i.Width, i.Height);
            r.Width -= 4;
            r.X = 2;
            r.Y = r.Bottom - 4;
            r.Height = 4;
			Graphics g = Graphics.FromImage(i);
			SolidBrush br = new SolidBrush(color);
            g.FillRectangle(br, r);
			br.Dispose();
			g.Dispose();
			if (back)
			{
				_btnBackColor.Tag = color;
                _btnBackColor.Invalidate();
			}
			else
			{
				_btnForeColor.Tag = color;
                _btnForeColor.Invalidate();
			}
		}
		#endregion//** color picker

		//-----------------------------------------------------------------------
		#region ** implementation

        /// <summary>
		/// Update _col1, _col2 and _cnt to reflect current selection
		/// </summary>
		private void UpdateSelection()
		{
			// Example: a selection from column 2 to column 4 gives _cnt 3 and the status text for
			// several columns.
			CellRange rg = _flex.Selection;
			_col1 = rg.c1;
			_col2 = rg.c2;
			_cnt = (_col1 >= 0 && _col2 >= 0) ? rg.c2 - rg.c1 + 1 : 0;
			_statusLabel.Text = (_cnt == 0)
				? DesignStrings.NoColumnSelected
				: (_cnt == 1)
				? string.Format(System.Globalization.CultureInfo.CurrentCulture, DesignStrings.OneColumnSelectedFmt, _col1)
				: string.Format(System.Globalization.CultureInfo.CurrentCulture, DesignStrings.FewColumnsSelectedFmt, _col1, _col2, _cnt);
			// The property grid gets one Column object per selected column, so one edit applies to
			// all of them; null clears it when nothing is selected.
			object[] objs = null;
			if (_cnt > 0)
			{
				objs = new object[_cnt];
				for (int i = 0; i < _cnt; i++)
				{
					objs[i] = _flex.Cols[_col1 + i];
				}
			}
			this._ppg.SelectedObjects = objs;
			// Repaints so the header highlight follows the new range.
			_flex.Invalidate();
			this.SyncButtonState();
			this.SyncColumnCombo(false);
		}
		private void Undo()
		{
			// The counts are set first so ParseString finds the saved number of columns. The
			// styles and names are cleared so that nothing added during editing outlives the
			// replay.
			ColumnCollection cols = _flex.Cols;
            cols.Count = _originalCount;
            cols.Fixed = _originalFixed;
            cols.Frozen = _originalFrozen;
			foreach (Column col in cols)
			{
				col.Clear(ClearFlags.Style);
				col.Name = col.Caption = null;
			}
			cols.ParseString(_flexUser, _originalInfo);

			// update filter row after removing columns from grid
            if (_flex.CoreGrid != null && _flex.CoreGrid.Enabled)
            {
                _flex.CoreGrid.Update();
            }
		}
		/// <summary>
		/// make sure display reflects currently selected styles
		/// and that the selected columns are never hidden
		/// </summary>
		private void SyncButtonState()
		{
            // Delete depends only on the count; everything below reflects the first selected
            // column only.
            _btnDeleteColumn.Enabled = (_cnt > 0);
            if (_col1 < 0 || _col1 >= _flex.Cols.Count) return;
			SellaRex sty = this.GetColumnStyle(_col1, true);

            // font state
            _comboFontName.SelectedItem = sty.Font.Name;
            _comboFontSize.Text = sty.Font.Size.ToString();
			_btnBold.Checked = sty.Font.Bold;
			_btnItalics.Checked = sty.Font.Italic;
			_btnUnderline.Checked = sty.Font.Underline;

            // alignment
            int horz = AlignmentConverter.GetHorzAlign(sty); // translate to 0..3
            this._btnAlignGeneral.Checked = (horz == 0);
            this._btnAlignLeft.Checked = (horz == 1);
            this._btnAlignCenter.Checked = (horz == 2);
            this._btnAlignRight.Checked = (horz == 3);

            // alignment
            int vert = AlignmentConverter.GetVertAlign(sty); // translate to 0..2
            this._btnAlignTop.Checked = (vert == 0);
            this._btnAlignMiddle.Checked = (vert == 1);
            this._btnAlignBottom.Checked = (vert == 2);

            // visibility
            _btnVisShowHidden.Checked = _flex.ShowHiddenColumns;
		}
		/// <summary>
		/// change horizontal alignment of currently selected columns.
		/// </summary>
		/// <param name="ha">New alignment.</param>
		private void ChangeHorzAlign(int ha)
		{
            // Keeps each column's current vertical alignment and combines it with the new
            // horizontal value. Example: a bottom-aligned column with Center pressed gets
            // Convert(2, 2).
            if (_col1 < 0 || _col1 >= _flex.Cols.Count) return;
			for (int i = 0; i < _cnt; i++)
			{
                // get existing alignment from display style
                int value = AlignmentConverter.GetVertAlign(GetColumnStyle(_col1 + i, true));
                TextAlignEnum ta = AlignmentConverter.Convert(ha, value);

                // change new style
                GetColumnStyle(_col1 + i, false).TextAlign = ta;
			}
		}
		/// <summary>
		/// change vertical alignment of currently selected columns.
		/// </summary>
		/// <param name="va">New alignment.</param>
		private void ChangeVertAlign(int va)
		{
            // Mirror of ChangeHorzAlign: the horizontal part comes from each column and only the
            // vertical part changes.
            if (_col1 < 0 || _col1 >= _flex.Cols.Count) return;
			for (int i = 0; i < _cnt; i++)
			{
                // get existing alignment from display style
                int value = AlignmentConverter.GetHorzAlign(GetColumnStyle(_col1 + i, true));
                TextAlignEnum ta = AlignmentConverter.Convert(value, va);

                // change new style
                GetColumnStyle(_col1 + i, false).TextAlign = ta;
			}
		}
        /// <summary>
        /// Tries the next column after _col2, then the previous one. If both return _col2, the
        /// selection stays where it is.
        /// </summary>
        private void TrySelNextCol()
        {
            if (_flex.Cols.Count == 0) return;
            int nextCol = _flex.Cols.GetNext(_col2);
            if (nextCol == _col2)
            {
                nextCol = _flex.Cols.GetPrevious(_col2);
            }
            if (nextCol != _col2)
            {
                _flex.Col = nextCol;
            }
        }

        #endregion//** implementation

        #region ** property grid and toggle

        //-----------------------------------------------------------------------
        private void _ppg_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// Property changes are told apart by their display label.
			if (e.ChangedItem.Label == "Caption")
			{
				SyncColumnCombo(true); // refill combo in case of caption changes
				return;
			}
			if (e.ChangedItem.Label == "Visible")
			{
				if (!((bool)e.ChangedItem.Value)) TrySelNextCol();
				return; // don't call SyncButtonState or it will bring back the column we just hid
			}
			SyncButtonState();
		}

        // sync toggle button images
		private void btnHeader_CheckStateChanged(object sender, EventArgs e)
		{
            // btnHeader1 and btnHeader2 are hidden and only supply the two images; the checked
            // state picks btnHeader1.
            _btnToggleFixedScrollable.Image = _btnToggleFixedScrollable.Checked
				? btnHeader1.Image
				: btnHeader2.Image;
            SyncButtonState();
		}

		#endregion//** property grid

		//-----------------------------------------------------------------------
		#region ** designer

		protected override void Dispose(bool disposing)
		{
			// Disposes the components container; the shared _brush is not touched.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds and lays out the controls. All three toolstrips send ItemClicked to
		/// toolStrip_ItemClicked, and the preview grid is set to OwnerDraw so that
		/// _flex_OwnerDrawCell paints the selection.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(GridColumnEditorForm));
			this.panel1 = new Panel();
			this.statusStrip1 = new StatusStrip();
			this._statusLabel = new ToolStripStatusLabel();
			this.btnCancel = new Button();
			this.btnOK = new Button();
			this.toolStripContainer1 = new ToolStripContainer();
			this.splitContainer1 = new SplitContainer();
			this._ppg = new PropertyGrid();
			this._flex = new BrateTra();
			this.toolStripGeneral = new ToolStrip();
			this._btnHelp = new ToolStripButton();
			this.toolStripSeparator10 = new ToolStripSeparator();
			this._btnUndo = new ToolStripButton();
			this.toolStripSeparator7 = new ToolStripSeparator();
			this._btnAutoSize = new ToolStripButton();
			this._btnDataRefresh = new ToolStripButton();
			this.toolStripText = new ToolStrip();
			this._comboFontSize = new ToolStripComboBox();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this._btnBold = new ToolStripButton();
			this._btnItalics = new ToolStripButton();
			this._btnUnderline = new ToolStripButton();
			this.toolStripSeparator2 = new ToolStripSeparator();
			this._btnAlignLeft = new ToolStripButton();
			this._btnAlignCenter = new ToolStripButton();
			this._btnAlignRight = new ToolStripButton();
			this._btnAlignGeneral = new ToolStripButton();
			this.toolStripSeparator3 = new ToolStripSeparator();
			this._btnAlignTop = new ToolStripButton();
			this._btnAlignMiddle = new ToolStripButton();
			this._btnAlignBottom = new ToolStripButton();
			this.toolStripSeparator8 = new ToolStripSeparator();
			this._btnBackColor = new ToolStripButton();
			this._btnForeColor = new ToolStripButton();
			this.toolStripSeparator9 = new ToolStripSeparator();
			this._btnToggleFixedScrollable = new ToolStripButton();
			this.btnHeader1 = new ToolStripButton();
			this.btnHeader2 = new ToolStripButton();
			this.toolStripCol = new ToolStrip();
			this.comboColumns = new ToolStripComboBox();
			this.toolStripSeparator4 = new ToolStripSeparator();
			this._btnInsertBefore = new ToolStripButton();
			this._btnInsertAfter = new ToolStripButton();
			this._btnDeleteColumn = new ToolStripButton();
			this.toolStripSeparator5 = new ToolStripSeparator();
			this._btnColSameSize = new ToolStripButton();
			this._btnColWider = new ToolStripButton();
			this._btnColNarrower = new ToolStripButton();
			this.toolStripSeparator6 = new ToolStripSeparator();
			this._btnVisToggle = new ToolStripButton();
			this._btnVisShowAll = new ToolStripButton();
			this._btnVisShowHidden = new ToolStripButton();
			this.panel1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((ISupportInitialize)this._flex).BeginInit();
			this.toolStripGeneral.SuspendLayout();
			this.toolStripText.SuspendLayout();
			this.toolStripCol.SuspendLayout();
			this.SuspendLayout();
			//
			// panel1
			//
			this.panel1.Controls.Add(this.statusStrip1);
			this.panel1.Controls.Add(this.btnCancel);
			this.panel1.Controls.Add(this.btnOK);
			this.panel1.Dock = DockStyle.Bottom;
			this.panel1.Location = new Point(0, 394);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(712, 53);
			this.panel1.TabIndex = 6;
			//
			// statusStrip1
			//
			this.statusStrip1.Items.AddRange(new ToolStripItem[] { this._statusLabel });
			this.statusStrip1.Location = new Point(0, 31);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new Size(712, 22);
			this.statusStrip1.TabIndex = 2;
			//
			// _statusLabel
			//
			this._statusLabel.Name = "_statusLabel";
			this._statusLabel.Size = new Size(697, 17);
			this._statusLabel.Spring = true;
			this._statusLabel.TextAlign = ContentAlignment.MiddleLeft;
			//
			// btnCancel
			//
			this.btnCancel.AccessibleRole = AccessibleRole.None;
			this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(625, 3);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			//
			// btnOK
			//
			this.btnOK.AccessibleRole = AccessibleRole.None;
			this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(544, 3);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			//
			// toolStripContainer1
			//
			this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainer1);
			this.toolStripContainer1.ContentPanel.Margin = new Padding(0);
			this.toolStripContainer1.ContentPanel.Size = new Size(712, 344);
			this.toolStripContainer1.Dock = DockStyle.Fill;
			this.toolStripContainer1.Location = new Point(0, 0);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.Size = new Size(712, 394);
			this.toolStripContainer1.TabIndex = 8;
			this.toolStripContainer1.Text = "toolStripContainer1";
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripGeneral);
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripText);
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripCol);
			//
			// splitContainer1
			//
			this.splitContainer1.Dock = DockStyle.Fill;
			this.splitContainer1.Location = new Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this._ppg);
			this.splitContainer1.Panel2.Controls.Add(this._flex);
			this.splitContainer1.Size = new Size(712, 344);
			this.splitContainer1.SplitterDistance = 237;
			this.splitContainer1.TabIndex = 0;
			//
			// _ppg
			//
			this._ppg.Dock = DockStyle.Fill;
			this._ppg.HelpVisible = false;
			this._ppg.LineColor = SystemColors.ScrollBar;
			this._ppg.Location = new Point(0, 0);
			this._ppg.Name = "_ppg";
			this._ppg.PropertySort = PropertySort.Alphabetical;
			this._ppg.Size = new Size(237, 344);
			this._ppg.TabIndex = 6;
			this._ppg.PropertyValueChanged += new PropertyValueChangedEventHandler(this._ppg_PropertyValueChanged);
			//
			// _flex
			//
			this._flex.AllowEditing = false;
			this._flex.BorderStyle = C1.Win.BrateTra.Util.BaseControls.BorderStyleEnum.Light3D;
			this._flex.ColumnInfo = "10,1,0,0,0,85,Columns:0{Width:42;}\t";
			this._flex.Dock = DockStyle.Fill;
			this._flex.DrawMode = DrawModeEnum.OwnerDraw;
			this._flex.Location = new Point(0, 0);
			this._flex.Name = "_flex";
			this._flex.Rows.Count = 2;
			this._flex.Rows.DefaultSize = 17;
			this._flex.Size = new Size(471, 344);
			this._flex.TabIndex = 4;
			this._flex.Tree.LineColor = Color.FromArgb(128, 128, 128);
			this._flex.BeforeMouseDown += new BeforeMouseDownEventHandler(this._flex_BeforeMouseDown);
			this._flex.SelChange += new EventHandler(this._flex_SelChange);
			this._flex.OwnerDrawCell += new OwnerDrawCellEventHandler(this._flex_OwnerDrawCell);
			this._flex.DoubleClick += new EventHandler(this._flex_DoubleClick);
			//
			// toolStripGeneral
			//
			this.toolStripGeneral.Dock = DockStyle.None;
			this.toolStripGeneral.Items.AddRange(new ToolStripItem[] {
				this._btnHelp,
				this.toolStripSeparator10,
				this._btnUndo,
				this.toolStripSeparator7,
				this._btnAutoSize,
				this._btnDataRefresh});
			this.toolStripGeneral.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.toolStripGeneral.Location = new Point(3, 0);
			this.toolStripGeneral.Name = "toolStripGeneral";
			this.toolStripGeneral.Size = new Size(116, 25);
			this.toolStripGeneral.TabIndex = 4;
			this.toolStripGeneral.ItemClicked += new ToolStripItemClickedEventHandler(this.toolStrip_ItemClicked);
			//
			// _btnHelp
			//
			this._btnHelp.CheckOnClick = true;
			this._btnHelp.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this._btnHelp.Image = (Image)resources.GetObject("_btnHelp.Image");
			this._btnHelp.ImageTransparentColor = Color.Magenta;
			this._btnHelp.Name = "_btnHelp";
			this._btnHelp.Size = new Size(23, 22);
			this._btnHelp.ToolTipText = "Show property help";
			//
			// toolStripSeparator10
			//
			this.toolStripSeparator10.Name = "toolStripSeparator10";
			this.toolStripSeparator10.Size = new Size(6, 25);
			//
			// _btnUndo
			//
			this._btnUndo.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this._btnUndo.Image = (Image)resources.GetObject("_btnUndo.Image");
			this._btnUndo.ImageTransparentColor = Color.Magenta;
			this._btnUndo.Name = "_btnUndo";
			this._btnUndo.Size = new Size(23, 22);
			this._btnUndo.ToolTipText = "Undo all changes";
			//
			// toolStripSeparator7
			//
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new Size(6, 25);
			//
			// _btnAutoSize
			//
			this._btnAutoSize.CheckOnClick = true;
			this._btnAutoSize.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this._btnAutoSize.Image = (Image)resources.GetObject("_btnAutoSize.Image");
			this._btnAutoSize.ImageTransparentColor = Color.Magenta;
			this._btnAutoSize.Name = "_btnAutoSize";
			this._btnAutoSize.Size = new Size(23, 22);
			this._btnAutoSize.ToolTipText = "Adjust column widths after loading data";
			//
			// _btnDataRefresh
			//
			this._btnDataRefresh.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this._btnDataRefresh.Image = (Image)resources.GetObject("_btnDataRefresh.Image");
			this._btnDataRefresh.ImageTransparentColor = Color.Magenta;
			this._btnDataRefresh.Name = "_btnDataRefresh";
			this._btnDataRefresh.Size = new Size(23, 22);
			this._btnDataRefresh.ToolTipText = "Reload all columns from data source";
			//
			// toolStripText
			//
			this.toolStripText.Dock = DockStyle.None;
			this.toolStripText.Items.AddRange(new ToolStripItem[] {
				this._comboFontSize,
				this.toolStripSeparator1,
				this._btnBold,
				this._btnItalics,
				this._btnUnderline,
				this.toolStripSeparator2,
				this._btnAlignLeft,
				this._btnAlignCenter,
				this._btnAlignRight,
				this._btnAlignGeneral,
				this.toolStripSeparator3,
				this._btnAlignTop,
				this._btnAlignMiddle,
				this._btnAlignBottom,
				this.toolStripSeparator8,
				this._btnBackColor,
				this._btnForeColor,
				this.toolStripSeparator9,
				this._btnToggleFixedScrollable,
				this.btnHeader1,
				this.btnHeader2});
			this.toolStripText.Location = new Point(119, 0);
			this.toolStripText.Name = "toolStripText";
			this.toolStripText.Size = new Size(393, 25);
			this.toolStripText.TabIndex = 3;
			this.toolStripText.ItemClicked += new ToolStripItemClickedEventHandler(this.toolStrip_ItemClicked);
			//
			// _comboFontSize
			//
			this._comboFontSize.AutoSize = false;
			this._comboFontSize.Items.AddRange(new object[] {
				"8", "9", "10", "11", "12", "14", "16", "18",
				"20", "22", "24", "26", "28", "36", "48", "72"});
			this._comboFontSize.Name = "_comboFontSize";
			this._comboFontSize.Size = new Size(50, 23);
			this._comboFontSize.ToolTipText = "Font size";
			//
			// toolStripSeparator1
			//
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new Size(6, 25);
			//
			// _btnBold
			//
			this._btnBold.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this._btnBold.Image = (Image)resources.GetObject("_btnBold.Image");
			this._btnBold.ImageTransparentColor = Color.Magenta;
			this._btnBold.Name = "_btnBold";
			this._btnBold.Size = new Size(23, 22);
			this._btnBold.ToolTipText = "Bold";
			//
			// _btnItalics
			//
			this._btnItalics.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this._btnItalics.Image = (Image)resources.GetObject("_btnItalics.Image");
			this._btnItalics.ImageTransparentColor = Color.Magenta;
			this._btnItalics.Name = "_btnItalics";
			this._btnItalics.Size = new Size(23, 22);
			this._btnItalics.ToolTipText = "Italic";
			//
			// _btnUnderline
			//
			this._btnUnderline.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this._btnUnderline.Image = (Image)resources.GetObject("_btnUnderline.Image");
			this._btnUnderline.ImageTransparentColor = Color.Magenta;
			this._btnUnderline.Name = "_btnUnderline";
			this._btnUnderline.Size = new Size(23, 22);
			this._btnUnderline.ToolTipText = "Underline";
			//
			// toolStripSeparator2
			//
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new Size(6, 25);
			//
			// _btnAlignLeft
			//
			this._btnAlignLeft.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this._btnAlignLeft.Image = (Image)resources.GetObject("_btnAlignLeft.Image");
			this._btnAlignLeft.ImageTransparentColor = Color.Magenta;
			this._btnAlignLeft.Name = "_btnAlignLeft";
			this._btnAlignLeft.Size = new Size(23, 22);
			this._btnAlignLeft.ToolTipText = "Align left";
			//
			// _btnAlignCenter
			//
			this._btnAlignCenter.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this._btnAlignCenter.Image = (Image)resources.GetObject("_btnAlignCenter.Image");
			this._btnAlignCenter.ImageTransparentColor = Color.Magenta;
			this._btnAlignCenter.Name = "_btnAlignCenter";
			this._btnAlignCenter.Size = new Size(23, 22);
			this._btnAlignCenter.ToolTipText = "Align center";
			//
			// _btnAlignRight
			//
			this._btnAlignRight.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this._btnAlignRight.Image = (Image)resources.GetObject("_btnAlignRight.Image");
			this._btnAlignRight.ImageTransparentColor = Color.Magenta;
			this._btnAlignRight.Name = "_btnAlignRight";
			this._btnAlignRight.Size = new Size(23, 22);
			this._btnAlignRight.ToolTipText = "Align right";
			//
			// _btnAlignGeneral
			//
			this._btnAlignGeneral.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this._btnAlignGeneral.Image = (Image)resources.GetObject("_btnAlignGeneral.Image");
			this._btnAlignGeneral.ImageTransparentColor = Color.Magenta;
			this._btnAlignGeneral.Name = "_btnAlignGeneral";
			this._btnAlignGeneral.Size = new Size(23, 22);
			this._btnAlignGeneral.ToolTipText = "Align general";
			//
			// toolStripSeparator3
			//
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new Size(6, 25);
			//
			// _btnAlignTop
			//
			this._btnAlignTop.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this._btnAlignTop.Image = (Image)resources.GetObject("_btnAlignTop.Image");
			this._btnAlignTop.ImageTransparentColor = Color.Magenta;
			this._btnAlignTop.Name = "_btnAlignTop";
			this._btnAlignTop.Size = new Size(23, 22);
			this._btnAlignTop.ToolTipText = "Align top";
			//
			// _btnAlignMiddle
			//
			this._btnAlignMiddle.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this._btnAlignMiddle.Image = (Image)resources.GetObject("_btnAlignMiddle.Image");
			this._btnAlignMiddle.ImageTransparentColor = Color.Magenta;
			this._btnAlignMiddle.Name = "_btnAlignMiddle";
			this._btnAlignMiddle.Size = new Size(23, 22);
			this._btnAlignMiddle.ToolTipText = "Align middle";
			//
			// _btnAlignBottom
			//
			this._btnAlignBottom.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this._btnAlignBottom.Image = (Image)resources.GetObject("_btnAlignBottom.Image");
			this._btnAlignBottom.ImageTransparentColor = Color.Magenta;
			this._btnAlignBottom.Name = "_btnAlignBottom";
			this._btnAlignBottom.Size = new Size(23, 22);
			this._btnAlignBottom.ToolTipText = "Align bottom";
			//
			// toolStripSeparator8
			//
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			this.toolStripSeparator8.Size = new Size(6, 25);
			//
			// _btnBackColor
			//
			this._btnBackColor.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this._btnBackColor.Image = (Image)resources.GetObject("_btnBackColor.Image");
			this._btnBackColor.ImageTransparentColor = Color.Magenta;
			this._btnBackColor.Name = "_btnBackColor";
			this._btnBackColor.Size = new Size(23, 22);
			this._btnBackColor.ToolTipText = "Background color";
			//
			// _btnForeColor
			//
			this._btnForeColor.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this._btnForeColor.Image = (Image)resources.GetObject("_btnForeColor.Image");
			this._btnForeColor.ImageTransparentColor = Color.Magenta;
			this._btnForeColor.Name = "_btnForeColor";
			this._btnForeColor.Size = new Size(23, 22);
			this._btnForeColor.ToolTipText = "Foreground color";
			//
			// toolStripSeparator9
			//
			this.toolStripSeparator9.Name = "toolStripSeparator9";
			this.toolStripSeparator9.Size = new Size(6, 25);
			//
			// _btnToggleFixedScrollable
			//
			this._btnToggleFixedScrollable.CheckOnClick = true;
			this._btnToggleFixedScrollable.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this._btnToggleFixedScrollable.Image = (Image)resources.GetObject("_btnToggleFixedScrollable.Image");
			this._btnToggleFixedScrollable.ImageTransparentColor = Color.Magenta;
			this._btnToggleFixedScrollable.Name = "_btnToggleFixedScrollable";
			this._btnToggleFixedScrollable.Size = new Size(23, 22);
			this._btnToggleFixedScrollable.ToolTipText = "Apply to fixed rows";
			this._btnToggleFixedScrollable.CheckStateChanged += new EventHandler(this.btnHeader_CheckStateChanged);
			//
			// btnHeader1
			//
			this.btnHeader1.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.btnHeader1.Image = (Image)resources.GetObject("btnHeader1.Image");
			this.btnHeader1.ImageTransparentColor = Color.Magenta;
			this.btnHeader1.Name = "btnHeader1";
			this.btnHeader1.Size = new Size(23, 24);
			this.btnHeader1.Visible = false;
			//
			// btnHeader2
			//
			this.btnHeader2.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.btnHeader2.Image = (Image)resources.GetObject("btnHeader2.Image");
			this.btnHeader2.ImageTransparentColor = Color.Magenta;
			this.btnHeader2.Name = "btnHeader2";
			this.btnHeader2.Size = new Size(23, 22);
			this.btnHeader2.Visible = false;
			//
			// toolStripCol
			//
			this.toolStripCol.Dock = DockStyle.None;
			this.toolStripCol.Items.AddRange(new ToolStripItem[] {
				this.comboColumns,
				this.toolStripSeparator4,
				this._btnInsertBefore,
				this._btnInsertAfter,
				this._btnDeleteColumn,
				this.toolStripSeparator5,
				this._btnColSameSize,
				this._btnColWider,
				this._btnColNarrower,
				this.toolStripSeparator6,
				this._btnVisToggle,
				this._btnVisShowAll,
				this._btnVisShowHidden});
			this.toolStripCol.Location = new Point(3, 25);
			this.toolStripCol.Name = "toolStripCol";
			this.toolStripCol.Size = new Size(360, 25);
			this.toolStripCol.TabIndex = 2;
			this.toolStripCol.Text = "toolStrip2";
			this.toolStripCol.ItemClicked += new ToolStripItemClickedEventHandler(this.toolStrip_ItemClicked);
			//
			// comboColumns
			//
			this.comboColumns.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboColumns.Name = "comboColumns";
			this.comboColumns.Size = new Size(121, 25);
			this.comboColumns.SelectedIndexChanged += new EventHandler(this.comboColumns_SelectedIndexChanged);
			//
			// toolStripSeparator4
			//
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new Size(6, 25);
			//
			// _btnInsertBefore
			//
			this._btnInsertBefore.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this._btnInsertBefore.Image = (Image)resources.GetObject("_btnInsertBefore.Image");
			this._btnInsertBefore.ImageTransparentColor = Color.Magenta;
			this._btnInsertBefore.Name = "_btnInsertBefore";
			this._btnInsertBefore.Size = new Size(23, 22);
			this._btnInsertBefore.ToolTipText = "Insert columns before selection";
			//
			// _btnInsertAfter
			//
			this._btnInsertAfter.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this._btnInsertAfter.Image = (Image)resources.GetObject("_btnInsertAfter.Image");
			this._btnInsertAfter.ImageTransparentColor = Color.Magenta;
			this._btnInsertAfter.Name = "_btnInsertAfter";
			this._btnInsertAfter.Size = new Size(23, 22);
			this._btnInsertAfter.ToolTipText = "Insert columns after selection";
			//
			// _btnDeleteColumn
			//
			this._btnDeleteColumn.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this._btnDeleteColumn.Image = (Image)resources.GetObject("_btnDeleteColumn.Image");
			this._btnDeleteColumn.ImageTransparentColor = Color.Magenta;
			this._btnDeleteColumn.Name = "_btnDeleteColumn";
			this._btnDeleteColumn.Size = new Size(23, 22);
			this._btnDeleteColumn.ToolTipText = "Delete selected columns";
			//
			// toolStripSeparator5
			//
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new Size(6, 25);
			//
			// _btnColSameSize
			//
			this._btnColSameSize.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this._btnColSameSize.Image = (Image)resources.GetObject("_btnColSameSize.Image");
			this._btnColSameSize.ImageTransparentColor = Color.Magenta;
			this._btnColSameSize.Name = "_btnColSameSize";
			this._btnColSameSize.Size = new Size(23, 22);
			this._btnColSameSize.ToolTipText = "Make selected columns the same width";
			//
			// _btnColWider
			//
			this._btnColWider.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this._btnColWider.Image = (Image)resources.GetObject("_btnColWider.Image");
			this._btnColWider.ImageTransparentColor = Color.Magenta;
			this._btnColWider.Name = "_btnColWider";
			this._btnColWider.Size = new Size(23, 22);
			this._btnColWider.ToolTipText = "Make selected columns wider";
			//
			// _btnColNarrower
			//
			this._btnColNarrower.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this._btnColNarrower.Image = (Image)resources.GetObject("_btnColNarrower.Image");
			this._btnColNarrower.ImageTransparentColor = Color.Magenta;
			this._btnColNarrower.Name = "_btnColNarrower";
			this._btnColNarrower.Size = new Size(23, 22);
			this._btnColNarrower.ToolTipText = "Make selected columns narrower";
			//
			// toolStripSeparator6
			//
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new Size(6, 25);
			//
			// _btnVisToggle
			//
			this._btnVisToggle.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this._btnVisToggle.Image = (Image)resources.GetObject("_btnVisToggle.Image");
			this._btnVisToggle.ImageTransparentColor = Color.Magenta;
			this._btnVisToggle.Name = "_btnVisToggle";
			this._btnVisToggle.Size = new Size(23, 22);
			this._btnVisToggle.ToolTipText = "Toggle column visibility";
			//
			// _btnVisShowAll
			//
			this._btnVisShowAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this._btnVisShowAll.Image = (Image)resources.GetObject("_btnVisShowAll.Image");
			this._btnVisShowAll.ImageTransparentColor = Color.Magenta;
			this._btnVisShowAll.Name = "_btnVisShowAll";
			this._btnVisShowAll.Size = new Size(23, 22);
			this._btnVisShowAll.ToolTipText = "Unhide all columns";
			//
			// _btnVisShowHidden
			//
			this._btnVisShowHidden.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this._btnVisShowHidden.Image = (Image)resources.GetObject("_btnVisShowHidden.Image");
			this._btnVisShowHidden.ImageTransparentColor = Color.Magenta;
			this._btnVisShowHidden.Name = "_btnVisShowHidden";
			this._btnVisShowHidden.Size = new Size(23, 22);
			this._btnVisShowHidden.ToolTipText = "Show hidden columns";
			//
			// GridColumnEditorForm
			//
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(712, 447);
			this.Controls.Add(this.toolStripContainer1);
			this.Controls.Add(this.panel1);
			this.Name = "GridColumnEditorForm";
			this.ShowIcon = false;
			this.Text = "BrateTra Column Editor";
			this.Closing += new CancelEventHandler(this.GridColumnEditorForm_Closing);
			this.Load += new EventHandler(this.GridColumnEditorForm_Load);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			((ISupportInitialize)this._flex).EndInit();
			this.toolStripGeneral.ResumeLayout(false);
			this.toolStripGeneral.PerformLayout();
			this.toolStripText.ResumeLayout(false);
			this.toolStripText.PerformLayout();
			this.toolStripCol.ResumeLayout(false);
			this.toolStripCol.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion//** designer

	}
}
