
/*
 * Brush helpers for colors: fresh preset brushes, alpha scaling, hex text, blending, and Cascade,
 * which picks the first non-default brush from a list of lazy getters. Both IsDefaultBrush and
 * Cascade treat null and whatever the shared Default field holds as 'no brush'.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using C1.WPF;
using C1.WPF.Core;

namespace C1.WPF.Core
{
    internal static class BrushEx
    {
        internal static Brush Default;

        /// <summary>
        /// Each access builds a new brush, so callers can change the result without affecting other
        /// users.
        /// </summary>
        internal static Brush Transparent => new SolidColorBrush(ColorEx.Transparent);
        internal static Brush LightGray => new SolidColorBrush(ColorEx.LightGray);
        internal static Brush DarkGray => new SolidColorBrush(ColorEx.DarkGray);
        internal static Brush White => new SolidColorBrush(ColorEx.White);
        internal static Brush Black => new SolidColorBrush(ColorEx.Black);

        public static Brush WithAlpha(this Brush brush, byte a)
        {
            // The brush is cloned so the caller's brush keeps its opacity; for a = 128 and opacity
            // 1, the copy gets 128 / 255 ≈ 0.502.
            var result = brush.Clone();
            result.Opacity = result.Opacity * (a / 255.0);
            return result;
        }

        internal static bool IsDefaultBrush(Brush brush)
        {
            return brush == null || brush == Default;
        }

        public static string ToHexString(this Brush brush, bool includeAlpha = true)
        {
            if (brush is SolidColorBrush solidColorBrush)
            {
                return solidColorBrush.Color.ToHexString(includeAlpha);
            }
            else if (brush is LinearGradientBrush linearGradientBrush && linearGradientBrush.GradientStops.Count > 0)
            {
                return linearGradientBrush.GradientStops.First().Color.ToHexString(includeAlpha);
            }
            return "#00000000";
        }

        internal static Brush Cascade(params Func<Brush>[] colors)
        {
            // The getters run in order and only until one returns a non-default brush, so later
            // getters may never be called.
            foreach (var colorFunc in colors)
            {
                var color = colorFunc();
                if (!IsDefaultBrush(color))
                {
                    return color;
                }
            }
            return Default;
        }
        public static Brush Blend(this Brush color, Brush backgroundColor, double amount)
        {
            // Both brushes must be SolidColorBrush, because their colors are read after an
            // as-cast.
            return (color as SolidColorBrush).Color.Blend((backgroundColor as SolidColorBrush).Color, amount).ToSolidBrush();
        }
        public static Color GetSolidColor(this Brush brush)
        {
            if (brush is SolidColorBrush solidColor)
            {
                if (solidColor.Opacity == 1)
                {
                    return solidColor.Color;
                }
                else
                {
                    // The alpha comes from the brush's Opacity, not the color's own alpha: opacity
                    // 0.5 gives (byte)127.5 = 127.
                    var color = solidColor.Color;
                    return ColorEx.FromArgb((byte)(brush.Opacity * 255), color.R, color.G, color.B);
                }
            }
            else
            {
                return ColorEx.Default;
            }
        }
    }
}
