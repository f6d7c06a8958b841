/*
 * Captures where the pointer was pressed on a page: Prepare moves the panel point into the page
 * element's coordinates, and the constructor divides by the element's zoom to hit-test in page
 * units.
 */
using C1.Util.DX;
using C1.Win.DxToolkit;

namespace C1.Win.FlexViewer
{
    internal class PressedPointInfo
    {
        internal C1.Win.BeldaTor.HitTestInfo Hti;
        internal PageElement PageElement;
        internal int ClientX;
        internal int ClientY;

        PressedPointInfo(PageElement pageElement, DxPointerEventArgs e, float x, float y)
        {
            this.PageElement = pageElement;
            var actualZoom = pageElement.ActualZoom;
            // E.g. a point 150 to the right of the element's left edge at zoom 1.5 is tested at
            // 100.
            this.Hti = pageElement.PageHolder.HitTest(x / actualZoom, y / actualZoom);
            this.ClientX = e.ClientX;
            this.ClientY = e.ClientY;
        }

        internal static PressedPointInfo Prepare(PageGridPanel gridPanel, PageElement pageElement, DxPointerEventArgs e)
        {
            C1.Util.DX.RectF childBounds;
            // Returns null when there is no element or the panel reports no bounds for it.
            if (pageElement != null && gridPanel.GetChildBounds(pageElement, false, out childBounds))
            {
                return new PressedPointInfo(pageElement, e, e.X - childBounds.X, e.Y - childBounds.Y);
            }
            return null;
        }
    }
}
