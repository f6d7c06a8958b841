/*
 * Lays out, measures and paints styled, possibly rotated text with GDI+ as the C1TextBase<double>
 * implementation, working internally in GDI+ document units (1/300 inch). InternalMeasure converts
 * the size limits into those units, resolves which way lines stack for m_NormalAngle, splits the
 * text into lines with or without word wrap, measures each line's ranges, then gives every line a
 * center point and sets the fitted width, height and counts. DrawLine, InternalGetCharPoints,
 * GetLineFragmentPos and GetLineCorners read the widths, centers and range offsets stored by that
 * pass, so they need a prior measure. Widths come from Graphics.MeasureString with the shared s_SF
 * format, and tab and justification spacing lives in per-range TabStops that become StringFormat
 * tab stops whenever a range is measured or drawn. GraphicsContext switches a Graphics to document
 * units and antialiased text for the span of each operation and then puts the old settings back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using WinWin32 = C1.Util.Win.Win32;

namespace C1.FenleVel.Util
{
	/// <summary>
	/// An implementation of <see cref="C1TextBase"/> class using GDI+.
	/// </summary>
	internal class C1GdiPlusText : C1TextBase<double>
	{
		/// <summary>
		/// Created once by the static constructor and shared by all instances; the layout code
		/// passes pairs of values to its G, L, EQ, GEQ and LEQ members and branches on the answers
		/// instead of using the plain comparison operators.
		/// </summary>
		static Utils.FC s_FC;

		/// <summary>
		/// Shared StringFormat for plain measuring and drawing in this class; ranges that carry tab
		/// stops build a copy of it with SetTabStops and dispose that copy, while this shared
		/// instance is not disposed anywhere here.
		/// </summary>
		static System.Drawing.StringFormat s_SF;

		// line break classes used while searching for a wrap position
		const byte BreakClassAlphabetic = 12;
		/// <summary>
		/// Code units whose table entry equals this value are recast as BreakClassAlphabetic during
		/// the wrap search, so a surrogate pair is treated like a letter when looking for break
		/// positions.
		/// </summary>
		const byte BreakClassSurrogate = 27;
		/// <summary>
		/// Spaces are left out of the pairwise break check, and both class trackers in
		/// BuildLinesWrap start out with this value.
		/// </summary>
		const byte BreakClassSpace = 28;

		/// <summary>
		/// Runs once before the type is first used. Starting from GenericTypographic keeps GDI+
		/// from adding its default padding around measured strings; NoWrap keeps MeasureString on
		/// one line even though callers pass int.MaxValue as the width, NoClip leaves DrawString
		/// unclipped, and MeasureTrailingSpaces makes spaces at the end of a string count, which
		/// the space-skipping wrap logic and the justification widths rely on.
		/// </summary>
		static C1GdiPlusText()
		{
			s_FC = new Utils.FC(0.02);
			s_SF = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic);
			s_SF.FormatFlags = System.Drawing.StringFormatFlags.MeasureTrailingSpaces | System.Drawing.StringFormatFlags.NoWrap | System.Drawing.StringFormatFlags.NoClip;
		}

		/// <summary>
		/// Text indent converted into document units at the start of InternalMeasure;
		/// GetLineTextIndent reads it, so indent-dependent queries reflect the most recent measure.
		/// </summary>
		double _textIndent;

		/// <summary>
		/// Value type that, on construction, saves a Graphics' PageUnit and TextRenderingHint and
		/// switches it to Document units with antialiased text; inside a using block its Dispose
		/// puts both settings back. Measurements, font heights and drawing inside such a block
		/// therefore come out in 1/300 inch.
		/// </summary>
		struct GraphicsContext : IDisposable
		{
			public System.Drawing.Graphics Graphics;
			public System.Drawing.GraphicsUnit PageUnit;
			public System.Drawing.Text.TextRenderingHint TextRenderingHint;
			public GraphicsContext(System.Drawing.Graphics graphics)
			{
				this.Graphics = graphics;
				this.PageUnit = graphics.PageUnit;
				this.TextRenderingHint = graphics.TextRenderingHint;

				this.Graphics.PageUnit = System.Drawing.GraphicsUnit.Document;
				this.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			}
			/// <summary>
			/// Explicit implementation, reached through the using statement; clearing Graphics
			/// makes a repeated call on the same value do nothing.
			/// </summary>
			void IDisposable.Dispose()
			{
				if (this.Graphics != null)
				{
					this.Graphics.PageUnit = this.PageUnit;
					this.Graphics.TextRenderingHint = this.TextRenderingHint;
					this.Graphics = null;
				}
			}
		}

		#region unit conversion members

		/// <summary>
		/// Converts a length from the document's resolved unit into GDI+ Document units at the DPI
		/// the document was created with; used for the indent, tab positions and size limits before
		/// layout.
		/// </summary>
		double ConvertFromDocument(double value)
		{
			return Utils.ConvertUnits(value, m_DocumentResolvedUnit, UnitTypeEnum.Document, m_DocumentCreationDpi);
		}

		/// <summary>
		/// Turns a length v into hundredths of an em of a font of fontSizeInPoints: v * 72 / 3 /
		/// size equals (v * 72 / 300 points) / size * 100 when v is in Document units. For v = 300
		/// (one inch) and a 12 pt font: 300 * 24 / 12 = 600, which is six ems. The GetInfo methods
		/// use it to report tab and object widths.
		/// </summary>
		double ConvertToEm100(double v, float fontSizeInPoints)
		{
			// taken from http://support.microsoft.com/kb/63440
			// You can obtain the size EM of the font in following 
			// method.
			// 1) A=72/72.27 point
			//     two pixels per point for 32 bits per pixel
			// 2) B = A EM-Space units 
			//     3 ems per inch. Remember, em-space is device independent.
			// 3) C = [ B * ( character height in points * screen pixels ) ] 
			//    / ( character height in pixels * B )
			//     Screen pixels were known from (1)
			//     Character height in points is known from the mix record.
			//     Character height in pixels can be figured from the 
			//     Windows font structure or GDI functions like MapViewOfFile

			double a = v * 72.0 / 3.0;
            return a / fontSizeInPoints;
		}

		/// <summary>
		/// Reverse of ConvertFromDocument: Document units back to the document's resolved unit,
		/// applied to the values handed out to callers such as fitted sizes, corner points and
		/// fragment positions.
		/// </summary>
		double ConvertToDocument(double value)
		{
			return Utils.ConvertUnits(value, UnitTypeEnum.Document, m_DocumentResolvedUnit, 0, m_DocumentCreationDpi);
		}

		/// <summary>
		/// Point form of the same conversion, applying the creation DPI on both axes.
		/// </summary>
		PointD ConvertToDocument(PointD value)
		{
			return Utils.ConvertUnits(value, UnitTypeEnum.Document, m_DocumentResolvedUnit, 0, 0, m_DocumentCreationDpi, m_DocumentCreationDpi);
		}

		#endregion

		#region calculation

		/// <summary>
		/// Decides whether lines stack vertically (m_HorzDirection 0) or horizontally
		/// (m_VertDirection 0), and maps the auto-size flags onto text length and line stacking.
		/// Right angles settle it by angle alone; other angles use the auto flags, and when both or
		/// neither are automatic the m_Cos and m_Sin values decide.
		/// </summary>
		void CalculateDirections(double maxWidth, double maxHeight, bool autoWidth, bool autoHeight)
		{
			// resolve LinesDirection
			LinesDirectionEnum linesDir = LinesDirection;
			if (linesDir == LinesDirectionEnum.Auto)
			{

                // At 0 or 180 degrees each line runs across the box, so lines follow one another
                // along the vertical axis.
                if ((C1TextBase.s_AngleFC.EQ(m_NormalAngle, 0) || C1TextBase.s_AngleFC.EQ(m_NormalAngle, 180)))
				{
					linesDir = LinesDirectionEnum.Vertical;
				}
                else if (C1TextBase.s_AngleFC.EQ(m_NormalAngle, 90) || C1TextBase.s_AngleFC.EQ(m_NormalAngle, 270))
				{
					linesDir = LinesDirectionEnum.Horizontal;
				}
				else if (autoWidth && autoHeight)
				{
					// Both sizes free: lines stack along the axis the angle is closer to; with
					// m_Cos 0.9 and m_Sin 0.44 they stack vertically.
					linesDir = (Math.Abs(m_Cos) > Math.Abs(m_Sin)) ? LinesDirectionEnum.Vertical : LinesDirectionEnum.Horizontal;
				}
				else if (autoWidth && !autoHeight)
				{
					linesDir = LinesDirectionEnum.Horizontal;
				}
				else if (!autoWidth && autoHeight)
				{
					linesDir = LinesDirectionEnum.Vertical;
				}
				else
				{
					// Both sizes fixed: compares how long a line could be along each axis. With
					// maxWidth 600, maxHeight 300, m_Cos 0.866 and m_Sin 0.5, 600 / 0.866 ≈ 693 is
					// not less than 300 / 0.5 = 600, so lines stack horizontally.
					linesDir = (Math.Abs(maxWidth/m_Cos) < Math.Abs(maxHeight/m_Sin)) ? LinesDirectionEnum.Vertical : LinesDirectionEnum.Horizontal;
				}
			}

			// calculate directions using resolved LinesDirection
			if (linesDir == LinesDirectionEnum.Vertical)
			{
				// A negative sign makes InternalMeasure advance line centers upward instead of
				// downward.
				m_VertDirection = Math.Sign(m_Cos);
				m_HorzDirection = 0;
				// Here a line's length runs along the width, so an automatic width means an
				// automatic line length; the horizontal branch swaps the roles.
				AutoTextSize = autoWidth;
				AutoLinesSize = autoHeight;
			}
			else // Horizontal
			{
				m_HorzDirection = Math.Sign(m_Sin);
				m_VertDirection = 0;
				AutoLinesSize = autoWidth;
				AutoTextSize = autoHeight;
			}
		}

		/// <summary>
		/// Counts how many leading lines fit in space (a length along the stacking axis, in
		/// Document units) and how much room they take, returning that room in the document's unit.
		/// Every line but the final fitted one is charged its spacing height.
		/// </summary>
		void CheckFittedLines(double space, out double fittedSize, out int fittedCount)
		{
			fittedSize = 0;
			fittedCount = 0;

			double lastSpacingSize = 0.0;
			double lastLineSize = 0.0;

			fittedCount = 0;
			while (fittedCount < m_Lines.Count)
			{
				Line line = (Line)m_Lines[fittedCount];

				double spacingSize = GetLineSpacingRotatedHeight(line);
				double lineSize = line.RotatedHeight;
				// Stops at the first line whose spacing height or own height, added to the running
				// total, trips an s_FC.G check against space.
				if (s_FC.G((fittedSize + spacingSize), space) || s_FC.G((fittedSize + lineSize), space))
				{
					// Own height trips the check: this line is dropped and the previous line's
					// spacing is swapped for its plain height. Two lines of height 100 with
					// spacing 150 reach 300; with the third one dropped, fittedSize becomes 300 -
					// (150 - 100) = 250.
					if (s_FC.G((fittedSize + lineSize), space))
					{
						//prev line doesn't fit
						fittedSize = fittedSize - (lastSpacingSize - lastLineSize);
					}
					else
					{
						//last line don't has spacing
						fittedSize = fittedSize + lineSize;
						++fittedCount;
					}

					// The loop sums in Document units; the result is converted once on the way
					// out.
					fittedSize = ConvertToDocument(fittedSize);
					return;
				}

				fittedSize += spacingSize;
				lastSpacingSize = spacingSize;
				lastLineSize = lineSize;
				++fittedCount;
			}

			// The loop got through every line: the total holds one spacing too many, so the last
			// spacing is replaced by the last line's height. Three lines of 100 at spacing 150
			// give 450 - 150 + 100 = 350; with no lines both outputs come from zero.
			if (fittedCount >= m_Lines.Count)
			{
				fittedCount = m_Lines.Count;
				fittedSize = ConvertToDocument(fittedSize - lastSpacingSize + lastLineSize);
			}
		}

		double GetLineTextIndent(int lineIndex)
		{
			if ((lineIndex == 0 && IsNewParagraph) || (lineIndex > 0 && m_Lines[lineIndex - 1].CrLf))
			{
				return s_FC.LEQ(_textIndent, 0) ? 0 : _textIndent;
			}
			else
			{
				return s_FC.LEQ(_textIndent, 0) ? Math.Abs(_textIndent) : 0;
			}
		}

		/// <summary>
		/// Returns the room used by a line of text. It can be greater or equal to the
		/// text height depending on the line spacing.
		/// </summary>
		double GetLineSpacingRotatedHeight(Line line)
		{
			// A RotatedHeight of 100 with LineSpacing 1.5 reserves 150; the final line in
			// MeasureLines and InternalMeasure uses RotatedHeight alone.
			return line.RotatedHeight * LineSpacing;
		}

		/// <summary>
		/// Width in Document units of the chars [from, from + length) of the whole text; from is an
		/// index into the full text, not into the item. Object items ignore the range and return
		/// their prepared width.
		/// </summary>
		double GetTextRangeWidth(C1TextBase.ItemBase item, int from, int length)
		{
			if (item is ObjectItem)
			{
				return ((ObjectItem)item).Width;
			}

			string str = this.Substring(from, length);
			// Uses RealFont, so sub- and superscript text is measured at its reduced size; the
			// int.MaxValue width together with NoWrap keeps the string on one line.
			return m_DocumentCreationGraphics.MeasureString(str, ((TextItem)item).RealFont, int.MaxValue, s_SF).Width;
		}

		/// <summary>
		/// Char box relative to the range's own origin; for an inline object the whole object is
		/// the box.
		/// </summary>
		RectangleD GetCharRect(Line line, LineRange range, int charIndex)
		{
			if (range is LineObjectRange)
			{
				LineObjectRange lor = (LineObjectRange)range;
				return new RectangleD(0, 0, lor.Width, lor.Height);
			}
			else
			{
				LineTextRange ltr = (LineTextRange)range;
				return ltr.GetCharRect(this, line, charIndex);
			}
		}

		/// <summary>
		/// Width of text that may span several items, summed item by item: the tail of the first
		/// item, each middle item whole and the head of the last. BuildLinesWrap calls it for the
		/// text since the last tab or the line start.
		/// </summary>
		double GetTextWidth(int from, int length)
		{		
			int fromItem, fromCharInItem;
			GetItemByCharIndex(from, out fromItem, out fromCharInItem);		
			int toItem, toCharInItem;
			// A length of -1 means through the last char of the last item.
			if (length == -1)
			{
				toItem = m_Items.Count - 1;
				toCharInItem = m_Items[toItem].Length - 1;
			}
			else
			{   
				GetItemByCharIndex(from + length - 1, out toItem, out toCharInItem);
			}
			double width;
			// Start and end in one item: one measurement of the range as given.
			if (fromItem == toItem)
			{
				width = GetTextRangeWidth(m_Items[fromItem], from, length);
			}
			else
			{
				// From the start char to the end of the first item.
				width = GetTextRangeWidth(m_Items[fromItem],
					m_Items[fromItem].From + fromCharInItem, m_Items[fromItem].Length - fromCharInItem);
				for (int index = fromItem + 1; index < toItem; index++)
				{
					width += GetTextRangeWidth(m_Items[index], m_Items[index].From,
						m_Items[index].Length);
				}
				width += GetTextRangeWidth(m_Items[toItem], m_Items[toItem].From,
					toCharInItem + 1);
			}
			return width;
		}

		/// <summary>
		/// Splits m_Text into m_Lines so each line fits m_TextAlignSize. For each line it walks
		/// chars from start, adding tab jumps and measured text widths, until a CR or LF or until
		/// the width overflows; then it picks the break: after a run of spaces, at the last Unicode
		/// line-break opportunity, or mid-word when there is none. Trailing spaces stay in the
		/// line's length but are left out of lengthNoSpaces.
		/// </summary>
		void BuildLinesWrap()
		{
			int nextIndex;

			// location where next line should start
			int start = 0;
			// Each pass must leave index beyond start or this loop would not end; that is why a
			// lone first char that already overflows is taken anyway below.
			while (start < m_Text.Length)
			{
				int index = start;
				int breakPos = index;

                TabAlignmentEnum tabAlign = TabAlignmentEnum.Left;

                // m_Lines.Count is the index the new line will get, so this indent matches what
                // GetLineTextIndent returns for that line later.
                double lineTextIndent = GetLineTextIndent(m_Lines.Count);
                double tabStopFrom = lineTextIndent;
                double tabStopTo = lineTextIndent;
                // width tracks the right edge of the line so far; tabStopFrom and tabStopTo bound
                // the gap the last tab jumps over.
                double width = lineTextIndent;



                // go through while index does not get out of text range
				// or character at index is not line feed or carriage return
				// or it does not make exceed maximal width specified
				while (index < m_Text.Length && m_Text[index] != '\r' &&
					m_Text[index] != '\n')
				{
					// A tab moves width to the next stop and resets breakPos, so the text after it
					// is measured on its own for the stop's alignment.
					if (m_Text[index] == '\t')
					{
						// find next existing tab position to the right of the text location
						int currTabStopIndex = 0;
						// Skips stops that pass the s_FC.LEQ test against the current width,
						// leaving the first stop beyond it.
						while ((currTabStopIndex < m_TabPositions.Count) &&
							s_FC.LEQ(GetTabPosition(currTabStopIndex), width))
							currTabStopIndex++;

						if (currTabStopIndex < m_TabPositions.Count)
						{
							// if tab stop is out of visible area, skip it and go to the next line
							if (s_FC.G(GetTabPosition(currTabStopIndex), m_TextAlignSize))
							{
								// The tab is consumed by this line and the line ends there; the
								// text after it starts the next line.
								index++;
								break;
							}
							tabStopFrom = width;
							tabStopTo = GetTabPosition(currTabStopIndex);
						    tabAlign = m_TabPositions[currTabStopIndex].Alignment;
						}
						else // if there is not tab stoppage to the right specified, use default one
						{
							int fromItem, fromCharInItem;
							GetItemByCharIndex(index, out fromItem, out fromCharInItem);
							TextItem textItem = m_Items[fromItem] as TextItem;
							// With no stop left, the tab advances by four times the height of the
							// font of the item that holds the tab.
							double charWidth = textItem.RealFont.GetHeight(this.m_DocumentCreationGraphics) * 4;

							// If tab stop is out of visible area, skip it and go to the next line.
							if (s_FC.G(width + charWidth, m_TextAlignSize))
							{
								index++;
								break;
							}
							tabStopFrom = width;
							tabStopTo = width + charWidth;
						    tabAlign = TabAlignmentEnum.Left;
						}
						// After a tab, width sits at the stop, and breakPos moves past the tab so
						// the following text is measured from there.
						width = tabStopTo;

						// empty line where text was substituted by tabstop was handled incorrectly
						breakPos = ++index;
					}
					else
					{
						// Calculate rightmost point of text if tab stop type is other then left one
						double strWidth = GetTextWidth(breakPos, index - breakPos + 1);

					    // Computes the line's right edge from strWidth, the text since breakPos.
					    // For text 80 wide after a stop at 300 with tabStopFrom 100: Right ends at
					    // 300, Center at 300 + 40 = 340, Left at 380. When the s_FC.GEQ check
					    // fails, the text starts at tabStopFrom instead. Before any tab this is
					    // Left with tabStopTo at the indent, so width is indent plus text.
					    switch (tabAlign)
					    {
                            case TabAlignmentEnum.Center:
								if (s_FC.GEQ(tabStopTo - (strWidth / 2), tabStopFrom))
									width = tabStopTo + (strWidth / 2);
								else
									width = tabStopFrom + strWidth; // it can fit because width already > tabStopFrom + strWidth / 2
								break;
					        case TabAlignmentEnum.Right:
								if (s_FC.GEQ(tabStopTo - strWidth, tabStopFrom))
									width = tabStopTo;
								else
									width = tabStopFrom + strWidth; // it can fit because width already > tabStopFrom + strWidth
								break;
                            default:
                                width = tabStopTo + strWidth;
                                break;
								
					    }

						// if tab stop starts or text before tab stop starts at location
						// that is out of visible area, stop measuring text, it will be continued 
						// on the next line								
						if (s_FC.G(width, m_TextAlignSize)) break;

						// move to the next character
						index++;
					}
				}

				// Taken before index moves on, since the break search below only runs when index
				// is not at a CR or LF.
				bool lineHasCrLf = index < m_Text.Length && (m_Text[index] == '\r' || m_Text[index] == '\n');

				// if text range to wrap on is available, wrap the text
				if ((index < m_Text.Length) && m_Text[index] != '\r' && m_Text[index] != '\n')
				{
					int textIndex;
					// Not even the first char fits: it goes on this line by itself.
					if (index == start)
					{
						index++;
					}
					else
					{
						// Stopped on a space: the whole run of spaces stays on this line and the
						// next line starts at the following word.
						if (m_Text[index] == ' ')
						{
							// force wrap - go to the first character after ' ' blank
							while ((index < m_Text.Length) && (m_Text[index] == ' ')) index++;
						}
						else // otherwise, go to the first character 
						{    // that can not cause break before it or break after it
							// Scans start..pos and keeps the last position where the break tables
							// allow a break; curCharIndex ends as the index of the char after
							// which to break, or -1.
							int pos = index;
							textIndex = start;
							byte prevBreakClass = BreakClassSpace;
							byte nextBreakClass = BreakClassSpace;
							bool surLow = false;
							int prevCharIndex = -1;
							int curCharIndex = -1;
							while (textIndex < pos)
							{
								int charStep = 1;
								surLow = false;
								// The class table is indexed by UTF-16 code unit.
								byte breakClass = C1UnicodeBreakInfo.UnicodeBreakClasses[m_Text[textIndex]];

								// Check for surrogates
								if (breakClass == BreakClassSurrogate)
								{
									// surLow indicates that high surrogate is current
									breakClass = BreakClassAlphabetic;
									// Check if high surrogate is followed by low
									if ((C1UnicodeBreakInfo.GetSurrogateType(m_Text[textIndex]) == C1SurrogateTypeEnum.High) &&
										(textIndex < (pos - 1)) &&
                                        (C1UnicodeBreakInfo.GetSurrogateType(m_Text[textIndex + 1]) == C1SurrogateTypeEnum.Low))
									{
										// A high surrogate followed by a low one is classed once
										// and the loop steps over both halves.
										surLow = true;
										charStep = 2;
									}
								}

								// Spaces never become prevBreakClass; they only matter through
								// nextBreakClass.
								if (breakClass != BreakClassSpace)
								{
									// The first non-space char has nothing before it to pair with.
									if (prevCharIndex != -1)
									{
										// Get breaking operation kind between next and previous charactrers
										C1BreakOpportunityEnum opKind = C1UnicodeBreakInfo.BreakOpMatrix[prevBreakClass, breakClass];
										// addition surrogate char is following high one - adjust counters
										if ((opKind == C1BreakOpportunityEnum.Direct) ||
											((opKind == C1BreakOpportunityEnum.Indirect) && 
											(textIndex != 0) && 
											(nextBreakClass == BreakClassSpace)))
										{
											// Direct allows a break after the previous non-space
											// char; Indirect allows it only when the code unit
											// just before textIndex is a space, which
											// nextBreakClass still holds at this point. Later
											// matches overwrite earlier ones, so the last
											// opportunity wins.
											curCharIndex = prevCharIndex;
										}
									}
									// For a surrogate pair this is the low half, so a break after
									// it never splits the pair.
									prevCharIndex = (surLow ? textIndex + 1 : textIndex);
									prevBreakClass = breakClass;
								}
								
								// Records this code unit's class for the next iteration's Indirect
								// check.
								nextBreakClass = breakClass;

								// Move to next text character
								textIndex += charStep;
							}

							// No opportunity found: the line breaks exactly at the overflowing
							// char.
							if (curCharIndex == -1)
							{
								index = pos;
							}
							else
							{
								index = curCharIndex + 1;
							}
						}

						// Spaces after the break belong to this line, so the next line does not
						// begin with them.
						while ((index < m_Text.Length) && (m_Text[index] == ' '))
							index++;
					}
				}

				// Save position where search for the end of line starts
				nextIndex = index;
				// Check if a new paragraph starts on the current line
				FindEndOfLineBreak(m_Text, ref index);
				// Walks back over trailing spaces for lengthNoSpaces. CreateLine gets the length
				// without the line end (nextIndex), the full length up to where FindEndOfLineBreak
				// left index, and the length without trailing spaces.
				int noSpacesIndex = nextIndex;
				while ((noSpacesIndex > start) && (m_Text[noSpacesIndex - 1] == ' ')) noSpacesIndex--;
				// Create new line
				m_Lines.Add(CreateLine(start, nextIndex - start, index - start, noSpacesIndex - start, lineHasCrLf));

				// The next line starts where FindEndOfLineBreak left index.
				start = index;
			}
		}

		/// <summary>
		/// Move to the next character in line.
		/// </summary>
		bool NextCharInLine(Line line, ref int charIndex, ref int rangeIndex, ref int charIndexInRange)
		{
			// Advances one char and returns true only when it leaves the current range, with
			// rangeIndex on the next non-empty range (or line.Count past the end) and
			// charIndexInRange reset to 0. Callers use the true result to close the width of the
			// range just left.
			charIndex++;
			charIndexInRange++;

			if (charIndexInRange < line[rangeIndex].Length)
				return false;

			// Zero-length ranges are skipped, so the cursor does not rest on an empty range.
			do
			{
				rangeIndex++;
			}
			while (rangeIndex < line.Count && line[rangeIndex].Length == 0);

			charIndexInRange = 0;
			return true;
		}

		/// <summary>
		/// Gets distance from the left edge of text alignment rectangle to the right edge of
		/// the specified tab stop in document units. 
		/// </summary>
		/// <param name="tabIndex">index of the tab stop in <see cref="C1TextBase.TabPositions"/> collection</param>
		/// <returns><see cref="C1TextBase.TabPositions"/>[tabIndex].Position converted to document units.</returns>
		double GetTabPosition(int tabIndex)
		{
			// Stops are kept in the document's unit, so each lookup converts; both tab searches
			// call this for every stop they pass.
			return ConvertFromDocument(m_TabPositions[tabIndex].Position);
		}


		/// <summary>
		/// Calculates width of the given text line
		/// </summary>
		/// <param name="lineIndex">Index of the line in collection</param>
		void CalculateLineWidth(int lineIndex)
		{
			// determine the end of text
			Line line = (Line)m_Lines[lineIndex];
			// Sets line.Width and each text range's Width, and adds tab stops to ranges for tabs
			// and for justification. Without tabs the widths are measured range by range; with
			// tabs a char walk tracks where the text after each tab lands for that stop's
			// alignment. Then, when justification applies to this line, the leftover width is
			// spread over the spaces after the last tab as extra tab stops.
			int textLength = GetLineTextLength(line);
			int end = line.From + textLength;

			// position where justification starts: char index, range index and char index in range
			int charStoppingFromSpace = -1;
			// Justification cursor: absolute char index, range index and char index within the
			// range. It ends up on the last tab, or just before the line start, and is moved one
			// char on before justifying.
			int tabStoppingTextRangeIndex = -1;
			int firstCharIndex = -1;

			// Each tab resets this count, so only spaces after the last tab are counted for
			// justification.
			int blanks = 0;

			// tab impact to line width may be complex thus it will count tabextents
			// at time tabs are encountered
			bool hasTabs = false;

			// Test if text in line contains tabstop
			for (int index = line.From; (index < end) && !hasTabs; index++)
			{
				if (m_Text[index] == '\t')
				{
					hasTabs = true;
					break;
				}
			}

			// No tabs: each range's width is its measured text and line.Width is their sum.
			if (!hasTabs)
			{
				line.Width = 0.0;
				int rangeIndex;
				LineRange range;
				for (rangeIndex = 0; rangeIndex < line.Count; rangeIndex++)
				{
					range = (LineRange)line[rangeIndex];
					LineTextRange textRange = range as LineTextRange;
					if (textRange != null)
					{
						string sub = this.Substring(
							line.From + textRange.From, textRange.Length);
						SizeF szf = m_DocumentCreationGraphics.MeasureString(sub,
                            textRange.Item.RealFont, int.MaxValue, s_SF);
						// With s_SF, trailing spaces count in this width.
						textRange.Width = szf.Width;
						line.Width += textRange.Width;
					}
					else
					{
						line.Width += ((LineObjectRange)range).Width;
					}
				}

				// indexes at char positions cache initial values
				charStoppingFromSpace = (line.From - 1);
				// The cursor starts one char before the line start in range 0, so the
				// NextCharInLine call before justification lands on the first char.
				tabStoppingTextRangeIndex = 0;
				firstCharIndex = -1;
				// count spaces
				for (int index = line.From; index < end; index++)
				{
					if (m_Text[index] == ' ')
						blanks++;
				}
				
				// line info calc complete
			}
			else
			{
				// Tab path: positions are x coordinates along the line, starting after the indent.
				double realLineTextIndent = GetLineTextIndent(lineIndex);
				// start of the text range holding the last tab
				double tabRangeTextFrom = realLineTextIndent;
				// part of the width of the range holding the last tab that lies after it
				double tabRangeTail = 0;
                double textFrom = realLineTextIndent;

				int rangeIndex = 0;         // index of the current range
				int measureFrom = 0;        // first char in range to measure from
				int charIndexInRange = 0;   // index of the current char in range

				// tabStopThrough is the stop of the last tab, tabStopFrom is where that tab began,
				// and tabAlignmentPos is the right edge of the text so far after alignment.
				double tabStopThrough = realLineTextIndent;
				TabAlignmentEnum tabAlignment = TabAlignmentEnum.Left;
				char fillChar = ' ';
				double tabStopFrom = realLineTextIndent;
                double tabAlignmentPos = realLineTextIndent;

				double textWidthAfterTab = 0;
				double prevRangesWidth = 0;
				double rangeWidth = 0;

				// index is absolute; rangeIndex and charIndexInRange follow it through
				// NextCharInLine.
				int index = line.From;
				bool aligned2lineEnd = false;

				while (index < end)
				{
					// check if current character is tab - it's about to end current text range
					// and or provide complex tabstop content for it
					if (m_Text[index] == '\t')
					{
						// save fill char and tabstop for the prior tab
						if (tabStoppingTextRangeIndex >= 0)
						{
							// A new tab closes the previous one: its stop is stored as the x where
							// the text after it starts, relative to the start of the range that
							// holds it, and that range's width is corrected by the change in the
							// gap before that text since the range was closed.
							LineTextRange prevTextRange = line[tabStoppingTextRangeIndex] as LineTextRange; 
							prevTextRange.AddTabStop(firstCharIndex,
							  tabAlignmentPos - textWidthAfterTab - tabRangeTextFrom, fillChar);
							prevTextRange.Width -= (tabRangeTail - (tabAlignmentPos - tabStopFrom - textWidthAfterTab));
						}

						// find next existing tab position to the right of the text location
						int currTabStopIndex = 0;
						// Same stop search as in BuildLinesWrap, measured from the aligned right
						// edge.
						while ((currTabStopIndex < m_TabPositions.Count) &&
							s_FC.LEQ(GetTabPosition(currTabStopIndex), tabAlignmentPos))
							currTabStopIndex++;

						if (currTabStopIndex < m_TabPositions.Count)
						{
							tabStopThrough = GetTabPosition(currTabStopIndex);
                            tabAlignment = m_TabPositions[currTabStopIndex].Alignment;
                            fillChar = m_TabPositions[currTabStopIndex].FillChar;
						}
                        else // if there is not tab stoppage to the right specified, use default one
						{
							// The tab char sits in a text range, whose font gives the default tab
							// width of four font heights.
							LineTextRange tabRange = line[rangeIndex] as LineTextRange; 
							double tabSize = tabRange.Item.RealFont.GetHeight(this.m_DocumentCreationGraphics) * 4;
							tabStopThrough = tabAlignmentPos + tabSize;
							tabAlignment = TabAlignmentEnum.Left;
							fillChar = ' ';
						}

						// Cleared for each tab, so only the last tab's alignment can add to the
						// final stop.
						aligned2lineEnd = false;

                        // save tab stoppage position - 
                        // it will be needed to calculate the rest of range's size
						charStoppingFromSpace = index;
						// Points the justification cursor at this tab, so justification later
						// starts just after the last tab.
						tabStoppingTextRangeIndex = rangeIndex;
						firstCharIndex = charIndexInRange;
						// textFrom is the x where the current range began.
						tabRangeTextFrom = textFrom;

						// set actual tabstop positions
						tabStopFrom = tabAlignmentPos;
						// The tab itself adds no text; the alignment of what follows decides where
						// it ends.
						tabAlignmentPos = tabStopThrough;

						// reset widths of the text following the tab
						textWidthAfterTab = 0;
						prevRangesWidth = 0;
						// Text of the current range after the tab starts one char on.
						measureFrom = charIndexInRange + 1; // +1 becasue '\t' still doesn't make a part of the text

						// ancillary control data reset
						blanks = 0;
					}
					else
					{
						// accumulate blanks amount (provides line justifikation)
						if (m_Text[index] == ' ')
							blanks++;

						// calculate width of the text after the tab
						rangeWidth = GetTextRangeWidth(line[rangeIndex].Item,
							line.From + line[rangeIndex].From + measureFrom,
							charIndexInRange - measureFrom + 1);
						// Text after the tab may span several ranges: earlier ranges' widths plus
						// this range's part up to the current char.
						textWidthAfterTab = prevRangesWidth + rangeWidth;

						// check how does the text fits to tab stop
                        switch (tabAlignment)
                        {
                            case TabAlignmentEnum.Center:
								// With tabStopFrom 100, a stop at 300 and text 80 wide after the
								// tab, centered text ends at 340; when the s_FC.GEQ check fails,
								// the text starts at tabStopFrom instead and aligned2lineEnd is
								// set.
								if (s_FC.GEQ(tabStopThrough - (textWidthAfterTab / 2), tabStopFrom))
								{
									// text will be placed at center
									tabAlignmentPos = tabStopThrough + (textWidthAfterTab / 2);
								}
								else
								{
									// text will be aligned to the right line edge
									tabAlignmentPos = tabStopFrom + textWidthAfterTab;
									aligned2lineEnd = true;
								}

								// Once the text after the tab has crossed into a later range, this
								// range's start moves along with the aligned text.
								if ((tabStoppingTextRangeIndex != rangeIndex) && (tabStoppingTextRangeIndex >= 0))
								{
									// must adjust indent
									textFrom = tabAlignmentPos - rangeWidth;
								}				
								break;
							case TabAlignmentEnum.Right:
								// Right alignment: the text ends at the stop when the check
								// passes, else it starts at tabStopFrom.
								if (s_FC.GEQ(tabStopThrough - textWidthAfterTab, tabStopFrom))
								{
									tabAlignmentPos = tabStopThrough;
								}
								else
								{
									tabAlignmentPos = tabStopFrom + textWidthAfterTab;
									aligned2lineEnd = true;
								}

								if ((tabStoppingTextRangeIndex != rangeIndex) && (tabStoppingTextRangeIndex >= 0))
								{
									textFrom = tabAlignmentPos - rangeWidth;
								}
								break;
							default: // default tabstops are left aligned
								// Left stops, and text before any tab, extend from the stop by the
								// measured width.
								tabAlignmentPos = tabStopThrough + textWidthAfterTab;
								break;
						}
					}

					// Saved because NextCharInLine may move rangeIndex on.
					int indexOfPrevRange = rangeIndex;
					// move to the next character
					if (NextCharInLine(line, ref index, ref rangeIndex, ref charIndexInRange))
					{
						// set text range width
						LineTextRange ltr = line[indexOfPrevRange] as LineTextRange;
						if (ltr != null)
						{
							// Leaving a range: its width spans from where it began to the current
							// aligned edge, which includes any tab gap inside it.
							ltr.Width = (tabAlignmentPos - textFrom);

							if (indexOfPrevRange == tabStoppingTextRangeIndex)
							{
								// For the range holding the tab, remembers the current gap between
								// tab start and aligned text for the later correction.
								tabRangeTail = tabAlignmentPos - tabStopFrom - textWidthAfterTab;
							}
						}

						// The next range starts at the current edge, and its chars are measured
						// from its first char.
						textFrom = tabAlignmentPos;
						prevRangesWidth += rangeWidth;
						measureFrom = charIndexInRange;
					}
				} // end of the cycle

				// close the last tab stop
				if (tabStoppingTextRangeIndex >= 0)
				{
					// Closes the last tab the same way the loop closes earlier ones.
					LineTextRange ltr = line[tabStoppingTextRangeIndex] as LineTextRange;
					double val = tabAlignmentPos - textWidthAfterTab - tabRangeTextFrom;
					// When the last tab's text was placed from tabStopFrom instead of aligned to
					// its stop, the stored position is one unit larger.
					if (aligned2lineEnd)
						val++;
					ltr.AddTabStop(firstCharIndex, val, fillChar);
					ltr.Width -= (tabRangeTail - (tabAlignmentPos - tabStopFrom - textWidthAfterTab));
				}

				// Width leaves out the indent, which GetLineRect and the drawing code add
				// separately.
				line.Width = tabAlignmentPos - realLineTextIndent;
			}

            // Justify with no spaces after the last tab: the line stays as measured.
            if ((blanks <= 0) && (this.m_TextAlign == C1TextBase.AlignmentEnum.Justify))
			{
				// nothing to justify at this line
				return;
			}

			// Justify text
			bool textJustificationRequested = (m_TextAlign == C1TextBase.AlignmentEnum.Justify) ||
				(m_TextAlign == C1TextBase.AlignmentEnum.JustifyChars);

			// The last line of the text and lines that end a paragraph are justified only when the
			// matching flags ask for it.
			if (textJustificationRequested)
			{
				// check restrictions dependent of whether the current line is the last paragraph line
				if (lineIndex == m_Lines.Count - 1)
				{
					// last line of cell is not justified: depends on
					// whether or not justification of the last line is forced
					textJustificationRequested = JustifyLastLine || ForceJustifyOfLastLine;
				}
				else
				{
					if (line.CrLf)
					{
						// last line of paragraph needs additional parameter: whether the 
						// justification of the end of the paragraph is forced
						textJustificationRequested = JustifyEndOfLines;
					}
				}
			}

			if (textJustificationRequested == false)
			{
				// nothing to justify at this line
				return;
			}

			// text should be justified
			double dw = (m_TextAlignSize - line.Width - GetLineTextIndent(lineIndex)) / (double)blanks;

            // correct range widths by adding tabstop inside them
            NextCharInLine(line, ref charStoppingFromSpace, ref tabStoppingTextRangeIndex, ref firstCharIndex);

            // dw is the extra room per space: with m_TextAlignSize 1000, line.Width 880, indent 0
            // and 4 spaces, each space gets 30 more. The NextCharInLine call just above moves the
            // cursor from the last tab, or from before the line start, onto the first char to
            // justify.
            bool blanksFound = false;
            int prevTextRangeIndexToUpdateWidth = firstCharIndex;
            // Each space gets a tab stop at its natural position plus dw; blanksFound notes
            // whether the current range received any.
            while (charStoppingFromSpace < end)
            {
                // If char of text in line is blank - insert tabstop into text item
                if (m_Text[charStoppingFromSpace] == ' ')
                {
                    // Width of the range up to and including this space, with the spaces already
                    // handled in this range turned into tabs so their stops apply;
                    // prevTextRangeIndexToUpdateWidth is the in-range index where that handling
                    // began.
                    LineTextRange currTextRange = line[tabStoppingTextRangeIndex] as LineTextRange;
                    double val = currTextRange.GetWidthForJustify(this, line, firstCharIndex + 1,
                        prevTextRangeIndexToUpdateWidth, firstCharIndex - prevTextRangeIndexToUpdateWidth);
                    currTextRange.AddTabStop(firstCharIndex, val + dw, ' ');
                    blanksFound = true;
                }
                int prevTextRangeIndexTemp = tabStoppingTextRangeIndex;
                if (NextCharInLine(line, ref charStoppingFromSpace, ref tabStoppingTextRangeIndex, ref firstCharIndex))
                {
                    if (blanksFound)
                    {
                        // Leaving a range that received justify stops: its width is measured again
                        // with those spaces as tabs, so drawing and hit testing use the stretched
                        // width.
                        LineTextRange prevTextRange = (LineTextRange)line[prevTextRangeIndexTemp];
                        prevTextRange.Width = prevTextRange.GetWidthForJustify(this, line, prevTextRange.Length,
                            prevTextRangeIndexToUpdateWidth, prevTextRange.Length - prevTextRangeIndexToUpdateWidth);
                    }
                    blanksFound = false;
                    prevTextRangeIndexToUpdateWidth = firstCharIndex;
                }
            }
		}

		/// <summary>
		/// Measures given text (line heights, lines width, lines widths summary and maximal line width)
		/// </summary>
		void MeasureLines()
		{
			// Builds every line's ranges, then per line: height and ascent as maxima over ranges,
			// width through CalculateLineWidth, range tops, rotated height, and the running maxima
			// and total height that InternalMeasure uses for placement.
			BuildLinesRanges();
			this.m_MaxRightBound = 0;
			this.m_MaxLineWidth = 0;
			this.m_MaxLineHeight = 0;
			this.m_SummaryHeight = 0;
			for (int lineIndex = 0; lineIndex < m_Lines.Count; lineIndex++)
			{
				Line line = (Line)m_Lines[lineIndex] as Line;
				line.Height = 0;
				line.Width = 0;
				line.Ascent = 0;
				int rangeIndex;
				LineRange range;
				for (rangeIndex = 0; rangeIndex < line.Count; rangeIndex++)
				{
					range = (LineRange)line[rangeIndex];
					// Heights and ascents must be final before MeasureTop, which places ranges
					// against line.Ascent and line.Height.
					range.MeasureHeight(line, this);
					if (range.Height > line.Height)
					{
						line.Height = range.Height;
					}
					if (range.Ascent > line.Ascent)
					{
						line.Ascent = range.Ascent;
					}
				}

				CalculateLineWidth(lineIndex);

				// Gathers the highest range top and lowest range bottom relative to the line top.
				double minRangeTop = double.MaxValue;
				double maxRangeBottom = double.MinValue;
				foreach (LineRange lineRange in line)
				{
					lineRange.MeasureTop(line, ref minRangeTop, ref maxRangeBottom);
				}

				// minRangeTop is set to 0 when the check passes, so only ranges reaching above the
				// line top cause a shift.
				if (s_FC.GEQ(minRangeTop, 0))
				{
					minRangeTop = 0;
				}

				// A superscript placed at -LineGap, for instance, moves every range of the line
				// down by LineGap.
				if (s_FC.L(minRangeTop, 0))
				{
					// prohibit glyphs to be cut
					foreach (LineRange lineRange in line)
					{
						lineRange.TopInLine -= minRangeTop;
					}
				}

				if (s_FC.GEQ(line.Height, maxRangeBottom))
				{
					maxRangeBottom = line.Height;
				}
				// Height grows to cover the span from the highest top to the lowest bottom.
				if (s_FC.L(line.Height, maxRangeBottom - minRangeTop))
				{
					// prohibit glyphs to be cut
					line.Height = maxRangeBottom - minRangeTop;
				}

				if (m_HorzDirection == 0)
				{
					// Length the line takes along the stacking axis: with lines stacked
					// vertically, Height 40 and m_Cos 0.8 give 50.
					line.RotatedHeight = Math.Abs(line.Height/m_Cos);
				}
				else
				{
					line.RotatedHeight = Math.Abs(line.Height/m_Sin);
				}

				if (s_FC.L(m_MaxLineWidth, line.Width))
				{
					m_MaxLineWidth = line.Width;
				}
				if (s_FC.L(m_MaxLineHeight, line.Height))
				{
					m_MaxLineHeight = line.Height;
				}

				{
					double textIndent = GetLineTextIndent(lineIndex);
					// The right bound includes the indent, unlike m_MaxLineWidth; with
					// AutoTextSize it becomes m_TextAlignSize.
					if (s_FC.L(m_MaxRightBound, line.Width + textIndent))
					{
						m_MaxRightBound = line.Width + textIndent;
					}

					// Three lines of rotated height 100 at LineSpacing 1.5 sum to 150 + 150 + 100
					// = 400.
					if (lineIndex == m_Lines.Count - 1)
					{
						// don't add spacing to the last line
						m_SummaryHeight += line.RotatedHeight;
					}
					else
					{
						m_SummaryHeight += GetLineSpacingRotatedHeight(line);
					}
				}
			} // end of liens calc
		}

		/// <summary>
		/// Rotates about the origin by the angle whose cosine and sine are m_Cos and m_Sin; with
		/// m_Cos 0 and m_Sin 1, (10, 0) becomes (0, 10).
		/// </summary>
		PointD RotatePoint(PointD point)
		{
			return new PointD(point.X*m_Cos - point.Y*m_Sin, point.X*m_Sin + point.Y*m_Cos);
		}

		/// <summary>
		/// Rotates given rectangle - offsetting it to center, rotating and offsetting back
		/// </summary>
		void RotateLineRect(double lineCenterX, double lineCenterY, double rectOffsetX, double rectOffsetY,
			double left, double top, double width, double height,
			out PointD topLeft, out PointD topRight, out PointD bottomRight, out PointD bottomLeft)
		{
			// Builds the rectangle in a y-up frame (bottom = top - height), rotates each corner
			// about the origin, then moves it to the line center with y flipped into the y-down
			// frame of GDI+, and adds the extra offset. Outputs are the top-left, top-right,
			// bottom-right and bottom-left corners.
			topLeft = PointD.Empty;
			topRight = PointD.Empty;
			bottomRight = PointD.Empty;
			bottomLeft = PointD.Empty;

			// fill rectangle points
			topLeft.X = left;
			topLeft.Y = top;
			bottomRight.X = left + width;
			bottomRight.Y = top - height;
			topRight.X = bottomRight.X;
			topRight.Y = topLeft.Y;
			bottomLeft.X = topLeft.X;
			bottomLeft.Y = bottomRight.Y;

			// rotate points
			topLeft = RotatePoint(topLeft);
			topLeft.X += lineCenterX;
			topLeft.Y = lineCenterY - topLeft.Y;
			topLeft.X += rectOffsetX;
			topLeft.Y += rectOffsetY;

			topRight = RotatePoint(topRight);
			topRight.X += lineCenterX;
			topRight.Y = lineCenterY - topRight.Y;
			topRight.X += rectOffsetX;
			topRight.Y += rectOffsetY;

			bottomRight = RotatePoint(bottomRight);
			bottomRight.X += lineCenterX;
			bottomRight.Y = lineCenterY - bottomRight.Y;
			bottomRight.X += rectOffsetX;
			bottomRight.Y += rectOffsetY;

			bottomLeft = RotatePoint(bottomLeft);
			bottomLeft.X += lineCenterX;
			bottomLeft.Y = lineCenterY - bottomLeft.Y;
			bottomLeft.X += rectOffsetX;
			bottomLeft.Y += rectOffsetY;
		}

		/// <summary>
		/// Returns the rectangle of the line (by its index)
		/// </summary>
		RectangleD GetLineRect(int lineIndex)
		{
			// Unrotated box of a line within the alignment width: X from the text alignment and
			// indent, Y centered on line.CenterY.
			RectangleD lineRect = new RectangleD();

			// calculate X
			double textIndent = GetLineTextIndent(lineIndex);
			Line line = (Line)m_Lines[lineIndex];
            // With AutoTextSize the alignment width is the widest line, so each line is placed as
            // for Min alignment.
            switch (this.AutoTextSize ? C1TextBase.AlignmentEnum.Min : m_TextAlign)
			{
                case C1TextBase.AlignmentEnum.Max:
					lineRect.X = m_TextAlignSize - line.Width;
					lineRect.Width = line.Width;
					break;
                case C1TextBase.AlignmentEnum.Center:
					{
						// Centers in the room right of the indent: size 1000, indent 50 and width
						// 700 give X = 50 + 125 = 175.
						lineRect.X = textIndent + ((m_TextAlignSize - textIndent - line.Width) / 2);
						lineRect.Width = line.Width;
						break;
					}
                case C1TextBase.AlignmentEnum.Justify:
                case C1TextBase.AlignmentEnum.JustifyChars:
					lineRect.X = textIndent;
					// Justified lines span the full width after the indent, whatever their
					// measured width.
					lineRect.Width = m_TextAlignSize - textIndent;
					break;
				default:
					lineRect.X = textIndent;
					lineRect.Width = line.Width;
					break;
			}

			// calculate Y
			lineRect.Y = line.CenterY - (line.Height / 2);
			lineRect.Height = line.Height;

			return lineRect;
		}

		#endregion

		#region members of C1TextBase

		/// <summary>
		/// Also zeroes the sizes and offsets this class keeps, so an empty text leaves no geometry
		/// from an earlier measure.
		/// </summary>
		protected override void ClearCalcValuesWhenNoText()
		{
			base.ClearCalcValuesWhenNoText();

			m_TextAlignSize = 0;
			m_MaxRightBound = 0;
			m_MaxLineWidth = 0;
			m_MaxLineHeight = 0;
			m_SummaryHeight = 0;
			m_RotateOffset = 0;
			m_LinesAlignSize = 0;
		}

		/// <summary>
		/// These factories let the base class build this class's TextItem, ObjectItem and Line
		/// types, which the layout code here casts to.
		/// </summary>
		protected override C1TextBase.TextItemBase CreateTextItem(Style style, int from, int length, string fontName, int fontGdiCharSet, C1Hyperlink hyperlink)
		{
			return new TextItem(style, from, length, fontName, fontGdiCharSet, hyperlink);
		}

		protected override C1TextBase.ObjectItemBase CreateObjectItem(Style style, IC1TextInlineObject obj, int from, C1Hyperlink hyperlink)
		{
			return new ObjectItem(style, obj, from, hyperlink);
		}

		protected override C1TextBase.LineBase CreateLine(int from, int lengthNoCrLf, int length, int lengthNoSpaces, bool crLF)
		{
			return new Line(from, lengthNoCrLf, length, lengthNoSpaces, crLF);
		}

		/// <summary>
		/// Full measure pass, in this order: units, item preparation, directions and alignments,
		/// alignment size, line building, line measuring, rotation offset, line placement and fit
		/// results. Later calls that read line widths, centers or m_TextAlignSize depend on it.
		/// </summary>
		protected override void InternalMeasure(double maxWidth, double maxHeight, bool autoWidth, bool autoHeight)
		{
			// Memorize suppmemented properites in document unit
			_textIndent = ConvertFromDocument(m_TextIndent);

			//Convert max*** to pixel values for faster calculations
			double am_MaxWidth = ConvertFromDocument(maxWidth);
			double am_MaxHeight = ConvertFromDocument(maxHeight);

			// Items are prepared and measured on m_DocumentCreationGraphics in Document units; its
			// earlier settings return when the block ends.
			using (GraphicsContext ctx = new GraphicsContext(this.m_DocumentCreationGraphics))
			{
				// Prepare items (including calculation of tab stop12 and initialization
                // of extended pagination information).
				foreach (C1TextBase.ItemBase item in this.m_Items)
				{
					// Must precede line building: TextItem.Prepare fills the font heights and
					// ascents used for the alignment size below and by MeasureLines.
					item.Prepare(this);
				}

				// Evaluate directions and text alignemtn (including setting of overridden properties)
				this.CalculateDirections(am_MaxWidth, am_MaxHeight, autoWidth, autoHeight);
				// CalculateDirections sets m_HorzDirection and m_VertDirection, which the
				// alignment size and all placement below branch on.
				this.CalculateAlignments();

                // m_TextAlignSize is the room along one line. At right angles it is the box side
                // the lines run along; at other angles the tallest item's projection is taken off
                // first.
                if (C1TextBase.s_AngleFC.EQ(m_NormalAngle, 0) || C1TextBase.s_AngleFC.EQ(m_NormalAngle, 180))
                    m_TextAlignSize = am_MaxWidth;
                else if (C1TextBase.s_AngleFC.EQ(m_NormalAngle, 90) || C1TextBase.s_AngleFC.EQ(m_NormalAngle, 270))
                    m_TextAlignSize = am_MaxHeight;
                else
                {
                    // calculate bounds
                    double maxFontHeight = 0;
                    // calculate part of Pw when previous result was Ph in old implementation
                    // adjusting m_TextAlignSize before text splitting into lines should reduce 
                    // number of incorrect results
                    foreach (C1TextBase.ItemBase item in this.m_Items)
                    {
                        // Empty items do not count toward the tallest height.
                        if (item.Length == 0)
                            continue;

                        double v;
                        if (item is TextItem)
                            v = ((TextItem)item).Height;
                        else
                            v = ((ObjectItem)item).Height;

                        if (s_FC.G(v, maxFontHeight))
                            maxFontHeight = v;
                    }
                    // Example for vertical stacking: maxWidth 1000, tallest item 60, m_Sin 0.5 and
                    // m_Cos 0.866 give (1000 - 30) / 0.866 ≈ 1120.
                    if (m_HorzDirection == 0)
                        this.m_TextAlignSize = Math.Abs((am_MaxWidth - Math.Abs(maxFontHeight * m_Sin)) / m_Cos);
                    else
                        this.m_TextAlignSize = Math.Abs((am_MaxHeight - Math.Abs(maxFontHeight * m_Cos)) / m_Sin);
                }

				// create lines of text
				if (AutoTextSize || !m_Style.WordWrap)
				{
					// BuildLinesWrap fits lines to m_TextAlignSize, so it is not used when that
					// length is automatic or wrapping is off.
					BuildLinesWithoutWrap();
				}
				else
				{
					BuildLinesWrap();
				}

				// Fills the line heights, widths, m_MaxRightBound, m_MaxLineHeight and
				// m_SummaryHeight used by everything below.
				MeasureLines();

                // calculate offset from "left edge" of the text
                if (AutoTextSize)
                {
					// From here on, alignment and centering use the widest line plus indent as the
					// alignment width.
					m_TextAlignSize = m_MaxRightBound;
                }
				
					double textAlignSize;
					if (AutoTextSize)
					{
						textAlignSize = m_MaxRightBound;
					}
					else
					{
						textAlignSize = m_TextAlignSize;
					}

                // m_RotateOffset is the margin kept at both ends of the stacking axis; multiples
                // of 90 degrees need none.
                if (s_AngleFC.EQ(m_NormalAngle % 90.0, 0))
                {
	                // Default angle
		            m_RotateOffset = 0;
			    }
				else
				{
					// Prepare rectangle of the longest line
					PointD topLeft = PointD.Empty;
					PointD topRight = PointD.Empty;

					// Top edge of a line as long as textAlignSize and as tall as the tallest line,
					// centered on the origin.
					topLeft.X = -textAlignSize / 2;
					topLeft.Y = m_MaxLineHeight / 2;
					topRight.X = textAlignSize + topLeft.X;
					topRight.Y = topLeft.Y;

					// rotate rectangle
					topLeft = RotatePoint(topLeft);
					topRight = RotatePoint(topRight);

					if (m_HorzDirection == 0)
					{
						// vertical lines direction
						double maxY = Math.Max(Math.Abs(topLeft.Y), Math.Abs(topRight.Y));
						// The offset is how far a rotated corner reaches beyond half of the
						// tallest line's rotated band.
						m_RotateOffset = Math.Abs(maxY - Math.Abs(m_MaxLineHeight / m_Cos / 2));
					}
					else
					{
						// horizontal lines direction
						double maxX = Math.Max(Math.Abs(topLeft.X), Math.Abs(topRight.X));
						m_RotateOffset = Math.Abs(maxX - Math.Abs(m_MaxLineHeight / m_Sin / 2));
					}
				}

                // define rent and offsets of lines
                double[] spacingDistances = new double[m_Lines.Count];
                // Distance from each line's start to the next one's; the last entry carries no
                // spacing.
                for (int i = 0; i < m_Lines.Count; i++)
                {
                    Line line = (Line)m_Lines[i];
                    if (i == m_Lines.Count - 1)
                    {
                        spacingDistances[i] = line.RotatedHeight;
                    }
                    else
                    {
                        spacingDistances[i] = GetLineSpacingRotatedHeight(line);
                    }
                }

                // get the size that should be used to align the text within vertical borders
                if (m_HorzDirection == 0)
                    m_LinesAlignSize = am_MaxHeight - m_RotateOffset * 2;
                else
                    m_LinesAlignSize = am_MaxWidth - m_RotateOffset * 2;

                // Text longer than the room is laid out from the start, whatever line alignment
                // was requested.
                if (s_FC.GEQ(m_SummaryHeight, m_LinesAlignSize))
                {
                    m_LinesAlign = C1TextBase.AlignmentEnum.Min;
                }

                // Calculate lines offset value and modify line spacing array for justify align
                int Dir;
                double ySize;
                // Dir is the sign along the stacking axis and ySize the box side along it.
                if (m_HorzDirection == 0)
                {
                    Dir = m_VertDirection;
                    ySize = am_MaxHeight;
                }
                else
                {
                    Dir = m_HorzDirection;
                    ySize = am_MaxWidth;
                }

                // The vertical position of the top of the first line (if Dir == 1)
                // or the bottom of the last line (Dir == -1)
                double top;
                switch (m_LinesAlign)
                {
                    case C1TextBase.AlignmentEnum.Max:
                        {
                            // Max: the text ends at the far side less the offset; for Dir -1
                            // placement starts at that far side, since lines then move back from
                            // it.
                            if (Dir == 1)
                                top = ySize - m_SummaryHeight - m_RotateOffset;
                            else
                                top = ySize - m_RotateOffset;
                            break;
                        }

                    case C1TextBase.AlignmentEnum.Center:
                        {
                            // Example: ySize 1000, no offset, total 400 gives v = 300, so with Dir
                            // 1 the lines run from 300 to 700.
                            double v = (ySize - m_RotateOffset * 2 - m_SummaryHeight) / 2;
                            if (Dir == 1)
                                top = v + m_RotateOffset;
                            else
                                top = v + m_SummaryHeight + m_RotateOffset;
                            break;
                        }

                    case C1TextBase.AlignmentEnum.Justify:
                        {
                            // The free room is shared equally among the Count - 1 gaps between
                            // lines.
                            double k = (m_LinesAlignSize - m_SummaryHeight - m_RotateOffset * 2) / (m_Lines.Count - 1);
                            for (int i = 0; i < m_Lines.Count - 1; i++)
                            {
                                spacingDistances[i] += k;
                            }

                            if (Dir == 1)
                                top = m_RotateOffset;
                            else
                                top = ySize - m_RotateOffset;
                            break;
                        }
                    default:
                        // Min: lines start at the offset, or for Dir -1 at the point where the
                        // total height ends.
                        if (Dir == 1)
                            top = m_RotateOffset;
                        else
                            top = m_SummaryHeight + m_RotateOffset;
                        break;
                }

                double x;
                PointD pt;
                if (m_HorzDirection == 0)
                {
                    // vertical direction
                    if (autoWidth)
                    {
                        // Automatic width is the bounding width of the rotated block: widest line
                        // times |m_Cos| plus tallest line times |m_Sin|.
                        x = (Math.Abs(m_MaxRightBound * m_Cos) + Math.Abs(m_MaxLineHeight * m_Sin));
                        m_FittedWidth = ConvertToDocument(x);
                    }
                    else
                    {
                        x = am_MaxWidth;
                        m_FittedWidth = maxWidth;
                    }
                    // Lines are centered across the box, and placement starts at top along the
                    // stacking axis.
                    pt = new PointD(x / 2, top);
                }
                else
                {
                    // horizontal direction
                    double y;
                    if (autoHeight)
                    {
                        y = Math.Abs(m_MaxRightBound * m_Sin) + Math.Abs(m_MaxLineHeight * m_Cos);
                        m_FittedHeight = ConvertToDocument(y);
                    }
                    else
                    {
                        y = am_MaxHeight;
                        m_FittedHeight = maxHeight;
                    }
                    pt = new PointD(top, y / 2);
                }

                // set line centers
                for (int i = 0; i < m_Lines.Count; i++)
                {
                    Line line = (Line)m_Lines[i];
                    // Each center is half the line's rotated height past pt, then pt moves by the
                    // spacing. With Dir 1, top 0, rotated heights 100 and spacing 150, centers
                    // fall at 50, 200 and 350.
                    line.CenterX = pt.X + m_HorzDirection * line.RotatedHeight / 2;
                    line.CenterY = pt.Y + m_VertDirection * line.RotatedHeight / 2;
                    pt.X = pt.X + m_HorzDirection * spacingDistances[i];
                    pt.Y = pt.Y + m_VertDirection * spacingDistances[i];
                }

                if (m_HorzDirection == 0)
                {
                    //vertical
                    if (autoHeight || s_FC.GEQ(m_LinesAlignSize, m_SummaryHeight))
                    {
                        // Everything fits: the reported size is the total height plus both
                        // offsets, in the document's unit.
                        m_FittedHeight = ConvertToDocument(m_SummaryHeight + m_RotateOffset * 2);
                        m_FittedLineCount = m_Lines.Count;
                        AllCharsFitted = true;
                        ClippingNeeded = !autoWidth && s_FC.L(am_MaxWidth, m_MaxLineWidth);
                    }
                    else if (C1TextBase.s_AngleFC.EQ(m_NormalAngle, 0))
                    {
                        // Partial fits are counted only for the unrotated case.
                        CheckFittedLines(am_MaxHeight, out m_FittedHeight, out m_FittedLineCount);
                        AllCharsFitted = (m_FittedLineCount >= m_Lines.Count);
                        ClippingNeeded = !AllCharsFitted || (s_FC.GEQ(am_MaxWidth, m_MaxLineWidth));
                    }
                    else
                    {
                        //we can't work correctly in this case
                        m_FittedHeight = maxHeight;
                        // -1 marks that fitted lines were not counted; m_FittedCharCount then
                        // starts at 0 below.
                        m_FittedLineCount = -1;
                        AllCharsFitted = false;
                        ClippingNeeded = true;
                    }
                }
                else
                {
                    //horizontal
                    if (autoWidth || s_FC.GEQ(m_LinesAlignSize, m_SummaryHeight))
                    {
                        // Horizontal stacking mirrors the vertical case with width and height
                        // swapped.
                        m_FittedWidth = ConvertToDocument(m_SummaryHeight + m_RotateOffset * 2);
                        m_FittedLineCount = m_Lines.Count;
                        AllCharsFitted = true;
                        ClippingNeeded = !autoHeight && s_FC.L(am_MaxHeight, m_MaxLineWidth);
                    }
                    else if (s_FC.EQ(m_NormalAngle, 90))
                    {
                        CheckFittedLines(am_MaxWidth, out m_FittedWidth, out m_FittedLineCount);
                        AllCharsFitted = (m_FittedLineCount >= m_Lines.Count);
                        ClippingNeeded = !AllCharsFitted || (s_FC.GEQ(am_MaxHeight, m_MaxLineWidth));
                    }
                    else
                    {
                        //we can't work correctly in this case
                        m_FittedWidth = maxWidth;
                        m_FittedLineCount = -1;
                        AllCharsFitted = false;
                        ClippingNeeded = true;
                    }
                }

                // FittedCharCount
                if (m_FittedLineCount <= 0)
                {
                    m_FittedCharCount = 0;
                }
                else
                {
                    m_FittedCharCount = 0;
                    // Adds each fitted line's full Length as passed to CreateLine, which includes
                    // its line end.
                    for (int i = 0; i < m_FittedLineCount; i++)
                    {
                        m_FittedCharCount += m_Lines[i].Length;
                    }
                }
                CalculateFittedCharCount();
            }
		}

		/// <summary>
		/// Draws one line at (X, Y) in Document units, returning early when it lies outside clip.
		/// The graphics transform is replaced by a rotation about the line center while the ranges
		/// are drawn and then restored. priorHyperlink carries the open hyperlink across lines, so
		/// markers are written only where the link changes.
		/// </summary>
		protected void DrawLine(System.Drawing.Graphics graphics, int lineIndex, double X, double Y, RectangleD clip, ref C1Hyperlink priorHyperlink)
	    {
		    // to draw line we need its start x coord
		    Line line = (Line)m_Lines[lineIndex];
		    double textIndent = GetLineTextIndent(lineIndex);
		    // Same x rule as InternalGetCharPoints and GetLineFragmentPos; justified lines start
		    // at the indent like left-aligned ones.
		    double xPosInLine;

		    // get lines x position considering text alignment
	        switch (m_TextAlign)
	        {
	            case C1TextBase.AlignmentEnum.Center:
	                xPosInLine = textIndent + (m_TextAlignSize - textIndent - line.Width) / 2;
	                break;

	            case C1TextBase.AlignmentEnum.Max:
	                xPosInLine = m_TextAlignSize - line.Width;
	                break;

	            default:
	                xPosInLine = textIndent;
	                break;
	        }

            using (System.Drawing.Drawing2D.Matrix xform = new System.Drawing.Drawing2D.Matrix())
            {
                // The negated angle makes a positive m_NormalAngle turn the text counterclockwise
                // on the y-down page.
                xform.RotateAt(-(float)m_NormalAngle, new System.Drawing.PointF((float)(X + line.CenterX), (float)(Y + line.CenterY)));

                // Unrotated lines get a rectangle test; rotated ones are tested through a region
                // built from their turned corners.
                if (s_AngleFC.EQ(m_NormalAngle, 0.0))
                {
                    RectangleD RectAll = new RectangleD();
                    RectAll.X = X + xPosInLine;
                    RectAll.Y = Y + line.CenterY - line.Height / 2;
                    RectAll.Width = line.Width;
                    RectAll.Height = line.Height;
                    if (!RectAll.IntersectsWith(s_FC, clip))
                    {
                        return; //rectagl don't visible
                    }
                }
                else
                {
                    // draw with transform
                    System.Drawing.PointF[] pts = new System.Drawing.PointF[4];
                    // Line corners before rotation; a line's center point sits in the middle of
                    // m_TextAlignSize, so x starts half that width left of CenterX.
                    pts[0].X = (float)(X + xPosInLine + line.CenterX - m_TextAlignSize / 2);
                    pts[0].Y = (float)(Y + line.CenterY - line.Height / 2);
                    pts[1].X = pts[0].X + (float)line.Width;
                    pts[1].Y = pts[0].Y;
                    pts[2].X = pts[1].X;
                    pts[2].Y = pts[1].Y + (float)line.Height;
                    pts[3].X = pts[0].X;
                    pts[3].Y = pts[2].Y;
                    xform.TransformPoints(pts);
                    using (System.Drawing.Drawing2D.GraphicsPath p = new System.Drawing.Drawing2D.GraphicsPath(pts, s_rangePointsTypes))
                    using (System.Drawing.Region reg = new System.Drawing.Region(p))
                    {
                        if (!reg.IsVisible(clip.ToRectangleF()))
                            return; 
                    }
                }

	            // draw line
	            System.Drawing.Drawing2D.Matrix oldXform = graphics.Transform;

	            try
	            {
				    // Assigns rather than combines, so a transform the caller had set is not
				    // applied while this line draws.
				    graphics.Transform = xform;
	                for (int rangeIndex = 0; rangeIndex < line.Count; rangeIndex++)
	                {
	                    C1GdiPlusText.LineRange range = (C1GdiPlusText.LineRange)line[rangeIndex];
	                    // Zero-length ranges draw nothing and do not advance x.
	                    if (range.Length == 0)
	                        continue; // empty text field should not be drawn

	                    // measure width
	                    double width = GetLineRangeWidth(range);

						// query text range appearance attributes 
						System.Drawing.Color foreColor = System.Drawing.Color.Empty;
						System.Drawing.Color backColor = System.Drawing.Color.Empty;

						bool forceUnderline = false;
						// Hyperlink attributes can override the text and background colors and
						// force underline.
						if (range.Item.Hyperlink != null)
						{
							C1HyperlinkTextAttrs attrs = GetHyperlinkAttrs(range.Item) as C1HyperlinkTextAttrs;
							if (attrs != null)
							{
								foreColor = Utils.FromWpfColor(attrs.ForeColor);
								backColor = Utils.FromWpfColor(attrs.BackColor);
								forceUnderline = attrs.Underline;
							}
						}

						// set appearance attribute 
						if (GraphicsUtils.IsColorEmpty(foreColor))
							foreColor = Utils.FromWpfColor(range.Item.Style.TextColor);

						// Reference comparison: consecutive ranges of the same link, even across
						// lines, share one start and one end marker.
						if (!ReferenceEquals(range.Item.Hyperlink, priorHyperlink))
						{
							// handle change in hyperlink (end+start)
							if (priorHyperlink != null)
							{
								GdiHyperlinkWriter.WriteEndMarker(graphics);
							}
							if (range.Item.Hyperlink != null)
							{
								GdiHyperlinkWriter.DrawHyperlinkToHdc(graphics, range.Item.Hyperlink, null, System.Drawing.Rectangle.Empty);
							}
							priorHyperlink = range.Item.Hyperlink;
						}

						// - application of background style
						var bounds = new RectangleD(
							X + line.CenterX + xPosInLine - (m_TextAlignSize / 2),
							Y + line.CenterY + range.TopInLine - (line.Height / 2),
							width, range.ScriptHeight);
						// bounds spans the range's width and script height from its top within the
						// line. A hyperlink back color wins; otherwise a range whose style differs
						// from the text's own Style is filled with that style.
						if (!GraphicsUtils.IsColorEmpty(backColor))
						{
							using (var brush = new System.Drawing.SolidBrush(backColor))
								graphics.FillRectangle(brush, (float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height);
						}
						else if (!ReferenceEquals(range.Item.Style, this.Style))
							GraphicsUtils.FillRect(graphics, range.Item.Style, (float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height);
						
						// draw text
						if (range is LineTextRange)
	                        ((LineTextRange)range).Draw(this, line, graphics, bounds, foreColor, forceUnderline);
						else
	                        ((LineObjectRange)range).Draw(this, line, graphics, bounds);

						// x of the next range; text range widths include the tab and justify gaps
						// stored by CalculateLineWidth.
						xPosInLine += width;
	                }
	            }
	            finally
	            {
		            // Puts back the saved transform and disposes the matrix read from the getter.
		            graphics.Transform = oldXform;
		            oldXform.Dispose();
	            }
	        }
	    }

		/// <summary>
		/// Pixel-based entry point: clip and origin are converted to Document units at the Graphics
		/// DPI, the origin is rounded, and all lines are drawn in order inside a GraphicsContext.
		/// </summary>
		protected override void InternalDraw(System.Drawing.Graphics graphics, int X, int Y, System.Drawing.Rectangle clip)
		{
			RectangleD clipd = Utils.ConvertUnits(clip, UnitTypeEnum.Pixel, UnitTypeEnum.Document, graphics.DpiX, graphics.DpiY);
			double Xd = Utils.Round(Utils.ConvertUnits(X, UnitTypeEnum.Pixel, UnitTypeEnum.Document, graphics.DpiX));
			double Yd = Utils.Round(Utils.ConvertUnits(Y, UnitTypeEnum.Pixel, UnitTypeEnum.Document, graphics.DpiY));

			using (GraphicsContext ctx = new GraphicsContext(graphics))
			{
                C1Hyperlink priorHyperlinkRef = null;
				for (int lineIndex = 0; lineIndex < m_Lines.Count; lineIndex++)
                {
                    DrawLine(graphics, lineIndex, Xd, Yd, clipd, ref priorHyperlinkRef);
                }
                // A link still open after the last line gets its end marker.
                if (priorHyperlinkRef != null)
                {
                    GdiHyperlinkWriter.WriteEndMarker(graphics);
                }
			}
		}

		protected override void InternalDraw(GraphicsUtils.GdiDc dc, int X, int Y, System.Drawing.Rectangle clip)
		{
			// drawing on a GDI device context is not supported
		}

        /// <summary>
        /// Text ranges report the Width stored while measuring, tab and justify gaps included;
        /// object ranges report their item's width.
        /// </summary>
        protected double GetLineRangeWidth(C1TextBase.LineRangeBase range)
    	{
    	    LineTextRange tr = range as LineTextRange;
    	    return (tr != null) ? tr.Width : ((LineObjectRange)range).Width;
    	}

		/// <summary>
		/// Four corners of one char in the document's unit: x from the alignment plus the widths of
		/// earlier ranges, the char box from GetCharRect, then rotation about the line center. The
		/// points are relative to the text origin, since no draw offset is added.
		/// </summary>
		protected override PointD[] InternalGetCharPoints(int charIndex, int lineIndexOfChar, int rangeIndex, int charIndexInLine, int charIndexInRange)
		{
			using (GraphicsContext ctx = new GraphicsContext(this.m_DocumentCreationGraphics))
			{
				Line line = (Line)m_Lines[lineIndexOfChar];
				LineRange range = (LineRange)line[rangeIndex];

				// get lines x position considering text alignment
				double textIndent = GetLineTextIndent(lineIndexOfChar);
				double xPosInLine;
			    switch (m_TextAlign)
			    {
			        case C1TextBase.AlignmentEnum.Center:
			            xPosInLine = textIndent + (m_TextAlignSize - textIndent - line.Width) / 2;
			            break;

			        case C1TextBase.AlignmentEnum.Max:
			            xPosInLine = m_TextAlignSize - line.Width;
			            break;

			        default:
			            xPosInLine = textIndent;
			            break;
			    }

				// advance offset with previous items
				for (int index = 0; index < rangeIndex; index++)
				{
				    xPosInLine += GetLineRangeWidth(line[index]);
				}

				RectangleD charBounds = GetCharRect(line, range, charIndexInRange);

				using (Matrix xform = new Matrix())
				{
					xform.RotateAt(-(float)m_NormalAngle, new PointF((float)line.CenterX, (float)line.CenterY));
					// Moves the char box from range-relative to line coordinates with the same
					// centering DrawLine uses.
					charBounds.Offset(
						line.CenterX + xPosInLine - m_TextAlignSize / 2,
						line.CenterY + range.TopInLine - line.Height / 2);
					PointF[] pts = new PointF[4];
					pts[0].X = (float)charBounds.Left;
					pts[0].Y = (float)charBounds.Top;
					pts[1].X = (float)charBounds.Right;
					pts[1].Y = (float)charBounds.Top;
					pts[2].X = (float)charBounds.Right;
					pts[2].Y = (float)charBounds.Bottom;
					pts[3].X = (float)charBounds.Left;
					pts[3].Y = (float)charBounds.Bottom;
					xform.TransformPoints(pts);
					// Corners come in top-left, top-right, bottom-right, bottom-left order of the
					// unrotated box.
					return new PointD[]{ ConvertToDocument(pts[0]), ConvertToDocument(pts[1]),
                        ConvertToDocument(pts[2]), ConvertToDocument(pts[3])};
				}
			}
		}

		/// <summary>
		/// Text and per-char widths of one range; text ranges without tab stops return null widths.
		/// </summary>
		public override void GetLineFragmentInfo(int lineIndex, int fragmentIndex,
			out string fragmentText, out double[] charWidth) 
		{
			using (GraphicsContext ctx = new GraphicsContext(this.m_DocumentCreationGraphics))
			{
				Line line = (Line)this.Lines[lineIndex];
				LineRange range = (LineRange)line[fragmentIndex];
				LineTextRange textRange = range as LineTextRange;
				if (textRange == null)
					((LineObjectRange)range).GetInfo(this, line, m_DocumentCreationGraphics, out fragmentText, out charWidth);
				else
					textRange.GetInfo(this, line, m_DocumentCreationGraphics, out fragmentText, out charWidth);
			}
		}

		/// <summary>
		/// Rotated top-left of a range, plus its unrotated width and script height, all in the
		/// document's unit, computed like InternalGetCharPoints but for the range origin.
		/// </summary>
		public override void GetLineFragmentPos(int lineIndex, int fragmentIndex,
			out PointD topLeft, out double width, out double height)
		{
			using (GraphicsContext ctx = new GraphicsContext(this.m_DocumentCreationGraphics))
			{
				Line line = (Line)this.Lines[lineIndex];
				LineRange range = (LineRange)line[fragmentIndex];

				// get lines x position considering text alignment
				double textIndent = GetLineTextIndent(lineIndex);
				double xPosInLine;
				switch (m_TextAlign)
				{
					case C1TextBase.AlignmentEnum.Center:
						xPosInLine = textIndent + (m_TextAlignSize - textIndent - line.Width) / 2;
						break;

					case C1TextBase.AlignmentEnum.Max:
						xPosInLine = m_TextAlignSize - line.Width;
						break;

					default:
						xPosInLine = textIndent;
						break;
				}

				// advance offset with previous items
				for (int index = 0; index < fragmentIndex; index++)
				{
                    xPosInLine += GetLineRangeWidth(line[index]);
				}

				using (Matrix xform = new Matrix())
				{
					xform.RotateAt(-(float)m_NormalAngle, new PointF((float)line.CenterX, (float)line.CenterY));

					PointF[] pts = new PointF[1];
					pts[0].X = (float)(line.CenterX + xPosInLine - m_TextAlignSize / 2);
					pts[0].Y = (float)(line.CenterY + range.TopInLine - line.Height / 2);
					xform.TransformPoints(pts);

					topLeft = ConvertToDocument(pts[0]);
                    width = ConvertToDocument(GetLineRangeWidth(range));
					height = ConvertToDocument(range.ScriptHeight);
				}
			}
		}

		/// <summary>
		/// Draws one range by itself at pixel position (X, Y), fitted so its rotated bounding box
		/// starts there; only the style's text color is used, with no hyperlink, background or
		/// forced underline.
		/// </summary>
		public override void DrawLineFragment(System.Drawing.Graphics graphics, double X, double Y,
			int lineIndex, int fragmentIndex)
		{
			// to draw line we need its start x coord
			Line line = (Line)m_Lines[lineIndex];
			LineRange range = (LineRange)line[fragmentIndex];

			if (range.Length <= 0)
			{
				return; // empty range should not be drawn
			}

			double xd = Utils.Round(Utils.ConvertUnits(X, UnitTypeEnum.Pixel, UnitTypeEnum.Document, graphics.DpiX));
			double yd = Utils.Round(Utils.ConvertUnits(Y, UnitTypeEnum.Pixel, UnitTypeEnum.Document, graphics.DpiY));

			using (GraphicsContext ctx = new GraphicsContext(graphics))
			using (Matrix xform = new Matrix())
			{
                double width = GetLineRangeWidth(range);

				// First rotation about the range's center, used only to find the rotated bounding
				// box.
				xform.RotateAt(-(float)m_NormalAngle, new PointF((float)(xd + width / 2), (float)(yd + range.ScriptHeight / 2)));

				// find the coordinates of all rang ecorners on sliced graphics
				PointF[] pts = new PointF[4];
				pts[0] = new PointF((float)xd, (float)yd);
                pts[1] = new PointF((float)(xd + width), (float)yd);
                pts[2] = new PointF((float)(xd + width), (float)(yd + range.ScriptHeight));
				pts[3] = new PointF((float)xd, (float)(yd + range.ScriptHeight));
				xform.TransformPoints(pts);

				// find the minimal enclosing rectangle for them
				float minX = float.MaxValue;
				float minY = float.MaxValue;
				float maxX = float.MinValue;
				float maxY = float.MinValue;
				for (int i = 0; i < pts.Length; i++)
				{
					minX = Math.Min(minX, pts[i].X);
					minY = Math.Min(minY, pts[i].Y);
					maxX = Math.Max(maxX, pts[i].X);
					maxY = Math.Max(maxY, pts[i].Y);
				}
				// rect is that bounding box. The two RotateAt calls that follow first undo the
				// rotation about the range center and then rotate about the center of a box of
				// rect's size placed at (xd, yd), so the drawn range lands in that box.
				RectangleF rect = new RectangleF(minX, minY, maxX - minX, maxY - minY);

				// rotate rectangle back
				// Rotate clip rectangle in original direction
				xform.RotateAt((float)m_NormalAngle, new PointF((float)(xd + width / 2), (float)(yd + range.ScriptHeight / 2)));
				// Rotate back to fit into clip rectangle
				xform.RotateAt(-(float)m_NormalAngle, new PointF((float)(xd + rect.Width / 2), (float)(yd + rect.Height / 2)));

				Matrix oldXform = graphics.Transform;

				try
				{
				    graphics.Transform = xform;
                    // The range box is centered in the bounding box, so rotating about that shared
                    // center keeps its corners inside it.
                    RectangleD bounds = new RectangleD(xd + rect.Width / 2 - width / 2, yd + rect.Height / 2 - range.ScriptHeight / 2, width,
						range.ScriptHeight);
                    if (range is LineTextRange)
						((LineTextRange)range).Draw(this, line, graphics, bounds, Utils.FromWpfColor(range.Item.Style.TextColor), false);
                    else
                        ((LineObjectRange)range).Draw(this, line, graphics, bounds);
				}
				finally
				{
					graphics.Transform = oldXform;
				    oldXform.Dispose();
				}
			}
		}

        /// <summary>
        /// Four rotated corners of a line, in the document's unit, from GetLineRect's box.
        /// </summary>
        public override void GetLineCorners(int lineIndex, out PointD topLeft, out PointD topRight, out PointD bottomRight, out PointD bottomLeft)
        {
            Line line = (Line)m_Lines[lineIndex];
            // The offset puts the box relative to the line center in a y-up frame: with Height 40
            // and CenterY 200, Y 180 becomes 180 - 200 + 40 = 20, so RotateLineRect gets top 20
            // and bottom -20.
            RectangleD lineRect = GetLineRect(lineIndex);

            // make rect to be relative to center
            lineRect.Offset(-m_TextAlignSize / 2, -line.CenterY + line.Height);

            // current center position
            RotateLineRect(line.CenterX, line.CenterY, 0, 0,
                lineRect.Left, lineRect.Top, lineRect.Width, lineRect.Height,
                out topLeft, out topRight, out bottomRight, out bottomLeft);

            topLeft = ConvertToDocument(topLeft);
            topRight = ConvertToDocument(topRight);
            bottomRight = ConvertToDocument(bottomRight);
            bottomLeft = ConvertToDocument(bottomLeft);
        }

        /// <summary>
        /// Script ascent of the range, which for normal text equals its item's FontAscent.
        /// </summary>
        public override double GetLineRangeAscent(C1TextBase.LineRangeBase lineRange)
        {
            LineRange lr = lineRange as LineRange;
            return ConvertToDocument(lr.ScriptAscent);
        }

        public override double GetMaxLineHeight()
        {
            return ConvertToDocument(m_MaxLineHeight);
        }
 
#endregion

        /// <summary>
        /// Text run whose font is resolved once at construction; measuring and drawing go through
        /// RealFont.
        /// </summary>
        public class TextItem : C1TextBase<double>.TextItem
        {
			private Font _font;
			/// <summary>
			/// True when this item owns _font and must dispose it.
			/// </summary>
			private bool _disposeFont;

			/// <summary>
			/// Reduced font for sub- and superscript, owned by the item; null for normal text.
			/// </summary>
			private Font _scriptFont;

            public TextItem(Style style, int from, int length, string fontName, int fontGdiCharSet, C1Hyperlink hyperlink)
                : base(style, from, length, hyperlink)
            {
				bool disposeFont;
				// disposeFont reports whether the style handed over a font that this item must
				// release.
				Font font = style.GetFont(out disposeFont);
				
				if (string.IsNullOrEmpty(fontName))
				{
					this._font = font;
					this._disposeFont = disposeFont;
				}
				else
				{
					// An int.MinValue charset selects GDI charset 1 (DEFAULT_CHARSET). The style's
					// font is released after the copy is made when this item owned it.
					this._font = new Font(fontName, font.Size, font.Style, font.Unit, fontGdiCharSet == int.MinValue ? (byte)1 : (byte)fontGdiCharSet, font.GdiVerticalFont);
					if (disposeFont)
						font.Dispose();
					this._disposeFont = true;
				}


                // Script text uses the same family and style at two thirds size, so 12 pt becomes
                // 8 pt.
                switch (TextPosition)
                {
                    case TextPositionEnum.Subscript:
                    case TextPositionEnum.Superscript:
                        _scriptFont = new Font(_font.FontFamily, _font.Size / 1.5f, _font.Style, _font.Unit, _font.GdiCharSet, 
                            _font.GdiVerticalFont);				
                        break;
                }
            }

            /// <summary>
            /// Fills FontHeight, ScriptFontHeight, FontAscent, ScriptFontAscent and LineGap in the
            /// Graphics' current units; GDI+ gives the heights and GDI text metrics give the
            /// ratios. Prepare calls it inside InternalMeasure's GraphicsContext, so the values are
            /// in Document units.
            /// </summary>
            void CalculateFontParams(Graphics measurementGraphics)
            {
                FontHeight = _font.GetHeight(measurementGraphics);
				// we need to measure baseline for superscript from the bottom
				FontHeight += 1;
                
				if (_scriptFont == null)
                {
                    ScriptFontHeight = FontHeight;
                }
                else
                {
                    ScriptFontHeight = _scriptFont.GetHeight(measurementGraphics);
                }
				{
					WinWin32.LOGFONT lf = new WinWin32.LOGFONT();
					WinWin32.TEXTMETRIC tm = new WinWin32.TEXTMETRIC();

					GraphicsUtils.ToLogFont(_font, lf);

					WinWin32.LOGFONT lfScript = new WinWin32.LOGFONT();
                    if (TextPosition != TextPositionEnum.Normal)
                    {
                        GraphicsUtils.ToLogFont(_scriptFont, lfScript);			
                    }

					// While the HDC is held the Graphics cannot be used through GDI+; ReleaseHdc
					// in the finally ends that state even when a GDI call throws.
					IntPtr hdc = measurementGraphics.GetHdc();
					try
					{
						// Each GDI font created here is selected, read, deselected and deleted
						// before the next step.
						IntPtr hfont = WinWin32.CreateFontIndirect(lf);
						IntPtr hfontOld = WinWin32.SelectObject(hdc, hfont);
						WinWin32.GetTextMetrics(hdc, ref tm);
						WinWin32.SelectObject(hdc, hfontOld);
						WinWin32.DeleteObject(hfont);
						// GDI reports the ascent in device units, so only its ratio to tmHeight is
						// used: FontHeight 50, tmAscent 15 and tmHeight 20 give 37.5.
						FontAscent = this.FontHeight * tm.tmAscent / tm.tmHeight;

                        if (TextPosition != TextPositionEnum.Normal)
                        {
                            // 4 is TMPF_TRUETYPE
                            if ((tm.tmPitchAndFamily & 4) != 0)
                            {
                                // TrueType: GetOutlineTextMetrics to get descent so scriptHeight becomes more enclosed
                                // http://support.microsoft.com/kb/219317#34
                                WinWin32.OUTLINETEXTMETRIC otm = new WinWin32.OUTLINETEXTMETRIC();
                                WinWin32.GetOutlineTextMetrics(hdc, ref otm);
                                // Line gap from the outline metrics, scaled the same way;
                                // MeasureTop raises superscripts by it.
                                LineGap = this.FontHeight * otm.otmLineGap / tm.tmHeight;
                            }
                            else
                            {
                                LineGap = 0;
                            }
                            hfont = WinWin32.CreateFontIndirect(lfScript);
                            hfontOld = WinWin32.SelectObject(hdc, hfont);
                            WinWin32.GetTextMetrics(hdc, ref tm);
                            WinWin32.SelectObject(hdc, hfontOld);
                            WinWin32.DeleteObject(hfont);
                            // The same ratio for the script font, with tm reloaded from that font.
                            ScriptFontAscent = ScriptFontHeight * tm.tmAscent / tm.tmHeight;
                        }
                        else
                        {
                            ScriptFontAscent = FontAscent;
                            LineGap = 0;
                        }
					}
					finally
					{
						measurementGraphics.ReleaseHdc(hdc);
					}
				} 
            }

            /// <summary>
            /// _font is released only when owned; the script font is created by this item, so it is
            /// released whenever present.
            /// </summary>
            public override void Dispose()
            {
                base.Dispose();

                if (_font != null && _disposeFont)
                {
                    _font.Dispose();
                    _font = null;
                }
                if (_scriptFont != null)
                {
                    _scriptFont.Dispose();
                    _scriptFont = null;
                }
            }

            /// <summary>
            /// Base preparation first, then font metrics from the text's creation Graphics.
            /// </summary>
            public override void Prepare(C1TextBase c1Text)
            {
                base.Prepare(c1Text);
                CalculateFontParams(c1Text.DocumentCreationGraphics);
            }

			public override Style.FontRef GetFont()
            {
				return new Style.FontRef(_font, false);
            }

            public Font Font
            {
                get { return _font; }
            }

            public Font ScriptFont
            {
                get { return _scriptFont; }
            }

            /// <summary>
            /// Script font when there is one, else the base font; the range classes measure and
            /// draw with it.
            /// </summary>
            public Font RealFont
            {
                get
                {
                    if (_scriptFont != null)
                        return _scriptFont;
                    else
                        return _font;
                }
            }

            public override string FontFamilyName
            {
                get { return _font.Name; }
            }

            public override FontStyle FontStyle
            {
				get { return _font.Style; }
            }
        }

        /// <summary>
        /// Inline object item whose width and height come from the object's GetSize during
        /// preparation.
        /// </summary>
        public class ObjectItem : C1TextBase<double>.ObjectItem
        {
            public ObjectItem(Style style, IC1TextInlineObject obj, int from, C1Hyperlink hyperlink)
                : base(style, obj, from, hyperlink)
            {
            }

            public override void Prepare(C1TextBase c1Text)
            {
                base.Prepare(c1Text);

				SizeD size = Object.GetSize();

				this.Width = size.Width;
				this.Height = size.Height;
            }
        }

		/// <summary>
		/// Line whose ranges are LineTextRange for text items and LineObjectRange for other items,
		/// the types the layout code casts to.
		/// </summary>
		public class Line : C1TextBase<double>.Line
		{
			public Line(int from, int lengthNoCrLf, int length, int lengthNoSpaces, bool crLf)
				: base(from, lengthNoCrLf, length, lengthNoSpaces, crLf)
			{
			}

			protected override C1TextBase.LineRangeBase CreateRange(C1TextBase.ItemBase item, int from, int length)
			{
				if (item is C1GdiPlusText.TextItem)
					return new C1GdiPlusText.LineTextRange(item, from, length);
				else
					return new C1GdiPlusText.LineObjectRange(item, from);
			}
		}

        #region TabStops

        // tabstop and filling character bundle
        public class TabStops : ICloneable
        {
            public bool HasFilledTabStops = false;
            /// <summary>
            /// Parallel arrays: entry i is a stop at char CharIndexes[i] of the range, with offset
            /// Positions[i] from the previous stop and fill char FillChars[i].
            /// </summary>
            public int[] CharIndexes;
            public float[] Positions;
            public char[] FillChars;

            /// <summary>
            /// Appends one stop, growing each of the three arrays by one through a new allocation;
            /// the stored position is the difference from the sum of the earlier stored offsets.
            /// </summary>
            public void AddTabStop(int charIndex, double positionFromStartOfRange, char fillChar)
            {
                Array.Resize<int>(ref CharIndexes, CharIndexes == null ? 1 : CharIndexes.Length + 1);
                Array.Resize<float>(ref Positions, Positions == null ? 1 : Positions.Length + 1);
                Array.Resize<char>(ref FillChars, FillChars == null ? 1 : FillChars.Length + 1);

				// positions are stored relative to the previous tab stop
				for (int i = 0; i < Positions.Length - 1; i++)
				{
					// Absolute positions 100, 250 and 400 are stored as 100, 150 and 150, the form
					// StringFormat.SetTabStops takes.
					positionFromStartOfRange -= Positions[i];
				}

                CharIndexes[CharIndexes.Length - 1] = charIndex;
                Positions[Positions.Length - 1] = (float)positionFromStartOfRange;
                FillChars[FillChars.Length - 1] = fillChar;
                // This is set once any added stop has a fill char; Draw uses it
                // to pick between one DrawString call and the fill-char path.
                HasFilledTabStops |= !IsEmptyFillChar(fillChar);
            }

            #region ICloneable Members

            /// <summary>
            /// Copies the arrays, so stops added to a clone do not reach the source.
            /// </summary>
            public TabStops Clone()
            {
                TabStops r = new TabStops();
                r.HasFilledTabStops = this.HasFilledTabStops;
                r.CharIndexes = this.CharIndexes == null ? null : (int[])this.CharIndexes.Clone();
                r.Positions = this.Positions == null ? null : (float[])this.Positions.Clone();
                r.FillChars = this.FillChars == null ? null : (char[])this.FillChars.Clone();
                return r;
            }

            object ICloneable.Clone()
            {
                return this.Clone();
            }

            #endregion
        }
        #endregion


		/// <summary>
		/// Text piece of a line, holding its measured width and the tab stops that place tabs and
		/// justified spaces.
		/// </summary>
		public class LineTextRange : C1TextBase<double>.LineTextRange
		{
			/// <summary>
			/// Set by CalculateLineWidth and the justification pass; GetInfo and Draw check
			/// measured widths against it when inserting fill chars.
			/// </summary>
			double _width;
			/// <summary>
			/// Created by the first AddTabStop; while null the range text is measured and drawn as
			/// it is.
			/// </summary>
			TabStops _tabStops;
		
			public LineTextRange(C1TextBase.ItemBase item, int from, int length)
				: base(item, from, length)
			{
			}

			/// <summary>
			/// Add tab stop to text range. Tab stops store fill character amd its 
			/// position at the range
			/// </summary>
			public void AddTabStop(int charIndex, double positionFromStartOfRange, char fillChar)
			{
				if (_tabStops == null)
				{
					_tabStops = new TabStops();
				}

				// The position is narrowed to float here, the type StringFormat tab stops use.
				this._tabStops.AddTabStop(charIndex, (float)positionFromStartOfRange, fillChar);
			}

            public override void MeasureHeight(C1TextBase<double>.Line line, C1TextBase<double> c1Text)
			{
			}

			/// <summary>
			/// Places the range vertically in its line and widens the top/bottom window. Normal
			/// text shares the line baseline, superscript sits LineGap above the line top, and
			/// subscript rests on the line bottom.
			/// </summary>
			public override void MeasureTop(C1TextBase<double>.Line line, ref double minRangeTop, ref double maxRangeBottom)
			{
                switch (Item.TextPosition)
                {
                    case TextPositionEnum.Normal:
                        // Line ascent 40 and range ascent 30 put the range top at 10.
                        TopInLine = line.Ascent - this.Ascent;
                        break;
                    case TextPositionEnum.Superscript:
						// we need to raise superscript upon the cap height
                        TopInLine = - Item.LineGap;
                        break;
                    case TextPositionEnum.Subscript:
                        TopInLine = line.Height - this.ScriptHeight;
                        break;
                }
                if (s_FC.L(TopInLine, minRangeTop))
                {
                    minRangeTop = TopInLine;
                }
                if (s_FC.G(TopInLine + this.ScriptHeight, maxRangeBottom))
                {
                    maxRangeBottom = TopInLine + this.ScriptHeight;
                }
			}

			/// <summary>
			/// Width of the first length chars of the range, with spaces in [replaceStartIndex,
			/// replaceStartIndex + replaceLength) turned into tabs and measured with the range's
			/// stops, so stops added earlier for justification take effect.
			/// </summary>
			public double GetWidthForJustify(C1GdiPlusText c1Text, Line line, int length, int replaceStartIndex, int replaceLength)
			{
				StringBuilder str = new StringBuilder(c1Text.Substring(line.From + this.From, length));
				str.Replace(' ', '\t', replaceStartIndex, replaceLength);

				System.Drawing.StringFormat sf = s_SF;

				if (_tabStops != null)
				{					
					// A private copy carries the tab stops; the shared s_SF is left as it is and
					// not disposed.
					sf = new System.Drawing.StringFormat(s_SF);
					sf.SetTabStops(0, this._tabStops.Positions);
				}

				double width;
				try
				{
					width = c1Text.m_DocumentCreationGraphics.MeasureString(str.ToString(), this.Item.RealFont, int.MaxValue, sf).Width;
						
				}
				finally
				{
					if (!object.ReferenceEquals(sf, s_SF))
						sf.Dispose();
				}
				return width;
			}

            /// <summary>
            /// Box of one char relative to the range origin, measured with the range's tab stops;
            /// Empty when GDI+ does not return exactly one region.
            /// </summary>
            public RectangleD GetCharRect(C1GdiPlusText c1Text, Line line, int charIndex)
            {
                using (System.Drawing.StringFormat sf = new System.Drawing.StringFormat(s_SF))
                {
                    if (this._tabStops != null && this._tabStops.Positions.Length > 0)
                    {
                        sf.SetTabStops(0, this._tabStops.Positions);
                    }
                    sf.SetMeasurableCharacterRanges(new System.Drawing.CharacterRange[] { new System.Drawing.CharacterRange(charIndex, 1) });

                    string str = c1Text.Substring(line.From + this.From, this.Length);
                    System.Drawing.Region[] regs =
                        c1Text.m_DocumentCreationGraphics.MeasureCharacterRanges(str, this.Item.RealFont,
                        new System.Drawing.RectangleF(0, 0, float.MaxValue, float.MaxValue), sf);

                    try
                    {
                        if (regs == null || regs.Length != 1)
                            return RectangleD.Empty;

                        // The regions are disposed in the finally whichever way the method
                        // returns.
                        return regs[0].GetBounds(c1Text.m_DocumentCreationGraphics);
                    }
                    finally
                    {
                        for (int i = 0; i < regs.Length; i++) regs[i].Dispose();
                    }
                }
            }

            /// <summary>
            /// Range text with each stop's space turned into a tab and fill chars inserted, plus
            /// one width per char: NaN for ordinary chars and, for each tab, a width converted with
            /// ConvertToEm100. Without tab stops charWidth is null and text is the raw range text.
            /// </summary>
            public void GetInfo(C1GdiPlusText c1Text, Line line, System.Drawing.Graphics graphics, out string text, out double [] charWidth)
			{
                text = c1Text.Substring(this.From + line.From, this.Length);

				if (this._tabStops == null || this._tabStops.Positions.Length <= 0)
				{
					charWidth = null;
					return;
				}

				System.Drawing.Font font = this.Item.RealFont;
				System.Drawing.StringFormat sf = s_SF;

				if (_tabStops != null && this._tabStops.Positions.Length > 0)
				{
					sf = new System.Drawing.StringFormat(s_SF);
					sf.SetTabStops(0, this._tabStops.Positions);
				}

				try
				{
					StringBuilder str = new StringBuilder(c1Text.Substring(this.From + line.From, this.Length));

					// Only stop positions holding a space are changed; any other char there stays.
					for (int i = 0; i < this._tabStops.CharIndexes.Length; i++)
					{
						if (str[this._tabStops.CharIndexes[i]] == ' ')
							str[this._tabStops.CharIndexes[i]] = '\t';
					}

					text = str.ToString();
					// NaN marks chars that have no width of their own to report.
					List<double> widths = new List<double>(text.Length);

					for (int i = 0; i < text.Length; i++)
					{
						widths.Add(double.NaN);
					}


					// offcounter counts fill chars inserted so far and shifts later stop indexes;
					// startIndex is where the previous tab sits.
					int offcounter = 0;
					int startIndex = 0;

					for (int i = 0; i < this._tabStops.FillChars.Length; i++)
					{
						char fillChar = this._tabStops.FillChars[i];
						int charIndex = this._tabStops.CharIndexes[i];

						// Add fill char to simulate fill effect
						if (!C1TextBase.IsEmptyFillChar(fillChar))
						{
							string strFilled;
							while (true)
							{
								// Keeps inserting one fill char before the tab while s_FC.EQ
								// matches the new measured width with _width; the first insertion
								// that fails the check is discarded.
								strFilled = text.Insert(charIndex + offcounter, new string(fillChar, 1));
								SizeF szf = graphics.MeasureString(strFilled, font, int.MaxValue, sf);

								if (!s_FC.EQ((double)szf.Width, this._width))
									break;
							
								text = strFilled;
								widths.Insert(charIndex + offcounter, double.NaN);
								++offcounter;
							}
						}

						string tempStr = text.Substring(startIndex, charIndex + offcounter - startIndex);
						SizeF sz = graphics.MeasureString(tempStr, font, int.MaxValue, s_SF);
						// The tab's width is its stop offset minus the text measured since the
						// previous tab: a stop offset of 300 after 120 of text gives 180, which
						// for a 12 pt font becomes 180 * 24 / 12 = 360.
						widths[charIndex + offcounter] = c1Text.ConvertToEm100(this._tabStops.Positions[i] - sz.Width, font.SizeInPoints);
						startIndex = charIndex + offcounter;
					}

					charWidth = widths.ToArray();
				}
				finally
				{
					if (!object.ReferenceEquals(sf, s_SF))
						sf.Dispose();
				}
			}

            /// <summary>
            /// Draws the range at bounds' top-left in foreColor, with spaces at stops turned into
            /// tabs; ranges with fill-char stops get fill chars inserted first, the same way
            /// GetInfo does it.
            /// </summary>
            public void Draw(C1GdiPlusText c1Text, Line line, System.Drawing.Graphics graphics, 
                RectangleD bounds, System.Drawing.Color foreColor, bool forceUnderline)
            {
                // A forced underline makes a new font, which the finally disposes; RealFont itself
                // is not disposed.
                System.Drawing.Font font = this.Item.RealFont;

				// forceUnderline ensures that hyperlink is shown properly for HTML export viewers
				if (forceUnderline && !font.Underline)
					font = new System.Drawing.Font(font, font.Style | System.Drawing.FontStyle.Underline);

                System.Drawing.StringFormat sf = s_SF;

                if (_tabStops != null && this._tabStops.Positions.Length > 0)
                {
                    sf = new System.Drawing.StringFormat(s_SF);
                    sf.SetTabStops(0, this._tabStops.Positions);
                }

                try
                {
                    string text;
                    if (this._tabStops == null)
                    {
                        text = c1Text.Substring(this.From + line.From, this.Length);
                    }
                    else
                    {
                        StringBuilder str = new StringBuilder(c1Text.Substring(this.From + line.From, this.Length));
                        for (int i = 0; i < this._tabStops.CharIndexes.Length; i++)
                        {
                            if (str[this._tabStops.CharIndexes[i]] == ' ')
                                str[this._tabStops.CharIndexes[i]] = '\t';
                        }
                        text = str.ToString();
                    }

                    // Without fill chars a single DrawString with the tab stops does all the
                    // spacing.
                    if (_tabStops == null || !this._tabStops.HasFilledTabStops)
                    {
                        using (System.Drawing.SolidBrush br = new System.Drawing.SolidBrush(foreColor))
                        {
                            graphics.DrawString(text, font, br, (float)bounds.X, (float)bounds.Y, sf);
                        }
                        return;
                    }

                    // Add fill char to simulate fill effect
                    int offcounter = 0;
                    // Unlike GetInfo no width list is kept, so only the text changes here.
                    for (int i = 0; i < this._tabStops.FillChars.Length; i++)
                    {
                        char fillChar = this._tabStops.FillChars[i];
                        int charIndex = this._tabStops.CharIndexes[i];

                        // Add fill char to simulate fill effect
                        if (!C1TextBase.IsEmptyFillChar(fillChar))
                        {
                            string strFilled;
                            while (true)
                            {
                                strFilled = text.Insert(charIndex + offcounter, new string(fillChar, 1));
                                SizeF szf = graphics.MeasureString(strFilled, font, int.MaxValue, sf);

                                if (!s_FC.EQ(szf.Width, this._width))
                                    break;

                                text = strFilled;
                                ++offcounter;
                            }
                        }
                    }

                    using (System.Drawing.SolidBrush br = new System.Drawing.SolidBrush(foreColor))
                    {
                        graphics.DrawString(text, font, br, (float)bounds.X, (float)bounds.Y, sf);
                    }
                }
                finally
                {
                    if (!object.ReferenceEquals(font, this.Item.RealFont))
                        font.Dispose();
                    if (!object.ReferenceEquals(sf, s_SF))
                        sf.Dispose();
                }
            }

			/// <summary>
			/// Hides the base property with the TextItem type, so font data is reachable without
			/// casts at each use.
			/// </summary>
			public new TextItem Item
			{
				get { return (TextItem)base.Item; }
			}

			/// <summary>
			/// Width of text range, including fill chars and tabStops 
			/// </summary>
			public double Width
			{
				get { return this._width; }
                set { this._width = value; }
			}

            /// <summary>
            /// Height used for the range's box when drawing and placing: the script font's height
            /// for sub- and superscript, FontHeight otherwise.
            /// </summary>
            public override double ScriptHeight
            {
                get
                {
                    return Item.ScriptFontHeight;
                }
            }

            public override double ScriptAscent
            {
                get
                {
                    return Item.ScriptFontAscent;
                }
            }
        }

		/// <summary>
		/// Inline-object piece of a line, sized by its item and drawn by the object itself.
		/// </summary>
		public class LineObjectRange : C1TextBase<double>.LineObjectRange
		{
			public LineObjectRange(C1TextBase.ItemBase item, int from)
				: base(item, from)
			{
			}

			public override void MeasureHeight(C1TextBase<double>.Line line, C1TextBase<double> c1Text)
			{
			}

			public override void MeasureTop(C1TextBase<double>.Line line, ref double minRangeTop, ref double maxRangeBottom)
			{
				// The object shares the line baseline: its top is the line ascent minus its own
				// ascent.
				TopInLine = line.Ascent - this.Ascent;
                if (s_FC.L(TopInLine, minRangeTop))
                {
                    minRangeTop = TopInLine;
                }
                if (s_FC.G(TopInLine + this.Height, maxRangeBottom))
                {
                    maxRangeBottom = TopInLine + this.Height;
                }
			}

            /// <summary>
            /// Clips to bounds while the object draws, then restores and disposes the earlier clip
            /// region.
            /// </summary>
            public void Draw(C1GdiPlusText c1Text, Line line, System.Drawing.Graphics graphics, RectangleD bounds)
			{
				System.Drawing.Region oldClip = graphics.Clip;

				try
				{
					// Intersect keeps any clip the Graphics already had.
					graphics.SetClip(bounds.ToRectangleF(), System.Drawing.Drawing2D.CombineMode.Intersect);
                    this.Item.Object.Draw(graphics, bounds.TopLeft, bounds.TopRight, bounds.BottomRight, bounds.BottomLeft);
				}
				finally
				{
					graphics.Clip = oldClip;
					oldClip.Dispose();
				}
			}

            /// <summary>
            /// One width for the whole object, converted with ConvertToEm100 against the point size
            /// of its style's font.
            /// </summary>
            public void GetInfo(C1GdiPlusText c1Text, Line line, System.Drawing.Graphics graphics,
				out string text, out double [] charWidth)
			{
				text = c1Text.Substring(line.From + this.From, this.Length);
				charWidth = new double[]{ c1Text.ConvertToEm100(this.Item.Width, this.Item.Style.Font.SizeInPoints) };
			}

            public double Width
			{
				get { return this.Item.Width; }
			}
		}
	}
}
