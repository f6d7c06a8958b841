/*
 * Hosts a two-condition filter editor for one grid column: each condition is an operator picked
 * from a combo box plus a value control, and the two are joined by And or Or. Initialize must run
 * first. It localizes the control, resolves the column's data type, builds both value editors
 * (from controls supplied through the grid's CustomizeFilterEditor event, or default ones), copies
 * the operator list into the second combo, and loads the filter's current conditions. Combo
 * indexes are cast straight to ConditionOperator, so list position and enum order must match.
 * ApplyChanges writes the combos, value controls and And/Or choice back into the same
 * ConditionFilter.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal partial class ConditionFilterEditor : UserControl, IC1ColumnFilterEditor
	{
		/// <summary>
		/// Set by Initialize and written back by ApplyChanges, so ApplyChanges has effect only
		/// after Initialize.
		/// </summary>
		ConditionFilter _filter;
		/// <summary>
		/// Column data type; it picks the default value control and decides how typed text is
		/// parsed.
		/// </summary>
		Type _type;
		/// <summary>
		/// Value editors for conditions 1 and 2, placed in column 2 of layout rows 1 and 3.
		/// </summary>
		ConditionValueEditor _filter1;
		ConditionValueEditor _filter2;

		public ConditionFilterEditor()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Setting SelectedIndex fires _cmbOp_SelectedIndexChanged, which uses _filter1 and
		/// _filter2, so this needs Initialize to have run.
		/// </summary>
		internal void ApplyOperator(ConditionOperator op)
		{
			// A negative op presets a range: combo indexes 5 and 6 (greater-or-equal and
			// less-or-equal in the designer list) joined by And. Otherwise op becomes the first
			// operator and the second is reset to index 0, "(Not Set)".
			if (op < 0)
			{
				_cmbOp1.SelectedIndex = 5;
				_cmbOp2.SelectedIndex = 6;
				_btnAnd.Checked = true;
				return;
			}
			_cmbOp1.SelectedIndex = (int)op;
			_cmbOp2.SelectedIndex = 0;
		}
		
		#region IC1ColumnFilterEditor Members

		void IC1ColumnFilterEditor.Initialize(IGridBase grid, int columnIndex, IC1ColumnFilter filter)
		{
			// localize 
            System.Globalization.CultureInfo c = grid.GetCulture();
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.C1TrueDBGrid.Localization.Strings), this, "ConditionFilterEditor", c);
			// Replaces the operator items with the localized list; this must happen before they
			// are copied into _cmbOp2 below.
			C1.Win.C1TrueDBGrid.Localization.Strings.SetItemsFromString(_cmbOp1,
				C1.Win.C1TrueDBGrid.Localization.Strings.ConditionFilterEditor.Item("_cmbOp1.Items", c));

			_type = GridFilterHandler.GetColumnDataType(grid.ColByIndex(columnIndex));
			_filter = filter as ConditionFilter;

			// add condition editor for filter1 and filter2
			CustomizeFilterEditorEventArgs e = new CustomizeFilterEditorEventArgs(grid.ColByIndex(columnIndex).Name, columnIndex, _type);
			// The event is raised once per condition so a handler can supply a separate control
			// for each. A null e.Control falls back to the defaults in InitFilterValue.
			grid.RaiseCustomizeFilterEditor(e);
			_filter1 = InitFilterValue(e.Control, _type, 1);

			e = new CustomizeFilterEditorEventArgs(grid.ColByIndex(columnIndex).Name, columnIndex, _type);
			grid.RaiseCustomizeFilterEditor(e);
			_filter2 = InitFilterValue(e.Control, _type, 2);
			tableLayoutPanel1.Controls.Add(_filter1.Control, 2, 1);
			tableLayoutPanel1.Controls.Add(_filter2.Control, 2, 3);

			// Copied after localization so both combos list the same operators in the same order.
			foreach (object obj in _cmbOp1.Items)
				_cmbOp2.Items.Add(obj);

			// parse filter and initialize dialog
			InitializeCondition(_filter.Condition1, _cmbOp1, _filter1);
			// Selecting each operator here fires the change handler, which enables the value
			// control for any operator other than NotSet.
			InitializeCondition(_filter.Condition2, _cmbOp2, _filter2);

			_btnAnd.Checked = _filter.AndConditions;
			// Set explicitly as the opposite, so exactly one of the two buttons is checked.
			_btnOr.Checked = !_btnAnd.Checked;
		}

		/// <summary>
		/// FilterEditorForm calls this only after its Validate call succeeds.
		/// </summary>
		void IC1ColumnFilterEditor.ApplyChanges()
		{
			// apply to filter
			ApplyCondition(_filter.Condition1, _cmbOp1, _filter1);
			ApplyCondition(_filter.Condition2, _cmbOp2, _filter2);
			_filter.AndConditions = _btnAnd.Checked;
		}

		#endregion

		#region editor-specific members

		bool IC1ColumnFilterEditor.KeepFormOpen
		{
			// Lets FilterEditorForm stay open when it loses activation to an open drop-down of a
			// value control.
			get { return _filter1.IsDroppedDown || _filter2.IsDroppedDown; }
		}

		protected override void OnEnter(EventArgs e)
		{
			// Index 0 means no operator is chosen yet, so focus goes to the combo; otherwise it
			// goes to the first value.
			if (_cmbOp1.SelectedIndex == 0)
				_cmbOp1.Focus();
			else
				_filter1.Control.Focus();
		}

		private void _cmbOp_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox owner = sender as ComboBox;
			ConditionOperator op = (ConditionOperator)owner.SelectedIndex;
			Control filter = owner == _cmbOp1 ? _filter1.Control : _filter2.Control;
			// The value control is disabled for NotSet, and enabled and focused for any other
			// operator so the user can type the parameter at once.
			if (op == ConditionOperator.NotSet)
				filter.Enabled = false;
			else
			{
				filter.Enabled = true;
				filter.Focus();
			}
		}

		private void _txtParm_Validating(object sender, CancelEventArgs e)
		{
			Control owner = sender as Control;
			// Finds which of the two editors owns the control being validated.
			ConditionValueEditor valueEditor = _filter1;
			if (valueEditor.Control != owner)
				valueEditor = _filter2;
			string text = owner.Text;
			// For a custom editor, the parsed value's text is checked. A parse exception cancels
			// the focus change and shows its message through the ErrorProvider.
			if (owner is IConditionValueEditor)
			{
				try
				{
					object val = valueEditor.GetValue();
					text = val == null ? null : val.ToString();
				}
				catch (Exception err)
				{
					e.Cancel = true;
					_error.SetError(owner, err.Message);
					return;
				}
			}

			// An empty value is accepted and clears any earlier error.
			if (string.IsNullOrEmpty(text))
			{
				_error.SetError(owner, null);
				return;
			}

			try
			{
				// Parses once more; for example "abc" in an int column throws in
				// Convert.ChangeType, which cancels and shows the message.
				valueEditor.GetValue();
				_error.SetError(owner, null);
			}
			catch (Exception err)
			{
				e.Cancel = true;
				_error.SetError(owner, err.Message);
			}
		}

		private void _txtParm_Enter(object sender, EventArgs e)
		{
			if (sender is TextBoxBase)
				((TextBoxBase)sender).SelectAll();
		}

		private void InitializeCondition(Condition cond, ComboBox cmb, ConditionValueEditor valueControl)
		{
			// initialize conditions
			cmb.SelectedIndex = (int)cond.Operator;
			// A DateTime column with no stored parameter starts at the current date and time, so
			// the picker shows a usable value.
			if (cond.Parameter == null && _type == typeof(DateTime))
				valueControl.SetValue(DateTime.Now);
			else
				valueControl.SetValue(cond.Parameter);
		}

		/// <summary>
		/// The returned editor wraps the event-supplied control, or a DateTimePicker over its full
		/// range in short format for DateTime columns, or a TextBox otherwise.
		/// </summary>
		private ConditionValueEditor InitFilterValue(Control control, Type type, int index)
		{
			ConditionValueEditor ret = null;
			if (control != null)
				ret = new ConditionValueEditor(control, type);
			else
			{
				if (type == typeof(DateTime))
					ret = new ConditionValueEditor(new DateTimePicker() { MinDate = DateTimePicker.MinimumDateTime, MaxDate = DateTimePicker.MaximumDateTime, Format = DateTimePickerFormat.Short }, type);
				else
					ret = new ConditionValueEditor(new TextBox(), type);
			}

			Control ctl = ret.Control;
			// Starts disabled until an operator other than NotSet is selected.
			ctl.Enabled = false;
			if (index == 1)
				ctl.Location = new System.Drawing.Point(235, 28);
			else
				ctl.Location = new System.Drawing.Point(235, 89);
			ctl.Margin = new System.Windows.Forms.Padding(4, 4, 25, 4);
			ctl.Size = new System.Drawing.Size(131, 22);
			ctl.Name = string.Format("_filter{0}", index);
			// Tab indexes 2 and 6 put each value control right after its operator combo (1 and 5).
			if (index == 1)
				ctl.TabIndex = 2;
			else
				ctl.TabIndex = 6;
			ctl.Enter += new EventHandler(_txtParm_Enter);
			ctl.Validating += new System.ComponentModel.CancelEventHandler(this._txtParm_Validating);
			return ret;
		}

		private void ApplyCondition(Condition c, ComboBox cmb, ConditionValueEditor valueControl)
		{
			c.Operator = (ConditionOperator)cmb.SelectedIndex;
			if (c.Operator == ConditionOperator.NotSet)
				c.Parameter = null;
			else
			{
				// The raw text is always kept. If parsing throws, the text itself becomes the
				// parameter, so "12x" in an int column is stored as the string "12x".
				c.ParameterText = valueControl.Control.Text;
				try
				{
					c.Parameter = valueControl.GetValue();
				}
				catch
				{
					c.Parameter = valueControl.Control.Text;
				}
			}
		}

		#endregion
	}
}
