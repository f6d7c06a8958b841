/*
 * A gauge node with a readable and settable active state, plus a flip flag.
 */
namespace C1.Win.C1Gauge
{
  internal interface IToggleable : IGaugeNode
  {
    bool IsActive();

    void SetActive(bool active);

    bool GetFlipShape();
  }
}
