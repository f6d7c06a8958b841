/*
 * Lets an item report whether it can be hit tested.
 */
namespace C1.Shared.Design.C1Gauge
{
    internal interface IGaugeHitTestableItem
    {
        bool IsHitTestable();
    }
}
