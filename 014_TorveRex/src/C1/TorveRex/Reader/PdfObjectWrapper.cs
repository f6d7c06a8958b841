namespace C1.TorveRex.Reader
{
    /// <summary>
    /// Base object for the pdf objects (each of the special objects).
    /// </summary>
    /// <remarks>
    /// Contains information about the pdf document.
    /// </remarks>
    public abstract class PdfObjectWrapper
    {
        /// <summary>
        /// The pdf object that we are wrapping.
        /// </summary>
        private global::PdfObject m_pdfObj;

        /// <summary>
        /// Gets the pdf document that the object belongs to.
        /// </summary>
        internal PdfDocument Document
        {
            get
            {
                return this.Source != null ? this.Source.Reader : null;
            }
        }

        /// <summary>
        /// Gets or sets the pdf object that we are wrapping.
        /// </summary>
        internal global::PdfObject Source
        {
            get
            {
                return this.m_pdfObj;
            }
            set
            {
                this.m_pdfObj = value;
            }
        }
    }
}
