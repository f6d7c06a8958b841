using System;

namespace C1.WPF.Extended
{
    /// <summary>
    /// Provides arguments for the C1Book.DragPageFinished event.
    /// </summary>
    public class BookDragPageFinishedEventArgs : EventArgs
    {
        /// <summary>
        /// Only this assembly can create these arguments. TargetPage cannot change after
        /// construction.
        /// </summary>
        internal BookDragPageFinishedEventArgs(int targetPage)
        {
            TargetPage = targetPage;
        }

        /// <summary>
        /// Gets a numeric value indicating the index of the opening page when the drag operation is completed.
        /// </summary>
        /// <remarks>
        /// The targetPage is an even number if the user dragged the current top page left, 
        /// or an odd number if the user dragged the previous page right. The value can also 
        /// be equal to the current page index, if the user cancels the drag operation by 
        /// dropping the page where it was before the operation started.
        /// </remarks>
        public int TargetPage { get; private set; }
    }
}
