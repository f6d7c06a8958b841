namespace C1.Blazor.Input
{
    /// <summary>
    /// Enumerator which represents available positions of <see cref="C1Popup" /> relatively to parent element.
    /// </summary>
    public enum PopupPosition
    {
        /// <summary>
        /// Popup should be positioned above element.
        /// </summary>
        Above = 12,
        /// <summary>
        /// Popup should be positioned above element and it should be horizontally aligned to the right edge of the element.
        /// </summary>
        AboveRight = 1,
        /// <summary>
        /// Popup should be positioned to the right of element and it should be vertically aligned
        /// to the top edge of the element.
        /// </summary>
        RightTop,
        /// <summary>
        /// Popup should be positioned to the right of element and it should be vertically aligned
        /// to the center of the element.
        /// </summary>
        Right,
        /// <summary>
        /// Popup should be positioned to the right of element and it should be vertically aligned
        /// to the bottom edge of the element.
        /// </summary>
        RightBottom,
        /// <summary>
        /// Popup should be positioned below element and it should be horizontally aligned to the right edge of the element.
        /// </summary>
        BelowRight,
        /// <summary>
        /// Popup should be positioned below element.
        /// </summary>
        Below,
        /// <summary>
        /// Popup should be positioned below element and it should be horizontally aligned to the left edge of the element.
        /// </summary>
        BelowLeft,
        /// <summary>
        /// Popup should be positioned to the left of element and it should be vertically aligned
        /// to the bottom edge of the element.
        /// </summary>
        LeftBottom,
        /// <summary>
        /// Popup should be positioned to the left of element and it should be vertically aligned
        /// to the center of the element.
        /// </summary>
        Left,
        /// <summary>
        /// Popup should be positioned to the left of element and it should be vertically aligned
        /// to the top edge of the element.
        /// </summary>
        LeftTop,
        /// <summary>
        /// Popup should be positioned above element and it should be horizontally aligned to the left edge of the element.
        /// </summary>
        AboveLeft
    }
}
