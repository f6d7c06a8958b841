using System;
using ObjectSource = C1.FenleVel.Util.IC1TextInlineObject;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.FenleVel;
using static C1.FenleVel.GraphicsUtils;
using C1.FenleVel.Scripting;

#region TextLayoutBase class
// Base class for a block of styled text items: splits the text into lines, wraps, aligns
// and rotates it, and maps text positions to their geometry.
internal abstract partial class TextLayoutBase : IDisposable
{
	#region Fields
	/// <summary>
	/// Tolerance matches FloatComparer below. It is used for angle equality tests.
	/// </summary>
	internal const float Epsilon = 0.01f;
	internal const char TabCharacter = '\t';
	internal const char SpaceCharacter = ' ';
	internal const char CarriageReturn = '\r';
	internal const char LineFeed = '\n';
	internal const char BreakMarker = 'A';

	internal const int FlagLeftAnchored = 1;
	internal const int FlagRightAnchored = 2;
	internal const int FlagRotated = 4;
	internal const int FlagVertical = 8;
	internal const int FlagTrimmed = 16;
	internal const int FlagAutoSize = 32;
	internal const int FlagKeepMarks = 64;
	internal const int FlagWrapped = 128;
	internal const int FlagReserved256 = 256;
	internal const int FlagFlipped = 512;
	internal const int FlagBreakAtEnd = 1024;
	internal const int FlagMirrored = 2048;
	internal const int FlagReserved4096 = 4096;
	internal const byte FlagReservedByte = 1;

	protected internal static Utils.FC FloatComparer = new Utils.FC(0.01f);
	protected static byte[] PathTypes = new byte[] { (byte)PathPointType.Start,
		(byte)PathPointType.Line, (byte)PathPointType.Line, (byte)PathPointType.Line };

	protected int Flags;
	protected UnitTypeEnum DefaultUnitType;
	protected UnitTypeEnum ResolvedUnitType;
	protected float Dpi;
	protected Graphics CreationGraphics;
	protected float Scale;
	protected double AngleDegrees;
	protected double CosAngle;
	protected double SinAngle;
	protected int StepX;
	protected int StepY;
	protected Anchor HorzAnchor;
	protected Anchor VertAnchor;
	protected string PlainText;
	protected Style CurrentStyle;
	protected IScriptContext ScriptHost;
	protected double LineSpacingAmount;
	protected AlignHorzEnum HorzAlign;
	protected AlignVertEnum VertAlign;
	protected Direction2 DirectionValue;
	protected WordWrapMode WrapSetting;
	protected double ContentWidthRaw;
	protected double ContentHeightRaw;
	protected int FilledLines;
	protected int FilledChars;

	protected StringBuilder Builder = new StringBuilder();
	protected List<LayoutLine> Lines = new List<LayoutLine>();
	protected List<TabStop> TabStops = new List<TabStop>();
	protected List<LayoutItem> Items = new List<LayoutItem>();
	#endregion Fields

	#region Abstract Members
	protected abstract bool NeedsClipping(int start, int length, Rectangle clipRectangle, float dpiX, float dpiY);
	protected abstract TextItem CreateTextItem(Style eStyle, int start, int length, string fontFamilyName, int elementId, C1Hyperlink hyperlink, C1LinkTarget linkTarget);
	protected abstract FieldItem CreateFieldItem(Style eStyle, ObjectSource field, int start, C1Hyperlink hyperlink, C1LinkTarget linkTarget);
	protected abstract void LayoutPage(double width, double height, bool innerRect, bool isWrapping);
	protected abstract void DrawLines(Graphics graphics, int start, int length, Rectangle clipRectangle);
	protected abstract void DrawLines(GdiDc dc, int start, int length, Rectangle clipRectangle);
	protected abstract LayoutLine CreateLine(int start, int textLength, int length, int visibleLength, bool hasLineBreak);
	protected abstract PointD[] GetCornerPoints(int position, int lineIndex, int runIndex, int lineOffset, int runOffset);
	public abstract void GetPointInfo(int lineIndex, int offset, out PointD origin, out double width, out double height);
	public abstract void GetTextInfo(int start, int length, out string text, out double[] widths);
	public abstract void RenderText(Graphics graphics, double x, double y, int start, int length);
	public abstract double MeasureRun(LayoutRun run);
	public abstract void GetLineCorners(int lineIndex, out PointD p0, out PointD p1, out PointD p2, out PointD p3);
	public abstract double MeasureHeight();
	#endregion Abstract Members

	#region Hyperlinks
	// Combines the hyperlink attributes of the active, hover and visited states of an item
	protected static C1HyperlinkAttrs MergeHyperlinkAttrs(TextLayoutBase tx, LayoutItem e)
	{
		// Each state present is layered in priority order, so active overrides hover, hover
		// overrides visited, and visited overrides the base attributes.
		C1HyperlinkAttrs result = e.Style.GetHyperlinkAttrs(tx.ScriptContext);
		C1HyperlinkAttrs visited =
			((e.Hyperlink.State & C1HyperlinkStateEnum.Visited) != 0) ?
			e.Style.GetHyperlinkAttrsVisited(tx.ScriptContext) : null;
		C1HyperlinkAttrs hover =
			((e.Hyperlink.State & C1HyperlinkStateEnum.Hover) != 0) ?
			e.Style.GetHyperlinkAttrsHover(tx.ScriptContext) : null;
		C1HyperlinkAttrs active =
			((e.Hyperlink.State & C1HyperlinkStateEnum.Active) != 0) ?
			e.Style.GetHyperlinkAttrsActive(tx.ScriptContext) : null;

		if (active != null)
		{
			return active.CloneAndUpdate(hover).CloneAndUpdate(visited).CloneAndUpdate(result);
		}
		if (hover != null)
		{
			return hover.CloneAndUpdate(visited).CloneAndUpdate(result);
		}
		if (visited != null)
		{
			return visited.CloneAndUpdate(result);
		}
		return result;
	}
	#endregion Hyperlinks

