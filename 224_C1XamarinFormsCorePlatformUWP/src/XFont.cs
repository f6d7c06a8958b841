/*
 * Builds a UWP-core font from a Forms C1Font. The size, family, bold and italic values are passed
 * as lambdas that read the font each time they run.
 */
using C1.UWP.Core;
using Xamarin.Forms;
using XD = Xamarin.Forms;

namespace C1.Xamarin.Forms.Core.Platform.UWP
{
  internal static class XFont
  {
    public static C1.UWP.Core.C1Font ToNative(this C1Font font)
    {
      return C1.UWP.Core.C1Font.Create(() => font.FontSize, () => font.FontFamily, () => font.IsBold, () => font.IsItalic);
    }
  }
}
