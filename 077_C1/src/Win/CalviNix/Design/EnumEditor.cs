/*
 * Edits an enum-typed property through a drop-down of the value type's names. Only the first name
 * for each distinct value is listed. The selected name is parsed back into the enum; closing
 * without a choice keeps the old value.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Permissions;
using C1.Win.CalviNix.Design.Design;
using C1.Win.CalviNix.Localization.Design.Properties;
using C1.Util;


namespace C1.Win.CalviNix.Design
{
	#region EnumEditor
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
	internal class EnumEditor : UITypeEditor
	{
		/// <summary>
		/// Held for one EditValue call only and set back to null at its end; the click handler
		/// closes the drop-down through it.
		/// </summary>
		private IWindowsFormsEditorService _wfes;

		public EnumEditor()
			: base()
		{
		}

		public void OnListBoxClick(object sender, EventArgs e)
		{
			_wfes.CloseDropDown();
		}

        [ReflectionPermission(SecurityAction.LinkDemand)]
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
				return UITypeEditorEditStyle.DropDown;

			return base.GetEditStyle(context);
		}

        [ReflectionPermission(SecurityAction.LinkDemand)]
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context == null || context.Instance == null || provider == null) return null;
			if (_wfes == null)
			{
				_wfes = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
				if (_wfes == null)
					return null;
			}

			ListBox listBox = new ListBox();
			listBox.Click += new EventHandler(this.OnListBoxClick);

			Type enumType = value.GetType();
			if (!enumType.IsEnum) return null;

			// Values are read as int, so this path expects enums whose underlying type is int.
			int[] enumValues = (int[])Enum.GetValues(enumType);
			string[] enumNames = Enum.GetNames(enumType);
			int[] checkValues = new int[enumValues.Length];

			//initialize check values
			for (int i = 0; i < enumValues.Length; i++)
			{
				checkValues[i] = -1;
			}

			//check for dupes and fix the name list if we need to
			for (int i = 0; i < enumValues.Length; i++)
			{
				if (Array.IndexOf(checkValues, enumValues[i]) < 0)
				{
					checkValues[i] = enumValues[i];
					if (!listBox.Items.Contains(enumNames[i]))
					{
						listBox.Items.Add(enumNames[i]);
					}
				}
			}


			// Preselects by the value's ToString; a value whose text matches no listed name leaves
			// nothing selected.
			int nIndex = listBox.Items.IndexOf(value.ToString());
			if (nIndex >= 0 && nIndex < listBox.Items.Count)
				listBox.SelectedIndex = nIndex;

			_wfes.DropDownControl(listBox);

			object result = listBox.SelectedItem;
			_wfes.CloseDropDown();
			_wfes = null;
			listBox.Dispose();

			if (result == null)
				return value;
			// Turns the chosen name back into a value of the same enum type.
			return Enum.Parse(enumType, (string)result);
		}
	}
	#endregion
}
