/*
 * Kinds of token RtfParser returns; Eof is first, so it is the default value zero.
 */
namespace C1.WPF.RichTextBox.Documents
{
    internal enum RtfTokenType
    {
        Eof,
        GroupStart,
        GroupEnd,
        Text,
        Keyword,
        Control
    }
}
