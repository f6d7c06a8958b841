using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using C1.MisaVia;
using System.ComponentModel;
using C1.Framework;
using System.Windows.Forms;
using C1.Win.MisaVia.UI;
using System.Globalization;
using System.Windows.Forms.Design;

namespace C1.Win.MisaVia
{
	/// <summary>
	/// The <see cref="MisaVia"/> control raises this event after selection was changed.
	/// </summary>
	public class SelectionChangedEventArgs : EventArgs
	{
		DateTime[] _selection = null;

		internal SelectionChangedEventArgs(IList<DateTime> selection)
		{
			// Copies the dates, so later changes to the source list do not alter the event data.
			_selection = new DateTime[selection.Count];
			for (int i = 0; i < selection.Count; i++)
				_selection[i] = selection[i];
		}
		internal SelectionChangedEventArgs(DateTime firstDate, DateTime lastDate)
		{
			// Includes both ends: Jan 1 to Jan 3 gives 3 days. Only whole days count, and an end
			// earlier than the start makes a negative length and throws.
			_selection = new DateTime[(lastDate - firstDate).Days + 1];
			for (int i = 0; i < _selection.Length; i++)
				_selection[i] = firstDate.AddDays(i);
		}

		/// <summary>
		/// Gets the selected dates.
		/// </summary>
		public DateTime[] Selection
		{
			get { return _selection; }
		}
	}

	/// <summary>
	/// Describes time interval from <see cref="Start"/> to <see cref="End"/>.
	/// </summary>
	public class TimeInterval
	{
		DateTime _start, _end;

		/// <summary>
		/// Initializes new instance of <see cref="TimeInterval"/> class with specified start and end <see cref="DateTime"/> values.
		/// </summary>
		/// <param name="start">Start of the interval.</param>
		/// <param name="end">End of the interval.</param>
		public TimeInterval(DateTime start, DateTime end)
		{
			_start = start;
			_end = end;
		}

		/// <summary>
		/// Gets or sets start of the interval.
		/// </summary>
		public DateTime Start
		{
			get { return _start; }
			set { _start = value; }
		}
		/// <summary>
		/// Gets or sets end of the interval.
		/// </summary>
		public DateTime End
		{
			get { return _end; }
			set { _end = value; }
		}

		/// <summary>
		/// Determines whether the interval contains <paramref name="date"/>.
		/// </summary>
		/// <param name="date">The <see cref="DateTime"/> object whose time to check.</param>
		/// <returns>Returns <see langword="true"/> if the interval contains specified <paramref name="date"/>.</returns>
		public bool Contains(DateTime date)
		{
			// The interval is half-open: it includes Start and excludes End.
			return date >= _start && date < _end;
		}
	}

	/// <summary>
	/// The <see cref="MisaVia"/> control raises this event after selected interval was changed.
	/// </summary>
	public class SelectedIntervalChangedEventArgs : EventArgs
	{
		TimeInterval _interval;

		internal SelectedIntervalChangedEventArgs(TimeInterval interval)
		{
			_interval = interval;
		}

		/// <summary>
		/// Gets <see cref="TimeInterval"/> representing the selected time interval.
		/// </summary>
		public TimeInterval Interval
		{
			get { return _interval; }
		}
	}

	/// <summary>
	/// The <see cref="MisaVia"/> control raises this event before view changing.
	/// </summary>
	public class BeforeViewChangeEventArgs : CancelEventArgs
	{
		ScheduleViewEnum _viewType;
		DateTime[] _dates;

		internal BeforeViewChangeEventArgs()
			: base()
		{
		}
		internal BeforeViewChangeEventArgs(ScheduleViewEnum viewType, DateTime[] dates)
		{
			_viewType = viewType;
			_dates = dates;
		}
		internal BeforeViewChangeEventArgs(ScheduleViewEnum viewType, DateTime date)
			: this(viewType, new DateTime[] { date })
		{ }

		/// <summary>
		/// Gets or sets new view type.
		/// </summary>
		public ScheduleViewEnum ViewType
		{
			get { return _viewType; }
			set { _viewType = value; }
		}
		/// <summary>
		/// Gets or sets new view date(s).
		/// </summary>
		public DateTime[] Dates
		{
			get { return _dates; }
			set { _dates = value; }
		}
	}

	/// <summary>
	/// The <see cref="MisaVia"/> control raises this event before context menu showing.
	/// </summary>
	public class BeforeContextMenuShowEventArgs : CancelEventArgs
	{
		internal BeforeContextMenuShowEventArgs(Appointment appointment)
		{
			Appointment = appointment;
			// SelectionType is Appointment only when an appointment is supplied; otherwise it is
			// None.
			SelectionType = appointment != null ? SelectionType.Appointment : SelectionType.None;
		}
		/// <summary>
		/// Gets <see cref="Appointment"/> object corresponded to the menu items. Is't available only when <see cref="SelectionType"/> is <see cref="C1.MisaVia.SelectionType.Appointment"/>.
		/// </summary>
		public Appointment Appointment
		{
			get;
			internal set;
		}
		/// <summary>
		/// Gets type of the object corresponded to the menu items.
		/// </summary>
		public SelectionType SelectionType
		{
			get;
			internal set;
		}
	}

