/*
 * Builds text ranges for a paged free-layout document by hit-testing page positions and collecting
 * the text of text fragments that fall inside a selection shape. The static Create overloads pick
 * a selection context for each shape: a whole page, a rectangle on one line, a band of lines on
 * one page, or first, middle and last page pieces for spans across pages. Each overload then
 * enumerates a page's text fragments through that context's ProcessFragment. The context either
 * takes a fragment's whole text, or moves its area into the fragment's pixel space and lets the
 * fragment call back into its Contains and IntersectsWith tests, gathering blocks through
 * AddTextBlock and highlight data through AddHighlight. GetText then orders and joins the blocks,
 * and the range keeps the joined text, both positions and per-fragment highlight objects.
 */
using System;
using System.Collections.Generic;
using System.Text;
using C1.Win.BeldaTor.Util;
using C1.Win.BeldaTor;
using C1.Win.Interop;

namespace C1.Win.BeldaTor
{
	/// <summary>
	/// Represents a range of text for <see cref="T:C1.Win.BeldaTor.C1FreeLayoutDocumentViewer"/>.
	/// </summary>
	internal class C1FreeLayoutDocumentRange : BeldaTorRange
	{
		/// <summary>
		/// Joined selected text, set once by a Create overload; when several pages are joined,
		/// Append puts a line break after each page's non-empty text.
		/// </summary>
		private string _text;

		/// <summary>
		/// Endpoints as passed in or found by hit-testing; the multi-page overload stores them
		/// before it swaps, so the start may lie on a later page than the end.
		/// </summary>
		private BeldaTorTextPosition _startPosition;
		private BeldaTorTextPosition _endPosition;

		/// <summary>
		/// Highlight info per fragment, filled by SelectionContext.AddHighlight; Dictionary.Add
		/// throws on a repeated key, so one fragment may add only one highlight per range.
		/// </summary>
		private Dictionary<RenderFragment, object> _fragments = new Dictionary<RenderFragment, object>();

		/// <summary>
		/// Private so that instances come only from the Create overloads, which set every field.
		/// </summary>
		private C1FreeLayoutDocumentRange() { }

		/// <inheritdoc />
		public override object GetFragmentRange(RenderFragment fragment)
		{
			object result;
			// TryGetValue leaves result null for a fragment that reported no highlight, so null
			// means the fragment has no part in this range.
			_fragments.TryGetValue(fragment, out result);
			return result;
		}

		/// <inheritdoc />
		public override string GetText()
		{
			return _text;
		}

		public override void GetPositions(out BeldaTorTextPosition start, out BeldaTorTextPosition end)
		{
			start = _startPosition;
			end = _endPosition;
		}

		/// <summary>
		/// Skips null or empty text so a page with nothing selected adds no blank line; otherwise a
		/// line break follows each chunk, e.g. "ab", "", "cd" gives "ab", newline, "cd", newline.
		/// </summary>
		private static void Append(string s, StringBuilder sb)
		{
			if (string.IsNullOrEmpty(s)) { return; }

			sb.Append(s);
			sb.Append(Environment.NewLine);
		}

		/// <summary>
		/// Selects one whole page: hit tests at the origin and at the bottom-right corner give the
		/// first and last text positions, and null comes back when either test finds no text.
		/// </summary>
		static public C1FreeLayoutDocumentRange Create(C1.Win.BeldaTor.Util.IC1TextMeasurementContext tmc, C1.Win.BeldaTor.C1Page page)
		{
			var startPosition = page.HitTest(tmc, Utils.ZeroPoint).TextPosition;
			if (startPosition == null) { return null; }

			var endPosition = page.HitTest(tmc, new Point(page.FullWidth, page.FullHeight)).TextPosition;
			if (endPosition == null) { return null; }

			var range = new C1FreeLayoutDocumentRange();
			range._startPosition = startPosition;
			range._endPosition = endPosition;

			// Units come from the start position's document and are used to turn fragment bounds
			// into pixels; the whole-page context takes every text fragment in full.
			using (var selCtx = new WholePageSelectionContext(range, tmc, startPosition.RenderFragment.Document.MeasurementUnits))
			{
				page.EnumerateFragments<IC1TextFragment>(selCtx.ProcessFragment);
				range._text = selCtx.GetText();
			}

			return range;
		}

		/// <summary>
		/// Whole document: scans forward from the first page until a hit test at the origin finds
		/// text, then backward from the last page testing its bottom-right corner; with zero pages
		/// neither loop runs and null is returned.
		/// </summary>
		static public C1FreeLayoutDocumentRange Create(C1.Win.BeldaTor.Util.IC1TextMeasurementContext tmc, C1.Win.BeldaTor.BeldaTorSource documentSource)
		{
			int pageCount = documentSource.PageCount;

			BeldaTorTextPosition startPosition = null;
			for (int i = 0; i < pageCount && startPosition == null; i++)
			{
				startPosition = documentSource.GetPage(i).HitTest(tmc, Utils.ZeroPoint).TextPosition;
			}
			if (startPosition == null) { return null; }

			BeldaTorTextPosition endPosition = null;
			for (int i = pageCount - 1; i >= 0 && endPosition == null; i--)
			{
				var page = documentSource.GetPage(i);
				endPosition = page.HitTest(tmc, new Point(page.FullWidth, page.FullHeight)).TextPosition;
			}
			if (endPosition == null) { return null; }

			var range = new C1FreeLayoutDocumentRange();
			range._startPosition = startPosition;
			range._endPosition = endPosition;

			StringBuilder sb = new StringBuilder();
			// Visits only pages from the start position's page to the end position's page, so
			// textless pages before and after are skipped; each page gets its own context, so its
			// blocks are ordered apart from other pages.
			for (int i = startPosition.RenderFragment.Page.PageIndex; i <= endPosition.RenderFragment.Page.PageIndex; i++)
			{
				using (var selCtx = new WholePageSelectionContext(range, tmc, startPosition.RenderFragment.Document.MeasurementUnits))
				{
					documentSource.GetPage(i).EnumerateFragments<IC1TextFragment>(selCtx.ProcessFragment);
					Append(selCtx.GetText(), sb);
				}
			}
			range._text = sb.ToString();

			return range;
		}

