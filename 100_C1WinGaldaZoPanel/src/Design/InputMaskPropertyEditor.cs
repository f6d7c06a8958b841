/*
 * Provides a modal editor for the mask of an InputMaskedTextBox by reusing the Mask editor of the
 * inner MaskedTextBox. To do so it presents itself as a type descriptor context whose Instance is
 * the inner control. EditValue fills _mtb, _context and _pd for one call, forwards service and
 * change calls to the outer context, and clears the fields at the end; the explicit interface
 * members are therefore usable only during EditValue. Any ValidatingType change the Mask editor
 * makes on the inner control is moved onto the wrapper component.
 */
using System;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.GaldaZoPanel.Design
{
    internal class InputMaskPropertyEditor : UITypeEditor, ITypeDescriptorContext
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context.Instance is InputMaskedTextBox)
            {
                InputMaskedTextBox maskedTextBox = (InputMaskedTextBox)context.Instance;
                this._mtb = maskedTextBox.MaskedTextBox;
                // Remembers the inner control's ValidatingType, since the Mask editor can set it
                // on the control it receives as Instance.
                Type t = this._mtb.ValidatingType;

                this._context = context;
                this._pd = TypeDescriptor.GetProperties(this._mtb).Find("Mask", false);

                value = ((UITypeEditor)this._pd.GetEditor(typeof(UITypeEditor))).EditValue(this, this, value);

                Type v = this._mtb.ValidatingType;
                // For example, if t was null and the editor leaves typeof(DateTime), the inner box
                // gets null back and the wrapper's ValidatingType is set to DateTime through its
                // descriptor, so the designer records the change on the wrapper.
                if (v != t)
                {
                    this._mtb.ValidatingType = t;
                    this._pd = TypeDescriptor.GetProperties(maskedTextBox).Find("ValidatingType", false);
                    this._pd.SetValue(maskedTextBox, v);
                }

                this._mtb = null;
                this._context = null;
                this._pd = null;
            }
            else
            {
                // Any other instance goes to the base editor, which returns the value unchanged.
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
