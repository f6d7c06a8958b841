// Written from its callers (CssProperty's color parser and its CSS writer): reads a CSS color from the CSS
// tokens (#rgb, #rgba, #rrggbb, #rrggbbaa, rgb()/rgba() with numbers or percentages, a color name, transparent)
// and writes a brush's color back as CSS. It stands in no part.
// 373_C1 (UWP) links this file too: what differs there stands under WINDOWS_UWP.
using System;
using System.Globalization;
using System.Reflection;
#if WINDOWS_UWP
using Windows.UI;
using Windows.UI.Xaml.Media;
#else
using System.Windows.Media;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.RichTextBox.Documents
#else
namespace C1.WPF.RichTextBox.Documents
#endif
{
    internal static class ColorTranslator
    {
        /// <summary>
        /// Reads the color at tokens[i] and moves i past it; returns null (and leaves i) when there is none.
        /// </summary>
        public static Color? Parse(TokenList tokens, ref int i)
        {
            if (i >= tokens.Count) return null;
            var token = tokens[i];
            switch (token.Token)
            {
                case CssToken.Hash:
                    {
                        var color = FromHex(token.Value.Substring(1));
                        if (color != null) i++;
                        return color;
                    }
                case CssToken.Ident:
                    {
                        var color = FromName(token.Value);
                        if (color != null) i++;
                        return color;
                    }
                case CssToken.Function:
                    {
                        var name = token.Value.TrimEnd('(').ToLowerInvariant();
                        if (name != "rgb" && name != "rgba") return null;
                        var values = new double[4];
                        values[3] = 1;
                        int count = 0, j = i + 1;
                        for (; j < tokens.Count; j++)
                        {
                            var t = tokens[j];
                            if (t.Token == CssToken.S || t.Token == CssToken.Char && t.Value == ",") continue;
                            if (t.Token == CssToken.Char && t.Value == ")") break;
                            double v;
                            if (t.Token != CssToken.Number || count == 4
                                || !double.TryParse(t.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                                return null;
                            if (j + 1 < tokens.Count && tokens[j + 1].Token == CssToken.Char && tokens[j + 1].Value == "%")
                            {
                                v = count < 3 ? v * 2.55 : v / 100;
                                j++;
                            }
                            values[count++] = v;
                        }
                        if (j >= tokens.Count || count < 3) return null;
                        i = j + 1;
                        return Color.FromArgb(ToByte(values[3] * 255), ToByte(values[0]), ToByte(values[1]), ToByte(values[2]));
                    }
            }
            return null;
        }

        /// <summary>Writes the brush's color as #rrggbb, or as rgba() when it is not opaque.</summary>
        public static string ToRGBAHtml(SolidColorBrush brush)
        {
            var c = brush.Color;
            var alpha = c.A * brush.Opacity;
            if (alpha >= 255)
                return string.Format("#{0:x2}{1:x2}{2:x2}", c.R, c.G, c.B);
            return string.Format(CultureInfo.InvariantCulture, "rgba({0},{1},{2},{3})", c.R, c.G, c.B, Math.Round(alpha / 255, 3));
        }

        private static Color? FromHex(string hex)
        {
            if (hex.Length == 3 || hex.Length == 4)
            {
                var expanded = "";
                foreach (var ch in hex) expanded += new string(ch, 2);
                hex = expanded;
            }
            uint v;
            if (hex.Length != 6 && hex.Length != 8
                || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v))
                return null;
            if (hex.Length == 6)
                return Color.FromArgb(255, (byte)(v >> 16), (byte)(v >> 8), (byte)v);
            return Color.FromArgb((byte)v, (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8));
        }

        private static Color? FromName(string name)
        {
            var property = typeof(Colors).GetProperty(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            return property != null ? (Color?)(Color)property.GetValue(null, null) : null;
        }

        private static byte ToByte(double v)
        {
            return (byte)Math.Max(0, Math.Min(255, Math.Round(v)));
        }
    }
}
