#region Using directives
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Util.Win;
#endregion

namespace C1.Win.BrateTra.Util
{
	/// <summary>
	/// Draws strings using native Win 32 functions. Produces more precise output with status
	/// message and auto size classes.
	/// </summary>
	internal class NativeStringHandler : IDisposable
	{
		// static values
		static int c_maxMultiLineChars = 10000;
		static int c_maxSingleLineChars = 10000;

		// constants:
		static char c_returnChar = Char.Parse("\r");
		static char c_spaceChar = Char.Parse(" ");
		static char c_tabStopChar = Char.Parse("\t");

		// used to measure avarege char width with GDI+ rendering
		const string c_stringToMeasureAverageCharWidth = "ABCDEFGWabcdefgw1234567890";
		const char c_newLineChar = '\n';

		// expand the clip area a little to avoid clipping artifacts = fonts with italic style
		const float c_italicPaddingFactor = 0.5f;

		// GDI+ management:
		bool _disposed;
		IntPtr _hdc = IntPtr.Zero;

		// GDI states:
		int[] _abcWidths;
		int _averageCharWidth;
		char _currentLastChar;
		char _firstChar;
		IntPtr _fontHandle;
		FontStyle _fontStyle;
		IntPtr _fontUnderlineHandle;
		int _height;
		char _lastChar;
		bool _underline;

		int _leftMargin;
		int _rightMargin;
		Rectangle _clipedBounds;
		Rectangle _drawBounds;
		int _drawTop;
		TextFormatFlags _textFormatFlags;
		Rectangle _maximumBounds = Rectangle.Empty;

		Graphics _graphics;

		bool _isCliped;
		bool _isMultiline;
		int _linepos;

		TextLines _lines;
		int _pos;
		string _text;
		bool _trimming;

		int[] _widths;

		Color _hightlightColor;
		int _highlightLength;

		int _highlightStartIndex;

		Matrix _matrix;
		bool _matrixReady;

		Point _offset;
		Point _offsetEx;
		static C1.Util.Win.Win32.POINT[] _pointPair;
		Region _clipRegion;
		IntPtr _clipRegionAPI;
		bool _requireAPIClipping = true;

		#region Constructor and destructor methods
		internal NativeStringHandler(Graphics graphics)
		{
			_matrixReady = false;
			_graphics = graphics;
		}

		~NativeStringHandler()
		{
			Dispose(false);
		}

		#endregion

		#region IDisposable interface methods
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (_disposed) return;
			// Native handles are released even from the finalizer; the managed Region is disposed
			// only on an explicit Dispose.
			DisposeClipRegionUnmanaged();
			DisposeFonts();
			// release hdc (from getHDC)
			ReleaseHdc();
			if (disposing) {
				DisposeClipRegionManaged();
			}

			_disposed = true;
		}

		private void DisposeClipRegion()
		{
			DisposeClipRegionManaged();
			DisposeClipRegionUnmanaged();
		}

		private void DisposeClipRegionManaged()
		{
			if (_clipRegion != null) {
				_clipRegion.Dispose();
			}
		}

		private void DisposeClipRegionUnmanaged()
		{
			// release handle from GetClipRgn 
			if (_clipRegionAPI != IntPtr.Zero) {
				Win32.DeleteObject(_clipRegionAPI);
				_clipRegionAPI = IntPtr.Zero;
			}
		}

		private void DisposeFonts()
		{
			// delete handles to avoid leak
			if (_fontHandle != IntPtr.Zero) Win32.DeleteObject(_fontHandle);
			if (_fontUnderlineHandle != IntPtr.Zero) Win32.DeleteObject(_fontUnderlineHandle);
			_fontHandle = IntPtr.Zero;
			_fontUnderlineHandle = IntPtr.Zero;
		}
		#endregion IDisposable interface methods

		#region API rendering with GDI
		// GDI rendering
		internal void DrawSearchedStringGDI(Rectangle bounds, string text, string matchedText, Font font, TextFormatFlags textFormatFlags, Color foreColor, Color highlightColor, int containsStartIndex)
		{
			if (!string.IsNullOrEmpty(text)) {

				if (containsStartIndex > -1) {
					// create GDI+ like Font
					InitFontGDI(font);

					int containsLength = string.IsNullOrEmpty(matchedText) ? 0 : matchedText.Length;

					Rectangle renderingRectangle = new Rectangle(bounds.X + _leftMargin, bounds.Y, bounds.Width - _leftMargin - _rightMargin, bounds.Height);
					Rectangle clipedBounds = Rectangle.Ceiling(_graphics.ClipBounds);
					if (clipedBounds.IntersectsWith(bounds)) {
						clipedBounds.Intersect(bounds);
					}

					// draw text background API
					DrawSearchedStringBackgroundGDI(renderingRectangle, clipedBounds, text, textFormatFlags,
						foreColor,
						containsStartIndex, containsLength,
						highlightColor);
				}
				// draw text
				TextRenderer.DrawText(_graphics, text, font, bounds, foreColor, textFormatFlags);
			}
		}


