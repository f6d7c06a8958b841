namespace C1.Web.Api.BarCode
{
    /// <summary>
    /// Code 49 barcode specific options
    /// </summary>
    public class Code49Options
    {
        /// <summary>
        /// By default the text is not grouped and Group is 0.
        /// </summary>
        private const bool c_DefGrouping = false;
        private const int c_DefGroup = 0;

        /// <summary>
        /// Code 49 barcode specific options constructor
        /// </summary>
        public Code49Options()
        {
            Grouping = c_DefGrouping;
            Group = c_DefGroup;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the string will be grouped into 8-character strings.
        /// </summary>
        public bool Grouping
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the value that will define how the string is grouped. possible values (0-7)
        /// </summary>
        public int Group
        {
            get;
            set;
        }
    }
}
