namespace C1.TalleRen
{
    /// <summary>
    /// Specifies the sorting direction of the <see cref="Group"/>, based on the
    /// values contained in the <see cref="Field"/>.
    /// </summary>
    public enum SortEnum
    {
        /// <summary>
        /// The values will not be sorted (used only for  <see cref="Group"/>).
        /// </summary>
        NoSort,

        /// <summary>
        /// Sort ascending.
        /// </summary>
        Ascending,

        /// <summary>
        /// Sort descending.
        /// </summary>
        Descending,
    }
}
