/*
 * Obtains a UWP element for a Forms view. A label becomes a new TextBlock. Any other view reuses
 * its registered renderer, or gets a new renderer that is then registered on the view. A plain
 * LayoutRenderer is replaced by the nested C1LayoutRenderer, which measures and arranges through
 * the Forms element itself.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.UWP;
using Size=Windows.Foundation.Size;
using XPlatform = Xamarin.Forms.Platform.UWP.Platform;

namespace C1.Xamarin.Forms.Core.Platform.UWP
{
  internal static class XView
  {
    public static FrameworkElement ToNative(this VisualElement view, Element parent=null)
    {
      if(view == null)
        return null;
      // Labels get a new TextBlock on every call, and no renderer is registered for them.
      if (view is Label)
        return XLabel.ToNative(view as Label);
      IVisualElementRenderer renderer = XPlatform.GetRenderer(view);
      if (renderer == null)
      {
        // The parent is set only when a new renderer is about to be created, and before that
        // happens.
        if(parent != null)
          view.Parent = parent;
        renderer = XPlatform.CreateRenderer(view);
        Type rendererType = renderer.GetType();
        // This is an exact type check, so renderers derived from LayoutRenderer are kept as they
        // are.
        if (rendererType == typeof(LayoutRenderer))
        {
          renderer = new C1LayoutRenderer();
          renderer.SetElement(view);
        }
        XPlatform.SetRenderer(view, renderer);
        if(renderer is FrameworkElement && view is View)
          (renderer as FrameworkElement).Margin = (view as View).Margin.ToNative();
      }
      return renderer as FrameworkElement;
    }

    class C1LayoutRenderer : LayoutRenderer
    {
      protected override Size MeasureOverride(Size availableSize)
      {
        base.MeasureOverride(availableSize);
        // The base result is discarded. The Forms measurement, with margins, is capped to the
        // space offered; for example, 300 available and 420 requested gives 300.
        SizeRequest sizeRequest = Element.Measure(availableSize.Width, availableSize.Height,
          MeasureFlags.IncludeMargins);
        return new Size(Math.Min(availableSize.Width, sizeRequest.Request.Width),
                        Math.Min(availableSize.Height, sizeRequest.Request.Height));
      }

      protected override Size ArrangeOverride(Size finalSize)
      {
        // The Forms element is laid out again at 0,0 to fill the final size, but only when its
        // size has changed.
        if (Element.Width != finalSize.Width || Element.Height != finalSize.Height)
          Element.Layout(new Rectangle(0,0, finalSize.Width, finalSize.Height));
        return base.ArrangeOverride(finalSize);
      }
    }
  }
}
