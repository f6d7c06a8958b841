using System;
using System.Globalization;
using C1.Xaml;
using C1.Xaml.DateTimeEditors;
using Xunit;

public class C1XamlDateTimeEditorsTests
{
    // The date picker's typed text: full-width digits and separators from a Japanese IME are made single-byte
    // (ToSBCS, as the picker does once a composition ends), then read with the picker's culture patterns
    // (C1TimeEditor.GetCurrentDateTimeFormat), as its text parse does.
    [Fact]
    public void ImeTextIsReadAsADate()
    {
        var text = "２０２４／０３／０５".ToSBCS();
        Assert.Equal("2024/03/05", text);
        var format = C1TimeEditor.GetCulture("ja-JP").DateTimeFormat;
        Assert.Equal(new DateTime(2024, 3, 5), DateTime.Parse(text, format));
    }

    // Only full-width forms (U+FF01..U+FF5E) and the ideographic space change; other text stays as it is.
    [Fact]
    public void ToSbcsLeavesOtherTextAlone()
    {
        Assert.Equal("A 1 b", "Ａ\u3000１ b".ToSBCS());
        Assert.Equal("日付 12:30", "日付 12:30".ToSBCS());
    }

    // The picker's patterns: the element's language when it names a culture, else the current culture (no element,
    // no language, or a tag that is no culture).
    [Fact]
    public void FormatFollowsLanguageElseCurrentCulture()
    {
        var saved = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Assert.Equal("dd.MM.yyyy", C1TimeEditor.GetCurrentDateTimeFormat(null).ShortDatePattern);
            Assert.Equal("de-DE", C1TimeEditor.GetCulture("").Name);
            Assert.Equal("de-DE", C1TimeEditor.GetCulture("not a culture!").Name);
            Assert.Equal("M/d/yyyy", C1TimeEditor.GetCulture("en-US").DateTimeFormat.ShortDatePattern);
        }
        finally
        {
            CultureInfo.CurrentCulture = saved;
        }
    }
}
