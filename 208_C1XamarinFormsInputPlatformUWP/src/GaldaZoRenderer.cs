/*
 * Exposes a static Init entry point for this platform, and all it does is initialize the core
 * renderers.
 */
using Xamarin.Forms.Platform.UWP;
using C1.Xamarin.Forms.Core.Platform.UWP;
using Xamarin.Forms;
using Windows.UI.Xaml.Controls;

namespace C1.Xamarin.Forms.Input.Platform.UWP
{
  public class GaldaZoRenderer
  {
    #region ** static Init

    /// <summary>
    /// Initializes
    /// </summary>
    public static void Init()
    {
      C1CoreRenderer.Init();
    }
    #endregion
  }
}
