/*
 * Models recognized text as a tree: a Paragraph is a list of Lines and also keeps its Runs, a Run
 * is a list of RunFragments, and a fragment is a list of Chars. Each level stores a
 * TextIndex/TextLength span into the Map's Text, so every GetText is a substring of that one
 * shared string. Geometry is held in a rotated frame (BoundsR) and mapped to page coordinates
 * through each fragment's Matrix or the paragraph's Layer. Run-position lookups such as
 * GetTextRuns use the run spans that UpdatedTextPositions computes from character indices.
 */
using GcPdf = GrapeCity.Documents.Pdf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using GrapeCity.Documents.Pdf.TextMap;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Recognition.Core;
using GrapeCity.Documents.Pdf.Utils;
using ER=GrapeCity.Documents.Pdf.Recognition;
using static GrapeCity.Documents.Drawing.Extensions;
using System.Numerics;
using System.Drawing;
using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Pdf.Recognition.TextMap
{
  /// <summary>
  /// Represents a paragraph of text.
  /// </summary>
  internal class Paragraph : List<Line>, ITextParagraph
  {
    #region IParagraph
    ITextMap ITextParagraph.TextMap
    {
      get => Map;
    }
    Page ITextParagraph.Page => Map?.Page;
    /// <summary>
    /// ToList builds a new list on each access, so changes to the returned list do not affect Runs.
    /// </summary>
    IList<ITextRun> ITextParagraph.Runs => Runs.Cast<ITextRun>().ToList();
    ITextLine IReadOnlyList<ITextLine>.this[int index] => this[index];
    IEnumerator<ITextLine> IEnumerable<ITextLine>.GetEnumerator()
    {
      return ((IEnumerable<Line>)this).GetEnumerator();
    }
    #endregion IParagraph

    /// <summary>
    /// Gets a collection of <see cref="Run"/>s within this paragraph.
    /// </summary>
    public readonly List<Run> Runs = new List<Run>();

    public Map Map;
    public Layer Layer;
    public int TextIndex;
    public int TextLength;

    /// <summary>
    /// Rebuilds spans bottom-up: each fragment's span runs from its smallest char Index to its
    /// largest NextIndex, and each run's span covers all its fragments. For example, chars with
    /// Index 10, 11, 12 and last NextIndex 13 give TextIndex 10 and TextLength 3. The paragraph's
    /// own TextIndex and TextLength are not changed here.
    /// </summary>
    internal void UpdatedTextPositions()
    {
      foreach (var run in Runs)
      {
          int min = int.MaxValue;
          int max = int.MinValue;
          foreach (var f in run)
          {
              int tmin = int.MaxValue;
              int tmax = int.MinValue;
              foreach (var c in f)
              {
                  tmin = Math.Min(tmin, c.Index);
                  tmax = Math.Max(tmax, c.NextIndex);
              }
              f.TextIndex = tmin;
              f.TextLength = tmax - tmin;

              min = Math.Min(min, tmin);
              max = Math.Max(max, tmax);
          }
          run.TextIndex = min;
          run.TextLength = max - min;
      }
    }

    /// <summary>
    /// startIndex is relative to the paragraph and is shifted by TextIndex to a Map position. The
    /// end position is inclusive: start 2 with length 3 looks up start+TextIndex+4. A negative
    /// length passes int.MaxValue, which GetRun clamps to the last character of the last run.
    /// </summary>
    public void GetTextRuns(int startIndex, int length, out int firstRunIndex, out int indexInFirstRun, 
      out int lastRunIndex, out int indexInLastRun)
    {
      GetRun(startIndex + TextIndex, out firstRunIndex, out indexInFirstRun);
      GetRun(length < 0 ? int.MaxValue : startIndex + TextIndex + length - 1, out lastRunIndex, out indexInLastRun);
    }

    /// <summary>
    /// Positions before the paragraph map to run 0, offset 0, and positions at or past its end map
    /// to the last character of the last run. Otherwise runs are scanned in list order and the
    /// first run whose end lies beyond the index is chosen, so the result depends on Runs being
    /// ordered by TextIndex.
    /// </summary>
    void GetRun(int index, out int runIndex, out int indexInRun)
    {
      if (index < TextIndex)
      {
        runIndex = 0;
        indexInRun = 0;
        return;
      }
      if (index >= TextIndex + TextLength)
      {
        runIndex = Runs.Count - 1;
        indexInRun = Runs[Runs.Count - 1].TextLength - 1;
        return;
      }
      runIndex = 0;
      while (runIndex < Runs.Count)
      {
        var run = Runs[runIndex];
        if (index < run.TextIndex + run.TextLength)
        {
          indexInRun = index - run.TextIndex;
          return;
        }
        ++runIndex;
      }
      // Fallback for when no run's span reaches the index, for example when the run spans do not
      // cover the paragraph's span.
      runIndex = Runs.Count - 1;
      indexInRun = Runs[Runs.Count - 1].TextLength - 1;
    }

    /// <summary>
    /// Union of all fragment rectangles on all lines, in the rotated frame and not in page
    /// coordinates.
    /// </summary>
    public RectangleF GetBoundsR()
    {
      float minx = float.MaxValue, miny = float.MaxValue;
      float maxx = float.MinValue, maxy = float.MinValue;
      foreach (var l in this)
        foreach (var f in l)
        {
          minx = Math.Min(minx, f.BoundsR.Left);
          miny = Math.Min(miny, f.BoundsR.Top);
          maxx = Math.Max(maxx, f.BoundsR.Right);
          maxy = Math.Max(maxy, f.BoundsR.Bottom);
        }
      return RectangleF.FromLTRB(minx, miny, maxx, maxy);
    }

    /// <summary>
    /// Maps the rotated-frame union rectangle to page coordinates through the Layer.
    /// </summary>
    public Quadrilateral GetCoords()
    {
      return Layer.GetBounds(GetBoundsR());
    }

    /// <summary>
    /// Builds outline polygons for the paragraph, or null when it has no lines. A new section
    /// starts wherever a line's top is smaller than the previous line's top, so each section holds
    /// only lines whose tops do not decrease.
    /// </summary>
    public IList<PointF[]> GetPoints()
    {
      if (Count <= 0)
        return null;

      if (Count == 1)
        return new PointF[][] { BuildSection(0, 1) };

      var result = new List<PointF[]>();
      int i = 0;
      int j = 1;
      for (; j < Count; j++)
      {
        Line l = this[j];
        Line prevL = this[j - 1];
        if (l.GetTopR() < prevL.GetTopR())
        {
          result.Add(BuildSection(i, j - i));
          i = j;
        }
      }
      result.Add(BuildSection(i, j - i));

      return result.ToArray();

      // Traces one polygon around lines start..start+count-1: along the first line's top edge,
      // stepping at each fragment boundary, down the right side, back along the last line's bottom
      // edge, then up the left side. Every point goes through its own fragment's GetPoint, so
      // fragments with different transforms still land correctly on the page.
      PointF[] BuildSection(int start, int count)
      {
        var result = new List<PointF>();

        // Skips a point that equals the previous one within FC.EQ tolerance, so abutting fragments
        // add no repeated vertices.
        void AddPoint(RunFragment f, float x, float y)
        {
          var p = f.GetPoint(x, y);
          if (result.Count > 0)
          {
            var r = result[result.Count - 1];
            if (FC.EQ(r.X, p.X) && FC.EQ(r.Y, p.Y))
              return;
          }
          result.Add(p);
        }

        Line l = this[start];
        RunFragment rf0, rf1;
        rf0 = l.First;
        AddPoint(rf0, rf0.BoundsR.Left, rf0.BoundsR.Top);
        for (int i = 0; i < l.Count - 1; i++)
        {
          rf0 = l[i];
          rf1 = l[i + 1];
          AddPoint(rf0, rf1.BoundsR.Left, rf0.BoundsR.Top);
          AddPoint(rf1, rf1.BoundsR.Left, rf1.BoundsR.Top);
        }
        rf0 = l.Last;
        AddPoint(rf0, rf0.BoundsR.Right, rf0.BoundsR.Top);

        for (int i = 0; i < count - 1; i++)
        {
          rf0 = this[start + i].Last;
          rf1 = this[start + i + 1].Last;
          // The right side steps at the midpoint of the gap between lines: a bottom of 20 and a
          // next top of 24 give 22.
          float center = rf0.BoundsR.Bottom + (rf1.BoundsR.Top - rf0.BoundsR.Bottom) / 2;
          AddPoint(rf0, rf0.BoundsR.Right, center);
          AddPoint(rf1, rf1.BoundsR.Right, center);
        }

        rf0 = this[start + count - 1].Last;
        AddPoint(rf0, rf0.BoundsR.Right, rf0.BoundsR.Bottom);
        l = this[start + count - 1];
        for (int i = l.Count - 1; i > 0; i--)
        {
          rf0 = l[i];
          rf1 = l[i - 1];
          AddPoint(rf0, rf1.BoundsR.Right, rf0.BoundsR.Bottom);
          AddPoint(rf1, rf1.BoundsR.Right, rf1.BoundsR.Bottom);
        }

        rf0 = this[start + count - 1].First;
        AddPoint(rf0, rf0.BoundsR.Left, rf0.BoundsR.Bottom);

        for (int i = count - 1; i > 0; i--)
        {
          rf0 = this[start + i].First;
          rf1 = this[start + i - 1].First;
          // Same midpoint rule going upward on the left side, using the first fragment of each
          // line.
          float center = rf1.BoundsR.Bottom + (rf0.BoundsR.Top - rf1.BoundsR.Bottom) / 2;
          AddPoint(rf0, rf0.BoundsR.Left, center);
          AddPoint(rf1, rf1.BoundsR.Left, center);
        }
        return result.ToArray();
      }
    }

    public string GetText()
    {
      // Relies on TextIndex and TextLength lying within Map.Text, otherwise Substring throws.
      return Map.Text.Substring(TextIndex, TextLength);
    }
  }

  /// <summary>
  /// The part of a run that lies on a single line, holding the characters in order.
  /// </summary>
  internal class RunFragment : List<Char>, ITextRunFragment
  {
    #region IRunFragment
    public Map Map => Line?.Map;
    public TextAttrs Attrs => Run?.Attrs;
    ITextLine ITextRunFragment.Line => Line;
    ITextRun ITextRunFragment.Run => Run;
    int IReadOnlyCollection<ITextChar>.Count => Count;
    ITextChar IReadOnlyList<ITextChar>.this[int index] => this[index];

    IEnumerator<ITextChar> IEnumerable<ITextChar>.GetEnumerator()
    {
      return ((IEnumerable<Char>)this).GetEnumerator();
    }
    #endregion IRunFragment

    public Line Line;
    public Run Run;
    /// <summary>
    /// Reference Y in the rotated frame; GetBounds and GetPoint measure local y as PositionRY minus
    /// the rotated y.
    /// </summary>
    public float PositionRY;
    public RectangleF BoundsR;
    public Matrix3x2 Matrix;
    public int TextIndex;
    public int TextLength;

    /// <summary>
    /// Returns all characters of a fragment as a string.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public string GetText()
    {
      return Map.Text.Substring(TextIndex, TextLength);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Quadrilateral GetBounds(RectangleF r)
    {
      // Converts the rectangle to fragment units: x is taken from BoundsR.X and divided by
      // FontSizeX, so with BoundsR.X 100, r.X 120 and size 10 it becomes 2. y is taken from
      // PositionRY with the sign flipped, and the height is negated to match. Matrix then maps the
      // result to the page.
      r.X = (r.X - BoundsR.X) / Attrs.FontSizeX;
      r.Width /= Attrs.FontSizeX;
      r.Y = (PositionRY - r.Top) / Attrs.FontSizeY;
      r.Height /= -Attrs.FontSizeY;
      return Matrix.Transform(r);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public PointF GetPoint(PointF p)
    {
      return GetPoint(p.X, p.Y);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public PointF GetPoint(float x, float y)
    {
      x = (x - BoundsR.X) / Attrs.FontSizeX;
      y = (PositionRY - y) / Attrs.FontSizeY;
      return Matrix.Transform(x, y);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Quadrilateral GetBounds()
    {
      return GetBounds(BoundsR);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Quadrilateral GetCharBounds(int charIndex)
    {
      return GetBounds(charIndex, 1);
    }

    /// <summary>
    /// X is BoundsR.X plus the WidthR of the chars before startIndex, and Width sums the next
    /// length chars. With widths 5, 6, 7, start 1 and length 2 give X = BoundsR.X + 5 and Width 13.
    /// Height is always the whole fragment's height.
    /// </summary>
    public RectangleF GetBoundsR(int startIndex, int length)
    {
      var r = new RectangleF();
      r.X = BoundsR.X;
      for (int i = 0; i < startIndex; i++)
        r.X += this[i].WidthR;
      for (int i = 0; i < length; i++)
        r.Width += this[i + startIndex].WidthR;
      r.Y = BoundsR.Y;
      r.Height = BoundsR.Height;
      return r;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Quadrilateral GetBounds(int startIndex, int length)
    {
      return GetBounds(GetBoundsR(startIndex, length));
    }
  }

  /// <summary>
  /// A span of text sharing one set of attributes; its fragments can lie on different lines, and it
  /// takes its Map from its Paragraph.
  /// </summary>
  internal class Run : List<RunFragment>, ITextRun
  {
    public Map Map => Paragraph.Map;
    public Paragraph Paragraph;
    public TextAttrs Attrs;
    public int TextIndex;
    public int TextLength;

    /// <summary>
    /// Returns all text from all fragments as a string.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public string GetText()
    {
      // The span is set by Paragraph.UpdatedTextPositions from the fragments' characters.
      return Map.Text.Substring(TextIndex, TextLength);
    }

    #region IParagraphRun
    ITextAttrs ITextRun.Attrs => Attrs;
    ITextRunFragment IReadOnlyList<ITextRunFragment>.this[int index] => this[index];
    ITextParagraph ITextRun.Paragraph => Paragraph;
    int IReadOnlyCollection<ITextRunFragment>.Count => Count;
    IEnumerator<ITextRunFragment> IEnumerable<ITextRunFragment>.GetEnumerator()
    {
      return ((IEnumerable<RunFragment>)this).GetEnumerator();
    }
    #endregion IParagraphRun
  }
}
