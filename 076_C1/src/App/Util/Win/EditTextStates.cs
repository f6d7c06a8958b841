/*
 * Edit text states counting from Normal at 1 up to Assist at 7.
 */
namespace App.Util.Win
{
    internal enum EditTextStates
    {
        Normal = 1,
        Hot,
        Selected,
        Disabled,
        Focused,
        ReadOnly,
        Assist
    }
}
