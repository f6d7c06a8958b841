/*
 * Two HTML encoding choices, StyleSheet and Inline, numbered zero and one.
 */
namespace C1.WPF.RichTextBox.Documents
{
    public enum HtmlEncoding
    {
        StyleSheet,
        Inline
    }
}
