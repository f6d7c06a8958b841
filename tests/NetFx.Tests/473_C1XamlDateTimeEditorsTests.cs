using System;
using System.Globalization;
using Xunit;

// C1.WPF.DateTimeEditors, 473's WPF build (the controls need WPF; Mono has none): the text the date picker reads.
public class C1WpfDateTimeEditorsTests
{
    // Full-width digits and separators from an IME are made single-byte (as the picker does before it parses typed
    // text), then read as a date with the culture's patterns.
    [Fact]
    public void ImeTextIsReadAsADate()
    {
        var text = C1.WPF.DateTimeEditors.Extensions.ToSBCS("２０２４／０３／０５");
        Assert.Equal("2024/03/05", text);
        Assert.Equal(new DateTime(2024, 3, 5), DateTime.Parse(text, new CultureInfo("ja-JP").DateTimeFormat));
        Assert.Equal("A 1 b", C1.WPF.DateTimeEditors.Extensions.ToSBCS("Ａ\u3000１ b"));
    }
}
