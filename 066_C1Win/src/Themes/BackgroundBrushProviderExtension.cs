using System.Drawing;
using C1.Framework;

namespace C1.Win.Themes
{
    /// <summary>
    /// Extension methods for <see cref="BackgroundBrushProvider"/>.
    /// </summary>
    public static class BackgroundBrushProviderExtension
    {
        /// <summary>
        /// Copy the values of each properties from the <paramref name="src"/> instance to the <paramref name="dst"/> instance.
        /// </summary>
        /// <param name="dst">Instance of <see cref="BackgroundBrushProvider"/> to copy to.</param>
        /// <param name="src">Instance of <see cref="BackgroundBrushProvider"/> to copy from.</param>
        public static void Copy(this BackgroundBrushProvider dst, BackgroundBrushProvider src)
        {
            // A null target is ignored.
            if (dst == null)
                return;

            // A null source resets every brush setting to empty, which clears any gradient on the
            // target.
            if (src == null)
            {
                dst.Blend = null;
                dst.Center = Point.Empty;
                dst.GammaCorrection = false;
                dst.GradientColor = Color.Empty;
                dst.GradientMode = GradientMode.None;
                dst.InterpolationColors = null;
                dst.BackColor = Color.Empty;
                return;
            }

            // Blend and InterpolationColors are assigned by reference, so both providers share
            // those objects afterwards.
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
