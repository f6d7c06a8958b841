// Written from the grid control's callers (212_C1WPFGrid): the extension forms of C1.WPF.Core's helpers that this
// version of the grid calls (C1.WPF.Core, 507, holds them as plain static methods), and LINQ's SkipLast and
// Rect.Translate, which net48 lacks. With the WPF forms of the UWP core's helpers that the joined UWP grid core
// (040_C1UWPGrid: rows, columns, header and group cells) calls (its src/GridHelpers.cs and C1.UWP.Core's
// LabelEx, ViewEx, ShapeEx, ColorEx): brushes and colours of text and controls, a control's border, the polygon
// of a sort or group glyph, the default and transparent brushes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using C1.WPF.Core;

namespace C1.WPF.Grid
{
    internal static class GridCoreEx
    {
        /// <summary>Clamps <paramref name="value"/> between <paramref name="min"/> and <paramref name="max"/> (MathEx.Between).</summary>
        public static double Between(this double min, double max, double value, bool maxPriority = true)
            => MathEx.Between(min, max, value, maxPriority);

        public static bool EqualsOrBothNanOrInfinity(this double x, double y) => DoubleEx.EqualsOrBothNanOrInfinity(x, y);

        public static IEnumerable<FrameworkElement> GetParents(this DependencyObject element, bool includeSelf, bool walkPopupParent)
            => ViewEx.GetParents(element, includeSelf, walkPopupParent);

        /// <summary>The cached value's factory runs again on its next read.</summary>
        public static void Dispose<T>(this CachedValue<T> value) => value.Invalidate();

        /// <summary>Applies the style the grid computed for the cell.</summary>
        public static void SetStyle(this GridControlCellView cell, Style style) => cell.Style = style;

        public static Rect Translate(this Rect rect, double x, double y) => new Rect(rect.X + x, rect.Y + y, rect.Width, rect.Height);

        public static IEnumerable<T> SkipLast<T>(this IEnumerable<T> source, int count)
        {
            var list = source.ToList();
            return list.Take(Math.Max(0, list.Count - count));
        }
    }

    internal static class FrameworkElementEx
    {
        /// <summary>Takes the element out of the panel, content control or decorator that holds it.</summary>
        public static void RemoveFromParent(FrameworkElement element)
        {
            switch (element?.Parent)
            {
                case Panel panel: panel.Children.Remove(element); break;
                case ContentControl content when content.Content == element: content.Content = null; break;
                case Decorator decorator when decorator.Child == element: decorator.Child = null; break;
            }
        }
    }

    internal static class GridUwpCoreEx
    {
        /// <summary>No brush set (the grid then takes the one of the level above).</summary>
        internal static bool IsDefaultColor(this Brush brush) => brush == null;

        internal static void SetForegroundColor(this TextBlock label, Brush color) => label.Foreground = color;

        internal static void SetForegroundColor(this Control view, Brush color) => view.Foreground = color;

        internal static void SetBackgroundColor(this Control view, Brush color) => view.Background = color;

        internal static void SetBorderThickness(this Control control, double thickness) => control.BorderThickness = new Thickness(thickness);

        /// <summary>Whether a value can be assigned to the expression (a writable property or field).</summary>
        internal static bool CanAssign(this System.Linq.Expressions.Expression expression)
        {
            switch (expression)
            {
                case System.Linq.Expressions.MemberExpression member when member.Member is System.Reflection.PropertyInfo property:
                    return property.CanWrite && property.GetSetMethod() != null;
                case System.Linq.Expressions.MemberExpression member when member.Member is System.Reflection.FieldInfo field:
                    return !field.IsInitOnly && !field.IsLiteral;
                case System.Linq.Expressions.ParameterExpression _:
                    return true;
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// The glyphs of the sort and group buttons.
    /// </summary>
    internal static class ShapeEx
    {
        /// <summary>A polygon through the points given as x,y pairs.</summary>
        public static Polygon CreatePolygon(params double[] values)
        {
            var result = new Polygon
            {
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(4, 0, 4, 0),
                Points = new PointCollection()
            };
            for (var i = 0; i < values.Length - 1; i += 2)
                result.Points.Add(new Point(values[i], values[i + 1]));
            return result;
        }
    }

    /// <summary>
    /// The brushes the UWP core's ColorEx gives the header and group cells.
    /// </summary>
    internal static class GridBrushes
    {
        /// <summary>No brush: the cell takes the grid's.</summary>
        public static readonly Brush Default = null;

        public static Brush Transparent => Brushes.Transparent;
    }
}
