/*
 * Gives values whose owning control proxy has DataType DateTime the registered DateTime drop-down
 * editor. Any other value gets the default UITypeEditor behavior.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Editors.Input
{
    internal class MultitypeValueEditor : UITypeEditor
    {
        public MultitypeValueEditor()
            : base()
        {
        }

        private bool IsDateTimeValue(ITypeDescriptorContext context)
        {
            if (context == null)
                return false;

            if (context.Instance is not ControlProxy cp)
                return false;

            // Compares the FullName of the control's DataType type with System.DateTime's full
            // name.
            return cp.GetPropertyValue("DataType").ToObjectProxy().GetPropertyValue<string>("FullName") == typeof(System.DateTime).FullName;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (IsDateTimeValue(context))
                return UITypeEditorEditStyle.DropDown;

            return base.GetEditStyle(context);
        }

        public override object? EditValue(ITypeDescriptorContext? context, IServiceProvider provider, object? value)
        {
            if (!IsDateTimeValue(context))
                return base.EditValue(context, provider, value);

            // Null, DBNull or a proxy value become null, so the DateTime editor opens without a
            // starting value.
            if (value == null || value is DBNull || value is ObjectProxy)
                value = null;

            // Without a registered DateTime editor, the base returns the value unchanged.
            var te = (UITypeEditor?)TypeDescriptor.GetEditor(typeof(DateTime), typeof(UITypeEditor));
            if (te != null)
                return te.EditValue(context, provider, value);

            return base.EditValue(context, provider, value);
        }
    }
}
