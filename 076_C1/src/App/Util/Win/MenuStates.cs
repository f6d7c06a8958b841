/*
 * Menu states numbered from one, Normal at 1 through Demoted at 3.
 */
namespace App.Util.Win
{
    internal enum MenuStates
    {
        Normal = 1,
        Selected,
        Demoted
    }
}
