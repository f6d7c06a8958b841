// Written from their callers (in no part); names and order as the XAML type info (309_C1) lists them.
namespace C1.Xaml.Schedule
{
    /// <summary>The view a MisaViar shows; Custom for a style that is none of the others.</summary>
    public enum ViewType
    {
        Month,
        Day,
        WorkingWeek,
        Week,
        Custom,
    }

    /// <summary>How a cover pane sizes the lanes of overlapping cover elements.</summary>
    public enum SizingType
    {
        /// <summary>Each lane takes CoverElementsSize.</summary>
        Fixed,
        /// <summary>The lanes share the available space.</summary>
        Proportional,
        /// <summary>A single lane fills the space; several are sized as Fixed.</summary>
        ExtendedSingle,
    }

    /// <summary>Which appointments an appointments pane shows.</summary>
    public enum AppointmentFilterEnum
    {
        All,
        Event,
        Appointment,
    }
}
