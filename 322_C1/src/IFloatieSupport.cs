/*
 * Reacts to a left mouse-up that targets an out-bar page.
 */
using C1.Win.CalviNix;

internal interface IFloatieSupport
{
    void OnBarMouseUpLeft(C1OutPage targetPage);
}
