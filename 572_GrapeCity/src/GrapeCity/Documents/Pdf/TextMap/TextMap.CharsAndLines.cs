/*
 * Models lines of extracted page text as lists of character cells whose Index and Length slice the
 * line's Text string, so each cell's Index equals the previous cell's NextIndex. RectTextLine
 * keeps a line's box as TL and BR and walks along it by adding each cell's Size times Sign on the
 * normalized X axis, while PSign orients the perpendicular axis. Combine merges a neighbouring
 * line into this one, and Break later splits a line at gaps that another line crosses. ReorderRTL
 * reverses runs of Hebrew or Arabic cells and rebuilds Text and every Index. GetCoords, GetCharAt
 * and HitTest turn the cell sizes back into geometry for search results and point queries.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Text;
using GrapeCity.Documents.Text;
using PDF = GrapeCity.Documents;

namespace GrapeCity.Documents.Pdf.TextMap
{
  /// <summary>
  /// Base cell: Index and Length select the cell's characters in its line's Text, and Empty marks a
  /// gap cell rather than a glyph.
  /// </summary>
  internal abstract class TextCharBase : ITextChar
  {
    public bool Empty;
    /// <summary>
    /// Offset just past this cell's text; the following cell in the same line starts here.
    /// </summary>
    public int NextIndex => Index + Length;

    #region ITextChar

    public int Index; 
    int ITextChar.Index => Index;

    public int Length;
    int ITextChar.Length => Length;
    #endregion
  }

  internal class RectChar : TextCharBase
  {
    /// <summary>
    /// Extent of the cell along the line, in the same units as TL and BR; cell sizes are summed to
    /// locate positions within the line.
    /// </summary>
    public float Size;

    public override string ToString()
    {
      return string.Format("{0}; {1}; {2}; {3}", Index, Length, Size, Empty);
    }
  }

  internal class CustomChar : TextCharBase
  {
    public PointF TL;
    public PointF TM;
    public PointF TR;
    public PointF BR;
    public PointF BM;
    public PointF BL;
  }

  internal static class ITextLineExt
  {
    /// <summary>
    /// Maps a text offset to the cell that contains it by accumulating cell lengths. With lengths
    /// 1, 2, 1 and textIndex 2, the first cell ends at 1 and the second at 3, so 1 is returned; an
    /// offset at or past the total length gives -1.
    /// </summary>
    public static int GetCharIndexByTextIndex(this ITextLine textLine, int textIndex)
    {
      int cnt = textLine.Count;
      int beg = 0;
      for (int i = 0; i < cnt; i++)
      {
        int end = beg + textLine[i].Length;
        if (textIndex < end)
          return i;
        beg = end;
      }
      return -1;
    }
  }

  internal abstract class TextLine<T> : List<T>, ITextLineInt where T : TextCharBase
  {
    public string Text;

    public void SetText(string value)
    {
      Text = value;
    }

    /// <summary>
    /// Returns the text of cells startIndex through startIndex+length-1, or through the last cell
    /// when length is -1. Because cells are contiguous in Text, only the first Index and the summed
    /// Lengths are needed.
    /// </summary>
    public string GetText(int startIndex, int length)
    {
      int ti = this[startIndex].Index;
      int ci = this[startIndex].Length;
      // len is the last cell included, inclusive; for example, startIndex 1 with length 2 covers
      // cells 1 and 2.
      int len = length == -1 ? Count - 1 : (startIndex + length) - 1;
      for (int i = startIndex + 1; i <= len; i++)
      {
        ci += this[i].Length;
      }
      return Text.Substring(ti, ci);
    }

    public void FindText(int lineIndex, FindTextParams tp, FindTextCallback callback)
    {
      // Finds every match in the whole line text, honouring the case and whole-word options; each
      // hit's offsets are then mapped back to cell indexes.
      IList<int> indexes = PDF.Common.Util.FindTextInstances(tp.Text, Text, 0, Text.Length, int.MaxValue, true, tp.MatchCase, tp.WholeWord);
      if (indexes == null || indexes.Count <= 0)
        return;
      for (int i = 0; i < indexes.Count; i++)
      {
        int si = indexes[i];
        int bci = this.GetCharIndexByTextIndex(si);
        // Uses the offset of the last matched character, so the end cell is the one containing it
        // and the fragment includes the whole of a multi-character cell.
        int eci = this.GetCharIndexByTextIndex(si + tp.Text.Length - 1);
        Common.Quadrilateral bounds = GetCoords(bci, eci - bci + 1);
        // Produces surrounding text for display and the match's position within it, returned
        // through nt and tb.
        PDF.Common.Util.GetNearText(Text, si, tp.Text.Length, out string nt, out int tb);
        FoundPosition fp = new FoundPosition(nt, tb,
          new TextLineFragment()
          {
            LineIndex = lineIndex,
            StartIndex = bci,
            Length = eci - bci + 1
          }, bounds);
        callback(fp);
      }
    }

    private static bool IsArabicChar(char ch)
    {
      // Covers the Arabic block and the Arabic presentation-forms blocks.
      return (ch >= '\u0600' && ch <= '\u06FF')
        || (ch >= '\uFB50' && ch <= '\uFDFF')
        || (ch >= '\uFE70' && ch <= '\uFEFE');
    }

    private static bool IsRightToLeft(char ch)
    {
      // Hebrew block.
      if (ch >= '\u0590' && ch <= '\u05FF')
        return true;
      else if (IsArabicChar(ch))
        return true;
      return false;
    }

    /// <summary>
    /// A cell counts as right-to-left if any one of its characters is Hebrew or Arabic.
    /// </summary>
    private bool IsRightToLeft(int index)
    {
      T c = this[index];
      for (int i = 0; i < c.Length; i++)
      {
        if (IsRightToLeft(Text[c.Index + i]))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Reverses each run of two or more consecutive right-to-left cells in place and leaves
    /// left-to-right cells where they are, so cells L R1 R2 R3 L become L R3 R2 R1 L. Text is then
    /// rebuilt in the new cell order, and every Index is renumbered from 0 so that cells are
    /// contiguous again.
    /// </summary>
    public void ReorderRTL()
    {
      int cnt = Count;

      int i;
      for(i = 0; i < cnt && !IsRightToLeft(i); i++)
      {
      }
      // When no cell is right-to-left, Text and the indexes are left untouched.
      if (i >= cnt)
        return;

      while(i < cnt)
      {
        int j = i;
        for (; i < cnt && IsRightToLeft(i); i++)
        {
        }
        // A single right-to-left cell needs no swapping.
        if(i - j > 1)
        {
          for(int n = i - 1; j < n; j++, n--)
          {
            T temp = this[j];
            this[j] = this[n];
            this[n] = temp;
          }
        }
        for (; i < cnt && !IsRightToLeft(i); i++)
        {
        }
      }

      // Reads the old Index values, so this must run before they are renumbered below.
      StringBuilder sb = new StringBuilder(Text.Length);
      for(i = 0; i < cnt; i++)
      {
        sb.Append(Text.Substring(this[i].Index, this[i].Length));
      }
      Text = sb.ToString();

      int ix = 0;
      for (i = 0; i < cnt; i++)
      {
        this[i].Index = ix;
        ix += this[i].Length;
      }
    }

    #region ITextLineInt
    ITextChar IReadOnlyList<ITextChar>.this[int index] => this[index];

    IEnumerator<ITextChar> IEnumerable<ITextChar>.GetEnumerator() => (IEnumerator<ITextChar>)this.GetEnumerator();

    string ITextLine.Text => Text;

    public abstract Common.Quadrilateral GetCoords(int startIndex, int length);

    public abstract Common.Quadrilateral GetCoords();

    void ITextLineInt.Add(TextCharBase c)
    {
      Add((T)c);
    }

    public abstract bool Combine(ITextLine tl);
    #endregion

    public abstract void GetCharAt(PointF pt, out int charIndex, out bool isTraling, out Common.Quadrilateral bounds);
    public abstract bool HitTest(int blockIndex, PointF pt, ref TextMap.FindNearestTextLineInfo fntbi);
    public abstract int Break(TextMap tm, int lineIndex);
  }

  /// <summary>
  /// Line with an axis-aligned box. Subclasses supply the direction signs and the Normalize
  /// mapping, and every calculation reads coordinates through that mapping, with X along the line
  /// and Y across it.
  /// </summary>
  internal abstract class RectTextLine : TextLine<RectChar>
  {
    /// <summary>
    /// Gaps smaller than this are folded into a neighbouring cell instead of becoming an empty
    /// cell.
    /// </summary>
    public const double c_Pixel = 2;

    public PointF TL;
    public PointF BR;

    protected abstract RectTextLine CreateInstance();
    /// <summary>
    /// Sign is the direction in which cells advance along X, and PSign is the direction across the
    /// line; both subclasses use +1 or -1.
    /// </summary>
    protected abstract int Sign {get;}
    protected abstract int PSign {get;}

    public abstract void SetVBounds(float lineTop, float lineLeft, float lineRight, float lineHeight);

    /// <summary>
    /// Extends tl's BR corner by size along the normalized X axis.
    /// </summary>
    private void AddSize(RectTextLine tl, float size)
    {
      PointF pt = tl.Normalize(tl.BR);
      pt.X += size;
      tl.BR = tl.Normalize(pt);
    }

    /// <summary>
    /// Records a gap of the given size after tl's last cell. Below c_Pixel the gap is added to
    /// nextChar's Size, which can shrink it when the gap is negative; otherwise a one-character
    /// empty cell, backed by a space in Text, is appended.
    /// </summary>
    private void AddEmptyChar(RectTextLine tl, RectChar nextChar, float size)
    {
      if (FC.L(size, c_Pixel))
        nextChar.Size += size;
      else
      {
        RectChar ec = new RectChar()
        {
          Empty = true,
          Index = tl[tl.Count - 1].NextIndex,
          Size = size,
          Length = 1
        };
        tl.Text += ' ';
        tl.Add(ec);
      }
    }

    /// <summary>
    /// Works like AddEmptyChar but at the start of tl: the space is prepended, so every existing
    /// cell's Index shifts by one before the new empty cell goes in at position 0.
    /// </summary>
    private void InsertEmptyChar(RectTextLine tl, RectChar priorChar, float size)
    {
      if (FC.L(size, c_Pixel))
        priorChar.Size += size;
      else
      {
        RectChar ec = new RectChar()
        {
          Empty = true,
          Index = 0,
          Size = size,
          Length = 1
        };
        tl.Text = ' ' + tl.Text;
        foreach (RectChar rc in tl)
          rc.Index++;
        tl.Insert(0, ec);
      }
    }

    /// <summary>
    /// Distance from pos to the span min..max on a signed axis, or 0 when pos lies inside it; with
    /// min 10, max 20 and sign 1, pos 5 gives 5 and pos 25 gives 5.
    /// </summary>
    private float GetDistance(float pos, float min, float max, int sign)
    {
      if (FC.L((pos - min) * sign, 0))
        return (min - pos) * sign;
      if (FC.G((pos - max) * sign, 0))
        return (pos - max) * sign;
      return 0;
    }

    /// <summary>
    /// Returns the index of the first interior empty cell (not leading, and followed by a non-empty
    /// cell) whose gap rectangle is crossed by another line of the same orientation in tm, or -1 if
    /// there is none. x tracks the start position of cell i.
    /// </summary>
    private int FindEmptyChar(TextMap tm)
    {
      int sign = Sign;
      int i = 0;
      float x = Normalize(TL).X;
      while (i < Count && this[i].Empty)
      {
        x += this[i].Size * sign;
        i++;
      }
      if (i >= Count)
        return -1;
      while (i < Count)
      {
        while (i < Count && !this[i].Empty)
        {
          x += this[i].Size * sign;
          i++;
        }
        if (i >= Count)
          return -1;
        int j = i + 1;
        for (; j < Count && this[j].Empty; j++)
        {
        }
        if (j >= Count)
          return -1;
        // Rectangle of the gap cell, spanning the full thickness of this line.
        RectangleF r = PDF.Common.Util.GetNormalizedRect(Normalize(x, Normalize(TL).Y), Normalize(x + this[i].Size * sign, Normalize(BR).Y));
        foreach (ITextLineInt tl in tm)
        {
          if (tl == this)
            continue;
          if (!(tl is RectTextLine rtl) || IsHorizontal() != rtl.IsHorizontal())
            continue;
          RectangleF ltl = rtl.GetCoordsRect();
          // For horizontal lines, the other line must cover more than half of the gap's vertical
          // extent and meet it horizontally; the vertical case swaps the axes.
          if (IsHorizontal())
          {
            if ((FC.GetIntersection(r.Top, r.Bottom, ltl.Top, ltl.Bottom) > 0.5) // intersection more then 50%
              && FC.Intersects(r.Left, r.Right, ltl.Left, ltl.Right))
              return i;
          }
          else
          {
            if ((FC.GetIntersection(r.Left, r.Right, ltl.Left, ltl.Right) > 0.5)
              && FC.Intersects(r.Top, r.Bottom, ltl.Top, ltl.Bottom))
              return i;
          }
        }
        x += this[i].Size * sign;
        i++;
      }
      return -1;
    }

    protected PointF Normalize(PointF pt)
    {
      return Normalize(pt.X, pt.Y);
    }

    protected abstract PointF Normalize(float x, float y);

    /// <summary>
    /// True when the along and across signs agree, which holds for LTRTextLine (+1, +1) and
    /// RTLTextBlock (-1, -1) alike.
    /// </summary>
    public bool IsHorizontal()
    {
      return (Sign * PSign) > 0;
    }

    /// <summary>
    /// Merges tl into this line only if their across-line spans overlap by at least half. If tl
    /// ends before this line starts it is prepended; if it starts after this line ends it is
    /// appended; otherwise it must fit inside one empty cell of this line and replaces that cell.
    /// Each gap becomes an empty cell or is folded into an edge cell, and false is returned before
    /// anything changes when no case applies.
    /// </summary>
    public override bool Combine(ITextLine tl)
    {
      RectTextLine rtl2 = (RectTextLine)tl;
      int sign = Sign;
      PointF tl1 = Normalize(TL);
      PointF br1 = Normalize(BR);
      PointF tl2 = rtl2.Normalize(rtl2.TL);
      PointF br2 = rtl2.Normalize(rtl2.BR);

      if (FC.GetIntersection(tl1.Y, br1.Y, tl2.Y, br2.Y) < 0.5) // intersection less then 50%
      {
        return false;
      }

      // Signed gap from the end of tl to the start of this line. A slightly negative value still
      // qualifies when it is smaller than the first cell's Size, so small overlaps are tolerated.
      float dist = (tl1.X - br2.X) * sign;
      if (FC.GEQ(dist, 0) || FC.GEQ(dist + this[0].Size, 0))
      {
        AddEmptyChar(rtl2, this[0], dist);
        foreach (RectChar tc in this)
        {
          // Shifts this line's cells by the length of rtl2's text, which already includes any
          // space added for the gap.
          tc.Index += rtl2.Text.Length;
        }
        for (int i = rtl2.Count - 1; i >= 0; i--)
        {
          Insert(0, rtl2[i]);
        }
        Text = rtl2.Text + Text;
        // Only the along-line extents are set here; the across-line extents are merged below.
        tl1.X = tl2.X;
      }
      else
      {
        dist = (tl2.X - br1.X) * sign;
        if (FC.GEQ(dist, 0) || FC.GEQ(dist + this[Count - 1].Size, 0))
        {
          AddEmptyChar(this, this[Count - 1], dist);
          foreach (RectChar tc in rtl2)
          {
            tc.Index += Text.Length;
            Add(tc);
          }
          Text += rtl2.Text;
          br1.X = br2.X;
        }
        else
        {
          // tl lies within this line's span, so the loop scans for an empty cell whose leading and
          // trailing gaps both admit tl, with x as the start of cell i.
          float x = tl1.X;
          bool ok = false;
          for (int i = 0; i < Count; i++)
          {
            if (this[i].Empty)
            {
              dist = (tl2.X - x) * sign;
              if (FC.GEQ(dist, 0) || FC.GEQ(dist + this[i - 1].Size, 0))
              {
                float dist2 = (x + this[i].Size - br2.X) * sign;
                if (FC.GEQ(dist2, 0) || FC.GEQ(dist2 + this[i + 1].Size, 0))
                {
                  // Pads rtl2 on both sides and then replaces empty cell i with rtl2's cells;
                  // later cells shift by rtl2's length minus the one space removed. For example,
                  // Text "ab cd" with the space at 2 and rtl2 padded to " XY " becomes "ab XY cd",
                  // and c moves from 3 to 6.
                  InsertEmptyChar(rtl2, this[i - 1], dist);
                  AddEmptyChar(rtl2, this[i + 1], dist2);
                  int ti = this[i].Index;
                  RemoveAt(i);
                  foreach (RectChar tc in this.Skip(i))
                    tc.Index += rtl2.Text.Length - 1;
                  for (int j = rtl2.Count - 1; j >= 0; j--)
                  {
                    RectChar tc = rtl2[j];
                    tc.Index += ti;
                    Insert(i, tc);
                  }
                  Text = Text.Substring(0, ti) + rtl2.Text + Text.Substring(ti + 1);
                  ok = true;
                  break;
                }
                else
                  return false;
              }
            }
            x += this[i].Size * sign;
          }
          if (!ok)
            return false;
        }
      }

      // Widens the across-line extent to cover both lines while keeping TL's Y on the same side of
      // BR's Y as before.
      if (tl1.Y < br1.Y)
      {
        tl1.Y = Math.Min(tl1.Y, tl2.Y);
        br1.Y = Math.Max(br1.Y, br2.Y);
      }
      else
      {
        tl1.Y = Math.Max(tl1.Y, tl2.Y);
        br1.Y = Math.Min(br1.Y, br2.Y);
      }

      TL = Normalize(tl1);
      BR = Normalize(br1);
      return true;
    }

    /// <summary>
    /// Box of cells startIndex through startIndex+length-1, or to the end when length is -1: TL
    /// advances past the preceding cells and BR is pulled back past the following ones. B and C lie
    /// on TL's Y and A and D on BR's Y, each mapped back through Normalize.
    /// </summary>
    public override Common.Quadrilateral GetCoords(int startIndex, int length)
    {
      PointF tl1 = Normalize(TL);
      PointF br1 = Normalize(BR);

      int sign = Sign;
      for (int i = 0; i < startIndex; i++)
      {
        tl1.X += this[i].Size * sign;
      }

      int len = length == -1 ? Count - 1 : (startIndex + length) - 1;
      for (int i = Count - 1; i > len; i--)
      {
        br1.X -= this[i].Size * sign;
      }

      return new Common.Quadrilateral()
      {
        B = Normalize(tl1),
        C = Normalize(br1.X, tl1.Y),
        D = Normalize(br1),
        A = Normalize(tl1.X, br1.Y),
      };
    }

    public override Common.Quadrilateral GetCoords()
    {
      PointF tl1 = Normalize(TL);
      PointF br1 = Normalize(BR);
      return new Common.Quadrilateral()
      {
        B = Normalize(tl1),
        C = Normalize(br1.X, tl1.Y),
        D = Normalize(br1),
        A = Normalize(tl1.X, br1.Y),
      };
    }

    /// <summary>
    /// Raw bounding rectangle of TL and BR, without going through Normalize.
    /// </summary>
    public RectangleF GetCoordsRect()
    {
      return PDF.Common.Util.GetNormalizedRect(TL, BR);
    }

    /// <summary>
    /// Walks the cells along X. A point before a cell's midpoint selects that cell as leading, and
    /// one before its end selects it as trailing. A point at or before the line start gives cell 0
    /// as leading; a point past the last cell gives that cell as trailing, with bounds measured
    /// back from BR. Only X is tested, and bounds span the line's full thickness.
    /// </summary>
    public override void GetCharAt(PointF pt, out int charIndex, out bool isTrailing, out Common.Quadrilateral bounds)
    {
      pt = Normalize(pt);
      PointF tl1 = Normalize(TL);
      PointF br1 = Normalize(BR);
      int sign = Sign;

      float x1, x2;
      if (FC.LEQ((pt.X - tl1.X) * sign, 0))
      {
        charIndex = 0;
        isTrailing = false;
        x1 = tl1.X;
        x2 = tl1.X + this[0].Size * sign;
      }
      else
      {
        x1 = tl1.X;
        x2 = tl1.X;
        isTrailing = false;
        charIndex = 0;
        for (; charIndex < Count; charIndex++)
        {
          RectChar tc = this[charIndex];
          x2 = x1 + tc.Size * sign;
          if (FC.LEQ((pt.X - (x1 + (tc.Size / 2 * sign))) * sign, 0))
          {
            isTrailing = false;
            break;
          }
          if (FC.L((pt.X - (x1 + tc.Size * sign)) * sign, 0))
          {
            isTrailing = true;
            break;
          }
          x1 = x2;
        }
        if (charIndex >= Count)
        {
          charIndex = Count - 1;
          isTrailing = true;
          x1 = br1.X - this[Count - 1].Size * sign;
          x2 = br1.X;
        }
      }

      bounds = new Common.Quadrilateral()
      {
        B = Normalize(x1, tl1.Y),
        A = Normalize(x1, br1.Y),
        C = Normalize(x2, tl1.Y),
        D = Normalize(x2, br1.Y),
      };
    }

    /// <summary>
    /// Returns true when pt lies inside the box. Otherwise it fills the Bottom, Top, Right or Left
    /// slot of fntli for the side pt misses on, but only if this line is nearer than the stored one
    /// (-1 means the slot is empty). Misses across the line compare perpendicular distance and
    /// break ties with GetDistance; misses along the line compare the X distance alone.
    /// </summary>
    public override bool HitTest(int lineIndex, PointF pt, ref TextMap.FindNearestTextLineInfo fntli)
    {
      pt = Normalize(pt);
      PointF tl1 = Normalize(TL);
      PointF br1 = Normalize(BR);
      int sign = Sign;
      int psign = PSign;

      if (FC.L((pt.Y - tl1.Y) * psign, 0))
      {
        float bvd = (tl1.Y - pt.Y) * psign;
        float bhd = GetDistance(pt.X, tl1.X, br1.X, sign);
        if (fntli.BottomBI == -1
          || FC.G(fntli.BottomVDist, bvd)
          || (FC.EQ(fntli.BottomVDist, bvd) && FC.G(fntli.BottomHDist, bhd)))
        {
          fntli.BottomBI = lineIndex;
          fntli.BottomVDist = bvd;
          fntli.BottomHDist = bhd;
        }
        return false;
      }
      else if (FC.G((pt.Y - br1.Y) * psign, 0))
      {
        float tvd = (pt.Y - br1.Y) * psign;
        float thd = GetDistance(pt.X, tl1.X, br1.X, sign);
        if (fntli.TopBI == -1
          || FC.G(fntli.TopVDist, tvd)
          || (FC.EQ(fntli.TopVDist, tvd) && FC.G(fntli.TopHDist, thd)))
        {
          fntli.TopBI = lineIndex;
          fntli.TopVDist = tvd;
          fntli.TopHDist = thd;
        }
        return false;
      }
      else if (FC.L((pt.X - tl1.X) * sign, 0))
      {
        float d = (tl1.X - pt.X) * sign;
        if (fntli.RightBI == -1
          || FC.G(fntli.RightDist, d))
        {
          fntli.RightBI = lineIndex;
          fntli.RightDist = d;
        }
        return false;
      }
      else if (FC.G((pt.X - br1.X) * sign, 0))
      {
        float d = (pt.X - br1.X) * sign;
        if (fntli.LeftBI == -1
          || FC.G(fntli.LeftDist, d))
        {
          fntli.LeftBI = lineIndex;
          fntli.LeftDist = d;
        }
        return false;
      }
      return true;
    }

    /// <summary>
    /// Total length of all cells, ignoring Sign.
    /// </summary>
    public float GetSumCharSize()
    {
      float s = 0;
      foreach (RectChar rc in this)
      {
        s += rc.Size;
      }
      return s;
    }

    /// <summary>
    /// Sets TL to tl and sizes BR so the box is as long as the sum of the cell sizes and as thick
    /// as the across-line distance from tl to bl.
    /// </summary>
    public void SetBounds(PointF tl, PointF bl)
    {
      PointF br = Normalize(GetSumCharSize() * Sign, Normalize(bl.X - tl.X, bl.Y - tl.Y).Y);
      TL = tl;
      BR = new PointF(TL.X + br.X, tl.Y + br.Y);
    }

    /// <summary>
    /// Splits this line at a gap crossed by another line, as found by FindEmptyChar, and inserts
    /// the remainder as a new line after lineIndex in tm. The new line is then broken recursively;
    /// the return value is how many lines this one became, or 1 when no split happens.
    /// </summary>
    public override int Break(TextMap tm, int lineIndex)
    {
      int ec = FindEmptyChar(tm);
      if (ec < 0)
        return 1;

      RectTextLine newTl = CreateInstance();
      newTl.BR = BR;

      tm.Insert(lineIndex + 1, newTl);
      // Both texts are read while cell indexes still refer to the original Text, before any cell
      // is removed; the gap cell's text goes to neither line.
      newTl.Text = GetText(ec + 1, -1);
      Text = GetText(0, ec);

      var rc = this[ec];
      this.RemoveAt(ec);

      // Index of the first moved cell; subtracting it makes the new line's indexes start at 0.
      int i = this[ec].Index;
      while (Count > ec)
      {
        RectChar c = this[ec];
        RemoveAt(ec);
        newTl.Add(c);
        c.Index -= i;
      }

      // Recomputes this line's end from its remaining cells. The new line starts just after the
      // removed gap and keeps the old BR.
      PointF x = Normalize(TL);
      foreach (RectChar tc in this)
      {
        x.X += tc.Size * Sign;
      }
      BR = Normalize(x.X, Normalize(BR).Y);
      x.X += rc.Size * Sign;
      newTl.TL = Normalize(x);

      return 1 + newTl.Break(tm, lineIndex + 1);
    }
  }

  internal class LTRTextLine : RectTextLine
  {
    protected override int PSign => 1;
    protected override int Sign => 1;

    protected override RectTextLine CreateInstance()
    {
      return new LTRTextLine();
    }

    protected override PointF Normalize(float x, float y)
    {
      return new PointF(x, y);
    }

    public override void SetVBounds(float lineTop, float lineLeft, float lineRight, float lineHeight)
    {
      // Stores lineTop in X and lineLeft and lineRight in Y, with BR offset from lineTop by
      // lineHeight.
      TL = new PointF(lineTop, lineLeft);
      BR = new PointF(lineTop + lineHeight, lineRight);
    }
  }

  internal class RTLTextBlock : RectTextLine
  {
    protected override int PSign => -1;
    protected override int Sign => -1;

    protected override RectTextLine CreateInstance()
    {
      return new RTLTextBlock();
    }

    protected override PointF Normalize(float x, float y)
    {
      return new PointF(x, y);
    }

    public override void SetVBounds(float lineTop, float lineLeft, float lineRight, float lineHeight)
    {
      // Mirror of the LTR form: TL takes lineRight, BR takes lineLeft, and the height is
      // subtracted from lineTop.
      TL = new PointF(lineTop, lineRight);
      BR = new PointF(lineTop - lineHeight, lineLeft);
    }
  }
}
