using Windows.UI.Xaml;
using C1.Xaml;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Represents custom <see cref="C1StyleSelector"/> for <see cref="PaneWithVisualIntervals"/>.
    /// </summary>
    /// <remarks>
    /// This selector finds the today's interval and applies a different template to it.
    /// </remarks>
    public class DayIntervalStyleSelector : C1StyleSelector
    {
        /// <summary>
        /// The styles are looked up lazily by key in the selector's Resources and cached. A missing
        /// key keeps the value null, which causes the lookup to run again on the next call.
        /// </summary>
        private Style _today;
        private Style _day;

        private Style Day
        {
            get
            {
                if (_day == null)
                    _day = (Style)Resources["MisaViar_Day_Style"];
                return _day;
            }
        }

        private Style Today
        {
            get
            {
                if (_today == null)
                    _today = (Style)Resources["MisaViar_Today_Style"];
                return _today;
            }
        }

        /// <summary>
        /// In this override, we return the different templates, depending on the value of the
        /// Today property of the visual interval.
        /// </summary>
        /// <remarks>
        /// Overrides the <see cref="C1StyleSelector.SelectStyleCore"/>.
        /// </remarks>
        protected override Style SelectStyleCore(object item, DependencyObject container)
        {
            VisualInterval interval = item as VisualInterval;
            if (interval != null && interval.IsToday)
                return Today ?? Day;
            return Day;
        }
    }
}
