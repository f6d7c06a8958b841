/*
 * Turns digit text into a PostNet bar sequence. AddCheckDigit keeps only the digits and appends a
 * check digit, and GetBarPattern maps each digit to five bar letters. DrawBarPattern paints those
 * letters and advances the shared offset and textOffset fields, so patterns must be drawn left to
 * right in order.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.C1BarCode {
    internal partial class PostNetBarCode : BarCodeRenderer {
        internal PostNetBarCode(BarCodeControl control) : base(control) {
        }

        /// <summary>
        /// Non-digits are dropped and the check digit tops the digit sum up to a multiple of ten.
        /// For "12-3" the sum is 6, so the check digit is (10 - 6) % 10 = 4, giving "1234". A sum
        /// ending in 0 gives 0, and text with no digits yields an empty string.
        /// </summary>
        protected virtual string AddCheckDigit(string text)
        {
            int sum = 0;
            int i;
            for (i = 0; i < text.Length; i++)
            {
                if ((text[i] > '0') && (text[i] <= '9'))
                {
                    sum = sum + ((int)(text[i] - '0'));
                }
            }
            int checkDigit = (10 - (sum % 10)) % 10;
            System.Text.StringBuilder digits = new System.Text.StringBuilder();
            for (int j = 0; j < text.Length; j++)
            {
                if ((text[j] >= '0') && (text[j] <= '9'))
                {
                    digits.Append(text[j]);
                }
            }
            if (digits.Length == 0)
            {
                return string.Empty;
            }
            digits.Append(checkDigit);
            return digits.ToString();
        }
        
        /// <summary>
        /// Any character other than '0' to '9' throws, so callers should pass the digit string from
        /// AddCheckDigit.
        /// </summary>
        protected virtual string GetBarPattern(char ch) {
            switch (ch) {
                case '0': return "NWwnn";
                case '1': return "nwwNN";
                case '2': return "nwWnN";
                case '3': return "nwWNn";
                case '4': return "nWwnN";
                case '5': return "nWwNn";
                case '6': return "nWWnn";
                case '7': return "NwwnN";
                case '8': return "NwwNn";
                case '9': return "NwWnn";
                }
            throw new Exception("Invalid character for PostNet");
        }
        
        /// <summary>
        /// With a null graphics the offsets still advance, so the same walk can measure width
        /// without painting.
        /// </summary>
        private void DrawBarPattern(Graphics graphics, Brush brush, string pattern){
            int step = this.barWide + (2 * this.barNarrow);
            // Patterns of any other length paint nothing but still reserve five cells.
            if ((pattern.Length != 5) && (pattern.Length != 1)) {
                this.offset.X = this.offset.X + (5 * step);
                this.textOffset = this.textOffset + (5 * step);
                }
            else {
                for (int i = 0; i < pattern.Length; i++) {
                    // Uppercase letters are full-height bars, while lowercase ones start at 60% of
                    // barHeight: with barHeight 10 they begin at 6 and are 4 tall.
                    int top = ((pattern[i] == 'N') || (pattern[i] == 'W')) ? 0 : ((6 * this.barHeight) / 10);
                    int width = ((pattern[i] == 'N') || (pattern[i] == 'n')) ? this.barNarrow : this.barWide;
                    if (graphics != null) {
                        // Each bar is centred in its cell: with barWide 3 and barNarrow 1 the step
                        // is 5, and a narrow bar sits (5 - 1) / 2 = 2 pixels in.
                        graphics.FillRectangle(brush, this.offset.X + ((step - width) / 2), this.offset.Y + top, width, this.barHeight - top);
                        }
                    this.offset.X = this.offset.X + step;
                    this.textOffset = this.textOffset + step;
                    }
                }
            }
        }
    }
