/*
 * Lays out styled text runs and embedded pictures into lines that may be rotated, tabbed, indented
 * and justified, then measures, hit-tests and paints them through GDI+. ApplyLayout is the entry
 * point: it attaches every run (which measures font metrics), breaks the plain text into RowLine
 * objects, calls MeasureLines to size each line and set tab and justification stops on its cells,
 * then stacks the lines along the StepX/StepY axis and stores the results in Value1 to Value7. The
 * drawing, caret, quad and text queries all read that stored line geometry, so ApplyLayout must
 * run before any of them. Line segments are TextCell or GraphicCell objects, which keep their own
 * widths and tab stops, and GraphicsStateScope switches the graphics object to document units for
 * the duration of each pass.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Text;

/// <summary>
/// Works in document units internally; public results are converted back to ResolvedUnitType
/// through FromDocument and PointFromDocument.
/// </summary>
internal class ReportRenderer : RenderItemBase<double>
{
  /// <summary>
  /// The same flags as HorizontalFormat, exposed for callers outside this class.
  /// </summary>
  internal const StringFormatFlags DefaultFormatFlags = StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
  /// <summary>
  /// A single shared comparer, built from 0.02, through which every layout comparison in this class
  /// goes, so that rounding noise in measured widths does not flip a decision.
  /// </summary>
  private static C1.FenleVel.Utils.FC Tolerance = new C1.FenleVel.Utils.FC(0.02);
  /// <summary>
  /// Both formats start from GenericTypographic and get their flags in the static constructor;
  /// ActiveStringFormat chooses between them.
  /// </summary>
  private static StringFormat HorizontalFormat = new StringFormat(StringFormat.GenericTypographic);
  private static StringFormat VerticalFormat = new StringFormat(StringFormat.GenericTypographic);
  /// <summary>
  /// The paragraph indent in document units, set at the start of ApplyLayout; its sign decides in
  /// GetLineIndent which lines are indented.
  /// </summary>
  private double indentValue;

  /// <summary>
  /// The two formats differ only by DirectionVertical; both measure trailing spaces, never wrap and
  /// never clip, so a measured width covers the whole string on one line.
  /// </summary>
  static ReportRenderer()
  {
    ReportRenderer.HorizontalFormat.FormatFlags = StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
    ReportRenderer.VerticalFormat.FormatFlags = StringFormatFlags.DirectionVertical | StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
  }

  /// <summary>
  /// Converts from the layout's resolved unit to document units at DpiValue, the unit all internal
  /// geometry uses.
  /// </summary>
  private double ToDocument(double value)
  {
    return C1.FenleVel.Utils.ConvertUnits(value, this.ResolvedUnitType, C1.FenleVel.UnitTypeEnum.Document, this.DpiValue, 0.0f);
  }

  /// <summary>
  /// Scales a document-unit width by 72 / 3 and divides by the font size in points; for example 12
  /// at an 8-point font gives 12 * 72 / 3 / 8 = 36.
  /// </summary>
  private double ToFontUnits(double value, float fontSize)
  {
    return value * 72.0 / 3.0 / (double) fontSize;
  }

  private double FromDocument(double value)
  {
    return C1.FenleVel.Utils.ConvertUnits(value, C1.FenleVel.UnitTypeEnum.Document, this.ResolvedUnitType, 0.0f, this.DpiValue);
  }

  /// <summary>
  /// Converts a point from document units to the resolved unit using DpiValue for both axes.
  /// </summary>
  private C1.FenleVel.PointD PointFromDocument(C1.FenleVel.PointD point)
  {
    return C1.FenleVel.Utils.ar(point, C1.FenleVel.UnitTypeEnum.Document, this.ResolvedUnitType, 0.0f, 0.0f, this.DpiValue, this.DpiValue);
  }

  /// <summary>
  /// Counts how many leading lines fit within limit (document units) and returns their extent in
  /// resolved units. Each line adds its advance (line height times FontScale) while both its
  /// advance and its own height pass the Tolerance.G test against limit; otherwise the walk stops.
  /// The last counted line is measured by its height, not its advance, so no trailing line spacing
  /// is included: two lines of advance 12 and height 10 that both fit give 24 - 12 + 10 = 22.
  /// </summary>
  private void FitLines(double limit, out double extent, out int lineCount)
  {
    extent = 0.0;
    lineCount = 0;
    double prevAdvance = 0.0;
    double prevHeight = 0.0;
    for (lineCount = 0; lineCount < this.Lines.Count; ++lineCount)
    {
      ReportRenderer.RowLine line = (ReportRenderer.RowLine) this.Lines[lineCount];
      double advance = this.GetLineAdvance(line);
      double height = line.j;
      if (ReportRenderer.Tolerance.G(extent + advance, limit) || ReportRenderer.Tolerance.G(extent + height, limit))
      {
        if (ReportRenderer.Tolerance.G(extent + height, limit))
        {
          // The new line's height does not fit, so the previous line stays last and its advance is
          // swapped for its bare height.
          extent -= prevAdvance - prevHeight;
        }
        else
        {
          // The height fits but the full advance does not, so this line is counted as the last
          // one, with only its height.
          extent += height;
          ++lineCount;
        }
        extent = this.FromDocument(extent);
        return;
      }
      extent += advance;
      prevAdvance = advance;
      prevHeight = height;
    }
    // Every line passed the test; the final extent counts the last line by height instead of
    // advance.
    lineCount = this.Lines.Count;
    extent = this.FromDocument(extent - prevAdvance + prevHeight);
  }

  /// <summary>
  /// The first line of wrapped text, and any line right after a hard break, gets a positive indent;
  /// every other line gets the magnitude of a zero or negative indent. With an indent of 10, first
  /// lines start at 10 and continuation lines at 0; with -10, first lines start at 0 and
  /// continuation lines at 10.
  /// </summary>
  private double GetLineIndent(int lineIndex)
  {
    return lineIndex == 0 && this.IsWrapped || lineIndex > 0 && this.Lines[lineIndex - 1].HasLineBreak ? (ReportRenderer.Tolerance.LEQ(this.indentValue, 0.0) ? 0.0 : this.indentValue) : (ReportRenderer.Tolerance.LEQ(this.indentValue, 0.0) ? Math.Abs(this.indentValue) : 0.0);
  }

  /// <summary>
  /// The distance to the next line: the height j that MeasureLines stores on the line, scaled by
  /// FontScale.
  /// </summary>
  private double GetLineAdvance(ReportRenderer.RowLine line) => line.j * this.FontScale;

  /// <summary>
  /// Measures without a wrap width. Under IsStyleOverride the vertical format is active and the
  /// text runs along the height, so the height is returned in place of the width.
  /// </summary>
  private float MeasureText(Graphics graphics, string text, Font font, StringFormat format)
  {
    SizeF size = graphics.MeasureString(text, font, int.MaxValue, format);
    return !this.IsStyleOverride ? size.Width : size.Height;
  }

  /// <summary>
  /// A picture run always reports its full imageWidth whatever range is asked for. A font run
  /// measures the substring with the font its Length property returns, which is the script font for
  /// sub- and superscript runs.
  /// </summary>
  private double MeasureRun(TextLayoutBase.TextRun run, int start, int length)
  {
    if (run is ReportRenderer.PictureCell)
      return ((ReportRenderer.PictureCell) run).imageWidth;
    string text = this.GetSubstring(start, length);
    return (double) this.MeasureText(this.GraphicsContext, text, ((ReportRenderer.FontCell) run).Length, this.ActiveStringFormat);
  }

  /// <summary>
  /// Pictures are a single box of their graphic width and cl height at the origin; text characters
  /// are measured by the cell with its tab stops applied.
  /// </summary>
  private C1.FenleVel.RectangleD GetCharBounds(ReportRenderer.RowLine line, RenderItemBase<double>.ItemRenderer cell, int charIndex)
  {
    if (cell is ReportRenderer.GraphicCell graphicCell)
      return new C1.FenleVel.RectangleD(0.0, 0.0, graphicCell.GraphicWidth, graphicCell.cl);
    return ((ReportRenderer.TextCell) cell).MeasureCharacter(this, line, charIndex);
  }

  /// <summary>
  /// Measures a character range that may cross runs, each run with its own font. A length of -1
  /// means through the last character of the last run. Inside one run the range is measured in one
  /// call; across runs the first run is measured from the located offset to its end, middle runs
  /// whole, and the last run up to and including lastOffset.
  /// </summary>
  private double MeasureRange(int start, int length)
  {
    int firstRun;
    int firstOffset;
    this.LocateRun(start, out firstRun, out firstOffset);
    int lastRun;
    int lastOffset;
    if (length == -1)
    {
      lastRun = this.Runs.Count - 1;
      lastOffset = this.Runs[lastRun].CharCount - 1;
    }
    else
      this.LocateRun(start + length - 1, out lastRun, out lastOffset);
    double width;
    if (firstRun == lastRun)
    {
      width = this.MeasureRun(this.Runs[firstRun], start, length);
    }
    else
    {
      width = this.MeasureRun(this.Runs[firstRun], this.Runs[firstRun].Length + firstOffset, this.Runs[firstRun].CharCount - firstOffset);
      for (int run = firstRun + 1; run < lastRun; ++run)
        width += this.MeasureRun(this.Runs[run], this.Runs[run].Length, this.Runs[run].CharCount);
      width += this.MeasureRun(this.Runs[lastRun], this.Runs[lastRun].Length, lastOffset + 1);
    }
    return width;
  }

  /// <summary>
  /// Splits PlainText into lines when tab handling is on, placing each tab at the next tab stop
  /// past the current position and ending a line when the position passes the line length Value1 or
  /// a CR/LF is met. Each line is appended to Lines as it is built, so GetLineIndent(Lines.Count)
  /// gives the indent of the line under construction.
  /// </summary>
  private void BreakLinesWithTabs()
  {
    int index = 0;
    while (index < this.PlainText.Length)
    {
      int lineStart = index;
      int chunkStart = lineStart;
      C1.FenleVel.TabAlignmentEnum alignment = C1.FenleVel.TabAlignmentEnum.Left;
      double indent = this.GetLineIndent(this.Lines.Count);
      double tabStart = indent;
      double tabPos = indent;
      double pos = indent;
      int length = 1;
      // Walks one line; pos is the end of the text so far in document units, and chunkStart marks
      // where the text after the most recent tab begins.
      while (index < this.PlainText.Length && this.PlainText[index] != '\r' && this.PlainText[index] != '\n')
      {
        if (this.PlainText[index] == '\t')
        {
          int tab;
          // Finds the first tab stop that lies past the current position.
          for (tab = 0; tab < this.TabStops.Count && ReportRenderer.Tolerance.LEQ(this.GetTabPosition(tab), pos); ++tab)
            {
            }
          if (tab < this.TabStops.Count)
          {
            // A tab whose stop passes the line length ends the line; the tab character is consumed
            // with it.
            if (ReportRenderer.Tolerance.G(this.GetTabPosition(tab), this.Value1))
            {
              ++index;
              break;
            }
            tabStart = pos;
            tabPos = this.GetTabPosition(tab);
            alignment = this.TabStops[tab].e;
          }
          else
          {
            // No stop is left, so the default tab is four times the height of the font of the run
            // holding the tab; a 10-unit font height gives a 40-unit tab.
            int run;
            int offset;
            this.LocateRun(index, out run, out offset);
            double defaultTab = (double) (((ReportRenderer.FontCell) this.Runs[run]).Length.GetHeight(this.GraphicsContext) * 4f);
            if (ReportRenderer.Tolerance.G(pos + defaultTab, this.Value1))
            {
              ++index;
              break;
            }
            tabStart = pos;
            tabPos = pos + defaultTab;
            alignment = C1.FenleVel.TabAlignmentEnum.Left;
          }
          pos = tabPos;
          // The text after a tab is measured from the character after it.
          chunkStart = index = index + 1;
        }
        else
        {
          byte charClass;
          // length receives the size of the character unit at index, so a unit is never split
          // across lines.
          TextLayoutBase.GetCharClassAt(this.PlainText, index, out length, out charClass);
          // The width of all text since the last tab, including the new unit, so alignment uses
          // the whole chunk.
          double width = this.MeasureRange(chunkStart, index - chunkStart + length);
          switch (alignment)
          {
            case C1.FenleVel.TabAlignmentEnum.Center:
              // Centered text straddles the tab stop, but may not start before the tab's starting
              // position: at tabPos 100 with width 30 the text ends at 115 when 85 is not before
              // tabStart, otherwise at tabStart + 30.
              pos = !ReportRenderer.Tolerance.GEQ(tabPos - width / 2.0, tabStart) ? tabStart + width : tabPos + width / 2.0;
              break;
            case C1.FenleVel.TabAlignmentEnum.Right:
              // Right-aligned text ends at the stop unless it would then start before tabStart, in
              // which case it runs on from tabStart.
              pos = !ReportRenderer.Tolerance.GEQ(tabPos - width, tabStart) ? tabStart + width : tabPos;
              break;
            default:
              pos = tabPos + width;
              break;
          }
          // The unit is taken only while the line still fits; otherwise the line ends before it.
          if (!ReportRenderer.Tolerance.G(pos, this.Value1))
            index += length;
          else
            break;
        }
      }
      // Recorded before the break characters are skipped so the line knows it ended with a hard
      // break.
      bool hasLineBreak = index < this.PlainText.Length && (this.PlainText[index] == '\r' || this.PlainText[index] == '\n');
      if (index < this.PlainText.Length && this.PlainText[index] != '\r' && this.PlainText[index] != '\n')
      {
        // When not even one unit fit, it is taken anyway so the loop always advances; otherwise
        // WrapFrom sets the end of the line from lineStart.
        if (index == lineStart)
          index += length;
        else
          this.WrapFrom(lineStart, ref index);
      }
      int lineEnd = index;
      // lineEnd stays before the break characters while index moves past them, so the line's full
      // length includes the break and its visible length does not.
      TextLayoutBase.SkipLineBreak(this.PlainText, ref index);
      int trimmedEnd = lineEnd;
      // Trailing spaces are dropped only from the trimmed length, not from the line itself.
      while (trimmedEnd > lineStart && this.PlainText[trimmedEnd - 1] == ' ')
        --trimmedEnd;
      this.Lines.Add(this.CreateLine(lineStart, lineEnd - lineStart, index - lineStart, trimmedEnd - lineStart, hasLineBreak));
    }
  }

  /// <summary>
  /// Moves a character cursor one step within a line and keeps its segment index and offset in step
  /// with it. Returns true when the cursor crossed into a new segment, skipping segments of zero
  /// length; at the end of the line segment becomes line.Count.
  /// </summary>
  private bool AdvancePosition(ReportRenderer.RowLine line, ref int charPos, ref int segment, ref int segmentChar)
  {
    ++charPos;
    if (++segmentChar < line[segment].SegmentLength)
      return false;
    do
    {
      ++segment;
    }
    while (segment < line.Count && line[segment].SegmentLength == 0);
    segmentChar = 0;
    return true;
  }

  /// <summary>
  /// Tab stop positions are kept in the resolved unit and converted on each use.
  /// </summary>
  private double GetTabPosition(int tab) => this.ToDocument(this.TabStops[tab].d);

  /// <summary>
  /// Fixes the horizontal layout of one line: each text cell's CellWidth, the line width h, tab
  /// stops on the cells that hold tab characters, and extra stops that widen spaces when the line
  /// is justified. Lines without tabs are measured cell by cell; lines with tabs are walked
  /// character by character with the same alignment rules as BreakLinesWithTabs.
  /// </summary>
  private void LayoutLineTabs(int lineIndex)
  {
    ReportRenderer.RowLine line = (ReportRenderer.RowLine) this.Lines[lineIndex];
    int segmentLength = this.GetSegmentLength(line);
    int lineEnd = line.StartIndex + segmentLength;
    int markPos = -1;
    int markSegment = -1;
    int markChar = -1;
    int spaceCount = 0;
    bool hasTabs = false;
    for (int i = line.StartIndex; i < lineEnd && !hasTabs; ++i)
    {
      if (this.PlainText[i] == '\t')
        hasTabs = true;
    }
    // Without tabs, each cell's width is its measured text (or picture) width and the line width
    // is their sum.
    if (!hasTabs)
    {
      line.h = 0.0;
      foreach (TextLayoutBase.LineSegment segment in line)
      {
        if (segment is ReportRenderer.TextCell textCell)
        {
          string text = this.GetSubstring(line.StartIndex + textCell.Offset, textCell.SegmentLength);
          textCell.CellWidth = (double) this.MeasureText(this.GraphicsContext, text, textCell.Item.Length, this.ActiveStringFormat);
          line.h += textCell.CellWidth;
        }
        else
          line.h += ((ReportRenderer.GraphicCell) segment).GraphicWidth;
      }
      // The justification pass below starts one character before the line, so its first
      // AdvancePosition lands on the first character of segment 0.
      markPos = line.StartIndex - 1;
      markSegment = 0;
      markChar = -1;
      for (int i = line.StartIndex; i < lineEnd; ++i)
      {
        if (this.PlainText[i] == ' ')
          ++spaceCount;
      }
    }
    else
    {
      // With tabs, prevPos is where the previous tab started, tabPos its stop, tabTextWidth the
      // text measured after it, doneWidth the part of that text in finished segments, and
      // segmentStart where the current cell begins.
      double indent = this.GetLineIndent(lineIndex);
      double tabStart = indent;
      double tabShift = 0.0;
      double segmentStart = indent;
      int segment = 0;
      int chunkStart = 0;
      int segmentChar = 0;
      double tabPos = indent;
      C1.FenleVel.TabAlignmentEnum alignment = C1.FenleVel.TabAlignmentEnum.Left;
      char fillChar = ' ';
      double prevPos = indent;
      double pos = indent;
      double tabTextWidth = 0.0;
      double doneWidth = 0.0;
      double chunkWidth = 0.0;
      int charPos = line.StartIndex;
      bool overflow = false;
      while (charPos < lineEnd)
      {
        if (this.PlainText[charPos] == '\t')
        {
          // A new tab closes the previous one: the previous tab's cell gets a stop whose width is
          // where the text after that tab starts (pos - tabTextWidth) minus the cell start
          // recorded then.
          if (markSegment >= 0)
          {
            ReportRenderer.TextCell markCell = line[markSegment] as ReportRenderer.TextCell;
            markCell.AddTabStop(markChar, pos - tabTextWidth - tabStart, fillChar);
            // tabShift holds the tab gap as it stood when that cell was closed; the cell width is
            // corrected by the difference to the final gap.
            markCell.CellWidth -= tabShift - (pos - prevPos - tabTextWidth);
          }
          int tab;
          for (tab = 0; tab < this.TabStops.Count && ReportRenderer.Tolerance.LEQ(this.GetTabPosition(tab), pos); ++tab)
            {
            }
          if (tab < this.TabStops.Count)
          {
            tabPos = this.GetTabPosition(tab);
            alignment = this.TabStops[tab].e;
            fillChar = this.TabStops[tab].f;
          }
          else
          {
            // Past the last stop the default tab is four times the height of the current cell's
            // font; the segment at a tab is taken to be a text cell.
            double defaultTab = (double) (((ReportRenderer.TextCell) line[segment]).Item.Length.GetHeight(this.GraphicsContext) * 4f);
            tabPos = pos + defaultTab;
            alignment = C1.FenleVel.TabAlignmentEnum.Left;
            fillChar = ' ';
          }
          // Resets the chunk state so the text after this tab is measured from the next character,
          // and restarts the space count so only spaces after the last tab are widened.
          overflow = false;
          markPos = charPos;
          markSegment = segment;
          markChar = segmentChar;
          tabStart = segmentStart;
          prevPos = pos;
          pos = tabPos;
          tabTextWidth = 0.0;
          doneWidth = 0.0;
          chunkStart = segmentChar + 1;
          spaceCount = 0;
        }
        else
        {
          if (this.PlainText[charPos] == ' ')
            ++spaceCount;
          // Measures the current segment's text from chunkStart through the current character.
          chunkWidth = this.MeasureRun(line[segment].Run, line.StartIndex + line[segment].Offset + chunkStart, segmentChar - chunkStart + 1);
          // Text after a tab may span several segments, so finished segments are added to the
          // current chunk.
          tabTextWidth = doneWidth + chunkWidth;
          switch (alignment)
          {
            case C1.FenleVel.TabAlignmentEnum.Center:
              // If centering the text on the stop would push it before the previous tab position,
              // it runs on from prevPos and overflow is set, which later adds 1 to that tab's
              // offset.
              if (ReportRenderer.Tolerance.GEQ(tabPos - tabTextWidth / 2.0, prevPos))
              {
                pos = tabPos + tabTextWidth / 2.0;
              }
              else
              {
                pos = prevPos + tabTextWidth;
                overflow = true;
              }
              // Once the text after the tab has moved into a later segment, that segment starts
              // where its own chunk begins.
              if (markSegment != segment && markSegment >= 0)
                segmentStart = pos - chunkWidth;
              break;
            case C1.FenleVel.TabAlignmentEnum.Right:
              if (ReportRenderer.Tolerance.GEQ(tabPos - tabTextWidth, prevPos))
              {
                pos = tabPos;
              }
              else
              {
                pos = prevPos + tabTextWidth;
                overflow = true;
              }
              if (markSegment != segment && markSegment >= 0)
                segmentStart = pos - chunkWidth;
              break;
            default:
              pos = tabPos + tabTextWidth;
              break;
          }
        }
        // Remembered so the finished segment can still be updated after the cursor has moved on.
        int currentSegment = segment;
        if (this.AdvancePosition(line, ref charPos, ref segment, ref segmentChar))
        {
          if (line[currentSegment] is ReportRenderer.TextCell finishedCell)
          {
            // A finished text cell spans from its start to the current position, which includes
            // any tab gap inside it.
            finishedCell.CellWidth = pos - segmentStart;
            if (currentSegment == markSegment)
              tabShift = pos - prevPos - tabTextWidth;
          }
          segmentStart = pos;
          doneWidth += chunkWidth;
          chunkStart = segmentChar;
        }
      }
      // Closes the last tab on the line the same way a new tab closes the previous one.
      if (markSegment >= 0)
      {
        ReportRenderer.TextCell lastCell = line[markSegment] as ReportRenderer.TextCell;
        double offset = pos - tabTextWidth - tabStart;
        if (overflow)
          ++offset;
        lastCell.AddTabStop(markChar, offset, fillChar);
        lastCell.CellWidth -= tabShift - (pos - prevPos - tabTextWidth);
      }
      // The line width excludes the indent, which GetLineIndent adds back where needed.
      line.h = pos - indent;
    }
    // A centered line without spaces has nothing to widen and is left as measured.
    if (spaceCount <= 0 && this.HorizontalAnchor == TextLayoutBase.AnchorMode.Center)
      return;
    // Both Center and Justify stretch lines to the full width here. The last line is stretched
    // only when IsBaselineSnapped or IsJustified, and a line ending in a hard break only when
    // IsRotatedGlyphs.
    bool justify = this.HorizontalAnchor == TextLayoutBase.AnchorMode.Center || this.HorizontalAnchor == TextLayoutBase.AnchorMode.Justify;
    if (justify)
    {
      if (lineIndex == this.Lines.Count - 1)
        justify = this.IsBaselineSnapped || this.IsJustified;
      else if (((TextLayoutBase.TextLine) line).HasLineBreak)
        justify = this.IsRotatedGlyphs;
    }
    if (!justify)
      return;
    // Free space shared equally among the spaces after the last tab; a line width of 200 with h
    // 170, no indent and 3 spaces gives 10 extra per space.
    double extra = (this.Value1 - line.h - this.GetLineIndent(lineIndex)) / (double) spaceCount;
    // Starts at the character after the last tab, or at the line's first character when there are
    // no tabs.
    this.AdvancePosition(line, ref markPos, ref markSegment, ref markChar);
    int runStart = markChar;
    bool widened = false;
    while (markPos < lineEnd)
    {
      if (this.PlainText[markPos] == ' ')
      {
        ReportRenderer.TextCell spaceCell = line[markSegment] as ReportRenderer.TextCell;
        // Each space becomes a tab stop: the width of the cell's text up to and including it, with
        // the earlier spaces of this run already turned into tabs, plus the extra width.
        double width = spaceCell.MeasureWithTabs(this, line, markChar + 1, runStart, markChar - runStart);
        spaceCell.AddTabStop(markChar, width + extra, ' ');
        widened = true;
      }
      int currentSegment = markSegment;
      if (this.AdvancePosition(line, ref markPos, ref markSegment, ref markChar))
      {
        // On leaving a cell that got widened spaces, its width is measured again with those spaces
        // drawn as tabs.
        if (widened)
        {
          ReportRenderer.TextCell cell = (ReportRenderer.TextCell) line[currentSegment];
          cell.CellWidth = cell.MeasureWithTabs(this, line, cell.SegmentLength, runStart, cell.SegmentLength - runStart);
        }
        widened = false;
        runStart = markChar;
      }
    }
  }

  /// <summary>
  /// Measures every line and the block totals. Value2 becomes the widest line including indent,
  /// Value3 the widest line without indent, Value4 the tallest line, and Value5 the stacked extent
  /// of all lines, where the last line counts by height and the others by advance; three lines with
  /// height 10 and FontScale 1.2 give 12 + 12 + 10 = 34.
  /// </summary>
  private void MeasureLines()
  {
    this.MapSegmentsToLines();
    this.Value2 = 0.0;
    this.Value3 = 0.0;
    this.Value4 = 0.0;
    this.Value5 = 0.0;
    for (int lineIndex = 0; lineIndex < this.Lines.Count; ++lineIndex)
    {
      ReportRenderer.RowLine line = (ReportRenderer.RowLine) this.Lines[lineIndex];
      line.g = 0.0;
      line.h = 0.0;
      line.i = 0.0;
      // g starts as the largest cl and i as the largest cm of the line's cells; the cell
      // ResetLayout overrides shown here do nothing.
      foreach (TextLayoutBase.LineSegment segment in line)
      {
        RenderItemBase<double>.ItemRenderer cell = (RenderItemBase<double>.ItemRenderer) segment;
        cell.ResetLayout(line, this);
        if (cell.cl > line.g)
          line.g = cell.cl;
        if (cell.cm > line.i)
          line.i = cell.cm;
      }
      // Horizontal layout comes before the vertical pass, which does not depend on it.
      this.LayoutLineTabs(lineIndex);
      double minTop = double.MaxValue;
      double maxBottom = double.MinValue;
      // Each cell sets its vertical offset c and widens minTop/maxBottom to cover itself.
      foreach (TextLayoutBase.LineSegment segment in line)
        ((RenderItemBase<double>.ItemRenderer) segment).ComputeVerticalExtent(line, ref minTop, ref maxBottom);
      // Only a negative top matters; a positive one is clamped to 0 so the line is not shortened.
      if (ReportRenderer.Tolerance.GEQ(minTop, 0.0))
        minTop = 0.0;
      // Cells reaching above the line top, such as superscripts, push every cell down by the
      // overhang.
      if (ReportRenderer.Tolerance.L(minTop, 0.0))
      {
        foreach (TextLayoutBase.LineSegment segment in line)
          ((RenderItemBase<double>.ItemRenderer) segment).c -= minTop;
      }
      if (ReportRenderer.Tolerance.GEQ(line.g, maxBottom))
        maxBottom = line.g;
      // The line height grows to hold everything from the raised top to the lowest bottom.
      if (ReportRenderer.Tolerance.L(line.g, maxBottom - minTop))
        line.g = maxBottom - minTop;
      // j is the line's height along the stacking direction once rotated, using the cosine for
      // horizontal stacking and the sine for vertical stacking.
      if (this.StepY == 0)
        line.j = Math.Abs(line.g / this.CosAngle);
      else
        line.j = Math.Abs(line.g / this.SinAngle);
      if (ReportRenderer.Tolerance.L(this.Value3, line.h))
        this.Value3 = line.h;
      if (ReportRenderer.Tolerance.L(this.Value4, line.g))
        this.Value4 = line.g;
      double indent = this.GetLineIndent(lineIndex);
      if (ReportRenderer.Tolerance.L(this.Value2, line.h + indent))
        this.Value2 = line.h + indent;
      if (lineIndex == this.Lines.Count - 1)
        this.Value5 += line.j;
      else
        this.Value5 += this.GetLineAdvance(line);
    }
  }

  /// <summary>
  /// Rotates a point about the origin by the layout's angle; with CosAngle 0 and SinAngle 1, (1, 0)
  /// becomes (0, 1).
  /// </summary>
  private C1.FenleVel.PointD Rotate(C1.FenleVel.PointD point)
  {
    return new C1.FenleVel.PointD(point.X * this.CosAngle - point.Y * this.SinAngle, point.X * this.SinAngle + point.Y * this.CosAngle);
  }

  /// <summary>
  /// Returns the four corners of a rectangle rotated about the origin. The rectangle is built with
  /// Y growing upward (the bottom is top - height), each corner is rotated, then moved to the
  /// center with Y flipped to screen orientation (centerY - y), then shifted by the offsets. At
  /// angle 0 with left 0, top 5, width 10, height 5 and center (100, 50), topLeft maps to (100, 45)
  /// and bottomRight to (110, 50).
  /// </summary>
  private void GetRotatedCorners(
    double centerX,
    double centerY,
    double offsetX,
    double offsetY,
    double left,
    double top,
    double width,
    double height,
    out C1.FenleVel.PointD topLeft,
    out C1.FenleVel.PointD topRight,
    out C1.FenleVel.PointD bottomRight,
    out C1.FenleVel.PointD bottomLeft)
  {
    topLeft = C1.FenleVel.PointD.Empty;
    topRight = C1.FenleVel.PointD.Empty;
    bottomRight = C1.FenleVel.PointD.Empty;
    bottomLeft = C1.FenleVel.PointD.Empty;
    topLeft.X = left;
    topLeft.Y = top;
    bottomRight.X = left + width;
    bottomRight.Y = top - height;
    topRight.X = bottomRight.X;
    topRight.Y = topLeft.Y;
    bottomLeft.X = topLeft.X;
    bottomLeft.Y = bottomRight.Y;
    topLeft = this.Rotate(topLeft);
    topLeft.X += centerX;
    topLeft.Y = centerY - topLeft.Y;
    topLeft.X += offsetX;
    topLeft.Y += offsetY;
    topRight = this.Rotate(topRight);
    topRight.X += centerX;
    topRight.Y = centerY - topRight.Y;
    topRight.X += offsetX;
    topRight.Y += offsetY;
    bottomRight = this.Rotate(bottomRight);
    bottomRight.X += centerX;
    bottomRight.Y = centerY - bottomRight.Y;
    bottomRight.X += offsetX;
    bottomRight.Y += offsetY;
    bottomLeft = this.Rotate(bottomLeft);
    bottomLeft.X += centerX;
    bottomLeft.Y = centerY - bottomLeft.Y;
    bottomLeft.X += offsetX;
    bottomLeft.Y += offsetY;
  }

  /// <summary>
  /// The unrotated box of one line in document units. When IsFirstSegment is set the anchor is
  /// ignored and the line starts at its indent.
  /// </summary>
  private C1.FenleVel.RectangleD GetLineBounds(int lineIndex)
  {
    C1.FenleVel.RectangleD rectangleD = new C1.FenleVel.RectangleD();
    double indent = this.GetLineIndent(lineIndex);
    ReportRenderer.RowLine line = (ReportRenderer.RowLine) this.Lines[lineIndex];
    switch (this.IsFirstSegment ? TextLayoutBase.AnchorMode.None : this.HorizontalAnchor)
    {
      case TextLayoutBase.AnchorMode.Near:
        // The Near case centers the line in the space after the indent: Value1 200, indent 20 and
        // width 100 give X = 20 + 40 = 60.
        rectangleD.X = indent + (this.Value1 - indent - line.h) / 2.0;
        rectangleD.Width = line.h;
        break;
      case TextLayoutBase.AnchorMode.Far:
        rectangleD.X = this.Value1 - line.h;
        rectangleD.Width = line.h;
        break;
      case TextLayoutBase.AnchorMode.Center:
      // Stretched lines fill the whole width after the indent.
      case TextLayoutBase.AnchorMode.Justify:
        rectangleD.X = indent;
        rectangleD.Width = this.Value1 - indent;
        break;
      default:
        rectangleD.X = indent;
        rectangleD.Width = line.h;
        break;
    }
    // k is the line's vertical center, placed by ApplyLayout.
    rectangleD.Y = line.k - line.g / 2.0;
    rectangleD.Height = line.g;
    return rectangleD;
  }

  /// <summary>
  /// Places a cell relative to its line's center (l, k). Normally X runs from the left edge of the
  /// line box (l - Value1 / 2) plus offset, and Y from the line top plus the cell's c. Under
  /// IsStyleOverride the axes are swapped, so the cell's width and height are swapped too.
  /// </summary>
  private C1.FenleVel.RectangleD GetCellBounds(
    ReportRenderer.RowLine line,
    RenderItemBase<double>.ItemRenderer cell,
    double offset,
    double width,
    double height)
  {
    return this.IsStyleOverride ? new C1.FenleVel.RectangleD(line.l + line.g / 2.0 - cell.c - cell.Width, line.k - this.Value1 / 2.0 + offset, height, width) : new C1.FenleVel.RectangleD(line.l - this.Value1 / 2.0 + offset, line.k - line.g / 2.0 + cell.c, width, height);
  }

  /// <summary>
  /// Reports whether the whole text block, placed in pixels at (x, y), is not fully inside the clip
  /// grown by one pixel on each side. The block's dimensions swap when lines stack along X, and it
  /// is positioned by the same anchors as the lines.
  /// </summary>
  protected override bool HasClipOverride(int x, int y, Rectangle clip, float dpiX, float dpiY)
  {
    C1.FenleVel.RectangleD bounds = C1.FenleVel.RectangleD.Empty;
    if (this.StepY == 0)
    {
      bounds.Width = this.Value3;
      bounds.Height = this.Value5;
    }
    else
    {
      bounds.Width = this.Value5;
      bounds.Height = this.Value3;
    }
    switch (this.HorizontalAnchor)
    {
      case TextLayoutBase.AnchorMode.Near:
        // The Near anchor centers the block; Far, Center and Justify push it to the far edge.
        bounds.X = (this.Value1 - bounds.Width) / 2.0;
        break;
      case TextLayoutBase.AnchorMode.Far:
      case TextLayoutBase.AnchorMode.Center:
      case TextLayoutBase.AnchorMode.Justify:
        bounds.X = this.Value1 - bounds.Width;
        break;
    }
    switch (this.VerticalAnchor)
    {
      case TextLayoutBase.AnchorMode.Near:
        bounds.Y = (this.Value7 - bounds.Height) / 2.0;
        break;
      case TextLayoutBase.AnchorMode.Far:
      case TextLayoutBase.AnchorMode.Center:
      case TextLayoutBase.AnchorMode.Justify:
        bounds.Y = this.Value7 - bounds.Height;
        break;
    }
    bounds = C1.FenleVel.Utils.aq(bounds, C1.FenleVel.UnitTypeEnum.Document, C1.FenleVel.UnitTypeEnum.Pixel, 0.0f, 0.0f, dpiX, dpiY);
    bounds.X += (double) x;
    bounds.Y += (double) y;
    // clip is a copy passed by value, so inflating it changes nothing for the caller.
    clip.Inflate(1, 1);
    return !clip.Contains(C1.FenleVel.Utils.Round(bounds));
  }

  /// <summary>
  /// Clears all stored layout values after the base reset so a new ApplyLayout starts from zero.
  /// </summary>
  protected override void ResetLayout()
  {
    base.ResetLayout();
    this.Value1 = 0.0;
    this.Value2 = 0.0;
    this.Value3 = 0.0;
    this.Value4 = 0.0;
    this.Value5 = 0.0;
    this.Value6 = 0.0;
    this.Value7 = 0.0;
  }

  protected override TextLayoutBase.StyledTextRun CreateTextRun(
    C1.FenleVel.Style style,
    int start,
    int length,
    string fontName,
    int charSet,
    C1.FenleVel.C1Hyperlink hyperlink,
    C1.FenleVel.C1LinkTarget linkTarget)
  {
    // These three factories make the base layout build FontCell, PictureCell and RowLine objects,
    // so every run and line cast in this class is one of them.
    return (TextLayoutBase.StyledTextRun) new ReportRenderer.FontCell(this, style, start, length, fontName, charSet, hyperlink, linkTarget);
  }

  protected override TextLayoutBase.ObjectRun CreateObjectRun(
    C1.FenleVel.Style style,
    EmbeddedObject content,
    int start,
    C1.FenleVel.C1Hyperlink hyperlink,
    C1.FenleVel.C1LinkTarget linkTarget)
  {
    return (TextLayoutBase.ObjectRun) new ReportRenderer.PictureCell(this, style, content, start, hyperlink, linkTarget);
  }

  protected override TextLayoutBase.TextLine CreateLine(int start, int length, int fullLength, int trimmedLength, bool hasLineBreak)
  {
    return (TextLayoutBase.TextLine) new ReportRenderer.RowLine(start, length, fullLength, trimmedLength, hasLineBreak);
  }

  /// <summary>
  /// Runs the whole layout. Widths and heights are turned into document units, runs are attached
  /// (which measures fonts and pictures), the line length Value1 follows from the rotation, lines
  /// are broken and measured, and each line gets its center (l, k) along the stacking axis. Finally
  /// MeasuredWidth or MeasuredHeight, LineTotal and IsLayoutDirty report how much of the text fits.
  /// </summary>
  protected override void ApplyLayout(double width, double height, bool autoWidth, bool autoHeight)
  {
    this.indentValue = this.ToDocument(this.Indent);
    double docWidth = this.ToDocument(width);
    double docHeight = this.ToDocument(height);
    // All measuring in this pass happens on GraphicsContext switched to document units and
    // anti-aliased text, restored when the scope ends.
    using (ReportRenderer.GraphicsStateScope scope = new ReportRenderer.GraphicsStateScope(this.GraphicsContext))
    {
      foreach (TextLayoutBase.TextRun run in this.Runs)
        run.Attach((TextLayoutBase) this);
      this.ResolveAxis(docWidth, docHeight, autoWidth, autoHeight);
      base.ResolveAnchors();
      // At multiples of 90 degrees a line runs along the width or the height of the box.
      if (TextLayoutBase.FloatComparer.EQ(this.RotationDegrees, 0.0) || TextLayoutBase.FloatComparer.EQ(this.RotationDegrees, 180.0))
      {
        this.Value1 = docWidth;
      }
      else if (TextLayoutBase.FloatComparer.EQ(this.RotationDegrees, 90.0) || TextLayoutBase.FloatComparer.EQ(this.RotationDegrees, 270.0))
      {
        this.Value1 = docHeight;
      }
      else
      {
        // At other angles each line must fit inside the box once rotated, so the projection of the
        // tallest run is subtracted first: width 100, tallest run 10, cos 0.8 and sin 0.6 give
        // (100 - 6) / 0.8 = 117.5.
        double maxHeight = 0.0;
        foreach (TextLayoutBase.TextRun run in this.Runs)
        {
          if (run.CharCount > 0)
          {
            double runHeight = run is ReportRenderer.FontCell ? ((ReportRenderer.FontCell) run).dgk : ((ReportRenderer.PictureCell) run).ContentObject;
            if (ReportRenderer.Tolerance.G(runHeight, maxHeight))
              maxHeight = runHeight;
          }
        }
        if (this.StepY == 0)
          this.Value1 = Math.Abs((docWidth - Math.Abs(maxHeight * this.SinAngle)) / this.CosAngle);
        else
          this.Value1 = Math.Abs((docHeight - Math.Abs(maxHeight * this.CosAngle)) / this.SinAngle);
      }
      // Tab-aware line breaking is used unless IsFirstSegment is set or the base style's am check
      // fails; otherwise the base SplitLines breaks the text.
      if (!this.IsFirstSegment && this.BaseStyle.am(((TextLayoutBase) this).ScriptContext))
        this.BreakLinesWithTabs();
      else
        this.SplitLines();
      this.MeasureLines();
      if (this.IsFirstSegment)
        this.Value1 = this.Value2;
      // Value6 is a margin at each end of the stacking axis, needed only at angles that are not
      // multiples of 90 degrees.
      if (TextLayoutBase.FloatComparer.EQ(this.RotationDegrees % 90.0, 0.0))
      {
        this.Value6 = 0.0;
      }
      else
      {
        // Rotates the two ends of a line of the full width, taken at half the tallest line height,
        // and measures how far they reach beyond half of that line's projected height.
        double extent = this.IsFirstSegment ? this.Value2 : this.Value1;
        C1.FenleVel.PointD leftPoint = C1.FenleVel.PointD.Empty;
        C1.FenleVel.PointD rightPoint = C1.FenleVel.PointD.Empty;
        leftPoint.X = (-extent / 2.0);
        leftPoint.Y = this.Value4 / 2.0;
        rightPoint.X = extent + leftPoint.X;
        rightPoint.Y = leftPoint.Y;
        leftPoint = this.Rotate(leftPoint);
        rightPoint = this.Rotate(rightPoint);
        if (this.StepY == 0)
        {
          double reach = Math.Max(Math.Abs(leftPoint.Y), Math.Abs(rightPoint.Y));
          this.Value6 = Math.Abs(reach - Math.Abs(this.Value4 / this.CosAngle / 2.0));
        }
        else
        {
          double reach = Math.Max(Math.Abs(leftPoint.X), Math.Abs(rightPoint.X));
          this.Value6 = Math.Abs(reach - Math.Abs(this.Value4 / this.SinAngle / 2.0));
        }
      }
      // Each line's step to the next; the last line counts only its own height, matching Value5.
      double[] advances = new double[this.Lines.Count];
      for (int index = 0; index < this.Lines.Count; ++index)
      {
        ReportRenderer.RowLine line = (ReportRenderer.RowLine) this.Lines[index];
        advances[index] = index != this.Lines.Count - 1 ? this.GetLineAdvance(line) : line.j;
      }
      // The room left for stacking lines after the margins at both ends.
      if (this.StepY == 0)
        this.Value7 = docHeight - this.Value6 * 2.0;
      else
        this.Value7 = docWidth - this.Value6 * 2.0;
      // When the lines fill or overflow that room, vertical anchoring is turned off and the lines
      // start from the edge.
      if (ReportRenderer.Tolerance.GEQ(this.Value5, this.Value7))
        this.VerticalAnchor = TextLayoutBase.AnchorMode.None;
      double step;
      double extentAlong;
      if (this.StepY == 0)
      {
        step = (double) this.StepX;
        extentAlong = docHeight;
      }
      else
      {
        step = (double) this.StepY;
        extentAlong = docWidth;
      }
      // A step other than 1 stacks lines backwards, so the start is the far end of the stack. The
      // Near case centers the stack: a 100-unit extent, no margin and 40 units of lines give a
      // start of 30.
      double start;
      switch (this.VerticalAnchor)
      {
        case TextLayoutBase.AnchorMode.Near:
          double centerStart = (extentAlong - this.Value6 * 2.0 - this.Value5) / 2.0;
          start = step != 1.0 ? centerStart + this.Value5 + this.Value6 : centerStart + this.Value6;
          break;
        case TextLayoutBase.AnchorMode.Far:
          start = step != 1.0 ? extentAlong - this.Value6 : extentAlong - this.Value5 - this.Value6;
          break;
        case TextLayoutBase.AnchorMode.Center:
          double gap = (this.Value7 - this.Value5 - this.Value6 * 2.0) / (double) (this.Lines.Count - 1);
          for (int index = 0; index < this.Lines.Count - 1; ++index)
            advances[index] += gap;
          start = step != 1.0 ? extentAlong - this.Value6 : this.Value6;
          break;
        default:
          start = step != 1.0 ? this.Value5 + this.Value6 : this.Value6;
          break;
      }
      C1.FenleVel.PointD origin;
      if (this.StepY == 0)
      {
        double lineWidth;
        // With auto width the block width becomes the bounding width of the widest line rotated.
        if (autoWidth)
        {
          lineWidth = Math.Abs(this.Value2 * this.CosAngle) + Math.Abs(this.Value4 * this.SinAngle);
          this.MeasuredWidth = this.FromDocument(lineWidth);
        }
        else
        {
          lineWidth = docWidth;
          this.MeasuredWidth = width;
        }
        origin = new C1.FenleVel.PointD(lineWidth / 2.0, start);
      }
      else
      {
        double lineHeight;
        if (autoHeight)
        {
          lineHeight = Math.Abs(this.Value2 * this.SinAngle) + Math.Abs(this.Value4 * this.CosAngle);
          this.MeasuredHeight = this.FromDocument(lineHeight);
        }
        else
        {
          lineHeight = docHeight;
          this.MeasuredHeight = height;
        }
        origin = new C1.FenleVel.PointD(start, lineHeight / 2.0);
      }
      // l and k are each line's center; the step multipliers move the center along the stacking
      // axis only.
      for (int index = 0; index < this.Lines.Count; ++index)
      {
        ReportRenderer.RowLine line = (ReportRenderer.RowLine) this.Lines[index];
        line.l = origin.X + (double) this.StepY * line.j / 2.0;
        line.k = origin.Y + (double) this.StepX * line.j / 2.0;
        origin.X += (double) this.StepY * advances[index];
        origin.Y += (double) this.StepX * advances[index];
      }
      if (this.StepY == 0)
      {
        // When everything fits or the size is automatic, the measured size covers all lines plus
        // both margins.
        if (autoHeight || ReportRenderer.Tolerance.GEQ(this.Value7, this.Value5))
        {
          this.MeasuredHeight = this.FromDocument(this.Value5 + this.Value6 * 2.0);
          this.LineTotal = this.Lines.Count;
          this.IsLayoutDirty = true;
        }
        else if (TextLayoutBase.FloatComparer.EQ(this.RotationDegrees, 0.0))
        {
          // An unrotated block that overflows keeps only the lines FitLines accepts, and
          // IsLayoutDirty shows whether that was all of them.
          this.FitLines(docHeight, out this.MeasuredHeight, out this.LineTotal);
          this.IsLayoutDirty = this.LineTotal >= this.Lines.Count;
        }
        else
        {
          // At other angles the size stays as given and LineTotal is -1, meaning the fitted count
          // is not computed.
          this.MeasuredHeight = height;
          this.LineTotal = -1;
          this.IsLayoutDirty = false;
        }
      }
      else if (autoWidth || ReportRenderer.Tolerance.GEQ(this.Value7, this.Value5))
      {
        this.MeasuredWidth = this.FromDocument(this.Value5 + this.Value6 * 2.0);
        this.LineTotal = this.Lines.Count;
        this.IsLayoutDirty = true;
      }
      else if (ReportRenderer.Tolerance.EQ(this.RotationDegrees, 90.0))
      {
        this.FitLines(docWidth, out this.MeasuredWidth, out this.LineTotal);
        this.IsLayoutDirty = this.LineTotal >= this.Lines.Count;
      }
      else
      {
        this.MeasuredWidth = width;
        this.LineTotal = -1;
        this.IsLayoutDirty = false;
      }
      // TotalLength is the number of characters in the fitted lines, or 0 when none or an unknown
      // count fit.
      if (this.LineTotal <= 0)
      {
        this.TotalLength = 0;
      }
      else
      {
        this.TotalLength = 0;
        for (int index = 0; index < this.LineTotal; ++index)
          this.TotalLength += this.Lines[index].Length;
      }
      this.ComputeTotalLength();
    }
  }

  /// <summary>
  /// Draws one line at (x, y) in document units. The line is skipped when it misses a non-empty
  /// clip, then each non-empty cell is drawn left to right (right to left for IsVerticalText)
  /// inside a transform that rotates about the line center. currentLink is passed by reference
  /// across rows so a hyperlink that spans several lines is opened and closed only once.
  /// </summary>
  protected void DrawRow(
    System.Drawing.Graphics graphics,
    int lineIndex,
    double x,
    double y,
    C1.FenleVel.RectangleD clip,
    ref C1.FenleVel.C1Hyperlink currentLink)
  {
    ReportRenderer.RowLine line = (ReportRenderer.RowLine) this.Lines[lineIndex];
    double indent = this.GetLineIndent(lineIndex);
    double offset;
    // Center and Justify fall to the indent because those lines were already stretched to the full
    // width.
    switch (this.HorizontalAnchor)
    {
      case TextLayoutBase.AnchorMode.Near:
        offset = indent + (this.Value1 - indent - line.h) / 2.0;
        break;
      case TextLayoutBase.AnchorMode.Far:
        offset = this.Value1 - line.h;
        break;
      default:
        offset = indent;
        break;
    }
    using (System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix())
    {
      matrix.RotateAt(-(float) this.RotationDegrees, new PointF((float) (x + line.l), (float) (y + line.k)));
      if (!clip.IsEmpty)
      {
        // Unrotated lines are tested as a rectangle through its a method; rotated lines are turned
        // into a polygon and tested for visibility against the clip.
        if (TextLayoutBase.FloatComparer.EQ(this.RotationDegrees, 0.0))
        {
          C1.FenleVel.RectangleD lineRect = new C1.FenleVel.RectangleD(x + offset, y + line.k - line.g / 2.0, (double) line.h, line.g);
          if (!lineRect.a(ReportRenderer.Tolerance, clip))
            return;
        }
        else
        {
          PointF[] points = new PointF[4];
          points[0].X = (float) (x + offset + line.l - this.Value1 / 2.0);
          points[0].Y = (float) (y + line.k - line.g / 2.0);
          points[1].X = points[0].X + (float) line.h;
          points[1].Y = points[0].Y;
          points[2].X = points[1].X;
          points[2].Y = points[1].Y + (float) line.g;
          points[3].X = points[0].X;
          points[3].Y = points[2].Y;
          matrix.TransformPoints(points);
          using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath(points, TextLayoutBase.PathPointTypes))
          {
            using (Region region = new Region(path))
            {
              if (!region.IsVisible(clip.ToRectangleF()))
                return;
            }
          }
        }
      }
      // Under IsStyleOverride the rotation is reduced by 270 degrees before any cell is drawn.
      if (this.IsStyleOverride)
      {
        matrix.Reset();
        matrix.RotateAt(-((float) this.RotationDegrees - 270f), new PointF((float) (x + line.l), (float) (y + line.k)));
      }
      // The previous transform is kept so the finally block can restore it.
      System.Drawing.Drawing2D.Matrix transform = graphics.Transform;
      graphics.Transform = matrix;
      int index;
      int step;
      if (this.IsVerticalText)
      {
        index = line.Count - 1;
        step = -1;
      }
      else
      {
        index = 0;
        step = 1;
      }
      try
      {
        for (; index >= 0 && index < line.Count; index += step)
        {
          RenderItemBase<double>.ItemRenderer cell = (RenderItemBase<double>.ItemRenderer) line[index];
          if (cell.SegmentLength != 0)
          {
            double cellWidth = this.GetCellSize((TextLayoutBase.LineSegment) cell);
            Color foreColor = Color.Empty;
            Color backColor = Color.Empty;
            bool underline = false;
            // Hyperlink attributes give the cell's fore and back colors and underline; the fore
            // color falls back to the run style's color when the link gives none.
            if (cell.Run.Hyperlink != (C1.FenleVel.C1Hyperlink) null && TextLayoutBase.ResolveHyperlinkAttrs((TextLayoutBase) this, cell.Run) is C1.FenleVel.C1HyperlinkTextAttrs linkAttrs)
            {
              foreColor = C1.FenleVel.Utils.FromWpfColor(linkAttrs.ForeColor);
              backColor = C1.FenleVel.Utils.FromWpfColor(linkAttrs.BackColor);
              underline = linkAttrs.Underline;
            }
            if (C1.FenleVel.Utils.IsColorEmpty(foreColor))
              foreColor = C1.FenleVel.Utils.FromWpfColor(cell.Run.RunStyle.ag(((TextLayoutBase) this).ScriptContext));
            // Only while drawing: a change of link ends the previous link's marker and starts the
            // new one.
            if (this.IsDrawing && (object) cell.Run.Hyperlink != (object) currentLink)
            {
              if (currentLink != (C1.FenleVel.C1Hyperlink) null)
                GdiHyperlinkWriter.WriteEndMarker(graphics);
              if (cell.Run.Hyperlink != (C1.FenleVel.C1Hyperlink) null)
                GdiHyperlinkWriter.DrawHyperlinkToHdc(graphics, cell.Run.Hyperlink, cell.Run.LinkTarget, Rectangle.Empty);
              currentLink = cell.Run.Hyperlink;
            }
            C1.FenleVel.RectangleD cellRect = this.GetCellBounds(line, cell, offset, cellWidth, cell.Width);
            cellRect.Offset(x, y);
            // A link back color fills the cell; otherwise runs with a non-default style go to
            // GraphicsUtils.m with the cell box.
            if (!C1.FenleVel.Utils.IsColorEmpty(backColor))
            {
              using (SolidBrush solidBrush = new SolidBrush(backColor))
                graphics.FillRectangle((Brush) solidBrush, (float) cellRect.X, (float) cellRect.Y, (float) cellRect.Width, (float) cellRect.Height);
            }
            else if ((object) cell.Run.RunStyle != (object) ((TextLayoutBase) this).DefaultStyle)
              C1.FenleVel.GraphicsUtils.m(graphics, cell.Run.RunStyle, ((TextLayoutBase) this).ScriptContext, (float) cellRect.X, (float) cellRect.Y, (float) cellRect.Width, (float) cellRect.Height);
            if (cell is ReportRenderer.TextCell)
              ((ReportRenderer.TextCell) cell).DrawTextCell(this, line, graphics, cellRect, foreColor, underline);
            else
              ((ReportRenderer.GraphicCell) cell).DrawGraphic(this, line, graphics, cellRect);
            // Cells are drawn edge to edge, each starting where the previous one ended.
            offset += cellWidth;
          }
        }
      }
      finally
      {
        graphics.Transform = transform;
        transform.Dispose();
      }
    }
  }

  /// <summary>
  /// Converts the pixel clip and origin to document units, rounding the origin, and draws every
  /// line. The state scope puts the graphics in document units so the coordinates match; a link
  /// still open after the last line is closed.
  /// </summary>
  protected override void DrawLines(System.Drawing.Graphics graphics, int x, int y, System.Drawing.Rectangle clip)
  {
    C1.FenleVel.RectangleD docClip = C1.FenleVel.Utils.aq((C1.FenleVel.RectangleD) clip, C1.FenleVel.UnitTypeEnum.Pixel, C1.FenleVel.UnitTypeEnum.Document, graphics.DpiX, graphics.DpiY, 0.0f, 0.0f);
    double docX = C1.FenleVel.Utils.Round(C1.FenleVel.Utils.ConvertUnits((double) x, C1.FenleVel.UnitTypeEnum.Pixel, C1.FenleVel.UnitTypeEnum.Document, graphics.DpiX, 0.0f));
    double docY = C1.FenleVel.Utils.Round(C1.FenleVel.Utils.ConvertUnits((double) y, C1.FenleVel.UnitTypeEnum.Pixel, C1.FenleVel.UnitTypeEnum.Document, graphics.DpiY, 0.0f));
    using (ReportRenderer.GraphicsStateScope scope = new ReportRenderer.GraphicsStateScope(graphics))
    {
      C1.FenleVel.C1Hyperlink currentLink = (C1.FenleVel.C1Hyperlink) null;
      for (int index = 0; index < this.Lines.Count; ++index)
        this.DrawRow(graphics, index, docX, docY, docClip, ref currentLink);
      if (!this.IsDrawing || !(currentLink != (C1.FenleVel.C1Hyperlink) null))
        return;
      GdiHyperlinkWriter.WriteEndMarker(graphics);
    }
  }

  protected override void DrawLines(
    C1.FenleVel.GraphicsUtils.GdiDc dc,
    int x,
    int y,
    System.Drawing.Rectangle clip)
  {
  }

  /// <summary>
  /// The width a segment takes on its line: the laid-out CellWidth for text, the picture width
  /// otherwise.
  /// </summary>
  protected double GetCellSize(TextLayoutBase.LineSegment segment)
  {
    return segment is ReportRenderer.TextCell textCell ? textCell.CellWidth : ((ReportRenderer.GraphicCell) segment).GraphicWidth;
  }

  /// <summary>
  /// Returns the four corners, in resolved units, of one character box rotated with its line. The
  /// cell's start is the anchor offset plus the sizes of all earlier cells; the character box is
  /// offset within that cell and rotated about the line center. Order is top-left, top-right,
  /// bottom-right, bottom-left.
  /// </summary>
  protected override C1.FenleVel.PointD[] GetSegmentCorners(int runIndex, int lineIndex, int segmentIndex, int charOffset, int charIndex)
  {
    using (ReportRenderer.GraphicsStateScope scope = new ReportRenderer.GraphicsStateScope(this.GraphicsContext))
    {
      ReportRenderer.RowLine line = (ReportRenderer.RowLine) this.Lines[lineIndex];
      RenderItemBase<double>.ItemRenderer cell = (RenderItemBase<double>.ItemRenderer) line[segmentIndex];
      double indent = this.GetLineIndent(lineIndex);
      double offset;
      switch (this.HorizontalAnchor)
      {
        case TextLayoutBase.AnchorMode.Near:
          offset = indent + (this.Value1 - indent - line.h) / 2.0;
          break;
        case TextLayoutBase.AnchorMode.Far:
          offset = this.Value1 - line.h;
          break;
        default:
          offset = indent;
          break;
      }
      for (int index = 0; index < segmentIndex; ++index)
        offset += this.GetCellSize(line[index]);
      C1.FenleVel.RectangleD charBounds = this.GetCharBounds(line, cell, charIndex);
      using (System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix())
      {
        if (this.IsStyleOverride)
        {
          // The vertical format measures along the other axis, so the character box's width and
          // height are swapped.
          matrix.RotateAt(-((float) this.RotationDegrees - 270f), new PointF((float) line.l, (float) line.k));
          double swap = charBounds.Height;
          charBounds.Height = charBounds.Width;
          charBounds.Width = swap;
        }
        else
          matrix.RotateAt(-(float) this.RotationDegrees, new PointF((float) line.l, (float) line.k));
        C1.FenleVel.RectangleD cellRect = this.GetCellBounds(line, cell, offset, charBounds.Width, charBounds.Height);
        cellRect.Offset(charBounds.X, charBounds.Y);
        PointF[] points = new PointF[4];
        points[0].X = (float) cellRect.Left;
        points[0].Y = (float) cellRect.Top;
        points[1].X = (float) cellRect.Right;
        points[1].Y = (float) cellRect.Top;
        points[2].X = (float) cellRect.Right;
        points[2].Y = (float) cellRect.Bottom;
        points[3].X = (float) cellRect.Left;
        points[3].Y = (float) cellRect.Bottom;
        matrix.TransformPoints(points);
        return new C1.FenleVel.PointD[4]
        {
          this.PointFromDocument((C1.FenleVel.PointD) points[0]),
          this.PointFromDocument((C1.FenleVel.PointD) points[1]),
          this.PointFromDocument((C1.FenleVel.PointD) points[2]),
          this.PointFromDocument((C1.FenleVel.PointD) points[3])
        };
      }
    }
  }

  /// <summary>
  /// IsStyleOverride selects the vertical format; callers compare against this property to tell
  /// whether they made a clone that needs disposing.
  /// </summary>
  internal StringFormat ActiveStringFormat => !this.IsStyleOverride ? ReportRenderer.HorizontalFormat : ReportRenderer.VerticalFormat;

  /// <summary>
  /// Delegates to the cell type; text cells return tab-adjusted text and widths, picture cells
  /// their single width.
  /// </summary>
  public override void GetLineText(int lineIndex, int segmentIndex, out string text, out double[] tabWidths)
  {
    using (ReportRenderer.GraphicsStateScope scope = new ReportRenderer.GraphicsStateScope(this.GraphicsContext))
    {
      ReportRenderer.RowLine line = (ReportRenderer.RowLine) this.LineCollection[lineIndex];
      RenderItemBase<double>.ItemRenderer cell = (RenderItemBase<double>.ItemRenderer) line[segmentIndex];
      if (cell is ReportRenderer.TextCell textCell)
        textCell.GetTabAdjustedText(this, line, this.GraphicsContext, out text, out tabWidths);
      else
        ((ReportRenderer.GraphicCell) cell).GetGraphicText(this, line, this.GraphicsContext, out text, out tabWidths);
    }
  }

  /// <summary>
  /// Gives the caret position of a segment as the rotated top-left corner of its cell, with the
  /// cell's width and height in resolved units. The cell's start is found the same way as in
  /// GetSegmentCorners.
  /// </summary>
  public override void GetCaretPoint(int lineIndex, int segmentIndex, out C1.FenleVel.PointD location, out double width, out double height)
  {
    using (ReportRenderer.GraphicsStateScope scope = new ReportRenderer.GraphicsStateScope(this.GraphicsContext))
    {
      ReportRenderer.RowLine line = (ReportRenderer.RowLine) this.LineCollection[lineIndex];
      RenderItemBase<double>.ItemRenderer cell = (RenderItemBase<double>.ItemRenderer) line[segmentIndex];
      double indent = this.GetLineIndent(lineIndex);
      double offset;
      switch (this.HorizontalAnchor)
      {
        case TextLayoutBase.AnchorMode.Near:
          offset = indent + (this.Value1 - indent - line.h) / 2.0;
          break;
        case TextLayoutBase.AnchorMode.Far:
          offset = this.Value1 - line.h;
          break;
        default:
          offset = indent;
          break;
      }
      for (int index = 0; index < segmentIndex; ++index)
        offset += this.GetCellSize(line[index]);
      using (System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix())
      {
        double cellWidth;
        double cellHeight;
        if (this.IsStyleOverride)
        {
          matrix.RotateAt(-((float) this.RotationDegrees - 270f), new PointF((float) line.l, (float) line.k));
          cellWidth = cell.Width;
          cellHeight = this.GetCellSize((TextLayoutBase.LineSegment) cell);
        }
        else
        {
          matrix.RotateAt(-(float) this.RotationDegrees, new PointF((float) line.l, (float) line.k));
          cellWidth = this.GetCellSize((TextLayoutBase.LineSegment) cell);
          cellHeight = cell.Width;
        }
        C1.FenleVel.RectangleD rectangleD = this.GetCellBounds(line, cell, offset, cellWidth, cellHeight);
        PointF[] points = new PointF[1]
        {
          new PointF()
        };
        points[0].X = (float) rectangleD.X;
        points[0].Y = (float) rectangleD.Y;
        matrix.TransformPoints(points);
        location = this.PointFromDocument((C1.FenleVel.PointD) points[0]);
        width = this.FromDocument(cellWidth);
        height = this.FromDocument(cellHeight);
      }
    }
  }

  /// <summary>
  /// Draws a single segment on its own at pixel position (x, y), rotated about its own center. The
  /// rotated cell's bounding box is found first; the rotation is then undone and redone about the
  /// center of that box, so the rotated cell lies within the box that starts at left and top. Text
  /// is drawn in the run style's color without underline.
  /// </summary>
  public override void PaintSegment(System.Drawing.Graphics graphics, double x, double y, int lineIndex, int segmentIndex)
  {
    ReportRenderer.RowLine line = (ReportRenderer.RowLine) this.Lines[lineIndex];
    RenderItemBase<double>.ItemRenderer cell = (RenderItemBase<double>.ItemRenderer) line[segmentIndex];
    // Empty segments draw nothing.
    if (cell.SegmentLength <= 0)
      return;
    double left = C1.FenleVel.Utils.Round(C1.FenleVel.Utils.ConvertUnits(x, C1.FenleVel.UnitTypeEnum.Pixel, C1.FenleVel.UnitTypeEnum.Document, graphics.DpiX, 0.0f));
    double top = C1.FenleVel.Utils.Round(C1.FenleVel.Utils.ConvertUnits(y, C1.FenleVel.UnitTypeEnum.Pixel, C1.FenleVel.UnitTypeEnum.Document, graphics.DpiY, 0.0f));
    using (ReportRenderer.GraphicsStateScope scope = new ReportRenderer.GraphicsStateScope(graphics))
    {
      using (System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix())
      {
        double cellWidth = this.GetCellSize((TextLayoutBase.LineSegment) cell);
        matrix.RotateAt(-(float) this.RotationDegrees, new PointF((float) (left + cellWidth / 2.0), (float) (top + (double) cell.Width / 2.0)));
        PointF[] points = new PointF[4]
        {
          new PointF((float) left, (float) top),
          new PointF((float) (left + cellWidth), (float) top),
          new PointF((float) (left + cellWidth), (float) (top + (double) cell.Width)),
          new PointF((float) left, (float) (top + (double) cell.Width))
        };
        matrix.TransformPoints(points);
        float minX = float.MaxValue;
        float minY = float.MaxValue;
        float maxX = float.MinValue;
        float maxY = float.MinValue;
        for (int index = 0; index < points.Length; ++index)
        {
          minX = Math.Min(minX, points[index].X);
          minY = Math.Min(minY, points[index].Y);
          maxX = Math.Max(maxX, points[index].X);
          maxY = Math.Max(maxY, points[index].Y);
        }
        // The bounding box of the rotated cell corners.
        RectangleF rectangleF = new RectangleF(minX, minY, maxX - minX, maxY - minY);
        matrix.RotateAt((float) this.RotationDegrees, new PointF((float) (left + cellWidth / 2.0), (float) (top + (double) cell.Width / 2.0)));
        matrix.RotateAt(-(float) this.RotationDegrees, new PointF((float) (left + (double) rectangleF.Width / 2.0), (float) (top + (double) rectangleF.Height / 2.0)));
        System.Drawing.Drawing2D.Matrix transform = graphics.Transform;
        graphics.Transform = matrix;
        try
        {
          C1.FenleVel.RectangleD cellRect = new C1.FenleVel.RectangleD(left + (double) rectangleF.Width / 2.0 - cellWidth / 2.0, top + (double) rectangleF.Height / 2.0 - (double) cell.Width / 2.0, cellWidth, (double) cell.Width);
          if (cell is ReportRenderer.TextCell)
            ((ReportRenderer.TextCell) cell).DrawTextCell(this, line, graphics, cellRect, C1.FenleVel.Utils.FromWpfColor(cell.Run.RunStyle.ag(((TextLayoutBase) this).ScriptContext)), false);
          else
            ((ReportRenderer.GraphicCell) cell).DrawGraphic(this, line, graphics, cellRect);
        }
        finally
        {
          graphics.Transform = transform;
          transform.Dispose();
        }
      }
    }
  }

  /// <summary>
  /// Returns a line's rotated corner points in resolved units. The line box is shifted so X is
  /// relative to the line center and its vertical span runs from g / 2 down to -g / 2, which is the
  /// upward Y convention GetRotatedCorners expects.
  /// </summary>
  public override void GetSegmentQuad(
    int lineIndex,
    out C1.FenleVel.PointD topLeft,
    out C1.FenleVel.PointD topRight,
    out C1.FenleVel.PointD bottomRight,
    out C1.FenleVel.PointD bottomLeft)
  {
    ReportRenderer.RowLine line = (ReportRenderer.RowLine) this.Lines[lineIndex];
    C1.FenleVel.RectangleD rectangleD = this.GetLineBounds(lineIndex);
    rectangleD.Offset(-this.Value1 / 2.0, -line.k + (double) line.g);
    this.GetRotatedCorners(line.l, line.k, 0.0, 0.0, rectangleD.Left, rectangleD.Top, (double) rectangleD.Width, (double) rectangleD.Height, out topLeft, out topRight, out bottomRight, out bottomLeft);
    topLeft = this.PointFromDocument(topLeft);
    topRight = this.PointFromDocument(topRight);
    bottomRight = this.PointFromDocument(bottomRight);
    bottomLeft = this.PointFromDocument(bottomLeft);
  }

  /// <summary>
  /// Reports the cell's ScriptHeight in resolved units.
  /// </summary>
  public override double GetSegmentOffset(TextLayoutBase.LineSegment segment)
  {
    RenderItemBase<double>.ItemRenderer cell = segment as RenderItemBase<double>.ItemRenderer;
    return this.FromDocument(cell.ScriptHeight);
  }

  /// <summary>
  /// Reports Value4, the tallest line height, in resolved units.
  /// </summary>
  public override double GetMaxWidth() => this.FromDocument(this.Value4);

  /// <summary>
  /// Saves a Graphics object's PageUnit and TextRenderingHint, switches to document units and
  /// anti-aliased text, and restores both on Dispose. Dispose clears the reference, so a second
  /// Dispose does nothing.
  /// </summary>
  private struct GraphicsStateScope : IDisposable
  {
    public Graphics graphics;
    public GraphicsUnit pageUnit;
    public TextRenderingHint textRenderingHint;

    public GraphicsStateScope(Graphics graphics)
    {
      this.graphics = graphics;
      this.pageUnit = graphics.PageUnit;
      this.textRenderingHint = graphics.TextRenderingHint;
      this.graphics.PageUnit = GraphicsUnit.Document;
      this.graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
    }

    void IDisposable.Dispose()
    {
      if (this.graphics == null)
        return;
      this.graphics.PageUnit = this.pageUnit;
      this.graphics.TextRenderingHint = this.textRenderingHint;
      this.graphics = (Graphics) null;
    }
  }

  /// <summary>
  /// A text run that holds the font it is measured and drawn with, and a smaller script font for
  /// subscript and superscript. ownsFont records whether this object must dispose the main font;
  /// the script font is always created here.
  /// </summary>
  public class FontCell : RenderItemBase<double>.StyledItem
  {
    private Font font;
    private bool ownsFont;
    private Font scriptFont;

    public FontCell(
      ReportRenderer layout,
      C1.FenleVel.Style style,
      int start,
      int length,
      string fontName,
      int charSet,
      C1.FenleVel.C1Hyperlink hyperlink,
      C1.FenleVel.C1LinkTarget linkTarget)
      : base(layout, style, start, length, hyperlink, linkTarget)
    {
      bool isNewFont;
      Font styleFont = style.at(((TextLayoutBase) layout).ScriptContext, out isNewFont);
      // Without a font name the style's font is used directly and owned only when the style
      // created it new.
      if (string.IsNullOrEmpty(fontName))
      {
        this.font = styleFont;
        this.ownsFont = isNewFont;
      }
      else
      {
        // A named font copies the style font's size, style, unit and vertical flag; the style font
        // was only needed for those values, so it is disposed when it was created new. A charSet
        // of int.MinValue is replaced by 1.
        this.font = new Font(fontName, styleFont.Size, styleFont.Style, styleFont.Unit, charSet == int.MinValue ? (byte) 1 : (byte) charSet, styleFont.GdiVerticalFont);
        if (isNewFont)
          styleFont.Dispose();
        this.ownsFont = true;
      }
      // Sub- and superscript use the same font at size / 1.5, so a 12-point run uses 8 points.
      switch (this.Position)
      {
        case C1.FenleVel.TextPositionEnum.Subscript:
          this.scriptFont = new Font(this.font.FontFamily, this.font.Size / 1.5f, this.font.Style, this.font.Unit, this.font.GdiCharSet, this.font.GdiVerticalFont);
          break;
        case C1.FenleVel.TextPositionEnum.Superscript:
          this.scriptFont = new Font(this.font.FontFamily, this.font.Size / 1.5f, this.font.Style, this.font.Unit, this.font.GdiCharSet, this.font.GdiVerticalFont);
          break;
      }
    }

    /// <summary>
    /// Measures the run's vertical metrics with GDI text metrics on the graphics' device context.
    /// Advance is the font height plus 1; c is the script font height or Advance. The ascent share
    /// of Advance goes to BaseFont: Advance 17 with ascent 12 and height 16 gives 12.75.
    /// </summary>
    private void MeasureMetrics(Graphics graphics)
    {
      base.Advance = (double) this.font.GetHeight(graphics) + 1.0;
      base.c = this.scriptFont == null ? base.Advance : (double) this.scriptFont.GetHeight(graphics);
      C1.Util.Win.Win32.LOGFONT logFont = new C1.Util.Win.Win32.LOGFONT();
      C1.Util.Win.Win32.TEXTMETRIC metrics = new C1.Util.Win.Win32.TEXTMETRIC();
      C1.FenleVel.GraphicsUtils.w(this.font, logFont);
      C1.Util.Win.Win32.LOGFONT scriptLogFont = new C1.Util.Win.Win32.LOGFONT();
      if (this.Position != C1.FenleVel.TextPositionEnum.Normal)
        C1.FenleVel.GraphicsUtils.w(this.scriptFont, scriptLogFont);
      // The device context must be released in the finally block before the Graphics object can be
      // used again.
      IntPtr hdc = graphics.GetHdc();
      try
      {
        // Each created GDI font is selected only long enough to read its metrics, then the old
        // font is put back and the new one deleted.
        IntPtr hFont = C1.Util.Win.Win32.CreateFontIndirect(logFont);
        IntPtr oldFont = C1.Util.Win.Win32.SelectObject(hdc, hFont);
        C1.Util.Win.Win32.GetTextMetrics(hdc, ref metrics);
        C1.Util.Win.Win32.SelectObject(hdc, oldFont);
        C1.Util.Win.Win32.DeleteObject(hFont);
        base.BaseFont = base.Advance * (double) metrics.tmAscent / (double) metrics.tmHeight;
        if (this.Position != C1.FenleVel.TextPositionEnum.Normal)
        {
          // When this flag bit is set, the outline metrics give the line gap that sets the
          // superscript shift in Length; otherwise the shift is 0.
          if (((int) metrics.tmPitchAndFamily & 4) != 0)
          {
            C1.Util.Win.Win32.OUTLINETEXTMETRIC outlineMetrics = new C1.Util.Win.Win32.OUTLINETEXTMETRIC();
            C1.Util.Win.Win32.GetOutlineTextMetrics(hdc, ref outlineMetrics);
            base.Length = base.Advance * (double) outlineMetrics.otmLineGap / (double) metrics.tmHeight;
          }
          else
            base.Length = 0.0;
          IntPtr hScriptFont = C1.Util.Win.Win32.CreateFontIndirect(scriptLogFont);
          IntPtr oldScriptFont = C1.Util.Win.Win32.SelectObject(hdc, hScriptFont);
          C1.Util.Win.Win32.GetTextMetrics(hdc, ref metrics);
          C1.Util.Win.Win32.SelectObject(hdc, oldScriptFont);
          C1.Util.Win.Win32.DeleteObject(hScriptFont);
          // The script font's ascent share of c.
          base.RunStyle = base.c * (double) metrics.tmAscent / (double) metrics.tmHeight;
        }
        else
        {
          base.RunStyle = base.BaseFont;
          base.Length = 0.0;
        }
      }
      finally
      {
        graphics.ReleaseHdc(hdc);
      }
    }

    /// <summary>
    /// Disposes the main font only when owned; the script font is always disposed.
    /// </summary>
    public override void Dispose()
    {
      base.Dispose();
      if (this.font != null && this.ownsFont)
      {
        this.font.Dispose();
        this.font = (Font) null;
      }
      if (this.scriptFont == null)
        return;
      this.scriptFont.Dispose();
      this.scriptFont = (Font) null;
    }

    /// <summary>
    /// Metrics need a graphics object, so they are measured at attach time; ApplyLayout attaches
    /// every run before it measures lines.
    /// </summary>
    public override void Attach(TextLayoutBase layout)
    {
      base.Attach(layout);
      this.MeasureMetrics(layout.CreationGraphics);
    }

    public override C1.FenleVel.Style.yu OpenStyleScope() => new C1.FenleVel.Style.yu(this.font, false);

    public Font BaseFont => this.font;

    public Font RunStyle => this.scriptFont;

    /// <summary>
    /// The font used to measure and draw the run's text: the script font when there is one,
    /// otherwise the main font.
    /// </summary>
    public Font Length => this.scriptFont != null ? this.scriptFont : this.font;

    public override string FontFamilyName => this.font.Name;

    public override System.Drawing.FontStyle EmphasisStyle => this.font.Style;
  }

  /// <summary>
  /// A picture run whose size comes from its embedded content.
  /// </summary>
  public class PictureCell : RenderItemBase<double>.SecondaryItem
  {
    public PictureCell(ReportRenderer layout, C1.FenleVel.Style style, EmbeddedObject content, int start, C1.FenleVel.C1Hyperlink hyperlink, C1.FenleVel.C1LinkTarget linkTarget)
      : base(layout, style, content, start, hyperlink, linkTarget)
    {
    }

    /// <summary>
    /// Stores the width and height of the size returned by ContentObject.ex() when the run is
    /// attached.
    /// </summary>
    public override void Attach(TextLayoutBase layout)
    {
      base.Attach(layout);
      C1.FenleVel.SizeD size = ((TextLayoutBase.ObjectRun) this).ContentObject.ex();
      this.imageWidth = (double) size.Width;
      this.ContentObject = (double) size.Height;
    }
  }

  /// <summary>
  /// A laid-out line; its segments are TextCell for font runs and GraphicCell for everything else.
  /// </summary>
  public class RowLine : RenderItemBase<double>.ItemMetrics
  {
    public RowLine(int start, int length, int fullLength, int trimmedLength, bool hasLineBreak)
      : base(start, length, fullLength, trimmedLength, hasLineBreak)
    {
    }

    protected override TextLayoutBase.LineSegment CreateSegment(TextLayoutBase.TextRun run, int offset, int length)
    {
      return run is ReportRenderer.FontCell ? (TextLayoutBase.LineSegment) new ReportRenderer.TextCell(run, offset, length) : (TextLayoutBase.LineSegment) new ReportRenderer.GraphicCell(run, offset);
    }
  }

  /// <summary>
  /// Tab stops for one text cell, kept as three parallel arrays grown by one entry per AddEntry
  /// call: character index, offset from the previous stop, and fill character.
  /// </summary>
  public class TabStopList : ICloneable
  {
    public bool hasFillCharacters;
    public int[] tabIndices;
    public float[] tabOffsets;
    public char[] tabFillChars;

    /// <summary>
    /// Callers pass offsets measured from the cell start, and each stored offset is made relative
    /// to the previous stop, as StringFormat.SetTabStops expects: adding 100 and then 250 stores
    /// 100 and 150.
    /// </summary>
    public void AddEntry(int charIndex, double offset, char fillChar)
    {
      Array.Resize<int>(ref this.tabIndices, this.tabIndices == null ? 1 : this.tabIndices.Length + 1);
      Array.Resize<float>(ref this.tabOffsets, this.tabOffsets == null ? 1 : this.tabOffsets.Length + 1);
      Array.Resize<char>(ref this.tabFillChars, this.tabFillChars == null ? 1 : this.tabFillChars.Length + 1);
      for (int index = 0; index < this.tabOffsets.Length - 1; ++index)
        offset -= (double) this.tabOffsets[index];
      this.tabIndices[this.tabIndices.Length - 1] = charIndex;
      this.tabOffsets[this.tabOffsets.Length - 1] = (float) offset;
      this.tabFillChars[this.tabFillChars.Length - 1] = fillChar;
      // Once any non-blank fill character is added, hasFillCharacters stays true.
      this.hasFillCharacters = this.hasFillCharacters || !TextLayoutBase.IsBlankChar(fillChar);
    }

    /// <summary>
    /// Copies each array so the clone and the original can grow apart.
    /// </summary>
    public ReportRenderer.TabStopList CloneList()
    {
      return new ReportRenderer.TabStopList()
      {
        hasFillCharacters = this.hasFillCharacters,
        tabIndices = this.tabIndices == null ? (int[]) null : (int[]) this.tabIndices.Clone(),
        tabOffsets = this.tabOffsets == null ? (float[]) null : (float[]) this.tabOffsets.Clone(),
        tabFillChars = this.tabFillChars == null ? (char[]) null : (char[]) this.tabFillChars.Clone()
      };
    }

    object ICloneable.Clone() => this.CloneList();
  }

  /// <summary>
  /// A text segment of a line, with its laid-out width (which may include tab gaps and widened
  /// spaces) and its own tab stops.
  /// </summary>
  public class TextCell : RenderItemBase<double>.StyledItemRenderer
  {
    private double cellWidth;
    private ReportRenderer.TabStopList tabStops;

    public TextCell(TextLayoutBase.TextRun run, int offset, int length)
      : base(run, offset, length)
    {
    }

    /// <summary>
    /// The list is created on the first stop, so a cell without tabs keeps a null list.
    /// </summary>
    public void AddTabStop(int charIndex, double offset, char fillChar)
    {
      if (this.tabStops == null)
        this.tabStops = new ReportRenderer.TabStopList();
      this.tabStops.AddEntry(charIndex, (float) offset, fillChar);
    }

    public override void ResetLayout(RenderItemBase<double>.ItemMetrics line, RenderItemBase<double> layout)
    {
    }

    /// <summary>
    /// Sets the cell's vertical offset c within its line and widens the line's top and bottom to
    /// cover it. Subscript cells sit on the bottom of the line, superscript cells are raised by the
    /// run's Length, and normal cells are moved so their cm lines up with the line's largest cm.
    /// </summary>
    public override void ComputeVerticalExtent(RenderItemBase<double>.ItemMetrics line, ref double top, ref double bottom)
    {
      switch (((TextLayoutBase.StyledTextRun) this.Item).Position)
      {
        case C1.FenleVel.TextPositionEnum.Subscript:
          this.c = line.g - this.Width;
          break;
        case C1.FenleVel.TextPositionEnum.Superscript:
          this.c = -((RenderItemBase<double>.StyledItem) this.Item).Length;
          break;
        case C1.FenleVel.TextPositionEnum.Normal:
          this.c = line.i - this.cm;
          break;
      }
      if (ReportRenderer.Tolerance.L(this.c, top))
        top = this.c;
      if (!ReportRenderer.Tolerance.G(this.c + this.Width, bottom))
        return;
      bottom = this.c + this.Width;
    }

    /// <summary>
    /// Measures the first length characters of this cell with the spaces in the replace range
    /// turned into tabs, using this cell's tab stops. A cloned format is disposed afterwards; the
    /// shared one never is.
    /// </summary>
    public double MeasureWithTabs(ReportRenderer layout, ReportRenderer.RowLine line, int length, int replaceStart, int replaceCount)
    {
      StringBuilder stringBuilder = new StringBuilder(layout.GetSubstring(line.StartIndex + this.Offset, length));
      stringBuilder.Replace(' ', '\t', replaceStart, replaceCount);
      StringFormat stringFormat = layout.ActiveStringFormat;
      if (this.tabStops != null)
      {
        stringFormat = (StringFormat) layout.ActiveStringFormat.Clone();
        stringFormat.SetTabStops(0.0f, this.tabStops.tabOffsets);
      }
      try
      {
        return (double) layout.MeasureText(layout.GraphicsContext, stringBuilder.ToString(), this.Item.Length, stringFormat);
      }
      finally
      {
        if (stringFormat != layout.ActiveStringFormat)
          stringFormat.Dispose();
      }
    }

    /// <summary>
    /// Gets one character's box by measuring its character range in the cell's text with the cell's
    /// tab stops. When not exactly one region comes back the result is empty.
    /// </summary>
    public C1.FenleVel.RectangleD MeasureCharacter(ReportRenderer layout, ReportRenderer.RowLine line, int charIndex)
    {
      using (StringFormat stringFormat = (StringFormat) layout.ActiveStringFormat.Clone())
      {
        if (this.tabStops != null && this.tabStops.tabOffsets.Length != 0)
          stringFormat.SetTabStops(0.0f, this.tabStops.tabOffsets);
        stringFormat.SetMeasurableCharacterRanges(new CharacterRange[1]
        {
          new CharacterRange(charIndex, 1)
        });
        string text = layout.GetSubstring(line.StartIndex + this.Offset, this.SegmentLength);
        Region[] regions = layout.GraphicsContext.MeasureCharacterRanges(text, this.Item.Length, new RectangleF(0.0f, 0.0f, float.MaxValue, float.MaxValue), stringFormat);
        try
        {
          return regions != null && regions.Length == 1 ? (C1.FenleVel.RectangleD) regions[0].GetBounds(layout.GraphicsContext) : C1.FenleVel.RectangleD.Empty;
        }
        finally
        {
          for (int index = 0; index < regions.Length; ++index)
            regions[index].Dispose();
        }
      }
    }

    /// <summary>
    /// Returns the cell's text with tab positions restored as tab characters, plus a per-character
    /// width array that is NaN everywhere except at each tab, where it holds the tab's width in
    /// font units. Without tab stops the widths are null. Fill characters are inserted before each
    /// tab for as long as the text still measures the same as the cell width, and each inserted
    /// character also gets a NaN width.
    /// </summary>
    public void GetTabAdjustedText(ReportRenderer layout, ReportRenderer.RowLine line, Graphics graphics, out string text, out double[] tabWidths)
    {
      text = layout.GetSubstring(this.Offset + line.StartIndex, this.SegmentLength);
      if (this.tabStops == null || this.tabStops.tabOffsets.Length == 0)
      {
        tabWidths = (double[]) null;
      }
      else
      {
        Font font = this.Item.Length;
        StringFormat tabFormat = layout.ActiveStringFormat;
        if (this.tabStops != null && this.tabStops.tabOffsets.Length != 0)
        {
          tabFormat = (StringFormat) layout.ActiveStringFormat.Clone();
          tabFormat.SetTabStops(0.0f, this.tabStops.tabOffsets);
        }
        try
        {
          StringBuilder stringBuilder = new StringBuilder(layout.GetSubstring(this.Offset + line.StartIndex, this.SegmentLength));
          for (int index = 0; index < this.tabStops.tabIndices.Length; ++index)
          {
            // Only spaces are turned back into tabs, because justification records stops on space
            // characters.
            if (stringBuilder[this.tabStops.tabIndices[index]] == ' ')
              stringBuilder[this.tabStops.tabIndices[index]] = '\t';
          }
          text = stringBuilder.ToString();
          List<double> widths = new List<double>(text.Length);
          for (int index = 0; index < text.Length; ++index)
            widths.Add(double.NaN);
          int inserted = 0;
          int chunkStart = 0;
          for (int entry = 0; entry < this.tabStops.tabFillChars.Length; ++entry)
          {
            char fillChar = this.tabStops.tabFillChars[entry];
            int tabIndex = this.tabStops.tabIndices[entry];
            float measured;
            if (!TextLayoutBase.IsBlankChar(fillChar))
            {
              // Stops at the first insertion that changes the measured width; that attempt is
              // thrown away.
              while (true)
              {
                string filled = text.Insert(tabIndex + inserted, new string(fillChar, 1));
                measured = layout.MeasureText(graphics, filled, font, tabFormat);
                if (!ReportRenderer.Tolerance.EQ((double) measured, this.cellWidth))
                  break;
                text = filled;
                widths.Insert(tabIndex + inserted, double.NaN);
                ++inserted;
              }
            }
            string chunk = text.Substring(chunkStart, tabIndex + inserted - chunkStart);
            measured = layout.MeasureText(graphics, chunk, font, layout.ActiveStringFormat);
            // The tab's width is its stop offset minus the text since the previous tab measured
            // without tab stops, converted with ToFontUnits.
            widths[tabIndex + inserted] = layout.ToFontUnits((double) (this.tabStops.tabOffsets[entry] - measured), font.SizeInPoints);
            chunkStart = tabIndex + inserted;
          }
          tabWidths = widths.ToArray();
        }
        finally
        {
          if (tabFormat != layout.ActiveStringFormat)
            tabFormat.Dispose();
        }
      }
    }

    /// <summary>
    /// Draws the cell's text in bounds with the given color, using an underlined copy of the font
    /// when asked and a cloned format when tab stops or vertical text change it. Vertical text is
    /// drawn right to left from bounds.X plus its measured width. Copies made here are disposed on
    /// both the normal and the exception path.
    /// </summary>
    public void DrawTextCell(
      ReportRenderer layout,
      ReportRenderer.RowLine line,
      Graphics graphics,
      C1.FenleVel.RectangleD bounds,
      Color color,
      bool underline)
    {
      Font drawFont = this.Item.Length;
      if (underline && !drawFont.Underline)
        drawFont = new Font(drawFont, drawFont.Style | FontStyle.Underline);
      StringFormat stringFormat = layout.ActiveStringFormat;
      bool hasTabs = this.tabStops != null && this.tabStops.tabOffsets.Length != 0;
      bool needsCopy = hasTabs || layout.IsVerticalText;
      if (needsCopy)
        stringFormat = (StringFormat) layout.ActiveStringFormat.Clone();
      if (hasTabs)
        stringFormat.SetTabStops(0.0f, this.tabStops.tabOffsets);
      if (layout.IsVerticalText)
        stringFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
      try
      {
        string text;
        if (this.tabStops == null)
        {
          text = layout.GetSubstring(this.Offset + line.StartIndex, this.SegmentLength);
        }
        else
        {
          // Recorded positions that hold spaces are drawn as tabs so the stops set above take
          // effect.
          StringBuilder stringBuilder = new StringBuilder(layout.GetSubstring(this.Offset + line.StartIndex, this.SegmentLength));
          for (int index = 0; index < this.tabStops.tabIndices.Length; ++index)
          {
            if (stringBuilder[this.tabStops.tabIndices[index]] == ' ')
              stringBuilder[this.tabStops.tabIndices[index]] = '\t';
          }
          text = stringBuilder.ToString();
        }
        if (this.tabStops == null || !this.tabStops.hasFillCharacters)
        {
          using (SolidBrush solidBrush = new SolidBrush(color))
          {
            if (layout.IsVerticalText)
            {
              float width = layout.MeasureText(graphics, text, drawFont, stringFormat);
              graphics.DrawString(text, drawFont, (Brush) solidBrush, (float) bounds.X + width, (float) bounds.Y, stringFormat);
            }
            else
              graphics.DrawString(text, drawFont, (Brush) solidBrush, (float) bounds.X, (float) bounds.Y, stringFormat);
          }
        }
        else
        {
          // Fill characters are added before each tab by the same rule as GetTabAdjustedText, so
          // drawn and reported text agree.
          int inserted = 0;
          for (int entry = 0; entry < this.tabStops.tabFillChars.Length; ++entry)
          {
            char fillChar = this.tabStops.tabFillChars[entry];
            int tabIndex = this.tabStops.tabIndices[entry];
            float measured;
            for (; !TextLayoutBase.IsBlankChar(fillChar); ++inserted)
            {
              measured = layout.MeasureText(graphics, text.Insert(tabIndex + inserted, new string(fillChar, 1)), drawFont, stringFormat);
              if (!ReportRenderer.Tolerance.EQ((double) measured, this.cellWidth))
                break;
              text = text.Insert(tabIndex + inserted, new string(fillChar, 1));
            }
          }
          using (SolidBrush solidBrush = new SolidBrush(color))
          {
            if (layout.IsVerticalText)
            {
              float width = layout.MeasureText(graphics, text, drawFont, stringFormat);
              graphics.DrawString(text, drawFont, (Brush) solidBrush, (float) bounds.X + width, (float) bounds.Y, stringFormat);
            }
            else
              graphics.DrawString(text, drawFont, (Brush) solidBrush, (float) bounds.X, (float) bounds.Y, stringFormat);
          }
        }
        if (drawFont != this.Item.Length)
          drawFont.Dispose();
        if (stringFormat == layout.ActiveStringFormat)
          return;
        stringFormat.Dispose();
      }
      catch
      {
        if (drawFont != this.Item.Length)
          drawFont.Dispose();
        if (stringFormat != layout.ActiveStringFormat)
          stringFormat.Dispose();
        throw;
      }
    }

    public ReportRenderer.FontCell Item => (ReportRenderer.FontCell) base.Item;

    public double CellWidth
    {
      get => this.cellWidth;
      set => this.cellWidth = value;
    }

    public override double Width => this.Item.c;

    public override double ScriptHeight => ((RenderItemBase<double>.StyledItem) this.Item).RunStyle;
  }

  /// <summary>
  /// A picture segment of a line; its width is the picture's width.
  /// </summary>
  public class GraphicCell : RenderItemBase<double>.PlainItemRenderer
  {
    public GraphicCell(TextLayoutBase.TextRun run, int offset)
      : base(run, offset)
    {
    }

    public override void ResetLayout(RenderItemBase<double>.ItemMetrics line, RenderItemBase<double> layout)
    {
    }

    /// <summary>
    /// Pictures are aligned like normal text: moved so their cm lines up with the line's largest
    /// cm, spanning cl downward from there.
    /// </summary>
    public override void ComputeVerticalExtent(RenderItemBase<double>.ItemMetrics line, ref double top, ref double bottom)
    {
      this.c = line.i - this.cm;
      if (ReportRenderer.Tolerance.L(this.c, top))
        top = this.c;
      if (!ReportRenderer.Tolerance.G(this.c + this.cl, bottom))
        return;
      bottom = this.c + this.cl;
    }

    /// <summary>
    /// Clips drawing to the cell's bounds, draws the content to the cell's four corners, then
    /// restores the clip it started with.
    /// </summary>
    public void DrawGraphic(ReportRenderer layout, ReportRenderer.RowLine line, Graphics graphics, C1.FenleVel.RectangleD bounds)
    {
      Region clip = graphics.Clip;
      try
      {
        graphics.SetClip(bounds.ToRectangleF(), CombineMode.Intersect);
        ((TextLayoutBase.ObjectRun) this.Item).ContentObject.Draw(graphics, bounds.TopLeft, bounds.TopRight, bounds.BottomRight, bounds.BottomLeft);
      }
      finally
      {
        graphics.Clip = clip;
        clip.Dispose();
      }
    }

    /// <summary>
    /// Returns the segment's text and one width: the picture width in font units, at the point size
    /// of the font the run's style returns.
    /// </summary>
    public void GetGraphicText(ReportRenderer layout, ReportRenderer.RowLine line, Graphics graphics, out string text, out double[] tabWidths)
    {
      text = layout.GetSubstring(line.StartIndex + this.Offset, this.SegmentLength);
      tabWidths = new double[1]
      {
        layout.ToFontUnits(this.Item.imageWidth, this.Item.RunStyle.au(((TextLayoutBase) layout).ScriptContext).c.SizeInPoints)
      };
    }

    public double GraphicWidth => this.Item.imageWidth;
  }
}
