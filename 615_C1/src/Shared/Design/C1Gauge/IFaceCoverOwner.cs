/*
 * Gauge element owner that draws face covers from a shape collection, finds filled shapes by name
 * and gets a shape's region at a scale factor.
 */
using System.Drawing.Drawing2D;
using System.Drawing;

namespace C1.Shared.Design.C1Gauge
{
    internal interface IFaceCoverOwner : IGaugeElementOwner
    {
        void DrawFaceCover(Graphics g, ShapeCollection shapes);
        Region GetRegion(C1GaugeFilledShape shape, double scaleFactor);
        C1GaugeFilledShape GetShape(string shapeName);
    }
}
