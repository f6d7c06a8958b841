namespace C1.Blazor.Input
{
    /// <summary>
    /// Defines constants used by <see cref="C1TabContainer.TabBehavior" />
    /// to specify behavior of Tab-key when a tab is reaches its end.
    /// </summary>
    public enum TabBehavior
    {
        /// <summary>
        /// Normal tabbing behavior (go to the next control tab index).
        /// </summary>
        Normal = 0,
        /// <summary>
        /// Move to next nearest segment of <see cref="MaskBox" /> or <see cref="PhoneBox" /> in design mode.
        /// </summary>
        MoveToNextNearestSegment = 1,
    }
}
