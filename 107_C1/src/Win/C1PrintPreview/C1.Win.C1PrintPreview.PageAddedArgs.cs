using System;

namespace C1.Win.C1PrintPreview {
    /// <summary>
    /// Provides data for the <see cref="C1.Win.C1PrintPreview.C1PrintPreviewControl.PageAdded"/> event.
    /// </summary>
    public class PageAddedArgs : EventArgs {

        /// <summary>
        /// Public writable field set by the constructor; a handler can replace or null it, and
        /// later handlers of the same event see that change.
        /// </summary>
        public PreviewPage Page;

        ///<summary>Initializes a new instance of the <see cref="T:C1.Win.C1PrintPreview.PageAddedArgs" /> class.</summary>
        ///<param name="page">A reference to the newly added <see cref="C1.Win.C1PrintPreview.PreviewPage" /> object.</param>
        public PageAddedArgs(PreviewPage page) {
            Page = page;
        }
    }
}
