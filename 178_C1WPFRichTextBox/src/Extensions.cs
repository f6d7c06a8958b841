// Written from their callers: the small helpers that the rich text box's files call on the framework's types
// (a type's valid children, a brush or a border that shows, a thickness without negative sides, surrogate
// tests, ForEach, a shape's style). They stand in no WPF part.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;

namespace C1.WPF.RichTextBox
{
    internal static class Extensions
    {
        /// <summary>Whether an object of type <paramref name="child"/> may stand where <paramref name="type"/> is expected.</summary>
        public static bool IsValidChild(this Type type, Type child)
        {
            return type.IsAssignableFrom(child);
        }

        /// <summary>Whether something painted with the brush shows: not null, not fully transparent.</summary>
        public static bool IsVisible(this Brush brush)
        {
            if (brush == null || brush.Opacity <= 0) return false;
            var solid = brush as SolidColorBrush;
            return solid == null || solid.Color.A > 0;
        }

        public static bool IsVisible(this BorderSide side)
        {
            return side != null && side.Thickness > 0 && side.Source != null && side.Source.BorderBrush.IsVisible();
        }

        public static Thickness MakePositive(this Thickness t)
        {
            return new Thickness(Math.Max(t.Left, 0), Math.Max(t.Top, 0), Math.Max(t.Right, 0), Math.Max(t.Bottom, 0));
        }

        public static bool IsLowSurrogate(this char c)
        {
            return char.IsLowSurrogate(c);
        }

        public static bool IsHighSurrogate(this char c)
        {
            return char.IsHighSurrogate(c);
        }

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items) action(item);
        }

        /// <summary>
        /// The element's visual parents up to the root, nearest first (the element too when includeSelf); where an
        /// element has no visual parent but sits in a popup, the walk goes on from the popup when walkPopupParent.
        /// </summary>
        public static IEnumerable<FrameworkElement> GetParents(this FrameworkElement element, bool includeSelf, bool walkPopupParent)
        {
            if (element == null)
                yield break;
            if (includeSelf)
                yield return element;
            DependencyObject current = element;
            while (true)
            {
                var parent = VisualTreeHelper.GetParent(current);
                if (parent == null && walkPopupParent && current is FrameworkElement && ((FrameworkElement)current).Parent is Popup)
                    parent = ((FrameworkElement)current).Parent;
                if (parent == null)
                    yield break;
                current = parent;
                if (parent is FrameworkElement)
                    yield return (FrameworkElement)parent;
            }
        }

        public static IEnumerable<UIElement> GetParents(this UIElement element, bool includeSelf, bool walkPopupParent)
        {
            var framework = element as FrameworkElement;
            if (framework != null)
                return framework.GetParents(includeSelf, walkPopupParent);
            return includeSelf ? new[] { element } : new UIElement[0];
        }

        /// <summary>The topmost element above this one, beyond any popup.</summary>
        public static UIElement C1GetRootVisual(this UIElement element)
        {
            var framework = element as FrameworkElement;
            return framework != null ? framework.GetParents(true, true).LastOrDefault() : element;
        }

        /// <summary>The elements under a point of the root's coordinates, from the innermost up to this element.</summary>
        public static IEnumerable<UIElement> HitTestProjectionWorkaround(this UIElement element, Point point)
        {
            var hits = new List<UIElement>();
            var root = element.C1GetRootVisual();
            if (root == null)
                return hits;
            var hit = element.InputHitTest(root.TranslatePoint(point, element)) as DependencyObject;
            while (hit != null)
            {
                var ui = hit as UIElement;
                if (ui != null)
                    hits.Add(ui);
                if (hit == element)
                    break;
                hit = hit is Visual ? VisualTreeHelper.GetParent(hit) : LogicalTreeHelper.GetParent(hit);
            }
            return hits;
        }

        /// <summary>Loads the image from the stream (Silverlight's BitmapSource.SetSource, on WPF).</summary>
        public static void SetSource(this System.Windows.Media.Imaging.BitmapImage image, System.IO.Stream stream)
        {
            image.BeginInit();
            image.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
            image.StreamSource = stream;
            image.EndInit();
        }

        /// <summary>Gives the shape the style when it suits its type.</summary>
        public static void ApplyStyle(this Shape shape, Style style)
        {
            if (style.TargetType == null || style.TargetType.IsInstanceOfType(shape)) shape.Style = style;
        }
    }
}
