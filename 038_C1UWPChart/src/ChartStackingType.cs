/*
 * Selects how series are stacked; None is explicitly zero, so it is the default value.
 */
namespace C1.UWP.Chart
{
    public enum ChartStackingType
    {
        None=0,
        Stacked,
        Stacked100pc
    }
}