		/// <summary>
		/// Text between two arbitrary positions. On one page it delegates to the single-page
		/// overload; otherwise it orders the pages, selects from the start box to the bottom of the
		/// first page, all of each middle page, and from the top of the last page to the end box.
		/// </summary>
		static public C1FreeLayoutDocumentRange Create
		(
			C1.Win.BeldaTor.BeldaTorTextPosition startPosition,
			C1.Win.BeldaTor.BeldaTorTextPosition endPosition,
			C1.Win.BeldaTor.Util.IC1TextMeasurementContext tmc,
			C1.Win.BeldaTor.BeldaTorSource documentSource
		)
		{
			if (startPosition.RenderFragment.Page == endPosition.RenderFragment.Page)
			{
				return Create(startPosition, endPosition, tmc);
			}

			var range = new C1FreeLayoutDocumentRange();
			range._startPosition = startPosition;
			range._endPosition = endPosition;
			var unit = startPosition.RenderFragment.Document.MeasurementUnits;

			// Ensures the earlier page is handled as the start; the range fields were already set,
			// so they keep the caller's order.
			if (startPosition.RenderFragment.Page.PageIndex > endPosition.RenderFragment.Page.PageIndex)
			{
				Utils.Swap(ref startPosition, ref endPosition);
			}
			var startCoords = startPosition.PageCoords.GetBounds();
			var endCoords = endPosition.PageCoords.GetBounds();

			// P1 is the top-left of the start character box and Y2 its bottom, so the start line
			// right of P1.X and everything below Y2 is selected.
			FirstPageSelectionContext.SelectionArea firstPageSelectionArea;
			firstPageSelectionArea.P1 = new Point(startCoords.Left, startCoords.Top);
			firstPageSelectionArea.Y2 = startCoords.Bottom;

			StringBuilder sb = new StringBuilder();

			using (var selCtx = new FirstPageSelectionContext(range, tmc, unit, firstPageSelectionArea))
			{
				var page = startPosition.RenderFragment.Page;
				// Limits the enumeration to a full-width strip from the start box's top down to
				// the page bottom.
				var firstPageArea = new Rect();
				firstPageArea.Y = startCoords.Y;
				firstPageArea.Height = page.FullHeight - startCoords.Y;
				firstPageArea.X = 0;
				firstPageArea.Width = page.FullWidth;
				page.EnumerateFragments<IC1TextFragment>(firstPageArea, selCtx.ProcessFragment);
				Append(selCtx.GetText(), sb);
			}

			// handle all middle pages
			for (int i = startPosition.RenderFragment.Page.PageIndex + 1; i <= endPosition.RenderFragment.Page.PageIndex - 1; i++)
			{
				// New whole-page context per middle page; with adjacent pages such as 3 and 4 the
				// loop runs from 4 to 3 and visits none.
				using (var selCtx = new WholePageSelectionContext(range, tmc, unit))
				{
					documentSource.GetPage(i).EnumerateFragments<IC1TextFragment>(selCtx.ProcessFragment);
					Append(selCtx.GetText(), sb);
				}
			}

			// P3 is the top-left of the end character box and Y4 its bottom, so everything above
			// P3.Y and the end line left of P3.X is selected.
			LastPageSelectionContext.SelectionArea lastPageSelectionArea;
			lastPageSelectionArea.P3 = new Point(endCoords.Left, endCoords.Top);
			lastPageSelectionArea.Y4 = endCoords.Bottom;

			using (var selCtx = new LastPageSelectionContext(range, tmc, unit, lastPageSelectionArea))
			{
				var page = endPosition.RenderFragment.Page;
				// Enumerates a full-width strip from the page top to the end box's bottom.
				var lastPageArea = new Rect();
				lastPageArea.Y = 0;
				lastPageArea.Height = endCoords.Bottom;
				lastPageArea.X = 0;
				lastPageArea.Width = page.FullWidth;
				page.EnumerateFragments<IC1TextFragment>(lastPageArea, selCtx.ProcessFragment);
				Append(selCtx.GetText(), sb);
			}

			range._text = sb.ToString();

			return range;
		}

