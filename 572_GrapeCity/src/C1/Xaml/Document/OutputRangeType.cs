namespace C1.Xaml.Document
{
    /// <summary>
    /// Describes output range types.
    /// </summary>
    public enum OutputRangeType
    {
        /// <summary>
        /// Output all pages.
        /// </summary>
        All,

        /// <summary>
        /// Output pages listed in a comma separated list.
        /// </summary>
        PageList,

        /// <summary>
        /// Output page range by From and To parameters.
        /// </summary>
        PageRange
    }
}
