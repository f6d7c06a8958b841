// The picture shape and the shape kept as read (opaque) of a sheet. Written from their callers
// (OpaqueParser, OpaqueCreator, the Open XML reader and writer, C1XLBook, XLPrintSettings) after
// XLShape and XLCommentShape: no part of the library declared them. Picture properties use the
// drawing format's property ids: crop 256-259 (16.16 fractions), picture index 260 (1-based in the
// book's images), transparent color 263, contrast 264 and brightness 265 (16.16), and the
// picture flags 319 (bi-level, gray).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace C1.ZenraFen
{
    /// <summary>
    /// Represents a picture shape of a sheet.
    /// </summary>
    public class XLPictureShape : XLShape
    {
        internal Image _img;
        string _fileName = string.Empty;
        float _brightness = 0.5f;
        float _contrast = 0.5f;
        Color _transparent = Color.Empty;
        XLPictureViewType _viewType = XLPictureViewType.Auto;
        internal float _leftClip;
        internal float _topClip;
        internal float _rightClip;
        internal float _bottomClip;

        /// <summary>Initializes a new picture shape showing the specified image.</summary>
        public XLPictureShape(Image image)
        {
            _img = image;
        }

        /// <summary>Initializes a new picture shape showing the specified image in the specified rectangle (in twips).</summary>
        public XLPictureShape(Image image, Rectangle rectangle)
            : this(image)
        {
            Rectangle = rectangle;
        }

        internal XLPictureShape(C1.Win.Bitmap.C1Bitmap bitmap)
            : this(ToImage(bitmap))
        {
        }

        // Copies the pixels of a bitmap of the imaging library into a GDI+ bitmap, in the 24-bit
        // BGR layout XLSheet also uses for its background.
        static Image ToImage(C1.Win.Bitmap.C1Bitmap bitmap)
        {
            if (bitmap == null) return null;
            C1.Win.Bitmap.C1Bitmap cb = bitmap;
            if (cb.PixelFormat != C1.Win.Bitmap.PixelFormat.Format24bppBgr)
            {
                cb = cb.Transform(new C1.Win.Bitmap.FormatConverter(C1.Win.Bitmap.PixelFormat.Format24bppBgr));
            }
            int w = cb.PixelWidth;
            int h = cb.PixelHeight;
            int stride = cb.GetImageStride();
            byte[] rgb = new byte[stride * h];
            cb.NativeBitmap.CopyPixels(rgb, stride);
            Bitmap bmp = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            System.Drawing.Imaging.BitmapData data = bmp.LockBits(new Rectangle(0, 0, w, h),
                System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            for (int y = 0; y < h; y++)
            {
                System.Runtime.InteropServices.Marshal.Copy(rgb, y * stride, data.Scan0 + y * data.Stride, Math.Min(stride, data.Stride));
            }
            bmp.UnlockBits(data);
            return bmp;
        }

        internal XLPictureShape(XLSheet sheet)
            : base(sheet)
        {
        }

        internal XLPictureShape(XLSheet sheet, Image image)
            : base(sheet)
        {
            _img = image;
        }

        /// <summary>Gets or sets the image of the shape.</summary>
        public Image Image
        {
            get { return _img; }
            set { _img = value; }
        }

        /// <summary>Gets or sets the name of the file the picture came from.</summary>
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value ?? string.Empty; }
        }

        /// <summary>Gets or sets the brightness of the picture, from 0 to 1 (0.5 leaves it unchanged).</summary>
        public float Brightness
        {
            get { return _brightness; }
            set { _brightness = value; }
        }

        /// <summary>Gets or sets the brightness change of the picture in percent, from -100 to 100.</summary>
        public float BrightnessInPercents
        {
            get { return (_brightness - 0.5f) * 200f; }
            set { _brightness = 0.5f + value / 200f; }
        }

        /// <summary>Gets or sets the contrast of the picture, from 0 to 1 (0.5 leaves it unchanged).</summary>
        public float Contrast
        {
            get { return _contrast; }
            set { _contrast = value; }
        }

        /// <summary>Gets or sets the contrast change of the picture in percent, from -100 to 100.</summary>
        public float ContrastInPercents
        {
            get { return (_contrast - 0.5f) * 200f; }
            set { _contrast = 0.5f + value / 200f; }
        }

        /// <summary>Gets or sets the color shown transparent (Color.Empty for none).</summary>
        public Color Transparent
        {
            get { return _transparent; }
            set { _transparent = value; }
        }

        /// <summary>Gets or sets how the picture is shown.</summary>
        public XLPictureViewType ViewType
        {
            get { return _viewType; }
            set { _viewType = value; }
        }

        /// <summary>Gets whether the shape has no image.</summary>
        public override bool IsEmpty
        {
            get { return _img == null; }
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.PictureFrame; }
        }

        internal override bool IsClientTextbox
        {
            get { return false; }
        }

        protected internal override IDictionary ParseProperties(IDictionary properties)
        {
            var unknown = new Dictionary<ushort, int>();
            properties = base.ParseProperties(properties);
            foreach (ushort id in properties.Keys)
            {
                var value = (int)properties[id];
                switch (id & 0x3FFF)
                {
                    case 256:
                        _topClip = value / 65536f;
                        break;
                    case 257:
                        _bottomClip = value / 65536f;
                        break;
                    case 258:
                        _leftClip = value / 65536f;
                        break;
                    case 259:
                        _rightClip = value / 65536f;
                        break;
                    case 260:
                        C1XLBook book = _sheet != null ? _sheet.Book : null;
                        if (book != null && value > 0 && value <= book._images.Count)
                            _img = book._images[value - 1];
                        break;
                    case 263:
                        _transparent = Color.FromArgb(value & 0xFF, (value >> 8) & 0xFF, (value >> 16) & 0xFF);
                        break;
                    case 264:
                        _contrast = value / 131072f;
                        break;
                    case 265:
                        _brightness = 0.5f + value / 65536f;
                        break;
                    case 319:
                        if ((value & 0x04) != 0)
                            _viewType = XLPictureViewType.GrayScale;
                        else if ((value & 0x02) != 0)
                            _viewType = XLPictureViewType.BlackAndWhite;
                        else
                            unknown.Add(id, value);
                        break;
                    default:
                        unknown.Add(id, value);
                        break;
                }
            }
            return unknown;
        }

        protected internal override void CreateProperties(IDictionary properties)
        {
            if (_topClip > 0) properties.Add((ushort)256, (int)Math.Round(_topClip * 65536));
            if (_bottomClip > 0) properties.Add((ushort)257, (int)Math.Round(_bottomClip * 65536));
            if (_leftClip > 0) properties.Add((ushort)258, (int)Math.Round(_leftClip * 65536));
            if (_rightClip > 0) properties.Add((ushort)259, (int)Math.Round(_rightClip * 65536));
            C1XLBook book = _sheet != null ? _sheet.Book : null;
            if (book != null && _img != null)
            {
                int index = book._images.IndexOf(_img);
                if (index >= 0) properties.Add((ushort)260, index + 1);
            }
            if (_transparent != Color.Empty)
                properties.Add((ushort)263, _transparent.R | (_transparent.G << 8) | (_transparent.B << 16));
            if (_contrast != 0.5f)
                properties.Add((ushort)264, (int)Math.Round(_contrast * 131072));
            if (_brightness != 0.5f)
                properties.Add((ushort)265, (int)Math.Round((_brightness - 0.5f) * 65536));
            if (_viewType == XLPictureViewType.GrayScale)
                properties.Add((ushort)319, 0x00040004);
            else if (_viewType == XLPictureViewType.BlackAndWhite)
                properties.Add((ushort)319, 0x00020002);
            base.CreateProperties(properties);
        }
    }

    /// <summary>
    /// A shape the library keeps as it was read (text boxes, controls and the like): its type, the
    /// sub-records of its OBJ record and its user-defined properties, written back unchanged.
    /// </summary>
    internal class XLOpaqueShape : XLShape
    {
        ShapeType _shapeType = ShapeType.None;
        Dictionary<ObjectSubType, byte[]> _subTypes = new Dictionary<ObjectSubType, byte[]>();

        internal XLOpaqueShape()
        {
        }

        internal XLOpaqueShape(XLSheet sheet)
            : base(sheet)
        {
        }

        internal void SetShapeType(ShapeType shapeType)
        {
            _shapeType = shapeType;
        }

        internal Dictionary<ObjectSubType, byte[]> SubTypes
        {
            get { return _subTypes; }
        }

        internal byte[] UDefPropData { get; set; }

        public override bool IsEmpty
        {
            get { return false; }
        }

        internal override ShapeType ShapeType
        {
            get { return _shapeType; }
        }

        internal override bool IsClientTextbox
        {
            get { return _shapeType == ShapeType.TextBox; }
        }
    }
}
