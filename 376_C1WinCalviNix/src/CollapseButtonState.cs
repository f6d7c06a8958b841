/*
 * Defines which way a collapse button points, or that there is none.
 */
namespace C1.Win.CalviNix
{
    internal enum CollapseButtonState
    {
        None,
        Up,
        Down,
        Left,
        Right
    }
}
