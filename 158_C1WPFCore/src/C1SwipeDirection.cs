/*
 * Names the four directions of a swipe: up, down, left and right.
 */
namespace C1.WPF.Core
{
    internal enum C1SwipeDirection
    {
        Up,
        Down,
        Left,
        Right
    }
}
