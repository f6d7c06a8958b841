/*
 * Lists the visual color schemes a nav bar can be drawn in.
 */
namespace C1.Win.CalviNix
{
    internal enum C1NavBarVisualStyle
    {
        Classic,
        Blue,
        OliveGreen,
        Silver,
        Royale
    }
}
