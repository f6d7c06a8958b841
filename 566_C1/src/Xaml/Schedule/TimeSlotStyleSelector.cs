using Windows.UI.Xaml;
using C1.Xaml;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Represents custom <see cref="C1StyleSelector"/> for <see cref="VisualIntervalGroup"/>.
    /// </summary>
    /// <remarks>
    /// This selector finds the workslots that belong to the VisualIntervalGroup, and applies the different style to them.
    /// </remarks>
    public class TimeSlotStyleSelector : C1StyleSelector
    {
        private Style _workStyle;
        private Style _freeStyle;

        /// <summary>
        /// This is lazily resolved and cached the same way as in DayIntervalStyleSelector.
        /// </summary>
        private Style WorkStyle
        {
            get
            {
                if (_workStyle == null)
                    _workStyle = (Style)Resources["MisaViar_WorkSlot_Style"];
                return _workStyle;
            }
        }

        private Style FreeStyle
        {
            get
            {
                if (_freeStyle == null)
                    _freeStyle = (Style)Resources["MisaViar_FreeSlot_Style"];
                return _freeStyle;
            }
        }

        /// <summary>
        /// In this override, we return the different templates, depending on whether the visual interval represents working time or freetime.
        /// </summary>
        /// <remarks>
        /// Overrides the <see cref="C1StyleSelector.SelectStyleCore"/>.
        /// </remarks>
        protected override Style SelectStyleCore(object item, DependencyObject container)
        {
            VisualInterval interval = item as VisualInterval;
            if (interval != null)
            {
                MisaViar scheduler = interval.Scheduler;
                if (scheduler != null)
                {
                    // A slot gets the work style only if its day is a working day and its span
                    // lies within working hours. Anything else, including an interval with no
                    // scheduler, gets the free style.
                    if (scheduler.CalendarHelper.Info.IsWorkingDay(interval.StartTime) &&
                        scheduler.CalendarHelper.Info.IsWorkingInterval(interval.StartTime, interval.EndTime))
                        return WorkStyle;
                }
            }
            return FreeStyle;
        }
    }
}
