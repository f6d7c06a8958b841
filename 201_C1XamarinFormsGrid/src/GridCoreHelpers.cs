// Written for the build from their callers (this part's grid, columns, rows, cell factories and behaviours): the
// helpers the grid calls under the core's helper names, in the grid's namespace. The core (195) holds ColorEx,
// ThemeEx, DeviceEx, MathEx, ThicknessEx, HorizontalAlignmentEx and VerticalAlignmentEx with fewer members (and
// its alignments as text alignments, where the grid's columns align as layouts); these classes shadow them in the
// grid and hand on to them, and to C1.Core's (023) MathEx and ExpressionEx, where those do the work.
using C1.Xamarin.Forms.Core;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Xamarin.Forms;
using CoreColorEx = C1.Xamarin.Forms.Core.ColorEx;
using CoreThemeEx = C1.Xamarin.Forms.Core.ThemeEx;

namespace C1.Xamarin.Forms.Grid
{
    internal static class ColorEx
    {
        public static Color Default => CoreColorEx.Default;

        public static Color Transparent => CoreColorEx.Transparent;

        public static bool IsDefaultColor(this Color color) => CoreColorEx.IsDefaultColor(color);

        public static Color FromARGB(byte a, byte r, byte g, byte b) => CoreColorEx.FromARGB(a, r, g, b);

        public static Color WithAlpha(this Color color, byte a) => CoreColorEx.WithAlpha(color, a);

        public static Color Cascade(params Color[] colors) => CoreColorEx.Cascade(colors);

        /// <summary>
        /// The first colour of the getters that is not <see cref="Color.Default"/>; each getter is read only when the
        /// ones before it gave the default.
        /// </summary>
        public static Color Cascade(params Func<Color>[] colors)
        {
            foreach (var get in colors)
            {
                var c = get();
                if (!c.IsDefault)
                    return c;
            }
            return Color.Default;
        }

        /// <summary>
        /// "#RRGGBB", or "#AARRGGBB" with <paramref name="withAlpha"/>.
        /// </summary>
        public static string ToHexString(this Color color, bool withAlpha)
        {
            int B(double v) => (int)Math.Round(v * 255);
            return "#" + (withAlpha ? B(color.A).ToString("X2") : "") + B(color.R).ToString("X2") + B(color.G).ToString("X2") + B(color.B).ToString("X2");
        }
    }

    internal static class ThemeEx
    {
        public static Color BackgroundColor => CoreThemeEx.BackgroundColor;
        public static Color ForegroundColor => CoreThemeEx.ForegroundColor;
        public static Color HeaderBackgroundColor => CoreThemeEx.HeaderBackgroundColor;
        public static Color HeaderForegroundColor => CoreThemeEx.HeaderForegroundColor;
        public static Color EditorBackgroundColor => CoreThemeEx.EditorBackgroundColor;
        public static Color EditorForegroundColor => CoreThemeEx.EditorForegroundColor;
        public static Color BorderColor => CoreThemeEx.BorderColor;

        /// <summary>
        /// The selection takes the theme's accent; the cursor the same accent less transparent (as GridBase derives a
        /// cursor colour from a custom selection colour with alpha 207).
        /// </summary>
        public static Color SelectionBackgroundColor => CoreThemeEx.AccentBackground.WithAlpha(128);
        public static Color SelectionForegroundColor => CoreThemeEx.ForegroundColor;
        public static Color CursorBackgroundColor => CoreThemeEx.AccentBackground.WithAlpha(207);
    }

    internal static class DeviceEx
    {
        public static string RuntimePlatform => Device.RuntimePlatform;

        /// <summary>
        /// Device pixels a unit, as the platform reports it (1 where it reports none).
        /// </summary>
        public static double ScreenDensity
        {
            get
            {
                var scale = Device.Info?.ScalingFactor ?? 1;
                return scale > 0 ? scale : 1;
            }
        }
    }

    internal static class MathEx
    {
        public static int Between(int min, int max, int value, bool maxPriority = true) => C1.Core.MathEx.Between(min, max, value, maxPriority);
    }

    internal static class ThicknessEx
    {
        public static Thickness Create(double uniform) => new Thickness(uniform);

