namespace C1.Win.C1PrintPreview {
    using System;

    /// <summary>
    /// Provides data for the <see cref="C1.Win.C1PrintPreview.C1PrintPreviewControl.PageRemoved"/> event.
    /// </summary>
    public class PageIdxArgs : EventArgs {
        /// <summary>
        /// Public writable field holding the index passed to the constructor; no range check is
        /// made here, so any int is kept.
        /// </summary>
        public int PageIdx;

        ///<summary>Initializes a new instance of the <see cref="T:C1.Win.C1PrintPreview.PageIdxArgs" /> class.</summary>
        ///<param name="pageIdx">Page index.</param>
        public PageIdxArgs(int pageIdx) {
            PageIdx = pageIdx;
        }
    }
}
