/*
 * A parameterless callback with no result, so any data it needs must come from its target.
 */
namespace C1.Win.CalviNix.Docking.Drawing {
    internal delegate void TabLayoutCallback();
}
