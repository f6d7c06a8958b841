// PrintHelper's UnregisterForPrinting, which its print task calls after every print, stands in no part; written from
// its caller and from RegisterForPrinting, whose subscription it undoes.
using Windows.Graphics.Printing;

namespace C1.Xaml.FlexGrid
{
    internal partial class PrintHelper
    {
        /// <summary>
        /// Stops answering print requests and drops the document, so that a later print registers again.
        /// </summary>
        public virtual void UnregisterForPrinting()
        {
            PrintManager.GetForCurrentView().PrintTaskRequested -= this.PrintTaskRequested;
            this.printDocument = null;
            this.printDocumentSource = null;
        }
    }
}
