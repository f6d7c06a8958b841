// Written from the callers: the part of C1MaskedTextBox that its [C1Control] marker stands for, the handler its mask
// properties (Mask, PromptChar, DisplayMode, MaskFormat) register as their change callback: a changed mask setting
// is applied in the browser once the control is initialized.
namespace C1.Blazor.Input
{
    public partial class C1MaskedTextBox
    {
        private static void HandlePropertyChanged<T>(C1MaskedTextBox editor, T oldValue, T newValue)
        {
            if (editor.IsInitialized && !Equals(oldValue, newValue))
            {
                editor.ApplyMaskSettings();
            }
        }
    }
}
