using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Graphics.Printing;
using Windows.Graphics.Printing.OptionDetails;
using Windows.UI.Core;
using Windows.UI.Popups;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Printing;
using Windows.UI.Xaml;

namespace C1.Xaml.FlexGrid
{
    internal partial class PrintHelper
    {
        #region private fields

        private const double WideMarginsRatio = 0.2;
        private const double ModerateMarginsRatio = 0.1;
        private const double NarrowMarginsRatio = 0.05;

        private BrateTra _grid;
        private Canvas _printCanvas;
        private ScaleMode _scaleMode;
        private PrintParameters _printParameters;
        #endregion

        #region public fields
        /// <summary>
        /// A list of print preview pages.
        /// </summary>
        private List<FrameworkElement> pages = new List<FrameworkElement>();
        /// <summary>
        /// The PrintDocument for the print helper.
        /// </summary>
        protected PrintDocument printDocument;
        /// <summary>
        /// The PrintDocumentSource for the print helper.
        /// </summary>
        protected IPrintDocumentSource printDocumentSource;
        /// <summary>
        /// The first page frame.
        /// </summary>
        protected FrameworkElement firstPage;
        /// <summary>
        /// Gets the Canvas element where print contents are placed in the FlexGrid's visual tree.
        /// </summary>
        protected Canvas PrintCanvas => _printCanvas;
        /// <summary>
        /// The scenario Page.
        /// </summary>
        protected Page scenarioPage;

        #endregion

        #region public methods
        /// <summary>
        /// Initializes a new instance of the <see cref="PrintHelper" /> class.
        /// </summary>
        /// <param name="grid">The grid.</param>
        public PrintHelper(BrateTra grid)
        {
            _grid = grid;
            _printCanvas = grid.PrintCanvas;
        }

        /// <summary>
        /// Registers this instance with the PrintManager for the Print contract.
        /// </summary>
        public virtual void RegisterForPrinting()
        {
            // Create the PrintDocument.
            this.printDocument = new PrintDocument();
            this.printDocumentSource = this.printDocument.DocumentSource;

            // Register for the PrintDocument events.
            this.printDocument.Paginate += (sender, e) => this.CreatePrintPreviewPages(sender, e);
            this.printDocument.GetPreviewPage += (sender, e) => this.GetPrintPreviewPage(sender, e);
            this.printDocument.AddPages += (sender, e) => this.AddPrintPages(sender, e);

            // Create a printing manager for the current UI thread and subscribe to print requests.
            var printMan = PrintManager.GetForCurrentView();
            // Only one handler per view should be attached to PrintTaskRequested, so this must be
            // paired with unregistering after each print task.
            printMan.PrintTaskRequested += this.PrintTaskRequested;
        }

        /// <summary>
        /// Shows the print UI using the given print parameters.
        /// </summary>
        /// <param name="printParameters">The arguments.</param>
        public async Task ShowPrintUIAsync(PrintParameters printParameters)
        {
            try
            {
                _printParameters = printParameters;
                // The print parameters are stored before the dialog opens because
                // PrintTaskRequested reads them while the dialog is being shown.
                await PrintManager.ShowPrintUIAsync();
            }
            catch (Exception e)
            {
                // Any failure, such as printing not being supported or registration not having
                // happened, is rethrown as InvalidOperationException carrying the original message
                // and HRESULT.
                throw new InvalidOperationException("Error printing: " + e.Message + ", hr=" + e.HResult);
            }
        }

        /// <summary>
        /// Invoked when a Page is ready to be added to the print canvas which is part of the visual tree.
        /// </summary>
        /// <param name="page">The current element.</param>
        public virtual void PreparePrintContent(Page page)
        {

            // The first page is remembered, and its Header element is made visible only once, on
            // the first call.
            if (this.firstPage == null)
            {
                this.firstPage = page;
                ((StackPanel)firstPage.FindName("Header")).Visibility = Visibility.Visible;
            }

            PrintCanvas.Children.Add(this.firstPage);

            // Force a layout pass so that the UI element's 
            // size is populated. The print engine needs this information
            // before it can generate the correct output.
            PrintCanvas.InvalidateMeasure();
            // Adding the page to the canvas places it in the visual tree; the layout pass that
            // follows gives it a measured size.
            PrintCanvas.UpdateLayout();
        }
        #endregion

        #region private methods