        public static Thickness Create(double horizontal, double vertical) => new Thickness(horizontal, vertical);

        public static Thickness Create(double left, double top, double right, double bottom) => new Thickness(left, top, right, bottom);
    }

    internal static class HorizontalAlignmentEx
    {
        public static LayoutAlignment Left => LayoutAlignment.Start;
        public static LayoutAlignment Center => LayoutAlignment.Center;
        public static LayoutAlignment Right => LayoutAlignment.End;
    }

    internal static class VerticalAlignmentEx
    {
        public static LayoutAlignment Top => LayoutAlignment.Start;
        public static LayoutAlignment Center => LayoutAlignment.Center;
        public static LayoutAlignment Bottom => LayoutAlignment.End;
    }

    internal static class ExpressionEx
    {
        public static Expression GetPropertyPathExpression(Expression expression, string propertyPath) =>
            C1.Core.ExpressionEx.GetPropertyPathExpression(expression, propertyPath);

        /// <summary>Whether a value can be assigned to the expression: a writable property or field.</summary>
        public static bool CanAssign(Expression expression)
        {
            if (expression is MemberExpression member)
            {
                if (member.Member is PropertyInfo property)
                    return property.CanWrite && property.SetMethod != null && property.SetMethod.IsPublic;
                if (member.Member is FieldInfo field)
                    return !field.IsInitOnly && !field.IsLiteral;
            }
            return false;
        }
    }

    internal static class LabelEx
    {
        public static void SetForeground(Label label, Color color) => label.TextColor = color;
    }

    internal static class CheckBoxEx
    {
        public static void SetForeground(C1CheckBox checkBox, Color color) => checkBox.Color = color;
    }

    /// <summary>
    /// The clipboard of the application: Xamarin.Forms has none, so the grid's copy and paste share this one.
    /// </summary>
    internal static class ClipboardEx
    {
        public static string Text { get; set; }

        public static bool HasText() => !string.IsNullOrEmpty(Text);
    }

