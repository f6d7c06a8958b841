/*
 * Defines the order of bands: toolbars, hidden tabs and locked tabs.
 */
namespace C1.Win.CalviNix
{
    internal enum BandOrder { Toolbars, TabsHidden, TabsLocked }
}
