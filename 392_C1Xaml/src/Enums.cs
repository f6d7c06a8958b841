namespace C1.Xaml
{
    #region enums

    /// <summary>
    /// Specifies an anchor position.
    /// </summary>
    public enum Anchor
    {
        /// <summary>
        /// Top left corner.
        /// </summary>
        TopLeft,
        /// <summary>
        /// Top right corner.
        /// </summary>
        TopRight,
        /// <summary>
        /// Bottom left corner.
        /// </summary>
        BottomLeft,
        /// <summary>
        /// Bottom right corner.
        /// </summary>
        BottomRight,
        /// <summary>
        /// Center.
        /// </summary>
        Center
    }

    /// <summary>
    /// Specifies the automatic scrolling mode.
    /// </summary>
    public enum AutoScrollMode
    {
        /// <summary>
        /// Vertical scrolling only.
        /// </summary>
        Vertical,
        /// <summary>
        /// Vertical and horizontal scrolling.
        /// </summary>
        Both,
        /// <summary>
        /// No automatic scrolling.
        /// </summary>
        None
    }

    /// <summary>
    /// Specifies the automatic sizing mode.
    /// </summary>
    public enum AutoSizeMode
    {
        /// <summary>
        /// Grows and shrinks.
        /// </summary>
        GrowAndShrink,
        /// <summary>
        /// Grows only.
        /// </summary>
        GrowOnly,
        /// <summary>
        /// Grows horizontally.
        /// </summary>
        GrowHorizontally
    }

    /// <summary>
    /// Specifies the state of a list box item.
    /// </summary>
    public enum C1ListBoxItemState
    {
        /// <summary>
        /// Preview state.
        /// </summary>
        Preview,
        /// <summary>
        /// Full state.
        /// </summary>
        Full
    }

    /// <summary>
    /// Specifies how a context menu is opened.
    /// </summary>
    public enum ContextMenuOpenMode
    {
        /// <summary>
        /// Opened on right tap.
        /// </summary>
        RightTapped,
        /// <summary>
        /// Opened on tap.
        /// </summary>
        Tapped
    }

    /// <summary>
    /// Specifies the docking side.
    /// </summary>
    public enum Dock
    {
        /// <summary>
        /// Left side.
        /// </summary>
        Left,
        /// <summary>
        /// Right side.
        /// </summary>
        Right,
        /// <summary>
        /// Top side.
        /// </summary>
        Top,
        /// <summary>
        /// Bottom side.
        /// </summary>
        Bottom
    }

    /// <summary>
    /// Specifies the action of a drop operation.
    /// </summary>
    public enum DropAction
    {
        /// <summary>
        /// No action.
        /// </summary>
        None,
        /// <summary>
        /// Move.
        /// </summary>
        Move,
        /// <summary>
        /// Copy.
        /// </summary>
        Copy
    }

    #endregion
}
