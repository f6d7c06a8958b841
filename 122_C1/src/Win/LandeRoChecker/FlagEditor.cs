/*
 * A drop-down editor for flag enums: EditValue lists each nonzero enum value in one
 * CheckedListBox, checked when all its bits are in the current value, and shows it through the
 * editor service. After the drop-down closes, it joins the checked names with ", " and parses them
 * with the property's converter. Enter closes the list, and Escape cancels and returns the value
 * unchanged.
 */
using System;
using System.Text;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using  C1.Win.Localization;

namespace C1.Win.LandeRoChecker
{
	internal class FlagEditor : UITypeEditor
	{
		IWindowsFormsEditorService _editorService;
		CheckedListBox _listBox;
		/// <summary>
		/// _cancel is reset before each drop-down and set only by Escape; _checking stops the
		/// SetItemChecked calls below from re-entering ItemCheck.
		/// </summary>
		bool _cancel, _checking;

		public FlagEditor()
		{
			_listBox = new CheckedListBox();
			_listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			_listBox.CheckOnClick = true;
			_listBox.ThreeDCheckBoxes = false;
			_listBox.KeyPress += _listBox_KeyPress;
			_listBox.ItemCheck += _listBox_ItemCheck;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
		{
			_editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (_editorService == null)
			{
				return value;
			}

			// fill list box with mask items
			_listBox.Items.Clear();
			foreach (object item in Enum.GetValues(ctx.PropertyDescriptor.PropertyType))
			{
				if ((int)item == 0) continue; // skip "None" options
				var checkState = ((int)value & (int)item) == (int)item
					? CheckState.Checked
					: CheckState.Unchecked;
				_listBox.Items.Add(item, checkState);
			}

			// show the dropdown
			_cancel = false;
			_editorService.DropDownControl(_listBox);
			if (!_cancel)
			{
				// create combination and return that
				var sb = new StringBuilder();
				foreach (var item in _listBox.CheckedItems)
				{
					if (sb.Length > 0) sb.Append(", ");
					sb.Append(item.ToString());
				}
				// With nothing checked, "0" is parsed, giving the zero value.
				string text = sb.Length > 0 ? sb.ToString() : "0";
				value = ctx.PropertyDescriptor.Converter.ConvertFrom(text);
			}

			return value;
		}
		private void _listBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			char ch = e.KeyChar;
			if (ch == '\r')
			{
				if (_editorService != null)
				{
					_editorService.CloseDropDown();
				}
			}
			else if (ch == (char)27)
			{
				_cancel = true;
				if (_editorService != null)
				{
					_editorService.CloseDropDown();
				}
			}
		}
		private void _listBox_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (!_checking)
			{
				_checking = true;

				// get current value of list box
				int val = 0;
				// ItemCheck fires before the item's state changes, so the clicked item is skipped
				// here and its new state is taken from e.NewValue.
				for (int i = 0; i < _listBox.Items.Count; i++)
				{
					if (i != e.Index && _listBox.GetItemChecked(i))
						val |= (int)_listBox.Items[i];
				}

				// add/remove value of the item being checked
				if (e.NewValue == CheckState.Checked)
					val |= (int)_listBox.Items[e.Index];
				else
					val &= ~(int)_listBox.Items[e.Index];

				// update check marks
				for (int i = 0; i < _listBox.Items.Count; i++)
				{
					// An item is checked only if all its bits are in val: with items 1, 2 and 3,
					// unchecking 1 while 3 is checked leaves val 2, so 3 is unchecked too.
					bool check = ((val & (int)_listBox.Items[i]) == (int)_listBox.Items[i]);
					_listBox.SetItemChecked(i, check);
				}

				_checking = false;
			}
		}
	}
}
