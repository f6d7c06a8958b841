using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using C1.Web.UI.Controls.C1TreeView;

namespace C1.Web.UI.Design.UITypeEditors
{
    public class C1TreeViewBindingsEditor : UITypeEditor
    {
        private static C1TreeViewBindingsEditorForm s_form;


        /// <summary>
        /// Shows "C1TreeView Bindings editor" form.
        /// </summary>
        /// <returns>
        /// boolean true indicates that the "C1TreeView Bindings" has been changed
        /// </returns>
        public static bool Edit(object component)
        {
            if (s_form == null)
            {
                s_form = new C1TreeViewBindingsEditorForm();
            }
            s_form.SetComponent(component);

            DialogResult result;
            IServiceProvider sp = ((IComponent)component).Site;
            if (sp != null)
            {
                IUIService ds = (IUIService)sp.GetService(typeof(IUIService));
                if (ds != null)
                {
                    result = ds.ShowDialog(s_form);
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
            s_form.Dispose();
            s_form = null;

            return (result == DialogResult.OK);
        }

        /// <summary>
        /// Edits the specified object's value using the editor style indicated by the GetEditStyle method.
        /// </summary>
        public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {
            C1TreeView c1TreeView = (C1TreeView)context.Instance;
            Edit(c1TreeView);
            return c1TreeView.DataBindings;
        }

        /// <summary>
        /// Gets the editor style used by the Edit method. 
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
