/*
 * Chooses whether an element size is given as a percentage or as an absolute value.
 */
namespace C1.UWP.Chart
{
    public enum ElementSizeType
    {
        Percentage,
        Absolute
    }
}
