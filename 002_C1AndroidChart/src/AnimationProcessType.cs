/*
 * Names the kinds of chart animation process: none, load, select, and point, series or
 * inner-radius updates.
 */
namespace C1.Android.Chart
{
    public enum AnimationProcessType
    {
        None,
        Load,
        Select,
        Update_Point,
        Update_Series,
        Update_InnerRadius,
    }
}
