/*
 * Edits the Mask of an InputMaskedTextBox with the framework's Mask editor for the inner
 * MaskedTextBox. During the call this class poses as the editor's context, reporting the inner box
 * as Instance and that box's Mask descriptor as PropertyDescriptor. Services and change
 * notifications are passed through to the grid's own context. The Mask editor may change the inner
 * box's ValidatingType. When it does, that change is moved onto the outer component's
 * ValidatingType property.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace C1.Win.GaldaZoPanel
{
    internal class InputMaskPropertyEditor: UITypeEditor, ITypeDescriptorContext
    {
        /// <summary>
        /// These fields hold state only for the duration of one EditValue call and are cleared
        /// before it returns; the interface members depend on them being set.
        /// </summary>
        private ITypeDescriptorContext _context;
        private PropertyDescriptor _pd;
        private MaskedTextBox _mtb;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context.Instance is InputMaskedTextBox)
            {
                InputMaskedTextBox itb = (InputMaskedTextBox)context.Instance;
                _mtb = itb.MaskedTextBox;     
                 // The type is captured before editing so that a change made by the Mask editor
                 // can be detected afterwards.
                 Type original_type = _mtb.ValidatingType;
                _context = context;
                _pd = TypeDescriptor.GetProperties(_mtb)["Mask"];
                UITypeEditor pe = _pd.GetEditor(typeof(UITypeEditor)) as UITypeEditor;
                value = pe.EditValue(this, this, value);
                Type new_type = _mtb.ValidatingType;
                // The inner value is first put back, then the new type is written through the
                // InputMaskedTextBox's ValidatingType descriptor, so the designer sees the change
                // on the outer component.
                if (!object.ReferenceEquals(new_type, original_type))
                {
                    _mtb.ValidatingType = original_type;
                    _pd = TypeDescriptor.GetProperties(itb)["ValidatingType"];
                    _pd.SetValue(itb, new_type);
                }
                _mtb = null;
                _context = null;
                _pd = null;
            }
            else
            {
                // Instances other than InputMaskedTextBox get the default UITypeEditor behaviour.
                value = base.EditValue(context, provider, value);
            }
            return value;
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return _context.GetService(serviceType);
        }

        IContainer ITypeDescriptorContext.Container
        {
            get { return _context.Container; }
        }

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
    }
}
