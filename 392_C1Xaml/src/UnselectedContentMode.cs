namespace C1.Xaml
{
    /// <summary>
    /// Indicates how to render <see cref="C1.Xaml.Flyout" /> visual content that is not assigned to <see cref="C1.Xaml.Flyout.SelectedContent" />.
    /// </summary>
    public enum UnselectedContentMode
    {
        /// <summary>
        /// All of the <see cref="C1.Xaml.Flyout" /> items for selection are not visible by default, and will be displayed only when needed.
        /// Supported for Silverlight, WPF and UWP.
        /// </summary>
        Default,

        /// <summary>
        /// All of the <see cref="C1.Xaml.Flyout" /> items for selection are children of the <see cref="C1.Xaml.Flyout" /> UI tree, 
        /// but are rendered outside its logical parent tree.
        /// Supported for UWP.
        /// </summary>
        OutsideVisualTree,

        /// <summary>
        /// All of the <see cref="C1.Xaml.Flyout" /> items for selection are children of the <see cref="C1.Xaml.Flyout" />, and will remain collapsed.
        /// Supported for UWP.
        /// </summary>
        Collapsed
    }
}