	/// <summary>
	/// The <see cref="MisaVia"/> control raises this event when tooltip for <see cref="Appointment"/> is about to show.
	/// </summary>
	public class BeforeAppointmentTooltipShowEventArgs : CancelAppointmentEventArgs
	{
		string _text = "";

		internal BeforeAppointmentTooltipShowEventArgs(Appointment appointment, string text)
			: base(appointment)
		{
			_text = text;
		}

		/// <summary>
		/// Gets or sets tooltip text displayed over the appointment.
		/// </summary>
		public string Text
		{
			get { return _text;}
			set { _text = value; }
		}
	}

	/// <summary>
	/// The <see cref="MisaVia"/> control raises this event when tooltip for a day is about to show.
	/// </summary>
	public class BeforeDayTooltipShowEventArgs : CancelEventArgs
	{
		DateTime _day;
		string _text = string.Empty;

		internal BeforeDayTooltipShowEventArgs(DateTime day)
		{
			_day = day;
		}

		/// <summary>
		/// Gets or sets tooltip text displayed over the day.
		/// </summary>
		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}
		/// <summary>
		/// Gets the date of day.
		/// </summary>
		public DateTime Day
		{
			get { return _day; }
		}
	}

	/// <summary>
	/// The <see cref="MisaVia"/> control raises this event before a day was drawn.
	/// </summary>
	public class BeforeDayFormatEventArgs : EventArgs
	{
		internal BeforeDayFormatEventArgs(DateTime date, C1.Framework.Style style)
		{
			Date = date;
			Style = style;
		}

		/// <summary>
		/// Gets the date of day.
		/// </summary>
		public DateTime Date { get; private set; }
		/// <summary>
		/// Gets or sets the style of day.
		/// </summary>
		public C1.Framework.Style Style { get; set; }
	}

	/// <summary>
	/// The <see cref="MisaVia"/> control raises this event before an appointment is formatted.
	/// </summary>
	public class BeforeAppointmentFormatEventArgs : AppointmentEventArgs
	{
        /// <summary>
        /// Gets or sets the text of the appointmen.
        /// </summary>
        public string Text { get; set; } = "";
        /// <summary>
        /// Gets or sets the background color of the control drawn as a solid shade.
        /// </summary>
        public Color BackColor { get; set; } = Color.Empty;
        /// <summary>
        /// Gets or sets the secondary color used to create a gradient background color.
        /// </summary>
        public Color BackColor2 { get; set; } = Color.Empty;

        internal BeforeAppointmentFormatEventArgs(Appointment appointment, string text, AppointmentIcons icons, DateTime date)
			: base(appointment)
		{
			Text = text;
			Icons = icons;
			UIElementDate = date;
		}

        /// <summary>
        /// Gets or sets the icons to be shown on the appointment.
        /// </summary>
        public AppointmentIcons Icons { get; set; }
        /// <summary>
        /// Gets the date of UIElement where the appointment will be shown. Can be different from <see cref="AppointmentEventArgs.AppointmentDataDate"/>.
        /// </summary>
        public DateTime UIElementDate { get; }
        /// <summary>
        /// Gets or sets the foreground (text) color of the control. 
        /// </summary>
        public Color ForeColor { get; set; }
	}

	/// <summary>
	/// The <see cref="MisaVia"/> control raises this event before time slot is formatted.
	/// </summary>
	public class BeforeTimeFormatEventArgs : EventArgs
	{
		DateTime _start;
		TimeSpan _duration;
		bool _workTime;
		ScheduleGroupItem _group;
		Color _background = Color.Empty;

		internal BeforeTimeFormatEventArgs(ScheduleGroupItem group, DateTime start, TimeSpan duration, bool workTime)
		{
			_start = start;
			_duration = duration;
			_workTime = workTime;
			_group = group;
		}

		/// <summary>
		/// Gets the calendar group corresponded to the time slot.
		/// </summary>
		public ScheduleGroupItem Group
		{
			get { return _group; }
		}
		/// <summary>
		/// Get time slot start.
		/// </summary>
		public DateTime Start
		{
			get { return _start; }
		}
		/// <summary>
		/// Gets time slot duration.
		/// </summary>
		public TimeSpan Duration
		{
			get { return _duration; }
		}
		/// <summary>
		/// Gets or sets value whereas the time slot is for worktime.
		/// </summary>
		public bool WorkTime
		{
			get { return _workTime; }
			set { _workTime = value; }
		}
		/// <summary>
		/// Gets or sets background of the time slot.
		/// </summary>
		public Color Background
		{
			get { return _background; }
			set { _background = value; }
		}
	}

	/// <summary>
	/// The <see cref="MisaVia"/> control raises this event when a link inside appointment is clicked.
	/// </summary>
	public class AppointmentLinkClickedEventArgs : AppointmentEventArgs
	{
		MouseButtons _button;
		string _href;
		string _target;

		internal AppointmentLinkClickedEventArgs(Appointment appointment, MouseButtons button, string hRef, string target)
			: base(appointment)
		{
			_button = button;
			_href = hRef;
			_target = target;
		}

		/// <summary>
		/// Gets mouse button corresponded to the link.
		/// </summary>
		public MouseButtons Button
		{
			get { return _button; }
		}
		/// <summary>
		/// Gets href attribute value for the link.
		/// </summary>
		public string HRef
		{
			get { return _href; }
		}
		/// <summary>
		/// Gets target attribute value for the link.
		/// </summary>
		public string Target
		{
			get { return _target; }
		}
	}

	/// <summary>
	/// The <see cref="MisaVia"/> control raises this event after selected appointments was changed.
	/// </summary>
	public class SelectedAppointmentsChangedEventArgs : EventArgs
	{
		AppointmentList _appointments;
		internal SelectedAppointmentsChangedEventArgs(AppointmentList appointments)
		{
            _appointments = appointments;
		}

		/// <summary>
		/// Selected appointments.
		/// </summary>
		public AppointmentList Appointments
		{
			get { return _appointments; }
		}
	}

	/// <summary>
	/// The <see cref="MisaVia"/> control raises this event before calendar group tab is drawn.
	/// </summary>
	public class BeforeGroupHeaderFormatEventArgs : EventArgs
	{
		/// <summary>
		/// A name without spaces is padded with non-breaking spaces in the HTML, keeping a margin
		/// on the tab. Names that contain spaces are used as they are. Throws if DisplayName is
		/// null.
		/// </summary>
		internal BeforeGroupHeaderFormatEventArgs(ScheduleGroupItem group, C1.Framework.Style style, GroupTabStyle tabStyle)
		{
			GroupTabStyle = tabStyle;
			Group = group;
			if (!group.DisplayName.Contains(" "))
				Html = "&nbsp;" + group.DisplayName + "&nbsp;";
			else
				Html = group.DisplayName;
			Style = style;
		}

		/// <summary>
		/// Gets the object corresponded to the tab.
		/// </summary>
		public ScheduleGroupItem Group { get; private set; }
		/// <summary>
		/// Gets or sets the html displayed on the tab.
		/// </summary>
		public string Html { get; set; }

        /// <summary>
        /// Gets or sets value whereas the tab has a triangle edge.
        /// </summary>
        [Obsolete("This property is obsolete, use GroupTabStyle property instead.")]
        public bool TriangleTab { get; set; }
		/// <summary>
		/// Gets or sets tab style.
		/// </summary>
		public GroupTabStyle GroupTabStyle { get; set; }
		/// <summary>
		/// Gets or sets the style of tab.
		/// </summary>
		public C1.Framework.Style Style { get; set; }
	}

	/// <summary>
	/// The <see cref="MisaVia"/> control raises this event while exchanging data with external source.
	/// </summary>
	/// <remarks>
	/// Note: <typeparamref name="Data"/> can be of type <typeparamref name="string"/> or <typeparamref name="Stream"/> depending of <typeparamref name="Format"/>
	/// </remarks>
	public class ExchangeEventArgs : CancelEventArgs
	{
		internal ExchangeEventArgs(object data, FileFormatEnum format)
        {
            Data = data;
            Format = format;
        }

		/// <summary>
		/// Gets or sets the exchanging data.
		/// </summary>
		public object Data { get; set; }
		/// <summary>
		/// Gets data exchanging format.
		/// </summary>
		public FileFormatEnum Format { get; private set; }
	}

    class InfoPanel : XView
    {
        MisaVia _owner;

        DockPanel _pan;
        TextElement _title;
        TextElement _dates;

        ImageElement _im;

        ShapedBrowseButton _left;
        ShapedBrowseButton _right;
        StackPanel _dateNavPanel;
        StackPanel _groupNavPanel;

        internal InfoPanel()
        {
            ShowToolTips = false;
            this.ScrollBars = ScrollBars.None;
            this.AutoSizeElement = AutoSizeElement.Both;
            this.Element = _pan = new DockPanel();

            _left = new ShapedBrowseButton(new Style(), -1);
            _right = new ShapedBrowseButton(new Style(), 1);

            Style style = new Style();
            style.VerticalAlignment = Alignment.Center;
            _dateNavPanel = new StackPanel(style, true);
            _dateNavPanel.Children.Add(new TextElement("    "));
            _dateNavPanel.Children.Add(_left);
            _dateNavPanel.Children.Add(new TextElement("   "));
            _dateNavPanel.Children.Add(_right);
            _dateNavPanel.Children.Add(new TextElement("    "));

            _left.BrowseButtonClick += DateBrowseButtonClick;
            _right.BrowseButtonClick += DateBrowseButtonClick;

            _title = new TextElement(" Calendar");

            _groupNavPanel = new StackPanel(style.Clone(), true);
            // padding to match text-elements in ScheduleGroupHeaderView
            _groupNavPanel.Style.Padding = new Thickness(4, 0);

            C1.Win.MisaVia.UI.BrowseButton button;
            button = new C1.Win.MisaVia.UI.BrowseButton(new Style(), '9', -10000);
            button.BrowseButtonClick += GroupBrowseButtonClick;
            _groupNavPanel.Children.Add(button);
            button = new C1.Win.MisaVia.UI.BrowseButton(new Style(), '7', -100);
            button.BrowseButtonClick += GroupBrowseButtonClick;
            _groupNavPanel.Children.Add(button);
            button = new C1.Win.MisaVia.UI.BrowseButton(new Style(), -1);
            button.BrowseButtonClick += GroupBrowseButtonClick;
            _groupNavPanel.Children.Add(button);
            button = new C1.Win.MisaVia.UI.BrowseButton(new Style(), 1);
            button.BrowseButtonClick += GroupBrowseButtonClick;
            _groupNavPanel.Children.Add(button);
            button = new C1.Win.MisaVia.UI.BrowseButton(new Style(), '8', 100);
            button.BrowseButtonClick += GroupBrowseButtonClick;
            _groupNavPanel.Children.Add(button);
            button = new C1.Win.MisaVia.UI.BrowseButton(new Style(), ':', 10000);
            button.BrowseButtonClick += GroupBrowseButtonClick;
            _groupNavPanel.Children.Add(button);

            _im = new ImageElement();
            _im.Style = new Style();
            _im.Style.Padding = new Thickness(4);
            _im.Style.ImageAlignment = ImageAlignment.CenterCenter;
            _im.Style.ImageScaling = ImageScaling.Scale;

            _dates = new TextElement("");

            this.LayoutChildrenWithDirection();
        }

        private void LayoutChildrenWithDirection()
        {
            // Clears and re-adds the children on every direction change. Dock order matters:
            // side-docked children come first and Fill comes last, so the dates take up the
            // remaining space.
            if (this._pan.Children.Count > 0)
                this._pan.Children.Clear();

            if (this.RightToLeft == RightToLeft.No)
            {
                this._left.Increment = -1;
                this._right.Increment = 1;
                this._groupNavPanel.Style.Border = new Thickness(1, 0, 0, 1);
                this._pan.AddChild(this._dateNavPanel, DockStyle.Left);
                this._pan.AddChild(this._title, DockStyle.Left);
                this._pan.AddChild(this._groupNavPanel, DockStyle.Right);
                this._pan.AddChild(this._im, DockStyle.Right);
                this._pan.AddChild(this._dates, DockStyle.Fill);
            }
            else
            {
                // In right-to-left layout the arrow increments are swapped, so the visually left
                // button still moves backwards through time on screen.
                this._left.Increment = 1;
                this._right.Increment = -1;
                this._groupNavPanel.Style.Border = new Thickness(0, 0, 1, 1);
                this._pan.AddChild(this._dateNavPanel, DockStyle.Right);
                this._pan.AddChild(this._title, DockStyle.Right);
                this._pan.AddChild(this._groupNavPanel, DockStyle.Left);
                this._pan.AddChild(this._im, DockStyle.Left);
                this._pan.AddChild(this._dates, DockStyle.Fill);
            }

        }

        internal UI.ScheduleTheme Theme
        {
            get { return _owner.Theme; }
            set { Refresh(); }
        }

        internal MisaVia Schedule
        {
            get { return _owner; }
            set { _owner = value; }
        }

        void GroupBrowseButtonClick(object sender, C1.Win.MisaVia.UI.BrowseButtonClickEventArgs e)
        {
            // The ±100 codes from the page buttons are turned into ±GroupPageSize. The ±10000
            // codes from the first/last buttons and the ±1 codes are passed through as they are.
            int shift = e.Increment;
            if (shift == -100)
                shift = -_owner.GroupPageSize;
            else if (shift == 100)
                shift = _owner.GroupPageSize;
            _owner.NavigateToScheduleGroup(shift);
            _owner.View.Focus();
        }

        void DateBrowseButtonClick(object sender, C1.Win.MisaVia.UI.BrowseButtonClickEventArgs e)
        {
            // An increment of 0 jumps to today; any other value moves the view by that many units.
            if (e.Increment == 0)
                _owner.GoToDate(DateTime.Today);
            else
                _owner.View.Navigate(e.Increment);
            Refresh();
            _owner.View.Focus();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            Element.SetDirty();
            base.OnSizeChanged(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // The title bar can never become visible while Schedule.ShowTitle is false, whatever
            // sets Visible.
            if (Visible && !Schedule.ShowTitle)
                Visible = false;
            base.OnVisibleChanged(e);
            Refresh();
        }

        public override void Refresh()
        {
            if (this.Theme == null || _owner == null || !Visible)
                return;
            _owner.SetChildCursor(this);

            _pan.Style = Theme.Header;

            _title.Text = Theme.TitleText;
            _title.Style = Theme.Title;

            _dates.Style = Theme.Info.Clone();
            // Mirrors near/far alignment of the date text for right-to-left. Centre alignment is
            // left as it is.
            if (this.RightToLeft == System.Windows.Forms.RightToLeft.Yes)
                switch (_dates.Style.HorizontalAlignment)
                {
                    case Alignment.Near:
                        _dates.Style.HorizontalAlignment = Alignment.Far;
                        break;

                    case Alignment.Far:
                        _dates.Style.HorizontalAlignment = Alignment.Near;
                        break;

                }
            _dateNavPanel.Visible = Theme.ShowBrowseButtons;
            // Group navigation shows only when some groups are off the visible page.
            _groupNavPanel.Visible = _owner.ShowGroupNavigation && _owner.VisibleGroupItems.Count < _owner.GroupItems.Count;
            if (_dateNavPanel.Visible)
            {
                _right.Style = _left.Style = Theme.Button;
                if (Theme.ImagePrevious == null)
                    _left.Text = Theme.SymbolPrevious.ToString();
                else
                    _left.Image = Theme.ImagePrevious;
                if (Theme.ImageNext == null)
                    _right.Text = Theme.SymbolNext.ToString();
                else
                    _right.Image = Theme.ImageNext;
                _left.Round = _right.Round = Theme.RoundBrowseButtons;
            }
            if (_groupNavPanel.Visible)
            {
                _groupNavPanel.Style.BorderColor = Theme.Common.BorderColor;
                Style style = Theme.Button.Clone();
                // <table> doesn't draw background
                style.BackColor = style.BackColor2 = Color.Transparent;
                style.GradientMode = GradientMode.None;
                if (style.Hot == null)
                {
                    style.Hot = style.Clone();
                    style.Hot.BackColor = Theme.Palette.MonthDayHeaderSelected.BackColor;
                }
                // Webdings font contains only arrows
                style.Hot.Font = style.Font = new System.Drawing.Font("Webdings", 10);
                // <table> doesn't have a border
                style.Hot.Border = style.Border = new Thickness(0);
                // <table> has a cellspacing
                style.Hot.Margins = style.Margins = new Thickness(0);
                // <table> contains cells with padding
                style.Hot.Padding = style.Padding = new Thickness(0);
                // required for narrow 11pt Webdings font
                style.Indent = 0;
                // TableView vertically aligns text in the middle of cells
                style.VerticalAlignment = Alignment.Center;
                // find out if visible items has hidden items above and under
                bool hasItemsAbove = false;
                bool hasItemsBelow = false;
                ScheduleGroupItemCollection visibleItems = _owner.VisibleGroupItems;
                // With no visible groups Refresh stops here, so header height, date text and image
                // are not updated on this pass.
                if (visibleItems.Count == 0) return;
                ScheduleGroupItemCollection allItems = _owner.GroupItems;
                // The loops look only for checked items beyond the visible span, because unchecked
                // groups cannot be navigated to.
                int index = allItems.IndexOf(visibleItems[0]);
                if (index > 0)
                {
                    for (int i = index - 1; i >= 0; i--)
                        if (allItems[i].IsChecked)
                        {
                            hasItemsAbove = true;
                            break;
                        }
                }
                index = allItems.IndexOf(visibleItems[visibleItems.Count - 1]);
                if (index < allItems.Count - 1)
                {
                    for (int i = index + 1; i < allItems.Count; i++)
                        if (allItems[i].IsChecked)
                        {
                            hasItemsBelow = true;
                            break;
                        }
                }
                // update enabled state and style of navigation buttons
                foreach (C1.Win.MisaVia.UI.BrowseButton button in _groupNavPanel.Children)
                {
                    // Buttons with positive increments depend on items below; all other buttons
                    // depend on items above.
                    button.Enabled = button.Increment > 0 ? hasItemsBelow : hasItemsAbove;
                    button.Style = style;
                }
            }

            // Toolbar height
            using (Graphics graphics = Graphics.FromHwnd(Handle))
            {
                // Measures "MM" so the height does not depend on the actual text. The extra 8
                // pixels give vertical padding, and the height is assigned only when it changes to
                // avoid resize churn.
                System.Drawing.Size titleSize = this._title.Measure(Theme.Title, graphics, "MM");
                System.Drawing.Size datesSize = this._dates.Measure(Theme.Header, graphics, "MM");
                int headerHeight = Math.Max(titleSize.Height, datesSize.Height);
                if (_dateNavPanel.Visible)
                {
                    System.Drawing.Size buttonSize = new TextElement(Theme.Button).Measure(graphics, "MM");
                    headerHeight = Math.Max(headerHeight, buttonSize.Height);
                    _pan.SetDirty(true);//because of arrows changed
                }
                if (this.Height != headerHeight + 8)
                {
                    this.Height = headerHeight + 8;
                    _title.SetDirty(true);
                }
            }


            // Update header text
            string newFormat = this._owner.Theme.Info.Format;
            newFormat = Utils.ParseDateFormatIntoDatePattern(newFormat, this._owner.CalendarInfo.CultureInfo);
            newFormat = newFormat.Trim();
            // Falls back to a built-in pattern when the theme format yields nothing usable.
            if (string.IsNullOrEmpty(newFormat))
                newFormat = "MMMM d, yyy";

            // date range
            string range = "";
            if (_owner.SelectedDates.Length != 0)
            {
                if (_owner.SelectedDates.Length == 1)
                    range = _owner.SelectedDates[0].ToString(newFormat, _owner.CalendarInfo.CultureInfo);
                else
                    range = GetDateRangeString(_owner.SelectedDates[0],
                        _owner.SelectedDates[_owner.SelectedDates.Length - 1],
                        newFormat,
                        _owner.ViewType != ScheduleViewEnum.MonthView,
                        _owner.CalendarInfo.CultureInfo);
            }

            this._dates.Text = range;
            this._im.Image = this.Theme.TitleImage;
            if (_im.Image != null)
            {
                _im.Height = Height;
                // Scales the image to the panel height while keeping its aspect ratio. Example: a
                // 32x16 image, Height 30 and padding 4 on each side give 8 + (30 - 8) * 32 / 16 =
                // 52.
                _im.Width = _im.Style.Padding.Width + (Height - _im.Style.Padding.Height) * _im.Image.Width / _im.Image.Height;
            }
            _pan.Invalidate(true);

            base.Refresh();

        }

        //Creates the date string with the inputted date format.
        private static string GetDateRangeString(DateTime start, DateTime end, string format, bool full, CultureInfo culture)
        {
            string separator = culture.DateTimeFormat.DateSeparator;
            string result;

            if (full)
            {
                string endFormat = format;
                string dateString;

                // Within one year the year is shown once: it is dropped from the end if it leads
                // the pattern, otherwise from the start. The same is then done for the month
                // within a single month. Example: "MMMM d, yyyy" for May 3–7 gives "May 3 - 7,
                // 2024".
                if (start.Year == end.Year)
                {
                    int startYear = endFormat.IndexOf('y');
                    if (startYear >= 0)
                    {
                        // IndexOf returns -1 when 'M' or 'd' is missing, so the year is never
                        // counted as leading on that account.
                        if (startYear < endFormat.IndexOf('M') || startYear < endFormat.IndexOf('d'))
                        {
                            // Removes year markers, including CJK and Cyrillic year suffixes that
                            // follow 'y'.
                            format = format.Replace("y", "");
                            format = format.Replace("年", "");
                            format = format.Replace("г.", "");
                            format = NormalizeFormat(format, separator);
                        }
                        else
                        {
                            // Cuts everything from the first 'y' to the end of the start pattern.
                            // Literal text after it is lost as well.
                            endFormat = endFormat.Remove(startYear);
                            endFormat = NormalizeFormat(endFormat, separator);
                        }
                    }

                    if (start.Month == end.Month)
                    {
                        int startMonth = endFormat.IndexOf('M');

                        if (startMonth >= 0)
                        {
                            if (startMonth < endFormat.IndexOf('d'))
                            {
                                format = format.Replace("M", "");
                                format = format.Replace("月", "");
                                format = NormalizeFormat(format, separator);
                            }
                            else if (startMonth > endFormat.LastIndexOf('d'))
                            {
                                endFormat = endFormat.Remove(startMonth);
                                endFormat = NormalizeFormat(endFormat, separator);
                            }
                        }
                    }
                }
                // A pattern of only "d" is a custom one-letter specifier that .NET would read as
                // the standard short date pattern, so the day number is formatted directly. The
                // same applies to "M" in the branch below.
                string startDate = endFormat == "d" ? start.Day.ToString() : start.ToString(endFormat, culture);
                dateString = format == "d" ? end.Day.ToString() : end.ToString(format, culture);
                result = startDate + " - " + dateString;
            }
            else
            {
                // The month-view range drops days entirely. In the same month only the end month
                // is printed, and in different months the year is kept only once.
                format = RemoveUnquotedDayLetters(format);
                format = format.Replace("日", "");
                format = format.Replace(',', ' ').Trim();

                while (format.Contains("  "))
                    format = format.Replace("  ", " ").Trim();

                // Replace removes every separator, not just the leading one.
                if (format.StartsWith(separator))
                    format = format.Replace(separator, "");

                string startFormat = format = format.Trim();

                if (start.Year == end.Year)
                {
                    int startYear = startFormat.IndexOf('y');

                    if (start.Month == end.Month)
                    {
                        startFormat = string.Empty;
                    }
                    else if (startYear >= 0)
                    {
                        if (startYear < startFormat.IndexOf('M') || startYear < startFormat.IndexOf('d'))
                        {
                            format = format.Replace("y", String.Empty);
                            format = format.Replace("年", string.Empty);
                            format = format.Replace("г.", string.Empty);
                            format = NormalizeFormat(format, separator);
                        }
                        else
                        {
                            startFormat = startFormat.Remove(startYear);
                            startFormat = NormalizeFormat(startFormat, separator);
                        }
                    }
                }

                if (!String.IsNullOrEmpty(startFormat))
                {
                    string startMonth = startFormat == "M" ? start.Month.ToString() : start.ToString(startFormat, culture);
                    string endMonth = format == "M" ? end.Month.ToString() : end.ToString(format, culture);
                    result = startMonth + " - " + endMonth;
                }
                else
                    result = format == "M" ? end.Month.ToString() : end.ToString(format, culture);
            }

            return result;
        }

        /// <summary>
        /// Removes 'd' and 'D' characters that are outside quoted literals and escapes.
        /// </summary>
        private static string RemoveUnquotedDayLetters(string format)
        {
            var sb = new System.Text.StringBuilder();
            char quote = '\0';
            for (int i = 0; i < format.Length; i++)
            {
                var c = format[i];
                if (quote != '\0')
                {
                    if (c == quote)
                        quote = '\0';
                    sb.Append(c);
                }
                else if (c == '\\' && i + 1 < format.Length)
                {
                    sb.Append(c).Append(format[++i]);
                }
                else if (c == '\'' || c == '"')
                {
                    quote = c;
                    sb.Append(c);
                }
                else if (c != 'd' && c != 'D')
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        //Trims redundant separators.
        private static string NormalizeFormat(string format, string separator)
        {
            format = format.Trim();

            // Removes trailing and leading commas or date separators one character at a time,
            // trimming spaces in between. A separator longer than one character is therefore
            // removed over several passes.
            while (format.EndsWith(",") || format.EndsWith(separator))
                format = format.Remove(format.Length - 1, 1).Trim();
            while (format.StartsWith(",") || format.StartsWith(separator))
                format = format.Remove(0, 1).Trim();
            while (format.Contains("  "))
                format = format.Replace("  ", " ");

            return format;
        }
        
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            this.LayoutChildrenWithDirection();
            this.Refresh();
        }
    }

    /// <summary>
    /// Represents group item from <see cref="ScheduleGroupItemCollection"/> collection.
    /// </summary>
    public class ScheduleGroupItem
    {
        MisaVia _scheduler;

        BaseObject _owner;

        bool _isSelected;
        bool _isChecked = true;
        bool _isDefaultPalette = true;
        Color _palette = Color.Empty;

        internal ScheduleGroupItem(MisaVia scheduler, BaseObject owner)
        {
            this._scheduler = scheduler;
            this._owner = owner;

            if (_owner != null)
            {
                this.Name = _owner.Text;
                this.DisplayName = _owner.MenuCaption;
            }
            else
                this.Name = this.DisplayName = _scheduler.EmptyGroupName;

            // A blank MenuCaption falls back to Name, so DisplayName is never empty when Name is
            // set.
            if (string.IsNullOrEmpty(this.DisplayName))
                this.DisplayName = this.Name;//Fundamental calendar has TopOwnerName property (unbind value). It shouldn't be visible as group item.

            // Assigning the same value the field already holds changes nothing, so the IsChecked
            // setter's side effects do not run during construction.
            this.IsChecked = true;
        }

        /// <summary>
        /// Gets or sets value indicating whereas the item is selected.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            internal set
            {
                // Selecting this item first deselects the previous one, so at most one item
                // reports IsSelected = true. Clearing the flag on an item does not clear
                // Scheduler.SelectedGroupItem.
                if (_isSelected != value)
                {
                    this._isSelected = value;
                    if (_isSelected)
                    {
                        if (Scheduler.SelectedGroupItem != null)
                            Scheduler.SelectedGroupItem.IsSelected = false;
                        Scheduler.SelectedGroupItem = this;
                    }
                }
            }
        }
        /// <summary>
        /// Gets the owner calendar control.
        /// </summary>
        public MisaVia Scheduler
        {
            get { return _scheduler; }
        }
        /// <summary>
        /// Gets the owner <see cref="C1.MisaVia.BaseObject"/> object.
        /// </summary>
        public BaseObject Owner
        {
            get { return _owner; }
        }
        /// <summary>
        /// Gets name of the object determining group appointments.
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// Gets or sets display name of the group.
        /// </summary>
        public string DisplayName { get; set; }
        /// <summary>
        /// Gets or sets color of the palette of the group.
        /// </summary>
        public Color PaletteColor
        {
            get
            {
                InvalidatePalette();
                return _palette;
            }
            set
            {
                if (_palette != value)
                {
                    _palette = value;
                    _isDefaultPalette = false;
                }
            }
        }
        /// <summary>
        /// Gets or sets whereas the group is checked to be shown in control.
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked != value)
                {
                    _isChecked = value;

                    // Reading visibleItems[0] further down assumes at least one group is visible
                    // whenever the page is full. An empty collection with GroupPageSize of 0 would
                    // throw.
                    ScheduleGroupItemCollection visibleItems = _scheduler.VisibleGroupItems;
                    if (_isChecked)
                    {
                        ScheduleGroupItemCollection allItems = _scheduler.GroupItems;
                        int index = allItems.IndexOf(this);
                        // A newly checked item forces a recompute of the visible page when the
                        // page is not yet full, or when the item falls inside the visible span.
                        if (visibleItems.Count < _scheduler.GroupPageSize || index >= allItems.IndexOf(visibleItems[0]) || index < allItems.IndexOf(visibleItems[visibleItems.Count - 1]))
                            _scheduler.UpdateVisibleGroups(0);
                    }
                    else if (visibleItems.Contains(this))
                        _scheduler.UpdateVisibleGroups(0);
                    // Runs whether or not the visible page was rebuilt, because hidden checked
                    // groups alone decide whether navigation is possible.
                    _scheduler.UpdateCanNavigate();
                }
            }
        }
        /// <summary>
        /// Gets or sets an arbitrary object value that can be used to store custom information about the item.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Returns String representing the ScheduleGroupItem.
        /// </summary>
        /// <returns>Returns the DisplayName value.</returns>
        public override string ToString()
        {
            return this.DisplayName;
        }

        internal void Dispose()
        {
            if (_owner != null)
            {
                _owner = null;
            }
            _scheduler = null;
        }

        /// <summary>
        /// Resolves the palette colour on every read of PaletteColor. A set colour is kept only
        /// while it is still one of the theme's palettes, so changing the theme re-resolves it.
        /// Otherwise the owner's colour is matched to the nearest palette key colour, and failing
        /// that the group falls back to a default palette chosen by its position.
        /// </summary>
        void InvalidatePalette()
        {
            if (_palette.IsEmpty || !Scheduler.Theme.Palettes.Contains(_palette))
            {
                if (_owner != null)
                {
                    Color c = _owner.Color;
                    if (!PlatformIndependenceHelper.IsEmptyColor(c) && c != Color.Transparent)
                    {
                        int red = c.R;
                        int green = c.G;
                        int blue = c.B;

                        // A negative value marks "no candidate yet", so the first palette is
                        // always taken. Squared distances are never negative, so they cannot be
                        // confused with this marker.
                        long closestDistance = -1000;
                        Color closestColor = Color.Empty;
                        foreach (UI.Palette palette in Scheduler.Theme.Palettes)
                        {
                            Color pc = palette.KeyColor;
                            // Squared RGB distance; the square root is skipped because it does not
                            // change the ordering. Example: owner (200,0,0) against key (255,0,0)
                            // gives 55² = 3025, against (0,0,255) gives 40000 + 65025 = 105025, so
                            // the red key wins.
                            long currentDistance = 
                                (red - pc.R) * (red - pc.R) +
                                (green - pc.G) * (green - pc.G) +
                                (blue - pc.B) * (blue - pc.B);
                            // A strict less-than means that on ties the palette listed first keeps
                            // the match.
                            if (closestDistance < 0 || currentDistance < closestDistance)
                            {
                                closestDistance = currentDistance;
                                closestColor = pc;
                            }
                        }

                        // If the theme has no palettes, closestColor stays Color.Empty while the
                        // palette is still marked non-default. The next read then runs the search
                        // again.
                        _palette = closestColor;
                        _isDefaultPalette = false;
                    }
                    else
                        _isDefaultPalette = true;
                }
                else
                    _isDefaultPalette = true;

            }
            if (_isDefaultPalette)
            {
                // Default palettes are assigned round-robin by the group's position. When the
                // empty group is hidden, positions after it shift down by one, so the first shown
                // group still gets palette 0. Example: with 4 palettes and the empty group hidden,
                // the item at index 5 maps to 4 % 4 = 0.
                int index = Scheduler.GroupItems.IndexOf(this);
                if (index > 0 && !Scheduler.ShowEmptyGroupItem)
                    index--;
                // Throws DivideByZeroException if the theme has no palettes.
                index = index % Scheduler.Theme.Palettes.Count;
                this._palette = Scheduler.Theme.Palettes[index].KeyColor;
            }
        }
    }
}