		#region for search highlighting text
		private void InitFontGDI(Font font)
		{
			DisposeFonts();
			_fontStyle = font.Style;
			// create native font handle
			_fontHandle = CreateFontGDI(font);
			_underline = font.Underline;
			if (!_underline) {
				// create font with underline style
				using (Font fontUnderline = new Font(font, _fontStyle | FontStyle.Underline)) {
					// create native font handle
					_fontUnderlineHandle = CreateFontGDI(fontUnderline);
				}
			}

			// calculate GDI width and height
			CalculateFontGDI(font);
		}

		private IntPtr CreateFontGDI(Font font)
		{
			Win32.LOGFONT lf = new Win32.LOGFONT();
			font.ToLogFont(lf, _graphics);
			if (font.Unit != GraphicsUnit.Point) {
				// Fonts not measured in points take the em size as pixel height, negative so GDI
				// matches the character height rather than the cell height.
				lf.lfHeight = (int)(-font.Size);
			}

			return Win32.CreateFont
				(lf.lfHeight, lf.lfWidth, lf.lfEscapement, lf.lfOrientation, lf.lfWeight,
				(int)lf.lfItalic, (int)lf.lfUnderline, (int)lf.lfStrikeOut, (int)lf.lfCharSet,
				(int)lf.lfOutPrecision, (int)lf.lfClipPrecision, (int)lf.lfQuality,
				(int)lf.lfPitchAndFamily, lf.lfFaceName);
		}

		private void CalculateFontGDI(Font font)
		{
			PrepareHdc();
			IntPtr oldFont = Win32.SelectObject(_hdc, _fontHandle);

			// get font metrics
			Win32.TEXTMETRIC textMetric = Win32.GetTextMetrics(_hdc);
			_firstChar = textMetric.tmFirstChar;
			_lastChar = textMetric.tmLastChar;

			// get glyph widths
			// http://support.microsoft.com/?scid=kb%3Ben-us%3B241901&x=4&y=20
			// Drawing characters outside the range that the font includes can yield unpredictable results.
			bool textMetricsSupport = _firstChar <= _lastChar;
			if (textMetricsSupport) {
				// set height
				this._height = textMetric.tmHeight;

				// Glyph widths are read for at most 1024 characters past the first one. For
				// example, first char 32 and last char 65533 caps the range at 1056, so characters
				// above that count as 0 extra width in GetCharABCWidthsGDI.
				_currentLastChar = (char)(_firstChar + 1024 < _lastChar ? (_firstChar + 1024) : _lastChar);

				this._averageCharWidth = textMetric.tmAveCharWidth;

				// widths array
				CalculateWidthArrayGDI(_hdc);
			}
			// restore old font
			Win32.SelectObject(_hdc, oldFont);
			// release hdc
			ReleaseHdc();

			if (!textMetricsSupport) {
				CalculateMetricFromFontGDI(font);
			}

			// initialize the one-direction margin
			float halfHeightSixth = _height / 6f;
			// The draw rectangle is narrowed by these margins before line layout, so highlight
			// positions line up with text drawn inside the cell padding.
			this._leftMargin = (int)Math.Ceiling(halfHeightSixth);
			this._rightMargin = (int)Math.Ceiling(halfHeightSixth * 1.5f);
		}

		private void CalculateWidthArrayGDI(IntPtr hdc)
		{
			// get char widths
			_abcWidths = Win32.GetCharABCWidths(hdc, (uint)_firstChar, (uint)_currentLastChar);
		}


		private void CalculateMetricFromFontGDI(Font font)
		{
			_firstChar = '\x0000';
			_lastChar = '\x0000';
			_height = font.Height;
			int cellAscent = font.FontFamily.GetCellAscent(font.Style);

			// Both chars are zero here, so the range is empty and an empty width array goes with
			// it; every ABC lookup then returns 0.
			_currentLastChar = (char)(_firstChar + 1024 < _lastChar ? (_firstChar + 1024) : _lastChar);

			SizeF averageSize = _graphics.MeasureString(c_stringToMeasureAverageCharWidth, font);
			this._averageCharWidth = (int)(averageSize.Width / c_stringToMeasureAverageCharWidth.Length);

			InitWidthArrayGDI();
		}

