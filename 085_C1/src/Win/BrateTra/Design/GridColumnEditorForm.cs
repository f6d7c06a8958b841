/*
 * Implements a column editor dialog for a BrateTra grid. A preview grid whose data source is the
 * edited grid shows its columns, a property grid edits the selected columns, and three toolbars
 * insert, delete, resize, hide, restyle and align them. The preview's selection drives the form:
 * UpdateToolStrip turns it into the shared range _c1, _c2 and _n, which the toolbar commands, the
 * header tint and the property grid all read. OnLoad records the edited grid's column layout, row
 * counts and flags, and Cancel or Undo rebuilds the columns from that record. Every toolbar click
 * goes through OnToolStripClicked, which commits any open edit, runs processCommand with selection
 * updates paused, and then refreshes the form's state once.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Security.Permissions;

using C1.Win.BrateTra;


namespace C1.Win.BrateTra.Design
{
    using C1.Util.Localization;
    using C1.Design.Util;

	/// <summary>
	/// Dialog that owns the preview grid _flex and the property grid _ppg. It edits column styles
	/// through the "New" styles picked by GetNewSellaRex, and reads current values back through the
	/// matching display styles.
	/// </summary>
	internal class GridColumnEditorForm : Form
	{
		#region Fields

        //--------------------------------------------------------------------------
        // Fields

        static System.Drawing.Brush selectionBrush;

        // active control
        BrateTraBase _Grid;
        // range selected by the user
        int _c1;
        /// <summary>
        /// Last selected column; with _c1 it bounds the range tinted by OnOwnerDrawCell.
        /// </summary>
        int _c2;
        /// <summary>
        /// Number of selected columns, computed as _c2 - _c1 + 1, or 0 when either end is negative.
        /// Each command loops from _c1 for _n columns.
        /// </summary>
        int _n;

        // save original settings from control, restore later
        bool _pauseUpdates;
        /// <summary>
        /// Column count, fixed count, frozen count and serialized layout recorded in OnLoad;
        /// RecreateColumns writes them back.
        /// </summary>
        int _orgCols, _orgFixed, _orgFrozen;
        string _orgColInfo;
        /// <summary>
        /// Row count and frozen-row count recorded before OnLoad replaces the rows with
        /// placeholders; OnClosed writes them back.
        /// </summary>
        int _origRows, _origFRows;
        /// <summary>
        /// Add, delete and sort settings recorded in OnLoad, because the preview turns all three
        /// off.
        /// </summary>
        bool _orgAllowAdding, _orgAllowDeleting;
        AllowSortingEnum _orgAllowSorting;

        /// <summary>
        /// Extra color drop-downs inserted beside the back-color and fore-color buttons. A color
        /// picked in either one updates the matching button swatch and applies that color at once.
        /// </summary>
        ColorDropDownButton _btnHeaderBack;
        ColorDropDownButton _btnHeaderFore;
        System.ComponentModel.IContainer components;
        System.Windows.Forms.Panel panelOkCancel;
        System.Windows.Forms.StatusStrip statusStrip1;
        System.Windows.Forms.Button _btnCancel;
        System.Windows.Forms.Button _btnOk;
        ToolStripContainer toolStripContainer1;
        ToolStrip toolStripCol;
        ToolStripComboBox _comboColumn;
        ToolStripSeparator toolStripSeparator4;
        ToolStripButton _btnInsertBefore;
        ToolStripButton _btnInsertAfter;
        ToolStripSeparator toolStripSeparator5;
        ToolStripButton _btnDeleteColumn;
        ToolStripButton _btnColSameSize;
        ToolStripButton _btnColWider;
        ToolStripButton _btnColNarrower;
        ToolStrip toolStripText;
        ToolStripComboBox _comboFontSize;
        ToolStripSeparator toolStripSeparator1;
        ToolStripButton _btnBold;
        ToolStripButton _btnItalics;
        ToolStripButton _btnUnderline;
        ToolStripSeparator toolStripSeparator2;
        ToolStripButton _btnAlignLeft;
        ToolStripButton _btnAlignCenter;
        ToolStripButton _btnAlignRight;
        ToolStripButton btnAlignGeneral;
        ToolStripSeparator toolStripSeparator3;
        ToolStripButton _btnAlignTop;
        ToolStripButton _btnAlignMiddle;
        ToolStripButton _btnAlignBottom;
        ToolStripSeparator toolStripSeparator8;
        ToolStripButton _btnBackColor;
        ToolStripButton _btnForeColor;
        ToolStripSeparator toolStripSeparator9;
        System.Windows.Forms.SplitContainer splitContainer1;
        System.Windows.Forms.PropertyGrid _ppg;
        BrateTra _flex;
        FontComboBox _btnInsertTab;
        ToolStripSeparator toolStripSeparator6;
        ToolStripButton _btnVisToggle;
        ToolStripButton _btnVisShowAll;
        ToolStripButton _btnVisShowHidden;
        ToolStrip toolStripGeneral;
        ToolStripButton _btnToggleFixedScrollable;
        ToolStripButton _btnDataRefresh;
        ToolStripButton _btnAutoSize;
        ToolStripButton btnHeader1;
        ToolStripButton btnHeader2;
        ToolStripButton _btnHelp;
        ToolStripSeparator toolStripSeparator10;
        ToolStripButton _btnUndo;
        ToolStripSeparator toolStripSeparator7;
        ToolStripStatusLabel _statusLabel;
        #endregion

		/// <summary>
		/// Builds the toolbars and the color swatches only. The grid to edit is stored last, and it
		/// is not touched until OnLoad runs.
		/// </summary>
		public GridColumnEditorForm(BrateTraBase g)
		{
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The font-name combo is hosted in a toolbar item and inserted at index 0, so it
            // appears before the font-size combo on the text toolbar.
            C1.Design.Util.FontComboHost b = new C1.Design.Util.FontComboHost();
            _btnInsertTab = b.FontComboBox();
            toolStripText.Items.Insert(0, b);
            // 
            _btnHeaderBack = new C1.Design.Util.ColorDropDownButton();
            _btnHeaderFore = new C1.Design.Util.ColorDropDownButton();
            // Each drop-down is inserted at the index right after its button, which puts the
            // drop-down next to the button it feeds.
            int ii = toolStripText.Items.IndexOf(_btnBackColor);
            toolStripText.Items.Insert(ii + 1, _btnHeaderBack);
            ii = toolStripText.Items.IndexOf(_btnForeColor);
            toolStripText.Items.Insert(ii + 1, _btnHeaderFore);
            // Both swatches start from the preview's Normal style. SetButtonColor also stores each
            // color in the button's Tag, which processCommand reads when the button is clicked.
            Color bg = _flex.Styles.Normal.BackColor;
            Color fg = _flex.Styles.Normal.ForeColor;
            _btnHeaderBack.Color(bg);
            _btnHeaderFore.Color(fg);
            SetButtonColor(bg, true);
            SetButtonColor(fg, false);

            // localize the form
            Localizer.Localize(this, components);
            
            // cache brush
            if (selectionBrush == null)
            {
                // The brush is static and created only once, so every instance of the form shares
                // it. Alpha 40 gives a light overlay of the system highlight color.
                selectionBrush = new SolidBrush(Color.FromArgb(40, SystemColors.Highlight));
            }

            _Grid = g;
		}

        //------------------------------------------------------------------------
        #region ** handlers

        void OnLoad(object sender, EventArgs e)
        {
            // copy relevant data from control
            _flex.DataSource = _Grid;

            // Records the edited grid's column settings and row settings before the placeholder
            // rows below change them.
            _orgCols = _Grid.Cols.Count;
            _orgFixed = _Grid.Cols.Fixed;
            _orgFrozen = _Grid.Cols.Frozen;
            _orgColInfo = _Grid.Cols.SerializeLayout(true);
            _orgAllowAdding = _Grid.AllowAddNew;
            _orgAllowDeleting = _Grid.AllowDelete;
            _orgAllowSorting = _Grid.AllowSorting;
            _origRows = _Grid.Rows.Count;
            _origFRows = _Grid.Rows.Frozen;

            // Fills the column combo with one entry per preview column, in column order;
            // OnComboColumn relies on that order to map entries to column indices.
            _Grid.DesignState.InEditor = true;
            FillComboColumn();

            // populate grid with temporary rows
            _Grid.Rows.Frozen = 0;
            // Shows 12 placeholder rows below the fixed rows. For example, with one fixed row the
            // grid ends up with 13 rows.
            _Grid.Rows.Count = _Grid.Rows.Fixed + 12;
            _btnAutoSize.Checked = _Grid.AutoResize;
            _btnHelp.Checked = _ppg.HelpVisible;

            // Auto-size and data refresh only make sense when the edited grid has a data source,
            // so both buttons are disabled otherwise.
            bool bindingSource = _Grid.DataSource != null;
            _btnAutoSize.Enabled = bindingSource;
            _btnDataRefresh.Enabled = bindingSource;

            // don't allow adding/deleting/sorting in preview grid
            _flex.AllowAddNew = false;
            _flex.AllowDelete = false;
            _flex.AllowSorting = AllowSortingEnum.None;

            // Runs before the handlers below are attached. That way, UpdateState's writes to the
            // font combos do not start the font-apply handlers.
            UpdateToolStrip();

            // attach event handlers
            _btnHeaderBack.ColorChanged2(new EventHandler(BtnHeaderBack_ColorChanged));
            _btnHeaderFore.ColorChanged2(new EventHandler(BtnHeaderFore_ColorChanged));
            _btnInsertTab.SelectedIndexChanged += new EventHandler(BtnInsertTab_SelectedIndexChanged);
            _comboFontSize.KeyPress += new KeyPressEventHandler(_comboFontSize_KeyPress);
            _comboFontSize.SelectedIndexChanged += new EventHandler(_comboFontSize_TextChanged);
            // LostFocus shares the handler with SelectedIndexChanged, so a typed font size is also
            // applied when the combo loses focus.
            _comboFontSize.LostFocus += new EventHandler(_comboFontSize_TextChanged);
        }
        #endregion

        #region ** override

        /// <summary>
        /// Disposes the designer components when disposing; the static selectionBrush is kept.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion



        #region ** implementation

        //--------------------------------------------------------------------------
        #region ** misc handlers
        //--------------------------------------------------------------------------
        void OnClosed(object sender, CancelEventArgs e)
        {
            // detach event handlers
            _btnHeaderBack.ColorChanged(new EventHandler(this.BtnHeaderBack_ColorChanged));
            // Detaches the handlers that OnLoad attached, except the LostFocus handler, which
            // stays attached.
            _btnHeaderFore.ColorChanged(new EventHandler(this.BtnHeaderFore_ColorChanged));
            _btnInsertTab.SelectedIndexChanged -= new EventHandler(BtnInsertTab_SelectedIndexChanged);
            _comboFontSize.KeyPress -= new KeyPressEventHandler(_comboFontSize_KeyPress);
            _comboFontSize.SelectedIndexChanged -= new EventHandler(_comboFontSize_TextChanged);

            // restore original settings
            _flex.AllowAddNew = _orgAllowAdding;
            // Writes the values recorded in OnLoad back onto the preview grid _flex.
            _flex.AllowDelete = _orgAllowDeleting;
            _flex.AllowSorting = _orgAllowSorting;

            // restore frozen info, number of rows
            _flex.Rows.Frozen = _origFRows;
            // Restores the row count last, after the frozen count has been restored.
            _flex.Rows.Count = _origRows;
            _flex.DesignState.InEditor = false;

            // detach from data source
            _flex.DataSource = new BrateTra();
        }

        /// <summary>
        /// Commits any open header edit. The dialog result itself comes from the button's
        /// DialogResult setting.
        /// </summary>
        void OnOk(object sender, EventArgs e)
        {
            _flex.FinishEditing();
        }

        /// <summary>
        /// Rebuilds the columns from the layout recorded in OnLoad, dropping every edit made in the
        /// dialog.
        /// </summary>
        void OnCancel(object sender, EventArgs e)
        {
            RecreateColumns();
        }

        /// <summary>
        /// Turns the preview selection into _c1, _c2 and _n. It then updates the status text, the
        /// property grid selection, the header tint, the button states and the column combo.
        /// </summary>
        void UpdateToolStrip()
        {
            CellRange rng = _flex.Selection;
            _c1 = rng.c1;
            _c2 = rng.c2;
            // Example: a selection from column 2 to column 4 gives _n = 4 - 2 + 1 = 3.
            _n = _c1 > -1 && _c2 > -1 ? rng.c2 - rng.c1 + 1 : 0;
            _statusLabel.Text = (_n != 0) ?
                (_n != 1) ? 
                (string)string.Format(CultureInfo.CurrentCulture, C1.Util.Localization.Localizer.GetString("Columns {0}-{1} selected ({2} columns)."), _c1, _c2, _n) :
                (string)string.Format(CultureInfo.CurrentCulture, C1.Util.Localization.Localizer.GetString("Column {0} selected."), _c1) :
                C1.Util.Localization.Localizer.GetString("No columns selected.");
            // An empty selection passes null to the property grid; otherwise each selected Column
            // object is passed, so property edits apply to all of them.
            object[] select = null;
            if (_n > 0)
            {
                select = new object[_n];
                for (int i = 0; i < _n; i++)
                {
                    select[i] = _flex.Cols[_c1 + i];
                }
            }
            _ppg.SelectedObjects = select;
            // Repaints the preview so OnOwnerDrawCell tints the newly selected headers.
            _flex.Invalidate();

            UpdateState();
            UpdateComboColumn(false);

        }
        /// <summary>
        /// Resets the column count, fixed count and frozen count first. It then clears each
        /// column's style, name and caption, and applies the saved layout string against the edited
        /// grid.
        /// </summary>
        void RecreateColumns()
        {
            ColumnCollection cols = _flex.Cols;
            cols.Count = _orgCols;
            cols.Fixed = _orgFixed;
            cols.Frozen = _orgFrozen;
            foreach (Column col in cols)
            {
                col.Clear(ClearFlags.Style);
                col.Name = col.Caption = null;
            }
            cols.TryDeserialize(_Grid, _orgColInfo);
        }
        #endregion

        #region ** Event Bindings
        //------------------------------------------------------------------------
        // bindings to allow decoupling base grid from control

        void OnSelChange(object sender, EventArgs e)
        {
            // ignore changes while dragging selections
            if (!_pauseUpdates)
                UpdateToolStrip();
        }
        /// <summary>
        /// Paints the cell normally first. It then tints header cells inside the selected range,
        /// skipping cells with zero width.
        /// </summary>
        void OnOwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            e.DrawCell();
            if (e.Row < _flex.Rows.Fixed && e.Col >= _c1 && e.Col <= _c2)
            {
                if (e.Bounds.Width > 0)
                {
                    e.Graphics.FillRectangle(selectionBrush, e.Bounds);
                }
            }
        }

        /// <summary>
        /// Starts a caption edit only for row 0 of a grid that has fixed rows. The hit rectangle
        /// shrinks by 5 pixels on each side, so a double-click near a column border does not start
        /// an edit.
        /// </summary>
        void OnDoubleClick(object sender, EventArgs e)
        {
            HitTestInfo ht = _flex.HitTest();
            int r = ht.Row;
            int c = ht.Column;
            if (r == 0 && c > -1 && _flex.Rows.Fixed > 0)
            {
                Rectangle rc = _flex.GetCellRect(r, c, true);
                rc.Inflate(-5, 0); // cell width minus margin calculations and border

                Point pt = _flex.PointToClient(Control.MousePosition);
                if (rc.Contains(pt))
                {
                    _flex.StartEditing(r, c);
                }
            }
        }

        /// <summary>
        /// A click on a column header selects the whole column. With Shift held, it selects every
        /// column from the current column to the clicked one.
        /// </summary>
        void OnMouseDown(object sender, BeforeMouseDownEventArgs e)
        {
            HitTestInfo ht = _flex.HitTest(e.X, e.Y);
            // select entire column by clicking a column header
            if (ht.Type == HitTestTypeEnum.ColumnHeader)
            {
                bool shift = ((ModifierKeys & Keys.Shift) != 0);
                if (shift)
                {
                    _flex.Select(-1, _flex.Col, -1, ht.Column, true);
                }
                else
                {
                    _flex.Select(-1, ht.Column, true);
                }

                // For fixed columns the grid's own mouse handling is cancelled once the column has
                // been selected.
                if (ht.Column < _flex.Cols.Fixed)
                {
                    e.Cancel = true;
                }

            }
        }
        #endregion

        #region ** Toolbar event handler

        /// <summary>
        /// Commits any open edit before a command runs. Commands can change the current column, so
        /// OnSelChange is muted with _pauseUpdates until a single UpdateToolStrip runs afterwards.
        /// </summary>
        void OnToolStripClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // commit any pending changes...
            _flex.FinishEditing(true);

            // process button click
            // suppress selection updates while processing the command.
            _pauseUpdates = true;
            processCommand(e.ClickedItem);
            _pauseUpdates = false;
            UpdateToolStrip();
            _ppg.Refresh();

        }
        /// <summary>
        /// Process the command from the button activated.
        /// </summary>
        void processCommand(ToolStripItem btn)
        {
            // Shift changes the three width commands: instead of a measured width, -1 is written
            // to every selected column.
            bool shift = ((ModifierKeys & Keys.Shift) != 0);

            // The toggle's Checked state decides whether GetNewSellaRex works on the fixed styles
            // or the scrollable styles, so only the button states need refreshing here.
            if (btn == _btnToggleFixedScrollable)
            {
                UpdateState();
            }
            else if (btn == _btnInsertBefore)
            {
                // With no columns, a single column is added and made current; otherwise _n columns
                // are inserted.
                if (_flex.Cols.Count == 0)
                {
                    _flex.Cols.Add();
                    _flex.Col = 0;
                }
                else
                {
                    // Each insert at _c1 pushes the previously inserted column right, so the _n
                    // new columns end up at _c1 to _c1+_n-1 and the first one becomes current.
                    // Example: with columns 3 to 4 selected, two columns are inserted at 3, and
                    // the old columns move to 5 to 6.
                    int c = _c1;
                    for (int i = 0; i < _n; i++)
                    {
                        _flex.Cols.Insert(_c1);
                    }
                    _flex.Col = c;
                }
                UpdateComboColumn(true);
            }
            else if (btn == _btnInsertAfter)
            {
                if (_flex.Cols.Count == 0)
                {
                    _flex.Cols.Add();
                    _flex.Col = 0;
                }
                else
                {
                    // Inserts at _c2 + 1 repeatedly, so the new columns follow the selection and
                    // the first new column becomes current.
                    int c = _c2 + 1;
                    for (int i = 0; i < _n; i++)
                    {
                        _flex.Cols.Insert(_c2 + 1);
                    }
                    _flex.Col = c;
                }
                UpdateComboColumn(true);
            }
            else if (btn == _btnDeleteColumn)
            {
                // Removing at the same index _n times deletes the whole range, because later
                // columns shift left after each removal.
                int c = _c1;
                for (int i = 0; i < _n; i++)
                {
                    _flex.Cols.Remove(c);
                }
                // The current column is clamped to the last remaining column. If no columns
                // remain, c is -1 and Col is left unchanged.
                if (c >= _flex.Cols.Count)
                {
                    c = _flex.Cols.Count - 1;
                }
                if (c >= 0)
                {
                    _flex.Col = c;
                }
                UpdateComboColumn(true);
            }
            else if (btn == _btnBold)
            {
                SetBoldItalicText(FontStyle.Bold);
            }
            else if (btn == _btnItalics)
            {
                SetBoldItalicText(FontStyle.Italic);
            }
            else if (btn == _btnUnderline)
            {
                SetBoldItalicText(FontStyle.Underline);
            }
            else if (btn == btnAlignGeneral)
            {
                // The index passed here matches the horizontal index that UpdateState reads back:
                // 0 general, 1 left, 2 center, 3 right.
                CellHorzAlign(0);
            }
            else if (btn == _btnAlignLeft)
            {
                CellHorzAlign(1);
            }
            else if (btn == _btnAlignCenter)
            {
                CellHorzAlign(2);
            }
            else if (btn == _btnAlignRight)
            {
                CellHorzAlign(3);

            }
            else if (btn == _btnAlignTop)
            {
                // Vertical indices are 0 top, 1 middle and 2 bottom, the same mapping UpdateState
                // uses.
                CellVertAlign(0);
            }
            else if (btn == _btnAlignMiddle)
            {
                CellVertAlign(1);
            }
            else if (btn == _btnAlignBottom)
            {
                CellVertAlign(2);
            }
            else if (btn == _btnBackColor)
            {
                // Tag holds the color most recently painted by SetButtonColor; nothing is applied
                // while Tag is still null.
                if (_btnBackColor.Tag != null)
                {
                    ApplyButtonColor((Color)_btnBackColor.Tag, true);
                }
            }
            else if (btn == _btnForeColor)
            {
                if (_btnForeColor.Tag != null)
                {
                    ApplyButtonColor((Color)_btnForeColor.Tag, false);
                }
            }
            else if (btn == _btnColSameSize)
            {
                // Copies the first selected column's Width to every selected column, including the
                // first.
                int sz = _n != 0 && !shift ? _flex.Cols[_c1].Width : -1;
                for (int i = 0; i < _n; i++)
                {
                    _flex.Cols[_c1 + i].Width = sz;
                }
            }
            else if (btn == _btnColWider)
            {
                // One pixel wider than the first column's displayed width, applied to all selected
                // columns. Example: WidthDisplay 60 sets each selected column to 61.
                int sz = _n != 0 && !shift ? _flex.Cols[_c1].WidthDisplay + 1 : -1;
                for (int i = 0; i < _n; i++)
                {
                    _flex.Cols[_c1 + i].Width = sz;
                }
            }
            else if (btn == _btnColNarrower)
            {
                // One pixel narrower than the first column's displayed width. A result of 0, from
                // a displayed width of 1, stops the command with no change.
                int sz = _n != 0 && !shift ? _flex.Cols[_c1].WidthDisplay - 1 : -1;
                if (sz == 0) return;
                for (int i = 0; i < _n; i++)
                {
                    _flex.Cols[_c1 + i].Width = sz;
                }
            }
            else if (btn == _btnVisToggle)
            {
                if (_c1 < 0 || _c1 >= _flex.Cols.Count) return;
                // The value comes from a flag bit of the first selected column only, and every
                // selected column's Visible is set to it.
                bool vis = (_flex.Cols[_c1].Flags & 0x0001) != 0;
                for (int i = 0; i < _n; i++)
                {
                    _flex.Cols[_c1 + i].Visible = vis;
                }

                // When hidden columns are not being shown, the current column is moved off the
                // columns that were just hidden.
                if (!vis && !_flex.DesignState.GetShowHidden())
                {
                    RectifySelection();
                }
            }
            else if (btn == _btnVisShowAll)
            {
                for (int i = 0; i < _flex.Cols.Count; i++)
                {
                    _flex.Cols[i].Visible = true;
                }
                // Scrolls the current column into view after unhiding every column.
                _flex.ShowCell(0, _flex.Col);
            }
            else if (btn == _btnVisShowHidden)
            {
                _flex.DesignState.SetShowHidden(!_flex.DesignState.GetShowHidden());
                UpdateState();
            }
            else if (btn == _btnAutoSize)
            {
                // Writes the inverse of the button's Checked state to the edited grid's
                // AutoResize.
                _Grid.AutoResize = !_btnAutoSize.Checked;
            }
            else if (btn == _btnDataRefresh)
            {
                object ds = _Grid.DataSource;
                string dm = _Grid.DataMember;
                // Clearing the data source and then rebinding with the saved source and member
                // reloads the columns from the data.
                _Grid.DataSource = null;
                _Grid.SetDataBinding(ds, dm);
            }
            else if (btn == _btnUndo)
            {
                RecreateColumns();
            }
            else if (btn == _btnHelp)
            {
                // Shows or hides the property grid's help pane, using the inverse of the button's
                // Checked state.
                _ppg.HelpVisible = !_btnHelp.Checked;
            }
        }

        /// <summary>
        /// Gets the current SellaRex in the FixedDisplay Property or the New Property.
        /// </summary>
        /// <param name="index">Column Index.</param>
        /// <param name="display"> true for FixedDisplay, false for New.</param>
        /// <returns>The corresponding SellaRex.</returns>
        SellaRex GetNewSellaRex(int index, bool display)
        {
            // The fixed/scrollable toggle picks between the fixed styles and the scrollable
            // styles. display=true returns the display style for reading; false returns the New
            // style that edits write to.
            bool fixedCell = _btnToggleFixedScrollable.Checked;
            // get appropriate SellaRex and initialize for modification
            if (display)
            {
                return fixedCell
                    ? _flex.Cols[index].StyleFixedDisplay
                    : _flex.Cols[index].StyleDisplay;
            }
            else
            {
                return fixedCell
                    ? _flex.Cols[index].StyleFixedNew
                    : _flex.Cols[index].StyleNew;
            }
        }

		/// <summary>
		/// Flips one font attribute on each selected column, judging from that column's display
		/// style. Only when the font actually changes is the result written to the New style.
		/// </summary>
		void SetBoldItalicText(FontStyle newFontStyle)
		{
            if (_c1 < 0 || _c1 >= _flex.Cols.Count) return;

            for (int i = 0; i < _n; i++)
            {
                // get font of display cell style by default
                SellaRex cs = this.GetNewSellaRex(_c1 + i, true);
                // Example: Bold|Italic toggled with Bold gives Italic; Italic toggled with Bold
                // gives Bold|Italic.
                FontStyle fs = cs.Font.Style;

                // reverse that attribute
                if ((fs & newFontStyle) != 0)
                    fs &= ~newFontStyle;
                else
                    fs |= newFontStyle;

                // set StyleNew font if actually changed
                Font newFont = new Font(cs.Font, fs);
                if (!newFont.Equals(cs.Font))
                {
                    SellaRex newcs = this.GetNewSellaRex(_c1 + i, false);
                    newcs.Font = new Font(cs.Font, fs);
                }
            }

			UpdateState();
		}

        /// <summary>
        /// Applies the chosen font name to each selected column, keeping that column's own size and
        /// style. The New style is written only when the font differs.
        /// </summary>
        void BtnInsertTab_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_c1 < 0 || _c1 >= _flex.Cols.Count) return;
            for (int i = 0; i < _n; i++)
            {
                Column col = _flex.Cols[_c1 + i];
                float fSize = col.StyleDisplay.Font.Size;
                FontStyle fStyle = col.StyleDisplay.Font.Style;
                Font newFont = new Font(_btnInsertTab.SelectedItem.ToString(), fSize, fStyle);
                if (!newFont.Equals(col.StyleDisplay.Font))
                {
                    col.StyleNew.Font = newFont;
                }
            }
        }

        /// <summary>
        /// Writes the color to the New style of each selected column, as either the back color or
        /// the fore color.
        /// </summary>
        void ApplyButtonColor(Color color, bool backColor)
        {
            if (_c1 < 0 || _c1 >= _flex.Cols.Count) return;

            for (int i = 0; i < _n; i++)
            {
                // get appropriate SellaRex and initialize for modification
                SellaRex cs = this.GetNewSellaRex(_c1 + i, false);

                // apply settings
                if (backColor)
                {
                    cs.BackColor = color;
                }
                else
                {
                    cs.ForeColor = color;
                }
            }
        }
        /// <summary>
        /// Parses the font-size combo text and applies that size to each selected column, keeping
        /// family and style.
        /// </summary>
        void ApplyFontSize()
		{
            if (_c1 < 0 || _c1 >= _flex.Cols.Count) return;
			Column col = _flex.Cols[_c1];
			float pts = col.StyleDisplay.Font.Size;
            try
			{
                // commit new font size
                pts = (float)Convert.ToDouble(_comboFontSize.Text);
                for (int i = 0; i < _n; i++)
                {
                    col = _flex.Cols[_c1 + i];
                    FontFamily ff = col.StyleDisplay.Font.FontFamily;
                    FontStyle fs = col.StyleDisplay.Font.Style;
                    Font newFont = new Font(ff, pts, fs);
                    if (!newFont.Equals(col.StyleDisplay.Font))
                    {
                        col.StyleNew.Font = newFont;
                    }
                }
            }
			catch
			{
                _comboFontSize.Text = pts.ToString();
			}
			finally
			{
				// Runs on every path, so focus returns to the preview even when the text was
				// rejected.
				_flex.Focus();
			}
		}

        void _comboFontSize_TextChanged(object sender, EventArgs e)
        {
            ApplyFontSize();
        }
        void _comboFontSize_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter)
            {
                ApplyFontSize();
            }
        }

        /// <summary>
        /// The combo's index equals the column index, because FillComboColumn adds one entry per
        /// column in order. A negative index, meaning no entry is selected, is ignored.
        /// </summary>
        void OnComboColumn(object sender, EventArgs e)
        {
            int index = _comboColumn.SelectedIndex;
            if (index < 0) return;
            _flex.Col = index;
            UpdateComboColumn(false);
            _flex.Focus();
        }

        void BtnHeaderFore_ColorChanged(object sender, EventArgs e)
        {
            // Updates the fore-color swatch first, so that processCommand applies the new color
            // stored in the button's Tag. This path skips the commit and refresh steps that
            // OnToolStripClicked performs.
            C1.Design.Util.ColorDropDownButton cb = sender as C1.Design.Util.ColorDropDownButton;
            if (cb != null)
            {
                SetButtonColor(cb.Color(), false);
                processCommand(_btnForeColor);
            }
        }

        void BtnHeaderBack_ColorChanged(object sender, EventArgs e)
        {
            C1.Design.Util.ColorDropDownButton cb = sender as C1.Design.Util.ColorDropDownButton;
            if (cb != null)
            {
                SetButtonColor(cb.Color(), true);
                processCommand(_btnBackColor);
            }
        }

        /// <summary>
        /// Paints a 4-pixel color bar across the bottom of the button image, inset 2 pixels on each
        /// side. Example: a 16x16 image gets a 12x4 bar at (2,12). The color is then kept in Tag
        /// for later use.
        /// </summary>
        void SetButtonColor(Color color, bool backColor)
        {
            Image image = backColor ? _btnBackColor.Image : _btnForeColor.Image;

            // update image
            Rectangle rc = new Rectangle(0, 0, image.Width, image.Height);
            rc.Width -= 4;
            rc.X = 2;
            rc.Y = rc.Bottom - 4;
            rc.Height = 4;

            Graphics g = Graphics.FromImage(image);
            SolidBrush sb = new SolidBrush(color);
            g.FillRectangle(sb, rc);
            sb.Dispose();
            g.Dispose();

            // update button
            if (backColor)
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
        //--------------------------------------------------------------------------

        //--------------------------------------------------------------------------
        void FillComboColumn()
        {
            _comboColumn.Items.Clear();
            for (int i = 0; i < _flex.Cols.Count; i++)
            {
                // get column caption
                string txt = _flex.Cols[i].Caption;
                if (txt == null || txt.Length == 0)
                {
                    // Columns with no caption are listed by index, for example [Col-3].
                    txt = string.Format("[Col-{0}]", i);
                }

                // append to combo items
                _comboColumn.Items.Add(txt);
            }
        }
        /// <summary>
        /// Refills the entries only when asked, because captions or the column count have changed.
        /// The combo shows the column only when exactly one column is selected; otherwise it shows
        /// no entry.
        /// </summary>
        void UpdateComboColumn(bool update)
        {
            if (update)
            {
                FillComboColumn();
            }

            // When the selection is out of range, the combo selection is not set.
            if (_c1 < 0 || _c1 >= _flex.Cols.Count) return;

            // update combo selection
            _comboColumn.SelectedIndex = _n == 1 ? _c1 : -1;
        }
        /// <summary>
        /// Syncs the font, style, alignment and show-hidden buttons with the display style of the
        /// first selected column. The delete button's state is set before the range check.
        /// </summary>
        void UpdateState()
        {
            _btnDeleteColumn.Enabled = _n > 0;
            if (_c1 < 0 || _c1 >= _flex.Cols.Count) return;
            SellaRex c = GetNewSellaRex(_c1, true);
            _btnInsertTab.SelectedItem = c.Font.Name;
            _comboFontSize.Text = c.Font.Size.ToString();
            _btnBold.Checked = c.Font.Bold;
            _btnItalics.Checked = c.Font.Italic;
            _btnUnderline.Checked = c.Font.Underline;

            int va = TextAlignHelper.GetVerticalAlignIndex(c);
            _btnAlignTop.Checked = va == 0;
            _btnAlignMiddle.Checked = va == 1;
            _btnAlignBottom.Checked = va == 2;

            int ha = TextAlignHelper.GetHorizontalAlignIndex(c);
            _btnAlignLeft.Checked = ha == 1;
            _btnAlignCenter.Checked = ha == 2;
            _btnAlignRight.Checked = ha == 3;
            btnAlignGeneral.Checked = ha == 0;
 
            _btnVisShowHidden.Checked = _flex.DesignState.GetShowHidden();
        }

        /// <summary>
        /// Applies the horizontal alignment, general, middle, left, right
        /// </summary>
        void CellHorzAlign(int alignType)
        {
            if (_c1 < 0 || _c1 >= _flex.Cols.Count) return;
            for (int i = 0; i < _n; i++)
            {
                SellaRex c = GetNewSellaRex(_c1 + i, true);
                int va = TextAlignHelper.GetVerticalAlignIndex(c);
                TextAlignEnum ta = TextAlignHelper.GetTextAlign(alignType, va);
                SellaRex c2 = GetNewSellaRex(_c1 + i, false);
                c2.TextAlign = ta;
            }
        }

        /// <summary>
        /// Applies the vertical alignment. Top, middle, bottom.
        /// </summary>
        void CellVertAlign(int alignType)
        {
            if (_c1 < 0 || _c1 >= _flex.Cols.Count) return;
            for (int i = 0; i < _n; i++)
            {
                SellaRex c = GetNewSellaRex(_c1 + i, true);
                int ha = TextAlignHelper.GetHorizontalAlignIndex(c);
                TextAlignEnum ta = TextAlignHelper.GetTextAlign(ha, alignType);
                SellaRex c2 = GetNewSellaRex(_c1 + i, false);
                c2.TextAlign = ta;
            }
        }

        //--------------------------------------------------------------------------
        // manage visibility
        void RectifySelection()
        {
            // set focus to closest visible column to guarantee that current col is visible
            if (_flex.Cols.Count == 0) return;
            // Moves to the next visible column after _c2. If that search returns _c2 itself, it
            // tries the previous one, and Col changes only when a different index is found.
            int c = _flex.Cols.NextVisibleIndex(_c2);
            if (c == _c2)
                c = _flex.Cols.PreviousVisibleIndex(_c2);
            if (c != _c2) _flex.Col = c;
        }
        #endregion

        #region PropertyGrid handlers
        /// <summary>
        /// Changes are dispatched by property label: a caption change refreshes the combo, hiding a
        /// column moves the current column, and any other change refreshes the button states.
        /// </summary>
        void OnPropertyGridPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (e.ChangedItem.Label == "Caption")
            {
                UpdateComboColumn(true);
            }
            else if (e.ChangedItem.Label == "Visible")
            {
                if (!((bool)e.ChangedItem.Value))
                {
                    RectifySelection();
                }
            }
            else
            {
                UpdateState();
            }
        }
        #endregion

        //--------------------------------------------------------------------------
        void OnToggleFixedScrollableChecked(object sender, EventArgs e)
        {
            // Swaps in the image of one of the two hidden header buttons to show the toggle's
            // state, then refreshes the buttons for the style set now in use.
            _btnToggleFixedScrollable.Image = _btnToggleFixedScrollable.Checked
                ? btnHeader2.Image
                : btnHeader1.Image;
            UpdateState();
        }

        #endregion

        #region ** generated code

        //--------------------------------------------------------------------------
        #region ** Implementation
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridColumnEditorForm));
            this.panelOkCancel = new System.Windows.Forms.Panel();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            _statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this._btnCancel = new System.Windows.Forms.Button();
            this._btnOk = new System.Windows.Forms.Button();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            splitContainer1 = new System.Windows.Forms.SplitContainer();
            this._ppg = new System.Windows.Forms.PropertyGrid();
            this._flex = new C1.Win.BrateTra.BrateTra();
            toolStripGeneral = new System.Windows.Forms.ToolStrip();
            _btnHelp = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            _btnUndo = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            _btnAutoSize = new System.Windows.Forms.ToolStripButton();
            _btnDataRefresh = new System.Windows.Forms.ToolStripButton();
            toolStripText = new System.Windows.Forms.ToolStrip();
            _comboFontSize = new System.Windows.Forms.ToolStripComboBox();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            _btnBold = new System.Windows.Forms.ToolStripButton();
            _btnItalics = new System.Windows.Forms.ToolStripButton();
            _btnUnderline = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            _btnAlignLeft = new System.Windows.Forms.ToolStripButton();
            _btnAlignCenter = new System.Windows.Forms.ToolStripButton();
            _btnAlignRight = new System.Windows.Forms.ToolStripButton();
            btnAlignGeneral = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            _btnAlignTop = new System.Windows.Forms.ToolStripButton();
            _btnAlignMiddle = new System.Windows.Forms.ToolStripButton();
            _btnAlignBottom = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            _btnBackColor = new System.Windows.Forms.ToolStripButton();
            _btnForeColor = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            _btnToggleFixedScrollable = new System.Windows.Forms.ToolStripButton();
            btnHeader1 = new System.Windows.Forms.ToolStripButton();
            this.btnHeader2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripCol = new System.Windows.Forms.ToolStrip();
            this._comboColumn = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this._btnInsertBefore = new System.Windows.Forms.ToolStripButton();
            _btnInsertAfter = new System.Windows.Forms.ToolStripButton();
            this._btnDeleteColumn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this._btnColSameSize = new System.Windows.Forms.ToolStripButton();
            this._btnColWider = new System.Windows.Forms.ToolStripButton();
            this._btnColNarrower = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this._btnVisToggle = new System.Windows.Forms.ToolStripButton();
            this._btnVisShowAll = new System.Windows.Forms.ToolStripButton();
            this._btnVisShowHidden = new System.Windows.Forms.ToolStripButton();
            this.panelOkCancel.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._flex)).BeginInit();
            toolStripGeneral.SuspendLayout();
            toolStripText.SuspendLayout();
            this.toolStripCol.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelOkCancel
            // 
            this.panelOkCancel.Controls.Add(this.statusStrip1);
            this.panelOkCancel.Controls.Add(this._btnCancel);
            this.panelOkCancel.Controls.Add(this._btnOk);
            this.panelOkCancel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelOkCancel.Location = new System.Drawing.Point(0, 394);
            this.panelOkCancel.Name = "panel1";
            this.panelOkCancel.Size = new System.Drawing.Size(712, 53);
            this.panelOkCancel.TabIndex = 6;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                                                                          _statusLabel});
            this.statusStrip1.Location = new System.Drawing.Point(0, 31);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(712, 22);
            this.statusStrip1.TabIndex = 2;
            // 
            // _statusLabel
            // 
            this._statusLabel.Name = "_statusLabel";
            this._statusLabel.Size = new System.Drawing.Size(697, 17);
            this._statusLabel.Spring = true;
            this._statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _btnCancel
            // 
            this._btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Location = new System.Drawing.Point(625, 3);
            this._btnCancel.Name = "btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(75, 23);
            this._btnCancel.TabIndex = 1;
            this._btnCancel.Text = "Cancel";
            this._btnCancel.UseVisualStyleBackColor = true;
            this._btnCancel.Click += new System.EventHandler(this.OnCancel);
            // 
            // _btnOk
            // 
            this._btnOk.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this._btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btnOk.Location = new System.Drawing.Point(544, 3);
            this._btnOk.Name = "btnOK";
            this._btnOk.Size = new System.Drawing.Size(75, 23);
            this._btnOk.TabIndex = 0;
            this._btnOk.Text = "OK";
            this._btnOk.UseVisualStyleBackColor = true;
            this._btnOk.Click += new System.EventHandler(this.OnOk);
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(splitContainer1);
            this.toolStripContainer1.ContentPanel.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(712, 344);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(712, 394);
            this.toolStripContainer1.TabIndex = 8;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(toolStripGeneral);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(toolStripText);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripCol);
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer1.Location = new System.Drawing.Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(this._ppg);
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(this._flex);
            splitContainer1.Size = new System.Drawing.Size(712, 344);
            splitContainer1.SplitterDistance = 237;
            splitContainer1.TabIndex = 0;
            // 
            // _ppg
            // 
            this._ppg.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ppg.HelpVisible = false;
            this._ppg.LineColor = System.Drawing.SystemColors.ScrollBar;
            this._ppg.Location = new System.Drawing.Point(0, 0);
            this._ppg.Name = "_ppg";
            this._ppg.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this._ppg.Size = new System.Drawing.Size(237, 344);
            this._ppg.TabIndex = 6;
            this._ppg.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.OnPropertyGridPropertyValueChanged);
            // 
            // _flex
            // 
            this._flex.AllowEditing = false;
            this._flex.BorderStyle = C1.Win.BrateTra.Util.BaseControls.BorderStyleEnum.Light3D;
            this._flex.ColumnInfo = "10,1,0,0,0,85,Columns:0{Width:42;}\t";
            this._flex.Dock = System.Windows.Forms.DockStyle.Fill;
            this._flex.DrawMode = C1.Win.BrateTra.DrawModeEnum.OwnerDraw;
            this._flex.Location = new System.Drawing.Point(0, 0);
            this._flex.Name = "_flex";
            this._flex.Rows.Count = 2;
            this._flex.Rows.DefaultSize = 17;
            this._flex.Size = new System.Drawing.Size(471, 344);
            this._flex.TabIndex = 4;
            this._flex.Tree.LineColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128)));
            this._flex.BeforeMouseDown += new C1.Win.BrateTra.BeforeMouseDownEventHandler(this.OnMouseDown);
            this._flex.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            this._flex.OwnerDrawCell += new C1.Win.BrateTra.OwnerDrawCellEventHandler(this.OnOwnerDrawCell);
            this._flex.SelChange += new System.EventHandler(this.OnSelChange);
            // 
            // toolStripGeneral
            // 
            toolStripGeneral.Dock = System.Windows.Forms.DockStyle.None;
            toolStripGeneral.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                                                                         _btnHelp,
                                                                                         toolStripSeparator10,
                                                                                         _btnUndo,
                                                                                         toolStripSeparator7,
                                                                                         _btnAutoSize,
                                                                                         _btnDataRefresh});
            toolStripGeneral.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            toolStripGeneral.Location = new System.Drawing.Point(3, 0);
            toolStripGeneral.Name = "toolStripGeneral";
            toolStripGeneral.Size = new System.Drawing.Size(116, 25);
            toolStripGeneral.TabIndex = 4;
            toolStripGeneral.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.OnToolStripClicked);
            // 
            // _btnHelp
            // 
            _btnHelp.CheckOnClick = true;
            _btnHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _btnHelp.Image = ((System.Drawing.Image)(resources.GetObject("_btnHelp.Image")));
            _btnHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            _btnHelp.Name = "_btnHelp";
            _btnHelp.Size = new System.Drawing.Size(23, 22);
            _btnHelp.ToolTipText = "Show property help";
            // 
            // toolStripSeparator10
            // 
            toolStripSeparator10.Name = "toolStripSeparator10";
            toolStripSeparator10.Size = new System.Drawing.Size(6, 25);
            // 
            // _btnUndo
            // 
            _btnUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _btnUndo.Image = ((System.Drawing.Image)(resources.GetObject("_btnUndo.Image")));
            _btnUndo.ImageTransparentColor = System.Drawing.Color.Magenta;
            _btnUndo.Name = "_btnUndo";
            _btnUndo.Size = new System.Drawing.Size(23, 22);
            _btnUndo.ToolTipText = "Undo all changes";
            // 
            // toolStripSeparator7
            // 
            toolStripSeparator7.Name = "toolStripSeparator7";
            toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
            // 
            // _btnAutoSize
            // 
            _btnAutoSize.CheckOnClick = true;
            _btnAutoSize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _btnAutoSize.Image = ((System.Drawing.Image)(resources.GetObject("_btnAutoSize.Image")));
            _btnAutoSize.ImageTransparentColor = System.Drawing.Color.Magenta;
            _btnAutoSize.Name = "_btnAutoSize";
            _btnAutoSize.Size = new System.Drawing.Size(23, 22);
            _btnAutoSize.ToolTipText = "Adjust column widths after loading data";
            // 
            // _btnDataRefresh
            // 
            _btnDataRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _btnDataRefresh.Image = ((System.Drawing.Image)(resources.GetObject("_btnDataRefresh.Image")));
            _btnDataRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            _btnDataRefresh.Name = "_btnDataRefresh";
            _btnDataRefresh.Size = new System.Drawing.Size(23, 22);
            _btnDataRefresh.ToolTipText = "Reload all columns from data source";
            // 
            // toolStripText
            // 
            toolStripText.Dock = System.Windows.Forms.DockStyle.None;
            toolStripText.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                                                                      _comboFontSize,
                                                                                      toolStripSeparator1,
                                                                                      _btnBold,
                                                                                      _btnItalics,
                                                                                      _btnUnderline,
                                                                                      toolStripSeparator2,
                                                                                      _btnAlignLeft,
                                                                                      _btnAlignCenter,
                                                                                      _btnAlignRight,
                                                                                      btnAlignGeneral,
                                                                                      toolStripSeparator3,
                                                                                      _btnAlignTop,
                                                                                      _btnAlignMiddle,
                                                                                      _btnAlignBottom,
                                                                                      toolStripSeparator8,
                                                                                      _btnBackColor,
                                                                                      _btnForeColor,
                                                                                      toolStripSeparator9,
                                                                                      _btnToggleFixedScrollable,
                                                                                      btnHeader1,
                                                                                      btnHeader2});
            toolStripText.Location = new System.Drawing.Point(119, 0);
            toolStripText.Name = "toolStripText";
            toolStripText.Size = new System.Drawing.Size(393, 25);
            toolStripText.TabIndex = 3;
            toolStripText.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.OnToolStripClicked);
            // 
            // _comboFontSize
            // 
            _comboFontSize.AutoSize = false;
            _comboFontSize.Items.AddRange(new object[] {
                                                           "8",
                                                           "9",
                                                           "10",
                                                           "11",
                                                           "12",
                                                           "14",
                                                           "16",
                                                           "18",
                                                           "20",
                                                           "22",
                                                           "24",
                                                           "26",
                                                           "28",
                                                           "36",
                                                           "48",
                                                           "72"});
            _comboFontSize.Name = "_comboFontSize";
            _comboFontSize.Size = new System.Drawing.Size(50, 23);
            _comboFontSize.ToolTipText = "Font size";
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // _btnBold
            // 
            _btnBold.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _btnBold.Image = ((System.Drawing.Image)(resources.GetObject("_btnBold.Image")));
            _btnBold.ImageTransparentColor = System.Drawing.Color.Magenta;
            _btnBold.Name = "_btnBold";
            _btnBold.Size = new System.Drawing.Size(23, 22);
            _btnBold.ToolTipText = "Bold";
            // 
            // _btnItalics
            // 
            _btnItalics.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _btnItalics.Image = ((System.Drawing.Image)(resources.GetObject("_btnItalics.Image")));
            _btnItalics.ImageTransparentColor = System.Drawing.Color.Magenta;
            _btnItalics.Name = "_btnItalics";
            _btnItalics.Size = new System.Drawing.Size(23, 22);
            _btnItalics.ToolTipText = "Italic";
            // 
            // _btnUnderline
            // 
            _btnUnderline.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _btnUnderline.Image = ((System.Drawing.Image)(resources.GetObject("_btnUnderline.Image")));
            _btnUnderline.ImageTransparentColor = System.Drawing.Color.Magenta;
            _btnUnderline.Name = "_btnUnderline";
            _btnUnderline.Size = new System.Drawing.Size(23, 22);
            _btnUnderline.ToolTipText = "Underline";
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // _btnAlignLeft
            // 
            _btnAlignLeft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _btnAlignLeft.Image = ((System.Drawing.Image)(resources.GetObject("_btnAlignLeft.Image")));
            _btnAlignLeft.ImageTransparentColor = System.Drawing.Color.Magenta;
            _btnAlignLeft.Name = "_btnAlignLeft";
            _btnAlignLeft.Size = new System.Drawing.Size(23, 22);
            _btnAlignLeft.ToolTipText = "Align left";
            // 
            // _btnAlignCenter
            // 
            _btnAlignCenter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _btnAlignCenter.Image = ((System.Drawing.Image)(resources.GetObject("_btnAlignCenter.Image")));
            _btnAlignCenter.ImageTransparentColor = System.Drawing.Color.Magenta;
            _btnAlignCenter.Name = "_btnAlignCenter";
            _btnAlignCenter.Size = new System.Drawing.Size(23, 22);
            _btnAlignCenter.ToolTipText = "Align center";
            // 
            // _btnAlignRight
            // 
            _btnAlignRight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _btnAlignRight.Image = ((System.Drawing.Image)(resources.GetObject("_btnAlignRight.Image")));
            _btnAlignRight.ImageTransparentColor = System.Drawing.Color.Magenta;
            _btnAlignRight.Name = "_btnAlignRight";
            _btnAlignRight.Size = new System.Drawing.Size(23, 22);
            _btnAlignRight.ToolTipText = "Align right";
            // 
            // btnAlignGeneral
            // 
            btnAlignGeneral.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnAlignGeneral.Image = ((System.Drawing.Image)(resources.GetObject("_btnAlignGeneral.Image")));
            btnAlignGeneral.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnAlignGeneral.Name = "_btnAlignGeneral";
            btnAlignGeneral.Size = new System.Drawing.Size(23, 22);
            btnAlignGeneral.ToolTipText = "Align general";
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // _btnAlignTop
            // 
            _btnAlignTop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _btnAlignTop.Image = ((System.Drawing.Image)(resources.GetObject("_btnAlignTop.Image")));
            _btnAlignTop.ImageTransparentColor = System.Drawing.Color.Magenta;
            _btnAlignTop.Name = "_btnAlignTop";
            _btnAlignTop.Size = new System.Drawing.Size(23, 22);
            _btnAlignTop.ToolTipText = "Align top";
            // 
            // _btnAlignMiddle
            // 
            _btnAlignMiddle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _btnAlignMiddle.Image = ((System.Drawing.Image)(resources.GetObject("_btnAlignMiddle.Image")));
            _btnAlignMiddle.ImageTransparentColor = System.Drawing.Color.Magenta;
            _btnAlignMiddle.Name = "_btnAlignMiddle";
            _btnAlignMiddle.Size = new System.Drawing.Size(23, 22);
            _btnAlignMiddle.ToolTipText = "Align middle";
            // 
            // _btnAlignBottom
            // 
            _btnAlignBottom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _btnAlignBottom.Image = ((System.Drawing.Image)(resources.GetObject("_btnAlignBottom.Image")));
            _btnAlignBottom.ImageTransparentColor = System.Drawing.Color.Magenta;
            _btnAlignBottom.Name = "_btnAlignBottom";
            _btnAlignBottom.Size = new System.Drawing.Size(23, 22);
            _btnAlignBottom.ToolTipText = "Align bottom";
            // 
            // toolStripSeparator8
            // 
            toolStripSeparator8.Name = "toolStripSeparator8";
            toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
            // 
            // _btnBackColor
            // 
            _btnBackColor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _btnBackColor.Image = ((System.Drawing.Image)(resources.GetObject("_btnBackColor.Image")));
            _btnBackColor.ImageTransparentColor = System.Drawing.Color.Magenta;
            _btnBackColor.Name = "_btnBackColor";
            _btnBackColor.Size = new System.Drawing.Size(23, 22);
            _btnBackColor.ToolTipText = "Background color";
            // 
            // _btnForeColor
            // 
            _btnForeColor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _btnForeColor.Image = ((System.Drawing.Image)(resources.GetObject("_btnForeColor.Image")));
            _btnForeColor.ImageTransparentColor = System.Drawing.Color.Magenta;
            _btnForeColor.Name = "_btnForeColor";
            _btnForeColor.Size = new System.Drawing.Size(23, 22);
            _btnForeColor.ToolTipText = "Foreground color";
            // 
            // toolStripSeparator9
            // 
            toolStripSeparator9.Name = "toolStripSeparator9";
            toolStripSeparator9.Size = new System.Drawing.Size(6, 25);
            // 
            // _btnToggleFixedScrollable
            // 
            _btnToggleFixedScrollable.CheckOnClick = true;
            _btnToggleFixedScrollable.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _btnToggleFixedScrollable.Image = ((System.Drawing.Image)(resources.GetObject("_btnToggleFixedScrollable.Image")));
            _btnToggleFixedScrollable.ImageTransparentColor = System.Drawing.Color.Magenta;
            _btnToggleFixedScrollable.Name = "_btnToggleFixedScrollable";
            _btnToggleFixedScrollable.Size = new System.Drawing.Size(23, 22);
            _btnToggleFixedScrollable.ToolTipText = "Apply to fixed rows";
            _btnToggleFixedScrollable.CheckStateChanged += new System.EventHandler(this.OnToggleFixedScrollableChecked);
            // 
            // btnHeader1
            // 
            btnHeader1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnHeader1.Image = ((System.Drawing.Image)(resources.GetObject("btnHeader1.Image")));
            btnHeader1.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnHeader1.Name = "btnHeader1";
            btnHeader1.Size = new System.Drawing.Size(23, 22);
            btnHeader1.Visible = false;
            // 
            // btnHeader2
            // 
            this.btnHeader2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnHeader2.Image = ((System.Drawing.Image)(resources.GetObject("btnHeader2.Image")));
            this.btnHeader2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnHeader2.Name = "btnHeader2";
            this.btnHeader2.Size = new System.Drawing.Size(23, 22);
            this.btnHeader2.Visible = false;
            // 
            // toolStripCol
            // 
            this.toolStripCol.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripCol.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                                                                          this._comboColumn,
                                                                                          this.toolStripSeparator4,
                                                                                          this._btnInsertBefore,
                                                                                          _btnInsertAfter,
                                                                                          this._btnDeleteColumn,
                                                                                          this.toolStripSeparator5,
                                                                                          this._btnColSameSize,
                                                                                          this._btnColWider,
                                                                                          this._btnColNarrower,
                                                                                          toolStripSeparator6,
                                                                                          this._btnVisToggle,
                                                                                          this._btnVisShowAll,
                                                                                          this._btnVisShowHidden});
            this.toolStripCol.Location = new System.Drawing.Point(3, 25);
            this.toolStripCol.Name = "toolStripCol";
            this.toolStripCol.Size = new System.Drawing.Size(360, 25);
            this.toolStripCol.TabIndex = 2;
            this.toolStripCol.Text = "toolStrip2";
            this.toolStripCol.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.OnToolStripClicked);
            // 
            // _comboColumn
            // 
            this._comboColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboColumn.Name = "comboColumns";
            this._comboColumn.Size = new System.Drawing.Size(121, 25);
            this._comboColumn.SelectedIndexChanged += new System.EventHandler(this.OnComboColumn);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // _btnInsertBefore
            // 
            this._btnInsertBefore.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._btnInsertBefore.Image = ((System.Drawing.Image)(resources.GetObject("_btnInsertBefore.Image")));
            this._btnInsertBefore.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnInsertBefore.Name = "_btnInsertBefore";
            this._btnInsertBefore.Size = new System.Drawing.Size(23, 22);
            this._btnInsertBefore.ToolTipText = "Insert columns before selection";
            // 
            // _btnInsertAfter
            // 
            _btnInsertAfter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _btnInsertAfter.Image = ((System.Drawing.Image)(resources.GetObject("_btnInsertAfter.Image")));
            _btnInsertAfter.ImageTransparentColor = System.Drawing.Color.Magenta;
            _btnInsertAfter.Name = "_btnInsertAfter";
            _btnInsertAfter.Size = new System.Drawing.Size(23, 22);
            _btnInsertAfter.ToolTipText = "Insert columns after selection";
            // 
            // _btnDeleteColumn
            // 
            this._btnDeleteColumn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._btnDeleteColumn.Image = ((System.Drawing.Image)(resources.GetObject("_btnDeleteColumn.Image")));
            this._btnDeleteColumn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnDeleteColumn.Name = "_btnDeleteColumn";
            this._btnDeleteColumn.Size = new System.Drawing.Size(23, 22);
            this._btnDeleteColumn.ToolTipText = "Delete selected columns";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // _btnColSameSize
            // 
            this._btnColSameSize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._btnColSameSize.Image = ((System.Drawing.Image)(resources.GetObject("_btnColSameSize.Image")));
            this._btnColSameSize.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnColSameSize.Name = "_btnColSameSize";
            this._btnColSameSize.Size = new System.Drawing.Size(23, 22);
            this._btnColSameSize.ToolTipText = "Make selected columns the same width";
            // 
            // _btnColWider
            // 
            this._btnColWider.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._btnColWider.Image = ((System.Drawing.Image)(resources.GetObject("_btnColWider.Image")));
            this._btnColWider.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnColWider.Name = "_btnColWider";
            this._btnColWider.Size = new System.Drawing.Size(23, 22);
            this._btnColWider.ToolTipText = "Make selected columns wider";
            // 
            // _btnColNarrower
            // 
            this._btnColNarrower.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._btnColNarrower.Image = ((System.Drawing.Image)(resources.GetObject("_btnColNarrower.Image")));
            this._btnColNarrower.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnColNarrower.Name = "_btnColNarrower";
            this._btnColNarrower.Size = new System.Drawing.Size(23, 22);
            this._btnColNarrower.ToolTipText = "Make selected columns narrower";
            // 
            // toolStripSeparator6
            // 
            toolStripSeparator6.Name = "toolStripSeparator6";
            toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // _btnVisToggle
            // 
            this._btnVisToggle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._btnVisToggle.Image = ((System.Drawing.Image)(resources.GetObject("_btnVisToggle.Image")));
            this._btnVisToggle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnVisToggle.Name = "_btnVisToggle";
            this._btnVisToggle.Size = new System.Drawing.Size(23, 22);
            this._btnVisToggle.ToolTipText = "Toggle column visibility";
            // 
            // _btnVisShowAll
            // 
            this._btnVisShowAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._btnVisShowAll.Image = ((System.Drawing.Image)(resources.GetObject("_btnVisShowAll.Image")));
            this._btnVisShowAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnVisShowAll.Name = "_btnVisShowAll";
            this._btnVisShowAll.Size = new System.Drawing.Size(23, 22);
            this._btnVisShowAll.ToolTipText = "Unhide all columns";
            // 
            // _btnVisShowHidden
            // 
            this._btnVisShowHidden.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._btnVisShowHidden.Image = ((System.Drawing.Image)(resources.GetObject("_btnVisShowHidden.Image")));
            this._btnVisShowHidden.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnVisShowHidden.Name = "_btnVisShowHidden";
            this._btnVisShowHidden.Size = new System.Drawing.Size(23, 22);
            this._btnVisShowHidden.ToolTipText = "Show hidden columns";
            // 
            // GridColumnEditorForm
            // 
            this.AcceptButton = this._btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._btnCancel;
            this.ClientSize = new System.Drawing.Size(712, 447);
            this.Controls.Add(this.toolStripContainer1);
            this.Controls.Add(this.panelOkCancel);
            this.Name = "GridColumnEditorForm";
            this.Text = "BrateTra Column Editor";
            this.Load += new System.EventHandler(this.OnLoad);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosed);
            this.panelOkCancel.ResumeLayout(false);
            this.panelOkCancel.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._flex)).EndInit();
            toolStripGeneral.ResumeLayout(false);
            toolStripGeneral.PerformLayout();
            toolStripText.ResumeLayout(false);
            toolStripText.PerformLayout();
            this.toolStripCol.ResumeLayout(false);
            this.toolStripCol.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        //--------------------------------------------------------------------------
        #endregion
    }
}
