/*
 * Menu band parts, with NewAppButton at 1 and Separator at 2.
 */
namespace App.Util.Win
{
    using System.Diagnostics.CodeAnalysis;

    internal enum MenuBandParts
    {
        NewAppButton = 1,
        Separator
    }
}
