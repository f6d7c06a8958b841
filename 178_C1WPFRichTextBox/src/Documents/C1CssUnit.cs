/*
 * CSS length units plus Percent and None, numbered zero to nine.
 */
namespace C1.WPF.RichTextBox.Documents
{
    internal enum C1CssUnit
    {
        Em = 0,
        Ex = 1,
        Px = 2,
        In = 3,
        Cm = 4,
        Mm = 5,
        Pt = 6,
        Pc = 7,
        Percent = 8,
        None = 9
    }
}
