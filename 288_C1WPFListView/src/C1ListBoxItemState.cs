namespace C1.WPF.ListView
{
    /// <summary>
    /// Represents item state.
    /// </summary>
    public enum C1ListBoxItemState
    {
        /// <summary>
        /// Item state is preview state.
        /// </summary>
        Preview = 0,

        /// <summary>
        ///  Item state is full state.
        /// </summary>
        Full = 1
    }
}
