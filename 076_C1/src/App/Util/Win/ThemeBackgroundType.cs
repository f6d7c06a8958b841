/*
 * Background types numbered from zero, so the default value is ImageFile while None is 2.
 */
namespace App.Util.Win
{
    internal enum ThemeBackgroundType
    {
        ImageFile = 0,
        BorderFill,
        None
    }
}
