/*
 * Holds a 32-bit-per-pixel image as one uint per pixel, stored row after row with a stride equal
 * to the width. The pixels live in a pinned managed array, a caller pointer, or, when
 * storeInTempFile is requested, a memory-mapped file described by MMFDescriptor. CreateImage
 * validates its arguments, discards any current image and then binds the new buffer, so one
 * instance can be reused for successive images until it is disposed. Dispose discards the image
 * and sets a flag that makes later CreateImage calls throw.
 */
using System;
using System.Runtime.InteropServices;
using GrapeCity.Documents.Drawing;
using System.IO.MemoryMappedFiles;
using System.IO;
using System.Threading;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Media;
using Windows.Storage.Streams;
using Windows.Foundation;
using Windows.ApplicationModel.Core;
using Windows.UI.Core;
using Windows.Storage.AccessCache;
using Windows.UI.Xaml;

namespace GrapeCity.Documents.Imaging
{
  internal partial class GcBitmap : IImage, IDisposable
  {
    private static int _idCounter = 0;

    private unsafe uint* _dataPtr;

    private GCHandle _dataHandle;
    private MMFDescriptor _mmf;

    /// <summary>
    /// Creates no pixel buffer: HasImage stays false and IImage.Disposed reports true until a
    /// CreateImage call.
    /// </summary>
    public GcBitmap()
    {
      _innerID = Interlocked.Increment(ref _idCounter);
    }

    public GcBitmap(
      // required
      int pixelWidth, int pixelHeight, bool opaque,
      // optional
      float dpiX = 96, float dpiY = 96,
      bool storeInTempFile = false)
    {
      // The descriptor has to exist before CreateImage runs; its presence is what StoreInTempFile
      // reports.
      if (storeInTempFile)
      {
        _mmf = new MMFDescriptor();
      }
      CreateImage(pixelWidth, pixelHeight, opaque, dpiX, dpiY);
      _innerID = Interlocked.Increment(ref _idCounter);
    }

    public GcBitmap(
      // required
      UInt32[] pixelData, int pixelWidth, int pixelHeight, bool opaque,
      // optional
      bool premultiplied = false,
      float dpiX = 96, float dpiY = 96)
    {
      CreateImage(pixelData, pixelWidth, pixelHeight, opaque, premultiplied, dpiX, dpiY);
      _innerID = Interlocked.Increment(ref _idCounter);
    }

    public GcBitmap(
      // required
      IntPtr pixelData, int pixelWidth, int pixelHeight, bool opaque,
      // optional
      bool premultiplied = false,
      float dpiX = 96, float dpiY = 96)
    {
      CreateImage(pixelData, pixelWidth, pixelHeight, opaque, premultiplied, dpiX, dpiY);
      _innerID = Interlocked.Increment(ref _idCounter);
    }

    // Dispose

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    ~GcBitmap()
    {
      Dispose(false);
    }

    /// <summary>
    /// Both the Dispose and finalizer paths discard the image. The flag is set afterwards and stays
    /// set, so IsDisposed differs from IImage.Disposed, which only tests the pointer.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      DiscardImage();
      _disposed = true;
    }

    public bool IsDisposed => _disposed;

    #region IImage

    unsafe bool IImage.Disposed => _dataPtr == null;

    int IImage.Width => _pixelWidth;

    int IImage.Height => _pixelHeight;

    float IImage.HorizontalResolution => DpiX;

    float IImage.VerticalResolution => DpiY;

    void IImage.ToGcBitmap(GcBitmap bmp)
    {
      // Fills the caller's bitmap with this image's pixels and metadata, without Exif.
      Clone(bmp, cloneExif: false, metadataOnly: false);
    }

    #endregion IImage

    private byte[] _iccProfileData;
    private int _pixelWidth;
    private int _pixelHeight;
    private float _dpiX;
    private float _dpiY;
    private readonly int _innerID;
    private bool _pinned;
    private bool _disposed;
    private bool _premultiplied;
    private bool _opaque;

