/*
 * Hosts a grid of one-month calendar children, with left and right arrow boxes above them and
 * optional Today and Clear buttons below, and keeps one selected date in sync across all the
 * children. Setting SelectedDate clamps the value to MinDate and MaxDate, scrolls the grid through
 * _updateCalendars so the date's month is visible, and then marks the date in the child that
 * contains it while clearing the others. Appearance properties are pushed to every child by
 * property name. Changing the grid shape or button visibility rebuilds the children, refills their
 * months and recomputes the control size before layout positions them. A child's user change flows
 * back into SelectedDate, and date clicks, the Today button and the Clear button raise
 * DateSelected, the last with DateTime.MinValue as the no-date marker. The grid is empty until
 * CalendarDimensions is set, so the constructor creates no child calendars.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.ComponentModel;

namespace C1.Win.GaldaZo
{
    /// <summary> 
    /// Provides a pop-up calendar control.
    /// </summary>
    internal class C1MonthCalendar : ContainerControl
    {
        #region events

        /// <summary>
        /// Handlers are kept in the Control.Events list under a private static key object rather
        /// than in a delegate field, so the add and remove accessors and OnVisualStyleChanged must
        /// all use EVENT_VisualStyleChanged.
        /// </summary>
        [C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
        [C1Category("Property Changed")]
        public event EventHandler VisualStyleChanged
        {
            add
            {
                this.Events.AddHandler(EVENT_VisualStyleChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(EVENT_VisualStyleChanged, value);
            }
        }
        /// <summary>
        /// Raised by the VisualStyle setter after the renderer has changed, and by
        /// VisualStyleBaseStyle when the base style differs from the current VisualStyle; overrides
        /// should call this base method, since the handler lookup happens here.
        /// </summary>
        protected virtual void OnVisualStyleChanged(EventArgs e)
        {
            EventHandler h = (EventHandler)this.Events[EVENT_VisualStyleChanged];
            if (h != null)
            {
                h(this, e);
            }
        }
        #endregion

        /// <summary>
        /// Raised for a date click in a child calendar with the selected date as both start and
        /// end, and by the Today and Clear buttons; Clear passes DateTime.MinValue for both ends,
        /// so handlers should test for NoDate before using the range.
        /// </summary>
        public event DateRangeEventHandler DateSelected
        {
            add
            {
                this.Events.AddHandler(EVENT_DateSelected, value);
            }
            remove
            {
                this.Events.RemoveHandler(EVENT_DateSelected, value);
            }
        }

        protected virtual void OnDateSelected(DateRangeEventArgs e)
        {
            DateRangeEventHandler h = (DateRangeEventHandler)this.Events[EVENT_DateSelected];
            if (h != null)
            {
                h(this, e);
            }
        }

        /// <summary>
        /// Suspends layout on every direct child (arrows, buttons and month calendars) but not on
        /// this control itself; pair each call with ResumeAllLayout so the children's suspend
        /// counts return to zero.
        /// </summary>
        public void SuspendAllLayout()
        {
            foreach (Control control in this.Controls)
            {
                control.SuspendLayout();
            }
        }

        public void ResumeAllLayout(bool performLayout)
        {
            foreach (Control control in this.Controls)
            {
                control.ResumeLayout(performLayout);
            }
        }

        /// <summary>
        /// Sentinel meaning no date selected; it equals DateTime.MinValue, so a selection of that
        /// exact value cannot be told apart from an empty one.
        /// </summary>
        internal static readonly DateTime NoDate = DateTime.MinValue;
        private static readonly object EVENT_VisualStyleChanged = new object();
        private static readonly object EVENT_DateSelected = new object();

        /// <summary>
        /// _xgap is the horizontal space between neighbouring month calendars and between the Today
        /// and Clear buttons; _ygap is the space left above and below the button row.
        /// </summary>
        private const int _xgap         = 12;
        private const int _ygap         =  3;

        private IContainer components;

        private VisualStyle _visualStyle;
        private VisualStyleRenderer _visualStyleRenderer;
        internal VisualStyleRenderer VisualStyleRenderer { get { return _visualStyleRenderer; } }
        private C1.Win.GaldaZo.Design.AmbientVisualStyleMonitor _ambientVisualStyleMonitor;

        /// <summary>
        /// Arrow boxes that scroll the grid by one month; their sizes come from the arrow bitmaps
        /// set in _updateArrowImages and are counted in both _calcSize and OnLayout.
        /// </summary>
        private PictureBox _prev = new PictureBox();
        private PictureBox _next = new PictureBox();

        /// <summary>
        /// Width is the number of columns and Height the number of rows; _omcs is indexed [row,
        /// col], so its first dimension is Height.
        /// </summary>
        private Size _calendarDimensions = Size.Empty;
        private C1OneMonthCalendar[,] _omcs;

        /// <summary>
        /// _firstMonth holds the first day of the top-left calendar's month and _lastMonth the last
        /// day of the bottom-right calendar's month; both stay NoDate while the grid is empty.
        /// </summary>
        private DateTime _selectedDate = NoDate;
        private DateTime _firstMonth = NoDate;
        private DateTime _lastMonth = NoDate;
        /// <summary>
        /// NoDate here means TodayDate follows DateTime.Today on every read instead of a fixed
        /// value.
        /// </summary>
        private DateTime _todayDate = NoDate;
        private DateTime _minDate = DateTime.MinValue;
        private DateTime _maxDate = DateTime.MaxValue;

        private Color _selectionForeColor = SystemColors.HighlightText;
        private Color _selectionBackColor = SystemColors.Highlight;
        private Color _lineColor          = SystemColors.InactiveBorder;
        private Color _arrowColor         = SystemColors.ControlDark;
        private Color _todayBorderColor   = Color.Red;
        private Color _trailingForeColor  = SystemColors.GrayText;

        private Day _firstDayOfWeek = Day.Default;
        private string _captionFormat = "Y";
        private int _dayNameLength = 1;
        /// <summary>
        /// Largest preferred size of any child seen by _calcSize; it only ever grows, and OnLayout
        /// uses it to centre the grid, so _calcSize must have run before layout places the
        /// calendars.
        /// </summary>
        private Size _maxCalendarSize = Size.Empty;

        private Font _titleFont;
        private Font _dayNamesFont;
        private DateTime[] _boldedDates;
        private DateTime[] _annuallyBoldedDates;
        private DateTime[] _monthlyBoldedDates;

        private bool _showTodayButton = true;
        private bool _showClearButton = true;
        /// <summary>
        /// The buttons exist for the control's whole life; _updateControls only adds them to
        /// Controls when ShowTodayButton or ShowClearButton is true.
        /// </summary>
        private C1Button _today = new C1Button();
        private C1Button _clear = new C1Button();

        /// <summary>
        /// Initializes a new instance of the <see cref="C1MonthCalendar"/> class.
        /// </summary>
        public C1MonthCalendar()
        {
            // Selectable lets the control hold focus, so the navigation keys reach ProcessCmdKey.
            this.SetStyle(ControlStyles.Selectable, true);

            // Starts with the System style renderer from the shared repository; the VisualStyle
            // setter later replaces it through VisualStyleBaseStyle.
            _visualStyleRenderer = (VisualStyleRenderer)C1.Win.Design.VisualStyleRendererRepository.GetVisualStyleRenderer(GetType(), VisualStyle.System);
            _ambientVisualStyleMonitor = new C1.Win.GaldaZo.Design.AmbientVisualStyleMonitor(this, "VisualStyle");

            // Layout stays suspended until the children and the initial date are set up, so a
            // single layout pass runs at the end.
            SuspendLayout();
            this.InitializeComponent();

            Margin = new Padding(0);
            Padding = new Padding(0);
            this.AutoSize = false;

            // GrowAndShrink makes each button's PreferredSize follow its text, which _calcSize and
            // OnLayout read to size and place the button row.
            _today.AutoSize = true;
            _today.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _today.Click += new EventHandler(_today_Click);

            _clear.AutoSize = true;
            _clear.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _clear.Click += new EventHandler(_clear_Click);

            // _calendarDimensions is still empty here, so this only adds the arrows and both
            // buttons and creates a zero-sized grid; month calendars appear once
            // CalendarDimensions is set.
            this._updateControls();
            // With no calendars yet, this stores today's date and leaves FirstMonth and LastMonth
            // at NoDate.
            this.SelectedDate = DateTime.Today;
            // Colours the arrow bitmaps and sizes the arrow boxes before the first layout.
            this._updateArrowImages();

            _prev.Click += new EventHandler(_prev_Click);
            _next.Click += new EventHandler(_next_Click);

            ResumeLayout(true);
        }

        /// <summary>
        /// Places the calendars row by row with the grid centred horizontally between the arrows,
        /// puts the arrows in the top corners, and centres the button row at the bottom. Rows are
        /// stacked with no vertical gap, each as tall as its tallest calendar.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            int y = 0;
            int height, width;
            for (int row = 0; row < _calendarDimensions.Height; row++)
            {
                width = _prev.Width;

                // Total grid width, taking every column as wide as the widest calendar. Example:
                // two columns, widest calendar 150, arrows 16 wide, control 400 wide gives w = 150
                // * 2 + 12 = 312 and a first x of 16 + (400 - 312 - 16 - 16) / 2 = 44.
                int w = _maxCalendarSize.Width * _calendarDimensions.Width + _xgap * (_calendarDimensions.Width - 1);
                width = _prev.Width + (Width - w - _prev.Width - _next.Width) / 2;

                height = 0;
                for (int col = 0; col < _calendarDimensions.Width; col++)
                {
                    C1OneMonthCalendar omc = _omcs[row, col];
                    omc.Location = new Point(width, y);

                    // Advances by this calendar's own width rather than _maxCalendarSize, so the
                    // columns match the centring exactly only when all calendars are equally wide.
                    width += omc.Width + _xgap;

                    height = Math.Max(height, omc.Height);
                }

                y += height;
            }

            _prev.Location = new Point(0, 0);
            _next.Location = new Point(Width - _next.Width, 0);

            // rc collects the combined size of the visible buttons, with _xgap between them when
            // both are shown; it stays empty when neither is shown, which skips button placement.
            Rectangle rc = Rectangle.Empty;
            if (ShowTodayButton)
            {
                rc.Width += _today.PreferredSize.Width;
                rc.Height = Math.Max(rc.Height, _today.PreferredSize.Height);
            }
            if (ShowClearButton)
            {
                if (ShowTodayButton)
                {
                    rc.Width += _xgap;
                }
                rc.Width += _clear.PreferredSize.Width;
                rc.Height = Math.Max(rc.Height, _clear.PreferredSize.Height);
            }
            if (rc != Rectangle.Empty)
            {
                rc.X = (Width - rc.Width) / 2;
                // The row sits _ygap above the bottom edge, matching the 2 * _ygap that _calcSize
                // adds to the height.
                rc.Y = Height - rc.Height - _ygap;
                if (ShowTodayButton)
                {
                    _today.Location = rc.Location;
                }
                if (ShowClearButton)
                {
                    // Clear is right-aligned within the combined rectangle, so with both buttons
                    // shown the gap lands between them.
                    _clear.Location = new Point(rc.Right - _clear.PreferredSize.Width, rc.Top);
                }
            }
        }

        /// <summary>
        /// The arrow bitmaps paint their non-black palette entries in BackColor, so they are
        /// recoloured whenever it changes.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            this._updateArrowImages();
        }

        /// <summary>
        /// Handles the navigation keys itself: arrows move by a day or a week, Page Up and Page
        /// Down by a month, and with Ctrl by a year, while Home and End jump to the first or last
        /// day of the selected month. The Ctrl variants of the arrows, Home and End behave like the
        /// plain keys.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            DateTime dt = NoDate;
            switch (keyData)
            {
                case Keys.Left:
                case Keys.Control | Keys.Left:
                // Backward moves start from TodayDate when nothing is selected, because
                // SelectedDate then holds DateTime.MinValue and subtracting from it would throw
                // ArgumentOutOfRangeException; forward moves always start from SelectedDate.
                dt = (DateIsNull ? TodayDate : SelectedDate).AddDays(-1);
                break;

                case Keys.Right:
                case Keys.Control | Keys.Right:
                dt = SelectedDate.AddDays(1);
                break;

                case Keys.Up:
                case Keys.Control | Keys.Up:
                dt = (DateIsNull ? TodayDate : SelectedDate).AddDays(-7);
                break;

                case Keys.Down:
                case Keys.Control | Keys.Down:
                dt = SelectedDate.AddDays(7);
                break;

                case Keys.Prior:
                dt = (DateIsNull ? TodayDate : SelectedDate).AddMonths(-1);
                break;

                case Keys.Next:
                dt = SelectedDate.AddMonths(1);
                break;

                case Keys.Control | Keys.Prior:
                // AddYears keeps the month and day when it can; from the 29th of February it gives
                // the 28th in a non-leap year.
                dt = (DateIsNull ? TodayDate : SelectedDate).AddYears(-1);
                break;

                case Keys.Control | Keys.Next:
                dt = SelectedDate.AddYears(1);
                break;

                case Keys.Home:
                case Keys.Control | Keys.Home:
                dt = new DateTime(SelectedDate.Year, SelectedDate.Month, 1);
                break;

                case Keys.End:
                case Keys.Control | Keys.End:
                // Last day of the month, taken as the first of the next month minus one day: this
                // gives the 30th for a 30-day month and the 28th or 29th for February.
                dt = new DateTime(SelectedDate.Year, SelectedDate.Month, 1).AddMonths(1).AddDays(-1);
                break;

                default:
                return base.ProcessCmdKey(ref msg, keyData);
            }

            // The setter clamps the result to MinDate and MaxDate and scrolls the grid when the
            // new date falls outside it.
            this.SelectedDate = dt;
            // Clears the active child so focus does not stay on a button; returning true stops
            // further processing of the key.
            this.ActiveControl = null;
            return true;
        }

        /// <summary>
        /// Resizes the control to its computed size; ResumeLayout(true) then runs OnLayout with
        /// _maxCalendarSize already refreshed by _calcSize.
        /// </summary>
        private void _updateLayout()
        {
            SuspendLayout();

            this.Size = this._calcSize();

            ResumeLayout(true);
        }

        /// <summary>
        /// Across, the size is the widest row plus the gaps and both arrows; down, it is the sum of
        /// the row heights plus the button row and 2 * _ygap. Example: one row of two 150 x 130
        /// calendars, arrows 16 wide and one 75 x 23 button give 300 + 12 + 32 = 344 by 130 + 23 +
        /// 6 = 159. The method also updates _maxCalendarSize as a side effect.
        /// </summary>
        private Size _calcSize()
        {
            Size layoutSize = Size.Empty;

            int width, height;
            for (int row = 0; row < _calendarDimensions.Height; row++)
            {
                width = height = 0;
                for (int col = 0; col < _calendarDimensions.Width; col++)
                {
                    Size omcSize = _omcs[row, col].PreferredSize;
                    width += omcSize.Width;
                    height = Math.Max(height, omcSize.Height);
                    _maxCalendarSize.Width = Math.Max(_maxCalendarSize.Width, omcSize.Width);
                    _maxCalendarSize.Height = Math.Max(_maxCalendarSize.Height, omcSize.Height);
                }
                layoutSize.Width = Math.Max(layoutSize.Width, width);
                layoutSize.Height += height;
            }

            // add horizontal gaps between each calendar layout
            layoutSize.Width += (_calendarDimensions.Width - 1) * _xgap;

            // add room for title scroll buttons at left and right
            layoutSize.Width += _prev.Width + _next.Width;

            // Builds the same combined button size as OnLayout, so the two must change together.
            Size buttonsSize = Size.Empty;
            if (ShowTodayButton)
            {
                buttonsSize = _today.PreferredSize;
            }
            if (ShowClearButton)
            {
                if (ShowTodayButton)
                {
                    buttonsSize.Width += _xgap;
                }
                buttonsSize.Width += _clear.PreferredSize.Width;
                buttonsSize.Height = Math.Max(buttonsSize.Height, _clear.PreferredSize.Height);
            }

            // Small "left" gap between over-all width and today/clear buttons width
            layoutSize.Width = Math.Max(layoutSize.Width, buttonsSize.Width + _xgap);

            // add in height of today/clear buttons
            layoutSize.Height += buttonsSize.Height + (_ygap * 2);

            return layoutSize;
        }

        /// <summary>
        /// Rebuilds the child list from scratch: the arrows, the visible buttons, then a new
        /// C1OneMonthCalendar for each grid cell. The new calendars receive only the properties set
        /// in _updateOneMonthCalendarStaticProps and no months, so callers follow this with
        /// _updateCalendars and _updateLayout.
        /// </summary>
        private void _updateControls()
        {
            this.SuspendLayout();

            this.Controls.Clear();
            this.Controls.Add(_prev);
            this.Controls.Add(_next);
            if (this.ShowTodayButton)
            {
                this.Controls.Add(_today);
            }
            if (this.ShowClearButton)
            {
                this.Controls.Add(_clear);
            }

            _omcs = new C1OneMonthCalendar[_calendarDimensions.Height, _calendarDimensions.Width];
            for (int row = 0; row < _calendarDimensions.Height; row++)
            {
                for (int col = 0; col < _calendarDimensions.Width; col++)
                {
                    C1OneMonthCalendar omc = new C1OneMonthCalendar();

                    omc.SuspendLayout();

                    this._updateOneMonthCalendarStaticProps(omc);
                    // Only the top-left calendar shows days of the previous month and only the
                    // bottom-right one shows days of the following month, so adjacent months in
                    // the grid do not repeat days.
                    omc.ShowLeadingDays = (row == 0 && col == 0);
                    omc.ShowTrailingDays = (row == _calendarDimensions.Height - 1 && col == _calendarDimensions.Width - 1);
                    // Each child reports its user edits through omc_UserChange, which feeds them
                    // back into SelectedDate.
                    omc.UserChange += new C1OneMonthCalendar.UserChangeEventHandler(this.omc_UserChange);

                    _omcs[row, col] = omc;
                    this.Controls.Add(omc);

                    omc.ResumeLayout(false);
                }
            }

            ResumeLayout(true);
        }

        /// <summary>
        /// Assigns consecutive months to the grid in row-major order. A date before FirstMonth
        /// fills forward so its month lands top-left; a date after LastMonth, or any date when
        /// force is true, fills backward so its month lands bottom-right; any other date leaves the
        /// months alone. Example: a 1 x 3 grid showing months 3 to 5, given a date in month 7,
        /// shows 5, 6, 7. Children that then contain SelectedDate get it marked.
        /// </summary>
        private void _updateCalendars(DateTime selectedDate, bool force)
        {
            int val, row, col;
            if (selectedDate.CompareTo(this.FirstMonth) < 0)
            {
                val = 0;
                for (row = 0; row < _calendarDimensions.Height; row++)
                {
                    for (col = 0; col < _calendarDimensions.Width; col++)
                    {
                        _omcs[row, col].Month = selectedDate.AddMonths(val++);
                        if (_omcs[row, col].ContainsDate(this.SelectedDate))
                        {
                            _omcs[row, col].SelectedDate = this.SelectedDate;
                        }
                    }
                }
            }
            else if (force || selectedDate.CompareTo(this.LastMonth) > 0)
            {
                val = 0;
                for (row = _calendarDimensions.Height - 1; row >= 0; row--)
                {
                    for (col = _calendarDimensions.Width - 1; col >= 0; col--)
                    {
                        _omcs[row, col].Month = selectedDate.AddMonths(val--);
                        if (_omcs[row, col].ContainsDate(this.SelectedDate))
                        {
                            _omcs[row, col].SelectedDate = this.SelectedDate;
                        }
                    }
                }
            }
            // FirstMonth and LastMonth are recomputed from the corner calendars on every call; for
            // an empty grid both fall back to NoDate.
            DateTime dt = NoDate;
            if (_calendarDimensions.Height > 0 && _calendarDimensions.Width > 0)
            {
                dt = _omcs[0, 0].Month;
                _firstMonth = new DateTime(dt.Year, dt.Month, 1);
                dt = _omcs[_calendarDimensions.Height - 1, _calendarDimensions.Width - 1].Month;
                // The first day of the month after the bottom-right calendar's, minus one day, is
                // the last day of its month.
                dt = new DateTime(dt.Year, dt.Month, 1).AddMonths(1);
                _lastMonth = dt.AddDays(-1);
            }
            else
            {
                _firstMonth = _lastMonth = dt;
            }
        }

        /// <summary>
        /// Recolours both arrow bitmaps through their palettes: black entries become ArrowColor and
        /// every other entry becomes BackColor. Each palette is assigned back because Image.Palette
        /// returns a copy, so editing its entries alone leaves the image unchanged. The boxes are
        /// then sized to the images, which feeds _calcSize and OnLayout.
        /// </summary>
        private void _updateArrowImages()
        {
            Image image = Properties.Resources.GetImage("CalendarArrowLeft.bmp");
            ColorPalette pal = image.Palette;
            for (int i = 0; i < pal.Entries.Length; i++)
            {
                if (pal.Entries[i].ToArgb() == Color.Black.ToArgb())
                {
                    pal.Entries[i] = _arrowColor;
                }
                else
                {
                    pal.Entries[i] = BackColor;
                }
            }
            image.Palette = pal;
            _prev.Image = image;
            _prev.Size = image.Size;

            image = Properties.Resources.GetImage("CalendarArrowRight.bmp");
            pal = image.Palette;
            for (int i = 0; i < pal.Entries.Length; i++)
            {
                if (pal.Entries[i].ToArgb() == Color.Black.ToArgb())
                {
                    pal.Entries[i] = _arrowColor;
                }
                else
                {
                    pal.Entries[i] = BackColor;
                }
            }
            image.Palette = pal;
            _next.Image = image;
            _next.Size = image.Size;
        }

        /// <summary>
        /// Sets one property, found by name through TypeDescriptor, on every child calendar.
        /// propName must name a C1OneMonthCalendar property, which can differ from this control's
        /// name (CaptionFormat goes to TitleFormat); an unknown name yields null, and the first
        /// SetValue throws NullReferenceException. An empty grid sets nothing.
        /// </summary>
        private void _updateAllCalendars(string propName, object value)
        {
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(C1OneMonthCalendar));
            PropertyDescriptor prop = props[propName];
            for (int row = 0; row < _calendarDimensions.Height; row++)
            {
                for (int col = 0; col < _calendarDimensions.Width; col++)
                {
                    prop.SetValue(_omcs[row, col], value);
                }
            }
        }

        /// <summary>
        /// Only these properties are copied onto a calendar when _updateControls creates it;
        /// AutoSize lets the calendar's PreferredSize drive _calcSize.
        /// </summary>
        private void _updateOneMonthCalendarStaticProps(C1OneMonthCalendar omc)
        {
            omc.AutoSize            = true;
            omc.SelectionForeColor  = this.SelectionForeColor;
            omc.SelectionBackColor  = this.SelectionBackColor;
            omc.LineColor           = this.LineColor;
            omc.FirstDayOfWeek      = this.FirstDayOfWeek;
            omc.TitleFormat         = this.CaptionFormat;
            omc.DayNameLength       = this.DayNameLength;
        }

        /// <summary>
        /// Copies a child's new selection into SelectedDate, which marks the date across the grid
        /// and clears it in the other children. A NoDate selection from a child is ignored, so a
        /// child cannot clear the date this way, and only DateClicked raises DateSelected.
        /// </summary>
        private void omc_UserChange(object sender, C1OneMonthCalendar.UserChangeEventArgs e)
        {
            C1OneMonthCalendar omc = (C1OneMonthCalendar)sender;

            if (this.SelectedDate != omc.SelectedDate && omc.SelectedDate != NoDate)
            {
                this.SelectedDate = omc.SelectedDate;
            }

            switch (e.UserChangeKind)
            {
                case C1OneMonthCalendar.UserChangeKind.DateClicked:
                this.OnDateSelected(new DateRangeEventArgs(this.SelectedDate, this.SelectedDate));
                break;
            }
        }

        private void _prev_Click(object sender, EventArgs e)
        {
            // One day before the first visible day falls in the previous month, before FirstMonth,
            // so the forward fill shifts the whole grid back by one month; SelectedDate is not
            // changed.
            this._updateCalendars(this.FirstMonth.AddMonths(- 1), false);
        }

        private void _next_Click(object sender, EventArgs e)
        {
            // A date one month past LastMonth lies after it, so the backward fill puts that month
            // bottom-right and shifts the grid forward by one month; SelectedDate is not changed.
            this._updateCalendars(this.LastMonth.AddMonths(1), false);
        }

        private void _clear_Click(object sender, EventArgs e)
        {
            // Reports an empty range with NoDate at both ends; SelectedDate itself is left as it
            // is.
            this.OnDateSelected(new DateRangeEventArgs(NoDate, NoDate));
        }

        private void _today_Click(object sender, EventArgs e)
        {
            // Reports TodayDate as both ends without changing SelectedDate.
            this.OnDateSelected(new DateRangeEventArgs(this.TodayDate, this.TodayDate));
        }

        /// <summary>
        /// True when any child calendar contains the date; always false while the grid is empty.
        /// </summary>
        public bool ContainsDate(DateTime date)
        {
            for (int row = _calendarDimensions.Height - 1; row >= 0; row--)
            {
                for (int col = _calendarDimensions.Width - 1; col >= 0; col--)
                {
                    if (_omcs[row, col].ContainsDate(date))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Clamps into MinDate..MaxDate but passes NoDate through untouched, so an empty selection
        /// survives a MinDate later than DateTime.MinValue.
        /// </summary>
        private DateTime AdjustDateForMinMax(DateTime value)
        {
            if (value == NoDate)
            {
                return value;
            }
            if (value < this.MinDate)
            {
                return this.MinDate;
            }
            if (value > this.MaxDate)
            {
                return this.MaxDate;
            }
            return value;
        }

        /// <summary>
        /// Gets or sets the visual style of the control.
        /// </summary>
        [MergableProperty(true)]
        [C1Description("Common.VisualStyle", "Gets or sets the visual style of the control.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(VisualStyle.Office2007Blue)]
        [C1Category("Appearance")]
        public VisualStyle VisualStyle
        {
            get
            {
                return _visualStyle;
            }
            set
            {
                // For Custom, the current renderer is reset on this control; any other value swaps
                // the renderer through VisualStyleBaseStyle and associates it. _visualStyle is
                // stored first so that VisualStyleBaseStyle sees it equal to value and does not
                // raise VisualStyleChanged a second time.
                if (VisualStyle != value)
                {
                    _visualStyle = value;

                    SuspendLayout();
                    if (_visualStyle == VisualStyle.Custom)
                    {
                        _visualStyleRenderer.ResetRenderer(this);
                    }
                    else
                    {
                        this.VisualStyleBaseStyle = value;
                        _visualStyleRenderer.Associate(this);
                    }
                    ResumeLayout(false);

                    this.OnVisualStyleChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Fetches a new renderer for the base style from the shared repository only when the base
        /// style differs. Set directly, it raises VisualStyleChanged when the value differs from
        /// VisualStyle, but it does not change VisualStyle itself.
        /// </summary>
        [DefaultValue(VisualStyle.Office2007Blue)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public VisualStyle VisualStyleBaseStyle
        {
            get
            {
                return _visualStyleRenderer.GetVisualStyleBaseStyle();
            }
            set
            {
                if (_visualStyleRenderer.GetVisualStyleBaseStyle() != value)
                {
                    _visualStyleRenderer = (VisualStyleRenderer)C1.Win.Design.VisualStyleRendererRepository.GetVisualStyleRenderer(GetType(), value);
                }
                if (_visualStyle != value)
                {
                    this.OnVisualStyleChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// An unset TodayDate (NoDate) reads as DateTime.Today on each call, so it follows the
        /// system clock; assigning NoDate restores that behaviour.
        /// </summary>
        public DateTime TodayDate
        {
            get { return _todayDate == NoDate ? DateTime.Today : _todayDate; }
            set
            {
                if (_todayDate != value)
                {
                    _todayDate = value;
                }
            }
        }

        /// <summary>
        /// Changing either bound re-clamps the current selection, which can move SelectedDate and
        /// scroll the grid.
        /// </summary>
        public DateTime MinDate
        {
            get { return _minDate; }
            set
            {
                if (_minDate != value)
                {
                    _minDate = value;
                    this.SelectedDate = AdjustDateForMinMax(this.SelectedDate);
                }
            }
        }

        public DateTime MaxDate
        {
            get { return _maxDate; }
            set
            {
                if (_maxDate != value)
                {
                    _maxDate = value;
                    this.SelectedDate = AdjustDateForMinMax(this.SelectedDate);
                }
            }
        }

        /// <summary>
        /// True when the selection equals NoDate; assigning any value, true or false, clears the
        /// selection.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DateIsNull
        {
            get { return _selectedDate == NoDate; }
            set { this.SelectedDate = NoDate; }
        }

        /// <summary>
        /// Each colour setter stores the value and pushes it to every existing child, under the
        /// same property name, through _updateAllCalendars.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        public Color SelectionForeColor
        {
            get { return _selectionForeColor; }
            set
            {
                if (_selectionForeColor != value)
                {
                    _selectionForeColor = value;
                    this._updateAllCalendars("SelectionForeColor", _selectionForeColor);
                }
            }
        }
        [RefreshProperties(RefreshProperties.Repaint)]
        public Color SelectionBackColor
        {
            get { return _selectionBackColor; }
            set
            {
                if (_selectionBackColor != value)
                {
                    _selectionBackColor = value;
                    this._updateAllCalendars("SelectionBackColor", _selectionBackColor);
                }
            }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        public Color LineColor
        {
            get { return _lineColor; }
            set
            {
                if (_lineColor != value)
                {
                    _lineColor = value;
                    this._updateAllCalendars("LineColor", _lineColor);
                }
            }
        }

        /// <summary>
        /// ArrowColor is not passed to the children; it recolours the arrow bitmaps instead.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        public Color ArrowColor
        {
            get { return _arrowColor; }
            set
            {
                if (_arrowColor != value)
                {
                    _arrowColor = value;
                    this._updateArrowImages();
                }
            }
        }

        public Color TodayBorderColor
        {
            get { return _todayBorderColor; }
            set
            {
                if (_todayBorderColor != value)
                {
                    _todayBorderColor = value;
                    this._updateAllCalendars("TodayBorderColor", _todayBorderColor);
                }
            }
        }

        public Color TrailingForeColor
        {
            get { return _trailingForeColor; }
            set
            {
                if (_trailingForeColor != value)
                {
                    _trailingForeColor = value;
                    this._updateAllCalendars("TrailingForeColor", _trailingForeColor);
                }
            }
        }

        /// <summary>
        /// Read-only; maintained by _updateCalendars.
        /// </summary>
        public DateTime FirstMonth
        {
            get { return _firstMonth; }
        }

        public DateTime LastMonth
        {
            get { return _lastMonth; }
        }

        /// <summary>
        /// Clamps the value, then runs when the date changes or is not visible in the grid (for
        /// example after the arrows scrolled it away), so reassigning the same date brings it back
        /// into view. Passing force = true puts its month bottom-right unless the date lies before
        /// FirstMonth, and every child then either marks the date or clears its selection.
        /// </summary>
        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            set
            {
                value = this.AdjustDateForMinMax(value);
                if (_selectedDate != value || !ContainsDate(value))
                {
                    _selectedDate = value;
                    this._updateCalendars(_selectedDate, true);

                    for (int row = 0; row < _calendarDimensions.Height; row++)
                    {
                        for (int col = 0; col < _calendarDimensions.Width; col++)
                        {
                            if (_omcs[row, col].ContainsDate(_selectedDate))
                            {
                                _omcs[row, col].SelectedDate = _selectedDate;
                            }
                            else
                            {
                                _omcs[row, col].SelectedDate = NoDate;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Changing the grid shape rebuilds all children, refills their months so the selected
        /// date's month sits bottom-right (or top-left when it is before FirstMonth), and resizes
        /// the control.
        /// </summary>
        public Size CalendarDimensions
        {
            get { return _calendarDimensions; }
            set
            {
                if (_calendarDimensions != value)
                {
                    _calendarDimensions = value;
                    this._updateControls();
                    this._updateCalendars(_selectedDate, true);
                    this._updateLayout();
                }
            }
        }

        /// <summary>
        /// A 1 x 1 grid counts as the default for designer serialization, and the reset method
        /// restores it.
        /// </summary>
        protected bool ShouldSerializeCalendarDimensions()
        {
            return (_calendarDimensions.Width != 1 || _calendarDimensions.Height != 1);
        }

        protected void ResetCalendarDimensions()
        {
            this.CalendarDimensions = new Size(1, 1);
        }

        public Day FirstDayOfWeek
        {
            get { return _firstDayOfWeek; }
            set
            {
                if (_firstDayOfWeek != value)
                {
                    _firstDayOfWeek = value;
                    this._updateAllCalendars("FirstDayOfWeek", _firstDayOfWeek);
                }
            }
        }

        /// <summary>
        /// Stored here as CaptionFormat but pushed to the children as their TitleFormat property.
        /// </summary>
        [DefaultValue("Y")]
        public string CaptionFormat
        {
            get { return _captionFormat; }
            set
            {
                if (_captionFormat != value)
                {
                    _captionFormat = value;
                    this._updateAllCalendars("TitleFormat", _captionFormat);
                }
            }
        }

        [DefaultValue(1)]
        public int DayNameLength
        {
            get { return _dayNameLength; }
            set
            {
                if (_dayNameLength != value)
                {
                    _dayNameLength = value;
                    this._updateAllCalendars("DayNameLength", _dayNameLength);
                }
            }
        }

        [DefaultValue(null)]
        public Font TitleFont
        {
            get { return _titleFont; }
            set
            {
                if (_titleFont != value)
                {
                    _titleFont = value;
                    this._updateAllCalendars("TitleFont", _titleFont);
                }
            }
        }

        [DefaultValue(null)]
        public Font DayNamesFont
        {
            get { return _dayNamesFont; }
            set
            {
                if (_dayNamesFont != value)
                {
                    _dayNamesFont = value;
                    this._updateAllCalendars("DayNamesFont", _dayNamesFont);
                }
            }
        }

        /// <summary>
        /// Arrays are compared by reference, so changing elements of the array already assigned
        /// pushes nothing to the children; assign a new array to update them.
        /// </summary>
        [DefaultValue(null)]
        public DateTime[] BoldedDates
        {
            get { return _boldedDates; }
            set
            {
                if (_boldedDates != value)
                {
                    _boldedDates = value;
                    this._updateAllCalendars("BoldedDates", _boldedDates);
                }
            }
        }

        [DefaultValue(null)]
        public DateTime[] AnnuallyBoldedDates
        {
            get { return _annuallyBoldedDates; }
            set
            {
                if (_annuallyBoldedDates != value)
                {
                    _annuallyBoldedDates = value;
                    this._updateAllCalendars("AnnuallyBoldedDates", _annuallyBoldedDates);
                }
            }
        }

        [DefaultValue(null)]
        public DateTime[] MonthlyBoldedDates
        {
            get { return _monthlyBoldedDates; }
            set
            {
                if (_monthlyBoldedDates != value)
                {
                    _monthlyBoldedDates = value;
                    this._updateAllCalendars("MonthlyBoldedDates", _monthlyBoldedDates);
                }
            }
        }

        /// <summary>
        /// Toggling a button rebuilds the child list and all calendars, refills the months with the
        /// previous last month kept bottom-right, and resizes the control.
        /// </summary>
        public bool ShowTodayButton
        {
            get { return _showTodayButton; }
            set
            {
                if (_showTodayButton != value)
                {
                    _showTodayButton = value;
                    this._updateControls();
                    this._updateCalendars(_lastMonth, true);
                    this._updateLayout();
                }
            }
        }

        public bool ShowClearButton
        {
            get { return _showClearButton; }
            set
            {
                if (_showClearButton != value)
                {
                    _showClearButton = value;
                    this._updateControls();
                    this._updateCalendars(_lastMonth, true);
                    this._updateLayout();
                }
            }
        }

        /// <summary>
        /// The button auto-sizes to the new text, and _updateLayout then recomputes the control
        /// size and positions; unlike the other setters, this runs even when the text is unchanged.
        /// </summary>
        public string TodayText
        {
            get { return _today.Text; }
            set
            {
                _today.Text = value;
                this._updateLayout();
            }
        }

        public string ClearText
        {
            get { return _clear.Text; }
            set
            {
                _clear.Text = value;
                this._updateLayout();
            }
        }

        /// <summary>
        /// Disposes of the resources (other than memory) used by the <see cref="T:System.Windows.Forms.Control"></see>. 
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer component container when managed resources are being disposed,
            // then lets the base class finish.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // C1MonthCalendar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "C1MonthCalendar";
            this.Size = new System.Drawing.Size(0, 0);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
