/*
 * Modal UITypeEditor for a C1ToolBar's DataBindings. EditValue takes the toolbar from
 * context.Instance and passes it to the static Edit, which shows C1ToolBarBindingsEditorForm for
 * that component. EditValue returns the toolbar's DataBindings whether the dialog was accepted or
 * not.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Web.UI.Controls.C1ToolBar;
using System.Windows.Forms.Design;

namespace C1.Web.UI.Design.UITypeEditors
{
    internal class C1ToolBarBindingsUITypeEditor : UITypeEditor
    {

        // Internal Fields
        private static C1ToolBarBindingsEditorForm s_form;

        public static bool Edit(object component)
        {

            DialogResult result;
            // A component with no Site gets a plain ShowDialog. A sited one is shown through
            // IUIService, and if that service is missing no dialog appears and the result stays
            // None, so Edit returns false.
            IServiceProvider provider = ((IComponent)component).Site;

            if (s_form == null)
            {
                s_form = new C1ToolBarBindingsEditorForm();
            }
            s_form.SetComponent(component);
            if (provider != null)
            {
                IUIService uiService = (IUIService)provider.GetService(typeof(IUIService));
                if (uiService != null)
                {
                    result = uiService.ShowDialog(s_form);
                }
                else
                {
                    result = DialogResult.None;
                }
            }
            else
            {
                result = s_form.ShowDialog();
            }
            // The shared form is disposed and cleared after every edit, so the next call creates a
            // fresh one.
            s_form.Dispose();
            s_form = null;
            return (result == DialogResult.OK);

        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // context must be non-null and its Instance must be a C1ToolBar, or the cast throws.
            C1ToolBar _toolbar = (C1ToolBar)context.Instance;
            C1ToolBarBindingsUITypeEditor.Edit(_toolbar);

            return _toolbar.DataBindings;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

    }


}
