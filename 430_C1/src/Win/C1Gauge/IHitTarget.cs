/*
 * Items with switchable hit testing, owner notification and a renderer host.
 */
namespace C1.Win.C1Gauge
{
  internal interface IHitTarget
  {
    bool HitTestable { get; set; }

    bool NotifyOwner();

    IShapeRenderer GetHost();
  }
}
