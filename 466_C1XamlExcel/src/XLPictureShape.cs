using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using C1.Xaml.Imaging;
using Windows.Foundation;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI;
using Windows.UI.Xaml;

namespace C1.Xaml.Excel
{
    /// <summary>
    /// A picture shape. Can represent a pixel graphics as an object in a worksheet.
    /// </summary>
    public class XLPictureShape : XLShape
    {
        private XLPictureViewType _view;
        private string _fileName;
        private Windows.UI.Color _transparent;
        private float _brightness;
        private float _contrast;
        /// <summary>
        /// Holds the image; null means the shape is empty and is not written to the file.
        /// </summary>
        internal C1Bitmap _img;
        /// <summary>
        /// The four clip fields are fractions of the image size, from 0 to 1, not twips.
        /// </summary>
        internal double _leftClip;
        internal double _topClip;
        internal double _rightClip;
        internal double _bottomClip;

        /// <summary>
        /// Initializes a new instance of the <see cref="XLPictureShape"/> class.
        /// </summary>
        /// <param name="img">Image contents.</param>
        /// <param name="x">Left object border.</param>
        /// <param name="y">Top object border.</param>
        public XLPictureShape(WriteableBitmap img, int x, int y)
            :
            this(null, img, x, y, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XLPictureShape"/> class.
        /// </summary>
        /// <param name="img">Image contents.</param>
        /// <param name="x">Left object border.</param>
        /// <param name="y">Top object border.</param>
        /// <param name="width">Object width.</param>
        /// <param name="height">Object height.</param>
        public XLPictureShape(WriteableBitmap img, int x, int y, int width, int height)
            :
            this(null, img, x, y, width, height)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XLPictureShape"/> class.
        /// </summary>
        /// <param name="img">The image.</param>
        /// <param name="rc">Object boundaries.</param>
        public XLPictureShape(WriteableBitmap img, Rect rc)
            :
            this(null, img, rc.X, rc.Y, rc.Width, rc.Height)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XLPictureShape"/> class.
        /// </summary>
        /// <param name="img">Image contents.</param>
        public XLPictureShape(WriteableBitmap img)
            :
            this(null, img, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="XLPictureShape" /> class.
        /// </summary>
        /// <param name="img">Image contents.</param>
        /// <param name="cellSize">The size of the cell. The image will be scaled accoring to the cell size and the align and the valign values.</param>
        /// <param name="align">The horizontal alignment characteristics that are applied to a image's presentation within a cell.</param>
        /// <param name="valign">The vertical alignment characteristics that are applied to a image's presentation within a cell.</param>
        /// <param name="scale">The type of scale to apply to the image.</param>
        public XLPictureShape(WriteableBitmap img, Size cellSize, HorizontalAlignment align, VerticalAlignment valign, ImageScaling scale)
            :
            this(null, img, 0, 0, -1, -1)
        {
            // Places the image inside a cell of cellSize, in twips, according to scale and
            // alignment; any other scale value keeps the image's natural size.
            Size twips = GetImageSizeInTwips(img);
            Rect rc;
            switch (scale)
            {
                case ImageScaling.Stretch:
                    twips = cellSize;
                    break;
                case ImageScaling.Scale:
                    // Keeps the aspect ratio. For example, a 2880x1440 image in a 1440x1440 cell
                    // gives coef 0.5 and a size of 1440x720.
                    double coef = System.Math.Min(cellSize.Width / twips.Width, cellSize.Height / twips.Height);
                    twips.Width = (int)System.Math.Round(twips.Width * coef);
                    twips.Height = (int)System.Math.Round(twips.Height * coef);
                    break;
            }
            rc = new Rect(new Point(0, 0), twips);
            switch (valign)
            {
                case VerticalAlignment.Center:
                    // When the image is taller than the cell this offset is negative; only Clip
                    // mode trims it afterwards.
                    rc.Y += (cellSize.Height - twips.Height) / 2;
                    break;
                case VerticalAlignment.Bottom:
                    rc.Y += cellSize.Height - twips.Height;
                    break;
            }
            switch (align)
            {
                case HorizontalAlignment.Center:
                    rc.X += (cellSize.Width - twips.Width) / 2;
                    break;
                case HorizontalAlignment.Right:
                    rc.X += cellSize.Width - twips.Width;
                    break;
            }

            // Turns any overflow beyond the cell edges into clip amounts and shrinks the rectangle
            // to fit the cell. Top and left are handled first, so the right and bottom checks see
            // the rectangle already shifted to 0.
            if (scale == ImageScaling.Clip)
            {
                if (rc.Y < 0)
                {
                    // The clip setters divide by ImageSize, which is the real image size here
                    // because _img is set before this runs.
                    this.TopClip = -rc.Y;
                    rc.Height += rc.Y;
                    rc.Y = 0;
                }
                if (rc.X < 0)
                {
                    this.LeftClip = -rc.X;
                    rc.Width += rc.X;
                    rc.X = 0;
                }
                if (rc.Right > cellSize.Width)
                {
                    this.RightClip = rc.Right - cellSize.Width;
                    rc.Width = cellSize.Width - rc.X;
                }
                if (rc.Bottom > cellSize.Height)
                {
                    this.BottomClip = rc.Bottom - cellSize.Height;
                    rc.Height = cellSize.Height - rc.Y;
                }
            }

            this.Rectangle = rc;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XLPictureShape"/> class.
        /// </summary>
        /// <param name="sheet">Sheet where the shape is hosted.</param>
        /// <param name="img">Image contents.</param>
        /// <param name="x">Left object border.</param>
        /// <param name="y">Top object border.</param>
        /// <param name="width">Object width.</param>
        /// <param name="height">Object height.</param>
        public XLPictureShape(XLSheet sheet, WriteableBitmap img, double x, double y, double width, double height)
            : this(sheet, img)
        {
            // A negative width or height means "use the image's natural size in twips"; with a
            // null image the negative value is stored as it is.
            if (img != null)
            {
                if (width < 0 || height < 0)
                {
                    Size twips = GetImageSizeInTwips(img);
                    if (width < 0)
                        width = twips.Width;
                    if (height < 0)
                        height = twips.Height;
                }
            }
            this.Rectangle = new Rect(x, y, width, height);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XLPictureShape"/> class.
        /// </summary>
        /// <param name="bmp">Image contents.</param>
        /// <param name="x">Left object border.</param>
        /// <param name="y">Top object border.</param>
        public XLPictureShape(C1.Xaml.Imaging.C1Bitmap bmp, int x, int y)
            :
            this(null, bmp, x, y, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XLPictureShape"/> class.
        /// </summary>
        /// <param name="bmp">Image contents.</param>
        /// <param name="x">Left object border.</param>
        /// <param name="y">Top object border.</param>
        /// <param name="width">Object width.</param>
        /// <param name="height">Object height.</param>
        public XLPictureShape(C1.Xaml.Imaging.C1Bitmap bmp, int x, int y, int width, int height)
            :
            this(null, bmp, x, y, width, height)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XLPictureShape"/> class.
        /// </summary>
        /// <param name="bmp">The image.</param>
        /// <param name="rc">Object boundaries.</param>
        public XLPictureShape(C1.Xaml.Imaging.C1Bitmap bmp, Rect rc)
            :
            this(null, bmp, rc.X, rc.Y, rc.Width, rc.Height)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XLPictureShape"/> class.
        /// </summary>
        /// <param name="bmp">Image contents.</param>
        public XLPictureShape(C1.Xaml.Imaging.C1Bitmap bmp)
            :
            this(null, bmp, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XLPictureShape" /> class.
        /// </summary>
        /// <param name="bmp">Image contents.</param>
        /// <param name="cellSize">The size of the cell. The image will be scaled accoring to the cell size and the align and the valign values.</param>
        /// <param name="align">The horizontal alignment characteristics that are applied to a image's presentation within a cell.</param>
        /// <param name="valign">The vertical alignment characteristics that are applied to a image's presentation within a cell.</param>
        /// <param name="scale">The type of scale to apply to the image.</param>
        public XLPictureShape(C1.Xaml.Imaging.C1Bitmap bmp, Size cellSize, HorizontalAlignment align, VerticalAlignment valign, ImageScaling scale)
            :
            this(null, bmp, 0, 0, -1, -1)
        {
            // Same placement as the WriteableBitmap overload, but the size uses the bitmap's own
            // DPI.
            Size twips = GetImageSizeInTwips(bmp);
            Rect rc;
            switch (scale)
            {
                case ImageScaling.Stretch:
                    twips = cellSize;
                    break;
                case ImageScaling.Scale:
                    double coef = System.Math.Min(cellSize.Width / twips.Width, cellSize.Height / twips.Height);
                    twips.Width = (int)System.Math.Round(twips.Width * coef);
                    twips.Height = (int)System.Math.Round(twips.Height * coef);
                    break;
            }
            rc = new Rect(new Point(0, 0), twips);
            switch (valign)
            {
                case VerticalAlignment.Center:
                    rc.Y += (cellSize.Height - twips.Height) / 2;
                    break;
                case VerticalAlignment.Bottom:
                    rc.Y += cellSize.Height - twips.Height;
                    break;
            }
            switch (align)
            {
                case HorizontalAlignment.Center:
                    rc.X += (cellSize.Width - twips.Width) / 2;
                    break;
                case HorizontalAlignment.Right:
                    rc.X += cellSize.Width - twips.Width;
                    break;
            }

            if (scale == ImageScaling.Clip)
            {
                if (rc.Y < 0)
                {
                    this.TopClip = -rc.Y;
                    rc.Height += rc.Y;
                    rc.Y = 0;
                }
                if (rc.X < 0)
                {
                    this.LeftClip = -rc.X;
                    rc.Width += rc.X;
                    rc.X = 0;
                }
                if (rc.Right > cellSize.Width)
                {
                    this.RightClip = rc.Right - cellSize.Width;
                    rc.Width = cellSize.Width - rc.X;
                }
                if (rc.Bottom > cellSize.Height)
                {
                    this.BottomClip = rc.Bottom - cellSize.Height;
                    rc.Height = cellSize.Height - rc.Y;
                }
            }

            this.Rectangle = rc;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XLPictureShape"/> class.
        /// </summary>
        /// <param name="sheet">Sheet where the shape is hosted.</param>
        /// <param name="bmp">Image contents.</param>
        /// <param name="x">Left object border.</param>
        /// <param name="y">Top object border.</param>
        /// <param name="width">Object width.</param>
        /// <param name="height">Object height.</param>
        public XLPictureShape(XLSheet sheet, C1.Xaml.Imaging.C1Bitmap bmp, double x, double y, double width, double height)
            : this(sheet, bmp)
        {
            if (bmp != null)
            {
                if (width < 0 || height < 0)
                {
                    Size twips = GetImageSizeInTwips(bmp);
                    if (width < 0)
                        width = twips.Width;
                    if (height < 0)
                        height = twips.Height;
                }
            }
            this.Rectangle = new Rect(x, y, width, height);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XLPictureShape"/> class.
        /// </summary>
        /// <param name="sheet">Parent worksheet.</param>
        internal XLPictureShape(XLSheet sheet)
            : base(sheet)
        {
            // The defaults here, a fully transparent black colour and brightness and contrast of
            // 0.5, are the neutral values that CreateProperties leaves out of the file.
            _transparent = Windows.UI.Color.FromArgb(0, 0, 0, 0);
            _brightness = 0.5f;
            _contrast = 0.5f;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XLPictureShape"/> class.
        /// </summary>
        /// <param name="sheet">Worksheet where the shape is hosted.</param>
        /// <param name="img">Image.</param>
        internal XLPictureShape(XLSheet sheet, WriteableBitmap img)
            : this(sheet)
        {
            // Copies the pixels into a new C1Bitmap, so later changes to the WriteableBitmap are
            // not seen by the shape; a null img throws here.
            _img = GetBitmap(img);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XLPictureShape"/> class.
        /// </summary>
        /// <param name="sheet">Worksheet where the shape is hosted.</param>
        /// <param name="bmp">Image.</param>
        internal XLPictureShape(XLSheet sheet, C1.Xaml.Imaging.C1Bitmap bmp)
            : this(sheet)
        {
            _img = bmp;
        }

        /// <summary>
        /// Gets a value indicating whether the shape is empty and has no content. Empty shapes are not being written to a file during serialization.
        /// </summary>
        /// <value>
        /// <c>true</c> if this <see cref="XLPictureShape"/> is empty; otherwise, <c>false</c>.
        /// </value>
        public override bool IsEmpty
        {
            get { return _img == null; }
        }

        /// <summary>
        /// Gets the image contents.
        /// </summary>
        public C1Bitmap Image
        {
            get { return _img; }
        }

        /// <summary>
        /// Gets or sets the picture view type.
        /// </summary>
        public XLPictureViewType ViewType
        {
            get
            {
                return _view;
            }
            set
            {
                _view = value;
            }
        }

        /// <summary>
        /// Gets or sets the brightness amount.
        /// </summary>
        /// <value>A floating-point value between 0 and 1 to represent brightness amount.</value>
        public float Brightness
        {
            get
            {
                return _brightness;
            }
            set
            {
                // Clamped to the range 0 to 1, where 0.5 is neutral.
                _brightness = System.Math.Max(0, System.Math.Min(1, value));
            }
        }

        /// <summary>
        /// Gets or sets the image contrast amount.
        /// </summary>
        /// <value>A floating-point value between 0 and 1 to represent picture contrast amount.</value>
        public float Contrast
        {
            get
            {
                return _contrast;
            }
            set
            {
                _contrast = System.Math.Max(0, System.Math.Min(1, value));
            }
        }

        /// <summary>
        /// Gets or sets the image brightness amount.
        /// </summary>
        /// <value>A value between -100 and 100 to represent brightness amount.</value>
        public float BrightnessInPercents
        {
            get
            {
                // Maps 0..1 onto -100..100; for example, 0.75 gives 50.
                return (_brightness - 0.5f) * 200;
            }
            set
            {
                // Out-of-range percentages are clamped by Brightness; for example, 150 becomes
                // 1.25 and is stored as 1.
                Brightness = value / 200 + 0.5f;
            }
        }

        /// <summary>
        /// Gets or sets the image contrast amount.
        /// </summary>
        /// <value>A value between -100 and 100 to represent contrast amount.</value>
        public float ContrastInPercents
        {
            get
            {
                return (_contrast - 0.5f) * 200;
            }
            set
            {
                Contrast = value / 200 + 0.5f;
            }
        }

        /// <summary>
        /// Gets or sets the transparent color.
        /// </summary>
        public Windows.UI.Color Transparent
        {
            get
            {
                return _transparent;
            }
            set
            {
                _transparent = value;
            }
        }

        /// <summary>
        /// Gets or sets the left clip.
        /// </summary>
        /// <value>The left clip value.</value>
        public double LeftClip
        {
            get
            {
                // Converts the stored fraction to twips of the current image size, so replacing
                // the image changes the value returned here.
                return System.Math.Round(_leftClip * this.ImageSize.Width);
            }
            set
            {
                // Stored as a fraction capped at 1; a zero-width image gives infinity, which is
                // capped to 1, while 0 divided by 0 gives NaN.
                _leftClip = System.Math.Min(1, value / this.ImageSize.Width);
            }
        }

        /// <summary>
        /// Gets or sets the right clip.
        /// </summary>
        /// <value>The right clip value.</value>
        public double RightClip
        {
            get
            {
                return System.Math.Round(_rightClip * this.ImageSize.Width);
            }
            set
            {
                _rightClip = System.Math.Min(1, value / this.ImageSize.Width);
            }
        }

        /// <summary>
        /// Gets or sets the top clip.
        /// </summary>
        /// <value>The top clip value.</value>
        public double TopClip
        {
            get
            {
                return System.Math.Round(_topClip * this.ImageSize.Height);
            }
            set
            {
                _topClip = System.Math.Min(1, value / this.ImageSize.Height);
            }
        }

        /// <summary>
        /// Gets or sets the bottom clip.
        /// </summary>
        /// <value>The bottom clip value.</value>
        public double BottomClip
        {
            get
            {
                return System.Math.Round(_bottomClip * this.ImageSize.Height);
            }
            set
            {
                _bottomClip = System.Math.Min(1, value / this.ImageSize.Height);
            }
        }

        /// <summary>
        /// Gets the size of the image in twips.
        /// </summary>
        /// <value>The size of the image in twips.</value>
        public Size ImageSize
        {
            get
            {
                if (_img == null)
                {
                    // With no image, the shape's own rectangle stands in for the image size, so
                    // the clip values are relative to it.
                    return new Size(this.Rectangle.Width, this.Rectangle.Height);
                }
                return GetImageSizeInTwips(_img);
            }
        }

        /// <summary>
        /// Gets or sets the externally loaded file name.
        /// </summary>
        public string FileName
        {
            get
            {
                // Never returns null; an unset name reads as an empty string.
                if (_fileName == null)
                    return string.Empty;
                return _fileName;
            }
            set
            {
                _fileName = value;
            }
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return C1.Xaml.Excel.ShapeType.PictureFrame;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return C1.Xaml.Excel.AnchorType.Picture;
            }
        }

        internal override bool IsClientTextbox
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Takes the picture-specific property IDs out of the set and returns the ones it does not
        /// handle. The base class parses first and then passes on the entries that are left.
        /// </summary>
        protected internal override System.Collections.IDictionary ParseProperties(System.Collections.IDictionary properties)
        {
            var res = new Dictionary<ushort, int>();

            properties = base.ParseProperties(properties);
            foreach (ushort key in properties.Keys)
            {
                int value = (int)properties[key];
                // The low 14 bits are the property ID; the top two bits are flags, which are
                // ignored when matching.
                int id = key & 0x3FFF;

                switch (id)
                {
                    case 0x100:
                        // The file stores clips as 16.16 fractions; for example, 32768 gives about
                        // 0.5.
                        _topClip = (float)System.Math.Min(1, value / 65535.0F);
                        break;
                    case 0x101:
                        _bottomClip = (float)System.Math.Min(1, value / 65535.0F);
                        break;
                    case 0x102:
                        _leftClip = (float)System.Math.Min(1, value / 65535.0F);
                        break;
                    case 0x103:
                        _rightClip = (float)System.Math.Min(1, value / 65535.0F);
                        break;
                    case 0x104:
                        // Image references are 1-based into the workbook's image list. A value of
                        // 0 or past the count leaves _img unchanged.
                        if (value > 0 && value <= Workbook._images.Count)
                        {
                            _img = Workbook._images[value - 1];
                        }
                        break;
                    case 0x107:
                        // Unpacks the colour as bytes in the order A, R, G, B, from most to least
                        // significant.
                        _transparent = Windows.UI.Color.FromArgb((byte)(value >> 24), (byte)((value & 0x00FF0000) >> 16), (byte)((value & 0x0000FF00) >> 8), (byte)(value & 0x000000FF));
                        break;
                    case 0x108:
                        _contrast = GetContrast(value);
                        break;
                    case 0x109:
                        // A fixed-point offset from neutral; for example, 16384 gives 0.75.
                        _brightness = 0.5f + value / 65536.0f;
                        break;
                    case 0x13F:
                        // Only the low byte selects the view; other bit patterns map to Auto.
                        switch (value & 0x00FF)
                        {
                            case 0x04:
                                _view = XLPictureViewType.GrayScale;
                                break;
                            case 0x06:
                                _view = XLPictureViewType.BlackAndWhite;
                                break;
                            default:
                                _view = XLPictureViewType.Auto;
                                break;
                        }
                        break;
                    default:
                        res.Add(key, value);
                        break;
                }
            }
            return res;
        }

        protected internal override void CreateProperties(System.Collections.IDictionary properties)
        {
            // Always written. If _img is missing from the workbook list, IndexOf returns -1, so
            // the value written is 0.
            properties.Add((ushort)0x0104, 1 + Workbook._images.IndexOf(_img));
            if (_topClip > 0)
            {
                // Clips of zero are left out, which matches the default that is assumed when
                // reading.
                properties.Add((ushort)0x100, (int)System.Math.Round(_topClip * 65535));
            }
            if (_bottomClip > 0)
            {
                properties.Add((ushort)0x101, (int)System.Math.Round(_bottomClip * 65535));
            }
            if (_leftClip > 0)
            {
                properties.Add((ushort)0x102, (int)System.Math.Round(_leftClip * 65535));
            }
            if (_rightClip > 0)
            {
                properties.Add((ushort)0x103, (int)System.Math.Round(_rightClip * 65535));
            }
            if (_transparent != Windows.UI.Color.FromArgb(0, 0, 0, 0))
            {
                // Packs the colour as A, R, G, B, which mirrors the unpacking in ParseProperties;
                // an alpha of 128 or more gives a negative int.
                properties.Add((ushort)0x107, (_transparent.A << 24) + (_transparent.R << 16) + (_transparent.G << 8) + _transparent.B);
            }
            if (_contrast != 0.5f)
            {
                properties.Add((ushort)0x108, GetContrast(_contrast));
            }
            if (_brightness != 0.5f)
            {
                properties.Add((ushort)0x109, (int)System.Math.Round((_brightness - 0.5f) * 65536, 0));
            }
            if (_view != XLPictureViewType.Auto)
            {
                // The 0x0006 in the high word is written together with the view code in the low
                // byte; on reading, only the low byte is checked.
                int v = 0x00060000;
                if (_view == XLPictureViewType.GrayScale)
                {
                    v |= 0x04;
                }
                else if (_view == XLPictureViewType.BlackAndWhite)
                {
                    v |= 0x06;
                }
                properties.Add((ushort)0x13F, v);
            }

            // The base properties are added after the picture's own, into the same dictionary.
            base.CreateProperties(properties);
        }

        /// <summary>
        /// WriteableBitmap carries no DPI here, so 96 is assumed; 1440 twips make an inch, so 96
        /// pixels give 1440 twips.
        /// </summary>
        internal static Size GetImageSizeInTwips(WriteableBitmap img)
        {
            float dpiX = 96, dpiY = 96; // default

            int twipsX = Convert.ToInt32(Math.Round(img.PixelWidth * 1440 / dpiX));
            int twipsY = Convert.ToInt32(Math.Round(img.PixelHeight * 1440 / dpiY));

            return new Size(twipsX, twipsY);
        }

        internal static Size GetImageSizeInTwips(C1Bitmap bmp)
        {
            double dpiX = bmp.DpiX;
            double dpiY = bmp.DpiY;
            // A DPI of zero would divide by zero, so it falls back to 96.
            if (dpiX == 0)
            {
                dpiX = 96;
            }
            if (dpiY == 0)
            {
                dpiY = 96;
            }

            int twipsX = Convert.ToInt32(Math.Round(bmp.PixelWidth * 1440 / dpiX));
            int twipsY = Convert.ToInt32(Math.Round(bmp.PixelHeight * 1440 / dpiY));

            return new Size(twipsX, twipsY);
        }

        internal static C1Bitmap GetBitmap(WriteableBitmap img)
        {
            C1Bitmap image = new C1Bitmap();
            var buffer = img.PixelBuffer.ToArray();
            // Assumes the pixel buffer is 32-bit premultiplied BGRA, as WriteableBitmap uses.
            image.Import(buffer, img.PixelWidth, img.PixelHeight, PixelFormat.Bgra32);
            return image;
        }

        /// <summary>
        /// Maps the file's contrast value to 0..1. 65536 (1.0) is neutral and maps to 0.5; values
        /// below 1.0 are halved, and larger ones approach 1, for example 131072 gives 0.75;
        /// int.MaxValue means the maximum.
        /// </summary>
        internal static float GetContrast(int value)
        {
            if (value == int.MaxValue)
                return 1.0f;

            float v = value / 65536.0f;
            if (v == 1)
                v = 0.5f;
            else if (v > 1)
                v = 1 - 1.0f / (v * 2);
            else if (v < 1)
                v = v / 2;
            return v;
        }

        /// <summary>
        /// The inverse of GetContrast(int). 1 maps to int.MaxValue, because 1/(2-2v) would divide
        /// by zero; for example, 0.75 gives 131072 and 0.25 gives 32768.
        /// </summary>
        internal static int GetContrast(float value)
        {
            double v = System.Math.Max(0, System.Math.Min(value, 1));

            if (v == 1)
                return int.MaxValue;

            if (v == 0.5)
                v = 1;
            else if (v > 0.5)
                v = 1 / (2 - v * 2);
            else if (v < 0.5)
                v = v * 2;

            return (int)System.Math.Round(v * 65536);
        }
    }
}
