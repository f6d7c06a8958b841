using System.Collections.Generic;
using System.Linq;
using C1.Xaml.RichTextBox.Documents;
using Xunit;

// C1.UWP.RichTextBox on Linux: the document model (C1TextElement: its style properties' defaults are brushes, a WinRT
// activation) and all that reads it (the filters' conversions, the history, the views, the control) need the Windows
// runtime. What the HTML, CSS and RTF import read through runs without it: the HTML parser into C1HtmlDocument and its
// HTML writer, the CSS tokenizer and selectors (the style sheet's declarations are read through CssProperty, whose
// type initializer makes WinRT objects), the RTF tokenizer and the code pages of its \'hh escapes.
public class HtmlCssImportTests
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

    // The HTML import's first step: the browser tree (implied html/head/body, closed list items, entities), written
    // back as the HTML export writes it.
    [Fact]
    public void HtmlIsParsedIntoABrowserTreeAndWrittenBack()
    {
        var doc = HtmlDocumentBuilder.Parse("<title>T</title><p class='a b' id=x>Hi &amp; <b>there</b><br>x</p><ul><li>1<li>2</ul>");

        Assert.Equal("<html><head><title>T</title></head><body><p class=\"a b\" id=\"x\">Hi &amp; <b>there</b><br/>x</p>"
            + "<ul><li>1</li><li>2</li></ul></body></html>", doc.ToString());
        var p = Elements(doc.Root).Single(e => e.Name == "p");
        Assert.Equal("Hi & ", ((C1HtmlText)p.Children.First()).Text);
        Assert.Same(p, Elements(doc.Root).Single(e => e.Name == "b").Parent);
    }

    // The style sheets of an HTML document apply by selector: descendants and children, classes (case-insensitive),
    // siblings, attribute operators.
    [Fact]
    public void CssSelectorsMatchTheElementsOfAnHtmlDocument()
    {
        var doc = HtmlDocumentBuilder.Parse("<div><p class='Intro main' id='x-1' lang=en-US>a <b>b</b></p><ul><li>1</li><li class=c>2</li><li>3</li></ul></div>");
        var all = Elements(doc.Root).ToList();
        var p = all.Single(e => e.Name == "p");
        string[] Names(CssSelector s) => all.Where(s.Match).Select(e => e.Name + (e.Attributes.ContainsKey("class") ? "." + e.Attributes["class"] : "")).ToArray();

        Assert.Equal(new[] { "b" }, Names(Selector("div b")));
        Assert.Empty(Names(Selector("div > b")));
        Assert.Equal(new[] { "p.Intro main" }, Names(Selector(".intro")));
        Assert.Equal(new[] { "li.c", "li" }, Names(Selector("li + li")));
        Assert.Equal(new[] { "li" }, Names(Selector("li.c ~ li")));
        Assert.True(Selector("[lang|=en]").Match(p));
        Assert.False(Selector("[lang|=e]").Match(p));
        Assert.True(Selector("p[id^=x][id$='1']").Match(p));
        Assert.False(Selector("[title]").Match(p));
    }

    // Comments are dropped when asked; a sheet of more than 300 rule sets is tokenized in chunks, joined in order and
    // ending with one Eof, after its last chunk: the style sheet parser stops at the first Eof.
    [Fact]
    public void CssIsTokenized()
    {
        var tokens = CssTokenizer.Tokenize("p { color: #f00 } /* note */ b{width:50%}", true);
        Assert.Equal(new[] { CssToken.Ident, CssToken.S, CssToken.Char, CssToken.S, CssToken.Ident, CssToken.Char, CssToken.S,
            CssToken.Hash, CssToken.S, CssToken.Char, CssToken.S, CssToken.S, CssToken.Ident, CssToken.Char, CssToken.Ident,
            CssToken.Char, CssToken.Number, CssToken.Char, CssToken.Char, CssToken.Eof }, tokens.Select(t => t.Token).ToArray());

        var rules = Enumerable.Range(0, 700).Select(n => ".c" + n + "{width:" + n + "px}").ToList();
        var chunked = CssTokenizer.Tokenize(string.Concat(rules));
        Assert.Equal(rules.SelectMany(r => CssTokenizer.Tokenize(r)).Where(t => t.Token != CssToken.Eof).Select(t => t.Value),
            chunked.Where(t => t.Token != CssToken.Eof).Select(t => t.Value));
        Assert.Single(chunked, t => t.Token == CssToken.Eof);
        Assert.Equal(CssToken.Eof, chunked.Last().Token);
    }

    // A quoted string left open before a line break, with a quoted pair later in the sheet, is not a string token;
    // the tokenizer finds that out at once and stops there.
    [Fact]
    public void AStringLeftOpenStopsTheTokensWithoutHanging()
    {
        var css = "p { content: \"" + new string('a', 40) + "\n}\nb { content: \"x\" }";
        var task = System.Threading.Tasks.Task.Run(() => CssTokenizer.Tokenize(css));
        Assert.True(task.Wait(System.TimeSpan.FromSeconds(30)));
        Assert.Equal(new[] { CssToken.Ident, CssToken.S, CssToken.Char, CssToken.S, CssToken.Ident, CssToken.Char, CssToken.S,
            CssToken.Eof }, task.Result.Select(t => t.Token).ToArray());
    }

    // A '}' inside a comment ends no rule set, so a comment that falls where a sheet of more than 300 rule sets is
    // cut into chunks stays one comment token.
    [Fact]
    public void ACommentOnAChunkBoundaryStaysOneToken()
    {
        var rules = Enumerable.Range(0, 299).Select(n => ".c" + n + "{width:" + n + "px}").ToList();
        var tokens = CssTokenizer.Tokenize(string.Concat(rules) + "/* a } b */" + string.Concat(rules.Take(10)));
        Assert.Equal(new[] { "/* a } b */" }, tokens.Where(t => t.Token == CssToken.Comment).Select(t => t.Value).ToArray());
        Assert.DoesNotContain(tokens, t => t.Value == "b");
    }

    // \'hh in RTF is a byte of the document's code page (\ansicpg, 1252 unless it says otherwise).
    [Fact]
    public void RtfEscapesReadThroughTheCodePage()
    {
        Assert.Equal('\u20AC', CodePage.GetCodePage("1252")[0x80]);
        Assert.Equal('\u0416', CodePage.GetCodePage("1251")[0xC6]);
        Assert.Null(CodePage.GetCodePage("65001"));
    }
}

