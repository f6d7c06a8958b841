namespace C1.Xaml
{
    /// <summary>
    /// Specifies the pinning mode for the <see cref="C1.Xaml.GroupHeaderInfo.Pinned" /> property.
    /// </summary>
    public enum PinMode
    {
        /// <summary>
        /// The header is not pinned.
        /// </summary>
        Unpinned,
        /// <summary>
        /// The header is pinned only within a page.
        /// </summary>
        Pinned,
    }
}
