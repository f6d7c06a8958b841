/*
 * Edits a masked-text property in a drop-down MaskedTextBox. The design server supplies the mask,
 * initial text and prompt character for the selected instance. The edited text becomes the new
 * value unless the user presses Escape. The text box is created once and reused across edits,
 * while _cancel and _editorService hold per-edit state read by the key handler.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.Design.Protocol.Endpoints.InputPanel;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Editors.InputPanel
{
    internal class InputMaskedTextEditor : UITypeEditor
    {
        private MaskedTextBox? _maskedTextBox;
        private IWindowsFormsEditorService? _editorService;
        private bool _cancel;

        public InputMaskedTextEditor()
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object? EditValue(ITypeDescriptorContext context, IServiceProvider provider, object? value)
        {
            // Without a context, provider, designer host or editor service, the value is returned
            // unchanged.
            if (context is null || provider is null)
                return value;

            if (context.GetService<IDesignerHost>() is null)
                return value;

            if (provider.GetService<IWindowsFormsEditorService>() is null)
                return value;

            // Null values and instances other than InputMaskedTextBox go to the base, which
            // returns the value unchanged.
            if (value is null || !context.Instance.ToObjectProxy().Is("C1.Win.InputPanel.InputMaskedTextBox"))
                return base.EditValue(context, provider, value);

            _editorService = null;
            if (context is not null && provider is not null)
                _editorService = (IWindowsFormsEditorService?)provider.GetService(typeof(IWindowsFormsEditorService));

            if (_editorService is null)
                return value;

            _cancel = false;

            if (_maskedTextBox is null)
                _maskedTextBox = new MaskedTextBox();

            var response = provider.GetRequiredService<DesignerSession>().Client.SendRequest<GetInputMaskResponse>(new GetInputMaskRequest(context.Instance));
            // The server settings are applied first. The current property value then overwrites
            // their text, so only the mask and prompt character come from the server.
            InitMaskedTextBox(response.Settings.Mask, response.Settings.Text, response.Settings.PromptChar);
            _maskedTextBox.Text = value.ToString();
            // Blocks until the drop-down closes. Closing by Enter or by clicking elsewhere keeps
            // the typed text.
            _editorService!.DropDownControl(_maskedTextBox);
            if (_cancel is false)
                value = _maskedTextBox.Text;

            _editorService = null;
            return value;
        }

        private void InitMaskedTextBox(string mask, string text, char promptChar)
        {
            _maskedTextBox!.Mask = mask;
            _maskedTextBox.Text = text;
            _maskedTextBox.PromptChar = promptChar;
            _maskedTextBox.KeyPress += _maskedTextBox_KeyPress;
        }

        private void _maskedTextBox_KeyPress(object? sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar)
            {
                // Escape sets _cancel so the old value is kept; Enter closes and accepts.
                case '\u001b':
                    _cancel = true;
                    _editorService?.CloseDropDown();
                    break;
                case '\r':
                    _editorService?.CloseDropDown();
                    break;
            }
        }
    }
}
