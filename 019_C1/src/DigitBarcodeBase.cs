/*
 * Builds a module string of s and n letters for fixed-length all-digit symbols and draws their
 * human-readable digits with it. GetText validates Text through ValidateInput and computes a check
 * digit. It then wraps the body from EncodeBody in nine-module end runs and three-module guards.
 * Subclasses change the length, the starting check weight and the body layout by overriding
 * ValidateInput, InitialWeight, EncodeBody and DrawLabel. Every digit becomes a seven-letter
 * pattern chosen by ParityCode, and DrawLabel's module offsets must match the layout that GetText
 * produces.
 */
using System;
using System.Drawing;
using System.Text;

internal class DigitBarcodeBase : SizedBarcode
{
    protected enum ParityCode
    {
        Odd,
        Even,
        Right
    }

    /// <summary>
    /// Indexed by the first digit; each of the five letters gives the parity, o or e, for one of
    /// digits[2] to digits[6] in the default body.
    /// </summary>
    private static readonly string[] FirstDigitParity = new string[]
    {
        "ooooo",
        "oeoee",
        "oeeoe",
        "oeeeo",
        "eooee",
        "eeooe",
        "eeeoo",
        "eoeoe",
        "eoeeo",
        "eeoeo"
    };

    /// <summary>
    /// Each of the three pattern tables holds ten seven-letter strings indexed by digit value.
    /// </summary>
    private static readonly string[] OddPatterns = new string[]
    {
        "sssnnsn",
        "ssnnssn",
        "ssnssnn",
        "snnnnsn",
        "snsssnn",
        "snnsssn",
        "snsnnnn",
        "snnnsnn",
        "snnsnnn",
        "sssnsnn"
    };

    private static readonly string[] EvenPatterns = new string[]
    {
        "snssnnn",
        "snnssnn",
        "ssnnsnn",
        "snssssn",
        "ssnnnsn",
        "snnnssn",
        "ssssnsn",
        "ssnsssn",
        "sssnssn",
        "ssnsnnn"
    };

    private static readonly string[] RightPatterns = new string[]
    {
        "nnnssns",
        "nnssnns",
        "nnsnnss",
        "nssssns",
        "nsnnnss",
        "nssnnns",
        "nsnssss",
        "nsssnss",
        "nssnsss",
        "nnnsnss"
    };

    public DigitBarcodeBase(BarcodeRenderer renderer)
        : base(renderer)
    {
    }

    /// <summary>
    /// Sums each digit times a weight that alternates between InitialWeight() and 4 minus it, then
    /// returns what rounds the sum up to a multiple of 10. With weight 1, "123" gives 1 + 6 + 3 =
    /// 10, and 10 - 0 = 10 wraps to check digit 0.
    /// </summary>
    protected internal char ComputeCheckDigit(string digits)
    {
        int sum = 0;
        int weight = this.InitialWeight();
        for (int i = 0; i < digits.Length; i++)
        {
            // Subtracting 48 turns an ASCII digit character into its numeric value.
            sum += weight * ((int)digits[i] - 48);
            weight = 4 - weight;
        }

        sum = 10 - sum % 10;
        if (sum == 10)
        {
            sum = 0;
        }

        return (char)(sum + 48);
    }

    protected string EncodeDigit(char digit, DigitBarcodeBase.ParityCode parity)
    {
        // '7' minus '0' gives index 7 into the table chosen by parity.
        int index = (int)(digit - '0');
        switch (parity)
        {
            case DigitBarcodeBase.ParityCode.Odd:
                return DigitBarcodeBase.OddPatterns[index];

            case DigitBarcodeBase.ParityCode.Even:
                return DigitBarcodeBase.EvenPatterns[index];

            case DigitBarcodeBase.ParityCode.Right:
                return DigitBarcodeBase.RightPatterns[index];

            default:
                throw new ArgumentException("Invalid parity for current encoding");
        }
    }

    /// <summary>
    /// Maps a parity letter from FirstDigitParity, or r, to a ParityCode; any other letter throws
    /// ArgumentException.
    /// </summary>
    protected string EncodeParity(char digit, char parity)
    {
        switch (parity)
        {
            case 'o':
                return this.EncodeDigit(digit, DigitBarcodeBase.ParityCode.Odd);

            case 'e':
                return this.EncodeDigit(digit, DigitBarcodeBase.ParityCode.Even);

            case 'r':
                return this.EncodeDigit(digit, DigitBarcodeBase.ParityCode.Right);

            default:
                throw new ArgumentException("Invalid parity code.");
        }
    }

