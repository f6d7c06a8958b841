// Stand-in for C1.Util.DX's Direct2D, Direct3D11 and DXGI interop, which no part holds and which runs on Windows alone:
// the geometry values (RectF, ColorF) work as on Windows; the members the UWP viewers' device host
// (422's DxToolkit DxHost) calls to create its devices are here, and every creation of a device, factory or context
// throws PlatformNotSupportedException. Nothing is drawn. The UWP FlexViewer's page holder and print source (422) add
// the textures, surfaces, Bitmap1, CommandList, the context's drawing calls (which throw) and state (transform, target:
// held), the brush's colour and the print control; the bitmap properties and pixel format are shared by both targets.
// On net48 the geometry values are shared and the devices,
// contexts and brushes are Gdi/Direct2D.cs's, which draw through System.Drawing.
using System;

namespace C1.Util.DX
{
    /// <summary>A Direct2D rectangle: left, top, right and bottom edges.</summary>
    public partial struct RectF
    {
        public float Left;
        public float Top;
        public float Right;
        public float Bottom;

        public RectF(float width, float height) : this(0, 0, width, height) { }

        public RectF(float x, float y, float width, float height)
        {
            Left = x;
            Top = y;
            Right = x + width;
            Bottom = y + height;
        }

        public static readonly RectF Empty = new RectF();

        public static RectF FromLTRB(float left, float top, float right, float bottom)
            => new RectF { Left = left, Top = top, Right = right, Bottom = bottom };

        /// <summary>The left edge; setting it moves the rectangle and keeps its size.</summary>
        public float X { get => Left; set { Right += value - Left; Left = value; } }

        /// <summary>The top edge; setting it moves the rectangle and keeps its size.</summary>
        public float Y { get => Top; set { Bottom += value - Top; Top = value; } }

        public float Width => Right - Left;
        public float Height => Bottom - Top;

        /// <summary>True when the rectangle has an area (its right edge past its left and its bottom past its top).</summary>
        public bool HasSpace => Right > Left && Bottom > Top;

        /// <summary>True when the point lies inside: left and top edges included, right and bottom excluded.</summary>
        public bool Contains(float x, float y) => x >= Left && x < Right && y >= Top && y < Bottom;

        public void Offset(float dx, float dy)
        {
            Left += dx; Right += dx;
            Top += dy; Bottom += dy;
        }

        /// <summary>Clips this rectangle to another, without normalizing: no overlap leaves it without space.</summary>
        public void IntersectFast(ref RectF other)
        {
            if (other.Left > Left) Left = other.Left;
            if (other.Top > Top) Top = other.Top;
            if (other.Right < Right) Right = other.Right;
            if (other.Bottom < Bottom) Bottom = other.Bottom;
        }
    }

    /// <summary>A Direct2D colour: red, green, blue and alpha from 0 to 1.</summary>
    public partial struct ColorF
    {
        public float R;
        public float G;
        public float B;
        public float A;

        public ColorF(float r, float g, float b, float a = 1f) { R = r; G = g; B = b; A = a; }

        public static readonly ColorF Black = new ColorF(0, 0, 0, 1);

        public static bool operator ==(ColorF a, ColorF b) => a.R == b.R && a.G == b.G && a.B == b.B && a.A == b.A;
        public static bool operator !=(ColorF a, ColorF b) => !(a == b);
        public override bool Equals(object obj) => obj is ColorF c && c == this;
#if NETFRAMEWORK
        public override int GetHashCode() => ((R.GetHashCode() * 31 + G.GetHashCode()) * 31 + B.GetHashCode()) * 31 + A.GetHashCode();
#else
        public override int GetHashCode() => HashCode.Combine(R, G, B, A);
#endif
    }

    /// <summary>A COM result code.</summary>
    public struct HResult
    {
        public int Code;
        public HResult(int code) { Code = code; }
        public static readonly HResult Ok = new HResult(0);
        public static readonly HResult NotImplemented = new HResult(unchecked((int)0x80004001));

        public bool Success => Code >= 0;

        public static bool operator ==(HResult a, HResult b) => a.Code == b.Code;
        public static bool operator !=(HResult a, HResult b) => a.Code != b.Code;
        public override bool Equals(object obj) => obj is HResult h && h.Code == Code;
        public override int GetHashCode() => Code;

