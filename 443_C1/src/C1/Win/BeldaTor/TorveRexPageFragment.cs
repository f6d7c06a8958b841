// Written for TorveRexDocumentSource (see TorveRexDocumentSource.cs) after the fragments of 572's UWP source
// (RenderPdfFragment, its text position and document ranges, named there and in no part): the fragment that shows one
// PDF page, drawn through PdfPageRenderer, and the page's text as 014's PdfTextPageBuilder reads it (characters with
// their boxes in points from the shown page's top left, a page-wide index each, the page's text in the same indexes):
// a place in it (TorveRexTextPosition), a span of it over one or more pages (TorveRexDocumentRange) and a found text
// (TorveRexFoundPosition).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using C1.TorveRex.Reader;
using C1.Win.BeldaTor.Pdf;
using C1.Win.BeldaTor.Util;
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;

namespace C1.Win.BeldaTor
{
    /// <summary>
    /// The fragment of a PDF page: it fills its page, draws the page and hit-tests its text.
    /// </summary>
    public class TorveRexPageFragment : RenderFragment, IC1SelectableTextFragment
    {
        readonly TorveRexDocumentSource _source;
        readonly int _pageIndex;
        List<KeyValuePair<Rect, C1Hyperlink>> _links;

        internal TorveRexPageFragment(RenderObject section, TorveRexDocumentSource source, int pageIndex)
            : base(section)
        {
            _source = source;
            _pageIndex = pageIndex;
        }

        /// <summary>The source the page is of.</summary>
        public TorveRexDocumentSource DocumentSource { get { return _source; } }

        /// <summary>The page's index in the PDF document, from 0.</summary>
        public int PageIndex { get { return _pageIndex; } }

        public override RenderFragment CreateSame()
        {
            return new TorveRexPageFragment(RenderObject, _source, _pageIndex);
        }

        internal PdfTextPage TextPage { get { return _source.GetTextPage(_pageIndex); } }

        #region drawing
        /// <summary>
        /// Draws the PDF page into boundsPx: straight onto a GDI+ surface, else as a bitmap of the page drawn at the
        /// surface's size; then the highlights (found text, the selection) over their characters.
        /// </summary>
        protected override void DrawContent(C1Graphics graphics, Rect boundsPx, UnitTypeEnum units, IC1HighlightingManager highlightingManager)
        {
            global::PdfPage page = _source.GetPdfPage(_pageIndex);
            if (page == null || boundsPx.Width <= 0 || boundsPx.Height <= 0)
                return;
            var size = new SizeF((float)boundsPx.Width, (float)boundsPx.Height);
            var gdi = graphics as C1GdiGraphics;
            if (gdi != null)
            {
                lock (_source.ReadLock)
                    PdfPageRenderer.Render(page, gdi.Graphics, (float)boundsPx.X, (float)boundsPx.Y, size);
            }
            else
            {
                using (var bitmap = new System.Drawing.Bitmap(Math.Max(1, (int)Math.Ceiling(boundsPx.Width)), Math.Max(1, (int)Math.Ceiling(boundsPx.Height))))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                    lock (_source.ReadLock)
                        PdfPageRenderer.Render(page, g, 0, 0, size);
                    graphics.DrawImage(bitmap, boundsPx);
                }
            }
            if (highlightingManager != null)
                DrawHighlights(graphics, boundsPx, highlightingManager.GetFragmentHighlight(this));
        }

        void DrawHighlights(C1Graphics graphics, Rect boundsPx, IList<C1FragmentHighlight> highlights)
        {
            if (highlights == null || highlights.Count == 0)
                return;
            PdfTextPage text = TextPage;
            if (text == null)
                return;
            double kx = boundsPx.Width / FromDip(Bounds.Width), ky = boundsPx.Height / FromDip(Bounds.Height);
            foreach (C1FragmentHighlight highlight in highlights)
            {
                if (!(highlight.Range is C1TextRange))
                    continue;
                var range = (C1TextRange)highlight.Range;
                Color color = highlight.Attrs.BackColor;
                if (color.A == 255)
                    color = Color.FromArgb(96, color);
                int end = Math.Min(range.EndPosition, (text.Text ?? string.Empty).Length - 1);
                for (int i = Math.Max(0, range.StartPosition); i <= end; i++)
                {
                    CharObject c;
                    if (!text.CharObjects.TryGetValue(i, out c) || c.BoundingRect.IsEmpty)
                        continue;
                    Rect r = c.BoundingRect;
                    graphics.FillRectangle(color, new Rect(boundsPx.X + r.X * kx, boundsPx.Y + r.Y * ky, r.Width * kx, r.Height * ky));
                }
            }
        }
        #endregion

