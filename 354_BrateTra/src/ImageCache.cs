using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

/// <summary>
/// Caches recolored images and images loaded from the assembly resources.
/// </summary>
internal class ImageCache : IDisposable
{
  #region ** fields
  private Dictionary<string, Image> _imgsdict;
  private static Dictionary<string, Image> _dataSources = new Dictionary<string, Image>();
  #endregion ** fields

  #region ** initializers
  /// <summary>
  /// Initializes a new instance of the <see cref="ImageCache"/> class.
  /// </summary>
  public ImageCache()
  {
    _imgsdict = new Dictionary<string, Image>();
  }
  #endregion ** initializers

  /// <summary>
  /// Add image with key and color to cache. Return cached image otherwise.
  /// </summary>
  public Image GetTintedImage(Image image, Color color, bool isDispose = false)
  {
    // Transparent and null inputs return null and are not cached.
    if (image == null || (color == Color.Transparent))
      return null;

    var colorstr = Tostring(color, "");
    // The key joins the source image's hash code to the color text, e.g. "4321_Red" or "4321_10;
    // 20; 30"; RemoveCachedImages depends on this "{hash}_" prefix.
    string key = string.Format("{0}_{1}", image.GetHashCode().ToString(), colorstr);
    if (_imgsdict.ContainsKey(key))
    {
      return _imgsdict[key];
    }
    var cachedImg = ImageCache.CreateTintedImage(image, color, isDispose);
    _imgsdict.Add(key, cachedImg);
    return cachedImg;
  }
  /// <summary>
  /// Convert the image by color.
  /// </summary>
  /// <param name="image">Image.</param>
  /// <param name="color">Color.</param>
  /// <returns>Return the converted image.</returns>
  public static Image CreateTintedImage(Image image, Color color, bool isDispose = false)
  {
    if (image == null || (color == Color.Transparent))
      return null;
    var buffer = GetImage(image, image.Width, image.Height, isDispose);
    // Only the RGB part of the color is kept; SetImage takes the alpha from each source pixel.
    int colorValue = color.ToArgb() & 0xFFFFFF;
    return SetImage(buffer, colorValue, image.Size);
  }
  /// <summary>
  /// Get a image by image name in the assembly.
  /// </summary>
  /// <param name="name">Image name.</param>
  /// <returns>Return a Image.</returns>
  public static Image GetResourceImage(string name)
  {
    // The resource cache is static and shared by all instances, and its images are never disposed
    // by ClearCache or Dispose.
    if (_dataSources.ContainsKey(name))
    {
      return _dataSources[name];
    }
    // The stream stays open for the lifetime of the cached image, as GDI+ requires.
    Stream stream = GetResourceStream(name);
    {
      return _dataSources[name] = Image.FromStream(stream);
    }
  }
  /// <summary>
  /// Retrieve the image stream from image name.
  /// </summary>
  /// <param name="name">Image Name.</param>
  /// <returns>An stream with image data.</returns>
  public static Stream GetResourceStream(string name)
  {
    var imageName = GetResourceName(name);
    // Returns null when no resource matches, because GetResourceName then yields an empty name.
    return Assembly.GetExecutingAssembly().GetManifestResourceStream(imageName);
  }
  /// <summary>
  /// Removes and disposes all cached images created from the given image.
  /// </summary>
  /// <param name="image">Source image.</param>
  public void RemoveCachedImages(Image image)
  {
    if (_imgsdict == null)
      return;

    // The match is a substring test on "{hash}_", so another hash that ends with the same digits,
    // e.g. 21 and 4321, also matches.
    ItemNameFilter item = new ItemNameFilter("{0}_", image.GetHashCode().ToString());
    // The keys are copied to an array so that entries can be removed while the loop runs.
    var delKeys = _imgsdict.Keys.Where(item.ContainsItemName).ToArray();
    foreach (var delKey in delKeys)
    {
      // Cached images are owned by this cache and disposed when they are removed.
      _imgsdict[delKey].Dispose();
      _imgsdict.Remove(delKey);
    }
  }
  /// <summary>
  /// Clear all images from cache.
  /// </summary>
  public void ClearCache()
  {
    if (_imgsdict != null)
    {
      foreach (var item in _imgsdict)
      {
        item.Value.Dispose();
      }
      _imgsdict.Clear();
    }
  }

  #region ** helpers

