/*
 * Collects styled text runs and embedded objects into one text buffer, splits that text into lines
 * and per-line segments, and answers drawing and geometry queries for character ranges. Callers
 * append content through AppendText and AppendObject. Each call adds runs whose start is the
 * buffer length at that moment. Layout then records the graphics, DPI and units, refreshes
 * style-derived settings, snapshots the buffer into PlainText and hands off to the subclass's
 * ApplyLayout. Subclasses supply line, segment and run creation, drawing, and per-character corner
 * geometry. This class builds hit testing, bounding rectangles and clip regions on top of that
 * geometry. Hit testing reads Lines, which SplitLines fills, while the range queries also read
 * PlainText, which only Layout assigns. The layout's boolean properties share one integer of bit
 * flags.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;

using C1.FenleVel;
using static C1.FenleVel.GraphicsUtils;
using C1.FenleVel.Scripting;

/// <summary>
/// Runs, lines and tab stops live in lists owned by the instance; Dispose disposes each run and
/// empties those lists.
/// </summary>
internal abstract class TextLayoutBase : IDisposable
{
	/// <summary>
	/// Epsilon for floating point comparison.
	/// </summary>
	internal const float SmallEpsilon = 0.01f;

	internal const char TabChar				= '\t';
	internal const char SpaceChar			= ' ';
	internal const char CarriageReturnChar	= '\r';
	internal const char LineFeedChar		= '\n';
	/// <summary>
	/// AppendObject appends this one character for each embedded object, so every object takes
	/// exactly one position in the text, matching ObjectRun.CharCount of 1.
	/// </summary>
	internal const char ObjectChar			= 'A';

	#region Binary representation constants

	/// <summary>
	/// Each flag is a distinct power-of-two bit in StateFlags, and each boolean property of the
	/// layout tests or sets exactly one of them through Utils.TestFlag and Utils.SetFlag, so a new
	/// flag needs an unused bit.
	/// </summary>
	internal const int FirstSegmentFlag		= 0x0001;
	internal const int LastSegmentFlag		= 0x0002;
	internal const int MirroredFlag			= 0x0004;
	internal const int BaselineSnapFlag		= 0x0008;
	internal const int RotatedGlyphFlag		= 0x0010;
	internal const int LayoutDirtyFlag		= 0x0020;
	internal const int WrappedFlag			= 0x0040;
	internal const int JustifiedFlag		= 0x0080;
	internal const int SpacedFlag			= 0x0100;
	internal const int StyleOverrideFlag	= 0x0200;
	internal const int DrawingFlag			= 0x0400;
	internal const int VerticalTextFlag		= 0x0800;
	internal const int ClippedFlag			= 0x1000;

	internal const byte DefaultFlag	= 0x01;
	#endregion

	#region Static fields
	/// <summary>
	/// One instance is shared by every layout and exposed through Comparer; every angle check in
	/// this class goes through it.
	/// </summary>
	protected static Utils.FC FloatComparer = new Utils.FC(SmallEpsilon);
	/// <summary>
	/// GDI+ path point types for the four-point figures built in GetSegmentRegion: a start point
	/// (0) followed by three line points (1), forming a quadrilateral; each point array passed with
	/// it must also have four entries.
	/// </summary>
	protected static byte[] PathPointTypes = { 0, 1, 1, 1 };
	#endregion

	#region Instance fields
	/// <summary>
	/// Bit set behind the boolean properties; see the flag constants above.
	/// </summary>
	protected int StateFlags;
	protected UnitTypeEnum DefaultUnitType;
	protected UnitTypeEnum ResolvedUnitType;
	protected float DpiValue;
	protected Graphics GraphicsContext;
	/// <summary>
	/// Set in UpdateLayoutMetrics to the default style's font size in pixels divided by 100, so a
	/// 12-pixel font gives 0.12; exposed as FontScale.
	/// </summary>
	protected float ScaleFactor;
	/// <summary>
	/// Normalized rotation in degrees; CosAngle and SinAngle are recomputed from it in
	/// UpdateLayoutMetrics and are only consistent with it after that call.
	/// </summary>
	protected double RotationDegrees;
	protected double CosAngle;
	protected double SinAngle;
	/// <summary>
	/// Set by ResolveAxis: on a horizontal axis StepX is the sign of CosAngle and StepY is 0, on a
	/// vertical axis StepY is the sign of SinAngle and StepX is 0; at 180 degrees StepX is -1.
	/// </summary>
	protected int StepX;
	protected int StepY;
	protected AnchorMode HorizontalAnchor;
	protected AnchorMode VerticalAnchor;
	/// <summary>
	/// Snapshot of TextBuilder taken by Layout when the buffer is not empty; wrapping, line
	/// splitting, range queries and GetSubstring read this copy, so text appended after the last
	/// Layout is not seen until Layout runs again.
	/// </summary>
	protected string PlainText;
	protected Style BaseStyle;
	protected IScriptContext ActiveScriptContext;
	protected double Indent;
	protected AlignHorzEnum HorzAlign;
	protected AlignVertEnum VertAlign;
	protected TextDirection2 DirectionMode;
	protected WordWrapMode WrapMode;
	protected double MeasuredWidth;
	protected double MeasuredHeight;
	/// <summary>
	/// LineTotal and TotalLength are maintained apart from Lines.Count; ComputeTotalLength sums
	/// Length over only the first LineTotal lines into TotalLength.
	/// </summary>
	protected int LineTotal;
	protected int TotalLength;
	/// <summary>
	/// Receives all appended text; each new run records TextBuilder.Length before its text is
	/// appended, so run starts are positions in this buffer.
	/// </summary>
	protected StringBuilder TextBuilder = new StringBuilder();
	/// <summary>
	/// Filled by SplitLines, one entry per hard line; MapSegmentsToLines then attaches segments to
	/// each line.
	/// </summary>
	protected List<TextLine> Lines = new List<TextLine>();
	protected List<TabStop> TabStops = new List<TabStop>();
	/// <summary>
	/// Appended in text order by AppendText and AppendObject; LocateRun and MapSegmentsToLines rely
	/// on that order and on each run's CharCount.
	/// </summary>
	protected List<TextRun> Runs = new List<TextRun>();
	#endregion

	protected TextLayoutBase()
	{
	}

	#region Abstract methods

	/// <summary>
	/// NeedsClip calls this only for a non-empty rectangle at rotation 0 or 90, and returns its
	/// answer unchanged.
	/// </summary>
	protected abstract bool HasClipOverride(int charStart, int charEnd, Rectangle rect, float dpiXScale, float dpiYScale);
	protected abstract StyledTextRun CreateTextRun(Style style, int start, int length, string fontName, int tabStops, C1Hyperlink link, C1LinkTarget linkTarget);
	protected abstract ObjectRun CreateObjectRun(Style style, EmbeddedObject obj, int start, C1Hyperlink link, C1LinkTarget linkTarget);
	protected abstract void ApplyLayout(double width, double height, bool calcMinSize, bool changeAutoSize);
	protected abstract void DrawLines(Graphics g, int charPosition, int charEnd, Rectangle rect);
	protected abstract void DrawLines(GdiDc dc, int charPosition, int charEnd, Rectangle rect);
	/// <summary>
	/// SplitLines passes the line start, its length without the break, its length including the
	/// break, its length without trailing spaces, and whether a break ended it.
	/// </summary>
	protected abstract TextLine CreateLine(int start, int length, int fullLength, int trimmedLength, bool hasLineBreak);
	/// <summary>
	/// Returns four corners for one character, or null; GetSegmentRegion treats corners 0 and 3 as
	/// the leading edge and 1 and 2 as the trailing edge, and GetSegmentRectAt uses 0 and 2 as
	/// opposite corners.
	/// </summary>
	protected abstract PointD[] GetSegmentCorners(int charPosition, int lineIndex, int segmentIndex, int charIndex, int charIndexInSegment);
	#endregion

	#region ITextLayout
	public abstract void GetCaretPoint(int charPosition, int lineIndex, out PointD point, out double charWidth, out double charHeight);
	public abstract void GetLineText(int lineIndex, int segmentIndex, out string text, out double[] xDesignCoords);
	public abstract void PaintSegment(Graphics g, double dpiX, double dpiY, int deviceWidth, int deviceHeight);
	public abstract double GetSegmentOffset(LineSegment segment);
	/// <summary>
	/// Supplies a whole line's corners; the range methods use it for lines that are covered
	/// completely and for the open side of partly covered first and last lines.
	/// </summary>
	public abstract void GetSegmentQuad(int lineIndex, out PointD topLeft, out PointD topRight, out PointD bottomRight, out PointD bottomLeft);
	public abstract double GetMaxWidth();
	#endregion

	#region For internal use only
	/// <summary>
	/// Resolves hyperlink attributes for the given run.
	/// </summary>
	/// <param name="tl">Layout providing the script context.</param>
	/// <param name="item">Run holding the hyperlink.</param>
	/// <returns>Resolved hyperlink attributes.</returns>
	protected static C1HyperlinkAttrs ResolveHyperlinkAttrs(TextLayoutBase tl, TextRun item)
	{
		// The normal attributes are always fetched; visited, hover and active are fetched only
		// when their bit is set in the link's State and stay null otherwise. item.Hyperlink must
		// not be null, since its State is read.
		C1HyperlinkAttrs attrs = item.RunStyle.GetHyperlinkNormal(tl.ScriptContext);
		C1HyperlinkAttrs attrs2 = (item.Hyperlink.State & C1HyperlinkStateEnum.Visited) != 0 ? item.RunStyle.GetHyperlinkVisited(tl.ScriptContext) : null;
		C1HyperlinkAttrs attrs3 = (item.Hyperlink.State & C1HyperlinkStateEnum.Hover) != 0 ? item.RunStyle.GetHyperlinkHover(tl.ScriptContext) : null;
		C1HyperlinkAttrs attrs4 = (item.Hyperlink.State & C1HyperlinkStateEnum.Active) != 0 ? item.RunStyle.GetHyperlinkActive(tl.ScriptContext) : null;
		// Merge in descending order of precedence.
		if (attrs4 != null) return attrs4.Merge(attrs3).Merge(attrs2).Merge(attrs);
		// For a link that is visited and hovered but not active, this returns the hover attributes
		// merged with visited and then with normal.
		if (attrs3 != null) return attrs3.Merge(attrs2).Merge(attrs);
		if (attrs2 != null) return attrs2.Merge(attrs);
		return attrs;
	}
	/// <summary>
	/// Mesures the length of the first character in the given string.
	/// </summary>
	/// <param name="txt">String containing characters.</param>
	/// <param name="index">Starting index.</param>
	/// <param name="len">Length of the character in char's (i.e. 1 or 2 in the case of UTF16).</param>
	/// <param name="cls">Character classification code.</param>
	internal static void GetCharClassAt(string txt, int index, out int len, out byte cls)
	{
		// A valid surrogate pair starting at index counts as one two-unit character with the fixed
		// class 30.
		if (Char.IsSurrogatePair(txt, index))
		{
			len = 2;
			cls = 30;
		}
		else
		{
			char ch = txt[index];
			// A character in the Hiragana block (U+3040 to U+309F) followed by the combining mark
			// U+309A is treated as one two-unit character classified by its base character; the
			// index check keeps the lookahead inside the string.
			if (ch >= '\u3040' && ch < '\u30A0' && index < txt.Length - 1 && txt[index + 1] == '\u309A')
			{
				len = 2;
				cls = SurrogateClassifier.CharClasses[ch];
			}
			else
			{
				// Any other code unit is a one-unit character whose class comes straight from the
				// CharClasses table.
				len = 1;
				cls = SurrogateClassifier.CharClasses[txt[index]];
			}
		}
	}
	/// <summary>
	/// On entry nextPos is the first character that did not fit and must be a valid index; on
	/// return it is where the next line starts. If that character is a space, the whole run of
	/// spaces is skipped. Otherwise Normal mode scans forward from startPos to the overflow
	/// character, keeping the last allowed break. BreakWord and other modes keep nextPos, which
	/// breaks inside the word.
	/// </summary>
	internal static void FindWrapPoint(string text, WordWrapMode wordWrap, int startPos, ref int nextPos)
	{
		// Skip leave spaces.
		if (text[nextPos] == SpaceChar) while (++nextPos < text.Length && text[nextPos] == SpaceChar);
		else
		{
			switch (wordWrap)
			{
				case WordWrapMode.Normal:
					// endPos keeps the overflow position while nextPos becomes the scan cursor;
					// wordEnd of -1 means no word has been seen yet, so the first word is never
					// paired with a predecessor.
					int endPos = nextPos;
					nextPos = startPos;
					byte cls, lastClass = 9, wordClass = 9;
					BreakKind breakRule;
					int wordEnd = -1;
					int breakPos = -1;
					while (nextPos <= endPos)
					{
						int len;
						GetCharClassAt(text, nextPos, out len, out cls);
						// Class 9 characters do not extend a word; among them only a plain
						// one-unit space records a break, at its own index.
						if (cls == 9)
						{
							if (len == 1 && text[nextPos] == SpaceChar)
								breakPos = nextPos;
						}
						else
						{
							// Between the previous word, ending at wordEnd with class wordClass,
							// and this character, BreakRules decides: Direct always allows a break
							// after wordEnd, Indirect only when the unit just before was class 9
							// and the scan is not at index 0.
							if (wordEnd != -1)
							{
								breakRule = SurrogateClassifier.BreakRules[wordClass, cls];
								if (breakRule == BreakKind.Direct || (breakRule == BreakKind.Indirect && nextPos != 0 && lastClass == 9))
									breakPos = wordEnd;
							}
							// wordEnd points at the last code unit of this character, so both
							// halves of a two-unit character stay together.
							wordEnd = nextPos + len - 1;
							wordClass = cls;
						}
						lastClass = cls;
						nextPos += len;
					}
					// breakPos only moves forward, so the last break found wins; with none, the
					// line ends at the overflow character. Example: if a space of class 9 at index
					// 2 is the only break up to endPos 4, breakPos is 2 and nextPos becomes 3.
					if (breakPos == -1)
						nextPos = endPos;
					else
						nextPos = breakPos + 1;
					break;
				case WordWrapMode.BreakWord:
				default:
					break;
			}
			// Skip spaces after the break point.
			while (nextPos < text.Length && text[nextPos] == SpaceChar) nextPos++;
		}
	}
	/// <summary>
	/// Consumes one line break at pos: a CR or LF, plus a following CR or LF only when it differs,
	/// so CR LF and LF CR each advance pos by 2, while LF LF advances it by 1 and leaves the second
	/// break for the next call; pos is unchanged when it is not on a break.
	/// </summary>
	internal static void SkipLineBreak(string text, ref int pos)
	{
		if (pos < text.Length && (text[pos] == CarriageReturnChar || text[pos] == LineFeedChar))
		{
			char first = text[pos];
			pos++;
			if (pos < text.Length && (text[pos] == CarriageReturnChar || text[pos] == LineFeedChar) && text[pos] != first)
				pos++;
		}
	}
	/// <summary>
	/// Only the space and the NUL character count as blank; tabs and line breaks do not.
	/// </summary>
	internal static bool IsBlankChar(char ch)
	{
		return ch == SpaceChar || ch == '\0';
	}
	/// <summary>
	/// Chooses the axis text flows along and stores it in StepX, StepY and the first and last
	/// segment flags; an explicit Direction skips all the angle tests.
	/// </summary>
	protected void ResolveAxis(double width, double height, bool calcMinSize, bool changeAutoSize)
	{
		TextDirection2 direction = Direction;
		if (direction == TextDirection2.Auto)
		{
			// For Auto, multiples of 90 decide directly. For other angles, both flags true picks
			// the larger of |cos| and |sin|, and a single true flag fixes the axis. With both
			// false, width divided by |cos| is compared with height divided by |sin|, and
			// horizontal wins when the first is smaller. Example: at 30 degrees in a 100 by 100
			// box, about 115 against 200 gives horizontal.
			if (FloatComparer.EQ(RotationDegrees, 0d) || FloatComparer.EQ(RotationDegrees, 180d))
				direction = TextDirection2.Horizontal;
			else if (FloatComparer.EQ(RotationDegrees, 90d) || FloatComparer.EQ(RotationDegrees, 270d))
				direction = TextDirection2.Vertical;
			else if (calcMinSize & changeAutoSize)
				direction = Math.Abs(CosAngle) > Math.Abs(SinAngle) ? TextDirection2.Horizontal : TextDirection2.Vertical;
			else if (calcMinSize && !changeAutoSize)
				direction = TextDirection2.Vertical;
			else if (!calcMinSize & changeAutoSize)
				direction = TextDirection2.Horizontal;
			else
				direction = Math.Abs(width / CosAngle) < Math.Abs(height / SinAngle) ? TextDirection2.Horizontal : TextDirection2.Vertical;
		}
		// On a horizontal axis IsFirstSegment carries calcMinSize and IsLastSegment carries
		// changeAutoSize; on a vertical axis the two are swapped. ResolveAnchors reads these
		// flags, so it sees whatever ResolveAxis last stored.
		if (direction == TextDirection2.Horizontal)
		{
			StepX = Math.Sign(CosAngle);
			StepY = 0;
			IsFirstSegment = calcMinSize;
			IsLastSegment = changeAutoSize;
			return;
		}
		StepY = Math.Sign(SinAngle);
		StepX = 0;
		IsLastSegment = calcMinSize;
		IsFirstSegment = changeAutoSize;
	}
	/// <summary>
	/// length is passed as FindWrapPoint's nextPos: a valid position in PlainText on entry,
	/// replaced by the start of the next line; index is the start of the current line.
	/// </summary>
	protected void WrapFrom(int index, ref int length)
	{
		FindWrapPoint(PlainText, WordWrap, index, ref length);
	}

	/// <summary>
	/// Reads the per-layout settings from DefaultStyle through ScriptContext, so both must be set
	/// before Layout. It overwrites IsMirrored, IsBaselineSnapped, IsRotatedGlyphs, WordWrap and
	/// IsVerticalText. Values assigned earlier to WordWrap or IsVerticalText therefore do not
	/// survive a layout of non-empty text.
	/// </summary>
	protected virtual void UpdateLayoutMetrics()
	{
		this.ScaleFactor = this.DefaultStyle.FontSizeToPix(ScriptContext) / 100f;
		this.IsMirrored = this.DefaultStyle.GetMirrored(ScriptContext);
		this.IsBaselineSnapped = this.DefaultStyle.GetBaselineSnap(ScriptContext);
		this.IsRotatedGlyphs = this.DefaultStyle.GetRotatedGlyphs(ScriptContext);
		this.WordWrap = this.DefaultStyle.GetWordWrap(ScriptContext);
		this.IsVerticalText = this.DefaultStyle.GetVerticalText(ScriptContext);
		// The angle is BaseStyle's fore angle, plus 270 when IsStyleOverride is set, then
		// normalized; a fore angle of 0 with the override enters NormalizeAngle as 270.
		RotationDegrees = Utils.NormalizeAngle(AdjustAngle(this.BaseStyle.GetForeAngle(ScriptContext), IsStyleOverride));
		double radians = (RotationDegrees * Math.PI) / 180.0;
		CosAngle = Math.Cos(radians);
		SinAngle = Math.Sin(radians);
	}
	/// <summary>
	/// Splits PlainText at CR and LF into hard lines and adds them to Lines without clearing it
	/// first. Example: for ab, two spaces, CR LF, cd, the first line gets start 0, length 4, length
	/// with break 6, trimmed length 2 and a break. The second gets start 6 and lengths 2, 2 and 2
	/// with no break. A final break adds no empty line after it, and empty text adds no lines.
	/// </summary>
	protected void SplitLines()
	{
		int pos = 0;
		while (pos < PlainText.Length)
		{
			int firstInLinStartPos = pos;
			for (; pos < PlainText.Length && PlainText[pos] != CarriageReturnChar && PlainText[pos] != LineFeedChar; pos++)
				;
			bool endsWithBreak = pos < PlainText.Length;
			int charEndPos = pos;
			SkipLineBreak(PlainText, ref pos);
			int trimPos = charEndPos;
			// Trimming stops at the line start, so a line of only spaces gets trimmed length 0.
			for (; trimPos > firstInLinStartPos && PlainText[trimPos - 1] == SpaceChar; trimPos--);
			TextLine prntLine = CreateLine(firstInLinStartPos, charEndPos - firstInLinStartPos, pos - firstInLinStartPos, trimPos - firstInLinStartPos, endsWithBreak);
			Lines.Add(prntLine);
		}
	}
	/// <summary>
	/// Walks Runs adding each CharCount until position falls inside a run, passing over runs with
	/// zero characters. Example: runs of 3 and 5 characters put position 4 in run 1 at offset 1. A
	/// position past the end yields runIndex equal to Runs.Count.
	/// </summary>
	protected void LocateRun(int position, out int runIndex, out int charOffset)
	{
		int offset = 0;
		runIndex = 0;
		while (runIndex < Runs.Count && position >= offset + Runs[runIndex].CharCount)
		{
			offset += Runs[runIndex].CharCount;
			runIndex++;
		}
		charOffset = position - offset;
	}
	/// <summary>
	/// LineTotal must not exceed Lines.Count; zero or a negative value gives 0.
	/// </summary>
	protected void ComputeTotalLength()
	{
		if (LineTotal <= 0)
		{
			TotalLength = 0;
			return;
		}
		TotalLength = 0;
		for (int i = 0; i < LineTotal; i++)
			TotalLength += Lines[i].Length;
	}
	/// <summary>
	/// Per-line cap on segment lengths used by MapSegmentsToLines: NaturalWidth normally,
	/// WrappedWidth when the layout is mirrored.
	/// </summary>
	protected int GetSegmentLength(TextLine line)
	{
		if (!IsMirrored)
			return line.NaturalWidth;
		return line.WrappedWidth;
	}
	/// <summary>
	/// Turns alignment into anchor modes; when IsStyleOverride is set the horizontal and vertical
	/// alignments swap roles through casts between the two enums, which depend on their numeric
	/// values.
	/// </summary>
	protected void ResolveAnchors()
	{
		// IsFirstSegment forces the horizontal anchor regardless of alignment: Far for vertical
		// text, otherwise None.
		if (IsFirstSegment)
		{
			HorizontalAnchor = IsVerticalText ? AnchorMode.Far : AnchorMode.None;
		}
		else
		{
			AlignHorzEnum horzAlign = IsStyleOverride ? (AlignHorzEnum)VerticalAlign : HorizontalAlign;
			// Center maps to Near, Right to Far (None for vertical text), Justify to Center,
			// JustifyChars to Justify, and anything else to the same anchor as the forced case.
			switch (horzAlign)
			{
				case AlignHorzEnum.Center:
					HorizontalAnchor = AnchorMode.Near;
					break;
				case AlignHorzEnum.Right:
					HorizontalAnchor = IsVerticalText ? AnchorMode.None : AnchorMode.Far;
					break;
				case AlignHorzEnum.Justify:
					HorizontalAnchor = AnchorMode.Center;
					break;
				case AlignHorzEnum.JustifyChars:
					HorizontalAnchor = AnchorMode.Justify;
					break;
				default:
					HorizontalAnchor = IsVerticalText ? AnchorMode.Far : AnchorMode.None;
					break;
			}
		}
		if (IsLastSegment)
		{
			VerticalAnchor = AnchorMode.None;
			return;
		}
		AlignVertEnum vertAlign = IsStyleOverride ? (AlignVertEnum)HorizontalAlign : VerticalAlign;
		// IsLastSegment has already forced None; otherwise Center maps to Near, Bottom to Far,
		// both justify modes to Center and anything else to None.
		switch (vertAlign)
		{
			case AlignVertEnum.Center:
				VerticalAnchor = AnchorMode.Near;
				break;
			case AlignVertEnum.Bottom:
				VerticalAnchor = AnchorMode.Far;
				break;
			case AlignVertEnum.Justify:
			case AlignVertEnum.JustifyChars:
				VerticalAnchor = AnchorMode.Center;
				break;
			default:
				VerticalAnchor = AnchorMode.None;
				break;
		}
	}
	/// <summary>
	/// Distributes the runs over the lines as line segments.
	/// </summary>
	protected void MapSegmentsToLines()
	{
		// Walks Lines and Runs together with one cursor in each; both lists must be non-empty,
		// since their first entries are read before the loop.
		int lineIndex = 0;
		int runIndex = 0;
		int lineStart = 0;
		int charOffset = 0;
		int currentRunEnd = Runs[runIndex].CharCount;
		while (true)
		{
			// Each step takes as many characters as remain in both the current run and the current
			// line, so a segment never crosses a line or run boundary.
			int line_char_processed = Math.Min(currentRunEnd - charOffset, Lines[lineIndex].Length - lineStart);

			int formatProcChars = GetSegmentLength(Lines[lineIndex]);
			// The stored length is further capped by GetSegmentLength minus the segment offset,
			// never below 0. Example: runs of 3 and 4 characters on one line of Length 7 with a
			// cap of 5 give segments at offset 0 with length 3 and at offset 3 with length 2.
			Lines[lineIndex].AddSegment(Runs[runIndex], lineStart, Math.Max(0, Math.Min(formatProcChars - lineStart, line_char_processed)));
			lineStart += line_char_processed;
			charOffset += line_char_processed;

			// A zero-length line or run still gets one zero-length segment before its cursor moves
			// on; the loop stops as soon as either list is used up.
			if (lineStart >= Lines[lineIndex].Length)
			{
				lineIndex++;
				if (lineIndex >= Lines.Count) break;
				lineStart = 0;
			}
			if (charOffset >= currentRunEnd)
			{
				runIndex++;
				if (runIndex >= Runs.Count) break;
				currentRunEnd = Runs[runIndex].CharCount;
				charOffset = 0;
			}
		}
	}
	/// <summary>
	/// Maps an absolute character position to a line, a segment, an offset within the line
	/// (charIndex) and an offset within the segment. It returns false, with all outputs -1, only
	/// when no line covers the position. Otherwise it returns true and clamps to the last character
	/// of the last non-empty segment, or to 0 on a line whose segments are all empty.
	/// </summary>
	protected bool HitTest(int charPosition, out int lineIndex, out int segmentIndex, out int charIndex, out int charIndexInSegment)
	{
		TextLine line = null;
		lineIndex = 0;
		//Найти строку
		while (lineIndex < Lines.Count)
		{
			// Each line covers the half-open range from StartIndex to StartIndex plus Length; a
			// position outside every such range makes the search fail.
			if (Lines[lineIndex].StartIndex <= charPosition && charPosition < Lines[lineIndex].StartIndex + Lines[lineIndex].Length)
			{
				line = Lines[lineIndex];
				break;
			}
			lineIndex++;
		}
		if (line == null)
		{
			lineIndex = -1;
			segmentIndex = -1;
			charIndexInSegment = -1;
			charIndex = -1;
			return false;
		}
		//Найти символ в спане
		segmentIndex = 0;
		while (segmentIndex < line.Count)
		{
			// Segment offsets are relative to the line start, hence the added StartIndex.
			if (line[segmentIndex].Offset + line.StartIndex <= charPosition &&
				charPosition < line.StartIndex + line[segmentIndex].Offset + line[segmentIndex].SegmentLength)
			{
				charIndex = charPosition - line.StartIndex;
				charIndexInSegment = charPosition - line.StartIndex - line[segmentIndex].Offset;
				return true;
			}
			segmentIndex++;
		}
		//Позиция за конецм строки. Возвращаем точку на конце строки
		segmentIndex = line.Count - 1;
		while (segmentIndex >= 0 && line[segmentIndex].SegmentLength == 0) segmentIndex--;
		// In this clamped case charIndex and charIndexInSegment point at the segment's last stored
		// character, not at charPosition.
		if (segmentIndex >= 0)
		{
			charIndexInSegment = line[segmentIndex].SegmentLength - 1;
			charIndex = line[segmentIndex].Offset + line[segmentIndex].SegmentLength - 1;
			return true;
		}
		//Вообще пустая строка. Возвращаем позицию всей строки
		segmentIndex = 0;
		charIndexInSegment = charIndex = 0;
		return true;
	}
	/// <summary>
	/// Clears the measured size and counts and marks the layout dirty; Lines, Runs and PlainText
	/// stay as they are.
	/// </summary>
	protected virtual void ResetLayout()
	{
		this.MeasuredHeight = 0.0;
		this.MeasuredWidth = 0.0;
		this.TotalLength = 0;
		this.LineTotal = 0;
		this.IsLayoutDirty = true;
	}
	internal static bool IsZeroAngle(float x)
	{
		return FloatComparer.EQ(Utils.NormalizeAngle(x), 0.0f);
	}
	internal static bool IsRightAngle(float x)
	{
		return FloatComparer.EQ(Utils.NormalizeAngle(x), 90.0f);
	}
	/// <summary>
	/// Spreads the difference startWidth minus endWidth over the entries of lengths, in place; with
	/// one entry or none nothing changes. When leading-space skipping is on and t is given, a
	/// positive difference goes to the spaces and tabs after the leading ones. In every other case
	/// it is spread across the characters. t must be at least lengths.Length minus 1 characters
	/// long whenever its spaces are counted.
	/// </summary>
	internal static void DistributeJustifySpacing(ref int[] lengths, int startWidth, int endWidth, string t, bool blskipLeadingSpaces, bool blSkipLastLineSpaces)
	{
		int x = startWidth - endWidth;
		int absX = Math.Abs(x);
		int startIndex;
		if (lengths.Length > 1)
		{
			int charsToSkip = 0, skippedChars = 0;
			if (blskipLeadingSpaces && t != null)
			{
				// skippedChars counts the leading spaces and tabs, and charsToSkip the spaces and
				// tabs after them, up to but excluding the last character of t.
				for (skippedChars = 0; skippedChars < t.Length && ((t[skippedChars] == '\t') || (t[skippedChars] == ' ')); skippedChars++) ;
				for (startIndex = skippedChars; startIndex < t.Length - 1; startIndex++)
				{
					if ((t[startIndex] == '\t') || (t[startIndex] == ' '))
					{
						charsToSkip++;
					}
				}
			}
			// With no counted spaces and blSkipLastLineSpaces set, the lengths are returned
			// unchanged.
			if (charsToSkip <= 0 && blSkipLastLineSpaces)
				return;
			// Each counted space or tab gets the integer share, then the remainder goes one unit
			// at a time from the first space onward. Example: t of a, space, b, space, c, five
			// lengths and a difference of 5 give 2 to indices 1 and 3, then the leftover 1 to
			// index 1.
			if (charsToSkip > 0 && (x > 0))
			{
				int perSpace = x / charsToSkip;
				if (perSpace != 0)
				{
					for (startIndex = skippedChars; startIndex < (lengths.Length - 1); startIndex++)
					{
						if ((t[startIndex] == '\t') || (t[startIndex] == ' '))
						{
							lengths[startIndex] += perSpace;
							x -= perSpace;
						}
					}
				}
				int spaceSign = Math.Sign(x);
				for (startIndex = skippedChars; startIndex < lengths.Length - 1 && x != 0; startIndex++)
				{
					if ((t[startIndex] == ' ') || (t[startIndex] == '\t'))
					{
						lengths[startIndex] += spaceSign;
						x -= spaceSign;
					}
				}
				return;
			}
			// Otherwise the difference, of either sign, is spread over the characters: when it is
			// at least the entry count, the first n-1 entries each get the integer share, leaving
			// a remainder smaller than n-1.
			if (absX >= lengths.Length)
			{
				int perChar = (x / (lengths.Length - 1));
				for (startIndex = 0; startIndex < (lengths.Length - 1); startIndex++)
				{
					lengths[startIndex] += perChar;
					x -= perChar;
				}
				absX = Math.Abs(x);
			}
			if (x == 0) return;
			// The remainder adds one unit to every stride-th entry from index 0; absX is below
			// lengths.Length here, so stride is at least 1. Example: five entries and a difference
			// of 7 give 1 to each of the first four, then 1 more to indices 0, 1 and 2.
			int sign = Math.Sign(x);
			int stride = (lengths.Length / absX);
			for (startIndex = 0; startIndex < lengths.Length && absX > 0; absX--)
			{
				lengths[startIndex] += sign;
				startIndex += stride;
			}
			if (absX > 0) lengths[lengths.Length / 2] += sign;
		}
	}
	/// <summary>
	/// Adds 270 degrees when the flag is set, without normalizing; UpdateLayoutMetrics passes
	/// IsStyleOverride and normalizes the sum.
	/// </summary>
	internal static float AdjustAngle(float x, bool vertical)
	{
		if (vertical == false) return x;
		else return x + 270;
	}
	#endregion

	#region IDisposable implementation

	/// <summary>
	/// Nulls the buffer, text and graphics, disposes each run and empties the lists; a later Layout
	/// call sees the null TextBuilder and only resets.
	/// </summary>
	public void Dispose()
	{
		this.TextBuilder = null;
		this.PlainText = null;
		this.GraphicsContext = null;
		this.Lines.Clear();
		foreach (TextRun run in this.Runs)
			run.Dispose();
		this.Runs.Clear();
		this.TabStops.Clear();
	}

	#endregion

	#region Internal API

	/// <summary>
	/// Appends text to the layout.
	/// </summary>
	/// <param name="doc">Destination document.</param>
	/// <param name="text">Text.</param>
	/// <param name="style">Style used for print.</param>
	/// <param name="allowProcessEvents">Allow application to handle events.</param>
	public void AppendText(C1PrintDocument doc, string text, Style style, bool allowProcessEvents)
	{
		AppendText(doc, text, style, null, allowProcessEvents);
	}

	/// <summary>
	/// Appends text to the layout.
	/// </summary>
	/// <param name="doc">Destination document.</param>
	/// <param name="text">Text.</param>
	/// <param name="style">Style used for print.</param>
	/// <param name="contextFontName">Font name used instead of the style's font.</param>
	/// <param name="allowProcessEvents">Allow application to handle events.</param>
	public void AppendText(C1PrintDocument doc, string text, Style style, string contextFontName, bool allowProcessEvents)
	{
		this.AppendText(doc, text, style, contextFontName, int.MinValue, allowProcessEvents);
	}

	public void AppendText(C1PrintDocument doc, string text, Style style, string contextFontName, int tabStops, bool allowProcessEvents)
	{
		this.AppendText(doc, text, style, contextFontName, tabStops, null, null, allowProcessEvents);
	}

	public void AppendText(C1PrintDocument doc, string text, Style style, string contextFontName, int tabStops, C1Hyperlink linkObject, C1LinkTarget linkTarget, bool allowProcessEvents)
	{
		// Without a document, or with font handling off, the text becomes one run at the current
		// buffer length, of length 0 for null or empty text.
		if (doc == null || doc.FontHandling == FontHandlingMode.None)
		{
			if (string.IsNullOrEmpty(text)) this.Runs.Add(CreateTextRun(style, TextBuilder.Length, 0, contextFontName, tabStops, linkObject, linkTarget));
			else this.Runs.Add(CreateTextRun(style, TextBuilder.Length, text.Length, contextFontName, tabStops, linkObject, linkTarget));
		}
		else
		{
			using (Style.TextItem pos = style.GetTextItem(this.ScriptContext))
			{
				// Splitting uses contextFontName when given, else the style's font; the last
				// argument is true only while the document is generating and events are not
				// allowed.
				var des = doc.SplitText(text,
					string.IsNullOrEmpty(contextFontName) ? pos.Font.Name : contextFontName,
					pos.Font.Bold, pos.Font.Italic, !allowProcessEvents && doc.BusyState == BusyStateEnum.Generating);
				int start = TextBuilder.Length;
				foreach (var item in des)
				{
					StyledTextRun attr;
					// An invalid piece font falls back to contextFontName, the style's own family
					// yields a null font name, and any other family is named on the run.
					if (item.font.IsInvalid) attr = CreateTextRun(style, start, item.length, contextFontName, tabStops, linkObject, linkTarget);
					else if (item.font.FontFamilyName == pos.Font.Name) attr = CreateTextRun(style, start, item.length, null, tabStops, linkObject, linkTarget);
					else attr = CreateTextRun(style, start, item.length, item.font.FontFamilyName, tabStops, linkObject, linkTarget);
					this.Runs.Add(attr);
					// start advances by each piece's length, so consecutive runs sit end to end in
					// the buffer.
					start += item.length;
				}
			}
		}
		// Text is appended after the runs are created, so their starts refer to the buffer length
		// before this call.
		if (!string.IsNullOrEmpty(text)) this.TextBuilder.Append(text);
	}
	public void AppendObject(C1PrintDocument doc, Style style, EmbeddedObject obj)
	{
		this.AppendObject(doc, style, obj, null, null);
	}
	public void AppendObject(C1PrintDocument doc, Style style, EmbeddedObject obj, C1Hyperlink linkObject, C1LinkTarget linkTarget)
	{
		// The run starts at the current buffer length and ObjectChar then fills that single
		// position.
		this.Runs.Add(CreateObjectRun(style, obj, TextBuilder.Length, linkObject, linkTarget));
		this.TextBuilder.Append(ObjectChar);
	}
	public void Layout(C1PrintDocument doc, double width, double height, bool calcMinSize, bool changeAutoSize)
	{
		// Takes graphics, DPI and units from the document, so doc must not be null here.
		this.Layout(doc.CreationGraphics, doc.CreationDpi, doc.DefaultUnit, doc.ResolvedUnit, width, height, calcMinSize, changeAutoSize);
	}
	/// <summary>
	/// Graphics, DPI and units are stored first, so they are recorded even for empty text.
	/// </summary>
	public void Layout(Graphics g, float dpi, UnitTypeEnum defaultUnit, UnitTypeEnum resolvedUnit, double width, double height, bool calcMinSize, bool changeAutoSize)
	{
		this.DpiValue = dpi;
		this.GraphicsContext = g;
		this.ResolvedUnitType = resolvedUnit;
		this.DefaultUnitType = defaultUnit;
		// A null or empty buffer only resets the measurements and skips ApplyLayout; otherwise
		// settings are refreshed and PlainText captured before ApplyLayout, so it runs with the
		// current angle, wrap mode and text.
		if (this.TextBuilder == null || this.TextBuilder.Length <= 0)
		{
			ResetLayout();
		}
		else
		{
			UpdateLayoutMetrics();
			this.PlainText = TextBuilder.ToString();
			ApplyLayout(width, height, calcMinSize, changeAutoSize);
		}
	}
	/// <summary>
	/// An empty rectangle never clips. Any rotation other than 0 or 90, including 180 and 270,
	/// always clips, so only those two angles reach HasClipOverride.
	/// </summary>
	public bool NeedsClip(int charPosition, int charEnd, Rectangle rect, float dpiXScale, float dpiYScale)
	{
		if (rect.IsEmpty)
		{
			return false;
		}
		if (!(FloatComparer.EQ(RotationDegrees, 0d) || FloatComparer.EQ(RotationDegrees, 90d)))
		{
			// Only zero and right angles are checked exactly.
			return true;
		}
		return (HasClipOverride(charPosition, charEnd, rect, dpiXScale, dpiYScale));
	}
	/// <summary>
	/// Draws the text on the specified surface.
	/// </summary>
	/// <param name="g">The Graphics object to draw on.</param>
	/// <param name="charPosition">Starting position in the text.</param>
	/// <param name="charEnd">Ending position in the text.</param>
	/// <param name="rect">Rectangle to fit text.</param>
	/// <param name="isDrawing">Value for the drawing state flag.</param>
	public void Draw(
		Graphics g,
		int charPosition,
		int charEnd,
		Rectangle rect,
		bool isDrawing)
	{
		// With no lines nothing is drawn and IsDrawing keeps its previous value; otherwise
		// IsDrawing is set before DrawLines runs.
		if (Lines == null || Lines.Count <= 0) return;
		this.IsDrawing = isDrawing;
#pragma warning disable 0168
		// The clipping decision uses the Graphics DPI, and the helper is disposed right after
		// DrawLines returns.
		using (ClippingHelper ch = new ClippingHelper(g, rect, NeedsClip(charPosition, charEnd, rect, g.DpiX, g.DpiY)))
		{
			DrawLines(g, charPosition, charEnd, rect);
		}
#pragma warning restore 0168
	}
	public void Draw(
		GdiDc dc,
		int charPosition,
		int charEnd,
		Rectangle rect,
		bool isDrawing)
	{
		if (Lines == null || Lines.Count <= 0) return;
		this.IsDrawing = isDrawing;
		// Here the clip region is set on dc directly and is still set when this method returns.
		if (NeedsClip(charPosition, charEnd, rect, dc.DpiX, dc.DpiY))
		{
			dc.SetClipRegion(rect);
		}
		DrawLines(dc, charPosition, charEnd, rect);
	}
	public void GetTextAt(int lineIndex, int segmentIndex, out string str)
	{
		double[] xDesignCoords;
		GetLineText(lineIndex, segmentIndex, out str, out xDesignCoords);
	}
	/// <summary>
	/// Bounds a segment by the corners of its first and last characters: the smallest axis-aligned
	/// box around all eight points, or RectangleD.Empty when either lookup returns null. For a
	/// zero-length segment the last-character arguments point one before the segment start.
	/// </summary>
	public RectangleD GetSegmentRect(int lineIndex, int segmentIndex)
	{
		TextLine line = this.LineCollection[lineIndex];
		LineSegment segment = line[segmentIndex];
		PointD[] first = GetSegmentCorners(line.StartIndex + segment.Offset, lineIndex, segmentIndex, segment.Offset, 0);
		if (first == null) return RectangleD.Empty;
		PointD[] last = GetSegmentCorners(line.StartIndex + segment.Offset + segment.SegmentLength - 1, lineIndex, segmentIndex, segment.Offset + segment.SegmentLength - 1, segment.SegmentLength - 1);
		if (last == null) return RectangleD.Empty;
		double left = double.MaxValue, top = double.MaxValue, right = double.MinValue, bottom = double.MinValue;
		for (int i = 0; i < 4; ++i)
		{
			left = Math.Min(Math.Min(left, first[i].X), last[i].X);
			top = Math.Min(Math.Min(top, first[i].Y), last[i].Y);
			right = Math.Max(Math.Max(right, first[i].X), last[i].X);
			bottom = Math.Max(Math.Max(bottom, first[i].Y), last[i].Y);
		}
		return new RectangleD(left, top, right - left, bottom - top);
	}
	public PointD[] GetSegmentPoints(int charPosition)
	{
		int index;
		return GetPointsAt(charPosition, out index);
	}
	/// <summary>
	/// Returns null when HitTest finds no line; otherwise the corners come from the clamped indices
	/// HitTest produced, while charPosition itself is passed on unchanged.
	/// </summary>
	public PointD[] GetPointsAt(int charPosition, out int lineIndex)
	{
		int segmentIndex;
		int charIndex;
		int charIndexInSegment;
		if (!HitTest(charPosition, out lineIndex, out segmentIndex, out charIndex, out charIndexInSegment))
		{
			return null;
		}
		if (segmentIndex == -1 || charIndexInSegment == -1)
		{
			return null;
		}
		return GetSegmentCorners(charPosition, lineIndex, segmentIndex, charIndex, charIndexInSegment);
	}
	/// <summary>
	/// Only the four axis-aligned rotations produce a rectangle, and lineIndex stays -1 otherwise;
	/// the rectangle is built from corners 0 and 2 of the character's quadrilateral.
	/// </summary>
	public RectangleD GetSegmentRectAt(int charPosition, out int lineIndex)
	{
		lineIndex = -1;
		if (!FloatComparer.EQ(RotationDegrees, 0d) && !FloatComparer.EQ(RotationDegrees, 90d) && !FloatComparer.EQ(RotationDegrees, 180d) && !FloatComparer.EQ(RotationDegrees, 270d))
		{
			// Sorry, but for tilted angles we can't return bounds as is.
			return RectangleD.Empty;
		}
		PointD[] points = GetPointsAt(charPosition, out lineIndex);
		if (points == null) return RectangleD.Empty;
		return Utils.RGF(points[0].X, points[0].Y, points[2].X, points[2].Y);
	}
	/// <summary>
	/// Gets a Region that represents the character range
	/// within this layout.
	/// </summary>
	/// <param name="charStart">First character in the range.</param>
	/// <param name="charCount">Number of characters in the range.</param>
	/// <returns></returns>
	public Region GetSegmentRegion(int charStart, int charCount)
	{
		// Clamps the count so the range ends with PlainText; start 3 and count 10 on 8 characters
		// becomes count 5, last character 7. The result is a new Region owned by the caller, or
		// null when either end lies on no line.
		if (charStart + charCount > PlainText.Length)
		{
			charCount = PlainText.Length - charStart;
		}
		//get the starting line
		int lineStart, segStart;
		int s, e;
		if (!HitTest(charStart, out lineStart, out segStart, out s, out e))
		{
			return null;
		}
		//get the ending line
		int lineLast, segLast;
		if (!HitTest(charStart + charCount - 1, out lineLast, out segLast, out s, out e))
		{
			return null;
		}
		// Within one line the figure runs from the first character's leading corners 0 and 3 to
		// the last character's trailing corners 1 and 2.
		if (lineStart == lineLast)
		{
			//single-line string - create new path
			if (segStart == -1 && segLast == -1)
			{
				return null;
			}
			int cs, ce;
			if (segLast == -1)
			{
				ce = this.LineCollection[lineStart].StartIndex + this.LineCollection[lineStart].Length - 1;
			}
			else ce = charStart + charCount - 1;
			if (segStart == -1)
			{
				cs = this.LineCollection[lineStart].StartIndex;
			}
			else cs = charStart;
			PointD[] ptsS = GetSegmentPoints(cs);
			PointD[] ptsE = GetSegmentPoints(ce);
			using (GraphicsPath path = new GraphicsPath(
				new PointF[]{
					ptsS[0].ToPointF(),
					ptsE[1].ToPointF(),
					ptsE[2].ToPointF(),
					ptsS[3].ToPointF() }, PathPointTypes))
			{
				return new Region(path);
			}
		}
		else
		{
			//Get line starting at charStart
			Region ret;
			PointD tl, tr, br, bl;
			// Across lines, the first line spans from the start character's leading edge to the
			// line's trailing edge (tr, br). The last line spans from the line's leading edge (tl,
			// bl) to the end character's trailing corners. Every line between is covered whole,
			// and all parts are unioned into ret.
			this.GetSegmentQuad(lineStart, out tl, out tr, out br, out bl);
			if (segStart == -1)
			{
				using (GraphicsPath path = new GraphicsPath(
					new PointF[]{
						tl.ToPointF(),
						tr.ToPointF(),
						br.ToPointF(),
						bl.ToPointF() }, PathPointTypes))
				{
					ret = new Region(path);
				}
			}
			else
			{
				PointD[] pts = GetSegmentPoints(charStart);
				using (GraphicsPath path = new GraphicsPath(
					new PointF[]{
						pts[0].ToPointF(),
						tr.ToPointF(),
						br.ToPointF(),
						pts[3].ToPointF() }, PathPointTypes))
				{
					ret = new Region(path);
				}
			}
			//Get line ending at the last character
			this.GetSegmentQuad(lineLast, out tl, out tr, out br, out bl);
			if (segLast == -1)
			{
				using (GraphicsPath path = new GraphicsPath(
					new PointF[]{
						tl.ToPointF(),
						tr.ToPointF(),
						br.ToPointF(),
						bl.ToPointF() }, PathPointTypes))
				{
					using (Region r = new Region(path))
					{
						ret.Union(r);
					}
				}
			}
			else
			{
				PointD[] pts1 = GetSegmentPoints(charStart + charCount - 1);
				using (GraphicsPath path = new GraphicsPath(
					new PointF[]{
						tl.ToPointF(),
						pts1[1].ToPointF(),
						pts1[2].ToPointF(),
						bl.ToPointF() }, PathPointTypes))
				{
					using (Region r = new Region(path))
					{
						ret.Union(r);
					}
				}
			}
			for (int i = lineStart + 1; i < lineLast; i++)
			{
				//Get other lines
				this.GetSegmentQuad(i, out tl, out tr, out br, out bl);
				using (GraphicsPath path = new GraphicsPath(
					new PointF[]{
						tl.ToPointF(),
						tr.ToPointF(),
						br.ToPointF(),
						bl.ToPointF() }, PathPointTypes))
				{
					using (Region r = new Region(path))
					{
						ret.Union(r);
					}
				}
			}
			return ret;
		}
	}
	/// <summary>
	/// Gets a RectangleD array that represents the character range
	/// within this layout.
	/// </summary>
	/// <param name="charStart">First character in the range.</param>
	/// <param name="charCount">Number of characters in the range.</param>
	/// <returns></returns>
	public RectangleD[] GetSegmentRects(int charStart, int charCount)
	{
		// Tilted text gives an empty array, while a range end that lies on no line gives null; the
		// count is clamped to the text as in GetSegmentRegion.
		if (!FloatComparer.EQ(RotationDegrees, 0d) && !FloatComparer.EQ(RotationDegrees, 90d) && !FloatComparer.EQ(RotationDegrees, 180d) && !FloatComparer.EQ(RotationDegrees, 270d))
		{
			// Sorry, but for tilted angles we can't return bounds as is.
			return new RectangleD[0];
		}
		if (charStart + charCount > PlainText.Length)
		{
			charCount = PlainText.Length - charStart;
		}
		//get the starting line
		int lineStart, segStart;
		int s, e;
		if (!HitTest(charStart, out lineStart, out segStart, out s, out e))
		{
			return null;
		}
		//get the ending line
		int lineLast, segLast;
		if (!HitTest(charStart + charCount - 1, out lineLast, out segLast, out s, out e))
		{
			return null;
		}
		int ix;
		// One line yields a single rectangle from the start character's left and top to the end
		// character's right and bottom.
		if (lineStart == lineLast)
		{
			//single-line string
			if (segStart == -1 && segLast == -1)
			{
				return null;
			}
			int cs, ce;
			if (segStart == -1)
			{
				cs = LineCollection[lineStart].StartIndex;
			}
			else cs = charStart;
			if (segLast == -1)
			{
				ce = LineCollection[lineStart].StartIndex + LineCollection[lineStart].Length - 1;
			}
			else ce = charStart + charCount - 1;
			RectangleD s1, s2;
			s1 = GetSegmentRectAt(cs, out ix);
			s2 = GetSegmentRectAt(ce, out ix);
			return new RectangleD[] { Utils.RGF(s1.Left, s1.Top, s2.Right, s2.Bottom) };
		}
		else
		{
			// Several lines yield one rectangle per line, indexed from lineStart; partial first
			// and last lines and whole middle lines all use GetSegmentQuad's tl and br corners.
			RectangleD[] ret = new RectangleD[lineLast - lineStart + 1];
			//Get line starting at charStart
			PointD tl, tr, br, bl;
			GetSegmentQuad(lineStart, out tl, out tr, out br, out bl);
			if (segStart == -1)
			{
				ret[0] = Utils.RGF(tl.X, tl.Y, br.X, br.Y);
			}
			else
			{
				RectangleD s1 = GetSegmentRectAt(charStart, out ix);
				ret[0] = Utils.RGF(s1.Left, s1.Top, br.X, br.Y);
			}
			//Get line ending at the last character
			GetSegmentQuad(lineLast, out tl, out tr, out br, out bl);
			if (segLast == -1)
			{
				ret[ret.Length - 1] = Utils.RGF(tl.X, tl.Y, br.X, br.Y);
			}
			else
			{
				RectangleD s2 = GetSegmentRectAt(charStart + charCount - 1, out ix);
				ret[ret.Length - 1] = Utils.RGF(tl.X, tl.Y, s2.Right, s2.Bottom);
			}
			for (int i = lineStart + 1; i < lineLast; i++)
			{
				//Get other lines
				GetSegmentQuad(i, out tl, out tr, out br, out bl);
				ret[i - lineStart] = Utils.RGF(tl.X, tl.Y, br.X, br.Y);
			}
			return ret;
		}
	}

	public string GetSubstring(int start, int length)
	{
		// Reads the PlainText snapshot from the last Layout, not the live TextBuilder.
		return PlainText.Substring(start, length);
	}
	#endregion

	#region Properties
	public Graphics CreationGraphics { get { return GraphicsContext; } }
	public float CreationDpi { get { return DpiValue; } }
	public UnitTypeEnum ResolvedUnit { get { return ResolvedUnitType; } }
	public UnitTypeEnum DefaultUnit { get { return DefaultUnitType; } }
	/// <summary>
	/// The Style object used for this print command.
	/// </summary>
	public Style DefaultStyle { get { return BaseStyle; } set { BaseStyle = value; } }
	/// <summary>
	/// Script context, something that can perform expression evaluation.
	/// </summary>
	public IScriptContext ScriptContext { get { return ActiveScriptContext; } set { ActiveScriptContext = value; } }
	public AlignHorzEnum HorizontalAlign { get { return HorzAlign; } set { HorzAlign = value; } }
	public AlignVertEnum VerticalAlign { get { return VertAlign; } set { VertAlign = value; } }
	public TextDirection2 Direction { get { return DirectionMode; } set { DirectionMode = value; } }
	public List<TabStop> TabStopCollection { get { return TabStops; } }
	public bool IsWrapped { get { return Utils.TestFlag(StateFlags, WrappedFlag); } set { Utils.SetFlag(ref StateFlags, WrappedFlag, value); } }
	public double LineIndent { get { return Indent; } set { Indent = value; } }
	public bool IsJustified { get { return Utils.TestFlag(StateFlags, JustifiedFlag); } set { Utils.SetFlag(ref StateFlags, JustifiedFlag, value); } }
	public WordWrapMode WordWrap { get { return WrapMode; } set { WrapMode = value; } }
	/// <summary>
	/// Returns the live buffer; AppendText and AppendObject add matching runs, while direct edits
	/// through this property do not.
	/// </summary>
	public StringBuilder Text { get { return TextBuilder; } }
	public float FontScale { get { return ScaleFactor; } }
	/// <summary>
	/// Set by ResolveAxis from calcMinSize or changeAutoSize, depending on the chosen axis, and
	/// read by ResolveAnchors.
	/// </summary>
	public bool IsFirstSegment
	{
		get { return Utils.TestFlag(StateFlags, FirstSegmentFlag); }
		protected set { Utils.SetFlag(ref StateFlags, FirstSegmentFlag, value); }
	}
	public bool IsLastSegment
	{
		get { return Utils.TestFlag(StateFlags, LastSegmentFlag); }
		protected set { Utils.SetFlag(ref StateFlags, LastSegmentFlag, value); }
	}
	public bool IsMirrored
	{
		get { return Utils.TestFlag(StateFlags, MirroredFlag); }
		protected set { Utils.SetFlag(ref StateFlags, MirroredFlag, value); }
	}
	public bool IsBaselineSnapped
	{
		get { return Utils.TestFlag(StateFlags, BaselineSnapFlag); }
		protected set { Utils.SetFlag(ref StateFlags, BaselineSnapFlag, value); }
	}
	public bool IsRotatedGlyphs
	{
		get { return Utils.TestFlag(StateFlags, RotatedGlyphFlag); }
		protected set { Utils.SetFlag(ref StateFlags, RotatedGlyphFlag, value); }
	}
	public bool IsLayoutDirty
	{
		get { return Utils.TestFlag(StateFlags, LayoutDirtyFlag); }
		protected set { Utils.SetFlag(ref StateFlags, LayoutDirtyFlag, value); }
	}
	/// <summary>
	/// Must be set before Layout: UpdateLayoutMetrics adds 270 degrees to the angle when it is on,
	/// and ResolveAnchors swaps the alignment roles.
	/// </summary>
	public bool IsStyleOverride
	{
		get { return Utils.TestFlag(StateFlags, StyleOverrideFlag); }
		set { Utils.SetFlag(ref StateFlags, StyleOverrideFlag, value); }
	}
	public bool IsVerticalText
	{
		get { return Utils.TestFlag(StateFlags, VerticalTextFlag); }
		set { Utils.SetFlag(ref StateFlags, VerticalTextFlag, value); }
	}
	/// <summary>
	/// TextLength and LineCount report TotalLength and LineTotal, which are maintained apart from
	/// PlainText and Lines.
	/// </summary>
	public int TextLength { get { return TotalLength; } }
	public int LineCount { get { return LineTotal; } }
	/// <summary>
	/// Actual resulting width for text layout.
	/// </summary>
	public double TextWidth		// Actual width
	{ get { return this.MeasuredWidth; } }
	/// <summary>
	/// Actual resulting height for text layout.
	/// </summary>
	public double TextHeight		// Actual height
	{ get { return this.MeasuredHeight; } }
	public List<TextLine> LineCollection { get { return this.Lines; } }
	/// <summary>
	/// Rotation angle.
	/// </summary>
	public double RotationAngle { get { return RotationDegrees; } }
	public List<TextRun> RunCollection { get { return Runs; } }

	/// <summary>
	/// Only the two Draw overloads set this, from their isDrawing argument.
	/// </summary>
	public bool IsDrawing
	{
		get { return Utils.TestFlag(StateFlags, DrawingFlag); }
		private set { Utils.SetFlag(ref StateFlags, DrawingFlag, value); }
	}
	public static Utils.FC Comparer { get { return FloatComparer; } }
	#endregion

	/// <summary>
	/// Structure for tab rendering.
	/// </summary>
	public class TabStop
	{
		/// <summary>
		/// Position, alignment and leader character are fixed by the constructor and have no
		/// setters.
		/// </summary>
		private double _position;
		private TabAlignmentEnum _align;
		private char _leaderChar;
		public TabStop(double position, TabAlignmentEnum align, char leader)
		{
			_position = position;
			_align = align;
			_leaderChar = leader;
		}
		/// <summary>
		/// Tab position.
		/// </summary>
		public double Position { get { return _position; } }
		public TabAlignmentEnum Alignment { get { return _align; } }
		public char Leader { get { return _leaderChar; } }
	}

	/// <summary>
	/// An abstract class representing a single component of formatted text.
	/// </summary>
	public abstract class TextRun : IDisposable
	{
		private Style _style;
		private int _length;
		private C1Hyperlink _hl;
		private C1LinkTarget _linkTarget;

		/// <summary>
		/// Number of buffer positions the run covers; LocateRun and MapSegmentsToLines advance by
		/// it.
		/// </summary>
		public abstract int CharCount { get; }

		public TextRun(TextLayoutBase tl, Style style, int length, C1Hyperlink linkObject, C1LinkTarget linkTarget)
		{
			_style = style;
			_length = length;
			_hl = linkObject;
			_linkTarget = linkTarget;
		}
		/// <summary>
		/// Dispose may be reached both from the layout's Dispose and from this finalizer, so an
		/// override has to tolerate a second call.
		/// </summary>
		~TextRun() { Dispose(); }

		public virtual void Attach(TextLayoutBase d) { }

		public virtual void Dispose() { }

		public Style RunStyle { get { return _style; } }
		public int Length { get { return _length; } }
		public C1Hyperlink Hyperlink { get { return _hl; } }
		public C1LinkTarget LinkTarget { get { return _linkTarget; } }
	}

	/// <summary>
	/// A class representing a single text format run.
	/// </summary>
	public abstract class StyledTextRun : TextRun
	{
		private int _charCount;
		private TextPositionEnum _pos;
		private float _posShift;

		public abstract string FontFamilyName { get; }
		public abstract FontStyle EmphasisStyle { get; }
		public abstract Style.TextItem OpenStyleScope();

		/// <summary>
		/// Position and Advance are read from the style through the layout's ScriptContext when the
		/// run is built, so ScriptContext must be set before text is appended, and later style
		/// changes do not reach existing runs.
		/// </summary>
		protected StyledTextRun(TextLayoutBase tl, Style style, int start, int length, C1Hyperlink linkObject, C1LinkTarget linkTarget) : base(tl, style, start, linkObject, linkTarget)
		{
			_charCount = length;
			_pos = style.GetTextPosition(tl.ScriptContext);
			_posShift = style.GetTextShift(tl.ScriptContext);
		}

		/// <summary>
		/// The character count passed to the constructor.
		/// </summary>
		public override int CharCount { get { return _charCount; } }
		/// <summary>
		/// Text position such as Sup, Sub, etc.
		/// </summary>
		public TextPositionEnum Position { get { return _pos; } }
		/// <summary>
		/// Percent shift related to the font Height.
		/// </summary>
		public float Advance { get { return _posShift; } }
	}

	/// <summary>
	/// A run representing an embedded object.
	/// </summary>
	public abstract class ObjectRun : TextRun
	{
		private EmbeddedObject _item;

		public ObjectRun(TextLayoutBase tl, Style style, EmbeddedObject item, int start, C1Hyperlink linkObject, C1LinkTarget linkTarget) : base(tl, style, start, linkObject, linkTarget)
		{
			_item = item;
		}

		public EmbeddedObject ContentObject { get { return _item; } }
		/// <summary>
		/// Always one position: the ObjectChar that AppendObject adds.
		/// </summary>
		public override int CharCount { get { return 1; } }
	}

	/// <summary>
	/// A line is the ordered list of its segments; StartIndex is an absolute buffer position and
	/// segment offsets are relative to it.
	/// </summary>
	public abstract class TextLine : List<LineSegment>
	{
		internal const byte HasLineBreakFlag = 0x01;
		private byte _flags;
		public int StartIndex;
		public int Length;
		public int WrappedWidth;
		public int NaturalWidth;

		protected abstract LineSegment CreateSegment(TextRun run, int offset, int length);

		public TextLine(int start, int wrappedWidth, int length, int naturalWidth, bool hasLineBreak)
		{
			StartIndex = start;
			this.WrappedWidth = wrappedWidth;
			Length = length;
			this.NaturalWidth = naturalWidth;
			this.HasLineBreak = hasLineBreak;
		}

		protected bool GetFlag(byte mask) { return Utils.TestFlag(_flags, mask); }
		protected void SetFlag(byte mask, bool value) { Utils.SetFlag(ref _flags, mask, value); }
		public void AddSegment(TextRun run, int offset, int length) { Add(CreateSegment(run, offset, length)); }
		/// <summary>
		/// Works like LocateRun over SegmentLength: position is relative to the line start,
		/// zero-length segments are passed over, and a position past the last segment yields
		/// segmentIndex equal to Count.
		/// </summary>
		public void LocateSegment(int position, out int segmentIndex, out int charOffset)
		{
			int offset = 0;
			segmentIndex = 0;
			while (segmentIndex < Count && position >= offset + this[segmentIndex].SegmentLength)
			{
				offset += this[segmentIndex].SegmentLength;
				segmentIndex++;
			}
			charOffset = position - offset;
		}
		/// <summary>
		/// Kept as a bit in the line's own flag byte, not in the layout's StateFlags.
		/// </summary>
		public bool HasLineBreak { get { return GetFlag(HasLineBreakFlag); } set { SetFlag(HasLineBreakFlag, value); } }
	}

	/// <summary>
	/// Represents a part of a run placed on a single line.
	/// </summary>
	public abstract class LineSegment
	{
		/// <summary>
		/// Offset is this piece's start relative to its line's StartIndex; HitTest adds the two
		/// together to get absolute positions.
		/// </summary>
		public TextRun Run;
		public int Offset;
		public abstract int SegmentLength { get; }
		protected LineSegment(TextRun run, int offset)
		{
			Run = run;
			Offset = offset;
		}
	}

	/// <summary>
	/// Auto is resolved in ResolveAxis from the rotation and the sizing flags.
	/// </summary>
	public enum TextDirection2 : int
	{
		Auto = 0,
		Horizontal = 1,
		Vertical = 2
	}

	/// <summary>
	/// Assigned by ResolveAnchors from the alignment settings and the first and last segment flags.
	/// </summary>
	public enum AnchorMode : int
	{
		None = 0,
		Near = 1,
		Far = 2,
		Center = 3,
		Justify = 4
	}
}
