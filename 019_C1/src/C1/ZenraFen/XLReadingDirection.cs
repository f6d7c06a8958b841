/*
 * Byte-sized text direction: context-dependent, left-to-right or right-to-left.
 */
namespace C1.ZenraFen
{
    internal enum XLReadingDirection : byte
    {
        Context = 0,
        LeftToRight = 1,
        RightToLeft = 2
    }
}
