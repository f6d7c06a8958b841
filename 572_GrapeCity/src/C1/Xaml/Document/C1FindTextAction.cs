namespace C1.Xaml.Document
{
    /// <summary>
    /// Specifies how the <see cref="BeldaTorSource.FindText(string, C1FindTextParams, FindTextCallback, C1FindTextAction)"/> method searches the text.
    /// </summary>
    public enum C1FindTextAction
    {
        /// <summary>
        /// Search from the start of the document.
        /// </summary>
        Start,

        /// <summary>
        /// Search from the end of the previous found text.
        /// </summary>
        Next,

        /// <summary>
        /// Search in reverse from the start of the next found text.
        /// </summary>
        Previous
    }
}
