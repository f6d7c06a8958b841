using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Numerics;
using System.Text;

namespace GrapeCity.Documents.Pdf.TextMap
{
  internal class TextMap : List<ITextLineInt>, ITextMap
  {
    private ITextLineInt _lastTextBlock;
    /// <summary>
    /// Merges only with the line added just before it and only when both are the same type. If tl
    /// absorbs the previous line, tl takes that line's place in the list.
    /// </summary>
    public void AddTextLine(ITextLineInt tl)
    {
      if (_lastTextBlock != null && _lastTextBlock.GetType() == tl.GetType())
      {
        if (_lastTextBlock.Combine(tl)) return;
        if (tl.Combine(_lastTextBlock))
        {
          _lastTextBlock = tl;

          this[Count - 1] = tl;
          return;
        }
      }
      _lastTextBlock = tl;
      Add(tl);
    }

    public Quadrilateral GetCoords(TextLineFragment br)
    {
      return this[br.LineIndex].GetCoords(br.StartIndex, br.Length);
    }

    public string GetText(TextLineFragment br)
    {
      return this[br.LineIndex].GetText(br.StartIndex, br.Length);
    }

    /// <summary>
    /// The struct represents internal information for HitTest purpose.
    /// </summary>
    internal struct FindNearestTextLineInfo
    {
      /// <summary>
      /// An index of -1 means no candidate has been found on that side yet.
      /// </summary>
      public static FindNearestTextLineInfo Empty = new FindNearestTextLineInfo
      {
        RightBI = -1, LeftBI = -1, TopBI = -1, BottomBI = -1
      };

      public int 
        RightBI, LeftBI,  // index of nearest text block on the right, left;
        TopBI, BottomBI;  // index of nearest text block on the top, bottom.

      public double
        RightDist, LeftDist, // the horizontal distance between nearest text block and the point
        TopVDist, TopHDist, // the vertical distance between nearest text block and the point
        BottomVDist, BottomHDist;
    }

    public const string c_UnknownChar = "?";

    /// <summary>
    /// Returns the position of the TextMap enclosing the specified coordinates.
    /// </summary>
    /// <param name="x">The X position in user space (in points).</param>
    /// <param name="y">The Y position in user space (in points).</param>
    /// <returns>
    /// <see cref="HitTestInfo"/> instance containing information about the specified position.
    /// </returns>
    public HitTestInfo HitTest(float x, float y)
    {
      /* The assumption that if an empty char is enclosed in two text blocks then, the text block
       * the empty cell belongs to is the closest one is not necessary correct.
       */

      HitTestInfo hti = new HitTestInfo();
      PointF pt = new PointF(x, y);

      FindNearestTextLineInfo fntli = FindNearestTextLineInfo.Empty;
      for (int i = 0; i < Count; ++i)
      {
        ITextLineInt bl = this[i];
        if (bl.HitTest(i, pt, ref fntli))
        {
          hti.Pos.LineIndex = i;
          hti.IsInside = true;
          bl.GetCharAt(pt, out hti.Pos.CharIndex, out hti.Pos.IsTrailing, out hti.Bounds);
          return hti;
        }
      }

      // Prefer the nearer line on the same band, left or right. When there is none, take the
      // nearest line above, then the nearest line below.
      int bi = -1;
      if (fntli.RightBI >= 0 && fntli.LeftBI >= 0)
      {
        bi = fntli.LeftDist < fntli.RightDist ? fntli.LeftBI : fntli.RightBI;
      }
      else if (fntli.RightBI >= 0)
      {
        bi = fntli.RightBI;
      }
      else
      {
        bi = fntli.LeftBI;
      }
      if (bi < 0)
      {
        bi = fntli.TopBI;
      }
      if (bi < 0)
      {
        bi = fntli.BottomBI;
      }

      if (bi >= 0)
      {
        hti.Pos.LineIndex = bi;
        hti.IsInside = false;
        this[bi].GetCharAt(pt, out hti.Pos.CharIndex, out hti.Pos.IsTrailing, out hti.Bounds);
      }
      else
      {
        hti.Pos.LineIndex = -1;
        hti.Pos.CharIndex = -1;
      }
      return hti;
    }

    private static bool IsLetterOrDigit(string s)
    {
      for (int i = 0; i < s.Length; ++i)
      {
        if (!char.IsLetterOrDigit(s, i)) return false;
      }
      return true;
    }

