/*
 * Gives the Value property a date drop-down when the edited object's DataType property holds
 * typeof(DateTime), and otherwise defers to the base editor. IsDateTimeValue makes that choice for
 * both GetEditStyle and EditValue, so the edit style and the editing behavior agree.
 */
namespace C1.Win.GaldaZo.Design
{
	using System;
	using System.Drawing.Design;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Windows.Forms.Design;
	using System.Reflection;
	using C1.Util.Localization;

	/// <summary>
	/// Editor for Value property in MultiType controls.
	/// </summary>
	internal class MultitypeValueEditor : System.Drawing.Design.UITypeEditor
	{
        private bool IsDateTimeValue(System.ComponentModel.ITypeDescriptorContext context)
        {
            if (context != null)
            {
                object instance = context.Instance;
                // object[] instances are skipped, so a selection of several objects never gets the
                // date editor.
                if ((instance != null) && !(instance is object[]))
                {
                    // DataType is found by reflection, so any object exposing that property
                    // qualifies; without it the result is false.
                    PropertyInfo pi = instance.GetType().GetProperty("DataType");
                    if (pi != null)
                    {
                        object value = pi.GetValue(instance, System.Reflection.BindingFlags.Default, null, null, System.Globalization.CultureInfo.InvariantCulture);
                        return ((value != null) && value.Equals(typeof(DateTime)));
                    }
                }
            }
            return false;
        }

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            if (this.IsDateTimeValue(context))
            {
                return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
            }
            // The base style is None, so values that are not dates get no editor button.
            return base.GetEditStyle(context);
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            if (this.IsDateTimeValue(context))
            {
                // Null and DBNull both become null, so the DateTime editor never receives a
                // DBNull.
                if (global::TextHelper.IsNullOrDBNull(value))
                {
                    value = null;
                }
                // If no DateTime editor is registered, the base call returns value, already turned
                // to null for DBNull.
                UITypeEditor dateTimeEditor = (UITypeEditor)TypeDescriptor.GetEditor(typeof(DateTime), typeof(UITypeEditor));
                if (dateTimeEditor != null)
                {
                    return dateTimeEditor.EditValue(context, provider, value);
                }
            }
            return base.EditValue(context, provider, value);
        }
    }
}
