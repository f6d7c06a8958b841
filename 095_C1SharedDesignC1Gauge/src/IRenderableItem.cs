/*
 * Contract for items that draw onto a Graphics given a shadow flag and report whether they have a
 * shadow.
 */
using System;
using System.Drawing;

namespace C1.Shared.Design.C1Gauge
{
    interface IRenderableItem
    {
        void Render(Graphics g, Boolean shadow);
        Boolean HasShadow();
    }
}
