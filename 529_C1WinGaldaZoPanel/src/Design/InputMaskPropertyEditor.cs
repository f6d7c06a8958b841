/*
 * Edits the Mask of an InputMaskedTextBox by running the standard editor of the inner
 * MaskedTextBox's Mask property. This object stands in as that editor's context, so the editor
 * sees the inner box as its instance while services and change notifications go to the caller's
 * context. The three fields are set only for one EditValue call and cleared afterwards. Any other
 * instance falls back to the base UITypeEditor, which returns the value unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using SmartAssembly.Attributes;

namespace C1.Win.GaldaZoPanel.Design
{
    [DoNotObfuscateTypeAttribute()]
#pragma warning disable 618
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#pragma warning restore 618
    internal class InputMaskPropertyEditor : UITypeEditor, IServiceProvider, ITypeDescriptorContext
    {
        private ITypeDescriptorContext _context;
        private PropertyDescriptor _pd;
        private MaskedTextBox _mtb;

        #region UITypeEditor

        /// <summary>
        /// Modal for every instance, including ones that fall back to the base editor.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context.Instance is InputMaskedTextBox)
            {
                InputMaskedTextBox ctr = (InputMaskedTextBox)context.Instance;
                _mtb = ctr.MaskedTextBox;

                // The mask editor can set the inner box's ValidatingType directly, so the old
                // value is kept to detect that.
                var oldValidatingType = _mtb.ValidatingType;

                _context = context;
                _pd = TypeDescriptor.GetProperties(_mtb).Find("Mask", false);
                value = (_pd.GetEditor(typeof(UITypeEditor)) as UITypeEditor)
                    .EditValue(this, this, value);

                var newValidatingType = _mtb.ValidatingType;
                
                
                // A change is undone on the inner box and reapplied through the outer control's
                // ValidatingType descriptor, so it goes through that control's own property where
                // the designer sees it.
                if (newValidatingType != oldValidatingType)
                {
                    _mtb.ValidatingType = oldValidatingType;
                    _pd = TypeDescriptor.GetProperties(ctr).Find("ValidatingType", false);
                    _pd.SetValue(ctr, newValidatingType);
                }
                // Clearing the fields ends the span in which this object acts as a context.
                _mtb = null;
                _context = null;
                _pd = null;
            }
            else
            {
                value = base.EditValue(context, provider, value);
            }

            return value;
        }

        #endregion

        #region IServiceProvider

        object IServiceProvider.GetService(Type serviceType)
        {
            return _context.GetService(serviceType);
        }

        #endregion

        #region ITypeDescriptorContext

        IContainer ITypeDescriptorContext.Container
        {
            get { return _context.Container; }
        }

        /// <summary>
        /// The Mask editor sees the inner MaskedTextBox, not the outer control, as the instance.
        /// </summary>
        object ITypeDescriptorContext.Instance
        {
            get { return _mtb; }
        }

        PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
        {
            get { return _pd; }
        }

        bool ITypeDescriptorContext.OnComponentChanging()
        {
            return _context.OnComponentChanging();
        }

        void ITypeDescriptorContext.OnComponentChanged()
        {
            _context.OnComponentChanged();
        }

        #endregion
    }
}
