// Written from its caller (401's UpcEEncoder): the newer encoder base under the names that encoder uses. It
// joins 617's EAN encoder: Position and Width are its drawing position and painted width, DrawPattern its bar
// pattern, DrawDigit its digit by parity code, GetCheckDigit its check digit, and DrawBars its encoded bars.
using System;
using System.Drawing;

namespace C1.Win.C1BarCode
{
    internal abstract class UpcEncoder : Ean13Barcode
    {
        protected UpcEncoder(C1BarCode owner) : base(owner)
        {
        }

        protected Point Position
        {
            get { return curPos; }
            set { curPos = value; }
        }

        protected int Width
        {
            get { return paintWidth; }
            set { paintWidth = value; }
        }

        /// <summary>Draws the bars of the text and returns their width.</summary>
        protected abstract int DrawBars(Graphics graphics, Brush brush, string text);

        protected override int DrawEncodedBars(Graphics graphics, Brush brush, string theText)
        {
            // DrawBars starts again at (0, 0): the offset given by the caller is kept around it.
            Point origin = curPos;
            Graphics g = graphics;
            System.Drawing.Drawing2D.GraphicsState state = null;
            if (g != null)
            {
                state = g.Save();
                g.TranslateTransform(origin.X, origin.Y);
            }
            int width = DrawBars(g, brush, theText);
            if (g != null)
                g.Restore(state);
            return width;
        }

        protected override void DrawText(Graphics graphics, string text, Font font, Brush brush, Rectangle bounds)
        {
            DrawString(graphics, text, font, brush, bounds);
        }

        /// <summary>The text as the encoder reads it: without surrounding blanks.</summary>
        protected string Fix(string text)
        {
            return text == null ? string.Empty : text.Trim();
        }

        /// <summary>True unless the text is exactly eleven digits.</summary>
        protected bool IsInvalid(string text)
        {
            if (text.Length != 11)
                return true;
            foreach (char c in text)
            {
                if (c < '0' || c > '9')
                    return true;
            }
            return false;
        }

        protected char GetCheckDigit(string text)
        {
            return ComputeCheckDigit(text);
        }

        protected void DrawPattern(Graphics graphics, Brush brush, string pattern)
        {
            DrawBarPattern(graphics, brush, pattern);
        }

        protected void DrawDigit(Graphics graphics, Brush brush, char digit, char parityCode)
        {
            DrawDigitByParityCode(graphics, brush, digit, parityCode);
        }
    }
}
