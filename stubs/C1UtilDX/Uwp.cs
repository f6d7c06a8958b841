// Stand-in for C1.Util.DX (UWP side only, see C1UtilDX.csproj), written for the UWP FlexViewer (422: C1PageHolder's
// thumbnails on a XAML SurfaceImageSource, PrintDocumentSource's preview and print job): the value types' conversions to
// the Windows runtime's (RectF to Windows.Foundation.Rect, a print page's size, Windows.UI.Color), the XAML surface
// image source's native interface, and the print interop - the print system's COM interfaces of documentsource.h and
// printpreview.h, which the Windows SDK projection does not hold, and the package targets a preview or job is drawn to.
// For the SSRS viewer (540): the XAML virtual surface image source's native interface, the Windows runtime's PDF
// renderer (windows.data.pdf.interop.h: PdfCreateRenderer, its render parameters), the preview's InvalidatePreview and
// the device context's DPI and text antialiasing.
// Every native object throws PlatformNotSupportedException when made (DirectX and the print system are parts of Windows).
#if !NETFRAMEWORK
using System;

namespace C1.Util.DX
{
    public partial struct RectF
    {
        /// <summary>The rectangle as the Windows runtime's (position and size).</summary>
        public Windows.Foundation.Rect ToRect() => new Windows.Foundation.Rect(Left, Top, Math.Max(0, Width), Math.Max(0, Height));

        /// <summary>Scales every edge by a factor (position and size alike).</summary>
        public void Scale(float factor)
        {
            Left *= factor; Top *= factor;
            Right *= factor; Bottom *= factor;
        }

        /// <summary>A rectangle with every edge scaled by a factor.</summary>
        public static RectF Scale(RectF rect, float factor)
        {
            rect.Scale(factor);
            return rect;
        }
    }

    public partial struct RectL
    {
        /// <summary>The same edges in floats.</summary>
        public RectF ToRectF() => new RectF(Left, Top, Width, Height);
    }

    public partial struct ColorF
    {
        /// <summary>A Windows runtime colour (channels 0 to 255) as 0 to 1.</summary>
        public ColorF(Windows.UI.Color color) : this(color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f) { }
    }

    public partial struct Size2F
    {
        /// <summary>A Windows runtime size (a print page's) in floats.</summary>
        public Size2F(Windows.Foundation.Size size) : this((float)size.Width, (float)size.Height) { }
    }

    /// <summary>The native interface of a XAML SurfaceImageSource: Direct2D draws its pixels between BeginDraw and EndDraw.</summary>
    public class ISurfaceImageSourceNative : ComObject
    {
        public ISurfaceImageSourceNative(IntPtr p) : base(p) { }

        public void SetDevice(DXGI.Device device) => throw new PlatformNotSupportedException(NotSupported);

        /// <summary>The surface to draw an update rectangle into, and the offset of the rectangle in it.</summary>
        public HResult BeginDraw(RectL updateRect, out Point2L offset, out DXGI.Surface surface)
            => throw new PlatformNotSupportedException(NotSupported);

        public void EndDraw() => throw new PlatformNotSupportedException(NotSupported);
    }

    /// <summary>The native interface of a XAML VirtualSurfaceImageSource (the SSRS viewer's pages, 540): a surface image
    /// source that asks, through its updates-needed callback, for the rectangles that are shown and invalid.</summary>
    public class IVirtualSurfaceImageSourceNative : ISurfaceImageSourceNative
    {
        public IVirtualSurfaceImageSourceNative(IntPtr p) : base(p) { }

        public void SetUpdatesNeededHandler(Action handler) => throw new PlatformNotSupportedException(NotSupported);

        /// <summary>The rectangles to draw now.</summary>
        public RectL[] UpdateRectangles => throw new PlatformNotSupportedException(NotSupported);

        public void Resize(int width, int height) => throw new PlatformNotSupportedException(NotSupported);

        public void Invalidate(RectL updateRect) => throw new PlatformNotSupportedException(NotSupported);
    }

