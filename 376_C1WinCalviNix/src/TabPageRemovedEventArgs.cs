/*
 * Delegate for handlers that are told a tab page was removed.
 */
namespace C1.Win.CalviNix
{
    internal delegate void TabPageRemovedEventHandler(object sender, TabPageRemovedEventArgs e);
}
