/*
 * Connects the viewer pane to Windows printing. The print system first calls
 * GetPreviewPageCollection to supply a preview package target, then Paginate to learn the job page
 * count, then MakePage for each preview page; MakeDocument renders the real job. Preview pages are
 * rasterized into a texture surface fitted to the preview area with the page's aspect ratio kept,
 * while printed pages are recorded as Direct2D command lists and added to a PrintControl. Pages
 * come either from the whole document or from the pane's page range mapping, with 1-based job page
 * numbers turned into 0-based page indices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Windows.Graphics.Printing;
using Windows.UI.Core;
using Windows.Foundation;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.Direct3D11;
using C1.Util.DX.DXGI;
using C1.Util.DX.WIC;
using C1.Xaml.Document;
using C1.Xaml.Document.Util;

namespace C1.Xaml.FlexViewer
{
  internal class PrintDocumentSource : IPrintDocumentSource, IPrintDocumentPageSource, IPrintPreviewPageCollection
  {
    private C1FlexViewerPane _fvp;
    private PrintPreviewDxgiPackageTarget _dxgiPreviewTarget;
    /// <summary>
    /// Holds the 1-based document page numbers in job order, copied from the page range by
    /// Paginate; it stays null when all pages print or the range is invalid.
    /// </summary>
    private List<int> _mappingList;
    private PrintControl _printControl;
    /// <summary>
    /// Page drawn when MakePage receives uint.MaxValue as the job page.
    /// </summary>
    private uint _defaultPageNumber = 1;

    /// <summary>
    /// Set only when Paginate ran with a preview target present, and reset by ClearPreviewTarget;
    /// MakePage draws nothing while it is false.
    /// </summary>
    private bool _paginateCalled;

    internal PrintDocumentSource(C1FlexViewerPane fvp)
    {
      this._fvp = fvp;
    }

    internal void ClearPreviewTarget()
    {
      // Resetting the flag with the target means previews against a new target wait for a fresh
      // Paginate.
      DXUtil.Dispose(ref this._dxgiPreviewTarget);
      this._paginateCalled = false;
    }

    internal void SetDefaultPageNumber(uint pageNumber)
    {
      this._defaultPageNumber = pageNumber;
    }

    internal PrintPreviewDxgiPackageTarget DxgiPackageTarget
    {
      get
      {
        return this._dxgiPreviewTarget;
      }
    }

    #region ** IPrintDocumentPageSource implementation

    void IPrintDocumentPageSource.GetPreviewPageCollection(IntPtr docPackageTargetPtr, out IPrintPreviewPageCollection docPageCollection)
    {
      // The reference count is raised before the pointer is wrapped, because the wrapper is
      // disposed right after the preview target is built from it.
      Marshal.AddRef(docPackageTargetPtr);
      this.ClearPreviewTarget();
      PrintDocumentPackageTarget docPackageTarget = new PrintDocumentPackageTarget(docPackageTargetPtr);
      this._dxgiPreviewTarget = PrintPreviewDxgiPackageTarget.Create(docPackageTarget);
      docPackageTarget.Dispose();
      // The same object is handed back as the page collection, so Paginate and MakePage below
      // receive the preview calls.
      docPageCollection = this;
    }

    void IPrintDocumentPageSource.MakeDocument(object printTaskOptions, IntPtr docPackageTargetPtr)
    {
      PrintTaskOptions taskOptions = (PrintTaskOptions)printTaskOptions;

      // Description 0 only supplies the raster DPI, taking the lower axis, e.g. 600 x 300 DPI
      // gives 300.
      PrintPageDescription pageDesc = taskOptions.GetPageDescription(0);
      PrintControlProperties properties = new PrintControlProperties()
      {
        FontSubset = PrintFontSubsetMode.Default,
        RasterDPI = (float)Math.Min(pageDesc.DpiX, pageDesc.DpiY),
        ColorSpace = ColorSpace.Srgb,
      };
      var host = this._fvp.Host;
      var rt = DeviceContext1.Create(host.D2DDevice, DeviceContextOptions.None);
      // The print control has to exist before PrintPage runs, since each page is added to it.
      this.CreatePrintControl(docPackageTargetPtr, properties);
      bool ok = true;
      try
      {
        if (this._fvp.PrintAllPages)
        {
          var pageCount = this._fvp.PageCountInternal;
          // Job pages are 1-based, so document page i is described by job page i + 1.
          for (int i = 0; i < pageCount; i++)
          {
            pageDesc = taskOptions.GetPageDescription((uint)i + 1);
            if (!this.PrintPage(rt, this._fvp.DocumentSourceInternal.GetPage(i), pageDesc))
            {
              ok = false;
              // A failed page stops the loop; ok = false makes ClosePrintControl dispose without
              // closing the job, and the host handles the lost device.
              host.HandleDeviceLost();
              break;
            }
          }
        }
        else
        {
          var range = this._fvp.PageRange;
          if (range != null && range.IsValid)
          {
            // Mapping entries are 1-based document numbers, used directly for the description and
            // minus one for GetPage.
            foreach (var i in range.PageMapping)
            {
              pageDesc = taskOptions.GetPageDescription((uint)i);
              if (!this.PrintPage(rt, this._fvp.DocumentSourceInternal.GetPage(i - 1), pageDesc))
              {
                ok = false;
                host.HandleDeviceLost();
                break;
              }
            }
          }
        }
      }
      finally
      {
        // Runs even when drawing throws, so the print control and the temporary device context are
        // always released.
        this.ClosePrintControl(ok);
        rt.Dispose();
      }

      DXUtil.FreeDisposedShadowPointers();
    }

    void IPrintPreviewPageCollection.Paginate(uint currentJobPage, object printTaskOptions)
    {
      // Cleared first so that, with no preview target, the flag stays false and MakePage ignores
      // requests.
      this._paginateCalled = false;
      this._mappingList = null;
      if (this._dxgiPreviewTarget != null)
      {
        if (this._fvp.PrintAllPages)
        {
          this._dxgiPreviewTarget.SetJobPageCount(PageCountType.Final, (uint)this._fvp.PageCountInternal);
        }
        else
        {
          var range = this._fvp.PageRange;
          if (range != null && range.IsValid)
          {
            // A snapshot of the mapping lets MakePage turn a job position into a document page;
            // with an invalid range no count is set and the mapping stays null.
            this._mappingList = range.PageMapping.ToList();
            this._dxgiPreviewTarget.SetJobPageCount(PageCountType.Final, (uint)this._mappingList.Count);
          }
        }
        this._paginateCalled = true;
      }
    }

    void IPrintPreviewPageCollection.MakePage(uint desiredJobPage, float width, float height)
    {
      if (this._paginateCalled && width > 0 && height > 0)
      {
        if (desiredJobPage == uint.MaxValue)
        {
          desiredJobPage = this._defaultPageNumber;
        }

        // E.g. job page 3 becomes index 2, which in range mode selects _mappingList[2].
        int pageIndex = (int)desiredJobPage - 1;
        using (var manualResetEvent = new ManualResetEvent(false))
        {
          // Drawing is done on the pane's dispatcher thread while the calling thread blocks on the
          // event, which the continuation sets whether the task succeeded or faulted.
          Task.Run(async () =>
          {
            await this._fvp.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
            {
              C1Page page = null;
              if (this._fvp.PrintAllPages)
              {
                page = this._fvp.DocumentSourceInternal.GetPage(pageIndex);
              }
              else if (this._mappingList != null && pageIndex >= 0 && pageIndex < this._mappingList.Count)
              {
                // Mapping entries are 1-based, hence the minus one.
                page = this._fvp.DocumentSourceInternal.GetPage(this._mappingList[pageIndex] - 1);
              }

              if (page != null)
              {
                this.DrawPreviewSurface(page, desiredJobPage, this._dxgiPreviewTarget, width, height);
              }

              DXUtil.FreeDisposedShadowPointers();
            });
          // Same as async void, but with an exception handler
          }).ContinueWith(t => manualResetEvent.Set());

          // Make making document sync
          manualResetEvent.WaitOne();
        }
      }
    }
    #endregion

    #region ** PrintControl methods
    internal void CreatePrintControl(IntPtr docPackageTarget, PrintControlProperties printControlProperties)
    {
      var imgfctory = this._fvp.Host.WICFactory;
      this._printControl = PrintControl.Create(_fvp.Host.D2DDevice, imgfctory, docPackageTarget, printControlProperties);
    }

    internal void ClosePrintControl(bool closePrintJob)
    {
      if (this._printControl != null)
      {
        // Close is attempted only when every page succeeded; an exception from it is reported
        // through the pane's OperationError on the dispatcher instead of being thrown.
        if (closePrintJob)
        {
          try
          {
            this._printControl.Close();
          }
          catch (Exception ex)
          {
            var t = this._fvp.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () => 
            {
              this._fvp.OnOperationError(new OperationErrorEventArgs(this._fvp, ex, FlexViewerErrorOperation.Print));
            }).AsTask();
          }
        }
        // Disposed and cleared whether or not the job was closed, so the next MakeDocument creates
        // a new one.
        this._printControl.Dispose();
        this._printControl = null;
      }
    }
    #endregion

    #region ** draw methods
    /// <summary>
    /// 将一个   C1PageView格式的页绘制到一个打印预览Surface上，保持原始纵横比
    /// </summary>
    /// <param name="page">要绘制的页</param>
    /// <param name="desiredJobPage">期望打印的页，用于 PrintPreviewDxgiPackageTarget.DrawPage()方法</param>
    /// <param name="previewTarget">用于打印预览的IDXGI格式包目标</param>
    /// <param name="surfaceWidth">目标Surface区域的宽</param>
    /// <param name="surfaceHeight">目标Surface区域的高</param>
    internal void DrawPreviewSurface(C1Page page, uint desiredJobPage, PrintPreviewDxgiPackageTarget previewTarget, float surfaceWidth, float surfaceHeight)
    {
      // The surface is scaled by Rppvp and rounded to whole pixels, e.g. 400.6 becomes 401.
      float zoomFactor = this._fvp.Rppvp;
      surfaceWidth *= zoomFactor;
      surfaceHeight *= zoomFactor;
      var td = new Texture2DDescription(
        Format.B8G8R8A8_UNorm,
        (int)(surfaceWidth + 0.5f), (int)(surfaceHeight + 0.5f), 1, 1,
        BindFlags.RenderTarget | BindFlags.ShaderResource,
        ResourceUsage.Default,
        CpuAccessFlags.None,
        1, 0,
        ResourceMiscFlags.None);
      var host = this._fvp.Host;
      var texture = Texture2D.Create(host.D3DDevice, ref td);
      // Only the DXGI surface is kept; it is disposed at the end of this method.
      var surface = texture.QueryInterface<Surface>();
      texture.Dispose();

      var docunitType = page.Document.MeasurementUnits;
      float pageHeight = (float)Unit.Convert(page.FullHeight, docunitType, UnitTypeEnum.Px) * zoomFactor;
      float pageWidth = (float)Unit.Convert(page.FullWidth, docunitType, UnitTypeEnum.Px) * zoomFactor;
      var renderRect = new C1.Util.DX.RectF(0, 0, pageWidth, pageHeight);

      // Fit example with zoom 1: surface 800x600 (ratio 1.33) and page 400x800 (ratio 0.5) take
      // the first branch, giving fitWidth 300, scale 0.75 and posX (800 - 300) / 2 / 0.75 = 333.3,
      // so the scaled page is centered with 250 px on each side.
      float ratioSurface = surfaceWidth / surfaceHeight;
      float ratioPage = pageWidth / pageHeight;
      float posX = 0, posY = 0;
      float scale;
      if (ratioSurface > ratioPage)
      {
        float fitWidth = ratioPage * surfaceHeight;
        scale = zoomFactor * surfaceHeight / pageHeight;
        posX = (surfaceWidth - fitWidth) / 2.0f / scale;
      }
      else
      {
        float fitHeight = surfaceWidth / ratioPage;
        scale = zoomFactor * surfaceWidth / pageWidth;
        posY = (surfaceHeight - fitHeight) / 2.0f / scale;
      }

      // Drawing reuses the host's shared device context, aimed at a bitmap over the surface and
      // reset to no target after EndDraw.
      var rt = host.DeviceContext;
      var target = C1.Util.DX.Direct2D.Bitmap1.Create(rt, surface);
      rt.SetTarget(target);
      target.Dispose();

      rt.BeginDraw();
      rt.Clear(null);

      var attr = DrawAttrs.Default;
      rt.Transform = Matrix3x2.Scale(scale);

      // The offset is in unscaled page units, because the scale transform is applied afterwards.
      renderRect.Offset(posX, posY);

      page.Draw(host.Graphics, new Windows.Foundation.Point(posX, posY), renderRect.ToRect(),
        null, attr);

      rt.Transform = Matrix3x2.Identity;
      bool ok = rt.EndDraw(true);
      rt.SetTarget(null);
      if (ok)
      {
        try
        {
          // The DPI passed is 96 times the zoom, matching the surface's pixel density; an
          // ArgumentException from DrawPage leaves that preview page undrawn.
          zoomFactor *= 96f;
          previewTarget.DrawPage(desiredJobPage, surface, zoomFactor, zoomFactor);
        }
        catch (ArgumentException)
        {
        }
      }
      surface.Dispose();
      if (!ok)
      {
        // Handled only after the surface is disposed.
        host.HandleDeviceLost();
      }
    }

    internal bool PrintPage(DeviceContext1 rt, C1Page page, PrintPageDescription pageDesc)
    {
      // Same fit as the preview but without zoom, and ratio is reused to hold the scale, e.g.
      // printable 816x1056 with a 1056x816 page gives height 630.5, scale 0.773 and posY 275.2.
      var size = new C1.Util.DX.Size2F(pageDesc.PageSize);
      float width = size.Width;
      float height = size.Height;

      var docunitType = page.Document.MeasurementUnits;
      float pageHeight = (float)Unit.Convert(page.FullHeight, docunitType, UnitTypeEnum.Px);
      float pageWidth = (float)Unit.Convert(page.FullWidth, docunitType, UnitTypeEnum.Px);
      var renderRect = new C1.Util.DX.RectF(0, 0, pageWidth, pageHeight);
      float ratio = pageWidth / pageHeight;
      float posX = 0, posY = 0;
      if (width / height > ratio)
      {
        width = ratio * height;
        ratio = height / pageHeight;
        posX = (size.Width - width) / 2.0f / ratio;
      }
      else
      {
        height = width / ratio;
        ratio = width / pageWidth;
        posY = (size.Height - height) / 2.0f / ratio;
      }

      // The page is recorded into a command list, which is closed after a successful EndDraw and
      // before AddPage.
      var cl = CommandList.Create(rt);
      rt.SetTarget(cl);

      rt.BeginDraw();
      var attr = DrawAttrs.Default;
      rt.Transform = Matrix3x2.Scale(ratio);

      renderRect.Offset(posX, posY);
      bool ok = false;
      PageSetHost host = this._fvp.Host;
      using (var graphics = new C1DXGraphics(rt, host.D2DDevice, host.DXGIDevice, host.D2DFactory, host.WICFactory, host.DWFactory))
      {
        // A dedicated graphics object over the print context is marked as printing for this page.
        graphics.Printing = true;
        page.Draw(graphics, new Windows.Foundation.Point(posX, posY), renderRect.ToRect(), null, attr);
        rt.Transform = Matrix3x2.Identity;
        if (rt.EndDraw(true))
        {
          rt.SetTarget(null);
          cl.Close();

          try
          {
            // A failure here is reported through OperationError on the dispatcher and leaves ok
            // false, which stops MakeDocument.
            this._printControl.AddPage(cl, size);
            ok = true;
          }
          catch (Exception ex)
          {
            var _ = this._fvp.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
            {
              this._fvp.OnOperationError(new OperationErrorEventArgs(this._fvp, ex, FlexViewerErrorOperation.Print));
            }).AsTask();
          }
        }
      }
      // Disposed on every path, including a failed EndDraw.
      cl.Dispose();

      return ok;
    }
    #endregion
  }
}
