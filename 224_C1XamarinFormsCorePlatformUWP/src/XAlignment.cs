/*
 * Converts Forms layout alignments to UWP vertical and horizontal alignments. The LayoutOptions
 * overloads read only the Alignment of the options and pass it to the LayoutAlignment overloads.
 * Those overloads pick the result from the VerticalAlignmentEx and HorizontalAlignmentEx helpers.
 */
using C1.UWP.Core;
using Windows.UI.Xaml;
using Xamarin.Forms;
using XD = Xamarin.Forms;

namespace C1.Xamarin.Forms.Core.Platform.UWP
{
  // the UWP core's helpers, ahead of the Forms core's internal ones of the same names (195)
  using C1.UWP.Core;
  internal static class XAlignment
  {
    /// <summary>
    /// Any expansion in the options is ignored, so StartAndExpand maps the same as Start.
    /// </summary>
    public static VerticalAlignment ToNativeVertical(this LayoutOptions options)
    {
      return options.Alignment.ToNativeVertical();
    }

    public static VerticalAlignment ToNativeVertical(this LayoutAlignment alignment)
    {
      switch (alignment)
      {
        case LayoutAlignment.Center:
          return VerticalAlignmentEx.Center;
        case LayoutAlignment.End:
          return VerticalAlignmentEx.Bottom;
        case LayoutAlignment.Fill:
          return VerticalAlignmentEx.Stretch;
        // Start and any value not listed become Top; for example, End gives Bottom.
        default:
          return VerticalAlignmentEx.Top;
      }
    }

    public static HorizontalAlignment ToNativeHorizontal(this LayoutOptions options)
    {
      return options.Alignment.ToNativeHorizontal();
    }

    public static HorizontalAlignment ToNativeHorizontal(this LayoutAlignment alignment)
    {
      switch (alignment)
      {
        case LayoutAlignment.Center:
          return HorizontalAlignmentEx.Center;
        case LayoutAlignment.End:
          return HorizontalAlignmentEx.Right;
        case LayoutAlignment.Fill:
          return HorizontalAlignmentEx.Stretch;
        // Start and unlisted values become Left, and End always becomes Right, whatever the text
        // direction.
        default:
          return HorizontalAlignmentEx.Left;
      }
    }
  }
}