		private void InitWidthArrayGDI()
		{
			// create blank array - all values set to 0
			_abcWidths = new int[0];
		}

		private void DrawSearchedStringBackgroundGDI
			(Rectangle drawBounds, Rectangle clipBounds, string text, TextFormatFlags textFormatFlags, Color foreColor,
				int highlightStartIndex, int highlightLength, Color highlightColor)
		{
			_textFormatFlags = textFormatFlags;
			_highlightStartIndex = highlightStartIndex;
			_highlightLength = highlightLength;
			_hightlightColor = highlightColor;

			_isMultiline = IsMultiLineGDI(textFormatFlags);
			_text = ValidateStringGDI(text, _isMultiline);
			_drawBounds = drawBounds;

			if (clipBounds.IsEmpty) {
				_clipedBounds = drawBounds;
			} else {
				this._isCliped = true;
				this._clipedBounds = clipBounds;
			}

			// prepare rendering
			PrepareHdc();
			IntPtr oldFont = Win32.SelectObject(_hdc, _fontHandle);
			_widths = GetCharactersWidthGDI(_text);

			_trimming = textFormatFlags.HasFlag(TextFormatFlags.EndEllipsis)
				|| textFormatFlags.HasFlag(TextFormatFlags.PathEllipsis)
				|| textFormatFlags.HasFlag(TextFormatFlags.WordEllipsis);

			// Clipping is on unless NoClipping is set, nothing clipped the graphics, and the text
			// either wraps or trims.
			_isCliped = _isCliped || !textFormatFlags.HasFlag(TextFormatFlags.NoClipping) || (!_isMultiline && !_trimming);

			CreateTextLinesGDI();

			// render lines
			DrawTextLinesBackgroundGDI(_hdc);

			// clean up 
			Win32.SelectObject(_hdc, oldFont);
			ReleaseHdc();
		}

		bool IsMultiLineGDI(TextFormatFlags textFormatFlags)
		{
			return textFormatFlags.HasFlag(TextFormatFlags.WordBreak);
		}

		string ValidateStringGDI(string text, bool isMultiLine)
		{
			if (text == null) return string.Empty;

			// cut off string if is too long
			if (isMultiLine) {
				if (text.Length > c_maxMultiLineChars) {
					text = text.Substring(0, c_maxMultiLineChars);
				}
			} else if (text.Length > c_maxSingleLineChars) {
				text = text.Substring(0, c_maxSingleLineChars);
			}

			return text;
		}

		internal int[] GetCharactersWidthGDI(string text)
		{
			// When the caller already holds the HDC it stays acquired here; it is released only if
			// this method acquired it.
			IntPtr dcToUse = _hdc;
			if (dcToUse == IntPtr.Zero) PrepareHdc();
			// use hdc to get char sizes, when hdc isn't null
			int[] widths = Win32.GetTextExtentExPointWidths(_hdc, text);

			if (dcToUse == IntPtr.Zero) ReleaseHdc();
			return widths;
		}

		private void CreateTextLinesGDI()
		{
			_lines = new TextLines(this);
			_pos = 0;
			_linepos = 0;
			_drawTop = 0;
			if (!_isMultiline) {
				if (_text.IndexOf(c_newLineChar) > -1) {
					CreateReturnLinesGDI();
				} else {
					CreateNoWrapLinesGDI();
				}
			} else {
				CreateWrapLinesGDI();
			}
		}

		private void CreateReturnLinesGDI()
		{
			int length = 0;
			while (_pos < _text.Length && CanAddOneMoreLineGDI(_drawTop)) {
				if (IsNewLineGDI(_text[_pos])) {
					AddNewLineToListGDI();
					length = 0;
				} else {
					if (_text[_pos] != c_returnChar) {
						length++;
					}
					_pos++;
				}
			}
			if (_pos - _linepos > 0) {
				AddNewLineToListGDI();
			}
			// The string result is discarded, so _text keeps any trailing return and newline
			// chars.
			_text.TrimEnd(c_returnChar, c_newLineChar);
			// _pos is shared by all line builders and must start at 0 for the next layout.
			_pos = 0;
		}

