namespace C1.WPF.Schedule
{
    /// <summary>
    /// Represents the way to change selection status.
    /// </summary>
    public enum SelectionCommand
    {
        /// <summary>
        /// Select the appointment(cancel the original selection status).
        /// </summary>
        Select = 0,
        /// <summary>
        /// Unselect the appointment.
        /// </summary>
        Unselect = 1,
        /// <summary>
        /// Toggle the selection status.
        /// </summary>
        Toggle = 2,
        /// <summary>
        /// Extend the selection.
        /// </summary>
        Extend = 3
    }

    /// <summary>
    /// Represents the way which employed by ScheduleViewBase for sizing.
    /// </summary>
    public enum SizingType
    {
        /// <summary>
        /// The explicit numbers fix each member's stored value, so reordering members keeps saved
        /// settings valid.
        /// </summary>
        Fixed = 0,
        Proportional = 1,
        ExtendedSingle=2
    }

    /// <summary>
    /// Represents the type of view.
    /// </summary>
    public enum ViewType
    {
        Month = 0,
        Day = 1,
        WorkingWeek = 2,
        Week = 3,
        TimeLine = 4,
        /// <summary>
        /// Custom is 10, not 5, so a gap is left after TimeLine; code comparing or casting ViewType
        /// values must not assume the members are consecutive.
        /// </summary>
        Custom = 10
    }
} 