        public void CheckError()
        {
            if (Code < 0)
                throw new System.Runtime.InteropServices.COMException("DirectX call failed.", Code);
        }
    }

    /// <summary>A COM object of the DirectX interop; on Linux none exists.</summary>
    public class ComObject : IDisposable
    {
        internal const string NotSupported = "Direct2D, Direct3D and DXGI are parts of Windows.";

        public ComObject(IntPtr nativePointer) { NativePointer = nativePointer; }

        public IntPtr NativePointer { get; }

#if NETFRAMEWORK
        /// <summary>The same object seen as another of its interfaces (its class or a base of it).</summary>
        public T QueryInterface<T>() where T : ComObject
            => this as T ?? throw new InvalidCastException(GetType().Name + " is no " + typeof(T).Name + ".");
#else
        public T QueryInterface<T>() where T : ComObject => throw new PlatformNotSupportedException(NotSupported);

        /// <summary>A native interface of a WinRT object (the XAML surface image source's ISurfaceImageSourceNative).</summary>
        public static T QueryInterface<T>(object comObject) where T : class => throw new PlatformNotSupportedException(NotSupported);
#endif

        public virtual void Dispose() { }
    }
}

namespace C1.Util.DX.DXGI
{
    /// <summary>The DXGI pixel formats the callers name.</summary>
    public enum Format { Unknown = 0, R8G8B8A8_UNorm = 28, B8G8R8A8_UNorm = 87, B8G8R8A8UNorm = 87 }
}

namespace C1.Util.DX.Direct2D
{
    public enum AntialiasMode { PerPrimitive, Aliased }

    public enum BitmapInterpolationMode { NearestNeighbor, Linear }

    public enum AlphaMode { Unknown, Premultiplied, Straight, Ignore }

    [Flags]
    public enum BitmapOptions { None = 0, Target = 1, CannotDraw = 2, CpuRead = 4, GdiCompatible = 8 }

    /// <summary>A bitmap's pixel format: the DXGI channel layout and the alpha mode (on net48 only the alpha mode matters:
    /// GDI+ bitmaps are 32-bit ARGB).</summary>
    public struct PixelFormat
    {
        public DXGI.Format Format;
        public AlphaMode AlphaMode;

        public PixelFormat(AlphaMode alphaMode) { Format = DXGI.Format.Unknown; AlphaMode = alphaMode; }

        public PixelFormat(DXGI.Format format, AlphaMode alphaMode) { Format = format; AlphaMode = alphaMode; }
    }

    public struct BitmapProperties
    {
        public PixelFormat PixelFormat;
        public float DpiX;
        public float DpiY;

        public BitmapProperties(PixelFormat pixelFormat, float dpiX = 96f, float dpiY = 96f)
        {
            PixelFormat = pixelFormat; DpiX = dpiX; DpiY = dpiY;
        }
    }

    public struct BitmapProperties1
    {
        public PixelFormat PixelFormat;
        public float DpiX;
        public float DpiY;
        public BitmapOptions BitmapOptions;

        public BitmapProperties1(PixelFormat pixelFormat, float dpiX = 96f, float dpiY = 96f, BitmapOptions options = BitmapOptions.None)
        {
            PixelFormat = pixelFormat; DpiX = dpiX; DpiY = dpiY; BitmapOptions = options;
        }
    }

}

#if !NETFRAMEWORK
namespace C1.Util.DX.DXGI
{
    public class Device : ComObject { public Device(IntPtr p) : base(p) { } }

    public class Device1 : Device { public Device1(IntPtr p) : base(p) { } }

    public class Device3 : Device1
    {
        public Device3(IntPtr p) : base(p) { }
        public void Trim() => throw new PlatformNotSupportedException(NotSupported);
    }

    /// <summary>A DXGI surface (a texture's or a XAML surface image source's pixels).</summary>
    public class Surface : ComObject { public Surface(IntPtr p) : base(p) { } }

    /// <summary>DXGI's result codes of a lost device.</summary>
    public static class ResultCode
    {
        public static readonly HResult DeviceRemoved = new HResult(unchecked((int)0x887A0005));
        public static readonly HResult DeviceReset = new HResult(unchecked((int)0x887A0007));
    }
}

namespace C1.Util.DX.Direct3D11
{
    public enum DriverType { Unknown, Hardware, Reference, Null, Software, Warp }

