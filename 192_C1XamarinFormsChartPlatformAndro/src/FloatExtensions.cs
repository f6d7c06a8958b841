/*
 * Converts between raw pixels and density-independent units using the display density of an
 * Android context, caching that density so it is looked up again only when a different context is
 * passed.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using C1.Android.Chart;
using System;

namespace C1.Xamarin.Forms.Chart.Platform.Android
{
    public static class FloatExtensions
    {
        /// <summary>
        /// Shared across all threads and callers; holds the context whose density is cached in
        /// _density.
        /// </summary>
        private static Context _context;
        private static float _density;
        /// <summary>
        /// Convert px to dpi.
        /// </summary>
        public static float ConvertPixelsToDPI(this float px, Context context)
        {
            CalculateDensity(context);
            return (float)(px / _density);
        }

        /// <summary>
        /// Convert px to dpi.
        /// </summary>
        public static double ConvertPixelsToDPI(this double px, Context context)
        {
            CalculateDensity(context);
            return px / _density;
        }

        /// <summary>
        /// Convert px to dpi.
        /// </summary>
        public static int ConvertPixelsToDPI(this int px, Context context)
        {
            CalculateDensity(context);
            // The float quotient is rounded to the nearest integer with ties to even, so 5 px at
            // density 2 gives 2.5 and returns 2.
            return (int)Math.Round(px / _density);
        }

        /// <summary>
        /// Convert dpi to px.
        /// </summary>
        public static double ConvertDPIToPixels(this double dpi, Context context)
        {
            CalculateDensity(context);
            return dpi * _density;
        }

        static void CalculateDensity(Context context)
        {
            // This is a reference comparison, so passing the same context instance again reuses
            // the cached density.
            if (context != _context)
            {
                _context = context;
                var res = context.Resources;
                var metrics = res.DisplayMetrics;
                _density = metrics.Density;
            }
        }
    }
}
