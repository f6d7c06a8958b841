namespace C1.Win.C1PrintPreview {
    /// <summary>
    /// Provides data for the <see cref="C1.Win.C1PrintPreview.C1PrintPreviewControl.ModifyPage"/> event.
    /// </summary>
    public class PageChangedArgs : PageIdxArgs {
        /// <summary>
        /// Replacement page for the index held in the inherited PageIdx; the constructor stores
        /// whatever reference is given, including null, without checking it.
        /// </summary>
        public PreviewPage NewPage;

        ///<summary>Initializes a new instance of the <see cref="T:C1.Win.C1PrintPreview.PageChangedArgs" /> class.</summary>
        ///<param name="pageIdx">Page index.</param>
        ///<param name="newPage">A reference to the <see cref="C1.Win.C1PrintPreview.PreviewPage" /> object that replaces the old one.</param>
        public PageChangedArgs(int pageIdx, PreviewPage newPage) : base(pageIdx) {
            NewPage = newPage;
        }
    }
}