		private bool CanAddOneMoreLineGDI(int lineTop)
		{
			// if trimming or wrap is ON, force to create lines even if there is no space
			// show at least one line with trimming
			// if this is MultiLine, SmartText rendering - should create all lines no metter what is bounds height
			if (!_trimming && !_isMultiline) {
				// Without trim or wrap, a line is still added while its top is inside the bounds,
				// even if it is only partly visible.
				return _drawTop < _drawBounds.Height;
			} else {
				// With trim or wrap a line must fit completely, except that the first line is
				// always created so there is at least one to show.
				return _drawTop + _height <= _drawBounds.Height || _lines.Count == 0;
			}
		}

		private void AddNewLineToListGDI()
		{
			int length = _pos - _linepos;

			// if trimming, move _pos to the end of the current word
			if (length > 0 && _trimming) {
				// With trimming the line runs on to the end of the current word, so the ellipsis
				// is placed on a whole-word line.
				int wordLength = GetNextWordGDI(_pos - 1, _text.Length);
				if (wordLength -1 > 0) {
					length += wordLength - 1;
					_pos += wordLength - 1;
				}
			}

			if (length > 0) {
				// Trailing whitespace is dropped from the line length, and leading whitespace of
				// the next line is skipped, but never the newline itself.
				while (length > 0 && CanRemoveSymbolGDI(_linepos + length - 1)) {
					length--;
				}
				while (_pos < _text.Length && CanRemoveSymbolGDI(_pos)) {
					_pos++;
				}
			}
			// jump over existing newline char
			if (_pos < _text.Length && IsNewLineGDI(_text[_pos])) {
				_pos++;
			}

			_lines.Add(_linepos, length);
			if (_trimming) {
				_lines[_lines.Count - 1].UpdateTrimmingLine(_textFormatFlags, _drawBounds.Width);
			}
			_linepos = _pos;
			_drawTop += _height;
		}

		internal int GetNextWordGDI(int startIndex, int textLength)
		{
			// removing fist return keys:
			if (Char.IsWhiteSpace(_text[startIndex])) return 1;

			int wordEnd = startIndex + 1;
			while (wordEnd < textLength && !Char.IsWhiteSpace(_text[wordEnd]) && !IsNewLineGDI(_text[wordEnd])) {
				wordEnd++;
			}

			return wordEnd - startIndex;
		}

		private bool CanRemoveSymbolGDI(int pos)
		{
			// skip if not white space and new line
			if (!Char.IsWhiteSpace(_text[pos]) || IsNewLineGDI(_text[pos])) {
				return false;
			} else {
				return true;
			}
		}

		private static bool IsNewLineGDI(char ch)
		{
			return ch == c_newLineChar;
		}

		private void CreateNoWrapLinesGDI()
		{
			_lines.Add(0, _text.Length);
			_lines[0].UpdateTrimmingLine(_textFormatFlags, _drawBounds.Width);
		}

		private void CreateWrapLinesGDI()
		{
			while (_pos < _text.Length && CanAddOneMoreLineGDI(_drawTop)) {
				// removing fist return keys
				while (_pos < _text.Length && IsNewLineGDI(_text[_pos])) {
					AddNewLineToListGDI();
				}
				// Wrapping stops once a single char is wider than the bounds, because no line
				// could hold it.
				if (_pos >= _text.Length || !CanAddOneMoreLineGDI(_drawTop) || _widths[_pos] > _drawBounds.Width) {
					break;
				}
				// finding next word end
				int wordLength = GetNextWordGDI(_pos, _text.Length);
				// A word that still fits keeps extending the current line; otherwise the line is
				// closed before the word.
				if (GetTextWidthGDI(_linepos, _pos - _linepos + wordLength) <= _drawBounds.Width) {
					// if there is some more text
					_pos += wordLength;
				} else {
					if (_pos - _linepos > 0) {
						AddNewLineToListGDI();
					} else { // a word will be wrapped, there is nothing to move to next line
						// A word wider than the line is split at the last char that fits, counting
						// the overhang of that char.
						int wordWidth = _widths[_pos];
						for (int i = 1; i < wordLength; i++) {
							if (wordWidth + _widths[_pos + i] + GetCharABCWidthsGDI(_pos + i) > _drawBounds.Width) {
								_pos += i;
								break;
							} else {
								wordWidth += _widths[_pos + i];
							}
						}
						AddNewLineToListGDI();
						// wordLength == 1 ensures rendering of text with short and long words on small width
						if (wordLength == 1) {
							break;
						}
					}
				}
			}
			if (_pos - _linepos > 0) {
				// semd text if there is some more text
				AddNewLineToListGDI();
			}

			// update trimming for the last line if something was truncated
			if (_pos < _text.Length - 1 && _lines.Count > 0) {
				_lines[_lines.Count - 1].UpdateTrimmingLine(_textFormatFlags, _drawBounds.Width, true, _text);
			}

			// clean up variables, before new render
			_pos = 0;
		}

