/*
 * Border shapes numbered from zero, so a default-initialized value is Rect.
 */
namespace App.Util.Win
{
    using System.Drawing.Design;

    internal enum ThemeBorderType
    {
        Rect,
        RoundRect,
        Ellipse
    }
}
