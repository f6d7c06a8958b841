/*
 * ToolTipStandard states, with Normal at 1 and Link at 2.
 */
namespace App.Util.Win
{
    internal enum ToolTipStandardStates
    {
        Normal = 1,
        Link
    }
}