	#region Constructors
	protected TextLayoutBase()
	{
	}
	#endregion Constructors

	#region Character classes
	internal static void GetCharClass(string model, int position, out int charInput, out byte charset)
	{
		// A surrogate pair is taken as one two-char unit so a wrap never splits it.
		if (char.IsSurrogatePair(model, position))
		{
			charInput = 2;
			charset = C1.FenleVel.Util.C1UnicodeBreakInfo.BC_ID;
			return;
		}

		char c = model[position];
		// a kana followed by a combining semi-voiced sound mark is treated as one character
		if (c >= 0x3040 && c < 0x30A0 && position < model.Length - 1 && model[position + 1] == 0x309A)
		{
			charInput = 2;
			charset = C1.FenleVel.Util.C1UnicodeBreakInfo.UnicodeBreakClasses[c];
			return;
		}

		charInput = 1;
		charset = C1.FenleVel.Util.C1UnicodeBreakInfo.UnicodeBreakClasses[model[position]];
	}
	#endregion Character classes

	#region Wrapping Algorithm
	/// <summary>
	/// Moves pos to a wrap point at or before it, then past any spaces there. If pos already sits
	/// on a space, the line simply ends after that run of spaces. BreakWord keeps pos as given, so
	/// the break falls at the character.
	/// </summary>
	internal static void FindWrapPosition(string text, WordWrapMode wordWrapMode, int start, ref int pos)
	{
		if (text[pos] == ' ')
		{
			while (++pos < text.Length && text[pos] == ' ');
			return;
		}
		switch (wordWrapMode)
		{
			case WordWrapMode.Normal:
				{
					// Normal mode rescans from the line start up to pos1, recording the last legal
					// break. A break is legal after a space or where the class-pair rule allows it
					// between two non-blank characters.
					int pos1 = pos;
					pos = start;
					byte charset;
					byte nextCharset = C1.FenleVel.Util.C1UnicodeBreakInfo.BC_SP;
					byte lastCharset = C1.FenleVel.Util.C1UnicodeBreakInfo.BC_SP;
					C1.FenleVel.Util.C1BreakOpportunityEnum rule;
					int lastWordPos = -1; // position of the last character of the last word
					int lastMatchPos = -1; // position of the last breaking variant
					while (pos <= pos1)
					{
						int charInput;
						GetCharClass(text, pos, out charInput, out charset);
						if (charset == C1.FenleVel.Util.C1UnicodeBreakInfo.BC_SP)
						{
							if (charInput == 1 && text[pos] == SpaceCharacter)
								lastMatchPos = pos;
						}
						else
						{
							if (lastWordPos != -1)
							{
								// Always breaks between the two classes. Inside breaks only when
								// the previous scanned character was non-blank and pos is not the
								// first character.
								rule = C1.FenleVel.Util.C1UnicodeBreakInfo.BreakOpMatrix[lastCharset, charset];
								if (rule == C1.FenleVel.Util.C1BreakOpportunityEnum.Direct ||
									rule == C1.FenleVel.Util.C1BreakOpportunityEnum.Indirect && pos != 0 && nextCharset == C1.FenleVel.Util.C1UnicodeBreakInfo.BC_SP)
									lastMatchPos = lastWordPos;
							}
							lastWordPos = pos + charInput - 1;
							lastCharset = charset;
						}
						nextCharset = charset;
						pos += charInput;
					}
					// With no legal break (one long word), the line is cut at pos1 itself.
					if (lastMatchPos == -1)
					{
						pos = pos1;
					}
					else
						pos = lastMatchPos + 1;
				}
				break;
			case WordWrapMode.BreakWord:
				break;
		}
		while (pos < text.Length && text[pos] == SpaceCharacter)
			++pos;
	}

	// Moves past a carriage return and/or line feed pair
	internal static void SkipLineBreak(string input, ref int pos)
	{
		// Accepts CR, LF, CRLF or LFCR as one break. A repeated CR CR or LF LF counts as two
		// breaks.
		if (pos < input.Length && (input[pos] == CarriageReturn ||
			input[pos] == LineFeed))
		{
			char charCurrent = input[pos++];
			if (pos < input.Length && (input[pos] == CarriageReturn ||
				input[pos] == LineFeed) && input[pos] != charCurrent) ++pos;
		}
	}

	// returns true for a space or a chr(0)
	internal static bool IsBlankChar(char ch)
	{
		return ch == SpaceCharacter || ch == '\0';
	}
	#endregion Wrapping Algorithm

