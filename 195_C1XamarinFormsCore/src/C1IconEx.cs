using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
{
    /// <summary>
    /// Provides extended method to the <see cref="C1Icon"/>.
    /// </summary>
    internal static class C1IconEx
    {
        /// <summary>
        /// Gets the <see cref="Color"/> that describes the icon's foreground color.
        /// </summary>
        public static Color GetForeground(this C1Icon icon) => icon.Color;

        /// <summary>
        /// Sets the <see cref="Color"/> that describes the icon's foreground color.
        /// </summary>
        public static void SetForeground(this C1Icon icon, Color color) => icon.Color = color;

        /// <summary>
        /// Sets the <see cref="Color"/> that describes a color to use to create a <see cref="Brush"/> to outline the shape.
        /// </summary>
        public static void SetStrokeColor(this C1VectorIcon icon, Color color) => icon.StrokeColor = color;
    }
}
