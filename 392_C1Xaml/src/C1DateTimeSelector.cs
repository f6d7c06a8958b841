using System;
using System.ComponentModel;
using System.Globalization;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml
{
	/// <summary>
	/// Represents a control that allows the user to select a date and a time.
	/// </summary>
	[TemplatePart(Name = "DateEditor", Type = typeof(C1DateSelector))]
	[TemplatePart(Name = "TimeEditor", Type = typeof(C1TimeSelector))]
	public partial class C1DateTimeSelector : Windows.UI.Xaml.Controls.Control, INotifyPropertyChanged
	{
		/// <summary>
		/// Identifies the <see cref="SelectedDate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedDateProperty =
				DependencyProperty.Register(nameof(SelectedDate), typeof(DateTime?), typeof(C1DateTimeSelector),
					new PropertyMetadata(null, OnSelectedDatePropertyChanged));

		/// <summary>
		/// Identifies the <see cref="MinDate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MinDateProperty =
				DependencyProperty.Register(nameof(MinDate), typeof(DateTime), typeof(C1DateTimeSelector),
					new PropertyMetadata(new DateTime(1900, 1, 1), OnMinDatePropertyChanged));

		/// <summary>
		/// Identifies the <see cref="MaxDate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaxDateProperty =
				DependencyProperty.Register(nameof(MaxDate), typeof(DateTime), typeof(C1DateTimeSelector),
					new PropertyMetadata(new DateTime(2200, 1, 1), OnMaxDatePropertyChanged));

		/// <summary>
		/// Identifies the <see cref="IsTabStop"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsTabStopProperty =
				DependencyProperty.Register(nameof(IsTabStop), typeof(bool), typeof(C1DateTimeSelector),
					new PropertyMetadata(true));

		/// <summary>
		/// Identifies the <see cref="AllowNull"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AllowNullProperty =
			DependencyProperty.Register(nameof(AllowNull), typeof(bool), typeof(C1DateTimeSelector),
				new PropertyMetadata(false, OnAllowNullPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="DateFormat"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DateFormatProperty =
			DependencyProperty.Register(nameof(DateFormat), typeof(string), typeof(C1DateTimeSelector),
				new PropertyMetadata("d", OnDateFormatPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="TimeFormat"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TimeFormatProperty =
			DependencyProperty.Register(nameof(TimeFormat), typeof(string), typeof(C1DateTimeSelector),
				new PropertyMetadata("t", OnTimeFormatPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="EditMode"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty EditModeProperty =
				DependencyProperty.Register(nameof(EditMode), typeof(C1DateTimePickerEditMode), typeof(C1DateTimeSelector),
					new PropertyMetadata(C1DateTimePickerEditMode.DateTime, OnEditModePropertyChanged));

		private CultureInfo _lastCulture;
		private bool _updatingControls;
		internal bool _isLoaded;

		/// <summary>
		/// This field holds the element named 'DateEditor' in the template.
		/// </summary>
		internal C1DateSelector _elementDateEditor;

		// gets or sets the 'DateEditor' element name.
		internal const string DateEditorElementName = "DateEditor";

		/// <summary>
		/// This field holds the element named 'TimeEditor' in the template.
		/// </summary>
		internal C1TimeSelector _elementTimeEditor;

		// gets or sets the 'TimeEditor' element name.
		internal const string TimeEditorElementName = "TimeEditor";

		#region Public Properties

		/// <summary>
		/// Gets or sets the currently-selected time.
		/// </summary>
		public DateTime? SelectedDate
		{
			get { return (DateTime?)GetValue(SelectedDateProperty); }
			set { SetValue(SelectedDateProperty, value); }
		}

		private static void OnSelectedDatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var c = d as C1DateTimeSelector;
			var oldValue = (DateTime?)e.OldValue;
			c.OnSelectedDateChanged(oldValue);
		}

		/// <summary>
		/// Coerces SelectedDate: null becomes today unless AllowNull is set, and a value outside
		/// MinDate..MaxDate is clamped to the nearest bound. A coerced value is written back and
		/// the method returns, so the nested callback raises the event and updates the editors
		/// once, with the original old value lost to that nested call.
		/// </summary>
		private void OnSelectedDateChanged(DateTime? oldValue)
		{
			UpdateCulture();

			// validate
			var value = SelectedDate;
			if (value == null && !AllowNull)
			{
				value = DateTime.Today;
			}
			else
			{
				// Check wheter the value is not less than minimum date.
				if (value < MinDate)
				{
					value = MinDate;
				}
				// Check whether the value is not grater than maximum date.
				if (value > MaxDate)
				{
					value = MaxDate;
				}
			}
			// A null value that is allowed skips the write-back; otherwise writing an unchanged
			// value here would not re-enter, so the comparison keeps the recursion to one level.
			if (value != null && value != SelectedDate)
			{
				SetValue(SelectedDateProperty, value);
				return;
			}

			// apply
			if (oldValue != SelectedDate)
			{
				// Raised only when the stored value actually differs from the value before the
				// change, so a clamp that lands back on the old value raises nothing.
				OnSelectedDateChanged(new NullablePropertyChangedEventArgs<DateTime>
				{
					OldValue = oldValue,
					NewValue = SelectedDate
				});
			}

			UpdateControls();
		}

		/// <summary>
		/// Gets or sets the earliest date and time that can be selected.
		/// </summary>
		public DateTime MinDate
		{
			get { return (DateTime)GetValue(MinDateProperty); }
			set { SetValue(MinDateProperty, value); }
		}

		private static void OnMinDatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var c = d as C1DateTimeSelector;
			var oldValue = (DateTime)e.OldValue;
			c.OnMinDateChanged(oldValue);
		}

		/// <summary>
		/// Keeps MinDate &lt;= MaxDate by pushing MaxDate up rather than rejecting the new minimum;
		/// the MaxDate callback then reclamps the selection as well.
		/// </summary>
		private void OnMinDateChanged(DateTime oldValue)
		{
			// validate
			if (MinDate > MaxDate)
			{
				MaxDate = MinDate;
			}

			if (_elementDateEditor != null)
			{
				_elementDateEditor.FirstYear = MinDate.Year;
			}

			// apply
			OnSelectedDateChanged(SelectedDate);
		}

		/// <summary>
		/// Gets or sets the latest date and time that can be selected.
		/// </summary>
		public DateTime MaxDate
		{
			get { return (DateTime)GetValue(MaxDateProperty); }
			set { SetValue(MaxDateProperty, value); }
		}

		private static void OnMaxDatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var c = d as C1DateTimeSelector;
			var oldValue = (DateTime)e.OldValue;
			c.OnMaxDateChanged(oldValue);
		}

		/// <summary>
		/// When the new maximum falls below MinDate, MaxDate is reset to MinDate, so the minimum
		/// wins over a lower maximum. The assignment re-enters this method once, after which the
		/// condition is false.
		/// </summary>
		private void OnMaxDateChanged(DateTime oldValue)
		{
			// validate
			if (MinDate > MaxDate)
			{
				MaxDate = MinDate;
			}

			if (_elementDateEditor != null)
			{
				_elementDateEditor.LastYear = MaxDate.Year;
			}

			// apply
			OnSelectedDateChanged(SelectedDate);
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control can receive focus.
		/// </summary>
		public bool IsTabStop
		{
			get { return (bool)GetValue(IsTabStopProperty); }
			set { SetValue(IsTabStopProperty, value); }
		}

		/// <summary>
		/// Limits are pushed to the date editor only after the template parts exist, so they are
		/// replayed here; each call also reclamps SelectedDate against the current range.
		/// </summary>
		private void OnAfterApplyTemplate()
		{
			OnMaxDateChanged(MaxDate);
			OnMinDateChanged(MinDate);

			UpdateEditMode();
		}

		protected void RaisePropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion Public Properties

		#region Templates

		private void InitializeDateEditorPart()
		{
			_elementDateEditor.PropertyChanged += (a, b) =>
			{
				UpdateSelectedDate();
			};

			_elementDateEditor.SetBinding(C1DateSelector.IsTabStopProperty, Extensions.From<C1DateTimeSelector>(new Windows.UI.Xaml.Data.Binding(), this, x => x.IsTabStop));
		}

		private void InitializeTimeEditorPart()
		{
			_elementTimeEditor.PropertyChanged += (a, b) =>
			{
				UpdateSelectedDate();
			};

			_elementTimeEditor.SetBinding(C1TimeSelector.IsTabStopProperty, Extensions.From<C1DateTimeSelector>(new Windows.UI.Xaml.Data.Binding(), this, x => x.IsTabStop));
		}

		/// <summary>
		/// Rebuilds SelectedDate from the editors: date part plus time of day. Skipped while
		/// UpdateControls is writing to the editors, otherwise every editor change would feed a
		/// half-updated value back. Without a date editor the date part is today.
		/// </summary>
		private void UpdateSelectedDate()
		{
			if (!_updatingControls)
			{
				var date = _elementDateEditor == null ? DateTime.Today : _elementDateEditor.SelectedDate;
				if (_elementTimeEditor != null)
				{
					// Assumes the date editor's value has no time component, so adding the time
					// gives e.g. 2024-03-05 00:00 + 14:30 = 2024-03-05 14:30.
					date = date.Add(_elementTimeEditor.SelectedTime);
				}
				if (date != SelectedDate)
				{
					SelectedDate = date;
				}
			}
		}

		/// <summary>
		/// Pushes SelectedDate into the editors under the _updatingControls guard so their
		/// PropertyChanged handlers do not write back. A null selection leaves the editors showing
		/// their last value.
		/// </summary>
		private void UpdateControls()
		{
			if (!_updatingControls && SelectedDate != null)
			{
				_updatingControls = true;

				if (_elementDateEditor != null)
				{
					_elementDateEditor.SelectedDate = SelectedDate.Value.Date;
				}

				if (_elementTimeEditor != null)
				{
					_elementTimeEditor.SelectedTime = SelectedDate.Value.TimeOfDay;
				}

				_updatingControls = false;
			}
		}

		/// <summary>
		/// Reapplies language and formats only when the control is loaded, visible, and the culture
		/// differs from the one last applied; then reruns the selection logic so editors reflect
		/// the value under the new culture.
		/// </summary>
		public void UpdateCulture()
		{
			if (_isLoaded && !Culture.Equals(_lastCulture) && Visibility == Visibility.Visible)
			{
				if (_elementDateEditor != null)
				{
					_elementDateEditor.Language = Language;
					_elementDateEditor.Format = DateFormat;
				}

				if (_elementTimeEditor != null)
				{
					_elementTimeEditor.Language = Language;
					_elementTimeEditor.Format = TimeFormat;
				}

				_lastCulture = Culture;

				OnSelectedDateChanged(SelectedDate);
			}
		}

		#endregion Templates

		#region Events

		/// <summary>
		/// Implement INotifyPropertyChange interface just to make WinRT OutOfBrowser do not crash.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		public event EventHandler<NullablePropertyChangedEventArgs<DateTime>> SelectedDateChanged;
		protected virtual void OnSelectedDateChanged(NullablePropertyChangedEventArgs<DateTime> e)
		{
			SelectedDateChanged?.Invoke(this, e);
		}

		#endregion Events

		#region Property Change Callbacks

		private void OnEditModeChanged(C1DateTimePickerEditMode oldValue)
		{
			UpdateEditMode();
		}

		/// <summary>
		/// Turning AllowNull off while the value is null passes today as the old value; the
		/// coercion path then stores today and raises the change event.
		/// </summary>
		private void OnAllowNullChanged(bool oldValue)
		{
			// validate
			if (!AllowNull)
			{
				var value = SelectedDate;
				if (value == null)
				{
					value = DateTime.Today;
					OnSelectedDateChanged(value);
				}
			}
		}

		private void OnTimeFormatChanged(string oldValue)
		{
			if (_elementTimeEditor != null)
			{
				_elementTimeEditor.Format = TimeFormat;
			}
		}

		private void OnDateFormatChanged(string oldValue)
		{
			if (_elementDateEditor != null)
			{
				_elementDateEditor.Format = DateFormat;
			}
		}

		#endregion Property Change Callbacks

		private CultureInfo Culture
		{
			get { return C1TimeSelector.GetCulture(this); }
		}

		/// <summary>
		/// Formats are reassigned here because editors may be created after DateFormat and
		/// TimeFormat were set. DateTime mode shows both editors; Date hides the time editor and
		/// Time hides the date editor.
		/// </summary>
		private void UpdateEditMode()
		{
			if (_elementDateEditor != null)
			{
				_elementDateEditor.Format = DateFormat;
			}

			if (_elementTimeEditor != null)
			{
				_elementTimeEditor.Format = TimeFormat;
			}

			if (_elementDateEditor != null)
			{
				_elementDateEditor.Visibility = (EditMode == C1DateTimePickerEditMode.Time) ? Visibility.Collapsed : Visibility.Visible;
			}

			if (_elementTimeEditor != null)
			{
				_elementTimeEditor.Visibility = (EditMode == C1DateTimePickerEditMode.Date) ? Visibility.Collapsed : Visibility.Visible;
			}
		}

		/// <summary>
		/// Constructs a string representation of this instance.
		/// </summary>
		/// <returns>
		/// A string rendering of this object.
		/// </returns>
		public override string ToString()
		{
			if (SelectedDate != null)
			{
				switch (EditMode)
				{
					case C1DateTimePickerEditMode.Date:
						return _elementDateEditor?.ToString() ?? string.Empty;
					case C1DateTimePickerEditMode.Time:
						return _elementTimeEditor?.ToString() ?? string.Empty;
					default:
						return _elementDateEditor + " " + _elementTimeEditor;
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="SelectedDate"/> value can be converted to null.
		/// </summary>
		public bool AllowNull
		{
			get { return (bool)GetValue(AllowNullProperty); }
			set { SetValue(AllowNullProperty, value); }
		}

		private static void OnAllowNullPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var c = d as C1DateTimeSelector;
			var oldValue = (bool)e.OldValue;
			c.OnAllowNullChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the string representation used to display the <see cref="SelectedDate"/> value.
		/// </summary>
		public string DateFormat
		{
			get { return (string)GetValue(DateFormatProperty); }
			set { SetValue(DateFormatProperty, value); }
		}

		private static void OnDateFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var c = d as C1DateTimeSelector;
			var oldValue = (string)e.OldValue;
			c.OnDateFormatChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the string representation used to display the <see cref="SelectedDate"/> value.
		/// </summary>
		public string TimeFormat
		{
			get { return (string)GetValue(TimeFormatProperty); }
			set { SetValue(TimeFormatProperty, value); }
		}

		private static void OnTimeFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var c = d as C1DateTimeSelector;
			var oldValue = (string)e.OldValue;
			c.OnTimeFormatChanged(oldValue);
		}

		public C1DateTimePickerEditMode EditMode
		{
			get { return (C1DateTimePickerEditMode)GetValue(EditModeProperty); }
			set { SetValue(EditModeProperty, value); }
		}

		private static void OnEditModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var c = d as C1DateTimeSelector;
			var oldValue = (C1DateTimePickerEditMode)e.OldValue;
			c.OnEditModeChanged(oldValue);
		}

		public C1DateTimeSelector()
		{
			DefaultStyleKey = typeof(C1DateTimeSelector);

			SetCustomDefaultValues();
		}

		// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call
		// ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in
		// an application. For more information, see Remarks.
		protected override void OnApplyTemplate()
		{
			// Collects all missing or mistyped template parts so one exception can report them
			// together.
			string templateErrors = string.Empty;

            base.OnApplyTemplate();

			_isLoaded = true;

			// 'DateEditor'.
			_elementDateEditor = GetTemplateChild<C1DateSelector>(DateEditorElementName, true, ref templateErrors);
			if (_elementDateEditor != null)
			{
				InitializeDateEditorPart();
			}

			// 'TimeEditor'
			_elementTimeEditor = GetTemplateChild<C1TimeSelector>(TimeEditorElementName, true, ref templateErrors);
			if (_elementTimeEditor != null)
			{
				InitializeTimeEditorPart();
			}


			// throw exception or notifying user that there is something wrong with the template.
			if (!string.IsNullOrEmpty(templateErrors))
			{
				// A failed template leaves the control unloaded, so UpdateCulture does nothing. In
				// the designer the error is swallowed instead of thrown.
				_isLoaded = false;

				if (Template == null)
					return;

				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(
						string.Format(
							CultureInfo.InvariantCulture, "Template cannot be applied to {0}.\nDetails: {1}", nameof(C1DateTimeSelector), templateErrors));
				}

				return;
			}

			// Runs only after both parts are wired, so the limits, clamping and edit mode reach
			// the editors.
			OnAfterApplyTemplate();
		}

		// Gets the specified template child and verifies that it exists and is the right type.
		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			var child = GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
			return child as T;
		}

		// Gets the specified template resource and verifies that it exists and is the right type.
		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			object child = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, child, required, ref errors);
			return child as T;
		}

		// Gets the specified template resource and verifies that it exists and is the right type.
		private static Windows.UI.Xaml.Media.Animation.Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<Windows.UI.Xaml.Media.Animation.Storyboard>(root, resourceName, required, ref errors);
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			UpdateCulture();
		}
	}

	/// <summary>
	/// Provides data for the events fired when the value of a nullable dependency property changes.
	/// </summary>
	public class NullablePropertyChangedEventArgs<T> : PropertyChangedEventArgs<T?>
		where T : struct
	{
	}
}
