// Written from its callers: the bar half of the partial Ean13Barcode, which stands in no part. UpcABarcode hands
// it twelve digits (a zero before UPC-A's eleven) and Ean8Barcode, which draws no bars of its own, seven.
using System;
using System.Drawing;

namespace C1.Win.C1BarCode
{
    internal partial class Ean13Barcode
    {
        /// <summary>
        /// Twelve digits: the first chooses the parities of the left six (PARITY_TABLE), the check digit ends the right
        /// six. Seven digits (EAN-8): four left digits of odd parity, three right ones and the check digit. A quiet zone
        /// of nine modules goes first, then the guards around each half.
        /// </summary>
        protected override int DrawEncodedBars(Graphics graphics, Brush brush, string theText)
        {
            if (theText.Length != 12 && theText.Length != 7)
                throw new ArgumentException("Ean13 requires exactly 12 digits, Ean8 exactly 7.");
            foreach (char c in theText)
            {
                if (c < '0' || c > '9')
                    throw new ArgumentException("Invalid character for current encoding");
            }
            string digits = theText + ComputeCheckDigit(theText);
            string left, right, parities;
            if (digits.Length == 13)
            {
                parities = PARITY_TABLE[digits[0] - '0'] ;
                left = digits.Substring(1, 6);
                right = digits.Substring(7);
                // PARITY_TABLE gives the parities of digits 2 to 6; the first left digit is always odd.
                parities = "o" + parities;
            }
            else
            {
                left = digits.Substring(0, 4);
                right = digits.Substring(4);
                parities = "oooo";
            }

            DrawBarPattern(graphics, brush, "000000000");
            DrawBarPattern(graphics, brush, "101");
            for (int i = 0; i < left.Length; i++)
                DrawDigitByParityCode(graphics, brush, left[i], parities[i]);
            DrawBarPattern(graphics, brush, "01010");
            for (int i = 0; i < right.Length; i++)
                DrawDigitByParityCode(graphics, brush, right[i], 'r');
            DrawBarPattern(graphics, brush, "101");
            return paintWidth;
        }
    }
}
