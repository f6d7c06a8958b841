/*
 * Declares a one-member enum whose only value, ImageIndex, is 0.
 */
namespace C1.Data.Design
{
    public enum FindCriteria
    {
        ImageIndex = 0,
    }
}
