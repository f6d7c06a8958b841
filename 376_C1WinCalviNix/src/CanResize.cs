/*
 * Defines whether a side can be resized, in part or as a whole.
 */
namespace C1.Win.CalviNix
{
    internal enum CanResize
    {
        CanResize,
        CanResizeWholeSide,
        CannotResize
    }
}
