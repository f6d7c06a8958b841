/*
 * Holds an image together with display settings for a gauge element (size, aspect and size-keeping
 * flags, rotate/flip, hue, saturation, lightness and opacity) and produces a processed copy on
 * demand. Property setters validate or normalize their input and, when an owner is attached, ask
 * it to redraw; settings that affect processing mark the cached result dirty only when a source
 * image exists. The InnerImage getter rebuilds that cache lazily through UpdateInnerImage, which
 * rotates or flips the source and, for bitmaps, rewrites pixels with UpdateAlpha or UpdateHSL.
 * Load and Save carry the settings through XML attributes, and CopySettingsFrom copies them from
 * another instance without requesting a redraw.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Xml;

namespace C1.Shared.Design.C1Gauge
{
    /// <summary>
    /// The source image is only referenced and nothing here disposes it; the cached inner image is
    /// disposed only when it is a separate copy, as tracked by _duplicated.
    /// </summary>
    internal class C1GaugeCustomImage
    {
        #region Constructor

        /// <summary>
        /// Leaves the owner null, so Redraw does nothing and SetDirty never sets the dirty flag;
        /// only assigning an image marks the cache for rebuilding.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1GaugeCustomImage()
        {
        }

        internal C1GaugeCustomImage(IGaugeElementOwner owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Frees only the cached processed image; the source image assigned through Image is left
        /// untouched.
        /// </summary>
        internal void Dispose()
        {
            ReleaseInnerImage();
        }

        #endregion

        #region Properties

        [Browsable(false)]
        [DefaultValue("")]
        public string CommonImageName
        {
            get { return _commonImageName; }
            set
            {
                // Null is stored as the empty string, so the getter never returns null and
                // switching between null and empty counts as no change.
                if (value == null) value = string.Empty;
                if (_commonImageName != value)
                {
                    _commonImageName = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(double.NaN)]
        public double Width
        {
            get { return _width; }
            set
            {
                if (_width != value)
                {
                    // NaN means use the processed image's own pixel width (see GetImageSize);
                    // negative values are silently ignored rather than clamped.
                    if (double.IsNaN(value) || value >= 0f)
                    {
                        _width = value;
                        SetDirty();
                    }
                }
            }
        }

        [DefaultValue(double.NaN)]
        public double Height
        {
            get { return _height; }
            set
            {
                if (_height != value)
                {
                    // Same rule as Width: NaN keeps the image's pixel height and negatives are
                    // ignored.
                    if (double.IsNaN(value) || value >= 0f)
                    {
                        _height = value;
                        SetDirty();
                    }
                }
            }
        }

        [DefaultValue(null)]
        public Image Image
        {
            get { return _sourceImage; }
            set
            {
                if (_sourceImage != value)
                {
                    // Replacing the image discards the old cached copy and marks the cache dirty
                    // only for a non-null image; a redraw is still requested when the new image is
                    // null.
                    SetImage(value);

                    Redraw();
                }
            }

        }

        /// <summary>
        /// Shared by the Image setter and CopySettingsFrom; it does not redraw, so each caller
        /// decides whether to notify the owner.
        /// </summary>
        private void SetImage(Image image)
        {
            ReleaseInnerImage();
            _sourceImage = image;
            _dirty = (image != null);
        }
        
        [DefaultValue(true)]
        public bool KeepAspectRatio
        {
            get { return _keepAspectRatio; }
            set
            {
                if (_keepAspectRatio != value)
                {
                    _keepAspectRatio = value;
                    SetDirty();
                }
            }
        }

        [DefaultValue(false)]
        public bool KeepSize
        {
            get { return _keepSize; }
            set
            {
                if (_keepSize != value)
                {
                    _keepSize = value;
                    SetDirty();
                }
            }
        }

        [DefaultValue(C1GaugeRotateFlipType.RotateNoneFlipNone)]
        public C1GaugeRotateFlipType RotateFlipType
        {
            get { return _rotateFlipType; }
            set
            {
                if (_rotateFlipType != value)
                {
                    _rotateFlipType = value;
                    SetDirty();
                }
            }
        }

        [DefaultValue(0.0)]
        public double Hue
        {
            get { return _hue; }
            set
            {
                if (!double.IsNaN(value))
                {
                    // Normalizes to the range (-180, 180]: 270 becomes -90, and -540 becomes -180
                    // after % and then 180. NaN is ignored.
                    value %= 360;
                    if (value > 180) value -= 360;
                    else if (value <= -180) value += 360;

                    if (_hue != value)
                    {
                        _hue = value;
                        SetDirty();
                    }
                }
            }
        }

        [DefaultValue(0.0)]
        public double Saturation
        {
            get { return _saturation; }
            set
            {
                // NaN passes both clamps because comparisons with NaN are false, and it is then
                // rejected by the IsNaN test; other values are clamped to [-100, 100], a
                // percentage later scaled by .01 in UpdateInnerImage.
                if (value < -100) value = -100;
                if (value > 100) value = 100;
                if (_saturation != value && !double.IsNaN(value))
                {
                    _saturation = value;
                    SetDirty();
                }
            }
        }

        [DefaultValue(0.0)]
        public double Lightness
        {
            get { return _lightness; }
            set
            {
                // Same clamping and NaN rule as Saturation.
                if (value < -100) value = -100;
                if (value > 100) value = 100;
                if (_lightness != value && !double.IsNaN(value))
                {
                    _lightness = value;
                    SetDirty();
                }
            }
        }

        [TypeConverter(typeof(System.Windows.Forms.OpacityConverter))]
        [DefaultValue(1.0)]
        public double Opacity
        {
            get { return _opacity; }
            set
            {
                // Values outside [0, 1], and NaN (where every comparison is false), are ignored
                // rather than clamped.
                if (_opacity != value && value >= 0 && value <= 1)
                {
                    _opacity = value;
                    SetDirty();
                }
            }
        }

        internal Image InnerImage
        {
            get
            {
                // The processed image is built on the first read after a change, so several setter
                // calls in a row cost only one rebuild.
                if (_dirty)
                {
                    UpdateInnerImage();
                }

                return _innerImage;
            }
        }

        internal IGaugeElementOwner OwnerInner
        {
            get { return _owner; }
        }

        #endregion

        #region Members

        /// <summary>
        /// Goes through the property setters, so values are validated and normalized exactly as
        /// when set in code, and each change can request a redraw from the owner.
        /// </summary>
        internal void Load(XmlNode node)
        {
            CommonImageName = XmlUtil.Read(node, "commonImageName", string.Empty);
            Width = XmlUtil.Read(node, "width", double.NaN);
            Height = XmlUtil.Read(node, "height", double.NaN);
            KeepAspectRatio = XmlUtil.Read(node, "keepAspectRatio", true);
            KeepSize = XmlUtil.Read(node, "keepSize", false);
            string text = XmlUtil.Read(node, "rotateFlipType", string.Empty);
            // An absent attribute means no rotation; a name that is not a member of
            // C1GaugeRotateFlipType makes Enum.Parse throw.
            if (text.Length > 0)
                RotateFlipType = (C1GaugeRotateFlipType)Enum.Parse(typeof(C1GaugeRotateFlipType), text);
            else
                RotateFlipType = C1GaugeRotateFlipType.RotateNoneFlipNone;
            Hue = XmlUtil.Read(node, "hue", 0d);
            Saturation = XmlUtil.Read(node, "saturation", 0d);
            Lightness = XmlUtil.Read(node, "lightness", 0d);
            Opacity = XmlUtil.Read(node, "opacity", 1d);
            // The image is assigned last: the setters before it mark the cache dirty only if an
            // image was already present, while SetImage marks it dirty for any non-null image.
            Image = XmlUtil.ReadImage(node, "image");
        }

        internal void Save(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);
            XmlUtil.Write(writer, "commonImageName", CommonImageName, string.Empty);
            XmlUtil.Write(writer, "width", Width, double.NaN);
            XmlUtil.Write(writer, "height", Height, double.NaN);
            XmlUtil.Write(writer, "keepAspectRatio", KeepAspectRatio, true);
            XmlUtil.Write(writer, "keepSize", KeepSize, false);
            // Written only when it differs from the default, matching Load, which falls back to
            // RotateNoneFlipNone when the attribute is missing.
            if (RotateFlipType != C1GaugeRotateFlipType.RotateNoneFlipNone)
                writer.WriteAttributeString("rotateFlipType", RotateFlipType.ToString());
            XmlUtil.Write(writer, "hue", Hue, 0d);
            XmlUtil.Write(writer, "saturation", Saturation, 0d);
            XmlUtil.Write(writer, "lightness", Lightness, 0d);
            XmlUtil.Write(writer, "opacity", Opacity, 1d);
            XmlUtil.WriteImage(writer, "image", Image);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Copies fields directly, bypassing setter validation and owner notification, and keeps
        /// this instance's own owner; the source image is shared by reference, and the cached copy
        /// is rebuilt on the next InnerImage read.
        /// </summary>
        internal void CopySettingsFrom(C1GaugeCustomImage ci)
        {
            _commonImageName = ci._commonImageName;
            _width = ci._width;
            _height = ci._height;
            _keepAspectRatio = ci._keepAspectRatio;
            _keepSize = ci._keepSize;
            _rotateFlipType = ci._rotateFlipType;
            _hue = ci._hue;
            _saturation = ci._saturation;
            _lightness = ci._lightness;
            _opacity = ci._opacity;
            SetImage(ci._sourceImage);
        }

        private void Redraw()
        {
            if (_owner != null)
            {
                _owner.Redraw(true);
            }
        }

        private void SetDirty()
        {
            // Without a source image there is nothing to reprocess, so the new setting takes
            // effect once an image is assigned; without an owner, nothing is marked at all.
            if (_owner != null && _sourceImage != null)
            {
                _dirty = true;
                _owner.Redraw(true);
            }
        }

        /// <summary>
        /// k scales only explicit sizes, while NaN sizes take the processed image's pixel
        /// dimensions unscaled. For example, Width 50 with k 2 gives w = 100, while a NaN Width
        /// over a 64-pixel-wide image gives 64. Reading InnerImage may trigger a rebuild. After a
        /// 90 or 270 degree turn, the pixel width and height are swapped.
        /// </summary>
        internal bool GetImageSize(double k, out double w, out double h)
        {
            Image img = InnerImage;
            if (img == null)
            {
                w = h = 0;
                return false;
            }
            w = double.IsNaN(Width) ? img.Width : Width * k;
            h = double.IsNaN(Height) ? img.Height : Height * k;
            return true;
        }

        private void ReleaseInnerImage()
        {
            if (_innerImage != null)
            {
                // Only a copy made by UpdateInnerImage is disposed; when the cache is the source
                // image itself it is just dropped.
                if (_duplicated)
                {
                    _innerImage.Dispose();
                    _duplicated = false;
                }
                _innerImage = null;
            }
            // Clearing the flag means that after Dispose the cache stays empty until SetImage or
            // SetDirty marks it again.
            _dirty = false;
        }

        private void UpdateInnerImage()
        {
            // Starts from the source itself, which is replaced only when a copy is made; for a
            // non-bitmap with no rotation the cache and source are one object and _duplicated
            // stays false.
            ReleaseInnerImage();
            _innerImage = _sourceImage;
            System.Drawing.RotateFlipType rft = System.Drawing.RotateFlipType.RotateNoneFlipNone;

            // Reduces each combination to an equivalent System.Drawing transform. A flip on both
            // axes equals a 180 degree turn, so Rotate180FlipXY becomes no change. A Y flip equals
            // a 180 degree turn plus an X flip, so Rotate90FlipY becomes Rotate270FlipX.
            switch (RotateFlipType)
            {
                case C1GaugeRotateFlipType.Rotate180FlipNone:
                    rft = System.Drawing.RotateFlipType.Rotate180FlipNone;
                    break;
                case C1GaugeRotateFlipType.Rotate180FlipX:
                    rft = System.Drawing.RotateFlipType.Rotate180FlipX;
                    break;
                case C1GaugeRotateFlipType.Rotate180FlipXY:
                    rft = System.Drawing.RotateFlipType.RotateNoneFlipNone;
                    break;
                case C1GaugeRotateFlipType.Rotate180FlipY:
                    rft = System.Drawing.RotateFlipType.RotateNoneFlipX;
                    break;
                case C1GaugeRotateFlipType.Rotate270FlipNone:
                    rft = System.Drawing.RotateFlipType.Rotate270FlipNone;
                    break;
                case C1GaugeRotateFlipType.Rotate270FlipX:
                    rft = System.Drawing.RotateFlipType.Rotate270FlipX;
                    break;
                case C1GaugeRotateFlipType.Rotate270FlipXY:
                    rft = System.Drawing.RotateFlipType.Rotate90FlipNone;
                    break;
                case C1GaugeRotateFlipType.Rotate270FlipY:
                    rft = System.Drawing.RotateFlipType.Rotate90FlipX;
                    break;
                case C1GaugeRotateFlipType.Rotate90FlipNone:
                    rft = System.Drawing.RotateFlipType.Rotate90FlipNone;
                    break;
                case C1GaugeRotateFlipType.Rotate90FlipX:
                    rft = System.Drawing.RotateFlipType.Rotate90FlipX;
                    break;
                case C1GaugeRotateFlipType.Rotate90FlipXY:
                    rft = System.Drawing.RotateFlipType.Rotate270FlipNone;
                    break;
                case C1GaugeRotateFlipType.Rotate90FlipY:
                    rft = System.Drawing.RotateFlipType.Rotate270FlipX;
                    break;
                case C1GaugeRotateFlipType.RotateNoneFlipNone:
                    rft = System.Drawing.RotateFlipType.RotateNoneFlipNone;
                    break;
                case C1GaugeRotateFlipType.RotateNoneFlipX:
                    rft = System.Drawing.RotateFlipType.RotateNoneFlipX;
                    break;
                case C1GaugeRotateFlipType.RotateNoneFlipXY:
                    rft = System.Drawing.RotateFlipType.Rotate180FlipNone;
                    break;
                case C1GaugeRotateFlipType.RotateNoneFlipY:
                    rft = System.Drawing.RotateFlipType.Rotate180FlipX;
                    break;
            }

            // not a Bitmap - only rotate/flip
            if (!(_sourceImage is Bitmap))
            {
                // Non-bitmap images get no colour processing. A rotate/flip failure is swallowed,
                // which leaves the clone untransformed but still treated as an owned copy.
                if (rft != System.Drawing.RotateFlipType.RotateNoneFlipNone)
                {
                    _innerImage = (Image)_sourceImage.Clone();
                    try
                    {
                        _innerImage.RotateFlip(rft);
                    }
                    catch
                    {
                    }
                    _duplicated = true;
                }
            }
            else // Bitmap - change properties
            {
                double h = Hue;
                double s = Saturation;
                double l = Lightness;
                bool hsl0 = h == 0.0 && s == 0.0 && l == 0.0;
                double o = Opacity;

                var bmp = (Bitmap)_sourceImage;

                // Even with neutral colour settings the bitmap is copied into premultiplied 32-bit
                // ARGB, so the bitmap cache is always a separate copy in one pixel format.
                if (hsl0 && o == 1.0)
                {
                    _innerImage = (Image)bmp.Clone(new Rectangle(0, 0, _sourceImage.Width, _sourceImage.Height), PixelFormat.Format32bppPArgb);
                    if (rft != System.Drawing.RotateFlipType.RotateNoneFlipNone) _innerImage.RotateFlip(rft);
                }
                else
                {
                    // Pixel edits happen in non-premultiplied 32bppArgb, where colour channels do
                    // not depend on alpha, which the per-pixel math assumes; the result is then
                    // converted to premultiplied form and the intermediate is disposed.
                    var bitmap = (Bitmap)bmp.Clone(new Rectangle(0, 0, _sourceImage.Width, _sourceImage.Height), PixelFormat.Format32bppArgb);
                    if (rft != System.Drawing.RotateFlipType.RotateNoneFlipNone) bitmap.RotateFlip(rft);
                    // When only opacity changed, just alpha is scaled and the HSL round trip is
                    // skipped; saturation and lightness are passed as fractions, so 50 becomes
                    // 0.5.
                    if (hsl0)
                        UpdateAlpha(bitmap, (float)o);
                    else
                        UpdateHSL(bitmap, (float)h, (float)(s * .01), (float)(l * .01), (float)o);
                    _innerImage = bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), PixelFormat.Format32bppPArgb);
                    bitmap.Dispose();
                }
                _duplicated = true;
            }
        }

        /// <summary>
        /// Expects 32bppArgb: four bytes per pixel with alpha at byte 3, and rows addressed through
        /// the stride. For example, opacity 0.5 on alpha 255 gives 127.5 + 0.5 = 128 after
        /// truncation.
        /// </summary>
        private static void UpdateAlpha(Bitmap bitmap, float opacity)
        {
            int width = bitmap.Width;
            int height = bitmap.Height;
            BitmapData bmpData = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, bitmap.PixelFormat);
            int stride = bmpData.Stride;

            IntPtr ptr = bmpData.Scan0;
            int bytes = (stride * height);
            byte[] rgbValues = new byte[bytes];
            Marshal.Copy(ptr, rgbValues, 0, bytes);

            int offset;
            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    offset = row * stride + (col << 2) + 3;
                    rgbValues[offset] = (byte)(opacity * rgbValues[offset] + 0.5f);
                }
            }

            // Copying back before UnlockBits is what commits the edited bytes to the bitmap.
            Marshal.Copy(rgbValues, 0, ptr, bytes);
            bitmap.UnlockBits(bmpData);
        }

        /// <summary>
        /// Converts each pixel to HSL, shifts the hue, moves saturation and lightness toward their
        /// limits, converts back, and multiplies alpha by opacity. Reads width*height ints, one per
        /// 32-bit pixel, which fits the locked buffer because a 32bpp row needs no padding.
        /// </summary>
        private static void UpdateHSL(Bitmap bitmap, float hue, float saturation, float lightness, float opacity)
        {
            int width = bitmap.Width;
            int height = bitmap.Height;
            BitmapData bmpData = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, bitmap.PixelFormat);
            IntPtr ptr = bmpData.Scan0;
            int bytes = width * height;
            int[] p = new int[bytes];
            Marshal.Copy(ptr, p, 0, bytes);

            const float n1d3 = 1f / 3;
            const float n1d6 = 1f / 6;
            const float n1d360 = 1f / 360;
            const float n1d510 = 1f / 510;

            const float n2d3 = 2f / 3;

            for (int i = 0; i < bytes; i++)
            {
                int c = p[i];
                int r = (c >> 16) & 255;
                int g = (c >> 8) & 255;
                int b = c & 255;
                int a = (int)((uint)c >> 24);
                int cMin = r;
                if (g < cMin) cMin = g;
                if (b < cMin) cMin = b;

                int cMaxC = r;
                int offs = 0;
                int cDelta = g - b;
                // The largest channel picks the hue sector. Red gives (g-b)/range, plus 360 when
                // that is negative to keep H non-negative; green adds 120 to (b-r); blue adds 240
                // to (r-g). On ties the earlier channel wins.
                if (cDelta < 0) offs = 360;
                if (g > cMaxC)
                {
                    cMaxC = g;
                    offs = 120;
                    cDelta = b - r;
                }
                if (b > cMaxC)
                {
                    cMaxC = b;
                    offs = 240;
                    cDelta = r - g;
                }
                int range = cMaxC - cMin;
                int sum = cMaxC + cMin;

                // HSL value = (0, 0, 0) to (360, 1, 1)
                float H = 0f;
                float L = n1d510 * sum;
                float S;
                // A spread of at most 1 out of 255 is treated as grey, with hue and saturation 0.
                // For example, pure red (255, 0, 0) gives H 0, L 255/510 = 0.5 and S 255/255 = 1.
                if (range <= 1)
                {
                    S = 0;
                }
                else
                {
                    H = (60f * cDelta) / range + offs;
                    S = range;
                    if (L <= 0.5f)
                        S /= sum;
                    else
                        S /= 510 - sum;
                }

                // HSL adjustments
                H += hue;
                // The stored H lies in [0, 360) and the shift in (-180, 180], so a single wrap
                // brings the sum back into range.
                if (H < 0) H += 360;
                else if (H >= 360) H -= 360;

                // Positive amounts move toward 1 in proportion to the remaining gap, while
                // negative ones scale down: S 0.4 with 0.5 becomes 0.7, and with -0.5 becomes 0.2.
                if (saturation > 0)
                    S += (1.0f - S) * saturation;
                else
                    S += S * saturation;
                if (S < 0) S = 0;
                else if (S > 1f) S = 1f;

                if (lightness > 0)
                    L += (1.0f - L) * lightness;
                else
                    L += L * lightness;
                if (L < 0) L = 0;
                else if (L > 1f) L = 1f;

                // HSL (adjusted) to RGB

                float t2;
                // t2 and t1 are the upper and lower channel levels, tr is the slope of the ramps
                // between them, and H is rescaled to [0, 1) below.
                if (L < 0.5f)
                    t2 = (S + 1f) * L;
                else
                    t2 = L + S - L * S;

                float t1 = L + L - t2;
                float tr = (t2 - t1) * 6;
                H *= n1d360;

                // Rounds the scaled alpha and moves it back into the top byte.
                a = ((int)(uint)(opacity * a + 0.5f)) << 24;

                // Red samples the hue a third of a turn ahead, green at the hue, and blue a third
                // behind, each wrapped into [0, 1). Continuing pure red: t2 = 1 and t1 = 0, so red
                // at 1/3 gets t2 (255), green at 0 gets t1 (0), and blue at 2/3 gets t1 (0).
                float t = H + n1d3;
                if (t > 1) t--;
                float l;
                if (t < n1d6)
                    l = tr * t + t1;
                else if (t < 0.5f)
                    l = t2;
                else if (t < n2d3)
                    l = (n2d3 - t) * tr + t1;
                else
                    l = t1;
                r = (int)(l * 255 + 0.5f) << 16;

                t = H;
                if (t < n1d6)
                    l = tr * t + t1;
                else if (t < 0.5f)
                    l = t2;
                else if (t < n2d3)
                    l = (n2d3 - t) * tr + t1;
                else
                    l = t1;
                g = (int)(l * 255 + 0.5f) << 8;

                t = H - n1d3;
                if (t < 0) t++;
                if (t < n1d6)
                    l = tr * t + t1;
                else if (t < 0.5f)
                    l = t2;
                else if (t < n2d3)
                    l = (n2d3 - t) * tr + t1;
                else
                    l = t1;
                b = (int)(l * 255 + 0.5f);
                // Each channel stays within 0..255 because S and L were clamped to [0, 1] and
                // opacity is at most 1.
                p[i] = (a | r | g | b);
            }

            Marshal.Copy(p, 0, ptr, bytes);
            bitmap.UnlockBits(bmpData);
        }
        #endregion

        #region Private fields

        /// <summary>
        /// Null for instances made with the parameterless constructor; then no redraw is requested
        /// and setters never mark the cache dirty.
        /// </summary>
        private IGaugeElementOwner _owner;

        /// <summary>
        /// NaN means no explicit size.
        /// </summary>
        private double _width = double.NaN;
        private double _height = double.NaN;
        private double _hue;
        private double _saturation;
        private double _lightness;
        private double _opacity = 1.0;
        private string _commonImageName = string.Empty;
        private C1GaugeRotateFlipType _rotateFlipType;
        /// <summary>
        /// Referenced, not owned: nothing in this class disposes it.
        /// </summary>
        private Image _sourceImage;
        /// <summary>
        /// Either the source image itself or a processed copy, as indicated by _duplicated.
        /// </summary>
        private Image _innerImage;
        private bool _keepAspectRatio = true;
        private bool _keepSize;
        /// <summary>
        /// True when _innerImage is a separate copy that this object must dispose.
        /// </summary>
        private bool _duplicated;
        /// <summary>
        /// True when the cache must be rebuilt on the next InnerImage read.
        /// </summary>
        private bool _dirty;

        #endregion
    }
}
