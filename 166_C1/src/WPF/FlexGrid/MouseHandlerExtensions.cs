/*
 * Hit-testing helpers. HitTest turns a point in root-visual coordinates into the element's own
 * space, asks WPF what lies under it, and walks up from that hit, collecting UIElements until it
 * reaches the starting element or the tree runs out. GetTopMostParent climbs the visual tree,
 * crossing Popup boundaries, to the highest ancestor.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace C1.WPF.FlexGrid {
  internal static class MouseHandlerExtensions {
    internal static IEnumerable<UIElement> HitTestProjectionWorkaround(this UIElement element, Point intersectingPoint) {
      return HitTest(element, intersectingPoint);
    }

    internal static UIElement GetTopMostParent(this UIElement element) {
      var current = element as DependencyObject;

      while(true) {
        var parent = VisualTreeHelper.GetParent(current);

        if(parent is UIElement) {
          current = (UIElement)parent;
        } else if(parent != null) {
          current = parent;
        } else {
          // A popup's content has no visual parent, so the climb continues from the Popup itself.
          if(current is FrameworkElement && ((FrameworkElement)current).Parent is Popup) {
            current = ((FrameworkElement)current).Parent;
            continue;
          }
          break;
        }
      }

      return current as UIElement;
    }

    internal static IEnumerable<UIElement> HitTest(this UIElement element, Point intersectingPoint) {
      var hits = new List<UIElement>();
      
      if(element == null) {
        return hits;
      }

      var rootVisual = UIElementEx.C1GetRootVisual(element);

      if(rootVisual == null) {
        return hits;
      }

      // InputHitTest expects element-relative coordinates.
      var hit = element.InputHitTest(rootVisual.TranslatePoint(intersectingPoint, element)) as DependencyObject;

      if(hit != null) {
        UIElement hitElement = null;

        do {
          hitElement = hit as UIElement;
          
          if(hitElement != null) {
            hits.Add(hitElement);
          }
          
          // Content elements are not visuals, so their logical Parent is followed.
          if(hit is FrameworkContentElement) {
            hit = ((FrameworkContentElement)hit).Parent;
            continue;
          }

          // GetParent throws for non-visual objects; that ends the walk.
          try {
            hit = VisualTreeHelper.GetParent(hit);
          } catch {
            hit = null;
          }
        } while(hitElement != element && hit != null);
      }

      return hits;
    }
  }
}
