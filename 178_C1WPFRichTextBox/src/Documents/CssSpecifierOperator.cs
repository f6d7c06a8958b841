/*
 * Attribute selector operators, each noted with its CSS symbol; Exists only tests that the
 * attribute is present.
 */
namespace C1.WPF.RichTextBox.Documents
{
    internal enum CssSpecifierOperator
    {
        Exists /* no operator */,
        Equals /* = */,
        Includes /* ~= */,
        DashMatch /* |= */,
        PrefixMatch /* ^= */,
        SuffixMatch /* $= */,
        SubstringMatch /* *= */
    }
}
