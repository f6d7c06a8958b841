using AX = C1.Android.Gauge;
using XF = C1.Xamarin.Forms.Gauge;

namespace C1.Xamarin.Forms.Gauge.Platform.Android
{
    /// <summary>
    /// Defines the static methods used to initialize the renderers for the C1.Xamarin.Forms.Gauge assembly.
    /// </summary>
    public static class C1GaugeRenderer
    {
        /// <summary>
        /// Initializes the renderers for the C1.Xamarin.Forms.Gauge for the Android platform.
        /// It defines a custom renderer for gauge controls.
        /// </summary>
        public static void Init()
        {
            // Only the core renderers are initialized here; calling this keeps the gauge assembly
            // loaded on Android.
            Core.Platform.Android.C1CoreRenderer.Init();
        }
    }
}
