/*
 * Menu band states numbered 1 to 6, from Normal to HotChecked.
 */
namespace App.Util.Win
{
    using System.Diagnostics.CodeAnalysis;

    internal enum MenuBandStates
    {
        Normal = 1,
        Hot,
        Pressed,
        Disabled,
        Checked,
        HotChecked
    }
}
