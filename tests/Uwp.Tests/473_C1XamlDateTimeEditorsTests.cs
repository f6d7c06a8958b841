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

    // The time editor's text (also the date-time picker's time part): a value is written in the culture's long time
    // pattern, and typed text is read back with the same patterns, in the culture's own forms or as a TimeSpan when it
    // is a day or more; text that is no time is refused (the editor then puts its value's text back).
    [Fact]
    public void TimeTextIsWrittenAndReadInTheCulturesPatterns()
    {
        var us = C1TimeEditor.GetCulture("en-US").DateTimeFormat;
        var de = C1TimeEditor.GetCulture("de-DE").DateTimeFormat;
        Assert.Equal("14:30:00", C1TimeEditor.FormatTime(new TimeSpan(14, 30, 0), de));
        Assert.Equal("1.02:00:00", C1TimeEditor.FormatTime(new TimeSpan(1, 2, 0, 0), de));
        Assert.Equal("", C1TimeEditor.FormatTime(null, de));

        TimeSpan value;
        Assert.True(C1TimeEditor.TryParseTime("2:30 PM", us, out value));
        Assert.Equal(new TimeSpan(14, 30, 0), value);
        Assert.True(C1TimeEditor.TryParseTime(C1TimeEditor.FormatTime(new TimeSpan(0, 15, 0), us), us, out value));
        Assert.Equal(new TimeSpan(0, 15, 0), value);
        Assert.True(C1TimeEditor.TryParseTime("1.02:00:00", de, out value));
        Assert.Equal(new TimeSpan(1, 2, 0, 0), value);
        Assert.False(C1TimeEditor.TryParseTime("15", de, out value));
        Assert.False(C1TimeEditor.TryParseTime("later", us, out value));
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
