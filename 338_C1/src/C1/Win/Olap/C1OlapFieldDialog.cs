using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Olap;

namespace C1.Win.Olap {
	/// <summary>
	/// Represents the field editor dialog used by C1OlapPanel.
	/// </summary>
	public partial class C1OlapFieldDialog : Form {
		#region fields
		private C1OlapField _fld;
		private readonly Dictionary<string, Subtotal> _subtotalByString = new Dictionary<string, Subtotal>();
		#endregion

		#region constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="C1OlapFieldDialog"/> class.
		/// </summary>
		public C1OlapFieldDialog() {
			InitializeComponent();

			// Reduce space of tab sheet content
			foreach (TabPage pg in _tab.TabPages) {
				pg.Padding = new Padding(6, 6, 3, 3);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1OlapFieldDialog"/> class with the specified field.
		/// </summary>
		/// <param name="field">The field being edited.</param>
		public C1OlapFieldDialog(C1OlapField field)
			: this() {
			// Disable non-applicable controls
			if (field is ComputedField)
				_pgSubtotal.Enabled = false;

			// Store parameter
			_fld = field;

			// Initialize dialog
			Text = string.Format(Text, field.Name);
			_edFilter.Filter = field.Filter.GetC1Expression();

			if (TypeChecks.IsNumeric(field.Type) || field.Type == typeof(DateTime)) {
				_edFormat.TypeCode = Type.GetTypeCode(field.Type);
				_edFormat.Format = field.Format;
			} else
				_tab.TabPages.Remove(_pgFormat);

			// Initialize Subtotal property page
			string[] ss = Win.Olap.Properties.Resources.Subtotals.Split('\n');
			if (TypeChecks.IsNumeric(field.Type)) {
				foreach (Subtotal st in Enum.GetValues(typeof(Subtotal))) {
					// The enum value doubles as the line index into the resource list, so the
					// Subtotals resource must list names in enum order, one per line.
					string s = ss[(int)st].Trim();
					// Keying by display text lets OK map the list selection back to a Subtotal;
					// duplicate names would collapse to one entry.
					_subtotalByString[s] = st;
				}
			} else {
				// Non-numeric fields offer only Count, since the other summaries need numbers.
				Subtotal st = Subtotal.Count;
				string s = ss[(int)st].Trim();
				_subtotalByString[s] = st;
			}
			_lstSubtotal.Items.Clear();
			foreach (string s in _subtotalByString.Keys) {
				_lstSubtotal.Items.Add(s);
				// If the field's current Subtotal is not offered, nothing is selected and OK
				// leaves the Subtotal unchanged.
				if (_subtotalByString[s] == field.Subtotal) {
					_lstSubtotal.SelectedItem = s;
				}
			}

			// Initialize Weight By selector
			_cmbWeight.Items.Clear();
			// Index 0 is the "none" entry, so a field with no weight field keeps it selected.
			_cmbWeight.Items.Add(Win.Olap.Properties.Resources.None);
			_cmbWeight.SelectedIndex = 0;
			foreach (C1OlapField fld in field.OlapEngine.Fields) {
				// A field cannot weight itself, and only numeric fields can serve as weights.
				if (fld != field && TypeChecks.IsNumeric(fld.Type)) {
					_cmbWeight.Items.Add(fld.Name);
					if (field.WeightField == fld) {
						_cmbWeight.SelectedIndex = _cmbWeight.Items.Count - 1;
					}
				}
			}

			// Initialize Caption property page
			_txtCaption.Text = field.GetC1Caption();

			//Refresh selected object (field style)
			this._edStyle.GetValues(field.Style);

			//Refresh selected object (conditional field style high)
			this._edStyleHigh.GetValues(field.StyleHigh);

			//Refresh selected object (conditional field style low)
			this._edStyleLow.GetValues(field.StyleLow);
		}
		#endregion

		#region private
		private void _btnOK_Click(object sender, EventArgs e) {
			// Need to synchronize PivotEngine
			var pe = _fld.OlapEngine;
			// BeginUpdate/EndUpdate bracket all property writes so the engine is updated once
			// rather than once per property.
			pe.BeginUpdate();

			// Assign properties back to the field
			_fld.Filter.SetC1Expression(_edFilter.Filter);
			// Runs even when the Format page was removed; the editor then returns whatever it
			// holds, which is written to the field as well.
			_fld.Format = _edFormat.Format;
			Subtotal st;
			if (_subtotalByString.TryGetValue(_lstSubtotal.Text, out st)) {
				_fld.Subtotal = st;
			}

			// The "none" entry matches no field name, giving -1 and clearing the weight field.
			int i = pe.Fields.IndexOf(_cmbWeight.Text);
			_fld.WeightField = (i > -1) ? pe.Fields[i] : null;

			string caption = _txtCaption.Text;
			// A caption that is empty or equal to the field name is stored as null, so the field
			// falls back to showing its name.
			_fld.Caption = (!string.IsNullOrEmpty(caption) && caption != _fld.Name) ? caption : null;

			// Assign propeties to C1OlapFieldStyles
			this._edStyle.ApplyValues(_fld.Style);
			this._edStyleHigh.ApplyValues(_fld.StyleHigh);
			this._edStyleLow.ApplyValues(_fld.StyleLow);

			// Done
			pe.EndUpdate();
			// Setting DialogResult closes the modal dialog; Cancel is wired in the designer and
			// skips all writes.
			DialogResult = DialogResult.OK;
		}

		//@Helper method
		private void AssignPropertyStyleValues(C1OlapFieldStyle source, PropertyGrid target) {
			C1OlapFieldStyle fsi = target.SelectedObject as C1OlapFieldStyle;   //target field style
			source.BackColor = fsi.BackColor;
			source.ForeColor = fsi.ForeColor;
			source.FontBold = fsi.FontBold;

			C1OlapConditionalFieldStyle sourceCond = source as C1OlapConditionalFieldStyle;
			if (sourceCond != null) {
				C1OlapConditionalFieldStyle cfsi = target.SelectedObject as C1OlapConditionalFieldStyle;
				sourceCond.ConditionType = cfsi.ConditionType;
				sourceCond.Value = cfsi.Value;
			}
		}

		/// <summary>
		/// Puts focus in the filter editor each time the dialog is activated, before the base
		/// raises Activated.
		/// </summary>
		protected override void OnActivated(EventArgs e) {
			_edFilter.Focus();
			base.OnActivated(e);
		}
		#endregion
	}
}