	#region Measurement of a text
	/// <summary>
	/// In Auto mode, exact multiples of 90 degrees pick the obvious direction. Other angles use the
	/// box type and wrapping, and the last case picks the side that reaches the box edge first.
	/// </summary>
	protected void ComputeDirection(double sideWidth, double sideHeight, bool innerRect, bool isWrapping)
	{
		Direction2 direction = Direction;
		if (direction == Direction2.Auto2)
		{
			if (FloatComparer.EQ(this.AngleDegrees, 0d) || FloatComparer.EQ(this.AngleDegrees, 180d))
				direction = Direction2.Horizontal;
			else if (FloatComparer.EQ(this.AngleDegrees, 90d) || FloatComparer.EQ(this.AngleDegrees, 270d))
				direction = Direction2.Vertical;
			else if (innerRect && isWrapping)
				direction = System.Math.Abs(this.CosAngle) > System.Math.Abs(this.SinAngle) ? Direction2.Horizontal : Direction2.Vertical;
			else if (innerRect && !isWrapping)
				direction = Direction2.Vertical;
			else if (!innerRect && isWrapping)
				direction = Direction2.Horizontal;
			else
				direction = System.Math.Abs(sideWidth / this.CosAngle) < System.Math.Abs(sideHeight / this.SinAngle) ? Direction2.Horizontal : Direction2.Vertical;
		}

		if (direction == Direction2.Horizontal)
		{
			// StepX/StepY hold the sign of the text advance along the chosen axis. The other axis
			// gets 0.
			this.StepX = System.Math.Sign(this.CosAngle);
			this.StepY = 0;
			LeftAnchored = innerRect;
			RightAnchored = isWrapping;
			return;
		}
		this.StepY = System.Math.Sign(this.SinAngle);
		this.StepX = 0;
		RightAnchored = innerRect;
		LeftAnchored = isWrapping;
	}

	protected void FindWrapIndex(int start, ref int pos)
	{
		FindWrapPosition(this.PlainText, WrapMode, start, ref pos);
	}

	protected virtual void UpdateStyleMetrics()
	{
		this.Scale = Style.GetZoom(ScriptContext) / 100f;
		Rotated = Style.GetRotated(ScriptContext);
		Vertical = Style.GetVertical(ScriptContext);
		Trimmed = Style.GetTrimmed(ScriptContext);
		WrapMode = Style.GetWordWrapMode(ScriptContext);
		Mirrored = Style.GetMirrored(ScriptContext);
		this.AngleDegrees = Utils.NormalizeAngle(RotateAngle(this.CurrentStyle.GetAngle(ScriptContext), Flipped));
		double radians = this.AngleDegrees * System.Math.PI / 180d;
		this.CosAngle = System.Math.Cos(radians);
		this.SinAngle = System.Math.Sin(radians);
	}

	protected void SplitIntoLines()
	{
		int pos = 0;
		while (pos < this.PlainText.Length)
		{
			int lineStart = pos;
			// Each line covers its text up to a CR or LF. Length includes the break characters and
			// VisibleLength drops trailing spaces. For example, "ab  \r\ncd" gives line 0 with
			// TextLength 4, Length 6 and VisibleLength 2.
			while (pos < this.PlainText.Length && this.PlainText[pos] != CarriageReturn && this.PlainText[pos] != LineFeed)
				++pos;
			// A final line without a terminator gets hasLineBreak false. Empty text yields no
			// lines.
			bool hasLineBreak = pos < this.PlainText.Length;
			int lineEnd = pos;
			SkipLineBreak(this.PlainText, ref pos);
			int visibleEnd = lineEnd;
			while (visibleEnd > lineStart && this.PlainText[visibleEnd - 1] == SpaceCharacter)
				--visibleEnd;
			this.Lines.Add(CreateLine(lineStart, lineEnd - lineStart, pos - lineStart, visibleEnd - lineStart, hasLineBreak));
		}
	}

	protected void LocateItem(
		int start, out int itemIndex,
		out int itemOffset)
	{
		int oldStart = 0;
		itemIndex = 0;
		while (itemIndex < Items.Count && start >= oldStart + Items[itemIndex].Extent)
		{
			oldStart += Items[itemIndex].Extent;
			++itemIndex;
		}
		itemOffset = start - oldStart;
	}

	protected void ComputeFilledLength()
	{
		if (this.FilledLines <= 0)
		{
			this.FilledChars = 0;
			return;
		}

		this.FilledChars = 0;
		for (int i = 0; i < this.FilledLines; i++)
		{
			this.FilledChars += Lines[i].Length;
		}
	}

	/// <summary>
	/// Rotated lines keep trailing spaces in their run extent. Unrotated lines count only visible
	/// characters.
	/// </summary>
	protected int GetLineExtent(LayoutLine line)
	{
		if (!Rotated)
			return line.VisibleLength;
		else
			return line.TextLength;
	}

	protected void ComputeAnchors()
	{
		if (LeftAnchored)
		{
			this.HorzAnchor = Mirrored ? Anchor.Bottom : Anchor.Default;
		}
		else
		{
			// When flipped, the vertical alignment drives the horizontal anchor and the reverse.
			// Mirroring swaps left and right.
			switch (Flipped ? (AlignHorzEnum)VertAlignment : HorzAlignment)
			{
				case AlignHorzEnum.Center:
					this.HorzAnchor = Anchor.Top2;
					break;
				case AlignHorzEnum.Right:
					this.HorzAnchor = Mirrored ? Anchor.Default : Anchor.Bottom;
					break;
				case AlignHorzEnum.Justify:
					this.HorzAnchor = Anchor.Middle;
					break;
				case AlignHorzEnum.Spread:
					this.HorzAnchor = Anchor.Justify;
					break;
				default:
					this.HorzAnchor = Mirrored ? Anchor.Bottom : Anchor.Default;
					break;
			}
		}

		if (RightAnchored)
		{
			this.VertAnchor = Anchor.Default;
			return;
		}
		switch (Flipped ? (AlignVertEnum)HorzAlignment : VertAlignment)
		{
			case AlignVertEnum.Center:
				this.VertAnchor = Anchor.Top2;
				break;
			case AlignVertEnum.Bottom:
				this.VertAnchor = Anchor.Bottom;
				break;
			case AlignVertEnum.Justify:
			case AlignVertEnum.Spread:
				this.VertAnchor = Anchor.Middle;
				break;
			default:
				this.VertAnchor = Anchor.Default;
				break;
		}
	}

