/*
 * Spin parts numbered 1 to 4, Up first and DownHorz last.
 */
namespace App.Util.Win
{
    internal enum SpinParts
    {
        Up = 1,
        Down,
        UpHorz,
        DownHorz
    }
}
