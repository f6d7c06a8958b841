/*
 * Item that renders onto a Graphics with a shadow flag and reports whether it has a shadow.
 */
using System.Drawing;

namespace C1.Shared.Design.C1Gauge
{
    internal interface IRenderableItem
    {
        void Render(Graphics g, bool shadow);
        bool HasShadow();
    }
}
