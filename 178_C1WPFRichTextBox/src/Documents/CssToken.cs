/*
 * Token kinds a CSS tokenizer yields, from identifiers, strings and numbers to comments, single
 * characters and end of input.
 */
namespace C1.WPF.RichTextBox.Documents
{
    internal enum CssToken
    {
        Ident,
        AtKeyword,
        String,
        Hash,
        Number,
        Uri,
        UnicodeRange,
        Cdo,
        Cdc,
        S,
        Comment,
        Function,
        Includes,
        DashMatch,
        PrefixMatch,
        SuffixMatch,
        SubstringMatch,
        Char,
        Eof
    }
}
