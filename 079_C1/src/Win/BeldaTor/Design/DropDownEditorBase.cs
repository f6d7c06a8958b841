using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace C1.Win.BeldaTor.Design
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class DropDownEditorBase : UITypeEditor
    {
        /// <summary>
        /// The returned type must derive from DropDownEditorControlBase and have a public
        /// parameterless constructor, or EditValue fails.
        /// </summary>
        protected abstract Type GetControlType();

        /// <summary>
        /// Gets the editor style used by the EditValue method.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override bool IsDropDownResizable
        {
            get
            {
                return false;
            }
        }


        /// <summary>
        /// Edits the specified object's value using the editor style indicated by the GetEditStyle method.
        /// </summary>
        /// <param name="context">Describes the context in which the specified value is to be edited.</param>
        /// <param name="provider">Provides values for a control.</param>
        /// <param name="value">Current value.</param>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without a provider or an editor service there is no way to show a drop-down, so the
            // value comes back unchanged.
            if (provider == null)
            {
                // No service provider? Then no editor service. Return current value.
                return value;
            }

            // Obtain an IWindowsFormsEditorService.
            var editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (editorService == null)
            {
                // No editor service? Exit and return current value.
                return value;
            }

            // A fresh control for each edit, disposed once the drop-down closes.
            using (var ctrl = (DropDownEditorControlBase)Activator.CreateInstance(GetControlType()))
            {
                ctrl.EditorService = editorService;
                ctrl.ServiceProvider = provider;
                ctrl.TypeDescriptorContext = context;
                // Set after the services, since the value-changed hook a subclass overrides may
                // already use them.
                ctrl.SetValue(value);

                // Now that value editor instance is initialized, pop it up.
                editorService.DropDownControl(ctrl);

                // Any close other than OK, including a click away, leaves the original value.
                return ctrl.DropDownResult == DropDownResult.OK ? ctrl.Value : value;
            }
        }
    }

}