		internal int GetTextWidthGDI(int startIndex, int length)
		{
			if (length == 0) return 0;
			int output = 0;
			for (int i = 0; i < length; i++) {
				output += _widths[startIndex + i];
			}

			// The ABC value of the last char is added once, so its overhang is counted at the end
			// of a run. Zero length gives 0, with no lookup.
			return output + GetCharABCWidthsGDI(startIndex + length - 1);
		}

		internal int GetCharABCWidthsGDI(int index)
		{
			return GetCharABCWidthsGDI(_text[index]);
		}

		internal int GetCharABCWidthsGDI(char ch)
		{
			if (_abcWidths == null) return 0;
			if (ch < this._firstChar) {
				return 0;
			}
			int pos = (int)ch - (int)_firstChar;
			if (this._abcWidths.Length <= pos) {
				return 0;
			}
			return this._abcWidths[pos];
		}

		private void DrawTextLinesBackgroundGDI(IntPtr hdc)
		{
			if (_text.Length == 0) return;

			// If the lines are taller than the bounds, drawing is clipped even when nothing asked
			// for it.
			_isCliped = _isCliped || _drawBounds.Height < _height * _lines.Count;
			_drawBounds = CorrectRectangleTopGDI(_drawBounds, _height * _lines.Count);
			for (int i = 0; i < _lines.Count; i++) {
				Rectangle lineBounds = new Rectangle(_drawBounds.X, _drawBounds.Y + i * _height, _drawBounds.Width, _height);
				DrawTextLineBackgroundGDI(hdc, _lines[i], lineBounds);
			}
		}

		private Rectangle CorrectRectangleTopGDI(Rectangle bounds, int height)
		{
			// When trimmed text overflows, it stays top-aligned so the first line with the
			// ellipsis remains visible.
			if (bounds.Height < height && _trimming) {
				// nooop
			} else {
				if (bounds.Height != _height) {
					if (_textFormatFlags.HasFlag(TextFormatFlags.VerticalCenter)) {
						// Math.Max keeps the block from moving above the top of the bounds when it
						// is taller than them.
						bounds.Y = Math.Max(bounds.Y, bounds.Y + (bounds.Height - height) / 2);
					} else if (_textFormatFlags.HasFlag(TextFormatFlags.Bottom)) {
						bounds.Y = Math.Max(bounds.Y, bounds.Y + bounds.Height - height);
					}
				}
			}

			return bounds;
		}

		private void DrawTextLineBackgroundGDI(IntPtr hdc, TextLine line, Rectangle bounds)
		{
			bounds = CorrectRectangleLeftGDI(bounds, line);
			DrawTextLineBackgroundHighlightGDI(hdc, line.Position, line.Length, bounds.X, bounds.Y);

			// calculate elipsis place
			if (line.HasElipsis) {
				// The second part of a trimmed line starts after the ellipsis, past the first
				// part's TextWidth.
				bounds.X += line.ElipsisWidth;
			}

			// section 2:
			if (line.Length2 > 0) {
				DrawTextLineBackgroundHighlightGDI(hdc, line.Position2, line.Length2, bounds.X + line.TextWidth, bounds.Y);
			}
		}

		private Rectangle CorrectRectangleLeftGDI(Rectangle bounds, TextLine line)
		{
			if (_textFormatFlags.HasFlag(TextFormatFlags.HorizontalCenter)) {
				int lineWidth = line.LineWidth;
				bounds.X += (bounds.Width - lineWidth) / 2;
			} else if (_textFormatFlags.HasFlag(TextFormatFlags.Right)) {
				int lineWidth = line.LineWidth;
				bounds.X += (bounds.Width - lineWidth);
			}

			return bounds;
		}

		/// <summary>
		/// index of the end of the highlighted text
		/// </summary>
		int HighlightEndIndex { get { return this._highlightStartIndex + this._highlightLength; } }

