/*
 * Runs a designer dialog that edits a working copy of a C1List and writes the result back only
 * when OK is pressed. The constructor's init copies the caller's data view, item height, images
 * and property bag into the embedded preview list _c1List, reattaches its columns and forces
 * design settings (no footers, column selection on, spring off), after saving the caller's own
 * values in fields. Toolbar buttons and the three property grids then change the preview's splits,
 * columns and the Style of its current column, and each change is followed by SyncUIButtons or
 * SyncColumnControls so the toolbar matches the preview. btnOK_Click copies the property bag and
 * images back, restores the saved settings and recomputes the caller's view sizes.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using C1.Win.C1List;
using C1.Design.Util;
using C1.Design;

namespace C1.Win.C1List.Design
{
	/// <summary>
	/// Designer form for editing the splits and columns of a list.
	/// </summary>
	internal class GridColumnEditorForm2 : System.Windows.Forms.Form
	{
		/// <summary>
		/// The list handed to the constructor; it is read in init and is written by btnOK_Click.
		/// </summary>
		private C1List _c1ListUser;
        #region fonts combo
        /// <summary>
        /// Created in init and inserted as the first toolStripFont item; its SelectedIndexChanged
        /// handler is attached only in the Load handler.
        /// </summary>
        C1.Design.Util.FontComboBox _fontCombo;
        #endregion

        /// <summary>
        /// Caller's footer, column-select, width and spring values, saved in init before the
        /// preview overrides them and put back on the caller's list by btnOK_Click.
        /// </summary>
        bool _showColFooter;
		bool _allowColSel;
		int _oldWidth;
		bool _spring;

		/// <summary>
		/// Colour pickers inserted in init just after btnBackColor and btnForeColor; their
		/// ColorChanged events paint the button bar and apply the colour.
		/// </summary>
		private C1.Design.Util.ToolStripColorPickerDropDownButton pickerBack;
		private C1.Design.Util.ToolStripColorPickerDropDownButton pickerFore;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStrip toolStrip2;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.PropertyGrid propsSplit;
		private System.Windows.Forms.PropertyGrid propsDataColumns;
		private System.Windows.Forms.PropertyGrid propsDisplayColumns;
		/// <summary>
		/// Preview list that every toolbar and grid handler edits; Col and FocusedSplit on it
		/// define the "current column" used throughout.
		/// </summary>
		private C1.Win.C1List.C1List _c1List;
		private System.Windows.Forms.ToolStripContainer toolStripContainer1;
		private System.Windows.Forms.ToolStripComboBox comboColumns;
		private System.Windows.Forms.ToolStripButton btnInsCol;
		private System.Windows.Forms.ToolStripButton btnDelCol;
		private System.Windows.Forms.ToolStripButton btnInsHorzSplit;
		private System.Windows.Forms.ToolStripButton btnInsVertSplit;
		private System.Windows.Forms.ToolStripButton btnDelHorzSplit;
		private System.Windows.Forms.ToolStripButton btnDelVertSplit;
		private System.Windows.Forms.ToolStrip toolStripFont;
		private System.Windows.Forms.ToolStripComboBox comboFontSize;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton btnBold;
		private System.Windows.Forms.ToolStripButton btnItalics;
		private System.Windows.Forms.ToolStripButton btnUnderline;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton btnLeftJust;
		private System.Windows.Forms.ToolStripButton btnCenterJust;
		private System.Windows.Forms.ToolStripButton btnRightJust;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton btnTopJust;
		private System.Windows.Forms.ToolStripButton btnVertCenterJust;
		private System.Windows.Forms.ToolStripButton btnBottomJust;
		private System.Windows.Forms.ToolStripButton btnColHeaders;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripButton btnColSameSize;
		private System.Windows.Forms.ToolStripButton btnColWider;
		private System.Windows.Forms.ToolStripButton btnColSmaller;
		private System.Windows.Forms.ToolStripButton btnLoadLayout;
		private System.Windows.Forms.ToolStripButton btnSaveLayout;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
		private System.Windows.Forms.ToolStripButton btnBackColor;
		private System.Windows.Forms.ToolStripButton btnForeColor;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
		/// <summary>
		/// btnHeader decides whether style edits hit the column's Style or its HeadingStyle;
		/// btnHeader1 and btnHeader2 are hidden and only hold the two images it swaps between.
		/// </summary>
		private System.Windows.Forms.ToolStripButton btnHeader;
		private System.Windows.Forms.ToolStripButton btnHeader1;
		private System.Windows.Forms.ToolStripButton btnHeader2;
				
		public GridColumnEditorForm2()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// InitializeComponent runs first through this(), because init reads toolbar items and the
		/// preview list it creates.
		/// </summary>
		public GridColumnEditorForm2(C1.Win.C1List.C1List list) : this()
		{
			init(list);

			_c1List.Focus();
		}

		void init(C1.Win.C1List.C1List list)
		{
            // add the fonts combo
            ToolStripFontComboBox tsfc = new ToolStripFontComboBox();
            // Index 0 puts the font name combo ahead of the font size combo that the designer code
            // added first.
            _fontCombo = tsfc.ComboBox;
            _fontCombo.DropDownHeight = 120;
            this.toolStripFont.Items.Insert(0, tsfc);

			// Read here because the preview's SpringMode is forced off below; btnOK_Click restores
			// this value.
			_spring = list.SpringMode;
		
			comboColumns.DropDownHeight = 120;
			comboFontSize.DropDownHeight = 120;

			pickerBack = new C1.Design.Util.ToolStripColorPickerDropDownButton();
			pickerFore = new C1.Design.Util.ToolStripColorPickerDropDownButton();
			// The second IndexOf is taken after pickerBack is inserted, since that insert shifts
			// every later item by one.
			int i = toolStripFont.Items.IndexOf(btnBackColor);
			toolStripFont.Items.Insert(i+1, pickerBack);
			i = toolStripFont.Items.IndexOf(btnForeColor);
			toolStripFont.Items.Insert(i+1, pickerFore);

			// Seeding both buttons from the list's style sets their Tag, so a click on a colour
			// button applies a colour even before a picker is opened.
			Color backColor = list.Style.BackColor;
			Color foreColor = list.Style.ForeColor;
			pickerBack.Color = backColor;
			pickerFore.Color = foreColor;
			SyncColor(backColor, true);
			SyncColor(foreColor, false);

			_c1ListUser = list;
			C1.Util.Localization.C1Localizer.LocalizeForm(this, this.components);
			
			// Get C1List old width
			_oldWidth = list.Width;

			// Setup _c1List to view/change.
			_c1List.Dock = DockStyle.Fill;
			_c1ListUser = list;
			_showColFooter = list.ColumnFooters;
			_allowColSel = list.AllowColSelect;

			_c1List.DataView = _c1ListUser.DataView;
			_c1List.ItemHeight = _c1ListUser.ItemHeight;

			// The flag stays true while images and the property bag are loaded and columns
			// reattached, and is cleared only after headers, footers and column selection are set.
			_c1List.m_loadingLayout = true;
			// The caller's images are saved first and then cloned, so the preview gets its own
			// image collection before the property bag is applied.
			list.saveImages();
			_c1List.m_propImages = list.m_propImages.Clone();
			_c1List.PropBag = list.PropBag;

			// Each data column the property bag produced is attached to the preview list.
			foreach (C1.Win.C1List.C1DataColumn dc in _c1List.m_gridColumns)
				dc.Attach(_c1List);

			_c1List.ColumnHeaders = _c1ListUser.ColumnHeaders;
			// Design overrides: footers hidden, column selection allowed and spring off, whatever
			// the caller's settings were.
			_c1List.ColumnFooters = false;
			_c1List.AllowColSelect = true;
			_c1List.m_loadingLayout = false;
			_c1List.m_oldDataRect = _c1ListUser.m_dataRect;
			_c1List.SpringMode = false;
			_c1List._computeViewSize();
			_c1List.m_bDesigner = true;

			// Every split gets the same row count, taken once from getMaxRows.
			int max = _c1List.getMaxRows();
			foreach (Split split in _c1List.Splits)
			{
				split.InitializeRows(max);
			}

			PopulateControls();
			SyncUIButtons();
			// Index 1 is the second page added, tabPage3, so the dialog opens on the "Column"
			// page.
			tabControl1.SelectTab(1);
		}

		// Draws the color bar on the color button image; the button's Tag holds the current color.
		void SyncColor(Color color, bool back)
		{
			// For a 16x16 image the bar is X=2, Width=12, Y=12, Height=4: Bottom is read while Y
			// is still 0 and Height still 16, before Height is cut to 4.
			Image img = (back) ? btnBackColor.Image : btnForeColor.Image;
			Rectangle rect = new Rectangle(0,0,img.Width,img.Height);
			rect.Width -= 4;
			rect.X = 2;
			rect.Y = rect.Bottom-4;
			rect.Height = 4;
			// Drawing goes straight into the button's own image, so each call paints over the
			// previous bar.
			Graphics g = Graphics.FromImage(img);
			SolidBrush bb = new SolidBrush(color);
			g.FillRectangle(bb, rect);
			bb.Dispose();
			g.Dispose();
			if(back)
			{
				btnBackColor.Tag = color;
				btnBackColor.Invalidate();
			}
			else
			{
				btnForeColor.Tag = color;
				btnForeColor.Invalidate();
			}
		}

		/// <summary>
		/// After painting the bar, the click handler is reused to apply the colour; it ignores its
		/// sender and args, so nulls are passed.
		/// </summary>
		private void _OnBackColorChanged(object sender, EventArgs e)
		{
			ToolStripColorPickerDropDownButton pdb = sender as ToolStripColorPickerDropDownButton;
			if(pdb != null)
			{
				SyncColor(pdb.Color, true);
				btnBackColor_Click(null, null);
			}
		}

		private void _OnForeColorChanged(object sender, EventArgs e)
		{
			ToolStripColorPickerDropDownButton pdb = sender as ToolStripColorPickerDropDownButton;
			if(pdb != null)
			{
				SyncColor(pdb.Color, false);
				btnForeColor_Click(null, null);
			}
		}

		void RefreshAllUIControls()
		{
			PopulateControls();
			SyncUIButtons();
		}

		/// <summary>
		/// Rebuilds the combo from every column's ToString text and then shows the current column,
		/// or clears the grids when the list has no columns.
		/// </summary>
		void SyncColumnControls()
		{
			// Sync comboColumns. Sync property grids.
			if (_c1List.Columns.Count > 0)
			{
				int i, count = _c1List.Columns.Count;

				comboColumns.Items.Clear();
				for (i = 0; i < count; i++)
				{
					comboColumns.Items.Add(_c1List.Columns[i].ToString());
				}

				int col = _c1List.Col;

				// Col is used as an index into the focused split's display columns.
				C1DisplayColumn dc = _c1List.FocusedSplit.DisplayColumns[col];
				SyncColumnControls(dc);
			}
			else
			{
				SyncColumnControls(null);
			}
		}

		/// <summary>
		/// Points the display-column grid at dc and the data-column grid at its DataColumn, and
		/// selects the matching combo entry by its text.
		/// </summary>
		void SyncColumnControls(C1DisplayColumn dc)
		{
			if (dc != null)
			{
				propsDisplayColumns.SelectedObject = dc;
				propsDataColumns.SelectedObject = dc.DataColumn;
				comboColumns.SelectedItem = dc.DataColumn.ToString();
			}
			else
			{
				propsDisplayColumns.SelectedObject  = null;
				propsDataColumns.SelectedObject = null;
			}

			SyncUIButtons();
		}

		void PopulatePropertyGrids()
		{
			// populate split grid
			this.propsSplit.SelectedObject = _c1List.FocusedSplit;

			SyncColumnControls();
		}

		void PopulateControls()
		{
			PopulatePropertyGrids();
		}

		void SyncUIButtons()
		{
			// Sync Del Buttons
			bool enabled = false;

			// Delete-vertical needs more than one split row and delete-horizontal more than one
			// split column; with a 1x2 grid only delete-horizontal is enabled.
			if (_c1List.Splits.RowCount > 1)
				enabled = true;
			
			btnDelVertSplit.Enabled = enabled;

			enabled = false;
			
			if (_c1List.Splits.ColCount > 1)
				enabled = true;
			
			btnDelHorzSplit.Enabled = enabled;

			enabled = false;

			if (_c1List.Columns.Count > 0)
				enabled = true;
			
			btnDelCol.Enabled = enabled;

			btnColHeaders.Checked = _c1List.ColumnHeaders;

			// sync style
			if (_c1List.Columns.Count > 0)
			{
				// A null style means Col is outside the focused split's columns; the method then
				// returns and the font and alignment buttons keep their old state.
				Style cs = GetColStyle(_c1List.Col);
				if(cs == null) return;
                this._fontCombo.SelectedItem = cs.Font.Name;
				this.comboFontSize.Text = cs.Font.Size.ToString();
				this.btnBold.Checked = cs.Font.Bold;
				this.btnItalics.Checked = cs.Font.Italic;
				this.btnUnderline.Checked = cs.Font.Underline;

				this.btnLeftJust.Checked = (cs.HorizontalAlignment == AlignHorzEnum.Left);
				this.btnCenterJust.Checked = (cs.HorizontalAlignment == AlignHorzEnum.Center);
				this.btnRightJust.Checked = (cs.HorizontalAlignment == AlignHorzEnum.Right);

				this.btnTopJust.Checked = (cs.VerticalAlignment == AlignVertEnum.Top);
				this.btnVertCenterJust.Checked = (cs.VerticalAlignment == AlignVertEnum.Center);
				this.btnBottomJust.Checked = (cs.VerticalAlignment == AlignVertEnum.Bottom);
			}
		}

		/// <summary>
		/// Only a change to "Visible" is handled: making a column visible resyncs it, while hiding
		/// it moves the current column.
		/// </summary>
		private void propsDisplayColumns_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			// If visible property then change to currrent column.
			if (e.ChangedItem.Label == "Visible")
			{
				C1DisplayColumn dc = propsDisplayColumns.SelectedObject as C1DisplayColumn;
				if (dc != null && (bool) e.ChangedItem.Value)
				{
					SyncColumnControls(dc);

				}
				else
				{
					// change current column.
					int col = _c1List.Col;
					// find next visible col.
					int newcol = _c1List.FocusedSplit.nextColumn(col+1);

					if (newcol < 0)
						newcol = _c1List.FocusedSplit.PrevVisibleCol(col-1);
					
					if (newcol >= 0)
						_c1List.Col = newcol;

					SyncColumnControls();
				}
			}
		}

		// Horiz split button.
		private void btnInsHorzSplit_Click(object sender, System.EventArgs e)
		{
			// New splits are inserted at index 0 of the split grid.
			_c1List.InsertHorizontalSplit(0);
			
			SyncUIButtons();
		}

		private void btnInsVertSplit_Click(object sender, System.EventArgs e)
		{
			_c1List.InsertVerticalSplit(0);

			SyncUIButtons();
		}

		private void btnDelHorzSplit_Click(object sender, System.EventArgs e)
		{
			// Repeats the check behind the button's Enabled state and disables the button if it no
			// longer holds.
			if (_c1List.Splits.ColCount <= 1)
			{
				btnDelHorzSplit.Enabled = false;
				return;
			}

			Split split = _c1List.FocusedSplit;

			int I = -1;

			for (int i= 0; i < _c1List.Splits.RowCount; i++)
			{
				for (int j = 0; j < _c1List.Splits.ColCount; j++)
				{
					if (split == _c1List.Splits[i, j])
					{
						I = j;
						break;
					}
				}
			}

			if (I > -1)
			{
				_c1List.RemoveHorizontalSplit(I);

				RefreshAllUIControls();
			}
		}

		private void btnDelVertSplit_Click(object sender, System.EventArgs e)
		{
			if (_c1List.Splits.RowCount <= 1)
			{
				btnDelVertSplit.Enabled = false;
				return;
			}

			Split split = _c1List.FocusedSplit;

			int I = -1;

			for (int i= 0; i < _c1List.Splits.RowCount; i++)
			{
				for (int j = 0; j < _c1List.Splits.ColCount; j++)
				{
					if (split == _c1List.Splits[i, j])
					{
						I = i;
						break;
					}
				}
			}

			if (I > -1)
			{
				_c1List.RemoveVerticalSplit(I);

				RefreshAllUIControls();
			}
		}

		private void btnInsCol_Click(object sender, System.EventArgs e)
		{
			// The new column gets a localized caption and is made visible in every split, and then
			// the view sizes are recomputed.
			C1DataColumn dc = new C1DataColumn();

            dc.Caption = C1.Util.Localization.C1Localizer.GetString("Column New");
			
			_c1List.Columns.Add(dc);

			foreach (Split split in _c1List.Splits)
			{
				split.DisplayColumns[dc].Visible = true;
			}

			_c1List.m_views.OnSizeChanged();

			// The focused split's index of the new display column becomes Col, so the toolbar and
			// grids then show the new column.
			C1DisplayColumn dispCol = _c1List.FocusedSplit.DisplayColumns[dc];
			int index = _c1List.FocusedSplit.DisplayColumns.IndexOf(dispCol);
			_c1List.Col = index;
			RefreshAllUIControls();
		}

		private void btnDelCol_Click(object sender, System.EventArgs e)
		{
			// The column removed is the focused split's m_currentColumn; its data column is looked
			// up in Columns and removed only when found.
			C1DisplayColumn dc = _c1List.FocusedSplit.DisplayColumns[_c1List.FocusedSplit.m_currentColumn];

			int index = _c1List.Columns.IndexOf(dc.DataColumn);
			if (index > -1)
			{
				_c1List.Columns.RemoveAt(index);
			}
			
			// When columns remain, the split scrolls so its current column is visible.
			if (_c1List.Columns.Count > 0)
				_c1List.FocusedSplit.makeColumnVisible(_c1List.FocusedSplit.m_currentColumn);
			
			RefreshAllUIControls();
		}

		private void btnColHeaders_Click(object sender, System.EventArgs e)
		{
			_c1List.ColumnHeaders = !_c1List.ColumnHeaders;
			SyncUIButtons();
		}

		/// <summary>
		/// Applies the size typed or picked in comboFontSize to the current column's style and
		/// keeps its family and style bits.
		/// </summary>
		void ChangeFontSize()
		{
			if ( _c1List.Columns.Count > 0)
			{
				Style cs = GetColStyle(_c1List.Col);
				if(cs == null) return;

				System.Drawing.FontStyle fntstyle = cs.Font.Style;
				float sz = cs.Font.Size;
				try
				{
					// If the text does not parse, sz still holds the current size and the catch
					// writes it back, e.g. "abc" over a 9pt font gives "9" again.
					sz = (float) Convert.ToDouble(comboFontSize.Text);
					
					Font fnt = new Font(cs.Font.FontFamily, sz, fntstyle);
					cs.Font = fnt;
				}
				catch(Exception)
				{
					comboFontSize.Text = sz.ToString();
				}
			}
		}

		private void comboFontSize_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ChangeFontSize();
		}
		
		/// <summary>
		/// Wired to KeyUp in the Load handler, so every key release applies the text typed so far.
		/// </summary>
		private void comboFontSize_KeyPress(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			ChangeFontSize();
		}


        void _fontCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if ( _c1List.Columns.Count > 0)
			{
				Style cs = GetColStyle(_c1List.Col);
				if(cs == null) return;

				System.Drawing.FontStyle fntstyle = cs.Font.Style;
				// The new font keeps the current size and style bits and only the family changes
				// to the selected name.
				Font fnt = new Font(this._fontCombo.SelectedItem.ToString(), cs.Font.Size, fntstyle);
				cs.Font = fnt;
			}
		}

		void toggleFontStyle(System.Drawing.FontStyle newstyle)
		{
			// change font
			if ( _c1List.Columns.Count > 0)
			{
				Style cs = GetColStyle(_c1List.Col);
				if(cs == null) return;

				FontStyle fs = cs.Font.Style;
				// FontStyle is a flag set, so one bit is flipped and the others stay: Bold|Italic
				// with Bold gives Italic, and Italic with Bold gives Bold|Italic.
				if ((fs & newstyle) != 0)
				{
					// turn off
					fs = fs & ~newstyle;
				}
				else
				{
					// turn on
					fs = fs | newstyle;
				}

				cs.Font = new Font(cs.Font, fs);
				SyncUIButtons();
			}
		}

		private void btnBold_Click(object sender, System.EventArgs e)
		{
			toggleFontStyle(System.Drawing.FontStyle.Bold);
		}

		private void btnItalics_Click(object sender, System.EventArgs e)
		{
			toggleFontStyle(System.Drawing.FontStyle.Italic);
		}

		private void btnUnderline_Click(object sender, System.EventArgs e)
		{
			toggleFontStyle(System.Drawing.FontStyle.Underline);
		}
		
		void toggleHorizontalAlign(AlignHorzEnum align)
		{
			if (_c1List.Columns.Count > 0)
			{
				Style cs = GetColStyle(_c1List.Col);
				if(cs == null) return;

				// Clicking the active alignment sets General, which leaves all three horizontal
				// buttons unchecked after the resync.
				if (cs.HorizontalAlignment == align)
				{
					// toggle off
					cs.HorizontalAlignment = AlignHorzEnum.General;
				}
				else
				{
					// turn on
					cs.HorizontalAlignment = align;
				}

				SyncUIButtons();
			}
		}


		private void btnLeftJust_Click(object sender, System.EventArgs e)
		{
			toggleHorizontalAlign(AlignHorzEnum.Left);
		}

		private void btnCenterJust_Click(object sender, System.EventArgs e)
		{
			toggleHorizontalAlign(AlignHorzEnum.Center);
		}

		private void btnRightJust_Click(object sender, System.EventArgs e)
		{
			toggleHorizontalAlign(AlignHorzEnum.Right);
		}

		void toggleVerticalAlign(AlignVertEnum align)
		{
			if (_c1List.Columns.Count > 0)
			{
				Style cs = GetColStyle(_c1List.Col);
				if(cs == null) return;

				// Clicking the active vertical alignment returns with no change, so one of the
				// three vertical buttons stays checked.
				if (cs.VerticalAlignment == align)
				{
					// toggle off
					return;
				}
				else
				{
					// turn on
					cs.VerticalAlignment = align;
				}

				SyncUIButtons();
			}
		}

		private void btnTopJust_Click(object sender, System.EventArgs e)
		{
			toggleVerticalAlign(AlignVertEnum.Top);
		}

		private void btnVertCenterJust_Click(object sender, System.EventArgs e)
		{
			toggleVerticalAlign(AlignVertEnum.Center);
		}

		private void btnBottomJust_Click(object sender, System.EventArgs e)
		{
			toggleVerticalAlign(AlignVertEnum.Bottom);
		}

		/// <summary>
		/// Copies the current column's width to every display column of the focused split.
		/// </summary>
		private void btnColSameSize_Click(object sender, System.EventArgs e)
		{
			if (_c1List.FocusedSplit.DisplayColumns.Count <= 0)
				return;

			// make all cols the same width
			int col = _c1List.Col;
			int w = _c1List.FocusedSplit.DisplayColumns[col].Width;

			foreach(C1DisplayColumn dc in _c1List.FocusedSplit.DisplayColumns)
			{
				dc.Width = w;
			}
		}

		private void btnColWider_Click(object sender, System.EventArgs e)
		{
			if (_c1List.FocusedSplit.DisplayColumns.Count <= 0)
				return;

			int col = _c1List.Col;

			C1DisplayColumn dc = (C1DisplayColumn) _c1List.FocusedSplit.DisplayColumns[col];

			// Each click changes the width by one unit; btnColSmaller_Click below does the same
			// downwards.
			dc.Width = dc.Width+1;
		}

		private void btnColSmaller_Click(object sender, System.EventArgs e)
		{
			if (_c1List.FocusedSplit.DisplayColumns.Count <= 0)
				return;

			int col = _c1List.Col;

			C1DisplayColumn dc = (C1DisplayColumn) _c1List.FocusedSplit.DisplayColumns[col];

			dc.Width = dc.Width-1;
		}

		private void comboColumns_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Combo items are the columns' ToString text, and that text is used as a key into the
			// focused split's display columns.
			string key = (string) comboColumns.SelectedItem;

			C1DisplayColumn dc = _c1List.FocusedSplit.DisplayColumns[key];
			if (dc != null)
			{
				int index = _c1List.FocusedSplit.DisplayColumns.IndexOf(dc);
				// The focused split's current column is moved to the chosen one before the grids
				// resync, and focus returns to the preview.
				_c1List.FocusedSplit.setCurrentColumn(index);

				SyncColumnControls(dc);
				_c1List.Focus();
			}
		}
		
		private void GridColumnEditorForm2_Load(object sender, System.EventArgs e)
		{
			_c1List.Focus();

            // attach our own event handlers
            _fontCombo.SelectedIndexChanged += new System.EventHandler(_fontCombo_SelectedIndexChanged);
            this.comboFontSize.KeyUp += new System.Windows.Forms.KeyEventHandler(comboFontSize_KeyPress);
            this.comboFontSize.SelectedIndexChanged += new EventHandler(comboFontSize_SelectedIndexChanged);
			
			this.pickerBack.ColorChanged += new EventHandler(_OnBackColorChanged);
			this.pickerFore.ColorChanged += new EventHandler(_OnForeColorChanged);
		}

		private void GridColumnEditorForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
            // Detaches the picker handlers added in the Load handler.
            this.pickerBack.ColorChanged -= new EventHandler(_OnBackColorChanged);
			this.pickerFore.ColorChanged -= new EventHandler(_OnForeColorChanged);
        }

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Painting of the caller's list is locked during the copy and released by the call
			// with IntPtr.Zero at the end.
			C1.Util.Win.Win32.LockWindowUpdate(_c1ListUser.Handle);
			_c1ListUser.DataView = _c1List.DataView;

			// Copy display/normal columns.
			_c1ListUser.m_loadingLayout = true;
			// The caller's child controls are cleared before its layout is reloaded.
			_c1ListUser.Controls.Clear();

			// Mirrors init in reverse: the preview saves its images, and the caller receives a
			// clone of them and then the preview's property bag.
			_c1List.saveImages();
			_c1ListUser.m_propImages = _c1List.m_propImages.Clone();
			_c1ListUser.PropBag = _c1List.PropBag;

			foreach (C1.Win.C1List.C1DataColumn dc in _c1ListUser.m_gridColumns)
				dc.Attach(_c1ListUser);

			// Column selection and footers come from the values saved in init, not from the
			// preview, where init forced them.
			_c1ListUser.AllowColSelect = _allowColSel;
			_c1ListUser.ColumnHeaders = _c1List.ColumnHeaders;
			_c1ListUser.ColumnFooters = _showColFooter;
			_c1ListUser.m_loadingLayout = false;

			// copy rows.
			_c1ListUser.ItemHeight = _c1List.ItemHeight;

			if (!_c1ListUser.IsDesignMode())
			{
				// If bound, then re-bind data. else create two blank rows for design time.
				_c1ListUser.rebindData(true);
			}
			else
			{
				_c1ListUser.m_views.InitializeRows(2);
			}


			// Restore original environment.

			_c1ListUser.Width = _oldWidth;
			_c1ListUser.m_views.ComputeViewSize(_c1List.m_dataRect, _c1ListUser.m_dataRect);
			_c1ListUser._computeViewSize();

			_c1ListUser.SpringMode = _spring;
			// The spring column ratio is recalculated only when spring mode was on when the dialog
			// opened.
			if (_spring)
			{
				_c1ListUser.m_views.CalcSpringColumnRatio();
			}
			
			C1.Util.Win.Win32.LockWindowUpdate(IntPtr.Zero);
		}
		

		private void c1List_ColSelected(object sender, ColEventArgs e)
		{
			// Only the first selected column is shown, and only when it is found in the focused
			// split.
			if (_c1List.SelectedCols.Count > 0)
			{
				C1DataColumn dc = _c1List.SelectedCols[0];
				int col = _c1List.FocusedSplit.DisplayColumns.IndexOf(dc);

				if (col >= 0)
				{
					SyncColumnControls(_c1List.FocusedSplit.DisplayColumns[col]);
				}
			}
		}
		
		private void _c1List_SplitChange(object sender, EventArgs e)
		{
			// Keeps the split grid on whichever split now has focus.
			this.propsSplit.SelectedObject = _c1List.FocusedSplit;
		}

		private void _c1List_SplitRemoved(object sender, EventArgs e)
		{
			SyncUIButtons();
		}

		private void btnSaveLayout_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog fileDlg = new SaveFileDialog();
			fileDlg.Filter = C1.Util.Localization.C1Localizer.GetString("layout files (*.xml)|*.xml|All files (*.*)|*.*");
			fileDlg.RestoreDirectory = true;
			if (fileDlg.ShowDialog() == DialogResult.OK)
			{
				// The true argument is passed through to SaveLayout together with the chosen file
				// name.
				_c1List.SaveLayout(fileDlg.FileName, true);
			}
		}

		private void btnLoadLayout_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog fileDlg = new OpenFileDialog();
			fileDlg.Filter = C1.Util.Localization.C1Localizer.GetString("layout files (*.xml)|*.xml|All files (*.*)|*.*");
			fileDlg.RestoreDirectory = true;
			fileDlg.ValidateNames = true;
			if (fileDlg.ShowDialog() == DialogResult.OK)
			{
				_c1List.LoadLayout(fileDlg.FileName);
			}
		}

		private void toolStripContainer1_TopToolStripPanel_Click(object sender, System.EventArgs e)
		{
		}

		private void btnBackColor_Click(object sender, System.EventArgs e)
		{
			// Tag is set only by SyncColor, so the click does nothing until a colour has been
			// stored.
			if(btnBackColor.Tag != null)
				ChangeColor((Color)btnBackColor.Tag, true);
		}

		private void btnForeColor_Click(object sender, System.EventArgs e)
		{
			if(btnForeColor.Tag != null)
				ChangeColor((Color)btnForeColor.Tag, false);
		}
		
		/// <summary>
		/// Returns null when there is no focused split or col is out of range; with 3 display
		/// columns, col 3 gives null.
		/// </summary>
		Style GetColStyle(int col)
		{
			if (_c1List.FocusedSplit == null) return null;
			
			if (col < 0 || col >= _c1List.FocusedSplit.DisplayColumns.Count)
				return null;

			// btnHeader's checked state picks HeadingStyle; otherwise the column's cell Style is
			// used.
			bool header = btnHeader.Checked;
			if (!header)
			{
				return _c1List.FocusedSplit.DisplayColumns[col].Style;
			}
			else
			{
				return _c1List.FocusedSplit.DisplayColumns[col].HeadingStyle;
			}
		}

		void ChangeColor(Color color, bool back)
		{
			// The colour goes to the style picked by GetColStyle and is skipped when no such style
			// exists.
			Style cs = GetColStyle(_c1List.Col);
			if(cs == null) return;

			if(back)
			{
				cs.BackColor = color;
			}
			else
			{
				cs.ForeColor = color;
			}
		}

		private void btnHeader_CheckStateChanged(object sender, System.EventArgs e)
		{
			// The button shows the header image when checked, and the toolbar is resynced because
			// the target style has changed.
			if (btnHeader.Checked)
			{
				btnHeader.Image = btnHeader2.Image;
			}
			else
			{
				btnHeader.Image = btnHeader1.Image;
			}

			SyncUIButtons();
		}

		private void propsDataColumns_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// If caption changed then re-sync columns combo list.
			if (e.ChangedItem.Label == "Caption")
			{
				SyncColumnControls();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridColumnEditorForm2));
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.btnLoadLayout = new System.Windows.Forms.ToolStripButton();
			this.btnSaveLayout = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.btnInsHorzSplit = new System.Windows.Forms.ToolStripButton();
			this.btnInsVertSplit = new System.Windows.Forms.ToolStripButton();
			this.btnDelHorzSplit = new System.Windows.Forms.ToolStripButton();
			this.btnDelVertSplit = new System.Windows.Forms.ToolStripButton();
			this.btnColHeaders = new System.Windows.Forms.ToolStripButton();
			this.toolStrip2 = new System.Windows.Forms.ToolStrip();
			this.comboColumns = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.btnInsCol = new System.Windows.Forms.ToolStripButton();
			this.btnDelCol = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.btnColSameSize = new System.Windows.Forms.ToolStripButton();
			this.btnColWider = new System.Windows.Forms.ToolStripButton();
			this.btnColSmaller = new System.Windows.Forms.ToolStripButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.propsSplit = new System.Windows.Forms.PropertyGrid();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.propsDataColumns = new System.Windows.Forms.PropertyGrid();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.propsDisplayColumns = new System.Windows.Forms.PropertyGrid();
			this._c1List = new C1.Win.C1List.C1List();
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.toolStripFont = new System.Windows.Forms.ToolStrip();
			this.comboFontSize = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.btnBold = new System.Windows.Forms.ToolStripButton();
			this.btnItalics = new System.Windows.Forms.ToolStripButton();
			this.btnUnderline = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.btnLeftJust = new System.Windows.Forms.ToolStripButton();
			this.btnCenterJust = new System.Windows.Forms.ToolStripButton();
			this.btnRightJust = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.btnTopJust = new System.Windows.Forms.ToolStripButton();
			this.btnVertCenterJust = new System.Windows.Forms.ToolStripButton();
			this.btnBottomJust = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.btnBackColor = new System.Windows.Forms.ToolStripButton();
			this.btnForeColor = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this.btnHeader = new System.Windows.Forms.ToolStripButton();
			this.btnHeader1 = new System.Windows.Forms.ToolStripButton();
			this.btnHeader2 = new System.Windows.Forms.ToolStripButton();
			this.toolStrip1.SuspendLayout();
			this.toolStrip2.SuspendLayout();
			this.panel1.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.tabPage4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._c1List)).BeginInit();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.toolStripFont.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.btnLoadLayout,
				this.btnSaveLayout,
				this.toolStripSeparator6,
				this.btnInsHorzSplit,
				this.btnInsVertSplit,
				this.btnDelHorzSplit,
				this.btnDelVertSplit,
				this.btnColHeaders});
			this.toolStrip1.Location = new System.Drawing.Point(3, 50);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(179, 25);
			this.toolStrip1.TabIndex = 0;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// btnLoadLayout
			// 
			this.btnLoadLayout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnLoadLayout.Image = ((System.Drawing.Image)(resources.GetObject("btnLoadLayout.Image")));
			this.btnLoadLayout.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnLoadLayout.Name = "btnLoadLayout";
			this.btnLoadLayout.Size = new System.Drawing.Size(23, 22);
			this.btnLoadLayout.Text = "toolStripButton2";
			this.btnLoadLayout.ToolTipText = "Load Layout";
			this.btnLoadLayout.Click += new System.EventHandler(this.btnLoadLayout_Click);
			// 
			// btnSaveLayout
			// 
			this.btnSaveLayout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnSaveLayout.Image = ((System.Drawing.Image)(resources.GetObject("btnSaveLayout.Image")));
			this.btnSaveLayout.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnSaveLayout.Name = "btnSaveLayout";
			this.btnSaveLayout.Size = new System.Drawing.Size(23, 22);
			this.btnSaveLayout.Text = "toolStripButton1";
			this.btnSaveLayout.ToolTipText = "Save Layout";
			this.btnSaveLayout.Click += new System.EventHandler(this.btnSaveLayout_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
			// 
			// btnInsHorzSplit
			// 
			this.btnInsHorzSplit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnInsHorzSplit.Image = ((System.Drawing.Image)(resources.GetObject("btnInsHorzSplit.Image")));
			this.btnInsHorzSplit.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnInsHorzSplit.Name = "btnInsHorzSplit";
			this.btnInsHorzSplit.Size = new System.Drawing.Size(23, 22);
			this.btnInsHorzSplit.Text = "toolStripButton3";
			this.btnInsHorzSplit.ToolTipText = "Insert Horizontal Split";
			this.btnInsHorzSplit.Click += new System.EventHandler(this.btnInsHorzSplit_Click);
			// 
			// btnInsVertSplit
			// 
			this.btnInsVertSplit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnInsVertSplit.Image = ((System.Drawing.Image)(resources.GetObject("btnInsVertSplit.Image")));
			this.btnInsVertSplit.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnInsVertSplit.Name = "btnInsVertSplit";
			this.btnInsVertSplit.Size = new System.Drawing.Size(23, 22);
			this.btnInsVertSplit.Text = "toolStripButton4";
			this.btnInsVertSplit.ToolTipText = "Insert Vertical Split";
			this.btnInsVertSplit.Click += new System.EventHandler(this.btnInsVertSplit_Click);
			// 
			// btnDelHorzSplit
			// 
			this.btnDelHorzSplit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnDelHorzSplit.Image = ((System.Drawing.Image)(resources.GetObject("btnDelHorzSplit.Image")));
			this.btnDelHorzSplit.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnDelHorzSplit.Name = "btnDelHorzSplit";
			this.btnDelHorzSplit.Size = new System.Drawing.Size(23, 22);
			this.btnDelHorzSplit.Text = "toolStripButton5";
			this.btnDelHorzSplit.ToolTipText = "Delete Horizontal Split";
			this.btnDelHorzSplit.Click += new System.EventHandler(this.btnDelHorzSplit_Click);
			// 
			// btnDelVertSplit
			// 
			this.btnDelVertSplit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnDelVertSplit.Image = ((System.Drawing.Image)(resources.GetObject("btnDelVertSplit.Image")));
			this.btnDelVertSplit.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnDelVertSplit.Name = "btnDelVertSplit";
			this.btnDelVertSplit.Size = new System.Drawing.Size(23, 22);
			this.btnDelVertSplit.Text = "toolStripButton6";
			this.btnDelVertSplit.ToolTipText = "Delete Vertical Split";
			this.btnDelVertSplit.Click += new System.EventHandler(this.btnDelVertSplit_Click);
			// 
			// btnColHeaders
			// 
			this.btnColHeaders.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnColHeaders.Image = ((System.Drawing.Image)(resources.GetObject("btnColHeaders.Image")));
			this.btnColHeaders.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnColHeaders.Name = "btnColHeaders";
			this.btnColHeaders.Size = new System.Drawing.Size(23, 22);
			this.btnColHeaders.Text = "toolStripButton1";
			this.btnColHeaders.ToolTipText = "Column Headers";
			this.btnColHeaders.Click += new System.EventHandler(this.btnColHeaders_Click);
			// 
			// toolStrip2
			// 
			this.toolStrip2.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.comboColumns,
				this.toolStripSeparator4,
				this.btnInsCol,
				this.btnDelCol,
				this.toolStripSeparator5,
				this.btnColSameSize,
				this.btnColWider,
				this.btnColSmaller});
			this.toolStrip2.Location = new System.Drawing.Point(3, 25);
			this.toolStrip2.Name = "toolStrip2";
			this.toolStrip2.Size = new System.Drawing.Size(262, 25);
			this.toolStrip2.TabIndex = 1;
			this.toolStrip2.Text = "toolStrip2";
			// 
			// comboColumns
			// 
			this.comboColumns.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboColumns.Name = "comboColumns";
			this.comboColumns.Size = new System.Drawing.Size(121, 25);
			this.comboColumns.SelectedIndexChanged += new System.EventHandler(this.comboColumns_SelectedIndexChanged);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
			// 
			// btnInsCol
			// 
			this.btnInsCol.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnInsCol.Image = ((System.Drawing.Image)(resources.GetObject("btnInsCol.Image")));
			this.btnInsCol.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnInsCol.Name = "btnInsCol";
			this.btnInsCol.Size = new System.Drawing.Size(23, 22);
			this.btnInsCol.Text = "Insert Column";
			this.btnInsCol.Click += new System.EventHandler(this.btnInsCol_Click);
			// 
			// btnDelCol
			// 
			this.btnDelCol.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnDelCol.Image = ((System.Drawing.Image)(resources.GetObject("btnDelCol.Image")));
			this.btnDelCol.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnDelCol.Name = "btnDelCol";
			this.btnDelCol.Size = new System.Drawing.Size(23, 22);
			this.btnDelCol.Text = "Remove Column";
			this.btnDelCol.Click += new System.EventHandler(this.btnDelCol_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
			// 
			// btnColSameSize
			// 
			this.btnColSameSize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnColSameSize.Image = ((System.Drawing.Image)(resources.GetObject("btnColSameSize.Image")));
			this.btnColSameSize.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnColSameSize.Name = "btnColSameSize";
			this.btnColSameSize.Size = new System.Drawing.Size(23, 22);
			this.btnColSameSize.Text = "toolStripButton2";
			this.btnColSameSize.ToolTipText = "Make all columns same width";
			this.btnColSameSize.Click += new System.EventHandler(this.btnColSameSize_Click);
			// 
			// btnColWider
			// 
			this.btnColWider.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnColWider.Image = ((System.Drawing.Image)(resources.GetObject("btnColWider.Image")));
			this.btnColWider.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnColWider.Name = "btnColWider";
			this.btnColWider.Size = new System.Drawing.Size(23, 22);
			this.btnColWider.Text = "toolStripButton3";
			this.btnColWider.ToolTipText = "Increase column width";
			this.btnColWider.Click += new System.EventHandler(this.btnColWider_Click);
			// 
			// btnColSmaller
			// 
			this.btnColSmaller.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnColSmaller.Image = ((System.Drawing.Image)(resources.GetObject("btnColSmaller.Image")));
			this.btnColSmaller.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnColSmaller.Name = "btnColSmaller";
			this.btnColSmaller.Size = new System.Drawing.Size(23, 22);
			this.btnColSmaller.Text = "toolStripButton4";
			this.btnColSmaller.ToolTipText = "Decrease column width";
			this.btnColSmaller.Click += new System.EventHandler(this.btnColSmaller_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.btnCancel);
			this.panel1.Controls.Add(this.btnOK);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 436);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(790, 53);
			this.panel1.TabIndex = 2;
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(703, 18);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(622, 18);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.tabControl1);
			this.splitContainer1.Panel2.Controls.Add(this._c1List);
			this.splitContainer1.Size = new System.Drawing.Size(790, 436);
			this.splitContainer1.SplitterDistance = 244;
			this.splitContainer1.TabIndex = 0;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage3);
			this.tabControl1.Controls.Add(this.tabPage4);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(244, 436);
			this.tabControl1.TabIndex = 0;
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.propsSplit);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(236, 410);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Split";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// propsSplit
			// 
			this.propsSplit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propsSplit.Location = new System.Drawing.Point(3, 3);
			this.propsSplit.Name = "propsSplit";
			this.propsSplit.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.propsSplit.Size = new System.Drawing.Size(230, 404);
			this.propsSplit.TabIndex = 0;
			this.propsSplit.ToolbarVisible = false;
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.propsDataColumns);
			this.tabPage3.Location = new System.Drawing.Point(4, 22);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(236, 410);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "Column";
			this.tabPage3.UseVisualStyleBackColor = true;
			// 
			// propsDataColumns
			// 
			this.propsDataColumns.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propsDataColumns.Location = new System.Drawing.Point(0, 0);
			this.propsDataColumns.Name = "propsDataColumns";
			this.propsDataColumns.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.propsDataColumns.Size = new System.Drawing.Size(236, 410);
			this.propsDataColumns.TabIndex = 0;
			this.propsDataColumns.ToolbarVisible = false;
			this.propsDataColumns.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propsDataColumns_PropertyValueChanged);
			// 
			// tabPage4
			// 
			this.tabPage4.Controls.Add(this.propsDisplayColumns);
			this.tabPage4.Location = new System.Drawing.Point(4, 22);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.Size = new System.Drawing.Size(236, 410);
			this.tabPage4.TabIndex = 3;
			this.tabPage4.Text = "Display Column";
			this.tabPage4.UseVisualStyleBackColor = true;
			// 
			// propsDisplayColumns
			// 
			this.propsDisplayColumns.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propsDisplayColumns.Location = new System.Drawing.Point(0, 0);
			this.propsDisplayColumns.Name = "propsDisplayColumns";
			this.propsDisplayColumns.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.propsDisplayColumns.Size = new System.Drawing.Size(236, 410);
			this.propsDisplayColumns.TabIndex = 0;
			this.propsDisplayColumns.ToolbarVisible = false;
			this.propsDisplayColumns.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propsDisplayColumns_PropertyValueChanged);
			// 
			// _c1List
			// 
			this._c1List.AddItemSeparator = ';';
			this._c1List.CaptionHeight = 17;
			this._c1List.ColumnCaptionHeight = 17;
			this._c1List.ColumnFooterHeight = 17;
			this._c1List.DeadAreaBackColor = System.Drawing.SystemColors.ControlDark;
			this._c1List.Dock = System.Windows.Forms.DockStyle.Fill;
			this._c1List.Images.Add(((System.Drawing.Image)(resources.GetObject("_c1List.Images"))));
			this._c1List.ItemHeight = 15;
			this._c1List.Location = new System.Drawing.Point(0, 0);
			this._c1List.MatchEntryTimeout = ((long)(2000));
			this._c1List.Name = "_c1List";
			this._c1List.RowSubDividerColor = System.Drawing.Color.DarkGray;
			this._c1List.Size = new System.Drawing.Size(542, 436);
			this._c1List.TabIndex = 0;
			this._c1List.Text = "c1List";
			this._c1List.ColSelected += new C1.Win.C1List.ColEventHandler(this.c1List_ColSelected);
			this._c1List.SplitChange += new System.EventHandler(this._c1List_SplitChange);
			this._c1List.SplitRemoved += new System.EventHandler(this._c1List_SplitRemoved);
			this._c1List.PropBag = resources.GetString("_c1List.PropBag");
			// 
			// toolStripContainer1
			// 
			this.toolStripContainer1.BottomToolStripPanelVisible = false;
			// 
			// toolStripContainer1.ContentPanel
			// 
			this.toolStripContainer1.ContentPanel.AutoScroll = true;
			this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainer1);
			this.toolStripContainer1.ContentPanel.Controls.Add(this.panel1);
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(790, 489);
			this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer1.LeftToolStripPanelVisible = false;
			this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.RightToolStripPanelVisible = false;
			this.toolStripContainer1.Size = new System.Drawing.Size(790, 564);
			this.toolStripContainer1.TabIndex = 4;
			this.toolStripContainer1.Text = "toolStripContainer1";
			// 
			// toolStripContainer1.TopToolStripPanel
			// 
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripFont);
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip2);
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
			this.toolStripContainer1.TopToolStripPanel.Click += new System.EventHandler(this.toolStripContainer1_TopToolStripPanel_Click);
			// 
			// toolStripFont
			// 
			this.toolStripFont.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStripFont.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.comboFontSize,
				this.toolStripSeparator1,
				this.btnBold,
				this.btnItalics,
				this.btnUnderline,
				this.toolStripSeparator2,
				this.btnLeftJust,
				this.btnCenterJust,
				this.btnRightJust,
				this.toolStripSeparator3,
				this.btnTopJust,
				this.btnVertCenterJust,
				this.btnBottomJust,
				this.toolStripSeparator7,
				this.btnBackColor,
				this.btnForeColor,
				this.toolStripSeparator8,
				this.btnHeader,
				this.btnHeader1,
				this.btnHeader2});
			this.toolStripFont.Location = new System.Drawing.Point(3, 0);
			this.toolStripFont.Name = "toolStripFont";
			this.toolStripFont.Size = new System.Drawing.Size(370, 25);
			this.toolStripFont.TabIndex = 2;
			// 
			// comboFontSize
			// 
			this.comboFontSize.AutoSize = false;
			this.comboFontSize.Items.AddRange(new object[] {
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
			this.comboFontSize.Name = "comboFontSize";
			this.comboFontSize.Size = new System.Drawing.Size(50, 23);
			this.comboFontSize.ToolTipText = "Font Size";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// btnBold
			// 
			this.btnBold.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnBold.Image = ((System.Drawing.Image)(resources.GetObject("btnBold.Image")));
			this.btnBold.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnBold.Name = "btnBold";
			this.btnBold.Size = new System.Drawing.Size(23, 22);
			this.btnBold.Text = "toolStripButton1";
			this.btnBold.ToolTipText = "Bold";
			this.btnBold.Click += new System.EventHandler(this.btnBold_Click);
			// 
			// btnItalics
			// 
			this.btnItalics.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnItalics.Image = ((System.Drawing.Image)(resources.GetObject("btnItalics.Image")));
			this.btnItalics.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnItalics.Name = "btnItalics";
			this.btnItalics.Size = new System.Drawing.Size(23, 22);
			this.btnItalics.Text = "toolStripButton2";
			this.btnItalics.ToolTipText = "Italic";
			this.btnItalics.Click += new System.EventHandler(this.btnItalics_Click);
			// 
			// btnUnderline
			// 
			this.btnUnderline.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnUnderline.Image = ((System.Drawing.Image)(resources.GetObject("btnUnderline.Image")));
			this.btnUnderline.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnUnderline.Name = "btnUnderline";
			this.btnUnderline.Size = new System.Drawing.Size(23, 22);
			this.btnUnderline.Text = "toolStripButton3";
			this.btnUnderline.ToolTipText = "Underline";
			this.btnUnderline.Click += new System.EventHandler(this.btnUnderline_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// btnLeftJust
			// 
			this.btnLeftJust.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnLeftJust.Image = ((System.Drawing.Image)(resources.GetObject("btnLeftJust.Image")));
			this.btnLeftJust.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnLeftJust.Name = "btnLeftJust";
			this.btnLeftJust.Size = new System.Drawing.Size(23, 22);
			this.btnLeftJust.Text = "toolStripButton4";
			this.btnLeftJust.ToolTipText = "Align Left";
			this.btnLeftJust.Click += new System.EventHandler(this.btnLeftJust_Click);
			// 
			// btnCenterJust
			// 
			this.btnCenterJust.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnCenterJust.Image = ((System.Drawing.Image)(resources.GetObject("btnCenterJust.Image")));
			this.btnCenterJust.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnCenterJust.Name = "btnCenterJust";
			this.btnCenterJust.Size = new System.Drawing.Size(23, 22);
			this.btnCenterJust.Text = "toolStripButton5";
			this.btnCenterJust.ToolTipText = "Center";
			this.btnCenterJust.Click += new System.EventHandler(this.btnCenterJust_Click);
			// 
			// btnRightJust
			// 
			this.btnRightJust.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnRightJust.Image = ((System.Drawing.Image)(resources.GetObject("btnRightJust.Image")));
			this.btnRightJust.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnRightJust.Name = "btnRightJust";
			this.btnRightJust.Size = new System.Drawing.Size(23, 22);
			this.btnRightJust.Text = "toolStripButton6";
			this.btnRightJust.ToolTipText = "Align Right";
			this.btnRightJust.Click += new System.EventHandler(this.btnRightJust_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			// 
			// btnTopJust
			// 
			this.btnTopJust.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnTopJust.Image = ((System.Drawing.Image)(resources.GetObject("btnTopJust.Image")));
			this.btnTopJust.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnTopJust.Name = "btnTopJust";
			this.btnTopJust.Size = new System.Drawing.Size(23, 22);
			this.btnTopJust.Text = "toolStripButton7";
			this.btnTopJust.ToolTipText = "Align Top";
			this.btnTopJust.Click += new System.EventHandler(this.btnTopJust_Click);
			// 
			// btnVertCenterJust
			// 
			this.btnVertCenterJust.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnVertCenterJust.Image = ((System.Drawing.Image)(resources.GetObject("btnVertCenterJust.Image")));
			this.btnVertCenterJust.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnVertCenterJust.Name = "btnVertCenterJust";
			this.btnVertCenterJust.Size = new System.Drawing.Size(23, 22);
			this.btnVertCenterJust.Text = "toolStripButton8";
			this.btnVertCenterJust.ToolTipText = "Center";
			this.btnVertCenterJust.Click += new System.EventHandler(this.btnVertCenterJust_Click);
			// 
			// btnBottomJust
			// 
			this.btnBottomJust.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnBottomJust.Image = ((System.Drawing.Image)(resources.GetObject("btnBottomJust.Image")));
			this.btnBottomJust.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnBottomJust.Name = "btnBottomJust";
			this.btnBottomJust.Size = new System.Drawing.Size(23, 22);
			this.btnBottomJust.Text = "toolStripButton9";
			this.btnBottomJust.ToolTipText = "Align Bottom";
			this.btnBottomJust.Click += new System.EventHandler(this.btnBottomJust_Click);
			// 
			// toolStripSeparator7
			// 
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
			// 
			// btnBackColor
			// 
			this.btnBackColor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnBackColor.Image = C1.Win.C1List.Properties.Resources.backcolor;
			this.btnBackColor.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnBackColor.Name = "btnBackColor";
			this.btnBackColor.Size = new System.Drawing.Size(23, 22);
			this.btnBackColor.Text = "toolStripButton1";
			this.btnBackColor.ToolTipText = "Set background color";
			this.btnBackColor.Click += new System.EventHandler(this.btnBackColor_Click);
			// 
			// btnForeColor
			// 
			this.btnForeColor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnForeColor.Image = C1.Win.C1List.Properties.Resources.forecolor;
			this.btnForeColor.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnForeColor.Name = "btnForeColor";
			this.btnForeColor.Size = new System.Drawing.Size(23, 22);
			this.btnForeColor.Text = "toolStripButton1";
			this.btnForeColor.ToolTipText = "Set foreground color";
			this.btnForeColor.Click += new System.EventHandler(this.btnForeColor_Click);
			// 
			// toolStripSeparator8
			// 
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
			// 
			// btnHeader
			// 
			this.btnHeader.CheckOnClick = true;
			this.btnHeader.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnHeader.Image = C1.Win.C1List.Properties.Resources.applydata;
			this.btnHeader.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnHeader.Name = "btnHeader";
			this.btnHeader.Size = new System.Drawing.Size(23, 22);
			this.btnHeader.Text = "toolStripButton1";
			this.btnHeader.ToolTipText = "Apply to header when checked";
			this.btnHeader.CheckStateChanged += new System.EventHandler(this.btnHeader_CheckStateChanged);
			// 
			// btnHeader1
			// 
			this.btnHeader1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnHeader1.Image = C1.Win.C1List.Properties.Resources.applydata;
			this.btnHeader1.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnHeader1.Name = "btnHeader1";
			this.btnHeader1.Size = new System.Drawing.Size(23, 22);
			this.btnHeader1.Text = "toolStripButton1";
			this.btnHeader1.Visible = false;
			// 
			// btnHeader2
			// 
			this.btnHeader2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnHeader2.Image = C1.Win.C1List.Properties.Resources.applyheader;
			this.btnHeader2.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnHeader2.Name = "btnHeader2";
			this.btnHeader2.Size = new System.Drawing.Size(23, 22);
			this.btnHeader2.Visible = false;
			// 
			// GridColumnEditorForm2
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(790, 564);
			this.Controls.Add(this.toolStripContainer1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "GridColumnEditorForm2";
			this.ShowInTaskbar = false;
			this.Text = "C1List Designer";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.GridColumnEditorForm_Closing);
			this.Load += new System.EventHandler(this.GridColumnEditorForm2_Load);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.toolStrip2.ResumeLayout(false);
			this.toolStrip2.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.tabPage4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._c1List)).EndInit();
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.toolStripFont.ResumeLayout(false);
			this.toolStripFont.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
