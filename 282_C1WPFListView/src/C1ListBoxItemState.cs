namespace C1.WPF.ListView
{

    // item display states
    public enum C1ListBoxItemState
    {
        /// <summary>
        /// Each value matches the visual state of the same name.
        /// </summary>
        Preview,
        Full
    }
}