		// check if highlight will apply to current text line
		// called for every TextLine before drawing
		private bool IsTextHighLightedGDI(int textPos, int textLen)
		{
			int textLineEnd = textPos + textLen;
			// execute test bellow only if searchedText could be on the current textLine
			if (textPos <= _highlightStartIndex && textLineEnd >= _highlightStartIndex

				|| textLineEnd >= HighlightEndIndex && textPos <= HighlightEndIndex

				|| textPos >= _highlightStartIndex && textLineEnd <= HighlightEndIndex
				) {
				return true;
			}
			return false;
		}


		private void ReplaceTabsWithSpaces(int startPos, int length, int x, int y)
		{
			string textToRender = (startPos == 0) && (length == _text.Length) ? _text : _text.Substring(startPos, length);

			if (textToRender.Length == 0) return;
			// replace tabs with space
			textToRender = textToRender.Replace(c_tabStopChar, c_spaceChar);

		}

		private void CalculateNewTextLineGDI(ref int startPos, ref int length, ref int x, int y, int highLightLen)
		{
			ReplaceTabsWithSpaces(startPos, highLightLen, x, y);
			x = x + GetTextWidthGDI(startPos, highLightLen);
			startPos = startPos + highLightLen;
			length = length - highLightLen;
		}

		// with highlighting
		private void DrawTextLineBackgroundHighlightGDI(IntPtr hdc, int startPos, int length, int x, int y)
		{
			if (IsTextHighLightedGDI(startPos, length)) {
				// get highlightLength regards to startIndex:
				if (startPos < _highlightStartIndex) {
					CalculateNewTextLineGDI(ref startPos, ref length, ref x, y, _highlightStartIndex - startPos);
				}

				// The fill is cut at whichever comes first, the end of the line or the end of the
				// match.
				int highLightLen = length < HighlightEndIndex - startPos ? length : HighlightEndIndex - startPos;
				DrawTextLineBackgroundHighlightNativeGDI(hdc, ref startPos, ref length, ref x, y, highLightLen);

				if (length > 0) {
					ReplaceTabsWithSpaces(startPos, length, x, y);
				}
			} else {
				// isn't highlighted - draw normaly
				ReplaceTabsWithSpaces(startPos, length, x, y);
			}
		}

		// draws highlightedText
		private void DrawTextLineBackgroundHighlightNativeGDI(IntPtr hdc, ref int startPos, ref int length, ref int x, int y, int highLightLen)
		{
			Rectangle colRect = new Rectangle(x, y, GetTextWidthGDI(startPos, highLightLen), _height);

			// The fill is cut at the right clip edge, and its width never goes below 0.
			if (!_clipedBounds.IsEmpty && colRect.Right >= _clipedBounds.Right) {
				// for clip region use clipBounds, if exists
				colRect.Width = Math.Max(0, _clipedBounds.Right - colRect.X);
			}

			// draw highlighted text
			if (_hightlightColor != Color.Empty) {
				// Each fill creates a GDI brush and deletes it straight away, so no brush handle
				// is kept.
				IntPtr brush = Win32.CreateSolidBrush(_hightlightColor);
				Win32.FillRect(hdc, colRect, brush);
				Win32.DeleteObject(brush);
			}
		}
		#endregion
		#endregion

		#region Common methods
		/// <summary>
		/// returns hdc from Graphics. does nothing if hdc is already acquired
		/// </summary>
		private void PrepareHdc()
		{
			// Only one HDC is held at a time, so nested PrepareHdc and ReleaseHdc pairs do not
			// lock the Graphics twice.
			if (_graphics != null && _hdc == IntPtr.Zero) {
				_hdc = _graphics.GetHdc();
			}
		}

		/// <summary>
		/// Releases hdc acquired from Graphics
		/// </summary>
		private void ReleaseHdc()
		{
			if (_graphics != null && _hdc != IntPtr.Zero) {
				// ReleaseHdcInternal is used because the handle came from GetHdc on this same
				// Graphics.
				_graphics.ReleaseHdcInternal(_hdc);
				_hdc = IntPtr.Zero;
			}
		}

		// readonly properties from GDI measurmetns
		internal string Text
		{ get { return _text; } }

		internal int[] Widths
		{ get { return _widths; } }

		private Point Offset
		{
			get
			{
				if (!_matrixReady)
					UpdateMatrix();

				return _offset;
			}
		}

