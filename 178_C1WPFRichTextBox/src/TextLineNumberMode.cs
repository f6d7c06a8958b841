/*
 * Line numbering modes: none, restart on each page, or continuous.
 */
namespace C1.WPF.RichTextBox
{
    public enum TextLineNumberMode
    {
        None = 0,
        RestartEachPage = 1,
        Continuous = 2
    }
}