		/// <summary>
		/// Single-page selection between two positions, choosing between a rectangle for one line
		/// and a multi-line band.
		/// </summary>
		static public C1FreeLayoutDocumentRange Create
		(
			C1.Win.BeldaTor.BeldaTorTextPosition startPosition,
			C1.Win.BeldaTor.BeldaTorTextPosition endPosition,
			C1.Win.BeldaTor.Util.IC1TextMeasurementContext tmc
		)
		{
			var range = new C1FreeLayoutDocumentRange();
			range._startPosition = startPosition;
			range._endPosition = endPosition;

			var unit = startPosition.RenderFragment.Document.MeasurementUnits;
			var page = startPosition.RenderFragment.Page;

			var startCoords = startPosition.PageCoords.GetBounds();
			var endCoords = endPosition.PageCoords.GetBounds();

			// if endpoints are both in document line, do a rect selection
			if (FC.AreIntersecting(startCoords.Top, startCoords.Bottom, endCoords.Top, endCoords.Bottom))
			{
				// Union of both boxes, e.g. start (10,100)-(20,112) and end (80,102)-(90,114)
				// gives X 10, Y 100, width 80, height 14.
				var bounds = new Rect();
				bounds.Y = Math.Min(startCoords.Top, endCoords.Top);
				bounds.Height = Math.Max(startCoords.Bottom, endCoords.Bottom) - bounds.Y;
				bounds.X = Math.Min(startCoords.Left, endCoords.Left);
				bounds.Width = Math.Max(startCoords.Right, endCoords.Right) - bounds.X;

				using (var selCtx = new RectSelectionContext(range, tmc, unit, bounds))
				{
					page.EnumerateFragments<IC1TextFragment>(bounds, selCtx.ProcessFragment);
					range._text = selCtx.GetText();
				}
				return range;
			}
			// Orders the boxes by their tops so P1 belongs to the upper one; only the local
			// coordinates swap, not the stored positions.
			if (startCoords.Top > endCoords.Top)
			{
				Utils.Swap(ref startCoords, ref endCoords);
			}
			// Band in reading order: from P1 on the upper line, through every line between, to P3
			// on the lower line.
			var area = new ComplexSelectionContext.SelectionArea();
			area.P1 = new Point(startCoords.Left, startCoords.Top);
			area.Y2 = startCoords.Bottom;
			area.P3 = new Point(endCoords.Left, endCoords.Top);
			area.Y4 = endCoords.Bottom;
			using (var selCtx = new ComplexSelectionContext(range, tmc, unit, area))
			{
				// Visits fragments in a page-wide strip from the upper box's top to the lower
				// box's bottom, using page.Bounds for the horizontal extent.
				var tmp = new Rect(page.Bounds.Left, startCoords.Top, page.Bounds.Width, endCoords.Bottom - startCoords.Top);
				page.EnumerateFragments<IC1TextFragment>(tmp, selCtx.ProcessFragment);
				range._text = selCtx.GetText();
			}
			return range;
		}

		#region Nested Classes C1FreeLayoutDocumentRange.SelectionContext
		/// <summary>
		/// Encapsulates the state used to select an area in document.
		/// </summary>
		private abstract class SelectionContext : IDisposable, C1.Win.BeldaTor.Util.IC1TextSelectionBuilder
		{
			/// <summary>
			/// Pairs selected text with its bounds in page document units; the base Block supplies
			/// Bounds and the EndOfLine flag that GetText reads.
			/// </summary>
			protected class TextBlock : Block
			{
				public string Text;
			}

			// Destination
			public C1FreeLayoutDocumentRange Owner;

			public C1.Win.BeldaTor.Util.IC1TextMeasurementContext TextMeasurementContext;
			public UnitTypeEnum DocumentUnits;

			/// <summary>
			/// Per-fragment state set by ProcessFragment before any callback; AddTextBlock and the
			/// pixel tests rely on it, so a context works on one fragment at a time.
			/// </summary>
			public IC1TextFragment Fragment;
			/// <summary>
			/// Pixel size of the current fragment's content area, exposed to the fragment through
			/// IC1TextSelectionBuilder.
			/// </summary>
			protected Size FragmentSizePx;
			/// <summary>
			/// Page position of the current content area in document units, used to shift blocks
			/// and selection areas between page and fragment space.
			/// </summary>
			public Point FragmentOffs;

			/// <summary>
			/// ContainsFragment decides in page document units between taking the whole fragment or
			/// a partial selection; the pixel tests are called back by the fragment relative to its
			/// content area.
			/// </summary>
			protected abstract void BuildPartialFragmentSelection();
			protected abstract bool ContainsFragment(Rect fragmentBounds);
			public abstract bool ContainsChar(Rect rectPx);
			public abstract bool Contains(ref C1TextBlockCoords tbcPx);
			public abstract bool IntersectsWith(ref C1TextBlockCoords tbcPx);
			public abstract bool ContainsTextBlock(Rect rectPx);
			public abstract bool IntersectsWithTextBlock(Rect rectPx);

			/// <summary>
			/// Collects blocks from every fragment this context processes; Build orders them before
			/// they are joined.
			/// </summary>
			protected BlockMap<TextBlock> m_Ranges = new BlockMap<TextBlock>();

			public SelectionContext(C1FreeLayoutDocumentRange owner, C1.Win.BeldaTor.Util.IC1TextMeasurementContext tmc, UnitTypeEnum documentUnits)
			{
				Owner = owner;
				TextMeasurementContext = tmc;
				DocumentUnits = documentUnits;
			}

