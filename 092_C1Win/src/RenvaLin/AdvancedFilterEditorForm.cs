/*
 * Runs a modal dialog that edits the conditions and name of an advanced task filter, working on
 * cloned condition objects until the user saves. Initialize copies the filter's conditions into a
 * binding list shown in a four-column grid (combination operator, field, test operator, value),
 * and the shown-event handler fills the unbound cells from those copies. Combo-box selection
 * handlers keep each condition's field, operator and value editor in step as the user edits. Apply
 * and Save copy the value cells into the conditions, validate them, and write them back to the
 * filter and the shared custom-filter collection, asking before replacing a filter of the same
 * name. Closing with OK can then run a command that applies the filter to the owner view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace C1.Win.RenvaLin
{
	/// <summary>
	/// Advanced filter Editor dialog.
	/// </summary>
	internal class AdvancedFilterEditorForm : Form, ITaskFilterEditor
	{
		#region Fields
		private RenvaLin _ownerView;
		private AdvancedFilter _currFilter;
		/// <summary>
		/// Set only by OnCellValueChanged, which is attached after OnShown fills the grid, so
		/// loading does not count as an edit; SaveFilter reads it to decide whether an
		/// already-listed filter needs rewriting.
		/// </summary>
		private bool _hasChanged = false;

		/// <summary>
		/// Working copies of the edited filter's conditions, bound as the grid's data source so row
		/// i edits item i; the filter itself is untouched until SaveFilter.
		/// </summary>
		private BindingList<ConditionTaskFilter> _conditionFilters = new BindingList<ConditionTaskFilter>();
		/// <summary>
		/// When true, a close with DialogResult.OK runs the change-filter command and the Apply
		/// button is shown; when false, Save closes the dialog instead.
		/// </summary>
		private bool _filterToBeApplied = true;
		/// <summary>
		/// Shared list of saved filters used to detect name clashes; starts empty unless SetFilters
		/// supplies the caller's collection.
		/// </summary>
		private AdvancedFilterCollection _customFilters = new AdvancedFilterCollection();

		private IContainer components = null;
		private DataGridView _gridView;
		private Button _applyButton;
		private Button _cancelButton;
		private Button _clearButton;
		private Button _saveButton;
		private Label _descriptionLabel;
		private TextBox _descriptionBox;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="AdvancedFilterEditorForm"/> class.
		/// </summary>
		public AdvancedFilterEditorForm()
		{
			InitializeComponent();

			// Must follow InitializeComponent, since it writes text into controls that method
			// creates.
			SetLabels();
		}
		#endregion

		#region ITaskFilterEditor Members
		/// <summary>
		/// Initializes the advanced task filter editor.
		/// </summary>
		/// <param name="ownerView">The parent tree view.</param>
		/// <param name="taskFilter">The <see cref="BaseTaskFilter"/> to be edited.</param>
		public void Initialize(RenvaLin ownerView, BaseTaskFilter taskFilter)
		{
			// Must be set before InitializeGridView, which reads the owner's columns to list
			// custom fields.
			_ownerView = ownerView;
			Font = _ownerView.CreateDefaultFont();

			// A filter of another type gives null here, and the Conditions access below then
			// throws.
			_currFilter = taskFilter as AdvancedFilter;
			InitializeGridView();
			if (_currFilter.Conditions.Count > 0)
			{
				List<ConditionTaskFilter> conds = _currFilter.Conditions;
				for (int i = 0; i < conds.Count; i++)
				{
					// Each condition is cloned so that edits made in the grid and then cancelled
					// leave the original filter unchanged.
					_conditionFilters.Add(conds[i].Clone() as ConditionTaskFilter);
				}
			}
		}

		/// <summary>
		/// Apply changes to the task filter.
		/// </summary>
		public void ApplyChanges()
		{
			// The bool result of SaveFilter is dropped here; a declined overwrite simply leaves
			// the filter as it was.
			SaveFilter();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Sets a value indicating whether the filter should be applied
		/// when the dialog is closed with OK.
		/// </summary>
		public void SetApplyOnClose(bool value)
		{
			if (_filterToBeApplied != value)
			{
				_filterToBeApplied = value;
			}
		}

		/// <summary>
		/// Sets a list of exist custom filters. This value can be used
		/// for checking to verify that whether the customized filter name is overwritten
		/// an exist custom filter name.
		/// </summary>
		/// <seealso cref="AdvancedFilterCollection"/>
		public void SetFilters(AdvancedFilterCollection value)
		{
			_customFilters = value;
		}
		#endregion

		#region Method Overrides
		/// <summary>
		/// Overriden. Performs actions when the form is closing.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClosing(CancelEventArgs e)
		{
			// The base call runs Closing subscribers first, so one of them can still cancel before
			// the filter is applied below.
			base.OnClosing(e);

			if (_filterToBeApplied && !e.Cancel && DialogResult == DialogResult.OK)
			{
				// Apply to owner now.
				new ChangeFilterCommand(_ownerView, _currFilter).Execute();
			}

			// Runs on every close, including cancel; the handler removed here was attached in
			// OnShown, so a later show attaches it only once.
			_conditionFilters.Clear();
			_gridView.CellValueChanged -= OnCellValueChanged;
		}

		/// <summary>
		/// Overriden. Performs actions before the form is loaded.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Show the Apply button only when the filter is applied on close.
			_applyButton.Visible = _filterToBeApplied;

			// Save stays disabled until a cell is edited.
			_saveButton.Enabled = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region GridView Event Handlers
		/// <summary>
		/// Post-paints the row header text.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnRowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
		{
			// Header text is drawn by hand at an offset of 2 by 4 pixels from the row's corner;
			// InitializeGridView pads the header style by the full 70-pixel header width, leaving
			// the default rendering no room.
			object objValue = _gridView.Rows[e.RowIndex].HeaderCell.Value;
			string value = objValue != null ? objValue.ToString() : "";
			TextFormatFlags flags = TextFormatFlags.PreserveGraphicsTranslateTransform | TextFormatFlags.PreserveGraphicsClipping;
			Point pt = new Point(e.RowBounds.Left + 2, e.RowBounds.Top + 4);
			TextRenderer.DrawText(e.Graphics, value, _gridView.Font, pt, _gridView.RowHeadersDefaultSellaRex.ForeColor, flags);
		}

		/// <summary>
		/// Set the value for the row header.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnRowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
		{
			// Every added row, including the empty new row, gets the same localized header label.
			_gridView.Rows[e.RowIndex].HeaderCell.Value = Localization.Strings.Filter.FilterBy;
		}

		/// <summary>
		/// Subscription for editor activating.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			// The grid reuses one editing control across cells, so the handler is removed before
			// it is added to keep exactly one subscription.
			ComboBox combo = e.Control as ComboBox;
			if (combo != null)
			{
				combo.SelectedValueChanged -= OnSelectedValueChanged;
				combo.SelectedValueChanged += OnSelectedValueChanged;
			}
		}

		/// <summary>
		/// Enables the save button once a cell is edited.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnCurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			// OnLoad turns Save off and a successful save turns it off again, so it is enabled
			// only while there are unsaved cell edits.
			_saveButton.Enabled = true;
		}

		/// <summary>
		/// Handles the SelectedValueChanged evemnt for any combox editing
		/// control in the DataGridView.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnSelectedValueChanged(object sender, EventArgs e)
		{
			// The same handler serves every combo column; the type of the selected item tells the
			// field column from the operator column, and the And/Or column, whose items are
			// key-value pairs, matches neither branch.
			ComboBox switchCombo = sender as ComboBox;
			// Uses the current row, so the condition at the same index in _conditionFilters is the
			// one being edited.
			int rowIndex = _gridView.CurrentRow.Index;
			object selValue = switchCombo.SelectedValue;
			object ori = switchCombo.SelectedItem;

			ConditionTaskFilter condition = _conditionFilters[rowIndex];
			// Field items are bound as whole FilterFieldItem objects, while the operator list has
			// no ValueMember, so its SelectedValue is the operator itself.
			if (ori is FilterFieldItem)
			{
				FilterFieldItem item = ori as FilterFieldItem;
				condition.FilterField = item.Field;
				condition.FilterFieldName = item.Name;
				condition.FilterFieldType = item.DataType;

				// Need to build the options in Cell-Test
				SetTestOperators(rowIndex, item.Field, item.Name);

				// Change the editor in the cell-Value
				condition.TestOperator = null;
				// TestOperator was cleared just above, so for a date field SetValueEditor picks
				// the date-picker cell; e.g. choosing Start gives a DateTimeCell with today's
				// date.
				SetValueEditor(rowIndex, item.Field, item.DataType);
			}
			else if (selValue is BaseTestOperator)
			{
				// Need to change the editor in the cell-Value
				BaseTestOperator operator0 = selValue as BaseTestOperator;
				condition.TestOperator = operator0;
				// Swaps the value cell only for date fields, where IsWithin and IsNotWithin need a
				// text cell in place of the date picker.
				UpdateTestOperatorCell(rowIndex, operator0);
			}
		}

		/// <summary>
		/// Updates user input values to the ConditionTaskFilter objects, because
		/// the value cell of the DataGridView is using a default TextBoxCell.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e">An EventArgs object.</param>
		private void OnApplyClick(object sender, EventArgs e)
		{
			// The value column is unbound, so its cells are copied into each condition's
			// FilterValue before validating.
			UpdateValues();
			// Short-circuit order matters: SaveFilter, which may prompt and change the custom
			// collection, runs only after CheckInput passes.
			if (CheckInput() && SaveFilter())
			{
				// Setting OK closes the modal form, and OnClosing then applies the filter when
				// _filterToBeApplied is true.
				this.DialogResult = DialogResult.OK;
			}
		}

		/// <summary>
		/// Saves the filter.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnSaveClick(object sender, EventArgs e)
		{
			UpdateValues();
			if (CheckInput() && SaveFilter())
			{
				// In apply-on-close mode Save keeps the dialog open; otherwise saving is the only
				// way to finish, so it closes with OK.
				if (!_filterToBeApplied)
				{
					this.DialogResult = DialogResult.OK;
				}

				_saveButton.Enabled = false;
			}
		}

		/// <summary>
		/// Removes all the filters.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnClearClick(object sender, EventArgs e)
		{
			// Also empties the grid's rows; _hasChanged is not set here, since that comes only
			// from cell value changes.
			_conditionFilters.Clear();
			_gridView.Rows.Clear();
		}

		/// <summary>
		/// Layouts the DataGridView columns and data rows.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnShown(object sender, EventArgs e)
		{
			// Runs after Initialize and OnLoad, when the grid has rows for the bound conditions
			// and per-cell editors can be set.
			if (_currFilter != null)
			{
				_descriptionBox.Text = _currFilter.Name;
				
				int idx;
				if (_currFilter.Conditions.Count > 0)
				{
					for (idx = 0; idx < _conditionFilters.Count; idx++)
					{
						ConditionTaskFilter condFilter = _conditionFilters[idx];
						// Incomplete conditions keep their default row cells; SaveFilter drops
						// them as well.
						if (condFilter.FilterField == FilterField.None || condFilter.TestOperator == null)
						{
							continue;
						}

						if (IsValid(condFilter))
						{
							// The field cell stores a key string, e.g. "Start" or "Custom|Cost"
							// from GetKey, which the column looks up among its items'
							// UniqueIdentity values.
							_gridView[1, idx].Value = GetKey(condFilter.FilterField, condFilter.FilterFieldName);
							SetTestOperators(idx, condFilter.FilterField, condFilter.FilterFieldName);
							// The operator cell must hold an item of its own data source, so the
							// loaded operator is matched by Name in the list just built by
							// SetTestOperators.
							_gridView[2, idx].Value = FindTestOperator(idx, condFilter.TestOperator.Name);
						}
						// Called even when IsValid fails, so a row whose custom column has gone
						// still gets a value editor.
						SetValueEditor(idx, condFilter.FilterField, condFilter.FilterFieldType);
						BaseTestOperator operator0 = condFilter.TestOperator;
						if (operator0 is IsWithinOperator || operator0 is IsNotWithinOperator)
						{
							// Range operators take their value from FilterValue, the others from
							// ValueToFilter; SetValueItem first adds free text to a resource combo
							// so the value is accepted there.
							if (!SetValueItem(_gridView[3, idx], condFilter.FilterValue))
							{
								_gridView[3, idx].Value = condFilter.FilterValue;
							}
						}
						else
						{
							// Using the editable ComboBox cell, so try to add the value
							// to its Items. Or else the below code will do nothing.
							if (!SetValueItem(_gridView[3, idx], condFilter.ValueToFilter))
							{
								_gridView[3, idx].Value = condFilter.ValueToFilter;
							}
						}
					}
				}
				else
				{
					// With no stored conditions, the first row's field cell is set to the None
					// key, the same string GetKey gives for FilterField.None.
					_gridView[1, 0].Value = FilterField.None.ToString();
				}
			}

			// Attached only after the programmatic fill above, so that loading does not mark the
			// filter as changed.
			_gridView.CellValueChanged += OnCellValueChanged;

			// set initial value
			_hasChanged = false;
		}
		#endregion

		#region Event Handlers
		private void OnBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
		{
			// Replaces the first row's And/Or combo with a read-only text cell; OnCellPainting
			// hides that cell's text, so the first condition shows no combination operator.
			if (_gridView.Rows.Count > 0)
			{
				if (!(_gridView[0, 0] is DataGridViewTextBoxCell))
				{
					_gridView[0, 0] = new DataGridViewTextBoxCell();
					_gridView[0, 0].ReadOnly = true;
				}
			}
		}

		private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			_hasChanged = true;
		}

		private void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			if (e.RowIndex == 0 && e.ColumnIndex == 0)
			{
				// Drawing text in the background colour, both normal and selected, makes the
				// cell's value invisible without removing it.
				e.SellaRex.ForeColor = e.SellaRex.BackColor;
				e.SellaRex.SelectionForeColor = e.SellaRex.SelectionBackColor;
			}
		}

		private void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			// For a resource combo cell, text typed into the editor that is not yet an item is
			// added by SetValueItem; copying it back into the editor keeps it as the committed
			// value. E.g. typing "Crew B" adds it and returns true.
			if (e.ColumnIndex == 3 && SetValueItem(_gridView[e.ColumnIndex, e.RowIndex], e.FormattedValue))
			{
				_gridView.EditingControl.Text = (string)e.FormattedValue;
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Sets the localized texts.
		/// </summary>
		private void SetLabels()
		{
			this.Text = Localization.Strings.Filter.Title_AdvancedFilter;

			_descriptionLabel.Text = Localization.Strings.Filter.Name;

			_applyButton.Text = Localization.Strings.Common.Apply;
			_saveButton.Text = Localization.Strings.Common.Save;
			_cancelButton.Text = Localization.Strings.Common.Cancel;
			_clearButton.Text = Localization.Strings.Filter.Clear;
		}

		/// <summary>
		/// Initializes the GridView and sets the DataSource of it.
		/// </summary>
		private void InitializeGridView()
		{
			// Columns are rebuilt from scratch, and AutoGenerateColumns is off, so only the four
			// columns below exist; only the first is bound to a condition property.
			_gridView.Columns.Clear();
			_gridView.AutoGenerateColumns = false;
			_gridView.DataSource = null;
			_gridView.DataSource = _conditionFilters;
			_gridView.RowHeadersWidth = 70;

			// 1st Column
			DataGridViewComboBoxColumn andOrColumn = new DataGridViewComboBoxColumn();
			andOrColumn.HeaderText = Localization.Strings.Filter.AndOr;
			andOrColumn.Width = 85;
			Dictionary<CombinationOperator, string> andOrDict = new Dictionary<CombinationOperator, string>();
			andOrDict[CombinationOperator.And] = Localization.Strings.Filter.And;
			andOrDict[CombinationOperator.Or] = Localization.Strings.Filter.Or;
			// A BindingSource over a Dictionary exposes KeyValuePair items, so Key is the stored
			// enum and Value the displayed text; the same pattern is used by the value-cell
			// builders below.
			andOrColumn.DataSource = new BindingSource(andOrDict, null);
			andOrColumn.DataPropertyName = "CombinationOperator";
			andOrColumn.DisplayMember = "Value";
			andOrColumn.ValueMember = "Key";
			_gridView.Columns.Add(andOrColumn);

			// 2nd Column
			DataGridViewComboBoxColumn nameColumn = new DataGridViewComboBoxColumn();
			nameColumn.HeaderText = Localization.Strings.Filter.FieldName;
			nameColumn.Width = 150;
			BindingList<FilterFieldItem> condNameOptions = new BindingList<FilterFieldItem>();
			condNameOptions.Add(new FilterFieldItem(FilterField.None, Localization.Strings.Filter.FilterField_None));
			condNameOptions.Add(new FilterFieldItem(FilterField.ConstraintDate, Localization.Strings.Filter.FilterField_ConstraintDate));
			condNameOptions.Add(new FilterFieldItem(FilterField.ConstraintType, Localization.Strings.Filter.FilterField_ConstraintType));
			condNameOptions.Add(new FilterFieldItem(FilterField.Deadline, Localization.Strings.Filter.FilterField_Deadline));
			condNameOptions.Add(new FilterFieldItem(FilterField.Duration, Localization.Strings.Filter.FilterField_Duration));
			condNameOptions.Add(new FilterFieldItem(FilterField.DurationOnly, Localization.Strings.Filter.FilterField_DurationOnly));
			condNameOptions.Add(new FilterFieldItem(FilterField.DurationUnits, Localization.Strings.Filter.FilterField_DurationUnits));
			condNameOptions.Add(new FilterFieldItem(FilterField.Finish, Localization.Strings.Filter.FilterField_Finish));
			condNameOptions.Add(new FilterFieldItem(FilterField.Milestone, Localization.Strings.Filter.FilterField_Milestones));
			condNameOptions.Add(new FilterFieldItem(FilterField.Mode, Localization.Strings.Filter.FilterField_Mode));
			condNameOptions.Add(new FilterFieldItem(FilterField.Name, Localization.Strings.Filter.FilterField_Name));
			condNameOptions.Add(new FilterFieldItem(FilterField.Notes, Localization.Strings.Filter.FilterField_Notes));
			condNameOptions.Add(new FilterFieldItem(FilterField.OutlineLevel, Localization.Strings.Filter.FilterField_OutlineLevel));
			condNameOptions.Add(new FilterFieldItem(FilterField.PercentComplete, Localization.Strings.Filter.FilterField_PercentComplete));
			condNameOptions.Add(new FilterFieldItem(FilterField.ResourceNames, Localization.Strings.Filter.FilterField_ResourceNames));
			condNameOptions.Add(new FilterFieldItem(FilterField.Start, Localization.Strings.Filter.FilterField_Start));
			condNameOptions.Add(new FilterFieldItem(FilterField.Summary, Localization.Strings.Filter.FilterField_Summary));
			// Each custom-field column of the owner view becomes an extra field choice of type
			// FilterField.Custom, carrying its column name and data type.
			foreach (BaseColumn baseCol in _ownerView.Columns)
			{
				if (baseCol is CustomFieldColumn)
				{
					CustomFieldColumn customCol = baseCol as CustomFieldColumn;
					condNameOptions.Add(new FilterFieldItem(FilterField.Custom, customCol.Name, customCol.DataType));
				}
			}

			nameColumn.DataSource = condNameOptions;
			nameColumn.DisplayMember = "Name";
			nameColumn.ValueMember = "UniqueIdentity";
			_gridView.Columns.Add(nameColumn);

			// 3rd Column
			DataGridViewComboBoxColumn switchColumn = new DataGridViewComboBoxColumn();
			switchColumn.HeaderText = Localization.Strings.Filter.Test;
			switchColumn.Width = 150;
			// No items at column level; SetTestOperators gives each row's cell its own operator
			// list once a field is chosen.
			_gridView.Columns.Add(switchColumn);

			// 4th Column
			_gridView.Columns.Add("values", Localization.Strings.Filter.Values);
			_gridView.Columns[3].Width = 160;

			// Padding equal to the header width leaves the header no content area, so only the
			// text from OnRowPostPaint is seen.
			_gridView.RowHeadersDefaultSellaRex.Padding = new Padding(_gridView.RowHeadersWidth);

			// Attached here rather than in the designer code because these handlers depend on the
			// columns just built.
			_gridView.DataBindingComplete += OnBindingComplete;
			_gridView.CellPainting += OnCellPainting;
			_gridView.CellValidating += OnCellValidating;
		}

		/// <summary>
		/// Builds the test operator items according to FilterField and its data type.
		/// </summary>
		/// <param name="filter"></param>
		/// <param name="fieldName"></param>
		private void SetTestOperators(int rowIndex, FilterField filter, string fieldName)
		{
			DataGridViewComboBoxCell cboBox = ((DataGridViewComboBoxCell)_gridView[2, rowIndex]);
			// The source and value are cleared first so an operator from the previous field's list
			// does not stay in the cell against the new list.
			cboBox.DataSource = null;
			cboBox.Value = null;
			cboBox.DisplayMember = "Name";
			cboBox.DataSource = GetTestOperators(filter, fieldName);
			cboBox.ValueType = typeof(BaseTestOperator);
		}

		/// <summary>
		/// Returns the operators allowed for a field's type: two for enums and bools, eight for
		/// dates and numbers, and eleven, adding the contains tests, for strings and any other
		/// type. Gives null when the type is unknown.
		/// </summary>
		private List<BaseTestOperator> GetTestOperators(FilterField filter, string fieldName)
		{
			Type dataType = GetDataType(filter, fieldName);

			if (dataType != null)
			{
				List<BaseTestOperator> operators = new List<BaseTestOperator>();

				// E.g. Milestone maps to bool, so only Equal and DoesNotEqual are offered; IsValid
				// rejects any other operator for it.
				if (dataType.IsEnum || dataType == typeof(bool))
				{
					operators.Add(TestOperators.Equal);
					operators.Add(TestOperators.DoesNotEqual);
				}
				else if(dataType == typeof(DateTime) || GanttHelpers.IsNumericType(dataType))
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

		/// <summary>
		/// Gives null for None and for a custom field whose column no longer exists in the owner
		/// view.
		/// </summary>
		private Type GetDataType(FilterField filter, string fieldName)
		{
			switch (filter)
			{
				case FilterField.None:
					break;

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
					// Custom fields are found by column name, so renaming or removing the column
					// breaks the link for saved conditions.
					CustomFieldColumn column = _ownerView.Columns[fieldName];
					if (column != null)
					{
						return column.DataType;
					}
					break;
			}
			return null;
		}

		/// <summary>
		/// Sets the value cell.
		/// </summary>
		/// <param name="filter"></param>
		/// <param name="fieldType"></param>
		private void SetValueEditor(int rowIndex, FilterField filter, Type fieldType)
		{
			// Plain text is the fallback, used for numeric fields, Name and Notes, date fields
			// with range operators, and custom fields of other types.
			DataGridViewCell valueCell = new DataGridViewTextBoxCell();

			// Use the test operator instance firstly for indicating the value cell.
			BaseTestOperator testOp = _conditionFilters[rowIndex].TestOperator;
			switch (filter)
			{
				case FilterField.ConstraintDate:
				case FilterField.Deadline:
				case FilterField.Finish:
				case FilterField.Start:
					// Range operators keep the text cell; any other operator, or none yet, gets a
					// date picker.
					if (testOp == null || (!(testOp is IsWithinOperator) && !(testOp is IsNotWithinOperator)))
					{
						valueCell = InitializeDateCell();
					}
					break;

				case FilterField.DurationOnly:
				case FilterField.Milestone:
				case FilterField.Summary:
					valueCell = InitializeBooleanCell();
					break;

				case FilterField.ConstraintType:
					valueCell = InitializeConstraintTypeCell();
					break;

				case FilterField.DurationUnits:
					valueCell = InitializeDurationUnitsCell();
					break;

				case FilterField.Mode:
					valueCell = InitializeTaskModeCell();
					break;

				case FilterField.ResourceNames:
					valueCell = InitializeResourceNameCell();
					break;

				case FilterField.Custom:
					if (fieldType == typeof(DateTime))
					{
						valueCell = InitializeDateCell();
					}
					else if (fieldType == typeof(bool))
					{
						valueCell = InitializeBooleanCell();
					}
					else if(fieldType.IsEnum)
					{
						valueCell = InitializeEnumCell(fieldType);
					}
					break;
			}

			// Replacing the cell object drops whatever value the old cell held.
			_gridView[3, rowIndex] = valueCell;
		}

		/// <summary>
		/// Initializes a date editing/displaying cell.
		/// </summary>
		/// <returns></returns>
		private DataGridViewCell InitializeDateCell()
		{
			DataGridViewCell cell = new DateTimeCell();
			// Starts at today so a new date condition has a value and passes the null check in
			// IsValid.
			cell.Value = DateTime.Today;
			return cell;
		}
		/// <summary>
		/// Initializes a boolean editing/displaying cell.
		/// </summary>
		/// <returns></returns>
		private DataGridViewCell InitializeBooleanCell()
		{
			DataGridViewComboBoxCell cell = new DataGridViewComboBoxCell();
			Dictionary<bool, string> boolDict = new Dictionary<bool, string>();
			boolDict[true] = Localization.Strings.Common.Yes;
			boolDict[false] = Localization.Strings.Common.No;
			cell.DataSource = new BindingSource(boolDict, null);
			cell.DisplayMember = "Value";
			cell.ValueMember = "Key";
			return cell;
		}

		/// <summary>
		/// Initialize the ConstraintType editing/displaying cell.
		/// </summary>
		/// <returns></returns>
		private DataGridViewCell InitializeConstraintTypeCell()
		{
			Dictionary<ConstraintType, string> constraintDict = new Dictionary<ConstraintType, string>();
			constraintDict[ConstraintType.Default] = Localization.Strings.Task.ConstraintType_Default;
			constraintDict[ConstraintType.StartNoEarlierThan] = Localization.Strings.Task.ConstraintType_StartNoEarlier;
			constraintDict[ConstraintType.StartNoLaterThan] = Localization.Strings.Task.ConstraintType_StartNoLater;
			constraintDict[ConstraintType.FinishNoEarlierThan] = Localization.Strings.Task.ConstraintType_FinishNoEarlier;
			constraintDict[ConstraintType.FinishNoLaterThan] = Localization.Strings.Task.ConstraintType_FinishNoLater;
			constraintDict[ConstraintType.MustStartOn] = Localization.Strings.Task.ConstraintType_MustStartOn;
			constraintDict[ConstraintType.MustFinishOn] = Localization.Strings.Task.ConstraintType_MustFinishOn;
			// Lists seven constraint types with localized text; a stored ConstraintType outside
			// these keys has no matching item.
			return new DataGridViewComboBoxCell()
			{
				DataSource = new BindingSource(constraintDict, null),
				DisplayMember = "Value",
				ValueMember = "Key"
			};
		}

		/// <summary>
		/// Initialize the TaskMode editing/displaying cell.
		/// </summary>
		/// <returns></returns>
		private DataGridViewCell InitializeTaskModeCell()
		{
			Dictionary<TaskMode, string> modeDict = new Dictionary<TaskMode, string>();
			modeDict[TaskMode.Automatic] = Localization.Strings.Common.Auto;
			modeDict[TaskMode.Manual] = Localization.Strings.Common.Manual;
			return new DataGridViewComboBoxCell()
			{
				DataSource = new BindingSource(modeDict, null),
				DisplayMember = "Value",
				ValueMember = "Key"
			};
		}

		/// <summary>
		/// Initialize the Resource Name editing/displaying cell.
		/// </summary>
		/// <returns></returns>
		private DataGridViewCell InitializeResourceNameCell()
		{
			// The DropDown editor of this cell allows names beyond the owner's resources;
			// OnCellValidating and SetValueItem add typed names to Items.
			ResourceComboBoxCell cell = new ResourceComboBoxCell();
			foreach (Resource resource in _ownerView.Resources)
			{
				cell.Items.Add(resource.Name);
			}

			return cell;
		}

		/// <summary>
		/// Initialize the DurationUnit editing/displaying cell.
		/// </summary>
		/// <returns></returns>
		private DataGridViewCell InitializeDurationUnitsCell()
		{
			Dictionary<DurationUnits, string> unitsDict = new Dictionary<DurationUnits, string>();
			unitsDict[DurationUnits.Minutes] = Localization.Strings.Filter.DurationUnits_Minutes;
			unitsDict[DurationUnits.Hours] = Localization.Strings.Filter.DurationUnits_Hours;
			unitsDict[DurationUnits.Days] = Localization.Strings.Filter.DurationUnits_Days;
			unitsDict[DurationUnits.Weeks] = Localization.Strings.Filter.DurationUnits_Weeks;
			unitsDict[DurationUnits.Months] = Localization.Strings.Filter.DurationUnits_Months;
			return new DataGridViewComboBoxCell()
			{
				DataSource = new BindingSource(unitsDict, null),
				DisplayMember = "Value",
				ValueMember = "Key"
			};
		}

		/// <summary>
		/// Initializes the Enum type editing/displaying cell.
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		private DataGridViewCell InitializeEnumCell(Type type)
		{
			// Enum values are the items themselves, and ValueType makes the cell's value that enum
			// rather than its display string.
			Array enumValues = Enum.GetValues(type);
			return new DataGridViewComboBoxCell()
			{
				DataSource = enumValues,
				ValueType = type
			};
		}

		private BaseTestOperator FindTestOperator(int rowIndex, string name)
		{
			// Reads the list set by SetTestOperators; null when no field has been chosen for the
			// row.
			List<BaseTestOperator> operators = ((DataGridViewComboBoxCell)_gridView[2, rowIndex]).DataSource as List<BaseTestOperator>;
			if (operators != null)
			{
				foreach (BaseTestOperator operator0 in operators)
				{
					if (operator0.Name == name)
					{
						return operator0;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Called after an operator change; only date fields, built-in or custom, switch between
		/// date picker and text cell, and other fields keep their value cell.
		/// </summary>
		private void UpdateTestOperatorCell(int rowIndex, BaseTestOperator op)
		{
			ConditionTaskFilter condition = _conditionFilters[rowIndex];
			FilterField field = condition.FilterField;
			DataGridViewCell valCell = _gridView[3, rowIndex];
			if((field == FilterField.ConstraintDate || field == FilterField.Deadline ||
				field == FilterField.Finish || field == FilterField.Start) || (field == FilterField.Custom &&
				condition.FilterFieldType == typeof(DateTime)))
			{
				// E.g. on a Start row, moving from Equal to IsWithin replaces the DateTimeCell
				// with a text cell, and moving back creates a new date cell set to today.
				if (op is IsWithinOperator || op is IsNotWithinOperator)
				{
					if (valCell is DateTimeCell)
					{
						valCell = new DataGridViewTextBoxCell();
					}
				}
				else if (!(valCell is DateTimeCell))
				{
					valCell = InitializeDateCell();
				}
			}

			// A cell not yet in a grid is a fresh replacement, so the existing cell is not
			// reassigned when nothing changed.
			if (valCell.DataGridView == null)
			{
				_gridView[3, rowIndex] = valCell;
			}
		}
		#endregion

		#region Update Values
		/// <summary>
		/// Stores the conditions and the name into the edited filter.
		/// </summary>
		/// <returns></returns>
		public bool SaveFilter()
		{
			// Returns false only when the user declines to overwrite a filter with the same name;
			// with no filter being edited it returns true and does nothing.
			if (_currFilter != null)
			{
				List<ConditionTaskFilter> conds = new List<ConditionTaskFilter>();
				foreach (ConditionTaskFilter condFilter in _conditionFilters)
				{
					// Rows with no field or no operator are dropped rather than rejected here;
					// CheckInput rejects them on Apply and Save.
					if (condFilter.FilterField != FilterField.None && condFilter.TestOperator != null)
					{
						conds.Add(condFilter);
					}
				}

				string description = _descriptionBox.Text.Trim();
				// A filter already in the collection is rewritten through a command and only after
				// a cell edit, since only cell edits set _hasChanged and editing just the name box
				// does not.
				if (_customFilters.Contains(_currFilter))
				{
					if (_hasChanged)
					{
						// Need to reset the custom filter name list and replace the custom
						// filter's name.
						if (_currFilter.Name != description && !IsOverwrittenCustomFilter(description))
						{
							return false;
						}

						new ChangeFilterConditionsCommand(_ownerView, _currFilter, description, conds).Execute();
					}
				}
				else
				{
					// A new filter always checks its name against the collection, and on a
					// confirmed clash the old entry is removed before this one is added.
					if (!IsOverwrittenCustomFilter(description))
					{
						return false;
					}

					// A new filter gets its name and conditions set directly, without the change
					// command used for listed filters.
					_currFilter.InnerSetFilter(description, conds);
					_customFilters.Add(_currFilter);
				}
				_hasChanged = false;
			}
			return true;
		}
		#endregion

		/// <summary>
		/// Verifies the user input values and shows a message on failure.
		/// </summary>
		/// <returns></returns>
		private bool CheckInput()
		{
			// Checks run in order: at least one condition, every condition valid, then a non-empty
			// name; the first failure shows its message and stops.
			if (_conditionFilters.Count > 0)
			{
				if (!Check())
				{
					ShowMessage(Localization.Strings.Filter.Msg_InvalidCondition);
					return false;
				}
			}
			else
			{
				ShowMessage(Localization.Strings.Filter.Msg_NoConditionExist);
				return false;
			}

			// Tests the untrimmed text; SaveFilter trims it before use.
			if (string.IsNullOrEmpty(_descriptionBox.Text))
			{
				ShowMessage(Localization.Strings.Filter.Msg_EmptyFilterName);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Verifies the conditions.
		/// </summary>
		/// <returns></returns>
		private bool Check()
		{
			// Starts true, so an empty list passes; CheckInput handles the empty case before
			// calling this.
			bool isValid = true;
			foreach (ConditionTaskFilter condFilter in _conditionFilters)
			{
				isValid = IsValid(condFilter);
				if (!isValid)
				{
					break;
				}
			}

			return isValid;
		}

		/// <summary>
		/// A condition is valid when its custom column still exists, it has a value unless its
		/// field is text, and its operator's name is among those GetTestOperators allows for the
		/// field.
		/// </summary>
		private bool IsValid(ConditionTaskFilter condFilter)
		{
			FilterField field = condFilter.FilterField;
			string fieldName = condFilter.FilterFieldName;
			BaseTestOperator test = condFilter.TestOperator;

			// Check Custom Filter
			if (field == FilterField.Custom && _ownerView.Columns[fieldName] == null)
			{
				return false;
			}

			// Check Test is empty
			if (field != FilterField.None && test != null)
			{
				// FilterValue is set from the grid by UpdateValues, so this test sees the latest
				// value cell only after that call.
				if (IsJudgeFilterValue(condFilter) && condFilter.FilterValue == null)
				{
					return false;
				}

				string testName = test.Name;
				// Matched by name; e.g. a Notes field with Contain passes, since string fields
				// allow all eleven operators.
				foreach (BaseTestOperator operator0 in GetTestOperators(field, fieldName))
				{
					if (operator0.Name == testName)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns whether a value is required: false for Name, Notes, ResourceNames and string
		/// custom fields, true for every other field, None included.
		/// </summary>
		private bool IsJudgeFilterValue(ConditionTaskFilter condFilter)
		{
			FilterField field = condFilter.FilterField;
			switch (field)
			{
				case FilterField.Name:
				case FilterField.Notes:
				case FilterField.ResourceNames:
					return false;

				case FilterField.Custom:
					if (condFilter.FilterFieldType == typeof(string))
					{
						return false;
					}
					return true;
			}
			return true;
		}

		private void ShowMessage(string msg)
		{
			MessageBox.Show(this, msg, "RenvaLin", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Builds the field cell's lookup key: the enum name, e.g. "Deadline", or for custom fields
		/// the name plus the column name, e.g. "Custom|Cost".
		/// </summary>
		private string GetKey(FilterField filter, string name)
		{
			string key = filter.ToString();
			if (filter == FilterField.Custom)
			{
				key = string.Concat(key, "|", name);
			}
			return key;
		}

		private void UpdateValues()
		{
			// Relies on grid row i showing _conditionFilters[i], which the data binding keeps in
			// step.
			for (int i = 0; i < _conditionFilters.Count; i++)
			{
				_conditionFilters[i].FilterValue = _gridView[3, i].Value;
			}
		}

		/// <summary>
		/// Set value to the ValueCell
		/// </summary>
		/// <param name="gvCell"></param>
		/// <param name="val"></param>
		private bool SetValueItem(DataGridViewCell gvCell, object val)
		{
			// Only resource combo cells take new items; for any other cell this always returns
			// false and callers assign the value directly.
			ResourceComboBoxCell nameCell = gvCell as ResourceComboBoxCell;
			if (nameCell != null)
			{
				// A combo cell rejects values that are not among its Items, so free text is added
				// as an item before it is assigned. This returns false for other cells, a null
				// value or a value already listed.
				if (val != null && !nameCell.Items.Contains(val))
				{
					nameCell.Items.Add(val);
					nameCell.Value = val;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Checks the new customized filter name whether existed in the collection firstly.
		/// The existed one would be removed.
		/// </summary>
		/// <param name="filterName"></param>
		/// <returns></returns>
		private bool IsOverwrittenCustomFilter(string filterName)
		{
			AdvancedFilter oldFilter = null;
			// Names are compared case-insensitively, so "Late Tasks" and "late tasks" clash.
			foreach (AdvancedFilter filter in _customFilters)
			{
				if (string.Compare(filter.Name, filterName, true) == 0)
				{
					oldFilter = filter;
					break;
				}
			}

			if (oldFilter != null)
			{
				// Answering No keeps the existing filter and makes SaveFilter return false; Yes
				// removes it so the caller can add the replacement.
				if (MessageBox.Show(this, string.Format(Localization.Strings.Filter.FilterOverwrite, filterName), "RenvaLin", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
				{
					return false;
				}

				_customFilters.Remove(oldFilter);
			}
			return true;
		}

		#region Form Events
		/// <summary>
		/// Closes the dialog on Escape.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnKeyPress(object sender, KeyPressEventArgs e)
		{
			// KeyPreview is on, so the form sees Escape before the focused control; setting the
			// result closes the dialog without applying.
			if (e.KeyChar == (int)Keys.Escape)
			{
				DialogResult = DialogResult.Cancel;
			}
		}
		#endregion

		#region Designer
		/// <summary>
		/// Builds the dialog's controls: the grid enters edit mode as soon as a cell gets focus,
		/// and Apply and Cancel serve as the accept and cancel buttons, so Enter runs OnApplyClick
		/// and Esc closes with Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			_gridView = new DataGridView();
			_applyButton = new Button();
			_cancelButton = new Button();
			_clearButton = new Button();
			_saveButton = new Button();
			_descriptionLabel = new Label();
			_descriptionBox = new TextBox();
			((ISupportInitialize)_gridView).BeginInit();
			this.SuspendLayout();
			// 
			// _gridView
			// 
			_gridView.AllowUserToDeleteRows = false;
			_gridView.AllowUserToResizeColumns = false;
			_gridView.AllowUserToResizeRows = false;
			_gridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			_gridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			_gridView.EditMode = DataGridViewEditMode.EditOnEnter;
			_gridView.Location = new Point(14, 36);
			_gridView.Name = "gridView";
			_gridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			_gridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
			_gridView.Size = new Size(617, 155);
			_gridView.TabIndex = 0;
			_gridView.CurrentCellDirtyStateChanged += OnCurrentCellDirtyStateChanged;
			_gridView.EditingControlShowing += OnEditingControlShowing;
			_gridView.RowPostPaint += OnRowPostPaint;
			_gridView.RowsAdded += OnRowsAdded;
			// 
			// _applyButton
			// 
			_applyButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_applyButton.Location = new Point(393, 197);
			_applyButton.Name = "btnApply";
			_applyButton.Size = new Size(75, 25);
			_applyButton.TabIndex = 1;
			_applyButton.Text = "Apply";
			_applyButton.UseVisualStyleBackColor = true;
			_applyButton.Click += OnApplyClick;
			// 
			// _cancelButton
			// 
			_cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_cancelButton.DialogResult = DialogResult.Cancel;
			_cancelButton.Location = new Point(555, 197);
			_cancelButton.Name = "btnCancel";
			_cancelButton.Size = new Size(75, 25);
			_cancelButton.TabIndex = 1;
			_cancelButton.Text = "Cancel";
			_cancelButton.UseVisualStyleBackColor = true;
			// 
			// _clearButton
			// 
			_clearButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_clearButton.Location = new Point(39, 197);
			_clearButton.Name = "btnClear";
			_clearButton.Size = new Size(75, 25);
			_clearButton.TabIndex = 1;
			_clearButton.Text = "Clear";
			_clearButton.UseVisualStyleBackColor = true;
			_clearButton.Click += OnClearClick;
			// 
			// _saveButton
			// 
			_saveButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_saveButton.Location = new Point(474, 197);
			_saveButton.Name = "btnSave";
			_saveButton.Size = new Size(75, 25);
			_saveButton.TabIndex = 2;
			_saveButton.Text = "Save";
			_saveButton.UseVisualStyleBackColor = true;
			_saveButton.Click += OnSaveClick;
			// 
			// _descriptionLabel
			// 
			_descriptionLabel.AutoSize = true;
			_descriptionLabel.Location = new Point(10, 10);
			_descriptionLabel.Name = "lblFilterName";
			_descriptionLabel.Size = new Size(42, 15);
			_descriptionLabel.TabIndex = 3;
			_descriptionLabel.Text = "Name:";
			// 
			// _descriptionBox
			// 
			_descriptionBox.Location = new Point(99, 6);
			_descriptionBox.Name = "txtFilterName";
			_descriptionBox.Size = new Size(534, 23);
			_descriptionBox.TabIndex = 4;
			// 
			// AdvancedFilterEditorForm
			// 
			this.AcceptButton = _applyButton;
			this.AutoScaleDimensions = new SizeF(7f, 15f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = _cancelButton;
			this.ClientSize = new Size(645, 234);
			this.Controls.Add(_descriptionBox);
			this.Controls.Add(_descriptionLabel);
			this.Controls.Add(_saveButton);
			this.Controls.Add(_cancelButton);
			this.Controls.Add(_clearButton);
			this.Controls.Add(_applyButton);
			this.Controls.Add(_gridView);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AdvancedFilterEditor";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Advanced Filter";
			this.Shown += OnShown;
			this.KeyPress += OnKeyPress;
			((ISupportInitialize)_gridView).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// Combo box cell whose editor allows free text input.
		/// </summary>
		private class ResourceComboBoxCell : DataGridViewComboBoxCell
		{
			public ResourceComboBoxCell()
			{
			}

			/// <summary>
			/// Switches the shared editing control to DropDown style so the user can type a name
			/// not in the list; the base call comes first because it sets up the control this
			/// changes.
			/// </summary>
			public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewSellaRex dataGridViewSellaRex)
			{
				base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewSellaRex);
				((DataGridViewComboBoxEditingControl)this.DataGridView.EditingControl).DropDownStyle = ComboBoxStyle.DropDown;
			}

			public override Type EditType
			{
				// Uses the standard combo editing control, whose style InitializeEditingControl
				// then changes for this cell.
				get { return typeof(DataGridViewComboBoxEditingControl); }
			}
		}
	}
}
