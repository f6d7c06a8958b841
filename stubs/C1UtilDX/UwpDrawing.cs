// Stand-in for C1.Util.DX (UWP side only, see C1UtilDX.csproj), written for the UWP document library's Direct2D surface
// C1DXGraphics (446's Util/C1DxGraphics.cs, built by 572_GrapeCity) and its DirectWrite drawing layout C1DXTextLayout:
// stroke styles, ellipses, gradient stops and brushes, path geometries and their sinks, layers, GDI metafiles, the
// device context's drawing of these (each throws: drawing needs Direct2D), and DirectWrite's glyph runs, decorations
// and the text renderer's base that a layout's Draw calls back. Only the members those callers use.
// Every native object throws PlatformNotSupportedException when made (DirectX is a part of Windows).
#if !NETFRAMEWORK
using System;

namespace C1.Util.DX.Direct2D
{
    /// <summary>How lines are stroked (dashes, caps, joins).</summary>
    public class StrokeStyle : Resource
    {
        public StrokeStyle(IntPtr p) : base(p) { }
        public static StrokeStyle Create(Factory factory, ref StrokeStyleProperties properties)
            => throw new PlatformNotSupportedException(NotSupported);
        /// <summary>With a custom dash pattern (in line widths; null: none).</summary>
        public static StrokeStyle Create(Factory factory, ref StrokeStyleProperties properties, float[] dashes)
            => throw new PlatformNotSupportedException(NotSupported);
    }

    public struct Ellipse
    {
        public Point2F Point;
        public float RadiusX;
        public float RadiusY;
        public Ellipse(Point2F center, float radiusX, float radiusY) { Point = center; RadiusX = radiusX; RadiusY = radiusY; }
    }

    public struct GradientStop
    {
        public float Position;
        public ColorF Color;
    }

    public class GradientStopCollection : Resource { public GradientStopCollection(IntPtr p) : base(p) { } }

    public struct LinearGradientBrushProperties
    {
        public Point2F StartPoint;
        public Point2F EndPoint;
    }

    public struct RadialGradientBrushProperties
    {
        public Point2F Center;
        public Point2F GradientOriginOffset;
        public float RadiusX;
        public float RadiusY;
    }

    public class BrushProperties { }

    public class LinearGradientBrush : Brush { public LinearGradientBrush(IntPtr p) : base(p) { } }

    public class RadialGradientBrush : Brush { public RadialGradientBrush(IntPtr p) : base(p) { } }

    public struct QuadraticBezierSegment
    {
        public Point2F Point1;
        public Point2F Point2;
    }

    public class Geometry : Resource
    {
        public Geometry(IntPtr p) : base(p) { }
        public RectF GetBounds() => throw new PlatformNotSupportedException(NotSupported);
        public RectF GetBounds(Matrix3x2 worldTransform) => throw new PlatformNotSupportedException(NotSupported);
    }

    public class PathGeometry : Geometry
    {
        public PathGeometry(IntPtr p) : base(p) { }
        public static PathGeometry Create(Factory factory) => throw new PlatformNotSupportedException(NotSupported);
        public GeometrySink Open() => throw new PlatformNotSupportedException(NotSupported);
    }

    /// <summary>Builds a path geometry (made only by an opened geometry, which needs Direct2D).</summary>
    public class GeometrySink : ComObject
    {
        public GeometrySink(IntPtr p) : base(p) { }
        public void SetFillMode(FillMode fillMode) => throw new PlatformNotSupportedException(NotSupported);
        public void BeginFigure(Point2F startPoint, FigureBegin figureBegin) => throw new PlatformNotSupportedException(NotSupported);
        public void AddLine(Point2F point) => throw new PlatformNotSupportedException(NotSupported);
        public void AddBezier(BezierSegment bezier) => throw new PlatformNotSupportedException(NotSupported);
        public void AddQuadraticBezier(QuadraticBezierSegment bezier) => throw new PlatformNotSupportedException(NotSupported);
        public void AddArc(ArcSegment arc) => throw new PlatformNotSupportedException(NotSupported);
        public void EndFigure(FigureEnd figureEnd) => throw new PlatformNotSupportedException(NotSupported);
        public void Close() => throw new PlatformNotSupportedException(NotSupported);
    }

