using System;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
    /// <summary>
    /// The input panel's control base: the framework's element view (XView), which hosts the panel's element tree,
    /// lays it out, paints it and routes the mouse, keyboard, focus and tooltips to its elements. Written from
    /// GaldaZoPanel, its only subclass.
    /// </summary>
    public class GaldaZoPanelBase : XView
    {
    }
}