	/// <summary>
	/// Walks lines and items in step, cutting each overlap into a run. Needs at least one item and
	/// one line, and Items[0] is read unguarded. A run's length is clipped to the line extent, so
	/// spaces and break characters beyond it give zero-length runs that still advance the position.
	/// </summary>
	protected void DistributeLineContent()
	{
		int lineIndex = 0, itemIndex = 0;
		int lineSymbIndex = 0, itemSymbIndex = 0;
		int itemLeft = Items[itemIndex].Extent;
		for (; ; )
		{
			int charsNumber = System.Math.Min(
				itemLeft - itemSymbIndex,
				Lines[lineIndex].Length - lineSymbIndex);
			int lineExtent = GetLineExtent(Lines[lineIndex]);
			Lines[lineIndex].AddRun(Items[itemIndex], lineSymbIndex,
				System.Math.Max(0, System.Math.Min(lineExtent - lineSymbIndex, charsNumber)));
			lineSymbIndex += charsNumber;
			itemSymbIndex += charsNumber;
			if (lineSymbIndex >= Lines[lineIndex].Length)
			{
				++lineIndex;
				if (lineIndex >= Lines.Count)
					break;
				lineSymbIndex = 0;
			}
			if (itemSymbIndex >= itemLeft)
			{
				++itemIndex;
				if (itemIndex >= Items.Count)
					break;
				itemLeft = Items[itemIndex].Extent;
				itemSymbIndex = 0;
			}
		}
	}

	/// <summary>
	/// Gets the line and run indexes for a text offset
	/// </summary>
	protected bool FindRunAt(int textOffset, out int lineIndex,
		out int runIndex, out int lineOffset, out int runOffset)
	{
		LayoutLine line = null;
		lineIndex = 0;
		while (lineIndex < Lines.Count)
		{
			if (Lines[lineIndex].Start <= textOffset &&
				textOffset < Lines[lineIndex].Start + Lines[lineIndex].Length)
			{
				line = Lines[lineIndex];
				break;
			}
			++lineIndex;
		}
		// When no line contains the offset, every output is -1 and the result is false.
		if (line == null)
		{
			lineIndex = -1;
			runIndex = -1;
			runOffset = -1;
			lineOffset = -1;
			return false;
		}

		runIndex = 0;
		while (runIndex < line.Count)
		{
			if (line[runIndex].Offset + line.Start <= textOffset &&
				textOffset < line.Start + line[runIndex].Offset + line[runIndex].RunLength)
			{
				lineOffset = textOffset - line.Start;
				runOffset = textOffset - line.Start - line[runIndex].Offset;
				return true;
			}
			++runIndex;
		}

		// The offset lies in the hidden tail of the line, past every run. Snaps to the last
		// character of the last non-empty run so callers still get geometry.
		runIndex = line.Count - 1;
		while (runIndex >= 0 && line[runIndex].RunLength == 0)
			--runIndex;
		if (runIndex >= 0)
		{
			runOffset = line[runIndex].RunLength - 1;
			lineOffset = line[runIndex].Offset + line[runIndex].RunLength - 1;
			return true;
		}
		// The line has no visible characters, so position 0 of run 0 is reported.
		runIndex = 0;
		runOffset = 0;
		lineOffset = 0;
		return true;
	}

	protected virtual void ResetLayout()
	{
		this.ContentHeightRaw = 0d;
		this.ContentWidthRaw = 0d;
		this.FilledChars = 0;
		this.FilledLines = 0;
		AutoSize = true;
	}
	#endregion Measurement of a text

	internal static bool IsZeroAngle(float angleZoom)
	{
		return FloatComparer.EQ(Utils.NormalizeAngle(angleZoom), 0f);
	}

	internal static bool IsRightAngle(float angleZoom)
	{
		return FloatComparer.EQ(Utils.NormalizeAngle(angleZoom), 90f);
	}

	// spreads the difference between val and elCharIndex over the corrections
	internal static void DistributeJustify(
		ref int[] corrections, int val, int elCharIndex,
		string text, bool directionSupport, bool isTab)
	{
		// Spreads val - elCharIndex units over corrections, first over spaces and tabs after the
		// leading ones. Otherwise it spreads them evenly, with any remainder placed at strided
		// slots. With corrections.Length 5 and a difference of 7, each of the first 4 slots gets 1
		// and 3 are left. The stride is then 5/3 = 1, so slots 0, 1 and 2 each get 1 more.
		int correctionLeft = val - elCharIndex;
		int correctionSign = System.Math.Abs(correctionLeft);
		if (corrections.Length > 1)
		{
			int tabsCount = 0;
			int startCorrection = 0;
			if (directionSupport && text != null)
			{
				for (startCorrection = 0; startCorrection < text.Length &&
					(text[startCorrection] == TabCharacter || text[startCorrection] == SpaceCharacter); ++startCorrection);
				for (int i = startCorrection; i < text.Length - 1; ++i)
					if (text[i] == TabCharacter || text[i] == SpaceCharacter) ++tabsCount;
			}
			// A tab justification with no inner blanks changes nothing.
			if (tabsCount <= 0 && isTab)
				return;

			if (tabsCount > 0 && correctionLeft > 0)
			{
				int tabsCorrection = correctionLeft / tabsCount;
				if (tabsCorrection != 0)
					for (int i = startCorrection; i < corrections.Length - 1; ++i)
						if (text[i] == TabCharacter || text[i] == SpaceCharacter)
						{
							corrections[i] += tabsCorrection;
							correctionLeft -= tabsCorrection;
						}
				// Remainder after the even per-blank share, given one unit each to the first
				// blanks.
				int corrcetionContinues = System.Math.Sign(correctionLeft);
				for (int i = startCorrection; i < corrections.Length - 1 && correctionLeft != 0; ++i)
				{
					if (text[i] == SpaceCharacter || text[i] == TabCharacter)
					{
						corrections[i] += corrcetionContinues;
						correctionLeft -= corrcetionContinues;
					}
				}
			}
			else
			{
				// Only when the difference is at least the slot count is there an even share. The
				// last slot gets none.
				if (correctionSign >= corrections.Length)
				{
					int quotient = correctionLeft / (corrections.Length - 1);
					for (int i = 0; i < corrections.Length - 1; ++i)
					{
						corrections[i] += quotient;
						correctionLeft -= quotient;
					}
					correctionSign = System.Math.Abs(correctionLeft);
				}
				if (correctionLeft != 0)
				{
					int corrcetionContinues = System.Math.Sign(correctionLeft);
					// Integer stride spreads the leftover units across the array. Any unit that
					// runs past the end goes to the middle slot.
					int denominator = corrections.Length / correctionSign;
					for (int i = 0;
						i < corrections.Length && correctionSign > 0;
						--correctionSign)
					{
						corrections[i] += corrcetionContinues;
						i += denominator;
					}
					if (correctionSign > 0) corrections[corrections.Length / 2] += corrcetionContinues;
				}
			}
		}
	}

