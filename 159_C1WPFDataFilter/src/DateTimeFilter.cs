using C1.DataCollection;
using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.WPF.DataFilter
{
    /// <summary>
    /// Represents a filter supports the given property as a date with time to be compared to the given date with time to the <see cref="Filter.Value" /> property.
    /// </summary>
    public partial class DateTimeFilter : ConditionalFilter
    {
        string _dateFormat = "d";
        string _timeFormat = "t";
        TimeSpan _timeIncrement = TimeSpan.FromMinutes(5);
        /// <summary>
        /// Both bounds come from the current culture's calendar when the filter is created. A later
        /// culture change does not move them.
        /// </summary>
        DateTime _minimum = CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime;
        DateTime _maximum = CultureInfo.CurrentCulture.Calendar.MaxSupportedDateTime;
        private string _datePlaceholder;
        private string _timePlaceholder;

        /// <summary>
        /// Null marks an unset date, and FetchValidExpressions drops operations whose value is
        /// null.
        /// </summary>
        internal override object DefaultValue => null;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DateTimeFilter"/> class. Creates the new instance of filter based on number of different parameters.
        /// </summary>
        public DateTimeFilter()
        {
        }
        #endregion

        #region Dependency Object
 

        /// <summary>
        /// <para>Gets or sets a string that describes formatting options for date values in the user input field.</para>
        /// </summary>
        /// <remarks>
        /// <para>These are the same as standard .NET date time format strings.</para>
        /// <para>Default value is "d".</para>
        /// </remarks>
        [DefaultValue("d")]
        public string DateFormat
        {
            get
            {
                return _dateFormat;
            }
            set
            {
                SetField(ref _dateFormat, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a string that describes formatting options for time values in the user input field.</para>
        /// </summary>
        /// <remarks>
        /// <para>These are the same as standard .NET time format strings.</para>
        /// <para>Default value is "t".</para>
        /// </remarks>
        [DefaultValue("t")]
        public string TimeFormat
        {
            get
            {
                return _timeFormat;
            }
            set
            {
                SetField(ref _timeFormat, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets TimeSpan value that indicates the time increment to use when editing build-in <see cref="TimePicker"/> control in user input field for <see cref="DateTimeFilter"/>.</para>
        /// </summary>
        /// <remarks>
        /// <para>This property only matters when build-in <see cref="TimePicker"/> control in user input field.</para>
        /// <para>Setting this property with a non-null value will cause <see cref="CalendarHost.HasTime"/> to true like setting <see cref="TimeFormat"/>.</para>
        /// </remarks>
        public TimeSpan TimeIncrement
        {
            get
            {
                return _timeIncrement;
            }
            set
            {
                SetField(ref _timeIncrement, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets DatePlaceholder that indicates placeholder in the user input field for <see cref="DateTimeFilter"/>.</para>
        /// </summary>
        /// <remarks>
        /// <para>This property only matters when build-in <see cref="DateTimeEditorBase"/> control in user input field.</para>
        /// </remarks>
        public string DatePlaceholder
        {
            get
            {
                return _datePlaceholder;
            }
            set
            {
                SetField(ref _datePlaceholder, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets TimePlaceholder that indicates placeholder in the user input field for <see cref="DateTimeFilter"/>.</para>
        /// </summary>
        /// <remarks>
        /// <para>This property only matters when build-in <see cref="DateTimeEditorBase"/> control in user input field.</para>
        /// </remarks>
        public string TimePlaceholder
        {
            get
            {
                return _timePlaceholder;
            }
            set
            {
                SetField(ref _timePlaceholder, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a date value that represents the minimum date for <see cref="Filter.Value"/> data, in case the <see cref="Filter.Value"/> differs from the <see cref="Minimum"/> date, it obtains the date from latter.</para>
        /// </summary>
        /// <remarks>
        /// <para>For example, whereas in the <see cref="Maximum"/> property a certain maximum value is set, but if the <see cref="Minimum"/> value is set to a value less than <see cref="Maximum"/>, the Maximum value is set to one provided by the <see cref="Minimum"/>.</para>
        /// </remarks>
        public DateTime Minimum
        {
            get
            {
                return _minimum;
            }

            set
            {
                // Only Minimum changes: a value later than Maximum is stored as Maximum itself,
                // and Maximum is left as it was.
                if (value.CompareTo(Maximum) > 0)
                {
                    value = Maximum;
                }
                SetField(ref _minimum, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a date value that represents the maximum date for <see cref="Filter.Value"/> data, in case the <see cref="Filter.Value"/> differs from <see cref="Maximum"/> date, it obtains the date from latter.</para>
        /// </summary>
        /// <remarks>
        /// <para>For example, whereas in <see cref="Minimum"/> property a certain minimum value is set, but if the <see cref="Maximum"/> value is set to a value greater than that offered by <see cref="Minimum"/>, <see cref="Minimum"/> will be set as equal to the date provided through <see cref="Maximum"/>.</para>
        /// </remarks>
        public DateTime Maximum
        {
            get
            {
                return _maximum;
            }

            set
            {
                // A value earlier than Minimum is stored as Minimum. When moving both bounds, set
                // first the one that moves away from the other, or the earlier clamp keeps the old
                // bound.
                if (value.CompareTo(_minimum) < 0)
                {
                    value = _minimum;
                }

                SetField(ref _maximum, value);
            }
        }
        #endregion Dependency Object
    }

    /// <summary>
    /// Represents a filter supports the given property as a date with time to be compared to the given date with time to the <see cref="Filter.Value" /> property.
    /// </summary>
    public partial class DateTimeOffsetFilter : ConditionalFilter
    {
        /// <summary>
        /// The zzz specifier shows the offset next to the date.
        /// </summary>
        string _dateFormat = "MM/dd/yy zzz";
        string _timeFormat = "t";
        TimeSpan _timeIncrement = TimeSpan.FromMinutes(5);
        /// <summary>
        /// The calendar's supported range is taken at zero offset, once, when the filter is
        /// created.
        /// </summary>
        DateTimeOffset _minimum = new DateTimeOffset(CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime.Ticks, TimeSpan.Zero);
        DateTimeOffset _maximum = new DateTimeOffset(CultureInfo.CurrentCulture.Calendar.MaxSupportedDateTime.Ticks, TimeSpan.Zero);
        private string _datePlaceholder;
        private string _timePlaceholder;
        /// <summary>
        /// Null means the local offset is used; see ActualOffset.
        /// </summary>
        private TimeSpan? _offset;

        internal override object DefaultValue => null;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DateTimeOffsetFilter"/> class. Creates the new instance of filter based on number of different parameters.
        /// </summary>
        public DateTimeOffsetFilter()
        {
        }
        #endregion

        #region Dependency Object

        /// <summary>
        /// <para>Gets or sets a string that describes formatting options for date values in the user input field.</para>
        /// </summary>
        /// <remarks>
        /// <para>These are the same as standard .NET date time format strings.</para>
        /// <para>Default value is "MM/dd/yy zzz".</para>
        /// </remarks>
        [DefaultValue("MM/dd/yy zzz")]
        public string DateFormat
        {
            get
            {
                return _dateFormat;
            }
            set
            {
                SetField(ref _dateFormat, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a string that describes formatting options for time values in the user input field.</para>
        /// </summary>
        /// <remarks>
        /// <para>These are the same as standard .NET time format strings.</para>
        /// <para>Default value is "t".</para>
        /// </remarks>
        [DefaultValue("t")]
        public string TimeFormat
        {
            get
            {
                return _timeFormat;
            }
            set
            {
                SetField(ref _timeFormat, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets TimeSpan value that indicates the time increment to use when editing build-in <see cref="TimePicker"/> control in user input field for <see cref="DateTimeOffsetFilter"/>.</para>
        /// </summary>
        /// <remarks>
        /// <para>This property only matters when build-in <see cref="TimePicker"/> control in user input field.</para>
        /// <para>Setting this property with a non-null value will cause <see cref="CalendarHost.HasTime"/> to true like setting <see cref="TimeFormat"/>.</para>
        /// </remarks>
        public TimeSpan TimeIncrement
        {
            get
            {
                return _timeIncrement;
            }
            set
            {
                SetField(ref _timeIncrement, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets DatePlaceholder that indicates placeholder in the user input field for <see cref="DateTimeOffsetFilter"/>.</para>
        /// </summary>
        /// <remarks>
        /// <para>This property only matters when build-in <see cref="DateTimeEditorBase"/> control in user input field.</para>
        /// </remarks>
        public string DatePlaceholder
        {
            get
            {
                return _datePlaceholder;
            }
            set
            {
                SetField(ref _datePlaceholder, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets TimePlaceholder that indicates placeholder in the user input field for <see cref="DateTimeOffsetFilter"/>.</para>
        /// </summary>
        /// <remarks>
        /// <para>This property only matters when build-in <see cref="DateTimeEditorBase"/> control in user input field.</para>
        /// </remarks>
        public string TimePlaceholder
        {
            get
            {
                return _timePlaceholder;
            }
            set
            {
                SetField(ref _timePlaceholder, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets the offset in which the filter values are shown and compared.</para>
        /// </summary>
        /// <remarks>
        /// <para>When the value is null, the local time offset is used. Expressions whose values cannot be represented in the new offset are removed.</para>
        /// </remarks>
        public TimeSpan? Offset
        {
            get
            {
                return _offset;
            }

            set
            {
                // The new offset is stored before validation because
                // ValidateCombinationExpressions reads ActualOffset. Entries that cannot be shown
                // in the new offset are then removed from the chain.
                SetField(ref _offset, value);
                ValidateCombinationExpressions();
            }
        }

        /// <summary>
        /// Evaluated on every read. With no Offset set it follows the machine's current local
        /// offset, which can change with daylight saving time.
        /// </summary>
        internal TimeSpan ActualOffset => Offset ?? DateTimeOffset.Now.Offset;

        /// <summary>
        /// <para>Gets or sets a date value that represents the minimum date for <see cref="Filter.Value"/> data, in case the <see cref="Filter.Value"/> differs from the <see cref="Minimum"/> date, it obtains the date from latter.</para>
        /// </summary>
        /// <remarks>
        /// <para>For example, whereas in the <see cref="Maximum"/> property a certain maximum value is set, but if the <see cref="Minimum"/> value is set to a value less than <see cref="Maximum"/>, the Maximum value is set to one provided by the <see cref="Minimum"/>.</para>
        /// </remarks>
        public DateTimeOffset Minimum
        {
            get
            {
                // The raw field is passed through
                // DateTimeOffsetRangeFilter.CoerceToRespectOffsetShift with ActualOffset on every
                // read. The field itself keeps the value as it was set.
                return DateTimeOffsetRangeFilter.CoerceToRespectOffsetShift(_minimum, ActualOffset);
            }

            set
            {
                // DateTimeOffset.CompareTo orders by UTC instant, so bounds with different offsets
                // compare by the moment they denote. This setter compares with the Maximum
                // property, which is read through the coercion.
                if (value.CompareTo(Maximum) > 0)
                {
                    value = Maximum;
                }
                SetField(ref _minimum, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a date value that represents the maximum date for <see cref="Filter.Value"/> data, in case the <see cref="Filter.Value"/> differs from <see cref="Maximum"/> date, it obtains the date from latter.</para>
        /// </summary>
        /// <remarks>
        /// <para>For example, whereas in <see cref="Minimum"/> property a certain minimum value is set, but if the <see cref="Maximum"/> value is set to a value greater than that offered by <see cref="Minimum"/>, <see cref="Minimum"/> will be set as equal to the date provided through <see cref="Maximum"/>.</para>
        /// </remarks>
        public DateTimeOffset Maximum
        {
            get
            {
                return DateTimeOffsetRangeFilter.CoerceToRespectOffsetShift(_maximum, ActualOffset);
            }

            set
            {
                // This setter compares with the raw _minimum field rather than the Minimum
                // property. A value earlier than that field is stored as the field's value.
                if (value.CompareTo(_minimum) < 0)
                {
                    value = _minimum;
                }

                SetField(ref _maximum, value);
            }
        }

        #endregion Dependency Object

        /// <summary>
        /// Removes every link whose first operation holds a value that ToOffset cannot convert to
        /// ActualOffset. For example, DateTimeOffset.MinValue at zero offset shifted to -05:00
        /// would land five hours before the earliest representable time, so ToOffset throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private protected override void ValidateCombinationExpressions()
        {
            int i = 0;
            while (i < CombinationExpressions.Count)
            {
                var combinationExpression = CombinationExpressions[i];
                if (combinationExpression.Expressions.Find(e => e is OperationExpression) is OperationExpression expression && ValueConverter.ToDateTimeOffset(expression.Value) is { } dataTimeOffset)
                {
                    try
                    {
                        // Only the exception matters; the converted value is discarded.
                        _ = dataTimeOffset.ToOffset(ActualOffset);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        RemoveCombinationExpression(combinationExpression);
                        // The index is not advanced, because removal shifts the later entries down
                        // onto it. If the link was the only one, it is replaced by an empty link
                        // that the next pass skips.
                        continue;
                    }
                }
                i++;
            }
        }

    }

#if NET6_0_OR_GREATER // DateOnly and TimeOnly are .NET 6 types; the net48 build leaves these two filters out
    /// <summary>
    /// Represents a filter supports the given property as a date to be compared to the given date to the <see cref="Filter.Value"/> property.
    /// </summary>
    public partial class DateOnlyFilter : ConditionalFilter
    {
        private string _format = "d";
        string _placeholder = "";
        /// <summary>
        /// DateOnly.FromDateTime drops the time part of the calendar's supported range.
        /// </summary>
        DateOnly _minimum = DateOnly.FromDateTime(CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime);
        DateOnly _maximum = DateOnly.FromDateTime(CultureInfo.CurrentCulture.Calendar.MaxSupportedDateTime);

        /// <summary>
        /// <para>Gets or sets a string that describes the date formatting in editor.</para>
        /// </summary>
        /// <remarks><para>By default, format uses the current culture's short date pattern, "d".</para></remarks>
        /// <example>
        /// This example causes the DateOnlyFilter editor text box return a date according to preferences in Format.
        /// <code>
        /// public void sampleDateFilter()
        /// {
        ///   DateOnlyFilter dateFilter = new DateOnlyFilter();
        ///   dateFilter.Format = "dd/MM/yy";
        /// }
        /// </code>
        /// </example>
        [DefaultValue("d")]
        public string Format
        {
            get
            {
                return _format;
            }
            set
            {
                SetField(ref _format, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a string that describes the placeholder in editor.</para>
        /// </summary>
        /// <remarks><para>By default, Placeholder is empty string.</para></remarks>
        /// <example>
        /// This example causes the DateOnlyFilter editor text box show a placeholder without user input.
        /// <code>
        /// public void sampleDateFilter()
        /// {
        ///   DateOnlyFilter dateFilter = new DateOnlyFilter();
        ///   dateFilter.Placeholder = "Add date...";
        /// }
        /// </code>
        /// </example>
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
        /// <para>Gets or sets a date value that represents the minimum date for <see cref="Filter.Value"/> data, in case the <see cref="Filter.Value"/> differs from the <see cref="Minimum"/> date, it obtains the date from latter.</para>
        /// </summary>
        /// <remarks>
        /// <para>For example, whereas in the <see cref="Maximum"/> property a certain maximum value is set, but if the <see cref="Minimum"/> value is set to a value less than <see cref="Maximum"/>, the Maximum value is set to one provided by the <see cref="Minimum"/>.</para>
        /// </remarks>
        public DateOnly Minimum
        {
            get
            {
                return _minimum;
            }

            set
            {
                // A date after Maximum is stored as Maximum, and Maximum itself does not change.
                if (value.CompareTo(Maximum) > 0)
                {
                    value = Maximum;
                }
                SetField(ref _minimum, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a date value that represents the maximum date for <see cref="Filter.Value"/> data, in case the <see cref="Filter.Value"/> differs from <see cref="Maximum"/> date, it obtains the date from latter.</para>
        /// </summary>
        /// <remarks>
        /// <para>For example, whereas in <see cref="Minimum"/> property a certain minimum value is set, but if the <see cref="Maximum"/> value is set to a value greater than that offered by <see cref="Minimum"/>, <see cref="Minimum"/> will be set as equal to the date provided through <see cref="Maximum"/>.</para>
        /// </remarks>
        public DateOnly Maximum
        {
            get
            {
                return _maximum;
            }

            set
            {
                // A date before the _minimum field is stored as that value, so Maximum never
                // precedes Minimum.
                if (value.CompareTo(_minimum) < 0)
                {
                    value = _minimum;
                }

                SetField(ref _maximum, value);
            }
        }
    }

    /// <summary>
    /// Represents a filter supports the given property as a time to be compared to the given time to the <see cref="Filter.Value"/> property.
    /// </summary>
    public partial class TimeOnlyFilter : ConditionalFilter
    {
        private string _format = "t";
        private TimeSpan _increment = TimeSpan.FromMinutes(5);
        string _placeholder = "";
        /// <summary>
        /// The defaults cover the whole day, so no clamping happens until a bound is set.
        /// </summary>
        TimeOnly _minimum = TimeOnly.MinValue;
        TimeOnly _maximum = TimeOnly.MaxValue;

        #region Dependency Object

        /// <summary>
        /// <para>Gets or sets a string that describes the time formatting in editor.</para>
        /// </summary>
        /// <remarks><para>By default, format uses the current culture's short time pattern, "t".</para></remarks>
        /// <example>
        /// This example causes the TimeOnlyFilter editor text box return a time according to preferences in Format.
        /// <code>
        /// public void sampleTimeFilter()
        /// {
        ///   TimeOnlyFilter timeFilter = new TimeOnlyFilter();
        ///   timeFilter.Format = "HH:mm";
        /// }
        /// </code>
        /// </example>
        [DefaultValue("t")]
        public string Format
        {
            get
            {
                return _format;
            }
            set
            {
                SetField(ref _format, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets TimeSpan value that indicates the time increment to use when editing build-in <see cref="TimePicker"/> control in user input field for <see cref="TimeOnlyFilter"/>.</para>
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
        /// <para>Gets or sets a string that describes the placeholder in editor.</para>
        /// </summary>
        /// <remarks><para>By default, Placeholder is empty string.</para></remarks>
        /// <example>
        /// This example causes the TimeOnlyFilter editor text box show a placeholder without user input.
        /// <code>
        /// public void sampleTimeFilter()
        /// {
        ///   TimeOnlyFilter timeFilter = new TimeOnlyFilter();
        ///   timeFilter.Placeholder = "Add time...";
        /// }
        /// </code>
        /// </example>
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
        /// <para>Gets or sets a time value that represents the minimum time for <see cref="Filter.Value"/> data, in case the <see cref="Filter.Value"/> differs from the <see cref="Minimum"/> time, it obtains the time from latter.</para>
        /// </summary>
        /// <remarks>
        /// <para>For example, whereas in the <see cref="Maximum"/> property a certain maximum value is set, but if the <see cref="Minimum"/> value is set to a value less than <see cref="Maximum"/>, the Maximum value is set to one provided by the <see cref="Minimum"/>.</para>
        /// </remarks>
        public TimeOnly Minimum
        {
            get
            {
                return _minimum;
            }

            set
            {
                // Clamped to Maximum: with Maximum 17:00, setting Minimum to 18:00 stores 17:00,
                // and Maximum keeps its value.
                if (value.CompareTo(Maximum) > 0)
                {
                    value = Maximum;
                }
                SetField(ref _minimum, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a time value that represents the maximum time for <see cref="Filter.Value"/> data, in case the <see cref="Filter.Value"/> differs from <see cref="Maximum"/> time, it obtains the time from latter.</para>
        /// </summary>
        /// <remarks>
        /// <para>For example, whereas in <see cref="Minimum"/> property a certain minimum value is set, but if the <see cref="Maximum"/> value is set to a value greater than that offered by <see cref="Minimum"/>, <see cref="Minimum"/> will be set as equal to the time provided through <see cref="Maximum"/>.</para>
        /// </remarks>
        public TimeOnly Maximum
        {
            get
            {
                return _maximum;
            }

            set
            {
                // A time before the _minimum field is stored as that value.
                if (value.CompareTo(_minimum) < 0)
                {
                    value = _minimum;
                }

                SetField(ref _maximum, value);
            }
        }

        #endregion Dependency Object
    }
#endif
}
