/*
 * Computes the pixel rectangles that character ranges of a string occupy when the text is laid out
 * in a rectangle under TextFormatFlags, and can fill them with a highlight color before drawing
 * the text with TextRenderer.DrawText. MeasureSubstring builds a FontMetrics, selects its font
 * into a device context and reads the per-character widths of the text once. For each range, a
 * SubstringLayout feeds a LineCollection, whose LineWrapper breaks the text into TextLine objects
 * with optional ellipsis trimming. GetSubstringBounds then aligns each line and intersects its
 * shown segments with the range. The font stays selected while lines are built, because ellipsis
 * widths are measured through that context.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using C1.Util.Win;
using System.Windows.Forms;

namespace C1.Win.Drawing
{
    /// <summary>
    /// Measures and highlights substrings of text rendered with GDI.
    /// </summary>
    public class StringRendererGDI : StringRendererBase
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="StringRendererGDI"/> class.
        /// </summary>
        public StringRendererGDI()
            : base()
        {

        }
        #endregion

        #region Constants

        /// <summary>
        /// Maximum number of characters in the string.
        /// </summary>
        private const int s_maxStringLength = 10000;

        /// <summary>
        /// Maximum width of the clip rectangle.
        /// </summary>
        private const int s_maxClipWidth = 10000;

        /// <summary>
        /// Sample string measured with Graphics.MeasureString only when the GDI text metrics report
        /// a first character above the last one; its width divided by its character count gives the
        /// fallback average character width.
        /// </summary>
        private const string s_sizeTestString = "ABCDEFGWabcdefgw1234567890";

        private const char NL = '\n';

        private const char CR = '\r';
        #endregion

        #region General

        /// <summary>
        /// Converts this <see cref="StringFormat"/> object to TextFormatFlags enumeration.
        /// </summary>
        /// <param name="stringFormat">StringFormat object.</param>
        /// <param name="rightToLeft">Text lines are drawn with right-to-left text direction or not.</param>
        /// <returns>TextFormatFlags enumeration that corresponds to this StringFormat object.</returns>
        public static TextFormatFlags GetTextFormatFlags(StringFormat stringFormat,  bool rightToLeft = false)
        {
            // Every result starts with NoPrefix, so an ampersand is not turned into a mnemonic,
            // plus TextBoxControl and PreserveGraphicsClipping; the switches below only add bits
            // to this set.
            TextFormatFlags textFormatFlags = TextFormatFlags.NoPrefix | TextFormatFlags.TextBoxControl | TextFormatFlags.PreserveGraphicsClipping;

            // Only the three ellipsis trimming modes map to flags; StringTrimming.None, Character
            // and Word add nothing here.
            switch (stringFormat.Trimming)
            {
                case StringTrimming.EllipsisCharacter:
                    textFormatFlags |= TextFormatFlags.EndEllipsis;
                    break;
                case StringTrimming.EllipsisWord:
                    textFormatFlags |= TextFormatFlags.WordEllipsis;
                    break;
                case StringTrimming.EllipsisPath:
                    textFormatFlags |= TextFormatFlags.PathEllipsis;
                    break;
            }

            // Wrapping is turned off whenever the NoWrap flag is set, alone or together with
            // other bits; otherwise WordBreak is added.
            if ((stringFormat.FormatFlags & StringFormatFlags.NoWrap) == 0)
                textFormatFlags |= TextFormatFlags.WordBreak;

            // StringFormat direction flags are not read; only the caller's argument sets this bit.
            if (rightToLeft)
                textFormatFlags |= TextFormatFlags.RightToLeft;

            // Vertical placement: Near adds TextFormatFlags.Default, which is zero, so the text
            // stays at the top; Center and Far map to VerticalCenter and Bottom.
            switch (stringFormat.LineAlignment)
            {
                case StringAlignment.Near:
                    textFormatFlags |= TextFormatFlags.Default;
                    break;
                case StringAlignment.Center:
                    textFormatFlags |= TextFormatFlags.VerticalCenter;
                    break;
                case StringAlignment.Far:
                    textFormatFlags |= TextFormatFlags.Bottom;
                    break;
            }

            // Horizontal placement follows the same pattern: Near leaves the zero Default (left),
            // Center maps to HorizontalCenter and Far to Right.
            switch (stringFormat.Alignment)
            {
                case StringAlignment.Near:
                    textFormatFlags |= TextFormatFlags.Default;
                    break;
                case StringAlignment.Center:
                    textFormatFlags |= TextFormatFlags.HorizontalCenter;
                    break;
                case StringAlignment.Far:
                    textFormatFlags |= TextFormatFlags.Right;
                    break;
            }

            return textFormatFlags;
        }

        #endregion

        #region Highlighting

        /// <summary>
        /// Draws a substring with a specified highlight color.
        /// </summary>
        /// <param name="graphics"><see cref="Graphics"/> instance used for text rendering.</param>
        /// <param name="font"><see cref="Font"/> used for text rendering.</param>
        /// <param name="textFormatFlags">Formatting options for text.</param>
        /// <param name="foreColor">Foreground color.</param>
        /// <param name="bounds"><see cref="Rectangle"/> that specifies the size and location of the text area.</param>
        /// <param name="text">String to draw.</param>
        /// <param name="highlightColor">Highlight color.</param>
        /// <param name="substring">Substring to highlight.</param>
        /// <param name="substringStartIndex">Zero-based starting character position of a range that should be highlighted in the text.</param>
        public static void HighlightSubstring(Graphics graphics, Font font, TextFormatFlags textFormatFlags, Color foreColor, Rectangle bounds, string text, Color highlightColor, string substring, int substringStartIndex)
        {
            // A null or empty substring is not rejected here; it becomes a zero-length range at
            // substringStartIndex, so the text is still drawn.
            int substringLength = string.IsNullOrEmpty(substring) ? 0 : substring.Length;
            HighlightSubstring(graphics, font, textFormatFlags, foreColor, bounds, text, highlightColor, new List<CharacterRange>() { new CharacterRange(substringStartIndex, substringLength)});
        }

        /// <summary>
        /// Draws substrings with a specified highlight color.
        /// </summary>
        /// <param name="graphics"><see cref="Graphics"/> instance used for text rendering.</param>
        /// <param name="font"><see cref="Font"/> used for text rendering.</param>
        /// <param name="textFormatFlags">Formatting options for text.</param>
        /// <param name="foreColor">Foreground color.</param>
        /// <param name="bounds"><see cref="Rectangle"/> that specifies the size and location of the text area.</param>
        /// <param name="text">String to draw.</param>
        /// <param name="highlightColor">Highlight color.</param>
        /// <param name="substringRanges">Substring ranges to highlight.</param>
        public static void HighlightSubstring(Graphics graphics, Font font, TextFormatFlags textFormatFlags, Color foreColor, Rectangle bounds, string text, Color highlightColor, IList<CharacterRange> substringRanges)
        {
            // Nothing is filled or drawn for null or empty text, whatever the ranges are.
            if (string.IsNullOrEmpty(text))
                return;

            // Color.Empty turns highlighting off: the measuring is skipped and only the text is
            // drawn.
            if (!highlightColor.IsEmpty)
            {
                // Rectangles are filled before DrawText so the text ends up on top of the
                // highlight; an invalid range makes MeasureSubstring return no rectangles, which
                // leaves plain text.
                Rectangle[] highlightRects = MeasureSubstring(graphics, font, textFormatFlags, bounds, text, substringRanges);
                if (highlightRects.Length > 0)
                {
                    using (SolidBrush highlightBrush = new SolidBrush(highlightColor))
                    {
                        // Each line a range spans gives its own rectangle, and a path-ellipsis
                        // line can give two, one for its head and one for its tail.
                        foreach (Rectangle highlightRect in highlightRects)
                        {
                            graphics.FillRectangle(highlightBrush, highlightRect);
                        }
                    }
                }
            }

            // The text is drawn with the caller's flags and bounds as given; the left and right
            // padding used while measuring is not applied to this call.
            TextRenderer.DrawText(graphics, text, font, bounds, foreColor, textFormatFlags);
        }

        /// <summary>
        /// Retrieves bounds of a substring.
        /// </summary>
        /// <param name="graphics"><see cref="Graphics"/> instance used for text rendering.</param>
        /// <param name="font"><see cref="Font"/> used for text rendering.</param>
        /// <param name="textFormatFlags">Formatting options for text.</param>
        /// <param name="bounds"><see cref="Rectangle"/> that specifies the size and location of the text area.</param>
        /// <param name="text">String to draw.</param>
        /// <param name="substring">Substring.</param>
        /// <param name="substringStartIndex">Zero-based starting character position of a range that should be highlighted in the text.</param>
        /// <returns>Array of <see cref="Rectangle"/> structures.</returns>
        public static Rectangle[] MeasureSubstring(Graphics graphics, Font font, TextFormatFlags textFormatFlags, Rectangle bounds, string text, string substring, int substringStartIndex)
        {
            // Unlike the highlight overload, an empty substring returns an empty array at once
            // instead of becoming a zero-length range.
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(substring))
                return new Rectangle[0];

            return MeasureSubstring(graphics, font, textFormatFlags, bounds, text, new List<CharacterRange>() { new CharacterRange(substringStartIndex, substring.Length) });
        }

        /// <summary>
        /// Retrieves the bounds of several substring.
        /// </summary>
        /// <param name="graphics"><see cref="Graphics"/> instance used for text rendering.</param>
        /// <param name="font"><see cref="Font"/> used for text rendering.</param>
        /// <param name="textFormatFlags">Formatting options for text.</param>
        /// <param name="bounds"><see cref="Rectangle"/> that specifies the size and location of the text area.</param>
        /// <param name="text">String to draw.</param>
        /// <param name="substringStartIndex">Zero-based starting character position of a range that should be highlighted in the text.</param>
        /// <param name="substringLength">The length of the string.</param>
        /// <returns>Array of <see cref="Rectangle"/> structures.</returns>
        public static Rectangle[] MeasureSubstring(Graphics graphics, Font font, TextFormatFlags textFormatFlags, Rectangle bounds, string text, int substringStartIndex, int substringLength)
        {
            // Start and length are passed through unchecked; the list overload rejects negative or
            // out-of-text values by returning an empty array.
            return MeasureSubstring(graphics, font, textFormatFlags, bounds, text, new List<CharacterRange>() { new CharacterRange(substringStartIndex, substringLength) });
        }

        /// <summary>
        /// Retrieves the bounds of several substring.
        /// </summary>
        /// <param name="graphics"><see cref="Graphics"/> instance used for text rendering.</param>
        /// <param name="font"><see cref="Font"/> used for text rendering.</param>
        /// <param name="textFormatFlags">Formatting options for text.</param>
        /// <param name="bounds"><see cref="Rectangle"/> that specifies the size and location of the text area.</param>
        /// <param name="text">String to draw.</param>
        /// <param name="substringRanges">Substring ranges.</param>
        /// <returns>Array of <see cref="Rectangle"/> structures.</returns>
        public static Rectangle[] MeasureSubstring(Graphics graphics, Font font, TextFormatFlags textFormatFlags, Rectangle bounds, string text, IList<CharacterRange> substringRanges)
        {
            // One bad range rejects the whole call: if any range has a negative start or length,
            // or ends past the text, no rectangles are returned for any range. Example: text
            // "Hello" (length 5) with ranges (0,2) and (3,3) gives an empty array, since 3 + 3 = 6
            // exceeds 5.
            if (string.IsNullOrEmpty(text) || substringRanges == null || substringRanges.Count == 0 || substringRanges.Any(s => s.First + s.Length > text.Length || s.First < 0 || s.Length < 0))
                return new Rectangle[0];

            // The FontMetrics owns the GDI font handles; the using block deletes them after the
            // font has been deselected below.
            using (FontMetrics ks = new FontMetrics(graphics, font))
            {
                //  prepare workspace
                Rectangle api = new Rectangle(bounds.X + ks.LeftPadding, bounds.Y, bounds.Width - ks.LeftPadding - ks.RightPadding, bounds.Height);
                // The clip bounds of the Graphics are converted with Rectangle.Ceiling. They are
                // narrowed to the text bounds only when the two overlap; otherwise the full clip
                // rectangle is kept. This later limits the left and right edges of each rectangle,
                // not the layout itself.
                Rectangle maxClipBounds = Rectangle.Ceiling(graphics.ClipBounds);
                if (maxClipBounds.IntersectsWith(bounds))
                    maxClipBounds.Intersect(bounds);

                // Word breaking depends only on the WordBreak bit, which GetTextFormatFlags sets
                // unless NoWrap is present.
                bool isWordBreak = textFormatFlags.HasFlag(TextFormatFlags.WordBreak);
                // Layout works on at most s_maxStringLength (10000) characters; longer text is cut
                // to its first 10000 characters.
                string text_prepared = PrepareText(text, isWordBreak);

                // The view rectangle defaults to the padded layout rectangle and is replaced by
                // the clip rectangle whenever that one is non-empty. The layout rectangle is the
                // bounds narrowed by LeftPadding and RightPadding: with a line height of 18 these
                // are 3 and 5, so bounds at X 10 with width 100 become X 13 with width 92.
                Rectangle clipBounds = api;
                bool hasAdditionalClip = false;
                if (!maxClipBounds.IsEmpty)
                {
                    hasAdditionalClip = true;
                    clipBounds = maxClipBounds;
                }

                // need for GetTextExtentExPointWidths
                // but it is faster to do it here then in a constructor of LineCollection
                // because we create several objects of LineCollection
                IntPtr hdc = StringRendererBase.PrepareHdc(graphics);
                // The measuring calls read the font currently selected in the device context, so
                // the metrics font is selected first and the previous object is kept to restore
                // it.
                IntPtr fnt_default = Win32.SelectObject(hdc, ks.FontHandle);

                // Widths of every character of the prepared text, taken once with the font
                // selected and shared by all ranges; they are indexed by character position and
                // become each layout's CharWidths.
                int[] textWidths = GetTextExtentWidths(graphics, hdc, text_prepared);

                // Any of the three ellipsis modes counts here; layout treats them alike for line
                // admission and vertical alignment and tells them apart only when trimming a line.
                bool flagEllipse = textFormatFlags.HasFlag(TextFormatFlags.EndEllipsis)
                              || textFormatFlags.HasFlag(TextFormatFlags.PathEllipsis)
                              || textFormatFlags.HasFlag(TextFormatFlags.WordEllipsis);
                // The flag is true when the clip rectangle was non-empty, when NoClipping is
                // absent, or when the text neither wraps nor uses an ellipsis; it becomes the
                // initial WasTruncated of every layout.
                hasAdditionalClip |= !textFormatFlags.HasFlag(TextFormatFlags.NoClipping) || (!isWordBreak && !flagEllipse);

                List<Rectangle> bounds_processed = new List<Rectangle>();
                // Each range gets its own SubstringLayout and LineCollection, so wrapping runs
                // once per range. A fresh layout is needed because GetSubstringBounds overwrites
                // LayoutBounds with the vertically aligned rectangle, which would otherwise be
                // shifted again for the next range.
                foreach (CharacterRange substringRange in substringRanges)
                {
                    SubstringLayout renderData = new SubstringLayout(text_prepared, textFormatFlags, api, clipBounds, textWidths, ks, isWordBreak, flagEllipse, hasAdditionalClip, substringRange);
                    List<Rectangle> subBounds = GetSubstringBounds(new LineCollection(graphics, hdc, renderData), renderData);
                    if (subBounds.Count > 0)
                        bounds_processed.AddRange(subBounds);
                }

                // The original font goes back into the device context before the context is
                // released, and before the using block deletes the font handle, since a GDI object
                // should not be deleted while it is selected.
                Win32.SelectObject(hdc, fnt_default);
                StringRendererBase.ReleaseHdc(graphics, hdc);

                return bounds_processed.ToArray();
            }
        }

        #endregion

        #region Private api

        /// <summary>
        /// With a zero hdc the method gets its own device context from the Graphics and releases it
        /// afterward. With a non-zero hdc it uses the caller's context as is, whose selected font
        /// decides the widths, and leaves it open.
        /// </summary>
        internal static int[] GetTextExtentWidths(Graphics graphics, IntPtr hdc, string text)
        {
            IntPtr originalHdc = hdc;
            if (originalHdc == IntPtr.Zero)
                hdc = StringRendererBase.PrepareHdc(graphics);

            int[] result = Win32.GetTextExtentExPointWidths(hdc, text);

            if (originalHdc == IntPtr.Zero)
                StringRendererBase.ReleaseHdc(graphics, hdc);

            return result;
        }

        /// <summary>
        /// Lines are stacked from the aligned top, one LineHeight apart. Each line can give up to
        /// two rectangles: one for its head segment, which starts at Offset and spans StartIndex
        /// characters, and one for its tail segment after the ellipsis, which starts at
        /// TrailingStart and spans Length characters.
        /// </summary>
        private static List<Rectangle> GetSubstringBounds(LineCollection lines, SubstringLayout layout)
        {
            List<Rectangle> list = new List<Rectangle>();

            // if some text is rendered..
            if (layout.Text.Length != 0)
            {
                // check if the textbound is smaller than height of text line.
                layout.WasTruncated |= layout.LayoutBounds.Height < layout.Metrics.LineHeight * lines.LineCount;

                // align the text according the sizes of workspace and text.
                layout.LayoutBounds = AlignVertically(layout.LayoutBounds, layout.Metrics.LineHeight * lines.LineCount, layout.FormatFlags, layout.HasEllipsis);

                for (int i = 0; i < lines.LineCount; i++)
                {
                    TextLine renderData = lines[i];
                    Rectangle lineBounds = new Rectangle(layout.LayoutBounds.X, layout.LayoutBounds.Y + (i * layout.Metrics.LineHeight), layout.LayoutBounds.Width, layout.Metrics.LineHeight);
                    List<Rectangle> lineRects = new List<Rectangle>();

                    // Horizontal alignment uses the line's TotalWidth, which includes the ellipsis
                    // and the tail, so the whole visible line is centered or right-aligned as one
                    // block.
                    lineBounds = AlignHorizontally(lineBounds, renderData, layout.FormatFlags);

                    // Head segment: Offset is the index of the line's first character, and
                    // StartIndex holds how many head characters are shown.
                    Rectangle rect = GetRangeBounds(renderData.Offset, renderData.StartIndex, lineBounds.X, lineBounds.Y, layout);
                    if (!rect.IsEmpty)
                        lineRects.Add(rect);

                    // skip the ellipsis
                    if (renderData.HasEllipsis)
                    {
                        // Adding the ellipsis width moves the tail segment to the right of the
                        // ellipsis; the head rectangle is already computed and is not affected.
                        lineBounds.X += renderData.EllipsisWidth;
                    }

                    // measure the second part
                    if (renderData.Length > 0)
                    {
                        // Length is non-zero only after path-ellipsis trimming; the tail starts
                        // after the head's TextWidth plus the ellipsis width added above.
                        Rectangle rect2 = GetRangeBounds(renderData.TrailingStart, renderData.Length, lineBounds.X + renderData.TextWidth, lineBounds.Y, layout);
                        if (!rect2.IsEmpty)
                            lineRects.Add(rect2);
                    }

                    if (lineRects.Count > 0)
                        list.AddRange(lineRects);
                }
            }

            return list;
        }

        /// <summary>
        /// Returns Rectangle.Empty when the segment and the range do not meet. Example: segment
        /// start 2, count 10 at x 0, range start 5, length 3: the first three characters are
        /// skipped and x advances by their width, leaving start 5 and count 7; the visible count is
        /// min(7, 8 - 5) = 3.
        /// </summary>
        private static Rectangle GetRangeBounds(int start, int count, int x, int y, SubstringLayout layout)
        {
            Rectangle rect = Rectangle.Empty;

            if (RangesIntersect(start, count, layout.RangeStart, layout.RangeLength))
            {
                if (start < layout.RangeStart)
                {
                    SkipChars(ref start, ref count, ref x, layout.RangeStart - start, layout);
                }

                int rangeEnd = layout.RangeStart + layout.RangeLength;
                // The visible count stops at whichever ends first, the segment or the range; when
                // the range starts before the segment, nothing is skipped and the rectangle begins
                // at the segment's x.
                int visibleCount = count < (rangeEnd - start) ? count : (rangeEnd - start);

                rect = GetClippedBounds(start, x, y, visibleCount, layout);
            }

            return rect;
        }

        /// <summary>
        /// Only horizontal clipping against ViewBounds is applied; the top and the one-line height
        /// stay. Example: x 10 with width 50 and a view right edge of 40 gives width 30; x 5 with
        /// width 20 and a view left edge of 12 moves x to 12 and width to 13. The left adjustment
        /// runs only when the right edge is not reached.
        /// </summary>
        private static Rectangle GetClippedBounds(int start, int x, int y, int count, SubstringLayout layout)
        {
            Rectangle rect = new Rectangle(x, y, GetRangeWidth(start, count, layout), layout.Metrics.LineHeight);

            if (!layout.ViewBounds.IsEmpty)
            {
                if (rect.Right >= layout.ViewBounds.Right)
                {
                    // Math.Max keeps the width from going negative when the rectangle starts
                    // beyond the view's right edge.
                    rect.Width = Math.Max(0, layout.ViewBounds.Right - rect.X);
                }
                // should we compensate the start (if x was less than ViewBounds.X)
                else if (!layout.ViewBounds.IsEmpty)
                {
                    if (rect.Left <= layout.ViewBounds.Left)
                    {
                        rect.Width -= Math.Max(0, layout.ViewBounds.Left - rect.X);
                        rect.X = layout.ViewBounds.Left;
                    }
                }
            }

            return rect;
        }

        /// <summary>
        /// Alignment applies only when the text fits or no ellipsis mode is set; overflowing
        /// ellipsis text stays at the top. Math.Max keeps Y from moving above the layout top.
        /// Example: height 100 and text height 40: center adds 30 and bottom adds 60; with text
        /// height 140 and no ellipsis, both offsets are negative and Y is unchanged.
        /// </summary>
        private static Rectangle AlignVertically(Rectangle bounds, int textHeight, TextFormatFlags flags, bool hasEllipsis)
        {
            if (bounds.Height >= textHeight || !hasEllipsis)
            {
                if (bounds.Height != textHeight)
                {
                    if (flags.HasFlag(TextFormatFlags.VerticalCenter))
                    {
                        bounds.Y = Math.Max(bounds.Y, bounds.Y + ((bounds.Height - textHeight) / 2));
                    }
                    else if (flags.HasFlag(TextFormatFlags.Bottom))
                    {
                        bounds.Y = Math.Max(bounds.Y, bounds.Y + bounds.Height - textHeight);
                    }
                }
            }

            return bounds;
        }

        /// <summary>
        /// Left alignment, with neither HorizontalCenter nor Right set, leaves X unchanged.
        /// Example: width 92 and TotalWidth 60 shift X by 16 when centered and by 32 when
        /// right-aligned; a line wider than the bounds gets a negative shift. Integer division
        /// drops an odd pixel when centering.
        /// </summary>
        private static Rectangle AlignHorizontally(Rectangle bounds, TextLine line, TextFormatFlags flags)
        {
            if (flags.HasFlag(TextFormatFlags.HorizontalCenter))
            {
                int k = line.TotalWidth;

                bounds.X += ((bounds.Width - k) / 2);
            }
            else if (flags.HasFlag(TextFormatFlags.Right))
            {
                int k = line.TotalWidth;

                bounds.X += (bounds.Width - k);
            }

            return bounds;
        }

        /// <summary>
        /// Moves the segment start forward by skip characters, shrinks count by the same amount and
        /// advances x by their measured width, so the rectangle begins at the first character of
        /// the range.
        /// </summary>
        private static void SkipChars(ref int start, ref int count, ref int x, int skip, SubstringLayout layout)
        {
            x += GetRangeWidth(start, skip, layout);
            start += skip;
            count -= skip;
        }

        /// <summary>
        /// Width of count characters from start: the sum of their per-character widths plus the
        /// font table entry of the last character only. Example: widths 7, 8 and 6 with a table
        /// entry of 1 for the third character give 22. A count of zero returns 0 before any index
        /// is read; start + count must not exceed the width array's length.
        /// </summary>
        private static int GetRangeWidth(int start, int count, SubstringLayout layout)
        {
            if (count == 0)
                return 0;

            int result = 0;
            for (int i = 0; i < count; i++)
            {
                result += layout.CharWidths[start + i];
            }

            return result + GetCharAdvance(start + count - 1, layout.Text, layout.Metrics.CharWidths, layout.Metrics.FirstChar);
        }

        private static int GetCharAdvance(int index, string text, int[] fontCharWidths, char firstChar)
        {
            return GetFontCharAdvance(text[index], fontCharWidths, firstChar);
        }

        /// <summary>
        /// The table starts at the font's first character, so the index is the character code minus
        /// firstChar. Example: firstChar 32 and 'A' (65) read entry 33. A null table, a character
        /// below firstChar, or one past the table's end (the table stops at MaxChar) gives 0.
        /// </summary>
        private static int GetFontCharAdvance(char ch, int[] fontCharWidths, char firstChar)
        {
            if (fontCharWidths == null)
                return 0;
            if (ch < firstChar)
                return 0;

            int k = ch - firstChar;
            if (fontCharWidths.Length <= k)
                return 0;

            return fontCharWidths[k];
        }

        /// <summary>
        /// True when the spans overlap, when one lies inside the other, or when they only touch,
        /// with one ending where the other starts; a touching case can leave a visible count of
        /// zero in GetRangeBounds.
        /// </summary>
        private static bool RangesIntersect(int start, int count, int rangeStart, int rangeCount)
        {
            int end = start + count;
            int rangeEnd = rangeStart + rangeCount;
            if ((start <= rangeStart && end >= rangeStart) || (end >= rangeEnd && start <= rangeEnd))
                return true;
            return start >= rangeStart && end <= rangeEnd;
        }

        /// <summary>
        /// Null becomes an empty string, and anything longer than s_maxStringLength is cut to its
        /// first 10000 characters; both branches do the same, so wordBreak does not change the
        /// result.
        /// </summary>
        private static string PrepareText(string text, bool wordBreak)
        {
            if (text == null)
                return string.Empty;

            if (wordBreak)
            {
                if (text.Length > s_maxStringLength)
                {
                    text = text.Substring(0, s_maxStringLength);
                }
            }
            else if (text.Length > s_maxStringLength)
            {
                text = text.Substring(0, s_maxStringLength);
            }

            return text;
        }
        #endregion

        #region Internal class

        /// <summary>
        /// Owns a GDI font created from the .NET Font, plus an underlined variant when the font is
        /// not already underlined, and caches metrics read through a device context. Dispose
        /// deletes both handles, so an instance must outlive every use of FontHandle in a device
        /// context.
        /// </summary>
        private class FontMetrics : IDisposable
        {
            private FontStyle style;
            private IntPtr fontHandle;
            private bool isUnderlined;
            private IntPtr underlineFontHandle;
            private char firstChar;
            private char lastChar;
            /// <summary>
            /// Horizontal insets for the layout rectangle, derived from LineHeight at the end of
            /// LoadMetrics.
            /// </summary>
            private int leftPadding;
            private int rightPadding;
            /// <summary>
            /// Text metrics height in pixels, or Font.Height in the fallback path.
            /// </summary>
            private int lineHeight;
            /// <summary>
            /// Last character covered by charWidths, at most 1024 past FirstChar.
            /// </summary>
            private char maxChar;
            private int averageCharWidth;
            /// <summary>
            /// Per-character table from FirstChar up to MaxChar, filled through the device context;
            /// empty when the metrics are unusable.
            /// </summary>
            private int[] charWidths;

            public FontMetrics(Graphics graphics, Font font)
            {
                // save the style
                this.Style = font.Style;

                // create HFONT
                this.FontHandle = CreateFontHandle(graphics, font);

                //set underline
                this.IsUnderlined = font.Underline;
                // The underlined handle is made only for fonts without underline; for an
                // underlined font UnderlineFontHandle stays zero and Dispose skips it. The
                // temporary Font can be disposed right away because the HFONT is built from a
                // copied LOGFONT.
                if (!this.IsUnderlined)
                {
                    using (Font font2 = new Font(font, this.Style | FontStyle.Underline))
                    {
                        this.UnderlineFontHandle = CreateFontHandle(graphics, font2);
                    }
                }

                // Metrics are read last because LoadMetrics selects FontHandle, which must already
                // exist, into a device context.
                LoadMetrics(this, font, graphics);
            }

            public FontStyle Style
            {
                get { return this.style; }
                private set { this.style = value; }
            }

            public IntPtr FontHandle
            {
                get { return this.fontHandle; }
                private set { this.fontHandle = value; }
            }

            public bool IsUnderlined
            {
                get { return this.isUnderlined; }
                private set { this.isUnderlined = value; }
            }

            public IntPtr UnderlineFontHandle
            {
                get { return this.underlineFontHandle; }
                private set { this.underlineFontHandle = value; }
            }

            public char FirstChar
            {
                get { return this.firstChar; }
                private set { this.firstChar = value; }
            }

            public char LastChar
            {
                get { return this.lastChar; }
                private set { this.lastChar = value; }
            }

            public int LeftPadding
            {
                get { return this.leftPadding; }
                private set { this.leftPadding = value; }
            }

            public int RightPadding
            {
                get { return this.rightPadding; }
                private set { this.rightPadding = value; }
            }

            public int LineHeight
            {
                get { return this.lineHeight; }
                private set { this.lineHeight = value; }
            }

            public char MaxChar
            {
                get { return this.maxChar; }
                private set { this.maxChar = value; }
            }

            public int AverageCharWidth
            {
                get { return this.averageCharWidth; }
                private set { this.averageCharWidth = value; }
            }

            public int[] CharWidths
            {
                get { return this.charWidths; }
                private set { this.charWidths = value; }
            }

            public void Dispose()
            {
                if (this.FontHandle != IntPtr.Zero)
                    Win32.DeleteObject(this.FontHandle);

                if (this.UnderlineFontHandle != IntPtr.Zero)
                    Win32.DeleteObject(this.UnderlineFontHandle);
            }

            /// <summary>
            /// Reads the font's text metrics through a device context. When they report a first
            /// character above the last, they are treated as unusable and managed values are used
            /// instead: line height from Font.Height, average width from MeasureString, and an
            /// empty width table. Padding is then derived from the line height in either case.
            /// </summary>
            private static void LoadMetrics(FontMetrics metrics, Font font, Graphics graphics)
            {
                IntPtr hdc = StringRendererBase.PrepareHdc(graphics);
                IntPtr oldfont = Win32.SelectObject(hdc, metrics.FontHandle);

                Win32.TEXTMETRIC tm = Win32.GetTextMetrics(hdc);
                metrics.FirstChar = tm.tmFirstChar;
                metrics.LastChar = tm.tmLastChar;

                // areCharsWrong marks metrics whose first character exceeds the last; in that case
                // no width table is requested.
                bool areCharsWrong = metrics.FirstChar > metrics.LastChar;

                if (!areCharsWrong)
                {
                    metrics.LineHeight = tm.tmHeight;
                    // The per-character table is capped at 1025 characters from FirstChar.
                    // Example: FirstChar 32 and LastChar 65533 give MaxChar 1056.
                    metrics.MaxChar = metrics.FirstChar + 1024 < metrics.LastChar ? (char)(metrics.FirstChar + 1024) : metrics.LastChar;

                    metrics.AverageCharWidth = tm.tmAveCharWidth;
                    metrics.CharWidths = Win32.GetCharABCWidths(hdc, metrics.FirstChar, metrics.MaxChar);
                }

                // The previous font is restored and the context released before the fallback,
                // which measures through the managed Graphics instead.
                Win32.SelectObject(hdc, oldfont);
                StringRendererBase.ReleaseHdc(graphics, hdc);

                if (areCharsWrong)
                {
                    // With both bounds zero, MaxChar becomes zero too, and the empty CharWidths
                    // table makes every font table lookup return 0.
                    metrics.FirstChar = '\0';
                    metrics.LastChar = '\0';

                    metrics.LineHeight = font.Height;
                    font.FontFamily.GetCellAscent(font.Style);

                    metrics.MaxChar = metrics.FirstChar + 1024 < metrics.LastChar ? (char)(metrics.FirstChar + 1024) : metrics.LastChar;

                    SizeF length = graphics.MeasureString(StringRendererGDI.s_sizeTestString, font);
                    // Average width is the measured width of the sample string divided by its
                    // character count and truncated to an integer.
                    metrics.AverageCharWidth = (int)(length.Width / StringRendererGDI.s_sizeTestString.Length);
                    metrics.CharWidths = new int[0];
                }

                // Padding scales with line height h: left is ceil(h / 6) and right is ceil(1.5 * h
                // / 6). Example: h 18 gives 3 and 5; h 20 gives n of about 3.33, so left 4 and
                // right 5.
                double n = (double)metrics.LineHeight / 6.0;
                metrics.LeftPadding = (int)Math.Ceiling(n);
                metrics.RightPadding = (int)Math.Ceiling(1.5 * n);
            }

            /// <summary>
            /// Builds a GDI font from the LOGFONT that Font.ToLogFont fills for this Graphics; the
            /// caller owns the returned handle and must delete it, as FontMetrics.Dispose does.
            /// </summary>
            private static IntPtr CreateFontHandle(Graphics graphics, Font font)
            {
                Win32.LOGFONT logfont = new Win32.LOGFONT();
                font.ToLogFont(logfont, graphics);
                // For fonts not sized in points, the LOGFONT height is replaced by the negated,
                // truncated Size; a negative LOGFONT height asks GDI for that character height in
                // logical units. Example: a 12.5-pixel font gets lfHeight -12.
                if (font.Unit != GraphicsUnit.Point)
                    logfont.lfHeight = (int)-font.Size;

                return Win32.CreateFont(logfont.lfHeight, logfont.lfWidth, logfont.lfEscapement, logfont.lfOrientation,
                                        logfont.lfWeight, logfont.lfItalic, logfont.lfUnderline, logfont.lfStrikeOut,
                                        logfont.lfCharSet, logfont.lfOutPrecision, logfont.lfClipPrecision, logfont.lfQuality,
                                        logfont.lfPitchAndFamily, logfont.lfFaceName);
            }
        }

        /// <summary>
        /// Per-range bundle of the prepared text, flags, rectangles, shared width arrays and the
        /// range. Only LayoutBounds and WasTruncated can change after construction;
        /// GetSubstringBounds writes both, which is why MeasureSubstring builds a new instance for
        /// each range.
        /// </summary>
        private class SubstringLayout
        {
            #region Ctor

            public SubstringLayout(string text, TextFormatFlags formatFlags, Rectangle layoutBounds, Rectangle viewBounds, int[] charWidths, FontMetrics metrics, bool wordBreak, bool hasEllipsis, bool wasTruncated, CharacterRange range)
            {
                this.text = text;
                this.formatFlags = formatFlags;
                this.LayoutBounds = layoutBounds;
                // The view rectangle only trims rectangle edges in GetClippedBounds; it does not
                // affect line breaking.
                this.viewBounds = viewBounds;
                // The array reference is stored, so every range of one MeasureSubstring call
                // shares the same widths.
                this.charWidths = charWidths;
                this.metrics = metrics;
                this.wordBreak = wordBreak;
                this.hasEllipsis = hasEllipsis;
                this.WasTruncated = wasTruncated;

                // The CharacterRange is unpacked into a plain start and length, which
                // GetRangeBounds compares with line segments.
                this.rangeStart = range.First;
                this.rangeLength = range.Length;
            }

            #endregion

            #region Public members

            public string Text
            {
                get { return this.text; }
            }

            public TextFormatFlags FormatFlags
            {
                get { return this.formatFlags; }
            }

            public Rectangle LayoutBounds
            {
                get { return this.layoutBounds; }
                set { this.layoutBounds = value; }
            }



            public Rectangle ViewBounds
            {
                get { return this.viewBounds; }
            }

            public int[] CharWidths
            {
                get { return this.charWidths; }
            }

            public bool WordBreak
            {
                get { return this.wordBreak; }
            }

            public bool HasEllipsis
            {
                get { return this.hasEllipsis; }
            }

            public bool WasTruncated
            {
                get { return this.wasTruncated; }
                set { this.wasTruncated = value; }
            }

            public int RangeStart
            {
                get { return this.rangeStart; }
            }

            public int RangeLength
            {
                get { return this.rangeLength; }
            }

            public FontMetrics Metrics
            {
                get { return this.metrics; }
            }

            #endregion

            private readonly string text;

            private readonly TextFormatFlags formatFlags;

            /// <summary>
            /// Rewritten by GetSubstringBounds with the vertically aligned rectangle.
            /// </summary>
            private Rectangle layoutBounds;

            private readonly Rectangle viewBounds;

            private readonly int[] charWidths;

            private readonly bool wordBreak;

            private readonly bool hasEllipsis;

            /// <summary>
            /// Starts from MeasureSubstring's clip flag and is only raised afterwards, when the
            /// lines are taller than the layout.
            /// </summary>
            private bool wasTruncated;

            private readonly int rangeStart;

            private readonly int rangeLength;

            private readonly StringRendererGDI.FontMetrics metrics;

        }

        /// <summary>
        /// Stores all data needed for rendering after render target is known.
        /// </summary>
        private class LineCollection
        {
            #region Ctor
            //calc needed data about lines, lengths, etc
            internal LineCollection(Graphics graphics, IntPtr hdc, SubstringLayout renderData)
            {
                // The array starts with one slot and grows in AddLine; LineCount, not the array
                // length, tells how many lines exist. Wrapping runs inside the constructor, so the
                // collection is complete once built, and hdc must already have the font selected
                // because ellipsis text is measured through it.
                this.lines = new TextLine[1];
                this.graphics = graphics;
                this.hdc = hdc;
                this.layout = renderData;
                new LineWrapper().Wrap(this, renderData);
            }
            #endregion
            #region Public members

            public string Text
            {
                get { return this.layout.Text; }
            }

            public int[] CharWidths
            {
                get { return this.layout.CharWidths; }
            }

            public int[] FontCharWidths
            {
                get { return this.layout.Metrics.CharWidths; }
            }

            public int LineCount
            {
                get { return this.lineCount; }
                private set { this.lineCount = value; }
            }

            #endregion
            #region Impl
            /// <summary>
            /// Grows the array by three slots when it is full, copying the existing lines. Example:
            /// with one slot used, the second line makes an array of four.
            /// </summary>
            internal void AddLine(TextLine line)
            {
                if (this.LineCount >= this.lines.Length)
                {
                    TextLine[] array = new TextLine[this.lines.Length + 3];
                    Array.Copy(this.lines, array, this.lines.Length);
                    this.lines = array;
                }
                this.lines[this.LineCount++] = line;
            }

            /// <summary>
            /// Creates and stores a line for count characters from start: Offset gets the start
            /// index and StartIndex gets the count, so in TextLine StartIndex is a character count,
            /// not a position.
            /// </summary>
            internal void AddLineRange(int start, int count)
            {
                StringRendererGDI.TextLine renderData = this.CreateLine();
                renderData.Offset = start;
                renderData.StartIndex = count;
            }

            /// <summary>
            /// Indexes at or past LineCount return null instead of throwing; negative indexes still
            /// reach the array.
            /// </summary>
            [System.Runtime.CompilerServices.IndexerName("Line")]
            internal TextLine this[int index]
            {
                get
                {
                    if (index >= this.LineCount)
                        return null;
                    else
                        return this.lines[index];
                }
            }

            /// <summary>
            /// Font table entry for the character at index; TextLine adds it to each character's
            /// width.
            /// </summary>
            internal int GetCharAdvance(int index)
            {
                return StringRendererGDI.GetCharAdvance(index, this.layout.Text, this.layout.Metrics.CharWidths, this.layout.Metrics.FirstChar);
            }

            /// <summary>
            /// Measures through the stored device context, so it relies on the font still being
            /// selected there.
            /// </summary>
            internal int[] MeasureText(string text)
            {
                return GetTextExtentWidths(this.graphics, this.hdc, text);
            }

            internal int MeasureRangeWidth(int start, int count)
            {
                return StringRendererGDI.GetRangeWidth(start, count, layout);
            }

            /// <summary>
            /// Returns the character count of the word at start, not pixels; TextLine passes it on
            /// as a count to MeasureRange.
            /// </summary>
            internal int MeasureWordWidth(int start, int end)
            {
                return GetWordLength(this.layout.Text, start, end);
            }
            #endregion
            #region Implementation
            private StringRendererGDI.TextLine CreateLine()
            {
                StringRendererGDI.TextLine result = new StringRendererGDI.TextLine(this);
                this.AddLine(result);
                return result;
            }

            /// <summary>
            /// A whitespace character, '\n' included, is a word of length 1; otherwise the scan
            /// runs until whitespace, a newline or end. Example: "ab cd" from 0 gives 2, and from 2
            /// gives 1. start must be a valid index.
            /// </summary>
            private static int GetWordLength(string text, int start, int end)
            {
                int result;
                if (char.IsWhiteSpace(text[start]))
                {
                    result = 1;
                }
                else
                {
                    int i;
                    for (i = start + 1; i < end; i++)
                    {
                        if (char.IsWhiteSpace(text[i]) || IsNewLine(text[i]))
                            break;
                    }

                    result = i - start;
                }
                return result;
            }

            /// <summary>
            /// Only '\n' ends a line; '\r' is ordinary whitespace, which AddCurrentLine trims from
            /// line ends.
            /// </summary>
            private static bool IsNewLine(char ch)
            {
                return ch == '\n';
            }
            #endregion
            /// <summary>
            /// Fills one LineCollection from one SubstringLayout. position is the scan cursor,
            /// lineStart the index of the current line's first character, and lineTop the pixel top
            /// of the next line; these persist across helper calls within one Wrap, and the
            /// scanning paths reset position to 0 at their end.
            /// </summary>
            private class LineWrapper
            {
                #region Implementation
                /// <summary>
                /// Without WordBreak, text containing '\n' is split only at newlines and any other
                /// text becomes one line; with WordBreak, lines are also broken at word boundaries
                /// to fit the layout width.
                /// </summary>
                public void Wrap(StringRendererGDI.LineCollection lines, StringRendererGDI.SubstringLayout layout)
                {
                    this.lines = lines;
                    this.layout = layout;
                    if (!layout.WordBreak)
                    {
                        if (layout.Text.IndexOf('\n') > -1)
                        {
                            this.SplitLines();
                        }
                        else
                        {
                            this.AddSingleLine();
                        }
                    }
                    else
                    {
                        this.WrapWords();
                    }
                }

                private void WrapWords()
                {
                    while (true)
                    {
                        if (this.position >= this.layout.Text.Length || !this.CanAddLine(this.lineTop))
                            break;

                        // Consecutive '\n' characters each close a line, so blank lines become
                        // empty lines that still take height.
                        while (this.position < this.layout.Text.Length && StringRendererGDI.LineCollection.IsNewLine(this.layout.Text[this.position]))
                            this.AddCurrentLine();

                        if (this.position >= this.layout.Text.Length || !this.CanAddLine(this.lineTop))
                            break;

                        int i = this.layout.CharWidths[this.position];

                        // If one character alone is wider than the layout, wrapping stops and the
                        // remaining text produces no more lines.
                        if (i > this.layout.LayoutBounds.Width)
                            break;

                        int num = StringRendererGDI.LineCollection.GetWordLength(this.layout.Text, this.position, this.layout.Text.Length);
                        // Width is measured from the line start through the end of the candidate
                        // word, so spaces already on the line are included.
                        int num2 = StringRendererGDI.GetRangeWidth(this.lineStart, this.position - this.lineStart + num, this.layout);
                        if (num2 <= this.layout.LayoutBounds.Width)
                        {
                            this.position += num;
                        }
                        else if (this.position - this.lineStart > 0)
                        {
                            // The word does not fit but the line already has content: the line
                            // closes and the same word is tried again on the next line, since
                            // position is not advanced.
                            this.AddCurrentLine();
                        }
                        else
                        {
                            // A word wider than an empty line is split by characters: characters
                            // are added while the running width plus the next character and its
                            // table entry fits, then position moves past the ones that fit and the
                            // line closes. A one-character word that does not fit ends wrapping.
                            int num3 = this.layout.CharWidths[this.position];

                            for (int j = 1; j < num; j++)
                            {
                                int num4 = num3 + this.layout.CharWidths[this.position + j] + StringRendererGDI.GetCharAdvance(this.position + j, this.layout.Text, this.layout.Metrics.CharWidths, this.layout.Metrics.FirstChar);
                                if (num4 > this.layout.LayoutBounds.Width)
                                {
                                    this.position += j;
                                    break;
                                }
                                num3 += this.layout.CharWidths[this.position + j];
                            }
                            this.AddCurrentLine();
                            if (num == 1)
                                break;
                        }
                    }

                    // Characters after the last closed line form a final line.
                    if (this.position - this.lineStart > 0)
                        this.AddCurrentLine();

                    // When text is left over, because height ran out or a character was too wide,
                    // the last line is trimmed as the last line, which can add an ellipsis in an
                    // ellipsis mode. The test needs position to be before the last index, so one
                    // unconsumed character does not trigger it.
                    if (this.position < this.layout.Text.Length - 1 && this.lines.LineCount > 0)
                    {
                        this.lines[this.lines.LineCount - 1].TrimToWidth(this.layout.FormatFlags, this.layout.LayoutBounds.Width, true, this.layout.Text);
                    }

                    this.position = 0;
                }

                /// <summary>
                /// The whole text is one line; Trim shortens it and adds an ellipsis only in an
                /// ellipsis mode and only when the line is wider than the layout.
                /// </summary>
                private void AddSingleLine()
                {
                    this.lines.AddLineRange(0, this.layout.Text.Length);
                    this.lines[0].Trim(this.layout.FormatFlags, this.layout.LayoutBounds.Width);
                }

                /// <summary>
                /// Breaks only at '\n' while lines still fit in the height; characters beyond the
                /// last admitted line are not laid out. A '\r' before '\n' is scanned as part of
                /// the line but trimmed from its count by AddCurrentLine.
                /// </summary>
                private void SplitLines()
                {
                    int num = 0;

                    while (this.position < this.layout.Text.Length && this.CanAddLine(this.lineTop))
                    {
                        if (StringRendererGDI.LineCollection.IsNewLine(this.layout.Text[this.position]))
                        {
                            this.AddCurrentLine();
                            num = 0;
                        }
                        else
                        {
                            if (this.layout.Text[this.position] != '\r')
                                num++;
                            this.position++;
                        }
                    }

                    if (this.position - this.lineStart > 0)
                    {
                        this.AddCurrentLine();
                    }

                    this.layout.Text.TrimEnd('\r', '\n');
                    this.position = 0;
                }

                /// <summary>
                /// Without ellipsis or word break, a line is admitted only if its bottom lies
                /// strictly inside the height: with height 36 and line height 18 only the first
                /// line fits, since 18 + 18 = 36 is not less than 36. Otherwise a bottom equal to
                /// the height is allowed, and the first line is always admitted even when taller
                /// than the layout.
                /// </summary>
                private bool CanAddLine(int top)
                {
                    if (!this.layout.HasEllipsis && !this.layout.WordBreak)
                        return this.lineTop + this.layout.Metrics.LineHeight < this.layout.LayoutBounds.Height;

                    return this.lineTop + this.layout.Metrics.LineHeight <= this.layout.LayoutBounds.Height || this.lines.LineCount == 0;
                }

                /// <summary>
                /// Closes the line that runs from lineStart to position, then moves lineStart and
                /// lineTop on to the next line.
                /// </summary>
                private void AddCurrentLine()
                {
                    int num = this.position - this.lineStart;
                    // In an ellipsis mode, a line that ends inside a word is extended to that
                    // word's end, and position moves with it, so the split word is not continued
                    // on the next line.
                    if (num > 0 && this.layout.HasEllipsis)
                    {
                        int num2 = StringRendererGDI.LineCollection.GetWordLength(this.layout.Text, this.position - 1, this.layout.Text.Length);
                        if (num2 - 1 > 0)
                        {
                            num += num2 - 1;
                            this.position += num2 - 1;
                        }
                    }
                    if (num > 0)
                    {
                        // Trailing spaces, tabs and '\r' are dropped from the line's count, and
                        // leading ones of the next line are skipped by advancing position; '\n' is
                        // never trimmed here.
                        while (num > 0 && this.IsTrimmableSpace(this.lineStart + num - 1))
                            num--;

                        while (this.position < this.layout.Text.Length && this.IsTrimmableSpace(this.position))
                            this.position++;
                    }
                    // A single '\n' right after the line is consumed so it does not open an extra
                    // empty line; a further one is handled by WrapWords' newline loop or by
                    // SplitLines.
                    if (this.position < this.layout.Text.Length && StringRendererGDI.LineCollection.IsNewLine(this.layout.Text[this.position]))
                    {
                        this.position++;
                    }
                    this.lines.AddLineRange(this.lineStart, num);
                    // In ellipsis modes each closed line is trimmed to the layout width as soon as
                    // it is added.
                    if (this.layout.HasEllipsis)
                    {
                        this.lines[this.lines.LineCount - 1].Trim(this.layout.FormatFlags, this.layout.LayoutBounds.Width);
                    }
                    this.lineStart = this.position;
                    this.lineTop += this.layout.Metrics.LineHeight;
                }

                /// <summary>
                /// True for whitespace other than '\n', such as spaces, tabs and '\r'.
                /// </summary>
                private bool IsTrimmableSpace(int index)
                {
                    bool result;
                    if (!char.IsWhiteSpace(this.layout.Text[index]) || StringRendererGDI.LineCollection.IsNewLine(this.layout.Text[index]))
                    {
                        result = false;
                    }
                    else
                    {
                        result = true;
                    }
                    return result;
                }
                #endregion
                #region Internal member
                private int lineTop;
                private int position;
                private int lineStart;
                private StringRendererGDI.SubstringLayout layout;
                private StringRendererGDI.LineCollection lines;
                #endregion
            }
            #region Private member
            private readonly Graphics graphics;

            private readonly IntPtr hdc;

            private readonly StringRendererGDI.SubstringLayout layout;

            private StringRendererGDI.TextLine[] lines;

            private int lineCount;
            #endregion
        }

        /// <summary>
        /// One laid-out line: a head of StartIndex characters from Offset, an optional "..." and,
        /// after path-ellipsis trimming, a tail of Length characters from TrailingStart. Widths
        /// come from the owning LineCollection's layout, and the ellipsis is measured through its
        /// device context.
        /// </summary>
        private class TextLine
        {
            #region Private member
            private char[] trimChars;

            private string ellipsisText;

            private int ellipsisWidth;

            private int[] ellipsisCharWidths;

            /// <summary>
            /// Number of head characters shown; set from AddLineRange's count and shortened by
            /// trimming.
            /// </summary>
            private int startIndex;

            private int length;

            private int offset;

            /// <summary>
            /// Text index of the first tail character, with Offset added for lines that do not
            /// start at index 0.
            /// </summary>
            private int trailingStart;

            private readonly StringRendererGDI.LineCollection lines;
            #endregion
            #region Con
            internal TextLine(StringRendererGDI.LineCollection lines)
            {
                this.lines = lines;

                // An empty ellipsis text means no ellipsis; HasEllipsis is read from this string.
                this.EllipsisText = "";
                EllipsisCharWidths = StringRendererGDI.TextLine.EmptyWidths;
            }
            #endregion
            #region Public members
            internal string EllipsisText
            {
                get { return this.ellipsisText; }
                private set { this.ellipsisText = value; }
            }

            internal int EllipsisWidth
            {
                get { return this.ellipsisWidth; }
                private set { this.ellipsisWidth = value; }
            }
            internal int[] EllipsisCharWidths
            {
                get { return this.ellipsisCharWidths; }
                private set { this.ellipsisCharWidths = value; }
            }
            internal bool HasEllipsis
            {
                get { return this.EllipsisText.Length > 0; }
                // Acts only when the value changes. Turning it on sets "..." and measures it
                // through the device context, summing the returned widths into EllipsisWidth;
                // turning it off clears the text, the widths and the width.
                set
                {
                    if (this.HasEllipsis != value)
                    {
                        this.EllipsisWidth = 0;
                        this.EllipsisCharWidths = StringRendererGDI.TextLine.EmptyWidths;

                        if (value)
                        {
                            this.EllipsisText = "...";
                            this.EllipsisCharWidths = this.Lines.MeasureText(this.EllipsisText);

                            for (int i = 0; i < this.EllipsisCharWidths.Length; i++)
                            {
                                this.EllipsisWidth += this.EllipsisCharWidths[i];
                            }
                        }
                        else
                        {
                            this.EllipsisText = "";
                        }
                    }
                }
            }
            private bool StartsAtBeginning
            {
                get { return this.Offset == 0; }
            }
            internal int StartIndex
            {
                get { return this.startIndex; }
                set { this.startIndex = value; }
            }
            internal int Length
            {
                get { return this.length; }
                set { this.length = value; }
            }
            /// <summary>
            /// Full drawn width of the line: head, ellipsis and tail; AlignHorizontally centers or
            /// right-aligns by this value.
            /// </summary>
            internal int TotalWidth
            {
                get { return this.TextWidth + this.EllipsisWidth + this.TrailingWidth; }
            }
            internal int Offset
            {
                get { return this.offset; }
                set { this.offset = value; }
            }
            internal int TrailingStart
            {
                get { return this.trailingStart; }
                set { this.trailingStart = value; }
            }
            /// <summary>
            /// Zero when Length is 0, which holds except after path-ellipsis trimming.
            /// </summary>
            private int TrailingWidth
            {
                get { return this.MeasureRange(this.TrailingStart, this.Length); }
            }
            internal int TextWidth
            {
                get { return this.MeasureRange(this.Offset, this.StartIndex); }
            }
            private StringRendererGDI.LineCollection Lines
            {
                get { return this.lines; }
            }
            /// <summary>
            /// Characters ignored at the end of the text when finding its last visible character:
            /// those of Environment.NewLine plus space, vertical tab and '\r'. Tabs are not
            /// included, so a trailing tab counts as visible.
            /// </summary>
            private char[] TrimChars
            {
                get
                {
                    if (this.trimChars == null)
                    {
                        List<char> list = new List<char>();
                        list.AddRange(Environment.NewLine.ToCharArray());
                        list.AddRange(new char[]
						{
							' ',
							'\v',
							'\r'
						});
                        this.trimChars = list.ToArray();
                    }
                    return this.trimChars;
                }
            }
            #endregion

            /// <summary>
            /// Trims as a non-last line, so the ellipsis appears only when the head is wider than
            /// maxWidth.
            /// </summary>
            internal void Trim(TextFormatFlags flags, int maxWidth)
            {
                TrimToWidth(flags, maxWidth, false, string.Empty);
            }

            /// <summary>
            /// Runs only in an ellipsis mode, and only when the head is wider than maxWidth or this
            /// is the last line. It turns the ellipsis on, fits characters into maxWidth minus the
            /// ellipsis width by the word, path or end strategy, and stores the fitted head count
            /// in StartIndex, except where an early return keeps the previous count.
            /// </summary>
            internal void TrimToWidth(TextFormatFlags flags, int maxWidth, bool isLastLine, string text)
            {
                if ((flags.HasFlag(TextFormatFlags.EndEllipsis) || flags.HasFlag(TextFormatFlags.PathEllipsis) || flags.HasFlag(TextFormatFlags.WordEllipsis)) &&
                    (this.TextWidth > maxWidth || isLastLine))
                {
                    int count = 0;
                    int charCount = this.StartIndex;
                    int fitWidth = 0;
                    // Given the condition above, HasEllipsisFlag is true here, so the ellipsis is
                    // measured before the available width is computed.
                    this.HasEllipsis = this.HasEllipsisFlag(flags);
                    int availableWidth = maxWidth - this.EllipsisWidth;
                    // Word mode: whole words first, then single characters while they still fit.
                    // On the last line an early return either drops the ellipsis, when the head
                    // already reaches the last visible character of the text, or stops once the
                    // count reaches the current StartIndex.
                    if (flags.HasFlag(TextFormatFlags.WordEllipsis))
                    {
                        this.FitWords(text, isLastLine, charCount, availableWidth, out count, out fitWidth);
                        for (int k = fitWidth + this.GetCharWidth(count); k <= availableWidth; k = fitWidth + this.GetCharWidth(count))
                        {
                            fitWidth += this.GetCharWidth(count++);
                            if (isLastLine && this.ShouldStop(this.EndsText(text), count))
                                return;
                        }
                    }
                    else if (flags.HasFlag(TextFormatFlags.PathEllipsis))
                    {
                        // Path mode keeps characters from both ends, growing whichever side is
                        // narrower while head, tail and the next candidate stay under the
                        // available width. Example: 10 characters of width 10 at Offset 0,
                        // maxWidth 60, ellipsis 15: available is 45; head and tail reach two
                        // characters each (40), the next would make 50, so two head characters,
                        // "..." and the last two characters are shown.
                        int headWidth = 0;
                        int tailWidth = 0;
                        int tailIndex = charCount - 1;
                        int nextWidth = this.GetCharWidth(0);
                        while (headWidth + tailWidth + nextWidth < availableWidth)
                        {
                            if (headWidth <= tailWidth)
                                headWidth += this.GetCharWidth(count++);
                            else
                                tailWidth += this.GetCharWidth(tailIndex--);
                            // When the head reaches the end of the width array, or the tail passes
                            // the line's first character, on a line not starting at index 0,
                            // trimming ends with no tail and no ellipsis, and StartIndex keeps its
                            // value.
                            if (this.Lines.CharWidths.Length == count + this.Offset || tailIndex < 0)
                            {
                                if (!this.StartsAtBeginning)
                                {
                                    this.TrailingStart = this.Lines.CharWidths.Length - 1;
                                    this.Length = 0;
                                    this.HasEllipsis = false;
                                    return;
                                }
                            }

                            nextWidth = ((headWidth <= tailWidth) ? this.GetCharWidth(count) : this.GetCharWidth(tailIndex));
                        }

                        // tailIndex pointed at the next candidate, so incrementing gives the first
                        // kept tail character; Length is the count from there to the line's end.
                        tailIndex++;
                        this.TrailingStart = tailIndex;
                        this.Length = charCount - tailIndex;
                        if (!this.StartsAtBeginning)
                            this.TrailingStart += this.Offset;
                    }
                    else
                    {
                        // End mode: head characters are added while they fit. Example: 10-pixel
                        // characters, maxWidth 60 and ellipsis 15 leave 45, so four characters
                        // (40) fit and a fifth would reach 50.
                        while (count < charCount && fitWidth + this.GetCharWidth(count) <= availableWidth)
                            fitWidth += this.GetCharWidth(count++);
                    }
                    this.StartIndex = count;
                }
            }

            /// <summary>
            /// Takes a line-relative index. Each character's width here includes its font table
            /// entry, while GetRangeWidth adds that entry only for the last character of a range.
            /// </summary>
            private int GetCharWidth(int index)
            {
                index += this.Offset;
                return this.Lines.CharWidths[index] + this.Lines.GetCharAdvance(index);
            }

            private bool HasEllipsisFlag(TextFormatFlags flags)
            {
                return flags.HasFlag(TextFormatFlags.EndEllipsis) || flags.HasFlag(TextFormatFlags.PathEllipsis) || flags.HasFlag(TextFormatFlags.WordEllipsis);
            }

            /// <summary>
            /// Index of the last character not in TrimChars; -1 for null, empty or all-trimmable
            /// text.
            /// </summary>
            private int GetLastVisibleIndex(string text)
            {
                if (string.IsNullOrEmpty(text))
                    return -1;

                return text.TrimEnd(this.TrimChars).Length - 1;
            }

            private int MeasureWord(int start, int end)
            {
                return Lines.MeasureWordWidth(start, end);
            }

            private int MeasureRange(int start, int count)
            {
                return Lines.MeasureRangeWidth(start, count);
            }

            /// <summary>
            /// True when the head's last character is the text's last visible one, or when the text
            /// is null, empty or has no visible character.
            /// </summary>
            private bool EndsText(string text)
            {
                if (!string.IsNullOrEmpty(text))
                {
                    int num = this.GetLastVisibleIndex(text);
                    if (this.Offset + this.StartIndex - 1 != num && num >= 0)
                    {
                        return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// When the line already ends the text, the ellipsis is switched off and fitting stops;
            /// otherwise fitting stops once count reaches the current StartIndex, so the head never
            /// grows past its own character count.
            /// </summary>
            private bool ShouldStop(bool endsText, int count)
            {
                if (endsText)
                {
                    this.HasEllipsis = false;
                    return true;
                }
                else
                {
                    return count >= this.StartIndex;
                }
            }

            /// <summary>
            /// Fits whole words from Offset: MeasureWord gives a word's character count and
            /// MeasureRange the width of the running count, so a whitespace character is a
            /// one-character word. On the last line the word search may run to the end of the whole
            /// text. fitCount and fitWidth keep the last total that fit, both 0 if the first word
            /// does not fit.
            /// </summary>
            private void FitWords(string text, bool isLastLine, int charCount, int maxWidth, out int fitCount, out int fitWidth)
            {
                fitCount = 0;
                fitWidth = 0;
                int num = isLastLine ? this.Lines.Text.Length : charCount;
                int num2 = this.MeasureWord(this.Offset, num);
                int num3 = this.MeasureRange(this.Offset, num2);
                while (num3 <= maxWidth)
                {
                    fitWidth = num3;
                    fitCount += num2;
                    if (isLastLine && this.ShouldStop(this.EndsText(text), fitCount))
                        return;

                    num2 = this.MeasureWord(this.Offset + fitCount, this.Offset + num);
                    num3 = this.MeasureRange(this.Offset, fitCount + num2);
                }
            }

            /// <summary>
            /// Shared zero-length array used whenever a line has no ellipsis, so clearing the
            /// ellipsis allocates nothing.
            /// </summary>
            private static readonly int[] EmptyWidths = new int[0];
        }

        #endregion
    }
}
