using C1.Win.Design.Client.Designers;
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
    /// UI type editor for the C1.Win.InputManager.InputMaskedTextBase.InputMask property.
    /// </summary>
    internal class InputMaskPropertyEditor : UITypeEditor
    {
        /// <summary>
        /// Created on the first edit and reused by later edits on the same editor instance, so it
        /// carries state between invocations until re-initialized.
        /// </summary>
        private MaskedTextBox _maskedTextBox;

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
            // Without a context or provider there is no designer to edit against, so the value
            // passes through unchanged.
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
            // Only the input masked text box gets the mask dialog; any other instance falls back
            // to the base editor's behavior.
            if (!context.Instance.ToObjectProxy().Is("C1.Win.InputPanel.InputMaskedTextBox"))
            {
                return base.EditValue(context, provider, value);
            }
            // The current mask settings live in the designer process and must be fetched before
            // the local text box can mirror them.
            var response = provider.GetRequiredService<DesignerSession>().Client.SendRequest<Design.Protocol.Endpoints.InputPanel.GetInputMaskResponse>(new Design.Protocol.Endpoints.InputPanel.GetInputMaskRequest(context.Instance));
            _maskedTextBox ??= new MaskedTextBox();
            // The prompt character is assigned after the mask and text, so the text is first
            // applied under the mask's existing prompt.
            InitMaskedTextBox(response.Settings.Mask, response.Settings.Text, response.Settings.PromptChar);
            // The property's incoming value overrides the fetched mask, so the dialog opens on the
            // value being edited.
            _maskedTextBox.Mask = value?.ToString() ?? string.Empty;
            var componentProxy = context.Instance.ToComponentProxy();            
            var properties = TypeDescriptor.GetProperties(_maskedTextBox);
            var pd = properties.Find(nameof(_maskedTextBox.Mask), false);
            // The context pairs the local text box as instance with the component proxy as service
            // provider, so the stock mask editor edits a real control while resolving services
            // through the designer component.
            var ctx = new TypeDescriptorContext(_maskedTextBox, componentProxy, pd);
            // The edited value comes back from the stock mask editor; if that property has no
            // UITypeEditor, the cast yields null and this call throws.
            value = (pd.GetEditor(typeof(UITypeEditor)) as UITypeEditor).EditValue(ctx, ctx, value);
            return value;
        }

        /// <summary>
        /// Initializes a visible <see cref="MaskedTextBox"/>.
        /// </summary>
        /// <param name="mask">Regular expression containing mask characters.</param>
        /// <param name="text">User-entered input.</param>
        /// <param name="promptChar">Character that serves as the prompt character for all editable positions.</param>
        private void InitMaskedTextBox(string mask, string text, char promptChar)
        {
            _maskedTextBox.Mask = mask;
            _maskedTextBox.Text = text;            
            _maskedTextBox.PromptChar = promptChar;
        }
    }
}
