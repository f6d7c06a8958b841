namespace C1.Xaml.Input
{
    /// <summary>
    /// Defines the behavior when selecting items.
    /// </summary>
    public enum SelectionMode
    {
        /// <summary>
        /// A single item can be selected.
        /// </summary>
        Single = 0,
        /// <summary>
        /// Multiple items can be selected. In that case pressing space toggles item selection.
        /// </summary>
        Multiple,
        /// <summary>
        /// Extended selection. With that value you can select multiple items by using Ctrl+Up, Ctrl+Down keys and by
        /// pressing space to toggle item selection.
        /// </summary>
        Extended
    }
}
