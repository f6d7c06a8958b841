namespace C1.WPF.Core
{
    /// <summary>
    /// Represents the possible decisions that a receiver can make.
    /// </summary>
    public enum DragDropEffect
    {
        /// <summary>
        /// Drop is rejected.
        /// </summary>
        None,

        /// <summary>
        /// Drag data should be moved to the drop target.
        /// </summary>
        Move,

        /// <summary>
        /// Drag data should be copied to the drop target.
        /// </summary>
        Copy
    }
}
