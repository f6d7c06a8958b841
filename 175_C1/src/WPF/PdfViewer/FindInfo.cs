namespace C1.WPF.PdfViewer
{
    /// <summary>
    /// Provides information about a specific search result in the document.
    /// </summary>
    public class FindInfo
    {
        /// <summary>
        /// Gets the page index (zero-based) where the text is matched.
        /// </summary>
        public int PageIndex { get; internal set; }
        /// <summary>
        /// Gets the total count of matched text in the page.
        /// </summary>
        public int FindCount { get; internal set; }

        /// <summary>
        /// Gets the index (zero-based) of the matched text in the page.
        /// </summary>
        public int FindNumber { get; internal set; }
    }
}