    /// <summary>
    /// Retrieves a word at the specified position.
    /// </summary>
    /// <param name="pos">The word position.</param>
    /// <param name="start">The index of the first character of the word.</param>
    /// <param name="length">The word length.</param>
    /// <param name="bounds">The word bounds.</param>
    public void GetWord(MapPos pos, out int start, out int length, out Quadrilateral bounds)
    {
      // Words are runs of chars with the same letter-or-digit state as the char at pos, so a run
      // of punctuation also counts as a word.
      ITextLine bl = this[pos.LineIndex];
      bool isLetter = IsLetterOrDigit(bl.GetText(pos.CharIndex, 1));

      start = pos.CharIndex - 1;
      while (start >= 0 && IsLetterOrDigit(bl.GetText(start, 1)) == isLetter)
      {
        --start;
      }
      ++start;

      int end = pos.CharIndex + 1; 
      while (end < bl.Count && IsLetterOrDigit(bl.GetText(end, 1)) == isLetter)
      {
        ++end;
      }
      bounds = bl.GetCoords(start, end - start);
      length = end - start;
    }

    public void FindText(FindTextParams tp, FindTextCallback callback)
    {
      for (int i = 0; i < Count; ++i)
      {
        this[i].FindText(i, tp, callback);
      }
    }

    public bool IsEmpty()
    {
      return Count <= 0;
    }

    public void GetFragment(MapPos startPos, MapPos endPos, out TextMapFragment range, out string text)
    {
      // Order the endpoints so the selection always runs forward.
      if (startPos.LineIndex > endPos.LineIndex ||
        (startPos.LineIndex == endPos.LineIndex && startPos.PosInBlock > endPos.PosInBlock))
      {
        Util.Swap(ref startPos, ref endPos);
      }      
      GetSelection(startPos.LineIndex, startPos.PosInBlock, endPos.LineIndex, endPos.PosInBlock, out range, out text);
    }

    public void GetFragmentToPos(MapPos pos, out TextMapFragment range, out string text)
    {
      GetSelection(0, 0, pos.LineIndex, pos.PosInBlock, out range, out text);
    }

    public void GetFragmentFromPos(MapPos pos, out TextMapFragment range, out string text)
    {
      // The end position is one past the last char of the last line. This throws on an empty map.
      GetSelection(pos.LineIndex, pos.PosInBlock, Count - 1, this[Count - 1].Count, out range, out text);
    }

    public void GetFragment(out TextMapFragment range, out string text)
    {
      if (Count <= 0)
      {
        text = string.Empty;
        range = null;
        return;
      }
      GetSelection(0, 0, Count - 1, this[Count - 1].Count, out range, out text);
    }

    #region IReadOnlyList<TextLine> Members

    IEnumerator<ITextLine> IEnumerable<ITextLine>.GetEnumerator()
    {
      return GetEnumerator();
    }

    ITextLine IReadOnlyList<ITextLine>.this[int index]
    {
      get
      {
        return this[index];
      }
    }

    #endregion

    /// <summary>
    /// Each fragment is followed by CRLF. GetSelection trims the final one.
    /// </summary>
    private void AddBlock(int bi, int ci, int length, TextMapFragment range, StringBuilder sb)
    {
      range.Add(new TextLineFragment() { LineIndex = bi, StartIndex = ci, Length = length });
      sb.Append(this[bi].GetText(ci, length));
      sb.Append("\r\n");
    }

    private void AddBlock(int bi, TextMapFragment range, StringBuilder sb)
    {
      var bl = this[bi];
      range.Add(new TextLineFragment() { LineIndex = bi, StartIndex = 0, Length = bl.Count });
      sb.Append(bl.Text);
      sb.Append("\r\n");
    }

    private void GetSelection(int sbi, int sci,
      int ebi, int eci,
      out TextMapFragment range,
      out string text)
    {
      StringBuilder sb = new StringBuilder();
      range = new TextMapFragment();
      if (sbi == ebi)
      {
        AddBlock(sbi, sci, eci - sci, range, sb);
      }
      else
      {
        if (sci < this[sbi].Count)
        {
          AddBlock(sbi, sci, this[sbi].Count - sci, range, sb);
        }

        for (int bi = sbi + 1; bi < ebi; ++bi)
        {
          AddBlock(bi, range, sb);
        }

        if (eci > 0)
        {
          AddBlock(ebi, 0, eci, range, sb);
        }
      }


      // Drop the trailing "\r\n" added by the last AddBlock.
      if (sb.Length > 0)
      {
        sb.Remove(sb.Length - 2, 2);
      }

      text = sb.ToString();
    }
  }
}
