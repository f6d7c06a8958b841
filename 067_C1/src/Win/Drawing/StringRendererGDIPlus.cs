using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace C1.Win.Drawing
{
    /// <summary>
    /// Draws text with highlighted substrings through GDI+ and measures where those substrings fall
    /// inside a layout rectangle.
    /// </summary>
    public class StringRendererGDIPlus : StringRendererBase
    {
        /// <summary>
        /// Highlights the substring from the specified text using the specified highlighting brush.
        /// </summary>
        /// <param name="graphics">The graphics to use for drawing.</param>
        /// <param name="font">The font to use for text drawing.</param>
        /// <param name="stringFormat">The string format to use for text drawing.</param>
        /// <param name="foreBrush">The brush to use for foreground text drawing.</param>
        /// <param name="bounds">The bounds to use for drawing text and highlighting the substring.</param>
        /// <param name="text">The text to draw.</param>
        /// <param name="highlightBrush">The brush to use for substring highlighting.</param>
        /// <param name="substring">The substring to higlight.</param>
        /// <param name="substringStartIndex">The zero-based character position in <paramref name="text"/> where <paramref name="substring"/> begins.</param>
        public static void HighlightSubstring(Graphics graphics, Font font, StringFormat stringFormat, Brush foreBrush, Rectangle bounds,
            string text, Brush highlightBrush, string substring, int substringStartIndex)
        {
            // A null or empty substring becomes a zero-length range instead of an early return, so
            // the text itself is still drawn.
            int substringLength = string.IsNullOrEmpty(substring) ? 0 : substring.Length;
            StringRendererGDIPlus.HighlightSubstring(graphics, font, stringFormat, foreBrush, bounds, text, highlightBrush,
                substringRanges: new List<CharacterRange>()
                {
                    new CharacterRange(substringStartIndex, substringLength)
                });
        }

        /// <summary>
        /// Highlights are filled before the text is drawn, so the text stays on top of them. Empty
        /// or null text draws nothing, not even highlights.
        /// </summary>
        public static void HighlightSubstring(Graphics graphics, Font font, StringFormat stringFormat, Brush foreBrush, Rectangle bounds,
            string text, Brush highlightBrush, IList<CharacterRange> substringRanges)
        {
            if (string.IsNullOrEmpty(text))
                return;

            // The Clip getter hands back a region copy. The same copy is restored after every fill
            // and is disposed once the text has been drawn.
            Region prevGraphicsClip = graphics.Clip;

            // Draw the higlight rectangles
            Rectangle[] highlightRects = StringRendererGDIPlus.MeasureSubstring(graphics, font, stringFormat, bounds, text, substringRanges);
            // Each fill is clipped to its own rectangle, so it can't spill past the measured area.
            for (int i = 0; i < highlightRects.Length; i++)
            {
                // Set the clip area to highlight this range
                graphics.SetClip(highlightRects[i], CombineMode.Intersect);

                // Draw the the highlight for the range
                graphics.FillRectangle(highlightBrush, highlightRects[i]);

                // Restore the earlier clip area
                graphics.Clip = prevGraphicsClip;
            }

            // Restore the earlier clip area
            graphics.Clip = prevGraphicsClip;

            // Draw the foreground text
            graphics.DrawString(text, font, foreBrush, bounds, stringFormat);

            // Only the saved copy is disposed; the graphics object keeps the clip that was
            // assigned from it.
            prevGraphicsClip?.Dispose();
        }

        /// <summary>
        /// Measures the substring within a text string using the specified region, font, and flags.
        /// </summary>
        /// <param name="graphics">The graphics to use for measurement.</param>
        /// <param name="font">The font to use for measurement.</param>
        /// <param name="stringFormat">The string format to use for measurement.</param>
        /// <param name="bounds">The bounds to restrict measurbements within.</param>
        /// <param name="text">The text which contains the substring to measure.</param>
        /// <param name="substring">The substring to measure.</param>
        /// <param name="substringStartIndex">The zero-based character position in <paramref name="text"/> where <paramref name="substring"/> begins.</param>
        /// <returns>Measured regions of <paramref name="text"/> specific to the character positions of <paramref name="substring"/>.</returns>
        public static Rectangle[] MeasureSubstring(Graphics graphics, Font font, StringFormat stringFormat, Rectangle bounds,
            string text, string substring, int substringStartIndex)
        {
            // Empty text or an empty substring returns an empty array without calling GDI+.
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(substring))
                return new Rectangle[] { };

            return StringRendererGDIPlus.MeasureSubstring(graphics, font, stringFormat, bounds, text,
                substringRanges: new List<CharacterRange>()
                {
                    new CharacterRange(substringStartIndex, substring.Length)
                });
        }

        /// <summary>
        /// Measures the substring within a text string using the specified region, font, and flags.
        /// </summary>
        /// <param name="graphics">The graphics to use for measurement.</param>
        /// <param name="font">The font to use for measurement.</param>
        /// <param name="stringFormat">The string format to use for measurement.</param>
        /// <param name="bounds">The bounds to restrict measurbements within.</param>
        /// <param name="text">The text which contains the substring to measure.</param>
        /// <param name="substringStartIndex">The zero-based character position in <paramref name="text"/> where the substring begins.</param>
        /// <param name="substringLength">The length of the substring to measure.</param>
        /// <returns>Measured regions of <paramref name="text"/> specific to the character positions of the substring.</returns>
        public static Rectangle[] MeasureSubstring(Graphics graphics, Font font, StringFormat stringFormat, Rectangle bounds,
            string text, int substringStartIndex, int substringLength)
        {
            // Nothing is checked here. An out-of-range start or length makes the list overload
            // return an empty array.
            return StringRendererGDIPlus.MeasureSubstring(graphics, font, stringFormat, bounds, text,
                substringRanges: new List<CharacterRange>()
                {
                    new CharacterRange(substringStartIndex, substringLength)
                });
        }

        /// <summary>
        /// Measures the substring within a text string using the specified region, font, and flags.
        /// </summary>
        /// <param name="graphics">The graphics to use for measurement.</param>
        /// <param name="font">The font to use for measurement.</param>
        /// <param name="stringFormat">The string format to use for measurement.</param>
        /// <param name="bounds">The bounds to restrict measurbements within.</param>
        /// <param name="text">The text which contains the substring to measure.</param>
        /// <param name="substringRanges">The zero-based character position in <paramref name="text"/> where substrings begin.</param>
        /// <returns>Measured regions of <paramref name="text"/> specific to the character positions of <paramref name="substringRanges"/>.</returns>
        public static Rectangle[] MeasureSubstring(Graphics graphics, Font font, StringFormat stringFormat, Rectangle bounds,
            string text, IList<CharacterRange> substringRanges)
        {
            // One bad range rejects the whole request instead of being clipped. For example, with
            // text "abc" the range (2, 2) ends at 4, which is past 3, so the result is empty.
            if (string.IsNullOrEmpty(text) || substringRanges == null || substringRanges.Count == 0 || substringRanges.Any(s => s.First + s.Length > text.Length || s.First < 0 || s.Length < 0))
                return new Rectangle[] { };

            // Measure the highlight areas
            // First, set the measurable character ranges
            stringFormat.SetMeasurableCharacterRanges(substringRanges.ToArray());
            // Second, measure the character ranges
            Region[] characterRangeRegions = graphics.MeasureCharacterRanges(
                text,
                font,
                bounds,
                stringFormat);

            // A range that wraps over lines yields several scans, so there can be more rectangles
            // than ranges. After flattening, a rectangle no longer shows which range it came from.
            Rectangle[] characterRangeRectangles;
            using (var matrix = new Matrix())
            {
                // The identity matrix leaves the scans untransformed. Truncate drops fractions, so
                // an x of 10.7 becomes 10 and a width of 5.9 becomes 5.
                characterRangeRectangles = characterRangeRegions.SelectMany(x => x.GetRegionScans(matrix)).Select(r => Rectangle.Truncate(r)).ToArray();
            }

            // Release all the regions that were used for character range measuring
            characterRangeRegions.ToList().ForEach(r => { r.Dispose(); return; });

            // The rectangles are value copies, so they stay valid after the regions are disposed.
            return characterRangeRectangles;
        }
    }
}
