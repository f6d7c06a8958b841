namespace C1.Win.Ribbon
{
    /// <summary>
    /// Specifies horizontal alignment for layout of items in ConfigToolBar and TabToolBar.
    /// </summary>
    public enum ToolBarHorizontalAlignment
    {
        /// <summary>
        /// Specifies left alignment. 
        /// </summary>
        Left,
        /// <summary>
        /// Specifies right alignment. 
        /// </summary>
        Right,
    }
}
