namespace C1.WPF.TreeView
{
    /// <summary>
    /// Specifies how groups expand or collapse when a user clicks them.
    /// </summary>
    public enum ExpandMode
    {
        /// <summary>
        /// Allow only one item to be expanded at a time.
        /// </summary>
        Single = 0,
        /// <summary>
        /// Allow multiple items to be expanded.
        /// </summary>
        Multiple = 1,
    }
}