    public class Layer : Resource { public Layer(IntPtr p) : base(p) { } }

    public struct LayerParameters
    {
        public RectF ContentBounds;
        public Geometry GeometricMask;
        public AntialiasMode MaskAntialiasMode;
        public Matrix3x2 MaskTransform;
        public float Opacity;
        public Brush OpacityBrush;
        public void SetGeometricMask(Geometry geometry) { GeometricMask = geometry; }
    }

    /// <summary>A GDI metafile for Direct2D to play.</summary>
    public class GdiMetafile : Resource
    {
        public GdiMetafile(IntPtr p) : base(p) { }
        public RectF GetBounds() => throw new PlatformNotSupportedException(NotSupported);
    }

    public partial class Device
    {
        public static Device Create(Factory factory, DXGI.Device dxgiDevice) => throw new PlatformNotSupportedException(NotSupported);
    }

    public partial class Bitmap
    {
        public Size2L GetPixelSize() => throw new PlatformNotSupportedException(NotSupported);
        public void GetDpi(out float dpiX, out float dpiY) => throw new PlatformNotSupportedException(NotSupported);
    }

    public partial class Bitmap1
    {
        public static Bitmap1 Create(DeviceContext context, Size2L size, BitmapProperties1 properties)
            => throw new PlatformNotSupportedException(NotSupported);
        public void CopyFromBitmap(Bitmap bitmap) => throw new PlatformNotSupportedException(NotSupported);
    }

    public partial class SolidColorBrush
    {
        public static SolidColorBrush Create(DeviceContext context, ColorF color) => throw new PlatformNotSupportedException(NotSupported);
    }

    public partial class DeviceContext
    {
        public static DeviceContext Create(Device device, DeviceContextOptions options) => throw new PlatformNotSupportedException(NotSupported);

        public Factory GetFactory() => throw new PlatformNotSupportedException(NotSupported);
        public Device GetDevice() => throw new PlatformNotSupportedException(NotSupported);
        public Image GetTarget() => Target;
        public GradientStopCollection CreateGradientStopCollection(GradientStop[] stops, int count)
            => throw new PlatformNotSupportedException(NotSupported);
        public LinearGradientBrush CreateLinearGradientBrush(LinearGradientBrushProperties properties, BrushProperties brushProperties, GradientStopCollection stops)
            => throw new PlatformNotSupportedException(NotSupported);
        public RadialGradientBrush CreateRadialGradientBrush(ref RadialGradientBrushProperties properties, BrushProperties brushProperties, GradientStopCollection stops)
            => throw new PlatformNotSupportedException(NotSupported);
        public Bitmap CreateBitmapFromWicBitmap(object wicBitmapSource, BitmapProperties properties)
            => throw new PlatformNotSupportedException(NotSupported);
        public void FillEllipse(Ellipse ellipse, Brush brush) => throw new PlatformNotSupportedException(NotSupported);
        public void DrawEllipse(Ellipse ellipse, Brush brush, float strokeWidth, StrokeStyle strokeStyle) => throw new PlatformNotSupportedException(NotSupported);
        public void DrawRectangle(RectF rect, Brush brush, float strokeWidth, StrokeStyle strokeStyle) => throw new PlatformNotSupportedException(NotSupported);
        public void DrawLine(Point2F point0, Point2F point1, Brush brush, float strokeWidth, StrokeStyle strokeStyle) => throw new PlatformNotSupportedException(NotSupported);
        public void DrawGeometry(Geometry geometry, Brush brush, float strokeWidth, StrokeStyle strokeStyle) => throw new PlatformNotSupportedException(NotSupported);
        public void FillGeometry(Geometry geometry, Brush brush) => throw new PlatformNotSupportedException(NotSupported);
        public void DrawBitmap(Bitmap bitmap, RectF destination, float opacity, BitmapInterpolationMode interpolationMode, RectF? source)
            => throw new PlatformNotSupportedException(NotSupported);
        public void DrawGdiMetafile(GdiMetafile metafile) => throw new PlatformNotSupportedException(NotSupported);
        public void PushLayer(ref LayerParameters layerParameters, Layer layer) => throw new PlatformNotSupportedException(NotSupported);
        public void PopLayer() => throw new PlatformNotSupportedException(NotSupported);
        public void DrawGlyphRun(Point2F baselineOrigin, DirectWrite.GlyphRun glyphRun, DirectWrite.GlyphRunDescription glyphRunDescription, Brush brush, MeasuringMode measuringMode)
            => throw new PlatformNotSupportedException(NotSupported);

