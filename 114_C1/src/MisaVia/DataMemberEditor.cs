/*
 * Drop-down editor that lists a "(none)" entry followed by the property names of the edited
 * instance's data source, and maps an empty string to and from that entry. The data source
 * property is the one named by a non-default ComplexBindingPropertiesAttribute on the instance, or
 * "DataSource" otherwise.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

namespace C1.MisaVia
{
	internal class DataMemberEditor : ListBoxEditorBase
	{
		private const string NoneItem = "(none)";

		protected override void PopulateListBox(ListBox listBox, ITypeDescriptorContext context, IServiceProvider provider)
		{
			listBox.Items.Add(NoneItem);
			if (context == null ||
				context.Instance == null)
			{
				return;
			}

			string propertyName = "DataSource";
			ComplexBindingPropertiesAttribute attr = (ComplexBindingPropertiesAttribute)TypeDescriptor.GetAttributes(context.Instance)[typeof(ComplexBindingPropertiesAttribute)];
			if (attr != ComplexBindingPropertiesAttribute.Default)
			{
				propertyName = attr.DataSource;
			}
			PropertyDescriptor dataSourceProp = TypeDescriptor.GetProperties(context.Instance).Find(propertyName, false);
			if (dataSourceProp == null)
			{
				return;
			}
			// If the data source property is missing or its value is null, the list holds only
			// "(none)".
			object dataSource = dataSourceProp.GetValue(context.Instance);
			if (dataSource == null)
			{
				return;
			}

			PropertyDescriptorCollection props = C1BindingSource.GetListOrTypeItemProperties(dataSource);
			foreach (PropertyDescriptor prop in props)
			{
				listBox.Items.Add(prop.Name);
			}
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (!(value is string))
			{
				return value;
			}

			string strValue = value as string;
			// An empty value becomes "(none)" so the base editor can preselect that item, and
			// choosing it returns "" again. Values that are not strings come back unedited.
			if (String.IsNullOrEmpty(strValue))
			{
				strValue = NoneItem;
			}

			strValue = base.EditValue(context, provider, strValue) as string;
			if (strValue == NoneItem)
			{
				strValue = "";
			}
			return strValue;
		}
	}
}