    protected virtual int InitialWeight()
    {
        return 1;
    }

    /// <summary>
    /// The first digit gets no pattern of its own and only picks the parity string: first digit 1
    /// gives "oeoee", making digits[2] odd, digits[3] even, digits[4] odd, and digits[5] and
    /// digits[6] even. digits[1] is always odd, and the last five digits plus the check digit use
    /// right patterns after the five-letter centre guard.
    /// </summary>
    protected virtual void EncodeBody(string digits, char checkDigit, StringBuilder output)
    {
        string parity = DigitBarcodeBase.FirstDigitParity[(int)(digits[0] - '0')];
        output.Append(this.EncodeDigit(digits[1], DigitBarcodeBase.ParityCode.Odd));
        output.Append(this.EncodeParity(digits[2], parity[0]));
        output.Append(this.EncodeParity(digits[3], parity[1]));
        output.Append(this.EncodeParity(digits[4], parity[2]));
        output.Append(this.EncodeParity(digits[5], parity[3]));
        output.Append(this.EncodeParity(digits[6], parity[4]));
        output.Append("snsns");
        output.Append(this.EncodeDigit(digits[7], DigitBarcodeBase.ParityCode.Right));
        output.Append(this.EncodeDigit(digits[8], DigitBarcodeBase.ParityCode.Right));
        output.Append(this.EncodeDigit(digits[9], DigitBarcodeBase.ParityCode.Right));
        output.Append(this.EncodeDigit(digits[10], DigitBarcodeBase.ParityCode.Right));
        output.Append(this.EncodeDigit(digits[11], DigitBarcodeBase.ParityCode.Right));
        output.Append(this.EncodeDigit(checkDigit, DigitBarcodeBase.ParityCode.Right));
    }

    /// <summary>
    /// Accepts only a string of exactly twelve digits and returns it unchanged; null signals
    /// invalid input.
    /// </summary>
    protected virtual string ValidateInput(string text)
    {
        if (!DigitChecks.IsDigitsOfLength(text, 0, 12))
        {
            return null;
        }

        return text;
    }

    protected override string GetText()
    {
        string digits = this.ValidateInput(Text);
        if (digits == null)
        {
            // Invalid input is reported at position 0, whichever character failed.
            base.ReportError(BarcodeError.InvalidCharacter, 0);
            return null;
        }

        char checkDigit = this.ComputeCheckDigit(digits);
        StringBuilder result = new StringBuilder();
        // For twelve digits the result is 9 + 3 + 42 + 5 + 42 + 3 + 9 = 113 modules.
        result.Append("sssssssss");
        result.Append("nsn");
        this.EncodeBody(digits, checkDigit, result);
        result.Append("nsn");
        result.Append("sssssssss");
        return result.ToString();
    }

    /// <summary>
    /// Converts the module offset and width to drawing units with the context's Spacing; the
    /// context must be a SpacingSettings or the cast throws InvalidCastException.
    /// </summary>
    protected void DrawSegment(Graphics graphics, Brush brush, string text, int offset, int width, float x, float y, float height, float indent)
    {
        x += (float)offset * ((SpacingSettings)base.Context).Spacing;
        float segmentWidth = (float)width * ((SpacingSettings)base.Context).Spacing;
        this.DrawText(graphics, brush, text, x, y, segmentWidth, height, indent);
    }

    protected override void DrawLabel(Graphics graphics, Brush brush, float x, float y, SizeF size, string text)
    {
        string digits = this.ValidateInput(Text);
        int offset = 0;
        // The first digit sits in the nine-module lead at offset 0 with no indent. The left group
        // starts at 9 + 3 = 12 and spans 6 × 7 = 42 modules. The right group, which ends with the
        // check digit, starts at 12 + 42 + 5 = 59.
        this.DrawSegment(graphics, brush, digits.Substring(0, 1), offset, 9, x, y, size.Height, 0f);
        offset += 9;
        offset += 3;
        this.DrawSegment(graphics, brush, digits.Substring(1, 6), offset, 42, x, y, size.Height, 8f);
        offset += 42;
        offset += 5;
        this.DrawSegment(graphics, brush, digits.Substring(7, 5) + this.ComputeCheckDigit(digits).ToString(), offset, 42, x, y, size.Height, 8f);
    }
}
