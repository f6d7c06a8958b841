/*
 * Represents an image placed on a worksheet, with bounds, four margins, two scale values and a
 * border style. Constructors set the bounds from explicit coordinates, from the image's natural
 * size in 1440-per-inch units, or by fitting and aligning the image inside a target box.
 * ReadProperties and WriteProperties map these fields to and from numeric keys in a property
 * dictionary. The picture is stored there as a 1-based index into the book's Images list, and
 * scaleY goes through the fixed-point helpers.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;

namespace C1.ZenraFen
{
    internal class PictureShape : GraphicShape
    {
        internal System.Drawing.Image Picture;
        private AlignMode borderStyle = AlignMode.Option0;
        private float scaleX = 0.5f;
        private float scaleY = 0.5f;
        private float marginRight;
        private float marginLeft;
        private float marginBottom;
        private float marginTop;

        /// <summary>
        /// A width and height of -1 mean the image's natural size, resolved by the sheet
        /// constructor.
        /// </summary>
        public PictureShape(System.Drawing.Image image, int x, int y)
            : this((Worksheet)null, image, x, y, -1, -1)
        {
        }

        public PictureShape(System.Drawing.Image image, int x, int y, int width, int height)
            : this((Worksheet)null, image, x, y, width, height)
        {
        }

        public PictureShape(System.Drawing.Image image, Rectangle rect)
            : this((Worksheet)null, image, rect.X, rect.Y, rect.Width, rect.Height)
        {
        }

        public PictureShape(System.Drawing.Image image)
            : this((Worksheet)null, image, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Fits the image into a box of the given size, aligns it there, and sets the bounds from
        /// the result; the bounds set by the chained constructor are overwritten.
        /// </summary>
        public PictureShape(System.Drawing.Image image, Size size, ContentAlignment alignment, TextMode imageMode)
            : this((Worksheet)null, image, 0, 0, -1, -1)
        {
            SizeF imageSize = PictureShape.GetImageSize(image);
            // The box width is scaled by 0.85 and rounded, e.g. 200 becomes 170.
            size.Width = (int)(size.Width * 0.85f + 0.5f);
            // Option3 stretches the image to the box. Option2 scales it uniformly by the smaller
            // ratio, so 2000x1000 in a 1000x1000 box scales by 0.5 to 1000x500. Any other mode
            // keeps the natural size.
            switch (imageMode)
            {
                case TextMode.Option3:
                    imageSize = size;
                    break;
                case TextMode.Option2:
                    float scale = Math.Min(size.Width / imageSize.Width, size.Height / imageSize.Height);
                    imageSize.Width = imageSize.Width * scale;
                    imageSize.Height = imageSize.Height * scale;
                    break;
            }
            RectangleF rect = new RectangleF(PointF.Empty, imageSize);
            // Vertical offset applies to the middle and bottom rows, and horizontal offset to the
            // center and right columns; top and left alignments keep offset 0.
            switch (alignment)
            {
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    rect.Offset(0f, (size.Height - imageSize.Height) / 2f);
                    break;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    rect.Offset(0f, size.Height - imageSize.Height);
                    break;
            }
            switch (alignment)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    rect.Offset((size.Width - imageSize.Width) / 2f, 0f);
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    rect.Offset(size.Width - imageSize.Width, 0f);
                    break;
            }
            // Option1 trims any part outside the box and records each trimmed amount: above the
            // box in marginLeft, left of it in marginRight, past the right edge in marginBottom,
            // and past the bottom edge in marginTop.
            if (imageMode == TextMode.Option1)
            {
                if (rect.Y < 0f)
                {
                    this.SetMarginLeft(-rect.Y);
                    rect.Height += rect.Y;
                    rect.Y = 0f;
                }
                if (rect.X < 0f)
                {
                    this.SetMarginRight(-rect.X);
                    rect.Width += rect.X;
                    rect.X = 0f;
                }
                if (rect.Right > size.Width)
                {
                    this.SetMarginBottom(rect.Right - size.Width);
                    rect.Width = size.Width - rect.X;
                }
                if (rect.Bottom > size.Height)
                {
                    this.SetMarginTop(rect.Bottom - size.Height);
                    rect.Height = size.Height - rect.Y;
                }
            }
            base.SetBounds(Rectangle.Round(rect));
        }

        /// <summary>
        /// A negative width or height is replaced by the image's natural size, but only when an
        /// image is given.
        /// </summary>
        public PictureShape(Worksheet sheet, Image image, int x, int y, int width, int height)
            : this(sheet, image)
        {
            if (null != image && (width < 0 || height < 0))
            {
                Size size = PictureShape.GetImageSize(image);
                if (width < 0)
                {
                    width = size.Width;
                }
                if (height < 0)
                {
                    height = size.Height;
                }
            }
            base.SetBounds(new Rectangle(x, y, width, height));
        }

        internal PictureShape(Worksheet sheet, Image image)
            : base(sheet)
        {
            this.Picture = image;
        }

        public override bool IsEmpty()
        {
            return (null == this.Picture);
        }

        public Image GetPicture() { return this.Picture; }
        public AlignMode GetBorderStyle() { return this.borderStyle; }
        public void SetBorderStyle(AlignMode value) { this.borderStyle = value; }
        public float GetScaleX() { return this.scaleX; }
        public void SetScaleX(float value) { this.scaleX = value; }
        public float GetScaleY() { return this.scaleY; }
        public void SetScaleY(float value) { this.scaleY = value; }
        public float GetMarginRight() { return this.marginRight; }
        public void SetMarginRight(float value) { this.marginRight = value; }
        public float GetMarginBottom() { return this.marginBottom; }
        public void SetMarginBottom(float value) { this.marginBottom = value; }
        public float GetMarginLeft() { return this.marginLeft; }
        public void SetMarginLeft(float value) { this.marginLeft = value; }
        public float GetMarginTop() { return this.marginTop; }
        public void SetMarginTop(float value) { this.marginTop = value; }
        internal override ExcelFunction GetObjectType() { return ExcelFunction.Picture; }
        internal override CompressionLevel GetObjectKind() { return CompressionLevel.Option2; }

        internal override bool IsSupported()
        {
            return false;
        }

        /// <summary>
        /// Keys are masked with 0x3fff, so their top two bits are ignored. Each value is unboxed as
        /// int, so every entry must hold an int.
        /// </summary>
        protected internal override void ReadProperties(IDictionary idict)
        {
            base.ReadProperties(idict);
            foreach (ushort num in idict.Keys)
            {
                int num2 = (int)idict[num];
                switch (num & 0x3fff)
                {
                    case 0x100:
                        // Margins are stored multiplied by 16.16; see WriteProperties for the
                        // round trip.
                        this.marginLeft = ((float)num2) / 16.16f;
                        break;

                    case 0x101:
                        this.marginTop = ((float)num2) / 16.16f;
                        break;

                    case 0x102:
                        this.marginRight = ((float)num2) / 16.16f;
                        break;

                    case 0x103:
                        this.marginBottom = ((float)num2) / 16.16f;
                        break;

                    case 260:
                        // The value is a 1-based index into the book's images; 0 or an index past
                        // the end leaves Picture unchanged.
                        if (num2 >= 1 && num2 <= base.GetBook().Images.Count)
                        {
                            this.Picture = ((Image)base.GetBook().Images[num2 - 1]);
                        }
                        break;

                    case 0x108:
                        this.scaleY = PictureShape.FromFixedPoint(num2);
                        break;

                    case 0x109:
                        // Stored as the offset from 0.5 in units of 1/65536.
                        this.scaleX = 0.5f + (((float)num2) / 65536f);
                        break;

                    case 0x13f:
                        // Only the low byte counts: 4 and 6 select the two non-default styles, and
                        // any other value gives Option0.
                        switch (num2 & 0xff)
                        {
                            case 4:
                                this.borderStyle = AlignMode.Option1;
                                break;

                            case 6:
                                this.borderStyle = AlignMode.Option2;
                                break;

                            default:
                                this.borderStyle = AlignMode.Option0;
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Entries for default values are skipped: non-positive margins, scales of 0.5 and Option0
        /// borders. The base properties are added after the entries above.
        /// </summary>
        protected internal override void WriteProperties(IDictionary idict)
        {
            // IndexOf returns -1 for an image missing from the book, so 0 is written, which
            // ReadProperties ignores.
            idict.Add((ushort)260, 1 + base.GetBook().Images.IndexOf(this.Picture));
            if (this.marginLeft > 0f)
            {
                // E.g. marginLeft 10 is stored as 161.6 rounded to 162 and reads back as
                // 162/16.16, about 10.02.
                idict.Add((ushort)256, (int)Math.Round((double)(this.marginLeft * 16.16f), 0));
            }
            if (this.marginTop > 0f)
            {
                idict.Add((ushort)257, (int)Math.Round((double)(this.marginTop * 16.16f), 0));
            }
            if (this.marginRight > 0f)
            {
                idict.Add((ushort)258, (int)Math.Round((double)(this.marginRight * 16.16f), 0));
            }
            if (this.marginBottom > 0f)
            {
                idict.Add((ushort)259, (int)Math.Round((double)(this.marginBottom * 16.16f), 0));
            }
            if (this.scaleY != 0.5f)
            {
                idict.Add((ushort)264, PictureShape.ToFixedPoint(this.scaleY));
            }
            if (this.scaleX != 0.5)
            {
                // E.g. scaleX 0.75 is stored as 0.25*65536 = 16384.
                idict.Add((ushort)265, (int)Math.Round((double)((this.scaleX - 0.5f) * 65536f), 0));
            }
            if (this.borderStyle != AlignMode.Option0)
            {
                // The low byte carries 4 or 6 to match ReadProperties.
                int num = 0x60000;
                if (this.borderStyle == AlignMode.Option1) num |= 4;
                else if (this.borderStyle == AlignMode.Option2) num |= 6;
                idict.Add((ushort)319, num);
            }
            base.WriteProperties(idict);
        }

        /// <summary>
        /// Converts pixels to 1440 units per inch using the image's resolution, with 96 dpi when a
        /// resolution is 0; e.g. 96 pixels at 96 dpi gives 1440.
        /// </summary>
        internal static Size GetImageSize(Image image)
        {
            float num = image.HorizontalResolution;
            float num2 = image.VerticalResolution;
            if ((double)num == 0.0)
            {
                num = 96f;
            }
            if ((double)num2 == 0.0)
            {
                num2 = 96f;
            }
            int width = (int)Math.Round((double)(image.Width * 1440 / num));
            int height = (int)Math.Round((double)(image.Height * 1440 / num2));
            return new Size(width, height);
        }

        /// <summary>
        /// Inverse of ToFixedPoint: the value over 65536 maps 1 to 0.5, values above 1 to 0.5 plus
        /// value/131072, and values below 1 to half, e.g. 32768 gives 0.25.
        /// </summary>
        internal static float FromFixedPoint(int val)
        {
            float num = ((float)val) / 65536f;
            if (num == 1f)
            {
                num = 0.5f;
            }
            else if (num > 1f)
            {
                num = 0.5f + (num / 131072f);
            }
            else if (num < 1f)
            {
                num /= 2f;
            }
            return num;
        }

        /// <summary>
        /// Maps 0.5 to 65536 and values below 0.5 to twice their value times 65536, e.g. 0.25 gives
        /// 32768. Values above 0.5 give (value-0.5)*131072*65536, so 0.75 gives 2^31, which is
        /// capped at int.MaxValue.
        /// </summary>
        internal static int ToFixedPoint(float val)
        {
            float num = val;
            if (num == 0.5f)
            {
                num = 1f;
            }
            else if (num > 0.5f)
            {
                num = (num - 0.5f) * 131072f;
            }
            else if (num < 0.5f)
            {
                num *= 2f;
            }
            return (int)Math.Min((double)int.MaxValue, Math.Round((double)(num * 65536f)));
        }
    }
}