        private AntialiasMode _antialiasMode = AntialiasMode.PerPrimitive;
        public void SetAntialiasMode(AntialiasMode mode) { _antialiasMode = mode; }
        public AntialiasMode GetAntialiasMode() => _antialiasMode;
    }
}

namespace C1.Util.DX.DirectWrite
{
    using C1.Util.DX.Direct2D;

    public struct FontMetrics
    {
        public ushort DesignUnitsPerEm;
        public ushort Ascent;
        public ushort Descent;
    }

    public partial class Font
    {
        public FontMetrics Metrics => throw new PlatformNotSupportedException("DirectWrite is a part of Windows.");
    }

    public partial class FontCollection
    {
        public Font GetFontFromFontFace(FontFace fontFace) => throw new PlatformNotSupportedException("DirectWrite is a part of Windows.");
    }

    public partial class TextLayout
    {
        public void SetUnderline(bool hasUnderline, TextRange textRange) => throw NotOnThisPlatform();
        public void SetStrikethrough(bool hasStrikethrough, TextRange textRange) => throw NotOnThisPlatform();
        /// <summary>Sets a drawing effect on a range; the id DirectWrite hands back to the renderer for it.</summary>
        public IntPtr SetDrawingEffect(object drawingEffect, TextRange textRange) => throw NotOnThisPlatform();
        public FontCollection GetFontCollection(int currentPosition, out TextRange textRange) => throw NotOnThisPlatform();
        public void Draw(object clientDrawingContext, TextRenderer1Base renderer, float originX, float originY) => throw NotOnThisPlatform();
    }

    public enum GlyphOrientationAngle { Zero, Clockwise90, Clockwise180, Clockwise270 }

    /// <summary>A run of glyphs of one font face, as DirectWrite hands it to a text renderer.</summary>
    public class GlyphRun
    {
        public FontFace FontFace;
        public float FontSize;
        public int GlyphCount;
        public short[] Indices;
        public float[] Advances;
        public bool IsSideways;
        public int BidiLevel;
    }

    public class GlyphRunDescription
    {
        public string LocaleName;
        public string Text;
        public int TextLength;
        public int TextPosition;
    }

    public struct Underline
    {
        public float Width;
        public float Thickness;
        public float Offset;
        public float RunHeight;
        public ReadingDirection ReadingDirection;
        public FlowDirection FlowDirection;
        public string LocaleName;
        public MeasuringMode MeasuringMode;
    }

    public struct Strikethrough
    {
        public float Width;
        public float Thickness;
        public float Offset;
        public ReadingDirection ReadingDirection;
        public FlowDirection FlowDirection;
        public string LocaleName;
        public MeasuringMode MeasuringMode;
    }

    /// <summary>An object laid inline in a text layout.</summary>
    public class InlineObject { }

