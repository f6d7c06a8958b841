// Written from its callers (the print command and the options tool's print button call ShowPrintUI; .8's
// CreatePrintTask hooks OnPrintTaskCompleted and runs SetupPrintPdf on the UI thread; .9's OnOptionChanged answers the
// print UI's page range options "idPrintRange" (idPrintAll, idPrintCustom) and "idCustomRangeEdit"): the print UI
// asks for a print task, which .8 makes, with the page range options added (their labels the viewer's resource
// strings); .7's OnPrintTaskSourceRequested gives it the report as PDF pages through PrintDocumentSource.
using System;
using System.Threading.Tasks;
using Windows.Graphics.Printing;
using Windows.Graphics.Printing.OptionDetails;
using C1.Silverlight.SsrsViewer.Resources;

namespace C1.Xaml.SsrsViewer
{
    public partial class C1SsrsViewer
    {
        /// <summary>
        /// Shows the system's print UI for the report (a message when printing is not available).
        /// </summary>
        internal async Task ShowPrintUI()
        {
            var manager = PrintManager.GetForCurrentView();
            manager.PrintTaskRequested += OnPrintTaskRequested;
            try
            {
                await Print();
            }
            finally
            {
                manager.PrintTaskRequested -= OnPrintTaskRequested;
            }
        }

        private async void OnPrintTaskRequested(PrintManager sender, PrintTaskRequestedEventArgs args)
        {
            var deferral = args.Request.GetDeferral();
            try
            {
                var printTask = await CreatePrintTask(args);
                if (printTask != null)
                {
                    // Every page, or the pages the user types (e.g. "1-3, 5"), checked by OnOptionChanged.
                    var details = PrintTaskOptionDetails.GetFromPrintTaskOptions(printTask.Options);
                    var range = details.CreateItemListOption("idPrintRange", C1_SsrsViewer.RangeOptionLabel);
                    range.AddItem("idPrintAll", C1_SsrsViewer.PrintAllPages);
                    range.AddItem("idPrintCustom", C1_SsrsViewer.PrintCustomRange);
                    details.CreateTextOption("idCustomRangeEdit", C1_SsrsViewer.PagesOptionLabel);
                    details.DisplayedOptions.Add("idPrintRange");
                    details.OptionChanged += OnOptionChanged;
                }
            }
            finally
            {
                deferral.Complete();
            }
        }

        // A new print job starts with every page to print and no range typed.
        private void SetupPrintPdf()
        {
            _printAllPages = true;
            _customPageRange = null;
        }

        // The print job is done (printed, failed or cancelled): its print source is let go (.5's PrintTask_Completed).
        private void OnPrintTaskCompleted(PrintTask sender, PrintTaskCompletedEventArgs args)
        {
            PrintTask_Completed(sender, args);
        }
    }
}
