/*
 * Owns the Direct2D/Direct3D/DXGI objects, a DXGI PDF renderer and the page list used to show and
 * print PDF pages for a C1SsrsViewer. The constructor captures the view's logical DPI and builds
 * the device-independent factories before the device resources, because the Direct2D device is
 * created from the Direct2D factory. Device resources can be rebuilt later with
 * CreateDeviceResources, which re-binds the DocPageSource and every PageModel to the new DXGI
 * device. Printing needs CreatePrintControl before any PrintPage call, while DrawPreviewSurface
 * and PrintPage both fit a PDF page into a target area, keeping its aspect ratio and centring it.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using Windows.Data.Pdf;
using Windows.Graphics.Display;
using Windows.Graphics.Printing;
using Windows.UI.Core;

using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.Direct3D11;
using C1.Util.DX.DirectWrite;
using C1.Util.DX.DXGI;
using C1.Util.DX.WIC;

namespace C1.Xaml.SsrsViewer
{
    // this class contains all the document rendering related operations
    internal class Renderer : IDisposable
    {
        private C1SsrsViewer _viewer;

        // Direct2D rendering objects
        private PdfRendererNative _pdfRenderer;
        private PrintControl _printControl;
        private DeviceContext1 _context;

        // Direct3D
        private C1.Util.DX.Direct3D11.Device2 _d3dDevice;
        private C1.Util.DX.DXGI.Device _dxgiDevice;
        private C1.Util.DX.Direct2D.Device1 _d2dDevice;

        private C1.Util.DX.Direct2D.Factory2 _d2dFactory;

        // WIC
        private ImagingFactory2 _wicFactory;

        // DirectWrite
        private C1.Util.DX.DirectWrite.Factory _dwFactory;

        // pages
        private DocPageSource _docPage;
        private ObservableCollection<PageModel> _pages = new ObservableCollection<PageModel>();

        private float _dpi;

        internal Renderer(C1SsrsViewer viewer)
        {
            _viewer = viewer;
            // The DPI is read once from the current view, so the constructor has to run on a
            // thread that has a view; later DPI changes are not picked up here.
            _dpi = DisplayInformation.GetForCurrentView().LogicalDpi;

            // The page source is created before the device exists, and CreateDeviceResources then
            // gives it the DXGI device.
            _docPage = new DocPageSource(this);

            CreateDeviceIndependentResources();
            CreateDeviceResources();
        }

        /// <summary>
        /// FreeDeviceResources also closes any open print control before the devices it depends on
        /// are released.
        /// </summary>
        public void Dispose()
        {
            FreeDeviceResources();
            FreeDeviceIndependentResources();
            ClearPages();
        }

        internal DocPageSource DocPage
        {
            get { return _docPage; }
        }

        internal ObservableCollection<PageModel> Pages
        {
            get { return _pages; }
        }

        internal C1SsrsViewer Viewer
        {
            get { return _viewer; }
        }

        internal DeviceContext1 DeviceContext
        {
            get { return _context; }
        }

        internal C1.Util.DX.Direct2D.Device1 Device
        {
            get { return _d2dDevice; }
        }

        internal C1.Util.DX.DXGI.Device DxgiDevice
        {
            get { return _dxgiDevice; }
        }

        internal PdfRendererNative PdfRenderer
        {
            get { return _pdfRenderer; }
        }

        internal float Dpi
        {
            get { return _dpi; }
        }

        private void FreeDeviceIndependentResources()
        {
            DXUtil.Dispose(ref _d2dFactory);
            DXUtil.Dispose(ref _wicFactory);
            DXUtil.Dispose(ref _dwFactory);
        }

        private void CreateDeviceIndependentResources()
        {
            // Releasing first lets this method run again without leaking the previous factories.
            FreeDeviceIndependentResources();

            _d2dFactory = C1.Util.DX.Direct2D.Factory2.Create(C1.Util.DX.Direct2D.FactoryType.SingleThreaded);
            _wicFactory = ImagingFactory2.Create();
            _dwFactory = C1.Util.DX.DirectWrite.Factory.Create(C1.Util.DX.DirectWrite.FactoryType.Shared);
        }

        private void FreeDeviceResources()
        {
            ClosePrintControl();

            DXUtil.Dispose(ref _d3dDevice);
            DXUtil.Dispose(ref _dxgiDevice);

            DXUtil.Dispose(ref _pdfRenderer);
            DXUtil.Dispose(ref _d2dDevice);
            DXUtil.Dispose(ref _context);

            DXUtil.FreeDisposedShadowPointers();
        }

        internal void CreateDeviceResources()
        {
            // Any existing device objects are released first, so calling this again rebuilds the
            // whole device chain.
            FreeDeviceResources();

            // BGRA support is required for Direct2D to draw on Direct3D 11 surfaces.
            DeviceCreationFlags creationFlags = DeviceCreationFlags.BgraSupport;
            // Levels are listed from highest to lowest, and Direct3D picks the first one the
            // hardware supports.
            FeatureLevel[] featureLevels = new FeatureLevel[]
            {
                FeatureLevel._11_1,
                FeatureLevel._11_0,
                FeatureLevel._10_1,
                FeatureLevel._10_0,
                FeatureLevel._9_3,
                FeatureLevel._9_2,
                FeatureLevel._9_1,
            };

            // The base device is only needed to query the Direct3D 11.2 and DXGI interfaces, each
            // of which holds its own COM reference, so the base wrapper is released at the end of
            // the using block.
            using (C1.Util.DX.Direct3D11.Device device = C1.Util.DX.Direct3D11.Device.Create(DriverType.Hardware, creationFlags, featureLevels))
            {
                _d3dDevice = device.QueryInterface<C1.Util.DX.Direct3D11.Device2>();
                _dxgiDevice = device.QueryInterface<C1.Util.DX.DXGI.Device>();
            }

            _d2dDevice = C1.Util.DX.Direct2D.Device1.Create(_d2dFactory, _dxgiDevice);

            _pdfRenderer = C1.Util.DX.DXGI.DXGI.PdfCreateRenderer(_dxgiDevice);

            _context = DeviceContext1.Create(_d2dDevice, DeviceContextOptions.EnableMultithreadedOptimizations);
            _context.SetTextAntialiasMode(TextAntialiasMode.Grayscale);
            _context.SetUnitMode(UnitMode.Pixels);

            // Pages created before a device rebuild still hold the old device, so each one is
            // pointed at the new DXGI device.
            _docPage.SetDevice(_dxgiDevice);

            foreach (PageModel p in _pages)
            {
                p.SetDevice(_dxgiDevice);
            }
        }

        internal void Trim()
        {
            // Trim asks the driver to free temporary memory it allocated for this device; it needs
            // the DXGI 1.3 interface.
            using (var dxgiDevice3 = _dxgiDevice.QueryInterface<C1.Util.DX.DXGI.Device3>())
            {
                dxgiDevice3.Trim();
            }
        }

        internal void CreatePrintControl(IntPtr docPackageTarget, PrintControlProperties printControlProperties)
        {
            // The print control is built on the current Direct2D device and WIC factory, and
            // PrintPage adds pages to it.
            _printControl = PrintControl.Create(_d2dDevice, _wicFactory, docPackageTarget, printControlProperties);
        }

        internal void ClosePrintControl()
        {
            if (_printControl != null)
            {
                // Close finishes the print document before the wrapper is released, and the field
                // is reset so a second call does nothing.
                _printControl.Close();
                _printControl.Dispose();
                _printControl = null;
            }
        }

        // draws the specified pdf page into the print preview surface
        internal void DrawPreviewSurface(PdfPage pdfPage, UInt32 desiredJobPage, PrintPreviewDxgiPackageTarget previewTarget, float surfaceWidth, float surfaceHeight)
        {
            // Preview sizes are in 96-DPI units; for example, 612 at 144 DPI gives 918 pixels, and
            // the texture size is rounded up.
            float pixelWidth = surfaceWidth * _dpi / 96;
            float pixelHeight = surfaceHeight * _dpi / 96;
            Texture2DDescription desc = new Texture2DDescription(C1.Util.DX.DXGI.Format.B8G8R8A8_UNorm,
                (int)Math.Ceiling(pixelWidth),
                (int)Math.Ceiling(pixelHeight), 
                1, 1,
                BindFlags.ShaderResource | BindFlags.RenderTarget, 
                ResourceUsage.Default,
                CpuAccessFlags.None,
                1, 0, ResourceMiscFlags.None);

            Texture2D texture = Texture2D.Create(_d3dDevice, ref desc);
            
            // The surface holds its own reference to the texture, so the texture wrapper can be
            // released straight away.
            using (var surface = texture.QueryInterface<Surface>())
            {
                texture.Dispose();

                PdfRenderParams pdfRenderParams = PdfRenderParams.Default();
                Windows.Foundation.Size pdfsize = pdfPage.Size;
                pdfRenderParams.SourceRect = new RectF(0, 0, (float)pdfsize.Width, (float)pdfsize.Height);

                float destinationHeight = pixelHeight;
                float destinationWidth = pixelWidth;
                float aspectRatio = (float)(pdfsize.Width / pdfsize.Height);
                Point2L destinationOrigin = Point2L.Empty;

                // When the surface is relatively wider than the page, the page fills the height
                // and is centred horizontally. For example, an 800x600 surface at 96 DPI with a
                // page aspect of 0.7727 gives a width of 463.6 and an X origin of round(168.2) =
                // 168.
                if (surfaceWidth / surfaceHeight > aspectRatio)
                {
                    destinationWidth = aspectRatio * destinationHeight;
                    destinationOrigin.X = (int)Math.Round((pixelWidth - destinationWidth) / 2);
                }
                else
                {
                    // Otherwise the page fills the width and is centred vertically; an equal
                    // aspect ratio takes this branch with a Y origin of 0.
                    destinationHeight = destinationWidth / aspectRatio;
                    destinationOrigin.Y = (int)Math.Round((pixelHeight - destinationHeight) / 2);
                }

                pdfRenderParams.DestinationWidth = (int)Math.Round(destinationWidth);
                pdfRenderParams.DestinationHeight = (int)Math.Round(destinationHeight);

                // The destination rectangle is computed in physical pixels, matching the dpi-scaled
                // surface.
                _pdfRenderer.RenderPageToSurface(pdfPage, surface, destinationOrigin, ref pdfRenderParams);
                // The surface is passed at the same DPI that was used to scale it, so the preview
                // maps it back to its surface size.
                previewTarget.DrawPage(desiredJobPage, surface, _dpi, _dpi);
            }
        }

        // prints the specified pdf page to the given device context
        internal bool PrintPage(DeviceContext1 rt, PdfPage pdfPage, PrintPageDescription pageDesc)
        {
            // The same fit-and-centre logic as the preview is used, but here in page units with no
            // DPI scaling, and the destination size is truncated rather than rounded.
            Size2F pageSize = new Size2F(pageDesc.PageSize);
            Windows.Foundation.Size size = pdfPage.Size;

            float actualWidth = pageSize.Width;
            float actualHeight = pageSize.Height;

            float aspectRatio = (float)(size.Width / size.Height);
            float xOffset = 0, yOffset = 0;

            if (actualWidth / actualHeight > aspectRatio)
            {
                actualWidth = aspectRatio * actualHeight;
                xOffset = (float)((pageSize.Width - actualWidth) / 2);
            }
            else
            {
                actualHeight = actualWidth / aspectRatio;
                yOffset = (float)((pageSize.Height - actualHeight) / 2);
            }

            PdfRenderParams o = PdfRenderParams.Default();
            o.SourceRect = new RectF(0, 0, (float)size.Width, (float)size.Height);
            o.DestinationWidth = (int)actualWidth;
            o.DestinationHeight = (int)actualHeight;

            // The page is recorded into a command list instead of being drawn directly, because
            // the print control takes command lists as page content.
            C1.Util.DX.Direct2D.CommandList commandList = C1.Util.DX.Direct2D.CommandList.Create(rt);
            rt.SetTarget(commandList);

            rt.BeginDraw();
            // The translation places the fitted page in the middle of the printable page.
            rt.Transform = Matrix3x2.Translation(xOffset, yOffset);

            // render PDF page into command list
            _pdfRenderer.RenderPageToDeviceContext(pdfPage, rt, ref o);

            bool result = false;

            // Only when EndDraw reports success is the target detached, the list closed and the
            // page added; otherwise false is returned and nothing is added.
            if (rt.EndDraw(true))
            {
                rt.SetTarget(null);
                commandList.Close();

                // add command list to print control
                _printControl.AddPage(commandList, pageSize);
                result = true;
            }

            // The command list is disposed in both cases, whether or not it was added to the print
            // control.
            commandList.Dispose();
            return result;
        }
        
        internal void ClearPages()
        {
            // The page source is cleaned up before the page models are disposed and the list is
            // emptied.
            _docPage.CleanUp();

            for (int i = 0; i < _pages.Count; i ++)
                _pages[i].Dispose();
            _pages.Clear();
        }

        internal void AddPage(PdfPage pdfPage)
        {
            PageModel page = new PageModel(this, pdfPage);
            // Index equals the page's position in the list. This holds because pages are only
            // appended here and removed all at once by ClearPages.
            page.Index = _pages.Count;
            _pages.Add(page);
        }
    }
}
