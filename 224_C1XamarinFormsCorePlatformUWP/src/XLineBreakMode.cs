using C1.UWP.Core;
using Xamarin.Forms;
using XD = Xamarin.Forms;
namespace C1.Xamarin.Forms.Core.Platform.UWP
{
  internal static class XLineBreakMode
  {
    /// <summary>
    /// Truncation modes have no native match here and fall back to character wrapping.
    /// </summary>
    public static LineBreakModeEx ToNative(this LineBreakMode lineBreakMode)
    {
      switch (lineBreakMode)
      {
        case LineBreakMode.NoWrap:
          return LineBreakModeEx.NoWrap;
        case LineBreakMode.WordWrap:
          return LineBreakModeEx.WordWrap;
        case LineBreakMode.CharacterWrap:
        case LineBreakMode.HeadTruncation:
        case LineBreakMode.TailTruncation:
        case LineBreakMode.MiddleTruncation:
          return LineBreakModeEx.CharacterWrap;
        default:
          return LineBreakModeEx.NoWrap;
      }
    }
  }
}
