/*
 * Text shadow types numbered from None at zero to Continuous at two.
 */
namespace App.Util.Win
{
    using System;
    using System.Drawing.Design;

    internal enum ThemeTextShadowType
    {
        None,
        Single,
        Continuous
    }
}
