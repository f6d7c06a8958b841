/*
 * Three numeric control kinds with fixed values: plain numbers, percentages and currency.
 */
namespace C1.Web.GaldaZo
{
    internal enum C1NumericControlType
    {
        Numeric = 0,
        Percent = 1,
        Currency = 2
    }
}