  private static int[] GetImage(Image image, int width, int height, bool isDispose)
  {
    // One int per pixel in 32bpp ARGB, so a 16x16 image takes 256 entries.
    int wh = width * height;
    int[] buffer = new int[wh];
    Bitmap bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
    using (Graphics g = Graphics.FromImage(bitmap))
      // Always stretch to fit the bitmap
      g.DrawImage(image, 0, 0, width, height);
    BitmapData bitmapData = bitmap.LockBits(
        new System.Drawing.Rectangle(0, 0, width, height),
        ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
    // The copy assumes the row stride equals the width times 4, which holds for Format32bppArgb.
    Marshal.Copy(bitmapData.Scan0, buffer, 0, wh);
    bitmap.UnlockBits(bitmapData);

    //Dispose the bitmap.
    bitmap.Dispose();

    // Fully zero pixels stay zero; every other pixel is inverted and shifted left 8 bits, so its
    // alpha comes from the inverted red channel.
    if (!isDispose)
    {
      for (int i = 0; i < wh; i++)
      {
        buffer[i] = (buffer[i] == 0) ? buffer[i] : ~buffer[i] << 8;
      }
    }
    return buffer;
  }

  private static Image SetImage(int[] buffer, int colorValue, Size size)
  {
    int wh = size.Width * size.Height;
    for (int i = 0; i < wh; i++)
    {
      // Keeps each pixel's alpha byte (mask 0xFF000000) and replaces RGB with the tint color.
      buffer[i] = (buffer[i] & -16777216) | colorValue; // 设置颜色数值
    }
    Bitmap bitmap = new Bitmap(size.Width, size.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
    BitmapData bitmapData = bitmap.LockBits(
        new System.Drawing.Rectangle(0, 0, size.Width, size.Height),
        ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
    Marshal.Copy(buffer, 0, bitmapData.Scan0, wh);
    bitmap.UnlockBits(bitmapData);
    return bitmap;
  }

  private static string GetResourceName(string name)
  {
    Assembly asm = Assembly.GetExecutingAssembly();
    // ignore namespace because it may change in User Code project
    name = "." + name;
    string[] names = asm.GetManifestResourceNames();
    string nm;
    for (int i = 0; i < names.Length; i++)
    {
      nm = names[i];
      if (nm.EndsWith(name, StringComparison.OrdinalIgnoreCase))
        return nm;
    }
    return string.Empty;
  }

  private static void SplitImage(Image image, Image[] imgs)
  {
    if (image != null)
    {
      Bitmap img = null;
      var imgsCount = imgs.Length;
      var itemHeight = image.Height;
      // The strip is cut into equal-width pieces; integer division drops any leftover columns, so
      // a 50-wide image split 3 ways gives 16-pixel pieces.
      var itemWidth = image.Width / imgsCount;
      for (int i = 0; i < imgsCount; i++)
      {
        var rt = new Rectangle(0, 0, itemWidth, itemHeight);
        img = new Bitmap(itemWidth, itemHeight, PixelFormat.Format32bppPArgb);
        var graphics = System.Drawing.Graphics.FromImage(img);
        graphics.DrawImage(image, rt, i * itemWidth, 0, itemWidth, itemHeight, GraphicsUnit.Pixel);
        graphics.Dispose();
        imgs[i] = img;
      }
    }
  }

  private static string Tostring(Color color, string defaultValue)
  {
    if (string.IsNullOrEmpty(defaultValue))
      defaultValue = string.Empty;
    if (color.IsEmpty)
      return defaultValue;
    if (color.IsNamedColor)
      return color.Name;
    // Opaque colors leave out alpha, so 255,10,20,30 gives "10; 20; 30".
    if (color.A == 255)
      return string.Format("{0}; {1}; {2}", color.R, color.G, color.B);
    return string.Format("{0}; {1}; {2}; {3}", color.A, color.R, color.G, color.B);
  }
  #endregion helpers

  #region ** inner classes and structures
  private sealed class ItemNameFilter
  {
    string itemName;

    public ItemNameFilter(string format, string toFormatString)
    {
      this.itemName = string.Format(format, toFormatString);
    }

    public bool ContainsItemName(string x)
    {
      return x.Contains(this.itemName);
    }
  }
  #endregion ** inner classes and structures

  #region -- IDisposable
  /// <summary>
  /// The cache holds only managed objects, so nothing is released on the finalizer path.
  /// </summary>
  protected virtual void Dispose(bool disposing)
  {
    if (disposing)
    {
      ClearCache();
      _imgsdict = null;
    }
  }
  public void Dispose()
  {
    Dispose(true);
    GC.SuppressFinalize(this);
  }
  #endregion
}