// The rich text box's RTF import (RtfFilter) reads its input through RtfParser's tokens.
public class RtfParserTests
{
    static List<RtfToken> Tokens(string rtf)
    {
        var parser = new RtfParser(rtf);
        var tokens = new List<RtfToken>();
        RtfToken token;
        do
        {
            token = parser.GetToken();
            tokens.Add(token);
        } while (token.Type != RtfTokenType.Eof);
        return tokens;
    }

    // Groups, keywords with and without (negative) parameters, their delimiting space, escaped braces, hex
    // characters and text with its line breaks dropped.
    [Fact]
    public void SplitsRtfIntoTokens()
    {
        var tokens = Tokens("{\\rtf1\\ansi{\\b Bold\\b0}\\li-360 a\\{b\\'e9\r\nc}");
        var expected = new (RtfTokenType, string, bool, int)[]
        {
            (RtfTokenType.GroupStart, null, false, 0),
            (RtfTokenType.Keyword, "rtf", true, 1),
            (RtfTokenType.Keyword, "ansi", false, 0),
            (RtfTokenType.GroupStart, null, false, 0),
            (RtfTokenType.Keyword, "b", false, 0),
            (RtfTokenType.Text, "Bold", false, 0),
            (RtfTokenType.Keyword, "b", true, 0),
            (RtfTokenType.GroupEnd, null, false, 0),
            (RtfTokenType.Keyword, "li", true, -360),
            (RtfTokenType.Text, "a", false, 0),
            (RtfTokenType.Text, "{", false, 0),
            (RtfTokenType.Text, "b", false, 0),
            (RtfTokenType.Control, "'", true, 0xe9),
            (RtfTokenType.Text, "c", false, 0),
            (RtfTokenType.GroupEnd, null, false, 0),
            (RtfTokenType.Eof, null, false, 0),
        };
        Assert.Equal(expected.Length, tokens.Count);
        for (var i = 0; i < expected.Length; i++)
        {
            Assert.Equal(expected[i], (tokens[i].Type, tokens[i].Value, tokens[i].HasParameter, tokens[i].Parameter));
        }
    }

