using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace C1.WPF.Core
{
    /// <summary>
    /// The view helpers that C1.WPF.Core's callers use in forms that 404_C1's ViewEx (ViewUtils.WPF.cs) lacks:
    /// joined from the older C1.WPF assembly's copies (152_C1's UIElementEx.GetParents, 618_C1WPF's
    /// GetVisualOrLogicalParent), or written from their callers where no copy holds them.
    /// </summary>
    public static partial class ViewEx
    {
        /// <summary>
        /// Measures the element in the available size and returns its desired size; an axis whose flag is
        /// false is measured without a limit.
        /// </summary>
        internal static Size GetMeasureSize(this FrameworkElement view, Size availableSize, bool limitWidth, bool limitHeight)
        {
            return view.GetMeasureSize(new Size(limitWidth ? availableSize.Width : double.PositiveInfinity,
                limitHeight ? availableSize.Height : double.PositiveInfinity));
        }

        /// <summary>
        /// Lazily yields the element and its visual ancestors that are framework elements, nearest first; when
        /// walkPopupParent is set it crosses from popup content to its Popup (152_C1's UIElementEx.GetParents).
        /// </summary>
        internal static IEnumerable<FrameworkElement> GetParents(DependencyObject element, bool includeSelf, bool walkPopupParent)
        {
            if (element != null)
            {
                if (includeSelf && element is FrameworkElement self)
                    yield return self;

                DependencyObject current = element;
                while (true)
                {
                    DependencyObject parent = VisualTreeHelper.GetParent(current);
                    if (parent != null)
                        current = parent;
                    else if (walkPopupParent && current is FrameworkElement fe && fe.Parent is Popup)
                        current = fe.Parent;
                    else
                        break;
                    if (current is FrameworkElement ancestor)
                        yield return ancestor;
                }
            }
        }

        /// <summary>
        /// Prefers the visual parent and falls back to the logical parent of a FrameworkElement (618_C1WPF's
        /// Extensions.VisualTreeAndBindingHelpers.cs).
        /// </summary>
        internal static DependencyObject GetVisualOrLogicalParent(this DependencyObject obj)
        {
            var parent = VisualTreeHelper.GetParent(obj);
            if (parent != null) return parent;
            return (obj as FrameworkElement)?.Parent;
        }

        /// <summary>
        /// Finds a transform of type T: the transform itself, or the first such child of a transform group.
        /// </summary>
        internal static T GetTransform<T>(this Transform transform) where T : Transform
        {
            if (transform is T found)
                return found;
            return (transform as TransformGroup)?.Children.Select(t => t.GetTransform<T>()).FirstOrDefault(t => t != null);
        }

        /// <summary>
        /// Moves each side of the rectangle inwards by the thickness (outwards for a negative one); a side
        /// that would pass the opposite one leaves an empty width or height.
        /// </summary>
        internal static Rect Inset(this Rect rect, Thickness thickness)
        {
            return new Rect(rect.X + thickness.Left, rect.Y + thickness.Top,
                System.Math.Max(0, rect.Width - thickness.Left - thickness.Right),
                System.Math.Max(0, rect.Height - thickness.Top - thickness.Bottom));
        }
    }

    /// <summary>
    /// The modifier keys pressed now (618_C1WPF's KeyboardUtil reads them the same way).
    /// </summary>
    internal static class KeyboardUtil
    {
        public static bool Ctrl => (Keyboard.Modifiers & ModifierKeys.Control) != 0;
        public static bool Shift => (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
    }

    /// <summary>
    /// The frame callback that C1Animation steps on: WPF's CompositionTarget.Rendering, raised once for each
    /// frame drawn. Written from its caller; no part holds it.
    /// </summary>
    internal static class C1RenderThread
    {
        public static event System.EventHandler Rendering
        {
            add { CompositionTarget.Rendering += value; }
            remove { CompositionTarget.Rendering -= value; }
        }
    }
}
