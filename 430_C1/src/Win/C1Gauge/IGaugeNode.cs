/*
 * Base node contract: reach the owning gauge and host container, and set visibility.
 */
namespace C1.Win.C1Gauge
{
  internal interface IGaugeNode
  {
    C1GaugeBase NotifyOwner();

    GaugeContainer2 GetHost();

    void SetVisible(bool visible);
  }
}
