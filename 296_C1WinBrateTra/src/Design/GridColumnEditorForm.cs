/*
 * Lets the user edit the column layout of a grid (_flexUser) through a preview grid (_flex), with
 * a property grid and toolbars. The constructor adds a font name combo and two color pickers to
 * the toolbar. Load makes each grid the other's DataSource, saves the settings that Undo and
 * Closing restore, and then hooks the editing handlers. UpdateSelection stores the selected column
 * range in _col1, _col2 and _cnt, and every toolbar action reads those fields. Toolbar clicks run
 * HandleButton with _freezeUpdate set, then refresh once. Style edits read each column's display
 * style and write its new style, using the fixed or the scrollable variant according to
 * _btnToggleFixedScrollable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Design.Util;

namespace C1.Win.BrateTra.Design
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal partial class GridColumnEditorForm : Form
    {
        #region Constructors
        public GridColumnEditorForm()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it localizes the texts of controls that must
            // already exist.
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, typeof(GridColumnEditorForm));
        }

        /// <summary>
        /// Chains to the default constructor so the designer controls exist before the toolbar is
        /// extended; the grid passed in is only stored here and is bound in Load.
        /// </summary>
        public GridColumnEditorForm(BrateTraBase flex)
            : this()
        {
            ShowInTaskbar = false;
            // Dragging a column reorders columns, so the combo is rebuilt (reset true) to keep
            // each item index equal to its column index.
            _flex.AfterDragColumn += (s, e) =>
                {
                    SyncColumnCombo(true);
                };
            
            // complete UI
            var cfn = new ToolStripFontComboBox();
            _comboFontName = cfn.ComboBox;
            // Index 0 puts the font name combo ahead of the designer's font size combo.
            toolStripText.Items.Insert(0, cfn);
            _pickerBack = new ToolStripColorPickerDropDownButton();
            _pickerFore = new ToolStripColorPickerDropDownButton();
            // Each picker goes right after its matching button; the index is looked up again for
            // the second picker because the first insert shifts later items.
            var i = toolStripText.Items.IndexOf(_btnBackColor);
            toolStripText.Items.Insert(i + 1, _pickerBack);
            i = toolStripText.Items.IndexOf(_btnForeColor);
            toolStripText.Items.Insert(i + 1, _pickerFore);
            // Both pickers start from the preview's Normal style colors; SyncColor paints each
            // swatch and stores the color in the button Tag, which HandleButton requires to be
            // non-null before applying a color.
            var ncolorBack = _flex.Styles.Normal.BackColor;
            var ncolorFore = _flex.Styles.Normal.ForeColor;
            _pickerBack.Color = ncolorBack;
            _pickerFore.Color = ncolorFore;
            SyncColor(ncolorBack, true);
            SyncColor(ncolorFore, false);

            // The brush is static, so one instance is shared by all forms; alpha 40 makes a faint
            // highlight tint that OwnerDrawCell lays over the selected header cells.
            if (_brush == null)
            {
                _brush = new SolidBrush(Color.FromArgb(40,SystemColors.Highlight));
            }
            _flexUser = flex;
        }

        private static Brush _brush;
        private BrateTraBase _flexUser;
        /// <summary>
        /// Inclusive selected column range and its size; _cnt is 0 when either end is negative.
        /// Only UpdateSelection sets these fields.
        /// </summary>
        private int _col1, _col2, _cnt;
        /// <summary>
        /// True while HandleButton runs, so SelChange events raised by inserts, removes or Col
        /// assignments do not refresh the UI from a half-finished state.
        /// </summary>
        private bool _freezeUpdate;
        /// <summary>
        /// Snapshot taken in Load; Undo restores the columns from it and Closing restores the row
        /// and flag values.
        /// </summary>
        private string _originalInfo;
        private int _originalCount, _originalFixed, _originalFrozen;
        private int _originalRowCount, _originalRowFrozen;
        private bool _originalAddNew, _originalDelete;
        private AllowSortingEnum _originalSorting;
        private FontComboBox _comboFontName;
        private ToolStripColorPickerDropDownButton _pickerBack;
        private ToolStripColorPickerDropDownButton _pickerFore;
        #endregion

        #region Implementation

        private void GridColumnEditorForm_Load(object sender, EventArgs e)
        {
            // setup sample BrateTra
            _flex.DataSource = _flexUser;
            // Each grid becomes the other's DataSource; Closing replaces the preview's DataSource
            // with a new BrateTra.
            _flexUser.DataSource = _flex;

            // grab original data
            _originalCount = _flex.Cols.Count;
            _originalFixed = _flex.Cols.Fixed;
            _originalFrozen = _flex.Cols.Frozen;
            // BuildString(true) serializes the column layout; Undo feeds this string back to
            // ParseString.
            _originalInfo = _flex.Cols.BuildString(true);
            // These flags are saved because the code below overrides them for the preview and
            // Closing puts them back.
            _originalAddNew = _flex.AllowAddNew;
            _originalDelete = _flex.AllowDelete;
            _originalSorting = _flex.AllowSorting;
            _originalRowCount = _flex.Rows.Count;
            _originalRowFrozen = _flex.Rows.Frozen;

            // setup flex attributes
            _flex.DesignerActive = true;
            FillColumnCombo();
            // The preview shows no frozen rows and the fixed rows plus 12 data rows, whatever the
            // original counts were.
            _flex.Rows.Frozen = 0;
            _flex.Rows.Count = _flex.Rows.Fixed + 12; // some reasonable display

            // setup my buttons
            _btnAutoSize.Checked = _flexUser.AutoResize;
            _btnHelp.Checked = _ppg.HelpVisible;
            // Auto-size and refresh act on the user grid's data binding, so both buttons are
            // disabled when it has no data source.
            var hasds = _flexUser.DataSource != null;
            _btnAutoSize.Enabled = hasds;
            _btnDataRefresh.Enabled = hasds;

            // The preview stays a layout view with add, delete and sorting off while the editor is
            // open.
            _flex.AllowAddNew = false;
            _flex.AllowDelete = false;
            _flex.AllowSorting = AllowSortingEnum.None;
            // Runs before the handlers are hooked: SyncButtonState sets the font name and size
            // combos, and with the handlers already attached those assignments would write fonts
            // back to the columns.
            UpdateSelection();
            _pickerBack.ColorChanged += _OnBackColorChanged;
            _pickerFore.ColorChanged += _OnForeColorChanged;
            _comboFontName.SelectedIndexChanged += comboFontName_SelectedIndexChanged;
            _comboFontSize.KeyPress += comboFontSize_KeyPress;
            _comboFontSize.SelectedIndexChanged += comboFontSize_SelectedIndexChanged;
            // LostFocus also commits a typed size through the same handler as a list pick.
            _comboFontSize.LostFocus += comboFontSize_SelectedIndexChanged;
        }

        /// <summary>
        /// Detaches the picker and combo handlers hooked in Load, then restores the saved row and
        /// flag values. It runs after both OK and Cancel; Cancel's Undo has already run in its
        /// Click handler.
        /// </summary>
        private void GridColumnEditorForm_Closing(object sender, CancelEventArgs e)
        {
            _pickerBack.ColorChanged -= _OnBackColorChanged;
            _pickerFore.ColorChanged -= _OnForeColorChanged;
            _comboFontName.SelectedIndexChanged -= comboFontName_SelectedIndexChanged;
            _comboFontSize.KeyPress -= comboFontSize_KeyPress;
            _comboFontSize.SelectedIndexChanged -= comboFontSize_SelectedIndexChanged;
            _flex.AllowAddNew = _originalAddNew;
            _flex.AllowDelete = _originalDelete;
            _flex.AllowSorting = _originalSorting;
            _flex.Rows.Frozen = _originalRowFrozen;
            _flex.Rows.Count = _originalRowCount;
            _flex.DesignerActive = false;
            // A new empty BrateTra replaces _flexUser as the preview's DataSource, which cuts the
            // link made in Load.
            _flex.DataSource = new BrateTra();
        }

        /// <summary>
        /// Worked example: a selection of columns 2..4 gives _cnt = 3, a status from
        /// FewColumnsSelectedFmt with 2, 4 and 3, and three Column objects in the property grid, so
        /// one edit there applies to all three. With no valid range, SelectedObjects becomes null.
        /// </summary>
        private void UpdateSelection()
        {
            var cr = _flex.Selection;
            _col1 = cr.c1;
            _col2 = cr.c2;
            _cnt = (_col1 >= 0 && _col2 >= 0) ? cr.c2 - cr.c1 + 1 : 0;
            _statusLabel.Text = _cnt == 0 ? DesignStrings.NoColumnSelected :
                _cnt == 1 ? string.Format(System.Globalization.CultureInfo.CurrentCulture, DesignStrings.OneColumnSelectedFmt, _col1) : 
                string.Format(System.Globalization.CultureInfo.CurrentCulture,
                    DesignStrings.FewColumnsSelectedFmt, _col1, _col2, _cnt);
            object[] arr = null;
            if (_cnt > 0)
            {
                arr = new object[_cnt];
                for (var i = 0; i < _cnt; i++)
                {
                    arr[i] = _flex.Cols[_col1 + i];
                }
            }
            _ppg.SelectedObjects = arr;
            // Repaint so OwnerDrawCell moves the header tint to the new range.
            _flex.Invalidate();
            SyncButtonState();
            SyncColumnCombo(false);
        }

        /// <summary>
        /// Restores the column count, Fixed and Frozen first so the indexes match the snapshot.
        /// Then it clears the style, Name and Caption of every column, so values missing from the
        /// snapshot string do not survive, and finally reparses the saved layout.
        /// </summary>
        private void Undo()
        {
            var cc = _flex.Cols;
            cc.Count = _originalCount;
            cc.Fixed = _originalFixed;
            cc.Frozen = _originalFrozen;
            foreach (Column c in cc)
            {
                c.Clear(ClearFlags.Style);
                c.Name = c.Caption = null;
            }
            cc.ParseString(_flexUser, _originalInfo);
        }

        private void _flex_SelChange(object sender, EventArgs e)
        {
            // Skipped during HandleButton; toolStrip_ItemClicked calls UpdateSelection once
            // afterwards.
            if (_freezeUpdate) return;
            UpdateSelection();
        }

        private void _flex_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            // The cell is drawn normally first; fixed-row cells inside _col1.._col2 then get the
            // translucent overlay. Zero-width cells are skipped.
            e.DrawCell();
            if (e.Row < _flex.Rows.Fixed && e.Col >= _col1 && e.Col <= _col2 && e.Bounds.Width > 0)
            {
                e.Graphics.FillRectangle(_brush, e.Bounds);
            }
        }

        /// <summary>
        /// Starts a caption edit only for a double-click in header row 0 that lands at least 5
        /// pixels inside the cell's left and right edges. Example: a cell at X=100 that is 80 wide
        /// accepts X from 105 to 174.
        /// </summary>
        private void _flex_DoubleClick(object sender, EventArgs e)
        {
            var ht = _flex.HitTest();
            int row = ht.Row, col = ht.Column;
            
            if (row == 0 && col > -1 && _flex.Rows.Fixed > 0) // first header row only
            {
                var rc = _flex.GetCellRect(row, col, true);
                rc.Inflate(-5, 0);
                // MousePosition is in screen coordinates, so it is converted before testing
                // against the client-space cell rectangle.
                var pt = _flex.PointToClient(Control.MousePosition);
                if (rc.Contains(pt))
                {
                    _flex.StartEditing(row, col);
                }
            }
        }

        /// <summary>
        /// Handles only clicks on a column header. With Shift held, the selection spans from the
        /// current Col to the clicked column; otherwise the whole clicked column is selected (row
        /// -1).
        /// </summary>
        private void _flex_BeforeMouseDown(object sender, BeforeMouseDownEventArgs e)
        {
            var ht = _flex.HitTest(e.X, e.Y);
            if (ht.Type != HitTestTypeEnum.ColumnHeader)
                return;
            if ((ModifierKeys & Keys.Shift) != 0)
            {
                _flex.Select(-1, _flex.Col, -1, ht.Column, true);
            }
            else
            {
                _flex.Select(-1, ht.Column, true);
            }
            // The selection is kept, but the grid's own mouse handling is cancelled for fixed
            // columns.
            if (ht.Column < _flex.Cols.Fixed)
            {
                e.Cancel = true;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Rolls back the columns; the button's DialogResult then closes the form.
            Undo();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Commits a pending cell edit before the dialog closes with OK.
            _flex.FinishEditing();
        }

        private void toolStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Ends any cell edit before a toolbar action changes columns or styles.
            _flex.FinishEditing(true);
            _freezeUpdate = true;
            HandleButton(e.ClickedItem);
            _freezeUpdate = false;
            UpdateSelection();
            // Property values may have changed outside the property grid, so it is redrawn.
            _ppg.Refresh();
        }

        /// <summary>
        /// Compares the item with each button in turn and returns after the first match. The picker
        /// handlers also call it directly, bypassing toolStrip_ItemClicked, so no freeze or
        /// UpdateSelection follows those calls.
        /// </summary>
        private void HandleButton(ToolStripItem item)
        {
            // True when Shift is held; the width buttons then set -1 instead of a computed width.
            var ctrl = ((ModifierKeys & Keys.Shift) != 0);
            if (item == _btnToggleFixedScrollable)
            {
                // The toggle only changes which style GetColumnStyle returns, so the button states
                // are just re-read.
                SyncButtonState();
                return;
            }
            // On an empty grid one column is added and selected. Otherwise _cnt columns are
            // inserted at _col1. Example: selection 2..3 gives new columns at 2 and 3, the old
            // ones move to 4 and 5, and Col becomes 2.
            if (item == _btnInsertBefore)
            {
                if (_flex.Cols.Count == 0)
                {
                    _flex.Cols.Add();
                    _flex.Col = 0;
                }
                else
                {
                    var r = _col1;
                    for (var i = 0; i < _cnt; i++)
                    {
                        _flex.Cols.Insert(_col1);
                    }
                    _flex.Col = r;
                }
                SyncColumnCombo(true);
                return;
            }
            // Inserts at _col2 + 1 each time. Example: selection 2..3 gives new columns at 4 and
            // 5, and Col becomes 4.
            if (item == _btnInsertAfter)
            {
                if (_flex.Cols.Count == 0)
                {
                    _flex.Cols.Add();
                    _flex.Col = 0;
                }
                else
                {
                    var after = _col2 + 1;
                    for (var i = 0; i < _cnt; i++)
                    {
                        _flex.Cols.Insert(_col2 + 1);
                    }
                    _flex.Col = after;
                }
                SyncColumnCombo(true);
                return;
            }
            if (item == _btnDeleteColumn)
            {
                // Removes index c _cnt times, because each removal shifts the next selected column
                // into c. Example: 2..4 removes index 2 three times. c is then clamped to the last
                // column; if no columns remain it is -1 and Col is left alone.
                var c = _col1;
                for (var i = 0; i < _cnt; i++)
                {
                    _flex.Cols.Remove(c);
                }
                if (c >= _flex.Cols.Count)
                {
                    c = _flex.Cols.Count - 1;
                }
                if (c >= 0)
                {
                    _flex.Col = c;
                }
                SyncColumnCombo(true);
                return;
            }
            if (item == _btnBold)
            {
                ToggleFontStyle(System.Drawing.FontStyle.Bold);
                return;
            }
            if (item == _btnItalics)
            {
                ToggleFontStyle(System.Drawing.FontStyle.Italic);
                return;
            }
            if (item == _btnUnderline)
            {
                ToggleFontStyle(System.Drawing.FontStyle.Underline);
                return;
            }
            if (item == _btnAlignGeneral)
            {
                ChangeHorzAlign(0);
                return;
            }
            if (item == _btnAlignLeft)
            {
                ChangeHorzAlign(1);
                return;
            }
            if (item == _btnAlignCenter)
            {
                ChangeHorzAlign(2);
                return;
            }
            if (item == _btnAlignRight)
            {
                ChangeHorzAlign(3);
                return;
            }
            if (item == _btnAlignTop)
            {
                ChangeVertAlign(0);
                return;
            }
            if (item == _btnAlignMiddle)
            {
                ChangeVertAlign(1);
                return;
            }
            if (item == _btnAlignBottom)
            {
                ChangeVertAlign(2);
                return;
            }
            // Applies only once SyncColor has stored a color in the Tag.
            if (item == _btnBackColor && _btnBackColor.Tag != null)
            {
                ChangeColor((Color)_btnBackColor.Tag, true);
                return;
            }
            if (item == _btnForeColor && _btnForeColor.Tag != null)
            {
                ChangeColor((Color)_btnForeColor.Tag, false);
                return;
            }
            if (item == _btnColSameSize)
            {
                // Copies the first selected column's Width to the whole selection; -1 is used with
                // Shift or when nothing is selected.
                int w = _cnt == 0 || ctrl ? -1 : _flex.Cols[_col1].Width;
                for (var i = 0; i < _cnt; i++)
                {
                    _flex.Cols[_col1 + i].Width = w;
                }
                return;
            }
            if (item == _btnColWider)
            {
                // Uses the first column's displayed width plus one for every selected column.
                // Example: 85 becomes 86 for all of them, which also equalizes their widths.
                int w = _cnt == 0 || ctrl ? -1 : _flex.Cols[_col1].WidthDisplay + 1;
                for (var i = 0; i < _cnt; i++)
                {
                    _flex.Cols[_col1 + i].Width = w;
                }
                return;
            }
            if (item == _btnColNarrower)
            {
                // Stops when the result would be 0. Example: a displayed width of 1 gives 0, so
                // nothing changes.
                int w = _cnt == 0 || ctrl ? -1 : _flex.Cols[_col1].WidthDisplay - 1;
                if (w == 0)
                {
                    return; // stop at zero
                }
                for (var i = 0; i < _cnt; i++)
                {
                    _flex.Cols[_col1 + i].Width = w;
                }
                return;
            }
            if (item == _btnVisToggle)
            {
                if (_col1 < 0 || _col1 >= _flex.Cols.Count)
                    return;
                // The first selected column's Visible is read with ShowHiddenColumns switched off,
                // then the setting is restored. The inverse of that value is applied to the whole
                // selection.
                var s = _flex.ShowHiddenColumns;
                _flex.ShowHiddenColumns = false;
                var b = !_flex.Cols[_col1].Visible;
                _flex.ShowHiddenColumns = s;
                for (var i = 0; i < _cnt; i++)
                {
                    _flex.Cols[_col1 + i].Visible = b;
                }
                // A column hidden while hidden columns are not shown can't stay selected, so the
                // selection moves.
                if (!b && !_flex.ShowHiddenColumns)
                {
                    TrySelNextCol();
                }
                return;
            }
            if (item == _btnVisShowAll)
            {
                for (var i = 0; i < _flex.Cols.Count; i++)
                {
                    _flex.Cols[i].Visible = true;
                }
                // After unhiding all columns, scrolls so the current column is in view.
                _flex.ShowCell(0, _flex.Col);
                return;
            }
            if (item == _btnVisShowHidden)
            {
                _flex.ShowHiddenColumns = !_flex.ShowHiddenColumns;
                SyncButtonState();
                return;
            }
            if (item == _btnAutoSize)
            {
                // Sets AutoResize to the inverse of the button's Checked value at the time of the
                // click.
                _flexUser.AutoResize = !_btnAutoSize.Checked;
                return;
            }
            if (item == _btnDataRefresh)
            {
                var src = _flexUser.DataSource;
                var mem = _flexUser.DataMember;
                // Clearing DataSource and then binding the same source and member again makes the
                // user grid reload its columns.
                _flexUser.DataSource = null;
                _flexUser.SetDataBinding(src, mem);
                return;
            }
            if (item == _btnUndo)
            {
                Undo();
                return;
            }
            if (item == _btnHelp)
            {
                // Follows the same pattern as AutoSize, using the inverse of Checked at click
                // time.
                _ppg.HelpVisible = !_btnHelp.Checked;
                return;
            }
        }

        /// <summary>
        /// disp true returns the style used for reading current values; false returns the New style
        /// that the editors write to. The toggle selects the fixed-row or the scrollable variant.
        /// </summary>
        private SellaRex GetColumnStyle(int col, bool disp)
        {
            var fixedScrollable = _btnToggleFixedScrollable.Checked;
            if (disp)
                return fixedScrollable ? _flex.Cols[col].StyleFixedDisplay : _flex.Cols[col].StyleDisplay;
            else
                return fixedScrollable ? _flex.Cols[col].StyleFixedNew : _flex.Cols[col].StyleNew;
        }

        /// <summary>
        /// The flag is flipped per column from that column's own font, so in a mixed selection bold
        /// columns lose bold and plain ones gain it. A font is written only when it differs from
        /// the displayed one.
        /// </summary>
        private void ToggleFontStyle(FontStyle fs)
        {
            if (_col1 < 0 || _col1 >= _flex.Cols.Count)
                return;
            for (var i = 0; i < _cnt; i++)
            {
                var disp = GetColumnStyle(_col1 + i, true);
                var style = disp.Font.Style;
                if ((style & fs) != 0)
                    style &= ~fs;
                else
                    style |= fs;
                if (!new Font(disp.Font, style).Equals(disp.Font))
                {
                    var cs = GetColumnStyle(_col1 + i, false);
                    cs.Font = new Font(disp.Font, style);
                }
            }
            SyncButtonState();
        }

        /// <summary>
        /// Keeps each column's size and style and replaces only the family with the combo's
        /// selected name.
        /// </summary>
        private void comboFontName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_col1 < 0 || _col1 >= _flex.Cols.Count)
                return;
            for (var i = 0; i < _cnt; i++)
            {
                var disp = GetColumnStyle(_col1 + i, true);
                float size = disp.Font.Size;
                var style = disp.Font.Style;
                var font = new Font(_comboFontName.SelectedItem.ToString(), size, style);
                var cs = GetColumnStyle(_col1 + i, false);
                if (!font.Equals(disp.Font))
                {
                    cs.Font = font;
                }
            }
        }

        /// <summary>
        /// Assigns the color to each selected column without comparing it to the current value.
        /// </summary>
        private void ChangeColor(Color color, bool back)
        {
            if (_col1 < 0 || _col1 >= _flex.Cols.Count)
                return;
            for (var i = 0; i < _cnt; i++)
            {
                var cs = GetColumnStyle(_col1 + i, false);
                if (back)
                    cs.BackColor = color;
                else
                    cs.ForeColor = color;
            }
        }

        private void ChangeFontSize()
        {
            if (_col1 < 0 || _col1 >= _flex.Cols.Count)
                return;
            // The fallback is the first column's scrollable display size, whatever the toggle
            // state. Text like "11" converts to 11f; text that doesn't convert lands in catch,
            // which puts the fallback back in the combo.
            float size = _flex.Cols[_col1].StyleDisplay.Font.Size;
            try
            {
                size = (float)Convert.ToDouble(_comboFontSize.Text);
                for (var i = 0; i < _cnt; i++)
                {
                    var disp = GetColumnStyle(_col1 + i, true);
                    var style = disp.Font.Style;
                    var font = new Font(disp.Font.FontFamily, size, style);
                    var cs = GetColumnStyle(_col1 + i, false);
                    if (!font.Equals(disp.Font))
                    {
                        cs.Font = font;
                    }
                }
            }
            catch
            {
                // revert to original
                _comboFontSize.Text = size.ToString();
            }
            finally
            {
                // Runs on success and on failure, moving focus away from the combo to the preview
                // grid.
                _flex.Focus(); // leave sane focus
            }
        }

        private void comboFontSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChangeFontSize();
        }

        private void comboFontSize_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter commits a typed size; other keys just edit the text.
            if (e.KeyChar == '\r') ChangeFontSize();
        }

        private void comboColumns_SelectedIndexChanged(object sender, EventArgs e)
        {
            var ix = comboColumns.SelectedIndex;
            if (ix < 0) return;
            // Combo indexes equal column indexes because FillColumnCombo adds one item per column
            // in order; setting Col raises SelChange, which refreshes the selection.
            _flex.Col = ix;
            SyncColumnCombo(false);
            _flex.Focus();
        }

        /// <summary>
        /// Paints the swatch and stores the color, then applies it through HandleButton as if the
        /// color button had been clicked.
        /// </summary>
        private void _OnBackColorChanged(object sender, EventArgs e)
        {
            var picker = sender as ToolStripColorPickerDropDownButton;
            if (picker != null)
            {
                SyncColor(picker.Color, true);
                HandleButton(_btnBackColor);
            }
        }
        private void _OnForeColorChanged(object sender, EventArgs e)
        {
            var picker = sender as ToolStripColorPickerDropDownButton;
            if (picker != null)
            {
                SyncColor(picker.Color, false);
                HandleButton(_btnForeColor);
            }
        }

        /// <summary>
        /// Draws a 4-pixel strip at the bottom of the button image, inset 2 pixels on each side.
        /// Example: a 16x16 image gives the rectangle (2, 12, 12, 4); Bottom is read while Height
        /// is still 16. The image is changed in place, and the color is also kept in Tag.
        /// </summary>
        private void SyncColor(Color color, bool back)
        {
            var image = back ? _btnBackColor.Image : _btnForeColor.Image;
            var r = new Rectangle(0, 0, image.Width, image.Height);
            r.Width -= 4;
            r.X = 2;
            r.Y = r.Bottom - 4;
            r.Height = 4;
            var gr = Graphics.FromImage(image);
            var brush = new SolidBrush(color);
            gr.FillRectangle(brush, r);
            brush.Dispose();
            gr.Dispose();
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

        /// <summary>
        /// Uses each caption, or "[Col-i]" when it is empty. The loop breaks after adding index
        /// 1000, so columns past that have no item and SyncColumnCombo selects -1 for them.
        /// </summary>
        private void FillColumnCombo()
        {
            comboColumns.Items.Clear();
            comboColumns.BeginUpdate();
            for (var i = 0; i < _flex.Cols.Count; i++)
            {
                var c = _flex.Cols[i];
                var nm = c.Caption;
                if (nm == null || nm.Length == 0)
                {
                    nm = string.Format("[Col-{0}]", i);
                }
                comboColumns.Items.Add(nm);
                if (i >= 1000)
                {
                    break;
                }
            }
            comboColumns.EndUpdate();
        }

        private void SyncColumnCombo(bool reset)
        {
            if (reset)
                FillColumnCombo();
            // Selects the item matching _col1, or clears the selection when _col1 has no item.
            comboColumns.SelectedIndex =
                (_col1 > -1 && _col1 < comboColumns.Items.Count) ? _col1 : -1;
        }

        /// <summary>
        /// Delete is enabled only when columns are selected. The other controls mirror the first
        /// selected column's display style; without a valid column they keep their previous state.
        /// Codes 0..3 are general/left/center/right and 0..2 are top/middle/bottom, the same values
        /// HandleButton passes.
        /// </summary>
        private void SyncButtonState()
        {
            _btnDeleteColumn.Enabled = _cnt > 0;
            if (_col1 < 0 || _col1 >= _flex.Cols.Count)
                return;
            var style = GetColumnStyle(_col1, true);
            _comboFontName.SelectedItem = style.Font.Name;
            _comboFontSize.Text = style.Font.Size.ToString();
            _btnBold.Checked = style.Font.Bold;
            _btnItalics.Checked = style.Font.Italic;
            _btnUnderline.Checked = style.Font.Underline;
            var ha = AlignmentMapper.MapToHorzAlignment(style);
            _btnAlignGeneral.Checked = ha == 0;
            _btnAlignLeft.Checked = ha == 1;
            _btnAlignCenter.Checked = ha == 2;
            _btnAlignRight.Checked = ha == 3;

            var va = AlignmentMapper.MapToVertAlignment(style);
            _btnAlignTop.Checked = va == 0;
            _btnAlignMiddle.Checked = va == 1;
            _btnAlignBottom.Checked = va == 2;

            _btnVisShowHidden.Checked = _flex.ShowHiddenColumns;
        }

        /// <summary>
        /// Keeps each column's current vertical alignment and combines it with the new horizontal
        /// code into one TextAlign value.
        /// </summary>
        private void ChangeHorzAlign(int ha)
        {
            if (_col1 < 0 || _col1 >= _flex.Cols.Count)
                return;
            for (var i = 0; i < _cnt; i++)
            {
                var disp = GetColumnStyle(_col1 + i, true);
                var va = AlignmentMapper.MapToVertAlignment(disp);
                var ta = AlignmentMapper.MapToTextAlign(ha, va);
                var cs = GetColumnStyle(_col1 + i, false);
                cs.TextAlign = ta;
            }
        }

        /// <summary>
        /// Mirror of ChangeHorzAlign: keeps each column's horizontal alignment and replaces the
        /// vertical one.
        /// </summary>
        private void ChangeVertAlign(int va)
        {
            if (_col1 < 0 || _col1 >= _flex.Cols.Count)
                return;
            for (var i = 0; i < _cnt; i++)
            {
                var disp = GetColumnStyle(_col1 + i, true);
                var ha = AlignmentMapper.MapToHorzAlignment(disp);
                var ta = AlignmentMapper.MapToTextAlign(ha, va);
                var cs = GetColumnStyle(_col1 + i, false);
                cs.TextAlign = ta;
            }
        }

        /// <summary>
        /// Moves Col to the column GetNext returns for _col2; if that is _col2 itself it tries
        /// GetPrevious, and if that also returns _col2 the selection stays.
        /// </summary>
        private void TrySelNextCol()
        {
            if (_flex.Cols.Count == 0)
                return;
            var nextcol = _flex.Cols.GetNext(_col2);
            if (nextcol == _col2)
                nextcol = _flex.Cols.GetPrevious(_col2);
            if (nextcol != _col2)
                _flex.Col = nextcol;
        }

        /// <summary>
        /// A Caption change rebuilds the combo, whose items show captions. Visible set to false
        /// moves the selection away. Any other property re-reads the toolbar state.
        /// </summary>
        private void _ppg_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (e.ChangedItem.Label == "Caption")
            {
                SyncColumnCombo(true);
            }
            else if (e.ChangedItem.Label == "Visible")
            {
                if (!(bool)e.ChangedItem.Value)
                {
                    TrySelNextCol();
                }
            }
            else
            {
                SyncButtonState();
            }
        }

        private void btnHeader_CheckStateChanged(object sender, EventArgs e)
        {
            // The two hidden header buttons only hold the images swapped in here; SyncButtonState
            // then re-reads the states, because GetColumnStyle depends on this toggle.
            _btnToggleFixedScrollable.Image = (_btnToggleFixedScrollable.Checked) ?
                btnHeader1.Image : btnHeader2.Image; 
            SyncButtonState();
        }
        #endregion

    }
}