			/// <summary>
			/// Holds no resources; the using blocks in Create only bound each context's lifetime.
			/// </summary>
			public void Dispose()
			{
			}


			public void AddTextBlock(string text, Rect boundsInFragmentContentAreaPx)
			{
				// Converts pixel bounds relative to the content area into document units, then
				// shifts by FragmentOffs so all blocks share page coordinates and can be ordered
				// together; e.g. FragmentOffs (2,3) and converted start (0.5,0) store a block
				// starting at (2.5,3).
				Rect bounds = TextMeasurementContext.FromPixels(boundsInFragmentContentAreaPx, DocumentUnits);
				bounds.X += FragmentOffs.X;
				bounds.Y += FragmentOffs.Y;
				m_Ranges.Add(new TextBlock { Text = text, Bounds = bounds });
			}

			public void AddHighlight(object highlightInfo)
			{
				// Keyed by the underlying RenderFragment, the same key GetFragmentRange looks up.
				Owner._fragments.Add(Fragment.Fragment, highlightInfo);
			}

			// Look at the text fragment in given document area
			public bool ProcessFragment(IC1TextFragment fragment, double offsX, double offsY)
			{
				// Must be set first: the selection callbacks made during SelectAllText or
				// SelectText read Fragment, FragmentSizePx and FragmentOffs.
				Fragment = fragment;

				// the content area is relative to the fragment's bounds (443's RenderFragment.GetContentBounds)
				Rect fragmentBounds = fragment.Fragment.GetContentBounds();
				// Adding the enumerator offsets and the fragment's own position gives page
				// coordinates, e.g. content X 1, bounds X 10 and offsX 0 give 11.
				fragmentBounds.X += offsX + fragment.Fragment.Bounds.X;
				fragmentBounds.Y += offsY + fragment.Fragment.Bounds.Y;

				FragmentSizePx = new Size(
					TextMeasurementContext.ToPixelsX(fragmentBounds.Width, DocumentUnits),
					TextMeasurementContext.ToPixelsY(fragmentBounds.Height, DocumentUnits));
				FragmentOffs = new Point(fragmentBounds.X, fragmentBounds.Y);

				// A fragment wholly inside the area gives all its text without per-character
				// tests; otherwise the subclass maps its area into fragment pixels and calls
				// SelectText.
				if (this.ContainsFragment(fragmentBounds))
				{
					fragment.SelectAllText(this);
				}
				else
				{
					BuildPartialFragmentSelection();
				}

				return true;
			}

			public string GetText()
			{
				// No blocks yields an empty string, which Append then skips.
				if (m_Ranges.Count <= 0)
				{
					return string.Empty;
				}
				else
				{
					// After ordering, blocks are joined with a line break after a block marked
					// EndOfLine and a space otherwise, e.g. "Hello", "world" (end of line), "Next"
					// gives "Hello world", newline, "Next".
					m_Ranges.Build();
					var sb = new StringBuilder(m_Ranges[0].Text);
					for (int i = 1; i < m_Ranges.Count; i++)
					{
						if (m_Ranges[i - 1].EndOfLine)
						{
							sb.Append(Environment.NewLine);
						}
						else
						{
							sb.Append(" "); // word delimiter
						}
						sb.Append(m_Ranges[i].Text);
					}
					return sb.ToString();
				}
			}

			/// <summary>
			/// Explicit interface members give the fragment's selection code the current pixel size
			/// and measurement context.
			/// </summary>
			Size IC1TextSelectionBuilder.FragmentSizePx
			{
				get { return FragmentSizePx; }
			}

			IC1TextMeasurementContext IC1TextSelectionBuilder.TextMeasurementContext
			{
				get { return TextMeasurementContext; }
			}

		}
		#endregion

		#region Nested Classes C1FreeLayoutDocumentRange.RectSelectionContext
		/// <summary>
		/// Selects a rectangle, used when both endpoints lie on overlapping lines.
		/// </summary>
		private class RectSelectionContext : SelectionContext
		{
			/// <summary>
			/// Area in page document units; FragmentSelectionAreaPx is recomputed for each partial
			/// fragment in fragment-relative pixels.
			/// </summary>
			public Rect PageSelectionArea;
			public Rect FragmentSelectionAreaPx;

			public RectSelectionContext(C1FreeLayoutDocumentRange owner, C1.Win.BeldaTor.Util.IC1TextMeasurementContext tmc, UnitTypeEnum documentUnits, Rect pageSelectionArea)
				: base(owner, tmc, documentUnits)
			{
				PageSelectionArea = pageSelectionArea;
			}

			protected override void BuildPartialFragmentSelection()
			{
				// Subtracts the fragment offset before converting, e.g. area X 5 and FragmentOffs
				// X 3 give 2 document units from the content edge, then pixels.
				FragmentSelectionAreaPx = new Rect(
					TextMeasurementContext.ToPixelsX(PageSelectionArea.X - FragmentOffs.X, DocumentUnits),
					TextMeasurementContext.ToPixelsY(PageSelectionArea.Y - FragmentOffs.Y, DocumentUnits),
					TextMeasurementContext.ToPixelsX(PageSelectionArea.Width, DocumentUnits),
					TextMeasurementContext.ToPixelsY(PageSelectionArea.Height, DocumentUnits));
				Fragment.SelectText(this);
			}

