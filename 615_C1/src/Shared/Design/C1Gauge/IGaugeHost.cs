/*
 * Host contract supplying a font, foreground and background colors, and an Invalidate method.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Web.UI;

namespace C1.Shared.Design.C1Gauge
{
    internal interface IGaugeHost
    {
        Font Font { get; }
        Color ForeColor { get; }
        Color BackColor { get; }
        void Invalidate();
    }
}
