/*
 * Internal enum of drag axes; None means no direction is set.
 */
namespace C1.UWP.Core
{
    internal enum C1DragDirection
    {
        Vertical,
        Horizontal,
        Diagonal,
        None,
    }
}
