/*
 * A text line made of RectChar cells that lie between two corners, TL and BR, in one of four
 * directions. Each subclass supplies Normalize, which maps real coordinates into a frame where X
 * runs along the text and Y across it. It also supplies Sign and PSign, the direction of each
 * axis. All shared geometry is done in that frame and then mapped back. Cell positions are never
 * stored: each one is TL plus the running sum of the Sizes before it. Combine merges a
 * neighbouring line into this one, Break later splits lines at gaps that other lines cross, and
 * GetCharAt and HitTest answer point queries.
 */
using GrapeCity.Documents.Common;
using System;
using System.Drawing;
using System.Linq;

namespace GrapeCity.Documents.Pdf.TextMap
{
  internal abstract class RectTextLine : TextLine<RectChar>
  {
    /// <summary>
    /// Gaps narrower than this widen a neighbouring cell instead of becoming an Empty space cell.
    /// </summary>
    public const double c_Pixel = 2d;

    protected RectTextLine()
    {
    }

    protected abstract RectTextLine CreateInstance();

    /// <summary>
    /// +1 when cells advance toward larger normalized X, -1 toward smaller; PSign is the same for
    /// the cross axis, from TL toward BR.
    /// </summary>
    protected abstract int Sign { get; }

    protected abstract int PSign { get; }

    /// <summary>
    /// Every subclass returns either the identity or an X/Y swap, so the same call also maps
    /// normalized points back to real ones.
    /// </summary>
    protected abstract PointF Normalize(float x, float y);

    protected PointF Normalize(PointF pt)
    {
      return Normalize(pt.X, pt.Y);
    }

    public abstract void SetVBounds(float lineTop, float lineLeft, float lineRight, float lineHeight);

    public bool IsHorizontal()
    {
      return Sign * PSign > 0;
    }

    private void AddSize(RectTextLine tl, float size)
    {
      PointF br = tl.Normalize(tl.BR);
      br.X += size;
      tl.BR = tl.Normalize(br);
    }

    /// <summary>
    /// Closes a gap at the end of tl. A small gap widens nextChar, the cell after the gap, which
    /// may belong to another line. A larger gap appends an Empty cell and a space to tl's Text. tl
    /// must have at least one cell, because its last cell supplies NextIndex.
    /// </summary>
    private void AddEmptyChar(RectTextLine tl, RectChar nextChar, float size)
    {
      if (FC.L(size, c_Pixel))
      {
        nextChar.Size += size;
      }
      else
      {
        RectChar emptyChar = new RectChar { Empty = true, Index = tl[tl.Count - 1].NextIndex, Size = size, Length = 1 };
        tl.Text += " ";
        tl.Add(emptyChar);
      }
    }

    /// <summary>
    /// Mirror of AddEmptyChar for a gap before tl. A large gap prepends a space, so every existing
    /// cell's Index moves up by one and the new cell takes Index 0.
    /// </summary>
    private void InsertEmptyChar(RectTextLine tl, RectChar priorChar, float size)
    {
      if (FC.L(size, c_Pixel))
      {
        priorChar.Size += size;
      }
      else
      {
        RectChar emptyChar = new RectChar { Empty = true, Index = 0, Size = size, Length = 1 };
        tl.Text = " " + tl.Text;
        foreach (RectChar rc in tl)
        {
          ++rc.Index;
        }
        tl.Insert(0, emptyChar);
      }
    }

