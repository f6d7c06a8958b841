/*
 * Provides a drop-down checked list for editing a flags enum property in a designer property grid.
 * EditValue fills the list with every nonzero value from the property's converter or enum type,
 * then shows it. Unless Escape was pressed, it ORs the checked values into a new enum value and
 * writes that to the property. While the list is open, each check change recomputes every check,
 * so items made of several bits stay consistent.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
namespace C1.Win.DorviRoBase
{
	internal class CheckedListFlagsEditor : UITypeEditor
	{
		private IWindowsFormsEditorService editorService;
		private CheckedListBox listBox;
		private bool cancelled;
		private bool updatingChecks;
		public CheckedListFlagsEditor() : base()
		{
			this.listBox = new CheckedListBox();
			listBox.BorderStyle = BorderStyle.None;
			listBox.CheckOnClick = true;
			listBox.ThreeDCheckBoxes = false;
			listBox.KeyPress += new KeyPressEventHandler(this.OnListKeyPress);
			listBox.ItemCheck += new ItemCheckEventHandler(this.OnListItemCheck);
			listBox.Sorted = true;
		}
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (editorService == null)
			{
				return value;
			}
			listBox.Items.Clear();
			System.Collections.ICollection collection = null;
			if (context.PropertyDescriptor.Converter.GetStandardValuesSupported())
			{
				collection = context.PropertyDescriptor.Converter.GetStandardValues();
			}
			else
			{
				collection = Enum.GetValues(context.PropertyDescriptor.PropertyType);
			}
			foreach (object item in collection)
			{
				if ((int)item != 0)
				{
					// An item is checked only if all of its bits are set. With value 5, item 4 is
					// checked but item 6 is not, since 5 & 6 is 4.
					CheckState checkState = ((int)value & (int)item) == (int)item ? CheckState.Checked : CheckState.Unchecked;
					listBox.Items.Add(item, checkState);
				}
			}
			cancelled = false;
			editorService.DropDownControl(listBox);
			if (!cancelled)
			{
				int flags = 0;
				foreach (object checkedItem in listBox.CheckedItems)
				{
					flags |= (int)checkedItem;
				}
				object newValue = Enum.ToObject(context.PropertyDescriptor.PropertyType, flags);
				context.PropertyDescriptor.SetValue(context.Instance, newValue);
				if ((int)newValue != (int)value && context != null && context.OnComponentChanging())
				{
					context.OnComponentChanged();
				}
			}
			return value;
		}
		/// <summary>
		/// Enter closes the drop-down and keeps the checks; Escape marks the edit as cancelled
		/// before closing it.
		/// </summary>
		private void OnListKeyPress(object sender, KeyPressEventArgs e)
		{
			char keyChar = e.KeyChar;
			if (keyChar != '\r')
			{
				if (keyChar == 27)
				{
					cancelled = true;
					if (editorService != null)
					{
						editorService.CloseDropDown();
					}
				}
			}
			else
			{
				if (editorService != null)
				{
					editorService.CloseDropDown();
				}
			}
		}
		/// <summary>
		/// The guard stops the handler from re-entering, since SetItemChecked raises ItemCheck
		/// again. Example with items 1, 2 and 3 all checked: unchecking 3 gives flags (1|2) &amp;
		/// ~3 = 0, so every item is unchecked.
		/// </summary>
		private void OnListItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (!updatingChecks)
			{
				updatingChecks = true;
				int flags = 0;
				for (int i = 0; i < listBox.Items.Count; i++)
				{
					if (i != e.Index && listBox.GetItemChecked(i))
					{
						flags |= (int)listBox.Items[i];
					}
				}
				if (e.NewValue == CheckState.Checked)
				{
					flags |= (int)listBox.Items[e.Index];
				}
				else
				{
					flags &= ~(int)listBox.Items[e.Index];
				}
				for (int i = 0; i < listBox.Items.Count; i++)
				{
					bool itemChecked = (flags & (int)listBox.Items[i]) == (int)listBox.Items[i];
					listBox.SetItemChecked(i, itemChecked);
				}
				updatingChecks = false;
			}
		}
	}
}
