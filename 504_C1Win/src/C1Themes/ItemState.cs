/*
 * Names six item states, numbered 0 through 5.
 */
namespace C1.Win.C1Themes
{
    internal enum ItemState
    {
        Default = 0,
        Hot = 1,
        Selected = 2,
        HotSelected = 3,
        Pressed = 4,
        HotPressed = 5
    };
}
