/*
 * Normalizes digit input that may end in a check digit into a "0"-prefixed string, and draws its
 * human-readable label in four zones. ValidateInput relies on the hiding ComputeCheckDigit, which
 * drops a matching twelfth digit. DrawLabel recomputes the check digit for the last zone.
 */
using System.Drawing;

internal class FourStateBarcode : DigitBarcodeBase
{
    #region constructor

    public FourStateBarcode(BarcodeRenderer owner)
        : base(owner)
    {

    }
    #endregion

    #region Encoder
    /// <summary>
    /// Hides the base method that returns a char. When DigitChecks.AreDigits(str, 0, 12) holds, the
    /// first eleven characters get a check digit computed with "0" prepended. If the twelfth
    /// character equals it, those eleven are returned; otherwise the input comes back unchanged.
    /// </summary>
    protected new string ComputeCheckDigit(string str)
    {
        if (!DigitChecks.AreDigits(str, 0, 12))
            return str;
        string newText = str.Substring(0, 11);
        char checksum1 = base.ComputeCheckDigit("0" + newText);
        if (str[11] == checksum1)
            return newText;
        return str;
    }

    protected override string ValidateInput(string str)
    {
        string s = ComputeCheckDigit(str);
        // Only an eleven-digit result passes, so a twelve-character input with a wrong check digit
        // stays twelve long and yields null.
        if (DigitChecks.IsDigitsOfLength(s, 0, 11))
            return "0" + s;
        else
            return null;
    }

    protected override void DrawLabel(Graphics gr, Brush brush, float X, float Y, SizeF size, string strText)
    {
        // The label is rebuilt from Text, so index 0 is the prepended "0" and drawing starts at
        // index 1.
        strText = ValidateInput(Text);

            float half = LabelFont.GetHeight(gr) / 2f;
            int XV = 0;
            int ZoneWidth = 9;
            // Zones start at 0, 12, 59 and 104, with widths 9, 42, 42 and 9. The single outer
            // digits are drawn half a font height shorter.
            DrawSegment(gr, brush, strText.Substring(1, 1), XV, ZoneWidth, 
                X, Y, size.Height - half, 0f);//1-й знак
            XV += ZoneWidth;
            XV += 3;
            ZoneWidth = 42;
            DrawSegment(gr, brush, strText.Substring(2, 5), XV, ZoneWidth, 
                X, Y, size.Height, 8f);//5 левых знаков
            XV += ZoneWidth;
            XV += 5;
            DrawSegment(gr, brush, strText.Substring(7, 5), XV, ZoneWidth,
            X, Y, size.Height, 8f);//5 правых знаков
            XV += ZoneWidth;
            XV += 3;
            ZoneWidth = 9;
            DrawSegment(gr, brush, base.ComputeCheckDigit(strText).ToString(), XV, ZoneWidth,
                X, Y, size.Height - half, 0f);
    }
    #endregion
}
