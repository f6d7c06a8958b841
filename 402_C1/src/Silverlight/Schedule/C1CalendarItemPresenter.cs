using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace C1.Silverlight.Schedule
{
	/// <summary>
	/// A list box that presents dates of <see cref="C1CalendarItem">C1CalendarItem</see>.
	/// </summary>
	public class C1CalendarItemPresenter : ListBox
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="C1CalendarItemPresenter"/> class.
		/// </summary>
		public C1CalendarItemPresenter()
		{
			DefaultStyleKey = typeof(C1CalendarItemPresenter);
		}

		#endregion

		#region Properties

		C1CalendarItem _prevCalendar;
		/// <summary>
		/// Gets a parent <see cref="C1CalendarItem">C1CalendarItem</see>.
		/// </summary>
		public C1CalendarItem Calendar
		{
			get
			{
				// attempt to obtain parent
				if (_prevCalendar == null)
					_prevCalendar = VTreeHelper.GetParentOfType(this, typeof(C1CalendarItem)) as C1CalendarItem;
				// establish mutual link
				if (_prevCalendar != null)
					_prevCalendar._presenter = this;
				return _prevCalendar;
			}
		}

		#endregion

		#region Method GetContainerForItemOverride

		protected override DependencyObject GetContainerForItemOverride()
		{
			return new DaySlotPresenter();
		}
		#endregion

		#region Template

		/// <summary>
		/// Invoked when the template is applied; attaches the presenter to its calendar.
		/// </summary>
		public override void OnApplyTemplate()
		{
			// invoked when template is applied - need to ensure we are attached to calendar
			base.OnApplyTemplate();
			AttachToCalendar(Calendar);
		}
		#endregion

		#region Calendar attaching

		private void AttachToCalendar(C1CalendarItem calendar)
		{
			// The previous calendar's settings are cleared first, so nothing stale remains if the
			// new calendar is null.
			DetachFromCalendar(_prevCalendar);
			_prevCalendar = calendar;
			if (calendar == null)
				return;
			C1Calendar c1c = calendar.C1Calendar;
			ItemsSource = calendar.DaySlots;
			// Extended selection is used only when the owning calendar allows more than one
			// selected date.
			if (c1c != null && c1c.SelectionMode != SelectionMode.Single && c1c.MaxSelectionCount > 1)
				SelectionMode = SelectionMode.Extended;

			SetUpBinding(calendar, "DaySlotTemplate", ItemTemplateProperty);
			SetUpBinding(calendar, "DaysPanel", ItemsPanelProperty); // h/w
			SetUpBinding(calendar, "DaySlotStyle", ItemContainerStyleProperty);
		}

		internal bool SetFocusToDay(DateTime day)
		{
			// first determine whether this slot list is displaying day only
			if (Calendar.Month == day.Month && Calendar.Year == day.Year)
			{
				// locate day
				foreach (DaySlot slot in Items)
				{
					// Equality includes the time of day, so day should be a date with no time
					// part.
					if (slot.Date != null && slot.Date.Value == day)
					{
						// locate daysot presenter
						DaySlotPresenter presenter = (ItemContainerGenerator.ContainerFromItem(slot) as DaySlotPresenter);
						if (presenter != null)
							presenter.Focus();
					}
				}
				return true;
			}
			return false;
		}

		internal void DetachFromCalendar(C1CalendarItem calendar)
		{
			_prevCalendar = null;
			// remove our link from parent calendar
			ItemsSource = null;
			// Resets to what the constructor's default leaves, before another calendar may set
			// Extended again.
			SelectionMode = SelectionMode.Single;
			ClearValue(ItemTemplateProperty);
			ClearValue(ItemsPanelProperty);
			ClearValue(ItemContainerStyleProperty);
		}
		
		private void SetUpBinding(C1CalendarItem calendar, string path, DependencyProperty targProp)
		{
			Binding binding = new Binding(path);
			binding.Mode = BindingMode.OneWay;
			binding.Source = calendar;
			BindingOperations.SetBinding(this, targProp, binding);
		}
		#endregion
	}
}
