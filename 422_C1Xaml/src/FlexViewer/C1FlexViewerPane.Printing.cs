// Written from its caller, the pane's print command (C1FlexViewerPane.TemplateCommandsAndDocumentSource.cs, InitCommands): the document to print,
// its export as a PDF stream (the source's own PDF export provider), the print helper that hands the PDF to the
// system's print UI (Windows.Graphics.Printing, each page rendered by Windows.Data.Pdf), and the info message shown
// when no printer takes the job (a MessageDialog). No part holds these.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using C1.Xaml.Document;
using C1.Xaml.Document.Export;
using Windows.Data.Pdf;
using Windows.Graphics.Printing;
using Windows.Storage.Streams;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Printing;
using Windows.Foundation;

namespace C1.Xaml.FlexViewer
{
    public partial class C1FlexViewerPane
    {
        /// <summary>
        /// The pages chosen for printing when not all are printed (PrintDocumentSource reads it): null, as the pane
        /// prints every page; 540's CustomPageRange, which parses such a choice, is nested in the SSRS viewer.
        /// </summary>
        internal PrintPageRange PageRange { get; set; }

        /// <summary>Page numbers (1-based, ascending, each once) chosen for printing.</summary>
        internal sealed class PrintPageRange
        {
            internal PrintPageRange(IEnumerable<int> pages)
            {
                if (pages != null && pages.All(p => p > 0))
                    PageMapping = new SortedSet<int>(pages);
            }

            public SortedSet<int> PageMapping { get; }

            public bool IsValid => PageMapping != null && PageMapping.Count > 0;
        }

        /// <summary>The document the print command prints: the pane's source once it has pages, else null.</summary>
        private BeldaTorSource DocumentSourceForPrinting
        {
            get
            {
                var ds = DocumentSourceInternal;
                return ds != null && ds.PageCount > 0 ? ds : null;
            }
        }

        /// <summary>The document exported as PDF into a memory stream (at its start); null when it has no PDF export.</summary>
        private static Stream CreateDocumentStreamWinRT(BeldaTorSource docSource)
        {
            var provider = FindPdfExportProvider(docSource.SupportedExportProviders);
            if (provider == null)
                return null;
            var ms = new MemoryStream();
            using (var exporter = provider.NewExporter())
            {
                exporter.ShowOptions = false;
                exporter.Stream = ms.AsOutputStream();
                docSource.Export(exporter);
            }
            ms.Position = 0;
            return ms;
        }

        /// <summary>The provider that exports PDF ("pdf" its extension), or null.</summary>
        internal static ExportProvider FindPdfExportProvider(IEnumerable<ExportProvider> providers)
        {
            return providers?.FirstOrDefault(p => p != null && string.Equals(p.DefaultExtension, "pdf", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Shows a message with a title on the pane's UI thread; true once it was closed.</summary>
        private async Task<bool> InvokeShowInfoMessageAsync(string message, string title)
        {
            var done = new TaskCompletionSource<bool>();
            await Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, async () =>
            {
                try
                {
                    await new MessageDialog(message, title).ShowAsync();
                    done.TrySetResult(true);
                }
                catch (Exception ex)
                {
                    done.TrySetException(ex);
                }
            });
            return await done.Task;
        }

        /// <summary>Prints a PDF stream through the system's print UI, each page rendered as an image.</summary>
        private static class PrintHelperWinRT
        {
            /// <summary>Shows the print UI for the PDF; false when printing is not supported or the UI could not be shown.</summary>
            internal static async Task<bool> PrintDocument(Stream pdf, string title)
            {
                if (!PrintManager.IsSupported())
                    return false;
                var doc = await PdfDocument.LoadFromStreamAsync(pdf.AsRandomAccessStream());
                var pages = new List<UIElement>();
                for (uint i = 0; i < doc.PageCount; i++)
                {
                    using (var page = doc.GetPage(i))
                    using (var png = new InMemoryRandomAccessStream())
                    {
                        await page.RenderToStreamAsync(png);
                        var bmp = new BitmapImage();
                        await bmp.SetSourceAsync(png);
                        pages.Add(new Image { Source = bmp, Stretch = Windows.UI.Xaml.Media.Stretch.Uniform });
                    }
                }
                var printDoc = new PrintDocument();
                printDoc.Paginate += (s, e) => printDoc.SetPreviewPageCount(pages.Count, PreviewPageCountType.Final);
                printDoc.GetPreviewPage += (s, e) => printDoc.SetPreviewPage(e.PageNumber, pages[e.PageNumber - 1]);
                printDoc.AddPages += (s, e) =>
                {
                    foreach (var p in pages)
                        printDoc.AddPage(p);
                    printDoc.AddPagesComplete();
                };
                var source = printDoc.DocumentSource;
                var manager = PrintManager.GetForCurrentView();
                TypedEventHandler<PrintManager, PrintTaskRequestedEventArgs> requested = (s, e) =>
                    e.Request.CreatePrintTask(title ?? string.Empty, r => r.SetSource(source));
                manager.PrintTaskRequested += requested;
                try
                {
                    return await PrintManager.ShowPrintUIAsync();
                }
                finally
                {
                    manager.PrintTaskRequested -= requested;
                }
            }
        }
    }
}
