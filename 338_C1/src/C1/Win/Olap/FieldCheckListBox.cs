/*
 * Adapts the owner-drawn check list to C1OlapField items, so that each row's check box reads and
 * writes the field's IsActive flag and its text comes from the field caption.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Olap;

namespace C1.Win.Olap {
	class FieldCheckListBox : OwnerDrawCheckListBox {
		public bool ShowSubtotals { get; set; }

		protected override string GetItemText(object item) {
			C1OlapField fld = item as C1OlapField;
			if (this.ShowSubtotals && !(fld is ComputedField)) {
				// The Subtotals resource is split on newlines and indexed by the integer value of
				// Subtotal, so its line order has to follow the enum order; Trim drops trailing
				// carriage returns or spaces.
				string subtotalName = Win.Olap.Properties.Resources.Subtotals.Split('\n')[(int)fld.Subtotal].Trim();
				return string.Format("{0} ({1})", fld.GetC1Caption(), subtotalName);
			} else
				return fld.GetC1Caption();
		}

		protected override System.Windows.Forms.CheckState GetCheckState(object item) {
			return (item as C1OlapField).IsActive ? CheckState.Checked : CheckState.Unchecked;
		}

		protected override void SetCheckState(object item, System.Windows.Forms.CheckState state) {
			(item as C1OlapField).IsActive = (state == CheckState.Checked);
		}

		/// <summary>
		/// With check boxes shown a double-click toggles the field; otherwise it opens the modal
		/// field dialog in this list's font.
		/// </summary>
		protected override void OnDoubleClick(EventArgs e) {
			if (SelectedItem != null) {
				C1OlapField fld = SelectedItem as C1OlapField;
				if (this.ShowCheckBoxes) {
					fld.IsActive = !fld.IsActive;  // toggle active flag
				} else {
					C1OlapFieldDialog dlg = new C1OlapFieldDialog(fld);
					dlg.Font = this.Font;
					dlg.ShowDialog();
				}
			}
		}
	}
}
