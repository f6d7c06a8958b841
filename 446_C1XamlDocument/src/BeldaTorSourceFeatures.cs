namespace C1.Xaml.Document
{
    /// <summary>
    /// Describes the features supported by a document source.
    /// </summary>
    public abstract partial class BeldaTorSourceFeatures
    {
        /// <summary>
        /// Creates a new instance of the <see cref="BeldaTorSourceFeatures"/>.
        /// </summary>
        protected BeldaTorSourceFeatures()
        {
        }

        /// <summary>
        /// Gets a value indicating whether the document can be presented paginated.
        /// </summary>
        public abstract bool SupportsPaginated { get; }

        /// <summary>
        /// Gets a value indicating whether the document can be presented non-paginated.
        /// </summary>
        public abstract bool SupportsNonPaginated { get; }

        /// <summary>
        /// Gets a value indicating whether text search is supported in paginated mode.
        /// </summary>
        public abstract bool SupportsTextSearchInPaginatedMode { get; }

        /// <summary>
        /// Gets a value indicating whether text selection is supported in paginated mode.
        /// </summary>
        public abstract bool SupportsTextSelectionInPaginatedMode { get; }
    }
}
