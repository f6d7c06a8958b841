using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.GaldaZoPanel.Design
{
    /// <summary>
	/// Provides a visual editor for the <see cref="MaskedTextBox.Mask"/> property of <i>InputMaskedTextBox</i>.
	/// </summary>
    public class InputMaskPropertyEditor : UITypeEditor, IServiceProvider, ITypeDescriptorContext
	{
        #region ** fields
        /// <summary>
        /// These fields are set only while EditValue runs and are cleared afterwards. The explicit
        /// interface members rely on them, so they are valid only during an edit.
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
		/// <returns>Always returns <see cref="UITypeEditorEditStyle.Modal"/>.</returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
            return UITypeEditorEditStyle.Modal;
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
            // For InputMaskedTextBox, this delegates to the standard Mask editor of the inner
            // MaskedTextBox. Through this context the inner editor sees the MaskedTextBox and its
            // Mask descriptor, while services and change notifications go to the caller's context.
            if (context.Instance is InputMaskedTextBox)
            {
                InputMaskedTextBox iitb = (InputMaskedTextBox)context.Instance;
                _mtb = iitb.MaskedTextBox;

                // The Mask editor can change ValidatingType on the inner box directly. The old
                // type is restored there, and the new one is set through the outer component's
                // ValidatingType property.
                Type oldVT = _mtb.ValidatingType;

                _context = context;
                _pd = TypeDescriptor.GetProperties(_mtb).Find("Mask", false);
                value = (_pd.GetEditor(typeof(UITypeEditor)) as UITypeEditor).EditValue(this, this, value);

                Type newVT = _mtb.ValidatingType;
                if (newVT != oldVT)
                {
                    _mtb.ValidatingType = oldVT;
                    _pd = TypeDescriptor.GetProperties(iitb).Find("ValidatingType", false);
                    _pd.SetValue(iitb, newVT);
                }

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
        /// Forwards to the caller's context, so the Mask editor gets the property grid's services.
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
