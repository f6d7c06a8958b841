/*
 * Large menu display modes, with Wrap at zero and Scroll at one.
 */
namespace C1.Win.CalviNix
{
    public enum LargeMenuDisplayEnum
    {
        Wrap,
        Scroll
    }
}