        /// <summary>
        /// This is the event handler for PrintManager.PrintTaskRequested.
        /// </summary>
        /// <param name="sender">PrintManager, sender.</param>
        /// <param name="e">PrintTaskRequestedEventArgs.</param>
        protected virtual void PrintTaskRequested(PrintManager sender, PrintTaskRequestedEventArgs e)
        {
            PrintTask printTask = null;
            // The print task is created only when the system asks for it, so _printParameters must
            // already be set by ShowPrintUIAsync before the print UI raises this request.
            printTask = e.Request.CreatePrintTask(
                string.IsNullOrEmpty(_printParameters.DocumentName) 
                    ? "BrateTra print" : _printParameters.DocumentName,
                sourceRequested =>
                {
                    // Custom options must be created on the options of this specific task; the
                    // callback runs after printTask is assigned, which is why the variable is
                    // captured rather than passed in.
                    var helper = PrintTaskOptionDetails.GetFromPrintTaskOptions(printTask.Options);
                    var displayedOptions = printTask.Options.DisplayedOptions;

                    // Zoom options.
                    PrintCustomItemListOptionDetails zoomOption = helper.CreateItemListOption("Zoom", "Zoom");
                    zoomOption.AddItem("ActualSize", "Actual size");
                    zoomOption.AddItem("PageWidth", "Page width");
                    zoomOption.AddItem("SinglePage", "Single page");

                    switch (_printParameters.ScaleMode)
                    {
                        case ScaleMode.ActualSize:
                            zoomOption.TrySetValue("ActualSize");
                            break;
                        case ScaleMode.SinglePage:
                            zoomOption.TrySetValue("SinglePage");
                            break;
                        default:
                            zoomOption.TrySetValue("PageWidth");
                            break;
                    }
                    
                    PrintCustomItemListOptionDetails marginOption = helper.CreateItemListOption("Margin", "Margin");
                    
                    marginOption.AddItem("WideMargins", "Wide");
                    marginOption.AddItem("ModerateMargins", "Moderate");
                    marginOption.AddItem("NarrowMargins", "Narrow");
                    marginOption.AddItem("Custom", "Custom");
                    // Custom starts selected so the first preview uses the margin supplied in the
                    // print parameters.
                    marginOption.TrySetValue("Custom");

                    // Zoom and margin changes only take effect through this handler, which
                    // invalidates the preview and triggers a new pagination.
                    helper.OptionChanged += this.OnPrintOptionsChanged;

                    // We should clear first then add the options we support
                    displayedOptions.Clear();
                    displayedOptions.Add(StandardPrintTaskOptions.Copies);
                    displayedOptions.Add(StandardPrintTaskOptions.Orientation);
                    displayedOptions.Add(StandardPrintTaskOptions.MediaSize);
                    displayedOptions.Add(StandardPrintTaskOptions.Collation);
                    displayedOptions.Add(StandardPrintTaskOptions.Duplex);
                    displayedOptions.Add("Zoom");
                    displayedOptions.Add("Margin");

                    // A4 is set as the initial paper size each time a task is created; the user
                    // may still change it through the MediaSize option.
                    printTask.Options.MediaSize = PrintMediaSize.IsoA4;
                    printTask.Completed += async (s, args) =>
                    {
                        //
                        // Notify the user when the print operation fails.
                        //
                        if (args.Completion == PrintTaskCompletion.Failed)
                        {
                            // Completed is raised off the UI thread, so the dialog is marshalled
                            // through the grid's dispatcher before it is shown.
                            await this._grid.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
                            {
                                var dialog = new MessageDialog("There is problem when printing the BrateTra");
                                dialog.ShowAsync();
                            });
                        }

                        // Unregistering runs on the UI thread after every completion, whether it
                        // succeeded, failed or was canceled, so a later print must register again.
                        await this._grid.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
                          {
                              this.UnregisterForPrinting();
                          });
                    };

                    // Handing over the document source must be the last step, after all options
                    // and handlers are set up for this task.
                    sourceRequested.SetSource(this.printDocumentSource);
                });
        }

        /// <summary>
        /// Print task option changed event handler for PrintTaskOptionChangedEventArgs..
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="args">PrintTaskOptionChangedEventArgs</param>
        private async void OnPrintOptionsChanged(PrintTaskOptionDetails sender, PrintTaskOptionChangedEventArgs args)
        {
            string optionId = args.OptionId as string;

            // Only string option ids are handled; other ids are ignored.
            if (string.IsNullOrEmpty(optionId))
            {
                return;
            }

            // Regenerate print preview. 
            if (optionId == "Zoom" || optionId == "Margin")
            {
                // Repaginate
                await this._grid.Dispatcher.RunAsync(CoreDispatcherPriority.Normal,
                    () => this.printDocument.InvalidatePreview());
            }
        }

        /// <summary>
        /// Invoked when the application is paginating.
        /// </summary>
        /// <param name="sender">Print Document, sender.</param>
        /// <param name="e">PaginateEventArgs</param>
        protected virtual void CreatePrintPreviewPages(object sender, PaginateEventArgs e)
        {
            // Pagination replaces the page list; the lock keeps two overlapping pagination passes
            // from interleaving their rebuilds of the same list.
            lock (this.pages)
            {
                PrintDocument printDoc = (PrintDocument)sender;

                // Get the zoom and margin options.
                var details = PrintTaskOptionDetails.GetFromPrintTaskOptions(e.PrintTaskOptions);

                var zoomOption = details.Options["Zoom"].Value as string;
                var marginOption = details.Options["Margin"].Value as string;

                // Any zoom value other than ActualSize or PageWidth, including null, maps to
                // SinglePage.
                _scaleMode = zoomOption == "ActualSize" ? ScaleMode.ActualSize : zoomOption == "PageWidth" ? ScaleMode.PageWidth : ScaleMode.SinglePage;

                // Get the page description to deterimine how big the page is.
                var pageDescription = e.PrintTaskOptions.GetPageDescription(0);
                var pageSize = pageDescription.PageSize;

                // An unrecognized margin value falls through with a zero Thickness, so the full
                // page size is used.
                var margin = new Thickness();
                switch (marginOption)
                {
                    case "WideMargins":
                        // Margins scale with the page itself: horizontal sides use the page width
                        // and vertical sides the page height. For a 800 by 1100 page, Wide gives
                        // 160 left and right and 220 top and bottom.
                        margin = new Thickness(pageSize.Width * WideMarginsRatio, pageSize.Height * WideMarginsRatio, pageSize.Width * WideMarginsRatio, pageSize.Height * WideMarginsRatio);
                        break;
                    case "ModerateMargins":
                        margin = new Thickness(pageSize.Width * ModerateMarginsRatio, pageSize.Height * ModerateMarginsRatio, pageSize.Width * ModerateMarginsRatio, pageSize.Height * ModerateMarginsRatio);
                        break;
                    case "NarrowMargins":
                        margin = new Thickness(pageSize.Width * NarrowMarginsRatio, pageSize.Height * NarrowMarginsRatio, pageSize.Width * NarrowMarginsRatio, pageSize.Height * NarrowMarginsRatio);
                        break;
                    case "Custom":
                        margin = _printParameters.Margin;
                        break;
                }

                // Get the page size less the margins
                pageSize.Width -= margin.Left + margin.Right;
                pageSize.Height -= margin.Top + margin.Bottom;

                // Each page image is wrapped in a ContentControl whose Padding is the margin, so
                // the image is laid out inside the reduced page size computed above and the margin
                // shows as blank border on the printed sheet.
                pages = _grid.GetPageImages(_scaleMode, pageSize, _printParameters.MaxPages)
                                .Select(page => new ContentControl{ Content = page, Padding = margin })
                                .ToList<FrameworkElement>();

                // Report the number of pages in the print preview.
                printDoc.SetPreviewPageCount(this.pages.Count, PreviewPageCountType.Final);
            }
        }

        /// <summary>
        /// Invoked when the application is communicating with the preview page.
        /// </summary>
        /// <param name="sender">Print Document, sender.</param>
        /// <param name="e">GetPreviewPageEventArgs</param>
        protected virtual void GetPrintPreviewPage(object sender, GetPreviewPageEventArgs e)
        {
            PrintDocument printDoc = (PrintDocument)sender;
            // Preview page numbers are 1-based; requests outside 1..Count are ignored rather than
            // indexing past the list.
            if ((this.pages != null) && (e.PageNumber > 0) && (e.PageNumber - 1 < this.pages.Count))
            {
                printDoc.SetPreviewPage(e.PageNumber, pages[e.PageNumber - 1]);
            }
        }

        /// <summary>
        /// Invoked when the application creates the print pages.
        /// </summary>
        /// <param name="sender">Print Document, sender.</param>
        /// <param name="e">AddPagesEventArgs</param>
        protected virtual void AddPrintPages(object sender, AddPagesEventArgs e)
        {
            // Loop over all of the preview pages and add each one to be printed
            for (int i = 0; i < this.pages.Count; i++)
            {
                // We should have all pages ready at this point...
                printDocument.AddPage(this.pages[i]);
            }

            PrintDocument printDoc = (PrintDocument)sender;

            // Indicate that all of the print pages have been provided
            printDoc.AddPagesComplete();
        }
        #endregion
    }
}
