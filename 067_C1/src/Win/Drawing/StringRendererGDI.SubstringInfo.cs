/*
 * Carries everything needed to lay out one text and measure one highlighted range in it: the
 * validated text, per-character widths, font metrics, layout flags, draw and clip bounds, and the
 * range itself. MeasureSubstring creates one per range, passing the same text, widths array and
 * FontInfo to each.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.Drawing
{
    public partial class StringRendererGDI
    {
        private class SubstringInfo
        {
            #region ctor

            public SubstringInfo(string text, TextFormatFlags textFormatFlags, Rectangle drawBounds, Rectangle clipedBounds, int[] widths, FontInfo fontInfo, bool isMultiline, bool isTrimming, bool isCliped, CharacterRange range)
            {
                Text = text;
                TextFormatFlags = textFormatFlags;
                DrawBounds = drawBounds;
                ClipedBounds = clipedBounds;
                Widths = widths;
                FontInfo = fontInfo;
                IsMultiline = isMultiline;
                IsTrimming = isTrimming;
                IsCliped = isCliped;
                ContainsStartIndex = range.First;
                MatchedTextLength = range.Length;
            }

            #endregion ctor
            #region Public properties

            public string Text { get; }

            public TextFormatFlags TextFormatFlags { get; }

            /// <summary>
            /// Settable because MeasureSubstringByLines shifts it down for centre or bottom
            /// alignment.
            /// </summary>
            public Rectangle DrawBounds { get; set; }

            public Rectangle ClipedBounds { get; }

            public int[] Widths { get; }

            public bool IsMultiline { get; }

            public bool IsTrimming { get; }

            /// <summary>
            /// Settable because MeasureSubstringByLines also sets it when the lines are taller than
            /// the draw bounds.
            /// </summary>
            public bool IsCliped { get; set; }

            public int ContainsStartIndex { get; }

            public int MatchedTextLength { get; }

            public FontInfo FontInfo { get; }

            #endregion Public properties
        }
    }
}
