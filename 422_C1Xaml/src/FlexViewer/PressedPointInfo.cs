using C1.Util.DX;
using C1.Xaml.Document;
using C1.Xaml.DxToolkit;

namespace C1.Xaml.FlexViewer
{
  // Saves information about the pressed pointer;
  // used to calculate position of the viewport rectangle with respect to the control's origin.
  //
  internal class PressedPointInfo
  {
    internal HitTestInfo Hti;
    internal PageElement PageElement;

    internal float ClientX;
    internal float ClientY;

    /// <summary>
    /// x and y are in control pixels relative to the page element; dividing by the zoom factor
    /// gives unzoomed page coordinates for the hit test.
    /// </summary>
    private PressedPointInfo(PageElement pageElement, DxPointerEventArgs e, float x, float y)
    {
      this.PageElement = pageElement;
      // The position of the (x,y) point, 
      // linear coordinates of the page and the zoom factor incorporated.
      //
      float f = 1.0f / (pageElement.Provider.ZoomFactor);
      this.Hti = pageElement.PageHolder.HitTest(x * f, y * f);
      // Control-relative client coordinates are kept unchanged to locate the viewport later.
      this.ClientX = e.ControlClientX;
      this.ClientY = e.ControlClientY;
    }

    internal static PressedPointInfo Prepare(PageGridPanel gridPanel, PageElement pageElement, DxPointerEventArgs e)
    {
      RectF rc;
      // Returns null when there is no page element or the grid panel gives no bounds for it.
      if (pageElement != null && gridPanel.GetChildBounds(pageElement, false, out rc))
      {
        // The position of the (x,y) point, linear coordinates of the control and the zoom factor incorporated. 
        float x = e.PixelX - rc.X;
        float y = e.PixelY - rc.Y;
        return new PressedPointInfo(pageElement, e, x, y);
      }

      return null;
    }
  }
}
