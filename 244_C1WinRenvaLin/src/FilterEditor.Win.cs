/*
 * Dialog that edits an AdvancedFilter as grid rows of and/or, field, test operator and value.
 * Initialize clones the filter's conditions into a BindingList bound to the grid, so edits only
 * touch copies until Save or Apply. Choosing a field rebuilds that row's operator list and swaps
 * the type of its value cell. Choosing an operator can switch a date value cell between a calendar
 * and a text box. Save and Apply copy the unbound value column into the conditions, validate them,
 * and then either change an existing filter through an undoable ChangeAdvancedFilterCommand or add
 * a new filter to the collection, asking first before a same-named filter is overwritten.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
    using GanttViewBase = C1.Win.RenvaLin.RenvaLin;

    internal partial class AdvancedFilterEditor : Form, ITaskFilterEditor
    {
        GanttViewBase _ganttView;
        AdvancedFilter _filter;
        /// <summary>
        /// Working copies shown in the grid. Row i of the grid is always condition i here, and both
        /// gridView[col, row] and _conditions[row] rely on that.
        /// </summary>
        BindingList<ConditionTaskFilter> _conditions = new BindingList<ConditionTaskFilter>();
        /// <summary>
        /// Saved filters are added to this collection, and name clashes are checked against it. The
        /// Items setter replaces it.
        /// </summary>
        AdvancedFilterCollection _items = new AdvancedFilterCollection();

        /// <summary>
        /// Decides whether Apply is visible (in OnLoad), whether Save closes the dialog, and
        /// whether closing with OK applies the filter.
        /// </summary>
        bool _showApplyButton = true;
        /// <summary>
        /// Set by cell edits and by Delete. An existing filter is changed on Save only when this is
        /// set. It is cleared after a save and after Shown has filled the grid.
        /// </summary>
        bool _cellChanged;

        /// <summary>
        /// Only stores the flag. The Apply button reads it in OnLoad, so it has to be set before
        /// the dialog is shown.
        /// </summary>
        public bool ShowApplyButton
        {
            set
            {
                if (_showApplyButton != value)
                {
                    _showApplyButton = value;
                }
            }
        }

        public AdvancedFilterCollection Items
        {
            set
            {
                _items = value;
            }
        }

        public AdvancedFilterEditor()
        {
            InitializeComponent();
            Localize();
        }

        public void Initialize(GanttViewBase ganttView, BaseTaskFilter filter)
        {
            // _ganttView has to be set before InitializeGridView, which reads its columns to add
            // the custom-field choices.
            _ganttView = ganttView;
            this.Font = _ganttView.GetDialogFont();

            // Callers must pass an AdvancedFilter, because its Conditions are read just below.
            _filter = filter as AdvancedFilter;

            InitializeGridView();

            if (_filter.Conditions.Count > 0)
            {
                var conditions = _filter.Conditions;
                for (int index = 0; index < conditions.Count; index++)
                {
                    // Cloned so that grid edits do not reach the stored filter until
                    // ApplyChangesRes writes them back.
                    _conditions.Add(conditions[index].Clone() as ConditionTaskFilter);
                }
            }
            // Attached after the clones are added, so loading the existing rows does not reset
            // their operators.
            _conditions.ListChanged += new ListChangedEventHandler(_conditions_ListChanged);
        }

        private void _conditions_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Only a change to UniqueIdentity, the field column's bound property, matters here. A
            // new field choice reloads the row's operators, clears the chosen operator and
            // replaces the value cell.
            if (e.PropertyDescriptor != null && e.PropertyDescriptor.Name == "UniqueIdentity")
            {
                var condition = _conditions[e.NewIndex];
                int newIndex = e.NewIndex;

                AssignTestOperators(newIndex, condition.FilterField, condition.FilterFieldName);
                // Cleared because the previous operator may not be offered for the new field's
                // type.
                condition.TestOperator = null;

                UpdateValuesSelectionControl(newIndex, condition.FilterField, condition.FilterFieldType);
            }
        }

        public void ApplyChanges()
        {
           ApplyChangesRes();
        }

        /// <summary>
        /// Returns false only when the user declines an overwrite. It returns true otherwise,
        /// including when _filter is null or nothing changed.
        /// </summary>
        public bool ApplyChangesRes()
        {
            if (_filter != null)
            {
                List<ConditionTaskFilter> newConditions = new List<ConditionTaskFilter>();
                foreach (var condition in _conditions)
                {
                    // Rows that lack a field or an operator are dropped from the saved list
                    // without a message.
                    if ((condition.FilterField != FilterField.None) && (condition.TestOperator != null))
                    {
                        newConditions.Add(condition);
                    }
                }

                string newName = txtFilterName.Text.Trim();
                // For a filter already in the collection, nothing is written unless a cell
                // changed. A rename is checked for clashes only when it differs ignoring case, so
                // renaming "Late" to "late" skips the check.
                if (_items.Contains(_filter))
                {
                   if (_cellChanged)
                    {
                        if (string.Compare(_filter.Name, newName, true) != 0 && !CanOverwrite(newName))
                            return false;

                        ((ICommand)new ChangeAdvancedFilterCommand(_ganttView, _filter, newName, newConditions)).Execute();
                    }
                }
                else
                {
                    // A new filter's name is always checked, and then the filter is updated and
                    // added directly rather than through a command.
                    if (!CanOverwrite(newName))
                        return false;
                    _filter.UpdateFilterAction(newName, newConditions);
                    _items.Add(_filter);
                }
                _cellChanged = false;
            }
            return true;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // base runs first so Closing handlers can cancel. The filter is applied only if
            // closing was not cancelled, the Apply button is shown and the result is OK. Only the
            // Apply button sets OK while it is shown.
            base.OnClosing(e);

            if (_showApplyButton && !e.Cancel)
            {
                if (DialogResult == DialogResult.OK)                       
                    ((ICommand)new FilterCommand(_ganttView, _filter)).Execute();
            }

            // Empties the working copies and detaches the handler that Shown attaches.
            _conditions.Clear();
            gridView.CellValueChanged -= new DataGridViewCellEventHandler(gridView_CellValueChanged);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            btnApply.Visible = _showApplyButton;
            // Save stays disabled until a dirty cell or Delete enables it.
            btnSave.Enabled = false;
        }

        private void gridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridViewRow row = gridView.Rows[e.RowIndex];
            object value = row.HeaderCell.Value;
            string headerValue = value != null ? value.ToString() : "";

            TextFormatFlags flags = TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.PreserveGraphicsTranslateTransform;

            Point p = new Point(e.RowBounds.Left + 2, e.RowBounds.Top + 4);

            // The header of the current row is filled LightSteelBlue and other headers use their
            // own back color. The header text is then drawn 2 px right of and 4 px below the row's
            // top-left corner.
            e.Graphics.FillRectangle(
                new SolidBrush((gridView.CurrentCell != null) && (e.RowIndex == gridView.CurrentCell.RowIndex) ? Color.LightSteelBlue : row.HeaderCell.Style.BackColor),
                new Rectangle(e.RowBounds.Left, e.RowBounds.Top, row.HeaderCell.Size.Width, row.HeaderCell.Size.Height));

            TextRenderer.DrawText(e.Graphics, headerValue, gridView.Font, p, gridView.RowHeadersDefaultSellaRex.ForeColor, flags);
        }

        private void gridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            // Every added row gets the localized label in its header cell, and RowPostPaint draws
            // that label.
            gridView.Rows[e.RowIndex].HeaderCell.Value = Localization.Strings.Filter.FilterBy;
        }

        private void gridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            System.Windows.Forms.ComboBox comboBox = e.Control as System.Windows.Forms.ComboBox;
            if (comboBox != null)
            {
                // Removing the handler before adding it keeps it attached once, even when the same
                // editing combo is shown for many cells.
                comboBox.SelectedValueChanged -= combo_SelectionChangeCommitted;
                comboBox.SelectedValueChanged += combo_SelectionChangeCommitted;
            }
        }

        private void gridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
            // Committing right away pushes a combo choice into the bound condition, so a field
            // change raises ListChanged without leaving the cell.
            gridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void combo_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ComboBox combo = sender as ComboBox;

            // The current row index doubles as the index into _conditions.
            int rowIndex = gridView.CurrentRow.Index;
            object item0 = combo.SelectedValue;
            object item = combo.SelectedItem;

            ConditionTaskFilter condition = _conditions[rowIndex];
            // Only the operator cells hold BaseTestOperator values, so choices in the other combos
            // are ignored here. Field changes arrive through ListChanged.
            if (item0 is BaseTestOperator)
            {
                BaseTestOperator testOperator = item0 as BaseTestOperator;
                condition.TestOperator = testOperator;
                UpdateValuesSelectionControlAfterTestOperatorChanged(rowIndex, testOperator);
            }
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // The values column is not bound, so its cells are copied into the conditions before
            // they are validated.
            LoadFilterValues();
            if (VerifyNameAndConditions())
            {
                // OK is set only after a successful save. Setting DialogResult closes the modal
                // form, and OnClosing then applies the filter.
                if (ApplyChangesRes())
                    DialogResult = DialogResult.OK;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            LoadFilterValues();
            if (VerifyNameAndConditions())
            {
                if (ApplyChangesRes())
                {
                    // With Apply hidden, Save closes the dialog. Otherwise the dialog stays open
                    // and Save is disabled until the next edit.
                    if (!_showApplyButton)
                        DialogResult = DialogResult.OK;
                    btnSave.Enabled = false;
                }
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            _conditions.Clear();
            // Empties both the bound list and the grid rows.
            gridView.Rows.Clear();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (gridView.CurrentCell == null)
                return;

            // The grid row index maps straight to the condition index. Delete marks the dialog
            // changed, so Save writes the reduced list for an existing filter.
            _conditions.RemoveAt(gridView.CurrentCell.RowIndex);
            btnSave.Enabled = true;
            _cellChanged = true;
        }

        private void AdvancedFilterEditor_Shown(object sender, EventArgs e)
        {
            if (_filter != null)
            {
                // Fills the parts that binding does not cover: the name, each row's operator list
                // and choice, and each row's value cell.
                txtFilterName.Text = _filter.Name;
                if (_filter.Conditions.Count > 0)
                {
                    for (int rowIndex = 0; rowIndex < _conditions.Count; rowIndex++)
                    {
                        ConditionTaskFilter condition = _conditions[rowIndex];

                        // Rows without a field or an operator keep only their bound columns.
                        if (condition.FilterField != FilterField.None && condition.TestOperator != null)
                        {
                            // The operator list and choice are restored only when the condition
                            // still validates, for example while its custom column still exists.
                            // The value cell is rebuilt either way.
                            if (ValidateCondition(condition))
                            {
                                AssignTestOperators(rowIndex, condition.FilterField, condition.FilterFieldName);
                                gridView[2, rowIndex].Value = condition.TestOperator.Name;
                            }

                            UpdateValuesSelectionControl(rowIndex, condition.FilterField, condition.FilterFieldType);

                            TestOperator opr = condition.TestOperator;
                            // Within operators show FilterValue, and the others show
                            // ValueToFilter. For a resource combo, the value is first added as an
                            // item and selected.
                            if (opr is IsWithinOperator || opr is IsNotWithinOperator)
                            {
                                if (!AddToResouceDropDown(gridView[3, rowIndex], condition.FilterValue))
                                    gridView[3, rowIndex].Value = condition.FilterValue;
                            }
                            else
                            {
                                if (!AddToResouceDropDown(gridView[3, rowIndex], condition.ValueToFilter))
                                   gridView[3, rowIndex].Value = condition.ValueToFilter;
                            }
                        }
                    }
                }
            }
            // Attached only after loading, so the values set in code above do not mark the dialog
            // changed. The flag is reset for the same reason.
            gridView.CellValueChanged += new DataGridViewCellEventHandler(gridView_CellValueChanged);
            _cellChanged = false;
        }

        private void gridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // The first row's and/or cell becomes a read-only text cell. AdvancedFilter.Verify
            // ignores the combination operator of the first condition, and CellPainting hides the
            // cell's text.
            if (gridView.Rows.Count > 0 && !(gridView[0, 0] is DataGridViewTextBoxCell))
            {
                gridView[0, 0] = new DataGridViewTextBoxCell();
                gridView[0, 0].ReadOnly = true;
            }
        }

        private void gridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            _cellChanged = true;
        }

        private void gridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Delete is disabled while the current row is the grid's new-row placeholder.
            if (gridView.CurrentCell != null)
                btnDelete.Enabled = !gridView.Rows[gridView.CurrentCell.RowIndex].IsNewRow;

            if (e.RowIndex == 0 && e.ColumnIndex == 0)
            {
                // Painting the text in the back color makes the first row's and/or value
                // invisible.
                e.SellaRex.ForeColor = e.SellaRex.BackColor;
                e.SellaRex.SelectionForeColor = e.SellaRex.SelectionBackColor;
            }
        }

        private void gridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Column 3 is the values column. A typed resource name that is not yet listed is added
            // to the combo's items so the cell accepts it, and the editor text is set to it.
            if (e.ColumnIndex == 3 && AddToResouceDropDown(gridView[e.ColumnIndex, e.RowIndex], e.FormattedValue))
            {
                gridView.EditingControl.Text = e.FormattedValue as string;
            }
        }

        private void AdvancedFilterEditor_KeyPress(object sender, KeyPressEventArgs e)
        {
            // if Esc pressed
            if (e.KeyChar == 27)
            {
                // Character 27 is Esc. Setting DialogResult closes the dialog as Cancel.
                this.DialogResult = DialogResult.Cancel;
            }
        }

        // ------------------------------------------------private methods------------------------------------------------

        private bool CanOverwrite(string newName)
        {
            AdvancedFilter filter = null;
            // The search ignores case, so "Late" matches an existing "LATE". Only the first match
            // is used.
            foreach (AdvancedFilter item in _items)
            {
                if (string.Compare(item.Name, newName, true) == 0)
                {
                    filter = item;
                    break;
                }
            }

            if (filter != null)
            {
                // If the user answers No, the save is refused. If the user answers Yes, the
                // existing filter is removed before the caller adds or updates its own.
                if (MessageBox.Show(this, string.Format(Strings.Filter.FilterOverwrite, newName), "RenvaLin", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                    return false;
                _items.Remove(filter);
            }

            return true;
        }

        private void InitializeGridView()
        {
            gridView.Columns.Clear();
            gridView.AutoGenerateColumns = false;

            // Setting the source to null first forces a full rebind to the fresh condition list.
            gridView.DataSource = null;
            gridView.DataSource = _conditions;

            gridView.RowHeadersWidth = 70;

            // Initialize combinationOperator
            DataGridViewComboBoxColumn combinationOperatorColumn = new DataGridViewComboBoxColumn();
            combinationOperatorColumn.HeaderText = Strings.Filter.AndOr;
            combinationOperatorColumn.Width = 85;
            // A Dictionary bound through a BindingSource exposes KeyValuePair items. Value is
            // displayed, and Key, the enum, is written into the CombinationOperator property.
            Dictionary<CombinationOperator, string> operatorItems = new Dictionary<CombinationOperator, string>();
            operatorItems[CombinationOperator.And] = Strings.Filter.And;
            operatorItems[CombinationOperator.Or] = Strings.Filter.Or;

            BindingSource operatorBinding = new BindingSource(operatorItems, null);
            combinationOperatorColumn.DataSource = operatorBinding;

            combinationOperatorColumn.DataPropertyName = "CombinationOperator";
            combinationOperatorColumn.DisplayMember = "Value";
            combinationOperatorColumn.ValueMember = "Key";
            gridView.Columns.Add(combinationOperatorColumn);

            // Initialize Field names
            DataGridViewComboBoxColumn fieldColumn = new DataGridViewComboBoxColumn();
            fieldColumn.HeaderText = Strings.Filter.FieldName;
            fieldColumn.Width = 150;
            BindingList<FilterFieldItem> fieldItems = new BindingList<FilterFieldItem>();
            {
                fieldItems.Add(new FilterFieldItem(FilterField.None, Strings.Filter.FilterField_None));
                fieldItems.Add(new FilterFieldItem(FilterField.ConstraintDate, Strings.Filter.FilterField_ConstraintDate));
                fieldItems.Add(new FilterFieldItem(FilterField.ConstraintType, Strings.Filter.FilterField_ConstraintType));
                fieldItems.Add(new FilterFieldItem(FilterField.Deadline, Strings.Filter.FilterField_Deadline));
                fieldItems.Add(new FilterFieldItem(FilterField.Duration, Strings.Filter.FilterField_Duration));
                fieldItems.Add(new FilterFieldItem(FilterField.DurationOnly, Strings.Filter.FilterField_DurationOnly));
                fieldItems.Add(new FilterFieldItem(FilterField.DurationUnits, Strings.Filter.FilterField_DurationUnits));
                fieldItems.Add(new FilterFieldItem(FilterField.Finish, Strings.Filter.FilterField_Finish));
                fieldItems.Add(new FilterFieldItem(FilterField.Milestone, Strings.Filter.FilterField_Milestones));
                fieldItems.Add(new FilterFieldItem(FilterField.Mode, Strings.Filter.FilterField_Mode));
                fieldItems.Add(new FilterFieldItem(FilterField.Name, Strings.Filter.FilterField_Name));
                fieldItems.Add(new FilterFieldItem(FilterField.Notes, Strings.Filter.FilterField_Notes));
                fieldItems.Add(new FilterFieldItem(FilterField.OutlineLevel, Strings.Filter.FilterField_OutlineLevel));
                fieldItems.Add(new FilterFieldItem(FilterField.PercentComplete, Strings.Filter.FilterField_PercentComplete));
                fieldItems.Add(new FilterFieldItem(FilterField.ResourceNames, Strings.Filter.FilterField_ResourceNames));
                fieldItems.Add(new FilterFieldItem(FilterField.Start, Strings.Filter.FilterField_Start));
                fieldItems.Add(new FilterFieldItem(FilterField.Summary, Strings.Filter.FilterField_Summary));

                // Adds one extra entry for each CustomFieldColumn. All of them share
                // FilterField.Custom and are told apart by name, and each carries the column's
                // data type.
                foreach (BaseColumn baseColumn in _ganttView.Columns)
                {
                    if ((baseColumn as CustomFieldColumn) != null)
                    {
                        CustomFieldColumn customColumn = baseColumn as CustomFieldColumn;
                        // initialize item for the custom field
                        fieldItems.Add(new FilterFieldItem(FilterField.Custom, customColumn.Name, customColumn.DataType));
                    }
                }
            }
            // The column binds UniqueIdentity rather than FilterField, because every custom field
            // shares FilterField.Custom. Changing it raises _conditions_ListChanged.
            fieldColumn.DataPropertyName = "UniqueIdentity";
            fieldColumn.DataSource = fieldItems;
            fieldColumn.DisplayMember = "Name";
            fieldColumn.ValueMember = "UniqueIdentity";
            gridView.Columns.Add(fieldColumn);

            // Initialize Test operators
            DataGridViewComboBoxColumn testConditionColumn = new DataGridViewComboBoxColumn();
            testConditionColumn.HeaderText = Strings.Filter.Test;
            testConditionColumn.Width = 150;
            // Unbound and without a shared source, because each cell gets its own operator list in
            // AssignTestOperators.
            gridView.Columns.Add(testConditionColumn);

            // Initialize values
            gridView.Columns.Add("values", Strings.Filter.Values);

            // Column order is fixed: 0 is and/or, 1 is field, 2 is operator and 3 is values. Code
            // elsewhere indexes gridView[2, row] and gridView[3, row].
            gridView.Columns[3].Width = 160;

            gridView.RowHeadersDefaultSellaRex.Padding = new Padding(gridView.RowHeadersWidth);

            // These three handlers are wired in code, and the other grid events are wired in the
            // designer.
            gridView.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(gridView_DataBindingComplete);
            gridView.CellPainting += new DataGridViewCellPaintingEventHandler(gridView_CellPainting);
            gridView.CellValidating += new DataGridViewCellValidatingEventHandler(gridView_CellValidating);
        }

        private void Localize()
        {
          this.Text =  Strings.Filter.Title_AdvancedFilter;
            lblFilterName.Text = Strings.Filter.Name;
            btnApply.Text = Strings.Common.Apply;
            btnSave.Text = Strings.Common.Save;
            btnCancel.Text = Strings.Common.Cancel;
            btnClear.Text = Strings.Filter.Clear;
            btnDelete.Text = Strings.Filter.Delete;
        }

        private void AssignTestOperators(int rowIndex, FilterField field, string fieldName)
        {
            DataGridViewComboBoxCell testOperatorCell = (DataGridViewComboBoxCell)gridView[2, rowIndex];
            // The source and value are cleared before the new list is set, so the old operator is
            // not checked against the new list.
            testOperatorCell.DataSource = null;
            testOperatorCell.Value = null;

            testOperatorCell.DisplayMember = "Name";
            testOperatorCell.DataSource = GetAvailableTestOperators(field, fieldName);
            // No ValueMember is set, so the cell value is the operator object itself.
            // combo_SelectionChangeCommitted reads that object back as SelectedValue.
            testOperatorCell.ValueType = typeof(BaseTestOperator);
        }

        private List<BaseTestOperator> GetAvailableTestOperators(FilterField field, string name)
        {
            // Enums and bool get the two equality operators. Dates and numeric types add the
            // greater, less and within comparisons. Any other type, such as string, gets the
            // widest list. A type that cannot be resolved gives null.
            Type type = GetFieldType(field, name);
            if (type != null)
            {
                List<BaseTestOperator> operators = new List<BaseTestOperator>();
                if (type.IsEnum || type == typeof(bool))
                {
                    operators.Add(TestOperators.Equal);
                    operators.Add(TestOperators.DoesNotEqual);
                }
                else if (type == typeof(DateTime) || Util.IsNumericType(type))
                {
                    operators.Add(TestOperators.Equal);
                    operators.Add(TestOperators.DoesNotEqual);
                    operators.Add(TestOperators.IsGreaterThan);
                    operators.Add(TestOperators.IsGreaterThanOrEqualTo);
                    operators.Add(TestOperators.IsLessThan);
                    operators.Add(TestOperators.IsLessThanOrEqualTo);
                    operators.Add(TestOperators.IsWithin);
                    operators.Add(TestOperators.IsNotWithin);
                }
                else
                {
                    //FilterField.Name, FilterField.Notes, FilterField.ResourceNames
                    operators.Add(TestOperators.Equal);
                    operators.Add(TestOperators.DoesNotEqual);
                    operators.Add(TestOperators.IsGreaterThan);
                    operators.Add(TestOperators.IsGreaterThanOrEqualTo);
                    operators.Add(TestOperators.IsLessThan);
                    operators.Add(TestOperators.IsLessThanOrEqualTo);
                    operators.Add(TestOperators.IsWithin);
                    operators.Add(TestOperators.IsNotWithin);
                    operators.Add(TestOperators.Contain);
                    operators.Add(TestOperators.DoesNotContain);
                    operators.Add(TestOperators.ContainExactly);
                }

                return operators;
            }
            return null;
        }

        private Type GetFieldType(FilterField field, string name)
        {
            // Built-in fields map to fixed types. A custom field takes its type from the column
            // found by name. None, or a custom column that is no longer present, gives null.
            switch (field)
            {
                case FilterField.ConstraintDate:
                case FilterField.Deadline:
                case FilterField.Finish:
                case FilterField.Start:
                    return typeof(DateTime);
                case FilterField.Duration:
                case FilterField.PercentComplete:
                    return typeof(double);
                case FilterField.OutlineLevel:
                    return typeof(int);
                case FilterField.ConstraintType:
                    return typeof(ConstraintType);
                case FilterField.DurationOnly:
                case FilterField.Milestone:
                case FilterField.Summary:
                    return typeof(bool);
                case FilterField.Mode:
                    return typeof(TaskMode);
                case FilterField.DurationUnits:
                    return typeof(DurationUnits);
                case FilterField.Name:
                case FilterField.Notes:
                case FilterField.ResourceNames:
                    return typeof(string);
                case FilterField.Custom:
                    CustomFieldColumn column = _ganttView.Columns.FindCustomFieldColumnByName(name);
                    if (column != null)
                        return column.DataType;
                    break;
            }


            return null;
        }

        private void UpdateValuesSelectionControl(int rowIndex, FilterField filterField, Type type)
        {
            // The default is a plain text cell. Putting a new cell in place discards whatever the
            // row's value cell held.
            DataGridViewCell valueCell = new DataGridViewTextBoxCell();
            BaseTestOperator operatorSelected = _conditions[rowIndex].TestOperator;
            // Example: Start with IsGreaterThan gets a calendar, while Start with IsWithin keeps a
            // text box.
            bool datesUseCalendar = !(operatorSelected is IsWithinOperator || operatorSelected is IsNotWithinOperator);
            switch (filterField)
            {
                case FilterField.ConstraintDate:
                case FilterField.Deadline:
                case FilterField.Finish:
                case FilterField.Start:
                    if (datesUseCalendar)
                        valueCell = CreateCalendarCell();
                    break;
                case FilterField.DurationOnly:
                case FilterField.Milestone:
                case FilterField.Summary:
                    valueCell = CreateBooleanComboBoxCell();
                    break;
                case FilterField.ConstraintType:
                    valueCell = CreateConstraintTypeComboBoxCell();
                    break;
                case FilterField.DurationUnits:
                    valueCell = CreateDurationUnitsComboBoxCell();
                    break;
                case FilterField.Mode:
                    valueCell = CreateTaskModeComboBoxCell();
                    break;
                case FilterField.ResourceNames:
                    valueCell = CreateResourcesComboBoxCell();
                    break;
                case FilterField.Custom:
                    // A custom field gets a calendar, a yes/no combo or an enum combo only for
                    // those types. Any other type keeps the text cell.
                    if (type == typeof(DateTime) && datesUseCalendar)
                        valueCell = CreateCalendarCell();
                    else if (type == typeof(bool))
                        valueCell = CreateBooleanComboBoxCell();
                    else if (type != null && type.IsEnum)
                        valueCell = CreateCustomEnumComboBoxCell(type);
                    break;
                default:
                    break;
            }

            // update value cell
            gridView[3, rowIndex] = valueCell;
        }

        private DataGridViewCell CreateCalendarCell()
        {
            CalendarCell calendarCell = new CalendarCell();
            // A new calendar cell starts at today's date.
            calendarCell.Value = DateTime.Today;
            return calendarCell;
        }

        private DataGridViewCell CreateBooleanComboBoxCell()
        {
            DataGridViewComboBoxCell booleanComboBoxCell = new DataGridViewComboBoxCell();

            // custom item to associate key value pair for its member display value
            Dictionary<bool, string> items = new Dictionary<bool, string>();
            items[true] = Strings.Common.Yes;
            items[false] = Strings.Common.No;

            // The cell shows the Value text and stores the bool Key.
            booleanComboBoxCell.DataSource = new BindingSource(items, null);
            booleanComboBoxCell.DisplayMember = "Value";
            booleanComboBoxCell.ValueMember = "Key";
            return booleanComboBoxCell;
        }

        private DataGridViewCell CreateConstraintTypeComboBoxCell()
        {
            Dictionary<ConstraintType, string> items = new Dictionary<ConstraintType, string>();
            items[ConstraintType.Default] = Strings.Task.ConstraintType_Default;
            items[ConstraintType.StartNoEarlierThan] = Strings.Task.ConstraintType_StartNoEarlier;
            items[ConstraintType.StartNoLaterThan] = Strings.Task.ConstraintType_StartNoLater;
            items[ConstraintType.FinishNoEarlierThan] = Strings.Task.ConstraintType_FinishNoEarlier;
            items[ConstraintType.FinishNoLaterThan] = Strings.Task.ConstraintType_FinishNoLater;
            items[ConstraintType.MustStartOn] = Strings.Task.ConstraintType_MustStartOn;
            items[ConstraintType.MustFinishOn] = Strings.Task.ConstraintType_MustFinishOn;

            DataGridViewComboBoxCell constraintTypeComboBoxCell = new DataGridViewComboBoxCell();
            constraintTypeComboBoxCell.DataSource = new BindingSource(items, null);
            constraintTypeComboBoxCell.DisplayMember = "Value";
            constraintTypeComboBoxCell.ValueMember = "Key";
            return constraintTypeComboBoxCell;
        }

        private DataGridViewCell CreateTaskModeComboBoxCell()
        {
            Dictionary<TaskMode, string> items = new Dictionary<TaskMode, string>();
            items[TaskMode.Automatic] = Strings.Common.Auto;
            items[TaskMode.Manual] = Strings.Common.Manual;

            DataGridViewComboBoxCell taskModeComboBoxCell = new DataGridViewComboBoxCell();
            taskModeComboBoxCell.DataSource = new BindingSource(items, null);
            taskModeComboBoxCell.DisplayMember = "Value";
            taskModeComboBoxCell.ValueMember = "Key";
            return taskModeComboBoxCell;
        }

        private DataGridViewCell CreateResourcesComboBoxCell()
        {
            // This combo accepts typed names as well as the resource names loaded here when the
            // cell is created.
            DataGridViewComboBoxCellExtended resourcesComboBoxCell = new DataGridViewComboBoxCellExtended();
            foreach (Resource resource in _ganttView.Resources)
            {
                resourcesComboBoxCell.Items.Add(resource.Name);
            }
            return resourcesComboBoxCell;
        }

        private DataGridViewCell CreateDurationUnitsComboBoxCell()
        {
            Dictionary<DurationUnits, string> items = new Dictionary<DurationUnits, string>();
            items[DurationUnits.Minutes] = Strings.Filter.DurationUnits_Minutes;
            items[DurationUnits.Hours] = Strings.Filter.DurationUnits_Hours;
            items[DurationUnits.Days] = Strings.Filter.DurationUnits_Days;
            items[DurationUnits.Weeks] = Strings.Filter.DurationUnits_Weeks;
            items[DurationUnits.Months] = Strings.Filter.DurationUnits_Months;

            DataGridViewComboBoxCell durationUnitsComboBoxCell = new DataGridViewComboBoxCell();
            durationUnitsComboBoxCell.DataSource = new BindingSource(items, null);
            durationUnitsComboBoxCell.DisplayMember = "Value";
            durationUnitsComboBoxCell.ValueMember = "Key";
            return durationUnitsComboBoxCell;
        }

        private DataGridViewCell CreateCustomEnumComboBoxCell(Type enumType)
        {
            // Enum.GetValues yields the enum values themselves, so each item is shown by its
            // ToString, and ValueType keeps the stored value typed as the enum.
            Array items = Enum.GetValues(enumType);
            DataGridViewComboBoxCell enumComboBoxCell = new System.Windows.Forms.DataGridViewComboBoxCell();
            enumComboBoxCell.DataSource = items;
            enumComboBoxCell.ValueType = enumType;
            return enumComboBoxCell;
        }

        private void UpdateValuesSelectionControlAfterTestOperatorChanged(int rowIndex, BaseTestOperator testOpr)
        {
            ConditionTaskFilter condition = _conditions[rowIndex];
            FilterField field = condition.FilterField;
            DataGridViewCell valueCell = gridView[3, rowIndex];
            // Only date fields are affected, including custom DateTime columns. Other fields keep
            // their current value cell.
            bool isDateField;
            switch (field)
            {
                case FilterField.ConstraintDate:
                case FilterField.Deadline:
                case FilterField.Finish:
                case FilterField.Start:
                    isDateField = true;
                    break;
                case FilterField.Custom:
                    isDateField = condition.FilterFieldType == typeof(DateTime);
                    break;
                default:
                    isDateField = false;
                    break;
            }

            if (isDateField)
            {
                // Within operators need a text box, and every other operator needs a calendar. A
                // cell that already has the right kind is kept.
                if (testOpr is IsWithinOperator || testOpr is IsNotWithinOperator)
                {
                    if (valueCell is CalendarCell)
                        valueCell = new DataGridViewTextBoxCell();
                }
                else
                {
                    if (!(valueCell is CalendarCell))
                        valueCell = CreateCalendarCell();
                }
            }

            // A cell still attached to the grid is the existing one. Only a newly created cell has
            // no DataGridView and has to be placed.
            if (valueCell.DataGridView == null)
                gridView[3, rowIndex] = valueCell;
        }

        private bool VerifyNameAndConditions()
        {
            // The checks run in order: at least one row, every row valid, then a non-empty name.
            // The first failure shows its message and returns false.
            if (_conditions.Count > 0)
            {
                if (!ValidateConditions())
                {
                    ShowMessageBox(Strings.Filter.Msg_InvalidCondition);
                    return false;
                }
            }
            else
            {
                ShowMessageBox(Strings.Filter.Msg_NoConditionExist);
                return false;
            }

            if (string.IsNullOrEmpty(txtFilterName.Text))
            {
                ShowMessageBox(Strings.Filter.Msg_EmptyFilterName);
                return false;
            }

            return true;
        }

        private bool ValidateConditions()
        {
            foreach (ConditionTaskFilter condition in _conditions)
            {
                if (!ValidateCondition(condition))
                {
                    return false;
                }
            }

            return true;
        }

        private bool ValidateCondition(ConditionTaskFilter condition)
        {
            FilterField filterField = condition.FilterField;
            string fieldName = condition.FilterFieldName;
            BaseTestOperator testOperator = condition.TestOperator;

            // A custom field whose column no longer exists is invalid.
            if (filterField == FilterField.Custom && _ganttView.Columns.FindCustomFieldColumnByName(fieldName) == null)
                return false;

            if (filterField != FilterField.None && testOperator != null)
            {
                // Text fields may be left without a value. All other fields need one.
                if (HasToSpecifyFilterValue(condition) && condition.FilterValue == null)
                    return false;

                // Operators are matched by their display name against the list allowed for the
                // field's current type.
                string trimmedOprName = testOperator.Name;
                List<BaseTestOperator> availableOperators = GetAvailableTestOperators(filterField, fieldName);
                foreach (BaseTestOperator item in availableOperators)
                {
                    if (item.Name == trimmedOprName)
                        return true;
                }
            }

            return false;
        }

        private bool HasToSpecifyFilterValue(ConditionTaskFilter condition)
        {
            FilterField filterField = condition.FilterField;
            switch (filterField)
            {
                case FilterField.Name:
                case FilterField.Notes:
                case FilterField.ResourceNames:
                    return false;
                case FilterField.Custom:
                    if (condition.FilterFieldType == typeof(string))
                        return false;
                    break;
                default:
                    break;
            }

            return true;
        }

        private void ShowMessageBox(string message)
        {
            MessageBox.Show(this, message, "RenvaLin", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        // load user input to filter
        private void LoadFilterValues()
        {
            for (int row = 0; row < _conditions.Count; ++row)
            {
                // The values column is unbound, so each row's column-3 cell value is copied into
                // the condition at the same index.
                _conditions[row].FilterValue = gridView[3, row].Value;
            }
        }

        private bool AddToResouceDropDown(DataGridViewCell cell, object value)
        {
            DataGridViewComboBoxCellExtended refCell = cell as DataGridViewComboBoxCellExtended;
            // Works only for the extended resource combo. It returns true after adding and
            // selecting a missing value. It returns false for other cells, a null value or a value
            // already listed, and callers then set Value themselves.
            if (refCell != null && value != null && !refCell.Items.Contains(value))
            {
                refCell.Items.Add(value);
                refCell.Value = value;
                return true;
            }

            return false;
        }

        //==============================================================================
        #region ** DataGridViewComboBoxCellExtended
        private class DataGridViewComboBoxCellExtended : DataGridViewComboBoxCell
        {
            public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewSellaRex dataGridViewSellaRex)
            {
                base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewSellaRex);

                DataGridViewComboBoxEditingControl comboxCtrl = this.DataGridView.EditingControl as DataGridViewComboBoxEditingControl;
                // DropDown lets the user type free text, where the grid's default combo style
                // allows only listed items.
                comboxCtrl.DropDownStyle = ComboBoxStyle.DropDown;
            }

            public override Type EditType
            {
                get
                {
                    return typeof(DataGridViewComboBoxEditingControl);
                }
            }
        }
        #endregion
        //==============================================================================
    }
}
