/*
 * Defines the event-argument classes that the MisaVia control passes to handlers, a TimeInterval
 * value holder, and InfoPanel, the header strip shown above the schedule. Most argument classes
 * only store constructor values, and some expose setters that handlers can write into. InfoPanel
 * builds its elements once, arranges them with _initPanels_, and relies on its Schedule property
 * being set before Refresh does any real work. Each Refresh reads the theme, the group visibility
 * and the selected dates from the owning MisaVia, then recomputes the button states, the panel
 * height and the date-range caption. Button clicks call back into the MisaVia navigation methods
 * and then return focus to its view.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using C1.Win.MisaVia;
using C1.MisaVia;
using C1.Framework;

using TimeSpan = System.TimeSpan;
using C1.Win.MisaVia.UI;

namespace C1.Win.MisaVia
{
	#region SelectionChangedEventArgs
	/// <summary>
	/// Carries the dates affected by a selection change as a flat array of days.
	/// </summary>
	public class SelectionChangedEventArgs : EventArgs
	{
		internal SelectionChangedEventArgs(IList<DateTime> selection)
		{
			// Copies the list element by element, so later changes to the source list do not reach
			// Selection, and an empty list gives an empty array.
			_selection = new DateTime[selection.Count];
			for (int i = 0; i < selection.Count; i++)
				_selection[i] = selection[i];
		}
		internal SelectionChangedEventArgs(DateTime firstDate, DateTime lastDate)
		{
			// Fills one entry per day from firstDate onward, keeping firstDate's time of day. For
			// example, Mar 1 to Mar 3 gives Days 2 + 1 = 3 entries. Days truncates partial days,
			// so Mar 1 09:00 to Mar 3 08:00 gives Days 1 and only Mar 1 and Mar 2.
			_selection = new DateTime[(lastDate - firstDate).Days + 1];
			for (int i = 0; i < _selection.Length; i++)
				_selection[i] = firstDate.AddDays(i);
		}

		DateTime[] _selection;
		/// <summary>
		/// Returns the internal array itself, so a handler that writes into it changes the array
		/// this object holds.
		/// </summary>
		public DateTime[] Selection { get { return _selection; } }

	}
	#endregion
	#region TimeInterval
	/// <summary>
	/// Represents time interval.
	/// </summary>
	public class TimeInterval
	{
		/// <summary>
		/// Creates TimeInterval instance.
		/// </summary>
		/// <param name="start">Start date of interval.</param>
		/// <param name="end">End date of interval.</param>
		public TimeInterval(DateTime start, DateTime end)
		{
			_start = start;
			_end = end;
		}

		DateTime _start;
		/// <summary>
		/// Gets or sets start date of the interval.
		/// </summary>
		public DateTime Start { get { return _start; } set { _start = value; } }
		DateTime _end;
		/// <summary>
		/// Gets or sets end date of the interval.
		/// </summary>
		public DateTime End { get { return _end; } set { _end = value; } }

		/// <summary>
		/// Returns if a date is in the interval.
		/// </summary>
		/// <param name="date">Date to be examined.</param>
		/// <returns>True if in interval, False otherwese.</returns>
		public bool Contains(DateTime date)
		{
			// Half-open test: Start is included and End is excluded. For Mon 00:00 to Tue 00:00,
			// Mon 23:59 is inside and Tue 00:00 is not. If End is not after Start, no date is
			// contained.
			return (date >= _start && date < _end);
		}
	}
	#endregion
	#region SelectedIntervalChangedEventArgs

	/// <summary>
	/// Provides data about the <see cref="MisaVia.SelectedIntervalChanged"/> event.
	/// </summary>
	public class SelectedIntervalChangedEventArgs : EventArgs
	{
		internal SelectedIntervalChangedEventArgs(TimeInterval interval)
		{
			// Keeps a reference to the given TimeInterval, so a handler that changes Start or End
			// changes that same object.
			_interval = interval;
		}

		TimeInterval _interval;
		/// <summary>
		/// Gets new interval.
		/// </summary>
		public TimeInterval Interval
		{
			get { return _interval; }
		}
	}
	#endregion

	#region BeforeViewChangeEventArgs
	/// <summary>
	/// Provides data for handling an event <see cref="MisaVia.BeforeViewChange"/>.
	/// </summary>
	public class BeforeViewChangeEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Leaves ViewType at its default value and Dates null.
		/// </summary>
		internal BeforeViewChangeEventArgs()
		{
		}

		internal BeforeViewChangeEventArgs(ScheduleViewEnum viewType, DateTime[] dates)
		{
			_viewType = viewType;
			_dates = dates;
		}
		internal BeforeViewChangeEventArgs(ScheduleViewEnum viewType, DateTime date)
		{
			_viewType = viewType;
			// Convenience form that wraps a single date in a one-element Dates array.
			_dates = new DateTime[] { date };
		}

		/// <summary>
		/// Writable, so handlers can redirect the change as well as cancel it through the inherited
		/// Cancel flag.
		/// </summary>
		ScheduleViewEnum _viewType;
		/// <summary>
		/// Gets or sets new view type.
		/// </summary>
		public ScheduleViewEnum ViewType
		{
			get { return _viewType; }
			set { _viewType = value; }
		}

		DateTime[] _dates;
		/// <summary>
		/// Gets or sets new view dates.
		/// </summary>
		public DateTime[] Dates
		{
			get { return _dates; }
			set { _dates = value; }
		}
	}
	#endregion

	#region BeforeAppointmentTooltipShowEventArgs
	/// <summary>
	/// Provides data for the <see cref="MisaVia.BeforeAppointmentTooltipShow"/> event.
	/// </summary>
	public class BeforeAppointmentTooltipShowEventArgs : CancelAppointmentEventArgs
	{
		internal BeforeAppointmentTooltipShowEventArgs(Appointment appointment, string text)
			: base(appointment)
		{
			// Overwrites the empty-string initializer, so a null text argument leaves Text null.
			_text = text;
		}

		string _text = "";
		/// <summary>
		/// Gets or sets tooltip's text.
		/// </summary>
		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}
	}
	#endregion

	#region BeforeDayTooltipShowEventArgs
	/// <summary>
	/// Provides data for the <see cref="MisaVia.BeforeDayTooltipShow"/> event.
	/// </summary>
	public class BeforeDayTooltipShowEventArgs : CancelEventArgs
	{
		internal BeforeDayTooltipShowEventArgs(DateTime day)
		{
			_day = day;
		}

		/// <summary>
		/// Starts empty; the handler supplies the tooltip text.
		/// </summary>
		string _text = string.Empty;

		/// <summary>
		/// Gets or sets tooltip's text.
		/// </summary>
		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}

		DateTime _day;
		/// <summary>
		/// Gets date corresponding to the day header.
		/// </summary>
		public DateTime Day { get { return _day; } }
	}
	#endregion

	#region BeforeAppointmentFormatEventArgs
	/// <summary>
	/// Provides data for the <see cref="MisaVia.BeforeAppointmentFormat"/> event.
	/// </summary>
	public class BeforeAppointmentFormatEventArgs : AppointmentEventArgs
	{
		internal BeforeAppointmentFormatEventArgs(Appointment appointment, string text, AppointmentIcons icons, DateTime date)
			: base(appointment)
		{
			this._text = text;
			this._icons = icons;
			this._date = date;
		}

		string _text = "";
		/// <summary>
		/// Gets or sets title of formatted appointment.
		/// </summary>
		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}

		AppointmentIcons _icons;
		/// <summary>
		/// Gets or sets set of icons to be displayed near to appointment.
		/// </summary>
		public AppointmentIcons Icons
		{
			get { return _icons; }
			set { _icons = value; }
		}

		/// <summary>
		/// Both background colours start as Color.Empty until a handler assigns them.
		/// </summary>
		Color _backColor = Color.Empty;
		/// <summary>
		/// Gets or sets start color of appointment's background.
		/// </summary>
		public Color BackColor
		{
			get { return _backColor; }
			set { _backColor = value; }
		}

		Color _backColor2 = Color.Empty;
		/// <summary>
		/// Gets or sets end color of appointment's background.
		/// </summary>
		public Color BackColor2
		{
			get { return _backColor2; }
			set { _backColor2 = value; }
		}

		DateTime _date;
		/// <summary>
		/// Returns the date of UI element the appointment is drawn in.
		/// </summary>
		public DateTime UIElementDate { get { return _date; } }
	}
	#endregion

	#region BeforeTimeFormatEventArgs
	/// <summary>
	/// Provides data for the <see cref="MisaVia.BeforeGroupHeaderTextFormat"/> event.
	/// </summary>
	public class BeforeTimeFormatEventArgs : EventArgs
	{
		/// <summary>
		/// Captures one time slot of a group; only WorkTime and Background can be changed by
		/// handlers.
		/// </summary>
		internal BeforeTimeFormatEventArgs(ScheduleGroupItem group, DateTime start, TimeSpan duration, bool workTime)
		{
			_start = start;
			_duration = duration;
			_workTime = workTime;
			_group = group;
		}

		ScheduleGroupItem _group;
		/// <summary>
		/// Returns current <see cref="MisaVia.MisaVia.GroupDescriptor"/> value.
		/// </summary>
		public ScheduleGroupItem Group { get { return _group; } }
		DateTime _start;
		/// <summary>
		/// Gets time interval's start.
		/// </summary>
		public DateTime Start { get { return _start; } }
		TimeSpan _duration;
		/// <summary>
		/// Gets duration of time interval.
		/// </summary>
		public TimeSpan Duration { get { return _duration; } }

		bool _workTime;
		/// <summary>
		/// Gets or sets if the corresponding chart element is a work time or a non-work time.
		/// </summary>
		public bool WorkTime
		{
			get { return _workTime; }
			set { _workTime = value; }
		}

		/// <summary>
		/// Starts as Color.Empty until a handler assigns a colour.
		/// </summary>
		Color _background = Color.Empty;
		/// <summary>
		/// Gets or sets background color of the time interval element.
		/// </summary>
		public Color Background
		{
			get { return _background; }
			set { _background = value; }
		}
	}
	#endregion

	#region AppointmentLinkClickedEventArgs
	/// <summary>
	/// Provides data for the <see cref="C1.MisaVia.AppointmentLinkClicked"/> event.
	/// </summary>
	public class AppointmentLinkClickedEventArgs : AppointmentEventArgs
	{
		internal AppointmentLinkClickedEventArgs(Appointment appointment, MouseButtons button, string hRef, string target)
			: base(appointment)
		{
			_button = button;
			_hRef = hRef;
			_target = target;
		}

		MouseButtons _button;
		/// <summary>
		/// Gets which mouse button was pressed.
		/// </summary>
		public MouseButtons Button
		{
			get { return _button; }
		}

		string _hRef;
		/// <summary>
		/// Gets destination link address
		/// </summary>
		public string HRef
		{
			get { return _hRef; }
		}

		string _target;
		/// <summary>
		/// Gets the name of the target window or frame
		/// </summary>
		public string Target
		{
			get { return _target; }
		}
	}
	#endregion

	#region SelectedAppointmentsChangedEventArgs
	/// <summary>
	/// Proides data for the <see cref="C1.MisaVia.MisaVia.SelectedAppointmentsChanged"/> event.
	/// </summary>
	public class SelectedAppointmentsChangedEventArgs : EventArgs
	{
		internal SelectedAppointmentsChangedEventArgs(AppointmentList appointments)
		{
			// Stores the list reference as given, without copying it.
			this._appointments = appointments;
		}

		AppointmentList _appointments;
		/// <summary>
		/// Gets the collection of currently selected appointments.
		/// </summary>
		public AppointmentList Appointments
		{
			get { return _appointments; }
		}
	}
	#endregion

	#region InfoPanel (Win)
	/// <summary>
	/// Header strip for a MisaVia control: navigation buttons, title, group pager, optional image
	/// and a caption of the selected dates.
	/// </summary>
	internal class InfoPanel : XView
	{
		/// <summary>
		/// Owning schedule; null until Schedule is set, and Refresh skips all of its own work while
		/// it is null.
		/// </summary>
		MisaVia _s;
		DockPanel _dp;
		TextElement _whatsInLeftPanel;
		TextElement _whatsInRightPanel;
		ImageElement _imageElement;
		ShapedBrowseButton _previous;
		ShapedBrowseButton _next;
		StackPanel _navPanel;
		StackPanel _pagerPanel;

		internal InfoPanel()
		{
			// No tooltips or scrollbars, and the element's height is not auto-sized; Refresh sets
			// Height explicitly instead.
			ShowToolTips = false;
			ScrollBars = ScrollBars.None;
			AutoSizeElement = AutoSizeElement.VertNone;

			Element = _dp = new DockPanel();
			_previous = new ShapedBrowseButton(new Style(), -1);
			_next = new ShapedBrowseButton(new Style(), 1);
			Style navStyle = new Style();
			navStyle.VerticalAlignment = Alignment.Center;
			_navPanel = new StackPanel( navStyle, true );
			// The text elements holding only spaces pad the two browse buttons apart from each
			// other and from the panel edges.
			_navPanel.Children.Add( new TextElement( "    " ) );
			_navPanel.Children.Add( _previous );
			_navPanel.Children.Add( new TextElement( "   " ) );
			_navPanel.Children.Add( _next );
			_navPanel.Children.Add( new TextElement( "    " ) );
			// Both buttons share one handler and are told apart only by their Increment value.
			_previous.BrowseButtonClick += _navButtonsClick;
			_next.BrowseButtonClick += _navButtonsClick;

			_whatsInLeftPanel = new TextElement(" Calendar");

			_pagerPanel = new StackPanel(navStyle.Clone(), true);
			((Element)_pagerPanel).Style.Padding = new Thickness(4, 0);
			// Six pager buttons with increments -10000, -100, -1, 1, 100, 10000. _pagerClick
			// replaces ±100 with the group page size and passes the others through unchanged.
			// Refresh enables each button by the sign of its increment, and the character
			// arguments are drawn with the Webdings font set there.
			BrowseButton btn = new BrowseButton(new Style(), '9', -10000);
			btn.BrowseButtonClick += _pagerClick;
			_pagerPanel.Children.Add(btn);
			btn = new BrowseButton(new Style(), '7', -100);
			btn.BrowseButtonClick += _pagerClick;
			_pagerPanel.Children.Add(btn);
			btn = new BrowseButton(new Style(), -1);
			btn.BrowseButtonClick += _pagerClick;
			_pagerPanel.Children.Add(btn);
			btn = new BrowseButton(new Style(), 1);
			btn.BrowseButtonClick += _pagerClick;
			_pagerPanel.Children.Add(btn);
			btn = new BrowseButton(new Style(), '8', 100);
			btn.BrowseButtonClick += _pagerClick;
			_pagerPanel.Children.Add(btn);
			btn = new BrowseButton(new Style(), ':', 10000);
			btn.BrowseButtonClick += _pagerClick;
			_pagerPanel.Children.Add(btn);

			_imageElement = new ImageElement();
			_imageElement.Style = new Style();
			_imageElement.Style.Padding = new Thickness(4);
			_imageElement.Style.ImageAlignment = ImageAlignment.NearCenter;
			_imageElement.Style.ImageScaling = ImageScaling.Clip;

			_whatsInRightPanel = new TextElement("");

			// Must run after every child element exists, because it docks all of them.
			_initPanels_();
		}

		/// <summary>
		/// Rebuilds the dock layout from scratch, so it can run again whenever the reading
		/// direction changes.
		/// </summary>
		void _initPanels_()
		{
			if (_dp.Children.Count > 0)
				_dp.Children.Clear();
			if (RightToLeft == RightToLeft.No)
			{
				// In left-to-right mode previous steps backward and next steps forward; the RTL
				// branch swaps these signs and mirrors every dock side and the pager's border
				// side.
				_previous.Increment = -1;
				_next.Increment = 1;
				_pagerPanel.Style.Border = new Thickness(1, 0, 0, 1);
				_dp.AddChild(_navPanel, DockStyle.Left);
				_dp.AddChild(_whatsInLeftPanel, DockStyle.Left);
				_dp.AddChild(_pagerPanel, DockStyle.Right);
				_dp.AddChild(_imageElement, DockStyle.Right);
				// The Fill child is added last in both branches so that it takes the space left
				// between the docked panels.
				_dp.AddChild(_whatsInRightPanel, DockStyle.Fill);
			}
			else
			{	// RTL 
				_previous.Increment = 1;
				_next.Increment = -1;
				_pagerPanel.Style.Border = new Thickness(0, 0, 1, 1);
				_dp.AddChild(_navPanel, DockStyle.Right);
				_dp.AddChild(_whatsInLeftPanel, DockStyle.Right);
				_dp.AddChild(_pagerPanel, DockStyle.Left);
				_dp.AddChild(_imageElement, DockStyle.Left);
				_dp.AddChild(_whatsInRightPanel, DockStyle.Fill);
			}
		}

		/// <summary>
		/// The theme lives on the schedule. Assigning this property only triggers a Refresh and
		/// stores nothing.
		/// </summary>
		internal ScheduleTheme Theme
		{
			get { return _s.Theme; }
			set { Refresh(); }
		}

		internal MisaVia Schedule
		{
			get { return _s; }
			set { _s = value; }
		}
		/// <summary>
		/// Maps the ±100 buttons to one page of groups. For example, a GroupPageSize of 3 turns
		/// -100 into -3. Other increments go to NavigateToScheduleGroup unchanged, and focus then
		/// goes back to the schedule view.
		/// </summary>
		void _pagerClick(object sender, BrowseButtonClickEventArgs e)
		{
			int increment = e.Increment;
			if (increment == -100)
				increment = -_s.GroupPageSize;
			else if (increment == 100)
				increment = _s.GroupPageSize;
			_s.NavigateToScheduleGroup(increment);
			_s.View.Focus();
		}
		void _navButtonsClick(object sender, BrowseButtonClickEventArgs e)
		{
			// An increment of 0 jumps to today; any other value moves the view by that many steps.
			// The panel then refreshes so the caption follows the new dates.
			if (e.Increment == 0)
				_s.GoToDate(DateTime.Today);
			else
				_s.View.Navigate(e.Increment);
			Refresh();
			_s.View.Focus();
		}
		protected override void OnSizeChanged(EventArgs e)
		{
			// Marks the layout dirty so the docked children are measured again at the new size.
			Element.SetDirty();
			base.OnSizeChanged(e);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// Refresh skips its work while the panel is hidden, so it runs again when the panel
			// becomes visible.
			Refresh();
		}
		public override void Refresh()
		{
			if (_s != null && Theme != null && Visible)
			{
				_s.SetChildCursor(this);
				_dp.Style = Theme.Header;
				_whatsInLeftPanel.Text = Theme.TitleText;
				_whatsInLeftPanel.Style = Theme.Title;
				// Cloned so that the RTL alignment swap below does not change the theme's shared
				// Info style.
				_whatsInRightPanel.Style = Theme.Info.Clone();

				if (RightToLeft == RightToLeft.Yes)
				{
					if (_whatsInRightPanel.Style.HorizontalAlignment == Alignment.Left)
						_whatsInRightPanel.Style.HorizontalAlignment = Alignment.Right;
					else if (_whatsInRightPanel.Style.HorizontalAlignment == Alignment.Right)
						_whatsInRightPanel.Style.HorizontalAlignment = Alignment.Left;
				}

				_navPanel.Visible = Theme.ShowBrowseButtons;
				// The pager appears only if group navigation is on and some groups are not shown,
				// for example 3 visible out of 5.
				_pagerPanel.Visible = _s.ShowGroupNavigation && _s.VisibleGroupItems.Count < _s.GroupItems.Count;
				if (_navPanel.Visible)
				{
					_next.Style = _previous.Style = Theme.Button;
					if (Theme.ImagePrevious == null)
						_previous.Text = Theme.SymbolPrevious.ToString();
					else
						_previous.Image = Theme.ImagePrevious;
					if (Theme.ImageNext == null)
						_next.Text = Theme.SymbolNext.ToString();
					else
						_next.Image = Theme.ImageNext;
					_previous.Round = _next.Round = Theme.RoundBrowseButtons;
				}
				if (_pagerPanel.Visible)
				{
					_pagerPanel.Style.BorderColor = Theme.Common.BorderColor;
					// The pager buttons use a transparent, gradient-free copy of the button style.
					// A Hot style is created from a copy when the theme has none, and its
					// highlight colour comes from the palette.
					Style style = Theme.Button.Clone();
					style.BackColor = style.BackColor2 = Color.Transparent;
					style.GradientMode = GradientMode.None;
					if (style.Hot == null)
					{
						style.Hot = style.Clone();
						style.Hot.BackColor = Theme.Palette.MonthDayHeaderSelected.BackColor;
					}
					style.Hot.Font = style.Font = new Font("Webdings", 10);
					style.Hot.Border = style.Border = new Thickness(0);
					style.Hot.Margins = style.Margins = new Thickness(0);
					style.Hot.Padding = style.Padding = new Thickness(0);
					style.Indent = 0;
					style.VerticalAlignment = Alignment.Center;
					bool firstItemInvisible = false, lastItemInvisible = false;
					ScheduleGroupItemCollection visible = _s.VisibleGroupItems;
					// With no visible groups, Refresh returns here, which skips the height,
					// caption and image updates and the base.Refresh call.
					if (visible.Count == 0)
						return;
					ScheduleGroupItemCollection all = _s.GroupItems;
					// Looks for any checked group before the first visible one, and later for any
					// checked group after the last visible one. For all = A..E with B..E checked
					// and C, D visible, B makes backward paging possible and E makes forward
					// paging possible.
					int index = all.IndexOf(visible[0]);
					if (index > 0)
					{
						for (int i = index - 1; i >= 0; i--)
						{
							if (all[i].IsChecked)
							{
								firstItemInvisible = true;
								break;
							}
						}
					}
					index = all.IndexOf(visible[visible.Count - 1]);
					if (index < all.Count - 1)
					{
						for (int i = index + 1; i < all.Count; i++)
						{
							if (all[i].IsChecked)
							{
								lastItemInvisible = true;
								break;
							}
						}
					}
					foreach (BrowseButton btn in _pagerPanel.Children)
					{
						// Buttons with a positive increment depend on hidden groups after the
						// visible ones, and the rest depend on hidden groups before them. All
						// pager buttons share one style object.
						btn.Enabled = btn.Increment > 0 ? lastItemInvisible : firstItemInvisible;
						btn.Style = style;
					}
				}
				// Height is the tallest sample "MM" measured in the title, header and (when shown)
				// button styles, plus 8. For example, heights of 18, 15 and 20 give 28.
				using (Graphics g = Graphics.FromHwnd(Handle))
				{
					Size s1 = _whatsInLeftPanel.Measure(Theme.Title, g, "MM");
					Size s2 = _whatsInRightPanel.Measure(Theme.Header, g, "MM");
					int h = Math.Max(s1.Height, s2.Height);
					if (_navPanel.Visible)
					{
						Size s3 = new TextElement(Theme.Button).Measure(g, "MM");
						h = Math.Max(h, s3.Height);
						_dp.SetDirty(true);// recalc layout
					}
					// Height is assigned only when it changes, and the title is then marked dirty
					// so that it lays out again at the new height.
					if (Height != h + 8)
					{
						Height = h + 8;
						_whatsInLeftPanel.SetDirty(true);
					}
				}
				string dateFormat = _s.Theme.Info.Format;
				// Converts the theme's Info format into a date pattern for the calendar's culture,
				// and falls back to the built-in pattern when the result is blank.
				dateFormat = Utils.ParseDateFormatIntoDatePattern(dateFormat, _s.CalendarInfo.CultureInfo).Trim();
				if (string.IsNullOrEmpty(dateFormat))
					dateFormat = "MMMM d, yyy";
				string text = "";
				// No selection gives an empty caption and one date gives a single formatted date.
				// Several dates give a range from the first to the last, condensed by day in every
				// view except MonthView.
				if (_s.SelectedDates.Length > 0)
				{
					if (_s.SelectedDates.Length == 1)
						text = _s.SelectedDates[0].ToString(dateFormat, _s.CalendarInfo.CultureInfo);
					else
						text = getWhatsInSelectedInterval(_s.SelectedDates[0], _s.SelectedDates[_s.SelectedDates.Length - 1], dateFormat, _s.ViewType != ScheduleViewEnum.MonthView, _s.CalendarInfo.CultureInfo);
				}
				_whatsInRightPanel.Text = text;
				_imageElement.Image = Theme.TitleImage;
				if (_imageElement.Image != null)
				{
					_imageElement.Height = Height;
					// Keeps the image's aspect ratio inside the padded height using integer maths.
					// For Height 28, padding 8 on each axis and a 40x20 image, the width is 8 +
					// (20*40)/20 = 48.
					_imageElement.Width = _imageElement.Style.Padding.Width + ((Height - _imageElement.Style.Padding.Height) * _imageElement.Image.Width) / _imageElement.Image.Height;
				}
				_dp.Invalidate(true);
			}
			base.Refresh();
		}
		/// <summary>
		/// Builds "first - last" and drops the parts both ends share. With "MMMM d, yyyy" and Mar
		/// 1–5 2024, the year comes after the month and day, so firstPattern is cut to "MMMM d".
		/// Because the months match and M precedes d, dateFormat loses its M characters and becomes
		/// "d, yyyy". The result is "March 1 - 5, 2024".
		/// </summary>
		static string getWhatsInSelectedInterval(DateTime firstDay, DateTime lastDay, string dateFormat, bool dayEmbraced, CultureInfo ci)
		{
			string dateSeparator = ci.DateTimeFormat.DateSeparator;
			string res;
			if (dayEmbraced)
			{
				string firstPattern = dateFormat;
				if (firstDay.Year == lastDay.Year)
				{
					int indexOfYearPattern = firstPattern.IndexOf('y');
					if (indexOfYearPattern >= 0)
					{
						// A year placed before the month or day is kept only on the first date.
						// For "yyyy/MM/dd", Mar 1–5 2024 becomes "2024/03/01 - 03/05".
						if ((indexOfYearPattern < firstPattern.IndexOf('M')) || (indexOfYearPattern < firstPattern.IndexOf('d')))
						{
							dateFormat = dateFormat.Replace("y", "");
							dateFormat = dateFormat.Replace("年", ""); //ja-JP
							dateFormat = dateFormat.Replace("г.", ""); //be-BY
							dateFormat = getCanonicalDateFormatString(dateFormat, dateSeparator);
						}
						else
						{
							firstPattern = firstPattern.Remove(indexOfYearPattern);
							firstPattern = getCanonicalDateFormatString(firstPattern, dateSeparator);
						}
					}

					if (firstDay.Month == lastDay.Month)
					{
						int indexOfMonthPattern = firstPattern.IndexOf('M');
						if (indexOfMonthPattern >= 0)
						{
							if (indexOfMonthPattern < firstPattern.IndexOf('d'))
							{
								dateFormat = dateFormat.Replace("M", "");
								dateFormat = dateFormat.Replace("月", ""); //ja-JP
								dateFormat = getCanonicalDateFormatString(dateFormat, dateSeparator);
							}
							else if (indexOfMonthPattern > firstPattern.LastIndexOf('d'))
							{
								firstPattern = firstPattern.Remove(indexOfMonthPattern);
								firstPattern = getCanonicalDateFormatString(firstPattern, dateSeparator);
							}
						}
					}
				}
				// In .NET a lone "d" is read as the standard short-date pattern, so that case is
				// formatted as the bare day number instead.
				string firstString = firstPattern == "d" ? firstDay.Day.ToString() : firstDay.ToString(firstPattern, ci);
				string secondString = dateFormat == "d" ? lastDay.Day.ToString() : lastDay.ToString(dateFormat, ci);
				res = firstString + " - " + secondString;
			}
			else
			{
				// The month-level branch removes the day parts. "MMMM d, yyyy" becomes "MMMM
				// yyyy", so Mar 1–31 2024 gives just "March 2024" because firstPattern is emptied
				// when the months match.
				dateFormat = dateFormat.Replace("d", "");
				dateFormat = dateFormat.Replace("日", ""); //ja-JP
				dateFormat = dateFormat.Replace(',', ' ').Trim();
				while (dateFormat.Contains("  "))
					dateFormat = dateFormat.Replace("  ", " ").Trim();
				if (dateFormat.StartsWith(dateSeparator))
					dateFormat = dateFormat.Replace(dateSeparator, "");
				string firstPattern = dateFormat = dateFormat.Trim();
				if (firstDay.Year == lastDay.Year)
				{
					int indexOfYearPattern = firstPattern.IndexOf('y');
					if (firstDay.Month == lastDay.Month)
						firstPattern = string.Empty;
					else if (indexOfYearPattern >= 0)
					{
						// The d characters were removed above, so only the year's position
						// relative to M matters here. For Feb 26–Apr 6 2024, firstPattern becomes
						// "MMMM", giving "February - April 2024".
						if ((indexOfYearPattern < firstPattern.IndexOf('M')) || (indexOfYearPattern < firstPattern.IndexOf('d')))
						{
							dateFormat = dateFormat.Replace("y", "");
							dateFormat = dateFormat.Replace("年", ""); //ja-JP
							dateFormat = dateFormat.Replace("г.", ""); //be-BY
							dateFormat = getCanonicalDateFormatString(dateFormat, dateSeparator);
						}
						else
						{
							firstPattern = firstPattern.Remove(indexOfYearPattern);
							firstPattern = getCanonicalDateFormatString(firstPattern, dateSeparator);
						}
					}
				} 
				if (!firstPattern.Equals(string.Empty))
				{
					// A lone "M" would be read as the standard month-day pattern, so it is
					// replaced by the month number.
					string firstString = firstPattern == "M" ? firstDay.Month.ToString() : firstDay.ToString(firstPattern, ci);
					string secondString = dateFormat == "M" ? lastDay.Month.ToString() : lastDay.ToString(dateFormat, ci);
					res = firstString + " - " + secondString;
				}
				else
					res = dateFormat == "M" ? lastDay.Month.ToString() : lastDay.ToString(dateFormat, ci);
			}
			return res;
		}
		/// <summary>
		/// Trims the text, removes leading and trailing commas and separator characters one
		/// character per pass, then collapses double spaces. This lets a pattern with parts cut out
		/// still format cleanly.
		/// </summary>
		private static string getCanonicalDateFormatString(string str, string dateSeparator) 
		{
			str = str.Trim();
			while (str.EndsWith(",") || str.EndsWith(dateSeparator))
				str = str.Remove(str.Length - 1, 1).Trim();
			while (str.StartsWith(",") || str.StartsWith(dateSeparator))
					str = str.Remove(0, 1).Trim();
			while (str.Contains("  "))
				str = str.Replace("  ", " ");
			return str;
		}
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			base.OnRightToLeftChanged(e);
			// Re-docks the children for the new direction before refreshing, so the nav-button
			// signs and alignments stay consistent.
			_initPanels_();
			Refresh();
		}
	}
	#endregion
}
