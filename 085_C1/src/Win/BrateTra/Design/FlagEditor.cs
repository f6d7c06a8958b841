/*
 * Drop-down property editor for flag enums. EditValue fills a borderless CheckedListBox with the
 * enum's nonzero members, showing the current value's bits as checked, then opens it through the
 * editor service. When the list closes, the checked names are joined with ", " and parsed by the
 * property's converter. The ItemCheck handler rebuilds the combined bits on every toggle and
 * re-checks each item, so composite members stay in step with their parts. Return closes and keeps
 * the edit; Escape sets cancelled so the old value is returned.
 */
using System.Text;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System;

namespace C1.Win.BrateTra.Design
{
	internal class FlagEditor : UITypeEditor
	{
		// service

		IWindowsFormsEditorService service;

		// children

		CheckedListBox listBox;

		// ** ctor

		public FlagEditor()
		{
			listBox = new CheckedListBox();
			listBox.BorderStyle = BorderStyle.None;
			listBox.CheckOnClick = true;
			listBox.ThreeDCheckBoxes = false;

			listBox.KeyPress += new KeyPressEventHandler(_listBox_KeyPress);
			listBox.ItemCheck += new ItemCheckEventHandler(_listBox_ItemCheck);
		}

		/// <summary>
		/// cancelled is reset before each drop-down; inItemCheck guards against re-entry, because
		/// SetItemChecked raises ItemCheck again.
		/// </summary>
		bool cancelled, inItemCheck;

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
		{
			service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (service == null)
				return value;

			// fill list box
			listBox.Items.Clear();
			foreach (object o in Enum.GetValues(ctx.PropertyDescriptor.PropertyType))
			{
				if ((int)o != 0)
				{
					// Example: value 5 with members 1, 4 and 5 checks all three, while member 2
					// stays unchecked.
					CheckState state = ((int)value & (int)o) == (int)o ? CheckState.Checked : CheckState.Unchecked;
					listBox.Items.Add(o, state);
				}
			}

			// invoke drop-down control
			cancelled = false;
			service.DropDownControl(listBox);

			// update value
			if (!cancelled)
			{
				StringBuilder sb = new StringBuilder();
				foreach (object o in listBox.CheckedItems)
				{
					if (sb.Length > 0)
						sb.Append(", ");
					sb.Append(o.ToString());
				}

				string s = sb.Length > 0 ? sb.ToString() : "0";
				value = ctx.PropertyDescriptor.Converter.ConvertFrom(s);
			}

			return value;
		}

		private void _listBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			switch (e.KeyChar)
			{
				case (char)Keys.Return:
					if (service != null)
						service.CloseDropDown();
					break;
				case (char)Keys.Escape:
					cancelled = true;
					if (service != null)
						service.CloseDropDown();
					break;
			}
		}

		/// <summary>
		/// Example: members A=1, B=2 and AB=3, with A checked; checking B gives value 3, so AB is
		/// checked as well. Unchecking A then gives 2, which clears AB.
		/// </summary>
		void _listBox_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			// make sure we leave this guy alone if we are already inside it
			if (!inItemCheck)
			{
				// so he don't get called again while we're working
				inItemCheck = true; 

				// get the new value
				int value = 0;
				for (int i = 0; i < listBox.Items.Count; i++)
				{
					if (i != e.Index && listBox.GetItemChecked(i))
					{
						value |= (int)listBox.Items[i];
					}
				}

				// add or subtract the new value
				value = (e.NewValue == CheckState.Checked) ? 
					value | (int)listBox.Items[e.Index] : 
					value & ~(int)listBox.Items[e.Index];

				// update items checked state
				for (int i = 0; i < listBox.Items.Count; i++)
				{
					bool check = (value & (int)listBox.Items[i]) == (int)listBox.Items[i];
					listBox.SetItemChecked(i, check);
				}

				// done, leave class alone now
				inItemCheck = false; 
			}
		}
	}
}
