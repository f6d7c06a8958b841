using System;

namespace C1.WPF.Schedule
{
    /// <summary>
    /// An object that holds a calendar helper and tells when it changes (written from its callers: the schedule
    /// control implements it, CalendarHelperChangedEventManager listens to it).
    /// </summary>
    public interface ICalendarHelperOwner
    {
        /// <summary>
        /// Occurs when the owner's calendar helper changes.
        /// </summary>
        event EventHandler CalendarHelperChanged;
    }
}
