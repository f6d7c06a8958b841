/*
 * Caches decoded PDF images as GcBitmap objects keyed by an image key plus an unmasked color, so
 * repeated draws decode each image once. GetImage looks up the key, decodes through
 * ContentStreamRenderer.DecodeImage on a miss, and stores failed decodes as null entries. With a
 * positive memory limit it keeps a running byte total at 4 bytes per pixel and evicts the
 * least-requested bitmaps before adding a new one. Dispose releases cached bitmaps and empties the
 * cache.
 */
using GrapeCity.Documents.Imaging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GrapeCity.Documents.Pdf.Renderer;

namespace GrapeCity.Documents.Pdf
{
  internal class RenderingCache : IDisposable
  {
    /// <summary>
    /// ImageKey is compared by reference, not with Equals, so two distinct but equal key objects
    /// make separate entries; a null ImageKey hashes to 0 whatever the color.
    /// </summary>
    private class Key : IEquatable<Key>
    {
      public readonly object ImageKey;
      public readonly Color UnmaskedColor;

      public Key(object imageKey, Color unmaskedColor)
      {
        ImageKey = imageKey;
        UnmaskedColor = unmaskedColor;
      }

      public override int GetHashCode()
      {
        if(ImageKey !=null)
          return ImageKey.GetHashCode() ^ UnmaskedColor.ToArgb();
        return 0;
      }

      public override bool Equals(object obj)
      {
        Key other = obj as Key;
        return other != null && ImageKey == other.ImageKey && UnmaskedColor == other.UnmaskedColor;
      }

      public bool Equals(Key other)
      {
        return ImageKey == other.ImageKey && UnmaskedColor == other.UnmaskedColor;
      }
    }
    /// <summary>
    /// The bitmap is disposed only when the decoder reported that the cache owns it
    /// (DisposeAfterUsage).
    /// </summary>
    private class BitmapInfo : IDisposable
    {
      public GcBitmap Bitmap;
      /// <summary>
      /// Eviction removes entries with the lowest count first.
      /// </summary>
      public int RequestCount;
      public int ImageSize;
      public readonly bool DisposeAfterUsage;

      public BitmapInfo(GcBitmap bitmap, bool disposeAfterUsage)
      {
        Bitmap = bitmap;
        ImageSize = Bitmap.PixelWidth * Bitmap.PixelHeight * 4;
        DisposeAfterUsage = disposeAfterUsage;
      }

      ~BitmapInfo()
      {
        Dispose(false);
      }

      protected void Dispose(bool disposing)
      {
        if (Bitmap != null && DisposeAfterUsage)
        {
          Bitmap.Dispose();
          Bitmap = null;
          Bitmap = null;
        }
      }

      public void Dispose()
      {
        Dispose(true);
        GC.SuppressFinalize(this);
      }
    }

    /// <summary>
    /// Megabytes; 0 turns off size accounting and eviction.
    /// </summary>
    private readonly int _memoryLimit;
    private int _usedMemory;
    private readonly Dictionary<Key, BitmapInfo> _images = new Dictionary<Key, BitmapInfo>();

    public RenderingCache(int memoryLimit = 200)
    {
      // Clamping keeps limit*1024*1024 within an int: 2047 gives 2,146,435,072 bytes, while 2048
      // would overflow.
      _memoryLimit = Math.Max(0, Math.Min(2047, memoryLimit));
    }

    internal GcBitmap GetImage(IPdfImageEx pdfImage, object imageKey, Color unmaskedColor)
    {
      Key key = new Key(imageKey, unmaskedColor);
      BitmapInfo bitmapInfo;
      if (!_images.TryGetValue(key, out bitmapInfo))
      {
        bool disposeAfterUsage;
        GcBitmap bitmap = ContentStreamRenderer.DecodeImage(pdfImage, unmaskedColor, out disposeAfterUsage);
        if (bitmap == null)
        {
          _images.Add(key, null); // null image cached to avoid repeated decoding attempts
          return null;
        }
        if (_memoryLimit>0)
        {
          int bytesLimit = _memoryLimit*1024*1024;
          int imageBytes = 4*bitmap.PixelWidth*bitmap.PixelHeight;
          // With the default 200, bytesLimit is 209,715,200 and a 1000x1000 image needs 4,000,000
          // bytes. An image at or above the whole limit empties the cache and is then stored
          // alone, leaving the total above the limit.
          if (imageBytes >= bytesLimit)
          {
            // cannot store that much, drop all other images
            foreach (KeyValuePair<Key, BitmapInfo> pair in _images.Where(i_ => i_.Value != null).ToList())
            {
              _images.Remove(pair.Key);
              pair.Value.Dispose();
            }
            _usedMemory = 0;
          }
          else
          {
            // Each pass takes the least-requested group sorted by size and picks the smallest
            // image at least as big as the overflow, else the largest; e.g. overflow 3 MB with
            // sizes 1, 2, 4 MB removes only the 4 MB one. Smaller ones below it go next until the
            // new image fits.
            while (_usedMemory + imageBytes > bytesLimit)
            {
              int targetSize = _usedMemory + imageBytes - bytesLimit; // size to remove
              var validImages = _images.Where(i_ => i_.Value != null);
              int minRequestCount = validImages.Min(i_ => i_.Value.RequestCount);
              List<KeyValuePair<Key, BitmapInfo>> images =
                validImages.Where(i_ => i_.Value.RequestCount == minRequestCount)
                  .OrderBy(i_ => i_.Value.ImageSize).ToList();
              int idx = 0;
              while (idx<images.Count && images[idx].Value.ImageSize < targetSize)
                idx++;
              if(idx>=images.Count) // couldn't find an image big enough, kill the biggest instead
                idx = images.Count - 1;
              do
              {
                KeyValuePair<Key, BitmapInfo> pair = images[idx];
                _images.Remove(pair.Key);
                _usedMemory -= pair.Value.ImageSize;
                pair.Value.Dispose();
                idx--;
              } while (idx>=0 && _usedMemory + imageBytes > bytesLimit);
            }
          }

          _usedMemory += imageBytes;
        }

        bitmapInfo = new BitmapInfo(bitmap, disposeAfterUsage);
        _images.Add(key, bitmapInfo);
      } else if (bitmapInfo == null)
      {
        return null; // null image cached
      }
      // Also counts the first request, the one that decoded the image.
      bitmapInfo.RequestCount++;
      return bitmapInfo.Bitmap;
    }

    /// <summary>
    /// Null entries are skipped, and bitmaps the cache does not own are dropped without disposal.
    /// </summary>
    public void Dispose()
    {
      foreach (BitmapInfo bitmap in _images.Values)
      {
        if(bitmap!=null)
          bitmap.Dispose();
      }
      _images.Clear();
    }

    public int MemoryLimit
    {
      get { return _memoryLimit; }
    }
  }
}