	internal static float RotateAngle(float angleZoom, bool isWrapping)
	{
		if (!isWrapping)
			return angleZoom;
		// A flipped layout is turned a further 270 degrees.
		return angleZoom + 270;
	}

	#region Public Interface
	#region Methods
	public void Dispose()
	{
		Builder = null;
		PlainText = null;
		CreationGraphics = null;
		Lines.Clear();
		foreach (LayoutItem e in Items)
			e.Dispose();
		Items.Clear();
		TabStops.Clear();
	}

	public void AddText(C1PrintDocument doc, string str, Style eStyle, bool onExport)
	{
		AddText(doc, str, eStyle, null, onExport);
	}

	public void AddText(C1PrintDocument doc, string str, Style eStyle, string fontFamilyName, bool onExport)
	{
		AddText(doc, str, eStyle, fontFamilyName, int.MinValue, onExport);
	}

	public void AddText(C1PrintDocument doc, string trimmedText, Style eStyle, string fontFamilyName, int elementId, bool onExport)
	{
		AppendText(doc, trimmedText, eStyle, fontFamilyName, elementId, null, null, onExport);
	}

	public void AppendText(C1PrintDocument doc, string trimmedText, Style eStyle, string fontFamilyName, int elementId, C1Hyperlink hyperlink, C1LinkTarget linkTarget, bool onExport)
	{
		// With no document, or with font substitution set, the text becomes one item. Otherwise it
		// is split into per-font fragments so each run draws with a font that has its glyphs.
#if PRINT_CORE
		// 015's FontHandling (the document's) has no FontSubstitution mode: a document's text is always cut by font
		if (doc == null)
#else
		if (doc == null || doc.FontHandling == FontHandlingEnum.FontSubstitution)
#endif
		{
			// Empty text still adds a zero-length item so its style stays in the sequence.
			if (string.IsNullOrEmpty(trimmedText))
				Items.Add(CreateTextItem(eStyle, this.Builder.Length, 0, fontFamilyName, elementId, hyperlink, linkTarget));
			else
				Items.Add(CreateTextItem(eStyle, this.Builder.Length, trimmedText.Length, fontFamilyName, elementId, hyperlink, linkTarget));
		}
		else
		{
			using (Style.FontRef style = eStyle.GetFont())
			{
				IEnumerable<C1PrintDocument.FontFragment> fragments = doc.GetFontFragments(trimmedText, string.IsNullOrEmpty(fontFamilyName) ? style.Font.Name : fontFamilyName, style.Font.Bold, style.Font.Italic, !onExport && doc.BusyState == BusyStateEnum.Generating);
				int position = this.Builder.Length;
				foreach (var f in fragments)
				{
					TextItem el;
					if (f.Font.IsInvalid)
						el = CreateTextItem(eStyle, position, f.Length, fontFamilyName, elementId, hyperlink, linkTarget);
					else if (f.Font.FontFamilyName == style.Font.Name)
						el = CreateTextItem(eStyle, position, f.Length, null, elementId, hyperlink, linkTarget);
					else
						el = CreateTextItem(eStyle, position, f.Length, f.Font.FontFamilyName, elementId, hyperlink, linkTarget);

					Items.Add(el);
					position += f.Length;
				}
			}
		}

		// Items record Builder.Length as their start, so text must be appended after the items are
		// created.
		if (!string.IsNullOrEmpty(trimmedText))
			this.Builder.Append(trimmedText);
	}

	public void AddField(C1PrintDocument doc, Style eStyle, ObjectSource field)
	{
		AddFieldWithLink(doc, eStyle, field, null, null);
	}

	public void AddFieldWithLink(C1PrintDocument doc, Style eStyle, ObjectSource field, C1Hyperlink hyperlink, C1LinkTarget linkTarget)
	{
		Items.Add(CreateFieldItem(eStyle, field, this.Builder.Length, hyperlink, linkTarget));
		// A field takes one placeholder character in the text, matching FieldItem.Extent of 1.
		this.Builder.Append('A');
	}

	public void PrepareDocument(C1PrintDocument doc, double clippingAreaWidth,
		double clippingAreaHeight, bool innerRect, bool isWrapping)
	{
		PrepareGraphics(doc.CreationGraphics, doc.CreationDpi, doc.DefaultUnit,
			doc.ResolvedUnit, clippingAreaWidth, clippingAreaHeight,
			innerRect, isWrapping);
	}

