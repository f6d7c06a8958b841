/*
 * Lists the directions a drag can take: vertical, horizontal, diagonal or none.
 */
namespace C1.WPF.Core
{
    internal enum C1DragDirection
    {
        Vertical,
        Horizontal,
        Diagonal,
        None
    }
}
