/*
 * Stores a one-bit-per-pixel image as rows of bytes. Each row is padded to a whole byte, and the
 * buffer is either allocated here, a pinned caller array, or a caller pointer. The choice of bit
 * order within a byte is fixed at construction and held as a pair of lookup tables. Every
 * per-pixel read and write indexes those tables with x & 7 and the byte at x >> 3. Callers can
 * fetch a row pointer once with GetScanLine and pass it to Get/Set. This avoids repeating the row
 * multiply, and the static LBF/HBF variants use a fixed order instead of the instance's.
 */
using System;
using GrapeCity.Documents.Imaging;
using System.Runtime.InteropServices;
using GrapeCity.Documents.Drawing;
using System.Threading;
using System.ComponentModel;
using System.Drawing; // only for Rectangle
using System.Runtime.CompilerServices;

namespace GrapeCity.Documents.Imaging
{
  internal partial class BilevelBitmap : IImage, IDisposable
  {
    /// <summary>
    /// Shared by all instances and advanced with Interlocked.Increment, so each constructor gets a
    /// distinct InnerID even across threads; the first bitmap gets 1.
    /// </summary>
    private static int _idCounter = 0;

    /// <summary>
    /// Points to ScanLineLength * PixelHeight bytes. Null is what IsDisposed and IImage.Disposed
    /// report as disposed.
    /// </summary>
    private unsafe byte* _dataPtr;

    private GCHandle _dataHandle;
    private byte[] _iccProfileData;
    /// <summary>
    /// Indexed by x &amp; 7; the selected entry is ORed into a pixel's byte to set it. Replaced
    /// only through UpdateBFArrays, together with _uintAnd.
    /// </summary>
    private UInt32[] _uintOr; // one of U.HbfOr, U.LbfOr
    /// <summary>
    /// Indexed by x &amp; 7; the selected entry is ANDed into a pixel's byte to clear it.
    /// </summary>
    private UInt32[] _uintAnd; // one of U.HbfAnd, U.LbfAnd

    private readonly int _pixelWidth;
    private readonly int _pixelHeight;
    private readonly int _scanLineLength;
    private float _dpiX;
    private float _dpiY;
    private readonly int _innerID;
    /// <summary>
    /// Set by both constructors that take external memory, and left false by the one that allocates
    /// with AllocHGlobal, so it separates caller-supplied buffers from allocated ones.
    /// </summary>
    private readonly bool _pinned;
    private bool _lowerBitsFirst;
    private bool _transparencyMask;
    private bool _whiteIsZero;

    // constructors

    public unsafe BilevelBitmap(
      // required
      int pixelWidth, int pixelHeight, 
      // optional
      bool lowerBitsFirst = false, 
      bool transparencyMask = false,
      bool whiteIsZero = false,
      float dpiX = 96, float dpiY = 96)
    {
      if (pixelWidth <= 0 || pixelHeight <= 0) throw new Exception(Localization.Strings.ZeroImageSize);
      // Rounds the width up to whole bytes, e.g. width 10 gives (10 + 7) / 8 = 2 bytes per row and
      // width 8 gives 1; the unused low-order pixels of the last byte are padding.
      _scanLineLength = (pixelWidth + 7) / 8;
      // The product is computed in long so the check itself cannot overflow; passing it guarantees
      // the int byte counts used by allocation, Clear, Clone and InvertColors stay in range.
      if ((long)_scanLineLength * (long)pixelHeight > int.MaxValue) 
        throw new OutOfMemoryException(string.Format(Localization.Strings.TooManyPixels, (long)pixelWidth * (long)pixelHeight, "BilevelBitmap"));
      _pixelWidth = pixelWidth;
      _pixelHeight = pixelHeight;
      // AllocHGlobal does not zero memory, so pixel values are undefined until the caller clears
      // or writes them.
      _dataPtr = (byte*)Marshal.AllocHGlobal(_scanLineLength * pixelHeight).ToPointer();
      // Must run before any pixel access, since every getter and setter reads the tables it
      // installs.
      UpdateBFArrays(lowerBitsFirst);
      _transparencyMask = transparencyMask;
      _whiteIsZero = whiteIsZero;
      _dpiX = dpiX;
      _dpiY = dpiY;
      _innerID = Interlocked.Increment(ref _idCounter);
    }