        #region text
        static double ToDip(double points) { return points * TorveRexDocumentSource.DipPerPoint; }
        static double FromDip(double dip) { return dip / TorveRexDocumentSource.DipPerPoint; }

        /// <summary>
        /// The box of the character at index (or of the nearest one before it) in the document's units, relative to
        /// the page; empty when the page has no character there.
        /// </summary>
        internal Rect GetCharBounds(int index)
        {
            PdfTextPage text = TextPage;
            if (text == null)
                return Rect.Empty;
            for (int i = index; i >= 0 && i > index - 64; i--)
            {
                CharObject c;
                if (text.CharObjects.TryGetValue(i, out c) && !c.BoundingRect.IsEmpty)
                {
                    Rect r = c.BoundingRect;
                    return new Rect(ToDip(r.X), ToDip(r.Y), ToDip(r.Width), ToDip(r.Height));
                }
            }
            return Rect.Empty;
        }

        /// <summary>The page's links (their areas relative to the page, in document units), read when first asked for.</summary>
        internal List<KeyValuePair<Rect, C1Hyperlink>> Links
        {
            get
            {
                if (_links == null)
                    _links = _source.ReadLinks(_pageIndex);
                return _links;
            }
        }

        /// <summary>
        /// Records the link under the point (the page's link annotation, with its status text as the tool tip) and the
        /// text position there (a caret between the characters of the line it is on).
        /// </summary>
        protected internal override void CalcHitTest(IC1TextMeasurementContext tmc, HitTestInfo hti, Point point, Rect pageBounds, double offsX, double offsY)
        {
            base.CalcHitTest(tmc, hti, point, pageBounds, offsX, offsY);
            var local = new Point(point.X - offsX - Bounds.X, point.Y - offsY - Bounds.Y);
            foreach (KeyValuePair<Rect, C1Hyperlink> link in Links)
            {
                if (link.Key.Contains(local))
                {
                    hti.Hyperlink = link.Value;
                    hti.ToolTip = link.Value.StatusText;
                }
            }
            PdfTextPage text = TextPage;
            if (text == null)
                return;
            var pt = new Point(FromDip(local.X), FromDip(local.Y));
            int? index = text.GetIndexInlineFromPosition(pt);
            if (index.HasValue)
            {
                hti.TextPosition = new TorveRexTextPosition(this, index.Value);
                hti.IsInsideText = true;
            }
        }

        RenderFragment IC1TextFragment.Fragment { get { return this; } }

        /// <summary>Whether the page shows any text.</summary>
        public bool HasText(IC1TextMeasurementContext tmc)
        {
            PdfTextPage text = TextPage;
            return text != null && !string.IsNullOrEmpty(text.Text);
        }

        /// <summary>
        /// The caret nearest to the point (page coordinates, the fragment's parent area at offsX, offsY): in the line
        /// under it, before or after a line beside it, else at the nearest line.
        /// </summary>
        public BeldaTorTextPosition GetNearestTextPosition(IC1TextMeasurementContext tmc, Point point, double offsX, double offsY)
        {
            PdfTextPage text = TextPage;
            if (text == null || string.IsNullOrEmpty(text.Text))
                return null;
            var pt = new Point(FromDip(point.X - offsX - Bounds.X), FromDip(point.Y - offsY - Bounds.Y));
            int? index = text.GetIndexInlineFromPosition(pt) ?? text.GetIndexFrontOrBehindLineFromPosition(pt) ?? text.GetNearestIndexFromPosition(pt);
            int i = Math.Max(0, Math.Min(index ?? 0, text.Text.Length));
            return new TorveRexTextPosition(this, i);
        }

        /// <summary>Reports all of the page's text to the selection builder, line by line.</summary>
        public void SelectAllText(IC1TextSelectionBuilder selectionBuilder)
        {
            SelectChars(selectionBuilder, true);
        }

        /// <summary>Reports the page's characters that the selection builder contains, line by line.</summary>
        public void SelectText(IC1TextSelectionBuilder selectionBuilder)
        {
            SelectChars(selectionBuilder, false);
        }