    public enum FeatureLevel { Level_9_1 = 0x9100, Level_10_0 = 0xa000, Level_11_0 = 0xb000, Level_11_1 = 0xb100,
        Level100 = 0xa000, Level101 = 0xa100, Level110 = 0xb000, Level111 = 0xb100,
        _9_1 = 0x9100, _9_2 = 0x9200, _9_3 = 0x9300, _10_0 = 0xa000, _10_1 = 0xa100, _11_0 = 0xb000, _11_1 = 0xb100 }

    [Flags]
    public enum DeviceCreationFlags { None = 0, SingleThreaded = 1, Debug = 2, BgraSupport = 0x20 }

    public class Device : ComObject
    {
        public Device(IntPtr p) : base(p) { }

        /// <summary>A device on the default adapter, of the first feature level the hardware supports.</summary>
        public static Device Create(DriverType driverType, DeviceCreationFlags flags, FeatureLevel[] featureLevels)
            => throw new PlatformNotSupportedException(NotSupported);
    }

    public class Device1 : Device { public Device1(IntPtr p) : base(p) { } }

    public class Device2 : Device1 { public Device2(IntPtr p) : base(p) { } }

    public class DeviceContext : ComObject { public DeviceContext(IntPtr p) : base(p) { } }

    [Flags]
    public enum BindFlags { None = 0, VertexBuffer = 1, IndexBuffer = 2, ConstantBuffer = 4, ShaderResource = 8, RenderTarget = 0x20 }

    public enum ResourceUsage { Default, Immutable, Dynamic, Staging }

    [Flags]
    public enum CpuAccessFlags { None = 0, Write = 0x10000, Read = 0x20000 }

    [Flags]
    public enum ResourceMiscFlags { None = 0, Shared = 2 }

    /// <summary>What a 2D texture is: its format, size, levels, bindings, usage and sampling.</summary>
    public struct Texture2DDescription
    {
        public int Width, Height, MipLevels, ArraySize;
        public DXGI.Format Format;
        public int SampleCount, SampleQuality;
        public ResourceUsage Usage;
        public BindFlags BindFlags;
        public CpuAccessFlags CpuAccessFlags;
        public ResourceMiscFlags OptionFlags;

        public Texture2DDescription(DXGI.Format format, int width, int height, int mipLevels, int arraySize, BindFlags bindFlags,
            ResourceUsage usage, CpuAccessFlags cpuAccessFlags, int sampleCount, int sampleQuality, ResourceMiscFlags optionFlags)
        {
            Format = format; Width = width; Height = height; MipLevels = mipLevels; ArraySize = arraySize; BindFlags = bindFlags;
            Usage = usage; CpuAccessFlags = cpuAccessFlags; SampleCount = sampleCount; SampleQuality = sampleQuality;
            OptionFlags = optionFlags;
        }
    }

    /// <summary>A Direct3D 2D texture.</summary>
    public class Texture2D : ComObject
    {
        public Texture2D(IntPtr p) : base(p) { }

        public static Texture2D Create(Device device, ref Texture2DDescription description)
            => throw new PlatformNotSupportedException(NotSupported);
    }

    public static class D3D11
    {
        public const int SdkVersion = 7;

        public static HResult CreateDevice(DXGI.Device adapter, DriverType driverType, IntPtr software,
            DeviceCreationFlags flags, FeatureLevel[] featureLevels, int featureLevelCount, int sdkVersion,
            Device device, out FeatureLevel featureLevel, out DeviceContext immediateContext)
            => throw new PlatformNotSupportedException(ComObject.NotSupported);
    }
}

#endif

namespace C1.Util.DX.Direct2D
{
    public enum FactoryType { SingleThreaded, MultiThreaded }

    public enum DeviceContextOptions { None, EnableMultithreadedOptimizations }

    public enum UnitMode { Dips, Pixels }
#if !NETFRAMEWORK

    public class Factory : ComObject
    {
        public Factory(IntPtr p) : base(p) { }
    }

    /// <summary>Direct2D's factory of version 1 (the document surface's metafiles).</summary>
    public class Factory1 : Factory
    {
        public Factory1(IntPtr p) : base(p) { }
        public GdiMetafile CreateGdiMetafile(System.IO.Stream stream) => throw new PlatformNotSupportedException(NotSupported);
    }

