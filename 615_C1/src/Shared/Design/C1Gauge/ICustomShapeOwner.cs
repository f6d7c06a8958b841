/*
 * Gauge element owner with a settable custom-shape flag and a read-only flip flag.
 */
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace C1.Shared.Design.C1Gauge
{
    internal interface ICustomShapeOwner : IGaugeElementOwner
    {
        bool IsCustomShape { get; set; }
        bool FlipShape { get; }
    }
}