			protected override bool ContainsFragment(Rect fragmentBounds)
			{
				return FC.Contains(PageSelectionArea, fragmentBounds);
			}

			public override bool ContainsChar(Rect rectPx)
			{
				// A character counts when it lies fully inside horizontally and only overlaps
				// vertically, so glyphs reaching above or below the line still count.
				return FC.Contains(FragmentSelectionAreaPx.Left, FragmentSelectionAreaPx.Right, rectPx.Left, rectPx.Right) &&
					FC.AreIntersecting(FragmentSelectionAreaPx.Top, FragmentSelectionAreaPx.Bottom, rectPx.Top, rectPx.Bottom);
			}

			public override bool Contains(ref C1TextBlockCoords tbcPx)
			{
				// All four corners of a possibly non-rectangular text block must be inside.
				return FC.Contains(FragmentSelectionAreaPx, tbcPx.TL) &&
					FC.Contains(FragmentSelectionAreaPx, tbcPx.TR) &&
					FC.Contains(FragmentSelectionAreaPx, tbcPx.BR) &&
					FC.Contains(FragmentSelectionAreaPx, tbcPx.BL);
			}

			public override bool IntersectsWith(ref C1TextBlockCoords tbcPx)
			{
				return FC.IntersectsWith(FragmentSelectionAreaPx, ref tbcPx);
			}

			public override bool ContainsTextBlock(Rect rectPx)
			{
				return FC.Contains(FragmentSelectionAreaPx, rectPx);
			}

			public override bool IntersectsWithTextBlock(Rect rectPx)
			{
				return FC.AreIntersecting(FragmentSelectionAreaPx, rectPx);
			}

		}
		#endregion

		#region Nested Classes C1FreeLayoutDocumentRange.ComplexSelectionContext
		/// <summary>
		/// Selects a band of lines on one page, from a point on the upper line to a point on the
		/// lower line.
		/// </summary>
		private class ComplexSelectionContext : SelectionContext
		{
			public SelectionArea PageSelectionArea;
			public SelectionArea ParagraphSelectionAreaPx;

			public ComplexSelectionContext(C1FreeLayoutDocumentRange owner, C1.Win.BeldaTor.Util.IC1TextMeasurementContext tmc, UnitTypeEnum documentUnits, SelectionArea pageSelectionArea)
				: base(owner, tmc, documentUnits)
			{
				PageSelectionArea = pageSelectionArea;
			}

			protected override bool ContainsFragment(Rect fragmentBounds)
			{
				return PageSelectionArea.Contains(fragmentBounds);
			}

			protected override void BuildPartialFragmentSelection()
			{
				// Copies the struct so PageSelectionArea stays intact, shifts it while still in
				// document units, then converts; reversing Offset and ToPixels would subtract a
				// document-unit offset from pixel values.
				ParagraphSelectionAreaPx = PageSelectionArea;
				ParagraphSelectionAreaPx.Offset(-FragmentOffs.X, -FragmentOffs.Y);
				ParagraphSelectionAreaPx.ToPixels(TextMeasurementContext, DocumentUnits);
				Fragment.SelectText(this);
			}

			public override bool ContainsChar(Rect rectPx)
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

			public override bool ContainsTextBlock(Rect rectPx)
			{
				return ParagraphSelectionAreaPx.Contains(rectPx);
			}

			public override bool IntersectsWithTextBlock(Rect rectPx)
			{
				return ParagraphSelectionAreaPx.IntersectsWith(rectPx);
			}

			/// <summary>
			/// P1 and Y2 are the start box's top-left and bottom, P3 and Y4 the end box's top-left
			/// and bottom; the region is the start line right of P1.X, the band from Y2 to P3.Y,
			/// and the end line left of P3.X.
			/// </summary>
			public struct SelectionArea
			{
				public Point P1;
				public double Y2;
				public Point P3;
				public double Y4;

				/// <summary>
				/// 0 is before the selection, 1 inside it, 2 after it; with P1 (50,100), Y2 112, P3
				/// (30,200) and Y4 212, point (40,105) gives 0, (60,105) gives 1 and (40,205) gives
				/// 2.
				/// </summary>
				private int GetPointPositionCode(Point p)
				{
					if (FC.L(p.Y, P1.Y))
					{
						return (0);
					}
					if (FC.L(p.Y, Y2) && FC.L(p.X, P1.X))
					{
						return (0);
					}
					if (FC.LEQ(p.Y, P3.Y))
					{
						return (1);
					}
					if (FC.LEQ(p.Y, Y4) && FC.LEQ(p.X, P3.X))
					{
						return (1);
					}
					return (2);
				}

				public bool ContainsChar(Rect rect)
				{
					// True for a character on the start line at or right of P1.X, on the end line
					// at or left of P3.X, or wholly between Y2 and P3.Y.
					if (FC.AreIntersecting(P1.Y, Y2, rect.Top, rect.Bottom)
					&& FC.GEQ(rect.Left, P1.X)
					)
					{
						return (true);
					}
					if (FC.AreIntersecting(P3.Y, Y4, rect.Top, rect.Bottom)
					&& FC.LEQ(rect.Right, P3.X)
					)
					{
						return (true);
					}
					if (FC.GEQ(rect.Y, Y2)
					&& FC.LEQ(rect.Bottom, P3.Y)
					)
					{
						return (true);
					}
					return (false);
				}

