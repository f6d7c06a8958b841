/*
 * Icon effects numbered from None at zero to Alpha at four.
 */
namespace App.Util.Win
{
    internal enum ThemeIconEffect
    {
        None,
        Glow,
        Shadow,
        Pulse,
        Alpha
    }
}
