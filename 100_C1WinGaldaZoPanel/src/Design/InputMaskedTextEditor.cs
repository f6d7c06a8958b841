/*
 * Provides a drop-down editor for the text of an InputMaskedTextBox by running the Text editor of
 * the inner MaskedTextBox. It poses as a type descriptor context whose Instance is that inner
 * control and whose property is Text. _mtb, _context and _pd are set for a single EditValue call
 * and cleared afterwards. Service lookups and change notifications during the edit are forwarded
 * to the outer context.
 */
using System;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.GaldaZoPanel.Design
{
    internal class InputMaskedTextEditor : UITypeEditor, ITypeDescriptorContext
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // This style makes the property grid show a drop-down arrow for the property.
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context.Instance is InputMaskedTextBox)
            {
                this._mtb = ((InputMaskedTextBox)context.Instance).MaskedTextBox;

                this._context = context;
                this._pd = TypeDescriptor.GetProperties(this._mtb).Find("Text", false);

                // The edited value is returned to the caller, which stores it on the wrapper's own
                // property.
                value = ((UITypeEditor)this._pd.GetEditor(typeof(UITypeEditor))).EditValue(this, this, value);

                this._mtb = null;
                this._context = null;
                this._pd = null;
            }
            else
            {
                value = base.EditValue(context, provider, value);
            }

            return value;
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return this._context.GetService(serviceType);
        }
        IContainer ITypeDescriptorContext.Container
        {
            get { return this._context.Container; }
        }
        object ITypeDescriptorContext.Instance
        {
            get { return this._mtb; }
        }
        PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
        {
            get { return this._pd; }
        }
        bool ITypeDescriptorContext.OnComponentChanging()
        {
            return this._context.OnComponentChanging();
        }
        void ITypeDescriptorContext.OnComponentChanged()
        {
            this._context.OnComponentChanged();
        }

        // Fields
        private ITypeDescriptorContext _context;
        private PropertyDescriptor _pd;
        private MaskedTextBox _mtb;
    }
}