        // each line's run of selected characters as a text block (pixels of the builder's context, relative to the
        // fragment), and the whole run as the fragment's highlight (a C1TextRange of the page text)
        void SelectChars(IC1TextSelectionBuilder sb, bool all)
        {
            PdfTextPage text = TextPage;
            if (text == null || string.IsNullOrEmpty(text.Text))
                return;
            IC1TextMeasurementContext tmc = sb.TextMeasurementContext;
            Func<Rect, Rect> toPx = r => tmc == null ? r : new Rect(tmc.ToPixelsX(ToDip(r.X), UnitTypeEnum.Dip), tmc.ToPixelsY(ToDip(r.Y), UnitTypeEnum.Dip),
                tmc.ToPixelsX(ToDip(r.Width), UnitTypeEnum.Dip), tmc.ToPixelsY(ToDip(r.Height), UnitTypeEnum.Dip));
            int first = -1, last = -1;
            foreach (PdfTextline line in text.Lines)
            {
                int bs = -1, be = -1;
                Rect block = Rect.Empty;
                for (int i = 0; i < line.Chars.Count; i++)
                {
                    CharObject c = line.Chars[i];
                    if (c.BoundingRect.IsEmpty)
                        continue;
                    Rect px = toPx(c.BoundingRect);
                    if (!all && !sb.ContainsChar(px))
                        continue;
                    if (bs < 0)
                        bs = line.FirstIndex + i;
                    be = line.FirstIndex + i;
                    block = block.IsEmpty ? px : Rect.Union(block, px);
                }
                if (bs < 0)
                    continue;
                if (first < 0)
                    first = bs;
                last = be;
                int end = Math.Min(be + 1, text.Text.Length);
                sb.AddTextBlock(bs < end ? text.Text.Substring(bs, end - bs) : string.Empty, block);
            }
            if (first >= 0)
                sb.AddHighlight(new C1TextRange(first, last - first + 1));
        }

        /// <summary>
        /// The word (letters and digits) at the position, or the single character there when it is no letter or digit.
        /// </summary>
        internal TorveRexDocumentRange GetWordRange(TorveRexTextPosition position)
        {
            string s = TextPage == null ? string.Empty : TextPage.Text ?? string.Empty;
            if (s.Length == 0)
                return null;
            int i = Math.Min(position.Index, s.Length - 1);
            if (!char.IsLetterOrDigit(s[i]))
                return new TorveRexDocumentRange(_source, new TorveRexTextPosition(this, i), new TorveRexTextPosition(this, i + 1));
            int start = i, end = i + 1;
            while (start > 0 && char.IsLetterOrDigit(s[start - 1]))
                start--;
            while (end < s.Length && char.IsLetterOrDigit(s[end]))
                end++;
            return new TorveRexDocumentRange(_source, new TorveRexTextPosition(this, start), new TorveRexTextPosition(this, end));
        }