	public void PrepareGraphics(Graphics g, float dpi, UnitTypeEnum outputUnitType,
		UnitTypeEnum measureUnitType, double clippingAreaWidth,
		double clippingAreaHeight, bool innerRect, bool isWrapping)
	{
		this.Dpi = dpi;
		this.CreationGraphics = g;
		this.ResolvedUnitType = measureUnitType;
		this.DefaultUnitType = outputUnitType;
		// With no text there is nothing to measure, and the layout is reset to empty sizes.
		if (this.Builder == null || this.Builder.Length <= 0)
		{
			ResetLayout();
			return;
		}
		// Style metrics, including the angle and wrap mode, must be read before PlainText is laid
		// out.
		UpdateStyleMetrics();
		this.PlainText = this.Builder.ToString();
		LayoutPage(clippingAreaWidth, clippingAreaHeight, innerRect, isWrapping);
	}

	public bool ShouldClip(int start, int length, Rectangle clipRectangle, float defaultDpiX, float defaultDpiY)
	{
		if (clipRectangle.IsEmpty) return false;
		// arbitrarily rotated text is always clipped
		return !FloatComparer.EQ(this.AngleDegrees, 0d) && !FloatComparer.EQ(this.AngleDegrees, 90d)
			|| NeedsClipping(start, length, clipRectangle, defaultDpiX, defaultDpiY);
	}

	public void Draw(Graphics graphics, int start, int length, Rectangle clipRectangle, bool onExport)
	{
		// Returns early when no lines exist, because nothing has been measured yet.
		if (this.Lines == null || this.Lines.Count <= 0) return;//text must be measured
		BreakAtEnd = onExport;
		using (GraphicsClip clip = new GraphicsClip(graphics, clipRectangle, ShouldClip(start, length, clipRectangle, graphics.DpiX, graphics.DpiY)))
		{
			DrawLines(graphics, start, length, clipRectangle);
		}
	}

	public void Draw(GdiDc dc, int start, int length, Rectangle clipRectangle, bool onExport)
	{
		if (this.Lines == null || this.Lines.Count <= 0) return;//text must be measured

		BreakAtEnd = onExport;
		if (ShouldClip(start, length, clipRectangle, dc.DpiX, dc.DpiY))
			dc.SetClipRegion(clipRectangle);
		DrawLines(dc, start, length, clipRectangle);
	}

	public void GetTextAt(int start, int length, out string text)
	{
		double[] widths;
		GetTextInfo(start, length, out text, out widths);
	}

	#region GetMeasures
	public RectangleD GetCharBounds(int lineIndex, int runIndex)
	{
		LayoutLine line = LineCollection[lineIndex];
		LayoutRun run = line[runIndex];
		// Bounds span the corners of the run's first and last characters. Returns Empty if either
		// has no geometry.
		PointD[] first = GetCornerPoints(line.Start + run.Offset, lineIndex, runIndex, run.Offset, 0);
		if (first == null)
			return RectangleD.Empty;
		PointD[] last = GetCornerPoints(line.Start + run.Offset + run.RunLength - 1, lineIndex, runIndex,
			run.Offset + run.RunLength - 1, run.RunLength - 1);
		if (last == null)
			return RectangleD.Empty;

		double left, top, right, bottom;
		left = double.MaxValue;
		top = double.MaxValue;
		right = double.MinValue;
		bottom = double.MinValue;

		for (int i = 0; i < 4; ++i)
		{
			left = System.Math.Min(System.Math.Min(left, first[i].X), last[i].X);
			top = System.Math.Min(System.Math.Min(top, first[i].Y), last[i].Y);
			right = System.Math.Max(System.Math.Max(right, first[i].X), last[i].X);
			bottom = System.Math.Max(System.Math.Max(bottom, first[i].Y), last[i].Y);
		}
		return new RectangleD(left, top, right - left, bottom - top);
	}

	public PointD[] GetCharCorners(int start)
	{
		int unused;
		return GetCharCornersAt(start, out unused);
	}

	public PointD[] GetCharCornersAt(int start, out int lineIndex)
	{
		int runIndex, lineOffset, runOffset;
		if (!FindRunAt(start, out lineIndex, out runIndex, out lineOffset, out runOffset))
			return null;

		if (runIndex == -1 || runOffset == -1) return null;
		return GetCornerPoints(start, lineIndex, runIndex, lineOffset, runOffset);
	}

	public RectangleD GetCharRect(int start, out int lineIndex)
	{
		lineIndex = -1;
		// Axis-aligned rectangles exist only at multiples of 90 degrees. Any other angle yields
		// Empty.
		if (!FloatComparer.EQ(this.AngleDegrees, 0d) && !FloatComparer.EQ(this.AngleDegrees, 90d) &&
			!FloatComparer.EQ(this.AngleDegrees, 180d) && !FloatComparer.EQ(this.AngleDegrees, 270d))
			return RectangleD.Empty;

		PointD[] mLayouts = GetCharCornersAt(start, out lineIndex);
		if (mLayouts == null)
			return RectangleD.Empty;
		else return Utils.RectangleDFromCorners(mLayouts[0].X, mLayouts[0].Y, mLayouts[2].X, mLayouts[2].Y);
	}

