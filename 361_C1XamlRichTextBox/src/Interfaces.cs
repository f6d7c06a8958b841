/*
 * Declares contracts for modally shown, closable windows and for tools that can be told to update.
 */
namespace C1.Xaml.RichTextBox
{
    internal interface IWindow
    {
        void Close();
        void ShowModal();
    }

    public interface IUpdateableTool
    {
        void Update();
    }
}
