// Written from its callers: BarcodeRenderer's default Kind creates it, and SupplementRenderer (the
// application-identifier form) derives from it, overriding ToDisplayText and ToEncodedData and marking
// each separator with the character '\u00CA'.
using System;
using System.Drawing;
using System.Text;

/// <summary>
/// The 128-character symbology: each symbol is six bar and space widths of 1 to 4 modules (11
/// modules), the stop symbol seven (13 modules). The encoder starts in, and switches between, the
/// code sets A (control characters and upper case), B (printable characters) and C (digit pairs),
/// choosing C for runs of four or more digits. A modulo-103 check symbol precedes the stop symbol.
/// '\u00CA' in the encoded data is the function character FNC1.
/// </summary>
internal class Gs1EncoderBase : SizedBarcode
{
    internal const char Fnc1 = '\u00CA';

    const int ShiftToC = 99, ShiftToB = 100, ShiftToA = 101, Fnc1Value = 102;
    const int StartA = 103, StartB = 104, StartC = 105, Stop = 106;

    /// <summary>Bar and space widths of the symbol values 0 to 106, bar first.</summary>
    static readonly string[] patterns = new string[]
    {
        "212222", "222122", "222221", "121223", "121322", "131222", "122213", "122312", "132212", "221213",
        "221312", "231212", "112232", "122132", "122231", "113222", "123122", "123221", "223211", "221132",
        "221231", "213212", "223112", "312131", "311222", "321122", "321221", "312212", "322112", "322211",
        "212123", "212321", "232121", "111323", "131123", "131321", "112313", "132113", "132311", "211313",
        "231113", "231311", "112133", "112331", "132131", "113123", "113321", "133121", "313121", "211331",
        "231131", "213113", "213311", "213131", "311123", "311321", "331121", "312113", "312311", "332111",
        "314111", "221411", "431111", "111224", "111422", "121124", "121421", "141122", "141221", "112214",
        "112412", "122114", "122411", "142112", "142211", "241211", "221114", "413111", "241112", "134111",
        "111242", "121142", "121241", "114212", "124112", "124211", "411212", "421112", "421211", "212141",
        "214121", "412121", "111143", "111341", "131141", "114113", "114311", "411113", "411311", "113141",
        "114131", "311141", "411131", "211412", "211214", "211232", "2331112"
    };

    public Gs1EncoderBase(BarcodeRenderer renderer)
        : base(renderer)
    {
    }

    /// <summary>The text printed under the bars; null when the text cannot be encoded.</summary>
    protected virtual string ToDisplayText(string text)
    {
        return text;
    }

    /// <summary>The characters encoded in the bars; null when the text cannot be encoded.</summary>
    protected virtual string ToEncodedData(string text)
    {
        return text;
    }

    protected override string GetText()
    {
        if (string.IsNullOrEmpty(Text))
        {
            return string.Empty;
        }
        string data = ToEncodedData(Text);
        if (data == null)
        {
            ReportError(BarcodeError.Tag, 0);
            return null;
        }
        for (int i = 0; i < data.Length; i++)
        {
            if (data[i] > '\u007F' && data[i] != Fnc1)
            {
                ReportError(BarcodeError.InvalidCharacter, i);
                return null;
            }
        }
        int[] values = Encode(data);
        int check = values[0];
        for (int i = 1; i < values.Length; i++)
        {
            check += values[i] * i;
        }
        StringBuilder result = new StringBuilder();
        foreach (int value in values)
        {
            result.Append(ToModules(patterns[value]));
        }
        result.Append(ToModules(patterns[check % 103]));
        result.Append(ToModules(patterns[Stop]));
        return result.ToString();
    }

    protected override void DrawLabel(Graphics graphics, Brush brush, float x, float y, SizeF size, string encodedString)
    {
        string display = ToDisplayText(Text);
        DrawText(graphics, brush, display ?? Text, x, y, size.Width, size.Height, 12f);
    }

    /// <summary>The symbol values of the data, from the start symbol to the last data symbol.</summary>
    static int[] Encode(string data)
    {
        System.Collections.Generic.List<int> values = new System.Collections.Generic.List<int>();
        int set;
        if (DigitRun(data, 0) >= 4 || (DigitRun(data, 0) == data.Length && data.Length % 2 == 0))
        {
            set = StartC;
        }
        else if (data[0] == Fnc1 && DigitRun(data, 1) >= 2)
        {
            set = StartC;
        }
        else
        {
            set = data[0] < ' ' ? StartA : StartB;
        }
        values.Add(set);
        int i = 0;
        while (i < data.Length)
        {
            char ch = data[i];
            if (ch == Fnc1)
            {
                values.Add(Fnc1Value);
                i++;
                continue;
            }
            int run = DigitRun(data, i);
            if (set == StartC)
            {
                if (run >= 2)
                {
                    values.Add((data[i] - '0') * 10 + (data[i + 1] - '0'));
                    i += 2;
                    continue;
                }
                set = ch < ' ' ? StartA : StartB;
                values.Add(set == StartA ? ShiftToA : ShiftToB);
                continue;
            }
            // A run of four digits or more goes over to C; an odd run leaves its first digit here.
            if (run >= 4)
            {
                if (run % 2 == 1)
                {
                    values.Add(ch - ' ');
                    i++;
                }
                set = StartC;
                values.Add(ShiftToC);
                continue;
            }
            if (set == StartB && ch < ' ')
            {
                set = StartA;
                values.Add(ShiftToA);
            }
            else if (set == StartA && ch >= '`')
            {
                set = StartB;
                values.Add(ShiftToB);
            }
            values.Add(set == StartA && ch < ' ' ? ch + 64 : ch - ' ');
            i++;
        }
        return values.ToArray();
    }

    static int DigitRun(string data, int start)
    {
        int n = 0;
        while (start + n < data.Length && data[start + n] >= '0' && data[start + n] <= '9')
        {
            n++;
        }
        return n;
    }

    /// <summary>Width digits into module runs: 'n' for each bar module, 's' for each space module.</summary>
    static string ToModules(string widths)
    {
        StringBuilder result = new StringBuilder();
        for (int i = 0; i < widths.Length; i++)
        {
            result.Append(i % 2 == 0 ? 'n' : 's', widths[i] - '0');
        }
        return result.ToString();
    }
}
