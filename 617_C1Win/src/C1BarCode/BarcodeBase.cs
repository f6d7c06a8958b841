// Written from its callers (617's Ean13Barcode, Ean8Barcode, UpcABarcode): the base of the older bar code
// encoders. An encoder draws its bars from left to right at curPos, one module BarWidth pixels wide and dispHeight
// high, and adds each module to paintWidth; a null Graphics measures without drawing. The human-readable text goes
// under the bars.
using System;
using System.Drawing;

namespace C1.Win.C1BarCode
{
    internal enum Parity { Left, Center, Right }

    internal abstract class BarcodeBase
    {
        private readonly C1BarCode _owner;
        protected Point curPos;
        protected int dispHeight;
        protected int paintWidth;

        protected BarcodeBase(C1BarCode owner)
        {
            _owner = owner;
        }

        /// <summary>The width of one module, in pixels.</summary>
        protected int BarWidth
        {
            get { return Math.Max(1, _owner.BarWidth); }
        }

        /// <summary>Draws the bars of the text at curPos and returns the width they take.</summary>
        protected abstract int DrawEncodedBars(Graphics graphics, Brush brush, string theText);

        /// <summary>Draws the human-readable text in the rectangle under the bars.</summary>
        protected virtual void DrawText(Graphics graphics, string theText, Font theFont, Brush brush, Rectangle displayRect)
        {
            DrawString(graphics, theText, theFont, brush, displayRect);
        }

        /// <summary>Draws a string centred in the rectangle.</summary>
        protected void DrawString(Graphics graphics, string text, Font font, Brush brush, Rectangle rect)
        {
            using (StringFormat sf = new StringFormat())
            {
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Near;
                graphics.DrawString(text, font, brush, rect, sf);
            }
        }

        /// <summary>Draws the characters of a string spread evenly over the rectangle, one cell each.</summary>
        protected void DrawChar(Graphics graphics, string text, Font font, Brush brush, Rectangle rect)
        {
            if (text.Length == 0)
                return;
            float cell = (float)rect.Width / text.Length;
            using (StringFormat sf = new StringFormat())
            {
                sf.Alignment = StringAlignment.Center;
                for (int i = 0; i < text.Length; i++)
                {
                    RectangleF r = new RectangleF(rect.X + i * cell, rect.Y, cell, rect.Height);
                    graphics.DrawString(text[i].ToString(), font, brush, r, sf);
                }
            }
        }

        /// <summary>Measures the bars of the text: the width they take at the current module width.</summary>
        internal int Measure(string text)
        {
            curPos = Point.Empty;
            paintWidth = 0;
            return DrawEncodedBars(null, null, text);
        }

        /// <summary>Draws the bars of the text from the top left of the bounds, bars height pixels high, and the text
        /// under them when a font is given.</summary>
        internal int Draw(Graphics graphics, Brush brush, string text, Font font, Rectangle bounds, int height)
        {
            curPos = bounds.Location;
            paintWidth = 0;
            dispHeight = height;
            int width = DrawEncodedBars(graphics, brush, text);
            if (font != null)
                DrawText(graphics, text, font, brush, new Rectangle(bounds.X, bounds.Y + height, width, bounds.Height - height));
            return width;
        }
    }
}
