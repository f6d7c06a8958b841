using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core.Platform.Android
{
    /// <summary>
    /// Provides the native renderers for controls in the core library.
    /// </summary>
    public class C1CoreRenderer
    {
        /// <summary>
        /// Empty on purpose as far as this code shows; calling it only makes sure this assembly is
        /// referenced.
        /// </summary>
        public static void Init()
        {
        }
    }
}