    /// <summary>
    /// Merges tl into this line when both share a row and tl fits before, after, or inside an Empty
    /// cell of this line. On false, neither line has been changed.
    /// </summary>
    public override bool Combine(ITextLine tl)
    {
      RectTextLine rtl = (RectTextLine)tl;
      int sign = Sign;
      PointF tl1 = Normalize(TL), br1 = Normalize(BR);
      PointF tl2 = rtl.Normalize(rtl.TL), br2 = rtl.Normalize(rtl.BR);

      if (FC.GetIntersection(tl1.Y, br1.Y, tl2.Y, br2.Y) < 0.5) return false;
      // x is the gap from tl's end to this line's start. It may be negative by up to the first
      // cell's size, so a slight overlap still counts as before. Example, LTR: this line starts at
      // 100 and tl ends at 95, so x = 5; because 5 is not below c_Pixel, a space cell is appended
      // to tl and tl's cells go in front.
      float x = (tl1.X - br2.X) * sign;
      if (FC.GEQ(x, 0) || FC.GEQ(x + this[0].Size, 0))
      {
        AddEmptyChar(rtl, this[0], x);

        // The shift runs after AddEmptyChar so that it includes any space just appended to tl.
        foreach (RectChar irc in this)
        {
          irc.Index += rtl.Text.Length;
        }
        for (int i = rtl.Count - 1; i >= 0; --i)
        {
          Insert(0, rtl[i]);
        }
        Text = rtl.Text + Text;
        tl1.X = tl2.X;
      }
      else
      {
        x = (tl2.X - br1.X) * sign;
        if (FC.GEQ(x, 0) || FC.GEQ(x + this[Count - 1].Size, 0))
        {
          AddEmptyChar(this, this[Count - 1], x);
          foreach (RectChar irc in rtl)
          {
            irc.Index += Text.Length;
            Add(irc);
          }
          Text += rtl.Text;
          br1.X = br2.X;
        }
        else
        {
          // tl is neither before nor after this line, so look for an Empty cell of this line that
          // can hold it; xp is the start of cell i along the text.
          float xp = tl1.X;
          bool found = false;
          for (int i = 0; i < Count; ++i)
          {
            if (this[i].Empty)
            {
              float x1 = (tl2.X - xp) * sign;
              // x1 is the gap from the empty cell's start to tl's start, and x2 the gap from tl's
              // end to the empty cell's end. Each may be negative by up to the neighbouring cell's
              // size. If tl starts in this empty cell but overruns it, the merge fails without
              // trying later cells.
              if (FC.GEQ(x1, 0) || FC.GEQ(x1 + this[i - 1].Size, 0))
              {
                float x2 = (xp + this[i].Size * sign - br2.X) * sign;
                if (FC.GEQ(x2, 0) || FC.GEQ(x2 + this[i + 1].Size, 0))
                {
                  InsertEmptyChar(rtl, this[i - 1], x1);
                  AddEmptyChar(rtl, this[i + 1], x2);

                  // The Empty cell and its single space in Text are replaced by all of tl. Later
                  // cells therefore shift by tl's length minus one, and tl's cells shift by the
                  // empty cell's Index.
                  int index = this[i].Index;
                  RemoveAt(i);
                  for (int j = i; j < Count; ++j)
                  {
                    this[j].Index += rtl.Text.Length - 1;
                  }

                  for (int j = rtl.Count - 1; j >= 0; --j)
                  {
                    rtl[j].Index += index;
                    Insert(i, rtl[j]);
                  }
                  Text = Text.Substring(0, index) + rtl.Text + Text.Substring(index + 1);
                  found = true;
                  break;
                }
                else
                {
                  return false;
                }
              }
            }
            xp += this[i].Size * sign;
          }
          if (!found) return false;
        }
      }

      // The cross range is widened to cover both lines, and the TL-to-BR direction is kept
      // whichever way Y runs.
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
    /// Walks in from TL over the cells before startIndex and back from BR over the cells after the
    /// range; length -1 means to the end. Example, LTR with sizes 10, 5, 8, TL.X 0 and BR.X 23:
    /// GetCoords(1, 1) spans X 10 to 15.
    /// </summary>
    public override Quadrilateral GetCoords(int startIndex, int length)
    {
      PointF tl = Normalize(TL), br = Normalize(BR);
      int sign = Sign;
      for (int i = 0; i < startIndex; ++i)
      {
        tl.X += this[i].Size * sign;
      }
      int end;
      if (length == -1)
      {
        end = Count - 1;
      }
      else
      {
        end = startIndex + length - 1;
      }
      for (int i = Count - 1; i > end; --i)
      {
        br.X -= this[i].Size * sign;
      }
      return new Quadrilateral
      {
        B = Normalize(tl),
        C = Normalize(br.X, tl.Y),
        D = Normalize(br),
        A = Normalize(tl.X, br.Y)
      };
    }

    public override Quadrilateral GetCoords()
    {
      PointF tl = Normalize(TL);
      PointF br = Normalize(BR);
      return new Quadrilateral
      {
        B = Normalize(tl),
        C = Normalize(br.X, tl.Y),
        D = Normalize(br),
        A = Normalize(tl.X, br.Y)
      };
    }

    public RectangleF GetCoordsRect()
    {
      return Util.GetNormalizedRect(TL, BR);
    }

    /// <summary>
    /// A point before the line's start maps to cell 0, leading. Otherwise the first cell whose
    /// middle is at or past the point is a leading hit, and a cell whose end is past the point is a
    /// trailing hit. A point beyond every cell falls on the last cell, trailing. The line must have
    /// at least one cell.
    /// </summary>
    public override void GetCharAt(PointF pt, out int charIndex, out bool isTrailing, out Quadrilateral bounds)
    {
      pt = Normalize(pt);
      PointF tl = Normalize(TL), br = Normalize(BR);
      int sign = Sign;
      float x1, x2;
      if (FC.LEQ((pt.X - tl.X) * sign, 0))
      {
        charIndex = 0;
        isTrailing = false;
        x1 = tl.X;
        x2 = tl.X + this[0].Size * sign;
      }
      else
      {
        bool charFound = false;
        x1 = tl.X;
        x2 = tl.X;
        isTrailing = false;
        for (charIndex = 0; charIndex < Count; ++charIndex)
        {
          RectChar c = this[charIndex];
          x2 = x1 + c.Size * sign;
          if (FC.LEQ((pt.X - (x1 + c.Size / 2 * sign)) * sign, 0))
          {
            isTrailing = false;
            charFound = true;
            break;
          }
          if (FC.L((pt.X - (x1 + c.Size * sign)) * sign, 0))
          {
            isTrailing = true;
            charFound = true;
            break;
          }
          x1 = x2;
        }
        if (!charFound)
        {
          charIndex = Count - 1;
          isTrailing = true;
          x1 = br.X - this[Count - 1].Size * sign;
          x2 = br.X;
        }
      }
      bounds = new Quadrilateral
      {
        B = Normalize(x1, tl.Y),
        A = Normalize(x1, br.Y),
        C = Normalize(x2, tl.Y),
        D = Normalize(x2, br.Y)
      };
    }

    /// <summary>
    /// How far pos lies outside [min, max] in the sign direction, or 0 when it is inside.
    /// </summary>
    private float GetDistance(float pos, float min, float max, int sign)
    {
      if (FC.L((pos - min) * sign, 0))
      {
        return (min - pos) * sign;
      }
      if (FC.G((pos - max) * sign, 0))
      {
        return (pos - max) * sign;
      }
      return 0;
    }

    /// <summary>
    /// Returns true only when pt is inside the rectangle. Otherwise this line becomes a candidate
    /// in fntli on its side of pt, replacing the stored candidate only if it is nearer. Cross-axis
    /// misses are tested first, so Right and Left candidates always contain pt in their cross
    /// range.
    /// </summary>
    public override bool HitTest(int lineIndex, PointF pt, ref TextMap.FindNearestTextLineInfo fntli)
    {
      pt = Normalize(pt);
      PointF tl = Normalize(TL), br = Normalize(BR);
      int sign = Sign, psign = PSign;
      if (FC.L((pt.Y - tl.Y) * psign, 0))
      {
        float vdist = (tl.Y - pt.Y) * psign;
        float hdist = GetDistance(pt.X, tl.X, br.X, sign);
        // When two cross distances are equal, the smaller distance along the text wins.
        if (fntli.BottomBI == -1 || FC.G(fntli.BottomVDist, vdist) || (FC.EQ(fntli.BottomVDist, vdist) && FC.G(fntli.BottomHDist, hdist)))
        {
          fntli.BottomBI = lineIndex;
          fntli.BottomVDist = vdist;
          fntli.BottomHDist = hdist;
        }
        return false;
      }
      else if (FC.G((pt.Y - br.Y) * psign, 0))
      {
        float vdist = (pt.Y - br.Y) * psign;
        float hdist = GetDistance(pt.X, tl.X, br.X, sign);
        if (fntli.TopBI == -1 || FC.G(fntli.TopVDist, vdist) || (FC.EQ(fntli.TopVDist, vdist) && FC.G(fntli.TopHDist, hdist)))
        {
          fntli.TopBI = lineIndex;
          fntli.TopVDist = vdist;
          fntli.TopHDist = hdist;
        }
        return false;
      }
      if (FC.L((pt.X - tl.X) * sign, 0))
      {
        float dist = (tl.X - pt.X) * sign;
        if (fntli.RightBI == -1 || FC.G(fntli.RightDist, dist))
        {
          fntli.RightBI = lineIndex;
          fntli.RightDist = dist;
        }
        return false;
      }
      else if (FC.G((pt.X - br.X) * sign, 0))
      {
        float dist = (pt.X - br.X) * sign;
        if (fntli.LeftBI == -1 || FC.G(fntli.LeftDist, dist))
        {
          fntli.LeftBI = lineIndex;
          fntli.LeftDist = dist;
        }
        return false;
      }
      return true;
    }

    public PointF TL, BR;

    public float GetSumCharSize()
    {
      float f = 0;
      foreach (RectChar c in this)
      {
        f += c.Size;
      }
      return f;
    }

    /// <summary>
    /// Example, LTR: cell sizes summing to 30, tl (10, 100) and bl (10, 112) give BR (40, 112).
    /// </summary>
    public void SetBounds(PointF tl, PointF bl)
    {
      PointF len = Normalize(GetSumCharSize() * Sign, Normalize(bl.X - tl.X, bl.Y - tl.Y).Y);
      TL = tl;
      BR = new PointF(TL.X + len.X, tl.Y + len.Y);
    }

    /// <summary>
    /// Returns the first Empty cell with text on both sides whose rectangle is crossed by another
    /// RectTextLine of the same orientation, or -1. Crossing means cross overlap above 0.5 and any
    /// overlap along the text. Leading and trailing Empty cells never qualify.
    /// </summary>
    private int FindEmptyChar(TextMap tm)
    {
      int sign = Sign;
      int i = 0;
      float pos;
      pos = Normalize(TL).X;
      for (; i < Count && this[i].Empty; ++i)
      {
        pos += this[i].Size * sign;
      }
      if (i >= Count) return -1;
      while (i < Count)
      {
        while (i < Count && !this[i].Empty)
        {
          pos += this[i].Size * sign;
          ++i;
        }
        if (i >= Count) return -1;

        int nextTextIndex = i + 1;
        for (; nextTextIndex < Count && this[nextTextIndex].Empty; ++nextTextIndex) ;
        if (nextTextIndex >= Count) return -1;

        var p1 = Normalize(pos, Normalize(TL).Y);
        var p2 = Normalize(pos + this[i].Size * sign, Normalize(BR).Y);
        var r = Util.GetNormalizedRect(p1, p2);
        foreach (var bl in tm)
        {
          if (bl == this) continue;
          if (!(bl is RectTextLine)) continue;
          RectTextLine rtl = (RectTextLine)bl;
          if (IsHorizontal() != rtl.IsHorizontal()) continue;
          RectangleF blr = rtl.GetCoordsRect();
          if (IsHorizontal())
          {
            if (FC.GetIntersection(r.Top, r.Bottom, blr.Top, blr.Bottom) > 0.5 && FC.Intersects(r.Left, r.Right, blr.Left, blr.Right))
            {
              return i;
            }
          }
          else
          {
            if (FC.GetIntersection(r.Left, r.Right, blr.Left, blr.Right) > 0.5 && FC.Intersects(r.Top, r.Bottom, blr.Top, blr.Bottom))
            {
              return i;
            }
          }
        }
        pos += this[i].Size * sign;
        ++i;
      }
      return -1;
    }

    /// <summary>
    /// Splits this line at that Empty cell. Cells after it move into a new line of the same kind,
    /// inserted right after lineIndex, and the empty cell is dropped. This line's BR is pulled back
    /// to its last remaining cell, and the new line starts one empty-cell width later. Returns how
    /// many lines now fill this slot, including the new line's own recursive splits.
    /// </summary>
    public override int Break(TextMap tm, int lineIndex)
    {
      int emptyCharIndex = FindEmptyChar(tm);
      if (emptyCharIndex < 0) return 1;
      RectTextLine tl = CreateInstance();
      tl.BR = BR;
      tm.Insert(lineIndex + 1, tl);

      tl.Text = GetText(emptyCharIndex + 1, -1);
      Text = GetText(0, emptyCharIndex);
      RectChar emptyChar = this[emptyCharIndex];
      RemoveAt(emptyCharIndex);

      // This is the Index of the first moved cell, so that cell becomes Index 0 in the new line.
      var indexDiff = this[emptyCharIndex].Index;
      while (Count > emptyCharIndex)
      {
        RectChar rc = this[emptyCharIndex];
        RemoveAt(emptyCharIndex);
        tl.Add(rc);
        rc.Index -= indexDiff;
      }
      var pt = Normalize(TL);
      foreach (var rc in this)
      {
        pt.X += rc.Size * Sign;
      }
      BR = Normalize(pt.X, Normalize(BR).Y);
      pt.X += emptyChar.Size * Sign;
      tl.TL = Normalize(pt);

      return 1 + tl.Break(tm, lineIndex + 1);
    }
  }

