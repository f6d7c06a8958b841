/*
 * Handles radial menu item clicks and custom tooltip display events.
 */
using C1.Win.CalviNix;

internal interface ITooltipHandler
{
    void OnItemClick(IRadialMenuItem item);

    void OnCustomTooltipDisplaying(CustomTooltipDisplayingEventArgs e);
}
