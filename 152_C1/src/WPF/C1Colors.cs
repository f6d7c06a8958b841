using System.Collections.Generic;
using System.Reflection;
using System.Windows.Media;
using System.Diagnostics.CodeAnalysis;

namespace C1.WPF
{
    /// <summary>
    /// Defines color constants.
    /// </summary>
    static class C1Colors
    {
        /// <summary>
        /// Gets prefefined transparent color.
        /// </summary>
        public static readonly Color Transparent = Colors.Transparent;
        /// <summary>
        /// Gets prefefined black color.
        /// </summary>
        public static readonly Color Black = Colors.Black;
        /// <summary>
        /// Gets prefefined magenta color.
        /// </summary>
        public static readonly Color Magenta = Colors.Magenta;
        /// <summary>
        /// Gets prefefined blue color.
        /// </summary>
        public static readonly Color Blue = Colors.Blue;
        /// <summary>
        /// Gets prefefined white color.
        /// </summary>
        public static readonly Color White = Colors.White;

        /// <summary>
        /// Filled once by the static constructor and only read afterwards.
        /// </summary>
        private static Dictionary<string, Color> s_Colors;

        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "We need a static contructor.")]
        [SuppressMessage("Microsoft.Performance", "CA1502:AvoidExcessiveComplexity", Justification = "We need a static contructor.")]
        static C1Colors()
        {
            // Every public static Color property of Colors becomes an entry keyed by its property
            // name.
            PropertyInfo[] props = typeof(Colors).GetProperties(BindingFlags.Static | BindingFlags.Public);
            s_Colors = new Dictionary<string, Color>();
            foreach (PropertyInfo pi in props)
            {
                if (pi.CanRead && pi.PropertyType == typeof(Color))
                    s_Colors.Add(pi.Name, (Color)pi.GetValue(null, null));
            }
        }

        /// <summary>
        /// Gets a value indicating whether the specified color is visible.
        /// </summary>
        /// <param name="value">An instance of <see cref="Color"/>.</param>
        public static bool IsVisible(Color value)
        {
            // Any non-zero alpha counts as visible, even when nearly transparent.
            return value.A > 0;
        }

        /// <summary>
        /// Gets a value indicating whether the specified color is opaque.
        /// </summary>
        /// <param name="value">An instance of <see cref="Color"/>.</param>
        public static bool IsOpaque(Color value)
        {
            return value.A == 0xFF;
        }

        /// <summary>
        /// Gets a value indicating whether the specified color is completely transparent.
        /// </summary>
        /// <param name="value">An instance of <see cref="Color"/>.</param>
        public static bool IsTransparent(Color value)
        {
            return value.A == 0x00;
        }

        /// <summary>
        /// Creates a color from alpha, red, green, and blue values.
        /// </summary>
        /// <param name="a">Alpha value</param>
        /// <param name="r">Red value</param>
        /// <param name="g">Green value</param>
        /// <param name="b">Blue value</param>
        /// <returns>An instance of <see cref="Color"/> class with specified values.</returns>
        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return Color.FromArgb(a, r, g, b);
        }

        /// <summary>
        /// Creates a color from red, green, and blue values.
        /// </summary>
        /// <param name="r">Red value</param>
        /// <param name="g">Green value</param>
        /// <param name="b">Blue value</param>
        /// <returns>An instance of <see cref="Color"/> class with specified values.</returns>
        public static Color FromRgb(byte r, byte g, byte b)
        {
            // Alpha 255 makes the result fully opaque.
            return Color.FromArgb(255, r, g, b);
        }

        /// <summary>
        /// Gets color by specified name.
        /// </summary>
        /// <param name="name">The name of a property.</param>
        /// <param name="v">An instance of <see cref="Color"/> with specified name.</param>
        /// <returns>A value indicating whether the color with specified name exists.</returns>
        public static bool TryGetColorByName(string name, out Color v)
        {
            // Names match only as the Colors property names are spelled; the dictionary uses the
            // default case-sensitive comparer.
            return s_Colors.TryGetValue(name, out v);
        }
    }
}
