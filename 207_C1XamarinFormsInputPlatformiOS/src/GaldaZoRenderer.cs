using Xamarin.Forms.Platform;
using C1.Xamarin.Forms.Core.Platform.iOS;

namespace C1.Xamarin.Forms.Input.Platform.iOS
{
    /// <summary>
    /// Provides initialization of Input package renderers on iOS platform.
    /// </summary>
    public class GaldaZoRenderer
    {
        /// <summary>
        /// Initializes Input package renderers on iOS platform.
        /// </summary>
        public static void Init()
        {
            // Init only forwards to the core renderer setup; the Input package needs no iOS
            // registration of its own.
            C1CoreRenderer.Init();
        }
    }
}
