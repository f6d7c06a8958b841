/*
 * Three visibility states with the explicit values zero, one and two.
 */
namespace C1.WPF.RichTextBox.Documents
{
    public enum C1Visibility
    {
        Visible = 0,
        Hidden = 1,
        Collapsed = 2
    }
}