				public bool Contains(Point p)
				{
					// The first test spans the start line and the middle band right of P1.X, the
					// second the middle band and end line left of P3.X, the third the middle band
					// at any X.
					if (FC.GEQ(p.Y, P1.Y) && FC.LEQ(p.Y, P3.Y)
					&& FC.GEQ(p.X, P1.X)
					)
					{
						return (true);
					}
					if (FC.GEQ(p.Y, Y2) && FC.LEQ(p.Y, Y4)
					&& FC.LEQ(p.X, P3.X)
					)
					{
						return (true);
					}
					if (FC.GEQ(p.Y, Y2) && FC.LEQ(p.Y, P3.Y))
					{
						return (true);
					}
					return (false);
				}

				public bool Contains(ref C1TextBlockCoords tbc)
				{
					return (
						Contains(tbc.TL)
					 && Contains(tbc.TR)
					 && Contains(tbc.BR)
					 && Contains(tbc.BL)
					);
				}

				public bool IntersectsWith(Point p1, Point p2)
				{
					int cp1 = GetPointPositionCode(p1);
					int cp2 = GetPointPositionCode(p2);
					// True when both ends are inside or they fall on different sides, e.g. codes 0
					// and 2 describe a segment crossing the whole selection.
					return (cp1 == cp2 && cp1 == 1 || cp1 != cp2);
				}

				public bool IntersectsWith(ref C1TextBlockCoords tbc)
				{
					int cp1 = GetPointPositionCode(tbc.TL);
					int cp2 = GetPointPositionCode(tbc.TR);
					int cp3 = GetPointPositionCode(tbc.BR);
					int cp4 = GetPointPositionCode(tbc.BL);
					// False only when all four corners share code 0 or all share code 2, i.e. lie
					// wholly before or wholly after the selection.
					return (cp1 != cp2 || cp2 != cp3 || cp3 != cp4 || cp1 == 1);
				}

				public bool Contains(Rect rect)
				{
					// Same three regions as Contains(Point), applied to a rectangle's top, bottom
					// and horizontal edge.
					if (FC.GEQ(rect.Y, P1.Y)
					&& FC.LEQ(rect.Bottom, P3.Y)
					&& FC.GEQ(rect.Left, P1.X)
					)
					{
						return (true);
					}
					if (FC.GEQ(rect.Y, Y2)
					&& FC.LEQ(rect.Bottom, Y4)
					&& FC.LEQ(rect.Right, P3.X)
					)
					{
						return (true);
					}
					if (FC.GEQ(rect.Y, Y2)
					&& FC.LEQ(rect.Bottom, P3.Y)
					)
					{
						return (true);
					}
					return (false);
				}

				public bool IntersectsWith(Rect rect)
				{
					// Overlaps the start line right of P1.X, the band between Y2 and P3.Y, or the
					// end line left of P3.X.
					if (FC.LEQ(rect.Top, Y2)
					&& FC.GEQ(rect.Bottom, P1.Y)
					&& FC.G(rect.Right, P1.X)
					)
					{
						return (true);
					}
					if (FC.LEQ(rect.Top, P3.Y) && FC.GEQ(rect.Bottom, Y2)
					)
					{
						return (true);
					}
					if (FC.LEQ(rect.Top, Y4)
					&& FC.GEQ(rect.Bottom, P3.Y)
					&& FC.L(rect.Left, P3.X)
					)
					{
						return (true);
					}
					return (false);
				}

				public void ToPixels(C1.Win.BeldaTor.Util.IC1TextMeasurementContext ctx, UnitTypeEnum measurementUnits)
				{
					// X uses ToPixelsX and Y uses ToPixelsY because the two axes may scale
					// differently.
					P1.X = ctx.ToPixelsX(P1.X, measurementUnits);
					P1.Y = ctx.ToPixelsY(P1.Y, measurementUnits);
					Y2 = ctx.ToPixelsY(Y2, measurementUnits);
					P3.X = ctx.ToPixelsX(P3.X, measurementUnits);
					P3.Y = ctx.ToPixelsY(P3.Y, measurementUnits);
					Y4 = ctx.ToPixelsY(Y4, measurementUnits);
				}

				public void Offset(double x, double y)
				{
					P1.X += x;
					P3.X += x;
					P1.Y += y;
					Y2 += y;
					P3.Y += y;
					Y4 += y;
				}
			}

		}
		#endregion

		#region Nested Classes C1FreeLayoutDocumentRange.WholePageSelectionContext
		/// <summary>
		/// Selects everything: every test returns true, so ProcessFragment always takes each
		/// fragment whole through SelectAllText and BuildPartialFragmentSelection is never reached.
		/// </summary>
		private class WholePageSelectionContext : SelectionContext
		{
			public WholePageSelectionContext(C1FreeLayoutDocumentRange owner, C1.Win.BeldaTor.Util.IC1TextMeasurementContext tmc, UnitTypeEnum documentUnits)
				: base(owner, tmc, documentUnits)
			{
			}

			protected override bool ContainsFragment(Rect fragmentBounds)
			{
				return true;
			}

			protected override void BuildPartialFragmentSelection()
			{
			}

			public override bool ContainsChar(Rect rectPx)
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

			public override bool ContainsTextBlock(Rect rectPx)
			{
				return true;
			}

