/*
 * Builds a page's text map by running its content stream through the ContentStreamProcessor base.
 * Each text-showing operator asks the current font to turn its string into a text line. Lines with
 * at least one cell go to TextMap.AddTextLine, which may merge them with the previous line.
 * BuildMap then splits lines at gaps that other lines cross and reorders RTL text inside each
 * line. Finally it drops lines that repeat the previous line's text at nearly the same place.
 */
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using System;
using System.Drawing;
using System.Linq;
using System.Xml.Schema;
using SysMatrix = System.Numerics.Matrix3x2;

namespace GrapeCity.Documents.Pdf.TextMap
{
  internal class TextMapBuilder : ContentStreamProcessor
  {
    public readonly TextMap TextMap;

    private TextMapBuilder(IContentStreamEnumerator enumerator,
      SysMatrix userToDeviceMatrix,
      ResourceDictionary resourceDictionary,
      TextMap textMap
      ) : base(enumerator, userToDeviceMatrix, resourceDictionary)
    {
      TextMap = textMap;
    }

    protected override void ShowText(PdfString str)
    {
      // The single string is wrapped in an array so that both operators share one BuildTextBlock
      // path.
      PdfArray pa = new PdfArray(Doc);
      pa.Add(str);
      ITextLineInt block = m_CurrentGraphicsState.Font.BuildTextBlock(this, pa);
      if (block != null && block.Count > 0)
      {
        TextMap.AddTextLine(block);
      }
    }

    protected override void OpShowTextGlyphPositioning(IPdfArrayHolder str)
    {
      var block = m_CurrentGraphicsState.Font.BuildTextBlock(this, str.Value);
      if (block != null && block.Count > 0)
      {
        TextMap.AddTextLine(block);
      }
    }

    private static bool ArePointsNear(PointF p1, PointF p2)
    {
      // Near means under 2 units apart on both axes; two quadrilaterals overlap only when all four
      // corner pairs are near.
      double dx = Math.Abs(p1.X - p2.X), dy = Math.Abs(p1.Y - p2.Y);
      return dx < 2 && dy < 2;
    }

    private static bool AreQuadrilateralOverlaps(ref Quadrilateral q1, ref Quadrilateral q2)
    {
      return ArePointsNear(q1.A, q2.A) &&
        ArePointsNear(q1.B, q2.B) &&
        ArePointsNear(q1.C, q2.C) &&
        ArePointsNear(q1.D, q2.D);
    }

    public static TextMap BuildMap(Page page, float dpiX, float dpiY)
    {
      using (var s = page.GetStream())
      {
        // A page without a content stream gets null, not an empty map.
        if (s == null) return null;
        ContentStreamReader cs = new ContentStreamReader(page.Doc, s, false,
          page.ResourceDictionary);

        SysMatrix ctm = page.GetUserToDeviceMatrix(dpiX, dpiY, false);

        TextMap textMap = new TextMap();
        TextMapBuilder tmp = new TextMapBuilder(cs, ctm, page.ResourceDictionary, textMap);
        tmp.Do();

        // Break returns how many lines now fill slot i, so i skips the pieces it just made, which
        // were already split recursively.
        for (int i = 0; i < textMap.Count; i += textMap[i].Break(textMap, i))
        {
        }

        foreach (var bl in textMap)
        {
          bl.ReorderRTL();
        }

        // Remove overlapping duplicate lines
        if (textMap.Count > 1)
        {
          var prev = textMap[0];
          int i = 1;
          // Each line is compared only with the last kept line. After a removal, i stays put
          // because the next line has shifted into it.
          while (i < textMap.Count)
          {
            var tl = textMap[i];
            if (prev.Text == tl.Text)
            {
              var q1 = prev.GetCoords();
              var q2 = tl.GetCoords();
              if (AreQuadrilateralOverlaps(ref q2, ref q1))
              {
                textMap.RemoveAt(i);
                continue;
              }
            }

            // tl repeats part of prev at the same spot, so tl is dropped.
            int index = prev.Text.IndexOf(tl.Text);
            if (index >= 0)
            {
              var q1 = prev.GetCoords(index, tl.Text.Length);
              var q2 = tl.GetCoords();
              if (AreQuadrilateralOverlaps(ref q2, ref q1))
              {
                textMap.RemoveAt(i);
                continue;
              }
            }

            // prev repeats part of tl, so prev is dropped and tl becomes the new prev. tl now sits
            // at i - 1 and the next line at i.
            index = tl.Text.IndexOf(prev.Text);
            if (index >= 0)
            {
              var q1 = prev.GetCoords();
              var q2 = tl.GetCoords(index, prev.Text.Length);
              if (AreQuadrilateralOverlaps(ref q2, ref q1))
              {
                prev = tl;
                textMap.RemoveAt(i - 1);
                continue;
              }
            }

            prev = tl;
            ++i;
          }
        }

        return textMap;
      }
    }
  }
}