		private void UpdateMatrix()
		{
			_matrix = null;
			_offset = Point.Empty;
			_offsetEx = Point.Empty;

			if (_graphics != null) {
				// The offset keeps only the translation of the transform and truncates it to whole
				// pixels.
				_matrix = _graphics.Transform;
				// for clipping
				PrepareHdc();
				try {
					Win32.POINT pt;
					pt = new Win32.POINT();
					Win32.GetViewportOrgEx(_hdc, ref pt);
					this._offsetEx = new Point(pt.x, pt.y);
				} finally {
					ReleaseHdc();
				}
			}

			if (_matrix != null) {
				_offset = new Point((int)_matrix.OffsetX, (int)_matrix.OffsetY);
			}

			_matrixReady = true;
		}

		private Point OffsetEx
		{
			get
			{
				if (!_matrixReady)
					UpdateMatrix();

				return _offsetEx;
			}
		}

		#endregion

		#region for GDI+ highlighting

		/// <summary>
		/// Draw text with highlight units
		/// </summary>
		internal void DrawSearchedStringGDIPlus(Rectangle bounds, string text, string matchedText, Font font, StringFormat stringFormat, Brush foreBrush, Brush highlightBrush, int containsStartIndex)
		{
			if (!string.IsNullOrEmpty(text)) {
				if (containsStartIndex > -1) {
					int containsLength = string.IsNullOrEmpty(matchedText) ? 0 : matchedText.Length;

					_requireAPIClipping = true;

					SaveClip();

					int rangesCount = 0;
					// The three ranges are the text before the match, the match, and the text
					// after it. Range 1 is the only one filled.
					CharacterRange[] cr = new CharacterRange[]{
						new CharacterRange(0, containsStartIndex),
						new CharacterRange(containsStartIndex, containsLength),
						new CharacterRange(containsStartIndex + containsLength, text.Length - containsLength - containsStartIndex)
					};
					stringFormat.SetMeasurableCharacterRanges(cr);

					// substring rectangles
					Region[] regions = _graphics.MeasureCharacterRanges(text, font, bounds, stringFormat);
					// exclude char ranges regions
					for (rangesCount = 0; rangesCount < regions.Length; rangesCount++) {
						// All range rectangles are cut out of the clip here.
						_graphics.SetClip(regions[rangesCount].GetBounds(_graphics), CombineMode.Exclude);
					}

					for (rangesCount = 0; rangesCount < regions.Length; rangesCount++) {
						RectangleF regionBounds = regions[rangesCount].GetBounds(_graphics);
						// SetClip then replaces the clip with each range's own rectangle, so the
						// earlier exclusions are lost.
						this.SetClip(Rectangle.Ceiling(regionBounds));
						// exclude all other regions from the clip
						for (int i = 0; i < regions.Length; i++) {
							if (i != rangesCount) {
								this.ExcludeClip(regions[i]);
							}
						}

						Rectangle rect = new Rectangle((int)regionBounds.X, (int)regionBounds.Y, (int)regionBounds.Width, (int)regionBounds.Height);

						// draw highlight
						if (rangesCount == 1) {
							_graphics.FillRectangle(highlightBrush, rect);
						}
					}

					// clean up regions
					for (rangesCount = 0; rangesCount < regions.Length; rangesCount++) {
						regions[rangesCount].Dispose();
					}
					// The saved clip is restored before DrawString, so the text is drawn with the
					// caller's clip, not a range clip.
					RestoreClipRelease();
				}

				_graphics.DrawString(text, font, foreBrush, bounds, stringFormat);
			}
		}

		private void SaveClip()
		{
			if (_graphics != null) {
				Region oldClipRegion = _graphics.Clip;
				IntPtr oldClipRegionAPI = IntPtr.Zero;
				if (_requireAPIClipping) {
					// get the old clip region. This code is modeled
					// after the implementation of Graphics.Clip
					PrepareHdc();
					try {
						if (_hdc != IntPtr.Zero) {
							oldClipRegionAPI = Win32.CreateRectRgn(0, 0, 0, 0);
							// GetClipRgn returns 1 only when a clip region exists. Otherwise the
							// handle stays zero, and restoring selects a null region, which
							// removes API clipping.
							if (Win32.GetClipRgn(_hdc, oldClipRegionAPI) != 1) {
								Win32.DeleteObject(oldClipRegionAPI);
								oldClipRegionAPI = IntPtr.Zero;
							}
						}
					} finally {
						ReleaseHdc();
					}
				}
				this.SetClipState(oldClipRegion, oldClipRegionAPI);
			}
		}

