using C1.DataCollection;
using System;

namespace C1.WPF.DataFilter
{
    /// <summary>
    /// Represents a filter supports the given TimeSpan property to be compared to the given date with TimeSpan to the <see cref="Filter.Value" /> property.
    /// </summary>
    public partial class TimeSpanFilter : ConditionalFilter
    {
        private TimeSpan _increment = TimeSpan.FromMinutes(5);
        private string _placeholder;
        /// <summary>
        /// The defaults are the full TimeSpan range, negative durations included, so no clamping
        /// happens until a bound is set.
        /// </summary>
        TimeSpan _minimum = TimeSpan.MinValue;
        TimeSpan _maximum = TimeSpan.MaxValue;


        #region Dependency Object

        /// <summary>
        /// <para>Gets or sets TimeSpan value that indicates the time increment to use when editing build-in <see cref="TimePicker"/> control in user input field for <see cref="TimeSpanFilter"/>.</para>
        /// </summary>
        /// <remarks>
        /// <para>This property only matters when build-in <see cref="TimePicker"/> control in user input field.</para>
        /// <para>Setting this property with a non-null value will cause <see cref="CalendarHost.HasTime"/> to true like setting <see cref="DateTimeFilter.TimeFormat"/>.</para>
        /// </remarks>
        public TimeSpan Increment
        {
            get
            {
                return _increment;
            }
            set
            {
                SetField(ref _increment, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets Placeholder that indicates placeholder in the user input field for <see cref="TimeSpanFilter"/>.</para>
        /// </summary>
        /// <remarks>
        /// <para>This property only matters when build-in <see cref="DateTimeEditorBase"/> control in user input field.</para>
        /// </remarks>
        public string Placeholder
        {
            get
            {
                return _placeholder;
            }
            set
            {
                SetField(ref _placeholder, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a TimeSpan value that represents the minimum TimeSpan for <see cref="Filter.Value"/> data, in case the <see cref="Filter.Value"/> differs from the <see cref="Minimum"/> TimeSpan, it obtains the TimeSpan from latter.</para>
        /// </summary>
        /// <remarks>
        /// <para>For example, whereas in the <see cref="Maximum"/> property a certain maximum value is set, but if the <see cref="Minimum"/> value is set to a value less than <see cref="Maximum"/>, the Maximum value is set to one provided by the <see cref="Minimum"/>.</para>
        /// </remarks>
        public TimeSpan Minimum
        {
            get
            {
                return _minimum;
            }

            set
            {
                // Clamped to Maximum: with Maximum 01:00:00, setting Minimum to 02:00:00 stores
                // 01:00:00, and Maximum itself does not change.
                if (value.CompareTo(Maximum) > 0)
                {
                    value = Maximum;
                }
                SetField(ref _minimum, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a TimeSpan value that represents the maximum TimeSpan for <see cref="Filter.Value"/> data, in case the <see cref="Filter.Value"/> differs from <see cref="Maximum"/> TimeSpan, it obtains the TimeSpan from latter.</para>
        /// </summary>
        /// <remarks>
        /// <para>For example, whereas in <see cref="Minimum"/> property a certain minimum value is set, but if the <see cref="Maximum"/> value is set to a value greater than that offered by <see cref="Minimum"/>, <see cref="Minimum"/> will be set as equal to the TimeSpan provided through <see cref="Maximum"/>.</para>
        /// </remarks>
        public TimeSpan Maximum
        {
            get
            {
                return _maximum;
            }

            set
            {
                // Reads the _minimum field, so a duration shorter than Minimum is stored as
                // Minimum. When narrowing both bounds downward set Minimum first, and when raising
                // them set Maximum first, or the earlier clamp keeps the old bound.
                if (value.CompareTo(_minimum) < 0)
                {
                    value = _minimum;
                }

                SetField(ref _maximum, value);
            }
        }
        #endregion Dependency Object
    }
}
