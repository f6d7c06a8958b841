/*
 * Measures where given character ranges of a string land when drawn with GDI text format flags,
 * and draws the text with those ranges highlighted. MeasureSubstring builds a FontInfo,
 * margin-inset bounds and per-character widths once, then for each range lays the text out into
 * lines with TextLines and turns each line's overlap with the range into rectangles, adjusted for
 * vertical and horizontal alignment, ellipsis and the clip bounds. HighlightSubstring fills those
 * rectangles and then draws the text with TextRenderer.DrawText. GetTextFormatFlags converts a
 * StringFormat into matching TextFormatFlags.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.Drawing
{
    public partial class StringRendererGDI : StringRendererBase
    {
        #region Fields (6)

        /// <summary>
        /// Texts longer than these limits are cut to this many characters by ValidateStringGDI
        /// before layout.
        /// </summary>
        private const int c_maxMultiLineChars = 10000;
        private const int c_maxSingleLineChars = 10000;
        private const string c_stringToMeasureAverageCharWidth = "ABCDEFGWabcdefgw1234567890";
        private const char c_newLineChar = '\n';
        private const char c_returnChar = '\r';
        private const double c_italicPaddingFactor = 0.5;

        #endregion Fields

        #region Public                                   

        /// <summary>
        /// Always includes NoPrefix, TextBoxControl and PreserveGraphicsClipping; ellipsis trimming
        /// modes map to the matching ellipsis flag, and None, Character and Word add nothing.
        /// </summary>
        public static TextFormatFlags GetTextFormatFlags(StringFormat stringFormat, bool rightToLeft = false)
        {
            TextFormatFlags textFormatFlags = TextFormatFlags.NoPrefix | TextFormatFlags.TextBoxControl | TextFormatFlags.PreserveGraphicsClipping;
            switch (stringFormat.Trimming)
            {
                case StringTrimming.None:
                case StringTrimming.Character:
                case StringTrimming.Word:
                    break;
                case StringTrimming.EllipsisCharacter:
                    textFormatFlags |= TextFormatFlags.EndEllipsis;
                    break;
                case StringTrimming.EllipsisWord:
                    textFormatFlags |= TextFormatFlags.WordEllipsis;
                    break;
                case StringTrimming.EllipsisPath:
                    textFormatFlags |= TextFormatFlags.PathEllipsis;
                    break;
                default:
                    break;
            }

            // Wrapping is turned off whenever the NoWrap flag is set, alone or together with
            // other bits; otherwise WordBreak is added.
            if ((stringFormat.FormatFlags & StringFormatFlags.NoWrap) == 0)
                textFormatFlags |= TextFormatFlags.WordBreak;

            if (rightToLeft)
                textFormatFlags |= TextFormatFlags.RightToLeft;

            // Top and Left are zero-valued TextFormatFlags, so Near alignment adds no bits and the
            // layout code treats it as the default.
            switch (stringFormat.LineAlignment)
            {
                case StringAlignment.Near:
                    textFormatFlags |= TextFormatFlags.Top;
                    break;
                case StringAlignment.Center:
                    textFormatFlags |= TextFormatFlags.VerticalCenter;
                    break;
                case StringAlignment.Far:
                    textFormatFlags |= TextFormatFlags.Bottom;
                    break;
            }

            switch (stringFormat.Alignment)
            {
                case StringAlignment.Near:
                    textFormatFlags |= TextFormatFlags.Left;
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

        /// <summary>
        /// Draws substring with highlighting background
        /// </summary>
        /// <param name="graphics">The <see cref="Graphics"/> to draw with</param>
        /// <param name="font">The <see cref="Font"/> to draw with</param>
        /// <param name="textFormatFlags">The <see cref="TextFormatFlags"/> to draw with</param>
        /// <param name="foreColor">The color of the text</param>
        /// <param name="bounds">The bounds to draw</param>
        /// <param name="text">The text to draw</param>
        /// <param name="highlightColor">The highlight color of the substring, Color.Empty if do not need highlight</param>
        /// <param name="substring">The substring to highlight</param>
        /// <param name="substringStartIndex">The start index of substring</param>
        public static void HighlightSubstring(Graphics graphics, Font font, TextFormatFlags textFormatFlags, Color foreColor, Rectangle bounds, string text, Color highlightColor, string substring, int substringStartIndex)
        {
            // A null or empty substring becomes a zero-length range at substringStartIndex.
            int lenth = string.IsNullOrEmpty(substring) ? 0 : substring.Length;
            HighlightSubstring(graphics, font, textFormatFlags, foreColor, bounds, text, highlightColor, new List<CharacterRange> { new CharacterRange(substringStartIndex, lenth) });
        }

        /// <summary>
        /// Draws substring with highlighting background
        /// </summary>
        /// <param name="graphics">The <see cref="Graphics"/> to draw with</param>
        /// <param name="font">The <see cref="Font"/> to draw with</param>
        /// <param name="textFormatFlags">The <see cref="TextFormatFlags"/> to draw with</param>
        /// <param name="foreColor">The color of the text</param>
        /// <param name="bounds">The bounds to draw</param>
        /// <param name="text">The text to draw</param>
        /// <param name="highlightColor">The highlight color of the substring, Color.Empty if do not need highlight</param>
        /// <param name="substringRanges">The substrings' rangesS to highlight</param>
        public static void HighlightSubstring(Graphics graphics, Font font, TextFormatFlags textFormatFlags, Color foreColor, Rectangle bounds, string text, Color highlightColor, IList<CharacterRange> substringRanges)
        {
            if (string.IsNullOrEmpty(text))
                return;
            // Highlight rectangles are filled before the text is drawn so the text stays on top;
            // with an empty color only the text is drawn.
            if (!highlightColor.IsEmpty)
            {
                Rectangle[] substringBounds = MeasureSubstring(graphics, font, textFormatFlags, bounds, text, substringRanges);
                if (substringBounds.Length > 0)
                {
                    using (SolidBrush brush = new SolidBrush(highlightColor))
                    {
                        foreach (Rectangle rect in substringBounds)
                        {
                            graphics.FillRectangle(brush, rect);
                        }
                    }
                }
            }
            TextRenderer.DrawText(graphics, text, font, bounds, foreColor, textFormatFlags);
        }

        /// <summary>
        /// Measures substring
        /// </summary>
        /// <param name="graphics">The <see cref="Graphics"/> to draw with</param>
        /// <param name="font">The <see cref="Font"/> to draw with</param>
        /// <param name="textFormatFlags">The <see cref="TextFormatFlags"/> to draw with</param>
        /// <param name="bounds">The bounds to draw</param>
        /// <param name="text">The text to draw</param>
        /// <param name="substring">The substring to highlight</param>
        /// <param name="substringStartIndex">The start index of substring</param>
        public static Rectangle[] MeasureSubstring(Graphics graphics, Font font, TextFormatFlags textFormatFlags, Rectangle bounds, string text, string substring, int substringStartIndex)
        {
            // Unlike the HighlightSubstring overload, an empty substring returns no rectangles
            // here.
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(substring))
                return new Rectangle[0];
            return MeasureSubstring(graphics, font, textFormatFlags, bounds, text, new List<CharacterRange> { new CharacterRange(substringStartIndex, substring.Length) });
        }

        /// <summary>
        /// Measures substring
        /// </summary>
        /// <param name="graphics">The <see cref="Graphics"/> to draw with</param>
        /// <param name="font">The <see cref="Font"/> to draw with</param>
        /// <param name="textFormatFlags">The <see cref="TextFormatFlags"/> to draw with</param>
        /// <param name="bounds">The bounds to draw</param>
        /// <param name="text">The text to draw</param>
        /// <param name="substringStartIndex">The start index of substring</param>
        /// <param name="substringLength">The length of the substring</param>
        public static Rectangle[] MeasureSubstring(Graphics graphics, Font font, TextFormatFlags textFormatFlags, Rectangle bounds, string text, int substringStartIndex, int substringLength)
        {
            return MeasureSubstring(graphics, font, textFormatFlags, bounds, text, new List<CharacterRange> { new CharacterRange(substringStartIndex, substringLength) });
        }

        /// <summary>
        /// Measures substring
        /// </summary>
        /// <param name="graphics">The <see cref="Graphics"/> to draw with</param>
        /// <param name="font">The <see cref="Font"/> to draw with</param>
        /// <param name="textFormatFlags">The <see cref="TextFormatFlags"/> to draw with</param>
        /// <param name="bounds">The bounds to draw</param>
        /// <param name="text">The text to draw</param>
        /// <param name="substringRanges">The substrings' rangesS to highlight</param>
        public static Rectangle[] MeasureSubstring(Graphics graphics, Font font, TextFormatFlags textFormatFlags, Rectangle bounds, string text, IList<CharacterRange> substringRanges)
        {
            // A single range that starts below zero, has negative length or ends past the text
            // makes the whole call return an empty array; e.g. text length 5 with range (3, 3)
            // ends at 6 and yields nothing.
            if (string.IsNullOrEmpty(text) || substringRanges == null || substringRanges.Count == 0 || substringRanges.Any(s => s.First+s.Length > text.Length || s.First<0 || s.Length<0))
                return new Rectangle[0];

            using (FontInfo fontInfo = new FontInfo(graphics, font))
            {
                // The layout width excludes the font's margins; e.g. bounds 100 wide with margins
                // 3 and 5 leave 92, starting 3 pixels in.
                Rectangle drawBounds = new Rectangle(bounds.X + fontInfo.LeftMargin, bounds.Y, bounds.Width - fontInfo.LeftMargin - fontInfo.RightMargin, bounds.Height);
                // clipedBounds starts as the Graphics clip, narrowed to bounds when they overlap;
                // clippedBounds defaults to drawBounds and takes clipedBounds whenever that is not
                // empty, and it becomes each SubstringInfo's ClipedBounds.
                Rectangle clipedBounds = Rectangle.Ceiling(graphics.ClipBounds);
                if (clipedBounds.IntersectsWith(bounds))
                    clipedBounds.Intersect(bounds);
                bool isMultiline = textFormatFlags.HasFlag(TextFormatFlags.WordBreak);
                string text2 = ValidateStringGDI(text, isMultiline);
                Rectangle clippedBounds = drawBounds;

                bool isCliped = false;
                if (!clipedBounds.IsEmpty)
                {
                    isCliped = true;
                    clippedBounds = clipedBounds;
                }

                // The font handle stays selected for the whole loop so the width query and the
                // ellipsis measurements inside TextLines use this font; it is reselected away and
                // the DC released afterward.
                IntPtr hdc = PrepareHdc(graphics);
                IntPtr oldFont = Win32.SelectObject(hdc, fontInfo.Handle);
                // One width per character of the validated text, shared by every range.
                int[] widths = GetCharactersWidthGDI(graphics, hdc, text2);
                bool isTrimming = textFormatFlags.HasFlag(TextFormatFlags.EndEllipsis) ||
                    textFormatFlags.HasFlag(TextFormatFlags.PathEllipsis) || textFormatFlags.HasFlag(TextFormatFlags.WordEllipsis);

                // Clipping is also assumed unless NoClipping is set, and for a single line without
                // trimming.
                isCliped |= !textFormatFlags.HasFlag(TextFormatFlags.NoClipping) || !isMultiline && !isTrimming;
                List<Rectangle> result = new List<Rectangle>();

                foreach (CharacterRange range in substringRanges)
                {
                    // Each range gets its own SubstringInfo and a full layout, because
                    // MeasureSubstringByLines changes DrawBounds and IsCliped on it.
                    SubstringInfo stringInfo = new SubstringInfo(text2, textFormatFlags, drawBounds, clippedBounds, widths, fontInfo, isMultiline, isTrimming, isCliped, range);
                    List<Rectangle> usedRectangles = MeasureSubstringByLines(new TextLines(graphics, hdc, stringInfo), stringInfo);
                    if (usedRectangles.Count > 0)
                    {
                        result.AddRange(usedRectangles);
                    }
                }

                Win32.SelectObject(hdc, oldFont);
                ReleaseHdc(graphics, hdc);
                return result.ToArray();
            }
        }

        #endregion Public

        #region  Internal and private                    

        /// <summary>
        /// With a zero hdc the method gets and releases its own DC; a given hdc is used as is, with
        /// whatever font is selected in it.
        /// </summary>
        internal static int[] GetCharactersWidthGDI(Graphics graphics, IntPtr hdc, string text)
        {
            IntPtr inputHdc = hdc;
            if (inputHdc == IntPtr.Zero)
                hdc = PrepareHdc(graphics);
            int[] widths = Win32.GetTextExtentExPointWidths(hdc, text);
            if (inputHdc == IntPtr.Zero)
                ReleaseHdc(graphics, hdc);
            return widths;
        }

        /// <summary>
        /// Walks the lines top to bottom, one font height apart, after shifting the block for
        /// vertical alignment. For each line the head range is measured from the aligned left edge,
        /// and the tail range used by path ellipsis starts after the ellipsis and head widths.
        /// </summary>
        private static List<Rectangle> MeasureSubstringByLines(TextLines lines, SubstringInfo stringInfo)
        {
            List<Rectangle> result = new List<Rectangle>();
            if (stringInfo.Text.Length != 0)
            {
                // IsCliped also becomes true when the lines' total height exceeds the draw height.
                stringInfo.IsCliped |= stringInfo.DrawBounds.Height < stringInfo.FontInfo.Height * lines.Count;
                stringInfo.DrawBounds = CorrectRectangleTopGDI(stringInfo.DrawBounds, stringInfo.FontInfo.Height * lines.Count, stringInfo.TextFormatFlags, stringInfo.IsTrimming);
                for (int l = 0; l < lines.Count; l++)
                {
                    TextLine line = lines[l];
                    Rectangle lineRectangle = new Rectangle(stringInfo.DrawBounds.X, stringInfo.DrawBounds.Y + l * stringInfo.FontInfo.Height, stringInfo.DrawBounds.Width, stringInfo.FontInfo.Height);

                    List<Rectangle> lineResult = new List<Rectangle>();

                    lineRectangle = CorrectRectangleLeftGDI(lineRectangle, line, stringInfo.TextFormatFlags);
                    Rectangle textRect = MeasureSubstringByLine(line.Position, line.Length, lineRectangle.X, lineRectangle.Y, stringInfo);
                    if (!textRect.IsEmpty)
                        lineResult.Add(textRect);

                    // The ellipsis sits between head and tail, so the tail's x moves past it here
                    // and past the head width below.
                    if (line.HasElipsis)
                        lineRectangle.X += line.ElipsisWidth;
                    if (line.Length2 > 0)
                    {
                        Rectangle textRect2 = MeasureSubstringByLine(line.Position2, line.Length2, lineRectangle.X + line.TextWidth, lineRectangle.Y, stringInfo);
                        if (!textRect2.IsEmpty)
                            lineResult.Add(textRect2);
                    }

                    if (lineResult.Count > 0)
                        result.AddRange(lineResult);
                }
            }
            return result;
        }

        /// <summary>
        /// When the run overlaps the range, the part before the range is skipped by moving x by its
        /// width, and the highlighted length is the smaller of what is left of the run and of the
        /// range. E.g. run 10..19 with range start 14, length 3: x advances by the width of 10..13,
        /// start becomes 14, length 6, and 3 characters are highlighted.
        /// </summary>
        private static Rectangle MeasureSubstringByLine(int startPos, int length, int x, int y, SubstringInfo stringInfo)
        {
            Rectangle result = Rectangle.Empty;
            if (ContainsSearchedText(startPos, length, stringInfo.ContainsStartIndex, stringInfo.MatchedTextLength))
            {
                if (startPos < stringInfo.ContainsStartIndex)
                    CalculateNewTextLineGDI(ref startPos, ref length, ref x, stringInfo.ContainsStartIndex - startPos, stringInfo);
                int end = stringInfo.ContainsStartIndex + stringInfo.MatchedTextLength;
                int lenToHighLight = length < (end - startPos) ? length : (end - startPos);

                result = GetSubstringBounds(startPos, x, y, lenToHighLight, stringInfo);
            }
            return result;
        }

        /// <summary>
        /// The rectangle is cut at the right edge of ClipedBounds, never below zero width;
        /// otherwise, if it starts at or left of the clip's left edge, it moves to that edge and
        /// narrows by the part that lay outside.
        /// </summary>
        private static Rectangle GetSubstringBounds(int startPos, int x, int y, int substringLength, SubstringInfo stringInfo)
        {
            Rectangle textRect = new Rectangle(x, y, GetTextWidthGDI(startPos, substringLength, stringInfo), stringInfo.FontInfo.Height);
            if (!stringInfo.ClipedBounds.IsEmpty && textRect.Right >= stringInfo.ClipedBounds.Right)
                textRect.Width = Math.Max(0, stringInfo.ClipedBounds.Right - textRect.X);
            else if (!stringInfo.ClipedBounds.IsEmpty && textRect.Left <= stringInfo.ClipedBounds.Left)
            {
                textRect.Width -= Math.Max(0, stringInfo.ClipedBounds.Left - textRect.X);
                textRect.X = stringInfo.ClipedBounds.Left;
            }
            return textRect;
        }

        /// <summary>
        /// Returned unchanged when the heights are equal, or when the lines are taller than the
        /// bounds and trimming is on. Otherwise centre and bottom alignment move Y down, never
        /// above the original top; e.g. bounds height 50 with 32 pixels of lines centres at Y + 9.
        /// </summary>
        private static Rectangle CorrectRectangleTopGDI(Rectangle bounds, int height, TextFormatFlags textFormatFlags, bool isTriming)
        {
            if (bounds.Height < height && isTriming || bounds.Height == height)
                return bounds;

            if (textFormatFlags.HasFlag(TextFormatFlags.VerticalCenter))
                bounds.Y = Math.Max(bounds.Y, bounds.Y + (bounds.Height - height) / 2);
            else if (textFormatFlags.HasFlag(TextFormatFlags.Bottom))
                bounds.Y = Math.Max(bounds.Y, bounds.Y + bounds.Height - height);

            return bounds;
        }

        /// <summary>
        /// Shifts the line by its full drawn width, ellipsis and tail included; e.g. width 92 with
        /// a 60-pixel line moves a centred line by 16 and a right-aligned one by 32, and left
        /// alignment adds nothing.
        /// </summary>
        private static Rectangle CorrectRectangleLeftGDI(Rectangle bounds, TextLine line, TextFormatFlags textFormatFlags)
        {
            if (textFormatFlags.HasFlag(TextFormatFlags.HorizontalCenter))
            {

                int width = line.LineWidth;
                bounds.X += (bounds.Width - width) / 2;
            }
            else if (textFormatFlags.HasFlag(TextFormatFlags.Right))
            {
                int width = line.LineWidth;
                bounds.X += bounds.Width - width;
            }
            return bounds;
        }

        /// <summary>
        /// Advances a run past its first highLightLen characters, moving x by their measured width.
        /// </summary>
        private static void CalculateNewTextLineGDI(ref int startPos, ref int length, ref int x, int highLightLen, SubstringInfo stringInfo)
        {
            //new text line left position
            x += GetTextWidthGDI(startPos, highLightLen, stringInfo);
            //new text line start position
            startPos += highLightLen;
            //new text line length
            length -= highLightLen;
        }

        /// <summary>
        /// Sums the advance widths of the run and adds the ABC correction of its last character
        /// only; zero length gives 0. E.g. widths 7, 8 and 9 with a correction of 1 for the last
        /// character give 25.
        /// </summary>
        private static int GetTextWidthGDI(int startIndex, int length, SubstringInfo stringInfo)
        {
            if (length == 0)
                return 0;
            int width = 0;
            for (int i = 0; i < length; i++)
            {
                width += stringInfo.Widths[startIndex + i];
            }

            return width + GetCharABCWidthsGDI(startIndex + length - 1, stringInfo.Text, stringInfo.FontInfo.AbcWidths, stringInfo.FontInfo.FirstChar);
        }

        private static int GetCharABCWidthsGDI(int index, string text, int[] abcWidths, char firstChar)
        {
            return GetCharABCWidthsGDI(text[index], abcWidths, firstChar);
        }

        /// <summary>
        /// The correction table starts at the font's FirstChar; a null table, or a character before
        /// FirstChar or past the table, contributes 0. E.g. FirstChar 32 maps ' ' to entry 0 and
        /// 'A' to entry 33.
        /// </summary>
        private static int GetCharABCWidthsGDI(char ch, int[] abcWidths, char firstChar)
        {
            if (abcWidths == null)
                return 0;
            if (ch < firstChar)
                return 0;
            int num = (int)(ch - firstChar);
            if (abcWidths.Length <= num)
                return 0;
            return abcWidths[num];
        }

        /// <summary>
        /// True when the run from textPos to textEnd contains the range start, contains the range
        /// end, or lies inside the range; ends are compared inclusively, so a run ending exactly
        /// where the range starts also counts.
        /// </summary>
        private static bool ContainsSearchedText(int textPos, int textLen, int containsStartIndex, int matchedTextLength)
        {
            int textEnd = textPos + textLen;
            int end = containsStartIndex + matchedTextLength;
            return (textPos <= containsStartIndex && textEnd >= containsStartIndex) ||
                (textEnd >= end && textPos <= end) ||
                (textPos >= containsStartIndex && textEnd <= end);
        }

        /// <summary>
        /// Null becomes the empty string; longer texts are cut to the multi-line or single-line
        /// limit.
        /// </summary>
        private static string ValidateStringGDI(string text, bool isMultiLine)
        {
            if (text == null)
                return string.Empty;
            if (isMultiLine)
            {
                if (text.Length > c_maxMultiLineChars)
                    text = text.Substring(0, c_maxMultiLineChars);
            }
            else if (text.Length > c_maxSingleLineChars)
                text = text.Substring(0, c_maxSingleLineChars);
            return text;
        }

        #endregion  Internal and private

    }
}
