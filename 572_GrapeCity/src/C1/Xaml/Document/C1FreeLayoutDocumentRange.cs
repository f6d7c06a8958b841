/*
 * Builds a read-only text range over a free-layout document from two text positions, one page or
 * the whole document, and records the text it covers plus per-fragment highlight data. Each Create
 * overload hit-tests or receives the end positions, then walks the page fragments with a selection
 * context whose geometry decides, block by block, what counts as selected. Each fragment is either
 * taken whole through SelectAllText or handed to the context's partial-selection step, which calls
 * back AddTextBlock and AddHighlight. Each context joins its text blocks into a string, and
 * per-page strings are concatenated into the range's text. The contexts write highlights straight
 * into the owner's dictionary, so one range shares that dictionary across all pages it visits.
 */
using C1.Xaml.Document.Util;
using System;
using System.Collections.Generic;
using System.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Document
{
  /// <summary>
  /// Immutable once built: every field is assigned inside a Create overload and only read
  /// afterwards.
  /// </summary>
  internal class C1FreeLayoutDocumentRange : BeldaTorRange
  {
    /// <summary>
    /// Private so that instances only come from the Create overloads, which fill the positions,
    /// text and fragment map.
    /// </summary>
    private C1FreeLayoutDocumentRange() { }

    /// <summary>
    /// Joined text of the selection; blocks within one context are separated by a space or a
    /// newline, and pages are separated by Environment.NewLine.
    /// </summary>
    private string _text;
    BeldaTorTextPosition _startPosition;
    BeldaTorTextPosition _endPosition;

    /// <summary>
    /// Highlight data per render fragment, filled by SelectionContext.AddHighlight of every context
    /// built for this range; keys are unique because Dictionary.Add throws if the same fragment is
    /// highlighted twice.
    /// </summary>
    Dictionary<RenderFragment, Object> _fragments = new Dictionary<RenderFragment, Object>();

    /// <summary>
    /// A fragment the selection never highlighted yields null, since TryGetValue leaves the out
    /// value at its default.
    /// </summary>
    public override Object GetFragmentRange(RenderFragment fragment)
    {
      Object result;
      _fragments.TryGetValue(fragment, out result);
      return result;
    }

    public override String GetText()
    {
      return _text;
    }

    /// <summary>
    /// Returns the positions exactly as passed to or hit-tested by Create; the page-order swap in
    /// the multi-page overload happens after they are stored, so start may lie after end.
    /// </summary>
    public override void GetPositions(out BeldaTorTextPosition start, out BeldaTorTextPosition end)
    {
      start = _startPosition;
      end = _endPosition;
    }

    /// <summary>
    /// Null or empty input adds nothing; otherwise the text is followed by Environment.NewLine, so
    /// a non-empty result always ends with a newline.
    /// </summary>
    static void Append(String s, StringBuilder sb)
    {
      if (String.IsNullOrEmpty(s)) return;
      sb.Append(s);
      sb.Append(Environment.NewLine);
    }

    /// <summary>
    /// Selects all text on one page; returns null when either corner hit-test yields no text
    /// position.
    /// </summary>
    public static C1FreeLayoutDocumentRange Create(IC1TextMeasurementContext tmc, C1Page page)
    {
      // The top-left origin of the page gives the start position.
      var startPosition = page.HitTest(tmc, Utils.ZeroPoint).TextPosition;
      if (startPosition == null)
        return null;
      // The bottom-right corner, at FullWidth and FullHeight, gives the end position.
      var endPosition = page.HitTest(tmc, new Windows.Foundation.Point(page.FullWidth, page.FullHeight)).TextPosition;
      if (endPosition == null)
        return null;

      var result = new C1FreeLayoutDocumentRange();
      result._startPosition = startPosition;
      result._endPosition = endPosition;

      // Units come from the start position's document; a whole-page context accepts every
      // fragment, so each one goes through SelectAllText.
      using (var context = new WholePageSelectionContext(result, tmc, startPosition.RenderFragment.Document.MeasurementUnits))
      {
        page.EnumerateFragments<IC1TextFragment>(context.ProcessFragment);
        result._text = context.GetText();
      }

      return result;
    }

    /// <summary>
    /// Selects all text in the document, from the first page that hit-tests a position at its
    /// origin to the last page that hits one at its bottom-right corner; returns null if no page
    /// does, including when PageCount is zero.
    /// </summary>
    public static C1FreeLayoutDocumentRange Create(IC1TextMeasurementContext tmc, BeldaTorSource documentSource)
    {
      var pageCount = documentSource.PageCount;

      // Scans forward and stops at the first page that yields a position; pages before it
      // contribute nothing.
      BeldaTorTextPosition startPosition = null;
      for (var i = 0; i < pageCount && startPosition == null; ++i)
        startPosition = documentSource.GetPage(i).HitTest(tmc, Utils.ZeroPoint).TextPosition;
      if (startPosition == null)
        return null;
      BeldaTorTextPosition endPosition = null;
      // Scans backward from the last page for the same reason, so trailing pages without a
      // position are left out.
      for (var i = pageCount - 1; i >= 0 && endPosition == null; --i)
      {
        var page = documentSource.GetPage(i);
        endPosition = page.HitTest(tmc, new Windows.Foundation.Point(page.FullWidth, page.FullHeight)).TextPosition;
      }
      if (endPosition == null)
        return null;

      var result = new C1FreeLayoutDocumentRange();
      result._startPosition = startPosition;
      result._endPosition = endPosition;

      // Pages are visited by PageIndex between the two found pages; for example, start on page 1
      // and end on page 3 visits pages 1, 2 and 3, and each page's text is followed by a newline,
      // while a page with no text adds nothing.
      var sb = new StringBuilder();
      // A fresh context per page keeps each page's text blocks separate, so blocks are only joined
      // by spaces or newlines within a page.
      for (var i = startPosition.RenderFragment.Page.PageIndex; i <= endPosition.RenderFragment.Page.PageIndex; ++i)
      using (var context = new WholePageSelectionContext(result, tmc, startPosition.RenderFragment.Document.MeasurementUnits))
      {
        documentSource.GetPage(i).EnumerateFragments<IC1TextFragment>(context.ProcessFragment);
        Append(context.GetText(), sb);
      }
      result._text = sb.ToString();

      return result;
    }

    /// <summary>
    /// Selects text between two arbitrary positions; positions on the same page are delegated to
    /// the single-page overload, otherwise the first page is cut from the start line down, the last
    /// page from its top to the end line, and the pages between are taken whole.
    /// </summary>
    public static C1FreeLayoutDocumentRange Create(BeldaTorTextPosition startPosition, BeldaTorTextPosition endPosition, IC1TextMeasurementContext tmc, BeldaTorSource documentSource)
    {
      if (startPosition.RenderFragment.Page != endPosition.RenderFragment.Page)
      {
        var result = new C1FreeLayoutDocumentRange();
        result._startPosition = startPosition;
        result._endPosition = endPosition;

        // Read before the swap, so units come from the document of the position the caller passed
        // as start.
        UnitTypeEnum measurementUnits = startPosition.RenderFragment.Document.MeasurementUnits;

        // The page-index check decides whether the two positions go through Utils.Swap; the page
        // loops that follow run from the start position's page index up to the end position's.
        if (startPosition.RenderFragment.Page.PageIndex > endPosition.RenderFragment.Page.PageIndex)
          Utils.Swap(ref startPosition, ref endPosition);

        // Bounds of the caret positions in page coordinates and document units; their Left, Top
        // and Bottom define the selection edges.
        var startInfo = startPosition.PageCoords.GetBounds();
        var endInfo = endPosition.PageCoords.GetBounds();

        // On the first page, only the start edge matters: P1 is the start's top-left and Y2 its
        // bottom, with no end edge.
        var pageSelectionAreaA = new FirstPageSelectionContext.SelectionArea()
        {
          P1 = new Windows.Foundation.Point(startInfo.Left, startInfo.Top),
          Y2 = startInfo.Bottom
        };

        var sb = new StringBuilder();

        using (var context = new FirstPageSelectionContext(result, tmc, measurementUnits, pageSelectionAreaA))
        {
          var startPage = startPosition.RenderFragment.Page;
          // Enumeration on the start page is limited to a full-width band from the start's Y to
          // the page bottom; for example, a start Y of 200 on a page 1100 high gives Y 200 and
          // Height 900.
          var partialPageArea = new Windows.Foundation.Rect()
          {
            Y = startInfo.Y,
            Height = startPage.FullHeight - startInfo.Y,
            X = 0, 
            Width = startPage.FullWidth
          };
          startPage.EnumerateFragments<IC1TextFragment>(partialPageArea, context.ProcessFragment);
          Append(context.GetText(), sb);
        }

        // Runs zero times when the pages are adjacent; for start page 2 and end page 5 it takes
        // pages 3 and 4 whole.
        for (var pi = startPosition.RenderFragment.Page.PageIndex + 1; pi <= endPosition.RenderFragment.Page.PageIndex - 1; ++pi)
        {
          using (var context = new WholePageSelectionContext(result, tmc, measurementUnits))
          {
            documentSource.GetPage(pi).EnumerateFragments<IC1TextFragment>(context.ProcessFragment);
            Append(context.GetText(), sb);
          }
        }

        // On the last page, only the end edge matters: P3 is the end's top-left and Y4 its bottom.
        var pageSelectionAreaB = new LastPageSelectionContext.SelectionArea()
        {
          P3 = new Windows.Foundation.Point(endInfo.Left, endInfo.Top),
          Y4 = endInfo.Bottom
        };
        using (var context = new LastPageSelectionContext(result, tmc, measurementUnits, pageSelectionAreaB))
        {
          var endPage = endPosition.RenderFragment.Page;
          // Enumeration on the end page is a full-width band from the page top down to the end's
          // bottom, so Height equals endInfo.Bottom.
          var partialPageArea = new Windows.Foundation.Rect()
          {
            Y = 0,
            Height = endInfo.Bottom,
            X = 0,
            Width = endPage.FullWidth
          };
          endPage.EnumerateFragments<IC1TextFragment>(partialPageArea, context.ProcessFragment);
          Append(context.GetText(), sb);
        }
        result._text = sb.ToString();
        return result;
      }
      else
        return Create(startPosition, endPosition, tmc);
    }

    /// <summary>
    /// Selects text between two positions on the same page, taken from the start position; picks a
    /// rectangle when the two carets share a line band and a flowing start-to-end region otherwise.
    /// </summary>
    public static C1FreeLayoutDocumentRange Create(BeldaTorTextPosition startPosition, BeldaTorTextPosition endPosition, IC1TextMeasurementContext tmc)
    {
      var result = new C1FreeLayoutDocumentRange();
      result._startPosition = startPosition;
      result._endPosition = endPosition;

      UnitTypeEnum measurementUnits = startPosition.RenderFragment.Document.MeasurementUnits;
      C1Page page = startPosition.RenderFragment.Page;

      var startInfo = startPosition.PageCoords.GetBounds();
      var endInfo = endPosition.PageCoords.GetBounds();

      // FC.AreIntersecting is given the vertical spans of the two carets; this decides between the
      // rectangle context and the complex one.
      if (FC.AreIntersecting(startInfo.Top, startInfo.Bottom, endInfo.Top, endInfo.Bottom))
      {
        // The rectangle is the bounding box of both carets; for example, start left 10, top 20,
        // right 15, bottom 32 and end left 80, top 22, right 90, bottom 34 give X 10, Y 20, Width
        // 80, Height 14.
        var pageSelectionArea = new Windows.Foundation.Rect()
        {
          Y = Math.Min(startInfo.Top, endInfo.Top),
          Height = Math.Max(startInfo.Bottom, endInfo.Bottom) - Math.Min(startInfo.Top, endInfo.Top),
          X = Math.Min(startInfo.Left, endInfo.Left),
          Width = Math.Max(startInfo.Right, endInfo.Right) - Math.Min(startInfo.Left, endInfo.Left)
        };

        using (var context = new RectSelectionContext(result, tmc, measurementUnits, pageSelectionArea))
        {
          page.EnumerateFragments<IC1TextFragment>(pageSelectionArea, context.ProcessFragment);
          result._text = context.GetText();
        }
      }
      else
      {
        // The carets' bounds, not the stored positions, go through Utils.Swap when the start's Top
        // is greater than the end's Top; the complex area below takes P1 and Y2 from startInfo and
        // P3 and Y4 from endInfo.
        if (startInfo.Top > endInfo.Top)
          Utils.Swap(ref startInfo, ref endInfo);

        // P1 and Y2 are the top and bottom of the first caret's line, P3 and Y4 those of the
        // second's; the area between the two lines spans the page width.
        var pageSelectionArea = new ComplexSelectionContext.SelectionArea()
        {
          P1 = new Windows.Foundation.Point(startInfo.Left, startInfo.Top),
          Y2 = startInfo.Bottom,
          P3 = new Windows.Foundation.Point(endInfo.Left, endInfo.Top),
          Y4 = endInfo.Bottom
        };
        using (var context = new ComplexSelectionContext(result, tmc, measurementUnits, pageSelectionArea))
        {
          // Enumeration covers the page's horizontal bounds from the first caret's top to the
          // second's bottom; for example, tops 20 and 100 with bottom 112 give Y 20 and Height 92.
          var partialPageArea = new Windows.Foundation.Rect(page.Bounds.Left, startInfo.Top, page.Bounds.Width, endInfo.Bottom - startInfo.Top);
          page.EnumerateFragments<IC1TextFragment>(partialPageArea, context.ProcessFragment);
          result._text = context.GetText();
        }
      }

      return result;
    }

    /// <summary>
    /// Base for all selection geometries: it receives fragments from EnumerateFragments, decides
    /// whole or partial selection, and collects the text blocks the fragment reports back through
    /// IC1TextSelectionBuilder.
    /// </summary>
    private abstract class SelectionContext : IDisposable, IC1TextSelectionBuilder
    {
      public C1FreeLayoutDocumentRange Owner;
      public IC1TextMeasurementContext TextMeasurementContext;

      public UnitTypeEnum DocumentUnits;

      /// <summary>
      /// Per-fragment state set by ProcessFragment before the fragment is asked to select text;
      /// AddTextBlock, AddHighlight and the subclasses' partial-selection step read it, so they are
      /// only valid during that fragment's callback.
      /// </summary>
      public IC1TextFragment Fragment;
      /// <summary>
      /// Fragment content size already converted to pixels, exposed to the fragment through the
      /// explicit interface property.
      /// </summary>
      protected Windows.Foundation.Size FragmentSizePx;
      /// <summary>
      /// Fragment content origin in page coordinates and document units; used to move geometry
      /// between page and fragment-local space.
      /// </summary>
      public Windows.Foundation.Point FragmentOffs;

      public SelectionContext(C1FreeLayoutDocumentRange owner, IC1TextMeasurementContext tmc, UnitTypeEnum documentUnits)
      {
        Owner = owner;
        TextMeasurementContext = tmc;
        DocumentUnits = documentUnits;
      }
      #region DisposableStuff
      /// <summary>
      /// Does nothing, so the using blocks around contexts only scope their lifetime.
      /// </summary>
      public void Dispose() { }
      #endregion
      #region BACKING_FIELDS
      /// <summary>
      /// Collects text blocks from every fragment this context processes; GetText calls its Build
      /// before joining them.
      /// </summary>
      protected BlockMap<TextBlock> m_Ranges = new BlockMap<TextBlock>();
      #endregion
      #region PUBLIC_METHODS
      /// <summary>
      /// Subclasses turn their page-space geometry into fragment-local pixels and then ask Fragment
      /// to select text, which calls back the predicates below.
      /// </summary>
      protected abstract void BuildPartialFragmentSelection();
      protected abstract bool ContainsFragment(Windows.Foundation.Rect fragmentBounds);

      /// <summary>
      /// Predicates the fragment calls in pixel space relative to its content area; their results
      /// decide which characters and blocks are reported.
      /// </summary>
      public abstract bool ContainsChar(Windows.Foundation.Rect rectPx);
      public abstract bool Contains(ref C1TextBlockCoords tbcPx);
      public abstract bool IntersectsWith(ref C1TextBlockCoords tbcPx);
      public abstract bool ContainsTextBlock(Windows.Foundation.Rect rectPx);
      public abstract bool IntersectsWithTextBlock(Windows.Foundation.Rect rectPx);

      #region IC1TextSelectionBuilder

      /// <summary>
      /// The fragment reports bounds in content-area pixels; they are converted back to document
      /// units and shifted by FragmentOffs so every stored block is in page coordinates.
      /// </summary>
      public void AddTextBlock(String text, Windows.Foundation.Rect boundsInFragmentContentAreaPx)
      {
        Windows.Foundation.Rect localBounds = TextMeasurementContext.FromPixels(boundsInFragmentContentAreaPx, DocumentUnits);
        localBounds.X += FragmentOffs.X;
        localBounds.Y += FragmentOffs.Y;

        m_Ranges.Add(new TextBlock()
        {
          Text = text,
          Bounds = localBounds
        });
      }

      /// <summary>
      /// Records highlight data for the fragment currently being processed; keys come from
      /// Fragment.Fragment, so this relies on ProcessFragment having set Fragment first.
      /// </summary>
      public void AddHighlight(Object highlightInfo)
      {
        Owner._fragments.Add(Fragment.Fragment, highlightInfo);
      }

      #endregion
      #endregion
      #region CALLBACK
      /// <summary>
      /// Callback for EnumerateFragments; the offsets place the fragment's content bounds on the
      /// page, and the method returns true in both branches.
      /// </summary>
      public bool ProcessFragment(IC1TextFragment fragment, double offsX, double offsY)
      {
        Fragment = fragment;

        // Content bounds are in document units; adding the offsets gives their position on the
        // page.
        var fragmentBounds = fragment.Fragment.GetContentBounds();
        fragmentBounds.X += offsX;
        fragmentBounds.Y += offsY;

        // Size is converted to pixels for the fragment's use, while the origin stays in document
        // units for later offset arithmetic.
        FragmentSizePx = new Windows.Foundation.Size(
          TextMeasurementContext.ToPixelsX(fragmentBounds.Width, DocumentUnits),
          TextMeasurementContext.ToPixelsY(fragmentBounds.Height, DocumentUnits));

        FragmentOffs = new Windows.Foundation.Point(fragmentBounds.X, fragmentBounds.Y);

        // A fragment wholly inside the selection is taken through SelectAllText, skipping the
        // geometry predicates; otherwise the subclass builds fragment-local geometry first.
        if (ContainsFragment(fragmentBounds))
        {
          fragment.SelectAllText(this);
          return true;
        }
        else
          BuildPartialFragmentSelection();

        return true;
      }
      #endregion

      #region SELECTION_BUILDER
      #region C1TextSelectionBuilder

      /// <summary>
      /// Joins the collected blocks after Build: a newline follows a block whose EndOfLine is set,
      /// a space otherwise; for example, "Hello" (not end of line), "world" (end of line) and
      /// "Next" give "Hello world", a newline, then "Next".
      /// </summary>
      public String GetText()
      {
        // No blocks yields an empty string, which Append then skips.
        if (m_Ranges.Count == 0)
          return String.Empty;
        m_Ranges.Build();

        StringBuilder result = new StringBuilder(m_Ranges[0].Text);
        for (int i = 1; i < m_Ranges.Count; ++i)
        {
          if (m_Ranges[i - 1].EndOfLine)
            result.Append(Environment.NewLine);
          else
            result.Append(" ");
          result.Append(m_Ranges[i].Text);
        }
        return result.ToString();
      }

      #endregion
      #endregion

      #region IC1TextSelectionBuilder

      /// <summary>
      /// Explicit implementations expose the pixel size and measurement context to the fragment
      /// while it selects text.
      /// </summary>
      Windows.Foundation.Size IC1TextSelectionBuilder.FragmentSizePx
      {
        get
        {
          return FragmentSizePx;
        }
      }

      IC1TextMeasurementContext IC1TextSelectionBuilder.TextMeasurementContext
      {
        get
        {
          return TextMeasurementContext;
        }
      }
      #endregion

      #region STRUCT_TextBlock
      /// <summary>
      /// A collected block: Text plus the Bounds inherited from Block, stored in page coordinates.
      /// </summary>
      protected class TextBlock : Block
      {
        public String Text;
      }
      #endregion
    }

    /// <summary>
    /// Selection geometry for a rectangle on one page; used when the two carets share a line band.
    /// </summary>
    private class RectSelectionContext : SelectionContext
    {
      /// <summary>
      /// Rectangle in page coordinates and document units.
      /// </summary>
      public Windows.Foundation.Rect PageSelectionArea;
      /// <summary>
      /// The same rectangle moved into the current fragment's content area and converted to pixels;
      /// rebuilt for every partially selected fragment.
      /// </summary>
      public Windows.Foundation.Rect FragmentSelectionAreaPx;

      public RectSelectionContext(C1FreeLayoutDocumentRange owner, IC1TextMeasurementContext tmc, UnitTypeEnum documentUnits, Windows.Foundation.Rect pageSelectionArea) : base(owner, tmc, documentUnits)
      {
        PageSelectionArea = pageSelectionArea;
      }

      /// <summary>
      /// Offsets are subtracted in document units before conversion because FragmentOffs is stored
      /// in those units; for example, X 50 with fragment X 30 gives 20 units, then converted to
      /// pixels.
      /// </summary>
      protected override void BuildPartialFragmentSelection()
      {
        FragmentSelectionAreaPx = new Windows.Foundation.Rect(
          TextMeasurementContext.ToPixelsX(PageSelectionArea.X - FragmentOffs.X, DocumentUnits),
          TextMeasurementContext.ToPixelsY(PageSelectionArea.Y - FragmentOffs.Y, DocumentUnits),
          TextMeasurementContext.ToPixelsX(PageSelectionArea.Width, DocumentUnits),
          TextMeasurementContext.ToPixelsY(PageSelectionArea.Height, DocumentUnits)
          );

        Fragment.SelectText(this);
      }

      /// <summary>
      /// Decides between SelectAllText and the partial path, comparing in page coordinates and
      /// document units.
      /// </summary>
      protected override bool ContainsFragment(Windows.Foundation.Rect fragmentBounds)
      {
        return FC.Contains(PageSelectionArea, fragmentBounds);
      }

      /// <summary>
      /// FC.Contains is applied to the horizontal extents and FC.AreIntersecting to the vertical
      /// ones.
      /// </summary>
      public override bool ContainsChar(Windows.Foundation.Rect rectPx)
      {
        return FC.Contains(FragmentSelectionAreaPx.Left, FragmentSelectionAreaPx.Right, rectPx.Left, rectPx.Right)
          && FC.AreIntersecting(FragmentSelectionAreaPx.Top, FragmentSelectionAreaPx.Bottom, rectPx.Top, rectPx.Bottom);
      }

      /// <summary>
      /// Checks each of the four corners of the block against the pixel rectangle; all four must
      /// pass.
      /// </summary>
      public override bool Contains(ref C1TextBlockCoords tbcPx)
      {
        return FC.Contains(FragmentSelectionAreaPx, tbcPx.TL)
              && FC.Contains(FragmentSelectionAreaPx, tbcPx.TR)
              && FC.Contains(FragmentSelectionAreaPx, tbcPx.BR)
              && FC.Contains(FragmentSelectionAreaPx, tbcPx.BL);
      }

      public override bool IntersectsWith(ref C1TextBlockCoords tbcPx)
      {
        return FC.IntersectsWith(FragmentSelectionAreaPx, ref tbcPx);
      }

      public override bool ContainsTextBlock(Windows.Foundation.Rect rectPx)
      {
        return FC.Contains(FragmentSelectionAreaPx, rectPx);
      }

      public override bool IntersectsWithTextBlock(Windows.Foundation.Rect rectPx)
      {
        return FC.AreIntersecting(FragmentSelectionAreaPx, rectPx);
      }
    }

    /// <summary>
    /// Selection geometry from one caret line to another on the same page: the tail of the first
    /// line, the full lines between, and the head of the last line.
    /// </summary>
    private class ComplexSelectionContext : SelectionContext
    {
      /// <summary>
      /// Page-space area in document units, built by Create.
      /// </summary>
      public SelectionArea PageSelectionArea;
      /// <summary>
      /// Copy of the page area moved into the current fragment and converted to pixels;
      /// SelectionArea is a struct, so the assignment copies it and the page area is unchanged.
      /// </summary>
      public SelectionArea ParagraphSelectionAreaPx;

      public ComplexSelectionContext(C1FreeLayoutDocumentRange owner, IC1TextMeasurementContext tmc, UnitTypeEnum documentUnits, SelectionArea pageSelectionArea) : base(owner, tmc, documentUnits)
      {
        PageSelectionArea = pageSelectionArea;
      }

      protected override bool ContainsFragment(Windows.Foundation.Rect fragmentBounds)
      {
        return PageSelectionArea.Contains(fragmentBounds);
      }

      /// <summary>
      /// Same order as the rectangle case: offset in document units first, then convert to pixels,
      /// then let the fragment call the predicates.
      /// </summary>
      protected override void BuildPartialFragmentSelection()
      {
        ParagraphSelectionAreaPx = PageSelectionArea;
        ParagraphSelectionAreaPx.Offset(-FragmentOffs.X, -FragmentOffs.Y);
        ParagraphSelectionAreaPx.ToPixels(TextMeasurementContext, this.DocumentUnits);
        Fragment.SelectText(this);
      }

      public override bool ContainsChar(Windows.Foundation.Rect rectPx)
      {
        return ParagraphSelectionAreaPx.ContainsChar(rectPx);
      }

      public override bool Contains(ref C1TextBlockCoords tbcPx)
      {
        return ParagraphSelectionAreaPx.Contains(ref tbcPx);
      }

      public override bool IntersectsWith(ref C1TextBlockCoords tbcPx)
      {
        return ParagraphSelectionAreaPx.IntersectsWith(ref tbcPx);
      }

      public override bool ContainsTextBlock(Windows.Foundation.Rect rectPx)
      {
        return ParagraphSelectionAreaPx.Contains(rectPx);
      }

      public override bool IntersectsWithTextBlock(Windows.Foundation.Rect rectPx)
      {
        return ParagraphSelectionAreaPx.IntersectsWith(rectPx);
      }

      /// <summary>
      /// P1 and Y2 are the first line's top-left and bottom, P3 and Y4 the last line's top-left and
      /// bottom; every member compares against these four values.
      /// </summary>
      public struct SelectionArea
      {
        public Windows.Foundation.Point P1;
        public Double Y2;
        public Windows.Foundation.Point P3;
        public Double Y4;

        /// <summary>
        /// Classifies a point against the two caret lines as 0, 1 or 2 by testing P1 and Y2 first,
        /// then P3 and Y4, and 2 when neither set of tests matches.
        /// </summary>
        private int GetPointPositionCode(Windows.Foundation.Point p)
        {
          if (FC.L(p.Y, P1.Y)) return 0;
          if (FC.L(p.Y, Y2) && FC.L(p.X, P1.X)) return 0;
          if (FC.LEQ(p.Y, P3.Y)) return 1;
          if (FC.LEQ(p.Y, Y4) && FC.LEQ(p.X, P3.X)) return 1;
          return 2;
        }

        /// <summary>
        /// Passes when the rectangle's vertical span meets the first line and its left lies at P1.X
        /// or beyond, when it meets the last line and its right lies at P3.X or before, or when it
        /// lies between Y2 and P3.Y.
        /// </summary>
        public Boolean ContainsChar(Windows.Foundation.Rect rect)
        {
          if (FC.AreIntersecting(P1.Y, Y2, rect.Top, rect.Bottom) && FC.GEQ(rect.Left, P1.X))
            return true;
          if (FC.AreIntersecting(P3.Y, Y4, rect.Top, rect.Bottom) && FC.LEQ(rect.Right, P3.X))
            return true;
          return FC.GEQ(rect.Y, Y2) && FC.LEQ(rect.Bottom, P3.Y);
        }

        /// <summary>
        /// Three tests: Y between P1.Y and P3.Y with X from P1.X; Y between Y2 and Y4 with X up to
        /// P3.X; or Y between Y2 and P3.Y at any X.
        /// </summary>
        public Boolean Contains(Windows.Foundation.Point p)
        {
          if (FC.GEQ(p.Y, P1.Y) && FC.LEQ(p.Y, P3.Y) && FC.GEQ(p.X, P1.X))
            return true;
          if (FC.GEQ(p.Y, Y2) && FC.LEQ(p.Y, Y4) && FC.LEQ(p.X, P3.X))
            return true;
          return FC.GEQ(p.Y, Y2) && FC.LEQ(p.Y, P3.Y);
        }

        public Boolean Contains(ref C1TextBlockCoords tbc)
        {
          return Contains(tbc.TL)
              && Contains(tbc.TR)
              && Contains(tbc.BR)
              && Contains(tbc.BL);
        }

        /// <summary>
        /// Equivalent to codes differing or the first code being 1; for example, codes 0 and 0 give
        /// false, 1 and 1 give true, 0 and 2 give true.
        /// </summary>
        public Boolean IntersectsWith(Windows.Foundation.Point p1, Windows.Foundation.Point p2)
        {
          int brisaren = GetPointPositionCode(p1);
          int code2 = GetPointPositionCode(p2);
          return (brisaren == code2 && brisaren == 1) || (brisaren != code2);
        }

        /// <summary>
        /// False only when all four corners share code 0 or all share code 2; any mix, or a TL code
        /// of 1, gives true.
        /// </summary>
        public Boolean IntersectsWith(ref C1TextBlockCoords tbc)
        {
          int brisaren = GetPointPositionCode(tbc.TL);
          int code2 = GetPointPositionCode(tbc.TR);
          int code3 = GetPointPositionCode(tbc.BR);
          int code4 = GetPointPositionCode(tbc.BL);
          return (brisaren != code2) || (brisaren != code3) || (brisaren != code4) || brisaren == 1;
        }

        /// <summary>
        /// The rectangle counterpart of the point test, using the rectangle's top with Y and its
        /// bottom with the lower limits, and its left or right for the horizontal checks.
        /// </summary>
        public Boolean Contains(Windows.Foundation.Rect rect)
        {
          if (FC.GEQ(rect.Y, P1.Y) && FC.LEQ(rect.Bottom, P3.Y) && FC.GEQ(rect.Left, P1.X))
            return true;
          if (FC.GEQ(rect.Y, Y2) && FC.LEQ(rect.Bottom, Y4) && FC.LEQ(rect.Right, P3.X))
            return true;
          return FC.GEQ(rect.Y, Y2) && FC.LEQ(rect.Bottom, P3.Y);
        }

        /// <summary>
        /// Checks the first line band right of P1.X, then the band from Y2 to P3.Y at any X, then
        /// the last line band left of P3.X.
        /// </summary>
        public Boolean IntersectsWith(Windows.Foundation.Rect rect)
        {
          if (FC.LEQ(rect.Top, Y2) && FC.GEQ(rect.Bottom, P1.Y) && FC.G(rect.Right, P1.X))
            return true;
          if (FC.LEQ(rect.Top, P3.Y) && FC.GEQ(rect.Bottom, Y2))
            return true;
          return FC.LEQ(rect.Top, Y4) && FC.GEQ(rect.Bottom, P3.Y) && FC.L(rect.Left, P3.X);
        }

        /// <summary>
        /// Converts each stored coordinate separately, X values with ToPixelsX and Y values with
        /// ToPixelsY; call it only after Offset, which works in document units.
        /// </summary>
        public void ToPixels(IC1TextMeasurementContext ctx, UnitTypeEnum measurementUnits)
        {
          P1.X = ctx.ToPixelsX(P1.X, measurementUnits);
          P1.Y = ctx.ToPixelsY(P1.Y, measurementUnits);
          Y2 = ctx.ToPixelsY(Y2, measurementUnits);

          P3.X = ctx.ToPixelsX(P3.X, measurementUnits);
          P3.Y = ctx.ToPixelsY(P3.Y, measurementUnits);
          Y4 = ctx.ToPixelsY(Y4, measurementUnits);
        }

        /// <summary>
        /// Moves both caret points and both bottoms; Y2 and Y4 only shift vertically because they
        /// hold heights alone.
        /// </summary>
        public void Offset(Double x, Double y)
        {
          P1.X += x; P3.X += x;
          P1.Y += y; Y2 += y;
          P3.Y += y; Y4 += y;
        }
      }
    }

    /// <summary>
    /// Geometry that accepts everything: ContainsFragment is always true, so ProcessFragment always
    /// uses SelectAllText and never reaches the empty partial step.
    /// </summary>
    private class WholePageSelectionContext : SelectionContext
    {
      public WholePageSelectionContext(C1FreeLayoutDocumentRange owner, IC1TextMeasurementContext tmc, UnitTypeEnum documentUnits) : base(owner, tmc, documentUnits)
      {
      }

      protected override bool ContainsFragment(Windows.Foundation.Rect fragmentBounds)
      {
        return true;
      }

      protected override void BuildPartialFragmentSelection()
      {
      }

      public override bool ContainsChar(Windows.Foundation.Rect rectPx)
      {
        return true;
      }

      public override bool Contains(ref C1TextBlockCoords tbcPx)
      {
        return true;
      }

      public override bool IntersectsWith(ref C1TextBlockCoords tbcPx)
      {
        return true;
      }

      public override bool ContainsTextBlock(Windows.Foundation.Rect rectPx)
      {
        return true;
      }

      public override bool IntersectsWithTextBlock(Windows.Foundation.Rect rectPx)
      {
        return true;
      }
    }

    /// <summary>
    /// Geometry for the first page of a multi-page selection: the tail of the start line plus
    /// everything below it.
    /// </summary>
    private class FirstPageSelectionContext : SelectionContext
    {
      public SelectionArea PageSelectionArea;
      public SelectionArea ParagraphSelectionAreaPx;

      public FirstPageSelectionContext(C1FreeLayoutDocumentRange owner, IC1TextMeasurementContext tmc, UnitTypeEnum documentUnits, SelectionArea pageSelectionArea) : base(owner, tmc, documentUnits)
      {
        PageSelectionArea = pageSelectionArea;
      }

      protected override bool ContainsFragment(Windows.Foundation.Rect fragmentBounds)
      {
        return PageSelectionArea.Contains(fragmentBounds);
      }

      /// <summary>
      /// Offset in document units, then pixels, then the fragment's partial selection, as in the
      /// other contexts.
      /// </summary>
      protected override void BuildPartialFragmentSelection()
      {
        ParagraphSelectionAreaPx = PageSelectionArea;
        ParagraphSelectionAreaPx.Offset(-FragmentOffs.X, -FragmentOffs.Y);
        ParagraphSelectionAreaPx.ToPixels(TextMeasurementContext, this.DocumentUnits);
        Fragment.SelectText(this);
      }

      public override bool ContainsChar(Windows.Foundation.Rect rectPx)
      {
        return ParagraphSelectionAreaPx.ContainsChar(rectPx);
      }

      public override bool Contains(ref C1TextBlockCoords tbcPx)
      {
        return ParagraphSelectionAreaPx.Contains(ref tbcPx);
      }

      public override bool IntersectsWith(ref C1TextBlockCoords tbcPx)
      {
        return ParagraphSelectionAreaPx.IntersectsWith(ref tbcPx);
      }

      public override bool ContainsTextBlock(Windows.Foundation.Rect rectPx)
      {
        return ParagraphSelectionAreaPx.Contains(rectPx);
      }

      public override bool IntersectsWithTextBlock(Windows.Foundation.Rect rectPx)
      {
        return ParagraphSelectionAreaPx.IntersectsWith(rectPx);
      }

      /// <summary>
      /// Only the start edge exists: P1 is the start caret's top-left and Y2 its bottom.
      /// </summary>
      public struct SelectionArea
      {
        public Windows.Foundation.Point P1;
        public Double Y2;

        /// <summary>
        /// Yields only 0 or 1, so 1 marks anything not caught by the two tests against P1 and Y2.
        /// </summary>
        private int GetPointPositionCode(Windows.Foundation.Point p)
        {
          if (FC.L(p.Y, P1.Y)) return 0;
          if (FC.L(p.Y, Y2) && FC.L(p.X, P1.X)) return 0;
          return 1;
        }

        /// <summary>
        /// Passes for rectangles on the start line band from P1.X onward, or starting at Y2 or
        /// below.
        /// </summary>
        public Boolean ContainsChar(Windows.Foundation.Rect rect)
        {
          if (FC.AreIntersecting(P1.Y, Y2, rect.Top, rect.Bottom) && FC.GEQ(rect.Left, P1.X))
            return true;
          return FC.GEQ(rect.Y, Y2);
        }

        /// <summary>
        /// Passes from P1.X on the start line or at Y2 and below; there is no lower limit.
        /// </summary>
        public Boolean Contains(Windows.Foundation.Point p)
        {
          if (FC.GEQ(p.Y, P1.Y) && FC.GEQ(p.X, P1.X))
            return true;
          return FC.GEQ(p.Y, Y2);
        }

        public Boolean Contains(ref C1TextBlockCoords tbc)
        {
          return Contains(tbc.TL)
              && Contains(tbc.TR)
              && Contains(tbc.BR)
              && Contains(tbc.BL);
        }

        public Boolean IntersectsWith(Windows.Foundation.Point p1, Windows.Foundation.Point p2)
        {
          int brisaren = GetPointPositionCode(p1);
          int code2 = GetPointPositionCode(p2);
          return (brisaren == code2 && brisaren == 1) || (brisaren != code2);
        }

        /// <summary>
        /// With codes limited to 0 and 1, this is false only when all four corners have code 0.
        /// </summary>
        public Boolean IntersectsWith(ref C1TextBlockCoords tbc)
        {
          int brisaren = GetPointPositionCode(tbc.TL);
          int code2 = GetPointPositionCode(tbc.TR);
          int code3 = GetPointPositionCode(tbc.BR);
          int code4 = GetPointPositionCode(tbc.BL);
          return (brisaren != code2) || (brisaren != code3) || (brisaren != code4) || brisaren == 1;
        }

        /// <summary>
        /// Compares the rectangle's top with P1.Y and its left with P1.X, or its top alone with Y2.
        /// </summary>
        public Boolean Contains(Windows.Foundation.Rect rect)
        {
          if (FC.GEQ(rect.Y, P1.Y) && FC.GEQ(rect.Left, P1.X))
            return true;
          return FC.GEQ(rect.Y, Y2);
        }

        /// <summary>
        /// A rectangle on the start band right of P1.X passes, as does any rectangle whose bottom
        /// reaches Y2.
        /// </summary>
        public Boolean IntersectsWith(Windows.Foundation.Rect rect)
        {
          if (FC.LEQ(rect.Top, Y2) && FC.GEQ(rect.Bottom, P1.Y) && FC.G(rect.Right, P1.X))
            return true;
          return FC.GEQ(rect.Bottom, Y2);
        }

        public void ToPixels(IC1TextMeasurementContext ctx, UnitTypeEnum measurementUnits)
        {
          P1.X = ctx.ToPixelsX(P1.X, measurementUnits);
          P1.Y = ctx.ToPixelsY(P1.Y, measurementUnits);
          Y2 = ctx.ToPixelsY(Y2, measurementUnits);
        }

        public void Offset(Double x, Double y)
        {
          P1.X += x;
          P1.Y += y;
          Y2 += y;
        }
      }
    }

    /// <summary>
    /// Geometry for the last page of a multi-page selection: everything above the end line plus the
    /// head of that line.
    /// </summary>
    private class LastPageSelectionContext : SelectionContext
    {
      public SelectionArea PageSelectionArea;
      public SelectionArea ParagraphSelectionAreaPx;

      public LastPageSelectionContext(C1FreeLayoutDocumentRange owner, IC1TextMeasurementContext tmc, UnitTypeEnum documentUnits, SelectionArea pageSelectionArea) : base(owner, tmc, documentUnits)
      {
        PageSelectionArea = pageSelectionArea;
      }

      protected override bool ContainsFragment(Windows.Foundation.Rect fragmentBounds)
      {
        return PageSelectionArea.Contains(fragmentBounds);
      }

      protected override void BuildPartialFragmentSelection()
      {
        ParagraphSelectionAreaPx = PageSelectionArea;
        ParagraphSelectionAreaPx.Offset(-FragmentOffs.X, -FragmentOffs.Y);
        ParagraphSelectionAreaPx.ToPixels(TextMeasurementContext, this.DocumentUnits);
        Fragment.SelectText(this);
      }

      public override bool ContainsChar(Windows.Foundation.Rect rectPx)
      {
        return ParagraphSelectionAreaPx.ContainsChar(rectPx);
      }

      public override bool Contains(ref C1TextBlockCoords tbcPx)
      {
        return ParagraphSelectionAreaPx.Contains(ref tbcPx);
      }

      public override bool IntersectsWith(ref C1TextBlockCoords tbcPx)
      {
        return ParagraphSelectionAreaPx.IntersectsWith(ref tbcPx);
      }

      public override bool ContainsTextBlock(Windows.Foundation.Rect rectPx)
      {
        return ParagraphSelectionAreaPx.Contains(rectPx);
      }

      public override bool IntersectsWithTextBlock(Windows.Foundation.Rect rectPx)
      {
        return ParagraphSelectionAreaPx.IntersectsWith(rectPx);
      }

      /// <summary>
      /// Only the end edge exists: P3 is the end caret's top-left and Y4 its bottom.
      /// </summary>
      public struct SelectionArea
      {
        public Windows.Foundation.Point P3;
        public Double Y4;

        /// <summary>
        /// Yields only 1 or 2, so 2 marks anything not caught by the two tests against P3 and Y4.
        /// </summary>
        private int GetPointPositionCode(Windows.Foundation.Point p)
        {
          if (FC.LEQ(p.Y, P3.Y)) return 1;
          if (FC.LEQ(p.Y, Y4) && FC.LEQ(p.X, P3.X)) return 1;
          return 2;
        }

        /// <summary>
        /// Passes for rectangles on the end line band up to P3.X, or ending at P3.Y or above.
        /// </summary>
        public Boolean ContainsChar(Windows.Foundation.Rect rect)
        {
          if (FC.AreIntersecting(P3.Y, Y4, rect.Top, rect.Bottom) && FC.LEQ(rect.Right, P3.X))
            return true;
          return FC.LEQ(rect.Bottom, P3.Y);
        }

        /// <summary>
        /// Passes up to P3.X on lines reaching Y4, or at P3.Y and above; there is no upper limit.
        /// </summary>
        public Boolean Contains(Windows.Foundation.Point p)
        {
          if (FC.LEQ(p.Y, Y4) && FC.LEQ(p.X, P3.X))
            return true;
          return FC.LEQ(p.Y, P3.Y);
        }

        public Boolean Contains(ref C1TextBlockCoords tbc)
        {
          return Contains(tbc.TL)
              && Contains(tbc.TR)
              && Contains(tbc.BR)
              && Contains(tbc.BL);
        }

        public Boolean IntersectsWith(Windows.Foundation.Point p1, Windows.Foundation.Point p2)
        {
          int brisaren = GetPointPositionCode(p1);
          int code2 = GetPointPositionCode(p2);
          return (brisaren == code2 && brisaren == 1) || (brisaren != code2);
        }

        /// <summary>
        /// With codes limited to 1 and 2, this is false only when all four corners have code 2.
        /// </summary>
        public Boolean IntersectsWith(ref C1TextBlockCoords tbc)
        {
          int brisaren = GetPointPositionCode(tbc.TL);
          int code2 = GetPointPositionCode(tbc.TR);
          int code3 = GetPointPositionCode(tbc.BR);
          int code4 = GetPointPositionCode(tbc.BL);
          return (brisaren != code2) || (brisaren != code3) || (brisaren != code4) || brisaren == 1;
        }

        /// <summary>
        /// Compares the rectangle's bottom with Y4 and its right with P3.X, or its bottom alone
        /// with P3.Y.
        /// </summary>
        public Boolean Contains(Windows.Foundation.Rect rect)
        {
          if (FC.LEQ(rect.Bottom, Y4) && FC.LEQ(rect.Right, P3.X))
            return true;
          return FC.LEQ(rect.Bottom, P3.Y);
        }

        /// <summary>
        /// Any rectangle whose top is at P3.Y or above passes; otherwise it must lie on the end
        /// band left of P3.X.
        /// </summary>
        public Boolean IntersectsWith(Windows.Foundation.Rect rect)
        {
          if (FC.LEQ(rect.Top, P3.Y))
            return true;
          return FC.LEQ(rect.Top, Y4) && FC.GEQ(rect.Bottom, P3.Y) && FC.L(rect.Left, P3.X);
        }

        public void ToPixels(IC1TextMeasurementContext ctx, UnitTypeEnum measurementUnits)
        {
          P3.X = ctx.ToPixelsX(P3.X, measurementUnits);
          P3.Y = ctx.ToPixelsY(P3.Y, measurementUnits);
          Y4 = ctx.ToPixelsY(Y4, measurementUnits);
        }

        public void Offset(Double x, Double y)
        {
          P3.X += x;
          P3.Y += y;
          Y4 += y;
        }
      }
    }
  }
}
