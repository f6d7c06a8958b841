/*
 * Recolors images by keeping each pixel's alpha and replacing its RGB with one tint color, and
 * caches the results. GetPixelData renders the source into 32-bit ARGB ints, optionally turning
 * brightness into alpha, and GetColoredImageFromArray writes the tint into those ints and builds a
 * new Bitmap. Tinted images are cached per instance and disposed by RemoveTintedImages, ClearCache
 * or Dispose. Resource images live in a separate static cache that is shared by all instances and
 * that those methods do not touch.
 */
#nullable enable

using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

// Tools for image processing and caching
internal class TintedImageCache : System.IDisposable
{
    /// <summary>
    /// Keys are "&lt;source hash code&gt;_&lt;color key&gt;"; RemoveTintedImages matches on the
    /// "&lt;hash&gt;_" prefix, so the two formats must change together.
    /// </summary>
    private Dictionary<string, Image> _images;
    private static Dictionary<string, Image> _imagesStatic = new Dictionary<string, Image>();

    public TintedImageCache()
    {
        _images = new Dictionary<string, Image>();
    }

    #region painting

    public Image? GetTintedImage(Image? img, Color col, bool keepSaturation = false)
    {
        if (img == null || col == Color.Transparent) return null;
        var colorKey = GetColorKey(col, "");
        var key = string.Format("{0}_{1}", img.GetHashCode().ToString(), colorKey);
        if (this._images.ContainsKey(key))
        {
            return this._images[key];
        }

        // On a miss the new image is stored and returned; the cache owns it and disposes it later,
        // so callers must not dispose it.
        var image = CreateTintedImage(img, col, keepSaturation);

        this._images.Add(key, image!);
        return image;
    }

    public static Image? CreateTintedImage(Image? sourceImg, Color color, bool keepSaturation = false)
    {
        if (sourceImg == null || color == Color.Transparent) return null;
        var w = sourceImg.Width;
        var h = sourceImg.Height;
        var pixelData = GetPixelData(sourceImg, w, h, keepSaturation);

        // Only the RGB bits of the tint are used and the output alpha comes from the source, so
        // Color.FromArgb(128, 255, 0, 0) tints like opaque red.
        int colorRGB = color.ToArgb() & 0xFFFFFF;

        return GetColoredImageFromArray(pixelData, colorRGB, sourceImg.Size);
    }

    public static Image? GetResourceImage(string imageName)
    {
        if (_imagesStatic.ContainsKey(imageName))
        {
            return _imagesStatic[imageName];
        }
        Image image;
        // Copying into a new Bitmap lets both the stream and the loaded image be disposed here,
        // since an Image from FromStream depends on its stream.
        using (var stream = OpenResourceStream(imageName))
        using (var loaded = Image.FromStream(stream))
        {
            _imagesStatic[imageName] = image = new Bitmap(loaded);
        }
        return image;
    }

    public static Stream OpenResourceStream(string imageName)
    {
        var resourceName = ManifestResourceName(imageName);
        return System.Reflection.Assembly.GetExecutingAssembly().
            GetManifestResourceStream(resourceName)!;
    }

    public void RemoveTintedImages(Image img)
    {
        if (this._images != null)
        {
            var predicate = new KeyPrefixFilter();
            predicate.itemName = string.Format("{0}_", img.GetHashCode().ToString());
            // ToArray takes a snapshot of the matching keys, so the loop removes entries without
            // enumerating the dictionary at the same time.
            foreach (var key in this._images.Keys.Where(predicate.ContainsPrefix).ToArray())
            {
                this._images[key].Dispose();
                this._images.Remove(key);
            }
        }
    }

    public void ClearCache()
    {
        if (this._images != null)
        {
            foreach (var kvp in this._images)
            {
                kvp.Value.Dispose();
            }
            this._images.Clear();
        }
    }

