using System.Collections.Generic;
using System.Drawing;
using System.Reflection;

namespace C1.Win.Interop
{
    /// <summary>
    /// Provides quick access to all the colors and offers some helper methods.
    /// </summary>
    public static partial class C1Colors
    {
        /// <summary>
        /// Transparent
        /// </summary>
        public static readonly Color Transparent = Color.Transparent;
        /// <summary>
        /// Black
        /// </summary>
        public static readonly Color Black = Color.Black;
        /// <summary>
        /// Magenta
        /// </summary>
        public static readonly Color Magenta = Color.Magenta;
        /// <summary>
        /// Blue
        /// </summary>
        public static readonly Color Blue = Color.Blue;
        /// <summary>
        /// White
        /// </summary>
        public static readonly Color White = Color.White;

        /// <summary>
        /// Keyed by the exact Color property name, and the default string comparer is
        /// case-sensitive, so "red" misses "Red".
        /// </summary>
        static Dictionary<string, Color> s_Colors;

        /// <summary>
        /// Runs once before first use; Add would throw on a duplicate name, but property names on
        /// one type are unique.
        /// </summary>
        static C1Colors()
        {
            PropertyInfo[] pis = typeof(Color).GetProperties(BindingFlags.Static | BindingFlags.Public);
            C1Colors.s_Colors = new Dictionary<string, Color>();
            foreach (PropertyInfo pi in pis)
            {
                // Filters out any static property that is not a readable Color, so only named
                // colors are cached.
                if (pi.CanRead && pi.PropertyType == typeof(Color))
                    C1Colors.s_Colors.Add(pi.Name, (Color)pi.GetValue(null, null));
            }
        }

        /// <summary>
        /// Returns true if the color should be considered visible.
        /// </summary>
        public static bool IsVisible(Color value)
        {
            // Color.Empty has alpha zero as well; the IsEmpty test states the rule even so.
            return !value.IsEmpty && value.A > 0;
        }
        /// <summary>
        /// Returns true if the color has the alpha set to fully opaque.
        /// </summary>
        public static bool IsOpaque(Color value)
        {
            // Opaque and transparent cover only the two extremes; alpha 128 is neither.
            return value.A == 255;
        }
        /// <summary>
        /// Returns true if the color has the alpha set to fully transparent.
        /// </summary>
        public static bool IsTransparent(Color value)
        {
            return value.A == 0;
        }
        /// <summary>
        /// Helper method for creating a Color instance.
        /// </summary>
        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return Color.FromArgb(a, r, g, b);
        }
        /// <summary>
        /// Helper method for creating a Color instance, which has opaque alpha set.
        /// </summary>
        public static Color FromRgb(byte r, byte g, byte b)
        {
            return Color.FromArgb(255, r, g, b);
        }

        /// <summary>
        /// tries to return the color from it's string representation.
        /// </summary>
        public static bool TryGetColorByName(string name, out Color v)
        {
            // Throws for a null name; an unknown name returns false and leaves v as
            // default(Color), which is Empty.
            return C1Colors.s_Colors.TryGetValue(name, out v);
        }
    }
}
