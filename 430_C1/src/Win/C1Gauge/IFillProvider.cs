/*
 * A gauge node that supplies a filling and a gradient.
 */
namespace C1.Win.C1Gauge
{
  internal interface IFillProvider : IGaugeNode
  {
    C1GaugeFilling GetFilling();

    C1GaugeGradient GetGradient();
  }
}
