/*
 * Pin states 1 to 6: three plain states, then the same three selected.
 */
namespace App.Util.Win
{
    internal enum HeaderPinStates
    {
        Normal = 1,
        Hot,
        Pressed,
        SelectedNormal,
        SelectedHot,
        SelectedPressed
    }
}
