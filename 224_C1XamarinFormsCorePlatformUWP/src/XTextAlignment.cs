/*
 * Maps Forms text alignment to UWP TextAlignment: Start gives Left, End gives Right, and unlisted
 * values also give Left.
 */
using Windows.UI.Xaml;
using XD = Xamarin.Forms;

namespace C1.Xamarin.Forms.Core.Platform.UWP
{
  internal static class XTextAlignment
  {
    internal static TextAlignment ToNative(this XD.TextAlignment textAlignment)
    {
      switch (textAlignment)
      {
        case XD.TextAlignment.Start:
          return TextAlignment.Left;
        case XD.TextAlignment.End:
          return TextAlignment.Right;
        case XD.TextAlignment.Center:
          return TextAlignment.Center;
        default:
          return TextAlignment.Left;
      }
    }
  }
}
