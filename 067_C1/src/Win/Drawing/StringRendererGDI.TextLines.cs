/*
 * Splits the text of a SubstringInfo into TextLine entries kept in a growable array, using the
 * per-character widths and font height. The constructor runs the nested initializer at once, which
 * picks one of three layouts: word-wrapped lines when WordBreak is set, lines split at '\n' when
 * it is not but the text contains one, or a single line otherwise. Lines can be shortened with an
 * ellipsis through TextLine.UpdateTrimmingLine as they are added. Width helpers delegate to the
 * outer class's GDI routines over the same SubstringInfo, so all lines share one text and one
 * widths array.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.Drawing
{
    public partial class StringRendererGDI
    {
        private class TextLines
        {
            #region Fields (4)

            private readonly Graphics _graphics;
            /// <summary>
            /// Device context with the font already selected, supplied by the caller and used to
            /// measure the ellipsis; this class never releases it.
            /// </summary>
            private readonly IntPtr _hdc;
            private readonly SubstringInfo _stringInfo;
            private TextLine[] _lines;
            #endregion Fields
            #region ctor

            internal TextLines(Graphics graphics, IntPtr hdc, SubstringInfo highlightStringInfo)
            {
                // Starts with room for one line; Add grows the array by three slots whenever it is
                // full.
                _lines = new TextLine[1];
                _graphics = graphics;
                _hdc = hdc;
                _stringInfo = highlightStringInfo;

                // Layout happens here, so a TextLines is complete once constructed; the
                // initializer reads Count and the indexer while it adds lines.
                TextLinesInitilizer initilizer = new TextLinesInitilizer();
                initilizer.InitilizeTextLinesGDI(this, highlightStringInfo);
            }

            #endregion  ctor
            #region Properties (7)

            public string Text
            {
                get { return _stringInfo.Text; }
            }

            public int[] Widths
            {
                get { return _stringInfo.Widths; }
            }

            public int[] AbcWidths
            {
                get { return _stringInfo.FontInfo.AbcWidths; }
            }
            public int Count { get; private set; }

            internal void Add(TextLine line)
            {
                if (Count >= _lines.Length)
                {

                    TextLine[] narr = new TextLine[_lines.Length + 3];
                    Array.Copy(_lines, narr, _lines.Length);
                    _lines = narr;
                }
                _lines[Count++] = line;
            }
            internal void Add(int position, int length)
            {
                TextLine l = AddLine();
                l.Position = position;
                l.Length = length;
            }
            /// <summary>
            /// Indices at or past Count give null rather than an unused slot of the backing array.
            /// </summary>
            internal TextLine this[int index]
            {
                get
                {
                    if (index >= Count)
                        return null;
                    return _lines[index];
                }
            }
            #endregion

            #region Public and Internal methods

            internal int GetCharABCWidths(int position)
            {
                return GetCharABCWidthsGDI(position, _stringInfo.Text, _stringInfo.FontInfo.AbcWidths, _stringInfo.FontInfo.FirstChar);
            }

            internal int[] GetCharactersWidth(string elipsisText)
            {
                return GetCharactersWidthGDI(_graphics, _hdc, elipsisText);
            }

            internal int GetTextWidth(int pos, int len)
            {
                return GetTextWidthGDI(pos, len, _stringInfo);
            }

            internal int GetNextWord(int startIndex, int textLength)
            {
                return GetNextWordGDI(_stringInfo.Text, startIndex, textLength);
            }

            private TextLine AddLine()
            {
                TextLine result = new TextLine(this);
                this.Add(result);
                return result;
            }

            /// <summary>
            /// Gives the length of the token at startIndex: 1 if that character is whitespace,
            /// otherwise the run up to but not including the next whitespace or '\n', stopping
            /// before index textLength. E.g. in "ab cd", start 0 gives 2 and start 2 gives 1.
            /// </summary>
            private static int GetNextWordGDI(string text, int startIndex, int textLength)
            {
                if (char.IsWhiteSpace(text[startIndex]))
                    return 1;

                int length = startIndex + 1;
                for (; length < textLength && !char.IsWhiteSpace(text[length]) && !IsNewLineGDI(text[length]); length++)
                ;
                return length - startIndex;
            }

            private static bool IsNewLineGDI(char ch)
            {
                return ch == c_newLineChar;
            }

            #endregion

            #region Nested

            /// <summary>
            /// Holds the scanning state: _pos is the next character to examine, _linepos the start
            /// of the line being built, and _drawTop that line's top, advanced by one font height
            /// for each line added.
            /// </summary>
            private class TextLinesInitilizer
            {
                private int _drawTop;
                private int _pos;
                private int _linepos;

                private SubstringInfo _stringInfo;
                private TextLines _lines;

                public void InitilizeTextLinesGDI(TextLines lines, SubstringInfo highlightStringInfo)
                {
                    _lines = lines;
                    _stringInfo = highlightStringInfo;
                    if (!highlightStringInfo.IsMultiline)
                    {
                        if (highlightStringInfo.Text.IndexOf(c_newLineChar) > -1)
                            CreateReturnLinesGDI();
                        else
                            CreateNoWrapLinesGDI();
                    }
                    else
                        CreateWrapLinesGDI();
                }

                /// <summary>
                /// Greedy word wrap: word tokens join the current line while the width from
                /// _linepos to the token's end fits DrawBounds.Width; a token that does not fit
                /// closes the line, and a word too long for an empty line is broken at the last
                /// character that fits. Each '\n' closes a line, and consecutive ones give empty
                /// lines.
                /// </summary>
                private void CreateWrapLinesGDI()
                {

                    // The loop also stops when another line would not fit below the bottom of
                    // DrawBounds.
                    while (_pos < _stringInfo.Text.Length && CanAddOneMoreLineGDI(_drawTop))
                    {
                        while (_pos < _stringInfo.Text.Length && IsNewLineGDI(_stringInfo.Text[_pos]))
                            AddNewLineToListGDI();

                        if (!(_pos < _stringInfo.Text.Length && CanAddOneMoreLineGDI(_drawTop)))
                            break;

                        // If even the single character at _pos is wider than the bounds, wrapping
                        // stops and the rest of the text is left to the last-line trimming below.
                        int nextLineLen = _stringInfo.Widths[_pos];
                        if (nextLineLen > _stringInfo.DrawBounds.Width)
                            //wordWrap is set again
                            break;

                        int spaceLen = TextLines.GetNextWordGDI(_stringInfo.Text, _pos, _stringInfo.Text.Length);
                        nextLineLen = GetTextWidthGDI(_linepos, _pos - _linepos + spaceLen, _stringInfo);
                        // A fitting token joins the line; otherwise, if the line already holds
                        // text, the line is closed and the token is tried again on the next line.
                        if (nextLineLen <= _stringInfo.DrawBounds.Width)
                            _pos += spaceLen;
                        else if (_pos - _linepos > 0)
                            AddNewLineToListGDI();
                        else
                        {
                            // this is guaranteed to fit, as otherwise we would get into if (nextLineLen > _drawBounds.Width) above
                            int textLen = _stringInfo.Widths[_pos];
                            // Breaks the overlong word by summing widths from _pos until the next
                            // character, with its ABC correction, would exceed the width, then
                            // moving _pos to that character. E.g. 10-pixel characters in 35 pixels
                            // keep three.
                            for (int i = 1; i < spaceLen; i++)
                            {
                                if (textLen + _stringInfo.Widths[_pos + i] + GetCharABCWidthsGDI(_pos + i, _stringInfo.Text, _stringInfo.FontInfo.AbcWidths, _stringInfo.FontInfo.FirstChar) > _stringInfo.DrawBounds.Width)
                                {
                                    _pos += i;
                                    break;
                                }
                                textLen += _stringInfo.Widths[_pos + i];
                            }
                            AddNewLineToListGDI();
                            if (spaceLen == 1)
                                break; //string contains neither '\n' nor ' ' and is longer, then _bouns.Width
                        }
                    }

                    //last line in re-wrapped text
                    if (_pos - _linepos > 0)
                        AddNewLineToListGDI();

                    // When layout stopped with text left over, the final line is trimmed again in
                    // word-wrap mode against the whole text, so it can end with an ellipsis.
                    if (_pos < _stringInfo.Text.Length - 1 && _lines.Count > 0)
                        //last line should not be word wrapped, so try again
                        _lines[_lines.Count - 1].UpdateTrimmingLine(_stringInfo.TextFormatFlags, _stringInfo.DrawBounds.Width, true, _stringInfo.Text);

                    _pos = 0; //for next draw
                }

                /// <summary>
                /// One line spanning the whole text, trimmed to the bounds width when an ellipsis
                /// flag is set.
                /// </summary>
                private void CreateNoWrapLinesGDI()
                {
                    _lines.Add(0, _stringInfo.Text.Length);
                    _lines[0].UpdateTrimmingLine(_stringInfo.TextFormatFlags, _stringInfo.DrawBounds.Width);
                }

                /// <summary>
                /// Without wrapping, lines break only at '\n'; every other character, '\r'
                /// included, stays in the current line, and scanning stops once the bounds height
                /// is used up.
                /// </summary>
                private void CreateReturnLinesGDI()
                {
                    int nPrintedCharCount = 0;
                    while (_pos < _stringInfo.Text.Length && CanAddOneMoreLineGDI(_drawTop))
                    {
                        if (IsNewLineGDI(_stringInfo.Text[_pos]))
                        {
                            AddNewLineToListGDI();
                            nPrintedCharCount = 0;
                        }
                        else
                        {
                            if (_stringInfo.Text[_pos] != c_returnChar)
                                nPrintedCharCount++;
                            _pos++;
                        }
                    }

                    // Text after the last '\n' forms the final line.
                    if (_pos - _linepos > 0)
                        AddNewLineToListGDI();

                    _stringInfo.Text.TrimEnd(new char[] { c_returnChar, c_newLineChar });

                    _pos = 0;
                }

                /// <summary>
                /// With trimming or wrapping, a line is allowed only if it fits fully within
                /// DrawBounds.Height, but the first line always is; otherwise a line is allowed
                /// while its top is above the bottom. E.g. height 40 and font height 16 give two
                /// lines in the first case (tops 0 and 16) and three in the second (tops 0, 16,
                /// 32).
                /// </summary>
                private bool CanAddOneMoreLineGDI(int lineTop)
                {
                    if (_stringInfo.IsTrimming || _stringInfo.IsMultiline)
                        return _drawTop + (int)_stringInfo.FontInfo.Height <= _stringInfo.DrawBounds.Height || _lines.Count == 0;
                    else
                        return this._drawTop < _stringInfo.DrawBounds.Height;
                }

                /// <summary>
                /// Closes the line from _linepos to _pos. With trimming, a line ending inside a
                /// word is extended to that word's end so the ellipsis logic sees whole words.
                /// Trailing blanks other than '\n' are dropped from the line and skipped at _pos,
                /// and one '\n' is consumed, before the line is added and _linepos and _drawTop
                /// advance.
                /// </summary>
                private void AddNewLineToListGDI()
                {
                    int length = (int)(_pos - _linepos);
                    if (length > 0 && _stringInfo.IsTrimming)
                    {
                        // nsp counts the word holding the last character, so nsp - 1 characters of
                        // it lie after _pos; e.g. "ab cd" cut after "c" gives nsp 2 and extends
                        // the line by one.
                        int nsp = TextLines.GetNextWordGDI(_stringInfo.Text, _pos - 1, _stringInfo.Text.Length);
                        if (nsp - 1 > 0)
                        {
                            length += nsp - 1;
                            _pos += nsp - 1;
                        }
                    }

                    if (length > 0)
                    {
                        while (length > 0)
                        {
                            if (CanRemoveSymbolGDI(_linepos + length - 1))
                                length--;
                            else
                                break;
                        }

                        while (_pos < _stringInfo.Text.Length && CanRemoveSymbolGDI(_pos))
                            _pos++;
                    }

                    if (_pos < _stringInfo.Text.Length && IsNewLineGDI(_stringInfo.Text[_pos]))
                        _pos++;
                    _lines.Add(_linepos, length);

                    // Each new line is trimmed to the width when an ellipsis flag is set.
                    if (_stringInfo.IsTrimming)
                        _lines[_lines.Count - 1].UpdateTrimmingLine(_stringInfo.TextFormatFlags, _stringInfo.DrawBounds.Width);
                    _linepos = _pos;
                    _drawTop += (int)_stringInfo.FontInfo.Height;
                }

                /// <summary>
                /// Blanks other than '\n' may be dropped from line ends.
                /// </summary>
                private bool CanRemoveSymbolGDI(int pos)
                {
                    return char.IsWhiteSpace(_stringInfo.Text[pos]) && !IsNewLineGDI(_stringInfo.Text[pos]);
                }
            }
            #endregion
        }
    }
}
