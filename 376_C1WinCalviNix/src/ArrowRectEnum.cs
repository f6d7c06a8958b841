/*
 * Defines how an arrow area is shown: none, arrow only, or drop-down.
 */
namespace C1.Win.CalviNix
{
    internal enum ArrowRectEnum
    {
        None,
        OnlyArrow,
        DropDown
    }
}
