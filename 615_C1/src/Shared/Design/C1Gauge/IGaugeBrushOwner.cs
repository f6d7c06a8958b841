/*
 * Gauge element owner that also exposes read-only Filling and Gradient settings.
 */
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace C1.Shared.Design.C1Gauge
{
    internal interface IGaugeBrushOwner : IGaugeElementOwner
    {
        C1GaugeFilling Filling { get; }
        C1GaugeGradient Gradient { get;}
    }
}
