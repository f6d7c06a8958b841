using C1.UWP.Core;
using Xamarin.Forms;
using XD = Xamarin.Forms;
namespace C1.Xamarin.Forms.Core.Platform.UWP
{
  internal static class XLineBreakMode
  {
    /// <summary>
    /// The UWP core (039) declares no character wrapping and one truncation: character wrapping wraps
    /// by words, every truncation truncates the tail.
    /// </summary>
    public static C1.UWP.Core.LineBreakModeEx ToNative(this LineBreakMode lineBreakMode)
    {
      switch (lineBreakMode)
      {
        case LineBreakMode.NoWrap:
          return C1.UWP.Core.LineBreakModeEx.NoWrap;
        case LineBreakMode.WordWrap:
        case LineBreakMode.CharacterWrap:
          return C1.UWP.Core.LineBreakModeEx.WordWrap;
        case LineBreakMode.HeadTruncation:
        case LineBreakMode.TailTruncation:
        case LineBreakMode.MiddleTruncation:
          return C1.UWP.Core.LineBreakModeEx.TailTruncation;
        default:
          return C1.UWP.Core.LineBreakModeEx.NoWrap;
      }
    }
  }
}
