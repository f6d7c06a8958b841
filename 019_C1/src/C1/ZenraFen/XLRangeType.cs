/*
 * Byte codes for how a range is specified, with Default as zero.
 */
namespace C1.ZenraFen
{
    internal enum XLRangeType : byte
    {
        Default = 0,
        Indirect = 1,
        Offset = 2,
        Name = 3,
        Text = 4,
        Formula = 5,
    }
}
