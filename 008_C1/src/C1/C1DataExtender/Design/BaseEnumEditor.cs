// Written for 008_C1 from its subclasses (LanguageEnumEditor, ColumnStyleNamesEditor, the connection and view
// name editors, ClassNameListEditor): it stands in no part (027_Data's editor of that name fills its list from
// another signature). A drop-down list in the property grid: the subclass fills it, the picked item is the
// new value, and the current value starts selected.
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.C1DataExtender.Design
{
	public abstract class BaseEnumEditor : UITypeEditor
	{
		/// <summary>Fills the list with the values to choose from.</summary>
		protected abstract void FillListBox(ListBox box, ITypeDescriptorContext context, IServiceProvider provider);

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService service = provider == null ? null
				: (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (service == null)
				return value;

			using (ListBox box = new ListBox())
			{
				box.BorderStyle = BorderStyle.None;
				this.FillListBox(box, context, provider);
				if (value != null)
					box.SelectedItem = value.ToString();
				box.Click += delegate { service.CloseDropDown(); };
				box.Height = Math.Min(box.ItemHeight * Math.Max(box.Items.Count, 1) + 4, box.ItemHeight * 12);
				service.DropDownControl(box);
				return box.SelectedItem != null ? box.SelectedItem : value;
			}
		}
	}
}