    private static int[] GetPixelData(Image image, int width, int height, bool keepSaturation)
    {
        var numPixels = width * height;
        int[] pixelData = new int[numPixels];
        // Drawing into a 32bpp ARGB bitmap scales the source to width by height and converts any
        // pixel format to the 0xAARRGGBB ints copied below.
        var tempBitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
        using (Graphics gfx = Graphics.FromImage(tempBitmap))
        {
            gfx.DrawImage(image, 0, 0, width, height);
        }
        var bData = tempBitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
        Marshal.Copy(bData.Scan0, pixelData, 0, numPixels);
        tempBitmap.UnlockBits(bData);
        tempBitmap.Dispose();

        if (!keepSaturation)
        {
            for (int i = 0; i < numPixels; ++i)
            {
                // Turns the pixel into an alpha mask whose top byte is 255 minus red: opaque black
                // 0xFF000000 becomes 0xFFFFFF00 (opaque) and opaque white becomes 0 (transparent);
                // a pixel equal to 0 is left as it is.
                pixelData[i] = pixelData[i] == 0 ? pixelData[i] : ~pixelData[i] << 8;
            }
        }
        return pixelData;
    }

    private static Image GetColoredImageFromArray(int[] pixelData, int colorRGB, Size imageSize)
    {
        // Set pixels:
        var numPixels = imageSize.Width * imageSize.Height;
        for (int i = 0; i < numPixels; i++)
        {
            // Keeps the alpha byte and puts the tint in the low 24 bits, e.g. 0x80123456 with tint
            // 0xFF0000 becomes 0x80FF0000.
            pixelData[i] = (pixelData[i] & unchecked((int)0xFF000000)) | colorRGB;
        }

        Bitmap bmp = new Bitmap(imageSize.Width, imageSize.Height, PixelFormat.Format32bppArgb);
        var bData2 = bmp.LockBits(new Rectangle(0, 0, imageSize.Width, imageSize.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
        Marshal.Copy(pixelData, 0, bData2.Scan0, numPixels);
        bmp.UnlockBits(bData2);

        return bmp;
    }

    private static string ManifestResourceName(string imageName)
    {
        var asm = System.Reflection.Assembly.GetExecutingAssembly();
        imageName = "." + imageName;
        string[] resourceNames = asm.GetManifestResourceNames();
        string fullName = string.Empty;
        for (int i = 0; i < resourceNames.Length; i++)
        {
            fullName = resourceNames[i];
            // The leading dot means only a whole trailing segment matches, so "arrow.png" matches
            // "Res.arrow.png" but not "Res.bigarrow.png"; the first match is returned and case is
            // ignored.
            if (fullName.EndsWith(imageName, System.StringComparison.OrdinalIgnoreCase))
            {
                return fullName;
            }
        }
        return string.Empty;
    }

    // New hashcode from current color
    private static string GetColorKey(Color col, string? kol)
    {
        if (string.IsNullOrEmpty(kol))
            kol = string.Empty;

        if (col.IsEmpty) return kol!;

        // Named colors use their name, e.g. "Red"; other colors use their channels, with alpha
        // only when it is not 255: FromArgb(255, 10, 20, 30) gives "10; 20; 30" and FromArgb(128,
        // 10, 20, 30) gives "128; 10; 20; 30".
        if (col.IsNamedColor) return col.Name;

        if (col.A == 255) return string.Format("{0}; {1}; {2}", col.R, col.G, col.B);
        else return string.Format("{0}; {1}; {2}; {3}", col.A, col.R, col.G, col.B);
    }

    #endregion

    #region IDisposable
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            // A second Dispose finds _images null, and ClearCache and RemoveTintedImages both skip
            // a null dictionary.
            this.ClearCache();
            _images = null!;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }
    #endregion

    private sealed class KeyPrefixFilter
    {
        public string? itemName;

        public KeyPrefixFilter() { }

        internal bool ContainsPrefix(string x)
        {
            return x.StartsWith(itemName!, System.StringComparison.Ordinal);
        }
    }
}
