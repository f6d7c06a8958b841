namespace C1.Win.Ribbon.Design
{
    /// <summary>
    /// Used for hover/selection/active information in element rendering.
    /// </summary>
    enum SelectionHoverInfo
    {
        /// <summary>
        /// Identifies which part of an element is hovered or selected in the designer; None clears
        /// highlighting.
        /// </summary>
        None,
        TabLabel,
        GroupLabel,
        /// <summary>
        /// Kept apart from TabLabel so that tab group labels can be highlighted on their own.
        /// </summary>
        TabGroupLabel,              // May use Tab or TabLabel, except they are not needed
        ItemLabel,                  // May use Item but not sure about support for painting w/ event
        ItemText,                   // May use Item but not sure about support for painting w/ event
        CheckMark,                 
        LeftPane,                  
        RightPane,                 
    }
}
