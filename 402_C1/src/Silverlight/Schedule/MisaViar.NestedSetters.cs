/*
 * Covers the scheduler actions for deleting an appointment, moving to the previous or next
 * appointment, scrolling a time into view, hit-testing a time, switching the view style and
 * batching updates. Navigation searches bolded dates in 30-day windows and selects the first
 * matching appointment's start. ChangeStyle saves the interval scale and the timeline span before
 * it clears local values, and restores them after the new style applies. Methods that set
 * SelectedDateTime call BeginUpdate/EndUpdate only when _isUpdating is false, so a nested call
 * never ends an outer batch early.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using C1.MisaVia;
using C1.Util.Localization;

namespace C1.Silverlight.Schedule
{
	public partial class MisaViar
	{
		/// <summary>
		/// Deletes the specified appointment.
		/// </summary>
		public void DeleteAppointment(Appointment appointment)
		{
			// A null appointment does nothing.
			if (appointment != null)
			{
				var e = new AppointmentActionEventArgs(appointment);
				// A handler can set Handled to cancel the deletion.
				OnUserDeletingAppointment(e);
				if (!e.Handled)
				{
					// Only a non-recurring appointment is deleted here, and its open forms are
					// closed. An occurrence of a series goes to the recurrence choice dialog, and
					// only when CanShowDialog allows it; otherwise nothing happens.
					if (appointment.ParentRecurrence == null)
					{
						appointment.Delete();
						CloseAppointmentForms(appointment);
					}
					else if (CanShowDialog())
					{
						ShowRecChoiceDialog(appointment, true);
					}
				}
			}
		}

		/// <summary>
		/// Navigates to the previous appointment.
		/// </summary>
		public bool NavigateToPreviousAppointment()
		{
			return NavigateToAppointment(null, true, null);
		}

		/// <summary>
		/// Navigates to the previous appointment of the specified owner.
		/// </summary>
		public bool NavigateToPreviousAppointment(BaseObject owner)
		{
			return NavigateToAppointment(owner, true, null);
		}

		/// <summary>
		/// Navigates to the next appointment.
		/// </summary>
		public bool NavigateToNextAppointment()
		{
			return NavigateToAppointment(null, false, null);
		}

		/// <summary>
		/// Navigates to the next appointment of the specified owner.
		/// </summary>
		public bool NavigateToNextAppointment(BaseObject owner)
		{
			return NavigateToAppointment(owner, false, null);
		}

		/// <summary>
		/// Navigates to the previous or next appointment starting from the specified time.
		/// </summary>
		public bool NavigateToAppointment(bool previous, DateTime? startTime)
		{
			return NavigateToAppointment(null, previous, startTime);
		}

		/// <summary>
		/// Navigates to the previous or next appointment of the specified owner starting from the specified time.
		/// </summary>
		public bool NavigateToAppointment(BaseObject owner, bool previous, DateTime? startTime)
		{
			// When owner is null and ShowEmptyGroupItem is true, GroupItems is indexed with null
			// and only members of that group count.
			bool anyGroup = owner == null && !ShowEmptyGroupItem;
			if (!anyGroup)
			{
				GroupItems[owner].IsSelected = true;
			}
			DateTime current = startTime.HasValue ? startTime.Value : SelectedDateTime;
			// Windows are 30 days long and the search stops after 400 days. Going back, bound
			// takes the values current-30, -60, …, -390, which gives 13 windows; -420 fails the
			// test. Going forward it mirrors this with 30…390.
			TimeSpan step = TimeSpan.FromDays(30);
			TimeSpan range = TimeSpan.FromDays(400);
			DateTime date = current;
			DayCollection days = DataStorage.Days;
			DateList boldedDates = days._boldedDates;

			if (previous)
			{
				DateTime bound = current - step;
				DateTime limit = current - range;
				while (bound >= limit)
				{
					// If the window's edge day is not loaded, appointments for the window are
					// fetched so that its bolded dates exist.
					if (!days.Contains(bound))
					{
						_appCollection.RefreshData(bound, bound + step);
					}
					// This walks bolded dates backward from current. The first appointment that
					// matches the group sets SelectedDateTime to its start and ends the search
					// with true. A date found just below bound is still checked before the loop
					// exits.
					while (date >= bound)
					{
						date = boldedDates.GetPreviousDate(current);
						// MinValue means there is no earlier bolded date. Current then becomes
						// MinValue, so later windows only refresh data.
						if (date != DateTime.MinValue)
						{
							foreach (Appointment app in days[date].Appointments)
							{
								if (anyGroup || app.IsGroupMember(owner, _groupBy))
								{
									// The update batch is opened only if no batch is already open,
									// so an outer batch stays open.
									bool beginUpdate = !_isUpdating;
									if (beginUpdate)
									{
										BeginUpdate();
									}
									SelectedDateTime = app.Start;
									if (beginUpdate)
									{
										EndUpdate();
									}
									return true;
								}
							}
						}
						// Moving current to the date just checked makes the next GetPreviousDate
						// look before it.
						current = date;
					}
					bound -= step;
				}
			}
			else
			{
				DateTime bound = current + step;
				DateTime limit = current + range;
				while (bound < limit)
				{
					if (!days.Contains(bound))
					{
						_appCollection.RefreshData(bound - step, bound);
					}
					while (date < bound)
					{
						// MaxValue means there is no later bolded date. The walk forward mirrors
						// the walk backward.
						date = boldedDates.GetNextDate(current);
						if (date != DateTime.MaxValue)
						{
							foreach (Appointment app in days[date].Appointments)
							{
								if (anyGroup || app.IsGroupMember(owner, _groupBy))
								{
									bool beginUpdate = !_isUpdating;
									if (beginUpdate)
									{
										BeginUpdate();
									}
									SelectedDateTime = app.Start;
									if (beginUpdate)
									{
										EndUpdate();
									}
									return true;
								}
							}
						}
						current = date;
					}
					bound += step;
				}
			}
			// No matching appointment was found within 400 days.
			return false;
		}

		internal void ScrollIntoView(ScrollViewer sv, FrameworkElement elem, bool forceTopLeft)
		{
			// The point at the scroll offsets is mapped from the element into the viewer. For an
			// unscaled element this gives the element's position in content coordinates.
			Point topLeft = elem.TransformToVisual(sv).Transform(new Point(sv.HorizontalOffset, sv.VerticalOffset));
			Rect rect = new Rect(topLeft, new Point(topLeft.X + elem.ActualWidth, topLeft.Y + elem.ActualHeight));
			ScrollIntoView(sv, rect, forceTopLeft);
		}

		/// <summary>
		/// Each axis is handled alone. If the target starts before the viewport, or forceTopLeft is
		/// set, its leading edge is aligned. If it ends past the viewport, its trailing edge is
		/// aligned. For example, offset 100, viewport 200 and rect 250–350 give 100 &lt; 150, so
		/// the offset becomes 150.
		/// </summary>
		internal void ScrollIntoView(ScrollViewer sv, Rect r, bool forceTopLeft)
		{
			double horizontalOffset = sv.HorizontalOffset;
			double verticalOffset = sv.VerticalOffset;
			if (sv.HorizontalOffset > r.Left || forceTopLeft)
			{
				horizontalOffset = r.Left;
			}
			else if (sv.HorizontalOffset < r.Right - sv.ViewportWidth)
			{
				horizontalOffset = r.Right - sv.ViewportWidth;
			}
			if (sv.VerticalOffset > r.Top || forceTopLeft)
			{
				verticalOffset = r.Top;
			}
			else if (sv.VerticalOffset < r.Bottom - sv.ViewportHeight)
			{
				verticalOffset = r.Bottom - sv.ViewportHeight;
			}
			sv.ScrollToHorizontalOffset(horizontalOffset);
			sv.ScrollToVerticalOffset(verticalOffset);
		}

		/// <summary>
		/// Scrolls the view so that the specified time becomes visible.
		/// </summary>
		public void BringTimeIntoView(DateTime time, bool forceTopLeft)
		{
			FrameworkElement elem = FindUIForTime(time);
			if (elem != null)
			{
				// This climbs past viewers whose two scrollbars are both collapsed and scrolls the
				// first one that can scroll. If there is no UI element or no such viewer, nothing
				// changes, and _needHonorFirstVisibleTime keeps its value.
				var sv = VTreeHelper.GetParentOfType(elem, typeof(ScrollViewer), this) as ScrollViewer;
				while (sv != null)
				{
					if (sv.ComputedVerticalScrollBarVisibility == Visibility.Collapsed && sv.ComputedHorizontalScrollBarVisibility == Visibility.Collapsed)
					{
						sv = VTreeHelper.GetParentOfType(sv, typeof(ScrollViewer), this) as ScrollViewer;
					}
					else
					{
						ScrollIntoView(sv, elem, forceTopLeft);
						_needHonorFirstVisibleTime = false;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Returns the UI element which represents the specified time in the current view.
		/// </summary>
		public FrameworkElement FindUIForTime(DateTime time)
		{
			return _currView.FindUIForTime(time);
		}

		/// <summary>
		/// Returns the start time of the visual interval at the specified point, or null.
		/// </summary>
		public static DateTime? GetDateTimeAtPoint(MisaViar scheduler, Point location)
		{
			// The first VisualIntervalPresenter in hit-test order gives the result.
			foreach (UIElement element in UIElementEx.HitTest(scheduler, location))
			{
				var presenter = element as VisualIntervalPresenter;
				if (presenter != null)
				{
					return presenter.Interval.StartTime;
				}
			}
			return null;
		}

		/// <summary>
		/// Changes the current view style.
		/// </summary>
		public void ChangeStyle(object styleOrKey)
		{
			ChangeStyle(styleOrKey, SelectedDateTime);
		}

		internal void ChangeStyle(object styleOrKey, DateTime newSelectedDateTime)
		{
			if (styleOrKey == null)
			{
				return;
			}
			Style style = GetStyle(styleOrKey);
			// Before the control is loaded, only Style is assigned. No batch is opened, no values
			// are saved and no style-changed callback runs.
			if (!IsLoaded)
			{
				Style = style;
				return;
			}
			bool styleChanged = Style != style;
			bool beginUpdate = !_isUpdating;
			if (beginUpdate)
			{
				BeginUpdate();
			}
			_startChangeStyle = true;
			TimeSpan? intervalScale = null;
			TimeSpan? timeSpan = null;
			DateTime? startTime = null;
			// A locally set scale is saved. A positive SmallVisualIntervalScale overrides it.
			if (ReadLocalValue(VisualIntervalScaleProperty) != DependencyProperty.UnsetValue)
			{
				intervalScale = VisualIntervalScale;
			}
			if (SmallVisualIntervalScale.TotalMinutes > 0)
			{
				intervalScale = SmallVisualIntervalScale;
			}
			// When entering the timeline from another style whose scale is a day or more, the span
			// is one day from midnight of the new date. Otherwise the current span and start are
			// kept.
			if (style == TimeLineStyle)
			{
				if (Style != TimeLineStyle && VisualIntervalScale.Days >= 1)
				{
					timeSpan = TimeSpan.FromDays(1);
					startTime = newSelectedDateTime.Date;
				}
				else
				{
					timeSpan = VisualTimeSpan;
					startTime = VisualStartTime;
				}
			}
			// Local values are cleared so the new style's setters take effect. VisualStartTime is
			// cleared only after UpdateViewType.
			ClearValue(VisualIntervalScaleProperty);
			ClearValue(VisualTimeSpanProperty);
			ClearValue(LargeStartTimeChangeProperty);
			Style = style;
			UpdateViewType();
			ClearValue(VisualStartTimeProperty);
			SelectedDateTime = newSelectedDateTime;
			// The saved scale is restored only when it and the new style's scale are both under a
			// day. For example, a saved 30 minutes over a new 1-hour scale is restored, but not
			// over a 1-day scale.
			if (VisualIntervalScale.TotalDays < 1 && intervalScale.HasValue && intervalScale.Value.TotalDays < 1)
			{
				VisualIntervalScale = intervalScale.Value;
			}
			if (timeSpan.HasValue)
			{
				VisualTimeSpan = UpdateVisualTimeSpan(timeSpan.Value);
				VisualStartTime = startTime.Value;
			}
			if (styleChanged)
			{
				OnStyleChanged();
			}
			_startChangeStyle = false;
			if (beginUpdate)
			{
				EndUpdate();
			}
		}

		private Style GetStyle(object styleOrKey)
		{
			var style = styleOrKey as Style;
			if (style == null)
			{
				// A key that is neither a Style nor a string fails this cast. An unknown name
				// falls through to the theme lookup.
				switch ((string)styleOrKey)
				{
					case "OneDayStyle":
						style = OneDayStyle;
						break;
					case "WeekStyle":
						style = WeekStyle;
						break;
					case "WorkingWeekStyle":
						style = WorkingWeekStyle;
						break;
					case "MonthStyle":
						style = MonthStyle;
						break;
					case "TimeLineStyle":
						style = TimeLineStyle;
						break;
				}
			}
			if (style == null)
			{
				style = schedulerResources.TryFindThemeResource(styleOrKey) as Style;
			}
			return style;
		}

		/// <summary>
		/// Suspends the rebuilding of visual intervals until <see cref="EndUpdate"/> is called.
		/// </summary>
		public void BeginUpdate()
		{
			// The flag is set before the views begin updating. The visible dates are emptied, the
			// selected interval and the selected appointment are cleared, and the change flag is
			// reset.
			_isUpdating = true;
			if (!_visibleDates.InUpdate)
			{
				_visibleDates.BeginUpdate();
			}
			_visibleDates.Clear();
			foreach (MisaViarViewModel view in _views)
			{
				view.BeginUpdate();
			}
			ClearValue(SelectedVisualIntervalProperty);
			ClearValue(SelectedIntervalAppointmentProperty);
			_visibleDatesChanged = false;
		}

		/// <summary>
		/// Resumes the rebuilding of visual intervals.
		/// </summary>
		public void EndUpdate()
		{
			_isUpdating = false;
			// The call passes whether the visible dates stayed unchanged during the batch. The
			// flag is then reset for the next batch.
			RebuildVisualIntervals(!_visibleDatesChanged);
			_visibleDatesChanged = false;
		}

		internal void AddLogicalChildInternal(object child)
		{
		}

		/// <summary>
		/// Gets the collection of nested NestedPropertySetter objects.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[C1Category("Data"), C1Description("MisaViar.DataStorage", "The MisaViaStorage object.")]
		public NestedPropertySetterCollection NestedSetters
		{
			get
			{
				return _nestedSetters;
			}
		}
	}
}
