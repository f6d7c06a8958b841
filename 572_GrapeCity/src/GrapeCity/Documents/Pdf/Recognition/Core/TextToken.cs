/*
 * A TextToken is a list of per-glyph items plus shared placement data: its layer, attributes,
 * operator index and matrix. Rectangles stored in token space become page quadrilaterals by
 * scaling with the font sizes and then transforming through Matrix. Whole-token bounds,
 * single-item bounds and the edge midpoints all use that same path. Clones copy the items but
 * share Layer and Attrs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Numerics;
using System.Runtime.CompilerServices;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Pdf.Recognition.Core
{
  internal class TextTokenItem
  {
    public float DimensionR;
    public RectangleF GBoundsR;

    //дополнительная информация для использующих кодов
    public Text.Font.CharInfo CharInfo;

    public TextTokenItem Clone()
    {
      return new TextTokenItem()
      {
        DimensionR = DimensionR,
        GBoundsR = GBoundsR,
        CharInfo = CharInfo
      };
    }
  }

  internal class TextToken : List<TextTokenItem>
  {
    public Layer Layer;

    public int OperatorIndex;
    public TextAttrs Attrs;
    public float PositionRY;
    public RectangleF BoundsR;
    public RectangleF GBoundsR;
    public int OverlayIndex;

    public Matrix3x2 Matrix;//with rotation

    public RectangleF GetTextMapBoundsR()
    {
      // Keeps the horizontal extent of BoundsR but pads GBoundsR by a tenth of its height above
      // and below. For example, Y 20 with height 10 becomes Y 19 with height 12.
      var h = GBoundsR.Height * 0.1f;
      return new RectangleF()
      {
        X = BoundsR.X,
        Width = BoundsR.Width,
        Y = GBoundsR.Y - h,
        Height = GBoundsR.Height + h * 2,
      };
    }

    public string GetText()
    {
      var sb = new StringBuilder(this.Count);
      foreach (var ch in this)
      {
        // Expects every item to have CharInfo; a null Text appends nothing.
        sb.Append(ch.CharInfo.Text);
      }
      return sb.ToString();
    }

    public override string ToString()
    {
      return GetText();
    }

    public TextToken Clone(int startIndex, int count)
    {
      var r = new TextToken();
      r.Layer = Layer;
      r.OperatorIndex = OperatorIndex;  
      r.Attrs = Attrs;
      r.PositionRY = PositionRY;
      // Token-level bounds are copied unchanged, so a sub-range clone still carries the full
      // token's BoundsR and GBoundsR.
      r.BoundsR = BoundsR;
      r.GBoundsR = GBoundsR;
      r.OverlayIndex = OverlayIndex;
      r.Matrix = Matrix;
      // Indices outside the list make the indexer throw ArgumentOutOfRangeException.
      for (int i = 0; i < count; i++)
      {
        r.Add(this[i + startIndex].Clone());
      }
      return r;
    }

    public TextToken Clone()
    {
      var r = new TextToken();
      r.Layer = Layer;
      r.OperatorIndex = OperatorIndex;
      r.Attrs = Attrs;
      r.PositionRY = PositionRY;
      r.BoundsR = BoundsR;
      r.GBoundsR = GBoundsR;
      r.OverlayIndex = OverlayIndex;

      r.Matrix = Matrix;
      foreach (var tti in this)
      {
        r.Add(tti.Clone());
      }
      return r;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public PointF GetBaseLineStartPoint()
    {
      // The baseline start point is the image of the origin under Matrix.
      return Matrix.Transform(0, 0);     
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Quadrilateral GetBounds(RectangleF r)
    {
      var fontSizeX = Attrs.FontSizeX;
      var fontSizeY = Attrs.FontSizeY;
      // Converts the rectangle to font-relative units: the X offset from BoundsR.X is divided by
      // FontSizeX, Y is measured down from PositionRY and divided by FontSizeY, and the height is
      // negated. With BoundsR.X 100, r.X 110 and size 10, X becomes 1; with PositionRY 50 and a
      // top of 40, Y becomes 1.
      r.X = (r.X - BoundsR.X) / fontSizeX;
      r.Width = r.Width / fontSizeX;
      r.Y = (PositionRY - r.Top) / fontSizeY;
      r.Height = r.Height / -fontSizeY;
      return Matrix.Transform(r);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Quadrilateral GetBounds()
    {      
      return GetBounds(BoundsR);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Quadrilateral GetGBounds()
    {
      return GetBounds(GBoundsR);
    }

    public void GetPoints(out PointF left, out PointF top, out PointF right, out PointF bottom)
    {
      var b = GetBounds();
      // Each point is the midpoint of one quadrilateral edge: AB, BC, CD and DA.
      left = new PointF((b.A.X + b.B.X) / 2, (b.A.Y + b.B.Y) / 2);
      top = new PointF((b.B.X + b.C.X) / 2, (b.B.Y + b.C.Y) / 2);
      right = new PointF((b.C.X + b.D.X) / 2, (b.C.Y + b.D.Y) / 2);
      bottom = new PointF((b.D.X + b.A.X) / 2, (b.D.Y + b.A.Y) / 2);
    }

    public void GetGPoints(out PointF left, out PointF top, out PointF right, out PointF bottom)
    {
      var b = GetGBounds();
      left = new PointF((b.A.X + b.B.X) / 2, (b.A.Y + b.B.Y) / 2);
      top = new PointF((b.B.X + b.C.X) / 2, (b.B.Y + b.C.Y) / 2);
      right = new PointF((b.C.X + b.D.X) / 2, (b.C.Y + b.D.Y) / 2);
      bottom = new PointF((b.D.X + b.A.X) / 2, (b.D.Y + b.A.Y) / 2);
    }

    public Quadrilateral GetItemGBounds(int index)
    {
      // Applies the same mapping as the token bounds to one item's glyph rectangle.
      return GetBounds(this[index].GBoundsR); 
    }
  }
}
