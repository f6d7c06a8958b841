/*
 * A collapsed element that takes no input and turns the VisualInterval assigned to Interval into
 * hour and minute strings for bindings. Each change of Interval recomputes Hours from the
 * scheduler's hour format. Minutes becomes two digits, or "00" when the slot starts on the hour,
 * and in a format ending in "tt" midnight and noon show the lowercase AM or PM designator instead.
 * IsZeroMinute is set when the slot starts on the hour.
 */
using System;
using Windows.UI.Xaml;
using C1.Xaml.Calendar;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Represents the ruler helper that manages the shifting hours and minutes in the <see cref="C1.Xaml.Schedule.TimeRuler"/> control.
    /// </summary>
    public class TimeRulerHelper : FrameworkElement
    {
        /// <summary>
        /// It only carries values for bindings, so it is collapsed and takes no input.
        /// </summary>
        public TimeRulerHelper()
        {
            Visibility = Visibility.Collapsed;
            IsHitTestVisible = false;
        }
        /// <summary>
        /// A value that represents the visual interval used to display the shifting hours and minutes in the active view.
        /// </summary>
        /// <remarks>This is dependency property.</remarks>
        /// <seealso cref="IntervalProperty"/>
        public VisualInterval Interval
        {
            get { return (VisualInterval)GetValue(IntervalProperty); }
            set { SetValue(IntervalProperty, value); }
        }

        public static readonly DependencyProperty IntervalProperty =
            DependencyProperty.Register("Interval", typeof(VisualInterval), typeof(TimeRulerHelper), new PropertyMetadata(null, OnIntervalChanged));

        /// <summary>
        /// Any new Interval, including null, goes through Update; null leaves the previous strings
        /// in place.
        /// </summary>
        private static void OnIntervalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TimeRulerHelper)d).Update();
        }
        public string Hours
        {
            get { return (string)GetValue(HoursProperty); }
            private set { SetValue(HoursProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minutes string.
        /// </summary>
        public string Minutes
        {
            get { return (string)GetValue(MinutesProperty); }
            private set { SetValue(MinutesProperty, value); }
        }

        public bool IsZeroMinute
        {
            get { return (bool)GetValue(IsZeroMinuteProperty); }
            private set { SetValue(IsZeroMinuteProperty, value); }
        }

        public static readonly DependencyProperty HoursProperty =
            DependencyProperty.Register("Hours", typeof(string), typeof(TimeRulerHelper), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty IsZeroMinuteProperty =
            DependencyProperty.Register("IsZeroMinute", typeof(bool), typeof(TimeRulerHelper), new PropertyMetadata(false));

        public static readonly DependencyProperty MinutesProperty =
            DependencyProperty.Register("Minutes", typeof(string), typeof(TimeRulerHelper), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Does nothing when there is no interval or the interval has no scheduler. The designators
        /// come from DateTimeUtils for this element, not from the scheduler's culture.
        /// </summary>
        private void Update()
        {
            var interval = Interval;
            if (interval != null)
            {
                var scheduler = interval.Scheduler;
                if (scheduler != null)
                {
                    DateTime start = interval.StartTime;
                    string timeFormat = scheduler.TimeFormatInternal;

                    if (start.Minute == 0)
                    {
                        SetValue(IsZeroMinuteProperty, true);
                        SetValue(MinutesProperty, "00");

                        // With a format ending in "tt", a 0:00 slot shows the AM designator in
                        // lower case and a 12:00 slot the PM designator; 13:00 keeps "00". An
                        // empty designator also leaves "00".
                        if (timeFormat.EndsWith("tt") && (start.Hour % 12 == 0))
                        {
                            var dateTimeFormat = DateTimeUtils.GetCurrentDateTimeFormat(this);
                            if (start.Hour == 0 && !string.IsNullOrEmpty(dateTimeFormat.AMDesignator))
                            {
                                SetValue(MinutesProperty, dateTimeFormat.AMDesignator.ToLower());
                            }

                            if (start.Hour == 12 && !string.IsNullOrEmpty(dateTimeFormat.PMDesignator))
                            {
                                SetValue(MinutesProperty, dateTimeFormat.PMDesignator.ToLower());
                            }

                        }
                    }
                    else
                    {
                        // Pads to two digits, so a 9:05 slot gives "05".
                        SetValue(MinutesProperty, start.Minute.ToString("D2"));
                    }

                    // Hours is set on every run from the scheduler's HourFormatInternal, whatever
                    // the minute.
                    SetValue(HoursProperty, start.ToString(scheduler.HourFormatInternal));
                }
            }
        }

    }
}
