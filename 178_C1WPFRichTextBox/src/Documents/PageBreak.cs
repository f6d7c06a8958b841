/*
 * Page break setting: Auto has the value zero and Always has the value one.
 */
namespace C1.WPF.RichTextBox.Documents
{
    public enum PageBreak
    {
        Auto = 0,
        Always = 1
    }
}
