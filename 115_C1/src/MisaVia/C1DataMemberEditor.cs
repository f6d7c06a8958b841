/*
 * Lists "(none)" plus the property names of the edited component's data source, and maps between
 * "(none)" and the empty string.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using C1.MisaVia;

namespace C1.MisaVia
{
	internal class C1DataMemberEditor : BaseEnumEditor
	{
		private const string noneStr = "(none)";

		protected override void FillListBox(ListBox box, ITypeDescriptorContext context, IServiceProvider provider)
		{
			box.Items.Add(noneStr);
			if (context == null || context.Instance == null)
			{
				return;
			}

			// The data source property is named "DataSource" unless the component's
			// ComplexBindingPropertiesAttribute differs from the default one, in which case that
			// attribute's name is used.
			string dataSourceName = "DataSource";
			ComplexBindingPropertiesAttribute cbpa = TypeDescriptor.GetAttributes(context.Instance)[typeof (ComplexBindingPropertiesAttribute)] as ComplexBindingPropertiesAttribute;
			if (cbpa != ComplexBindingPropertiesAttribute.Default)
			{
				dataSourceName = cbpa.DataSource;
			}

			PropertyDescriptor pd = TypeDescriptor.GetProperties(context.Instance).Find(dataSourceName, false);
			if(pd == null)
			{
				return;
			}

			object ds = pd.GetValue(context.Instance);
			if(ds == null)
			{
				return;
			}

			foreach(PropertyDescriptor p in C1BindingSource.GetListOrTypeItemProperties(ds))
			{
				box.Items.Add(p.Name);
			}
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Non-string values, null included, are returned untouched without opening the list.
			if (!(value is string))
			{
				return value;
			}
			string val = (string)value;
			if (string.IsNullOrEmpty(val))
			{
				val = noneStr;
			}
			val = base.EditValue(context, provider, val) as string;
			// Picking "(none)" stores an empty string, just as an empty or null value was shown as
			// "(none)" above.
			if (val == noneStr)
			{
				val = "";
			}
			return val;
		}
	}
}