	public Region GetCharRegion(int start, int length)
	{
		// The length is clamped to the text end. The start is not checked.
		if (start + length > this.PlainText.Length)
			length = this.PlainText.Length - start;

		int beginLine, beginRun, beginLineOffset, beginRunOffset;
		if (!FindRunAt(start, out beginLine, out beginRun, out beginLineOffset, out beginRunOffset))
			return null;

		int endLine, endRun, endLineOffset, endRunOffset;
		if (!FindRunAt(start + length - 1, out endLine, out endRun, out endLineOffset, out endRunOffset))
			return null;

		Region newClipRegion;
		if (beginLine == endLine)
		{
			// A region across one line is a quadrilateral from the start character's leading
			// corners to the end character's trailing ones. A span of several lines joins a
			// partial first line, a partial last line and full middle lines.
			if (beginRun == -1 && endRun == -1)
				return null;

			int startIndex;
			int endIndex;
			if (beginRun == -1)
				startIndex = LineCollection[beginLine].Start;
			else startIndex = start;
			if (endRun == -1)
				endIndex = LineCollection[beginLine].Start + LineCollection[beginLine].Length - 1;
			else
				endIndex = start + length - 1;
			PointD[] startPoints = GetCharCorners(startIndex);
			PointD[] endPoints = GetCharCorners(endIndex);
			using (GraphicsPath gPath = new GraphicsPath(
				new PointF[] { startPoints[0].ToPointF(), endPoints[1].ToPointF(),
				endPoints[2].ToPointF(), startPoints[3].ToPointF() }, PathTypes))
				newClipRegion = new Region(gPath);
		}
		else // lines are different
		{
			// the first line
			PointD p0, p1, p2, p3;
			GetLineCorners(beginLine, out p0, out p1, out p2, out p3);
			Region ptsfirstRgn;
			if (beginRun == -1)
			{
				using (GraphicsPath mFirstPath = new GraphicsPath(
					new PointF[] { p0.ToPointF(), p1.ToPointF(), p2.ToPointF(), p3.ToPointF() }, PathTypes))
				{
					ptsfirstRgn = new Region(mFirstPath);
				}
			}
			else
			{
				PointD[] startPoints = GetCharCorners(start);
				using (GraphicsPath mFirstPath = new GraphicsPath(
					new PointF[] { startPoints[0].ToPointF(), p1.ToPointF(), p2.ToPointF(), startPoints[3].ToPointF() }, PathTypes))
				{
					ptsfirstRgn = new Region(mFirstPath);
				}
			}

			// the last line
			GetLineCorners(endLine, out p0, out p1, out p2, out p3);
			if (endRun == -1)
			{
				using (GraphicsPath mLastPath = new GraphicsPath(
					new PointF[] { p0.ToPointF(), p1.ToPointF(), p2.ToPointF(), p3.ToPointF() }, PathTypes))
				using (Region mlrgn = new Region(mLastPath))
				{
					ptsfirstRgn.Union(mlrgn);
				}
			}
			else
			{
				PointD[] ptslastRgn = GetCharCorners(start + length - 1);
				using (GraphicsPath mLastPath = new GraphicsPath(
					new PointF[] { p0.ToPointF(), ptslastRgn[1].ToPointF(), ptslastRgn[2].ToPointF(), p3.ToPointF() }, PathTypes))
				using (Region mlrgn = new Region(mLastPath))
				{
					ptsfirstRgn.Union(mlrgn);
				}
			}

			// lines between the first and the last one
			for (int i = beginLine + 1; i < endLine; ++i)
			{
				GetLineCorners(i, out p0, out p1, out p2, out p3);
				using (GraphicsPath mPath1 = new GraphicsPath(
					new PointF[] { p0.ToPointF(), p1.ToPointF(), p2.ToPointF(), p3.ToPointF() }, PathTypes))
				using (Region mCharLineRgn = new Region(mPath1))
				{
					ptsfirstRgn.Union(mCharLineRgn);
				}
			}
			return ptsfirstRgn;
		}
		return newClipRegion;
	}

	public RectangleD[] GetCharRects(int start, int length)
	{
		if (!FloatComparer.EQ(this.AngleDegrees, 0d) && !FloatComparer.EQ(this.AngleDegrees, 90d) &&
			!FloatComparer.EQ(this.AngleDegrees, 180d) && !FloatComparer.EQ(this.AngleDegrees, 270d))
			return new RectangleD[0];

		if (start + length > this.PlainText.Length)
			length = this.PlainText.Length - start;

		int beginLine, beginRun, beginLineOffset, beginRunOffset;
		if (!FindRunAt(start, out beginLine, out beginRun, out beginLineOffset, out beginRunOffset))
			return null;

		int endLine, endRun, endLineOffset, endRunOffset;
		if (!FindRunAt(start + length - 1, out endLine, out endRun, out endLineOffset, out endRunOffset))
			return null;

		RectangleD[] mRects;
		int lineIndex;
		if (beginLine == endLine)
		{
			if (beginRun == -1 && endRun == -1)
				return null;

			int begIndex;
			int endIndex;
			if (beginRun == -1)
				begIndex = LineCollection[beginLine].Start;
			else begIndex = start;
			if (endRun == -1)
				endIndex = LineCollection[beginLine].Start + LineCollection[beginLine].Length - 1;
			else
				endIndex = start + length - 1;

			RectangleD firstRect = GetCharRect(begIndex, out lineIndex);
			RectangleD lastRect = GetCharRect(endIndex, out lineIndex);
			return new RectangleD[] { Utils.RectangleDFromCorners(firstRect.Left, firstRect.Top, lastRect.Right, lastRect.Bottom) };
		}

		// One rectangle per line in the span: the first from the start character to the line end,
		// the last from the line start to the end character, and full lines between.
		mRects = new RectangleD[endLine - beginLine + 1];

		// the first line
		PointD p0, p1, p2, p3;
		GetLineCorners(beginLine, out p0, out p1, out p2, out p3);
		if (beginRun == -1)
			mRects[0] = Utils.RectangleDFromCorners(p0.X, p0.Y, p2.X, p2.Y);
		else
		{
			RectangleD startRect = GetCharRect(start, out lineIndex);
			mRects[0] = Utils.RectangleDFromCorners(startRect.Left, startRect.Top, p2.X, p2.Y);
		}

		// the last line
		GetLineCorners(endLine, out p0, out p1, out p2, out p3);
		if (endRun == -1)
			mRects[mRects.Length - 1] = Utils.RectangleDFromCorners(p0.X, p0.Y, p2.X, p2.Y);
		else
		{
			RectangleD endRect = GetCharRect(start + length - 1, out lineIndex);
			mRects[mRects.Length - 1] = Utils.RectangleDFromCorners(p0.X, p0.Y, endRect.Right, endRect.Bottom);
		}

		// lines between the first and the last one
		for (int i = beginLine + 1; i < endLine; i++)
		{
			GetLineCorners(i, out p0, out p1, out p2, out p3);
			mRects[i - beginLine] = Utils.RectangleDFromCorners(p0.X, p0.Y, p2.X, p2.Y);
		}
		return mRects;
	}

