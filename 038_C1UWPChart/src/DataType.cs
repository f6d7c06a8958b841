/*
 * Distinguishes numeric from date values for a series dimension or an axis limits update.
 */
namespace C1.UWP.Chart
{
    public enum DataType
    {
        Number, Date
    }
}