    // A control symbol (\~ a non-breaking space, \- an optional hyphen) is one token; its character is not read again
    // as text.
    [Fact]
    public void AControlSymbolIsOneTokenAndItsCharacterIsNotReadAgainAsText()
    {
        var tokens = Tokens("a\\~b\\-c");
        Assert.Equal(new[] { (RtfTokenType.Text, "a"), (RtfTokenType.Control, "~"), (RtfTokenType.Text, "b"), (RtfTokenType.Control, "-"),
            (RtfTokenType.Text, "c"), (RtfTokenType.Eof, (string)null) }, tokens.Select(t => (t.Type, t.Value)).ToArray());
    }

    // \u gives a character and skips its fallback character, which follows the space that delimits the keyword.
    [Fact]
    public void TheFallbackOfAUnicodeCharacterIsSkippedAfterItsDelimiter()
    {
        var tokens = Tokens("a\\u233 ex\\u8364\\'80y");
        Assert.Equal(new[] { (RtfTokenType.Text, "a", 0), (RtfTokenType.Keyword, "u", 233), (RtfTokenType.Text, "x", 0),
            (RtfTokenType.Keyword, "u", 8364), (RtfTokenType.Text, "y", 0), (RtfTokenType.Eof, (string)null, 0) },
            tokens.Select(t => (t.Type, t.Value, t.Parameter)).ToArray());
    }

    // Peeking gives the next token and leaves the position and the group depth as they were.
    [Fact]
    public void PeekLeavesPositionAndLevel()
    {
        var parser = new RtfParser("{\\b x}");
        Assert.Equal(RtfTokenType.GroupStart, parser.PeekToken().Type);
        Assert.Equal(0, parser.Level);
        Assert.Equal(RtfTokenType.GroupStart, parser.GetToken().Type);
        Assert.Equal(1, parser.Level);
        Assert.Equal("b", parser.PeekToken().Value);
        Assert.Equal("b", parser.GetToken().Value);
        Assert.Equal("x", parser.GetToken().Value);
        Assert.Equal(RtfTokenType.GroupEnd, parser.GetToken().Type);
        Assert.Equal(0, parser.Level);
    }
}

// The text range a screen reader reads the box's text through (C1.Xaml.RichTextBox.C1RichTextBoxRangeProvider).
public class RichTextBoxRangeProviderTests
{
    // A search for a word the text lacks finds nothing; one for a word it holds finds the range.
    [Fact]
    public void ASearchForAMissingWordFindsNothing()
    {
        var range = new C1.Xaml.RichTextBox.C1RichTextBoxRangeProvider("Hello world", null);
        Assert.Null(range.FindText("moon", false, false));
        Assert.Same(range, range.FindText("WORLD", false, true));
    }
}

// The clipboard's CF_HTML reader (C1.Xaml.RichTextBox.Clipboard, 492's copy): its header offsets are read as plain text.
public class ClipboardHtmlTests
{
    // A well-formed header whose EndHTML is the data's length gives the whole HTML, its last character too.
    [Fact]
    public void TheHtmlRunsToTheEndOffsetGiven()
    {
        string header = "Version:1.0\r\nStartHTML:0000000057\r\nEndHTML:{0:D10}\r\n\r\n";
        string data = string.Format(header, 0) + "<b>x</b>";
        data = string.Format(header, data.Length) + "<b>x</b>";
        Assert.Equal("<b>x</b>", C1.Xaml.RichTextBox.Clipboard.GetHtmlData(data));
    }
}
