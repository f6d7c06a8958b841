/*
 * Drop-down editor that lists the names of the current value's enum type, one per distinct numeric
 * value. It returns the enum value parsed from the chosen name, or the current value when nothing
 * is chosen.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.CalviNix.Design
{
	internal class EnumEditor : UITypeEditor
	{
		private IWindowsFormsEditorService _wfes = null;
		public EnumEditor()
		{
			
		}
		public void OnListBoxClick(object sender, EventArgs e)
		{
			_wfes.CloseDropDown();			
		}
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null )
			{
				return UITypeEditorEditStyle.DropDown;
			}
			return base.GetEditStyle (context);
		}

		public override object EditValue(ITypeDescriptorContext context, 
			IServiceProvider provider, object value)
		{
			if (context == null || context.Instance == null || provider == null)
			{
				return null;
			}
			
			if (_wfes == null)
			{
				_wfes = provider.GetService(typeof(IWindowsFormsEditorService)) 
					as IWindowsFormsEditorService;		
				if (_wfes == null)
				{
					return null;
				}
			}
			ListBox lst = new ListBox();
			lst.Click += new EventHandler(OnListBoxClick);
			// value must be non-null here; a value whose type is not an enum ends the edit with
			// null.
			Type enumType = value.GetType();
			if (!enumType.IsEnum)
			{
				return null;
			}
			
			// The cast to int[] holds only for enums whose underlying type is int.
			int[] enumValues = (int[])Enum.GetValues(enumType);
			string[] enumNames = Enum.GetNames(enumType);
			// do a filter into the listbox for no duplicate items:
			
			int[] enumValuesWithoutDuplicates = new int[enumValues.Length];
			for (int i = 0; i < enumValues.Length; i++)
			{
				enumValuesWithoutDuplicates[i] = -1;
			}
			for (int i = 0; i < enumValues.Length; i++)
			{
				// The first name of each value is kept: for A = 1, B = 1, C = 2 the list shows A
				// and C, since B's value 1 is already recorded.
				if (Array.IndexOf(enumValuesWithoutDuplicates, enumValues[i]) < 0)
				{
					enumValuesWithoutDuplicates[i] = enumValues[i];
					if (!lst.Items.Contains(enumNames[i]))
					{
						lst.Items.Add(enumNames[i]);
					}
				}
			}
			
		
			
			// set initial select:
			int selIndex = lst.Items.IndexOf(value.ToString());
			// The current value is matched by its ToString text, so a value whose text is not a
			// listed name, such as a combination, leaves nothing selected.
			if (selIndex >= 0 && selIndex < lst.Items.Count)
			{
				lst.SelectedIndex = selIndex;
			}
			_wfes.DropDownControl (lst);
			
			object newValue = lst.SelectedItem;
			_wfes.CloseDropDown();
			_wfes = null;
			lst.Dispose();			
			return (newValue == null ? 
				value : 
				Enum.Parse(enumType, (string)newValue));
		}
	}
}