    public class Factory2 : Factory1
    {
        public Factory2(IntPtr p) : base(p) { }
        public static Factory2 Create(FactoryType factoryType) => throw new PlatformNotSupportedException(NotSupported);
        public Device CreateDevice(DXGI.Device dxgiDevice) => throw new PlatformNotSupportedException(NotSupported);
    }

    public partial class Device : ComObject
    {
        public Device(IntPtr p) : base(p) { }
        public DeviceContext CreateDeviceContext(DeviceContextOptions options)
            => throw new PlatformNotSupportedException(NotSupported);
    }

    public class Device1 : Device
    {
        public Device1(IntPtr p) : base(p) { }
        public static Device1 Create(Factory2 factory, DXGI.Device dxgiDevice)
            => throw new PlatformNotSupportedException(NotSupported);
        public DeviceContext1 CreateDeviceContext1(DeviceContextOptions options)
            => throw new PlatformNotSupportedException(NotSupported);
    }

    public class Resource : ComObject { public Resource(IntPtr p) : base(p) { } }

    public class Image : Resource { public Image(IntPtr p) : base(p) { } }

    public partial class Bitmap : Image { public Bitmap(IntPtr p) : base(p) { } }

    /// <summary>A bitmap that may be a device context's target: over a DXGI surface or new.</summary>
    public partial class Bitmap1 : Bitmap
    {
        public Bitmap1(IntPtr p) : base(p) { }

        public static Bitmap1 Create(DeviceContext context, DXGI.Surface surface)
            => throw new PlatformNotSupportedException(NotSupported);

        public static Bitmap1 Create(DeviceContext context, DXGI.Surface surface, BitmapProperties1 properties)
            => throw new PlatformNotSupportedException(NotSupported);

        /// <summary>A new bitmap of a size, from source pixels (null: none) with their row pitch.</summary>
        public static Bitmap1 Create(DeviceContext context, Size2L size, byte[] sourceData, int pitch, BitmapProperties1 properties)
            => throw new PlatformNotSupportedException(NotSupported);

        /// <summary>Copies a rectangle of another bitmap (all of it: null) to a point of this one (the origin: null).</summary>
        public void CopyFromBitmap(Point2L? destinationPoint, Bitmap bitmap, RectL? sourceRectangle)
            => throw new PlatformNotSupportedException(NotSupported);

        /// <summary>The pixels of a CPU-readable bitmap (BitmapOptions.CpuRead), until Unmap.</summary>
        public MappedRectangle Map(MapOptions options) => throw new PlatformNotSupportedException(NotSupported);

        public void Unmap() => throw new PlatformNotSupportedException(NotSupported);
    }

    public enum MapOptions { None = 0, Read = 1, Write = 2, Discard = 4 }

    /// <summary>A mapped bitmap's pixels: the first row's address and the bytes from one row to the next.</summary>
    public struct MappedRectangle
    {
        public int Pitch;
        public IntPtr Bits;
    }

    /// <summary>A recording of drawing commands (a printed page).</summary>
    public class CommandList : Image
    {
        public CommandList(IntPtr p) : base(p) { }

        public static CommandList Create(DeviceContext context) => throw new PlatformNotSupportedException(NotSupported);

        public void Close() => throw new PlatformNotSupportedException(NotSupported);
    }

    public class Effect : ComObject { public Effect(IntPtr p) : base(p) { } }

    public class Brush : Resource { public Brush(IntPtr p) : base(p) { } }

    /// <summary>A brush of one colour.</summary>
    public partial class SolidColorBrush : Brush
    {
        public SolidColorBrush(IntPtr p) : base(p) { }

        public ColorF Color { get; set; }

        public void SetColor(ColorF color) { Color = color; }
    }

    /// <summary>Direct2D's device context: its target, transform and clips are its state; drawing needs Direct2D.</summary>
    public partial class DeviceContext : ComObject
    {
        public DeviceContext(IntPtr p) : base(p) { }

        /// <summary>The transform of what is drawn next.</summary>
        public Matrix3x2 Transform { get; set; } = Matrix3x2.Identity;

        /// <summary>The image drawn into (null: none).</summary>
        public Image Target { get; private set; }

        public void SetTarget(Image image) { Target = image; }

        public SolidColorBrush CreateSolidColorBrush(ColorF color) => throw new PlatformNotSupportedException(NotSupported);
        public void SetTextRenderingParams(DirectWrite.RenderingParams renderingParams) { }
        public void SetUnitMode(UnitMode mode) { }

