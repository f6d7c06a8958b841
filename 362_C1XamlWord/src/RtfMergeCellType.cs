#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
    /// <summary>
    /// Kinds of cell merge: the First values mark the cell that opens a merged range, and the
    /// Previous values mark cells joined to it; Both means horizontal and vertical at once.
    /// </summary>
    public enum RtfMergeCellType
    {
        None = 0,
        HorizontalFirst,
        VerticalFirst,
        BothFirst,
        HorizontalPrevious,
        VerticalPrevious,
        BothPrevious
    }
}
