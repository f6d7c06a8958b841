using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace C1.Win.Drawing
{
    /// <summary>
    /// Provides methods to measure and highlight substring in composite text using GDI+ engine.
    /// </summary>
    public class StringRendererGDIPlus : StringRendererBase
    {
        /// <summary>
        /// Highlights substring with highlightBrush within the specified text with GDI+ engine.
        /// </summary>
        /// <param name="graphics">Drawing surface.</param>
        /// <param name="font">Font to be used in drawing text.</param>
        /// <param name="stringFormat">Text formatting information.</param>
        /// <param name="bounds">Rectangle in which the text to be drawn.</param>
        /// <param name="text">Text to drawn to the screen.</param>
        /// <param name="substring">Substring.</param>
        /// <param name="foreBrush">The Brush object to be used for drawing text.</param>
        /// <param name="highlightBrush">The Brush object to be used for drawing substring's background.</param>
        /// <param name="substringStartIndex">The start index of substring.</param>
        public static void HighlightSubstring(Graphics graphics, Font font, StringFormat stringFormat, Brush foreBrush, Rectangle bounds, string text, Brush highlightBrush, string substring, int substringStartIndex)
        {
            // A null or empty substring gives a zero-length range, so the text is still drawn but
            // nothing is highlighted.
            int substringLen = string.IsNullOrEmpty(substring) ? 0 : substring.Length;
            HighlightSubstring(graphics, font, stringFormat, foreBrush, bounds, text, highlightBrush, new List<CharacterRange>()
            {
                new CharacterRange(substringStartIndex, substringLen)
            });
        }

        /// <summary>
        /// Highlights a collection of substrings with highlightBrush within the specified text with GDI+ engine.
        /// </summary>
        /// <param name="graphics">Drawing surface.</param>
        /// <param name="font">Font to be used in drawing text.</param>
        /// <param name="stringFormat">Text formatting information.</param>
        /// <param name="bounds">Rectangle in which the text to be drawn.</param>
        /// <param name="text">Text to drawn to the screen.</param>
        /// <param name="substringRanges">A collection of substrings.</param>
        /// <param name="foreBrush">The Brush object to be used for drawing text.</param>
        /// <param name="highlightBrush">The Brush object to be used for drawing substring's background.</param>
        public static void HighlightSubstring(Graphics graphics, Font font, StringFormat stringFormat, Brush foreBrush, Rectangle bounds, string text, Brush highlightBrush, IList<CharacterRange> substringRanges)
        {
            // Empty text draws nothing at all, not even the highlight.
            if (string.IsNullOrEmpty(text))
                return;

            // The Clip getter returns a new Region that this method owns, so it is disposed at the
            // end after being reassigned.
            var origClip = graphics.Clip;
            // If any range is invalid, this is empty and the text is drawn with no highlight.
            var rects = MeasureSubstring(graphics, font, stringFormat, bounds, text, substringRanges);
            for (int i = 0; i < rects.Length; ++i)
            {
                // Each fill is limited to its own rectangle, and the original clip is put back
                // before the next one.
                graphics.SetClip(rects[i], CombineMode.Intersect);
                graphics.FillRectangle(highlightBrush, rects[i]);
                graphics.Clip = origClip;
            }
            // The clip is restored before drawing so the text is not confined to the highlight
            // rectangles.
            graphics.Clip = origClip;
            graphics.DrawString(text, font, foreBrush, bounds, stringFormat);
            if (origClip != null)
                origClip.Dispose();
        }

        /// <summary>
        /// Measures Rectangle that frame the substring within the specified text with GDI+ engine.
        /// </summary>
        /// <param name="graphics">Drawing surface.</param>
        /// <param name="font">Font to be used in drawing text.</param>
        /// <param name="stringFormat">Text formatting information.</param>
        /// <param name="bounds">Rectangle in which the text to be drawn.</param>
        /// <param name="text">Text to drawn to the screen.</param>
        /// <param name="substring">Substring.</param>
        /// <param name="substringStartIndex">The start index of substring.</param>
        /// <returns>A Rectangle value that frame the substring within the specific text.</returns>
        public static Rectangle[] MeasureSubstring(Graphics graphics, Font font, StringFormat stringFormat, Rectangle bounds, string text, string substring, int substringStartIndex)
        {
            // A null or empty substring returns no rectangles rather than a zero-length range.
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(substring))
                return new Rectangle[] { };
            return MeasureSubstring(graphics, font, stringFormat, bounds, text, new List<CharacterRange>()
            {
                new CharacterRange(substringStartIndex, substring.Length)
            });
        }

        /// <summary>
        /// Measures Rectangle that frame the substring within the specified text with GDI+ engine.
        /// </summary>
        /// <param name="graphics">Drawing surface.</param>
        /// <param name="font">Font to be used in drawing text.</param>
        /// <param name="stringFormat">Text formatting information.</param>
        /// <param name="bounds">Rectangle in which the text to be drawn.</param>
        /// <param name="text">Text to drawn to the screen.</param>
        /// <param name="substringStartIndex">The start index of substring.</param>
        /// <param name="substringLength">Length of substring.</param>
        /// <returns>A Rectangle value that frame the substring within the specific text.</returns>
        public static Rectangle[] MeasureSubstring(Graphics graphics, Font font, StringFormat stringFormat, Rectangle bounds, string text, int substringStartIndex, int substringLength)
        {
            return MeasureSubstring(graphics, font, stringFormat, bounds, text, new List<CharacterRange>()
            {
                new CharacterRange(substringStartIndex, substringLength)
            });
        }

        /// <summary>
        /// Measures Rectangle that frame the substring within the specified text with GDI+ engine.
        /// </summary>
        /// <param name="graphics">Drawing surface.</param>
        /// <param name="font">Font to be used in drawing text.</param>
        /// <param name="stringFormat">Text formatting information.</param>
        /// <param name="bounds">Rectangle in which the text to be drawn.</param>
        /// <param name="text">Text to drawn to the screen.</param>
        /// <param name="substringRanges">A collection of substrings.</param>
        /// <returns>A Rectangle value that frame the substring within the specific text.</returns>
        public static Rectangle[] MeasureSubstring(Graphics graphics, Font font, StringFormat stringFormat, Rectangle bounds, string text, IList<CharacterRange> substringRanges)
        {
            // If any range is out of bounds, the result is empty for all ranges; for example, on a
            // 6-character text, range (2,3) passes because 2+3=5, but (4,3) fails because 4+3=7 >
            // 6.
            if (string.IsNullOrEmpty(text) || substringRanges == null || substringRanges.Count == 0 || substringRanges.Any(s => s.First + s.Length > text.Length || s.First < 0 || s.Length < 0))
                return new Rectangle[] { };

            // This changes the caller's StringFormat, and the ranges stay set after the method
            // returns. GDI+ accepts at most 32 ranges here.
            stringFormat.SetMeasurableCharacterRanges(substringRanges.ToArray());
            Region[] regions = graphics.MeasureCharacterRanges(text, font, bounds, stringFormat);
            Rectangle[] rects;
            using (Matrix matrix = new Matrix())
            {
                // One range can give several rectangles, for example one per wrapped line.
                // Truncate drops fractions, so 10.7 becomes 10.
                rects = regions.SelectMany(x => x.GetRegionScans(matrix)).Select(r => Rectangle.Truncate(r)).ToArray();
            }
            // The regions come from GDI+ and are released here; only the plain rectangles are
            // returned.
            regions.ToList().ForEach(r => r.Dispose());
            return rects;
        }
    }
}
