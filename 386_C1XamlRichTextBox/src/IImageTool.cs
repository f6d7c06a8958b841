// Written from its callers: the insert-image tool hands itself to C1InsertImageAction through this interface, which
// stands in no UWP part (the WPF ribbon's, 181_C1WPFRichTextBoxRibbon, adds the URL option this platform's dialog lacks).
namespace C1.Xaml.RichTextBox
{
    internal interface IImageTool
    {
    }
}
