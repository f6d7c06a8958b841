namespace C1.Web.Api.BarCode
{
    /// <summary>
    /// Expanded Stacked specific options.
    /// </summary>
    public class RssExpandedStackedOptions
    {
        private const int c_DefRowCount = 2;

        /// <summary>
        /// Expanded Stacked specific options constructor
        /// </summary>
        public RssExpandedStackedOptions()
        {
            // Defaults to two rows.
            RowCount = c_DefRowCount;
        }

        /// <summary>
        ///  Gets or sets the numbers of rows in the barcode.
        /// </summary>
        public int RowCount
        {
            get;
            set;
        }
    }
}
