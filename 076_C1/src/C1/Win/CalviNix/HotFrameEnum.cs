/*
 * Hot frame modes, where Full, at zero, is the default value.
 */
namespace C1.Win.CalviNix
{
    public enum HotFrameEnum
    {
        Full,
        Control,
        None
    }
}
