/*
 * Drop-down editor that shows each non-zero enum member as a check box and builds the new value
 * from the checked ones. EditValue fills the list from the current value and blocks in
 * DropDownControl while the key and check handlers run. It then joins the checked names with ", "
 * and passes them to the property's converter. Escape sets _cancel, so the original value is
 * returned.
 */
using System.Windows.Forms; 
using System.Windows.Forms.Design; 
using System.Drawing.Design; 
using System.ComponentModel; 
using System;
using System.Text;
using System.Reflection;

namespace C1.MellaTro.Settings
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class FlagsUITypeEditor : UITypeEditor
	{
		IWindowsFormsEditorService _edSvc;
		CheckedListBox _listBox;

		bool _cancel;
		bool _checking;

		public FlagsUITypeEditor()
		{
			_listBox = new CheckedListBox();
			_listBox.BorderStyle = BorderStyle.None;
			_listBox.CheckOnClick = true;
			_listBox.ThreeDCheckBoxes = false;
			_listBox.KeyPress += new KeyPressEventHandler(_listBox_KeyPress);
			_listBox.ItemCheck += new ItemCheckEventHandler(_listBox_ItemCheck);
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
		{
			_edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (_edSvc == null)
				return value;

			_listBox.Items.Clear();

			foreach (object v in Enum.GetValues(ctx.PropertyDescriptor.PropertyType))
			{
				// Zero has no bits, so it gets no box. A member starts checked only when all of
				// its bits are in value.
				if ((int)v != 0)
				{
					CheckState state = ((int)value & (int)v) == (int)v ? CheckState.Checked : CheckState.Unchecked;
					_listBox.Items.Add(v, state);
				}
			}

			_cancel = false;
			_edSvc.DropDownControl(_listBox);

			if (!_cancel)
			{
				StringBuilder strValue = new StringBuilder();

				foreach (object item in _listBox.CheckedItems)
				{
					if (strValue.Length > 0)
						strValue.Append(", ");

					strValue.Append(item.ToString());
				}

				// With nothing checked, the converter is given "0", which yields the empty value.
				string v = strValue.Length > 0 ? strValue.ToString() : "0";
				value = ctx.PropertyDescriptor.Converter.ConvertFrom(v);
			}

			return value;
		}

		private void _listBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			char c = e.KeyChar;

			if (c == '\r')				// Enter closes the dropdown      
			{
				if (_edSvc != null)
					_edSvc.CloseDropDown();
			}
			else if (c == 27)			// Escape cancels it 
			{
				_cancel = true;
				if (_edSvc != null)
					_edSvc.CloseDropDown();
			}
		}

		private void _listBox_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			// SetItemChecked below raises ItemCheck again, and _checking stops those nested calls
			// from recomputing the mask.
			if (!_checking)
			{
				_checking = true;

				// Builds the mask as it will be after this change, then checks every item whose
				// bits all lie in it. With Read=1, Write=2 and ReadWrite=3 all checked, unchecking
				// Read gives 3 & ~1 = 2, so only Write stays checked. Checking ReadWrite alone
				// checks all three.
				int checkedItems = 0;

				// stores the value of every item but the ones whose index is e.Index 
				for (int i = 0; i < _listBox.Items.Count; i++)
					if (i != e.Index && _listBox.GetItemChecked(i))
						checkedItems |= (int)_listBox.Items[i];

				// adds the value of the current item if its state is about to change to Checked,
				// removes it otherwise
				if (e.NewValue == CheckState.Checked)
					checkedItems |= (int)_listBox.Items[e.Index];
				else
					checkedItems &= ~(int)_listBox.Items[e.Index];

				// masks checkedItems with the current item value to see if it should be checked 
				for (int i = 0; i < _listBox.Items.Count; i++)
				{
					bool check = (checkedItems & (int)_listBox.Items[i]) == (int)_listBox.Items[i];
					_listBox.SetItemChecked(i, check);
				}

				_checking = false;
			}
		}
	}
}
