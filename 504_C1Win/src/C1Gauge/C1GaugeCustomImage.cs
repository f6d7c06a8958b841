/*
 * Holds one image for a gauge element, along with the settings that say how to draw it: logical
 * size, rotate/flip, and hue, saturation, lightness and opacity changes. The public setters check
 * and store each value. Each change either marks the cached result dirty or asks the owner to
 * redraw. When InnerImage is read while dirty, UpdateInnerImage rebuilds a processed copy from the
 * source image. That copy may be rotated, flipped and recolored per pixel, and GetImageSize and
 * rendering use it. Load and Save carry the same settings through XML attributes, and
 * CopySettingsFrom copies them between instances.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.C1Gauge.Localization;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;

namespace C1.Win.C1Gauge
{
  /// <summary>
  /// Provides an easy way to add and manage images within the gauge elements.
  /// </summary>
  public class C1GaugeCustomImage
  {
    /// <summary>
    /// Gets redraw requests. It is null when the public parameterless constructor is used, and then
    /// SetDirty and Redraw do nothing.
    /// </summary>
    private IGaugeElementOwner _owner;

    /// <summary>
    /// NaN means no logical size is set, so GetImageSize falls back to the processed image's pixel
    /// size.
    /// </summary>
    private double _width = double.NaN;
    private double _height = double.NaN;

    private double _hue = 0.0;
    private double _saturation = 0.0;
    private double _lightness = 0.0;
    private double _opacity = 1.0;

    private string _commonImageName = string.Empty;
    private C1GaugeRotateFlipType _rotateFlipType = C1GaugeRotateFlipType.RotateNoneFlipNone;
    private bool _keepAspectRatio = true;
    private bool _keepSize = false;

    /// <summary>
    /// Owned by the caller; this class never disposes it.
    /// </summary>
    private Image _sourceImage = null;
    /// <summary>
    /// Either points to _sourceImage itself or is a processed copy owned by this class; _duplicated
    /// tells which.
    /// </summary>
    private Image _innerImage = null;

    /// <summary>
    /// True only when _innerImage is a copy made here, so ReleaseInnerImage may dispose it.
    /// </summary>
    private bool _duplicated = false;
    /// <summary>
    /// Set when _innerImage no longer matches the source and settings; the next read of InnerImage
    /// rebuilds it.
    /// </summary>
    private bool _dirty = false;

    private const float n1d3 = 1f / 3f;
    private const float n1d6 = 1f / 6f;
    private const float n1d360 = 1f / 360f;
    /// <summary>
    /// Turns max+min of two 0..255 channels (0..510) into an HSL lightness in 0..1.
    /// </summary>
    private const float n1d510 = 1f / 510f;
    private const float n2d3 = 2.0F / 3f;

    /// <summary>
    /// Initializes a new instance of the C1GaugeCustomImage class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public C1GaugeCustomImage()
    {
    }

    internal C1GaugeCustomImage(IGaugeElementOwner owner)
    {
      _owner = owner;
    }

    internal void Dispose()
    {
      ReleaseInnerImage();
    }

    /// <summary>
    /// Values go through the public setters, so the same checks apply as at runtime: a negative
    /// width is ignored and saturation is clamped, for example. An unknown rotateFlipType name
    /// makes Enum.Parse throw.
    /// </summary>
    internal void Load(XmlNode node)
    {
      CommonImageName = XmlUtil.Read(node, "commonImageName", string.Empty);
      Width = XmlUtil.Read(node, "width", double.NaN);
      Height = XmlUtil.Read(node, "height", double.NaN);
      KeepAspectRatio = XmlUtil.Read(node, "keepAspectRatio", true);
      KeepSize = XmlUtil.Read(node, "keepSize", false);
      string Rot = XmlUtil.Read(node, "rotateFlipType", string.Empty);
      // A missing attribute means the default. This matches Save, which writes the attribute only
      // for a non-default value.
      if (Rot.Length > 0)
      {
        RotateFlipType = (C1GaugeRotateFlipType)Enum.Parse(typeof(C1GaugeRotateFlipType), Rot);
      }
      else
      {
        RotateFlipType = C1GaugeRotateFlipType.RotateNoneFlipNone;
      }
      Hue = XmlUtil.Read(node, "hue", 0.0);
      Saturation = XmlUtil.Read(node, "saturation", 0.0);
      Lightness = XmlUtil.Read(node, "lightness", 0.0);
      Opacity = XmlUtil.Read(node, "opacity", 1.0);
      Image = XmlUtil.ReadImage(node, "image");
    }

    /// <summary>
    /// Writes the settings as attributes of one element named by the caller, then the image. Load
    /// reads the same names back.
    /// </summary>
    internal void Save(XmlWriter writer, string elementName)
    {
      writer.WriteStartElement(elementName);
      XmlUtil.Write(writer, "commonImageName", CommonImageName, string.Empty);
      XmlUtil.Write(writer, "width", Width, double.NaN);
      XmlUtil.Write(writer, "height", Height, double.NaN);
      XmlUtil.Write(writer, "keepAspectRatio", KeepAspectRatio, true);
      XmlUtil.Write(writer, "keepSize", KeepSize, false);
      if (RotateFlipType != C1GaugeRotateFlipType.RotateNoneFlipNone)
      {
        writer.WriteAttributeString("rotateFlipType", RotateFlipType.ToString());
      }
      XmlUtil.Write(writer, "hue", Hue, 0.0);
      XmlUtil.Write(writer, "saturation", Saturation, 0.0);
      XmlUtil.Write(writer, "lightness", Lightness, 0.0);
      XmlUtil.Write(writer, "opacity", Opacity, 1.0);
      XmlUtil.WriteImage(writer, "image", Image);
      writer.WriteEndElement();
    }

    /// <summary>
    /// Copies fields directly and skips the setters, so no redraw is raised here. SetImage marks
    /// the cache dirty when there is a source image, so the next InnerImage read rebuilds it with
    /// the copied settings.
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

    /// <summary>
    /// Gets or sets the shared image name that is used for the image lookup.
    /// </summary>
    [Browsable(false)]
    [DefaultValue("")]
    public string CommonImageName
    {
      get
      {
        return _commonImageName;
      }
      set
      {
        // Null is stored as an empty string, so setting null after empty is not a change and
        // raises no redraw.
        if (value == null)
        {
          value = string.Empty;
        }
        if (_commonImageName != value)
        {
          _commonImageName = value;
          // Only a redraw is raised and the cache is not marked dirty, because the name does not
          // feed into UpdateInnerImage.
          Redraw();
        }
      }
    }

    /// <summary>
    /// Logical value representing the width of the image.
    /// </summary>
    [C1Description("C1GaugeCustomImage.Width", "Logical value representing the width of the image.")]
    [DefaultValue(double.NaN)]
    public double Width
    {
      get
      {
        return _width;
      }
      set
      {
        if (_width != value)
        {
          // Accepts NaN, meaning "use pixel size", or any non-negative value. A negative value is
          // ignored without error.
          if (double.IsNaN(value) || value >= 0.0)
          {
            _width = value;
            SetDirty();
          }
        }
      }
    }
    /// <summary>
    /// Logical value representing the height of the image.
    /// </summary>
    [C1Description("C1GaugeCustomImage.Height", "Logical value representing the height of the image.")]
    [DefaultValue(double.NaN)]
    public double Height
    {
      get
      {
        return _height;
      }
      set
      {
        if (_height != value)
        {
          if (double.IsNaN(value) || value >= 0.0)
          {
            _height = value;
            SetDirty();
          }
        }
      }
    }

    /// <summary>
    /// The original image.
    /// </summary>
    [C1Description("C1GaugeCustomImage.Image", "The original image.")]
    [DefaultValue(null)]
    public Image Image
    {
      get
      {
        return _sourceImage;
      }
      set
      {
        if (_sourceImage != value)
        {
          // Drops the old processed image before swapping the source, so a copy made from the
          // previous source never outlives it.
          SetImage(value);
          Redraw();
        }
      }
    }

    private void SetImage(Image image)
    {
      ReleaseInnerImage();
      _sourceImage = image;
      // With no image there is nothing to build, so the cache stays clean and InnerImage returns
      // null.
      _dirty = (image != null);
    }

    /// <summary>
    /// Indicates whether the image aspect ratio should be maintained.
    /// </summary>
    [C1Description("C1GaugeCustomImage.KeepAspectRatio", "Indicates whether the image aspect ratio should be maintained.")]
    [DefaultValue(true)]
    public bool KeepAspectRatio
    {
      get
      {
        return _keepAspectRatio;
      }
      set
      {
        if (_keepAspectRatio != value)
        {
          _keepAspectRatio = value;
          SetDirty();
        }
      }
    }

    /// <summary>
    /// Indicates whether the predefined size of the image should not changed.
    /// </summary>
    [C1Description("C1GaugeCustomImage.KeepSize", "Indicates whether the predefined size of the image should not changed.")]
    [DefaultValue(false)]
    public bool KeepSize
    {
      get
      {
        return _keepSize;
      }
      set
      {
        if (_keepSize != value)
        {
          _keepSize = value;
          SetDirty();
        }
      }
    }

    /// <summary>
    /// Specifies the direction of an image's rotation and the axis used to flip the image.
    /// </summary>
    [C1Description("C1GaugeCustomImage.RotateFlipType", "Specifies the direction of an image's rotation and the axis used to flip the image.")]
    [DefaultValue(C1GaugeRotateFlipType.RotateNoneFlipNone)]
    public C1GaugeRotateFlipType RotateFlipType
    {
      get
      {
        return _rotateFlipType;
      }
      set
      {
        if (_rotateFlipType != value)
        {
          _rotateFlipType = value;
          SetDirty();
        }
      }
    }
    
    /// <summary>
    /// Allows to modify the image hue by the specified amount (between -180 and 180).
    /// </summary>
    [C1Description("C1GaugeCustomImage.Hue", "Allows to modify the image hue by the specified amount (between -180 and 180).")]
    [DefaultValue(0.0)]
    public double Hue
    {
      get
      {
        return _hue;
      }
      set
      {
        // NaN is ignored. Other values wrap into (-180, 180]: 270 becomes -90, and -540 becomes
        // -180 and then 180. The % operator keeps the sign of the dividend, which is why both
        // branches are needed.
        if (!double.IsNaN(value))
        {
          value %= 360.0;
          if (value > 180.0)
          {
            value -= 360.0;
          }
          else if (value <= -180.0)
          {
            value += 360.0;
          }
          if (_hue != value)
          {
            _hue = value;
            SetDirty();
          }
        }
      }
    }

    /// <summary>
    /// Allows to modify the image saturation by the specified amount (between -100 and 100).
    /// </summary>
    [C1Description("C1GaugeCustomImage.Saturation", "Allows to modify the image saturation by the specified amount (between -100 and 100).")]
    [DefaultValue(0.0)]
    public double Saturation
    {
      get
      {
        return _saturation;
      }
      set
      {
        // NaN gets past both clamps because comparisons with NaN are false, so it is rejected in
        // the final condition instead.
        if (value < -100.0)
        {
          value = -100.0;
        }
        if (value > 100.0)
        {
          value = 100.0;
        }
        if (_saturation != value && !double.IsNaN(value))
        {
          _saturation = value;
          SetDirty();
        }
      }
    }

    /// <summary>
    /// Allows to modify the image lightness by the specified amount (between -100 and 100).
    /// </summary>
    [C1Description("C1GaugeCustomImage.Lightness", "Allows to modify the image lightness by the specified amount (between -100 and 100).")]
    [DefaultValue(0.0)]
    public double Lightness
    {
      get
      {
        return _lightness;
      }
      set
      {
        if (value < -100.0)
        {
          value = -100.0;
        }
        if (value > 100.0)
        {
          value = 100.0;
        }
        if (_lightness != value && !double.IsNaN(value))
        {
          _lightness = value;
          SetDirty();
        }
      }
    }

    /// <summary>
    /// Specifies the opacity of the image between 0.0 (completely invisible) and 1.0 (opaque).
    /// </summary>
    [C1Description("C1GaugeCustomImage.Opacity", "Specifies the opacity of the image between 0.0 (completely invisible) and 1.0 (opaque).")]
    [TypeConverter(typeof(OpacityConverter))]
    [DefaultValue(1.0)]
    public double Opacity
    {
      get
      {
        return _opacity;
      }
      set
      {
        // Values outside 0..1, and NaN, are ignored rather than clamped, unlike Saturation and
        // Lightness.
        if (_opacity != value && value >= 0.0 && value <= 1.0)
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
        // The processed image is built lazily on first read after a change, so several settings
        // changed in a row cost one rebuild.
        if (_dirty)
        {
          UpdateInnerImage();
        }
        return _innerImage;
      }
    }

    internal IGaugeElementOwner OwnerInner
    {
      get
      {
        return _owner;
      }
    }

    private void Redraw()
    {
      if (_owner != null)
      {
        _owner.Redraw(true);
      }
    }

    /// <summary>
    /// Only marks dirty when an owner and a source image exist. With no source, SetImage sets the
    /// dirty flag later anyway.
    /// </summary>
    private void SetDirty()
    {
      if ((_owner != null) && (_sourceImage != null))
      {
        _dirty = true;
        _owner.Redraw(true);
      }
    }

    /// <summary>
    /// k scales logical units to output units: Width 2 with k 50 gives w 100. A NaN side uses the
    /// processed image's pixel size, which already includes any 90-degree rotation. It returns
    /// false with zero sizes when there is no image.
    /// </summary>
    internal bool GetImageSize(double k, out double w, out double h)
    {
      Image im = InnerImage;
      if (im == null)
      {
        w = h = 0;
        return false;
      }
      w = (double.IsNaN(Width)) ? im.Width : Width * k;
      h = (double.IsNaN(Height)) ? im.Height : Height * k;
      return true;
    }

    private void ReleaseInnerImage()
    {
      if (_innerImage != null)
      {
        // An image that is not duplicated is the caller's source, so it is only unlinked here,
        // never disposed.
        if (_duplicated)
        {
          _innerImage.Dispose();
          _duplicated = false;
        }
        _innerImage = null;
      }
      _dirty = false;
    }

    private void UpdateInnerImage()
    {
      ReleaseInnerImage();
      // Starts with the source itself; this alias is kept only for a non-Bitmap with no
      // rotate/flip.
      _innerImage = _sourceImage;
      System.Drawing.RotateFlipType rft = System.Drawing.RotateFlipType.RotateNoneFlipNone;
      // Maps the gauge enum to a System.Drawing value. Combined cases are reduced: Rotate180FlipXY
      // cancels to RotateNoneFlipNone, and RotateNoneFlipXY becomes Rotate180FlipNone.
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
      // Images that are not bitmaps, such as metafiles, get only rotate/flip on a clone; hue,
      // saturation, lightness and opacity are not applied to them. Exceptions from RotateFlip are
      // swallowed, so such an image may be drawn without the transform.
      if (!(_sourceImage is Bitmap))
      {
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
        return;
      }
      Bitmap bitmap = (Bitmap)_sourceImage;
      double hue = Hue;
      double sat = Saturation;
      double lig = Lightness;
      bool hsl = hue == 0.0 && sat == 0.0 && lig == 0.0;
      double op = Opacity;

      // With no color or opacity change, a premultiplied clone is enough. Bitmaps are always
      // copied, even with no transform, so _duplicated is always true on this path.
      if (hsl && op == 1.0)
      {
        _innerImage = bitmap.Clone(new Rectangle(0, 0, _sourceImage.Width, _sourceImage.Height), PixelFormat.Format32bppPArgb);
        if (rft != System.Drawing.RotateFlipType.RotateNoneFlipNone)
        {
          _innerImage.RotateFlip(rft);
        }
      }
      else
      {
        // Pixel edits use non-premultiplied ARGB, so each color channel is the real color and can
        // be changed apart from alpha. The result is then converted to premultiplied ARGB and the
        // working copy is disposed.
        Bitmap newBitmap = bitmap.Clone(new Rectangle(0, 0, _sourceImage.Width, _sourceImage.Height), PixelFormat.Format32bppArgb);
        if (rft != System.Drawing.RotateFlipType.RotateNoneFlipNone)
        {
          newBitmap.RotateFlip(rft);
        }
        if (hsl)
        {
          UpdateAlpha(newBitmap, (float)op);
        }
        else
        {
          UpdateHSL(newBitmap, (float)hue, (float)(sat * 0.01), (float)(lig * 0.01), (float)op);
        }
        _innerImage = newBitmap.Clone(new Rectangle(0, 0, newBitmap.Width, newBitmap.Height), PixelFormat.Format32bppPArgb);
        newBitmap.Dispose();
      }
      _duplicated = true;
    }

    /// <summary>
    /// Scales only the alpha byte of each pixel and rounds it: alpha 200 at opacity 0.5 gives
    /// 100.5, which truncates to 100. It needs a 32-bit ARGB bitmap, where each pixel is four bytes
    /// stored blue, green, red, alpha, so alpha is at offset 3.
    /// </summary>
    private static void UpdateAlpha(Bitmap bitmap, float opacity)
    {
      int w = bitmap.Width;
      int h = bitmap.Height;

      BitmapData data = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadWrite, bitmap.PixelFormat);
      int stride = data.Stride;
      IntPtr p = data.Scan0;
      int byteLength = stride * h;
      // Rows are addressed by stride rather than width times four, so any row padding is copied
      // back unchanged.
      byte[] pixels = new byte[byteLength];

      Marshal.Copy(p, pixels, 0, byteLength);
      int i;
      for (int y = 0; y < h; y++)
      {
        for (int x = 0; x < w; x++)
        {
          i = y * stride + (x << 2) + 3;
          pixels[i] = (byte)(opacity * pixels[i] + 0.5f);
        }
      }
      Marshal.Copy(pixels, 0, p, byteLength);
      bitmap.UnlockBits(data);
    }

    /// <summary>
    /// For each pixel this converts RGB to HSL, shifts hue, scales saturation and lightness,
    /// converts back, and multiplies alpha by opacity. Each int read from the locked 32-bit ARGB
    /// data holds alpha, red, green and blue from the high byte down.
    /// </summary>
    private static void UpdateHSL(Bitmap bitmap, float hue, float saturation, float lightness, float opacity)
    {
      int w = bitmap.Width;
      int h = bitmap.Height;
      BitmapData data = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadWrite, bitmap.PixelFormat);
      IntPtr p = data.Scan0;
      int length = w * h;
      int[] pixels = new int[length];
      Marshal.Copy(p, pixels, 0, length);
      int pixel;
      float h_, s, l, tmp, tmp1, tmp2, tmp3, z;
      int min, max, src, r, g, b, p0;
      int ab;
      for (int i = 0; i < length; i++)
      {
        src = pixels[i];
        r = (src >>> 16) & 0xFF;
        g = (src >>> 8) & 0xFF;
        b = src & 0xFF;
        // The unsigned shift leaves the alpha in 0..255 with no sign extension.
        src >>>= 24;
        min = r;
        if (g < min)
        {
          min = g;
        }
        if (b < min)
        {
          min = b;
        }
        max = r;
        ab = 0;
        // Hue part if red is the maximum. When green is less than blue the part is negative, and
        // ab 360 lifts the hue into 0..360; magenta-like red gives 300 rather than -60.
        p0 = g - b;
        if (p0 < 0)
        {
          ab = 360;
        }
        if (g > max)
        {
          max = g;
          ab = 120;
          p0 = b - r;
        }
        if (b > max)
        {
          max = b;
          ab = 240;
          p0 = r - g;
        }
        int diff = max - min;
        int add = max + min;
        h_ = 0;
        tmp1 = n1d510 * add;
        // A spread of at most one level counts as gray: saturation is 0 and hue stays 0. This also
        // keeps the division away from zero.
        if (diff <= 1)
        {
          s = 0;
        }
        else
        {
          // Pure red (255,0,0) traces as follows: p0 0, diff 255, add 255, so the hue is 0, tmp1
          // is 0.5 and s = 255/255 = 1.
          h_ = 60f * p0 / diff + ab;
          s = diff;
          if (tmp1 <= .5f)
          {
            s /= add;
          }
          else
          {
            s /= (510 - add);
          }
        }
        h_ += hue;
        if (h_ < 0f)
        {
          h_ += 360f;
        }
        else if (h_ >= 360f)
        {
          h_ -= 360f;
        }
        // A positive amount moves saturation toward 1 by that fraction, and a negative one scales
        // it toward 0. For example, s 0.4 with +0.5 becomes 0.4 + 0.6*0.5 = 0.7, and with -0.5
        // becomes 0.2. Lightness below follows the same rule.
        if (saturation > 0)
        {
          s += (1 - s) * saturation;
        }
        else
        {
          s += s * saturation;
        }
        if (s < 0)
        {
          s = 0;
        }
        else if (s > 1)
        {
          s = 1;
        }

        if (lightness > 0)
        {
          tmp1 += (1 - tmp1) * lightness;
        }
        else
        {
          tmp1 += tmp1 * lightness;
        }
        if (tmp1 < 0)
        {
          tmp1 = 0;
        }
        else if (tmp1 > 1)
        {
          tmp1 = 1;
        }
        // This is the standard HSL-to-RGB step. tmp2 is the upper bound and tmp = 2L - tmp2 is the
        // lower bound of the channel values, and tmp3 is six times their gap, used for the linear
        // ramps.
        if (tmp1 < .5f)
        {
          tmp2 = (s + 1) * tmp1;
        }
        else
        {
          tmp2 = tmp1 + s - tmp1 * s;
        }
        tmp = tmp1 + tmp1 - tmp2;
        tmp3 = (tmp2 - tmp) * 6f;

        h_ *= n1d360;
        // Alpha is scaled and rounded the same way as in UpdateAlpha and moved back to the top
        // byte.
        pixel = (int)((uint)(opacity * src + 0.5f)) << 24;
        // Red samples the hue one third ahead, green at the hue itself and blue one third behind.
        // Each one is wrapped into 0..1 before the same four-part ramp: rising, flat at the top,
        // falling, then flat at the bottom.
        z = h_ + n1d3;
        if (z > 1)
        {
          z--;
        }
        if (z < n1d6)
        {
          l = tmp3 * z + tmp;
        }
        else if (z < .5f)
        {
          l = tmp2;
        }
        else if (z < n2d3)
        {
          l = (n2d3 - z) * tmp3 + tmp;
        }
        else
        {
          l = tmp;
        }
        // The rounding puts each channel back in 0..255, and the shift moves it to its byte
        // position before all four parts are combined with OR.
        r = ((int)(l * 255f + 0.5f)) << 16;
        z = h_;
        if (z < n1d6)
        {
          l = tmp3 * z + tmp;
        }
        else if (z < .5f)
        {
          l = tmp2;
        }
        else if (z < n2d3)
        {
          l = (n2d3 - z) * tmp3 + tmp;
        }
        else
        {
          l = tmp;
        }
        g = ((int)(l * 255f + 0.5f)) << 8;
        z = h_ - n1d3;
        if (z < 0)
        {
          z++;
        }
        if (z < n1d6)
        {
          l = tmp3 * z + tmp;
        }
        else if (z < .5f)
        {
          l = tmp2;
        }
        else if (z < n2d3)
        {
          l = (n2d3 - z) * tmp3 + tmp;
        }
        else
        {
          l = tmp;
        }
        b = ((int)(l * 255f + 0.5f));

        pixels[i] = pixel | r | g | b;
      }
      // The whole buffer is written back before unlocking, and changes show in the bitmap only
      // after that copy.
      Marshal.Copy(pixels, 0, p, length);
      bitmap.UnlockBits(data);
    }
  }
}
