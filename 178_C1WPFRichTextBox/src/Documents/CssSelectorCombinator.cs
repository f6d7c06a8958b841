/*
 * The four combinator kinds that can join the parts of a CSS selector.
 */
namespace C1.WPF.RichTextBox.Documents
{
    internal enum CssSelectorCombinator
    {
        Descendant,
        Child,
        Sibling,
        GeneralSibling,
    }
}
