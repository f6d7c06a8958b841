namespace C1.Win.C1PrintPreview {
	/// <summary>
	/// Defines parameters for the C1.Win.C1PrintPreview.C1PrintPreviewControl.PageInserted event.
	/// </summary>
	public class PageInsertedArgs : PageIdxArgs {
		/// <summary>
		/// Page inserted at the inherited PageIdx; stored as given, so null is kept, and the index
		/// is not checked against the page count.
		/// </summary>
		public PreviewPage NewPage;
		///<summary>Initializes a new instance of the C1.Win.C1PrintPreview.PageInsertedArgs class.</summary>
		///<param name="pageIdx">Page index.</param>
		///<param name="newPage">A reference to <see cref="C1.Win.C1PrintPreview.PreviewPage" /> that was inserted.</param>
		public PageInsertedArgs(int pageIdx, PreviewPage newPage) : base(pageIdx) {
			NewPage = newPage;
		}
	}
}
