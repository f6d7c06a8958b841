/*
 * Byte value for normal, superscript or subscript text position.
 */
namespace C1.ZenraFen
{
    internal enum XLFontScript : byte
    {
        None = 0,
        Superscript = 1,
        Subscript = 2
    }
}
