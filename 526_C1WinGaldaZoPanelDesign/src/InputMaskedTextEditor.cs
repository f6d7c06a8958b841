using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.GaldaZoPanel.Design
{
	/// <summary>
	/// Provides a drop-down editor for the <see cref="MaskedTextBox.Text"/> property of <i>InputMaskedTextBox</i>.
	/// </summary>
    public class InputMaskedTextEditor : UITypeEditor, IServiceProvider, ITypeDescriptorContext
	{
        #region ** fields
        /// <summary>
        /// These fields are set only while EditValue runs and are cleared afterwards. The explicit
        /// interface members depend on them, so they are valid only during an edit.
        /// </summary>
        private ITypeDescriptorContext                  _context;
        private PropertyDescriptor                      _pd;
        private MaskedTextBox                           _mtb;
        #endregion

        #region ** object model
        /// <summary>
		/// Gets the editor style used by the <see cref="M:EditValue"/> method.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
		/// <returns>Always returns <see cref="UITypeEditorEditStyle.DropDown"/>.</returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

        /// <summary>
		/// Edits the specified object value using the editor style indicated by <see cref="GetEditStyle"/>.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
		/// <param name="provider">An <see cref="IServiceProvider"/> that this editor can use to obtain services.</param>
		/// <param name="value">The object to edit.</param>
		/// <returns>The new value of the object. If the value of the object has not changed, this should return the same object it was passed.</returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // For InputMaskedTextBox, this delegates to the standard Text editor of the inner
            // MaskedTextBox. Through this context it sees the MaskedTextBox as the instance, so
            // the mask applies while editing.
            if (context.Instance is InputMaskedTextBox)
            {
                _mtb = ((InputMaskedTextBox)context.Instance).MaskedTextBox;
                _context = context;
                _pd = TypeDescriptor.GetProperties(_mtb).Find("Text", false);
                value = (_pd.GetEditor(typeof(UITypeEditor)) as UITypeEditor).EditValue(this, this, value);
                // Clearing the fields means the editor keeps no references to the edited control
                // between edits.
                _mtb = null;
                _context = null;
                _pd = null;
            }
            else
                value = base.EditValue(context, provider, value);
            return value;
		}
        #endregion

        #region ** implementation of IServiceProvider
        /// <summary>
        /// Forwards to the caller's context, so services such as the drop-down host come from the
        /// property grid.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
        {
            return _context.GetService(serviceType);
        }
        #endregion

        #region ** implementation of ITypeDescriptorContext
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

        /// <summary>
        /// Change notifications are raised for the outer designed component, not for the inner
        /// MaskedTextBox.
        /// </summary>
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
