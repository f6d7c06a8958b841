/*
 * Edits the Text of an InputMaskedTextBox in a drop-down, using the framework editor of the inner
 * MaskedTextBox's Text property. During the call this class poses as that editor's context, with
 * the inner box as Instance, and passes services and change notifications through to the grid's
 * own context. The three fields are set at the start of EditValue and cleared before it returns.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace C1.Win.GaldaZoPanel
{
    internal class InputMaskedTextEditor: UITypeEditor, ITypeDescriptorContext
    {
        private ITypeDescriptorContext _context;
        private PropertyDescriptor _pd;
        private MaskedTextBox _mtb;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context.Instance is InputMaskedTextBox)
            {
                _mtb = ((InputMaskedTextBox)context.Instance).MaskedTextBox;
                _context = context;
                // The inner box's Text descriptor supplies the editor, so the mask of the inner
                // box shapes the edit while the value goes back to the outer property.
                _pd = TypeDescriptor.GetProperties(_mtb)["Text"];
                UITypeEditor pe = _pd.GetEditor(typeof(UITypeEditor)) as UITypeEditor;
                value = pe.EditValue(this, this, value);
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

        /// <summary>
        /// Valid only while EditValue is running; _context is null at other times.
        /// </summary>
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
