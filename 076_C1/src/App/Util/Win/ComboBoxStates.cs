/*
 * Combo box states numbered from one, Normal at 1 through Disabled at 4.
 */
namespace App.Util.Win
{
    internal enum ComboBoxStates
    {
        Normal = 1,
        Hot,
        Pressed,
        Disabled
    }
}
