/*
 * True-size scaling types numbered from None at zero to Dpi at two.
 */
namespace App.Util.Win
{
    using System.Drawing;
    using System.Drawing.Design;

    internal enum ThemeTrueSizeScalingType
    {
        None,
        Size,
        Dpi
    }
}
