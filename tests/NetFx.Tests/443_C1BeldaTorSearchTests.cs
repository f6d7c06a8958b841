using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Util;
using Xunit;
using Point = C1.Win.Interop.Point;
using Rect = C1.Win.Interop.Rect;

namespace NetFx.Tests
{
    // 443_C1 (C1.Win.BeldaTor): what the FlexViewer's pane asks of a document source for find and selection: the text
    // search manager, the word under a point, the text between positions and the whole document's text
    public class BeldaTorSearchTests
    {
        // a source that generates two pages, each with a section holding one paragraph (document units: 1/96 inch)
        sealed class TwoPageSource : BeldaTorSource
        {
            readonly List<C1Page> _pages = new List<C1Page>();
            public static readonly string[] Texts = { "Alpha Beta Gamma", "Delta gamma Epsilon" };

            public override BeldaTorSourceFeatures Features { get { return new Features2(); } }

            internal override void InternalGenerate(IExecutionContext context)
            {
                var doc = new BeldaTor();
                _pages.Clear();
                for (int i = 0; i < Texts.Length; i++)
                {
                    var section = new RenderSection();
                    doc.Body.Sections.Add(section);
                    var para = new RenderParagraph();
                    section.Paragraphs.Add(para);
                    para.Content.Add(new ParagraphText { Text = Texts[i] });
                    para.Style.FontSize = 12;
                    var page = new C1Page(doc) { PageIndex = i, FullWidth = 400, FullHeight = 300, Margins = new C1.Win.Interop.Thickness(20) };
                    var sf = new RenderContainerFragment(section) { Bounds = new Rect(20, 20, 360, 260), ContentOffset = new C1.Win.Interop.Thickness(10) };
                    sf.ChildFragments.Add(new RenderParagraphFragment(para) { Bounds = new Rect(0, 20, 340, 40) });
                    page.Fragments.Add(sf);
                    _pages.Add(page);
                }
                SetPageCount(_pages.Count);
            }

            public bool Loaded = true;
            public override C1Page GetLoadedPage(int pageIndex) { return Loaded && pageIndex < _pages.Count ? _pages[pageIndex] : null; }
            internal override C1Page InternalGetPage(int pageIndex, IExecutionContext context) { return _pages[pageIndex]; }
        }

        sealed class Features2 : BeldaTorSourceFeatures
        {
            public override bool SupportsPaginated { get { return true; } }
            public override bool SupportsNonPaginated { get { return false; } }
            public override bool SupportsTextSearchInPaginatedMode { get { return true; } }
            public override bool SupportsTextSelectionInPaginatedMode { get { return true; } }
        }

        // the measurement context of a surface that is no GDI+ one, at the screen's 96 dpi
        sealed class NonGdiContext : IC1TextMeasurementContext
        {
            public object Handle { get { return new object(); } }
            public double ToPixels(double value) { return value * 96 / 1440; }
            public double FromPixels(double value) { return value * 1440 / 96; }
        }

        static C1GdiGraphics Screen()
        {
            var bmp = new System.Drawing.Bitmap(1, 1);
            bmp.SetResolution(96, 96);
            return new C1GdiGraphics(System.Drawing.Graphics.FromImage(bmp));
        }

        [Fact]
        public void FindingAWordGivesItsPageItsCaretsAndItsHighlight()
        {
            var source = new TwoPageSource();
            source.Generate();
            using (var search = new C1TextSearchManager(source))
            {
                var found = search.FindStart(0, false, new C1FindTextParams("gamma", true, true));   // the case must match
                Assert.Equal(1, found.GetPage().PageIndex);
                Assert.Equal("Delta gamma Epsilon", found.NearText);
                Assert.Equal(6, found.PositionInNearText);
                // the carets stand on the paragraph's line (page 20+10, paragraph 20 down), the end right of the start
                var start = found.GetStart().PageCoords;
                var end = found.GetEnd().PageCoords;
                Assert.InRange(start.Min.Y, 49.9, 50.1);
                Assert.True(start.Max.Y > start.Min.Y + 10);
                Assert.True(start.Min.X > 30 && end.Min.X > start.Min.X + 20);
                Assert.True(search.HasFoundPositions());

                // the next match wraps to the same one: no other "gamma" in that case
                Assert.Same(found, search.FindNext(found));

                var fragment = (RenderTextFragment)found.GetStart().RenderFragment;
                var highlights = new List<C1FragmentHighlight>();
                search.ActiveFoundPosition = found;
                var active = new C1HighlightAttrs { BackColor = System.Drawing.Color.Orange };
                search.GetFragmentHighligh(highlights, fragment, new C1HighlightAttrs(), active);
                var range = (C1TextRange)Assert.Single(highlights).Range;
                Assert.Equal(6, range.StartPosition);
                Assert.Equal(5, range.Length);
                Assert.Equal(System.Drawing.Color.Orange, highlights[0].Attrs.BackColor);

                // any case: the first page's match first, then the second page's, then back round
                var first = search.FindStart(0, false, new C1FindTextParams("GAMMA", true, false));
                Assert.Equal(0, first.GetPage().PageIndex);
                var second = search.FindNext(first);
                Assert.Equal(1, second.GetPage().PageIndex);
                Assert.Same(first, search.FindPrevious(second));
                Assert.Null(search.FindStart(0, false, new C1FindTextParams("amm", true, false)));   // no whole word
            }
        }