			public override bool IntersectsWithTextBlock(Rect rectPx)
			{
				return true;
			}
		}
		#endregion

		#region Nested Classes C1FreeLayoutDocumentRange.FirstPageSelectionContext
		/// <summary>
		/// Selects from the start position to the bottom of the first page of a multi-page span.
		/// </summary>
		private class FirstPageSelectionContext : SelectionContext
		{
			public FirstPageSelectionContext.SelectionArea PageSelectionArea;
			public FirstPageSelectionContext.SelectionArea ParagraphSelectionAreaPx;

			public FirstPageSelectionContext(C1FreeLayoutDocumentRange owner, C1.Win.BeldaTor.Util.IC1TextMeasurementContext tmc, UnitTypeEnum documentUnits, FirstPageSelectionContext.SelectionArea pageSelectionArea)
				: base(owner, tmc, documentUnits)
			{
				PageSelectionArea = pageSelectionArea;
			}

			protected override bool ContainsFragment(Rect fragmentBounds)
			{
				return PageSelectionArea.Contains(fragmentBounds);
			}

			protected override void BuildPartialFragmentSelection()
			{
				// Copies, shifts in document units, then converts to pixels, in the same order as
				// the band context.
				ParagraphSelectionAreaPx = PageSelectionArea;
				ParagraphSelectionAreaPx.Offset(-FragmentOffs.X, -FragmentOffs.Y);
				ParagraphSelectionAreaPx.ToPixels(TextMeasurementContext, DocumentUnits);
				Fragment.SelectText(this);
			}

			public override bool ContainsChar(Rect rectPx)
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

			public override bool ContainsTextBlock(Rect rectPx)
			{
				return ParagraphSelectionAreaPx.Contains(rectPx);
			}

			public override bool IntersectsWithTextBlock(Rect rectPx)
			{
				return ParagraphSelectionAreaPx.IntersectsWith(rectPx);
			}

			/// <summary>
			/// Open below: the start line right of P1.X plus anything at or below Y2;
			/// GetPointPositionCode yields only 0 (before) or 1 (inside).
			/// </summary>
			public struct SelectionArea
			{
				public Point P1;
				public double Y2;

				private int GetPointPositionCode(Point p)
				{
					if (FC.L(p.Y, P1.Y))
					{
						return (0);
					}
					if (FC.L(p.Y, Y2) && FC.L(p.X, P1.X))
					{
						return (0);
					}

					return (1);
				}

				public bool ContainsChar(Rect rect)
				{
					if (FC.AreIntersecting(P1.Y, Y2, rect.Top, rect.Bottom)
						&& FC.GEQ(rect.Left, P1.X))
					{
						return true;
					}

					// A character starting at or below the start line's bottom counts at any X.
					if (FC.GEQ(rect.Y, Y2))
					{
						return true;
					}
					return false;
				}

				public bool Contains(Point p)
				{
					if (FC.GEQ(p.Y, P1.Y)
							&& FC.GEQ(p.X, P1.X)
						)
					{
						return true;
					}
					if (FC.GEQ(p.Y, Y2))
					{
						return true;
					}

					return false;
				}

				public bool Contains(ref C1TextBlockCoords tbc)
				{
					return
							Contains(tbc.TL)
						 && Contains(tbc.TR)
						 && Contains(tbc.BR)
						 && Contains(tbc.BL);
				}

				public bool IntersectsWith(Point p1, Point p2)
				{
					int cp1 = GetPointPositionCode(p1);
					int cp2 = GetPointPositionCode(p2);

					return (cp1 == cp2 && cp1 == 1 || cp1 != cp2);
				}

				public bool IntersectsWith(ref C1TextBlockCoords tbc)
				{
					int cp1 = GetPointPositionCode(tbc.TL);
					int cp2 = GetPointPositionCode(tbc.TR);
					int cp3 = GetPointPositionCode(tbc.BR);
					int cp4 = GetPointPositionCode(tbc.BL);
					return (cp1 != cp2 || cp2 != cp3 || cp3 != cp4 || cp1 == 1);
				}

				public bool Contains(Rect rect)
				{
					if (FC.GEQ(rect.Y, P1.Y) && FC.GEQ(rect.Left, P1.X))
					{
						return true;
					}

					if (FC.GEQ(rect.Y, Y2))
					{
						return true;
					}

					return false;
				}

				public bool IntersectsWith(Rect rect)
				{
					// Besides the start-line case, any rectangle reaching down to Y2 or further
					// intersects.
					if (FC.LEQ(rect.Top, Y2) &&
							FC.GEQ(rect.Bottom, P1.Y) &&
							FC.G(rect.Right, P1.X))
					{
						return true;
					}

					if (FC.GEQ(rect.Bottom, Y2))
					{
						return true;
					}

					return false;
				}

				public void ToPixels(C1.Win.BeldaTor.Util.IC1TextMeasurementContext ctx, UnitTypeEnum measurementUnits)
				{
					P1.X = ctx.ToPixelsX(P1.X, measurementUnits);
					P1.Y = ctx.ToPixelsY(P1.Y, measurementUnits);
					Y2 = ctx.ToPixelsY(Y2, measurementUnits);
				}

				public void Offset(double x, double y)
				{
					P1.X += x;
					P1.Y += y;
					Y2 += y;
				}
			}
		}
		#endregion