		private void SetClipState(Region clipRegion, IntPtr clipRegionAPI)
		{
			_clipRegion = clipRegion;
			_clipRegionAPI = clipRegionAPI;
		}

		private void SetClip(Rectangle bounds)
		{
			if (_graphics != null) {
				_graphics.SetClip(bounds);
				if (_requireAPIClipping) {
					APISetClip(bounds);
				}
			}
		}
		private void APISetClip(Rectangle bounds)
		{
			// Empty rectangles leave the current API clip unchanged.
			if (bounds.Width < 1 || bounds.Height < 1) return;// no need
			// offset for printing
			bounds = CalcClipRectangle(bounds);

			IntPtr clipRegion = IntPtr.Zero;
			PrepareHdc();
			try {
				if (_pointPair == null) {
					_pointPair = new Win32.POINT[2];
				}
				// set two extremes of the rectangle, so the GDI
				// can handle the translation of the matrix
				_pointPair[0] = new Win32.POINT(bounds.Left, bounds.Top);
				_pointPair[1] = new Win32.POINT(bounds.Right, bounds.Bottom);
				// The corners go through LPtoDP so the GDI world transform is applied. The
				// viewport origin is then subtracted because clip regions are in device
				// coordinates relative to it.
				Win32.LPtoDP(_hdc, _pointPair, _pointPair.Length);

				Win32.POINT viewportOrigin;
				viewportOrigin = new Win32.POINT();
				Win32.GetViewportOrgEx(_hdc, ref viewportOrigin);

				clipRegion = Win32.CreateRectRgn(_pointPair[0].x - viewportOrigin.x, _pointPair[0].y - viewportOrigin.y, _pointPair[1].x - viewportOrigin.x, _pointPair[1].y - viewportOrigin.y);
				// Mode 5 is RGN_COPY, which replaces the DC clip region.
				Win32.ExtSelectClipRgn(_hdc, clipRegion, 5);
			} finally {
				ReleaseHdc();
			}
			// ExtSelectClipRgn copies the region, so the handle can be deleted afterwards; this
			// also runs when it is zero.
			Win32.DeleteObject(clipRegion);
		}
		/// <summary>
		/// calculates the clip rectangle
		/// </summary>
		private Rectangle CalcClipRectangle(Rectangle r)
		{
			r.Offset(this.Offset);
			r.Offset(this.OffsetEx);
			return r;
		}

		private void ExcludeClip(Region region)
		{ // Graphics behaves as expected
			// GraphicsContainers are handled by the graphics.Clip
			if (_graphics != null && region != null) {
				_graphics.ExcludeClip(region);
				if (_requireAPIClipping) {
					// GetHrgn creates a new handle that has to be deleted. It is only deleted when
					// an HDC was obtained.
					IntPtr hrgn = region.GetHrgn(_graphics);
					PrepareHdc();
					try {
						if (_hdc != IntPtr.Zero && hrgn != IntPtr.Zero) {
							// Mode 3 is RGN_DIFF, which removes the region from the current DC
							// clip.
							Win32.ExtSelectClipRgn(_hdc, hrgn, 3);
							Win32.DeleteObject(hrgn);
						}
					} finally {
						ReleaseHdc();
					}
				}
			}
		}

		// returns the matrix and clip regions to the previous state and releases resources
		private void RestoreClipRelease()
		{
			RestoreClip();
			// The saved region and handle are disposed after the restore, so SaveClip has to run
			// again before the next use.
			DisposeClipRegion();
		}

		private void RestoreClip()
		{
			if (_graphics != null && _clipRegion != null) {
				_graphics.Clip = _clipRegion;
				if (_requireAPIClipping) {
					PrepareHdc();
					try {
						if (_hdc != IntPtr.Zero) {
							Win32.SelectClipRgn(_hdc, _clipRegionAPI);
						}
					} finally {
						ReleaseHdc();
					}
				}
			}
		}

		#endregion
	}


	// used to check combination of enumerator options as the .Net Native Enum.Has cannot process flag.Has combinations
	static class EnumUtil
	{
		/// <summary>
		/// True only when every bit of value is set in variable. Values of different enum types
		/// throw.
		/// </summary>
		internal static bool HasFlag(Enum variable, Enum value)
		{
			if (variable.GetType() != value.GetType()) {
				throw new ArgumentException("The checked flag is not from the same type as the checked variable.");
			}

			ulong num = Convert.ToUInt64(value);
			return ((Convert.ToUInt64(variable) & num) == num);
		}
	}
}
