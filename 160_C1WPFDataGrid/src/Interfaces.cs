namespace C1.WPF.DataGrid
{
    /// <summary>
    /// Defines a strategy that handles the keyboard input of the grid.
    /// </summary>
    public interface IDataGridInputHandlingStrategy
    {
        /// <summary>
        /// Handles a key down event.
        /// </summary>
        /// <param name="e">The key event data.</param>
        void HandleKeyDown(System.Windows.Input.KeyEventArgs e);
    }

    internal interface IDataGridViewItem
    {
        int Index { get; }
        void InitializeViewItem();
        void FinalizeViewItem();
    }

    /// <summary>
    /// The recycling key groups elements that can stand in for one another when reused.
    /// </summary>
    internal interface IRecyclable
    {
        object GetRecyclingKey();
        void Collect();
        void Reuse();
        bool IsCollected { get; }
    }

    internal interface IScrollStrategy
    {
        double ExtentLength { get; }
        /// <summary>
        /// Maps a scroll position to an item index, with the remaining offset inside that item, and
        /// back.
        /// </summary>
        int GetItemIndexFromScrollPosition(double scrollPosition, out double offset);
        double GetScrollPositionFromItemIndex(int startingItemIndex);
        event System.EventHandler Changed;
    }
}
