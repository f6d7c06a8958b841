/*
 * Builds and updates a native TextView from a Forms Label; XView uses it whenever embedded content
 * is a Label. UpdateNative copies font, background, text or formatted spans, decorations, margin,
 * line breaking and alignments in a single pass. Later changes to the label are not tracked here,
 * so the copy reflects the label only at the moment of the call.
 */
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using C1.Android.Core;

using NColor = Android.Graphics.Color;
using NSpannableStringBuilder = Android.Text.SpannableStringBuilder;
using NTextView = Android.Widget.TextView;

namespace C1.Xamarin.Forms.Core.Platform.Android
{
    // Extensions for converting label types from Xamarin.Forms to native Android.
    internal static class XLabel
    {
        /// <summary>
        /// The new view is created with the parent renderer's view context.
        /// </summary>
        public static TextView ToNative(global::Xamarin.Forms.Label label, global::Xamarin.Forms.Platform.Android.IVisualElementRenderer parent = null)
        {
            TextView nativeLabel = new NTextView(parent.View.Context);
            UpdateNative(nativeLabel, label);
            return nativeLabel;
        }

        // Update a native label to reflect the values from a label.
        public static void UpdateNative(this TextView nativeLabel, global::Xamarin.Forms.Label label)
        {
            // The font wraps getters over the label, so size, family and attributes are read from
            // the label itself.
            var labelFont = new C1Font(() => { return label.FontSize; }, () => { return label.FontFamily; }, () => { return label.FontAttributes; });
            nativeLabel.SetFont(labelFont.ToNative());
            // A Default background becomes fully transparent, because ARGB (0,0,0,0) is passed as
            // the fallback.
            nativeLabel.SetBackground(label.BackgroundColor.ToNative(new NColor(0, 0, 0, 0)));

            // Formatted text takes precedence; when it is set, the label's Text and TextColor are
            // not used.
            if (label.FormattedText != null)
            {
                var nativeText = new NSpannableStringBuilder();
                foreach (var span in label.FormattedText.Spans)
                {
                    var font = new C1Font(() => { return span.FontSize; }, () => { return span.FontFamily; }, () => { return span.FontAttributes; });
                    // Each span keeps its own color and font, and a Default span color converts to
                    // null.
                    nativeText.AddSpan(span.Text, span.ForegroundColor.ToNative(), font.ToNative());
                }
                nativeLabel.SetFormattedText(nativeText);
            }
            else
            {
                // A null Text becomes an empty string.
                nativeLabel.Text = label.Text ?? string.Empty;
                nativeLabel.SetForeground(label.TextColor.ToNative());
            }

            // The paint flags are replaced as a whole rather than combined. Values that match no
            // case, such as underline and strikethrough together, leave the current flags in
            // place.
            switch (label.TextDecorations)
            {
                case global::Xamarin.Forms.TextDecorations.None: 
                    nativeLabel.PaintFlags = PaintFlags.AntiAlias | PaintFlags.DevKernText | PaintFlags.EmbeddedBitmapText;
                    break;
                case global::Xamarin.Forms.TextDecorations.Underline: 
                    nativeLabel.PaintFlags = PaintFlags.UnderlineText | PaintFlags.AntiAlias | PaintFlags.DevKernText | PaintFlags.EmbeddedBitmapText;
                    break;
                case global::Xamarin.Forms.TextDecorations.Strikethrough: 
                    nativeLabel.PaintFlags = PaintFlags.StrikeThruText | PaintFlags.AntiAlias | PaintFlags.DevKernText | PaintFlags.EmbeddedBitmapText;
                    break;
            }

            // The margin is converted to pixels with the label's own context.
            nativeLabel.SetMargin(label.Margin.ToNative(nativeLabel.Context));
            nativeLabel.SetLineBreakMode(label.LineBreakMode.ToNative());
            // Horizontal goes through the LayoutOptions overload and vertical through the
            // alignment directly; neither uses Expands.
            nativeLabel.SetAlignments(label.HorizontalOptions.ToNativeHorizontal(), label.VerticalOptions.Alignment.ToNativeVertical());
            nativeLabel.SetTextAlignment(label.HorizontalTextAlignment.ToNative());
        }
    }
}
