/*
 * Modal property editor for input mask strings. When a context, instance and editor service are
 * present, EditValue opens a mask picker dialog preloaded with the current mask. On OK it returns
 * the dialog's mask and raises the component-changed notification; otherwise the value passes
 * through unchanged.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System;

namespace C1.Win.BrateTra.Design
{
    internal class InputMaskEditor : UITypeEditor
    {
        #region ** ctor

        public InputMaskEditor()
            : base()
        {
        }

        #endregion

        #region ** UITypeEditor overrides

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context == null || context.Instance == null)
                return base.GetEditStyle(context);
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context == null || context.Instance == null || provider == null)
                return value;

            IWindowsFormsEditorService srv = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (srv == null)
                return value; // form has no service

            // The using block disposes the dialog whether or not the edit was accepted.
            using (C1.Design.GaldaZoMaskPickerForm eform = new C1.Design.GaldaZoMaskPickerForm())
            {
                // Setup the form
                eform.UpdateWithLiteralsPromptVisible = false;
                eform.EditMask = (string)value;

                DialogResult dlgres = srv.ShowDialog(eform);
                if (dlgres == DialogResult.OK)
                {
                    value = eform.EditMask;
                    // Notifying the context tells the designer the component changed, so the new
                    // mask is recorded.
                    context.OnComponentChanged();
                }
            }
            return value;
        }

        #endregion
    }
}
