/*
 * Lays out, measures and draws rich text with tab stops, wrapping, justification and rotation
 * through GDI device contexts. LayoutPage holds a device context in currentHdc and lets each item
 * load its font metrics. It then measures every character, splits or wraps the text into TextLine
 * objects, sizes each line with MeasureLines, and places the line centres along the step
 * direction. Drawing and hit-testing calls (DrawLines, RenderText, GetCornerPoints, GetTextInfo,
 * GetPointInfo) run after layout. Each of them calls PrepareLine to remeasure one line at the
 * target dpi, rearrange its tabs and justify it, then hands its runs to TextRun or GraphicRun.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using C1.Util.Win;
using C1.FenleVel;
using static C1.FenleVel.GraphicsUtils;

using Attrs = C1.FenleVel.Style.FontRef;
using ObjectSource = C1.FenleVel.Util.IC1TextInlineObject;

internal class TabbedTextRenderer : LayoutBase<int> {
  /// <summary>
  /// Factor of 1.5; TextRun.GetText divides the point size of subscript and superscript fonts by
  /// the same 1.5 before turning widths into font percentages.
  /// </summary>
  internal const float ScriptSizeFactor = 1.5f;

  /// <summary>
  /// Win32 GDI values: ExtTextOut clipping and right-to-left options, the transparent background
  /// mode for SetBkMode, the null pen style, and the TrueType and pitch bits of
  /// TEXTMETRIC.tmPitchAndFamily.
  /// </summary>
  private const uint EtoClipped = 4;
  private const uint EtoRtlReading = 128;
  private const int BkModeTransparent = 1;
  private const int PenStyleNull = 5;
  private const int TmpfFixedPitch = 1;
  private const int TmpfTrueType = 4;

  /// <summary>
  /// Maps a font face name to a fraction added to the measured cell height in LoadMetrics, e.g. a
  /// 20 px Courier New height becomes 20 + round(20 * 0.155) = 23.
  /// </summary>
  private static Dictionary<string, double> fontHeightCorrections = new Dictionary<string, double>();
  static TabbedTextRenderer() {
    fontHeightCorrections.Add("Courier New", 0.155d);
  }

  /// <summary>
  /// Set in LayoutPage from LineSpacingAmount in pixels; its sign is read by GetLineIndent to
  /// choose between a first-line indent (positive) and a hanging indent of the absolute value
  /// (negative).
  /// </summary>
  private int firstLineIndent;
  /// <summary>
  /// Holds a device context only between GetHdc and ReleaseHdc inside LayoutPage and the query
  /// methods, and is IntPtr.Zero otherwise; LoadMetrics and MeasureItem reach it through the Hdc
  /// property, so they only work while one of those methods is running.
  /// </summary>
  private IntPtr currentHdc;

  /// <summary>
  /// Converts a length measured at CreationDpi to another dpi, e.g. 50 px at 96 dpi drawn at 300
  /// dpi gives round(50 * 300 / 96) = 156.
  /// </summary>
  int ScaleToDpi(int x, float dpi) {
    return Utils.Round(x * dpi / CreationDpi);
  }
  
  /// <summary>
  /// Uses Dpi for both source and target, so pixel conversions here are the same on both axes.
  /// </summary>
  int ToPixels(double x) {
    return Utils.Round(Utils.ConvertUnits(x, ResolvedUnitType, UnitTypeEnum.Pixel, Dpi, Dpi));
  }

  double FromPixels(int x) {
    return Utils.ConvertUnits(x, UnitTypeEnum.Pixel, ResolvedUnitType, Dpi, Dpi);
  }

  /// <summary>
  /// Turns a pixel width measured at CreationDpi into inches, then points (times 72), then a
  /// percentage of the font size: at 96 dpi, 12 px is 0.125 inch or 9 pt, giving 75 for a 12 pt
  /// font.
  /// </summary>
  double ToFontPercent(int x, float size) {
    return Utils.ConvertUnits(x, UnitTypeEnum.Pixel, UnitTypeEnum.Inch, CreationDpi, 0f) * 72d * 100d / size;
  }

  PointD ToDocumentPoint(Point x) {
    return Utils.ConvertPoint((PointD)x, UnitTypeEnum.Pixel, ResolvedUnitType, Dpi, Dpi, Dpi, Dpi);
  }

  /// <summary>
  /// Rotates about the origin by the layout angle with rounding to whole pixels; callers treat Y as
  /// pointing up and flip it afterwards.
  /// </summary>
  Point Rotate(Point p) {
    Point pt = Point.Empty;
    pt.X = Utils.Round(p.X * CosAngle - p.Y * SinAngle);
    pt.Y = Utils.Round(p.X * SinAngle + p.Y * CosAngle);
    return pt;
  }

  /// <summary>
  /// Greedy word wrap over widths measured by MeasureAllChars, limited by az. Within a line x0 is
  /// the start of the current tab segment, x1 the tab stop it aligns to, x2 the segment's right end
  /// and w its text width. Characters are added until x2 passes az or a CR/LF is met. The line is
  /// then cut back with FindWrapIndex, trailing spaces are trimmed, and a TextLine is appended.
  /// </summary>
  void WrapLines(int[] a) {
    int i = 0;
    while (i < a.Length) {
      int si = i;
      TabAlignmentEnum align = TabAlignmentEnum.Left;
      // LineCollection.Count is the index of the line being built, and GetLineIndent reads the
      // previous line's HasLineBreak, so lines must be added strictly in order.
      int defX = GetLineIndent(LineCollection.Count);
      int x0   = defX;
      int x1   = defX;
      int x2   = defX;
      int w = 0;
      int ct = 1;
      while (i < a.Length && PlainText[i] != '\r' && PlainText[i] != '\n') {
        if (PlainText[i] == '\t') {
          int ti;
          // Finds the first tab stop strictly right of the current segment end; the loop body is
          // empty on purpose.
          for (ti = 0; ti < TabStops.Count && GetTabPosition(ti) <= x2; ti++) {
          }
          if (ti < TabStops.Count) {
            // A stop beyond az ends the line at the tab; i has already moved past the tab, so the
            // tab stays on this line.
            if (GetTabPosition(ti) > az) {
              i += 1;
              break;
            }
            // Opens a new segment that starts where the previous one ended and aligns to stop ti;
            // its text width restarts from zero.
            x0 = x2;
            x1 = GetTabPosition(ti);
            align = TabStops[ti].Alignment2;
            x2 = x1;
            w = 0;
            i += 1;
            continue;
          }
        }

        // Wide(DBCS) characters support
        byte charClass;
        // A tab past the last stop falls through to here and is measured like any character with
        // the width MeasureChars gave it. GetCharClass returns in ct how many slots the character
        // at i spans, so a double-byte pair is added and skipped as one unit.
        TextLayoutBase.GetCharClass(PlainText, i, out ct, out charClass);

        for (int j = 0; j < ct; j++) {
          w += a[i + j];
        }

        // Вычисление координаты конца текущего отрезка
        switch (align) {
          case TabAlignmentEnum.Center: {
              if (x1 - w / 2 >= x0) {
                x2 = x1 + w / 2;
              } else {
                x2 = x0 + w;
              }
              break;
            }

          case TabAlignmentEnum.Right: {
              if (x1 - w >= x0) {
                x2 = x1;
              } else {
                x2 = x0 + w;
              }
              break;
            }

          default: {
              x2 = x1 + w;
              break;
            }
        }

        // The break comes before i advances, so the character that overflowed is not part of the
        // line.
        if (x2 > az) {
          break;
        }

        i += ct;
      }

      // lf is true only when the line ends at a hard break, not when it ends because of width.
      bool lf = (i < a.Length && (PlainText[i] == '\r' || PlainText[i] == '\n'));

      if (i < a.Length && PlainText[i] != '\r' && PlainText[i] != '\n') {
        if (i == si) {
          // Не поместилось ни одного символа - выводим хотя бы один
          i += ct;
        } else {
          // FindWrapIndex adjusts i, starting from the first character that did not fit, within
          // the line that began at si.
          FindWrapIndex(si, ref i);
        }
      }

      // ei is the end of the content, i is moved past any line-break characters, and ei2 excludes
      // trailing spaces. For "ab  " followed by a break at index 4, length is 4 and visible length
      // is 2.
      int ei = i;

      TextLayoutBase.SkipLineBreak(PlainText, ref i);

      int ei2 = ei;
      // Убираем завершающие пробелы
      while (ei2 > si && PlainText[ei2 - 1] == ' ') {
        ei2 -= 1;
      }

      LineCollection.Add(new TextLine(si, ei - si, i - si, ei2 - si, lf));
    }
  }

  /// <summary>
  /// Distance to the next line: the line's j height from MeasureLines multiplied by Scale and
  /// rounded.
  /// </summary>
  int GetLineAdvance(TextLine rt) {
    return Utils.Round(rt.j * Scale);
  }

  /// <summary>
  /// A line starts a paragraph when it follows a hard break, or when it is the first line and
  /// KeepMarks is set. Otherwise it is treated as a continuation line. With firstLineIndent = -20,
  /// paragraph starts get 0 and continuation lines get 20; with +20 it is the reverse.
  /// </summary>
  int GetLineIndent(int i) {
    if (i == 0 && KeepMarks || i > 0 && Lines[i - 1].HasLineBreak) {
      if (firstLineIndent >= 0) {
        return firstLineIndent;
      }
      return 0;
    } else {
      if (firstLineIndent >= 0) {
        return 0;
      }
      return Math.Abs(firstLineIndent);
    }
  }

  int GetTabPosition(int i) {
    return ToPixels(TabStops[i].Position2); 
  }

  string GetLineText(TextLine rt) {
    return PlainText.Substring(rt.Start, GetLineExtent(rt));
  }

  /// <summary>
  /// Builds a w by vw box whose top edge is at vl and left edge at l, in local coordinates with Y
  /// pointing up. It rotates the box, flips Y about r_y with r_x added, then offsets by (t_x, t_y).
  /// The result is p1 top-left, p2 top-right, p3 bottom-right and p4 bottom-left of the unrotated
  /// box. At angle 0 with centre (100,50), l=-40, vl=10, w=80 and vw=20, p1=(60,40) and
  /// p3=(140,60).
  /// </summary>
  void GetCorners(int r_x, int r_y, int t_x, int t_y, int l, int vl, int w, int vw, out Point p1, out Point p2, out Point p3, out Point p4) {
    p1 = Point.Empty;
    p2 = Point.Empty;
    p3 = Point.Empty;
    p4 = Point.Empty;
    p1.X = l;
    p1.Y = vl;
    p3.X = l + w;
    p3.Y = vl - vw;
    p2.X = p3.X;
    p2.Y = p1.Y;
    p4.X = p1.X;
    p4.Y = p3.Y;
    p1 = Rotate(p1);
    p1.X += r_x;
    p1.Y = r_y - p1.Y;
    p1.X += t_x;
    p1.Y += t_y;
    p2 = Rotate(p2);
    p2.X += r_x;
    p2.Y = r_y - p2.Y;
    p2.X += t_x;
    p2.Y += t_y;
    p3 = Rotate(p3);
    p3.X += r_x;
    p3.Y = r_y - p3.Y;
    p3.X += t_x;
    p3.Y += t_y;
    p4 = Rotate(p4);
    p4.X += r_x;
    p4.Y = r_y - p4.Y;
    p4.X += t_x;
    p4.Y += t_y;
  }

  /// <summary>
  /// Подготовка данных о позиционировании отрезков строки с табуляторами.
  /// </summary>
  /// <param name="lineY">Индекс строки</param>
  /// <param name="w">Рассчитанные ширины символов</param>
  /// <param name="ii">Индекс в массиве ширин w, с которого начинается строка</param>
  /// <param name="si">Индекс в тексте, с которого начинается строка</param>
  /// <param name="n">Количество символов строки</param>
  /// <param name="calcW"><c>true</c> если нужно собрать заполнители табуляций</param>
  /// <param name="totalW">Возвращает ширину строки</param>
  /// <param name="leaders">Возвращает заполнители табуляций</param>
  void ArrangeTabs(int lineY, int[] w, int ii, int si, int n, bool calcW, out int totalW, out List<TabLeader> leaders) {
    totalW = 0;
    leaders = null;
    // Without tab stops a tab character keeps the width it was measured with.
    if (TabStops.Count <= 0) {
      // Нет табуляторов. Вычисляем размеры получившейся строки и выходим
      for (int i = 0; i < n; i++) {
        totalW += w[i + ii];
      }
      return;
    }

    TabAlignmentEnum align = TabAlignmentEnum.Left;

    int defX = GetLineIndent(lineY);
    int x0 = defX;
    int x1 = defX;
    int x2 = defX; // Начальные точки
    int x3 = 0; // Ширина отрезка

    // Until the first usable tab (wi = -1) the text before it keeps its measured widths and is
    // laid out from the indent.
    int wi = -1; // Индекс символа табуляции текущего отрезка

    for (int i = 0; i < n; i++) {
      if (PlainText[i + si] == '\t') {
        int ti;
        // Unlike WrapLines, x1 here holds the current segment end, so the search is for the first
        // stop right of it.
        for (ti = 0; ti < TabStops.Count && GetTabPosition(ti) <= x1; ti++) {
        }

        if (ti < TabStops.Count) {
          // The previous tab's slot is overwritten with the gap that puts its segment at the right
          // place: segment start 100, right-aligned stop 200 and text width 60 give a tab width of
          // 200 - 100 - 60 = 40.
          if (wi >= 0) {
            w[wi + ii] = x1 - x0 - x3;
          }

          if (calcW) {
            if (leaders == null) {
              leaders = new List<TabLeader>();
            }
            // The leader records the tab's index relative to the line and the stop's fill
            // character; DrawText and GetText look leaders up by that index.
            leaders.Add(new TabLeader(i, TabStops[ti].FillChar2));
          }

          wi = i;
          x0 = x1;
          x2 = GetTabPosition(ti);
          align = TabStops[ti].Alignment2;
          x1 = x2;
          x3 = 0;
          continue;
        }
      }

      x3 += w[i + ii];

      switch (align) {
        case TabAlignmentEnum.Center:  {
          if (x2 - x3 / 2 >= x0) {
            x1 = x2 + x3 / 2;
          } else {
            x1 = x0 + x3;
          }
          break;
        }
        case TabAlignmentEnum.Right:  {
          if (x2 - x3 >= x0) {
            x1 = x2;
          } else {
            x1 = x0 + x3;
          }
          break;
        }
        default:  {
          x1 = x2 + x3;
          break;
        }
      }
    }

    // The total excludes the indent: with indent 20 and an end at 220, totalW is 200.
    totalW = x1 - defX;

    // The last tab has no following tab to set its width, so it is set here from the final
    // segment.
    if (wi >= 0) {
      w[wi + ii] = x1 - x0 - x3;
    }
  }

  /// <summary>
  /// For each line this takes the largest uwg and dye of its runs into g and i, and the
  /// tab-arranged width into h. It lets runs choose vertical offsets, grows g to their full span,
  /// and derives j, the line's extent along the step direction. Across lines it accumulates ba
  /// (widest line plus indent), bb (widest line), bc (tallest g) and bd (total advance).
  /// </summary>
  void MeasureLines(int[] w) {
    DistributeLineContent();
    ba = 0;
    bb = 0;
    bc = 0;
    bd = 0;
    for (int i = 0; i < Lines.Count; i++) {
      TextLine rt = (TextLine)Lines[i];
      rt.h = 0;
      rt.g = 0;
      rt.i = 0;
      for (int j = 0; j < rt.Count; j++) {
        LayoutBase<int>.d r = (LayoutBase<int>.d)rt[j];
        r.Prepare(rt, this);

        // Определяем размер строки
        if (r.uwg > rt.g) {
          rt.g = r.uwg;
        }

        if (r.dye > rt.i) {
          rt.i = r.dye;
        }
      }

      int w2;
      List<TabLeader> leaders;
      // w covers the whole text, so the line's start is passed both as array offset and text
      // offset, and tab slots in the shared widths array are overwritten in place.
      ArrangeTabs(i, w, rt.Start, rt.Start, GetLineExtent(rt), false, out w2, out leaders);
      rt.h = w2; 
      int minOf = int.MaxValue;
      int maxOf = int.MinValue;
      foreach (TextLayoutBase.LayoutRun r in rt) {
        ((LayoutBase<int>.d)r).UpdateExtent(rt, ref minOf, ref maxOf);
      }

      // A run above the line top (superscript gives a negative c) shifts every run down so the
      // highest starts at 0, e.g. offsets -3 and 0 become 0 and 3.
      minOf = Math.Min(0, minOf);
      if (minOf < 0) {
        foreach (TextLayoutBase.LayoutRun r in rt) {
          ((LayoutBase<int>.d)r).c -= minOf;
        }
      }

      // The line height grows to the vertical span of its runs, e.g. offsets from -3 to 20 make g
      // at least 23.
      maxOf = Math.Max(rt.g, maxOf);
      if (rt.g < maxOf - minOf) {
        rt.g = maxOf - minOf;
      }

      // Projects the line height onto the step axis: divided by cos for horizontal flow and by sin
      // otherwise, so at angle 0 j equals g.
      if (StepY == 0) {
        rt.j = Math.Abs(Utils.Round(rt.g / CosAngle));
      } else {
        rt.j = Math.Abs(Utils.Round(rt.g / SinAngle));
      }

      if (bb < rt.h) {
        bb = rt.h;
      }

      if (bc < rt.g) {
        bc = rt.g;
      }

      int defX = GetLineIndent(i);
      if (ba < rt.h + defX) {
        ba = rt.h + defX;
      }

      // The last line adds only its own height j, not the Scale-based spacing, so no trailing gap
      // is counted in bd.
      if (i == LineCollection.Count - 1) {
        bd += rt.j; 
      } else {
        bd += GetLineAdvance(rt);
      }
    }
  }

  /// <summary>
  /// Selects the run's font and measures the text in chunks of up to 1000 characters with
  /// GetTextExtentExPoint. That call returns cumulative extents, so each width is the difference
  /// from the previous extent plus the character spacing p_g. Extents 7, 15, 22 give widths 7, 8,
  /// 7. Tabs instead get four average character widths. The previous font is selected back before
  /// the handle is disposed.
  /// </summary>
  private unsafe void MeasureChars(IntPtr hdc, string text, ref int[] widths, int start, FontRun font, float angle, bool underline, float dpiX, float dpiY, bool vertical) {
    using (FontHandle f = CreateFontHandle(hdc, font, angle, true, underline, dpiX, dpiY, vertical)) {
      IntPtr of = Win32.SelectObject(hdc, f.Handle);
      int tabWidth = font.ToPixelWidth(this, dpiX) * 4;
      int pos = 0;
      while (pos < text.Length) {
        int count = Math.Min(1000, text.Length - pos);
        int fit = 0;
        Size size = Size.Empty;
        int[] extents = new int[count];
        string chunk = text.Substring(pos, count);
        fixed (int* pExtents = extents) {
          Win32.GetTextExtentExPoint(hdc, chunk, count, int.MaxValue, &fit, pExtents, ref size);
        }
        // Runs backwards down to index 1 because each width needs the previous extent; index 0 of
        // every chunk has none and is handled after the loop.
        for (int i = count - 1; i > 0; i--) {
          if (text[pos + i] == '\t') {
            widths[start + pos + i] = tabWidth + font.p_g;
          } else {
            widths[start + pos + i] = extents[i] - extents[i - 1] + font.p_g;
          }
        }
        if (text[pos] == '\t') {
          widths[start + pos] = tabWidth + font.p_g;
        } else {
          widths[start + pos] = extents[0] + font.p_g;
        }
        pos += count;
      }
      Win32.SelectObject(hdc, of);
    }
  }

  /// <summary>
  /// Fills widths starting at pos: font items are measured character by character at CreationDpi,
  /// other items put their p_b width in their first slot. pos then moves by the item's extent;
  /// zero-extent items leave pos unchanged.
  /// </summary>
  private void MeasureItem(TextLayoutBase.LayoutItem item, ref int[] widths, ref int pos) {
    if (item.Extent == 0) {
      return;
    }
    FontRun font = item as FontRun;
    if (font != null) {
      MeasureChars(Hdc, PlainText.Substring(((TextLayoutBase.LayoutItem)font).Length, font.Extent), ref widths, pos, font, (float)AngleDegrees, false, CreationDpi, CreationDpi, Flipped);
    } else {
      widths[pos] = ((SizedRun)item).p_b;
    }
    pos += item.Extent;
  }

  /// <summary>
  /// Returns one width per PlainText character, filled in item order; WrapLines and MeasureLines
  /// rely on the index matching the text position.
  /// </summary>
  private int[] MeasureAllChars() {
    int[] widths = new int[PlainText.Length];
    int pos = 0;
    foreach (TextLayoutBase.LayoutItem item in Items) {
      MeasureItem(item, ref widths, ref pos);
    }
    return widths;
  }

  /// <summary>
  /// Remeasures one line at the target dpi into a line-local array, scaling graphic widths from
  /// CreationDpi. fixedPitch ends up as the AND of every text run's font, and stays true for a line
  /// without text runs. ArrangeTabs then fixes tab widths and collects leaders.
  /// </summary>
  private int[] MeasureLineChars(IntPtr hdc, int lineIndex, string text, float dpiX, float dpiY, out bool fixedPitch, out int totalWidth, out List<TabLeader> leaders) {
    TextLine line = (TextLine)Lines[lineIndex];
    fixedPitch = true;
    int[] widths = new int[GetLineExtent(line)];
    int pos = 0;
    for (int i = 0; i < line.Count; i++) {
      LayoutBase<int>.d run = (LayoutBase<int>.d)line[i];
      if (run.RunLength != 0) {
        if (run is TextRun) {
          MeasureChars(hdc, text.Substring(run.Offset, run.RunLength), ref widths, pos, (FontRun)run.Item, (float)AngleDegrees, false, dpiX, dpiY, Flipped);
          fixedPitch = fixedPitch & ((FontRun)run.Item).IsFixedPitch;
        } else if (run is GraphicRun) {
          widths[pos] = ScaleToDpi(((GraphicRun)run).Width, dpiX);
        }
        pos += run.RunLength;
      }
    }
    ArrangeTabs(lineIndex, widths, 0, line.Start, widths.Length, true, out totalWidth, out leaders);
    return widths;
  }

  /// <summary>
  /// Produces everything needed to draw or hit-test one line at a given dpi. size is the line's
  /// layout width and height scaled to that dpi, with the axes swapped when lines step along X.
  /// center is the line's centre point. left is the line's start, measured from the centre of the
  /// maxWidth box.
  /// </summary>
  private void PrepareLine(IntPtr hdc, int lineIndex, float dpiX, float dpiY, out string text, out int[] widths, out int totalWidth, out Size size, out Point center, out int maxWidth, out int left, out List<TabLeader> leaders) {
    TextLine line = (TextLine)Lines[lineIndex];
    text = GetLineText(line);
    bool fixedPitch;
    widths = MeasureLineChars(hdc, lineIndex, text, dpiX, dpiY, out fixedPitch, out totalWidth, out leaders);
    if (StepY == 0) {
      size = new Size(ScaleToDpi(line.h, dpiX), ScaleToDpi(line.g, dpiY));
      maxWidth = ScaleToDpi(az, dpiX);
    } else {
      size = new Size(ScaleToDpi(line.h, dpiY), ScaleToDpi(line.g, dpiX));
      maxWidth = ScaleToDpi(az, dpiY);
    }
    center = new Point(ScaleToDpi(line.l, dpiX), ScaleToDpi(line.k, dpiY));
    // Justification needs a Middle or Justify anchor and a line narrower than the box. The last
    // line is still justified only when Vertical or Wrapped is set. A line that ends in a hard
    // break is still justified only when Trimmed is set. Other wrapped lines stay justified.
    bool justify = (HorzAnchor == TextLayoutBase.Anchor.Middle || HorzAnchor == TextLayoutBase.Anchor.Justify) && size.Width < maxWidth;
    if (justify) {
      if (lineIndex == Lines.Count - 1) {
        justify = Vertical || Wrapped;
      } else if (line.HasLineBreak) {
        justify = Trimmed;
      }
    }
    int indent = GetLineIndent(lineIndex);
    if (justify) {
      if (HorzAnchor == TextLayoutBase.Anchor.Justify) {
        TextLayoutBase.DistributeJustify(ref widths, maxWidth - indent, totalWidth, text, false, false);
      } else {
        TextLayoutBase.DistributeJustify(ref widths, maxWidth - indent, totalWidth, text, true, true);
      }
    } else if (totalWidth != size.Width) {
      TextLayoutBase.DistributeJustify(ref widths, size.Width, totalWidth, text, !fixedPitch, false);
    }
    // Top2 centres the line in the space right of the indent and Bottom puts it against the right
    // edge. The final subtraction makes left relative to the box centre: maxWidth 400, indent 0
    // and width 100 under Top2 give 150, then -50.
    switch (HorzAnchor) {
      case TextLayoutBase.Anchor.Top2:
        left = indent + (maxWidth - indent - size.Width) / 2;
        break;
      case TextLayoutBase.Anchor.Bottom:
        left = maxWidth - size.Width;
        break;
      default:
        left = indent;
        break;
    }
    left = left - maxWidth / 2;
  }

  /// <summary>
  /// Culls the line against clip, then draws its runs. Each run gets a background fill if it has a
  /// colour, hyperlink markers when BreakAtEnd is set, and then its text or graphic. hyperlink
  /// carries the active link from line to line so DrawLines can close it at the end.
  /// </summary>
  private void DrawLine(IntPtr hdc, int lineIndex, float dpiX, float dpiY, int x, int y, Rectangle clip, ref C1Hyperlink hyperlink) {
    int[] widths;
    string text;
    int totalWidth;
    Size size;
    Point center;
    int maxWidth, left;
    List<TabLeader> leaders;
    PrepareLine(hdc, lineIndex, dpiX, dpiY, out text, out widths, out totalWidth, out size, out center, out maxWidth, out left, out leaders);
    if (!clip.IsEmpty) {
      if (TextLayoutBase.FloatComparer.EQ(AngleDegrees, 0d)) {
        // At angle 0 an axis-aligned rectangle is enough; rotated lines are tested as a polygon
        // region built from the same corners used for drawing.
        Rectangle bounds = new Rectangle(x + left + maxWidth / 2, y + center.Y - size.Height / 2, size.Width, size.Height);
        if (!bounds.IntersectsWith(clip)) {
          return;
        }
      } else {
        Point c1, c2, c3, c4;
        GetCorners(center.X, center.Y, x, y, left, size.Height / 2, size.Width, size.Height, out c1, out c2, out c3, out c4);
        using (GraphicsPath path = new GraphicsPath(new Point[] { c1, c2, c3, c4 }, TextLayoutBase.PathTypes)) {
          using (Region region = new Region(path)) {
            if (!region.IsVisible(clip)) {
              return;
            }
          }
        }
      }
    }

    int oldBkMode = Win32.SetBkMode(hdc, BkModeTransparent);
    TextLine line = (TextLine)Lines[lineIndex];
    int first, step, charIndex;
    // When Mirrored, runs are visited last to first and charIndex walks backwards from the end of
    // widths. runStart is therefore the index of the run's first slot in either direction.
    if (Mirrored) {
      first = line.Count - 1;
      step = -1;
      charIndex = widths.Length;
    } else {
      first = 0;
      step = 1;
      charIndex = 0;
    }

    for (int i = first; i >= 0 && i < line.Count; i += step) {
      LayoutBase<int>.d run = (LayoutBase<int>.d)line[i];
      if (run.RunLength == 0) {
        continue;
      }

      int runWidth = 0;
      int runStart;
      if (Mirrored) {
        for (int j = 0; j < run.RunLength; j++) {
          charIndex--;
          runWidth += widths[charIndex];
        }
        runStart = charIndex;
      } else {
        runStart = charIndex;
        for (int j = 0; j < run.RunLength; j++) {
          runWidth += widths[charIndex];
          charIndex++;
        }
      }

      int offsetY, runHeight;
      if (StepY == 0) {
        // The run's vertical offset and height were computed across the line, which is the dpiY
        // axis for horizontal flow and the dpiX axis when lines step along X.
        offsetY = ScaleToDpi(run.c, dpiY);
        runHeight = ScaleToDpi(run.LineHeight, dpiY);
      } else {
        offsetY = ScaleToDpi(run.c, dpiX);
        runHeight = ScaleToDpi(run.LineHeight, dpiX);
      }

      Point p1, p2, p3, p4;
      // The run's top sits offsetY below the line top, which is size.Height / 2 above the centre
      // in GetCorners' upward coordinates.
      GetCorners(center.X, center.Y, x, y, left, size.Height / 2 - offsetY, runWidth, runHeight, out p1, out p2, out p3, out p4);

      Color foreColor = Color.Empty;
      Color backColor = Color.Empty;
      bool underline = false;
      // Colour precedence: hyperlink attributes, then the run style's text colour. The background
      // is taken only from a run style that is not the layout's own Style object, with a solid
      // brush colour as fallback.
      if (run.Item.Hyperlink != null) {
        C1HyperlinkTextAttrs attrs = TextLayoutBase.MergeHyperlinkAttrs(this, run.Item) as C1HyperlinkTextAttrs;
        if (attrs != null) {
          foreColor = Utils.FromWpfColor(attrs.ForeColor);
          backColor = Utils.FromWpfColor(attrs.BackColor);
          underline = attrs.Underline;
        }
      }

      if (Utils.IsColorEmpty(foreColor)) {
        foreColor = Utils.FromWpfColor(run.Item.Style.GetTextColor(ScriptContext));
      }

      if (Utils.IsColorEmpty(backColor) && !ReferenceEquals(run.Item.Style, Style)) {
        backColor = Utils.FromWpfColor(run.Item.Style.GetBackColor(ScriptContext));
        if (Utils.IsColorEmpty(backColor)) {
          SolidBrush brush = run.Item.Style.GetBrush(ScriptContext) as SolidBrush;
          if (brush != null) {
            backColor = brush.Color;
          }
        }
      }

      // Markers are written only when the hyperlink object changes: the old link is closed before
      // the new one is opened, so adjacent runs of the same link share one marker pair.
      if (BreakAtEnd && !ReferenceEquals(run.Item.Hyperlink, hyperlink)) {
        if (hyperlink != null) {
          GdiHyperlinkWriter.WriteEndMarkerToHdc(hdc);
        }
        if (run.Item.Hyperlink != null) {
          GdiHyperlinkWriter.WriteHyperlinkComment(hdc, run.Item.Hyperlink, run.Item.LinkTarget, Rectangle.Empty);
        }
        hyperlink = run.Item.Hyperlink;
      }

      if (!Utils.IsColorEmpty(backColor)) {
        IntPtr hBrush = Win32.CreateSolidBrush(ColorTranslator.ToWin32(backColor));
        // be is zero exactly when LayoutPage saw an angle that is a multiple of 90, so the box is
        // axis-aligned and FillRect with p1 and p3 suffices. Otherwise the four corners are filled
        // as a polygon with a null pen so no outline is drawn.
        if (be == 0) {
          Win32.RECT rect = default(Win32.RECT);
          rect.left = p1.X;
          rect.top = p1.Y;
          rect.right = p3.X;
          rect.bottom = p3.Y;
          Win32.FillRect(hdc, ref rect, hBrush);
        } else {
          IntPtr hPen = Win32.CreatePen(PenStyleNull, 1, 0);
          IntPtr oldPen = Win32.SelectObject(hdc, hPen);
          IntPtr oldBrush = Win32.SelectObject(hdc, hBrush);
          Win32.POINT[] points = new Win32.POINT[4];
          points[0].CopyFrom(p1);
          points[1].CopyFrom(p2);
          points[2].CopyFrom(p3);
          points[3].CopyFrom(p4);
          Win32.Polygon(hdc, points, 4);
          Win32.SelectObject(hdc, oldBrush);
          Win32.SelectObject(hdc, oldPen);
          Win32.DeleteObject(hPen);
        }
        Win32.DeleteObject(hBrush);
      }

      if (run is TextRun) {
        ((TextRun)run).DrawText(this, text, hdc, dpiX, dpiY, clip, p1, p2, p3, p4, ref widths, runStart, foreColor, underline, leaders);
      } else {
        ((GraphicRun)run).DrawGraphic(this, hdc, dpiX, dpiY, clip, p1, p2, p3, p4);
      }
      // left advances by the run width in both directions, so in mirrored order the last run is
      // placed leftmost.
      left += runWidth;
    }

    Win32.SetBkMode(hdc, oldBkMode);
  }

  /// <summary>
  /// Returns the line's box in layout pixels, with X measured from the left of the az width. Middle
  /// and Justify span from the indent to az. LeftAnchored always uses the default indent-based box.
  /// </summary>
  private Rectangle GetLineBounds(int lineIndex) {
    Rectangle bounds = default(Rectangle);
    int indent = GetLineIndent(lineIndex);
    TextLine line = (TextLine)Lines[lineIndex];
    switch (LeftAnchored ? TextLayoutBase.Anchor.Default : HorzAnchor) {
      case TextLayoutBase.Anchor.Bottom:
        bounds.X = az - line.h;
        bounds.Width = line.h;
        break;
      case TextLayoutBase.Anchor.Top2:
        bounds.X = indent + (az - indent - line.h) / 2;
        bounds.Width = line.h;
        break;
      case TextLayoutBase.Anchor.Middle:
      case TextLayoutBase.Anchor.Justify:
        bounds.X = indent;
        bounds.Width = az - indent;
        break;
      default:
        bounds.X = indent;
        bounds.Width = line.h;
        break;
    }
    // line.k is the line centre on Y, so the box runs from k - g/2 for a height of g.
    bounds.Y = line.k - line.g / 2;
    bounds.Height = line.g;
    return bounds;
  }

  /// <summary>
  /// Counts how many lines fit into limit pixels and returns their height without the trailing
  /// spacing. With advance 30, height 25 and limit 100, three lines use 90; the fourth line's 25
  /// does not fit, so height becomes 90 - (30 - 25) = 85 with 3 lines. A line whose advance
  /// overflows but whose own height fits is still counted.
  /// </summary>
  private void FindFittingHeight(int limit, out double height, out int lineCount) {
    int used = 0;
    int lastAdvance = 0;
    int lastHeight = 0;
    lineCount = 0;
    while (lineCount < LineCollection.Count) {
      TextLine line = (TextLine)Lines[lineCount];
      int advance = GetLineAdvance(line);
      int lineHeight = line.j;
      if (used + advance > limit || used + lineHeight > limit) {
        if (used + lineHeight > limit) {
          used -= lastAdvance - lastHeight;
        } else {
          used += lineHeight;
          lineCount = lineCount + 1;
        }
        height = FromPixels(used);
        return;
      }
      used += advance;
      lastAdvance = advance;
      lastHeight = lineHeight;
      lineCount = lineCount + 1;
    }
    height = FromPixels(used - lastAdvance + lastHeight);
    lineCount = LineCollection.Count;
  }

  /// <summary>
  /// Places the content box (bb by bd, swapped for vertical steps) inside the az by bf area by the
  /// anchors and scales it to screen dpi. It reports clipping when r, grown by one pixel for
  /// rounding, does not contain the box.
  /// </summary>
  protected override bool NeedsClipping(int x, int y, Rectangle r, float dpix_doc_screen, float dpiy_doc_screen) {
    Rectangle actual = Rectangle.Empty;
    if (StepY == 0) {
      actual.Width = bb;
      actual.Height = bd;
    } else {
      actual.Width = bd;
      actual.Height = bb;
    }

    switch (HorzAnchor) {
      case TextLayoutBase.Anchor.Top2:  {
        actual.X = (az - actual.Width) / 2;
        break;
      }

      case TextLayoutBase.Anchor.Bottom:
      case TextLayoutBase.Anchor.Middle:
      case TextLayoutBase.Anchor.Justify:  {
        actual.X = az - actual.Width;
        break;
      }
      
      default: {
        break;
      }
    }

    switch (VertAnchor) {
      case TextLayoutBase.Anchor.Top2:  {
        actual.Y = (bf - actual.Height) / 2;
        break;
      }

      case TextLayoutBase.Anchor.Bottom:
      case TextLayoutBase.Anchor.Middle:
      case TextLayoutBase.Anchor.Justify:  {
        actual.Y = bf - actual.Height;
        break;
      }

      default:  {
        break;
      }
    }

    actual.X = x + ScaleToDpi(actual.X, dpix_doc_screen);
    actual.Width = ScaleToDpi(actual.Width, dpix_doc_screen);

    actual.Y = y + ScaleToDpi(actual.Y, dpiy_doc_screen);
    actual.Height = ScaleToDpi(actual.Height, dpiy_doc_screen);

    r.Inflate(1, 1);
    return !r.Contains(actual);
  }

  /// <summary>
  /// Zeroes all stored extents so a new LayoutPage starts from nothing.
  /// </summary>
  protected override void ResetLayout() {
    base.ResetLayout();
    az = 0;
    ba = 0;
    bb = 0;
    bc = 0;
    bd = 0;
    be = 0;
    bf = 0;
  }

  /// <summary>
  /// Font-backed items become FontRun and field items become SizedRun; TextLine.CreateRun relies on
  /// that split to choose TextRun or GraphicRun.
  /// </summary>
  protected override TextLayoutBase.TextItem CreateTextItem(Style s, int ky, int fu, string hz, int ia, C1Hyperlink ib, C1LinkTarget t) {
    return new FontRun(this, s, ky, fu, hz, ia, ib, t);
  }

  protected override TextLayoutBase.FieldItem CreateFieldItem(Style s, ObjectSource sy, int vw, C1Hyperlink sx, C1LinkTarget aaa) {
    return new SizedRun(this, s, sy, vw, sx, aaa);
  }

  protected override TextLayoutBase.LayoutLine CreateLine(int a, int b, int c, int d, bool e) {
    return new TextLine(a, b, c, d, e);
  }

  /// <summary>
  /// Order matters: metrics are loaded, az is chosen, characters are measured, lines are built and
  /// measured, and lines are positioned. After that come the content size, FilledLines and
  /// FilledChars. The device context is released in finally even if a step throws.
  /// </summary>
  protected override void LayoutPage(double width, double height, bool autoWidth, bool autoHeight) {
    firstLineIndent = ToPixels(LineSpacingAmount);
    int widthPx = ToPixels(width);
    int heightPx = ToPixels(height);
    currentHdc = CreationGraphics.GetHdc();
    try {
      // ApplyTo loads each font's metrics through Hdc, so it must run while currentHdc is valid
      // and before any width is measured.
      foreach (TextLayoutBase.LayoutItem item in Items) {
        item.ApplyTo(this);
      }
      ComputeDirection(widthPx, heightPx, autoWidth, autoHeight);
      ComputeAnchors();
      // For right angles the line width is the page width or height. For other angles it is the
      // longest line that fits after reserving the tallest item's projection: at 45 degrees, width
      // 200 and item height 20 give round((200 - 14.14) / 0.707) = 263.
      if (TextLayoutBase.FloatComparer.EQ(AngleDegrees, 0d) || TextLayoutBase.FloatComparer.EQ(AngleDegrees, 180d)) {
        az = widthPx;
      } else if (TextLayoutBase.FloatComparer.EQ(AngleDegrees, 90d) || TextLayoutBase.FloatComparer.EQ(AngleDegrees, 270d)) {
        az = heightPx;
      } else {
        int maxHeight = 0;
        foreach (TextLayoutBase.LayoutItem item in Items) {
          if (item.Extent > 0) {
            if (item is FontRun) {
              maxHeight = Math.Max(maxHeight, ((LayoutBase<int>.a)item).p_a);
            } else {
              maxHeight = Math.Max(maxHeight, ((SizedRun)item).p_a);
            }
          }
        }
        if (StepY == 0) {
          az = Utils.Round(Math.Abs((widthPx - Math.Abs(maxHeight * SinAngle)) / CosAngle));
        } else {
          az = Utils.Round(Math.Abs((heightPx - Math.Abs(maxHeight * CosAngle)) / SinAngle));
        }
      }

      int[] widths = MeasureAllChars();
      // Without wrapping only hard breaks split lines; otherwise the measured widths drive
      // WrapLines.
      if (LeftAnchored || !CurrentStyle.GetWordWrap(ScriptContext)) {
        SplitIntoLines();
      } else {
        WrapLines(widths);
      }
      MeasureLines(widths);
      // LeftAnchored layouts shrink the line width to the widest line including its indent.
      if (LeftAnchored) {
        az = ba;
      }

      // For angles that are not multiples of 90, the top edge of the widest line box is rotated.
      // be is how far its farther corner reaches beyond half the projected line height. be is
      // reserved as a margin on both ends of the step axis.
      if (TextLayoutBase.FloatComparer.EQ(AngleDegrees % 90d, 0d)) {
        be = 0;
      } else {
        int lineWidth;
        if (LeftAnchored) {
          lineWidth = ba;
        } else {
          lineWidth = az;
        }
        Point ppp = Point.Empty;
        Point eee = Point.Empty;
        ppp.X = -lineWidth / 2;
        ppp.Y = bc / 2;
        eee.X = lineWidth + ppp.X;
        eee.Y = ppp.Y;
        ppp = Rotate(ppp);
        eee = Rotate(eee);
        if (StepY == 0) {
          int max = Math.Max(Math.Abs(ppp.Y), Math.Abs(eee.Y));
          be = Math.Abs(max - Utils.Round(Math.Abs(bc / CosAngle / 2d)));
        } else {
          int max = Math.Max(Math.Abs(ppp.X), Math.Abs(eee.X));
          be = Math.Abs(max - Utils.Round(Math.Abs(bc / SinAngle / 2d)));
        }
      }

      // Every line steps by its Scale-based advance except the last, which takes only its own
      // height, matching how bd was summed.
      int[] advances = new int[Lines.Count];
      for (int i = 0; i < Lines.Count; i++) {
        TextLine line = (TextLine)Lines[i];
        if (i == Lines.Count - 1) {
          advances[i] = line.j;
        } else {
          advances[i] = GetLineAdvance(line);
        }
      }

      if (StepY == 0) {
        bf = heightPx - be * 2;
      } else {
        bf = widthPx - be * 2;
      }
      // When content does not fit the space between the margins, vertical anchoring falls back to
      // Default so text starts at the leading edge.
      if (bd >= bf) {
        VertAnchor = TextLayoutBase.Anchor.Default;
      }

      // pos is the leading edge along the step axis. With step -1 lines are laid backwards, so pos
      // starts at the far end. For Bottom with step 1, extent 300, bd 120 and be 0, pos = 180.
      int step, extent, pos;
      if (StepY == 0) {
        step = StepX;
        extent = heightPx;
      } else {
        step = StepY;
        extent = widthPx;
      }

      switch (VertAnchor) {
        case TextLayoutBase.Anchor.Bottom:
          if (step == 1) {
            pos = extent - bd - be;
          } else {
            pos = extent - be;
          }
          break;
        case TextLayoutBase.Anchor.Top2: {
            int offset = (extent - be * 2 - bd) / 2;
            if (step == 1) {
              pos = offset + be;
            } else {
              pos = offset + bd + be;
            }
            break;
          }
        case TextLayoutBase.Anchor.Middle:
          // Middle spreads the advances so the lines fill bf.
          TextLayoutBase.DistributeJustify(ref advances, bf, bd, null, false, false);
          if (step == 1) {
            pos = be;
          } else {
            pos = extent - be;
          }
          break;
        default:
          if (step == 1) {
            pos = be;
          } else {
            pos = bd + be;
          }
          break;
      }

      // The across-axis origin is half the line width. With auto width this is the rotated
      // bounding width of ba by bc, which at angle 0 equals ba.
      Point origin;
      if (StepY == 0) {
        int lineWidth;
        if (autoWidth) {
          lineWidth = Utils.Round(Math.Abs(ba * CosAngle) + Math.Abs(bc * SinAngle));
          ContentWidthRaw = FromPixels(lineWidth);
        } else {
          lineWidth = widthPx;
          ContentWidthRaw = width;
        }
        origin = new Point(lineWidth / 2, pos);
      } else {
        int lineHeight;
        if (autoHeight) {
          lineHeight = Utils.Round(Math.Abs(ba * SinAngle) + Math.Abs(bc * CosAngle));
          ContentHeightRaw = FromPixels(lineHeight);
        } else {
          lineHeight = heightPx;
          ContentHeightRaw = height;
        }
        origin = new Point(pos, lineHeight / 2);
      }

      // Each line's centre is half its height past the running origin, which then moves by the
      // advance: with j 20 and advance 24 from 0, centres are at 10 and 34.
      for (int i = 0; i < Lines.Count; i++) {
        TextLine line = (TextLine)Lines[i];
        line.l = origin.X + StepY * line.j / 2;
        line.k = origin.Y + StepX * line.j / 2;
        origin.X += StepY * advances[i];
        origin.Y += StepX * advances[i];
      }

      // When everything fits, the content size covers all lines plus margins. If text overflows at
      // exactly 0 (or 90) degrees, FindFittingHeight finds how many lines fit. At any other angle
      // FilledLines is -1, so the sum below leaves FilledChars at 0.
      if (StepY == 0) {
        if (autoHeight || bf >= bd) {
          ContentHeightRaw = FromPixels(bd + be * 2);
          FilledLines = Lines.Count;
          AutoSize = true;
        } else if (TextLayoutBase.FloatComparer.EQ(AngleDegrees, 0d)) {
          FindFittingHeight(heightPx, out ContentHeightRaw, out FilledLines);
          AutoSize = FilledLines >= Lines.Count;
        } else {
          ContentHeightRaw = height;
          FilledLines = -1;
          AutoSize = false;
        }
      } else if (autoWidth || bf >= bd) {
        ContentWidthRaw = FromPixels(bd + be * 2);
        FilledLines = Lines.Count;
        AutoSize = true;
      } else if (TextLayoutBase.FloatComparer.EQ(AngleDegrees, 90d)) {
        FindFittingHeight(widthPx, out ContentWidthRaw, out FilledLines);
        AutoSize = FilledLines >= Lines.Count;
      } else {
        ContentWidthRaw = width;
        FilledLines = -1;
        AutoSize = false;
      }

      FilledChars = 0;
      for (int i = 0; i < FilledLines; i++) {
        FilledChars += Lines[i].Length;
      }
    } finally {
      CreationGraphics.ReleaseHdc(currentHdc);
      currentHdc = IntPtr.Zero;
    }
  }

  protected override void DrawLines(GdiDc dc, int x, int y, Rectangle clip) {
    C1Hyperlink hyperlink = null;
    float dpiX = dc.DpiX;
    float dpiY = dc.DpiY;
    int left = x;
    int top = y;
    Rectangle clipRect = clip;
    // At 96 dpi creation the screen scaling factor is applied to dpi, origin and clip together so
    // all three stay in the same scaled space.
    if (CreationDpi == 96f) {
      float scaleX, scaleY;
      Win32.ScreenScalingFactor(Rectangle.Empty, out scaleX, out scaleY);
      dpiX *= scaleX;
      dpiY *= scaleY;
      left = (int)Math.Round(x * scaleX);
      top = (int)Math.Round(y * scaleY);
      int clipX = (int)Math.Round(clip.X * scaleX);
      int clipY = (int)Math.Round(clip.Y * scaleY);
      int clipWidth = (int)Math.Round(clip.Width * scaleX);
      int clipHeight = (int)Math.Round(clip.Height * scaleY);
      clipRect = new Rectangle(clipX, clipY, clipWidth, clipHeight);
    }
    for (int i = 0; i < LineCollection.Count; i++) {
      DrawLine(dc.Dc, i, dpiX, dpiY, left, top, clipRect, ref hyperlink);
    }
    // Closes the hyperlink still open after the last run of the last line.
    if (BreakAtEnd && hyperlink != null) {
      GdiHyperlinkWriter.WriteEndMarkerToHdc(dc.Dc);
    }
  }

  /// <summary>
  /// Drawing through a Graphics does nothing here; output goes through the GdiDc overload.
  /// </summary>
  protected override void DrawLines(Graphics g, int x, int y, Rectangle clip) {
  }

  /// <summary>
  /// Works at CreationDpi with a zero origin. An empty line yields a 1 px wide box at its start.
  /// Otherwise the first charCount widths are summed to reach the character, and the box takes that
  /// character's width and the run's height.
  /// </summary>
  protected override PointD[] GetCornerPoints(int index, int lineIndex, int runIndex, int charCount, int charIndex) {
    currentHdc = CreationGraphics.GetHdc();
    try {
      LayoutBase<int>.d run = (LayoutBase<int>.d)((TextLine)Lines[lineIndex])[runIndex];
      string text;
      int[] widths;
      int totalWidth;
      Size size;
      Point center;
      int maxWidth, left;
      List<TabLeader> leaders;
      PrepareLine(currentHdc, lineIndex, CreationDpi, CreationDpi, out text, out widths, out totalWidth, out size, out center, out maxWidth, out left, out leaders);
      Point p1, p2, p3, p4;
      if (widths.Length == 0) {
        GetCorners(center.X, center.Y, 0, 0, left, size.Height / 2, 1, size.Height, out p1, out p2, out p3, out p4);
      } else {
        for (int i = 0; i < charCount; i++) {
          left += widths[i];
        }
        GetCorners(center.X, center.Y, 0, 0, left, size.Height / 2 - run.c, widths[charIndex + run.Offset], run.LineHeight, out p1, out p2, out p3, out p4);
      }
      return new PointD[] { ToDocumentPoint(p1), ToDocumentPoint(p2), ToDocumentPoint(p3), ToDocumentPoint(p4) };
    } finally {
      CreationGraphics.ReleaseHdc(currentHdc);
      currentHdc = IntPtr.Zero;
    }
  }

  /// <summary>
  /// Gets a cached font for the run. When the item's Length is 100 the cached handle is used as is.
  /// Otherwise a copy of its LOGFONT gets lfWidth = average width × Length / 100 (8 px at 150 gives
  /// 12) and a new handle, which FontHandle deletes on Dispose. Passing useScriptPosition false
  /// requests the font with Normal position.
  /// </summary>
  internal FontHandle CreateFontHandle(IntPtr hdc, FontRun se, float angle, bool useScriptPosition, bool underline, float fsx, float fsy, bool vertical) {
    CachedFontItem f = FontFactory.GetFont(se.Font, se.Text, se.CharSet, angle, useScriptPosition ? ((TextLayoutBase.TextItem)se).Style : TextPositionEnum.Normal, underline, fsx, fsy, vertical);
    if (((TextLayoutBase.TextItem)se).Length == 100f) {
      return new FontHandle(f);
    }

    Win32.LOGFONT lf = f.ToLogFont(underline);
    f.Release();
    lf.lfWidth = Utils.Round(se.ToPixelWidth(this, fsx) * ((TextLayoutBase.TextItem)se).Length / 100f);
    return new FontHandle(Win32.CreateFontIndirect(lf));
  }

  public IntPtr Hdc {
    get {
      return currentHdc;
    }
  }

  /// <summary>
  /// Draws a single run centred at (x, y) in the Graphics' device context. The first GetCorners
  /// call finds the rotated run's bounding box at the origin. The second places the run around the
  /// centre of that box, offset by (x, y). A very large clip rectangle stands in for no clipping.
  /// </summary>
  public override void RenderText(Graphics g, double x, double y, int lineIndex, int runIndex) {
    TextLine line = (TextLine)Lines[lineIndex];
    LayoutBase<int>.d run = (LayoutBase<int>.d)line[runIndex];
    if (run.RunLength <= 0) {
      return;
    }
    int ix = Utils.Round(x);
    int iy = Utils.Round(y);
    float dpiX = g.DpiX;
    float dpiY = g.DpiY;
    IntPtr hdc = g.GetHdc();
    try {
      int[] widths;
      string text;
      int totalWidth;
      Size size;
      Point center;
      int maxWidth, left;
      List<TabLeader> leaders;
      PrepareLine(hdc, lineIndex, dpiX, dpiY, out text, out widths, out totalWidth, out size, out center, out maxWidth, out left, out leaders);
      int oldBkMode = Win32.SetBkMode(hdc, BkModeTransparent);
      int start = 0;
      // Sums the lengths of earlier runs to get this run's first slot in the line-local widths
      // array.
      for (int i = 0; i < runIndex; i++) {
        start += line[i].RunLength;
      }
      int runWidth = 0;
      for (int i = start; i < start + run.RunLength; i++) {
        runWidth += widths[i];
      }
      int runHeight;
      if (StepY == 0) {
        runHeight = ScaleToDpi(run.LineHeight, dpiY);
      } else {
        runHeight = ScaleToDpi(run.LineHeight, dpiX);
      }
      Point p1, p2, p3, p4;
      GetCorners(0, 0, 0, 0, -runWidth / 2, -runHeight / 2, runWidth, runHeight, out p1, out p2, out p3, out p4);
      int minX = Math.Min(Math.Min(Math.Min(p1.X, p2.X), p3.X), p4.X);
      int minY = Math.Min(Math.Min(Math.Min(p1.Y, p2.Y), p3.Y), p4.Y);
      int maxX = Math.Max(Math.Max(Math.Max(p1.X, p2.X), p3.X), p4.X);
      int maxY = Math.Max(Math.Max(Math.Max(p1.Y, p2.Y), p3.Y), p4.Y);
      GetCorners((maxX - minX) / 2, (maxY - minY) / 2, ix, iy, -runWidth / 2, runHeight / 2, runWidth, runHeight, out p1, out p2, out p3, out p4);
      Rectangle clip = new Rectangle(-1073741824, -1073741824, int.MaxValue, int.MaxValue);
      if (run is TextRun) {
        ((TextRun)run).DrawText(this, text, hdc, dpiX, dpiY, clip, p1, p2, p3, p4, ref widths, start, Utils.FromWpfColor(run.Item.Style.GetTextColor(ScriptContext)), false, leaders);
      } else {
        ((GraphicRun)run).DrawGraphic(this, hdc, dpiX, dpiY, clip, p1, p2, p3, p4);
      }
      Win32.SetBkMode(hdc, oldBkMode);
    } finally {
      g.ReleaseHdc();
    }
  }

  /// <summary>
  /// Graphic runs report a single character. Text runs report their text with tabs expanded into
  /// leader characters and per-character widths as font percentages.
  /// </summary>
  public override void GetTextInfo(int lineIndex, int runIndex, out string text, out double[] positions) {
    currentHdc = base.Graphics.GetHdc();
    try {
      LayoutBase<int>.d run = (LayoutBase<int>.d)((TextLine)LineCollection[lineIndex])[runIndex];
      string lineText;
      int[] widths;
      int totalWidth;
      Size size;
      Point center;
      int maxWidth, left;
      List<TabLeader> leaders;
      PrepareLine(currentHdc, lineIndex, CreationDpi, CreationDpi, out lineText, out widths, out totalWidth, out size, out center, out maxWidth, out left, out leaders);
      TextRun textRun = run as TextRun;
      if (textRun == null) {
        ((GraphicRun)run).GetText(this, lineText, out text, out positions);
        return;
      }
      textRun.GetText(this, lineText, currentHdc, CreationDpi, CreationDpi, ref widths, textRun.Offset, leaders, out text, out positions);
    } finally {
      base.Graphics.ReleaseHdc(currentHdc);
      currentHdc = IntPtr.Zero;
    }
  }

  public override void GetPointInfo(int lineIndex, int runIndex, out PointD location, out double width, out double height) {
    currentHdc = base.Graphics.GetHdc();
    try {
      LayoutBase<int>.d run = (LayoutBase<int>.d)((TextLine)LineCollection[lineIndex])[runIndex];
      string text;
      int[] widths;
      int totalWidth;
      Size size;
      Point center;
      int maxWidth, left;
      List<TabLeader> leaders;
      PrepareLine(currentHdc, lineIndex, CreationDpi, CreationDpi, out text, out widths, out totalWidth, out size, out center, out maxWidth, out left, out leaders);
      // run.Offset indexes the line-local text and widths, so summing up to it gives the run's
      // start; the point is then rotated about the line centre like GetCorners does.
      for (int i = 0; i < widths.Length && i < run.Offset; i++) {
        left += widths[i];
      }
      Point point = new Point(left, size.Height / 2 - run.c);
      point = Rotate(point);
      point.X += center.X;
      point.Y = center.Y - point.Y;
      location = ToDocumentPoint(point);
      height = FromPixels(run.LineHeight);
      int runWidth = 0;
      for (int i = run.Offset; i < widths.Length && i < run.Offset + run.RunLength; i++) {
        runWidth += widths[i];
      }
      width = FromPixels(runWidth);
    } finally {
      base.Graphics.ReleaseHdc(currentHdc);
      currentHdc = IntPtr.Zero;
    }
  }

  public override void GetLineCorners(int lineIndex, out PointD p1, out PointD p2, out PointD p3, out PointD p4) {
    TextLine line = (TextLine)Lines[lineIndex];
    Rectangle bounds = GetLineBounds(lineIndex);
    // Moves X so it is measured from the line centre and makes Y equal g/2, the top edge in
    // GetCorners' upward local coordinates.
    bounds.Offset(-az / 2, -line.k + line.g);
    Point c1, c2, c3, c4;
    GetCorners(line.l, line.k, 0, 0, bounds.Left, bounds.Top, bounds.Width, bounds.Height, out c1, out c2, out c3, out c4);
    p1 = ToDocumentPoint(c1);
    p2 = ToDocumentPoint(c2);
    p3 = ToDocumentPoint(c3);
    p4 = ToDocumentPoint(c4);
  }

  public override double MeasureRun(TextLayoutBase.LayoutRun se) {
    return FromPixels(((LayoutBase<int>.d)se).BaselineOffset);
  }

  public override double MeasureHeight() {
    // The tallest line height bc from MeasureLines, in document units.
    return FromPixels(bc);
  }

  /// <summary>
  /// Owns either a cached font item, which is released, or a handle from CreateFontIndirect, which
  /// is deleted; Handle prefers the owned handle when one exists.
  /// </summary>
  internal struct FontHandle : IDisposable {
    private CachedFontItem holder;
    private IntPtr handle;

    public FontHandle(CachedFontItem f) {
      holder = f;
      handle = IntPtr.Zero;
    }

    public FontHandle(IntPtr hf) {
      holder = null;
      handle = hf;
    }

    public void Dispose() {
      if (holder != null) {
        holder.Release();
        holder = null;
      }

      if (handle != IntPtr.Zero) {
        Win32.DeleteObject(handle);
        handle = IntPtr.Zero;
      }
    }

    public IntPtr Handle {
      get {
        if (handle != IntPtr.Zero) {
          return handle;
        }
        return holder.Handle;
      }
    }
  }

  /// <summary>
  /// Tab position as the tab's index within the line text, and the fill character of the stop that
  /// tab aligns to.
  /// </summary>
  internal class TabLeader {
    public int Position;
    public char Fill;
    public TabLeader(int ky, char hz) {
      Position = ky;
      Fill = hz;
    }
  }

  public class TextLine : LayoutBase<int>.c {
    public TextLine(int start, int length, int textLength, int visibleLength, bool lineFeed) : base(start, length, textLength, visibleLength, lineFeed) { }
    protected override TextLayoutBase.LayoutRun CreateRun(TextLayoutBase.LayoutItem cfra, int start, int end) {
      if (cfra is FontRun) {
        return new TextRun(cfra, start, end);
      }
      return new GraphicRun(cfra, start);
    }
  }

  public class TextRun : LayoutBase<int>.e {
    public TextRun(TextLayoutBase.LayoutItem ir, int startIndex, int p) : base(ir, startIndex, p) { }
    public override void Prepare(LayoutBase<int>.c line, LayoutBase<int> layout) {
    }

    /// <summary>
    /// Normal runs get c = line.i - dye, so every run's dye lands at the line's largest.
    /// Superscript goes above the top by the line gap p_f, and MeasureLines then shifts the whole
    /// line down. Subscript sits on the bottom: line height 20 and run height 12 give c = 8.
    /// </summary>
    public override void UpdateExtent(LayoutBase<int>.c minY, ref int minOfst, ref int maxOfst) {
      switch (((TextLayoutBase.TextItem)Font).Style) {
        case TextPositionEnum.Normal: {
          c = minY.i - dye;
          break;
        }
        case TextPositionEnum.Superscript: {
          c = -Font.p_f;
          break;
        }
        case TextPositionEnum.Subscript: {
          c = minY.g - LineHeight;
          break;
        }
      }

      if (c < minOfst) {
        minOfst = c;
      }

      if (c + LineHeight > maxOfst) {
        maxOfst = c + LineHeight;
      }
    }

    /// <summary>
    /// Draws each stretch of non-tab characters with ExtTextOut, passing a pointer into w as the
    /// advance array so glyphs land exactly on the layout positions. A tab is drawn either as one
    /// space of the tab's width or as a row of leader characters. Nothing is drawn when the colour
    /// is empty.
    /// </summary>
    unsafe internal void DrawText(TabbedTextRenderer gr, string avy, IntPtr hdc, float dpix_doc_screen, float dpiy_doc_screen, Rectangle r,
      Point p1, Point p2, Point p3, Point p4, ref int[] w, int vla, Color cs, bool underline, List<TabLeader> davu) {
      if (Utils.IsColorEmpty(cs)) {
        return;
      }

      using (FontHandle f = gr.CreateFontHandle(hdc, Font, (float)gr.Angle, true, underline, dpix_doc_screen, dpiy_doc_screen, gr.Flipped)) {
        IntPtr of = Win32.SelectObject(hdc, f.Handle);
        int tc = Win32.SetTextColor(hdc, ColorTranslator.ToWin32(cs));

        // The snapping applies only with a clip, on the Win32Windows platform family, and at 300
        // dpi or more on both axes.
        if (!r.IsEmpty && Environment.OSVersion.Platform <= PlatformID.Win32Windows && dpix_doc_screen >= 300 && dpiy_doc_screen >= 300) {
          // Притягиваем начало вывода к границе области, если оно отстоит от нее меньше чем на 5 пикселей
          int dd = r.Left - p1.X;
          if (dd > 0 && dd < 5) {
            p1.X = r.Left;
          }
          dd = r.Top - p1.Y;
          if (dd > 0 && dd < 5) {
            p1.Y = r.Top;
          }
        }

        uint options = EtoClipped;
        if (gr.Mirrored) {
          options |= EtoRtlReading;
        }

        int xPos = p1.X;

        for (int i = 0; i < RunLength; i++) {
          int oi0 = i;
          // Начальная позиция для вывода очередной группы символов
          int xPos2 = xPos;

          // Сбор группы символов до табуляции
          while (i < RunLength && avy[Offset + i] != '\t') {
            xPos += w[vla + i];
            i++;
          }

          if (oi0 < i) {
            fixed (int* pdx = &w[vla + oi0])
              Win32.ExtTextOut(hdc, xPos2, p1.Y, options, null, avy.Substring(Offset + oi0, i - oi0), i - oi0, pdx);
          }

          if (i < RunLength) {
            char c = ' ';
            if (davu != null) {
              foreach (TabLeader bv in davu) {
                if (bv.Position == i + Offset) {
                  c = bv.Fill;
                  break;
                }
              }
            }

            if (c == ' ') {
              fixed (int* pdx = &w[vla + i])
                Win32.ExtTextOut(hdc, xPos, p1.Y, options, null, " ", 1, pdx);
            } else {
              int wth = w[vla + i];
              if (wth > 0) {
                Size szChar = Size.Empty;
                Win32.GetTextExtentPoint32(hdc, (new string(c, 1)), 1, ref szChar);
                // Fills the tab with whole fill characters and puts any remainder as a leading
                // space: a 50 px tab with 6 px dots gives 8 dots and a 2 px space, drawn as "
                // ........" with advances 2 then 6 eight times.
                int n = wth / szChar.Width;
                int rem = wth - n * szChar.Width;
                int[] pdxch;
                string s = new string(c, n);
                if (rem > 0) {
                  s = " " + s;
                  pdxch = new int[n + 1];
                  pdxch[0] = rem;
                  for (int j = 1; j < pdxch.Length; j++) {
                    pdxch[j] = szChar.Width;
                  }
                } else {
                  pdxch = new int[n];
                  for (int j = 0; j < pdxch.Length; j++) {
                    pdxch[j] = szChar.Width;
                  }
                }
                fixed (int* pdxptr = &pdxch[0])
                  Win32.ExtTextOut(hdc, xPos, p1.Y, options, null, s, s.Length, pdxptr);
              }
            }

            // The tab's full width is added whether a space or leaders were drawn.
            xPos += w[vla + i];
          }
        }

        // Restore old color and font
        Win32.SetTextColor(hdc, tc);
        Win32.SelectObject(hdc, of);
      }
    }

    /// <summary>
    /// Builds the output string and one position per character as a percentage of the font size,
    /// reduced by 1.5 for sub- and superscript. A leader tab stays in the string with its remainder
    /// width and is followed by n inserted fill characters. The 50 px tab with 6 px dots therefore
    /// becomes the tab at 2 px plus 8 dots at 6 px.
    /// </summary>
    internal void GetText(TabbedTextRenderer gr, string avy, IntPtr hdc, float dpix_doc_screen, float dpiy_doc_screen, ref int[] w, int vla, List<TabLeader> davu, out string os, out double[] om) {
      FontRun fi = Font;
      float sizeInPoints = fi.Font.SizeInPoints;
      if (((TextLayoutBase.TextItem)fi).Style == TextPositionEnum.Subscript || ((TextLayoutBase.TextItem)fi).Style == TextPositionEnum.Superscript) {
        sizeInPoints /= 1.5f;
      }

      using (FontHandle f = gr.CreateFontHandle(hdc, fi, (float)gr.Angle, true, false, dpix_doc_screen, dpiy_doc_screen, gr.Flipped)) {
        IntPtr of = Win32.SelectObject(hdc, f.Handle);

        StringBuilder sb = new StringBuilder(avy.Substring(Offset, RunLength));
        List<double> ls = new List<double>(RunLength);

        // Replace \t symbols with tab leader characters
        int ii = 0;
        for (int i = 0; i < RunLength; i++) {
          if (avy[Offset + i] != '\t') {
            ls.Insert(ii++, gr.ToFontPercent(w[vla + i], sizeInPoints));
          } else {
            char c = ' ';
            if (davu != null) {
              foreach (TabLeader bv in davu) {
                if (bv.Position == i + Offset) {
                  c = bv.Fill;
                  break;
                }
              }
            }

            if (c == ' ') {
              ls.Insert(ii++, gr.ToFontPercent(w[vla + i], sizeInPoints));
            } else {
              Size szChar = Size.Empty;
              Win32.GetTextExtentPoint32(hdc, (new string(c, 1)), 1, ref szChar);
              int wth = w[vla + i];
              int n = wth / szChar.Width;
              int rem = wth - n * szChar.Width;
              ls.Insert(ii++, gr.ToFontPercent(rem, sizeInPoints));
              double wthm = gr.ToFontPercent(szChar.Width, sizeInPoints);
              for (int j = 0; j < n; j++) {
                sb.Insert(ii, c);
                ls.Insert(ii, wthm);
                ii += 1;
              }
            }
          }
        }

        os = sb.ToString();
        om = ls.ToArray();

        Win32.SelectObject(hdc, of);
      }
    }

    public FontRun Font {
      get {
        return (FontRun)base.p_a;
      }
    }

    /// <summary>
    /// p_c is the cell height that LoadMetrics read from tmHeight, including any face correction.
    /// </summary>
    public override int LineHeight {
      get {
        return ((LayoutBase<int>.a)Font).p_c;
      }
    }

    /// <summary>
    /// p_e is the font ascent that LoadMetrics read from tmAscent.
    /// </summary>
    public override int BaselineOffset {
      get {
        return Font.p_e;
      }
    }
  }

  public class GraphicRun : LayoutBase<int>.f {
    public GraphicRun(TextLayoutBase.LayoutItem ir, int startIndex) : base(ir, startIndex) { }
    public override void Prepare(LayoutBase<int>.c line, LayoutBase<int> layout) {
    }

    /// <summary>
    /// Graphics align like normal text runs, with c = line.i - dye, and extend downward by uwg.
    /// </summary>
    public override void UpdateExtent(LayoutBase<int>.c minY, ref int minOfst, ref int maxOfst) {
      c = minY.i - dye;

      if (c < minOfst) {
        minOfst = c;
      }

      if (c + uwg > maxOfst) {
        maxOfst = c + uwg;
      }
    }

    /// <summary>
    /// Converts the four pixel corners to document units at the drawing dpi, then lets the field's
    /// style draw through a Graphics wrapping the same device context in pixel units.
    /// </summary>
    internal void DrawGraphic(TabbedTextRenderer gr, IntPtr hdc, float dpix_doc_screen, float dpiy_doc_screen, Rectangle r, Point p1, Point p2, Point p3, Point p4) {
      using (Graphics g = Graphics.FromHdc(hdc)) {
        g.PageUnit = GraphicsUnit.Pixel;

        PointD dp1 = Utils.ConvertPoint((PointD)p1, UnitTypeEnum.Pixel, UnitTypeEnum.Document, dpix_doc_screen, dpiy_doc_screen, 0, 0);
        PointD dp2 = Utils.ConvertPoint((PointD)p2, UnitTypeEnum.Pixel, UnitTypeEnum.Document, dpix_doc_screen, dpiy_doc_screen, 0, 0);
        PointD dp3 = Utils.ConvertPoint((PointD)p3, UnitTypeEnum.Pixel, UnitTypeEnum.Document, dpix_doc_screen, dpiy_doc_screen, 0, 0);
        PointD dp4 = Utils.ConvertPoint((PointD)p4, UnitTypeEnum.Pixel, UnitTypeEnum.Document, dpix_doc_screen, dpiy_doc_screen, 0, 0);
        ((TextLayoutBase.FieldItem)base.p_a).Style.Draw(g, dp1, dp2, dp3, dp4);
      }
    }

    /// <summary>
    /// A graphic counts as one character whose width is its p_b pixels as a percentage of its style
    /// font's size.
    /// </summary>
    internal void GetText(TabbedTextRenderer gr, string avy, out string os, out double[] om) {
      os = avy.Substring(Offset, 1);
      om = new double[] { gr.ToFontPercent(base.p_a.p_b, ((TextLayoutBase.LayoutItem)base.p_a).Style.GetFont().Font.SizeInPoints) };
    }

    public int Width {
      get {
        return base.p_a.p_b;
      }
    }
  }

  public class FontRun : LayoutBase<int>.a {
    internal const byte TrueTypeFlag = 1;
    internal const byte FixedPitchFlag = 2;

    private System.Drawing.Font font;
    private bool ownsFont;
    private string fontName;
    private byte charSet;
    private byte flags;
    private int aveCharWidth;

    public FontRun(TabbedTextRenderer gr, Style s, int iv, int ew, string hz, int ia, C1Hyperlink ib, C1LinkTarget t) :
      base(gr, s, iv, ew, ib, t) {
      // ownsFont records whether the returned font belongs to this run; Dispose frees it only in
      // that case.
      font = s.GetFont(out ownsFont);

      // A non-empty face name overrides the style font's name. Its charset comes from ia, or 1
      // (GDI DEFAULT_CHARSET) when ia is int.MinValue.
      if (string.IsNullOrEmpty(hz)) {
        fontName = font.Name;
        charSet = font.GdiCharSet;
      } else {
        fontName = hz;
        charSet = (ia == int.MinValue) ? (byte)1 : (byte)ia;
      }
    }

    /// <summary>
    /// Reads metrics at CreationDpi through gr.Hdc, so it only works while LayoutPage holds the
    /// device context. The character spacing p_g is added to every width in MeasureChars. For sub-
    /// and superscript runs a second pass measures the font without script positioning to get p_d,
    /// p_b and the TrueType line gap p_f. Normal runs copy the first pass instead.
    /// </summary>
    void LoadMetrics(TabbedTextRenderer gr) {
      LengthAbs fq = ((TextLayoutBase.LayoutItem)this).Style.GetPropValue(C1.FenleVel.Style.c_propCharSpacing) as LengthAbs;
      if (fq == null || fq.IsEmpty) {
        p_g = 0;
      } else {
        p_g = gr.ToPixels(C1PrintDocument.m_cc(fq, ((TextLayoutBase.LayoutItem)this).Style, gr.ScriptContext, gr.DefaultUnitType, gr.ResolvedUnitType, gr.Dpi));
      }

      using (FontHandle f = gr.CreateFontHandle(gr.Hdc, this, (float)gr.Angle, true, false, gr.CreationDpi, gr.CreationDpi, gr.Flipped)) {
        IntPtr of = Win32.SelectObject(gr.Hdc, f.Handle);
        Win32.TEXTMETRIC txm = default(Win32.TEXTMETRIC);
        Win32.GetTextMetrics(gr.Hdc, ref txm);

        aveCharWidth = txm.tmAveCharWidth;

        p_e = txm.tmAscent;
        base.p_c = txm.tmHeight;
        {
          double corr;
          if (fontHeightCorrections.TryGetValue(Text, out corr)) {
            base.p_c += Utils.Round(base.p_c * corr);
          }
        }

        IsTrueType = (txm.tmPitchAndFamily & TmpfTrueType) != 0;
        // In GDI the TMPF_FIXED_PITCH bit is set for variable-pitch fonts, so a clear bit means
        // fixed pitch.
        IsFixedPitch = (txm.tmPitchAndFamily & TmpfFixedPitch) == 0;

        Win32.SelectObject(gr.Hdc, of);
      }

      if (((TextLayoutBase.TextItem)this).Style == TextPositionEnum.Subscript || ((TextLayoutBase.TextItem)this).Style == TextPositionEnum.Superscript) {
        using (FontHandle f = gr.CreateFontHandle(gr.Hdc, this, (float)gr.Angle, false, false, gr.CreationDpi, gr.CreationDpi, gr.Flipped)) {
          IntPtr of = Win32.SelectObject(gr.Hdc, f.Handle);
          Win32.TEXTMETRIC txm = default(Win32.TEXTMETRIC);
          Win32.GetTextMetrics(gr.Hdc, ref txm);
          base.p_d = txm.tmAscent;
          base.p_b = txm.tmHeight;
          {
            double corr;
            if (fontHeightCorrections.TryGetValue(Text, out corr)) {
              base.p_b += Utils.Round(base.p_b * corr);
            }
          }

          if ((txm.tmPitchAndFamily & TmpfTrueType) != 0) {
            Win32.OUTLINETEXTMETRIC lpotm = default(Win32.OUTLINETEXTMETRIC);
            Win32.GetOutlineTextMetrics(gr.Hdc, ref lpotm);
            p_f = (int)lpotm.otmLineGap;
          } else {
            p_f = 0;
          }

          Win32.SelectObject(gr.Hdc, of);
        }
      } else {
        base.p_d = p_e;
        base.p_b = base.p_c;
        p_f = 0;
      }
    }

    public override void Dispose() {
      if (font != null && ownsFont) {
        font.Dispose();
        font = null;
      }
    }

    /// <summary>
    /// Metrics are loaded after the base step, while LayoutPage still holds the device context.
    /// </summary>
    public override void ApplyTo(TextLayoutBase igx) {
      base.ApplyTo(igx);
      LoadMetrics((TabbedTextRenderer)igx);
    }

    /// <summary>
    /// Recreates the font with the override face name and charset but the original size, style,
    /// unit and vertical setting.
    /// </summary>
    public override Attrs CreateFont() {
      return new Attrs(new System.Drawing.Font(fontName, font.Size, font.Style, font.Unit, charSet, font.GdiVerticalFont), true);
    }

    /// <summary>
    /// Вычисление пиксельной средней ширины символа шрифта.
    /// </summary>
    public int ToPixelWidth(TabbedTextRenderer gr, float dpix_doc_screen) {
      // aveCharWidth was measured at CreationDpi. This scales it by dpi / CreationDpi.
      return Utils.Round(aveCharWidth * dpix_doc_screen / gr.CreationDpi);
    }

    /// <summary>
    /// flags packs IsTrueType and IsFixedPitch into separate bits of one byte.
    /// </summary>
    public bool IsTrueType {
      get {
        return Utils.HasByteFlag(flags, TrueTypeFlag);
      }
      set {
        Utils.SetByteFlag(ref flags, TrueTypeFlag, value);
      }
    }

    public bool IsFixedPitch {
      get {
        return Utils.HasByteFlag(flags, FixedPitchFlag);
      }
      set {
        Utils.SetByteFlag(ref flags, FixedPitchFlag, value);
      }
    }

    public System.Drawing.Font Font {
      get {
        return font;
      }
    }

    public override string Text {
      get {
        return fontName;
      }
    }

    public override System.Drawing.FontStyle FontStyle {
      get {
        return font.Style;
      }
    }

    public byte CharSet {
      get {
        return charSet;
      }
    }
  }

  protected class SizedRun : LayoutBase<int>.b {
    public SizedRun(TabbedTextRenderer gr, Style s, ObjectSource sy, int vw, C1Hyperlink sx, C1LinkTarget aaa) :
      base(gr, s, sy, vw, sx, aaa) {
    }

    /// <summary>
    /// Converts the style's size from document units to pixels at CreationDpi. The width p_b
    /// becomes the item's character width in MeasureItem, and the height p_a is used as the tallest
    /// item when LayoutPage sizes lines at odd angles.
    /// </summary>
    public override void ApplyTo(TextLayoutBase brh) {
      base.ApplyTo(brh);

      SizeD sizeInLP = ((TextLayoutBase.FieldItem)this).Style.GetSize();
      p_b = Utils.Round(Utils.ConvertUnits(sizeInLP.Width, UnitTypeEnum.Document,
        UnitTypeEnum.Pixel, 0f, brh.CreationDpi));
      p_a = Utils.Round(Utils.ConvertUnits(sizeInLP.Height, UnitTypeEnum.Document,
        UnitTypeEnum.Pixel, 0f, brh.CreationDpi));
    }
  }
}
