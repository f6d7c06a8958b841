// The data of the viewer pane's OperationError event, in no part for UWP: written from the callers in
// C1FlexViewerPane.GenerationSearchAndSelection.cs, C1FlexViewerPane.PagesLayoutAndHistory.cs, C1PageHolder.cs and PrintDocumentSource.cs, after the Windows Forms viewer's
// OperationErrorEventArgs (268_C1WinFlexViewer/src/FlexViewerPaneEventArgs.cs). Compiled with the pane.
using System;

namespace C1.Xaml.FlexViewer
{
    /// <summary>
    /// Data of <see cref="C1FlexViewerPane.OperationError"/>: the failed operation and the exception; a handler may
    /// mark it handled, ask for the exception to be thrown, or change the status text the pane shows.
    /// </summary>
    public class OperationErrorEventArgs : EventArgs
    {
        internal OperationErrorEventArgs(C1FlexViewerPane fvp, Exception ex, FlexViewerErrorOperation operation)
        {
            if (ex == null)
                throw new ArgumentNullException(nameof(ex));
            Exception = ex;
            Operation = operation;
            // The inner exception tells more when there is one.
            string message = ex.InnerException != null ? ex.InnerException.Message : ex.Message;
            string fmt = Resources.C1_UWP_FlexViewer.ErrorFormat;
            StatusText = string.IsNullOrEmpty(fmt) ? message : string.Format(fmt, message);
        }

        /// <summary>The exception that the operation raised.</summary>
        public Exception Exception { get; }

        /// <summary>The operation that failed.</summary>
        public FlexViewerErrorOperation Operation { get; }

        /// <summary>The status text the pane shows when the error is not handled.</summary>
        public string StatusText { get; set; }

        /// <summary>True to throw <see cref="Exception"/> when the error is not handled.</summary>
        public bool ThrowException { get; set; }

        /// <summary>True when a handler has dealt with the error: the pane then does nothing more.</summary>
        public bool Handled { get; set; }
    }
}
