/*
 * Builds the bar pattern and label for an eleven-digit number whose first digit is 0 or 1, after
 * the inherited check strips a matching twelfth digit. CreateUpcE splits the number, computes its
 * check digit, and compresses the ten digits after the first into six through FixText. GetText
 * encodes those six under a parity row chosen by the first digit and the check digit. DrawLabel
 * lays out the first digit, the six and the check digit.
 */
using System;
using System.Drawing;

internal class IntelligentMailBarcode : FourStateBarcode
{
    #region declaration

    /// <summary>
    /// Rows are indexed by the check digit: CodeE0 when the first digit is '0', CodeE1 otherwise.
    /// Each row gives one letter per compressed digit.
    /// </summary>
    private static readonly string[] CodeE0 = new string[10] 
    {
            "eeeooo",
            "eeoeoo",
            "eeooeo",
            "eeoooe",
            "eoeeoo",
            "eooeeo",
            "eoooee",
            "eoeoeo",
            "eoeooe",
            "eooeoe"
    };

    private static readonly string[] CodeE1 = new string[10]
    {
                    "oooeee",
                    "ooeoee",
                    "ooeeoe",
                    "ooeeeo",
                    "oeooee",
                    "oeeooe",
                    "oeeeoo",
                    "oeoeoe",
                    "oeoeeo",
                    "oeeoeo"
     };

    #endregion

    #region constructor

    public IntelligentMailBarcode(BarcodeRenderer owner)
        : base(owner)
    {

    }
    #endregion

    #region Encoder

    /// <summary>
    /// Picks a form by the trailing zeros of str and requires countByte's value to fit the digits
    /// left for it. Each accepted branch yields six characters. The order "000"/"100"/"200", then
    /// "00", then "0" matters, so "12100" takes the first branch. Examples: "12100","00045" gives
    /// "120451"; "12300","00067" gives "123673"; "12340","00005" gives "123454"; "12345","00007"
    /// gives "123457".
    /// </summary>
    private string FixText(string str, string countByte, char countByte0)
    {

            int d = int.Parse(countByte);
            if (str.EndsWith("000") || str.EndsWith("100") || str.EndsWith("200"))
            {
                if (d > 999)
                    return null;
                return str.Substring(0, 2) + countByte.Substring(2, 3) + str[2].ToString();
            }

            if (str.EndsWith("00"))
            {
                if (d > 99)
                    return null;
                return str.Substring(0, 3) + countByte.Substring(3, 2) + "3";
            }
            if (str.EndsWith("0"))
            {
                if (d > 9)
                    return null;
                return str.Substring(0, 4) + countByte.Substring(4, 1) + "4";
            }
            if (d < 5 || d > 9)
                return null;
            return str + countByte.Substring(4, 1);


    }

    private bool CreateUpcE(ref string Text, out char FirstSym, out string First5, out string Second5, out char CheckSum)
    {

        FirstSym = Text[0];
        First5 = Text.Substring(1, 5);
        Second5 = Text.Substring(6, 5);
        // The cast reaches the base ComputeCheckDigit that returns a char, not the string version
        // FourStateBarcode declares with new.
        CheckSum = ((DigitBarcodeBase)this).ComputeCheckDigit("0" + Text);
        // Text becomes the six-character compressed form, or null when FixText rejects the split.
        Text = FixText(First5, Second5, CheckSum);
        return Text != null;
    }

    protected override void DrawLabel(Graphics gr, Brush brush, float X, float Y, SizeF size, string strText)
    {

        string EAN = ComputeCheckDigit(Text);
        char FirstSym;
        string First5;
        string Second5;
        char CheckSum;
        // After this call EAN holds the six compressed digits, drawn in the middle zone.
        CreateUpcE(ref EAN, out FirstSym, out First5, out Second5, out CheckSum);
        float half = LabelFont.GetHeight(gr) / 2f;
        int XV = 0;
        int ZoneWidth = 9;
        DrawSegment(gr, brush, FirstSym.ToString(), XV, ZoneWidth, 
            X, Y, size.Height - half, 0f);//1-й знак
        XV += ZoneWidth;
        XV += 3;
        ZoneWidth = 42;
        DrawSegment(gr, brush, EAN, XV, ZoneWidth, 
            X, Y, size.Height, 8f);
        XV += ZoneWidth;
        XV += 6;
        ZoneWidth = 9;
        DrawSegment(gr, brush, CheckSum.ToString(), XV, ZoneWidth,
            X, Y, size.Height - half, 0f);
    }
    protected override string GetText()
    {

        string EAN = ComputeCheckDigit(Text);
        // Anything but eleven digits starting with 0 or 1 is rejected before splitting, since
        // CreateUpcE indexes through position 10.
        if (!DigitChecks.AreDigits(EAN, 0, 11) || (EAN[0] != '0' && EAN[0] != '1'))
        {
            ReportError(BarcodeError.Tag, 0);
            return null;
        }
        char FirstSym;
        string First5;
        string Second5;
        char CheckSum;
        if (!CreateUpcE(ref EAN, out FirstSym, out First5, out Second5, out CheckSum))
        {
            ReportError(BarcodeError.Tag, 0);
            return null;
        }

            // Subtracting 0x30 turns the check digit character into 0–9 for the row index.
            int d = CheckSum - 0x30;
            string tstring = FirstSym == '0' ? (CodeE0[d]) : (CodeE1[d]);

            System.Text.StringBuilder strSB = new System.Text.StringBuilder();

            // A fixed start run, then six digits each paired with its parity letter from tstring,
            // then a fixed end run. The loop relies on a non-null FixText result being exactly six
            // characters.
            strSB.Append("sssssssss");
            strSB.Append("nsn");
            for (int i = 0; i < 6; i++)
            {
                strSB.Append(EncodeParity(EAN[i], tstring[i]));
            }
            strSB.Append("snsns");
            strSB.Append("n");
            strSB.Append("sssssssss");
            return strSB.ToString();

    }	
    #endregion		
}
