using C1.Xaml.Word;
using C1.Xaml.Word.Objects;
using Xunit;

// The document and its RTF/DOCX reader and writer are not built yet (362_C1XamlWord.csproj names the missing core):
// these tests cover the built rules that the reader, the writer and the text drawing rest on.
public class C1XamlWordTests
{
    // The language table through which the document maps an RTF \lang code to a culture and back (16-bit codes,
    // names matched without regard to case; "not found" is an empty name or 0).
    [Fact]
    public void CultureTableMapsLanguageCodes()
    {
        Assert.Equal("ru-RU", CultureTable.GetNameByCode(0x0419));
        Assert.Equal("en-US", CultureTable.GetNameByCode(0x10409));
        Assert.Equal("", CultureTable.GetNameByCode(0));
        Assert.Equal(0x0409, CultureTable.GetCodeByName("EN-us"));
        Assert.Equal(0, CultureTable.GetCodeByName("xx-XX"));
        Assert.Equal("IBM437", CultureTable.GetEncodingString(437));
        Assert.Null(CultureTable.GetEncodingString(1));
    }

    // The text drawing's line spacing (0: 1.1 times the height, negative: a multiple, positive: exact) and the text
    // angle that the direction flags give when no angle is set.
    [Fact]
    public void StringFormatSpacingAndAngle()
    {
        var sf = new StringFormat();
        Assert.Equal(11.0, sf.GetLineSpacing(10), 6);
        sf.LineSpacing = -1.5;
        Assert.Equal(15.0, sf.GetLineSpacing(10), 6);
        sf.LineSpacing = 12;
        Assert.Equal(12.0, sf.GetLineSpacing(10), 6);

        Assert.Equal(0.0, sf.GetAngle());
        sf.FormatFlags |= StringFormatFlags.DirectionVertical;
        Assert.Equal(90.0, sf.GetAngle());
        sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
        Assert.Equal(-90.0, sf.GetAngle());
        sf.Angle = 30;
        Assert.Equal(30.0, sf.GetAngle());
    }
}
