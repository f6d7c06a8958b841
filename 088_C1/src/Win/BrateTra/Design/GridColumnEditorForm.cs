/*
 * A design-time dialog for editing a grid's columns. It uses a preview grid (_flex) and the
 * caller's grid (_flexUser), and Load binds the two to each other. Load also snapshots column and
 * row settings, which Undo and Closing use to put them back. Every grid selection change goes
 * through UpdateSelection. It caches the selected column range in _col1, _col2 and _cnt, which the
 * style, width, visibility and insert handlers all read. Toolbar clicks go through
 * toolStrip_ItemClicked, which blocks selection updates while HandleButton runs and then refreshes
 * once.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Design.Util;
using C1.Util.Localization;


namespace C1.Win.BrateTra.Design
{
	internal partial class GridColumnEditorForm : Form
	{
		/// <summary>
		/// The grid being designed. Load binds it to the preview grid, and the auto-size and data
		/// refresh buttons act on it.
		/// </summary>
		private BrateTraBase _flexUser;

		/// <summary>
		/// First and last selected column indexes, copied from the preview grid's selection by
		/// UpdateSelection.
		/// </summary>
		private int _col1, _col2;
		/// <summary>
		/// Number of selected columns. It is 0 when either end of the selection is negative, so
		/// every loop over it does nothing.
		/// </summary>
		private int _cnt;

		/// <summary>
		/// True only while HandleButton runs. Inserts, deletes and Col changes then do not each
		/// rebuild the property grid through SelChange.
		/// </summary>
		private bool _freezeUpdate;
		/// <summary>
		/// Load fills these. Undo rebuilds the columns from the serialized info and counts, and
		/// Closing restores the row and editing settings.
		/// </summary>
		private string _originalInfo;
		private int _originalCount, _originalFixed, _originalFrozen;
		private int _originalRowCount, _originalRowFrozen;
		private bool _originalAddNew, _originalDelete;
		private AllowSortingEnum _originalSorting;
		/// <summary>
		/// Static, so one translucent highlight brush is created once and shared by every instance
		/// of the form.
		/// </summary>
		private static Brush _brush;

		private FontComboBox _comboFontName;

		private ToolStripColorPickerDropDownButton _pickerBack;
		private ToolStripColorPickerDropDownButton _pickerFore;

		public GridColumnEditorForm(BrateTraBase flex)
		{
			InitializeComponent();
			this.ShowInTaskbar = false;

			// Dragging a column changes the column order, so the combo is refilled rather than
			// just reselected.
			_flex.AfterDragColumn += (s, e) => SyncColumnCombo(true);

			// font family combo:
			var toolFontName = new C1.Design.Util.FontComboHost();
			_comboFontName = toolFontName.FontComboBox;
			// Inserted at index 0, so the font family combo comes before the size combo on the
			// text toolbar.
			toolStripText.Items.Insert(0, toolFontName);

			// colors:
			_pickerBack = new ToolStripColorPickerDropDownButton();
			_pickerFore = new ToolStripColorPickerDropDownButton();

			// Each picker goes right after its own button. The index is looked up again for the
			// second picker because inserting the first one shifts the later items.
			int k1 = this.toolStripText.Items.IndexOf(_btnBackColor);
			this.toolStripText.Items.Insert(k1 + 1, _pickerBack);
			k1 = this.toolStripText.Items.IndexOf(_btnForeColor);
			this.toolStripText.Items.Insert(k1 + 1, _pickerFore);

			// default styles
			var backColor = _flex.Styles.Normal.BackColor;
			var foreColor = _flex.Styles.Normal.ForeColor;

			_pickerBack.Color = backColor;
			_pickerFore.Color = foreColor;

			this.SyncColor(backColor, true);
			this.SyncColor(foreColor, false);

			C1.Util.Localization.C1Localizer.LocalizeForm(this, this.components);

			if (_brush == null)
				_brush = new SolidBrush(Color.FromArgb(40, SystemColors.Highlight));

			// Stored last; it is first read in Load.
			_flexUser = flex;
		}

		private void GridColumnEditorForm_Load(object sender, EventArgs e)
		{
			// bind design-time flex and user flex to each other
			_flex.DataSource = _flexUser;
			_flexUser.DataSource = _flex;

			// save info to be able to undo
			_originalCount = _flex.Cols.Count;
			_originalFixed = _flex.Cols.Fixed;
			_originalFrozen = _flex.Cols.Frozen;
			// BuildString(true) turns the column layout into a string that Undo later passes back
			// to ParseString.
			_originalInfo = _flex.Cols.BuildString(true);
			_originalAddNew = _flex.AllowAddNew;
			_originalDelete = _flex.AllowDelete;
			_originalSorting = _flex.AllowSorting;
			_originalRowCount = _flex.Rows.Count;
			_originalRowFrozen = _flex.Rows.Frozen;

			// set designer active
			_flex.DesignerActive = true;

			// fill combo with columns
			FillColumnCombo();
			// Closing puts back the saved row count and frozen rows, so these preview-only rows
			// are not kept.
			_flex.Rows.Frozen = 0;
			_flex.Rows.Count = _flex.Rows.Fixed + 12; // preview rows
			
			// set auto-size button and grid:
			_btnAutoSize.Checked = _flexUser.AutoResize;

			// help button:
			_btnHelp.Checked = _ppg.HelpVisible;

			// don't allow this functionality if there's no data source
			_btnAutoSize.Enabled = _btnDataRefresh.Enabled = _flexUser.DataSource != null;

			// disable adding, deleting, sorting
			_flex.AllowAddNew = false;
			// These three are restored from the saved values in Closing, on both OK and Cancel.
			_flex.AllowDelete = false;
			_flex.AllowSorting = AllowSortingEnum.None;

			UpdateSelection();

			//turn On Event's
			_pickerBack.ColorChanged += new EventHandler(_OnBackColorChanged);
			_pickerFore.ColorChanged += new EventHandler(_OnForeColorChanged);
			_comboFontName.SelectedIndexChanged += new EventHandler(comboFontName_SelectedIndexChanged);
			_comboFontSize.KeyPress += new KeyPressEventHandler(comboFontSize_KeyPress);
			_comboFontSize.SelectedIndexChanged += new EventHandler(comboFontSize_SelectedIndexChanged);
			_comboFontSize.LostFocus += new EventHandler(comboFontSize_SelectedIndexChanged);
		}

		private void GridColumnEditorForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// turn off events
			_pickerBack.ColorChanged -= new EventHandler(_OnBackColorChanged);
			_pickerFore.ColorChanged -= new EventHandler(_OnForeColorChanged);
			_comboFontName.SelectedIndexChanged -= new EventHandler(comboFontName_SelectedIndexChanged);
			_comboFontSize.KeyPress -= new KeyPressEventHandler(comboFontSize_KeyPress);
			_comboFontSize.SelectedIndexChanged -= new EventHandler(comboFontSize_SelectedIndexChanged);

			// restore original properties
			_flex.AllowAddNew = _originalAddNew;
			_flex.AllowDelete = _originalDelete;
			_flex.AllowSorting = _originalSorting;
			_flex.Rows.Frozen = _originalRowFrozen;
			_flex.Rows.Count = _originalRowCount;

			// done designing
			_flex.DesignerActive = false;
			// Pointing the preview grid at a new empty grid ends its binding to the user's grid.
			_flex.DataSource = new BrateTra();
		}

		// update selection-related user interface
		private void UpdateSelection()
		{
			// get selection
			CellRange r = _flex.Selection;
			_col1 = r.c1;
			_col2 = r.c2;
			// Example: c1 = 2 and c2 = 4 give _cnt = 3, and the status reads "Columns 2-4 selected
			// (3 columns)."
			_cnt = (_col1 >= 0 && _col2 >= 0) ? r.c2 - r.c1 + 1 : 0;

			_statusLabel.Text = _cnt != 0
				? _cnt != 1
					? string.Format(System.Globalization.CultureInfo.CurrentCulture, C1Localizer.GetString("Columns {0}-{1} selected ({2} columns)."), _col1, _col2, _cnt)
					: string.Format(System.Globalization.CultureInfo.CurrentCulture, C1Localizer.GetString("Column {0} selected."), _col1)
				: C1Localizer.GetString("No columns selected.");

			// get selected objects
			object[] selObj = null;
			// The property grid is given the Column objects themselves, so edits there change the
			// preview's columns directly. With no selection, selObj stays null and the property
			// grid is cleared.
			if (_cnt > 0)
			{
				selObj = new object[_cnt];
				for (int i = 0; i < _cnt; i++)
				{
					selObj[i] = _flex.Cols[_col1 + i];
				}
			}

			// update property page with selected objects
			_ppg.SelectedObjects = selObj;
			// Repaints so OwnerDrawCell shades the headers for the new range.
			_flex.Invalidate();

			// sync button state
			SyncButtonState();
			SyncColumnCombo(false);
		}

		// undo all changes
		void Undo()
		{
			// restore original column collection info
			ColumnCollection cols = _flex.Cols;
			// Count, Fixed and Frozen are restored first so ParseString works on the original
			// number of columns. Styles, names and captions are then cleared so settings added
			// during the session do not survive where the saved string sets nothing.
			cols.Count = _originalCount;
			cols.Fixed = _originalFixed;
			cols.Frozen = _originalFrozen;
			foreach (Column col in cols)
			{
				col.Clear(ClearFlags.Style);
				col.Name = col.Caption = null;
			}
			cols.ParseString(_flexUser, _originalInfo);
		}

		//--------------------------------------------------------------------
		// event handlers

		// grid events
		private void _flex_SelChange(object sender, System.EventArgs e)
		{
			if (!_freezeUpdate)
				UpdateSelection();
		}

		// draw selection in fixed rows
		private void _flex_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
		{

			// draw cell
			e.DrawCell();

			// shade selected column's header
			if (e.Row < _flex.Rows.Fixed && e.Col >= _col1 && e.Col <= _col2)
			{
				// The default cell is drawn first and the translucent brush is laid over it;
				// zero-width cells are skipped.
				Rectangle rect = e.Bounds;
				if (rect.Width > 0)
				{
					e.Graphics.FillRectangle(_brush, e.Bounds);
				}
			}
		}

		// edit header text when double-clicked
		private void _flex_DoubleClick(object sender, System.EventArgs e)
		{
			// start editing after double click in fixed cell
			HitTestInfo ht = _flex.HitTest();
			int r = ht.Row, c = ht.Column;
			// Only header row 0 is editable, and only when the grid has fixed rows.
			if (r == 0 && c > -1 && _flex.Rows.Fixed > 0)
			{
				// only when the click is inside the cell label
				Rectangle rc = _flex.GetCellRect(r, c, true);
				// Shrinking the rectangle by 5 pixels on each side means a double-click close to a
				// column edge does not start editing.
				rc.Inflate(-5, 0);
				Point pt = _flex.PointToClient(Control.MousePosition);
				if (rc.Contains(pt))
				{
					_flex.StartEditing(r, c);
				}
			}
		}

		// prevent user from selecting unbound column headers
		private void _flex_BeforeMouseDown(object sender, BeforeMouseDownEventArgs e)
		{
			// get hit test info
			HitTestInfo ht = _flex.HitTest(e.X, e.Y);
			// Clicks anywhere other than a column header keep the default behavior.
			if (ht.Type != HitTestTypeEnum.ColumnHeader)
				return;

			// extend or modify current selection
			bool extend = !((Control.ModifierKeys & Keys.Shift) == 0);
			// With Shift held, the selection runs from the current column to the clicked one;
			// otherwise it becomes the clicked column alone.
			if (extend) _flex.Select(-1, _flex.Col, -1, ht.Column, true);
			else _flex.Select(-1, ht.Column, true);

			// cancel unbound columns
			if (ht.Column < _flex.Cols.Fixed) e.Cancel = true;
		}

		// form events
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Undo reverts the columns, then Closing restores rows, editing flags and the binding.
			Undo();
			// dialog result is set by button
		}

		/// <summary>
		/// Commits a header caption still being edited, so it is kept when the dialog closes.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// finish editing column captions
			_flex.FinishEditing();
			// dialog result is set by button
		}

		private void toolStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// finish editing column captions
			_flex.FinishEditing(true);

			_freezeUpdate = true;
			HandleButton(e.ClickedItem);
			_freezeUpdate = false;

			// Runs once after the button's changes; the property grid refresh shows values the
			// button changed.
			UpdateSelection();
			_ppg.Refresh();
		}
		private void HandleButton(ToolStripItem item)
		{
			// With Shift held, the three width buttons write -1 instead of a computed width.
			bool shift = ((Control.ModifierKeys & Keys.Shift) != 0);
			if (item == _btnToggleFixedScrollable)
			{
				// Its checked state picks fixed-row or scrollable styles, so the toolbar is
				// re-read from the newly chosen style set.
				SyncButtonState();
				return;
			}
			else if (item == _btnInsertBefore)
			{
				if (_flex.Cols.Count == 0)
				{
					_flex.Cols.Add();
					_flex.Col = 0;
				}
				else
				{
					// Each insert at _col1 pushes earlier inserts to the right. Example: selection
					// 2-3 inserts two columns at 2, the old columns move to 4-5, and Col becomes
					// 2.
					int col = _col1;
					for (int i = 0; i < _cnt; i++)
						_flex.Cols.Insert(_col1);
					_flex.Col = col;
				}
				SyncColumnCombo(true);
				return;
			}
			else if (item == _btnInsertAfter)
			{
				if (_flex.Cols.Count == 0)
				{
					_flex.Cols.Add();
					_flex.Col = 0;
				}
				else
				{
					// Example: selection 2-3 inserts two columns at 4, the old columns after 3
					// shift right, and Col becomes 4.
					int col = _col2 + 1;
					for (int i = 0; i < _cnt; i++)
						_flex.Cols.Insert(_col2 + 1);
					_flex.Col = col;
				}
				SyncColumnCombo(true);
				return;
			}
			else if (item == _btnDeleteColumn)
			{
				// Removing the same index _cnt times deletes the whole range, since later columns
				// shift left. Example: 5 columns, delete 3-4, 3 remain, and col is clamped to 2.
				// If no columns remain, col is -1 and Col is left unset.
				int col = _col1;
				for (int i = 0; i < _cnt; i++)
					_flex.Cols.Remove(col);
				if (col >= _flex.Cols.Count) col = _flex.Cols.Count - 1;
				if (col >= 0) _flex.Col = col;
				SyncColumnCombo(true);
				return;
			}
			else if (item == _btnBold)
			{
				ToggleFontStyle(FontStyle.Bold);
				return;
			}
			else if (item == _btnItalics)
			{
				ToggleFontStyle(FontStyle.Italic);
				return;
			}
			else if (item == _btnUnderline)
			{
				ToggleFontStyle(FontStyle.Underline);
				return;
			}
			else if (item == _btnAlignGeneral)
			{
				ChangeHorzAlign((int)HorzAlignEnumEx.General);
				return;
			}
			else if (item == _btnAlignLeft)
			{
				ChangeHorzAlign((int)HorzAlignEnumEx.Left);
				return;
			}
			else if (item == _btnAlignCenter)
			{
				ChangeHorzAlign((int)HorzAlignEnumEx.Center);
				return;
			}
			else if (item == _btnAlignRight)
			{
				ChangeHorzAlign((int)HorzAlignEnumEx.Right);
				return;
			}
			else if (item == _btnAlignTop)
			{
				ChangeVertAlign((int)VertAlignEnumEx.Top);
				return;
			}
			else if (item == _btnAlignMiddle)
			{
				ChangeVertAlign((int)VertAlignEnumEx.Center);
				return;
			}
			else if (item == _btnAlignBottom)
			{
				ChangeVertAlign((int)VertAlignEnumEx.Bottom);
				return;
			}
			else if (item == _btnBackColor && _btnBackColor.Tag != null)
			{
				// The Tag holds the last color given to SyncColor.
				Color c = (Color)_btnBackColor.Tag;
				ChangeColor(c, true);
				return;
			}
			else if (item == _btnForeColor && _btnForeColor.Tag != null)
			{
				Color c = (Color)_btnForeColor.Tag;
				ChangeColor(c, false);
				return;
			}
			else if (item == _btnColSameSize)
			{
				// Every selected column takes the width of the first selected column.
				int w = (_cnt > 0 && !shift) ? _flex.Cols[_col1].Width : -1;
				for (int i = 0; i < _cnt; i++)
				{
					_flex.Cols[_col1 + i].Width = w;
				}
				return;
			}
			else if (item == _btnColWider)
			{
				// The first column's displayed width plus one is given to all selected columns, so
				// they also become equal. Example: 80 makes all of them 81.
				int w = (_cnt > 0 && !shift) ? _flex.Cols[_col1].WidthDisplay + 1 : -1;
				for (int i = 0; i < _cnt; i++)
				{
					_flex.Cols[_col1 + i].Width = w;
				}
				return;
			}
			else if (item == _btnColNarrower)
			{
				int w = (_cnt > 0 && !shift) ? _flex.Cols[_col1].WidthDisplay - 1 : -1;
				// Stops when the first column is 1 pixel wide, since the new width would be 0.
				if (w == 0) return;
				for (int i = 0; i < _cnt; i++)
				{
					_flex.Cols[_col1 + i].Width = w;
				}
				return;
			}
			else if (item == _btnVisToggle)
			{
				if (_col1 < 0 || _col1 >= _flex.Cols.Count) return;
				// Visible is read with ShowHiddenColumns off and the setting is then restored. The
				// new state is the opposite of the first selected column's and is applied to the
				// whole selection.
				bool hidden = _flex.ShowHiddenColumns;
				_flex.ShowHiddenColumns = false;
				bool v = !_flex.Cols[_col1].Visible;
				_flex.ShowHiddenColumns = hidden;
				for (int i = 0; i < _cnt; i++)
				{
					_flex.Cols[_col1 + i].Visible = v;
				}
				// When columns are hidden from view, the current column moves to a neighbor.
				if (!v && !_flex.ShowHiddenColumns)
					TrySelNextCol();
				return;
			}
			else if (item == _btnVisShowAll)
			{
				for (int i = 0; i < _flex.Cols.Count; i++)
				{
					_flex.Cols[i].Visible = true;
				}
				// Scrolls the current column back into view after columns reappear.
				_flex.ShowCell(0, _flex.Col);
				return;
			}
			else if (item == _btnVisShowHidden)
			{
				_flex.ShowHiddenColumns = !_flex.ShowHiddenColumns;
				SyncButtonState();
				return;
			}
			else if (item == _btnAutoSize)
			{
				_flexUser.AutoResize = !_btnAutoSize.Checked;
				return;
			}
			else if (item == _btnDataRefresh)
			{
				// update columns from data source
				object ds = _flexUser.DataSource;
				// The user grid is cleared and then bound again to the same source and member.
				string dm = _flexUser.DataMember;
				_flexUser.DataSource = null;
				_flexUser.SetDataBinding(ds, dm);
				return;
			}
			else if (item == _btnUndo)
			{
				Undo();
				return;
			}
			else if (item == _btnHelp)
			{
				_ppg.HelpVisible = !_btnHelp.Checked;
				return;
			}

		}

		// support functions

		// get column's style for new or display state
		private SellaRex GetColumnStyle(int col, bool disp)
		{
			// When the fixed-row toggle is checked, the Fixed styles are used. disp picks the
			// display style, read for current values, or the New style, which the editing methods
			// write into.
			bool scrollableColumns = _btnToggleFixedScrollable.Checked;
			if (disp)
			{
				if (!scrollableColumns)
					return _flex.Cols[col].StyleDisplay;
				else
					return _flex.Cols[col].StyleFixedDisplay;
			}
			else
			{
				if (!scrollableColumns)
					return _flex.Cols[col].StyleNew;
				else
					return _flex.Cols[col].StyleFixedNew;
			}
		}

		// toggle font style
		private void ToggleFontStyle(FontStyle fs)
		{
			// validate
			if (_col1 < 0 || _col1 >= _flex.Cols.Count)
				return;

			// change font style            
			for (int i = 0; i < _cnt; i++)
			{
				// use style display for current font
				var s1 = GetColumnStyle(_col1 + i, true);
				// The flag is flipped on the display font. Example: Bold|Italic toggled with Bold
				// gives Italic.
				FontStyle ss = s1.Font.Style;

				// change font style
				if ((ss & fs) != 0)
					ss &= ~fs;
				else
					ss |= fs;
				var fnt = new Font(s1.Font, ss);

				// font different? set new font explicitly
				if (!fnt.Equals(s1.Font))
				{
					var s2 = GetColumnStyle(_col1 + i, false);
					s2.Font = new Font(s1.Font, ss);
				}
			}

			// update UI
			SyncButtonState();
		}

		void comboFontName_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_col1 < 0 || _col1 >= _flex.Cols.Count)
				return;

			// modify fonts
			for (int i = 0; i < _cnt; i++)
			{
				Column col = _flex.Cols[_col1 + i];
				// Keeps each column's size and style and changes only the family, writing to the
				// column's StyleNew.
				float sz = col.StyleDisplay.Font.Size;
				FontStyle ss = col.StyleDisplay.Font.Style;

				// change font style
				var fnt = new Font(_comboFontName.SelectedItem.ToString(), sz, ss);
				// SyncButtonState setting SelectedItem also raises this handler. The comparison
				// avoids writing a font identical to the current one.
				if (!fnt.Equals(col.StyleDisplay.Font))
				{
					col.StyleNew.Font = fnt;
				}
			}
		}

		void ChangeColor(Color color, bool back)
		{
			// validate
			if (_col1 < 0 || _col1 >= _flex.Cols.Count)
				return;

			// Writes to the New style chosen by the fixed-row toggle, so headers or data cells get
			// the color.
			for (int i = 0; i < _cnt; i++)
			{
				// modify style
				var colStyle = GetColumnStyle(_col1 + i, false);
				if (back)
				{
					colStyle.BackColor = color;
				}
				else
				{
					colStyle.ForeColor = color;
				}
			}
		}
		void ChangeFontSize()
		{
			if (_col1 < 0 || _col1 >= _flex.Cols.Count)
				return;
			var col = _flex.Cols[_col1];
			// Starts as the first column's current size, so the catch can put that value back in
			// the combo when the typed text is not a number.
			float size = col.StyleDisplay.Font.Size;
			try
			{
				size = (float)Convert.ToDouble(_comboFontSize.Text);

				for (int i = 0; i < _cnt; i++)
				{
					col = _flex.Cols[_col1 + i];
					FontFamily family = col.StyleDisplay.Font.FontFamily;
					FontStyle style = col.StyleDisplay.Font.Style;

					var fnt = new Font(family, size, style);
					if (!fnt.Equals(col.StyleDisplay.Font))
					{
						col.StyleNew.Font = fnt;
					}
				}
			}
			catch
			{
				_comboFontSize.Text = size.ToString();
			}
			finally
			{
				// Focus returns to the grid whether or not the conversion succeeded.
				_flex.Focus();
			}
		}

		private void comboFontSize_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ChangeFontSize();
		}
		private void comboFontSize_KeyPress(object sender, KeyPressEventArgs e)
		{
			// 0x0D is the Enter key.
			if (e.KeyChar == 0x0D)
				ChangeFontSize();
		}

		void comboColumns_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Combo positions match column indexes because FillColumnCombo adds one entry per
			// column in order.
			int col = comboColumns.SelectedIndex;
			if (col < 0) return;
			_flex.Col = col;
			SyncColumnCombo(false);
			_flex.Focus();
		}

		private void _OnBackColorChanged(object sender, EventArgs e)
		{
			var picker = sender as ToolStripColorPickerDropDownButton;
			if (picker != null)
			{
				// HandleButton is called directly, not through toolStrip_ItemClicked, so
				// _freezeUpdate, UpdateSelection and the property grid refresh do not run here.
				this.SyncColor(picker.Color, true);
				HandleButton(_btnBackColor);
			}
		}

		private void _OnForeColorChanged(object sender, EventArgs e)
		{
			var picker = sender as ToolStripColorPickerDropDownButton;
			if (picker != null)
			{
				this.SyncColor(picker.Color, false);
				HandleButton(_btnForeColor);
			}
		}

		private void SyncColor(Color color, bool back)
		{
			// update image with new color
			Image im = back ? _btnBackColor.Image : _btnForeColor.Image;
			// A strip along the bottom of the button image is painted in the color. Example: a
			// 16x16 image gets the rectangle x 2, y 12, width 12, height 4. It is drawn into the
			// button's image itself, so it stays until the next call.
			Rectangle rc = new Rectangle(0, 0, im.Width, im.Height);
			rc.Width -= 4;
			rc.X = 2;
			rc.Y = rc.Bottom - 4;
			rc.Height = 4;
			Graphics g = Graphics.FromImage(im);
			SolidBrush brush = new SolidBrush(color);
			g.FillRectangle(brush, rc);
			brush.Dispose();
			g.Dispose();

			// update button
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

		// fill the combo with column headers, or [Col-nn] for unnamed columns
		void FillColumnCombo()
		{
			// clear combo
			this.comboColumns.Items.Clear();
			comboColumns.BeginUpdate();

			// fill combo with column captions
			const int MAX_COLUMNS = 1000;
			int cols = _flex.Cols.Count;
			for (int i = 0; i < cols; i++)
			{
				string s = _flex.Cols[i].Caption;
				if (s == null || s.Length == 0)
				{
					// Example: an uncaptioned column 3 appears as "[Col-3]".
					s = string.Format(@"[Col-{0}]", i);
				}
				comboColumns.Items.Add(s);

				if (i >= MAX_COLUMNS)
					break;
			}
			comboColumns.EndUpdate();
		}
		// highlight curr column in combo
		void SyncColumnCombo(bool reset)
		{
			if (reset)
			{
				FillColumnCombo();
			}
			// Set to -1 when nothing is selected or the column is beyond the combo's entries.
			comboColumns.SelectedIndex = _col1 > -1 && _col1 < comboColumns.Items.Count
				? _col1 : -1;
		}

		// update toolbar button state
		void SyncButtonState()
		{
			// update button state
			_btnDeleteColumn.Enabled = _cnt > 0;

			if (_col1 < 0 || _col1 >= _flex.Cols.Count)
				return;

			// All toggles reflect only the first selected column's display style.
			SellaRex s = GetColumnStyle(_col1, true);
			_comboFontName.SelectedItem = s.Font.Name;
			_comboFontSize.Text = s.Font.Size.ToString();
			_btnBold.Checked = s.Font.Bold;
			_btnItalics.Checked = s.Font.Italic;
			_btnUnderline.Checked = s.Font.Underline;

			// AlignmentMapper splits the style's TextAlign into separate horizontal and vertical
			// values, compared here as ints.
			var horzAlign = AlignmentMapper.MapToHorzAlignment(s);

			_btnAlignGeneral.Checked = horzAlign == (int)HorzAlignEnumEx.General;
			_btnAlignLeft.Checked = (horzAlign == (int)HorzAlignEnumEx.Left);
			_btnAlignCenter.Checked = (horzAlign == (int)HorzAlignEnumEx.Center);
			_btnAlignRight.Checked = (horzAlign == (int)HorzAlignEnumEx.Right);

			var vertAlign = AlignmentMapper.MapToVertAlignment(s);
			_btnAlignTop.Checked = (vertAlign == (int)VertAlignEnumEx.Top);
			_btnAlignMiddle.Checked = (vertAlign == (int)VertAlignEnumEx.Center);
			_btnAlignBottom.Checked = (vertAlign == (int)VertAlignEnumEx.Bottom);
			_btnVisShowHidden.Checked = _flex.ShowHiddenColumns;
		}

		void ChangeHorzAlign(int ha)
		{
			// validate
			if (_col1 < 0 || _col1 >= _flex.Cols.Count)
				return;

			// modify styles
			for (int i = 0; i < _cnt; i++)
			{
				// TextAlign holds both axes, so the column's current vertical alignment is kept.
				// Example: a center-bottom column set to Left becomes left-bottom.
				var vertAlign = AlignmentMapper.MapToVertAlignment(GetColumnStyle(_col1 + i, true));
				var textAlign = AlignmentMapper.MapToTextAlign(ha, vertAlign);
				var style = GetColumnStyle(_col1 + i, false);
				style.TextAlign = textAlign;
			}
		}

		void ChangeVertAlign(int va)
		{
			// validate
			if (_col1 < 0 || _col1 >= _flex.Cols.Count)
				return;

			// modify styles
			for (int i = 0; i < _cnt; i++)
			{
				var horzAlign = AlignmentMapper.MapToHorzAlignment(GetColumnStyle(_col1 + i, true));
				var textAlign = AlignmentMapper.MapToTextAlign(horzAlign, va);
				var style = GetColumnStyle(_col1 + i, false);
				style.TextAlign = textAlign;
			}
		}
		private void TrySelNextCol()
		{
			// nothing left?
			if (_flex.Cols.Count == 0)
				return;

			//sel next or previous
			int c2 = _flex.Cols.GetNext(_col2);
			if (c2 == _col2) c2 = _flex.Cols.GetPrevious(_col2);
			if (c2 != _col2) _flex.Col = c2;
		}
		// property value changed (i.e visibility)
		private void _ppg_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// modified caption? update combo text
			if (e.ChangedItem.Label == "Caption")
				SyncColumnCombo(true);
			else if (e.ChangedItem.Label == "Visible")
			{
				// modified visibility? adjust selected column
				if (!(bool)e.ChangedItem.Value)
					TrySelNextCol();
			}
			else
			{
				// A caption change refills the combo and hiding a column picks a neighbor. Any
				// other change, such as font or alignment, re-syncs the toolbar.
				SyncButtonState();
			}
		}
		// header options changed
		private void btnHeader_CheckStateChanged(object sender, EventArgs e)
		{
			// The button shows one of two hidden buttons' images to reflect its state. The toolbar
			// is then re-read from the style set now selected.
			this._btnToggleFixedScrollable.Image = this._btnToggleFixedScrollable.Checked ? btnHeader2.Image : btnHeader1.Image;
			SyncButtonState();
		}

	}
}