    internal static class GridViewEx
    {
        /// <summary>Whether the type is an integral number (a column of it is formatted "n0").</summary>
        public static bool IsNumericIntegral(this Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>Whether the type is a number with decimals (a column of it is formatted "n2").</summary>
        public static bool IsNumericNonIntegral(this Type type)
        {
            var code = Type.GetTypeCode(type);
            return code == TypeCode.Single || code == TypeCode.Double || code == TypeCode.Decimal;
        }

        public static void SetBackground(this VisualElement view, Color color) => view.BackgroundColor = color;

        public static void SetForeground(this Label label, Color color) => label.TextColor = color;

        public static void SetForeground(this Entry entry, Color color) => entry.TextColor = color;

        public static void SetForeground(this Picker picker, Color color) => picker.TextColor = color;

        public static string GetText(this Entry entry) => entry.Text;

        public static void SetText(this Entry entry, string text) => entry.Text = text;

        public static void SetTextAlignment(this Entry entry, TextAlignment alignment) => entry.HorizontalTextAlignment = alignment;

        /// <summary>
        /// A layout takes the padding inside; other views (an entry has no padding) keep it around them.
        /// </summary>
        public static void SetPadding(this View view, Thickness padding)
        {
            if (view is Layout layout)
                layout.Padding = padding;
            else
                view.Margin = padding;
        }

        public static TextAlignment ToTextAlignment(this LayoutAlignment alignment)
        {
            switch (alignment)
            {
                case LayoutAlignment.Center: return TextAlignment.Center;
                case LayoutAlignment.End: return TextAlignment.End;
                default: return TextAlignment.Start;
            }
        }

        /// <summary>
        /// A label aligns its text; other views are placed in their cell.
        /// </summary>
        public static void SetAlignments(this View view, LayoutAlignment horizontal, LayoutAlignment vertical)
        {
            if (view is Label label)
            {
                label.HorizontalTextAlignment = horizontal.ToTextAlignment();
                label.VerticalTextAlignment = vertical.ToTextAlignment();
            }
            else
            {
                view.HorizontalOptions = new LayoutOptions(horizontal, false);
                view.VerticalOptions = new LayoutOptions(vertical, false);
            }
        }

        public static double GetAlpha(this VisualElement view) => view.Opacity;

        public static void SetAlpha(this VisualElement view, double alpha) => view.Opacity = alpha;

        public static void SetUserInteractionEnabled(this VisualElement view, bool enabled) => view.InputTransparent = !enabled;

        public static bool? GetIsChecked(this C1CheckBox checkBox) => checkBox.IsChecked;

        public static void SetIsChecked(this C1CheckBox checkBox, bool? isChecked) => checkBox.IsChecked = isChecked;

        public static void SetIsThreeState(this C1CheckBox checkBox, bool isThreeState) => checkBox.IsThreeState = isThreeState;

        public static void AddCheckedListener(this C1CheckBox checkBox, EventHandler handler) => checkBox.Checked += handler;

        public static void RemoveCheckedListener(this C1CheckBox checkBox, EventHandler handler) => checkBox.Checked -= handler;

        /// <summary>
        /// The value of the (dotted) property path on the item; null where a step is missing.
        /// </summary>
        public static object GetPropertyValue(this object item, string path)
        {
            if (string.IsNullOrEmpty(path))
                return item;
            foreach (var name in path.Split('.'))
            {
                if (item == null)
                    return null;
                var property = item.GetType().GetRuntimeProperty(name);
                if (property == null)
                    return null;
                item = property.GetValue(item);
            }
            return item;
        }

        /// <summary>
        /// Shows the label's text as spans, each match of the strings in the highlight colour and font.
        /// </summary>
        public static void Highlight(this Label label, string[] highlightingStrings, Color highlightingColor, C1Font highlightingFont,
            HighLightMode mode = HighLightMode.HighLightAll, bool isMatchCase = false, bool isMatchWholeWord = false)
        {
            var text = label.Text;
            if (string.IsNullOrEmpty(text))
                return;
            var comparison = isMatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            var marked = new bool[text.Length];
            foreach (var s in highlightingStrings.Where(s => !string.IsNullOrEmpty(s)))
            {
                var starts = Enumerable.Range(0, text.Length - s.Length + 1)
                    .Where(i => string.Compare(text, i, s, 0, s.Length, comparison) == 0
                        && (!isMatchWholeWord || ((i == 0 || !char.IsLetterOrDigit(text[i - 1])) && (i + s.Length == text.Length || !char.IsLetterOrDigit(text[i + s.Length])))))
                    .ToList();
                if (mode == HighLightMode.HighLightFirst)
                    starts = starts.Take(1).ToList();
                else if (mode == HighLightMode.HighLightLast)
                    starts = starts.Skip(Math.Max(0, starts.Count - 1)).ToList();
                foreach (var i in starts)
                    for (int k = i; k < i + s.Length; k++)
                        marked[k] = true;
            }
            if (!marked.Contains(true))
                return;
            var formatted = new FormattedString();
            for (int i = 0; i < text.Length;)
            {
                int j = i;
                while (j < text.Length && marked[j] == marked[i])
                    j++;
                var span = new Span { Text = text.Substring(i, j - i) };
                if (marked[i])
                {
                    span.TextColor = highlightingColor;
                    if (highlightingFont != null)
                    {
                        span.FontFamily = highlightingFont.FontFamily;
                        if (highlightingFont.FontAttributes is FontAttributes attributes)
                            span.FontAttributes = attributes;
                        if (highlightingFont.FontSize > 0)
                            span.FontSize = highlightingFont.FontSize;
                    }
                }
                formatted.Spans.Add(span);
                i = j;
            }
            label.FormattedText = formatted;
        }
    }
}

namespace C1.Xamarin.Forms.Core
{
    // In the core's namespace, where the Android renderers (202) name it; the core (195) holds none.
    internal static class DoubleEx
    {
        public static bool IsFinite(this double value) => !double.IsNaN(value) && !double.IsInfinity(value);

        /// <summary>
        /// Equal values, or both NaN, or both the same infinity.
        /// </summary>
        public static bool EqualsOrBothNanOrInfinity(double a, double b) => a.Equals(b);
    }
}
