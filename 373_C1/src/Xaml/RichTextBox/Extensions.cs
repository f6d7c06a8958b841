// Written from their callers (the document's elements, the HTML filter, the views, the text helper; they call it as
// C1.Xaml.Extensions): the small helpers that the rich text box's files call on the framework's types (a type's valid
// children, a brush or a border that shows, a thickness without negative sides, surrogate tests, a shape's style, a
// type's default constructor, an element's parents and its nearest parent of a type, over C1.UWP's UIElementEx). They stand in no UWP part; the WPF copy
// (178_C1WPFRichTextBox/src/Extensions.cs) holds the same helpers on WPF.
using System;
using System.Linq;
using System.Reflection;
using C1.Xaml.RichTextBox;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml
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

        /// <summary>Gives the shape the style when it suits its type.</summary>
        public static void ApplyStyle(this Shape shape, Style style)
        {
            if (style != null && (style.TargetType == null || style.TargetType.IsInstanceOfType(shape))) shape.Style = style;
        }

        /// <summary>The type's public constructor without parameters, or null.</summary>
        public static ConstructorInfo GetDefaultPublicCtor(this Type type)
        {
            return type.GetTypeInfo().DeclaredConstructors.FirstOrDefault(c => c.IsPublic && !c.IsStatic && c.GetParameters().Length == 0);
        }

        /// <summary>
        /// The element's parents up to the root, nearest first (the element too when includeSelf), going on from a
        /// popup's child to the popup when walkPopupParent.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<UIElement> GetParents(this UIElement element, bool includeSelf, bool walkPopupParent)
        {
            return UIElementEx.GetParents(element, includeSelf, walkPopupParent).OfType<UIElement>();
        }

        /// <summary>The element's framework element parents, nearest first.</summary>
        public static System.Collections.Generic.IList<FrameworkElement> GetAllParents(this FrameworkElement element)
        {
            return UIElementEx.GetParents(element, false, true).OfType<FrameworkElement>().ToList();
        }

        /// <summary>The nearest visual parent of the element that is a <typeparamref name="T"/>, or null.</summary>
        public static T FindParent<T>(this FrameworkElement element) where T : FrameworkElement
        {
            return element.GetParents(false, true).OfType<T>().FirstOrDefault();
        }
    }
}