    public unsafe BilevelBitmap(byte[] pixelData, int pixelWidth, int pixelHeight,
      // optional
      bool lowerBitsFirst = false,
      bool transparencyMask = false,
      bool whiteIsZero = false,
      float dpiX = 96, float dpiY = 96)
    {
      if (pixelData == null) throw new ArgumentNullException("pixelData");
      if (pixelWidth <= 0 || pixelHeight <= 0) throw new Exception(Localization.Strings.ZeroImageSize);
      _scanLineLength = (pixelWidth + 7) / 8;
      if ((long)_scanLineLength * (long)pixelHeight > int.MaxValue)
        throw new OutOfMemoryException(string.Format(Localization.Strings.TooManyPixels, (long)pixelWidth * (long)pixelHeight, "BilevelBitmap"));
      // Safe to compute in int because the check above bounds the product; a shorter array is
      // rejected before it is pinned.
      if (pixelData.Length < pixelHeight * _scanLineLength) 
        throw new ArgumentOutOfRangeException((pixelWidth > pixelHeight) ? "pixelWidth" : "pixelHeight");

      _pixelWidth = pixelWidth;
      _pixelHeight = pixelHeight;
      // Pins the array so the garbage collector cannot move it while _dataPtr points into it; the
      // handle is kept so it can be freed later.
      _dataHandle = GCHandle.Alloc(pixelData, GCHandleType.Pinned);
      _dataPtr = (byte*)_dataHandle.AddrOfPinnedObject().ToPointer();
      _pinned = true;
      UpdateBFArrays(lowerBitsFirst);
      _transparencyMask = transparencyMask;
      _whiteIsZero = whiteIsZero;
      _dpiX = dpiX;
      _dpiY = dpiY;
      _innerID = Interlocked.Increment(ref _idCounter);
    }

    public unsafe BilevelBitmap(IntPtr pixelData, int pixelWidth, int pixelHeight,
      // optional
      bool lowerBitsFirst = false,
      bool transparencyMask = false,
      bool whiteIsZero = false,
      float dpiX = 96, float dpiY = 96)
    {
      if (pixelData == IntPtr.Zero) throw new ArgumentNullException("pixelData");
      if (pixelWidth <= 0 || pixelHeight <= 0) throw new Exception(Localization.Strings.ZeroImageSize);
      _scanLineLength = (pixelWidth + 7) / 8;
      if ((long)_scanLineLength * (long)pixelHeight > int.MaxValue)
        throw new OutOfMemoryException(string.Format(Localization.Strings.TooManyPixels, (long)pixelWidth * (long)pixelHeight, "BilevelBitmap"));

      _pixelWidth = pixelWidth;
      _pixelHeight = pixelHeight;
      // No length check is possible here; the caller must supply at least ScanLineLength *
      // PixelHeight bytes and keep them alive for the bitmap's lifetime.
      _dataPtr = (byte*)pixelData.ToPointer();
      _pinned = true;
      UpdateBFArrays(lowerBitsFirst);
      _transparencyMask = transparencyMask;
      _whiteIsZero = whiteIsZero;
      _dpiX = dpiX;
      _dpiY = dpiY;
      _innerID = Interlocked.Increment(ref _idCounter);
    }

    // Dispose

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    ~BilevelBitmap()
    {
      Dispose(false);
    }

    public unsafe bool IsDisposed
    {
      get { return _dataPtr == null; }
    }

    #region IImage

    unsafe bool IImage.Disposed
    {
      get { return _dataPtr == null; }
    }

    int IImage.Width
    {
      get { return _pixelWidth; }
    }