    /// <summary>How the Windows runtime's PDF renderer (windows.data.pdf.interop.h) draws a page: the part of the page in
    /// its points, the pixel size it is drawn at, the background and whether it is drawn for a high contrast theme.</summary>
    public struct PdfRenderParams
    {
        public RectF SourceRect;
        public int DestinationWidth;
        public int DestinationHeight;
        public ColorF BackgroundColor;
        public bool IgnoreHighContrast;

        /// <summary>The renderer's defaults: the whole page at its size, on white.</summary>
        public static PdfRenderParams Default() => new PdfRenderParams { BackgroundColor = ColorF.White, IgnoreHighContrast = true };
    }

    /// <summary>The Windows runtime's PDF page renderer (IPdfRendererNative) on a DXGI device.</summary>
    public class PdfRendererNative : ComObject
    {
        public PdfRendererNative(IntPtr p) : base(p) { }

        public void RenderPageToSurface(Windows.Data.Pdf.PdfPage page, DXGI.Surface surface, Point2L offset, ref PdfRenderParams renderParams)
            => throw new PlatformNotSupportedException(NotSupported);

        public void RenderPageToDeviceContext(Windows.Data.Pdf.PdfPage page, Direct2D.DeviceContext1 context, ref PdfRenderParams renderParams)
            => throw new PlatformNotSupportedException(NotSupported);
    }

    /// <summary>The print system's document source (documentsource.h): hands it the preview pages and the printed document.</summary>
    public interface IPrintDocumentPageSource
    {
        void GetPreviewPageCollection(IntPtr docPackageTarget, out IPrintPreviewPageCollection docPageCollection);
        void MakeDocument(object printTaskOptions, IntPtr docPackageTarget);
    }

    /// <summary>The print preview's pages (printpreview.h): counted by Paginate, each drawn on request by MakePage.</summary>
    public interface IPrintPreviewPageCollection
    {
        void Paginate(uint currentJobPage, object printTaskOptions);
        void MakePage(uint desiredJobPage, float width, float height);
    }

    /// <summary>Whether a preview's page count is final.</summary>
    public enum PageCountType { Final, Intermediate, FinalPageCount = Final, IntermediatePageCount = Intermediate }

    /// <summary>The print system's document package target (a print job or a preview).</summary>
    public class PrintDocumentPackageTarget : ComObject
    {
        public PrintDocumentPackageTarget(IntPtr p) : base(p) { }
    }

    /// <summary>The DXGI preview target of a package: preview pages are drawn to it as surfaces.</summary>
    public class PrintPreviewDxgiPackageTarget : ComObject
    {
        public PrintPreviewDxgiPackageTarget(IntPtr p) : base(p) { }

        public static PrintPreviewDxgiPackageTarget Create(PrintDocumentPackageTarget target)
            => throw new PlatformNotSupportedException(NotSupported);

        public void SetJobPageCount(PageCountType countType, uint count) => throw new PlatformNotSupportedException(NotSupported);

        public void DrawPage(uint jobPageNumber, DXGI.Surface pageImage, float dpiX, float dpiY)
            => throw new PlatformNotSupportedException(NotSupported);

        /// <summary>Asks the print preview to draw its pages again (their range or options changed).</summary>
        public void InvalidatePreview() => throw new PlatformNotSupportedException(NotSupported);
    }
}

namespace C1.Util.DX.DXGI
{
    /// <summary>The PDF interop's entry point on a DXGI device (PdfCreateRenderer, windows.data.pdf.interop.h).</summary>
    public static class DXGI
    {
        public static PdfRendererNative PdfCreateRenderer(Device device) => throw new PlatformNotSupportedException(ComObject.NotSupported);
    }
}

namespace C1.Util.DX.Direct2D
{
    /// <summary>How a device context smooths text.</summary>
    public enum TextAntialiasMode { Default, ClearType, Grayscale, Aliased }

    public partial class DeviceContext
    {
        /// <summary>The dots per inch the context draws at (a viewer's page at its zoom).</summary>
        public void SetDpi(float dpiX, float dpiY) { }

        public void SetTextAntialiasMode(TextAntialiasMode mode) { }
    }
}
#endif
