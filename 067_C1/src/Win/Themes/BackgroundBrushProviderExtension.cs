using C1.Framework;
using System.Drawing;

namespace C1.Win.Themes
{
    /// <summary>
    /// A helper class to store and update properties in the <see cref="BackgroundBrushProvider"/>.
    /// </summary>
    public static class BackgroundBrushProviderExtension
    {
        /// <summary>
        /// Copies the properties from the source <see cref="BackgroundBrushProvider"/>.
        /// </summary>
        /// <param name="dst">The destination.</param>
        /// <param name="src">The source.</param>
        public static void Copy(this BackgroundBrushProvider dst, BackgroundBrushProvider src)
        {
            // A null destination is ignored, with no exception.
            if (dst == null)
            {
                return;
            }
            // A null source resets every field, leaving the destination as an empty, non-gradient
            // brush.
            if (src == null)
            {
                // Set default value.
                dst.Blend = null;
                dst.Center = Point.Empty;
                dst.GammaCorrection = false;
                dst.GradientColor = Color.Empty;
                dst.GradientMode = GradientMode.None;
                dst.InterpolationColors = null;
                dst.BackColor = Color.Empty;
                return;
            }
            // Blend and InterpolationColors are assigned by reference; source and destination end
            // up holding the same objects.
            dst.Blend = src.Blend;
            dst.Center = src.Center;
            dst.GammaCorrection = src.GammaCorrection;
            dst.GradientColor = src.GradientColor;
            dst.GradientMode = src.GradientMode;
            dst.InterpolationColors = src.InterpolationColors;
            dst.BackColor = src.BackColor;
        }
    }
}
