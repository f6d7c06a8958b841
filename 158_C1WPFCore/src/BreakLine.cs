namespace C1.WPF.Core
{
    /// <summary>
    /// Cascading menu item position relative to the line.
    /// </summary>
    public enum BreakLine : byte
    {
        /// <summary>
        /// Values are stored as a byte. AfterAndBefore means a line on both sides.
        /// </summary>
        None,
        After,
        Before,
        AfterAndBefore
    }
}
