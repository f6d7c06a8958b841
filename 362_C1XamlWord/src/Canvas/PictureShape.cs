using C1.Xaml.Imaging;
using C1.Xaml.Word.Objects;
using Windows.Foundation;
using Windows.UI.Xaml.Media.Imaging;
using System;

namespace C1.Xaml.Word.Canvas
{
    /// <summary>
    /// Represents a picture shape.
    /// </summary>
    public class PictureShape : FilledShape
    {
        #region ** fields

        // various properties
        float _brightness;
        float _contrast;
        /// <summary>
        /// The four clip values are set in twips by the cell-fitting constructors. They default to
        /// 0, meaning no clipping on that side.
        /// </summary>
        float _leftClip;
        float _rightClip;
        float _topClip;
        float _bottomClip;
        string _fileName;
        PictureViewType _view;
        /// <summary>
        /// A null value here is what makes IsEmpty true.
        /// </summary>
        C1Bitmap _img;
        #endregion

        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="PictureShape"/> class.
        /// </summary>
        public PictureShape() : this(null, (WriteableBitmap)null, 0, 0, -1, -1) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PictureShape"/> class.
        /// </summary>
        /// <param name="img">Picture object.</param>
        public PictureShape(WriteableBitmap img) : this(null, img, 0, 0, -1, -1) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PictureShape"/> class.
        /// </summary>
        /// <param name="img">Picture object.</param>
        /// <param name="x">x-coordinate of the top left corner of the image.</param>
        /// <param name="y">y-coordinate of the top left corner of the image.</param>
        public PictureShape(WriteableBitmap img, int x, int y) : this(null, img, x, y, -1, -1) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PictureShape"/> class.
        /// </summary>
        /// <param name="img">Picture object.</param>
        /// <param name="width">Width to draw the image.</param>
        /// <param name="height">Height to draw the image.</param>
        /// <param name="x">x-coordinate of the top left corner of the image.</param>
        /// <param name="y">y-coordinate of the top left corner of the image.</param>
        public PictureShape(WriteableBitmap img, int x, int y, int width, int height) : this(null, img, x, y, width, height) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PictureShape"/> class.
        /// </summary>
        /// <param name="img">Picture object.</param>
        /// <param name="rc">The rectangle to draw this picture into.</param>
        public PictureShape(WriteableBitmap img, Rect rc) : this(null, img, (int)rc.X, (int)rc.Y, (int)rc.Width, (int)rc.Height) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PictureShape"/> class.
        /// </summary>
        /// <param name="img">Picture object.</param>
        /// <param name="cellSize">Cell rectangle.</param>
        /// <param name="align">Content alignment.</param>
        /// <param name="scale">Image scaling.</param>
        public PictureShape(WriteableBitmap img, Size cellSize, ContentAlignment align, ImageScaling scale) : this(null, img, 0, 0, -1, -1)
        {
            // get image size in twips
            Size bounds = GetImageSizeInTwips(img);
            // Only the width is reduced, to 85% rounded to the nearest unit; the height is used in
            // full. For example, 2000 becomes (int)(1700 + 0.5) = 1700. Size is a struct, so the
            // caller's value is unchanged.
            cellSize.Width = (int)(cellSize.Width * 0.85f + 0.5);

            // calculate rect to draw the graphics into
            Rect rc;
            // There is no default case, so any scaling value other than Stretch and Scale keeps
            // the natural size, as Clip does.
            switch (scale)
            {
                case ImageScaling.Stretch:
                    bounds = cellSize;
                    break;
                case ImageScaling.Scale:
                    // Takes the smaller ratio so the whole image fits while keeping its aspect
                    // ratio. For example, a 2880 x 1440 image in a 1700 x 1000 cell gives
                    // min(0.59, 0.69) = 0.59, which yields about 1700 x 850.
                    var ratio = Math.Min(cellSize.Width / bounds.Width, cellSize.Height / bounds.Height);
                    bounds.Width *= ratio;
                    bounds.Height *= ratio;
                    break;
                case ImageScaling.Clip:
                    break;
            }

            // The rectangle is placed relative to the cell's own origin, not to any position on
            // the page.
            rc = new Rect(new Point(0, 0), bounds);

            // adjust to vertical position
            switch (align)
            {
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    // The offset turns negative when the image is taller than the cell; only Clip
                    // trims that afterwards.
                    rc.Y += cellSize.Height - bounds.Height;
                    break;
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    // For example, a cell height of 1000 and an image height of 850 give Y = 75.
                    // Top-aligned values fall through and keep Y = 0.
                    rc.Y += (cellSize.Height - bounds.Height) / 2;
                    break;
            }

            // adjust to horizontal position
            switch (align)
            {
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    // Uses the reduced width, so right-aligned images end at 85% of the original
                    // cell width.
                    rc.X += cellSize.Width - bounds.Width;
                    break;
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    rc.X += (cellSize.Width - bounds.Width) / 2;
                    break;
            }

            // for clipping, adjust the rect to clip and Clip
            if (scale == ImageScaling.Clip)
            {
                // top or bottom side
                if (rc.Y < 0)
                {
                    // Top and left are trimmed first and reset the origin to 0, so the right and
                    // bottom checks below measure the already-trimmed rectangle. For example, a
                    // 2000-wide image centred in a 1700 cell starts at X = -150; it gets LeftClip
                    // 150 and width 1850, then RightClip 150 and width 1700.
                    TopClip = (float)-rc.Y;
                    rc.Height += rc.Y;
                    rc.Y = 0;
                }
                if (rc.X < 0)
                {
                    LeftClip = (float)-rc.X;
                    rc.Width += rc.X;
                    rc.X = 0;
                }
                // Works from the updated X; reversing the order of these checks would compute the
                // wrong clip amounts.
                if (rc.Right > cellSize.Width)
                {
                    RightClip = (float)(rc.Right - cellSize.Width);
                    rc.Width = cellSize.Width - rc.X;
                }
                if (rc.Bottom > cellSize.Height)
                {
                    BottomClip = (float)(rc.Bottom - cellSize.Height);
                    rc.Height = cellSize.Height - rc.Y;
                }
            }

            // For Stretch and Scale the rectangle can still start at a negative position or extend
            // past the cell; only Clip keeps it within the cell.
            Rectangle = rc;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PictureShape"/> class within the container.
        /// </summary>
        /// <param name="container">Shape container.</param>
        /// <param name="img">Picture object.</param>
        /// <param name="x">x-coordinate of the top left corner of the image.</param>
        /// <param name="y">y-coordinate of the top left corner of the image.</param>
        /// <param name="width">Width to draw the image.</param>
        /// <param name="height">Height to draw the image.</param>
        public PictureShape(IShapeContainer container, WriteableBitmap img, int x, int y, int width, int height) : this(container, img)
        {
            // A negative width or height means the image's natural size in twips. With a null
            // image, this falls through to 0 below.
            if (img != null)
            {
                if (width < 0 || height < 0)
                {
                    Size bounds = GetImageSizeInTwips(img);
                    if (width < 0) width = (int)bounds.Width;
                    if (height < 0) height = (int)bounds.Height;
                }
            }
            // Guarantees the rectangle never has a negative size.
            if (width < 0) width = 0;
            if (height < 0) height = 0;
            Rectangle = new Rect(x, y, width, height);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PictureShape"/> class.
        /// </summary>
        /// <param name="bmp">A <see cref="C1Bitmap"/> object.</param>
        public PictureShape(C1Bitmap bmp) : this(null, bmp, 0, 0, -1, -1) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PictureShape"/> class.
        /// </summary>
        /// <param name="bmp">A <see cref="C1Bitmap"/> object.</param>
        /// <param name="x">x-coordinate of the top left corner of the image.</param>
        /// <param name="y">y-coordinate of the top left corner of the image.</param>
        public PictureShape(C1Bitmap bmp, int x, int y) : this(null, bmp, x, y, -1, -1) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PictureShape"/> class.
        /// </summary>
        /// <param name="bmp">A <see cref="C1Bitmap"/> object.</param>
        /// <param name="width">Width to draw the image.</param>
        /// <param name="height">Height to draw the image.</param>
        /// <param name="x">x-coordinate of the top left corner of the image.</param>
        /// <param name="y">y-coordinate of the top left corner of the image.</param>
        public PictureShape(C1Bitmap bmp, int x, int y, int width, int height) : this(null, bmp, x, y, width, height) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PictureShape"/> class.
        /// </summary>
        /// <param name="bmp">A <see cref="C1Bitmap"/> object.</param>
        /// <param name="rc">The rectangle to draw this picture into.</param>
        public PictureShape(C1Bitmap bmp, Rect rc) : this(null, bmp, (int)rc.X, (int)rc.Y, (int)rc.Width, (int)rc.Height) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PictureShape"/> class.
        /// </summary>
        /// <param name="bmp">A <see cref="C1Bitmap"/> object.</param>
        /// <param name="cellSize">Cell rectangle.</param>
        /// <param name="align">Content alignment.</param>
        /// <param name="scale">Image scaling.</param>
        public PictureShape(C1Bitmap bmp, Size cellSize, ContentAlignment align, ImageScaling scale) : this(null, bmp, 0, 0, -1, -1)
        {
            // get image size in twips
            Size bounds = GetImageSizeInTwips(bmp);
            cellSize.Width = (int)(cellSize.Width * 0.85f + 0.5);

            // calculate rect to draw the graphics into
            Rect rc;
            switch (scale)
            {
                case ImageScaling.Stretch:
                    bounds = cellSize;
                    break;
                case ImageScaling.Scale:
                    var ratio = Math.Min(cellSize.Width / bounds.Width, cellSize.Height / bounds.Height);
                    bounds.Width *= ratio;
                    // Same aspect-preserving fit as the WriteableBitmap overload: the smaller of
                    // the two ratios wins.
                    bounds.Height *= ratio;
                    break;
                case ImageScaling.Clip:
                    break;
            }

            rc = new Rect(new Point(0, 0), bounds);

            // adjust to vertical position
            switch (align)
            {
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    rc.Y += cellSize.Height - bounds.Height;
                    break;
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    rc.Y += (cellSize.Height - bounds.Height) / 2;
                    break;
            }

            // adjust to horizontal position
            switch (align)
            {
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    rc.X += cellSize.Width - bounds.Width;
                    break;
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    rc.X += (cellSize.Width - bounds.Width) / 2;
                    break;
            }

            // for clipping, adjust the rect to clip and Clip
            if (scale == ImageScaling.Clip)
            {
                // top or bottom side
                if (rc.Y < 0)
                {
                    // Same trimming order as the WriteableBitmap overload: top and left reset the
                    // origin before the right and bottom checks use it.
                    TopClip = (float)-rc.Y;
                    rc.Height += rc.Y;
                    rc.Y = 0;
                }
                if (rc.X < 0)
                {
                    LeftClip = (float)-rc.X;
                    rc.Width += rc.X;
                    rc.X = 0;
                }
                if (rc.Right > cellSize.Width)
                {
                    RightClip = (float)(rc.Right - cellSize.Width);
                    rc.Width = cellSize.Width - rc.X;
                }
                if (rc.Bottom > cellSize.Height)
                {
                    BottomClip = (float)(rc.Bottom - cellSize.Height);
                    rc.Height = cellSize.Height - rc.Y;
                }
            }

            // The rectangle is relative to the cell origin; only Clip confines it to the cell.
            Rectangle = rc;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PictureShape"/> class.
        /// </summary>
        /// <param name="container">Shape container.</param>
        /// <param name="bmp">A <see cref="C1Bitmap"/> object.</param>
        /// <param name="width">Width to draw the image.</param>
        /// <param name="height">Height to draw the image.</param>
        /// <param name="x">x-coordinate of the top left corner of the image.</param>
        /// <param name="y">y-coordinate of the top left corner of the image.</param>
        public PictureShape(IShapeContainer container, C1Bitmap bmp, int x, int y, int width, int height) : this(container, bmp)
        {
            if (bmp != null)
            {
                // A negative width or height means the bitmap's natural size in twips; a null
                // bitmap ends up with 0.
                if (width < 0 || height < 0)
                {
                    Size bounds = GetImageSizeInTwips(bmp);
                    if (width < 0)
                        width = (int)bounds.Width;
                    if (height < 0)
                        height = (int)bounds.Height;
                }
            }
            // Guarantees the rectangle never has a negative size.
            if (width < 0) width = 0;
            if (height < 0) height = 0;
            Rectangle = new Rect(x, y, width, height);
        }

        internal PictureShape(IShapeContainer container, WriteableBitmap img) : base(container)
        {
            // Brightness and contrast start at 0.5, the midpoint of the clamped 0 to 1 range.
            _brightness = 0.5f;
            _contrast = 0.5f;
            // The WriteableBitmap is converted to a C1Bitmap once, here; all later use goes
            // through _img.
            _img = RtfPicture.GetBitmap(img);
        }

        internal PictureShape(IShapeContainer container, C1Bitmap bmp) : base(container)
        {
            _brightness = 0.5f;
            _contrast = 0.5f;
            _img = bmp;
        }
        #endregion

        #region ** object model
        /// <summary>
        /// Gets a value indicating whether the picture shape is empty.
        /// </summary>
        public bool IsEmpty
        {
            get { return _img == null; }
        }
        /// <summary>
        /// Gets the image associate with the picture.
        /// </summary>
        public C1Bitmap Image
        {
            get { return _img; }
            // Only code inside the library can replace the image; a null value makes IsEmpty true.
            internal set { _img = value; }
        }
        /// <summary>
        /// Gets or sets the view type of the picture.
        /// </summary>
        public PictureViewType ViewType
        {
            get { return _view; }
            set { _view = value; }
        }
        /// <summary>
        /// Gets or sets the brightness of the image.
        /// </summary>
        /// <remarks>The value should be a floating point value between 0 and 1.</remarks>
        public float Brightness
        {
            get { return _brightness; }
            // Out-of-range values are clamped rather than rejected; for example, 1.3 is stored as
            // 1 and -0.2 is stored as 0.
            set { _brightness = Math.Max(0, Math.Min(1, value)); }
        }
        /// <summary>
        /// Gets or sets the contrast of the image.
        /// </summary>
        /// <remarks>The value should be a floating point value between 0 and 1.</remarks>
        public float Contrast
        {
            get { return _contrast; }
            // Clamped to the range 0 to 1, in the same way as Brightness.
            set { _contrast = Math.Max(0, Math.Min(1, value)); }
        }
        /// <summary>
        /// Gets or sets the left clip of the image.
        /// </summary>
        public float LeftClip
        {
            get { return _leftClip; }
            // Not validated; negative values are stored as given.
            set { _leftClip = value; }
        }
        /// <summary>
        /// Gets or sets the right clip of the image.
        /// </summary>
        public float RightClip
        {
            get { return _rightClip; }
            set { _rightClip = value; }
        }
        /// <summary>
        /// Gets or sets the top clip of the image.
        /// </summary>
        public float TopClip
        {
            get { return _topClip; }
            set { _topClip = value; }
        }
        /// <summary>
        /// Gets or sets the bottom clip of the image.
        /// </summary>
        public float BottomClip
        {
            get { return _bottomClip; }
            set { _bottomClip = value; }
        }
        /// <summary>
        /// Gets or sets the file name where the picture is from.
        /// </summary>
        public string FileName
        {
            // Never returns null; an unset or null name reads back as an empty string.
            get { return _fileName == null ? string.Empty : _fileName; }
            set { _fileName = value; }
        }
        #endregion

        #region ** overrides

        /// <summary>
        /// Gets the type of the shape.
        /// </summary>
        /// <value>Shape type.</value>
        internal override ShapeType ShapeType
        {
            get { return ShapeType.PictureFrame; }
        }

        internal override AnchorType AnchorType
        {
            // The only shape here with a picture anchor rather than the default.
            get { return AnchorType.Picture; }
        }
        #endregion

        #region ** Helpers
        internal static Size GetImageSizeInTwips(WriteableBitmap img)
        {
            // we assumer a resolution of 96 dpi
            double resolutionX = 96;
            double resolutionY = 96;

            // A fixed 96 dpi with 1440 twips per inch gives 15 twips per pixel; for example, 200
            // px becomes 3000 twips. The cast dereferences img, so callers pass a non-null bitmap.
            int width = (int)Math.Round((((BitmapSource)img).PixelWidth * 1440) / resolutionX);
            int height = (int)Math.Round((((BitmapSource)img).PixelHeight * 1440) / resolutionY);

            return new Size(width, height);
        }

        internal static Size GetImageSizeInTwips(C1Bitmap bmp)
        {
            // catch zero resolutions, so no crash occurs
            // get real picture height and width, depending on resoultion
            double resolutionX = bmp.DpiX;
            // A DPI of 0 would make the division below infinite, so it falls back to 96.
            if (resolutionX == 0)
                resolutionX = 96;

            double resolutionY = bmp.DpiY;
            if (resolutionY == 0)
                resolutionY = 96;

            // For example, 300 px at 72 dpi becomes 300 * 1440 / 72 = 6000 twips, rounded to the
            // nearest whole twip.
            int width = (int)Math.Round((bmp.PixelWidth * 1440) / resolutionX);
            int height = (int)Math.Round((bmp.PixelHeight * 1440) / resolutionY);

            return new Size(width, height);
        }
        #endregion
    }
}
