using Android.Graphics;

namespace C1.Android.Core
{
    /// <summary>
    /// Defines an extension class for `C1Icon`.
    /// </summary>
    static class C1IconEx
    {
        /// <summary>
        /// Gets the foreground color of a `C1Icon`.
        /// </summary>
        /// <param name="icon">A `C1Icon` instance.</param>
        /// <returns>The foreground color.</returns>
        public static Color? GetForeground(this C1Icon icon)
        {
            // Foreground is the icon's Color with no conversion, so null passes through unchanged.
            return icon.Color;
        }

        /// <summary>
        /// Sets the foreground color of a `C1Icon`.
        /// </summary>
        /// <param name="icon">A `C1Icon` instance.</param>
        /// <param name="color">The foreground color.</param>
        public static void SetForeground(this C1Icon icon, Color? color)
        {
            icon.Color = color;
        }

        /// <summary>
        /// Sets the stroke color of a `C1Icon`.
        /// </summary>
        /// <param name="icon">A `C1Icon` instance</param>
        /// <param name="color">The stroke color.</param>
        public static void SetStrokeColor(this C1VectorIcon icon, Color? color)
        {
            // Only vector icons carry a stroke color, so this extension is limited to
            // C1VectorIcon.
            icon.StrokeColor = color;
        }
    }

}
