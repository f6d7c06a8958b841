using System;
using System.Drawing;
using System.Globalization;

namespace C1.FenleVel
{
    /// <summary>
    /// The engine's drawing helpers. So far the colour text of report definitions: a known colour
    /// by its name, any other as "#RRGGBB" (opaque) or "#AARRGGBB". Written from the engine's callers.
    /// </summary>
    internal static class GraphicsUtils
    {
        /// <summary>
        /// The RDL text of a colour, which <see cref="TryParseRdlColor"/> reads back.
        /// </summary>
        public static string ColorToRdlString(Color color)
        {
            if (color.IsEmpty)
                return string.Empty;
            if (color.IsNamedColor)
                return color.Name;
            if (color.A == 255)
                return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
            return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Reads an RDL colour: a colour name (any case) or "#RRGGBB" / "#AARRGGBB". False for
        /// anything else.
        /// </summary>
        public static bool TryParseRdlColor(string s, out Color color)
        {
            color = Color.Empty;
            if (string.IsNullOrEmpty(s))
                return false;
            s = s.Trim();
            if (s.Length > 0 && s[0] == '#')
            {
                uint v;
                string hex = s.Substring(1);
                if ((hex.Length != 6 && hex.Length != 8) ||
                    !uint.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out v))
                    return false;
                if (hex.Length == 6)
                    v |= 0xFF000000;
                color = Color.FromArgb(unchecked((int)v));
                return true;
            }
            Color named = Color.FromName(s);
            if (!named.IsKnownColor)
                return false;
            color = named;
            return true;
        }
    }
}
