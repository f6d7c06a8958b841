/*
 * Wraps a Windows.Data.Pdf page and renders it into XAML bitmaps, either as the whole page fitted
 * to a paper size or as one tile of a grid that depends on the zoom. Both render paths write into
 * an in-memory stream, flush it, load it into a BitmapImage and then dispose the stream. The tile
 * path also divides its pixel size by the display scale from GetScaleFactor.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace C1.Xaml.PdfViewer
{
  internal class SystemPdfPage
  {
    Windows.Data.Pdf.PdfPage _pdfPage;
    internal int PageIndex
    {
      get
      {
        // Without a page, the index falls back to 0 and PageSize to an empty size.
        if (_pdfPage == null) return 0;
        return (int)_pdfPage.Index;
      }
    }
    internal Windows.Foundation.Size PageSize
    {
      get
      {
        if (_pdfPage == null)
          return new Windows.Foundation.Size();
        return new Windows.Foundation.Size(_pdfPage.Size.Width, _pdfPage.Size.Height);
      }
    }
    /// <summary>
    /// This is the box that the whole-page render fits into; if it has a zero width or height, the
    /// page renders at its own size.
    /// </summary>
    internal Windows.Foundation.Size paperSize
    {
      get;
      set;
    }

    public SystemPdfPage(Windows.Data.Pdf.PdfPage pdfPage, Windows.Foundation.Size paperSize)
    {
      _pdfPage = pdfPage;
      this.paperSize = paperSize;
    }
    internal void ConvertPageToImage(Windows.UI.Xaml.Controls.Image image)
    {
      Windows.UI.Xaml.Media.Imaging.BitmapImage bitmapImage = new Windows.UI.Xaml.Media.Imaging.BitmapImage();
      var randomStream = new Windows.Storage.Streams.InMemoryRandomAccessStream();
      try
      {
        Windows.Data.Pdf.PdfPageRenderOptions option = new Windows.Data.Pdf.PdfPageRenderOptions();
        // The smaller ratio keeps the aspect ratio. For example, a 612x792 page and a 1224x1584
        // paper give min(2, 2) = 2, so the page renders at 1224x1584.
        var scaleForPage = Math.Min(paperSize.Width / PageSize.Width, paperSize.Height / PageSize.Height);
        if (scaleForPage == 0)
          scaleForPage = 1;
        option.DestinationHeight = (uint)(PageSize.Height * scaleForPage);
        option.DestinationWidth = (uint)(PageSize.Width * scaleForPage);
        // The calling thread blocks until the render finishes. The continuation sets the event
        // whether the task completed or faulted, so WaitOne returns in both cases.
        System.Threading.ManualResetEvent manualResetEvent = new System.Threading.ManualResetEvent(false);
        System.Threading.Tasks.Task.Run(async () =>
        {
          await _pdfPage.RenderToStreamAsync(randomStream, option);
          await randomStream.FlushAsync();
        }).ContinueWith(x =>
        {
          manualResetEvent.Set();
        });
        manualResetEvent.WaitOne();
        manualResetEvent.Dispose();
        // SetSource has to read the stream here, before the finally block disposes it.
        bitmapImage.SetSource(randomStream);
        image.Source = bitmapImage;
      }
      catch (Exception) 
      {
      }
      finally
      {
        randomStream.Dispose();
        randomStream = null;
      }
    }
    internal async Task<Windows.UI.Xaml.Media.Imaging.BitmapImage> ConvertPageToImage(int row, int column, double zoom)
    {
      // A missing page, or any failure below, returns null, so callers must handle a null bitmap.
      if (_pdfPage == null) return null;
      Windows.UI.Xaml.Media.Imaging.BitmapImage bitmapImage = new Windows.UI.Xaml.Media.Imaging.BitmapImage();
      var randomStream = new Windows.Storage.Streams.InMemoryRandomAccessStream();
      try
      {
        Windows.Data.Pdf.PdfPageRenderOptions option = new Windows.Data.Pdf.PdfPageRenderOptions();
        // The page is split into an x-by-x grid. For zoom 2.5, x = 3, and cell (row 1, column 2)
        // starts at two thirds of the page width and one third of its height.
        var x = (int)Math.Ceiling(zoom);
        var cellWidth = PageSize.Width / x;
        var cellHeight = PageSize.Height / x;

        var rect = new Windows.Foundation.Rect(column * cellWidth, row * cellHeight, cellWidth, cellHeight);
        var scaleFactor = GetScaleFactor();
        // For example, a 612-wide page at zoom 2.5 on a 150% display gives 612 * 2.5 / 3 / 1.5 =
        // 340 pixels for each tile.
        option.DestinationHeight = (uint)(PageSize.Height * zoom / x / scaleFactor);
        option.DestinationWidth = (uint)(PageSize.Width * zoom / x / scaleFactor);
        option.SourceRect = rect;
        await _pdfPage.RenderToStreamAsync(randomStream, option);
        await randomStream.FlushAsync();
        bitmapImage.SetSource(randomStream);
        return bitmapImage;
      }
      catch (Exception) 
      {
        return null;
      }
      finally
      {
        randomStream.Dispose();
        randomStream = null;
      }
    }

    private double GetScaleFactor()
    {
      // The result belongs to the view of the calling thread, so this must run on a UI thread.
      var _displayInformation = Windows.Graphics.Display.DisplayInformation.GetForCurrentView();
      double factor = 1;
      // Scales not listed take their factor from the enum value, which is the percentage.
      switch (_displayInformation.ResolutionScale)
      {
        case Windows.Graphics.Display.ResolutionScale.Invalid:
        case Windows.Graphics.Display.ResolutionScale.Scale100Percent:
          factor = 1.0;
          break;
        case Windows.Graphics.Display.ResolutionScale.Scale140Percent:
          factor = 1.4;
          break;
        case Windows.Graphics.Display.ResolutionScale.Scale150Percent:
          factor = 1.5;
          break;
        case Windows.Graphics.Display.ResolutionScale.Scale160Percent:
          factor = 1.6;
          break;
        case Windows.Graphics.Display.ResolutionScale.Scale180Percent:
          factor = 1.8;
          break;
        case Windows.Graphics.Display.ResolutionScale.Scale225Percent:
          factor = 2.25;
          break;
        default:
          factor = (int)_displayInformation.ResolutionScale / 100.0;
          break;
      }
      return factor;
    }
  }
}
