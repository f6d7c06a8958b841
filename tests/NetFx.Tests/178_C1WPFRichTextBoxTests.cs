using System.Collections.Generic;
using System.Linq;
using C1.WPF.RichTextBox.Documents;
using Xunit;

namespace NetFx.Tests
{
    // C1.WPF.RichTextBox on Mono: the document model (C1TextElement, CssProperty and all that read them: the
    // filters' conversions, the history, the views) needs PresentationCore, which Mono lacks (its type initializers
    // fail). What the HTML, CSS and RTF import read through runs without it: the HTML parser into C1HtmlDocument
    // and its HTML writer, the CSS tokenizer and selectors, the RTF tokenizer and the code pages of its \'hh escapes.
    public class C1WPFRichTextBoxTests
    {
        static IEnumerable<C1HtmlElement> Elements(C1HtmlElement e)
        {
            return new[] { e }.Concat(e.Children.OfType<C1HtmlElement>().SelectMany(Elements));
        }

        static CssSelector Selector(string css)
        {
            int i = 0;
            return CssSelector.Parse(CssTokenizer.Tokenize(css), ref i);
        }

        // each token up to Eof as Type:Value, its parameter if it has one, and @ the group level after it
        static List<string> RtfTokens(string rtf)
        {
            var parser = new RtfParser(rtf);
            var tokens = new List<string>();
            for (var t = parser.GetToken(); t.Type != RtfTokenType.Eof; t = parser.GetToken())
                tokens.Add(t.Type + ":" + t.Value + (t.HasParameter ? t.Parameter.ToString() : "") + "@" + parser.Level);
            return tokens;
        }

        [Fact]
        public void HtmlIsParsedIntoABrowserTreeAndWrittenBack()
        {
            var doc = HtmlDocumentBuilder.Parse("<title>T</title><p class='a b' id=x>Hi &amp; <b>there</b><br>x</p><ul><li>1<li>2</ul>");

            Assert.Equal("<html><head><title>T</title></head><body><p class=\"a b\" id=\"x\">Hi &amp; <b>there</b><br/>x</p>"
                + "<ul><li>1</li><li>2</li></ul></body></html>", doc.ToString());
            var p = Elements(doc.Root).Single(e => e.Name == "p");
            Assert.Equal("a b", p.Attributes["CLASS"]);
            Assert.Equal("Hi & ", ((C1HtmlText)p.Children.First()).Text);
            Assert.Same(p, Elements(doc.Root).Single(e => e.Name == "b").Parent);
        }

        [Fact]
        public void CssSelectorsMatchTheElementsOfAnHtmlDocument()
        {
            var doc = HtmlDocumentBuilder.Parse("<div><p class='Intro main' id='x-1' lang=en-US>a <b>b</b></p><ul><li>1</li><li class=c>2</li><li>3</li></ul></div>");
            var all = Elements(doc.Root).ToList();
            var p = all.Single(e => e.Name == "p");
            var b = all.Single(e => e.Name == "b");
            string[] Names(CssSelector s) => all.Where(s.Match).Select(e => e.Name + (e.Attributes.ContainsKey("class") ? "." + e.Attributes["class"] : "")).ToArray();

            Assert.Equal(new[] { "b" }, Names(Selector("div b")));
            Assert.Empty(Names(Selector("div > b")));
            Assert.Equal(new[] { "p.Intro main" }, Names(Selector(".intro")));
            Assert.Empty(Names(Selector(".intr")));
            Assert.Equal(new[] { "li.c", "li" }, Names(Selector("li + li")));
            Assert.Equal(new[] { "li" }, Names(Selector("li.c ~ li")));
            Assert.True(Selector("[lang|=en]").Match(p));
            Assert.False(Selector("[lang|=e]").Match(p));
            Assert.True(Selector("p[id^=x][id$='1']").Match(p));
            Assert.False(Selector("[title]").Match(p));

            var tokens = CssTokenizer.Tokenize("p { color: #f00 } /* note */ b{width:50%}", true);
            Assert.Equal(new[] { CssToken.Ident, CssToken.S, CssToken.Char, CssToken.S, CssToken.Ident, CssToken.Char, CssToken.S,
                CssToken.Hash, CssToken.S, CssToken.Char, CssToken.S, CssToken.S, CssToken.Ident, CssToken.Char, CssToken.Ident,
                CssToken.Char, CssToken.Number, CssToken.Char, CssToken.Char, CssToken.Eof }, tokens.Select(t => t.Token).ToArray());

            // a sheet of more than 300 rule sets is tokenized in chunks on the thread pool, joined in order; the joined
            // list has one Eof, at its end, so the style sheet parser (which stops at Eof) reads the chunks after the first
            var rules = Enumerable.Range(0, 700).Select(n => ".c" + n + "{width:" + n + "px}").ToList();
            var chunked = CssTokenizer.Tokenize(string.Concat(rules));
            Assert.Equal(rules.SelectMany(r => CssTokenizer.Tokenize(r)).Where(t => t.Token != CssToken.Eof).Select(t => t.Value),
                chunked.Where(t => t.Token != CssToken.Eof).Select(t => t.Value));
            Assert.Single(chunked, t => t.Token == CssToken.Eof);
            Assert.Equal(CssToken.Eof, chunked.Last().Token);
        }

