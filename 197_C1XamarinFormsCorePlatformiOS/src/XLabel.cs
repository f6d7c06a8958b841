/*
 * Builds or refreshes a C1Label so that it mirrors a Xamarin.Forms Label's font, colors, text,
 * margin, line breaking and alignment. The conversion goes through the sibling extension classes.
 */
using XForms = global::Xamarin.Forms;
using Foundation;
using UIKit;
using C1.iOS.Core;

namespace C1.Xamarin.Forms.Core.Platform.iOS
{
	/// <summary>
	/// Extended methods for the XF Label.
	/// </summary>
	static class XLabel
	{
		public static C1.iOS.Core.C1Label ToNative(XForms.Label label)
		{
			var lbl = new C1.iOS.Core.C1Label();
			UpdateNative(lbl, label);
			return lbl;
        }

        public static void UpdateNative(this C1.iOS.Core.C1Label nativeLabel, XForms.Label label)
        {
			// The font is built from delegates over the label's size, family and attributes. A
			// default background color converts to transparent rather than to null.
			nativeLabel.SetFont(new C1Font(() => label.FontSize, () => label.FontFamily, () => label.FontAttributes).ToNative());
            (nativeLabel as UIView).SetBackgroundColor(label.BackgroundColor.ToNative(C1.iOS.Core.ColorEx.Transparent));

            // Formatted text takes precedence: each span is appended with its own text, color and
            // font, and the plain Text and TextColor are then not applied.
            if (label.FormattedText != null)
			{
				var att = new NSMutableAttributedString();
				foreach (var span in label.FormattedText.Spans)
				{
					att.AddSpan(
						span.Text,
						span.ForegroundColor.ToNative(),
						new C1Font(() => span.FontSize, () => span.FontFamily, () => span.FontAttributes).ToNative());
				}
				nativeLabel.SetFormattedText(att);
			}
			else
			{
				// A null Text is shown as an empty string.
				nativeLabel.Text = label.Text ?? "";
				nativeLabel.SetForegroundColor(label.TextColor.ToNative());
			}

			nativeLabel.SetMargin(label.Margin.ToNative());

			nativeLabel.SetLineBreakMode(label.LineBreakMode.ToNative());
			// Horizontal alignment goes through the LayoutOptions overload and vertical alignment
			// through LayoutAlignment; both use only the Alignment part.
			nativeLabel.SetAlignments(label.HorizontalOptions.ToNativeHorizontal(), label.VerticalOptions.Alignment.ToNativeVertical());
		}
	}
}