	public string GetSubstring(int start, int length)
	{
		return this.PlainText.Substring(start, length);
	}
	#endregion GetMeasures
	#endregion Methods

	#region Properties
	public Graphics Graphics
	{
		get { return this.CreationGraphics; }
	}

	public float CreationDpi
	{
		get { return this.Dpi; }
	}

	public UnitTypeEnum ResolvedUnit
	{
		get { return this.ResolvedUnitType; }
	}

	public UnitTypeEnum DefaultUnit
	{
		get { return this.DefaultUnitType; }
	}

	public Style Style
	{
		get { return this.CurrentStyle; }
		set { this.CurrentStyle = value; }
	}

	public IScriptContext ScriptContext
	{
		get { return this.ScriptHost; }
		set { this.ScriptHost = value; }
	}

	public AlignHorzEnum HorzAlignment
	{
		get { return this.HorzAlign; }
		set { this.HorzAlign = value; }
	}

	public AlignVertEnum VertAlignment
	{
		get { return this.VertAlign; }
		set { this.VertAlign = value; }
	}

	public Direction2 Direction
	{
		get { return this.DirectionValue; }
		set { this.DirectionValue = value; }
	}

	public List<TabStop> Tabs
	{
		get { return this.TabStops; }
	}

	public bool KeepMarks
	{
		get { return Utils.HasFlag(Flags, FlagKeepMarks); }
		set { Utils.SetFlag(ref Flags, FlagKeepMarks, value); }
	}

	public double LineSpacing
	{
		get { return this.LineSpacingAmount; }
		set { this.LineSpacingAmount = value; }
	}

	public bool Wrapped
	{
		get { return Utils.HasFlag(Flags, FlagWrapped); }
		set { Utils.SetFlag(ref Flags, FlagWrapped, value); }
	}

	public WordWrapMode WrapMode
	{
		get { return this.WrapSetting; }
		set { this.WrapSetting = value; }
	}

	public StringBuilder TextBuilder
	{
		get { return this.Builder; }
	}

	public float ZoomFactor
	{
		get { return this.Scale; }
	}

	#region Output Measures Properties
	public bool LeftAnchored
	{
		get { return Utils.HasFlag(Flags, FlagLeftAnchored); }
		protected set { Utils.SetFlag(ref Flags, FlagLeftAnchored, value); }
	}

	public bool RightAnchored
	{
		get { return Utils.HasFlag(Flags, FlagRightAnchored); }
		protected set { Utils.SetFlag(ref Flags, FlagRightAnchored, value); }
	}

	public bool Rotated
	{
		get { return Utils.HasFlag(Flags, FlagRotated); }
		protected set { Utils.SetFlag(ref Flags, FlagRotated, value); }
	}

	public bool Vertical
	{
		get { return Utils.HasFlag(Flags, FlagVertical); }
		protected set { Utils.SetFlag(ref Flags, FlagVertical, value); }
	}

	public bool Trimmed
	{
		get { return Utils.HasFlag(Flags, FlagTrimmed); }
		protected set { Utils.SetFlag(ref Flags, FlagTrimmed, value); }
	}

	public bool AutoSize
	{
		get { return Utils.HasFlag(Flags, FlagAutoSize); }
		protected set { Utils.SetFlag(ref Flags, FlagAutoSize, value); }
	}

	public bool Flipped
	{
		get { return Utils.HasFlag(Flags, FlagFlipped); }
		set { Utils.SetFlag(ref Flags, FlagFlipped, value); }
	}

	public bool Mirrored
	{
		get { return Utils.HasFlag(Flags, FlagMirrored); }
		set { Utils.SetFlag(ref Flags, FlagMirrored, value); }
	}

	public int FilledLength
	{
		get { return this.FilledChars; }
	}

	public int FilledLineCount
	{
		get { return this.FilledLines; }
	}

	public double ContentWidth
	{
		get { return this.ContentWidthRaw; }
	}

	public double ContentHeight
	{
		get { return this.ContentHeightRaw; }
	}
	#endregion Output Measures Properties

	public List<LayoutLine> LineCollection
	{
		get { return this.Lines; }
	}

	public double Angle
	{
		get { return this.AngleDegrees; }
	}

	public List<LayoutItem> ItemList
	{
		get { return this.Items; }
	}

	public bool BreakAtEnd
	{
		get { return Utils.HasFlag(Flags, FlagBreakAtEnd); }
		private set { Utils.SetFlag(ref Flags, FlagBreakAtEnd, value); }
	}

	public static Utils.FC Comparer
	{
		get { return FloatComparer; }
	}
	#endregion Properties
	#endregion Public Interface
}
#endregion TextLayoutBase class
