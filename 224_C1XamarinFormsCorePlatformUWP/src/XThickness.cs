using Windows.UI.Xaml.Media;
using Windows.UI.Xaml;
using XD = Xamarin.Forms;
using C1.UWP.Core;

namespace C1.Xamarin.Forms.Core.Platform.UWP
{
  // the UWP core's helpers, ahead of the Forms core's internal ones of the same names (195)
  using C1.UWP.Core;
  internal static class XThickness
  {
    /// <summary>
    /// Both sides keep the same order of edges: left, top, right, bottom.
    /// </summary>
    public static Thickness ToNative(this XD.Thickness thickness)
    {
      return ThicknessEx.Create(thickness.Left, thickness.Top, thickness.Right, thickness.Bottom);
    }

    public static XD.Thickness FromNative(this Thickness thickness)
    {
      return new XD.Thickness(thickness.Left, thickness.Top, thickness.Right, thickness.Bottom);
    }
  }
}