  /// <summary>
  /// Real coordinates are used as they are, and both axes run toward larger values.
  /// </summary>
  internal class LTRTextLine : RectTextLine
  {
    protected override int PSign
    {
      get
      {
        return 1;
      }
    }

    protected override int Sign
    {
      get
      {
        return 1;
      }
    }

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
      TL = new PointF(lineTop, lineLeft);
      BR = new PointF(lineTop + lineHeight, lineRight);
    }
  }

  /// <summary>
  /// Same frame as LTR, but the text runs toward smaller X and the cross axis toward smaller Y.
  /// </summary>
  internal class RTLTextBlock : RectTextLine
  {
    protected override int PSign
    {
      get
      {
        return -1;
      }
    }

    protected override int Sign
    {
      get
      {
        return -1;
      }
    }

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
      TL = new PointF(lineTop, lineRight);
      BR = new PointF(lineTop - lineHeight, lineLeft);
    }
  }

  /// <summary>
  /// Normalize swaps X and Y, so the text runs toward larger real Y and the cross axis toward
  /// smaller real X.
  /// </summary>
  internal class TTBTextLine : RectTextLine
  {
    protected override int PSign
    {
      get
      {
        return -1;
      }
    }

    protected override int Sign
    {
      get
      {
        return 1;
      }
    }

    protected override RectTextLine CreateInstance()
    {
      return new TTBTextLine();
    }

    protected override PointF Normalize(float x, float y)
    {
      return new PointF(y, x);
    }

    public override void SetVBounds(float lineTop, float lineLeft, float lineRight, float lineHeight)
    {
      TL = new PointF(lineRight, lineTop);
      BR = new PointF(lineLeft, lineTop + lineHeight);
    }
  }

  /// <summary>
  /// Swapped like TTB; the text runs toward smaller real Y and the cross axis toward larger real X.
  /// </summary>
  internal class BTTTextLine : RectTextLine
  {
    protected override int PSign
    {
      get
      {
        return 1;
      }
    }

    protected override int Sign
    {
      get
      {
        return -1;
      }
    }

    protected override RectTextLine CreateInstance()
    {
      return new BTTTextLine();
    }

    protected override PointF Normalize(float x, float y)
    {
      return new PointF(y, x);
    }

    public override void SetVBounds(float lineTop, float lineLeft, float lineRight, float lineHeight)
    {
      TL = new PointF(lineLeft, lineTop);
      BR = new PointF(lineRight, lineTop - lineHeight);
    }
  }
}
