using C1.UWP.Input;
using C1.Xaml.Input;
using Xunit;

public class C1InputTests
{
    static TextChangeInfo Change(string oldText, string newText, int cursor)
    {
        return CompositeTextUtils.GetTextChange(CompositeTextUtils.ConvertToSymbolList(oldText),
            CompositeTextUtils.ConvertToSymbolList(newText), cursor);
    }

    // The text box finds the edit between its old and new text: a replacement inside the text.
    [Fact]
    public void ReplacementInsideTheText()
    {
        var c = Change("abc", "axyc", 3);
        Assert.Equal(1, c.Offset);
        Assert.Equal(1, c.RemovedLength);
        Assert.Equal(2, c.AddedLength);
    }

    // A deletion, and no change at all.
    [Fact]
    public void DeletionAndNoChange()
    {
        var c = Change("abcd", "ad", 1);
        Assert.Equal(1, c.Offset);
        Assert.Equal(2, c.RemovedLength);
        Assert.Equal(0, c.AddedLength);

        var none = Change("abc", "abc", 2);
        Assert.Equal(0, none.Offset);
        Assert.Equal(0, none.AddedLength);
        Assert.Equal(0, none.RemovedLength);
    }

    // Where prefix and suffix overlap ("aba" to "abba": offset 2, suffix 2) the edit is placed just before the
    // cursor; with no room before the cursor the offset stays.
    [Fact]
    public void OverlapIsPlacedBeforeTheCursor()
    {
        var c = Change("aba", "abba", 2);
        Assert.Equal(1, c.Offset);
        Assert.Equal(1, c.AddedLength);
        Assert.Equal(0, c.RemovedLength);
        Assert.Equal(2, Change("aba", "abba", 0).Offset);
    }

    // A surrogate pair is one symbol, so typing one emoji adds one symbol, and the list joins back to the text.
    [Fact]
    public void SurrogatePairIsOneSymbol()
    {
        var emoji = char.ConvertFromUtf32(0x1F600);
        var symbols = CompositeTextUtils.ConvertToSymbolList("a" + emoji + "b");
        Assert.Equal(3, symbols.Count);
        Assert.Equal("a" + emoji + "b", CompositeTextUtils.ConvertSymbolListToString(symbols));
        var c = Change("ab", "a" + emoji + "b", 2);
        Assert.Equal(1, c.Offset);
        Assert.Equal(1, c.AddedLength);
        Assert.Equal(0, c.RemovedLength);
        Assert.Empty(CompositeTextUtils.ConvertToSymbolList(null));
    }

    // The converter negates a boolean and refuses to convert back.
    [Fact]
    public void InverseBooleanConverterNegates()
    {
        var conv = new InverseBooleanConverter();
        Assert.Equal(false, conv.Convert(true, typeof(bool), null, ""));
        Assert.Throws<System.NotImplementedException>(() => conv.ConvertBack(false, typeof(bool), null, ""));
    }
}
