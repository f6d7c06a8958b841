// C1HexColorBox's OnAfterApplyTemplate, which its OnApplyTemplate (596_C1XamlExtended/src/C1HexColorBox.cs) calls and
// no part holds: written from its caller. It hooks the box's own text filter and lost-focus handlers, which nothing
// else subscribes, and shows the colour as text.
namespace C1.Xaml.Extended
{
    public partial class C1HexColorBox
    {
        private void OnAfterApplyTemplate()
        {
            // Attached once, however often the template is applied.
            TextChanged -= C1HexColorBox_TextChanged;
            TextChanged += C1HexColorBox_TextChanged;
            LostFocus -= C1HexColorBox_LostFocus;
            LostFocus += C1HexColorBox_LostFocus;
            UpdateText();
        }
    }
}
