/*
 * Dialog for picking and ordering field names. Available names fill the left list and the current
 * edit values fill the right list. Buttons move the selected entry between the lists or up and
 * down the right list. At most one of the two lists holds a selection, and UpdateUI enables only
 * the buttons that apply to it. On OK, the right list, in its shown order, is passed to
 * SetEditValues.
 */
using System;
using System.Windows.Forms;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.Wijmo.Controls.Design.C1GridView.UITypeEditors
{
	internal partial class C1GridViewFieldNamesForm : C1GridViewFieldNamesBaseForm
	{
		private string[] _availableFields;

		public C1GridViewFieldNamesForm()
		{
			InitializeComponent();
		}

		public C1GridViewFieldNamesForm(string[] editValues, string[] availableValues)
			: base(editValues)
		{
			// The available names are copied into a private array, and null becomes an empty
			// array, so the load loop needs no null check.
			if (availableValues != null)
			{
				_availableFields = new string[availableValues.Length];
				Array.Copy(availableValues, _availableFields, availableValues.Length);
			}
			else
			{
				_availableFields = new string[0];
			}
			InitializeComponent();
		}

		private void FieldNamesForm_Load(object sender, EventArgs e)
		{
			foreach (string field in this._availableFields)
			{
				this.lbAvailableFields.Items.Add(field);
			}
			foreach (string str2 in this.EditValues)
			{
				this.lbSelectedFields.Items.Add(str2);
			}
		}

		private void lbAvailableFields_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.lbAvailableFields.SelectedIndex >= 0)
			{
				// Clearing the other list's selection keeps every button acting on one list only.
				this.lbSelectedFields.SelectedIndex = -1;
			}
			this.UpdateUI();
		}

		private void lbSelectedFields_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.lbSelectedFields.SelectedIndex >= 0)
			{
				this.lbAvailableFields.SelectedIndex = -1;
			}
			this.UpdateUI();
		}

		private void UpdateUI()
		{
			this.btnRight.Enabled = this.lbAvailableFields.SelectedIndex >= 0;
			this.btnLeft.Enabled = this.lbSelectedFields.SelectedIndex >= 0;
			// Up needs an index above 0, and Down needs one below the last; with three selected
			// fields, Down is enabled for indexes 0 and 1 only.
			this.btnUp.Enabled = this.lbSelectedFields.SelectedIndex > 0;
			this.btnDown.Enabled = this.lbSelectedFields.SelectedIndex >= 0 && this.lbSelectedFields.SelectedIndex < (this.lbSelectedFields.Items.Count - 1);
		}

		private void btnRight_Click(object sender, EventArgs e)
		{
			int selectedIndex = this.lbAvailableFields.SelectedIndex;
			string item = (string)this.lbAvailableFields.SelectedItem;
			this.lbAvailableFields.Items.RemoveAt(selectedIndex);
			this.lbSelectedFields.Items.Add(item);
			int count = this.lbAvailableFields.Items.Count;
			if (count > 0)
			{
				// The same index stays selected, or the last one if the moved item was at the end.
				// For example, with 3 items and index 2 moved, 2 remain and index 1 is selected.
				this.lbAvailableFields.SelectedIndex = (selectedIndex < count) ? selectedIndex : (count - 1);
			}
		}

		private void btnLeft_Click(object sender, EventArgs e)
		{
			int selectedIndex = this.lbSelectedFields.SelectedIndex;
			string item = (string)this.lbSelectedFields.SelectedItem;
			this.lbSelectedFields.Items.RemoveAt(selectedIndex);
			this.lbAvailableFields.Items.Add(item);
			int count = this.lbSelectedFields.Items.Count;
			if (count > 0)
			{
				this.lbSelectedFields.SelectedIndex = (selectedIndex < count) ? selectedIndex : (count - 1);
			}
		}

		private void btnUp_Click(object sender, EventArgs e)
		{
			int selectedIndex = this.lbSelectedFields.SelectedIndex;
			object item = this.lbSelectedFields.SelectedItem;
			this.lbSelectedFields.Items.RemoveAt(selectedIndex);
			// The item is removed and reinserted one place earlier, then reselected so that
			// repeated clicks keep moving the same field.
			this.lbSelectedFields.Items.Insert(selectedIndex - 1, item);
			this.lbSelectedFields.SelectedIndex = selectedIndex - 1;
		}

		private void btnDown_Click(object sender, EventArgs e)
		{
			int selectedIndex = this.lbSelectedFields.SelectedIndex;
			object item = this.lbSelectedFields.SelectedItem;
			this.lbSelectedFields.Items.RemoveAt(selectedIndex);
			this.lbSelectedFields.Items.Insert(selectedIndex + 1, item);
			this.lbSelectedFields.SelectedIndex = selectedIndex + 1;
		}

		private void _btnOK_Click(object sender, EventArgs e)
		{
			// The OK button's DialogResult closes the form; this handler only collects the right
			// list by index, so its order is kept.
			string[] editValues = new string[this.lbSelectedFields.Items.Count];
			for (int index = this.lbSelectedFields.Items.Count - 1; index >= 0; index--)
			{
				editValues[index] = (string)this.lbSelectedFields.Items[index];
			}
			SetEditValues(editValues);
		}
    } // end class FieldNamesForm
} // end namespace C1.Web.Wijmo.Controls.Design.C1GridView.UITypeEditors
