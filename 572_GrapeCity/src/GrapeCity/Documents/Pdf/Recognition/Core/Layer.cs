/*
 * Groups text tokens and images that share one rotation angle, and caches that angle's sine and
 * cosine for corner-point mapping. Cut builds a new layer holding only the content that passes its
 * bounds checks against a rectangle. Clone deep-copies tokens and images and re-points them to the
 * copy.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Pdf.Recognition.Core
{
  internal class Layer
  {
    public readonly float RotationAngle;
    public readonly float Sin;
    public readonly float Cos;

    public readonly List<TextToken> Tokens = new List<TextToken>();
    public readonly List<Image> Images = new List<Image>();

    public Layer(float rotationAngle)
    {
      // The angle is in radians, as Math.Sin and Math.Cos expect.
      RotationAngle = rotationAngle;
      Sin = (float)Math.Sin(RotationAngle);
      Cos = (float)Math.Cos(RotationAngle);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public PointF GetPoint(float x, float y)
    {
      var sin = Sin;
      var cos = Cos;
      return Util.RotatePoint(x, y, cos, sin);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Quadrilateral GetBounds(RectangleF rect)
    {
      var sin = Sin;
      var cos = Cos;
      // Corners go in the order left-bottom, left-top, right-top, right-bottom, and each one is
      // passed through Util.RotatePoint with this layer's cosine and sine.
      return new Quadrilateral(
        Util.RotatePoint(rect.Left, rect.Bottom, cos, sin),
        Util.RotatePoint(rect.Left, rect.Top, cos, sin),
        Util.RotatePoint(rect.Right, rect.Top, cos, sin),
        Util.RotatePoint(rect.Right, rect.Bottom, cos, sin)
        );
    }

    public int GetTextLength()
    {
      int r = 0;
      if (Tokens != null)
      {
        foreach (var t in Tokens)
        {
          // Counts the UTF-16 code units of each item's text, and skips items that have no
          // CharInfo or no text.
          foreach (var i in t)
          {
            if (i.CharInfo?.Text != null)
            {
              r += i.CharInfo.Text.Length;
            }
          }
        }
      }
      return r;
    }

    public Layer Cut(RectangleF bounds)
    {
      var l = new Layer(RotationAngle);
      if (Tokens != null && Tokens.Count > 0)
      {
        foreach (var t in Tokens)
        {
          var qb = t.GetGBounds();
          // A token whose whole glyph quadrilateral passes this FC check is copied entire and
          // re-pointed to the new layer.
          if (FC.Contains(bounds, qb))
          {
            var nt = t.Clone(0, t.Count);
            nt.Layer = l;
            l.Tokens.Add(nt);
          }
          else if (FC.AreIntersect(bounds, qb))
          {
            // Otherwise, find the first item that passes the same check, then extend while the
            // following items pass; only that first run is kept. If items 1 to 3 of 5 pass, i is 1
            // and endIndex is 4, which gives a three-item clone.
            int i = 0;
            for (; i < t.Count; i++)
            {
              var qbi = t.GetItemGBounds(i);
              if (FC.Contains(bounds, qbi))
              {
                break;
              }
            }
            if (i < t.Count)
            {
              int endIndex = i + 1;
              for (; endIndex < t.Count; endIndex++)
              {
                var qbi = t.GetItemGBounds(endIndex);
                if (!FC.Contains(bounds, qbi))
                {
                  break;
                }
              }
              //there is at least one char
              var nt = t.Clone(i, endIndex - i);
              nt.Layer = l;
              l.Tokens.Add(nt);
            }
          }
        }
      }
      if (Images != null && Images.Count > 0)
      {
        foreach (var im in Images)
        {
          if (FC.Contains(bounds, im.Bounds))
          {
            // Images are added as the same objects, so their Owner still refers to this layer.
            l.Images.Add(im);
          }
        }
      }

      // Returns null rather than an empty layer when nothing qualified.
      return l.Tokens.Count > 0 || l.Images.Count > 0 ? l : null;
    }

    public Layer Clone()
    {
      var l = new Layer(RotationAngle);
      foreach (var t in Tokens)
      {
        var tc = t.Clone();
        tc.Layer = l;
        l.Tokens.Add(tc);
      }
      foreach(var im in Images)
      {
        var imc = im.Clone();
        imc.Owner = l;
        l.Images.Add(imc);
      }
      return l;
    }

    public float RotationAngleDeg
    {
      get
      {
        // Converts radians to degrees; for example, π/2 gives 90.
        return (float)(RotationAngle * 180f / Math.PI);
      }
    }
  }
}
