/*
 * Tags the source of a scroll: the mouse wheel (0) or the scroll bar thumb (1).
 */
namespace C1.WPF.Core
{
    internal enum C1ScrollEventType
    {
        MouseWheel = 0,
        ScrollBarThumb = 1
    }
}