    int IImage.Height
    {
      get { return _pixelHeight; }
    }

    float IImage.HorizontalResolution
    {
      get { return DpiX; }
    }

    float IImage.VerticalResolution
    {
      get { return DpiY; }
    }

    GcBitmap IImage.ToGcBitmap(out bool disposeAfterUse)
    {
      // The GcBitmap is created here and handed to the caller, so the caller owns it and is told
      // to dispose it.
      disposeAfterUse = true;

      var bmp = new GcBitmap();
      // Passes imageOnly: false, whereas the public ToGcBitmap() passes true.
      ToGcBitmap(bmp, imageOnly: false);
      return bmp;
    }

    void IImage.ToGcBitmap(GcBitmap bmp)
    {
      ToGcBitmap(bmp, imageOnly: false);
    }

    #endregion IImage

    // access

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int InnerID
    {
      get {  return _innerID; }
    }

    public int PixelWidth
    {
      get { return _pixelWidth; }
    }

    public int PixelHeight
    {
      get { return _pixelHeight; }
    }

    public int ScanLineLength
    {
      get { return _scanLineLength; }
    }

    public unsafe bool LowerBitsFirst
    {
      get
      {
        return _lowerBitsFirst;
      }
      set
      {
        // The tables and the stored bytes are changed together, and only when the order actually
        // changes, so setting the same value again leaves the buffer untouched.
        if (_lowerBitsFirst != value)
        {
          UpdateBFArrays(value);
          U.ReverseByteBits(_dataPtr, _pixelHeight * _scanLineLength);
        }
      }
    }

    /// <summary>
    /// The only writer of _lowerBitsFirst, which keeps the flag and the two table fields
    /// consistent.
    /// </summary>
    private void UpdateBFArrays(bool lbf)
    {
      _lowerBitsFirst = lbf;

      if (lbf)
      {
        _uintOr = U.LbfOr;
        _uintAnd = U.LbfAnd;
      }
      else
      {
        _uintOr = U.HbfOr;
        _uintAnd = U.HbfAnd;
      }
    }

    public bool TransparencyMask
    {
      get
      {
        return _transparencyMask;
      }
      set
      {
        _transparencyMask = value;
      }
    }

    public bool WhiteIsZero
    {
      get
      {
        return _whiteIsZero;
      }
      set
      {
        _whiteIsZero = value;
      }
    }

    public byte[] IccProfileData
    {
      get
      {
        return _iccProfileData;
      }
      set
      {
        _iccProfileData = value;
      }
    }

    /// <summary>
    /// No bounds checks: x selects byte x &gt;&gt; 3 and table entry x &amp; 7, e.g. x = 13 gives
    /// byte 1, entry 5, in row y at offset ScanLineLength * y. Coordinates outside the image touch
    /// memory outside the row or buffer.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public unsafe bool this[int x, int y]
    {
      get
      {
        var scan = _dataPtr + _scanLineLength * y;
        return (_uintOr[x & 0x7] & scan[x >> 3]) != 0;
      }
      set
      {
        var scan = _dataPtr + _scanLineLength * y;
        if (value)
        {
          byte* p = &scan[x >> 3];
          *p |= (byte)_uintOr[x & 0x7];
        }
        else
        {
          byte* p = &scan[x >> 3];
          *p &= (byte)_uintAnd[x & 0x7];
        }
      }
    }

