/*
 * Stateless helpers for turning grid appearance and values into Excel output. They classify
 * binding paths, detect null or DBNull values, reduce brushes and colors to a single color, and
 * build an XLFont. They also convert between pixels, twips and points, and collect style and font
 * values into dictionaries keyed by DependencyProperty. MergePropertyBags combines such bags, with
 * later bags overriding earlier ones.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System;
using C1.WPF.Excel;
using System.Windows.Controls;

namespace C1.WPF.DataGrid.Excel
{
    internal static class ExportUtils
    {
        #region Enums

        public enum BindingPathComplexity
        {
            Empty,
            SingleProperty,
            PropertyChain,
            Complex
        }

        #endregion

        /// <summary>
        /// Scans once: a '/' or '[' anywhere returns Complex at once, otherwise any '.' means
        /// PropertyChain. So "Name" is SingleProperty, "Address.City" is PropertyChain,
        /// "Items[0].Name" is Complex, and null or empty is Empty.
        /// </summary>
        public static BindingPathComplexity GetBindingPathComplexity(string path)
        {
            if (string.IsNullOrEmpty(path ?? ""))
            {
                return BindingPathComplexity.Empty;
            }

            bool hasDots = false;

            for (int i = 0; i < path.Length; i++)
            {
                switch (path[i])
                {
                    case '.':
                        hasDots = true;
                        break;

                    case '/':
                    case '[':
                        return BindingPathComplexity.Complex;
                }
            }

            if (!hasDots)
            {
                return BindingPathComplexity.SingleProperty;
            }
            else
            {
                return BindingPathComplexity.PropertyChain;
            }
        }

        public static bool IsAnyNull(object value)
        {
            return value == null || value == DBNull.Value;
        }

        /// <summary>
        /// Solid brushes give their color exactly. Gradient brushes give the integer mean of each
        /// channel over all stops, e.g. two stops with red 0 and 255 give red 127. Other brush
        /// types, or a gradient with no stops, give null.
        /// </summary>
        public static Color? BrushToColor(Brush brush)
        {
            if (brush == null)
            {
                return null;
            }

            var solidBrush = brush as SolidColorBrush;
            if (solidBrush != null)
            {
                return solidBrush.Color;
            }

            var gradientBrush = brush as GradientBrush;
            if (gradientBrush != null && gradientBrush.GradientStops.Count > 0)
            {
                var gradientStops = gradientBrush.GradientStops;
                int[] meanComponents = new int[4];
                foreach (var stop in gradientStops)
                {
                    var color = stop.Color;
                    meanComponents[0] += color.A;
                    meanComponents[1] += color.R;
                    meanComponents[2] += color.G;
                    meanComponents[3] += color.B;
                }

                for (int i = 0; i < meanComponents.Length; i++)
                {
                    meanComponents[i] /= gradientStops.Count;
                }
                return Color.FromArgb((byte)meanComponents[0], (byte)meanComponents[1],
                    (byte)meanComponents[2], (byte)meanComponents[3]);
            }

            return null;
        }

        /// <summary>
        /// Composites the foreground over the background using the foreground's alpha.
        /// componentsBack holds the foreground's channels and componentsFore the background's.
        /// Foreground red 255 at alpha 128 over background red 0 gives (255*128 + 0*127)/255 = 128.
        /// The result alpha is 255, except that a fully transparent foreground returns the
        /// background unchanged.
        /// </summary>
        public static Color BlendColors(Color backgroundColor, Color foregroundColor)
        {
            if (foregroundColor.A == 0)
            {
                return backgroundColor;
            }

            int[] componentsFore = GetColorComponentArray(backgroundColor);
            int[] componentsBack = GetColorComponentArray(foregroundColor);
            
            var componentsResult = new int[4];
            componentsResult[0] = 255; // Opacity

            int opacity = componentsBack[0];
            int feedback = 255 - opacity;
            for (int i = 1; i < componentsResult.Length; i++)
            {
                componentsResult[i] = (componentsBack[i] * opacity + componentsFore[i] * feedback) / 255;
            }

            return GetColorFromComponents(componentsResult);
        }

        /// <summary>
        /// Any style other than Normal counts as italic, and any weight from Medium up counts as
        /// bold; the size is taken in pixels and converted to points, so 16 px becomes 12 pt.
        /// </summary>
        public static XLFont GetExcelFont(FontFamily family, double size, FontStretch? stretch, FontStyle? style, FontWeight? weight,
            Color color)
        {
            var isItalic = style != null && style.Value != FontStyles.Normal;
            var isBold = weight != null && FontWeights.Medium <= weight.Value;

            return new XLFont(family.Source, (float)PixelsToPoints(size), isBold, isItalic, color);
        }

        /// <summary>
        /// These conversions use 96 pixels, 1440 twips and 72 points per inch, so 1 px is 15 twips
        /// or 0.75 pt.
        /// </summary>
        public static double PixelsToTwips(double pixels)
        {
            return pixels * 1440 / 96;
        }

        public static double TwipsToPixels(double twips)
        {
            return twips * 96 / 1440;
        }

        public static double PixelsToPoints(double pixels)
        {
            return pixels * 72 / 96;
        }

        /// <summary>
        /// Only plain Setters for listed properties are taken, and a later setter for the same
        /// property overwrites an earlier one; a null style yields an empty dictionary.
        /// </summary>
        public static Dictionary<DependencyProperty, object> GetStyleProperties(IList<DependencyProperty> propertyNames,
            Style style)
        {
            var result = new Dictionary<DependencyProperty, object>();
            if (style == null)
            {
                return result;
            }

            foreach (SetterBase setterBase in style.Setters)
            {
                Setter setter = setterBase as Setter;
                if (setter != null && propertyNames.Contains(setter.Property))
                {
                    result[setter.Property] = setter.Value;
                }
            }

            return result;
        }

        /// <summary>
        /// With exactly one bag, that same dictionary instance is returned rather than a copy, so
        /// changes to the result reach the caller's bag; with several, a repeated key takes its
        /// value from the last bag.
        /// </summary>
        public static Dictionary<DependencyProperty, object> MergePropertyBags(
            params Dictionary<DependencyProperty, object>[] propertyBags)
        {
            var result = new Dictionary<DependencyProperty, object>();
            if (propertyBags.Length == 0)
            {
                return result;
            }
            else if (propertyBags.Length == 1)
            {
                return propertyBags[0];
            }

            foreach (var propertyBag in propertyBags)
            {
                foreach (var bagItem in propertyBag)
                {
                    result[bagItem.Key] = bagItem.Value;
                }
            }
            return result;
        }

        /// <summary>
        /// Walks setters from last to first so the last match wins; a matching setter whose value
        /// is not a TValue is passed over. Only the style's own Setters are checked.
        /// </summary>
        public static bool TryGetStyleValue<TValue>(DependencyProperty property, Style style, out TValue value)
        {
            value = default(TValue);
            if (style == null)
            {
                return false;
            }

            for (int i = style.Setters.Count - 1; i >= 0; i--)
            {
                if ((style.Setters[i] as Setter) is Setter setter && 
                    setter.Property == property && 
                    setter.Value is TValue realValue)
                {
                    value = realValue;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Overwrites any font entries already in the bag; does nothing when either argument is
        /// null.
        /// </summary>
        public static void AddFontPropertiesToBag(Control control,
            Dictionary<DependencyProperty, object> propertyBag)
        {
            if (control == null || propertyBag == null)
            {
                return;
            }

            propertyBag[ExcelExporter.PropControl_FontFamily] = control.FontFamily;
            propertyBag[ExcelExporter.PropControl_FontSize] = control.FontSize;
            propertyBag[ExcelExporter.PropControl_FontStretch] = control.FontStretch;
            propertyBag[ExcelExporter.PropControl_FontStyle] = control.FontStyle;
            propertyBag[ExcelExporter.PropControl_FontWeight] = control.FontWeight;
        }

        /// <summary>
        /// Null or a value of another type gives null.
        /// </summary>
        public static T? ToNullable<T>(object value) where T: struct
        {
            if (value is T)
            {
                return new T?((T)value);
            }
            return null;
        }

        public static int CompareFontWeights(FontWeight fw1, FontWeight fw2)
        {
            if (fw1 > fw2)
            {
                return 1;
            }
            else if (fw1 == fw2)
            {
                return 0;
            }
            else // (fw1 < fw2)
            {
                return -1;
            }
        }

        private static int[] GetColorComponentArray(Color color)
        {
            var result = new int[4];
            result[0] = color.A;
            result[1] = color.R;
            result[2] = color.G;
            result[3] = color.B;
            return result;
        }

        /// <summary>
        /// Expects A, R, G, B in that order, each cast to byte.
        /// </summary>
        private static Color GetColorFromComponents(params int[] components)
        {
            if (components.Length != 4)
                throw new ArgumentException();
            return Color.FromArgb((byte)components[0], (byte)components[1], (byte)components[2],
                (byte)components[3]);
        }
    }
}
