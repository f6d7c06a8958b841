/*
 * Runs the viewer's asynchronous work: routing toolbar commands, creating print tasks and building
 * a PDF rendition of the report. GetPdfBytes asks the report session for PDF content sized from
 * the current page settings, GeneratePdfPrintDoc loads those bytes into a PdfDocument through an
 * in-memory stream, and GenerateAndLoadPdfPrintDoc caches that document, hands its pages to the
 * renderer and swaps the visible container from the RPL view to the PDF view. The command handlers
 * first locate the owning viewer, then await the matching viewer operation.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Windows.Data.Pdf;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Graphics.Printing;
using Windows.Storage.Streams;
using Windows.System;
using Windows.UI.Core;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using C1.Xaml.Ssrs;
using PageLayout = C1.Xaml.Ssrs.PageLayout;
using C1.Xaml.Document;

namespace C1.Xaml.SsrsViewer
{
    public partial class C1SsrsViewer : Control, IC1HighlightingManager
    {
        #region Asynchronous

        /// <summary>
        /// Creates the print task for the current report when printing is enabled.
        /// </summary>
        /// <returns></returns>
        internal async Task<PrintTask> CreatePrintTask(PrintTaskRequestedEventArgs args)
        {
            // When printing is disabled no print task is created and null is returned.
            if (_printingEnabled)
            {
                PrintTask printTask = null;

                printTask = args.Request.CreatePrintTask(_reportTitle, OnPrintTaskSourceRequested);

                // The completion handler is attached before the PDF setup is dispatched, so it is
                // in place before the task is returned.
                printTask.Completed += OnPrintTaskCompleted;
                // SetupPrintPdf runs through the control's dispatcher, and the method waits for
                // that call before handing back the task.
                await this.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () => SetupPrintPdf());

                return printTask;
            }

            return null;
        }

        /// <summary>
        /// Handles the refresh, print, export and zoom commands.
        /// </summary>
        internal static async void OnCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // The sender may be the viewer or an element inside it, so the nearest C1SsrsViewer
            // ancestor is used as a fallback. If neither is found, the command is ignored.
            C1SsrsViewer viewer = sender as C1SsrsViewer ?? VTreeHelper.GetParentOfType(sender as DependencyObject, typeof(C1SsrsViewer)) as C1SsrsViewer;
            if (viewer != null)
            {
                ICommand command = e.Command;
                // Commands are matched by reference, and any command not listed here does nothing.
                if (command == RefreshCommand)
                {
                    await viewer.RefreshView();
                }
                else if (command == PrintCommand)
                {
                    await viewer.ShowPrintUI();
                }
                else if (command == SaveAsCommand)
                {
                    await viewer.ShowExportUI();
                }
                else if (command == ZoomInCommand)
                {
                    await viewer.ZoomIn();
                }
                else if (command == ZoomOutCommand)
                {
                    await viewer.ZoomOut();
                }
            }
        }

        /// <summary>
        /// Handles the page navigation commands.
        /// </summary>
        protected static async void OnPreviousNextPageCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Uses the same viewer lookup as OnCommand, so commands raised from child elements
            // reach the owning viewer.
            C1SsrsViewer viewer = sender as C1SsrsViewer ?? VTreeHelper.GetParentOfType(sender as DependencyObject, typeof(C1SsrsViewer)) as C1SsrsViewer;

            if (viewer != null)
            {
                ICommand command = e.Command;

                if (command == NextPageCommand)
                {
                    await viewer.NextPage();
                }
                else if (command == LastPageCommand)
                {
                    await viewer.LastPage();
                }
                else if (command == PreviousPageCommand)
                {
                    await viewer.PreviousPage();
                }
                else if (command == FirstPageCommand)
                {
                    await viewer.FirstPage();
                }
            }
        }

        /// <summary>
        /// Generates the PDF print document when needed and loads its pages into the viewer.
        /// </summary>
        protected async Task<bool> GenerateAndLoadPdfPrintDoc()
        {
            // The document is rebuilt when the SetFlags call on the dirty-PDF flag returns true or
            // when no document is cached yet.
            if (SetFlags(FLAG_DirtyPdf, false) || _pdfPrintDoc == null)
            {
                // The cached document is dropped first, so a failed generation leaves nothing
                // cached.
                _pdfPrintDoc = null;
                PdfDocument pdfPrintDoc = null;
                IsLoading = true;

                try
                {
                    pdfPrintDoc = await GeneratePdfPrintDoc();
                }
                catch (Exception e)
                {
                    // A generation error is passed to SetDirty and reported as false instead of
                    // being rethrown.
                    SetDirty(e);
                    return false;
                }
                IsLoading = false;

                // Pages from the previous document are cleared before the new one is stored.
                ClearPdfDocument();
                _pdfPrintDoc = pdfPrintDoc;
            }

            // This is still null when GetPdfBytes produced no content, for example before
            // parameters are set.
            if (_pdfPrintDoc == null)
            {
                return false;
            }

            uint num = _pdfPrintDoc.PageCount;
            // Pages are added in order, so a three-page document adds indices 0, 1 and 2.
            for (uint i = 0; i < num; i++)
            {
                _renderer.AddPage(_pdfPrintDoc.GetPage(i));
            }

            UpdateNavigationButtons();

            // The RPL view is hidden and the PDF item list is shown, bound to the renderer's page
            // collection.
            _rplContainer.Visibility = Visibility.Collapsed;
            _pdfContainer.Visibility = Visibility.Visible;

            _imagePage.Source = null;
            _pdfContainer.ItemsSource = _renderer.Pages;

            // Display starts at page index 0 after loading.
            await ShowPage(0, true, false);
            return true;
        }

        private async Task<PdfDocument> GeneratePdfPrintDoc()
        {
            PdfDocument result = null;

            var content = await GetPdfBytes();
            // Null or empty content yields a null document rather than an exception.
            if (content != null && content.Length > 0)
            {
                var stream = new InMemoryRandomAccessStream();
                var outputStream = stream.AsStreamForWrite();

                outputStream.Write(content, 0, content.Length);
                // The write is flushed so all bytes are in the in-memory stream before PdfDocument
                // reads it.
                outputStream.Flush();

                content = null;

                result = await PdfDocument.LoadFromStreamAsync(stream);
            }

            return result;
        }

        protected async Task<byte[]> GetPdfBytes()
        {
            byte[] content = null;

            // PDF bytes are requested only after report parameters have been set; otherwise the
            // result is null.
            if (GetFlags(FLAG_ParametersSet))
            {
                PageSettings page = _pageSettings;

                double width = page.PaperWidth;
                double height = page.PaperHeight;

                // In landscape, width and height are swapped, so an 8.5 by 11 paper becomes 11
                // wide and 8.5 high.
                if (page.IsLandscape)
                {
                    double gap = width;
                    width = height;
                    height = gap;
                }

                PageLayout layout = new PageLayout();

                layout.PageWidth = width;
                layout.PageHeight = height;
                layout.MarginTop = page.TopMargin;
                layout.MarginBottom = page.BottomMargin;
                layout.MarginLeft = page.LeftMargin;
                layout.MarginRight = page.RightMargin;
                layout.Columns = page.Columns;
                layout.ColumnSpacing = page.ColumnSpacing;

                // The page range passed runs from 0 to int.MaxValue, with the layout built above
                // applied to the PDF output.
                content = await _ssrsSource.ReportSession.GetContentAsync(0, int.MaxValue, ReportSession.ReportFormat.Pdf, layout);
            }

            return content;
        }
        #endregion

    }
}