        [Fact]
        public void ALargeSheetKeepsTheTextAfterItsLastRuleSet()
        {
            var sheet = string.Concat(Enumerable.Range(0, 400).Select(n => ".c" + n + "{width:" + n + "px}")) + " p.last";
            var tail = CssTokenizer.Tokenize(" p.last").Where(t => t.Token != CssToken.Eof).Select(t => t.Value).ToList();
            var all = CssTokenizer.Tokenize(sheet).Where(t => t.Token != CssToken.Eof).Select(t => t.Value).ToList();
            Assert.Equal(tail, all.Skip(all.Count - tail.Count));
        }

        [Fact]
        public void RtfIsReadAsGroupsControlWordsAndTextWithTheCodePageOfItsEscapes()
        {
            var tokens = RtfTokens(@"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\pard\b bold\b0  \'80\li-120 x\par}");

            Assert.Equal(new[] { "GroupStart:@1", "Keyword:rtf1@1", "Keyword:ansi@1", "GroupStart:@2", "Keyword:fonttbl@2",
                "GroupStart:@3", "Keyword:f0@3", "Text:Arial;@3", "GroupEnd:@2", "GroupEnd:@1", "Keyword:pard@1", "Keyword:b@1",
                "Text:bold@1", "Keyword:b0@1", "Text: @1", "Control:'128@1", "Keyword:li-120@1", "Text:x@1", "Keyword:par@1",
                "GroupEnd:@0" }, tokens);

            // \'80 is a byte of the document's code page (\ansicpg, 1252 unless it says otherwise)
            Assert.Equal('\u20AC', CodePage.GetCodePage("1252")[0x80]);
            Assert.Equal('\u0416', CodePage.GetCodePage("1251")[0xC6]);
            Assert.Null(CodePage.GetCodePage("65001"));
        }

        // a control symbol (\~ a non-breaking space, \- an optional hyphen) is one token; its character is not read
        // again as text
        [Fact]
        public void AnRtfControlSymbolIsOneTokenAndItsCharacterIsNotReadAgainAsText()
        {
            Assert.Equal(new[] { "GroupStart:@1", "Text:a@1", "Control:~@1", "Text:b@1", "Control:-@1", "Text:c@1", "GroupEnd:@0" },
                RtfTokens(@"{a\~b\-c}"));
        }

        // \u gives a character and skips its fallback character, which follows the space that delimits the keyword
        [Fact]
        public void TheFallbackOfAnRtfUnicodeCharacterIsSkippedAfterItsDelimiter()
        {
            Assert.Equal(new[] { "Text:a@0", "Keyword:u233@0", "Text:x@0", "Keyword:u8364@0", "Text:y@0" },
                RtfTokens(@"a\u233 ex\u8364\'80y"));
        }

