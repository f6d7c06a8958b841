using XD = Xamarin.Forms;
using C1.UWP.Core;
  
namespace C1.Xamarin.Forms.Core.Platform.UWP
{
  internal static class XPointerDeviceType
  {
    /// <summary>
    /// Any pointer type other than mouse or touch, such as pen, is reported as Pen (195 declares no Other).
    /// </summary>
    public static C1.Xamarin.Forms.Core.C1PointerDeviceType FromNative(this C1.UWP.Core.C1PointerDeviceType pointerDeviceType)
    {
      switch (pointerDeviceType)
      {
        case C1.UWP.Core.C1PointerDeviceType.Mouse:
          return C1.Xamarin.Forms.Core.C1PointerDeviceType.Mouse;
        case C1.UWP.Core.C1PointerDeviceType.Touch:
          return C1.Xamarin.Forms.Core.C1PointerDeviceType.Touch;
        default:
          return C1.Xamarin.Forms.Core.C1PointerDeviceType.Pen;
      }
    }
  }
}
