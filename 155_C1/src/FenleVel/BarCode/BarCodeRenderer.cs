// In no part: the older engine's barcode renderer of the report engine (C1.FenleVel.BarCode.BarCodeRenderer), which
// 018's Field, 155's field render object, 019's IBarCodeFragment and 484's BarCodeUtils (its sizing and drawing of a
// barcode in a box) drive: a text in one of the older symbologies (C1.Win.C1BarCode.CodeTypeEnum), its size in
// 1/300 inch and its drawing at a place, turned by an angle. The bars are those of 617's older bar code control
// C1.Win.C1BarCode.C1BarCode (which 017's barcode fragment draws through too), so its licence check applies; the
// symbologies that control has no encoder for measure as nothing.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using C1.Win.C1BarCode;

namespace C1.FenleVel.BarCode
{
    internal class BarCodeRenderer
    {
        /// <summary>The resolution the renderer's sizes are in.</summary>
        internal const float Dpi = 300f;
        /// <summary>The bars' height unless set: half an inch.</summary>
        internal const float DefaultHeight = 150f;

        float _height = DefaultHeight;
        float _width = -1;

        public string Text { get; set; }
        public bool ShowText { get; set; } = true;
        public Color ForeColor { get; set; } = Color.Black;
        public CodeTypeEnum CodeType { get; set; } = CodeTypeEnum.Code39;
        /// <summary>The angle the barcode is turned by, in degrees.</summary>
        public float Angle { get; set; }

        /// <summary>The bars' height in 1/300 inch; the renderer draws its bars at any height.</summary>
        public float Height
        {
            get { return _height; }
            set { _height = value; }
        }

        /// <summary>The width asked for, in 1/300 inch; the bars keep their module width, so it is not honoured.</summary>
        public float Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public bool SupportsHeight { get { return true; } }
        public bool SupportsWidth { get { return false; } }

        /// <summary>Turned by other than a whole turn.</summary>
        public bool Rotated { get { return Math.Abs(Angle % 360f) >= 0.01f; } }

        bool IsTurnedQuarter
        {
            get
            {
                float a = Math.Abs(Angle % 180f);
                return a > 45f && a < 135f;
            }
        }

        /// <summary>The barcode's size in 1/300 inch (turned by the angle); false when its symbology or text gives no
        /// bars.</summary>
        public bool Measure(out SizeF size)
        {
            size = SizeF.Empty;
            int widthPx;
            using (C1BarCode bc = CreateControl())
                widthPx = bc.BarCodeWidth;
            if (widthPx <= 0)
                return false;
            size = new SizeF(widthPx * Dpi / 96f, _height);
            if (IsTurnedQuarter)
                size = new SizeF(size.Height, size.Width);
            return true;
        }

        /// <summary>Draws the barcode with its top left corner at (x, y) in device units of <paramref name="graphics"/>.</summary>
        public bool Draw(Graphics graphics, float x, float y)
        {
            SizeF size;
            if (!Measure(out size))
                return false;
            float w = size.Width / Dpi * graphics.DpiX;
            float h = size.Height / Dpi * graphics.DpiY;
            using (Image image = CreateBitmap())
            {
                GraphicsState state = graphics.Save();
                try
                {
                    graphics.TranslateTransform(x + w / 2, y + h / 2);
                    graphics.RotateTransform(-Angle);
                    float iw = IsTurnedQuarter ? h : w, ih = IsTurnedQuarter ? w : h;
                    graphics.DrawImage(image, -iw / 2, -ih / 2, iw, ih);
                }
                finally
                {
                    graphics.Restore(state);
                }
            }
            return true;
        }

        /// <summary>The barcode as an image at the resolution of <paramref name="graphics"/>; null without bars.</summary>
        public Image CreateImage(Graphics graphics, EmfType emfType)
        {
            SizeF size;
            if (!Measure(out size))
                return null;
            Bitmap bmp = new Bitmap(Math.Max(1, (int)Math.Ceiling(size.Width / Dpi * graphics.DpiX)),
                Math.Max(1, (int)Math.Ceiling(size.Height / Dpi * graphics.DpiY)), PixelFormat.Format32bppArgb);
            bmp.SetResolution(graphics.DpiX, graphics.DpiY);
            using (Graphics g = Graphics.FromImage(bmp))
                Draw(g, 0, 0);
            return bmp;
        }

        /// <summary>The unturned bars at 96 dpi, as the control draws them.</summary>
        Bitmap CreateBitmap()
        {
            using (C1BarCode bc = CreateControl())
            {
                bc.Width = Math.Max(1, bc.BarCodeWidth);
                bc.Height = Math.Max(1, (int)Math.Round(_height * 96f / Dpi));
                return (Bitmap)bc.Image;
            }
        }

        C1BarCode CreateControl()
        {
            C1BarCode bc = new C1BarCode();
            bc.BarWidth = 1;
            bc.CodeType = (C1.Win.C1BarCode.CodeTypeEnum)CodeType;
            bc.ShowText = ShowText;
            bc.ForeColor = ForeColor;
            bc.Text = Text ?? string.Empty;
            return bc;
        }
    }
}