		#region Nested Classes C1FreeLayoutDocumentRange.LastPageSelectionContext
		/// <summary>
		/// Selects from the top of the last page of a multi-page span to the end position.
		/// </summary>
		private class LastPageSelectionContext : SelectionContext
		{
			public LastPageSelectionContext.SelectionArea PageSelectionArea;
			public LastPageSelectionContext.SelectionArea ParagraphSelectionAreaPx;

			public LastPageSelectionContext(C1FreeLayoutDocumentRange owner, C1.Win.BeldaTor.Util.IC1TextMeasurementContext tmc, UnitTypeEnum documentUnits, LastPageSelectionContext.SelectionArea pageSelectionArea)
				: base(owner, tmc, documentUnits)
			{
				PageSelectionArea = pageSelectionArea;
			}

			protected override bool ContainsFragment(Rect fragmentBounds)
			{
				return PageSelectionArea.Contains(fragmentBounds);
			}

			protected override void BuildPartialFragmentSelection()
			{
				// Copies, shifts in document units, then converts to pixels, keeping the same
				// order.
				ParagraphSelectionAreaPx = PageSelectionArea;
				ParagraphSelectionAreaPx.Offset(-FragmentOffs.X, -FragmentOffs.Y);
				ParagraphSelectionAreaPx.ToPixels(TextMeasurementContext, DocumentUnits);
				Fragment.SelectText(this);
			}

			public override bool ContainsChar(Rect rectPx)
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

			public override bool ContainsTextBlock(Rect rectPx)
			{
				return ParagraphSelectionAreaPx.Contains(rectPx);
			}

			public override bool IntersectsWithTextBlock(Rect rectPx)
			{
				return ParagraphSelectionAreaPx.IntersectsWith(rectPx);
			}

			/// <summary>
			/// Open above: everything ending at or above P3.Y plus the end line left of P3.X;
			/// GetPointPositionCode yields only 1 (inside) or 2 (after).
			/// </summary>
			public struct SelectionArea
			{
				public Point P3;
				public double Y4;

				private int GetPointPositionCode(Point p)
				{
					if (FC.LEQ(p.Y, P3.Y))
					{
						return (1);
					}
					if (FC.LEQ(p.Y, Y4) && FC.LEQ(p.X, P3.X))
					{
						return (1);
					}
					return (2);
				}

				public bool ContainsChar(Rect rect)
				{
					if (FC.AreIntersecting(P3.Y, Y4, rect.Top, rect.Bottom)
						&& FC.LEQ(rect.Right, P3.X))
					{
						return true;
					}
					// A character ending at or above the end line's top counts at any X.
					if (FC.LEQ(rect.Bottom, P3.Y))
					{
						return true;
					}
					return false;
				}

				public bool Contains(Point p)
				{
					if (FC.LEQ(p.Y, Y4)
							&& FC.LEQ(p.X, P3.X)
						)
					{
						return true;
					}
					if (FC.LEQ(p.Y, P3.Y))
					{
						return true;
					}

					return false;
				}

				public bool Contains(ref C1TextBlockCoords tbc)
				{
					return
							Contains(tbc.TL)
						 && Contains(tbc.TR)
						 && Contains(tbc.BR)
						 && Contains(tbc.BL);
				}

				public bool IntersectsWith(Point p1, Point p2)
				{
					int cp1 = GetPointPositionCode(p1);
					int cp2 = GetPointPositionCode(p2);

					return (cp1 == cp2 && cp1 == 1 || cp1 != cp2);
				}

				public bool IntersectsWith(ref C1TextBlockCoords tbc)
				{
					int cp1 = GetPointPositionCode(tbc.TL);
					int cp2 = GetPointPositionCode(tbc.TR);
					int cp3 = GetPointPositionCode(tbc.BR);
					int cp4 = GetPointPositionCode(tbc.BL);
					return (cp1 != cp2 || cp2 != cp3 || cp3 != cp4 || cp1 == 1);
				}

				public bool Contains(Rect rect)
				{
					if (FC.LEQ(rect.Bottom, Y4) && FC.LEQ(rect.Right, P3.X))
					{
						return true;
					}

					if (FC.LEQ(rect.Bottom, P3.Y))
					{
						return true;
					}

					return false;
				}

				public bool IntersectsWith(Rect rect)
				{
					// Any rectangle whose top is at or above P3.Y intersects; below that, only
					// overlap with the end line left of P3.X counts.
					if (FC.LEQ(rect.Top, P3.Y))
					{
						return true;
					}

					if (FC.LEQ(rect.Top, Y4) && FC.GEQ(rect.Bottom, P3.Y) && FC.L(rect.Left, P3.X))
					{
						return true;
					}

					return false;
				}

				public void ToPixels(C1.Win.BeldaTor.Util.IC1TextMeasurementContext ctx, UnitTypeEnum measurementUnits)
				{
					P3.X = ctx.ToPixelsX(P3.X, measurementUnits);
					P3.Y = ctx.ToPixelsY(P3.Y, measurementUnits);
					Y4 = ctx.ToPixelsY(Y4, measurementUnits);
				}

				public void Offset(double x, double y)
				{
					P3.X += x;
					P3.Y += y;
					Y4 += y;
				}
			}
		}
		#endregion

	}
}
