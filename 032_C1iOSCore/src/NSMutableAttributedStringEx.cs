/*
 * Extensions that append text runs, plain or with attributes, to a mutable attributed string.
 */
using Foundation;
using UIKit;

namespace C1.iOS.Core
{
    internal static class NSMutableAttributedStringEx
    {
        public static void AddSpan(this NSMutableAttributedString formattedString, string text)
        {
            formattedString.Append(new NSAttributedString(text));
        }

        public static void AddSpan(this NSMutableAttributedString formattedString, string text, UIStringAttributes attributes)
        {
            formattedString.Append(new NSAttributedString(text, attributes));
        }

        /// <summary>
        /// A null colour or font leaves that attribute unset; the font is resolved from the C1Font
        /// at the moment of the call.
        /// </summary>
        public static void AddSpan(this NSMutableAttributedString formattedString, string text, UIColor color, C1Font font)
        {
            var attributes = new UIStringAttributes();

            if (color != null)
            {
                attributes.ForegroundColor = color;
            }
            if (font != null)
            {
                attributes.Font = font.GetUIFont();
            }

            formattedString.AddSpan(text, attributes);
        }
    }
}