    /// <summary>
    /// Returns the start of row y for use with Get/Set, so loops over one row pay for the row
    /// multiply only once.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal unsafe byte* GetScanLine(int y)
    {
      return _dataPtr + _scanLineLength * y;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal unsafe bool Get(byte* scanLine, int x)
    {
      return (_uintOr[x & 0x7] & scanLine[x >> 3]) != 0;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal unsafe void Set(byte* scanLine, int x, bool value)
    {
      if (value)
      {
        Set1(scanLine, x);
      }
      else
      {
        Set0(scanLine, x);
      }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal unsafe void Set1(byte* scanLine, int x)
    {
      byte* p = &scanLine[x >> 3];
      *p |= (byte)_uintOr[x & 0x7];
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal unsafe void Set0(byte* scanLine, int x)
    {
      byte* p = &scanLine[x >> 3];
      *p &= (byte)_uintAnd[x & 0x7];
    }

    internal unsafe void Set(byte* scanLine, int xStart, int xNext, bool value)
    {
      if (value)
      {
        Set1(scanLine, xStart, xNext);
      }
      else
      {
        Set0(scanLine, xStart, xNext);
      }
    }

    /// <summary>
    /// Sets the half-open range [xStart, xNext) one pixel at a time; the table is copied to a local
    /// so the field is not reloaded on every iteration.
    /// </summary>
    internal unsafe void Set1(byte* scanLine, int xStart, int xNext)
    {
      var uintOr = _uintOr;
      for (; xStart < xNext; xStart++)
      {
        byte* p = &scanLine[xStart >> 3];
        *p |= (byte)uintOr[xStart & 0x7];
      }
    }

    internal unsafe void Set0(byte* scanLine, int xStart, int xNext)
    {
      var uintAnd = _uintAnd;
      for (; xStart < xNext; xStart++)
      {
        byte* p = &scanLine[xStart >> 3];
        *p &= (byte)uintAnd[xStart & 0x7];
      }
    }

    /// <summary>
    /// Always uses the LBF tables regardless of this instance's setting, so the caller must know
    /// the buffer's bit order.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal unsafe static bool GetLBF(byte* scanLine, int x)
    {
      return (U.LbfOr[x & 0x7] & scanLine[x >> 3]) != 0;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal unsafe static void SetLBF(byte* scanLine, int x, bool value)
    {
      if (value)
      {
        Set1_LBF(scanLine, x);
      }
      else
      {
        Set0_LBF(scanLine, x);
      }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal unsafe static void Set1_LBF(byte* scanLine, int x)
    {
      byte* p = &scanLine[x >> 3];
      *p |= (byte)U.LbfOr[x & 0x7];
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal unsafe static void Set0_LBF(byte* scanLine, int x)
    {
      byte* p = &scanLine[x >> 3];
      *p &= (byte)U.LbfAnd[x & 0x7];
    }

    /// <summary>
    /// Always uses the HBF tables; it is the counterpart of GetLBF.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal unsafe static bool GetHBF(byte* scanLine, int x)
    {
      return (U.HbfOr[x & 0x7] & scanLine[x >> 3]) != 0;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal unsafe static void SetHBF(byte* scanLine, int x, bool value)
    {
      if (value)
      {
        Set1_HBF(scanLine, x);
      }
      else
      {
        Set0_HBF(scanLine, x);
      }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal unsafe static void Set1_HBF(byte* scanLine, int x)
    {
      byte* p = &scanLine[x >> 3];
      *p |= (byte)U.HbfOr[x & 0x7];
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal unsafe static void Set0_HBF(byte* scanLine, int x)
    {
      byte* p = &scanLine[x >> 3];
      *p &= (byte)U.HbfAnd[x & 0x7];
    }

    public float DpiX
    {
      get { return _dpiX; }
    }

    public float DpiY
    {
      get { return _dpiY; }
    }

    public unsafe IntPtr RawData 
    {
      get { return new IntPtr(_dataPtr); }
    }

    internal unsafe byte* DataPtr
    {
      get { return _dataPtr; }
    }

    // methods

    public GcBitmap ToGcBitmap()
    {
      var res = new GcBitmap();
      ToGcBitmap(res, imageOnly: true);
      return res;
    }

    public void SetDpi(float dpi)
    {
      SetDpi(dpi, dpi);
    }

    public void SetDpi(float dpiX, float dpiY)
    {

      _dpiX = dpiX;
      _dpiY = dpiY;
    }

    /// <summary>
    /// Works on whole bytes, so padding bits at the end of each row are processed too.
    /// </summary>
    public unsafe void InvertColors()
    {
      U.InvertBytes(_dataPtr, _scanLineLength * _pixelHeight);
    }

    public unsafe void Clear(bool value)
    {
      // Fills every byte with 255 or 0, padding bits included, so the result does not depend on
      // bit order.
      U.FillMem(_dataPtr, _scanLineLength * _pixelHeight, (value) ? (byte)255 : (byte)0);
    }

    public unsafe void Clear(bool value, Rectangle rect)
    {
      var rx = rect.X;
      var ry = rect.Y;
      var rw = rect.Width;
      var rh = rect.Height;
      var w = _pixelWidth;
      
      // Clipping shrinks the width by the part left of the image, e.g. X = -3, Width = 10 becomes
      // X = 0, Width = 7; on a 5-pixel-wide image the next check cuts it to 5.
      if (rx < 0)
      {
        rw += rx;
        rx = 0;
      }
      if (ry < 0)
      {
        rh += ry;
        ry = 0;
      }
      if (rx + rw > w) rw = w - rx;
      if (ry + rh > _pixelHeight) rh = _pixelHeight - ry;

      // A rectangle entirely outside the image ends with a non-positive width or height and
      // changes nothing.
      if (rw > 0 && rh > 0)
      {
        var sl = _scanLineLength;
        var dataPtr = _dataPtr + ry * sl;
        // After clipping, rw == w can only happen with rx == 0, so whole rows are covered and can
        // be filled bytewise, padding included.
        if (rw == w)
        {
          U.FillMem(dataPtr, rh * sl, (value) ? (byte)255 : (byte)0);
        }
        else
        {
          // Turns the width into an exclusive end column, e.g. rx = 2, rw = 3 gives pixels 2, 3
          // and 4.
          rw += rx;
          // The bit order is tested once outside the loops, and each branch uses its fixed tables
          // directly instead of the instance fields.
          if (_lowerBitsFirst)
          {
            if (value)
            {
              for (int j = 0; j < rh; j++)
              {
                for (int i = rx; i < rw; i++)
                {
                  byte* p = &dataPtr[i >> 3];
                  *p |= (byte)U.LbfOr[i & 0x7];
                }
                dataPtr += sl;
              }
            }
            else
            {
              for (int j = 0; j < rh; j++)
              {
                for (int i = rx; i < rw; i++)
                {
                  byte* p = &dataPtr[i >> 3];
                  *p &= (byte)U.LbfAnd[i & 0x7];
                }
                dataPtr += sl;
              }
            }
          }
          else
          {
            if (value)
            {
              for (int j = 0; j < rh; j++)
              {
                for (int i = rx; i < rw; i++)
                {
                  byte* p = &dataPtr[i >> 3];
                  *p |= (byte)U.HbfOr[i & 0x7];
                }
                dataPtr += sl;
              }
            }
            else
            {
              for (int j = 0; j < rh; j++)
              {
                for (int i = rx; i < rw; i++)
                {
                  byte* p = &dataPtr[i >> 3];
                  *p &= (byte)U.HbfAnd[i & 0x7];
                }
                dataPtr += sl;
              }
            }
          }
        }
      }
    }

    public unsafe BilevelBitmap Clone(bool cloneExif = false, bool metadataOnly = false)
    {
      // The constructor allocates fresh memory, so the clone never shares pixels with this bitmap;
      // with metadataOnly the new pixels are left uninitialized.
      var res = new BilevelBitmap(_pixelWidth, _pixelHeight, _lowerBitsFirst, _transparencyMask, _whiteIsZero, _dpiX, _dpiY);
      if (!metadataOnly)
      {
        U.CopyAlignedMem(_dataPtr, res._dataPtr, _scanLineLength * _pixelHeight);
      }
      // The ICC profile array is shared by reference, so changes to its contents show in both
      // bitmaps.
      res._iccProfileData = _iccProfileData;
      return res;
    }
  }
}
