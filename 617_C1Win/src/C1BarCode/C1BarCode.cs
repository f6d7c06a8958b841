// Written from its callers (the encoders of 617 and 401, which draw for this owner) and the enumerations of 401:
// the older Windows Forms bar code control, which stands in no part. It draws its Text as the bar code of
// CodeType through the encoder of that type, with the human-readable text under the bars, on the control and into
// an image. Of the code types CodeTypeEnum names, only EAN-13, EAN-8, UPC-A and UPC-E have an encoder in the parts;
// the others draw no bars.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace C1.Win.C1BarCode
{
    /// <summary>A control that shows a text as a bar code.</summary>
    [LicenseProvider(typeof(LicenseProvider))]
    public class C1BarCode : Control
    {
        private CodeTypeEnum _codeType = CodeTypeEnum.Ean13;
        private BarDirectionEnum _barDirection = BarDirectionEnum.Normal;
        private int _barWidth = 2;
        private int _barHeight;
        private bool _showText = true;

        /// <summary>Initializes a new instance of the <see cref="C1BarCode"/> class.</summary>
        public C1BarCode()
        {
            // Runs before any other setup, so a failed check happens before the control is built.
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1BarCode), this);

            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.UserPaint, true);
            BackColor = Color.White;
            ForeColor = Color.Black;
            Size = new Size(240, 80);
        }

        /// <summary>Gets or sets the symbology the text is encoded in.</summary>
        [DefaultValue(CodeTypeEnum.Ean13)]
        public CodeTypeEnum CodeType
        {
            get { return _codeType; }
            set { _codeType = value; Invalidate(); }
        }

        /// <summary>Gets or sets the direction of the bars: Normal draws them left to right, Up and Down turn the code.</summary>
        [DefaultValue(BarDirectionEnum.Normal)]
        public BarDirectionEnum BarDirection
        {
            get { return _barDirection; }
            set { _barDirection = value; Invalidate(); }
        }

        /// <summary>Gets or sets the width of the narrowest bar (one module), in pixels.</summary>
        [DefaultValue(2)]
        public int BarWidth
        {
            get { return _barWidth; }
            set { _barWidth = Math.Max(1, value); Invalidate(); }
        }

        /// <summary>Gets or sets the height of the bars, in pixels; 0 fills the control above the text.</summary>
        [DefaultValue(0)]
        public int BarHeight
        {
            get { return _barHeight; }
            set { _barHeight = Math.Max(0, value); Invalidate(); }
        }

        /// <summary>Gets or sets whether the text is shown under the bars.</summary>
        [DefaultValue(true)]
        public bool ShowText
        {
            get { return _showText; }
            set { _showText = value; Invalidate(); }
        }

        /// <summary>Gets the bar code as an image of the control's size.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image Image
        {
            get
            {
                Bitmap bmp = new Bitmap(Math.Max(1, Width), Math.Max(1, Height), PixelFormat.Format32bppArgb);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(BackColor);
                    DrawBarCode(g, new Rectangle(Point.Empty, bmp.Size));
                }
                return bmp;
            }
        }

        /// <summary>Gets the width of the bars the current text and code type take, in pixels; 0 when the code type
        /// has no encoder.</summary>
        [Browsable(false)]
        public int BarCodeWidth
        {
            get
            {
                BarcodeBase encoder = CreateEncoder();
                return encoder == null ? 0 : encoder.Measure(Text);
            }
        }

        private BarcodeBase CreateEncoder()
        {
            switch (_codeType)
            {
                case CodeTypeEnum.Ean13: return new Ean13Barcode(this);
                case CodeTypeEnum.Ean8: return new Ean8Barcode(this);
                case CodeTypeEnum.UpcA: return new UpcABarcode(this);
                case CodeTypeEnum.UpcE: return new UpcEEncoder(this);
                default: return null;
            }
        }

        private void DrawBarCode(Graphics g, Rectangle bounds)
        {
            BarcodeBase encoder = CreateEncoder();
            if (encoder == null || string.IsNullOrEmpty(Text))
                return;
            bool turned = _barDirection != BarDirectionEnum.Normal;
            if (turned)
            {
                // Up turns the code a quarter to the left, Down a quarter to the right.
                if (_barDirection == BarDirectionEnum.Up)
                {
                    g.TranslateTransform(0, bounds.Height);
                    g.RotateTransform(-90);
                }
                else
                {
                    g.TranslateTransform(bounds.Width, 0);
                    g.RotateTransform(90);
                }
                bounds = new Rectangle(0, 0, bounds.Height, bounds.Width);
            }
            Font font = _showText ? Font : null;
            int textHeight = _showText ? Font.Height : 0;
            int height = _barHeight > 0 ? _barHeight : Math.Max(1, bounds.Height - textHeight);
            using (Brush brush = new SolidBrush(ForeColor))
                encoder.Draw(g, brush, Text, font, bounds, height);
        }

        /// <summary>Draws the bar code.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawBarCode(e.Graphics, ClientRectangle);
        }

        /// <summary>Draws the new text.</summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }
    }
}