        // a progress handler, run on the search's task, resets the search at the page with the first match: the search
        // ends cancelled, instead of waiting for its own task or ending with a match of the search just reset
        [Fact]
        public void ASearchResetByItsOwnProgressHandlerEnds()
        {
            var source = new TwoPageSource();
            source.Generate();
            var search = new C1TextSearchManager(source);
            FindActionCompletedEventArgs done = null;
            search.FindActionCompleted += (s, e) => done = e;
            search.LongOperation += (s, e) => search.Reset();
            var task = search.FindStartAsync(0, false, new C1FindTextParams("Alpha", false, true), false);
            Assert.True(task.Wait(10000));
            Assert.True(done.Cancelled);
            Assert.Null(done.Error);
            Assert.Null(task.Result);
            Assert.False(search.HasFoundPositions());
            search.Dispose();
        }

        [Fact]
        public async Task SearchingOnATaskReadsThePagesNotLoadedYet()
        {
            var source = new TwoPageSource();
            source.Generate();
            source.Loaded = false;
            using (var search = new C1TextSearchManager(source))
            {
                FindActionCompletedEventArgs done = null;
                search.FindActionCompleted += (s, e) => done = e;
                var found = await search.FindStartAsync(0, true, new C1FindTextParams("Epsilon", false, true), true);
                Assert.Equal(1, found.GetPage().PageIndex);
                Assert.Equal(C1FindTextAction.Start, done.Action);
                Assert.Same(found, done.Position);
                Assert.Single(search.FoundPositions);
            }
            Assert.Throws<InvalidOperationException>(() => new C1TextSearchManager(source).FindNext(null));   // no search started

            // a page not loaded is read on a task and announced to the viewer through PagesLoaded
            PagesLoadedEventArgs loaded = null;
            source.PagesLoaded += (s, e) => loaded = e;
            var page = await source.GetPageAsync(1);
            Assert.Equal(1, page.PageIndex);
            Assert.Equal(1, loaded.StartIndex);
            Assert.Equal(1, loaded.Count);
        }

        [Fact]
        public void ThePointOnAWordSelectsTheWord()
        {
            var source = new TwoPageSource();
            source.Generate();
            using (var g = Screen())
            {
                var page = source.GetLoadedPage(0);
                var para = (RenderTextFragment)page.Fragments[0].ChildFragments[0];
                // the section's children area stands at (30, 30) on the page; a point at the "e" of "Beta" on the line
                var b = para.GetTextLayout(g, 30, 30).GetCaret(7).Min.X;
                var hit = page.HitTest(g, new Point(b, 55));
                Assert.True(hit.IsInsideText);
                Assert.Same(para, hit.RenderFragment);
                var word = source.GetWordDocumentRange(hit.TextPosition, g);
                Assert.Equal("Beta", word.GetText().Trim());
                var r = (C1TextRange)word.GetFragmentRange(para);
                Assert.Equal(6, r.StartPosition);
                Assert.Equal(4, r.Length);
                // outside the text the hit test gives the nearest caret, not inside the text
                var margin = page.HitTest(g, new Point(5, 5));
                Assert.Equal(PageArea.MarginLeftTop, margin.PageArea);
                Assert.False(margin.IsInsideText);
                Assert.NotNull(margin.TextPosition);
                Assert.False(margin.IsSameArea(hit));
                Assert.Null(source.GetDocumentRange(hit.TextPosition, hit.TextPosition, g));   // an empty range is none
                // a context that measures through no GDI+ surface (a Direct2D one's) gives the same caret
                Assert.Equal(hit.TextPosition, page.HitTest(new NonGdiContext(), new Point(b, 55)).TextPosition);
            }
        }

        [Fact]
        public void TheWholeDocumentsTextAndARangeAcrossPages()
        {
            var source = new TwoPageSource();
            source.Generate();
            using (var g = Screen())
            {
                var all = source.GetWholeDocumentRange(g);
                var lines = all.GetText().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(TwoPageSource.Texts, lines);
                Assert.Equal("Delta gamma Epsilon", source.GetPageDocumentRange(source.GetLoadedPage(1), g).GetText().Trim());

                // from "Beta" on the first page to before "Epsilon" on the second
                var p0 = source.GetLoadedPage(0);
                var p1 = source.GetLoadedPage(1);
                var f0 = (RenderTextFragment)p0.Fragments[0].ChildFragments[0];
                var f1 = (RenderTextFragment)p1.Fragments[0].ChildFragments[0];
                var start = f0.GetNearestTextPosition(g, f0.GetTextLayout(g, 30, 30).GetCaret(6).Min, 30, 30);
                var end = f1.GetNearestTextPosition(g, f1.GetTextLayout(g, 30, 30).GetCaret(12).Min, 30, 30);
                var range = source.GetDocumentRange(start, end, g);
                lines = range.GetText().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(new[] { "Beta Gamma", "Delta gamma" }, Array.ConvertAll(lines, l => l.Trim()));
                BeldaTorTextPosition s, e;
                range.GetPositions(out s, out e);
                Assert.Same(start, s);
                Assert.Same(end, e);
            }
        }
    }
}
