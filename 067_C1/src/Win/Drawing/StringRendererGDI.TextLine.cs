/*
 * Describes one laid-out line as index ranges into the text held by the owning TextLines: a head
 * range (Position, Length) and, for path ellipsis, a tail range (Position2, Length2), with an
 * optional "..." drawn between them. UpdateTrimmingLine shortens the head, and for path ellipsis
 * picks the tail, so that head, ellipsis and tail fit a given width. Widths come from the owning
 * TextLines, which supplies per-character widths and ABC corrections. LineWidth sums the three
 * parts and is what the outer class uses for horizontal alignment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.Drawing
{
    public partial class StringRendererGDI
    {
        private class TextLine
        {
            #region Fields (2)

            /// <summary>
            /// One shared empty array, so lines without an ellipsis do not allocate.
            /// </summary>
            private static readonly int[] _emptyWidths = new int[0];
            private char[] _whiteSpaces;

            #endregion Fields
            #region  Ctor

            internal TextLine(TextLines lines)
            {
                Lines = lines;
                ElipsisText = "";
                ElipsisWidths = _emptyWidths;
            }

            #endregion
            #region Properties (10)

            internal string ElipsisText { get; private set; }

            internal int ElipsisWidth { get; private set; }

            internal int[] ElipsisWidths { get; private set; }

            /// <summary>
            /// Setting true stores "..." and measures it through TextLines.GetCharactersWidth;
            /// setting false clears the text, widths and width. Assigning the current value does
            /// nothing, so the ellipsis is measured once per change.
            /// </summary>
            internal bool HasElipsis
            {
                get
                {
                    return ElipsisText.Length > 0;
                }
                set
                {
                    if (HasElipsis != value)
                    {
                        ElipsisWidth = 0;
                        ElipsisWidths = _emptyWidths;
                        if (!value)
                            ElipsisText = "";
                        else
                        {
                            ElipsisText = "...";
                            ElipsisWidths = Lines.GetCharactersWidth(ElipsisText);
                            for (int i = 0; i < ElipsisWidths.Length; i++)
                            {
                                ElipsisWidth += ElipsisWidths[i];
                            }
                        }
                    }
                }
            }

            private bool IsLineFirst
            {
                get
                {
                    return Position == 0;
                }
            }

            internal int Length { get; set; }

            internal int Length2 { get; set; }

            /// <summary>
            /// Head width plus ellipsis width plus tail width; with Length2 at 0 the tail adds 0,
            /// since a zero-length width is 0.
            /// </summary>
            internal int LineWidth
            {
                get
                {
                    return TextWidth + ElipsisWidth + Text2Width;
                }
            }

            internal int Position { get; set; }

            internal int Position2 { get; set; }

            private int Text2Width
            {
                get
                {
                    return GetTextWidth(Position2, Length2);
                }
            }

            internal int TextWidth
            {
                get
                {
                    return GetTextWidth(Position, Length);
                }
            }

            private TextLines Lines { get; }

            /// <summary>
            /// Built on first use from the characters of Environment.NewLine plus space, vertical
            /// tab and carriage return; used only to find the last non-blank character of the text.
            /// </summary>
            private char[] WhiteSpaces
            {
                get
                {
                    if (_whiteSpaces == null)
                    {
                        List<char> whiteSpaceChars = new List<char>();
                        whiteSpaceChars.AddRange(Environment.NewLine.ToCharArray());
                        whiteSpaceChars.AddRange(new char[] { ' ','\v','\r' });
                        _whiteSpaces = whiteSpaceChars.ToArray();
                    }
                    return _whiteSpaces;
                }
            }

            #endregion
            #region Public and internal methods

            internal void UpdateTrimmingLine(TextFormatFlags textFormatFlags, int drawBoundsWidth)
            {
                UpdateTrimmingLine(textFormatFlags, drawBoundsWidth, false, string.Empty);
            }

            /// <summary>
            /// Returns early when no ellipsis flag is set, or when the line already fits and this
            /// is not a word-wrap call. Otherwise the ellipsis is switched on first so its width
            /// can be reserved: totalWidth is the room left for text, e.g. width 100 with a
            /// 12-pixel ellipsis leaves 88.
            /// </summary>
            internal void UpdateTrimmingLine(TextFormatFlags textFormatFlags, int drawBoundsWidth, bool wordWrap, string text)
            {
                if (!(textFormatFlags.HasFlag(TextFormatFlags.EndEllipsis) || textFormatFlags.HasFlag(TextFormatFlags.PathEllipsis) || textFormatFlags.HasFlag(TextFormatFlags.WordEllipsis)) || TextWidth <= drawBoundsWidth && !wordWrap)
                    return;

                int pos = 0;
                int len = Length;
                int usedLineWidth = 0;
                HasElipsis = GetIsTrimmingElipsis(textFormatFlags);
                int totalWidth = drawBoundsWidth - ElipsisWidth;

                // Word ellipsis takes whole words first, then keeps adding single characters while
                // they fit.
                if (textFormatFlags.HasFlag(TextFormatFlags.WordEllipsis))
                {
                    TrimmTextToWord(text, wordWrap, len, totalWidth, out pos, out usedLineWidth);

                    // In word-wrap mode ShouldProceed can end trimming early, dropping the
                    // ellipsis on the last line; returning here leaves Length unchanged.
                    while (usedLineWidth + GetCharWidth(pos) <= totalWidth)
                    {
                        usedLineWidth += GetCharWidth(pos++);
                        if (wordWrap && ShouldProceed(IsLineLast(text), pos))
                            return;
                    }
                }
                else if (textFormatFlags.HasFlag(TextFormatFlags.PathEllipsis))
                {
                    // Path ellipsis takes characters alternately from the start (width in tLen)
                    // and from the end (width in tUsedLineWidth), always growing the narrower
                    // side, while the total plus the next character stays below totalWidth. E.g.
                    // with characters 10 pixels wide including ABC correction and 45 pixels of
                    // room, four fit: two from each end.
                    int tLen = 0;
                    int tUsedLineWidth = 0;
                    int i = len - 1;
                    for (int nextWidth = GetCharWidth(0); tLen + tUsedLineWidth + nextWidth < totalWidth; nextWidth = tLen <= tUsedLineWidth ? GetCharWidth(pos) : GetCharWidth(i))
                    {
                        if (tLen <= tUsedLineWidth)
                            tLen += GetCharWidth(pos++);
                        else
                            tUsedLineWidth += GetCharWidth(i--);
                        // When the head reaches the end of the text's width array or the tail
                        // index passes the line start, a line other than the first gives up the
                        // split: the tail becomes empty, the ellipsis is removed and Length is
                        // left unchanged.
                        if (Lines.Widths.Length == pos + Position || i < 0)
                        {
                            if (!IsLineFirst)
                            {
                                Position2 = Lines.Widths.Length - 1;
                                Length2 = 0;
                                HasElipsis = false;
                                return;
                            }
                        }
                    }
                    i++;
                    // The tail begins after the last character taken from the end. Its index is
                    // made absolute for lines that are not first.
                    Position2 = i;
                    // The tail runs from that index to the line end; in the four-character
                    // example, i ends at len - 2, so Length2 is 2 and Length becomes 2.
                    Length2 = len - i;
                    if (!IsLineFirst)
                        Position2 += Position;
                }
                else
                {
                    // End ellipsis keeps characters from the start while they fit in the reserved
                    // width.
                    while (pos < len && usedLineWidth + GetCharWidth(pos) <= totalWidth)
                        usedLineWidth += GetCharWidth(pos++);
                }

                Length = pos;
            }

            #endregion
            #region Internal and private

            /// <summary>
            /// The index is relative to the line; it is made absolute into the text, and the
            /// advance width is added to the character's ABC correction from the font table.
            /// </summary>
            private int GetCharWidth(int index)
            {
                index += Position;
                return Lines.Widths[index] + Lines.GetCharABCWidths(index);
            }

            private bool GetIsTrimmingElipsis(TextFormatFlags textFormatFlags)
            {
                return textFormatFlags.HasFlag(TextFormatFlags.EndEllipsis) || textFormatFlags.HasFlag(TextFormatFlags.PathEllipsis) || textFormatFlags.HasFlag(TextFormatFlags.WordEllipsis);
            }

            /// <summary>
            /// Gives the index of the last character not in WhiteSpaces, or -1 for null, empty or
            /// all-blank text.
            /// </summary>
            private int GetLastValuableSymbolIndex(string text)
            {
                if (string.IsNullOrEmpty(text))
                    return -1;

                return text.TrimEnd(WhiteSpaces).Length - 1;
            }

            private int GetNextWord(int startIndex, int textLength)
            {
                return Lines.GetNextWord(startIndex, textLength);
            }

            private int GetTextWidth(int pos, int len)
            {
                return Lines.GetTextWidth(pos, len);
            }

            /// <summary>
            /// A line counts as last when it ends exactly at the text's last non-blank character,
            /// or when there is no such character.
            /// </summary>
            private bool IsLineLast(string text)
            {
                if (!string.IsNullOrEmpty(text))
                {
                    var lastValuableSymbolIndex = GetLastValuableSymbolIndex(text);
                    if (Position + Length - 1 != lastValuableSymbolIndex && lastValuableSymbolIndex >= 0)
                        return false;
                }
                return true;
            }

            /// <summary>
            /// On the last line the ellipsis is dropped and trimming stops; otherwise trimming
            /// stops once currentLen has reached the line's current Length.
            /// </summary>
            private bool ShouldProceed(bool isLineLast, int currentLen)
            {
                if (isLineLast)
                {
                    HasElipsis = false;
                    return true;
                }
                return currentLen >= Length;
            }

            /// <summary>
            /// Adds whole words from Position while the width from Position to the end of the next
            /// word stays within drawWidth, returning the characters taken and their width through
            /// the out parameters. With word wrap the word search may run to the end of the whole
            /// text instead of the line length.
            /// </summary>
            private void TrimmTextToWord(string text, bool wordWrap, int lineLength, int drawWidth, out int len, out int usedLineWidth)
            {
                len = 0;
                usedLineWidth = 0;
                int tmaxlen = wordWrap ? Lines.Text.Length : lineLength;
                int spaceLen = GetNextWord(Position, tmaxlen);
                int gap = GetTextWidth(Position, spaceLen);


                while (gap <= drawWidth)
                {
                    usedLineWidth = gap;
                    len += spaceLen;

                    if (wordWrap && ShouldProceed(IsLineLast(text), len))
                        return;

                    spaceLen = GetNextWord(Position + len, Position + tmaxlen);
                    gap = GetTextWidth(Position, len + spaceLen);
                }
            }

            #endregion
        }
    }
}