        /// <summary>
        /// The places where the text occurs in the page's text, in order (ignoring case unless matchCase; with
        /// wholeWord, only where no letter or digit stands on either side).
        /// </summary>
        internal List<TorveRexDocumentRange> FindText(string find, bool matchCase, bool wholeWord)
        {
            var result = new List<TorveRexDocumentRange>();
            string s = TextPage == null ? null : TextPage.Text;
            if (string.IsNullOrEmpty(s) || string.IsNullOrEmpty(find))
                return result;
            StringComparison comparison = matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            for (int at = s.IndexOf(find, comparison); at >= 0; at = at + 1 < s.Length ? s.IndexOf(find, at + 1, comparison) : -1)
            {
                int end = at + find.Length;
                if (wholeWord && ((at > 0 && char.IsLetterOrDigit(s[at - 1])) || (end < s.Length && char.IsLetterOrDigit(s[end]))))
                    continue;
                result.Add(new TorveRexDocumentRange(_source, new TorveRexTextPosition(this, at), new TorveRexTextPosition(this, end)));
            }
            return result;
        }
        #endregion
    }

    /// <summary>
    /// A caret in a PDF page's text: before the character of that index (the page text's index).
    /// </summary>
    public class TorveRexTextPosition : BeldaTorTextPosition, IComparable<TorveRexTextPosition>
    {
        internal TorveRexTextPosition(TorveRexPageFragment fragment, int index)
        {
            Fragment = fragment;
            Index = index;
        }

        /// <summary>The fragment of the page.</summary>
        public TorveRexPageFragment Fragment { get; private set; }

        /// <summary>The page's index, from 0.</summary>
        public int PageIndex { get { return Fragment.PageIndex; } }

        /// <summary>The index in the page's text (GetPageText).</summary>
        public int Index { get; private set; }

        /// <summary>
        /// The caret's bounds on the page (document units): the left edge of its character, or the right edge of the
        /// last one when it stands after the text.
        /// </summary>
        public override Rect GetVisualPosition()
        {
            Rect r = Fragment.GetCharBounds(Index);
            if (r.IsEmpty)
                return Rect.Empty;
            PdfTextPage text = Fragment.TextPage;
            CharObject c;
            bool at = text != null && text.CharObjects.TryGetValue(Index, out c) && !c.BoundingRect.IsEmpty;
            return new Rect(at ? r.X : r.Right, r.Y, 0, r.Height);
        }

        /// <summary>The page's fragment.</summary>
        public override RenderFragment RenderFragment { get { return Fragment; } }

        /// <summary>The caret's top and bottom on the page (document units).</summary>
        public override C1CaretCoords PageCoords
        {
            get
            {
                Rect r = GetVisualPosition();
                return r.IsEmpty ? C1CaretCoords.Zero : new C1CaretCoords(new Point(r.X, r.Y), new Point(r.X, r.Bottom));
            }
        }

        public int CompareTo(TorveRexTextPosition other)
        {
            int c = PageIndex.CompareTo(other.PageIndex);
            return c != 0 ? c : Index.CompareTo(other.Index);
        }

        public override bool Equals(object obj)
        {
            var p = obj as TorveRexTextPosition;
            return p != null && p.Fragment.DocumentSource == Fragment.DocumentSource && p.PageIndex == PageIndex && p.Index == Index;
        }

        public override int GetHashCode()
        {
            return PageIndex * 65599 + Index;
        }

        public override string ToString()
        {
            return string.Format("page {0}, {1}", PageIndex + 1, Index);
        }
    }

    /// <summary>
    /// A span of the PDF document's text, from a start caret to an end caret (the end's character not in it), over
    /// one page or several.
    /// </summary>
    public class TorveRexDocumentRange : BeldaTorRange
    {
        readonly TorveRexDocumentSource _source;

        internal TorveRexDocumentRange(TorveRexDocumentSource source, TorveRexTextPosition start, TorveRexTextPosition end)
        {
            _source = source;
            if (start.CompareTo(end) > 0)
            {
                TorveRexTextPosition t = start;
                start = end;
                end = t;
            }
            Start = start;
            End = end;
        }

        public TorveRexTextPosition Start { get; private set; }
        public TorveRexTextPosition End { get; private set; }

        /// <summary>
        /// The characters of the fragment's page in the range (a C1TextRange of the page text's indexes), or null when
        /// the range does not reach that page.
        /// </summary>
        public override object GetFragmentRange(RenderFragment fragment)
        {
            var f = fragment as TorveRexPageFragment;
            if (f == null || f.DocumentSource != _source || f.PageIndex < Start.PageIndex || f.PageIndex > End.PageIndex)
                return null;
            int start = f.PageIndex == Start.PageIndex ? Start.Index : 0;
            int end = f.PageIndex == End.PageIndex ? End.Index : _source.GetPageText(f.PageIndex).Length;
            return end > start ? (object)new C1TextRange(start, end - start) : null;
        }

        /// <summary>The text in the range; the pages' texts are joined by line breaks.</summary>
        public override string GetText()
        {
            var sb = new StringBuilder();
            for (int p = Start.PageIndex; p <= End.PageIndex; p++)
            {
                string s = _source.GetPageText(p);
                int start = p == Start.PageIndex ? Math.Min(Start.Index, s.Length) : 0;
                int end = p == End.PageIndex ? Math.Min(End.Index, s.Length) : s.Length;
                if (p > Start.PageIndex)
                    sb.Append("\r\n");
                if (end > start)
                    sb.Append(s, start, end - start);
            }
            return sb.ToString();
        }

        public override void GetPositions(out BeldaTorTextPosition start, out BeldaTorTextPosition end)
        {
            start = Start;
            end = End;
        }
    }

    /// <summary>
    /// A text found in a PDF page: its range and the text of its line around it.
    /// </summary>
    public class TorveRexFoundPosition : C1FoundPosition
    {
        readonly string _nearText;
        readonly int _positionInNearText;

        internal TorveRexFoundPosition(TorveRexDocumentRange range)
        {
            Range = range;
            string s = range.Start.Fragment.TextPage == null ? string.Empty : range.Start.Fragment.TextPage.Text ?? string.Empty;
            int from = Math.Max(0, range.Start.Index - 30);
            int to = Math.Min(s.Length, range.End.PageIndex == range.Start.PageIndex ? range.End.Index + 30 : s.Length);
            _nearText = to > from ? s.Substring(from, to - from) : string.Empty;
            _positionInNearText = range.Start.Index - from;
        }

        /// <summary>The found text's range.</summary>
        public TorveRexDocumentRange Range { get; private set; }

        public override C1Page GetPage() { return Range.Start.Fragment.Page; }
        public override BeldaTorTextPosition GetStart() { return Range.Start; }
        public override BeldaTorTextPosition GetEnd() { return Range.End; }
        public override string NearText { get { return _nearText; } }
        public override int PositionInNearText { get { return _positionInNearText; } }

        /// <summary>The found characters on the fragment's page (its highlight), or null for another fragment.</summary>
        public override object GetFragmentRange(RenderFragment fragment) { return Range.GetFragmentRange(fragment); }
    }
}
