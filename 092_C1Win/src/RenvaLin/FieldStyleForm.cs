/*
 * Shows a modal dialog that edits the font, text color and background color of one task field, or
 * of every field through the "All" entry, for the grid row passed to the constructor. The row
 * task's field styles are copied into _changedFields, and choosing a combo entry makes SelectField
 * load or create the FieldStyle kept in _oldField and push its effective values into the pickers
 * under the _initializing guard. Picker events write into _oldField, repaint the sample label and
 * force the apply-to-all box on. ApplyChanges stores _oldField into _changedFields before each
 * field switch and on OK, which hands the list to ChangeFieldStylesCommand for the selected tasks.
 * When the grid selection covers several fields, a label replaces the combo box and ApplyChanges
 * copies the edited style to each of them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace C1.Win.RenvaLin
{
    // field style dialog.
    //
    internal class FieldStyleForm : Form
    {
        /// <summary>
        /// Combo box item pairing a StyleField with its display text; FillFieldList binds
        /// DisplayMember and ValueMember to the strings "FieldName" and "Field", so renaming these
        /// properties breaks the binding.
        /// </summary>
        class FieldChoice
        {
            StyleField _field;
            string _fieldName;

            public StyleField Field
            {
                get { return _field; }
                set { _field = value; }
            }

            public string FieldName
            {
                get { return _fieldName; }
                set { _fieldName = value; }
            }

            public FieldChoice(StyleField field, string fieldName)
            {
                this.Field = field;
                this.FieldName = fieldName;
            }
        }

        /// <summary>
        /// Combo indexes of the fields the grid selection covers; the constructor clears it when
        /// the combo box stays visible, so a non-empty list means ApplyChanges must copy the edited
        /// style to each entry.
        /// </summary>
        private List<int> _targetColumns = new List<int>();

        RenvaLin _ganttView;
        BaseTask[] _tasks;

        /// <summary>
        /// Starts as clones of the row task's styles; edits land in these entries and reach the
        /// tasks only when OK runs ChangeFieldStylesCommand.
        /// </summary>
        List<FieldStyle> _changedFields;
        /// <summary>
        /// Style of the field on screen; it may be newly created and absent from _changedFields
        /// until ApplyChanges adds it.
        /// </summary>
        FieldStyle _oldField;
        /// <summary>
        /// The StyleField.All entry, used as the second fallback in SetBackColor, SetTextColor and
        /// SetFont; null until such a style exists.
        /// </summary>
        FieldStyle _generalField;

        /// <summary>
        /// Row's displayed style, the last fallback when neither the field nor the All style sets a
        /// value.
        /// </summary>
        BrateTra.SellaRex _oldStyle;
        /// <summary>
        /// True while SelectField fills the pickers, so their change events do not write back into
        /// _oldField or lock the checkbox.
        /// </summary>
        bool _initializing = false;
        bool _modified = false;
        /// <summary>
        /// Set once ApplyChanges records anything; decides between DialogResult.OK and Ignore.
        /// </summary>
        bool _adjustField = false;

        /// <summary>
        /// _changedFields and _generalField must be filled before FillFieldList, because selecting
        /// a combo index runs SelectField, which searches that list and paints the sample using
        /// _oldStyle.
        /// </summary>
        public FieldStyleForm(RenvaLin ganttView, int rowIndex)
        {
            InitializeComponent();
            this.Font = ganttView.CreateDefaultFont();
            InitializeText();

            fontPicker.ValueChanged += new EventHandler(fontPicker_ValueChanged);
            fontPicker.ColorChanged += new EventHandler(fontPicker_ColorChanged);

            _ganttView = ganttView;
            GanttGrid grid = _ganttView.Grid;
            BrateTra.Row gridRow = grid.Rows[rowIndex];
            _oldStyle = gridRow.StyleDisplay;
            _changedFields = new List<FieldStyle>();
            _tasks = ganttView.GetSelectedTasks(false);
            // Applying to all selected tasks only makes sense with more than one task, so the box
            // is hidden otherwise.
            chkAllTasks.Visible = (_tasks.Length > 1);

            foreach (FieldStyle field in (gridRow.DataSource as BaseTask).FieldStyles)
                _changedFields.Add(field.Clone() as FieldStyle);

            _generalField = FindFieldStyle(StyleField.All, null);
            FillFieldList();

            // select 'targetColumns'
            int gridCol = grid.Selection.LeftCol;
            List<string> fieldNames = new List<string>();
            // Each selected grid column is mapped to a combo index and added once; two columns
            // that resolve to the same entry (unmatched columns all resolve to 0) produce a single
            // target and name.
            while (gridCol <= grid.Selection.RightCol)
            {
                int idx = GetComboBoxIndex(gridCol);
                if (!_targetColumns.Contains(idx))
                {
                    _targetColumns.Add(idx);
                    fieldNames.Add((cbField.Items[idx] as FieldChoice).FieldName);
                }
                gridCol++;
            }
            // The combo box stays when the selection covers exactly one field or the current
            // column is 0 (the All entry); clearing the targets then makes ApplyChanges store only
            // _oldField.
            bool isVisible = ((_targetColumns.Count == 1) || (grid.Col == 0));
            cbField.Visible = isVisible;
            if (isVisible)
                _targetColumns.Clear();
            else
            {
                // Label covers the combo box's place, reaching down to 2 pixels above the font
                // label, and lists the covered field names.
                Label lb = new Label();
                Controls.Add(lb);
                lb.Top = cbField.Top;
                lb.Left = cbField.Left;
                lb.Width = cbField.Width;
                lb.Height = lblFont.Top - cbField.Top - 2;
                lb.Text = string.Join<string>(", ", fieldNames.ToArray());

                lblField.Text = Localization.Strings.FieldStyle.Fields;
            }
        }

        // OnOk
        // generate styles of changed fields.
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Stores the field on screen first, so its edits are in _changedFields before the
            // command reads them.
            ApplyChanges();

            if (_adjustField)
            {
                new ChangeFieldStylesCommand(_ganttView, _tasks, _changedFields).Execute();
                DialogResult = DialogResult.OK;
            }
            else
                DialogResult = DialogResult.Ignore;
        }

        // OnSelectField
        // select a field, and change some values.
        private void cbField_SelectedIndexChanged(object sender, EventArgs e)
        {
            FieldChoice item = cbField.SelectedItem as FieldChoice;
            if (item != null)
            {
                // Must run before SelectField replaces _oldField, or the previous field's edits
                // would be lost.
                ApplyChanges();

                SelectField(item.Field, item.FieldName);
            }
        }

        private void fontPicker_ColorChanged(object sender, EventArgs e)
        {
            // Each picker handler follows the same steps: write the value into _oldField, repaint
            // the sample, then lock the apply box, which also makes ApplyChanges store this field.
            if (!_initializing)
            {
                _oldField.ForeColor = fontPicker.Color;
                SetTextColor();
                SetApplyAllLocked(true);
            }
        }

        private void fontPicker_ValueChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _oldField.Font = fontPicker.Value;
                SetFont();
                SetApplyAllLocked(true);
            }
        }

        private void cpBackColor_ColorChangeCommitted(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _oldField.BackColor = cpBackColor.Color;
                SetBackColor();
                SetApplyAllLocked(true);
            }
        }

        // PROPERTY AREA

        public bool GetApplyAllLocked()
        {
            // True when the current field was edited since it was selected.
            return _modified;
        }

        /// <summary>
        /// Locking disables the box and checks it; unlocking only re-enables it and leaves a check
        /// in place.
        /// </summary>
        public void SetApplyAllLocked(bool modified)
        {
            _modified = modified;
            chkAllTasks.Enabled = !modified;

            if (modified && !chkAllTasks.Checked)
                chkAllTasks.Checked = true;
        }

        private void InitializeText()
        {
            this.Text = Localization.Strings.FieldStyle.FieldStyles;
            lblField.Text = Localization.Strings.FieldStyle.Field;
            lblFont.Text = Localization.Strings.FieldStyle.Font + ":";
            fontPicker.Text = Localization.Strings.FieldStyle.Font + "...";
            lblBackColor.Text = Localization.Strings.FieldStyle.BackColor;
            grpSample.Text = Localization.Strings.FieldStyle.Sample;

            btnOk.Text = Localization.Strings.Common.OK;
            btnCancel.Text = Localization.Strings.Common.Cancel;
        }

        private void SelectField(StyleField field, string fieldName)
        {
            _initializing = true;

            // Reuses the working copy when one exists; a newly created style joins _changedFields
            // only through ApplyChanges.
            _oldField = FindFieldStyle(field, fieldName);
            if (_oldField == null)
                _oldField = FieldStyleCollection.CreateFieldStyle(field, fieldName);
            DisplayField();
            // Pickers take the sample label's values, i.e. the effective values after fallback,
            // not only what the field itself sets.
            fontPicker.Value = lblSample.Font;
            fontPicker.Color = lblSample.ForeColor;
            cpBackColor.Color = lblSample.BackColor;
            SetApplyAllLocked(false);

            _initializing = false;
        }

        private void ApplyChanges()
        {
            // Stores when the box is checked or when the current field was edited.
            if (chkAllTasks.Checked || (GetApplyAllLocked() && (_oldField != null)))
            {
                if (!_changedFields.Contains(_oldField))
                {
                    // The first All style stored becomes the fallback for the other fields' sample
                    // display.
                    if ((_generalField == null) && (_oldField.Field == StyleField.All))
                        _generalField = _oldField;

                    _changedFields.Add(_oldField);
                }

                // For each target a clone of _oldField is retargeted and replaces any entry for
                // that field; targets Duration and Start give two clones, and existing Duration
                // and Start entries are removed.
                if (_targetColumns.Count > 0)
                {
                    foreach (int idx in _targetColumns)
                    {
                        FieldStyle field = (_oldField.Clone() as FieldStyle);
                        FieldChoice item = (cbField.Items[idx] as FieldChoice);
                        field.Field = item.Field;
                        field.FieldName = item.FieldName;

                        FieldStyle oldField = FindFieldStyle(item.Field, item.FieldName);
                        if (oldField != null)
                            _changedFields.Remove(oldField);
                        _changedFields.Add(field);
                    }
                }

                _adjustField = true;
            }
        }

        private FieldStyle FindFieldStyle(StyleField field, string fieldName)
        {
            foreach (FieldStyle fieldStyle in _changedFields)
            {
                // The name is compared only for CustomField, since all custom fields share that
                // one StyleField value; the first match wins and null means none.
                if (fieldStyle.Field == field)
                {
                    if ((field != StyleField.CustomField) || fieldStyle.FieldName.Equals(fieldName))
                        return fieldStyle;
                }
            }
            return null;
        }

        private void DisplayField()
        {
            SetBackColor();
            SetTextColor();
            SetFont();
        }

        // SetBackColor
        // set color of background with selected background color.
        // if the field don't have background color, use the general field's or the row's background color.
        private void SetBackColor()
        {
            // Precedence: the field's own value, then the All style's, then the row's displayed
            // style.
            Color color = Color.Empty;

            if (_oldField.IsBackColorSet())
                color = _oldField.BackColor;
            else if ((_generalField != null) && (_generalField.IsBackColorSet()))
                color = _generalField.BackColor;
            else
                color = _oldStyle.BackColor;

            lblSample.BackColor = color;
            lblSample.Invalidate();
        }

        private void SetTextColor()
        {
            Color color = Color.Empty;

            if (_oldField.IsForeColorSet())
                color = _oldField.ForeColor;
            else if ((_generalField != null) && (_generalField.IsForeColorSet()))
                color = _generalField.ForeColor;
            else
                color = _oldStyle.ForeColor;

            lblSample.ForeColor = color;
            lblSample.Invalidate();
        }

        private void SetFont()
        {
            Font font = null;

            if (_oldField.IsFontSet())
                font = _oldField.Font;
            else if ((_generalField != null) && (_generalField.IsFontSet()))
                font = _generalField.Font;
            else
                font = _oldStyle.Font;

            lblSample.Font = font;
            lblSample.Invalidate();
        }

        private int GetComboBoxIndex(int selectedColumn)
        {
            // Column 0 and below map to entry 0, "All".
            if (selectedColumn <= 0)
                return 0;

            ColumnCollection columns = _ganttView.Columns;
            // Grid column n is the (n-1)th visible column; each hidden column met extends the
            // count. Grid column 3 with column 1 hidden: start 2, i=1 hidden gives 3, so
            // Columns[3] is used.
            int visibleColumn = selectedColumn - 1;
            for (int i = 0; i <= visibleColumn; i++)
            {
                if (columns[i].Visible == false)
                    visibleColumn++;
            }
            BaseColumn column = _ganttView.Columns[visibleColumn];

            visibleColumn = 0;
            // Scans items in order; a property column matches when its Property equals the
            // StyleField as an integer, a custom column when its Name equals the item's name. No
            // match returns 0.
            foreach (FieldChoice field in cbField.Items)
            {
                if ((column is TaskPropertyColumn) && ((int)field.Field == (int)(column as TaskPropertyColumn).Property))
                    return visibleColumn;
                else if ((field.Field == StyleField.CustomField) && (column is CustomFieldColumn)
                    && (field.FieldName == (column as CustomFieldColumn).Name))
                    return visibleColumn;
                visibleColumn++;
            }
            return 0;
        }

        private void FillFieldList()
        {
            List<FieldChoice> fieldList = new List<FieldChoice>();
            // The All entry must stay at index 0, because GetComboBoxIndex returns 0 for column 0
            // and for unmatched columns.
            fieldList.Add(new FieldChoice(StyleField.All, Localization.Strings.TaskProperty.All));
            fieldList.Add(new FieldChoice(StyleField.Name, Localization.Strings.TaskProperty.TaskName));
            fieldList.Add(new FieldChoice(StyleField.Mode, Localization.Strings.TaskProperty.TaskMode));
            fieldList.Add(new FieldChoice(StyleField.Duration, Localization.Strings.TaskProperty.Duration));
            fieldList.Add(new FieldChoice(StyleField.DurationUnits, Localization.Strings.TaskProperty.DurationUnits));
            fieldList.Add(new FieldChoice(StyleField.Start, Localization.Strings.TaskProperty.Start));
            fieldList.Add(new FieldChoice(StyleField.Finish, Localization.Strings.TaskProperty.Finish));
            fieldList.Add(new FieldChoice(StyleField.PercentComplete, Localization.Strings.TaskProperty.PercentComplete));
            fieldList.Add(new FieldChoice(StyleField.ConstraintType, Localization.Strings.TaskProperty.ConstraintType));
            fieldList.Add(new FieldChoice(StyleField.ConstraintDate, Localization.Strings.TaskProperty.ConstraintDate));
            fieldList.Add(new FieldChoice(StyleField.ResourceNames, Localization.Strings.TaskProperty.ResourceNames));
            fieldList.Add(new FieldChoice(StyleField.Notes, Localization.Strings.TaskProperty.Notes));

            //column
            foreach (BaseColumn column in _ganttView.Columns)
            {
                if (column is CustomFieldColumn)
                {
                    CustomFieldColumn col = column as CustomFieldColumn;
                    fieldList.Add(new FieldChoice(StyleField.CustomField, col.Name));
                }
            }

            cbField.DataSource = new BindingSource(fieldList, null);
            cbField.DisplayMember = "FieldName";
            cbField.ValueMember = "Field";
            // Setting SelectedIndex raises SelectedIndexChanged, which loads the chosen field into
            // the pickers.
            int idx = GetComboBoxIndex(_ganttView.Grid.Col);
            cbField.SelectedIndex = ((idx >= 0) ? idx : 0);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases only the designer container; the controls go with base.Dispose.
            if (disposing && (components != null))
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
            this.cbField = new System.Windows.Forms.ComboBox();
            this.grpSample = new System.Windows.Forms.GroupBox();
            this.lblSample = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblBackColor = new System.Windows.Forms.Label();
            this.lblFont = new System.Windows.Forms.Label();
            this.lblField = new System.Windows.Forms.Label();
            this.chkAllTasks = new System.Windows.Forms.CheckBox();
            this.cpBackColor = new ColorPicker();
            this.fontPicker = new Printing.FontPicker();
            this.grpSample.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbField
            // 
            this.cbField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbField.FormattingEnabled = true;
            this.cbField.Location = new System.Drawing.Point(11, 27);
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
            // chkAllTasks
            // 
            this.chkAllTasks.AutoSize = true;
            this.chkAllTasks.Location = new System.Drawing.Point(11, 301);
            this.chkAllTasks.Name = "_chkAllTasks";
            this.chkAllTasks.Size = new System.Drawing.Size(154, 19);
            this.chkAllTasks.TabIndex = 3;
            this.chkAllTasks.Text = "Apply for all selected tasks";
            this.chkAllTasks.UseVisualStyleBackColor = true;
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
            this.Controls.Add(this.chkAllTasks);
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

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox cbField;
        private System.Windows.Forms.GroupBox grpSample;
        private System.Windows.Forms.Label lblSample;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private Printing.FontPicker fontPicker;
        private System.Windows.Forms.Label lblBackColor;
        private System.Windows.Forms.Label lblFont;
        private System.Windows.Forms.Label lblField;
        private ColorPicker cpBackColor;
        /// <summary>
        /// Hidden for a single task, and forced checked and disabled by SetApplyAllLocked once the
        /// current field is edited.
        /// </summary>
        private System.Windows.Forms.CheckBox chkAllTasks;
    }
}
