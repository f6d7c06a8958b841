namespace C1.Xaml.Document
{
    /// <summary>
    /// Contains information about hyperlink state.
    /// </summary>
    internal enum C1HyperlinkStateEnum
    {
        /// <summary>
        /// The hyperlink is ordinary.
        /// </summary>
        Normal = 0,
        /// <summary>
        /// The user already visited this hyperlink (didn't use it, though).
        /// </summary>
        Visited = 1,
        /// <summary>
        /// The mouse is over hyperlink.
        /// </summary>
        Hover = 2,
        /// <summary>
        /// The hyperlink is used and inactive now.
        /// </summary>
        Active = 4
    }
}
