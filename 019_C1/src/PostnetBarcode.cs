/*
 * Converts the digits of Text into a letter string for bars and draws each letter as a tall or
 * short bar. GetText gathers the digits plus a check digit through CalcCountByte and expands each
 * into a five-letter pattern between "N" and "E". DrawChar sizes each bar by GetCharHeight and
 * steps by twice the spacing.
 */
using System;
using System.Drawing;
using System.Text;

internal class PostnetBarcode : LinearBarcode
{
    internal const float BarAreaHeight = 37.5f;
    internal const float ShortBarHeight = 15f;

    #region  Constructor

    public PostnetBarcode(BarcodeRenderer owner)
        : base(owner)
    {

    }
    #endregion

    #region encoder

    /// <summary>
    /// Non-digits are skipped, and the appended digit brings the digit sum up to a multiple of ten.
    /// For "12-345" the sum is 15, so (10 - 5) % 10 = 5 and the result is "123455". A sum of 20
    /// gives 0, and input with no digits gives an empty string.
    /// </summary>
    private string CalcCountByte(string str)
    {
        int checkSumm = 0;
        System.Text.StringBuilder strSB = new StringBuilder();
        for (int i = 0; i < str.Length; i++)
        {
            if (Char.IsDigit(str[i]))
            {
                checkSumm += str[i] - 0x30;
                strSB.Append(str[i]);
            }
        }

        int countByte = (10 - checkSumm % 10) % 10;
        if (strSB.Length == 0)
            return string.Empty;
        strSB.Append(countByte);
        return strSB.ToString();
    }


    /// <summary>
    /// Each pattern holds two 'N' and three 'n'. A non-digit throws ArgumentException, which
    /// GetText avoids because CalcCountByte returns only digits.
    /// </summary>
    protected virtual string GetDigitPattern(char c)
    {
        switch (c)
        {
            case '0':
                return "NNnnn";
            case '1':
                return "nnnNN";
            case '2':
                return "nnNnN";
            case '3':
                return "nnNNn";
            case '4':
                return "nNnnN";
            case '5':
                return "nNnNn";
            case '6':
                return "nNNnn";
            case '7':
                return "NnnnN";
            case '8':
                return "NnnNn";
            case '9':
                return "NnNnn";
            default:
                throw new System.ArgumentException();
        }
    }
    protected override float GetCharWidth(char c)
    {
        switch (c)
        {
            case 'E':
                return Context.Spacing;
            case 'N':
            case 'n':
                return Context.Spacing * 2;
            default:
                throw new System.ArgumentException();
        }
    }

    protected override float GetCharHeight(char c)
    {
        switch (c)
        {
            case 'E':
            case 'N':
                return PostnetBarcode.BarAreaHeight;
            case 'n':
                return PostnetBarcode.ShortBarHeight;
            default:
                throw new System.ArgumentException();
        }
    }
    protected override void DrawChar(Graphics gr, Brush brush, char c, ref float currentX, float currentY)
    {
        // All bars share one width and their bottoms align, so a short bar is shifted down by 37.5
        // − 15 = 22.5. Stepping by twice the width leaves a gap as wide as the bar.
        float width = Context.Spacing;
        float height = GetCharHeight(c);
        float yDelta = PostnetBarcode.BarAreaHeight - height;
        gr.FillRectangle(brush, currentX, currentY + yDelta, width, height);
        currentX += width * 2;
    }

    protected internal override BarcodeModel CreateLayout()
    {
        return new BarcodeSettings();
    }

    protected override string GetText()
    {
        if (string.IsNullOrEmpty(Text))
            return string.Empty;
        string Count = CalcCountByte(Text);
        if (string.IsNullOrEmpty(Count))
            return string.Empty;
        StringBuilder strSB = new StringBuilder();
        // A tall "N" comes before the digit patterns and "E" after them, so "12345" gives 1 + 6×5
        // + 1 = 32 letters.
        strSB.Append("N");
        for (int i = 0; i < Count.Length; i++)
        {
            strSB.Append(GetDigitPattern(Count[i]));
        }
        strSB.Append("E");
        return strSB.ToString();
    }
    #endregion

    #region properties
    public new BarcodeSettings Context
    {
        // Casts to the BarcodeSettings that CreateLayout creates; a Layout of any other type would
        // throw InvalidCastException.
        get { return (BarcodeSettings)Layout; }
    }
    #endregion
}
