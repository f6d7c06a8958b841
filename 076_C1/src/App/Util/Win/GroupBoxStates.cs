/*
 * Group box states with Normal at 1 and Disabled at 2.
 */
namespace App.Util.Win
{
    internal enum GroupBoxStates
    {
        Normal = 1,
        Disabled
    }
}
