namespace C1.WPF.Grid
{
    /// <summary>
    /// Defines alternative actions to take when the enter key is pressed.
    /// </summary>
    public enum GridEnterAction 
    {
        /// <summary>
        /// Performs no additional action.
        /// </summary>
        None,
        /// <summary>
        /// Moves the selection down to the next cell.
        /// </summary>
        MoveDown
    }
}
