// Written from its caller: BarcodeRenderer's Kind setter creates it for BarCodeEncoding.Rss, the one
// symbology of the report's list (the 2-of-5 codes) that no other encoder class draws.
using System.Text;

/// <summary>
/// The interleaved 2-of-5 symbology: digits in pairs, the first of each pair in the bars and the
/// second in the spaces, each digit two wide and three narrow elements, between the start (four
/// narrow elements) and the stop (wide bar, narrow space, narrow bar). A text of odd length gets a
/// leading zero.
/// </summary>
internal class RssRenderer : RatioBarcode
{
    static readonly string[] digits = new string[]
    {
        "nnwwn", "wnnnw", "nwnnw", "wwnnn", "nnwnw", "wnwnn", "nwwnn", "nnnww", "wnnwn", "nwnwn"
    };

    public RssRenderer(BarcodeRenderer renderer)
        : base(renderer)
    {
    }

    protected override string GetText()
    {
        if (string.IsNullOrEmpty(Text))
        {
            return string.Empty;
        }
        for (int i = 0; i < Text.Length; i++)
        {
            if (Text[i] < '0' || Text[i] > '9')
            {
                ReportError(BarcodeError.InvalidCharacter, i);
                return null;
            }
        }
        string text = Text.Length % 2 == 1 ? "0" + Text : Text;
        StringBuilder pattern = new StringBuilder("nnnn");
        for (int i = 0; i < text.Length; i += 2)
        {
            string bars = digits[text[i] - '0'];
            string spaces = digits[text[i + 1] - '0'];
            for (int j = 0; j < 5; j++)
            {
                pattern.Append(bars[j]);
                pattern.Append(spaces[j]);
            }
        }
        pattern.Append("wnn");
        return ToBarPattern(pattern.ToString());
    }
}