        // a quoted string left open before a line break, with a quoted pair later in the sheet, is not a string
        // token; the tokenizer finds that out at once and stops there
        [Fact]
        public void ACssStringLeftOpenStopsTheTokensWithoutHanging()
        {
            var css = "p { content: \"" + new string('a', 40) + "\n}\nb { content: \"x\" }";
            var task = System.Threading.Tasks.Task.Run(() => CssTokenizer.Tokenize(css));
            Assert.True(task.Wait(System.TimeSpan.FromSeconds(30)));
            Assert.Equal(new[] { CssToken.Ident, CssToken.S, CssToken.Char, CssToken.S, CssToken.Ident, CssToken.Char, CssToken.S,
                CssToken.Eof }, task.Result.Select(t => t.Token).ToArray());
        }

        // lengths are written as invariant text ("12.5", "50%"); a culture with a decimal comma reads them the same
        [Fact]
        public void ALengthsInvariantTextIsReadTheSameUnderACultureWithADecimalComma()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var converter = new C1LengthConverter();
                Assert.Equal(new C1Length(12.5), converter.ConvertFrom("12.5"));
                Assert.Equal(new C1Length(50.5, C1LengthUnitType.Percent), converter.ConvertFrom("50.5%"));
                Assert.True(converter.CanConvertTo(typeof(string)));
                Assert.Equal("12.5", converter.ConvertTo(new C1Length(12.5), typeof(string)));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        // the ribbon's length tools (table width, row height, column width) make lengths in points or pixels; the
        // layout reads pixels, so a length in points is kept as the pixels it measures (96 to the inch, 72 points)
        [Fact]
        public void ALengthInPointsIsKeptInPixels()
        {
            var pt = new C1Length(12, C1LengthUnitType.Pt);
            Assert.Equal(C1LengthUnitType.Pixel, pt.UnitType);
            Assert.Equal(16d, pt.Value, 6);
            Assert.True(pt.IsAbsolute);
            Assert.Equal(new C1Length(16), pt);
            Assert.Equal(C1LengthUnitType.Pixel, new C1Length(5, C1LengthUnitType.Px).UnitType);
            Assert.Equal(new C1Length(16), C1Length.Min(pt, new C1Length(50, C1LengthUnitType.Percent)));
            Assert.Throws<System.ArgumentException>(() => new C1Length(double.NaN, C1LengthUnitType.Pt));
        }

        // a fit view (the ribbon's one page, two pages, page width) keeps its zoom fitted to the viewport
        [Fact]
        public void AFitViewsZoomFillsTheViewport()
        {
            // a 800x1000 page with 20 px of margins across and down, in a 900x600 viewport
            Assert.Equal(1.1, C1.WPF.RichTextBox.PageFit.Zoom(C1.WPF.RichTextBox.PageViewMode.FitWidth, 800, 1000, 20, 20, 900, 600), 6);
            Assert.Equal(0.58, C1.WPF.RichTextBox.PageFit.Zoom(C1.WPF.RichTextBox.PageViewMode.OnePage, 800, 1000, 20, 20, 900, 600), 6);
            Assert.Equal(0.5375, C1.WPF.RichTextBox.PageFit.Zoom(C1.WPF.RichTextBox.PageViewMode.TwoPagesPerRow, 800, 1000, 20, 20, 900, 600), 6);
            // nothing to fit: the default view, a page or viewport not measured yet
            Assert.Equal(0, C1.WPF.RichTextBox.PageFit.Zoom(C1.WPF.RichTextBox.PageViewMode.Default, 800, 1000, 20, 20, 900, 600));
            Assert.Equal(0, C1.WPF.RichTextBox.PageFit.Zoom(C1.WPF.RichTextBox.PageViewMode.OnePage, 800, double.NaN, 20, 20, 900, 600));
            Assert.Equal(0, C1.WPF.RichTextBox.PageFit.Zoom(C1.WPF.RichTextBox.PageViewMode.FitWidth, 800, 1000, 20, 20, 0, 600));
        }
    }
}
