/*
 * Makes single-color tinted copies of images. Each pixel keeps its alpha, or gets an alpha derived
 * from its color, and its RGB is replaced by the tint. GetTintedImage caches results per image and
 * color and owns them: ClearCache, RemoveEntriesFor and Dispose dispose them. TintImage does the
 * work in two steps, GetPixels to read and optionally rework alpha and CreateTintedBitmap to write
 * the tint. Images loaded from the assembly's manifest resources are kept in a static dictionary
 * shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

internal class ImageTintCache : IDisposable
{
    // Images loaded from the manifest resources, shared by all instances.
    private static Dictionary<string, Image> _resourceImages = new Dictionary<string, Image>();

    private Dictionary<string, Image> _cache;

    public ImageTintCache()
    {
        _cache = new Dictionary<string, Image>();
    }

    // Returns a tinted copy of the image, cached by image and color.
    public Image GetTintedImage(Image image, Color color, bool useAlpha = false)
    {
        // A null image or a Transparent tint gives null, and nothing is cached.
        if (image == null || color == Color.Transparent)
        {
            return null;
        }
        string colorKey = GetColorKey(color, "");
        // Key is the image hash code plus the color key, e.g. "12345_Red" or "12345_10; 20; 30".
        // RemoveEntriesFor matches on the "hash_" prefix.
        string key = string.Format("{0}_{1}", image.GetHashCode().ToString(), colorKey);
        if (_cache.ContainsKey(key))
        {
            return _cache[key];
        }
        Image tinted = TintImage(image, color, useAlpha);
        _cache.Add(key, tinted);
        return tinted;
    }

    public static Image TintImage(Image image, Color color, bool useAlpha = false)
    {
        if (image == null || color == Color.Transparent)
        {
            return null;
        }
        int[] pixels = GetPixels(image, image.Width, image.Height, useAlpha);
        // Only the tint's RGB is kept and its alpha is dropped: 0x80FF0000 becomes 0xFF0000.
        int rgb = color.ToArgb() & 0x00FFFFFF;
        return CreateTintedBitmap(pixels, rgb, image.Size);
    }

    public static Image LoadResourceImage(string name)
    {
        if (_resourceImages.ContainsKey(name))
        {
            return _resourceImages[name];
        }
        Image image;
        using (Stream stream = GetResourceStream(name))
        {
            // The result is cached for the life of the process and shared. Callers must not
            // dispose it. GetResourceStream returns null for an unknown name, and the copy
            // then throws. The in-memory copy stays open for the life of the image.
            MemoryStream memory = new MemoryStream();
            stream.CopyTo(memory);
            memory.Position = 0;
            _resourceImages[name] = image = Image.FromStream(memory);
        }
        return image;
    }

    public static Stream GetResourceStream(string name)
    {
        string resourceName = FindResourceName(name);
        return Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
    }

    // Disposes and removes all cached tinted copies of the image.
    public void RemoveEntriesFor(Image image)
    {
        if (_cache != null)
        {
            string itemName = string.Format("{0}_", image.GetHashCode().ToString());
            // ToArray takes a snapshot of the keys, so entries can be removed while looping.
            foreach (string key in _cache.Keys.Where(x => x.StartsWith(itemName, StringComparison.Ordinal)).ToArray())
            {
                _cache[key].Dispose();
                _cache.Remove(key);
            }
        }
    }

    public void ClearCache()
    {
        if (_cache != null)
        {
            foreach (KeyValuePair<string, Image> entry in _cache)
            {
                entry.Value.Dispose();
            }
            _cache.Clear();
        }
    }

    private static int[] GetPixels(Image image, int width, int height, bool useAlpha)
    {
        int count = width * height;
        int[] pixels = new int[count];
        // Redrawing into a 32bpp ARGB bitmap gives uniform ARGB ints whatever the source format.
        // At 32bpp the stride is width*4, so one copy covers every row.
        Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
        BitmapData data;
        using (Graphics g = Graphics.FromImage(bitmap))
        {
            g.DrawImage(image, 0, 0, width, height);
        }
        data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
        Marshal.Copy(data.Scan0, pixels, 0, count);
        bitmap.UnlockBits(data);
        bitmap.Dispose();
        if (!useAlpha)
        {
            // derive the alpha from the inverted color so that dark pixels stay opaque
            for (int i = 0; i < count; i++)
            {
                // Inverting and shifting left by 8 makes alpha 255 minus red and drops the source
                // alpha. Opaque black 0xFF000000 becomes 0xFFFFFF00, fully opaque; opaque white
                // becomes 0, fully transparent.
                pixels[i] = pixels[i] == 0 ? pixels[i] : ~pixels[i] << 8;
            }
        }
        return pixels;
    }

    private static Image CreateTintedBitmap(int[] pixels, int rgb, Size size)
    {
        int count = size.Width * size.Height;
        BitmapData data;
        for (int i = 0; i < count; i++)
        {
            // Keeps the alpha byte and replaces the RGB: 0xFFFFFF00 with tint 0x336699 becomes
            // 0xFF336699.
            pixels[i] = pixels[i] & unchecked((int)0xFF000000) | rgb;
        }
        Bitmap bitmap = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
        data = bitmap.LockBits(new Rectangle(0, 0, size.Width, size.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
        Marshal.Copy(pixels, 0, data.Scan0, count);
        bitmap.UnlockBits(data);
        return bitmap;
    }

    // Finds the full manifest resource name that ends with the given file name.
    private static string FindResourceName(string name)
    {
        Assembly assembly = Assembly.GetExecutingAssembly();
        // The leading dot makes the name match a whole segment: "open.png" matches
        // "X.Images.open.png" but not "X.Images.reopen.png". The first match in manifest order
        // wins.
        name = "." + name;
        string[] names = assembly.GetManifestResourceNames();
        string resourceName = string.Empty;
        for (int i = 0; i < names.Length; i++)
        {
            resourceName = names[i];
            if (resourceName.EndsWith(name, StringComparison.OrdinalIgnoreCase))
            {
                return resourceName;
            }
        }
        return string.Empty;
    }

    // Splits a horizontal image strip into equally wide frames.
    private static void SplitImageStrip(Image strip, Image[] frames)
    {
        if (strip != null)
        {
            Bitmap frame = null;
            int count = frames.Length;
            int height = strip.Height;
            // Integer division, so a 100-pixel strip split into 3 frames gives 33-pixel frames and
            // leaves the last column unused. A null strip leaves frames untouched.
            int width = strip.Width / count;
            for (int i = 0; i < count; i++)
            {
                frame = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
                Graphics g = Graphics.FromImage(frame);
                g.DrawImage(strip, new Rectangle(0, 0, width, height), i * width, 0, width, height, GraphicsUnit.Pixel, null, null, IntPtr.Zero);
                g.Dispose();
                frames[i] = frame;
            }
        }
    }

    private static string GetColorKey(Color color, string defaultKey)
    {
        if (string.IsNullOrEmpty(defaultKey))
        {
            defaultKey = string.Empty;
        }
        // Empty yields the default key, named colors yield their name, and others yield their
        // components. Color.Red therefore keys as "Red", but the same RGB built from values keys
        // as "255; 0; 0".
        if (color.IsEmpty)
        {
            return defaultKey;
        }
        if (color.IsNamedColor)
        {
            return color.Name;
        }
        if (color.A == 255)
        {
            return string.Format("{0}; {1}; {2}", color.R, color.G, color.B);
        }
        return string.Format("{0}; {1}; {2}; {3}", color.A, color.R, color.G, color.B);
    }

    protected virtual void Dispose(bool disposing)
    {
        // After disposal _cache is null; ClearCache and RemoveEntriesFor check for that.
        if (disposing)
        {
            ClearCache();
            _cache = null;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
