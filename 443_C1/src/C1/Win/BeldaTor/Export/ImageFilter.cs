namespace C1.Win.BeldaTor.Export
{
    /// <summary>
    /// Base class for image export filters.
    /// </summary>
    public abstract class ImageFilter : ExportFilter
    {
        /// <summary>
        /// Images are always exported page by page.
        /// </summary>
        internal override bool IsPaginated()
        {
            // Always paginated, because each page becomes a separate image.
            return true;
        }

        /// <summary>
        /// Returns a value indicating whether this filter
        /// can export a document within the specified range.
        /// </summary>
        /// <param name="rangeType">The <see cref="OutputRangeType"/> to check.</param>
        /// <returns>Always true.</returns>
        public override bool CanExportRange(OutputRangeType rangeType)
        {
            return true;
        }
    }
}
