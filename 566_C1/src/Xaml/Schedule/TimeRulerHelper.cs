/*
 * Turns the Interval assigned to this element into Hours, Minutes and IsZeroMinute dependency
 * property values that templates can bind to. Each change of Interval runs Update, which reads the
 * interval's StartTime and its scheduler's TimeFormatInternal and HourFormatInternal. A whole hour
 * shows "00" as its minutes, or the lowercased AM or PM designator at midnight and noon when the
 * time format ends with "tt".
 */
using System;
using Windows.UI.Xaml;
using XamlControl = Windows.UI.Xaml.FrameworkElement;
using XamlDependencyProperty = Windows.UI.Xaml.DependencyProperty;
using XamlDependencyObject = Windows.UI.Xaml.DependencyObject;
using XamlDependencyPropertyChangedEventArgs = Windows.UI.Xaml.DependencyPropertyChangedEventArgs;

namespace C1.Xaml.Schedule
{
	/// <summary>
	/// Represents helper for <see cref="ViewBase"/> control based on <see cref="DataTemplate"/> objects.
	/// </summary>
	public class TimeRulerHelper : XamlControl
	{
		/// <summary>
		/// Identifies the Interval dependency property.
		/// </summary>
		public static readonly XamlDependencyProperty IntervalProperty = XamlDependencyProperty.Register(
			"Interval", typeof(VisualInterval), typeof(TimeRulerHelper), new PropertyMetadata(null, OnIntervalChanged));
		/// <summary>
		/// Identifies the Hours dependency property.
		/// </summary>
		public static readonly XamlDependencyProperty HoursProperty = XamlDependencyProperty.Register(
			"Hours", typeof(string), typeof(TimeRulerHelper), new PropertyMetadata(string.Empty));
		/// <summary>
		/// Identifies the IsZeroMinute dependency property.
		/// </summary>
		public static readonly XamlDependencyProperty IsZeroMinuteProperty = XamlDependencyProperty.Register(
			"IsZeroMinute", typeof(bool), typeof(TimeRulerHelper), new PropertyMetadata(false));
		/// <summary>
		/// Identifies the Minutes dependency property.
		/// </summary>
		public static readonly XamlDependencyProperty MinutesProperty = XamlDependencyProperty.Register(
			"Minutes", typeof(string), typeof(TimeRulerHelper), new PropertyMetadata(string.Empty));

		#region Ctor
		public TimeRulerHelper()
		{
			// Collapsed and not hit-test visible, so the element takes no layout space and
			// receives no pointer input.
			Visibility = Visibility.Collapsed;
			IsHitTestVisible = false;
		}
		#endregion

		#region Public
		/// <summary>
		/// Gets or sets the datetime value for displaying in time ruler.
		/// </summary>
		public VisualInterval Interval
		{
			get
			{
				return (VisualInterval)GetValue(IntervalProperty);
			}
			set
			{
				SetValue(IntervalProperty, value);
			}
		}
		#endregion

		#region Overrides
		/// <summary>
		/// Interval changes are what recompute the display values; changing the scheduler's formats
		/// alone does not rerun Update.
		/// </summary>
		private static void OnIntervalChanged(XamlDependencyObject d, XamlDependencyPropertyChangedEventArgs e)
		{
			TimeRulerHelper helper = (TimeRulerHelper)d;
			helper.Update();
		}
		#endregion

		#region Implementation
		public string Hours
		{
			get { return (string)GetValue(HoursProperty); }
			private set { SetValue(HoursProperty, value); }
		}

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

		/// <summary>
		/// If Interval or its Scheduler is null, nothing is set and the previous Hours, Minutes and
		/// IsZeroMinute stay as they were.
		/// </summary>
		private void Update()
		{
			VisualInterval interval = Interval;
			if (interval != null)
			{
				var schedule = interval.Scheduler;
				if (schedule != null)
				{
					var dt = interval.StartTime;
					var format = schedule.TimeFormatInternal;
					// For 9:00, IsZeroMinute becomes true and Minutes becomes "00".
					if (dt.Minute == 0)
					{
						SetValue(IsZeroMinuteProperty, true);
						SetValue(MinutesProperty, "00");
						// Hour % 12 == 0 matches only 0 and 12, so 00:00 and 12:00 with a format
						// ending in "tt" swap "00" for the designator; if the designator is empty,
						// "00" stays.
						if (format.EndsWith("tt") && dt.Hour % 12 == 0)
						{
							var provider = DateTimeUtils.GetCurrentDateTimeFormat(this);
							if (dt.Hour == 0 && !string.IsNullOrEmpty(provider.AMDesignator))
							{
								SetValue(MinutesProperty, provider.AMDesignator.ToLower());
							}
							if (dt.Hour == 12 && !string.IsNullOrEmpty(provider.PMDesignator))
							{
								SetValue(MinutesProperty, provider.PMDesignator.ToLower());
							}
						}
					}
					else
					{
						SetValue(IsZeroMinuteProperty, false);
						// For 9:05, Minutes becomes "05" through the two-digit format.
						SetValue(MinutesProperty, dt.Minute.ToString("D2"));
					}
					// Hours is set in both branches.
					SetValue(HoursProperty, dt.ToString(schedule.HourFormatInternal));
				}
			}
		}
		#endregion
	}
    
}
