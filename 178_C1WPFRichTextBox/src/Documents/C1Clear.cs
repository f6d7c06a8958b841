/*
 * Values of a clear setting: none, a side, both, Initial or Inherit.
 */
namespace C1.WPF.RichTextBox.Documents
{
    internal enum C1Clear
    {
        None,
        Left,
        Right,
        Both,
        Initial,
        Inherit
    }
}