        public void BeginDraw() => throw new PlatformNotSupportedException(NotSupported);

        /// <summary>Ends drawing; false when the device was lost (with noThrow, any failure gives false).</summary>
        public bool EndDraw(bool noThrow = false) => throw new PlatformNotSupportedException(NotSupported);

        /// <summary>Fills the target with a colour (null: transparent black).</summary>
        public void Clear(ColorF? color) => throw new PlatformNotSupportedException(NotSupported);

        public void FillRectangle(RectF rect, Brush brush) => throw new PlatformNotSupportedException(NotSupported);

        public void DrawLine(Point2F point0, Point2F point1, Brush brush, float strokeWidth = 1f)
            => throw new PlatformNotSupportedException(NotSupported);

        public void DrawBitmap(Bitmap bitmap, RectF destination, float opacity, BitmapInterpolationMode interpolationMode)
            => throw new PlatformNotSupportedException(NotSupported);

        public void DrawTextLayout(Point2F origin, DirectWrite.TextLayout textLayout, Brush brush)
            => throw new PlatformNotSupportedException(NotSupported);

        public void PushAxisAlignedClip(RectF clipRect, AntialiasMode antialiasMode)
            => throw new PlatformNotSupportedException(NotSupported);

        public void PopAxisAlignedClip() => throw new PlatformNotSupportedException(NotSupported);
    }

    public class DeviceContext1 : DeviceContext
    {
        public DeviceContext1(IntPtr p) : base(p) { }

        public static DeviceContext1 Create(Device device, DeviceContextOptions options)
            => throw new PlatformNotSupportedException(NotSupported);
    }

    /// <summary>The colour space of printed pages.</summary>
    public enum ColorSpace { Custom, Srgb, ScRgb }

    /// <summary>How fonts are subset in a print job.</summary>
    public enum PrintFontSubsetMode { Default, EachPage, None }

    /// <summary>A print job's settings.</summary>
    public struct PrintControlProperties
    {
        public PrintFontSubsetMode FontSubset;
        public float RasterDPI;
        public ColorSpace ColorSpace;
    }

    /// <summary>Direct2D's print control: pages (command lists) added to a print job's package target.</summary>
    public class PrintControl : ComObject
    {
        public PrintControl(IntPtr p) : base(p) { }

        public static PrintControl Create(Device device, WIC.ImagingFactory2 imagingFactory, IntPtr documentTarget,
            PrintControlProperties properties)
            => throw new PlatformNotSupportedException(NotSupported);

        public void AddPage(CommandList commandList, Size2F pageSize) => throw new PlatformNotSupportedException(NotSupported);

        public void Close() => throw new PlatformNotSupportedException(NotSupported);
    }
#endif
}

namespace C1.Util.DX.DirectWrite
{
    public enum PixelGeometry { Flat, Rgb, Bgr }

    public enum RenderingMode { Default, Aliased, ClearTypeGridFit }

    /// <summary>DirectWrite's text rendering parameters.</summary>
    public class RenderingParams : IDisposable
    {
        public float Gamma { get; private set; }
        public float EnhancedContrast { get; private set; }
        public float ClearTypeLevel { get; private set; }
        public PixelGeometry PixelGeometry { get; private set; }

#if NETFRAMEWORK
        /// <summary>The default parameters (GDI+ draws text with its own; the values are only carried).</summary>
        public static RenderingParams Create(Factory factory)
            => new RenderingParams { Gamma = 1.8f, EnhancedContrast = 0.5f, ClearTypeLevel = 1f, PixelGeometry = PixelGeometry.Rgb };

        public static RenderingParams Create(Factory factory, float gamma, float enhancedContrast, float clearTypeLevel,
            PixelGeometry pixelGeometry, RenderingMode renderingMode)
            => new RenderingParams { Gamma = gamma, EnhancedContrast = enhancedContrast, ClearTypeLevel = clearTypeLevel, PixelGeometry = pixelGeometry };
#else
        public static RenderingParams Create(Factory factory) => throw new PlatformNotSupportedException("DirectWrite is a part of Windows.");

        public static RenderingParams Create(Factory factory, float gamma, float enhancedContrast, float clearTypeLevel,
            PixelGeometry pixelGeometry, RenderingMode renderingMode)
            => throw new PlatformNotSupportedException("DirectWrite is a part of Windows.");
#endif

        public void Dispose() { }
    }
}
