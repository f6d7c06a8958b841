/*
 * Edits per-field display styles (font, fore color and back color) for the tasks selected in a
 * RenvaLin view. The constructor clones the selected row's task FieldStyles into a working list
 * and fills the field combo with fixed task properties plus one entry per custom field column. It
 * then maps the grid selection to combo indexes. Choosing a field saves the style being edited and
 * loads the chosen one; picker events write into _currentStyle and refresh a sample label. OK
 * saves once more and, if anything was saved, runs ChangeFieldStylesCommand on the selected tasks
 * with the working list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.BrateTra;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
    internal class FieldStyleForm : Form
    {
        private RenvaLin _view;
        private BaseTask[] _tasks;
        /// <summary>
        /// Indexes into cbField.Items of the fields that the current edit is also copied to;
        /// emptied when the selection covers one field or the grid column is 0.
        /// </summary>
        private List<int> _fieldIndexes = new List<int>();
        /// <summary>
        /// Working copies of the row task's styles; the task itself changes only through the
        /// command run on OK.
        /// </summary>
        private List<FieldStyle> _fieldStyles;
        private FieldStyle _currentStyle;
        /// <summary>
        /// Style for StyleField.All, used as the middle fallback when the sample is drawn.
        /// </summary>
        private FieldStyle _allFieldStyle;
        private SellaRex _rowStyle;
        private bool _modified;
        /// <summary>
        /// True while LoadFieldStyle pushes values into the pickers, so their change events are not
        /// taken as user edits.
        /// </summary>
        private bool _initializing;
        /// <summary>
        /// Set by SaveCurrentStyle; decides whether OK runs the command or returns Ignore.
        /// </summary>
        private bool _listChanged;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox cbField;
        private System.Windows.Forms.GroupBox grpSample;
        private System.Windows.Forms.Label lblSample;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private C1.Win.RenvaLin.Printing.FontPicker fontPicker;
        private System.Windows.Forms.Label lblBackColor;
        private System.Windows.Forms.Label lblFont;
        private System.Windows.Forms.Label lblField;
        private ColorPicker cpBackColor;
        private System.Windows.Forms.CheckBox _chkAllTasks;

        /// <summary>
        /// Builds only the controls; _view, the style list and the row style stay unset.
        /// </summary>
        internal FieldStyleForm()
        {
            InitializeComponent();
        }

	    public FieldStyleForm(RenvaLin view, int selectedRow)
	    {
	        InitializeComponent();
            Font = view.GetDialogFont();
	        Localize();

            // Setting the combo's index later raises these events, but LoadFieldStyle sets
            // _initializing first, so the handlers ignore them.
            fontPicker.ValueChanged += fontPicker_ValueChanged;
            fontPicker.ColorChanged += fontPicker_ColorChanged;

	        _view = view;
            var gr = _view.Grid;

            var row = gr.Rows[selectedRow];
	        _rowStyle = row.StyleDisplay;

            _fieldStyles = new List<FieldStyle>();

            _tasks = _view.GetSelectedTasks(false);
            _chkAllTasks.Visible = _tasks.Length > 1;
            // Cloned so that Cancel leaves the task's own FieldStyles untouched.
            foreach (FieldStyle t in (row.DataSource as BaseTask).FieldStyles)
                _fieldStyles.Add(t.Clone() as FieldStyle);

            // Must be looked up before LoadTaskFields, because selecting the first field there
            // draws the sample with _allFieldStyle as a fallback.
            _allFieldStyle = LookUpStyle(StyleField.All, null);

            LoadTaskFields();

            // fill fields range-indexes-list:
            var cr = gr.Selection;
            var fields = new List<string>();
            // Each selected grid column is mapped to a combo index and duplicates are skipped, so
            // two columns that map to the same field give one entry in both lists.
            for (int c = cr.LeftCol; c <= cr.RightCol; c++)
            {
                var fidx = GetFieldIndex(c);
                if (!_fieldIndexes.Contains(fidx))
                {
                    _fieldIndexes.Add(fidx);
                    fields.Add((cbField.Items[fidx] as StyleFieldItem).FieldName);
                }
            }
            // With one distinct field, or with the current grid column 0 (the All entry), the
            // combo stays the only chooser and no copying happens. Otherwise the combo is hidden
            // and a label listing the field names takes its place.
            var any = _fieldIndexes.Count == 1 || gr.Col == 0;
            cbField.Visible = any;
            if (any)
                _fieldIndexes.Clear();
            else
            {
                var lbl = new Label();
                Controls.Add(lbl);
                lbl.Top = cbField.Top;
                lbl.Left = cbField.Left;
                lbl.Width = cbField.Width;
                // The label reaches down to 2 pixels above the Font label.
                lbl.Height = lblFont.Top - cbField.Top - 2;
                lbl.Text = string.Join(", ", fields.ToArray());
                lblField.Text = Strings.FieldStyle.Fields;
            }
	    }

        /// <summary>
        /// Saves first so the edit in progress counts; Ignore tells the caller that nothing was
        /// saved.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            SaveCurrentStyle();

            if (_listChanged)
            {
                new ChangeFieldStylesCommand(_view, _tasks, _fieldStyles).Execute();
                DialogResult = DialogResult.OK;
            }
            else
                DialogResult = DialogResult.Ignore;
        }

        private void cbField_SelectedIndexChanged(object sender, EventArgs e)
        {
            var item = cbField.SelectedItem as StyleFieldItem;
            if (item != null)
            {
                // Must come before the load, since LoadFieldStyle replaces _currentStyle and
                // resets Modified.
                SaveCurrentStyle();
                LoadFieldStyle(item.Field, item.FieldName);
            }
        }

        private void fontPicker_ColorChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _currentStyle.ForeColor = fontPicker.Color;
                UpdateSampleForeColor();
                Modified = true;
            }
        }

        private void fontPicker_ValueChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _currentStyle.Font = fontPicker.Value;
                UpdateSampleFont();
                Modified = true;
            }
        }

	    private void cpBackColor_ColorChangeCommitted(object sender, EventArgs e)
	    {
            if (!_initializing)
            {
                _currentStyle.BackColor = cpBackColor.Color;
                UpdateSampleBackColor();
                Modified = true;
            }
	    }

        /// <summary>
        /// Setting true checks the all-tasks box and disables it, so a modified style is always
        /// saved by SaveCurrentStyle; setting false, as LoadFieldStyle does, enables the box again.
        /// </summary>
        public bool Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                _modified = value;
                _chkAllTasks.Enabled = !value;
                if (value && !_chkAllTasks.Checked)
                    _chkAllTasks.Checked = true;
            }
        }

        private void Localize()
        {
            Text = Strings.FieldStyle.FieldStyles;
            lblField.Text = Strings.FieldStyle.Field;
            lblFont.Text = Strings.FieldStyle.Font + ":";
            fontPicker.Text = Strings.FieldStyle.Font + "...";
            lblBackColor.Text = Strings.FieldStyle.BackColor;
            grpSample.Text = Strings.FieldStyle.Sample;
            btnOk.Text = Strings.Common.OK;
            btnCancel.Text = Strings.Common.Cancel;
        }

        private void LoadFieldStyle(StyleField field, string fieldName)
        {
            _initializing = true;
            // A style created here is not yet in _fieldStyles; SaveCurrentStyle adds it only when
            // it saves.
            _currentStyle = LookUpStyle(field, fieldName);
            if (_currentStyle == null)
                _currentStyle = FieldStyleCollection.CreateFieldStyle(field, fieldName);
            UpdateFieldStyle();
            // The pickers show the effective sample values, which may come from the All or row
            // style rather than the field's own style.
            fontPicker.Value = lblSample.Font;
            fontPicker.Color = lblSample.ForeColor;
            cpBackColor.Color = lblSample.BackColor;
            Modified = false;
            _initializing = false;
        }

        private void SaveCurrentStyle()
        {
            // && binds tighter than ||, so a checked all-tasks box saves even an unmodified style.
            if (_chkAllTasks.Checked || Modified && _currentStyle != null)
            {
                if (!_fieldStyles.Contains(_currentStyle))
                {
                    // The first All style saved becomes the fallback for the other fields'
                    // samples.
                    if (_allFieldStyle == null && _currentStyle.Field == StyleField.All)
                        _allFieldStyle = _currentStyle;
                    _fieldStyles.Add(_currentStyle);
                }

                // save for rest of fields:
                if (_fieldIndexes.Count > 0)
                {
                    // Each extra field gets its own clone retargeted to that field, replacing any
                    // style it had. For example, editing Name with Duration also selected adds a
                    // Duration copy with the same font and colors.
                    foreach (var idx in _fieldIndexes)
                    {
                        var fs = _currentStyle.Clone() as FieldStyle;
                        var sfi = cbField.Items[idx] as StyleFieldItem;
                        fs.Field = sfi.Field;
                        fs.FieldName = sfi.FieldName;

                        var old = LookUpStyle(sfi.Field, sfi.FieldName);
                        if (old != null)
                            _fieldStyles.Remove(old);

                        _fieldStyles.Add(fs);
                    }
                }

                _listChanged = true;
            }
        }

        /// <summary>
        /// CustomField styles match on FieldName as well; others match on Field alone. The first
        /// match wins, and null means none.
        /// </summary>
        private FieldStyle LookUpStyle(StyleField field, string fieldName)
        {
            foreach (FieldStyle fs in _fieldStyles)
            {
                if (fs.Field == field)
                {
                    if (field != StyleField.CustomField)
                        return fs;
                    else if (fs.FieldName.Equals(fieldName))
                        return fs;
                }
            }
            return null;
        }

        private void UpdateFieldStyle()
        {
            UpdateSampleBackColor();
            UpdateSampleForeColor();
            UpdateSampleFont();
        }

        private void UpdateSampleBackColor()
        {
            // Fallback order is field style, then All style, then row style.
            var color = Color.Empty;
            if (_currentStyle.HasBackColor())
                color = _currentStyle.BackColor;
            else if (_allFieldStyle != null && _allFieldStyle.HasBackColor())
                color = _allFieldStyle.BackColor;
            else
                color = _rowStyle.BackColor;
            lblSample.BackColor = color;
            lblSample.Invalidate();
        }

        private void UpdateSampleForeColor()
        {
            // Same fallback order as the back color.
            var color = Color.Empty;
            if (_currentStyle.HasForeColor())
                color = _currentStyle.ForeColor;
            else if (_allFieldStyle != null && _allFieldStyle.HasForeColor())
                color = _allFieldStyle.ForeColor;
            else
                color = _rowStyle.ForeColor;
            lblSample.ForeColor = color;
            lblSample.Invalidate();
        }

        private void UpdateSampleFont()
        {
            // Same fallback order as the colors.
            Font font = null;
            if (_currentStyle.HasFont())
                font = _currentStyle.Font;
            else if (_allFieldStyle != null && _allFieldStyle.HasFont())
                font = _allFieldStyle.Font;
            else
                font = _rowStyle.Font;
            lblSample.Font = font;
            lblSample.Invalidate();
        }

        /// <summary>
        /// Converts a grid column into a combo index; column 0 or less means All at index 0. Grid
        /// column c maps to view column c-1, and each hidden column at or before that position
        /// pushes it one further. For example, col 3 with view column 1 hidden gives idx 2, then 3.
        /// The matching item is found by property value or custom field name; with no match the
        /// result is 0.
        /// </summary>
        private int GetFieldIndex(int col)
        {
            if (col <= 0)
                return 0;       // All

            var colls = _view.Columns;
            int idx = col - 1;
            for (int i = 0; i <= idx; i++)
                if (!colls[i].Visible)
                    idx++;

            var column = _view.Columns[idx];
            idx = 0;
            foreach (StyleFieldItem item in cbField.Items)
            {
                // Task property columns match when their Property and the item's Field have the
                // same int value; custom columns match by name.
                if (column is TaskPropertyColumn && (int)item.Field == (int)(column as TaskPropertyColumn).Property ||
                    item.Field == StyleField.CustomField && column is CustomFieldColumn && item.FieldName == (column as CustomFieldColumn).Name)
                {
                    return idx;
                }
                idx++;
            }
            return 0;
        }

        /// <summary>
        /// All must stay first, since GetFieldIndex uses index 0 for it. Custom field items follow
        /// in column order.
        /// </summary>
        private void LoadTaskFields()
        {
            var items = new List<StyleFieldItem>();
            items.Add(new StyleFieldItem(StyleField.All, Strings.TaskProperty.All));
            items.Add(new StyleFieldItem(StyleField.Name, Strings.TaskProperty.TaskName));
            items.Add(new StyleFieldItem(StyleField.Mode, Strings.TaskProperty.TaskMode));
            items.Add(new StyleFieldItem(StyleField.Duration, Strings.TaskProperty.Duration));
            items.Add(new StyleFieldItem(StyleField.DurationUnits, Strings.TaskProperty.DurationUnits));
            items.Add(new StyleFieldItem(StyleField.Start, Strings.TaskProperty.Start));
            items.Add(new StyleFieldItem(StyleField.Finish, Strings.TaskProperty.Finish));
            items.Add(new StyleFieldItem(StyleField.PercentComplete, Strings.TaskProperty.PercentComplete));
            items.Add(new StyleFieldItem(StyleField.ConstraintType, Strings.TaskProperty.ConstraintType));
            items.Add(new StyleFieldItem(StyleField.ConstraintDate, Strings.TaskProperty.ConstraintDate));
            items.Add(new StyleFieldItem(StyleField.ResourceNames, Strings.TaskProperty.ResourceNames));
            items.Add(new StyleFieldItem(StyleField.Notes, Strings.TaskProperty.Notes));

            foreach (BaseColumn col in _view.Columns)
            {
                if (col is CustomFieldColumn)
                {
                    var ccol = col as CustomFieldColumn;
                    items.Add(new StyleFieldItem(StyleField.CustomField, ccol.Name));
                }
            }

            // DisplayMember and ValueMember name StyleFieldItem properties, so renaming those
            // properties breaks the binding.
            cbField.DataSource = new BindingSource(items, null);
            cbField.DisplayMember = "FieldName";
            cbField.ValueMember = "Field";

            var idx = GetFieldIndex(_view.Grid.Col);

            // Setting the index raises SelectedIndexChanged, which loads that field's style into
            // the pickers and sample.
            cbField.SelectedIndex = idx < 0 ? 0 : idx;
        }

        /// <summary>
        /// Combo item pairing a StyleField with its display name; for custom fields the name also
        /// identifies the column.
        /// </summary>
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        private class StyleFieldItem
        {
            public StyleField Field { get; set; }
            public string FieldName { get; set; }

            public StyleFieldItem(StyleField field, string fieldName)
            {
                this.Field = field;
                this.FieldName = fieldName;
            }
        }

        /// <summary>
        /// Disposes designer components along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.cbField = new System.Windows.Forms.ComboBox();
            this.grpSample = new System.Windows.Forms.GroupBox();
            this.lblSample = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblBackColor = new System.Windows.Forms.Label();
            this.lblFont = new System.Windows.Forms.Label();
            this.lblField = new System.Windows.Forms.Label();
            this._chkAllTasks = new System.Windows.Forms.CheckBox();
            this.cpBackColor = new C1.Win.RenvaLin.ColorPicker();
            this.fontPicker = new C1.Win.RenvaLin.Printing.FontPicker();
            this.grpSample.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbField
            // 
            this.cbField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbField.FormattingEnabled = true;
            this.cbField.Location = new System.Drawing.Point(11, 30);
            this.cbField.Name = "cbField";
            this.cbField.Size = new System.Drawing.Size(214, 23);
            this.cbField.TabIndex = 0;
            this.cbField.SelectedIndexChanged += new System.EventHandler(this.cbField_SelectedIndexChanged);
            // 
            // grpSample
            // 
            this.grpSample.Controls.Add(this.lblSample);
            this.grpSample.Location = new System.Drawing.Point(12, 187);
            this.grpSample.Name = "grpSample";
            this.grpSample.Size = new System.Drawing.Size(213, 108);
            this.grpSample.TabIndex = 1;
            this.grpSample.TabStop = false;
            this.grpSample.Text = "Sample";
            // 
            // lblSample
            // 
            this.lblSample.BackColor = System.Drawing.Color.White;
            this.lblSample.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSample.Location = new System.Drawing.Point(13, 19);
            this.lblSample.Name = "lblSample";
            this.lblSample.Size = new System.Drawing.Size(188, 77);
            this.lblSample.TabIndex = 0;
            this.lblSample.Text = "AaBbYyZz";
            this.lblSample.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(69, 324);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 25);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(150, 324);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblBackColor
            // 
            this.lblBackColor.AutoSize = true;
            this.lblBackColor.Location = new System.Drawing.Point(9, 125);
            this.lblBackColor.Name = "lblBackColor";
            this.lblBackColor.Size = new System.Drawing.Size(106, 15);
            this.lblBackColor.TabIndex = 4;
            this.lblBackColor.Text = "Background Color:";
            // 
            // lblFont
            // 
            this.lblFont.AutoSize = true;
            this.lblFont.Location = new System.Drawing.Point(9, 65);
            this.lblFont.Name = "lblFont";
            this.lblFont.Size = new System.Drawing.Size(34, 15);
            this.lblFont.TabIndex = 4;
            this.lblFont.Text = "Font:";
            // 
            // lblField
            // 
            this.lblField.AutoSize = true;
            this.lblField.Location = new System.Drawing.Point(9, 9);
            this.lblField.Name = "lblField";
            this.lblField.Size = new System.Drawing.Size(35, 15);
            this.lblField.TabIndex = 4;
            this.lblField.Text = "Field:";
            // 
            // _chkAllTasks
            // 
            this._chkAllTasks.AutoSize = true;
            this._chkAllTasks.Location = new System.Drawing.Point(11, 301);
            this._chkAllTasks.Name = "_chkAllTasks";
            this._chkAllTasks.Size = new System.Drawing.Size(154, 19);
            this._chkAllTasks.TabIndex = 3;
            this._chkAllTasks.Text = "Apply for all selected tasks";
            this._chkAllTasks.UseVisualStyleBackColor = true;
            // 
            // cpBackColor
            // 
            this.cpBackColor.FormattingEnabled = true;
            this.cpBackColor.Location = new System.Drawing.Point(12, 143);
            this.cpBackColor.Name = "cpBackColor";
            this.cpBackColor.Size = new System.Drawing.Size(144, 24);
            this.cpBackColor.TabIndex = 2;
            this.cpBackColor.ColorChangeCommitted += new System.EventHandler(this.cpBackColor_ColorChangeCommitted);
            // 
            // fontPicker
            // 
            this.fontPicker.AutoSize = true;
            this.fontPicker.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.fontPicker.Location = new System.Drawing.Point(12, 83);
            this.fontPicker.Name = "fontPicker";
            this.fontPicker.ShowColor = true;
            this.fontPicker.ShowEffects = true;
            this.fontPicker.Size = new System.Drawing.Size(222, 30);
            this.fontPicker.TabIndex = 1;
            // 
            // FieldStyleForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(235, 359);
            this.Controls.Add(this._chkAllTasks);
            this.Controls.Add(this.cpBackColor);
            this.Controls.Add(this.lblField);
            this.Controls.Add(this.lblFont);
            this.Controls.Add(this.lblBackColor);
            this.Controls.Add(this.fontPicker);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.grpSample);
            this.Controls.Add(this.cbField);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FieldStyleForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Field Styles";
            this.grpSample.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
