using System;
using System.IO;
using System.Text;
#if WINDOWS_UWP
using C1.Xaml.Imaging;
using Windows.Foundation;
using Windows.UI.Xaml.Media.Imaging;
using System.Runtime.InteropServices.WindowsRuntime;
using ContainerFormat = C1.Xaml.Imaging.ContainerFormat;
#else
using C1.Win.Bitmap;
using System.Drawing;
using Rect = System.Drawing.RectangleF;
using Point = System.Drawing.PointF;
using Size = System.Drawing.SizeF;
using ContainerFormat = System.Drawing.Imaging.ImageFormat; // its Bmp, Gif, Jpeg, Png
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    /// <summary>
    /// Represents picture.
    /// </summary>
    public class RtfPicture : RtfFilledObject, IDocumentContent
    {
        //-----------------------------------------------------------------------
        #region ** fields

        private C1Bitmap _image;
        private ImageFormat _imgf;
        private float _width, _height;
        private float _clipLeft, _clipTop, _clipRight, _clipBottom;
        private int _horzScale, _vertScale;
        private string _title;
        private bool _proportionalScale;
        private RtfHorizontalAlignment _align;

        #endregion ** fields

        //-----------------------------------------------------------------------
        #region ** ctor

#if WINDOWS_UWP
        /// <summary>
        /// Initializes a new instance of the <see cref="RtfPicture"/> class.
        /// </summary>
        /// <param name="img">Image object.</param>
        /// <param name="imgf">Image format.</param>
        public RtfPicture(WriteableBitmap img, ImageFormat imgf = ImageFormat.Png)
            : this(null, img, imgf)
        {
        }
#endif

#if WINDOWS_UWP
        /// <summary>
        /// Initializes a new instance of the <see cref="RtfPicture"/> class.
        /// </summary>
        /// <param name="owner">Owner object.</param>
        /// <param name="img">Image object.</param>
        /// <param name="imgf">Image format.</param>
        public RtfPicture(RtfObject owner, WriteableBitmap img, ImageFormat imgf = ImageFormat.Png)
            : this(owner)
        {
            // The format is only a target for encoding on write. The pixels are always imported as
            // Bgr32 by GetBitmap.
            _imgf = imgf;
            _image = GetBitmap(img);
        }
#endif

        /// <summary>
        /// Initializes a new instance of the <see cref="RtfPicture"/> class.
        /// </summary>
        /// <param name="bmp">Bitmap.</param>
        public RtfPicture(C1Bitmap bmp)
            : this(null, bmp)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RtfPicture"/> class.
        /// </summary>
        /// <param name="owner">Owner object.</param>
        /// <param name="bmp">Bitmap.</param>
        public RtfPicture(RtfObject owner, C1Bitmap bmp)
            : this(owner)
        {
            // The format follows the bitmap's container: JPEG XR maps to Jpeg, and unrecognised
            // containers map to Png.
            _imgf = GetBaseImageFormat(bmp);
            _image = bmp;
        }

        internal RtfPicture(RtfObject owner)
            : base(owner)
        {
            Init();
        }

        private void Init()
        {
            _align = RtfHorizontalAlignment.Undefined;
            _horzScale = _vertScale = 100;
        }

        #endregion ** ctor

        //-----------------------------------------------------------------------
        #region ** object model

        /// <summary>
        /// Gets picture.
        /// </summary>
        public C1Bitmap Image
        {
            get { return _image; }
        }

        /// <summary>
        /// Gets or sets a value that indicates the picture alignment.
        /// </summary>
        public RtfHorizontalAlignment Alignment
        {
            get
            {
                // Justify is reported as Left for layout, while Write still tests the same getter
                // before emitting qj.
                return _align == RtfHorizontalAlignment.Justify
                           ? RtfHorizontalAlignment.Left
                           : _align;
            }
            set
            {
                // The value is also pushed to the owning document's current alignment, so Document
                // must be non-null when this is set.
                Document.CurrentAlignment = _align = value;
            }
        }

        /// <summary>
        /// Gets or sets title.
        /// </summary>
        public string Title
        {
            get { return _title ?? string.Empty; }
            set
            {
                _title = value;
            }
        }

        /// <summary>
        /// Gets or sets the picture width.
        /// </summary>
        public float Width
        {
            // A stored 0 means "unset" and falls back to the image size in points; with no image
            // that size is Size.Empty.
            get { return _width != 0 ? _width : (float)ImageSize.Width; }
            set
            {
                _width = value;
                // Rescales only when both sizes are positive and proportional scaling is on.
                // Setting Width before Height skips the correction.
                if (_height > 0 && _proportionalScale)
                {
                    CorrectGoalSize();
                }
            }
        }

        /// <summary>
        /// Gets or sets the picture height.
        /// </summary>
        public float Height
        {
            get { return _height != 0 ? _height : (float)ImageSize.Height; }
            set
            {
                _height = value;
                if (_width > 0 && _proportionalScale)
                {
                    CorrectGoalSize();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether bitmap scale proportionally.
        /// </summary>
        public bool ProportionalScale
        {
            get { return _proportionalScale; }
            set { _proportionalScale = value; }
        }

        #endregion ** object model

        //-----------------------------------------------------------------------
        #region ** internal members

        internal float RealWidth
        {
            // The displayed size is the goal size minus crops. For example, a 200 pt width with 10
            // pt left and right crops gives 180 pt.
            get { return (_width == 0 ? (float)ImageSize.Width : _width) - _clipLeft - _clipRight; }
        }

        internal float RealHeight
        {
            get { return (_height == 0 ? (float)ImageSize.Height : _height) - _clipTop - _clipBottom; }
        }

        internal float ClipLeft
        {
            get { return _clipLeft; }
            set { _clipLeft = value; }
        }

        internal float ClipTop
        {
            get { return _clipTop; }
            set { _clipTop = value; }
        }

        internal float ClipRight
        {
            get { return _clipRight; }
            set { _clipRight = value; }
        }

        internal float ClipBottom
        {
            get { return _clipBottom; }
            set { _clipBottom = value; }
        }

        internal int HorizontalScale
        {
            get { return _horzScale; }
            set { _horzScale = value; }
        }

        internal int VerticalScale
        {
            get { return _vertScale; }
            set { _vertScale = value; }
        }

        /// <summary>
        /// Gets the image format.
        /// </summary>
        public ImageFormat ImageFormat
        {
            get
            {
				// The stored format is reported only while a bitmap exists; otherwise the picture
				// counts as Unknown.
				if (_image != null)
				{
                    return _imgf;
                }
                return ImageFormat.Unknown;
            }
        }

        internal Size ImageSize
        {
            get { return _image != null ? GetImageSizeInPoints(_image) : Size.Empty; }
        }

        #endregion ** internal members

        //-----------------------------------------------------------------------
        #region ** reader & writer

        internal override void Read(RtfReader reader)
        {
            bool imgData = false;
            float goalWidth = 0;
            float goalHeight = 0;

            int dep = reader.Depth;
            ImageFormat imgf = ImageFormat.Unknown;

            var sb = new StringBuilder();

            while (reader.Read())
            {
                switch (reader.ElementType)
                {
                    case RtfElementType.TextAttribute:
                        // Hex text is collected only after a known blip type is seen. A blipuid
                        // value is dropped, because imgData flags that next text as identifier
                        // rather than image data.
                        if (!imgData && imgf != ImageFormat.Unknown && reader.Value != "")
                        {
                            sb.Append(reader.Value);
                        }
                        imgData = false;
                        break;
                    case RtfElementType.NameAttribure:
                        switch (reader.Name)
                        {
                            case "pict":
                                break;
                            case "emfblip":
                                break;
                            case "brdrt":
                            case "brdrl":
                            case "brdrb":
                            case "brdrr":
                                ReadBorder(reader, reader.Name);
                                break;
                            case "bmpblip":
                                imgf = ImageFormat.Bmp;
                                break;
                            case "jpegblip":
                                imgf = ImageFormat.Jpeg;
                                break;
                            case "pngblip":
                                imgf = ImageFormat.Png;
                                break;
                            case "blipuid":
                                imgData = true;
                                break;
                            default:
                                RtfInnerDocument.RtfFormat(reader);
                                break;
                        }
                        break;
                    case RtfElementType.NumberAttribure:
                        var num = (RtfNumberElement)reader.Element;
                        switch (reader.Name)
                        {
                            case "picscalex":
                                break;
                            case "picscaley":
                                break;
                            case "wmetafile":
                                if (num.Number != 8)
                                {
                                    // Only a wmetafile value of 8 is accepted; any other value
                                    // aborts the whole read.
                                    throw new NotSupportedException("Not support not 8 bit metafiles.");
                                }
                                // Resets the format to Unknown, so following text is not collected
                                // as image data.
                                imgf = ImageFormat.Unknown;
                                break;
                            case "picw":
                                break;
                            case "pich":
                                break;
                            case "picwgoal":
                                // Sizes and crops in the stream are in twips; dividing by 20 gives
                                // points. For example, 1440 twips becomes 72 pt.
                                goalWidth = num.Number / 20f;
                                break;
                            case "pichgoal":
                                goalHeight = num.Number / 20f;
                                break;
                            case "piccropl":
                                ClipLeft = num.Number / 20f;
                                break;
                            case "piccropr":
                                ClipRight = num.Number / 20f;
                                break;
                            case "piccropt":
                                ClipTop = num.Number / 20f;
                                break;
                            case "piccropb":
                                ClipBottom = num.Number / 20f;
                                break;
                            default:
                                RtfInnerDocument.RtfFormat(reader);
                                break;
                        }
                        break;
                    case RtfElementType.OrdinaryGroup:
					{
						var og = (RtfGroupElement)reader.Element;
						// The closing brace of the pict group: the collected hex is decoded and
						// the goal sizes are applied.
						if (dep > reader.Depth && og.Closed)
						{
							try
							{
								// Two hex digits make one byte, and an odd trailing digit is
								// dropped. For example, "89504E" gives 3 bytes.
								byte[] imgData1 = new byte[sb.Length / 2];
								for (int i = 0; i < imgData1.Length; ++i)
								{
									imgData1[i] = Convert.ToByte(sb.ToString(i * 2, 2), 16);
								}
								using (Stream stream = new MemoryStream(imgData1))
								{
									_image = new C1Bitmap();
									_image.Load(stream);
								}
							}
							catch
							{
							}

							// Set after decoding and without CorrectGoalSize. A missing picwgoal
							// leaves 0, which means "use the image size".
							_height = goalHeight;
							_width = goalWidth;
							
							return;
						}
							break;
					}
					case RtfElementType.NewLine:
                        break;
                    case RtfElementType.SpecificGroup:
                        break;
                    default:
                        RtfInnerDocument.RtfFormat(reader);
                        break;
                }
            }
        }

        internal override void Write(RtfWriter writer)
        {
            switch (Alignment)
            {
                case RtfHorizontalAlignment.Center:
                    writer.WriteName("qc");
                    break;
                case RtfHorizontalAlignment.Right:
                    writer.WriteName("qr");
                    break;
                case RtfHorizontalAlignment.Justify:
                    writer.WriteName("qj");
                    break;
            }

            writer.WriteStartGroup();
            writer.WriteName("pict");
            base.Write(writer);

            ImageFormat imgf = this.ImageFormat;
            WriteAttributes(writer, imgf);
            WriteData(writer, imgf);

            writer.WriteEndGroup();
        }

        internal void WriteAttributes(RtfWriter writer, ImageFormat imgf)
        {
            // WriteAttributes and WriteData both need _image to be non-null.
            Size imgSize = GetImageSizeInPoints(_image);

            var goalHeight = Height;
            var goalWidth = Width;
            if (imgf == ImageFormat.Jpeg)
            {
                writer.WriteName("jpegblip");
            }
            else if (imgf == ImageFormat.Bmp)
            {
                writer.WriteName("bmpblip");
            }
            else
            {
                writer.WriteName("pngblip");
            }

            // With a zero goal size only the blip type is written, and no size or crop keywords
            // follow.
            if (goalWidth == 0 || goalHeight == 0)
            {
                return;
            }

            if (imgf != ImageFormat.Unknown)
            {
                // picw and pich are written in points, not pixels.
                writer.WriteNumber("picw", imgSize.Width);
                writer.WriteNumber("pich", imgSize.Height);
            }
            // These point values are written without converting back to twips, although Read
            // divides by 20.
            writer.WriteNumber("picwgoal", goalWidth);
            writer.WriteNumber("pichgoal", goalHeight);
            if (imgf != ImageFormat.Unknown)
            {
                if (HorizontalScale != 100)
                {
                    writer.WriteNumber("picscalex", HorizontalScale);
                }
                if (VerticalScale != 100)
                {
                    writer.WriteNumber("picscaley", VerticalScale);
                }
            }
            writer.WriteNumber("piccropl", ClipLeft);
            writer.WriteNumber("piccropr", ClipRight);
            writer.WriteNumber("piccropt", ClipTop);
            writer.WriteNumber("piccropb", ClipBottom);
        }

        internal void WriteData(RtfWriter writer, ImageFormat imgf)
        {
            // picture data
            if (_image.PixelWidth == 0 || _image.PixelHeight == 0)
            {
                return;
            }
            byte[] img = ImageToBuffer(_image, imgf);
            int index = 0;
            var sb = new StringBuilder();
            for (int i = index; i < img.Length; ++i)
            {
                // Two uppercase hex digits per byte, matching the decoding in Read.
                sb.Append(img[i].ToString("X2"));
            }
            writer.WriteText(sb.ToString(), true, false);
        }

        internal override void Read(System.Xml.XmlReader reader)
        {
        }

        internal override void Write(System.Xml.XmlWriter writer)
        {
        }

        internal override void Read(TextReader reader)
        {
        }

        internal override void Write(TextWriter writer)
        {
        }

        #endregion ** reader & writer

        //-----------------------------------------------------------------------
        #region ** object model

        /// <summary>
        /// Gets a value that indicates whether object is empty.
        /// </summary>
        public override bool IsEmpty
        {
            get { return _image == null; }
        }

        #endregion ** object model

        //-----------------------------------------------------------------------
        #region ** object overrides

        internal override void Reset()
        {
            base.Reset();
            Init();
            _image = null;
        }

        internal override void BeforeWrite(ElbeLioDocument document)
        {
            // Fills any unset size from the image, capped at the page's client area, then corrects
            // the aspect ratio.
            if (_width == 0 || _height == 0)
            {
                if (_width == 0)
                {
                    _width = (float)Math.Min(Width, document.ClientRectangle.Width);
                }
                if (_height == 0)
                {
                    _height = (float)Math.Min(Height, document.ClientRectangle.Height);
                }
                CorrectGoalSize();
            }
            base.BeforeWrite(document);
        }

        /// <summary>
        /// Shrinks one side to keep the image's aspect ratio inside the goal box. For example, a
        /// 200x100 image in a 100x100 box gives a height of 50. A zero goal side divides by zero.
        /// </summary>
        private void CorrectGoalSize()
        {
            if (_image != null)
            {
                Size imgSize = GetImageSizeInPoints(_image);
                var imgWidth = imgSize.Width;
                var imgHeight = imgSize.Height;
                // Width limits when the image overflows it by a larger ratio than the height does;
                // otherwise height limits if it overflows.
                if (imgWidth > _width && imgWidth / _width > imgHeight / _height)
                {
                    _height = (float)(_width / imgWidth * imgHeight);
                }
                else if (imgHeight > _height)
                {
                    _width = (float)(_height / imgHeight * imgWidth);
                }
            }
        }

        #endregion ** object overrides

        //-----------------------------------------------------------------------
        #region ** internal members

#if WINDOWS_UWP
        internal static C1Bitmap GetBitmap(WriteableBitmap img)
        {
            if (img == null)
            {
                return null;
            }
            var bmp = new C1Bitmap();
            // Assumes the WriteableBitmap buffer is 32-bit BGR to match the import format.
            var pixelBuffer = img.PixelBuffer.ToArray();
            bmp.Import(pixelBuffer, img.PixelWidth, img.PixelHeight, C1.Xaml.Imaging.PixelFormat.Bgr32);
            return bmp;
        }
#endif

#if WINDOWS_UWP
        internal static Size GetImageSizeInPoints(WriteableBitmap img)
        {
            double dpiX = 96, dpiY = 96;
            // This overload always assumes 96 dpi. For example, 96 px becomes 72 pt.
            double w = Math.Round((float)img.PixelWidth * 72 / dpiX, 4);
            double h = Math.Round((float)img.PixelHeight * 72 / dpiY, 4);
            return new Size(w, h);
        }
#endif

        internal static Size GetImageSizeInPoints(C1Bitmap bmp)
        {
            double dpiX = bmp.DpiX, dpiY = bmp.DpiY;
            // A DPI of 0 falls back to 96, which avoids a division by zero.
            if (dpiX == 0)
            {
                dpiX = 96;
            }
            if (dpiY == 0)
            {
                dpiY = 96;
            }
            float w = (float)Math.Round((float)bmp.PixelWidth * 72 / dpiX, 4);
            float h = (float) Math.Round((float)bmp.PixelHeight * 72 / dpiY, 4);
            return new Size(w, h);
        }

#if WINDOWS_UWP
        internal static ImageFormat GetBaseImageFormat(C1Bitmap img)
        {
            switch (img.ContainerFormat)
            {
                case C1.Xaml.Imaging.ContainerFormat.Bmp:
                    return ImageFormat.Bmp;
                case C1.Xaml.Imaging.ContainerFormat.Gif:
                    return ImageFormat.Gif;
                case C1.Xaml.Imaging.ContainerFormat.Jpeg:
                case C1.Xaml.Imaging.ContainerFormat.JpegXR:
                    return ImageFormat.Jpeg;
                default:
                    return ImageFormat.Png;
            }
        }

#else
        // The Windows Forms bitmap (C1.Win.Bitmap) keeps no container format: a picture is written as PNG.
        internal static ImageFormat GetBaseImageFormat(C1Bitmap img)
        {
            return ImageFormat.Png;
        }

#endif
        internal static ImageFormat GetBaseImageFormat(ImageFormat format)
        {
            // Unknown is treated as Png, matching the fallback used when encoding.
            return format == ImageFormat.Unknown ? ImageFormat.Png : format;
        }

        internal static ContainerFormat GetContainerFormat(ImageFormat imgf)
        {
            switch (imgf)
            {
                case ImageFormat.Bmp:
                    return ContainerFormat.Bmp;
                case ImageFormat.Gif:
                    return ContainerFormat.Gif;
                case ImageFormat.Jpeg:
                    return ContainerFormat.Jpeg;
                default:
                    return ContainerFormat.Png;
            }
        }

        internal static byte[] ImageToBuffer(C1Bitmap img, ImageFormat imgFormat)
        {
            using (var m = new MemoryStream())
            {
#if WINDOWS_UWP
                img.Save(m, GetContainerFormat(imgFormat));
#else
                using (var gdi = img.ToGdiBitmap())
                    gdi.Save(m, GetContainerFormat(imgFormat));
#endif
                byte[] imageBytes = m.ToArray();
                return imageBytes;
            }
        }

        internal static C1Bitmap LoadImage(Stream stream, string fileName)
        {
            var img = new C1Bitmap();
            try
            {
                img.Load(stream);
            }
            catch (Exception)
            {
                // A stream that fails to load gives null rather than an exception; fileName is not
                // used.
                return null;
            }
            return img;
        }

        internal static void SaveImage(Stream stream, C1Bitmap img, ImageFormat imgf)
        {
#if WINDOWS_UWP
            img.Save(stream, GetContainerFormat(imgf));
#else
            using (var gdi = img.ToGdiBitmap())
                gdi.Save(stream, GetContainerFormat(imgf));
#endif
            stream.Flush();
        }

        #endregion ** internal members
    }
}
