/*
 * A text line of individually placed CustomChar cells whose outline, Bounds, is set from outside.
 * It never splits or merges with other lines. Fragment corners come from the first and last cells,
 * and a point query splits each cell into a leading and a trailing half.
 */
using System;
using System.Drawing;
using System.Linq;
using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Pdf.TextMap
{
  internal class CustomTextLine : TextLine<CustomChar>
  {
    public Quadrilateral Bounds;

    /// <summary>
    /// Returning 1 makes the Break loop in TextMapBuilder.BuildMap step past this line unchanged.
    /// </summary>
    public override int Break(TextMap tm, int lineIndex)
    {
      return 1;
    }

    public override bool Combine(ITextLine tl)
    {
      return false;
    }

    public override Quadrilateral GetCoords()
    {
      return Bounds;
    }

    public override Quadrilateral GetCoords(int index, int length)
    {
      // The left edge comes from the first cell and the right edge from the last, so length must
      // be at least 1.
      CustomChar start = this[index], end = this[index + length - 1];

      return new Quadrilateral
      {
        B = start.TL, A = start.BL,
        C = end.TR, D = end.BR
      };
    }

    public override void GetCharAt(PointF pt, out int charIndex, out bool isTrailing, out Quadrilateral bounds)
    {
      charIndex = 0;
      while (charIndex < Count)
      {
        CustomChar c = this[charIndex];
        if (FC.Contains(c.TL, c.TM, c.BM, c.BL, pt))
        {
          isTrailing = false;
          bounds = new Quadrilateral(c.BL, c.TL, c.TR, c.BR);
          return;
        }
        else if (FC.Contains(c.TM, c.TR, c.BR, c.BM, pt))
        {
          isTrailing = true;
          bounds = new Quadrilateral(c.BL, c.TL, c.TR, c.BR);
          return;
        }
        ++charIndex;
      }
      // A point outside every cell yields index -1 and empty bounds.
      charIndex = -1;
      isTrailing = false;
      bounds = new Quadrilateral();
    }

    public override bool HitTest(int blockIndex, PointF pt, ref TextMap.FindNearestTextLineInfo fntli)
    {
      return FC.Contains(Bounds, pt);
    }
  }
}
