using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;

namespace C1.FenleVel
{
    /// <summary>
    /// The engine's drawing helpers: the colour text of report definitions (a known colour by its
    /// name, any other as "#RRGGBB" when opaque, else "#AARRGGBB"), the saving of images into
    /// streams and what the brush serializer reads from brushes and matrices. Written from the
    /// engine's callers (members they call only).
    /// </summary>
    internal static partial class GraphicsUtils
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
            /// <summary>
        /// The image encoded in the given format, or null when it cannot be saved in it (as a
        /// memory bitmap's own raw format); with <paramref name="exThrow"/> the failure is thrown instead.
        /// </summary>
        public static MemoryStream SaveImageToStream(Image image, ImageFormat format, bool exThrow = false)
        {
            MemoryStream ms = new MemoryStream();
            try
            {
                image.Save(ms, format);
            }
            catch (Exception)
            {
                ms.Dispose();
                if (exThrow)
                    throw;
                return null;
            }
            ms.Position = 0;
            return ms;
        }

        /// <summary>
        /// True when the brush has interpolation colours; reading them from a brush without
        /// them throws, so the read is guarded here.
        /// </summary>
        public static bool IsLinearGradientBrushHasInterpolationColors(LinearGradientBrush brush)
        {
            try
            {
                ColorBlend blend = brush.InterpolationColors;
                return blend != null && blend.Colors != null && blend.Colors.Length > 1;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The rotation (radians) of a matrix given by its elements m12, m21, m22, dx and dy (the
        /// saved elements from the second on): the angle whose sine is m12 and cosine m22.
        /// </summary>
        public static double GetAngleFromTransformMatrix(float m12, float m21, float m22, float dx, float dy)
        {
            return Math.Atan2(m12, m22);
        }
    }
}
