/*
 * Turns a selection in a rendered document into text and per-fragment highlight ranges. A
 * selection is either a character span inside one fragment (C1FragmentDocumentRange) or a
 * free-layout region between two text positions on one page (C1FreeLayoutDocumentRange). While the
 * free-layout range is being constructed, it enumerates the page's text fragments inside a band.
 * For each fragment, a selection context either takes the whole fragment or hands itself to the
 * fragment's BuildSelection. The gathered blocks are then grouped into rows by BlockMap.Build and
 * joined into text; the text and per-fragment ranges are only read after the constructor finishes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using Windows.Foundation;
using C1.Xaml.Document.Util;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Represents the base class for selection areas in a document.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	abstract public class BeldaTorRange
    {
        /// <summary>
        /// Returns the text range of the specified document fragment.
        /// </summary>
        /// <param name="fragment">The <see cref="RenderTextFragment"/> object.</param>
        /// <returns>The <see cref="C1TextBlockRange"/> object.</returns>
		public abstract C1TextBlockRange GetFragmentRange(RenderTextFragment fragment);

        /// <summary>
        /// Returns the selected text.
        /// </summary>
        /// <returns>The selected text.</returns>
        public abstract string GetText();

        /// <summary>
        /// Returns the start and end text positions of the selection.
        /// </summary>
        /// <param name="start">The start position of the selection.</param>
        /// <param name="end">The end position of the selection.</param>
		public abstract void GetPositions(out BeldaTorTextPosition start, out BeldaTorTextPosition end);
	}

#region C1FragmentDocumentRange

    /// <summary>
    /// Represents the document's text range contained in a specific document fragment.
    /// </summary>
    class C1FragmentDocumentRange : BeldaTorRange
    {
        RenderTextFragment _fragment;
        /// <summary>
        /// The constructor stores the smaller of the two given positions as the start and their
        /// difference as the length.
        /// </summary>
        int _startPosition;
        int _length;

        /// <summary>
        /// Accepts the two ends in either order: startPosition 9 and endPosition 4 give start 4 and
        /// length 5, and equal ends give an empty range of length 0.
        /// </summary>
        public C1FragmentDocumentRange(RenderTextFragment fragment, int startPosition, int endPosition)
        {
            _fragment = fragment;
            if (startPosition < endPosition)
            {
                _startPosition = startPosition;
                _length = endPosition - startPosition;
            }
            else
            {
                _startPosition = endPosition;
                _length = startPosition - endPosition;
            }
        }
        #region BeldaTorRange overrides

        public override C1TextBlockRange GetFragmentRange(RenderTextFragment fragment)
        {
            // Returns null for any fragment other than the one this range was built for, so a
            // caller walking all fragments gets a range only for this one.
            if (fragment != _fragment)
                return null;

            return new C1TextBlockRange(new C1TextRange(_startPosition, _length));
        }

        public override string GetText()
        {
            // Substring checks bounds, so this throws if the stored span runs past the fragment's
            // current text.
            return _fragment.GetText().Substring(_startPosition, _length);
        }

        public override void GetPositions(out BeldaTorTextPosition start, out BeldaTorTextPosition end)
        {
            // One measurement context serves both bound lookups and is disposed when the using
            // block ends.
            using (var ctx = new C1DXTextMeasurementContext())
            {
                var rStart = _fragment.GetTextPositionBounds(ctx, _startPosition, false);
                // The end position is the index just past the last character, start + length; a
                // range built from 4 and 9 yields positions at indices 4 and 9.
                var rEnd = _fragment.GetTextPositionBounds(ctx, _startPosition + _length, false);
                start = new C1TextFragmentTextPosition(_fragment, _startPosition, rStart);
                end = new C1TextFragmentTextPosition(_fragment, _startPosition + _length, rEnd);
            }
        }
        #endregion BeldaTorRange overrides
    }

#endregion C1FragmentDocumentRange
#region C1FreeLayoutDocumentRange

    /// <summary>
    /// Base item for BlockMap: Bounds drives the ordering, and EndOfLine is set by BlockMap.Build
    /// on the last block of each row.
    /// </summary>
    internal class Block
    {
        public bool EndOfLine;
        public Rect Bounds;
    }

    /// <summary>
    /// A list of blocks that Build reorders in place into reading order: rows from top to bottom,
    /// and blocks left to right within a row.
    /// </summary>
    internal class BlockMap<TItem> : List<TItem>
        where TItem : Block
    {
        class HorzComparer : IComparer<Block>
        {
            /// <summary>
            /// Orders by left edge only, returning 0 when FC.EQ accepts the difference and
            /// otherwise its sign; used to order blocks within one row.
            /// </summary>
            int IComparer<Block>.Compare(Block x, Block y)
            {
                var d = x.Bounds.Left - y.Bounds.Left;
                return FC.EQ(d, 0) ? 0 : Math.Sign(d);
            }

            /// <summary>
            /// The comparers hold no state, so one shared instance of each is reused for every
            /// sort.
            /// </summary>
            public static readonly HorzComparer Instance = new HorzComparer();
        }

        class MainComparer : IComparer<Block>
        {
            /// <summary>
            /// Orders by top edge first and falls back to the left edge, giving the coarse order
            /// that rows are then cut from.
            /// </summary>
            int IComparer<Block>.Compare(Block x, Block y)
            {
                var d = x.Bounds.Top - y.Bounds.Top;
                if (!FC.EQ(d, 0))
                    return Math.Sign(d);
                d = x.Bounds.Left - y.Bounds.Left;
                return FC.EQ(d, 0) ? 0 : Math.Sign(d);
            }

            public static readonly MainComparer Instance = new MainComparer();
        }

        public void Build()
        {
            Sort(MainComparer.Instance);
            int i = 0;
            // Each pass takes the first unplaced block y as the row seed and pulls in every later
            // block whose vertical span FC.AreIntersecting accepts against y's; membership is
            // tested against the seed only, not against other members.
            while (i < Count)
            {
                var y = this[i];
                int j = 1;
                for (int k = i + 1; k < Count; k++)
                {
                    var z = this[k];
                    if (FC.AreIntersecting(y.Bounds.Top, y.Bounds.Bottom, z.Bounds.Top, z.Bounds.Bottom))
                    {
                        RemoveAt(k);
                        // Removing at k and inserting at i shifts only items between i and k, so
                        // later indices are unchanged and the loop can continue; the row's members
                        // end up at positions i to i + j - 1, with the seed last.
                        Insert(i, z);
                        j++;
                    }
                }
                // Example: after the main sort gives A, B, C, with B grouped with A and C not,
                // positions 0 and 1 hold B then A and are re-sorted left to right; i then becomes
                // 2 and the block at index 1 is marked EndOfLine.
                Sort(i, j, HorzComparer.Instance);

                i += j;
                // j counts the seed, so it is at least 1 and i - 1 is the last block of the row
                // just formed.
                this[i - 1].EndOfLine = true;
            }
        }
    }

    /// <summary>
    /// A selection spanning any text fragments between two text positions on one page; its text and
    /// per-fragment ranges are computed in the constructor.
    /// </summary>
    internal class C1FreeLayoutDocumentRange : BeldaTorRange
    {
        UnitTypeEnum _measurementUnits;
        /// <summary>
        /// Filled by the selection contexts through AddTextBlockRange during construction, keyed by
        /// fragment.
        /// </summary>
        Dictionary<RenderTextFragment, C1TextBlockRange> _fragments = new Dictionary<RenderTextFragment, C1TextBlockRange>();
        string _text;
        // Position information
        C1TextFragmentTextPosition _startPosition;
        C1TextFragmentTextPosition _endPosition;

        public C1FreeLayoutDocumentRange(C1TextFragmentTextPosition startPosition, C1TextFragmentTextPosition endPosition)
        {
            // The units come from the start fragment's document and are used by the contexts to
            // convert page coordinates to pixels.
            _measurementUnits = startPosition.Fragment.Document.MeasurementUnits;
            _startPosition = startPosition;
            _endPosition = endPosition;

            var page = startPosition.Fragment.Page;
            // Positions on different pages are not handled; the constructor throws
            // NotImplementedException for them.
            if (page != endPosition.Fragment.Page)
                throw new NotImplementedException();

            var start = startPosition.GetVisualPosition();
            var end = endPosition.GetVisualPosition();
            // When FC.AreIntersecting accepts the vertical spans of the two positions, a single
            // rectangle bounding both positions is used as the selection area.
            if (FC.AreIntersecting(start.Top, start.Bottom, end.Top, end.Bottom))
            {
                // Start and end positions are on the same row
                var sa = new Rect();
                // Example with X, Y, W, H: start (10, 100, 2, 12) and end (80, 102, 2, 12) give Y
                // 100, Height 114 - 100 = 14, X 10 and Width 82 - 10 = 72.
                sa.Y = Math.Min(start.Top, end.Top);
                sa.Height = Math.Max(start.Bottom, end.Bottom) - sa.Y;
                sa.X = Math.Min(start.Left, end.Left);
                sa.Width = Math.Max(start.Right, end.Right) - sa.X;
                using (var ctx = new RectSelectionContext(this, sa))
                {
                    // ProcessFragment is passed as the callback, and the context's collected
                    // blocks are read by GetText before disposal.
                    page.EnumerateTextFragments(sa, ctx.ProcessFragment);
                    _text = ctx.GetText();
                }
            }
            else
            {
                Rect startRowBounds = start;
                Rect endRowBounds = end;
                // The swap puts the upper position first, so P1 and Y2 describe the top row and P3
                // and Y4 the bottom row, whichever position was given first.
                if (startRowBounds.Top > endRowBounds.Top)
                {
                    var t = startRowBounds;
                    startRowBounds = endRowBounds;
                    endRowBounds = t;
                }

                // Slow path
                var csa = new ComplexSelectionContext.SelectionArea
                {
                    P1 = new Point(startRowBounds.Left, startRowBounds.Top),
                    Y2 = startRowBounds.Bottom,
                    P3 = new Point(endRowBounds.Left, endRowBounds.Top),
                    Y4 = endRowBounds.Bottom,
                };
                using (var ctx = new ComplexSelectionContext(this, csa))
                {
                    // The band spans the full page width from the top of the upper row to the
                    // bottom of the lower row, because rows in between are taken without a
                    // horizontal limit; SelectionArea then trims the first and last rows.
                    var sa = new Rect(page.Bounds.Left, startRowBounds.Top, page.Bounds.Width, endRowBounds.Bottom - startRowBounds.Top);
                    page.EnumerateTextFragments(
                        sa,
                        ctx.ProcessFragment);
                    _text = ctx.GetText();
                }
            }
        }

        #region overrides

        public override C1TextBlockRange GetFragmentRange(RenderTextFragment fragment)
        {
            C1TextBlockRange textBlockRange;
            // TryGetValue leaves the out value null for fragments outside the selection, so null
            // means the fragment has no selected range.
            _fragments.TryGetValue(fragment, out textBlockRange);
            return textBlockRange;
        }

        public override string GetText()
        {
            return _text;
        }

        public override void GetPositions(out BeldaTorTextPosition start, out BeldaTorTextPosition end)
        {
            // Returns the positions as given to the constructor, not reordered like the row bounds
            // used to build the text.
            start = _startPosition;
            end = _endPosition;
        }

        #endregion overrides

        /// <summary>
        /// Shared state for one selection pass: m_Fragment, m_Offs and m_FragmentSizePx describe
        /// the fragment being processed and are overwritten by each ProcessFragment call, while
        /// m_Ranges collects blocks from all fragments.
        /// </summary>
        abstract class SelectionContext : IDisposable, IC1TextSelectionContext
        {
            C1FreeLayoutDocumentRange _owner;
            C1DXTextMeasurementContext _textMeasurementContext = new C1DXTextMeasurementContext();
            protected RenderTextFragment m_Fragment;
            protected Size m_FragmentSizePx;
            protected BlockMap<TextRange> m_Ranges = new BlockMap<TextRange>();
            protected Point m_Offs;

            public SelectionContext(C1FreeLayoutDocumentRange owner)
            {
                _owner = owner;
            }

            public C1FreeLayoutDocumentRange Owner
            {
                get { return _owner; }
            }

            public IC1TextMeasurementContext TextMeasurementContext
            {
                get { return _textMeasurementContext; }
            }

            public Size FragmentSizePx
            {
                get { return m_FragmentSizePx; }
            }

            public abstract bool ContainsChar(Rect rectPx);

            public abstract bool ContainsTextBlock(Rect rectPx);

            public abstract bool IntersectsWithTextBlock(Rect rectPx);

            public void Dispose()
            {
                // The field is cleared after disposing, so a second call does nothing.
                if (_textMeasurementContext != null)
                {
                    _textMeasurementContext.Dispose();
                    _textMeasurementContext = null;
                }
            }

            public void AddTextBlockRange(C1TextBlockRange range)
            {
                // Dictionary.Add throws if the same fragment is reported twice within one
                // selection.
                _owner._fragments.Add(m_Fragment, range);
            }

            public void AddTextRange(C1TextRange range, Rect rangeBounds)
            {
                // Shifts the reported bounds by the fragment's top-left on the page, the same
                // fragRect offset used for whole-fragment blocks, so BlockMap can order all blocks
                // together.
                rangeBounds.X += m_Offs.X;
                rangeBounds.Y += m_Offs.Y;
                m_Ranges.Add(new TextRange
                {
                    Fragment = m_Fragment,
                    Range = range,
                    Bounds = rangeBounds,
                });
            }

            public string GetText()
            {
                if (m_Ranges.Count <= 0)
                {
                    return string.Empty;
                }

                // Build reorders m_Ranges and sets EndOfLine, so the separators below follow rows
                // rather than the order in which fragments were enumerated.
                m_Ranges.Build();

                StringBuilder sb = new StringBuilder();
                sb.Append(m_Ranges[0].GetText());

                for (int i = 1; i < m_Ranges.Count; i++)
                {
                    // The separator depends on the previous block: CRLF after the last block in a
                    // row, a single space otherwise; rows [A, B] then [C] give A, space, B, CRLF,
                    // C.
                    sb.Append(m_Ranges[i - 1].EndOfLine ? "\r\n" : " ");
                    sb.Append(m_Ranges[i].GetText());
                }
                return sb.ToString();
            }

            protected class TextRange : Block
            {
                public RenderTextFragment Fragment;
                public C1TextRange Range;

                public string GetText()
                {
                    string s = Fragment.GetText();
                    // The length is clamped to the rest of the string, so C1TextRange.Full (length
                    // int.MaxValue) yields the whole text; for 12 characters, Min(int.MaxValue, 12
                    // - 0) = 12, and StartPosition + Length is not computed here.
                    return s.Substring(Range.StartPosition, Math.Min(Range.Length, s.Length - Range.StartPosition));
                }
            }
        }

        class RectSelectionContext : SelectionContext
        {
            public Rect PageSelectionArea;
            /// <summary>
            /// PageSelectionArea is in page units; ParagraphSelectionAreaPx is recomputed for each
            /// fragment, relative to that fragment's top-left and in pixels.
            /// </summary>
            public Rect ParagraphSelectionAreaPx;

            public RectSelectionContext(C1FreeLayoutDocumentRange owner, Rect pageSelectionArea)
                : base(owner)
            {
                this.PageSelectionArea = pageSelectionArea;
            }

            public bool ProcessFragment(RenderTextFragment fragment, double offsX, double offsY)
            {
                this.m_Fragment = fragment;
                var fragRect = fragment.GetContentBounds();
                fragRect.X += offsX;
                fragRect.Y += offsY;
                // A fragment wholly inside the selection area is taken with the Full range and is
                // not measured further.
                if (this.PageSelectionArea.Contains(fragRect))
                {
                    // all the text from the fragment is selected.
                    this.m_Ranges.Add(new TextRange
                    {
                        Fragment = this.m_Fragment,
                        Range = C1TextRange.Full,
                        Bounds = fragRect,
                    });
                    this.AddTextBlockRange(C1TextBlockRange.Full);
                    return true;
                }

                this.m_Offs = new Point (fragRect.Left, fragRect.Top);
                this.m_FragmentSizePx = new Size (
                                                        this.TextMeasurementContext.ToPixelsX(fragRect.Width, this.Owner._measurementUnits),
                                                        this.TextMeasurementContext.ToPixelsY(fragRect.Height, this.Owner._measurementUnits));
                // The selection is shifted by the fragment origin before conversion, so its
                // coordinates are local to the fragment; a selection X of 50 over a fragment at X
                // 30 becomes ToPixelsX(20).
                this.ParagraphSelectionAreaPx = new Rect (
                                                        this.TextMeasurementContext.ToPixelsX (this.PageSelectionArea.X - fragRect.X, this.Owner._measurementUnits),
                                                        this.TextMeasurementContext.ToPixelsY (this.PageSelectionArea.Y - fragRect.Y, this.Owner._measurementUnits),
                                                        this.TextMeasurementContext.ToPixelsX (this.PageSelectionArea.Width, this.Owner._measurementUnits),
                                                        this.TextMeasurementContext.ToPixelsY (this.PageSelectionArea.Height, this.Owner._measurementUnits));

                // Hands this context to the fragment, which works with the pixel-space area and
                // fragment size set just above.
                fragment.BuildSelection (this);
                return true;
            }

            /// <summary>
            /// The three tests below differ only in which FC check they apply to the pixel-space
            /// selection rectangle.
            /// </summary>
            public override bool ContainsChar(Rect rectPx)
            {
                if (!FC.Contains(this.ParagraphSelectionAreaPx.Left, this.ParagraphSelectionAreaPx.Right, rectPx.Left, rectPx.Right))
                    return false;
                return FC.AreIntersecting (this.ParagraphSelectionAreaPx.Top, this.ParagraphSelectionAreaPx.Bottom, rectPx.Top, rectPx.Bottom);
            }

            public override bool ContainsTextBlock(Rect rectPx)
            {
                return FC.Contains (this.ParagraphSelectionAreaPx, rectPx);
            }

            public override bool IntersectsWithTextBlock(Rect rectPx)
            {
                return FC.AreIntersecting (this.ParagraphSelectionAreaPx, rectPx);
            }
        }

        class ComplexSelectionContext : SelectionContext
        {
            /// <summary>
            /// Holds the stepped area described on SelectionArea; ParagraphSelectionAreaPx is a
            /// per-fragment pixel copy of it.
            /// </summary>
            public SelectionArea PageSelectionArea;
            public SelectionArea ParagraphSelectionAreaPx;

            public ComplexSelectionContext (C1FreeLayoutDocumentRange owner, SelectionArea pageSelectionArea)
                : base (owner)
            {
                this.PageSelectionArea = pageSelectionArea;
            }

            public bool ProcessFragment(RenderTextFragment fragment, double offsX, double offsY)
            {
                this.m_Fragment = fragment;
                var fragRect = fragment.GetContentBounds();
                fragRect.X += offsX;
                fragRect.Y += offsY;
                // Same whole-fragment shortcut as the rectangular case, but tested against the
                // stepped SelectionArea shape.
                if (this.PageSelectionArea.Contains(fragRect))
                {
                    // all the text from the fragment is selected.
                    this.m_Ranges.Add(new TextRange
                    {
                        Fragment = this.m_Fragment,
                        Range = C1TextRange.Full,
                        Bounds = fragRect,
                    });
                    this.AddTextBlockRange(C1TextBlockRange.Full);
                    return true;
                }

                this.m_Offs = new Point(fragRect.Left, fragRect.Top);
                this.m_FragmentSizePx = new Size(
                                                        this.TextMeasurementContext.ToPixelsX(fragRect.Width, this.Owner._measurementUnits),
                                                        this.TextMeasurementContext.ToPixelsY(fragRect.Height, this.Owner._measurementUnits));
                // SelectionArea is a struct, so this assignment copies it; Offset and ToPixels
                // change only the copy, and PageSelectionArea stays in page units for the next
                // fragment.
                this.ParagraphSelectionAreaPx = PageSelectionArea;
                // Offset must run before ToPixels because the fragment origin is in page units;
                // converting first would subtract page units from pixel values.
                this.ParagraphSelectionAreaPx.Offset (-fragRect.X, -fragRect.Y);
                this.ParagraphSelectionAreaPx.ToPixels (this.TextMeasurementContext, this.Owner._measurementUnits);

                fragment.BuildSelection(this);
                return true;
            }

            public override bool ContainsChar(Rect rectPx)
            {
                return ParagraphSelectionAreaPx.ContainsChar(rectPx);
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
            /// Describes a selection between two rows: P1 is the top-left of the upper position and
            /// Y2 the bottom of its row, P3 is the top-left of the lower position and Y4 the bottom
            /// of its row, as set in the constructor after the swap.
            /// </summary>
            public struct SelectionArea
            {
                public Point P1;
                public double Y2;
                public Point P3;
                public double Y4;

                /// <summary>
                /// Three zones are checked in turn: the partial first row, the partial last row,
                /// and the full rows between Y2 and P3.Y; a match in any one of them is enough.
                /// </summary>
                public bool ContainsChar(Rect rect)
                {
                    if (FC.AreIntersecting(P1.Y, Y2, rect.Top, rect.Bottom) && FC.GEQ(rect.Left, P1.X))
                        // vertically intersects with the first (incomplete) line
                        // and the start of the char is after or at the start position
                        return true;

                    if (FC.AreIntersecting(P3.Y, Y4, rect.Top, rect.Bottom) && FC.LEQ(rect.Right, P3.X))
                        // vertically intersects with the last (incomplete) line
                        // and the end of the char is before or at the end position
                        return true;

                    if (FC.GEQ(rect.Y, Y2))
                    {
                        // the rect is in full lines between the first and the last selected area lines
                        if (FC.LEQ(rect.Bottom, P3.Y))
                            return true;
                    }
                    return false;
                }

                public bool Contains(Rect rect)
                {
                    if (FC.GEQ(rect.Y, P1.Y) && FC.LEQ(rect.Bottom, P3.Y) && FC.GEQ(rect.Left, P1.X))
                        // y inside (or equal) first area line and left at or after the start position
                        return true;

                    if (FC.GEQ(rect.Y, Y2) && FC.LEQ(rect.Bottom, Y4) && FC.LEQ(rect.Right, P3.X))
                        // y inside (or equal) last area line and right at or before the end position
                        return true;

                    if (FC.GEQ(rect.Y, Y2))
                    {
                        // the rect is in full lines between the first and the last selected area lines
                        if (FC.LEQ(rect.Bottom, P3.Y))
                            return true;
                    }
                    return false;
                }

                public bool IntersectsWith(Rect rect)
                {
                    if (FC.LEQ(rect.Top, Y2) && FC.GEQ(rect.Bottom, P1.Y) && FC.G(rect.Right, P1.X))
                        // any point on the right of the area start
                        return true;

                    if (FC.LEQ(rect.Top, P3.Y) && FC.GEQ(rect.Bottom, Y2))
                        // any point inside second line of the area (full line)
                        return true;

                    if (FC.LEQ(rect.Top, Y4) && FC.GEQ(rect.Bottom, P3.Y))
                        // any point on the left of the area end
                        return FC.L(rect.Left, P3.X);

                    return false;
                }

                public void ToPixels(IC1TextMeasurementContext ctx, UnitTypeEnum measurementUnits)
                {
                    // Y2 and Y4 are vertical values, so only the Y conversion applies to them.
                    P1.X = ctx.ToPixelsX(P1.X, measurementUnits);
                    P1.Y = ctx.ToPixelsY(P1.Y, measurementUnits);
                    Y2 = ctx.ToPixelsY(Y2, measurementUnits);
                    P3.X = ctx.ToPixelsX(P3.X, measurementUnits);
                    P3.Y = ctx.ToPixelsY(P3.Y, measurementUnits);
                    Y4 = ctx.ToPixelsY(Y4, measurementUnits);
                }

                public void Offset(double x, double y)
                {
                    // Y2 and Y4 have no X part and move only with the vertical offset.
                    P1.X += x;
                    P3.X += x;
                    P1.Y += y;
                    Y2 += y;
                    P3.Y += y;
                    Y4 += y;
                }
            }
        }
    }

#endregion C1FreeLayoutDocumentRange
}
