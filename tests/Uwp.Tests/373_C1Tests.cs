using System.Collections.Generic;
using C1.Xaml.RichTextBox.Documents;
using Xunit;

// The rich text box's RTF import (RtfFilter) reads its input through RtfParser's tokens; the filter and the document
// model it fills are not built (see 373_C1.csproj), so the tests reach the tokenizer.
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
