using C1.Win.Design.Client.Proxies.InputPanel;
using C1.Win.Design.Protocol.Endpoints.InputPanel;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Client;

namespace C1.Win.Design.Client.Editors.InputPanel
{
    /// <summary>
    /// Represents class for creating the UI that allows the user to adding and removing 
    /// items from an collection of input controls.
    /// </summary>
    public sealed class InputCollectionEditor : UITypeEditor
    {
        /// <summary>
        /// Context and DesignerHost are set only while the form is open and are restored
        /// afterwards, so the form can read them through this editor.
        /// </summary>
        internal ITypeDescriptorContext Context { get; private set; }
        internal IDesignerHost DesignerHost { get; private set; }
        internal IServiceProvider Provider { get; private set; }

        /// <summary>
        /// Gets the editor style used by the System.Drawing.Design.UITypeEditor.EditValue(System.ComponentModel.ITypeDescriptorContext,System.IServiceProvider,System.Object) method.
        /// </summary>
        /// <param name="context">A System.ComponentModel.ITypeDescriptorContext that can be used to gain additional context information.</param>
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
        /// <exception cref="System.ComponentModel.Design.CheckoutException">An attempt to checkout a file has been denied.</exception>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            Provider = provider;
            IWindowsFormsEditorService editorService = null;
            IDesignerHost designHost = null;
            var elementProxy = context.Instance as ComponentProxy;
            if (elementProxy == null)
            {
                return value;
            }
            if (provider != null)
            {
                editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                designHost = (IDesignerHost)provider.GetService(typeof(IDesignerHost));
            }
            // If the provider did not supply a host, the component's site is tried next.
            if (designHost == null && elementProxy.Site != null)
            {
                designHost = (IDesignerHost)elementProxy.Site.GetService(typeof(IDesignerHost));
            }
            var client = provider.GetRequiredService<DesignerSession>().Client;
            var response = client.SendRequest<InputCollectionEditorResponse>(InputCollectionEditorRequest.Empty);            
            var itemViewModel = client.SendRequest<GetItemResponse>(new GetItemRequest(context.Instance)).InputComponent;
            InputCollectionForm form = null;
            // A bound combo box's items may not be edited, so the user gets a message and the
            // value stays as it was.
            if (itemViewModel.IsBoundedCombobox)
            {
                MessageBox.Show(response.FrozenInBoundMode, itemViewModel.EditorCaption);
                return value;
            }
            // The previous values are saved so that nested or re-entrant edits get their own state
            // back when this edit ends.
            var ctx = Context;
            var host = DesignerHost;
            // With no designer host, no transaction can be created, so the dialog runs without
            // undo support.
            if (designHost == null && editorService != null)
            {
                try
                {
                    Context = context;
                    // DesignerHost is null here to signal to the form that no transaction is open.
                    DesignerHost = null;
                    form = new InputCollectionForm(this, response.InputCollectionForm, itemViewModel);
                    form.EditValue = value;
                    if (editorService.ShowDialog(form) == DialogResult.OK)
                    {
                        value = form.EditValue;
                    }
                }
                finally
                {
                    if (form != null)
                    {
                        // EditValue is cleared before disposing so the form no longer holds the
                        // edited collection.
                        form.EditValue = null;
                        form.Dispose();
                    }
                    Context = ctx;
                    DesignerHost = host;
                }
                return value;
            }
            if (editorService == null)
            {
                return value;
            }
            DesignerTransaction designerTransaction;
            try
            {
                designerTransaction = designHost.CreateTransaction(string.Format(response.ModifyItemsCollection, elementProxy.Site.Name));
            }
            catch (CheckoutException ex)
            {
                // A checkout cancelled by the user ends the edit quietly; any other checkout
                // failure propagates.
                if (ex != CheckoutException.Canceled)
                {
                    throw;
                }
                return value;
            }
            try
            {
                Context = context;
                DesignerHost = designHost;                
                form = new InputCollectionForm(this, response.InputCollectionForm, itemViewModel);
                form.EditValue = value;
                if (editorService.ShowDialog(form) == DialogResult.OK)
                {
                    value = form.EditValue;                    
                    designerTransaction.Commit();
                    // Nulling the transaction after commit keeps the finally block from cancelling
                    // it; any other exit rolls the changes back.
                    designerTransaction = null;
                }
            }
            finally
            {                
                if (form != null)
                {
                    form.EditValue = null;
                    form.Dispose();                    
                }
                Context = ctx;
                DesignerHost = host;
                designerTransaction?.Cancel();
            }
            return value;
        }
    }
}
