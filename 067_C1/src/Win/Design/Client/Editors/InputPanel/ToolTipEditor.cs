using C1.Win.Design.Client.Proxies.InputPanel;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.Design.Client.Editors.InputPanel
{
    /// <summary>
    /// UI type editor for the C1.Win.InputManager.InputBase.ToolTip property.
    /// </summary>
    internal class ToolTipEditor : UITypeEditor
    {  
        /// <summary>
        /// Gets the editor style used by the System.Drawing.Design.UITypeEditor.EditValue(System.ComponentModel.ITypeDescriptorContext,System.IServiceProvider,System.Object) method.
        /// </summary>
        /// <param name="context">A System.ComponentModel.ITypeDescriptorContext that can be used to gain additional context information.</param>
        /// <returns>An option that tells whether the System.Drawing.Design.UITypeEditor.EditValue(System.ComponentModel.ITypeDescriptorContext,System.IServiceProvider,System.Object) method is not supported, uses a drop-down, or is modal.</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Edits the specified object's value using the editor style indicated by the System.Drawing.Design.UITypeEditor.GetEditStyle method. If the editor requires a modal window, the IWindowsFormsEditorService.ShowDialog(System.Windows.Forms.Form) method is used.
        /// </summary>
        /// <param name="context">A type descriptor that represents the current context from which the editor was invoked.</param>
        /// <param name="provider">An IServiceProvider that this editor can use to obtain the required Visual Studio services.</param>
        /// <param name="value">The object to edit.</param>
        /// <returns>The new value of the object. If the value of the object has not changed, the original value is returned. The return type must be the same as the object on which this method is called.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context == null || provider == null)
            {
                return value;
            }
            var designerHost = context.GetService<IDesignerHost>();
            if (designerHost == null)
            {
                return value;
            }            
            var formSvc = provider.GetService<IWindowsFormsEditorService>();
            if (formSvc == null)
            {
                return value;
            }
            var componentProxy = context.Instance.ToComponentProxy();
            // The designer process decides whether the instance is an input control inside an
            // input panel; anything else leaves the tooltip untouched.
            var response = componentProxy.Client.SendRequest<Design.Protocol.Endpoints.InputPanel.GetInputComponentInfoResponse>(new Design.Protocol.Endpoints.InputPanel.GetInputComponentInfoRequest(context.Instance));
            if (!response.IsInputControl || !response.HasInputPanel)
            {
                return value;
            }
            // The transaction opens before the dialog so that image additions and settings changes
            // made while it is shown are undone as one unit on cancel.
            using var transaction = designerHost.CreateTransaction(string.Format("Modify {0}.ToolTip", componentProxy.Site.Name));
            using var form = new ToolTipEditorForm(context, componentProxy);
            form.EditValue = value;
            if (formSvc.ShowDialog(form) == DialogResult.OK)
            {
                value = form.EditValue;
                // The commit happens only after the new value is taken, so an accepted dialog
                // records one undo step.
                transaction.Commit();
            }
            else
            {
                // Disposing a transaction that was neither committed nor cancelled also cancels
                // it; the explicit call makes the rollback on any non-OK result visible.
                transaction?.Cancel();
            }
            return value;
        }
    }
}
