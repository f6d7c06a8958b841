/*
 * Switches a value property to the framework's DateTime drop-down editor when the edited object's
 * DataType property holds typeof(DateTime); in every other case the default, non-editing behaviour
 * applies.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Globalization;

namespace C1.Win.GaldaZo.Design
{
	[Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType()]
	class MultitypeValueEditor : UITypeEditor
	{
		/// <summary>
		/// Reads DataType by reflection, so any component with such a property qualifies; a
		/// multiple selection (object[]) or a missing or null DataType gives false.
		/// </summary>
		private bool IsDateTimeValue(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				object objContext = context.Instance;
                if (objContext != null && !(objContext is object[]))
				{
					PropertyInfo pi = objContext.GetType().GetProperty("DataType");
					if (pi != null)
					{
						object v = pi.GetValue(objContext, BindingFlags.Default, null, null, CultureInfo.InvariantCulture);
						return (v != null && v.Equals(typeof(DateTime)));		
					}
				}	
			}
			return false;
		}

		#region UITypeEditor Members

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (IsDateTimeValue(context))
				return UITypeEditorEditStyle.DropDown;
			return base.GetEditStyle (context);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (IsDateTimeValue(context))
			{
				// A value reported by Util.IsObjectDbNull is passed on as null before it reaches
				// the DateTime editor.
				if(Util.IsObjectDbNull(value))
                    value = null;
				UITypeEditor dateTimeEditor = (UITypeEditor)System.ComponentModel.TypeDescriptor.GetEditor(typeof(System.DateTime),typeof(UITypeEditor));
				if (dateTimeEditor != null)
					return dateTimeEditor.EditValue(context, provider, value);
			}
			return base.EditValue(context, provider, value);
		}

		#endregion
	}
}
