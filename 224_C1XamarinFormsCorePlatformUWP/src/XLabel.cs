/*
 * Renders a Forms Label as a UWP TextBlock. ToNative creates the block, and UpdateNative copies
 * font, text, color, margin, line break mode, alignment and minimum size onto it through the
 * LabelEx helpers. When formatted text is present, it replaces the plain Text and TextColor path,
 * and each span carries its own font and color.
 */
using System;
using C1.UWP.Core;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Xamarin.Forms;
using XD = Xamarin.Forms;

namespace C1.Xamarin.Forms.Core.Platform.UWP
{
  // the UWP core's helpers, ahead of the Forms core's internal ones of the same names (195)
  using C1.UWP.Core;
  using C1Font = C1.Xamarin.Forms.Core.C1Font;
  internal static class XLabel
  {
    public static TextBlock ToNative(XD.Label label)
    {
      var nativeLabel = new TextBlock();
      UpdateNative(nativeLabel, label);
      return nativeLabel;
    }

    public static void UpdateNative(TextBlock nativeLabel, XD.Label label)
    {
      // The lambdas read the label's size, family and attributes when they are invoked, not at
      // this point.
      LabelEx.SetFont(nativeLabel, new C1Font(() => label.FontSize, () => label.FontFamily, () => label.FontAttributes).ToNative());
      if (label.FormattedText != null)
      {
        var formattedString = new C1.UWP.Core.FormattedString();
        // Spans are added in order, each with its own foreground and font. The label's TextColor
        // is not applied on this path.
        foreach (Span span in label.FormattedText.Spans)
        {
          C1Font C1Font = new C1Font(() => span.FontSize, () => span.FontFamily, () => span.FontAttributes);
          formattedString.AddSpan(span.Text, span.ForegroundColor.ToNative(), C1Font.ToNative());
        }
        LabelEx.SetFormattedText(nativeLabel, formattedString);
      }
      else
      {
        // A null Text becomes an empty string.
        nativeLabel.Text = label.Text ?? string.Empty;
        LabelEx.SetForegroundColor(nativeLabel, label.TextColor.ToNative());
      }
      LabelEx.SetMargin(nativeLabel, label.Margin.ToNative());
      LabelEx.SetLineBreakMode(nativeLabel, label.LineBreakMode.ToNative());
      // The horizontal value goes through the LayoutOptions overload and the vertical one through
      // the LayoutAlignment overload. Both read only the alignment and ignore expansion.
      LabelEx.SetAlignments(nativeLabel, label.HorizontalOptions.ToNativeHorizontal(), label.VerticalOptions.Alignment.ToNativeVertical());

      // A negative, NaN or infinite request leaves MinWidth unchanged; only a finite value of zero
      // or more is copied.
      if (!double.IsNaN(label.MinimumWidthRequest) && !double.IsInfinity(label.MinimumWidthRequest) && label.MinimumWidthRequest >= 0)
      {
        nativeLabel.MinWidth = label.MinimumWidthRequest;
      }

      if (!double.IsNaN(label.MinimumHeightRequest) && !double.IsInfinity(label.MinimumHeightRequest) && label.MinimumHeightRequest >= 0)
      {
        nativeLabel.MinHeight = label.MinimumHeightRequest;
      }
    }
  }
}
