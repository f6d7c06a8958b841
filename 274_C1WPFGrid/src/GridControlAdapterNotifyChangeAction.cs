namespace C1.WPF.Grid
{
    /// <summary>
    /// Specifies the type of change that has occurred in a <see cref="C1GridControl"/> control.
    /// </summary>
    public enum GridControlAdapterNotifyChangeAction
    {
        /// <summary>
        /// Values describe a notification raised by the grid adapter.
        /// </summary>
        Add,
        Remove,
        Replace,
        Move,
        Reset,
        Visibility,
        Dimension
    }
}
