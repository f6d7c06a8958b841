/*
 * Names the four Windows visual styles the ribbon can tell apart.
 */
namespace C1.Win.Ribbon
{
    internal enum SystemTheme
    {
        Aero,
        Basic,
        Classic,
        XP,
    }
}
