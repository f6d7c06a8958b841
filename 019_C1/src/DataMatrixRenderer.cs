/*
 * Seven-digit variant of DigitBarcodeBase. It accepts exactly seven digits and weights the check
 * digit starting at 3. It encodes four left digits with odd patterns, and three right digits plus
 * the check digit with right patterns. It draws the label in two groups whose offsets match that
 * layout.
 */
using System.Drawing;
using System.Text;

internal class DataMatrixRenderer : DigitBarcodeBase
{
    public DataMatrixRenderer(BarcodeRenderer renderer)
        : base(renderer)
    {
    }

    /// <summary>
    /// Exactly seven digits pass; anything else returns null, which GetText reports at position 0.
    /// </summary>
    protected override string ValidateInput(string text)
    {
        if (!DigitChecks.IsDigitsOfLength(text, 0, 7))
        {
            return null;
        }

        return text;
    }

    /// <summary>
    /// Weights alternate 3, 1, 3, 1 because ComputeCheckDigit sets each next weight to 4 minus the
    /// last one.
    /// </summary>
    protected override int InitialWeight()
    {
        return 3;
    }

    protected override void EncodeBody(string digits, char checkDigit, StringBuilder output)
    {
        output.Append(this.EncodeDigit(digits[0], DigitBarcodeBase.ParityCode.Odd));
        output.Append(this.EncodeDigit(digits[1], DigitBarcodeBase.ParityCode.Odd));
        output.Append(this.EncodeDigit(digits[2], DigitBarcodeBase.ParityCode.Odd));
        output.Append(this.EncodeDigit(digits[3], DigitBarcodeBase.ParityCode.Odd));
        output.Append("snsns");
        output.Append(this.EncodeDigit(digits[4], DigitBarcodeBase.ParityCode.Right));
        output.Append(this.EncodeDigit(digits[5], DigitBarcodeBase.ParityCode.Right));
        output.Append(this.EncodeDigit(digits[6], DigitBarcodeBase.ParityCode.Right));
        output.Append(this.EncodeDigit(checkDigit, DigitBarcodeBase.ParityCode.Right));
    }

    protected override void DrawLabel(Graphics graphics, Brush brush, float x, float y, SizeF size, string text)
    {
        string digits = this.ValidateInput(Text);
        // Offset 12 skips the base's nine-module lead and three-module guard; each group spans 4 ×
        // 7 = 28 modules, and the five-module centre guard puts the right group at 12 + 28 + 5 =
        // 45.
        int offset = 12;
        this.DrawSegment(graphics, brush, digits.Substring(0, 4), offset, 28, x, y, size.Height, 8f);
        offset += 28;
        offset += 5;
        this.DrawSegment(graphics, brush, digits.Substring(4, 3) + this.ComputeCheckDigit(digits).ToString(), offset, 28, x, y, size.Height, 8f);
    }
}