    public unsafe void CreateImage(UInt32[] pixelData, int pixelWidth, int pixelHeight, bool opaque, 
      bool premultiplied = false, float dpiX = 96, float dpiY = 96)
    {
      // All checks run before DiscardImage, so a rejected call leaves the current image intact.
      if (_disposed) throw new ObjectDisposedException(GetType().ToString());
      if (pixelData == null) throw new ArgumentNullException("pixelData");
      if (pixelWidth <= 0 || pixelHeight <= 0) throw new Exception(Localization.Strings.ZeroImageSize);
      if (pixelData.Length < pixelHeight * pixelWidth)
        throw new ArgumentOutOfRangeException((pixelWidth > pixelHeight) ? "pixelWidth" : "pixelHeight");

      DiscardImage();
      // An array-backed image is not file-backed, so StoreInTempFile becomes false.
      _mmf = null;
      _dataHandle = GCHandle.Alloc(pixelData, GCHandleType.Pinned);
      _dataPtr = (UInt32*)_dataHandle.AddrOfPinnedObject().ToPointer();
      _pinned = true;

      _pixelWidth = pixelWidth;
      _pixelHeight = pixelHeight;
      _opaque = opaque; 
      _premultiplied = premultiplied;
      _dpiX = dpiX;
      _dpiY = dpiY;
    }

    /// <summary>
    /// No length check is made; the caller must supply at least PixelWidth * PixelHeight uints that
    /// stay valid while bound.
    /// </summary>
    public unsafe void CreateImage(IntPtr pixelData, int pixelWidth, int pixelHeight, bool opaque,
      bool premultiplied = false, float dpiX = 96, float dpiY = 96)
    {
      if (_disposed) throw new ObjectDisposedException(GetType().ToString());
      if (pixelData == IntPtr.Zero) throw new ArgumentNullException("pixelData");
      if (pixelWidth <= 0 || pixelHeight <= 0) throw new Exception(Localization.Strings.ZeroImageSize);

      DiscardImage();
      _mmf = null;
      _dataPtr = (UInt32*)pixelData.ToPointer();
      _pinned = true;

      _pixelWidth = pixelWidth;
      _pixelHeight = pixelHeight;
      _opaque = opaque;
      _premultiplied = premultiplied;
      _dpiX = dpiX;
      _dpiY = dpiY;
    }

    // access

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int InnerID => _innerID;

    public bool HasImage
    {
      get { unsafe { return _dataPtr != null; } }
    }

    public int PixelWidth => _pixelWidth;

    public int PixelHeight => _pixelHeight;

    public float Width
    {
      // Size in 1/96-inch units, e.g. 192 pixels at 192 dpi gives 96.
      get { return _pixelWidth * 96f / _dpiX; }
    }

    public float Height
    {
      get { return _pixelHeight * 96f / _dpiY; }
    }

    public float DpiX => _dpiX;

    public float DpiY => _dpiY;

    /// <summary>
    /// Row-major with no bounds checks, e.g. x = 3, y = 2 on a 10-pixel-wide image reads element
    /// 23.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public unsafe UInt32 this[int x, int y]
    {
      get
      {
        return _dataPtr[_pixelWidth * y + x];
      }
      set
      {
        _dataPtr[_pixelWidth * y + x] = value;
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

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal unsafe uint* GetScanLine(int y)
    {
      return _dataPtr + _pixelWidth * y;
    }

    public unsafe IntPtr RawData
    {
      get { return new IntPtr(_dataPtr); }
    }

    internal unsafe uint* DataPtr
    {
      get { return _dataPtr; }
    }

    public bool StoreInTempFile => _mmf != null;

    public bool Premultiplied
    {
      get
      {
        return _premultiplied;
      }
      set
      {
        _premultiplied = value; 
      }
    }

    public bool Opaque
    {
      get
      {
        return _opaque;
      }
      set
      {
        _opaque = value;
      }
    }

    // methods

    public void SetDpi(float dpi)
    {
      SetDpi(dpi, dpi);
    }

    /// <summary>
    /// Groups the objects behind a file-backed image, in the order each is derived from the
    /// previous: file stream, mapping, view accessor and view handle.
    /// </summary>
    internal class MMFDescriptor
    {
      public FileStream Stream;
      public MemoryMappedFile MMF;
      public MemoryMappedViewAccessor MMVA;
      public Microsoft.Win32.SafeHandles.SafeMemoryMappedViewHandle SMMVH;

      internal void DiscardImage()
      {
        // Only Stream is tested, so the other three fields are expected to be set whenever it is;
        // nulling them makes a second call do nothing.
        if (Stream != null)
        {
          // ReleasePointer balances an earlier AcquirePointer on the view handle and must precede
          // its disposal. The objects are then released from the view back to the file.
          SMMVH.ReleasePointer();
          SMMVH.Dispose();
          MMVA.Dispose();
          MMF.Dispose();
          Stream.Dispose();
          Stream = null;
          MMF = null;
          MMVA = null;
          SMMVH = null;
        }
      }

    }
  }
}
