/*
 * Base owner contract tying an element to its gauge and container, with a redraw request that can
 * invalidate a cache.
 */
using System.Drawing.Design;
using System.Web.UI;

namespace C1.Shared.Design.C1Gauge
{
    internal interface IGaugeElementOwner
    {
        C1GaugeBase Gauge { get; }
        GaugeContainer GaugeContainer { get; }
        void Redraw(bool invalidateCache);
    }
}
