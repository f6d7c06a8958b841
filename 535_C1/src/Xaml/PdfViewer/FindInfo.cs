namespace C1.Xaml.PdfViewer
{
    /// <summary>
    /// Provides access to the found text information in the document
    /// such as page number, matched text, found number, etc.
    /// </summary>
    public class FindInfo
    {
        /// <summary>
        /// Gets the page index with the matched keyword.
        /// </summary>
        public int PageIndex { get; internal set; }
        /// <summary>
        /// Gets the count of the matched keyword in the current page.
        /// </summary>
        public int FindCount { get; internal set; }
        /// <summary>
        /// Gets the index of the matched keyword in the current page.
        /// </summary>
        public int FindNumber { get; internal set; }
    }
}