    /// <summary>The base of a text renderer that DirectWrite calls back while it draws a layout (text renderer, version 1).</summary>
    public abstract class TextRenderer1Base : IDisposable
    {
        public abstract HResult DrawGlyphRun(object clientDrawingContext, float baselineOriginX, float baselineOriginY,
            GlyphOrientationAngle orientationAngle, MeasuringMode measuringMode, GlyphRun glyphRun,
            GlyphRunDescription glyphRunDescription, IntPtr clientDrawingEffectPtr);
        public abstract HResult DrawGlyphRun(object clientDrawingContext, float baselineOriginX, float baselineOriginY,
            MeasuringMode measuringMode, GlyphRun glyphRun, GlyphRunDescription glyphRunDescription, IntPtr clientDrawingEffectPtr);
        public abstract HResult DrawInlineObject(object clientDrawingContext, float originX, float originY,
            GlyphOrientationAngle orientationAngle, InlineObject inlineObject, bool isSideways, bool isRightToLeft, IntPtr clientDrawingEffectPtr);
        public abstract HResult DrawInlineObject(object clientDrawingContext, float originX, float originY,
            InlineObject inlineObject, bool isSideways, bool isRightToLeft, IntPtr clientDrawingEffectPtr);
        public abstract HResult DrawStrikethrough(object clientDrawingContext, float baselineOriginX, float baselineOriginY,
            GlyphOrientationAngle orientationAngle, ref Strikethrough strikethrough, IntPtr clientDrawingEffectPtr);
        public abstract HResult DrawStrikethrough(object clientDrawingContext, float baselineOriginX, float baselineOriginY,
            ref Strikethrough strikethrough, IntPtr clientDrawingEffectPtr);
        public abstract HResult DrawUnderline(object clientDrawingContext, float baselineOriginX, float baselineOriginY,
            GlyphOrientationAngle orientationAngle, ref Underline underline, IntPtr clientDrawingEffectPtr);
        public abstract HResult DrawUnderline(object clientDrawingContext, float baselineOriginX, float baselineOriginY,
            ref Underline underline, IntPtr clientDrawingEffectPtr);
        public abstract float GetPixelsPerDip(object clientDrawingContext);
        public abstract Matrix3x2 GetCurrentTransform(object clientDrawingContext);

        public virtual void Dispose() { }
    }
}

namespace C1.Util.DX.WIC
{
    /// <summary>A WIC stream over a .NET stream.</summary>
    public class WicStream : IDisposable
    {
        public static WicStream Create(ImagingFactory2 factory, System.IO.Stream stream) => throw new PlatformNotSupportedException("WIC is a part of Windows.");
        public void Dispose() { }
    }

    public class BitmapFrameEncode : IDisposable
    {
        public void Initialize(object encoderOptions) => throw new PlatformNotSupportedException("WIC is a part of Windows.");
        public void Commit() => throw new PlatformNotSupportedException("WIC is a part of Windows.");
        public void Dispose() { }
    }

    public class BitmapEncoder : IDisposable
    {
        public static BitmapEncoder Create(ImagingFactory2 factory, Guid containerFormat) => throw new PlatformNotSupportedException("WIC is a part of Windows.");
        public void Initialize(WicStream stream) => throw new PlatformNotSupportedException("WIC is a part of Windows.");
        public BitmapFrameEncode CreateNewFrame(object encoderOptions) => throw new PlatformNotSupportedException("WIC is a part of Windows.");
        public void Commit() => throw new PlatformNotSupportedException("WIC is a part of Windows.");
        public void Dispose() { }
    }

    /// <summary>Writes a Direct2D image into a WIC frame.</summary>
    public class ImageEncoder : IDisposable
    {
        public static ImageEncoder Create(ImagingFactory2 factory, Direct2D.Device device) => throw new PlatformNotSupportedException("WIC is a part of Windows.");
        public void WriteFrame(Direct2D.Image image, BitmapFrameEncode frameEncode) => throw new PlatformNotSupportedException("WIC is a part of Windows.");
        public void Dispose() { }
    }
}
#endif
