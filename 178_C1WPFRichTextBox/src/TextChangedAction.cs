/*
 * Seven kinds of text change, from Add and Remove to Split and Group.
 */
namespace C1.WPF.RichTextBox
{
    public enum TextChangedAction
    {
        Add,
        Remove,
        Replace,
        StyleChange,
        Reset,
        Split,
        Group
    }
}
