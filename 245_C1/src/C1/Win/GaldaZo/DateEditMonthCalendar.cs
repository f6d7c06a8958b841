/*
 * Acts as the month calendar shown in the date editor's drop-down. It holds a grid of
 * C1OneMonthCalendar children, two arrow picture boxes, Today and Clear buttons, an optional today
 * label and a year editor that floats over a title while in use. Most public properties store a
 * value locally and copy it to every month through SetMonthsProperty, which does nothing until
 * Initialize has built the children and set _constructed. Selection goes through SelectedDate: it
 * clamps the date to MinDate/MaxDate, raises DateValueChanged, scrolls via ShowMonth/ScrollToDate
 * and then tells each month whether it holds the selection. Sizing is two-phase: RefreshLayout
 * sizes the control from CalculatePreferredSize, and OnLayout then places the children inside that
 * size.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Collections;
using System.Drawing.Imaging;
using System.Reflection;
using System.Globalization;

using C1.Globalization;
using C1.Win.GaldaZo;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Month calendar shown in the drop-down of the date editor.
	/// </summary>
	[ToolboxItem(false)]
	public class DateEditMonthCalendar : ContainerControl, System.IDisposable, IThemeHost
    {
        #region Constants
        /// <summary>
        /// Fixed instant that serves as the "no date" sentinel everywhere in this class. Date
        /// fields start at this value, DateIsNull compares against it, ClampDate passes it through
        /// untouched, and the TodayDate getter treats it as "follow DateTime.Today".
        /// </summary>
        private static DateTime _defaultTodayDate = new DateTime(2000, 11, 11, 23, 59, 59, 999);

        /// <summary>
        /// Every unset-date check in this class compares against this value, so no separate flag is
        /// kept. Reading an unset _firstMonth, _lastMonth, _selectedDate or _todayDate yields this
        /// instant.
        /// </summary>
        internal static DateTime NullDate
        {
            get
            {
                return _defaultTodayDate;
            }
        }

        /// <summary>
        /// Prefix returned by ThemePath when no explicit path is set. Theme keys are built by
        /// appending names such as "BackColor", and child buttons and labels get the sub-paths
        /// "Buttons\\" and "Label\\".
        /// </summary>
        internal const string DefaultThemePath = "GaldaZoLegacy\\C1DateEdit\\Calendar\\";

        /// <summary>
        /// Windows messages handled in WndProc: on either one the renderer is told the theme
        /// changed and the arrow bitmaps are rebuilt before the base handler runs.
        /// </summary>
        private const int WM_THEMECHANGED = 0x031A;
        private const int WM_DWMCOMPOSITIONCHANGED = 0x031B;
        #endregion //Constants

        #region Fields
        /// <summary>
        /// Keys for the Events handler list. Each key is a distinct object, so a handler added
        /// under one key is never raised for another event.
        /// </summary>
        private static readonly object EventVisualStyleChanged = new object();
        private static readonly object EventTodayButtonClick = new object();
        private static readonly object EventClearButtonClick = new object();
        private static readonly object EventTodayButtonVisibilityChanged = new object();
        private static readonly object EventClearButtonVisibilityChanged = new object();
        private static readonly object EventDateValueChanged = new object();
        private static readonly object EventDateValueSelected = new object();

        private static readonly object EventRightToLeftLayoutChanged = new object();

        /// <summary>
        /// Holds the localizable labels. Entry 0 feeds TodayText and entry 1 feeds ClearText, both
        /// at construction and whenever the collection changes.
        /// </summary>
        private UIStrings _uiStrings = new UIStrings();

		/// <summary>
		/// Arrow controls for paging months. Their images are swapped between normal, pressed and
		/// disabled bitmaps on mouse down, up and leave and on EnabledChanged.
		/// </summary>
		private PictureBox	_prevMonthButton = new PictureBox();
		private	PictureBox	_nextMonthButton = new PictureBox();

        private System.Globalization.CultureInfo _currentCulture;
        
		/// <summary>
		/// Months added to a date before ShowMonth scrolls to it. With an offset of 1 and a
		/// selection in March, the scroll target becomes April.
		/// </summary>
		private int						_currentMonthDisplayOffset	= 0;
		/// <summary>
		/// Width is the number of month columns and Height the number of rows.
		/// SetCalendarDimensions keeps Width × Height at 12 or less. _months is indexed [row, col],
		/// i.e. [Height, Width].
		/// </summary>
		private Size					_calendarDimensions			= new Size(1, 1);
		/// <summary>
		/// Set once, by Initialize. CreateMonths, RefreshLayout, SetMonthsProperty, ScrollToDate,
		/// OnLayout and the SelectedDate setter all return early while it is false.
		/// </summary>
		private bool					_constructed				= false;
		/// <summary>
		/// Stops the VisualStyle setter from re-entering itself while a style switch is running.
		/// </summary>
		private bool					_settingVisualStyle			= false;
		/// <summary>
		/// While true, OnBackColorChanged skips the base handler, so color writes made by the
		/// renderer or by ApplyColors do not raise BackColorChanged.
		/// </summary>
		private bool					_settingColor				= false;

		/// <summary>
		/// When null, CalendarSystem falls back to CurrentCulture.Calendar on every read.
		/// </summary>
		private System.Globalization.Calendar _calendar;

		private CalendarPanel			_calendarPanel;
		private VisualStyle				_visualStyle;
		private ISpinRenderer			_renderer;
		private AmbientPropertyWatcher	_ambientWatcher;
		private CalendarWeekRule		_calendarWeekRule;
		private bool					_showWeekNumbers;

        /// <summary>
        /// Rebuilt from scratch by CreateMonths whenever the dimensions or a layout-affecting flag
        /// change. It is null until Initialize runs.
        /// </summary>
        private C1OneMonthCalendar[,]	_months;
        private Day						_firstDayOfWeek = Day.Default;
		/// <summary>
		/// First day of the first shown month; together with _lastMonth (last day of the last shown
		/// month) it is recomputed at the end of every ScrollToDate.
		/// </summary>
		private System.DateTime			_firstMonth     = NullDate;
		private System.DateTime			_lastMonth      = NullDate;
		private System.DateTime			_selectedDate	= NullDate;
		/// <summary>
		/// Null means "use the calendar's supported range"; MinDate and MaxDate fill the gap on
		/// read.
		/// </summary>
		private System.DateTime?        _minDate;
		private System.DateTime?        _maxDate;
		private System.DateTime			_todayDate		= NullDate;
		/// <summary>
		/// Color.Empty in any of these color fields means "not set", which makes the matching
		/// getter fall back to a renderer value.
		/// </summary>
		private Color					_backColor	    = Color.Empty;
		private Color					_foreColor	    = Color.Empty;
		private Color					_selBackColor		= Color.Empty;
		private Color					_selForeColor		= Color.Empty;
		private Color					_lineColor			= Color.Empty;
		private Color					_arrowColor			= Color.Empty;
		private Color					_todayBorderColor	= Color.Empty;
		private Color					_trailingForeColor	= Color.Empty;
		private Color					_dayNamesColor		= Color.Empty;
		private Color					_titleBackColor		= Color.Empty;
		private Color					_titleForeColor		= Color.Empty;
		/// <summary>
		/// Maximum length of the day names. The DayNameLength getter may replace it with a theme or
		/// renderer value.
		/// </summary>
		private int						_dayNameLength		= 1;
		/// <summary>
		/// Zero means "not set". GetTitleHeight reads 1 to 999 as pixels and 1000 or more as a
		/// multiple of the title font height.
		/// </summary>
		private int						_titleHeight		= 0;
        private bool					_showTodayButton    = true;
        private bool					_showClearButton    = true;
        private bool					_showToday          = false;
        private bool					_showTodayCircle    = true;
        private string					_captionFormat		= "";
		/// <summary>
		/// Largest preferred width and height of any single month. CalculatePreferredSize fills it,
		/// and OnLayout uses the width to center each row.
		/// </summary>
		private Size					_months_size		= Size.Empty;
		private Font					_titleFont          = null;
		private Font					_dayNamesFont       = null;
		/// <summary>
		/// Pixels between adjacent month columns and between the Today and Clear buttons. _todayGap
		/// is the margin left below the buttons.
		/// </summary>
		private const int				_gap				= 5;
		private const int				_todayGap			= 3;
        /// <summary>
        /// Null until first set; the getter reads null as false.
        /// </summary>
        private bool?                  _rightToLeftLayout;
		/// <summary>
		/// Arrow bitmaps for each direction in the normal, disabled and pressed states.
		/// UpdateArrowImages rebuilds all six.
		/// </summary>
		private Image					_prevBttn_Normal;
		private Image					_nextBttn_Normal;
		private Image					_prevBttn_Disabled;
		private Image					_nextBttn_Disabled;
		private Image					_prevBttn_Pressed;
		private Image					_nextBttn_Pressed;
		private C1Button				_btnToday = new C1Button(true);
		private C1Button				_btnClear = new C1Button(true);
		private Label					_lblToday = new Label();
		/// <summary>
		/// The Form that currently parents this control, if any. Its VisibleChanged event closes
		/// the header menus.
		/// </summary>
		private Form					_parentForm;
		/// <summary>
		/// UpdateArrowImages sets the picture boxes' Size, which raises Resize and calls
		/// UpdateArrowImages again. This flag ends that loop.
		/// </summary>
		private bool					_updatingArrows;
		private IContainer				_components;

		/// <summary>
		/// Each list holds boxed DateTime values. The property getters copy them into a new array
		/// on every read.
		/// </summary>
		private ArrayList				_boldedDates = new ArrayList();
		private ArrayList				_annuallyBoldedDates = new ArrayList();
		private ArrayList				_monthlyBoldedDates = new ArrayList();
		private ArrayList				_disabledDates = new ArrayList();
		private System.Windows.Forms.RightToLeft _rightToLeft = System.Windows.Forms.RightToLeft.Inherit;
		/// <summary>
		/// Context menus opened from a month title. _monthsHeader lists month names; _erasHeader
		/// lists era names and is filled only for JapaneseCalendarEx.
		/// </summary>
		private ContextMenuStrip				_monthsHeader = new ContextMenuStrip(), _erasHeader = new ContextMenuStrip();
		/// <summary>
		/// Numeric editor laid over a title's year while the year is being edited. It sits in
		/// Controls only during editing, and CommitYearEdit checks its Parent to detect that.
		/// </summary>
		private C1NumericEdit			_yearEdit = new C1NumericEdit();

		/// <summary>
		/// Theme state: ThemeChanged sets these, OnPaint uses _borderColor, and ResetThemeFont
		/// compares Font with _themeFont.
		/// </summary>
		private string					_themePath;
		private Color					_borderColor = SystemColors.ControlLightLight;
		private bool					_useTheme;
		private ThemeProxy				_themeProxy;
		private Font					_themeFont;
        #endregion //Fields

        #region Constructors
        /// <summary>
        /// The public constructor has no panel to notify about button visibility or label changes.
        /// </summary>
        public DateEditMonthCalendar() : this((CalendarPanel)null)
        {
        }

        /// <summary>
        /// Only fields are set here. Child controls are built later by Initialize, which runs on
        /// first show or when a custom theme is applied.
        /// </summary>
        internal DateEditMonthCalendar(CalendarPanel calendarPanel)
        {
            _calendarPanel = calendarPanel;
            InitializeFields();
        }

        /// <summary>
        /// Picks the System renderer, starts watching the ambient "VisualStyle" value and loads the
        /// label pairs into _uiStrings. Setting TodayText calls RefreshLayout, which returns at
        /// once because _constructed is still false.
        /// </summary>
        private void InitializeFields()
        {
            _renderer = (ISpinRenderer)ControlAppearance.GetRenderer(GetType(), VisualStyle.System, null);
            _ambientWatcher = new AmbientPropertyWatcher(this, "VisualStyle");
            // CalendarLabels is a two-column table, so Length / 2 gives the row count. For
            // example, a 2 × 2 table has Length 4 and runs this loop twice.
            for (int i = 0; i < GaldaZoStrings.CalendarLabels.Length / 2; i++)
            {
                _uiStrings.AddInOrder(GaldaZoStrings.CalendarLabels[i, 0], GaldaZoStrings.CalendarLabels[i, 1], GaldaZoStrings.strUIStringDescription);
            }
            _uiStrings.CollectionChanged += UIStrings_CollectionChanged;
            TodayText = _uiStrings.GetValueAt(0);
            ClearText = _uiStrings.GetValueAt(1);
        }

        /// <summary>
        /// Builds the child controls and wires their handlers once; later calls return at once.
        /// Children are added by CreateMonths, sized by RefreshLayout and placed when
        /// ResumeLayout(true) triggers OnLayout.
        /// </summary>
        internal void Initialize()
        {
            if (_constructed)
                return;
            // Set before the calls below because CreateMonths, RefreshLayout and SetMonthsProperty
            // all return early while this flag is false.
            _constructed = true;
            SetStyle(ControlStyles.Selectable, true);
            SuspendLayout();
            InitializeComponent();
            // The year editor's valid range is taken from MinDate and MaxDate as they stand at
            // this moment.
            InitializeYearEdit();
            Padding = new Padding(1);
            AutoSize = false;
            _btnToday.AutoSize = true;
            _btnToday.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _btnToday.Click += TodayButton_Click;
            _btnClear.AutoSize = true;
            _btnClear.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _btnClear.Click += ClearButton_Click;
            _lblToday.AutoSize = false;
            _lblToday.Click += TodayButton_Click;
            _lblToday.TextAlign = ContentAlignment.MiddleCenter;
            _lblToday.Paint += TodayLabel_Paint;
            // CreateMonths builds the grid and RefreshLayout sizes the control from it. The months
            // get no Month value here; ShowMonth or ScrollToDate sets that later.
            CreateMonths();
            RefreshLayout();
            BuildHeaderMenus();
            _prevMonthButton.MouseDown += PrevButton_MouseDown;
            _prevMonthButton.MouseUp += PrevButton_MouseUp;
            _prevMonthButton.MouseLeave += PrevButton_MouseLeave;
            _nextMonthButton.MouseDown += NextButton_MouseDown;
            _nextMonthButton.MouseUp += NextButton_MouseUp;
            _nextMonthButton.MouseLeave += NextButton_MouseLeave;
            _prevMonthButton.Click += PrevButton_Click;
            _nextMonthButton.Click += NextButton_Click;
            _prevMonthButton.DoubleClick += PrevButton_DoubleClick;
            _nextMonthButton.DoubleClick += NextButton_DoubleClick;
            _prevMonthButton.Resize += ArrowButton_Resize;
            _nextMonthButton.Resize += ArrowButton_Resize;
            _prevMonthButton.EnabledChanged += ArrowButton_EnabledChanged;
            _nextMonthButton.EnabledChanged += ArrowButton_EnabledChanged;
            // Layout of the children happens here, once all children exist.
            ResumeLayout(true);
            // Runs last so the arrow bitmaps exist and the picture boxes take their sizes from
            // them.
            UpdateArrowImages();
        }
        #endregion //Constructors

        #region Dispose
        /// <summary>
        /// The explicit IDisposable path detaches the panel, empties Controls, then runs
        /// Dispose(bool), which detaches the string handler and releases the child controls and
        /// the renderer.
        /// </summary>
        void System.IDisposable.Dispose()
        {
            // Drops the panel reference so later visibility or label changes cannot reach the
            // panel.
            if (_calendarPanel != null)
            {
                _calendarPanel = null;
            }
            Controls.Clear();
            base.Dispose();
        }

        /// <summary>
        /// Drops the renderer and ambient watcher, empties the month grid, and detaches the
        /// handlers attached by InitializeFields and Initialize.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _renderer = null;
                if (_ambientWatcher != null)
                {
                    _ambientWatcher.Dispose();
                }
                _ambientWatcher = null;
                if (_months != null)
                {
                    // Clears each grid cell and then the array itself, so later code that reads
                    // _months finds null.
                    for (int row = 0; row < _calendarDimensions.Height; row++)
                    {
                        for (int col = 0; col < _calendarDimensions.Width; col++)
                        {
                            if (_months[row, col] != null)
                            {
                                _months[row, col] = null;
                            }
                        }
                    }
                }
                _months = null;
                _uiStrings.CollectionChanged -= UIStrings_CollectionChanged;
                // The child handlers are attached only by Initialize, so they are detached only
                // when Initialize has run.
                if (_constructed)
                {
                    _btnToday.Click -= TodayButton_Click;
                    _btnClear.Click -= ClearButton_Click;
                    _lblToday.Click -= TodayButton_Click;
                    _lblToday.Paint -= TodayLabel_Paint;
                    _prevMonthButton.MouseDown -= PrevButton_MouseDown;
                    _prevMonthButton.MouseUp -= PrevButton_MouseUp;
                    _prevMonthButton.MouseLeave -= PrevButton_MouseLeave;
                    _nextMonthButton.MouseDown -= NextButton_MouseDown;
                    _nextMonthButton.MouseUp -= NextButton_MouseUp;
                    _nextMonthButton.MouseLeave -= NextButton_MouseLeave;
                    _prevMonthButton.Click -= PrevButton_Click;
                    _nextMonthButton.Click -= NextButton_Click;
                    _prevMonthButton.DoubleClick -= PrevButton_DoubleClick;
                    _nextMonthButton.DoubleClick -= NextButton_DoubleClick;
                    _prevMonthButton.Resize -= ArrowButton_Resize;
                    _nextMonthButton.Resize -= ArrowButton_Resize;
                    _monthsHeader.Items.Clear();
                    _erasHeader.Items.Clear();
                }
            }
            if (disposing && _components != null)
            {
                _components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion //Dispose

        /// <summary>
        /// When ShowTodayCircle is on, draws a 23-pixel-wide box to the left of the centered text.
        /// For a label 200 wide and 20 high with text 100 × 15: x = (200 − 25 − 100) / 2 − 3 = 34,
        /// y = (20 − 15 − 2) / 2 = 1, and height = min(16, 19) = 16. The 25 matches the left
        /// padding that OnLayout gives the label.
        /// </summary>
        private void TodayLabel_Paint(object sender, PaintEventArgs e)
        {
            if (ShowTodayCircle)
            {
                SizeF textSize = e.Graphics.MeasureString(_lblToday.Text, _lblToday.Font);
                Point location = new Point((_lblToday.Width - 25 - (int)textSize.Width) / 2 - 3, (_lblToday.Height - (int)textSize.Height - 2) / 2);
                int height = Math.Min((int)textSize.Height + 1, _lblToday.Height - 1);
                e.Graphics.DrawRectangle(new Pen(TodayBorderColor), new Rectangle(location, new Size(23, height)));
            }
        }

        /// <summary>
        /// Rebuilds the arrow bitmaps when a picture box is resized. _updatingArrows stops the
        /// resize caused by UpdateArrowImages itself.
        /// </summary>
        private void ArrowButton_Resize(object sender, EventArgs e)
        {
            UpdateArrowImages();
        }

        /// <summary>
        /// Supplies the ambient "VisualStyle" value to the watcher. Custom maps to the renderer's
        /// theme style via VisualStyleBaseStyle; any other property name yields null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object IC1GetAmbientValue(string propertyName)
        {
            if (propertyName == "VisualStyle")
            {
                return _visualStyle != VisualStyle.Custom ? _visualStyle : VisualStyleBaseStyle;
            }
            return null;
        }

        #region Properties
        /// <summary>
        /// Stored only. It takes effect the next time SelectedDate or a layout-affecting property
        /// calls ShowMonth; setting it does not scroll.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("DateEditMonthCalendar.CurrentMonthDisplayOffset", "Gets or sets the current month display offset.")]
        [DefaultValue(0)]
        [MergableProperty(true)]
        public int CurrentMonthDisplayOffset
        {
            get { return _currentMonthDisplayOffset; }
            set { _currentMonthDisplayOffset = value; }
        }

        [C1Category("Appearance")]
        [C1Description("Common.VisualStyle", "Gets or sets the visual style of the control.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        public VisualStyle VisualStyle
        {
            get { return _visualStyle; }
            // Runs a style switch only when the value changes. Custom removes the renderer's
            // theme, with _settingColor set so base color events are skipped; any other style goes
            // through VisualStyleBaseStyle, which swaps the renderer.
            set
            {
                // Assignments made while a switch is still running are ignored.
                if (_settingVisualStyle)
                    return;
                _settingVisualStyle = true;
                try
                {
                    VisualStyle oldStyle = _visualStyle;
                    if (_visualStyle != value)
                    {
                        // Assigned before VisualStyleBaseStyle is set, so that setter's own event
                        // check sees equal styles and stays silent; VisualStyleChanged is then
                        // raised once, below.
                        _visualStyle = value;
                        SuspendLayout();
                        if (_visualStyle == VisualStyle.Custom)
                        {
                            _settingColor = true;
                            try
                            {
                                _renderer.RemoveTheme(this);
                            }
                            finally
                            {
                                _settingColor = false;
                            }
                        }
                        else
                        {
                            VisualStyleBaseStyle = value;
                        }
                        ResumeLayout(false);
                        if (oldStyle != _visualStyle)
                        {
                            OnVisualStyleChanged(EventArgs.Empty);
                        }
                    }
                }
                finally
                {
                    _settingVisualStyle = false;
                }
            }
        }

        /// <summary>
        /// Does nothing when the ambient watcher can apply a style. Otherwise it drops to Custom
        /// and lets the watcher refresh from the ambient source.
        /// </summary>
        protected virtual void ResetVisualStyle()
        {
            if (_ambientWatcher.CanApply)
                return;
            VisualStyle = VisualStyle.Custom;
            _ambientWatcher.Refresh();
        }

        /// <summary>
        /// Not serialized when the ambient source supplies the style or when the style is Custom.
        /// </summary>
        protected virtual bool ShouldSerializeVisualStyle()
        {
            if (_ambientWatcher.CanApply)
                return false;
            return VisualStyle != VisualStyle.Custom;
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(VisualStyle.System)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public VisualStyle VisualStyleBaseStyle
        {
            // The style comes from the renderer, not from _visualStyle. These two differ while
            // VisualStyle is Custom.
            get { return _renderer.ThemeVisualStyle; }
            set
            {
                // On a real change, removes the old renderer's theme from this control, gets a
                // renderer for this type and the new style from ControlAppearance, and applies its
                // theme. _settingColor hides the color events raised while the old theme is
                // removed.
                if (_renderer.ThemeVisualStyle != value)
                {
                    _settingColor = true;
                    _renderer.RemoveTheme(this);
                    _settingColor = false;
                    _renderer = (ISpinRenderer)ControlAppearance.GetRenderer(GetType(), value, null);
                    _renderer.ApplyTheme(this);
                }
                // Raises the event when the base style is set directly while _visualStyle holds a
                // different value, for example while VisualStyle stays Custom.
                if (_visualStyle != value)
                {
                    OnVisualStyleChanged(EventArgs.Empty);
                }
            }
        }

        [C1Description("DateEditMonthCalendar.TodayDate", "Gets or sets the value that is used by DateEditMonthCalendar as today's date.")]
        public DateTime TodayDate
        {
            // An unset today date follows DateTime.Today, so the value can change between reads
            // across midnight.
            get
            {
                if (_todayDate != NullDate)
                    return _todayDate;
                return DateTime.Today;
            }
            set
            {
                // Stores the value and copies it to every month; NullDate is copied as well.
                if (_todayDate != value)
                {
                    _todayDate = value;
                    SetMonthsProperty("TodayDate", value);
                }
            }
        }

        protected bool ShouldSerializeTodayDate()
        {
            return _todayDate != NullDate;
        }

        protected void ResetTodayDate()
        {
            _todayDate = NullDate;
        }

        [C1Description("DateEditMonthCalendar.MinDate", "Gets or sets the minimum allowable date. The default value is DateTime.MinValue (01/01/0001).")]
        public DateTime MinDate
        {
            // Falls back to the range start of the active calendar system, not to
            // DateTime.MinValue.
            get
            {
                if (_minDate.HasValue)
                    return _minDate.Value;
                return CalendarSystem.MinSupportedDateTime;
            }
            set
            {
                // Validates against the current MaxDate before storing. For example, with MaxDate
                // 2020-12-31, setting 2021-01-01 throws with the date formatted by FormatDate. A
                // value below the calendar's minimum is raised to that minimum, and the selection
                // is clamped again.
                if (_minDate != value)
                {
                    if (value > MaxDate)
                    {
                        throw new ArgumentOutOfRangeException("MinDate", string.Format(GaldaZoStrings.errWrongMinDate, FormatDate(value)));
                    }
                    _minDate = value;
                    if (_minDate < CalendarSystem.MinSupportedDateTime)
                    {
                        _minDate = CalendarSystem.MinSupportedDateTime;
                    }
                    // Re-clamps the selection to the new bound. Before Initialize, the
                    // SelectedDate setter returns without storing.
                    SelectedDate = ClampDate(SelectedDate);
                    SetMonthsProperty("MinDate", _minDate);
                }
            }
        }

        /// <summary>
        /// Uses the short date pattern ("d") of the thread culture, for exception messages.
        /// </summary>
        private static string FormatDate(DateTime date)
        {
            return date.ToString("d", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Only an explicitly set bound is serialized; the calendar default is not.
        /// </summary>
        protected bool ShouldSerializeMinDate()
        {
            return _minDate.HasValue;
        }

        /// <summary>
        /// Clears the explicit bound, so MinDate again follows CalendarSystem. The months are not
        /// updated by this call.
        /// </summary>
        protected void ResetMinDate()
        {
            _minDate = null;
        }

        [C1Description("DateEditMonthCalendar.MaxDate", "Gets or sets the maximum allowable date.")]
        public DateTime MaxDate
        {
            // Falls back to the range end of the active calendar system.
            get
            {
                if (_maxDate.HasValue)
                    return _maxDate.Value;
                return CalendarSystem.MaxSupportedDateTime;
            }
            set
            {
                // Mirrors MinDate: throws when the value is below MinDate, caps the value at the
                // calendar's maximum, re-clamps the selection, then copies the bound to the
                // months.
                if (_maxDate != value)
                {
                    if (value < MinDate)
                    {
                        throw new ArgumentOutOfRangeException("MaxDate", string.Format(GaldaZoStrings.errWrongMaxDate, FormatDate(value)));
                    }
                    _maxDate = value;
                    if (_maxDate > CalendarSystem.MaxSupportedDateTime)
                    {
                        _maxDate = CalendarSystem.MaxSupportedDateTime;
                    }
                    SelectedDate = ClampDate(SelectedDate);
                    SetMonthsProperty("MaxDate", _maxDate);
                }
            }
        }

        protected bool ShouldSerializeMaxDate()
        {
            return _maxDate.HasValue;
        }

        /// <summary>
        /// Clears the explicit upper bound; MaxDate then follows CalendarSystem again.
        /// </summary>
        protected void ResetMaxDate()
        {
            _maxDate = null;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DateIsNull
        {
            // Empty means the selection equals the NullDate sentinel.
            get { return _selectedDate == NullDate; }
            // The assigned value is not read: any assignment, true or false, sets the selection to
            // NullDate.
            set { SelectedDate = NullDate; }
        }

        [C1Description("DateEditMonthCalendar.BackColor", "Gets or sets the background color of the control.")]
        public new Color BackColor
        {
            // Every color and size property here resolves in the same three steps. When the style
            // is not Custom and the renderer's TryGetThemeValue accepts the stored value, the
            // stored value wins. Otherwise an explicitly set value is used. Otherwise a renderer
            // default is used, here SpinBackColor.
            get
            {
                if (_visualStyle != VisualStyle.Custom && _renderer.TryGetThemeValue(this, "BackColor", _backColor))
                    return _backColor;
                if (ShouldSerializeBackColor())
                    return _backColor;
                return _renderer.SpinBackColor;
            }
            // When the renderer treats this as a theme property and TryGetThemeValue rejects the
            // new value, the style is switched to Custom before the value is stored. The months
            // receive the value even when it is unchanged.
            set
            {
                if (_renderer.IsThemeProperty("BackColor") && !_renderer.TryGetThemeValue(this, "BackColor", value))
                {
                    ControlPropertyHelper.SetVisualStyle(this, VisualStyle.Custom);
                }
                if (value != _backColor)
                {
                    _backColor = value;
                    OnBackColorChanged(EventArgs.Empty);
                }
                SetMonthsProperty("BackColor", value);
            }
        }

        /// <summary>
        /// False when the renderer's TryGetThemeValue accepts the stored value; otherwise true for
        /// any non-empty color.
        /// </summary>
        protected internal bool ShouldSerializeBackColor()
        {
            if (_renderer.TryGetThemeValue(this, "BackColor", _backColor))
                return false;
            return !_backColor.IsEmpty;
        }

        /// <summary>
        /// Clearing raises BackColorChanged, which also rebuilds the arrow bitmaps through
        /// OnBackColorChanged.
        /// </summary>
        protected void ResetBackColor()
        {
            _backColor = Color.Empty;
            OnBackColorChanged(EventArgs.Empty);
        }

        [C1Description("DateEditMonthCalendar.ForeColor", "Gets or sets the foreground color of the control.")]
        public new Color ForeColor
        {
            // Same three-step resolution as BackColor, with SpinBorderColor as the renderer
            // default.
            get
            {
                if (_visualStyle != VisualStyle.Custom && _renderer.TryGetThemeValue(this, "ForeColor", _foreColor))
                    return _foreColor;
                if (ShouldSerializeForeColor())
                    return _foreColor;
                return _renderer.SpinBorderColor;
            }
            // Same Custom switch as BackColor. ForeColorChanged is raised only on a real change,
            // but the months are updated every time.
            set
            {
                if (_renderer.IsThemeProperty("ForeColor") && !_renderer.TryGetThemeValue(this, "ForeColor", value))
                {
                    ControlPropertyHelper.SetVisualStyle(this, VisualStyle.Custom);
                }
                if (value != _foreColor)
                {
                    _foreColor = value;
                    OnForeColorChanged(EventArgs.Empty);
                }
                SetMonthsProperty("ForeColor", value);
            }
        }

        /// <summary>
        /// Serialized only when set and not accepted by the renderer's TryGetThemeValue.
        /// </summary>
        protected bool ShouldSerializeForeColor()
        {
            if (_renderer.TryGetThemeValue(this, "ForeColor", _foreColor))
                return false;
            return !_foreColor.IsEmpty;
        }

        protected void ResetForeColor()
        {
            _foreColor = Color.Empty;
            OnForeColorChanged(EventArgs.Empty);
        }

        [C1Description("DateEditMonthCalendar.SelectionForeColor", "Gets or sets the selection foreground color.")]
        public Color SelectionForeColor
        {
            // Same three-step resolution, with UpArrowPressedColor as the renderer default.
            get
            {
                if (_visualStyle != VisualStyle.Custom && _renderer.TryGetThemeValue(this, "SelectionForeColor", _selForeColor))
                    return _selForeColor;
                if (ShouldSerializeSelectionForeColor())
                    return _selForeColor;
                return _renderer.UpArrowPressedColor;
            }
            // Unlike BackColor and ForeColor, this setter raises no change event. It always stores
            // the value and copies it to the months.
            set
            {
                if (_renderer.IsThemeProperty("SelectionForeColor") && !_renderer.TryGetThemeValue(this, "SelectionForeColor", value))
                {
                    ControlPropertyHelper.SetVisualStyle(this, VisualStyle.Custom);
                }
                _selForeColor = value;
                SetMonthsProperty("SelectionForeColor", value);
            }
        }

        protected bool ShouldSerializeSelectionForeColor()
        {
            if (_renderer.TryGetThemeValue(this, "SelectionForeColor", _selForeColor))
                return false;
            return !_selForeColor.IsEmpty;
        }

        protected void ResetSelectionForeColor()
        {
            _selForeColor = Color.Empty;
        }

        [C1Description("DateEditMonthCalendar.SelectionBackColor", "Gets or sets the selection background color.")]
        public Color SelectionBackColor
        {
            // Same three-step resolution, with DownArrowHoverColor as the renderer default.
            get
            {
                if (_visualStyle != VisualStyle.Custom && _renderer.TryGetThemeValue(this, "SelectionBackColor", _selBackColor))
                    return _selBackColor;
                if (ShouldSerializeSelectionBackColor())
                    return _selBackColor;
                return _renderer.DownArrowHoverColor;
            }
            // Can switch the style to Custom, then always stores the value and copies it to the
            // months.
            set
            {
                if (_renderer.IsThemeProperty("SelectionBackColor") && !_renderer.TryGetThemeValue(this, "SelectionBackColor", value))
                {
                    ControlPropertyHelper.SetVisualStyle(this, VisualStyle.Custom);
                }
                _selBackColor = value;
                SetMonthsProperty("SelectionBackColor", value);
            }
        }

        protected bool ShouldSerializeSelectionBackColor()
        {
            if (_renderer.TryGetThemeValue(this, "SelectionBackColor", _selBackColor))
                return false;
            return !_selBackColor.IsEmpty;
        }

        protected void ResetSelectionBackColor()
        {
            _selBackColor = Color.Empty;
        }

        [C1Description("DateEditMonthCalendar.LineColor", "Gets or sets the line color.")]
        public Color LineColor
        {
            // Same three-step resolution, with DownArrowColor as the renderer default.
            get
            {
                if (_visualStyle != VisualStyle.Custom && _renderer.TryGetThemeValue(this, "LineColor", _lineColor))
                    return _lineColor;
                if (ShouldSerializeLineColor())
                    return _lineColor;
                return _renderer.DownArrowColor;
            }
            set
            {
                if (_renderer.IsThemeProperty("LineColor") && !_renderer.TryGetThemeValue(this, "LineColor", value))
                {
                    ControlPropertyHelper.SetVisualStyle(this, VisualStyle.Custom);
                }
                _lineColor = value;
                SetMonthsProperty("LineColor", value);
            }
        }

        protected bool ShouldSerializeLineColor()
        {
            if (_renderer.TryGetThemeValue(this, "LineColor", _lineColor))
                return false;
            return !_lineColor.IsEmpty;
        }

        protected void ResetLineColor()
        {
            _lineColor = Color.Empty;
        }

        [C1Description("DateEditMonthCalendar.ArrowColor", "Gets or sets the color of the arrows.")]
        public Color ArrowColor
        {
            // Same three-step resolution, with ArrowDisabledColor as the renderer default.
            get
            {
                if (_visualStyle != VisualStyle.Custom && _renderer.TryGetThemeValue(this, "ArrowColor", _arrowColor))
                    return _arrowColor;
                if (ShouldSerializeArrowColor())
                    return _arrowColor;
                return _renderer.ArrowDisabledColor;
            }
            // Not copied to the months; only the arrow bitmaps use this color. In bitmap mode,
            // RecolorPalette paints the arrow pixels with it.
            set
            {
                if (_renderer.IsThemeProperty("ArrowColor") && !_renderer.TryGetThemeValue(this, "ArrowColor", value))
                {
                    ControlPropertyHelper.SetVisualStyle(this, VisualStyle.Custom);
                }
                _arrowColor = value;
                // Rebuilds all six arrow bitmaps so the new color shows at once.
                UpdateArrowImages();
            }
        }

        protected bool ShouldSerializeArrowColor()
        {
            if (_renderer.TryGetThemeValue(this, "ArrowColor", _arrowColor))
                return false;
            return !_arrowColor.IsEmpty;
        }

        protected void ResetArrowColor()
        {
            _arrowColor = Color.Empty;
        }

        [C1Description("DateEditMonthCalendar.TodayBorderColor", "Gets or sets the color of the border around the current date.")]
        public Color TodayBorderColor
        {
            // Same three-step resolution, with DownArrowPressedColor as the renderer default.
            // TodayLabel_Paint also reads this color for the box beside the today text.
            get
            {
                if (_visualStyle != VisualStyle.Custom && _renderer.TryGetThemeValue(this, "TodayBorderColor", _todayBorderColor))
                    return _todayBorderColor;
                if (ShouldSerializeTodayBorderColor())
                    return _todayBorderColor;
                return _renderer.DownArrowPressedColor;
            }
            set
            {
                if (_renderer.IsThemeProperty("TodayBorderColor") && !_renderer.TryGetThemeValue(this, "TodayBorderColor", value))
                {
                    ControlPropertyHelper.SetVisualStyle(this, VisualStyle.Custom);
                }
                _todayBorderColor = value;
                SetMonthsProperty("TodayBorderColor", value);
            }
        }

        protected bool ShouldSerializeTodayBorderColor()
        {
            if (_renderer.TryGetThemeValue(this, "TodayBorderColor", _todayBorderColor))
                return false;
            return !_todayBorderColor.IsEmpty;
        }

        protected void ResetTodayBorderColor()
        {
            _todayBorderColor = Color.Empty;
        }

        [C1Description("DateEditMonthCalendar.TrailingForeColor", "Gets or sets a value indicating the color of days in months that are not fully displayed in the control.")]
        public Color TrailingForeColor
        {
            // Same three-step resolution, with UpArrowHoverColor as the renderer default.
            get
            {
                if (_visualStyle != VisualStyle.Custom && _renderer.TryGetThemeValue(this, "TrailingForeColor", _trailingForeColor))
                    return _trailingForeColor;
                if (ShouldSerializeTrailingForeColor())
                    return _trailingForeColor;
                return _renderer.UpArrowHoverColor;
            }
            set
            {
                if (_renderer.IsThemeProperty("TrailingForeColor") && !_renderer.TryGetThemeValue(this, "TrailingForeColor", value))
                {
                    ControlPropertyHelper.SetVisualStyle(this, VisualStyle.Custom);
                }
                _trailingForeColor = value;
                SetMonthsProperty("TrailingForeColor", value);
            }
        }

        protected bool ShouldSerializeTrailingForeColor()
        {
            if (_renderer.TryGetThemeValue(this, "TrailingForeColor", _trailingForeColor))
                return false;
            return !_trailingForeColor.IsEmpty;
        }

        protected void ResetTrailingForeColor()
        {
            _trailingForeColor = Color.Empty;
        }

        [C1Description("DateEditMonthCalendar.DayNamesColor", " Gets or sets the day names' text color.")]
        public Color DayNamesColor
        {
            // Same three-step resolution, with UpArrowColor as the renderer default.
            get
            {
                if (_visualStyle != VisualStyle.Custom && _renderer.TryGetThemeValue(this, "DayNamesColor", _dayNamesColor))
                    return _dayNamesColor;
                if (ShouldSerializeDayNamesColor())
                    return _dayNamesColor;
                return _renderer.UpArrowColor;
            }
            set
            {
                if (_renderer.IsThemeProperty("DayNamesColor") && !_renderer.TryGetThemeValue(this, "DayNamesColor", value))
                {
                    ControlPropertyHelper.SetVisualStyle(this, VisualStyle.Custom);
                }
                _dayNamesColor = value;
                SetMonthsProperty("DayNamesColor", value);
            }
        }

        protected bool ShouldSerializeDayNamesColor()
        {
            if (_renderer.TryGetThemeValue(this, "DayNamesColor", _dayNamesColor))
                return false;
            return !_dayNamesColor.IsEmpty;
        }

        protected void ResetDayNamesColor()
        {
            _dayNamesColor = Color.Empty;
        }

        [C1Description("DateEditMonthCalendar.TitleBackColor", "Gets or sets a value indicating the background color of the title area of the calendar.")]
        public Color TitleBackColor
        {
            // Same three-step resolution, with SpinHoverColor as the renderer default.
            get
            {
                if (_visualStyle != VisualStyle.Custom && _renderer.TryGetThemeValue(this, "TitleBackColor", _titleBackColor))
                    return _titleBackColor;
                if (ShouldSerializeTitleBackColor())
                    return _titleBackColor;
                return _renderer.SpinHoverColor;
            }
            set
            {
                if (_renderer.IsThemeProperty("TitleBackColor") && !_renderer.TryGetThemeValue(this, "TitleBackColor", value))
                {
                    ControlPropertyHelper.SetVisualStyle(this, VisualStyle.Custom);
                }
                _titleBackColor = value;
                SetMonthsProperty("TitleBackColor", value);
            }
        }

        protected bool ShouldSerializeTitleBackColor()
        {
            if (_renderer.TryGetThemeValue(this, "TitleBackColor", _titleBackColor))
                return false;
            return !_titleBackColor.IsEmpty;
        }

        protected void ResetTitleBackColor()
        {
            _titleBackColor = Color.Empty;
        }

        [C1Description("DateEditMonthCalendar.TitleForeColor", "Gets or sets a value indicating the foreground color of the title area of the calendar.")]
        public Color TitleForeColor
        {
            // Same three-step resolution, with SpinPressedColor as the renderer default.
            get
            {
                if (_visualStyle != VisualStyle.Custom && _renderer.TryGetThemeValue(this, "TitleForeColor", _titleForeColor))
                    return _titleForeColor;
                if (ShouldSerializeTitleForeColor())
                    return _titleForeColor;
                return _renderer.SpinPressedColor;
            }
            set
            {
                if (_renderer.IsThemeProperty("TitleForeColor") && !_renderer.TryGetThemeValue(this, "TitleForeColor", value))
                {
                    ControlPropertyHelper.SetVisualStyle(this, VisualStyle.Custom);
                }
                _titleForeColor = value;
                SetMonthsProperty("TitleForeColor", value);
            }
        }

        protected bool ShouldSerializeTitleForeColor()
        {
            if (_renderer.TryGetThemeValue(this, "TitleForeColor", _titleForeColor))
                return false;
            return !_titleForeColor.IsEmpty;
        }

        protected void ResetTitleForeColor()
        {
            _titleForeColor = Color.Empty;
        }

        [C1Description("DateEditMonthCalendar.FirstMonth", "The first day of the first fully shown month.")]
        [Browsable(false)]
        public DateTime FirstMonth
        {
            // First day of the first shown month, as recomputed by ScrollToDate. It stays NullDate
            // until the first scroll.
            get { return _firstMonth; }
        }

        [C1Description("DateEditMonthCalendar.LastMonth", "The last day of the last fully shown month.")]
        [Browsable(false)]
        public DateTime LastMonth
        {
            // Last day of the last shown month. ScrollToDate falls back to the calendar's maximum
            // when the month after it cannot be reached.
            get { return _lastMonth; }
        }

        [C1Description("DateEditMonthCalendar.SelectedDate", "Specifies the selected date.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            // Clamps first, so the stored value always lies in MinDate..MaxDate with the time cut
            // off, or is NullDate. Before Initialize the value is dropped.
            set
            {
                DateTime date = ClampDate(value);
                if (!_constructed)
                    return;
                // Also runs when the date is unchanged but not shown in any month, so the calendar
                // scrolls to it. DateValueChanged flags the value as null for NullDate or for a
                // year below 2 in the calendar system.
                if (_selectedDate != date || !ContainsDate(date))
                {
                    _selectedDate = date;
                    OnDateValueChanged(new NullableDateTimeEventArgs(date, date == NullDate || CalendarHelper.GetYear(date, CalendarSystem) < 2));
                    ShowMonth(_selectedDate, true, CurrentMonthDisplayOffset);
                }
                // Pushes the selection to the months after a change, an off-screen date or a
                // clamp. Each month gets the date only if it contains it, and NullDate otherwise,
                // so just one month shows the selection.
                if (_selectedDate != date || !ContainsDate(date) || value != date)
                {
                    for (int row = 0; row < _calendarDimensions.Height; row++)
                    {
                        for (int col = 0; col < _calendarDimensions.Width; col++)
                        {
                            if (_months[row, col].ContainsDate(_selectedDate))
                                _months[row, col].SelectedDate = _selectedDate;
                            else
                                _months[row, col].SelectedDate = NullDate;
                        }
                    }
                    RefreshLayout();
                }
            }
        }

        protected bool ShouldSerializeSelectedDate()
        {
            // NullDate means no selection, so nothing is written.
            return SelectedDate != NullDate;
        }

        protected void ResetSelectedDate()
        {
            SelectedDate = NullDate;
        }

        [Localizable(true)]
        [C1Description("DateEditMonthCalendar.CalendarDimensions", "Gets or sets the number of columns and rows of months displayed.")]
        public Size CalendarDimensions
        {
            get { return _calendarDimensions; }
            set
            {
                if (_calendarDimensions != value)
                {
                    // Any value goes through SetCalendarDimensions, which can throw or shrink it.
                    SetCalendarDimensions(value.Width, value.Height);
                }
            }
        }

        protected bool ShouldSerializeCalendarDimensions()
        {
            // The default grid is a single month (1 × 1).
            return _calendarDimensions.Width != 1 || _calendarDimensions.Height != 1;
        }

        protected void ResetCalendarDimensions()
        {
            // Resets only the field; the month grid is not rebuilt by this call.
            _calendarDimensions = new Size(1, 1);
        }

        [C1Description("DateEditMonthCalendar.FirstDayOfWeek", "Gets or sets the first day of the week as displayed in the month calendar.")]
        [Localizable(true)]
        [DefaultValue(Day.Default)]
        public Day FirstDayOfWeek
        {
            get { return _firstDayOfWeek; }
            set
            {
                // Copied to the months only on a real change.
                if (_firstDayOfWeek != value)
                {
                    _firstDayOfWeek = value;
                    SetMonthsProperty("FirstDayOfWeek", _firstDayOfWeek);
                }
            }
        }

        [C1Description("DateEditMonthCalendar.CaptionFormat", "Gets or sets the format to use for the calendar caption.")]
        [DefaultValue("")]
        public string CaptionFormat
        {
            get { return _captionFormat; }
            set
            {
                // The months expose this value under the name "TitleFormat", so that name is
                // passed here.
                if (_captionFormat != value)
                {
                    _captionFormat = value;
                    SetMonthsProperty("TitleFormat", _captionFormat);
                }
            }
        }

        [C1Description("DateEditMonthCalendar.DayNameLength", "Gets or sets the maximum length of day names.")]
        public int DayNameLength
        {
            get
            {
                // Same three-step resolution, with the renderer's SpinWidth as the fallback.
                if (_visualStyle != VisualStyle.Custom && _renderer.TryGetThemeValue(this, "DayNameLength", _dayNameLength))
                    return _dayNameLength;
                if (ShouldSerializeDayNameLength())
                    return _dayNameLength;
                return _renderer.SpinWidth;
            }
            set
            {
                if (_renderer.IsThemeProperty("DayNameLength") && !_renderer.TryGetThemeValue(this, "DayNameLength", value))
                {
                    ControlPropertyHelper.SetVisualStyle(this, VisualStyle.Custom);
                }
                _dayNameLength = value;
                SetMonthsProperty("DayNameLength", value);
            }
        }

        /// <summary>
        /// Returns true whenever the renderer's TryGetThemeValue rejects the stored value, so even
        /// the initial value 1 is serialized.
        /// </summary>
        protected bool ShouldSerializeDayNameLength()
        {
            if (_renderer.TryGetThemeValue(this, "DayNameLength", _dayNameLength))
                return false;
            return true;
        }

        /// <summary>
        /// Tries lengths 1 through 9 and keeps the first one the renderer's TryGetThemeValue
        /// accepts. If none is accepted, it uses 2. For example, if only 3 is accepted the result
        /// is 3.
        /// </summary>
        protected void ResetDayNameLength()
        {
            for (int length = 1; length < 10; length++)
            {
                if (_renderer.TryGetThemeValue(this, "DayNameLength", length))
                {
                    _dayNameLength = length;
                    return;
                }
            }
            _dayNameLength = 2;
        }

        [C1Description("DateEditMonthCalendar.TitleHeight", "Gets or sets the title height.")]
        public int TitleHeight
        {
            // Same three-step resolution, with SpinHeight as the fallback. GetTitleHeight
            // interprets the result.
            get
            {
                if (_visualStyle != VisualStyle.Custom && _renderer.TryGetThemeValue(this, "TitleHeight", _titleHeight))
                    return _titleHeight;
                if (ShouldSerializeTitleHeight())
                    return _titleHeight;
                return _renderer.SpinHeight;
            }
            set
            {
                if (_renderer.IsThemeProperty("TitleHeight") && !_renderer.TryGetThemeValue(this, "TitleHeight", value))
                {
                    ControlPropertyHelper.SetVisualStyle(this, VisualStyle.Custom);
                }
                _titleHeight = value;
                SetMonthsProperty("TitleHeight", value);
            }
        }

        protected bool ShouldSerializeTitleHeight()
        {
            if (_renderer.TryGetThemeValue(this, "TitleHeight", _titleHeight))
                return false;
            return _titleHeight != 0;
        }

        protected void ResetTitleHeight()
        {
            _titleHeight = 0;
        }

        [C1Description("DateEditMonthCalendar.TitleFont", "Gets or sets the title font.")]
        public Font TitleFont
        {
            get
            {
                if (_visualStyle != VisualStyle.Custom && _renderer.TryGetThemeValue(this, "TitleFont", _titleFont))
                    return _titleFont;
                if (ShouldSerializeTitleFont())
                    return _titleFont;
                return _renderer.SpinFont;
            }
            // Also sets the year editor's font so the overlay matches the title text.
            set
            {
                if (_renderer.IsThemeProperty("TitleFont") && !_renderer.TryGetThemeValue(this, "TitleFont", value))
                {
                    ControlPropertyHelper.SetVisualStyle(this, VisualStyle.Custom);
                }
                _titleFont = value;
                SetMonthsProperty("TitleFont", value);
                _yearEdit.Font = value;
            }
        }

        protected bool ShouldSerializeTitleFont()
        {
            if (_renderer.TryGetThemeValue(this, "TitleFont", _titleFont))
                return false;
            return _titleFont != null;
        }

        protected void ResetTitleFont()
        {
            _titleFont = null;
        }

        [C1Description("DateEditMonthCalendar.DayNamesFont", "Gets or sets the day names font.")]
        public Font DayNamesFont
        {
            // Same three-step resolution, with SpinDisabledFont as the fallback. CreateMonths also
            // derives the bold today-label font from this value.
            get
            {
                if (_visualStyle != VisualStyle.Custom && _renderer.TryGetThemeValue(this, "DayNamesFont", _dayNamesFont))
                    return _dayNamesFont;
                if (ShouldSerializeDayNamesFont())
                    return _dayNamesFont;
                return _renderer.SpinDisabledFont;
            }
            set
            {
                if (_renderer.IsThemeProperty("DayNamesFont") && !_renderer.TryGetThemeValue(this, "DayNamesFont", value))
                {
                    ControlPropertyHelper.SetVisualStyle(this, VisualStyle.Custom);
                }
                _dayNamesFont = value;
                SetMonthsProperty("DayNamesFont", value);
            }
        }

        protected bool ShouldSerializeDayNamesFont()
        {
            if (_renderer.TryGetThemeValue(this, "DayNamesFont", _dayNamesFont))
                return false;
            return _dayNamesFont != null;
        }

        protected void ResetDayNamesFont()
        {
            _dayNamesFont = null;
        }

        [C1Description("DateEditMonthCalendar.BoldedDates", "Gets or sets the array of System.DateTime objects that determines which nonrecurring dates are displayed in bold.")]
        [Localizable(true)]
        public DateTime[] BoldedDates
        {
            // Returns a fresh copy each call, so changing the returned array does not change the
            // stored dates.
            get
            {
                DateTime[] dates = new DateTime[_boldedDates.Count];
                for (int i = 0; i < _boldedDates.Count; i++)
                {
                    dates[i] = (DateTime)_boldedDates[i];
                }
                return dates;
            }
            // Replaces the whole list. Null or an empty array clears it. Duplicates in the input
            // are kept, unlike AddBoldedDate. The months always receive a copy.
            set
            {
                _boldedDates.Clear();
                if (value != null && value.Length != 0)
                {
                    for (int i = 0; i < value.Length; i++)
                    {
                        _boldedDates.Add(value[i]);
                    }
                }
                SetMonthsProperty("BoldedDates", BoldedDates);
            }
        }

        /// <summary>
        /// Copies the current list to the months again; every other change to bolded dates already
        /// does this.
        /// </summary>
        [Obsolete("No need to use UpdateBoldedDates.", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UpdateBoldedDates()
        {
            SetMonthsProperty("BoldedDates", BoldedDates);
        }

        protected bool ShouldSerializeBoldedDates()
        {
            return _boldedDates.Count > 0;
        }

        protected void ResetBoldedDates()
        {
            _boldedDates.Clear();
            SetMonthsProperty("BoldedDates", BoldedDates);
        }

        [C1Description("DateEditMonthCalendar.AnnuallyBoldedDates", "Gets or sets the array of System.DateTime objects that determines which annual days are displayed in bold.")]
        [Localizable(true)]
        public DateTime[] AnnuallyBoldedDates
        {
            // Same copy-out pattern as BoldedDates.
            get
            {
                DateTime[] dates = new DateTime[_annuallyBoldedDates.Count];
                for (int i = 0; i < _annuallyBoldedDates.Count; i++)
                {
                    dates[i] = (DateTime)_annuallyBoldedDates[i];
                }
                return dates;
            }
            // Same replace-and-copy behavior as BoldedDates, for dates that recur every year.
            set
            {
                _annuallyBoldedDates.Clear();
                if (value != null && value.Length != 0)
                {
                    for (int i = 0; i < value.Length; i++)
                    {
                        _annuallyBoldedDates.Add(value[i]);
                    }
                }
                SetMonthsProperty("AnnuallyBoldedDates", AnnuallyBoldedDates);
            }
        }

        protected bool ShouldSerializeAnnuallyBoldedDates()
        {
            return _annuallyBoldedDates.Count > 0;
        }

        protected void ResetAnnuallyBoldedDates()
        {
            _annuallyBoldedDates.Clear();
            SetMonthsProperty("AnnuallyBoldedDates", AnnuallyBoldedDates);
        }

        [C1Description("DateEditMonthCalendar.MonthlyBoldedDates", "Gets or sets the array of System.DateTime objects that determine which monthly days to bold.")]
        [Localizable(true)]
        public DateTime[] MonthlyBoldedDates
        {
            get
            {
                DateTime[] dates = new DateTime[_monthlyBoldedDates.Count];
                for (int i = 0; i < _monthlyBoldedDates.Count; i++)
                {
                    dates[i] = (DateTime)_monthlyBoldedDates[i];
                }
                return dates;
            }
            // Same replace-and-copy behavior as BoldedDates, for dates that recur every month.
            set
            {
                _monthlyBoldedDates.Clear();
                if (value != null && value.Length != 0)
                {
                    for (int i = 0; i < value.Length; i++)
                    {
                        _monthlyBoldedDates.Add(value[i]);
                    }
                }
                SetMonthsProperty("MonthlyBoldedDates", MonthlyBoldedDates);
            }
        }

        protected bool ShouldSerializeMonthlyBoldedDates()
        {
            return _monthlyBoldedDates.Count > 0;
        }

        protected void ResetMonthlyBoldedDates()
        {
            _monthlyBoldedDates.Clear();
            SetMonthsProperty("MonthlyBoldedDates", MonthlyBoldedDates);
        }

        [C1Description("DateEditMonthCalendar.DisabledDates", "Gets or sets the array of System.DateTime objects that determines which dates are disabled.")]
        [Localizable(true)]
        public DateTime[] DisabledDates
        {
            get
            {
                DateTime[] dates = new DateTime[_disabledDates.Count];
                for (int i = 0; i < _disabledDates.Count; i++)
                {
                    dates[i] = (DateTime)_disabledDates[i];
                }
                return dates;
            }
            // Same replace-and-copy behavior, for dates the months show as disabled.
            set
            {
                _disabledDates.Clear();
                if (value != null && value.Length != 0)
                {
                    for (int i = 0; i < value.Length; i++)
                    {
                        _disabledDates.Add(value[i]);
                    }
                }
                SetMonthsProperty("DisabledDates", DisabledDates);
            }
        }

        protected bool ShouldSerializeDisabledDates()
        {
            return _disabledDates.Count > 0;
        }

        protected void ResetDisabledDates()
        {
            _disabledDates.Clear();
            SetMonthsProperty("DisabledDates", DisabledDates);
        }

        [C1Description("DateEditMonthCalendar.ShowToday", "Gets or sets a value indicating whether the date represented by the TodayDate property is displayed at the bottom of the control.")]
        [DefaultValue(false)]
        public bool ShowToday
        {
            get { return _showToday; }
            // On a change, rebuilds the child set because CreateMonths decides whether the today
            // label is in Controls. New months have no Month value, so ShowMonth scrolls them back
            // to the selection.
            set
            {
                if (_showToday != value)
                {
                    _showToday = value;
                    CreateMonths();
                    RefreshLayout();
                    ShowMonth(_selectedDate, true, CurrentMonthDisplayOffset);
                }
            }
        }

        [C1Description("DateEditMonthCalendar.ShowTodayCircle", "Gets or sets a value indicating whether today's date is circled.")]
        [DefaultValue(true)]
        public bool ShowTodayCircle
        {
            get { return _showTodayCircle; }
            // No change check, so every assignment is copied to the months. TodayLabel_Paint and
            // OnLayout read this flag as well.
            set
            {
                _showTodayCircle = value;
                SetMonthsProperty("ShowTodayCircle", value);
            }
        }

        [C1Description("DateEditMonthCalendar.ShowTodayButton", "Determines if the Today button of the dropdown calendar is visible.")]
        [DefaultValue(true)]
        public bool ShowTodayButton
        {
            get { return _showTodayButton; }
            // Same rebuild, layout and rescroll as ShowToday. It then raises
            // TodayButtonVisibilityChanged, which also refreshes the panel's buttons.
            set
            {
                if (_showTodayButton != value)
                {
                    _showTodayButton = value;
                    CreateMonths();
                    RefreshLayout();
                    ShowMonth(_selectedDate, true, CurrentMonthDisplayOffset);
                    OnTodayButtonVisibilityChanged(EventArgs.Empty);
                }
            }
        }

        [C1Description("DateEditMonthCalendar.ShowClearButton", "Determines if the Clear button of the dropdown calendar is visible.")]
        [DefaultValue(true)]
        public bool ShowClearButton
        {
            get { return _showClearButton; }
            // Same as ShowTodayButton, but for the Clear button and its visibility event.
            set
            {
                if (_showClearButton != value)
                {
                    _showClearButton = value;
                    CreateMonths();
                    RefreshLayout();
                    ShowMonth(_selectedDate, true, CurrentMonthDisplayOffset);
                    OnClearButtonVisibilityChanged(EventArgs.Empty);
                }
            }
        }

        [C1Description("DateEditMonthCalendar.TodayText", "Gets or sets the text of the Today button.")]
        [DefaultValue("&Today")]
        public string TodayText
        {
            get { return _btnToday.Text; }
            // The button sizes itself to its text, so the layout is refreshed to re-center the
            // buttons and possibly widen the control.
            set
            {
                _btnToday.Text = value;
                RefreshLayout();
            }
        }

        [C1Description("DateEditMonthCalendar.ClearText", "Gets or sets the text of the Clear button.")]
        [DefaultValue("&Clear")]
        public string ClearText
        {
            get { return _btnClear.Text; }
            // The _constructed check repeats the early return already inside RefreshLayout.
            set
            {
                _btnClear.Text = value;
                if (_constructed)
                {
                    RefreshLayout();
                }
            }
        }

        [C1Description("DateEditMonthCalendar.CalendarWeekRule", "Gets or sets a value that specifies which rule is used to determine the first calendar week of the year.")]
        [DefaultValue(CalendarWeekRule.FirstDay)]
        public CalendarWeekRule CalendarWeekRule
        {
            get { return _calendarWeekRule; }
            // No change check. The layout is refreshed before the rule reaches the months.
            set
            {
                _calendarWeekRule = value;
                RefreshLayout();
                SetMonthsProperty("CalendarWeekRule", _calendarWeekRule);
            }
        }

        /// <summary>
        /// No change check. The layout is refreshed first, then the flag is copied to the months.
        /// </summary>
        [C1Description("DateEditMonthCalendar.ShowWeekNumbers", "Gets or sets a value indicating whether the month calendar control displays week numbers (1-52) to the left of each row of days.")]
        [DefaultValue(false)]
        [Localizable(true)]
        public bool ShowWeekNumbers
        {
            get { return _showWeekNumbers; }
            set
            {
                _showWeekNumbers = value;
                RefreshLayout();
                SetMonthsProperty("ShowWeekNumbers", _showWeekNumbers);
            }
        }

        [C1Description("DateEditMonthCalendar.RightToLeft", "Gets or sets a value indicating whether control's elements are aligned to support locales using right-to-left fonts.")]
        [DefaultValue(System.Windows.Forms.RightToLeft.No)]
        public new System.Windows.Forms.RightToLeft RightToLeft
        {
            get { return _rightToLeft; }
            // Hides the base property; the value is stored locally. Months take it only when
            // RightToLeftLayout is true (see ApplyMonthProperties), and mirroring needs both
            // settings (see IsMirrored). The header menus take it directly.
            set
            {
                if (_rightToLeft != value)
                {
                    _rightToLeft = value;
                    _monthsHeader.RightToLeft = value;
                    _erasHeader.RightToLeft = value;
                    CreateMonths();
                    RefreshLayout();
                    ShowMonth(_selectedDate, true, CurrentMonthDisplayOffset);
                }
            }
        }

        [C1Description("DateEditMonthCalendar.RightToLeftLayout", "Gets or sets a value indicating whether the control is laid out from right to left.")]
        [DefaultValue(false)]
        [Localizable(true)]
        public virtual bool RightToLeftLayout
        {
            get { return _rightToLeftLayout.GetValueOrDefault(); }
            // On a change, rebuilds the grid because the leading and trailing day cells depend on
            // mirroring. It then scrolls to the selection without the display offset that
            // ShowMonth would add.
            set
            {
                if (_rightToLeftLayout != value)
                {
                    _rightToLeftLayout = value;
                    CreateMonths();
                    RefreshLayout();
                    ScrollToDate(_selectedDate, true);
                    OnRightToLeftLayoutChanged(EventArgs.Empty);
                }
            }
        }
        #endregion //Properties

        #region Events
        [C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
        [C1Category("Property Changed")]
        public event EventHandler VisualStyleChanged
        {
            add { Events.AddHandler(EventVisualStyleChanged, value); }
            remove { Events.RemoveHandler(EventVisualStyleChanged, value); }
        }

        /// <summary>
        /// Each On* method here reads its delegate from the Events list at call time, so handlers
        /// added later are seen.
        /// </summary>
        protected virtual void OnVisualStyleChanged(EventArgs e)
        {
            EventHandler handler = Events[EventVisualStyleChanged] as EventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        [C1Description("DateEditMonthCalendar.TodayButtonClick", "Occurs when Today button is clicked.")]
        public event EventHandler TodayButtonClick
        {
            add { Events.AddHandler(EventTodayButtonClick, value); }
            remove { Events.RemoveHandler(EventTodayButtonClick, value); }
        }

        protected virtual void OnTodayButtonClick(EventArgs e)
        {
            EventHandler handler = Events[EventTodayButtonClick] as EventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Entry point for other classes to raise TodayButtonClick without a real click.
        /// </summary>
        internal void RaiseTodayButtonClick()
        {
            OnTodayButtonClick(EventArgs.Empty);
        }

        [C1Description("DateEditMonthCalendar.ClearButtonClick", "Occurs when Clear button is clicked.")]
        public event EventHandler ClearButtonClick
        {
            add { Events.AddHandler(EventClearButtonClick, value); }
            remove { Events.RemoveHandler(EventClearButtonClick, value); }
        }

        protected virtual void OnClearButtonClick(EventArgs e)
        {
            EventHandler handler = Events[EventClearButtonClick] as EventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Entry point for other classes to raise ClearButtonClick without a real click.
        /// </summary>
        internal void RaiseClearButtonClick()
        {
            OnClearButtonClick(EventArgs.Empty);
        }

        [C1Description("DateEditMonthCalendar.TodayButtonVisibilityChanged", "Occurs when Today button visibility is changed.")]
        public event EventHandler TodayButtonVisibilityChanged
        {
            add { Events.AddHandler(EventTodayButtonVisibilityChanged, value); }
            remove { Events.RemoveHandler(EventTodayButtonVisibilityChanged, value); }
        }

        /// <summary>
        /// The panel refreshes its own button visibility before any handler runs.
        /// </summary>
        protected virtual void OnTodayButtonVisibilityChanged(EventArgs e)
        {
            if (_calendarPanel != null)
            {
                _calendarPanel.UpdateButtonVisibility();
            }
            EventHandler handler = Events[EventTodayButtonVisibilityChanged] as EventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        [C1Description("DateEditMonthCalendar.ClearButtonVisibilityChanged", "Occurs when Clear button visibility is changed.")]
        public event EventHandler ClearButtonVisibilityChanged
        {
            add { Events.AddHandler(EventClearButtonVisibilityChanged, value); }
            remove { Events.RemoveHandler(EventClearButtonVisibilityChanged, value); }
        }

        /// <summary>
        /// Same order as the Today variant: the panel refreshes first, then handlers run.
        /// </summary>
        protected virtual void OnClearButtonVisibilityChanged(EventArgs e)
        {
            if (_calendarPanel != null)
            {
                _calendarPanel.UpdateButtonVisibility();
            }
            EventHandler handler = Events[EventClearButtonVisibilityChanged] as EventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        [C1Description("DateEditMonthCalendar.DateValueChanged", "Occurs when the value of the Date property is changed.")]
        public event NullableDateTimeEventHandler DateValueChanged
        {
            add { Events.AddHandler(EventDateValueChanged, value); }
            remove { Events.RemoveHandler(EventDateValueChanged, value); }
        }

        protected virtual void OnDateValueChanged(NullableDateTimeEventArgs e)
        {
            NullableDateTimeEventHandler handler = Events[EventDateValueChanged] as NullableDateTimeEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        [C1Description("DateEditMonthCalendar.DateValueSelected", "Occurs when the user selects a value for the Date property.")]
        public event NullableDateTimeEventHandler DateValueSelected
        {
            add { Events.AddHandler(EventDateValueSelected, value); }
            remove { Events.RemoveHandler(EventDateValueSelected, value); }
        }

        protected virtual void OnDateValueSelected(NullableDateTimeEventArgs e)
        {
            NullableDateTimeEventHandler handler = Events[EventDateValueSelected] as NullableDateTimeEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Entry point for other classes to raise DateValueSelected with given arguments.
        /// </summary>
        internal void RaiseDateValueSelected(NullableDateTimeEventArgs e)
        {
            OnDateValueSelected(e);
        }

        [C1Description("DateEditMonthCalendar.RightToLeftLayoutChanged", "Occurs when the value of the RightToLeftLayout property changes.")]
        public event EventHandler RightToLeftLayoutChanged
        {
            add { Events.AddHandler(EventRightToLeftLayoutChanged, value); }
            remove { Events.RemoveHandler(EventRightToLeftLayoutChanged, value); }
        }

        protected virtual void OnRightToLeftLayoutChanged(EventArgs e)
        {
            EventHandler handler = Events[EventRightToLeftLayoutChanged] as EventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// A plain field event, unlike the others in this class. It is raised from ScrollToDate
        /// when the shown range changes.
        /// </summary>
        public event EventHandler MonthChanged;

        protected virtual void OnMonthChanged(EventArgs e)
        {
            if (MonthChanged != null)
            {
                MonthChanged(this, e);
            }
        }
        #endregion //Events

        /// <summary>
        /// Re-reads both labels after the strings change, then asks the panel, if any, to make sure
        /// its calendar exists.
        /// </summary>
        private void UIStrings_CollectionChanged(object sender, EventArgs e)
        {
            TodayText = _uiStrings.GetValueAt(0);
            ClearText = _uiStrings.GetValueAt(1);
            if (_calendarPanel != null)
            {
                _calendarPanel.EnsureCalendarCreated();
            }
        }

        #region Public methods
        /// <summary>
        /// Asks each month whether it contains the date. This reads _months, so it needs Initialize
        /// to have run. The scan order only decides which match is found first.
        /// </summary>
        public bool ContainsDate(DateTime date)
        {
            for (int row = _calendarDimensions.Height - 1; row >= 0; row--)
            {
                for (int col = _calendarDimensions.Width - 1; col >= 0; col--)
                {
                    if (_months[row, col].ContainsDate(date))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Pair with ResumeAllLayout. Only the direct children are suspended, not this control.
        /// </summary>
        public void SuspendAllLayout()
        {
            foreach (Control control in Controls)
            {
                control.SuspendLayout();
            }
        }

        /// <summary>
        /// Resumes each child and then refreshes this control's layout and size.
        /// </summary>
        public void ResumeAllLayout(bool performLayout)
        {
            foreach (Control control in Controls)
            {
                control.ResumeLayout(performLayout);
            }
            RefreshLayout();
        }

        /// <summary>
        /// Skips a date already in the list by exact DateTime equality, time included, and updates
        /// the months only when something was added.
        /// </summary>
        public void AddAnnuallyBoldedDate(DateTime date)
        {
            if (!_annuallyBoldedDates.Contains(date))
            {
                _annuallyBoldedDates.Add(date);
                SetMonthsProperty("AnnuallyBoldedDates", AnnuallyBoldedDates);
            }
        }

        public void AddBoldedDate(DateTime date)
        {
            if (!_boldedDates.Contains(date))
            {
                _boldedDates.Add(date);
                SetMonthsProperty("BoldedDates", BoldedDates);
            }
        }

        public void AddDisabledDate(DateTime date)
        {
            if (!_disabledDates.Contains(date))
            {
                _disabledDates.Add(date);
                SetMonthsProperty("DisabledDates", DisabledDates);
            }
        }

        public void AddMonthlyBoldedDate(DateTime date)
        {
            if (!_monthlyBoldedDates.Contains(date))
            {
                _monthlyBoldedDates.Add(date);
                SetMonthsProperty("MonthlyBoldedDates", MonthlyBoldedDates);
            }
        }

        public void RemoveAllAnnuallyBoldedDates()
        {
            _annuallyBoldedDates.Clear();
            SetMonthsProperty("AnnuallyBoldedDates", AnnuallyBoldedDates);
        }

        public void RemoveAllBoldedDates()
        {
            _boldedDates.Clear();
            SetMonthsProperty("BoldedDates", BoldedDates);
        }

        public void RemoveAllDisabledDates()
        {
            _disabledDates.Clear();
            SetMonthsProperty("DisabledDates", DisabledDates);
        }

        public void RemoveAllMonthlyBoldedDates()
        {
            _monthlyBoldedDates.Clear();
            SetMonthsProperty("MonthlyBoldedDates", MonthlyBoldedDates);
        }

        /// <summary>
        /// Removes the first entry with the same month and day in CalendarSystem, whatever the
        /// year. For example, a stored 2019-03-05 matches 2024-03-05. The months are updated even
        /// when nothing matched.
        /// </summary>
        public void RemoveAnnuallyBoldedDate(DateTime date)
        {
            for (int i = 0; i < _annuallyBoldedDates.Count; i++)
            {
                if (CalendarHelper.IsSameMonthAndDay((DateTime)_annuallyBoldedDates[i], date, CalendarSystem))
                {
                    _annuallyBoldedDates.RemoveAt(i);
                    break;
                }
            }
            SetMonthsProperty("AnnuallyBoldedDates", AnnuallyBoldedDates);
        }

        /// <summary>
        /// Compares dates without their time of day and removes only the first match. The months
        /// are updated and the control repainted only on a match.
        /// </summary>
        public void RemoveBoldedDate(DateTime date)
        {
            for (int i = 0; i < _boldedDates.Count; i++)
            {
                if (DateTime.Compare(((DateTime)_boldedDates[i]).Date, date.Date) == 0)
                {
                    _boldedDates.RemoveAt(i);
                    SetMonthsProperty("BoldedDates", BoldedDates);
                    Invalidate();
                    return;
                }
            }
        }

        public void RemoveDisabledDate(DateTime date)
        {
            for (int i = 0; i < _disabledDates.Count; i++)
            {
                if (DateTime.Compare(((DateTime)_disabledDates[i]).Date, date.Date) == 0)
                {
                    _disabledDates.RemoveAt(i);
                    SetMonthsProperty("DisabledDates", DisabledDates);
                    Invalidate();
                    return;
                }
            }
        }

        /// <summary>
        /// Removes the first entry with the same month and day in CalendarSystem; the months are
        /// updated even when nothing matched.
        /// </summary>
        public void RemoveMonthlyBoldedDate(DateTime date)
        {
            for (int i = 0; i < _monthlyBoldedDates.Count; i++)
            {
                if (CalendarHelper.IsSameMonthAndDay((DateTime)_monthlyBoldedDates[i], date, CalendarSystem))
                {
                    _monthlyBoldedDates.RemoveAt(i);
                    break;
                }
            }
            SetMonthsProperty("MonthlyBoldedDates", MonthlyBoldedDates);
        }

        /// <summary>
        /// Throws for either value below 1. Otherwise the larger side shrinks until at most 12
        /// months remain. For example, (5, 4): 20 &gt; 12 so x becomes 4; 16 &gt; 12 with x equal
        /// to y so y becomes 3; 12 stops the loop and leaves 4 × 3. A change rebuilds, lays out and
        /// rescrolls the grid.
        /// </summary>
        public void SetCalendarDimensions(int x, int y)
        {
            if (x < 1)
            {
                throw new ArgumentOutOfRangeException("CalendarDimensions");
            }
            if (y < 1)
            {
                throw new ArgumentOutOfRangeException("CalendarDimensions");
            }
            while (x * y > 12)
            {
                if (x > y)
                    x--;
                else
                    y--;
            }
            if (_calendarDimensions.Width != x || _calendarDimensions.Height != y)
            {
                _calendarDimensions.Width = x;
                _calendarDimensions.Height = y;
                CreateMonths();
                RefreshLayout();
                ShowMonth(_selectedDate, true, CurrentMonthDisplayOffset);
            }
        }

        /// <summary>
        /// Throws for a date outside the range instead of clamping it the way SelectedDate does.
        /// The ticks comparison includes the time of day.
        /// </summary>
        public void SetDate(DateTime date)
        {
            if (date.Ticks < MinDate.Ticks)
            {
                throw new ArgumentOutOfRangeException("MinDate");
            }
            if (date.Ticks > MaxDate.Ticks)
            {
                throw new ArgumentOutOfRangeException("MaxDate");
            }
            SelectedDate = date;
        }

        /// <summary>
        /// With visible true, returns the fully shown months, FirstMonth through LastMonth.
        /// Otherwise the range also includes the leading and trailing days of the first and last
        /// cells; when mirrored those cells are the top-right and bottom-left ones.
        /// </summary>
        public SelectionRange GetDisplayRange(bool visible)
        {
            SelectionRange range = new SelectionRange();
            if (visible)
            {
                range.Start = _firstMonth;
                range.End = _lastMonth;
            }
            else if (IsMirrored)
            {
                range.Start = _months[0, _calendarDimensions.Width - 1].FirstVisibleDay;
                range.End = _months[_calendarDimensions.Height - 1, 0].LastVisibleDay;
            }
            else
            {
                range.Start = _months[0, 0].FirstVisibleDay;
                range.End = _months[_calendarDimensions.Height - 1, _calendarDimensions.Width - 1].LastVisibleDay;
            }
            return range;
        }

        /// <summary>
        /// Checks date1 against MinDate and date2 against MaxDate, but only date1 becomes the
        /// selection.
        /// </summary>
        public void SetSelectionRange(DateTime date1, DateTime date2)
        {
            if (date1.Ticks < MinDate.Ticks)
            {
                throw new ArgumentOutOfRangeException("MinDate");
            }
            if (date2.Ticks > MaxDate.Ticks)
            {
                throw new ArgumentOutOfRangeException("MaxDate");
            }
            SelectedDate = date1;
        }

        /// <summary>
        /// Finds the deepest visible child under the point and maps its kind to a
        /// MonthCalendar.HitArea. Points outside the client area, or over no child, report Nowhere.
        /// The result is built through a non-public constructor found by reflection; when none is
        /// found the method returns null.
        /// </summary>
        public MonthCalendar.HitTestInfo HitTest(Point point)
        {
            MonthCalendar.HitArea area = MonthCalendar.HitArea.Nowhere;
            DateTime time = NullDate;
            MonthCalendar.HitTestInfo info = null;
            // The screen point is passed down because FindControlAt converts it into each level's
            // own client coordinates.
            Point screenPoint = PointToScreen(point);
            if (ClientRectangle.Contains(point))
            {
                Control control = FindControlAt(this, screenPoint);
                if (control is C1OneMonthCalendar.DayLabel)
                {
                    C1OneMonthCalendar.DayLabel dayLabel = (C1OneMonthCalendar.DayLabel)control;
                    time = dayLabel.DateTime;
                    if (time != NullDate)
                    {
                        // The day label's ScrollMode value picks the area: Horizontal is an
                        // in-month date, Vertical the previous month, Both the next month;
                        // anything else counts as background.
                        if (dayLabel.Current == ScrollMode.Horizontal)
                            area = MonthCalendar.HitArea.Date;
                        else if (dayLabel.Current == ScrollMode.Vertical)
                            area = MonthCalendar.HitArea.PrevMonthDate;
                        else if (dayLabel.Current == ScrollMode.Both)
                            area = MonthCalendar.HitArea.NextMonthDate;
                        else
                            area = MonthCalendar.HitArea.CalendarBackground;
                    }
                    else
                    {
                        area = MonthCalendar.HitArea.CalendarBackground;
                    }
                }
                else if (control is C1OneMonthCalendar.WeekLabel)
                {
                    area = MonthCalendar.HitArea.WeekNumbers;
                }
                else if (control == _nextMonthButton)
                {
                    area = MonthCalendar.HitArea.NextMonthButton;
                }
                else if (control == _prevMonthButton)
                {
                    area = MonthCalendar.HitArea.PrevMonthButton;
                }
                else if (control == _btnToday)
                {
                    area = MonthCalendar.HitArea.TodayLink;
                }
                else if (control == _lblToday)
                {
                    area = MonthCalendar.HitArea.TodayLink;
                }
                else if (control is C1OneMonthCalendar.MonthYearLabel)
                {
                    C1OneMonthCalendar.MonthYearLabel titleLabel = (C1OneMonthCalendar.MonthYearLabel)control;
                    Point clientPoint = titleLabel.PointToClient(screenPoint);
                    // The title label's hit codes map as: Default to title background, Insert to
                    // the month name, Overwrite to the year. Other codes leave the area at
                    // Nowhere.
                    switch (titleLabel.GetHitTest(clientPoint.X, clientPoint.Y))
                    {
                        case EditMode2.Default:
                            area = MonthCalendar.HitArea.TitleBackground;
                            break;
                        case EditMode2.Insert:
                            area = MonthCalendar.HitArea.TitleMonth;
                            break;
                        case EditMode2.Overwrite:
                            area = MonthCalendar.HitArea.TitleYear;
                            break;
                    }
                }
                else if (control is Label)
                {
                    // Checked last, so any Label not matched by an earlier branch reports
                    // DayOfWeek.
                    area = MonthCalendar.HitArea.DayOfWeek;
                }
            }
            Type[] argTypes = new Type[] { typeof(Point), typeof(MonthCalendar.HitArea), typeof(DateTime) };
            ConstructorInfo ctor = typeof(MonthCalendar.HitTestInfo).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, argTypes, null);
            if (ctor != null)
            {
                info = ctor.Invoke(new object[] { point, area, time }) as MonthCalendar.HitTestInfo;
            }
            return info;
        }

        public MonthCalendar.HitTestInfo HitTest(int x, int y)
        {
            return HitTest(new Point(x, y));
        }
        #endregion //Public methods

        #region Hidden members
        /// <summary>
        /// The members in this region forward to the base class unchanged; their attributes only
        /// hide them from the designer, serialization and code completion.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Padding Margin
        {
            get { return base.Margin; }
            set { base.Margin = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Size MinimumSize
        {
            get { return base.MinimumSize; }
            set { base.MinimumSize = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Size MaximumSize
        {
            get { return base.MaximumSize; }
            set { base.MaximumSize = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Size Size
        {
            get { return base.Size; }
            set { base.Size = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AllowDrop
        {
            get { return base.AllowDrop; }
            set { base.AllowDrop = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new bool CausesValidation
        {
            get { return base.CausesValidation; }
            set { base.CausesValidation = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override DockStyle Dock
        {
            get { return base.Dock; }
            set { base.Dock = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override AnchorStyles Anchor
        {
            get { return base.Anchor; }
            set { base.Anchor = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Point Location
        {
            get { return base.Location; }
            set { base.Location = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new int TabIndex
        {
            get { return base.TabIndex; }
            set { base.TabIndex = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new bool TabStop
        {
            get { return base.TabStop; }
            set { base.TabStop = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new object Tag
        {
            get { return base.Tag; }
            set { base.Tag = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new bool Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new ControlBindingsCollection DataBindings
        {
            get { return base.DataBindings; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Control.ControlCollection Controls
        {
            get { return base.Controls; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override Image BackgroundImage
        {
            get { return base.BackgroundImage; }
            set { base.BackgroundImage = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override ImageLayout BackgroundImageLayout
        {
            get { return base.BackgroundImageLayout; }
            set { base.BackgroundImageLayout = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new ImeMode ImeMode
        {
            get { return base.ImeMode; }
            set { base.ImeMode = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new Padding Padding
        {
            get { return base.Padding; }
            set { base.Padding = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Bindable(false)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        /// <summary>
        /// These event re-declarations also forward to the base events; only their designer
        /// visibility changes.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler BackgroundImageChanged
        {
            add { base.BackgroundImageChanged += value; }
            remove { base.BackgroundImageChanged -= value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler BindingContextChanged
        {
            add { base.BindingContextChanged += value; }
            remove { base.BindingContextChanged -= value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler CausesValidationChanged
        {
            add { base.CausesValidationChanged += value; }
            remove { base.CausesValidationChanged -= value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler DockChanged
        {
            add { base.DockChanged += value; }
            remove { base.DockChanged -= value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event DragEventHandler DragDrop
        {
            add { base.DragDrop += value; }
            remove { base.DragDrop -= value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event DragEventHandler DragEnter
        {
            add { base.DragEnter += value; }
            remove { base.DragEnter -= value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler DragLeave
        {
            add { base.DragLeave += value; }
            remove { base.DragLeave -= value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event DragEventHandler DragOver
        {
            add { base.DragOver += value; }
            remove { base.DragOver -= value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler Enter
        {
            add { base.Enter += value; }
            remove { base.Enter -= value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler Leave
        {
            add { base.Leave += value; }
            remove { base.Leave -= value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event GiveFeedbackEventHandler GiveFeedback
        {
            add { base.GiveFeedback += value; }
            remove { base.GiveFeedback -= value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler ImeModeChanged
        {
            add { base.ImeModeChanged += value; }
            remove { base.ImeModeChanged -= value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event QueryContinueDragEventHandler QueryContinueDrag
        {
            add { base.QueryContinueDrag += value; }
            remove { base.QueryContinueDrag -= value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler TabIndexChanged
        {
            add { base.TabIndexChanged += value; }
            remove { base.TabIndexChanged -= value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler TabStopChanged
        {
            add { base.TabStopChanged += value; }
            remove { base.TabStopChanged -= value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler TextChanged
        {
            add { base.TextChanged += value; }
            remove { base.TextChanged -= value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event CancelEventHandler Validating
        {
            add { base.Validating += value; }
            remove { base.Validating -= value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler Validated
        {
            add { base.Validated += value; }
            remove { base.Validated -= value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler BackgroundImageLayoutChanged
        {
            add { base.BackgroundImageLayoutChanged += value; }
            remove { base.BackgroundImageLayoutChanged -= value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler Click
        {
            add { base.Click += value; }
            remove { base.Click -= value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler DoubleClick
        {
            add { base.DoubleClick += value; }
            remove { base.DoubleClick -= value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event MouseEventHandler MouseClick
        {
            add { base.MouseClick += value; }
            remove { base.MouseClick -= value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event MouseEventHandler MouseDoubleClick
        {
            add { base.MouseDoubleClick += value; }
            remove { base.MouseDoubleClick -= value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler PaddingChanged
        {
            add { base.PaddingChanged += value; }
            remove { base.PaddingChanged -= value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event PaintEventHandler Paint
        {
            add { base.Paint += value; }
            remove { base.Paint -= value; }
        }
        #endregion //Hidden members

        #region Overrides
        /// <summary>
        /// Lays out month rows top to bottom, starting at y = 1 inside the border, and centers each
        /// row. side reserves room for bitmap arrows at both edges; style arrows sit over the title
        /// instead, so side is 0. For Width 400, month width 180, two columns and side 16:
        /// monthsWidth = 365 and left = 16 + (400 − 365 − 32) / 2 = 17.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (!_constructed)
                return;
            int top = 1;
            int side = UseStyleArrows ? 0 : _prevMonthButton.Width;
            for (int row = 0; row < _calendarDimensions.Height; row++)
            {
                int monthsWidth = _months_size.Width * _calendarDimensions.Width + _gap * (_calendarDimensions.Width - 1);
                int left = side + (Width - monthsWidth - side - side) / 2;
                int rowHeight = 0;
                for (int col = 0; col < _calendarDimensions.Width; col++)
                {
                    C1OneMonthCalendar month = _months[row, col];
                    month.Location = new Point(left, top);
                    left += month.Width + _gap;
                    rowHeight = Math.Max(rowHeight, month.Height);
                }
                top += rowHeight;
            }
            if (UseStyleArrows)
            {
                // Centers style arrows vertically within the title row. For a title 24 high and an
                // arrow 18 high, offset is 3 and the prev arrow goes to (2, 4).
                int offset = (GetTitleHeight() - _prevMonthButton.Height) / 2;
                _prevMonthButton.Location = new Point(offset / 2 + 1, offset + 1);
                _nextMonthButton.Location = new Point(Width - _nextMonthButton.Width - offset / 2 - 1, offset + 1);
            }
            else
            {
                _prevMonthButton.Location = new Point(1, 1);
                _nextMonthButton.Location = new Point(Width - _nextMonthButton.Width - 1, 1);
            }
            // The today label sits directly below the month rows and shows the date in native
            // digits. Its 25-pixel left padding leaves room for the box drawn by TodayLabel_Paint.
            if (ShowToday)
            {
                _lblToday.Text = TodayText + ": " + CalendarHelper.ToNativeDigits(TodayDate.ToShortDateString());
                _lblToday.Bounds = new Rectangle(0, top, Width, _lblToday.Height);
                if (ShowTodayCircle)
                    _lblToday.Padding = new Padding(25, 0, 0, 0);
                else
                    _lblToday.Padding = default(Padding);
            }
            // Builds one rectangle for the visible buttons, centers it horizontally and places it
            // _todayGap above the bottom edge. Today 60 wide plus Clear 55 wide gives 60 + 5 + 55
            // = 120; with Width 200 it starts at X 40, and Clear is right-aligned at 40 + 120 − 55
            // = 105.
            Rectangle buttons = Rectangle.Empty;
            if (ShowTodayButton)
            {
                buttons.Width += _btnToday.PreferredSize.Width;
                buttons.Height = Math.Max(buttons.Height, _btnToday.PreferredSize.Height);
            }
            if (ShowClearButton)
            {
                if (ShowTodayButton)
                {
                    buttons.Width += _gap;
                }
                buttons.Width += _btnClear.PreferredSize.Width;
                buttons.Height = Math.Max(buttons.Height, _btnClear.PreferredSize.Height);
            }
            if (buttons != Rectangle.Empty)
            {
                buttons.X = (Width - buttons.Width) / 2;
                buttons.Y = Height - buttons.Height - _todayGap;
                if (ShowTodayButton)
                {
                    _btnToday.Location = buttons.Location;
                }
                if (ShowClearButton)
                {
                    _btnClear.Location = new Point(buttons.Right - _btnClear.PreferredSize.Width, buttons.Top);
                }
            }
        }

        /// <summary>
        /// Starts from the system scroll-bar arrow size, grows the height to the height of an "X"
        /// in the title font (style arrows) or control font, then keeps the width at least equal to
        /// the height. For example, 17 × 17 metrics with a text height of 20 give 20 × 20.
        /// </summary>
        private Size GetArrowSize()
        {
            Size size = new Size(SystemInformation.HorizontalScrollBarArrowWidth, SystemInformation.HorizontalScrollBarHeight);
            Font font = UseStyleArrows ? TitleFont : Font;
            Size textSize = TextRenderer.MeasureText("X", font);
            if (textSize.Height > size.Height)
            {
                size.Height = textSize.Height;
            }
            if (size.Width < size.Height)
            {
                size.Width = size.Height;
            }
            return size;
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // Moves the VisibleChanged subscription from the old parent form to the new one, so
            // only the current form can close the header menus.
            if (Parent != _parentForm)
            {
                if (_parentForm != null)
                {
                    _parentForm.VisibleChanged -= ParentForm_VisibleChanged;
                }
                // Only a Form parent is watched; any other container leaves _parentForm null.
                _parentForm = Parent as Form;
                if (_parentForm != null)
                {
                    _parentForm.VisibleChanged += ParentForm_VisibleChanged;
                }
            }
        }

        /// <summary>
        /// Showing or hiding the parent form closes any open header menu.
        /// </summary>
        private void ParentForm_VisibleChanged(object sender, EventArgs e)
        {
            _monthsHeader?.Close();
            _erasHeader?.Close();
        }

        /// <summary>
        /// The first time the control becomes visible, the children are built.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                if (!_constructed)
                {
                    Initialize();
                }
                DateTime today = ClampDate(TodayDate);
                // A today date outside the allowed range disables the Today button; one inside it
                // enables the button. Dates are compared without their time of day.
                _btnToday.Enabled = TodayDate.Date == today.Date;
            }
        }

        /// <summary>
        /// Base notification is skipped during internal color writes, but the arrow bitmaps are
        /// always rebuilt because RecolorPalette paints their background with BackColor.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
            if (!_settingColor)
            {
                base.OnBackColorChanged(e);
            }
            UpdateArrowImages();
        }

        /// <summary>
        /// Keeps the header menus' font in step with the control font.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            _monthsHeader.Font = Font;
            _erasHeader.Font = Font;
        }

        /// <summary>
        /// Keyboard navigation moves the selection within MinDate..MaxDate through AddDaysClamped.
        /// Arrow keys move 1 or 7 days, and Page Up/Page Down move 1 day, with or without Ctrl.
        /// Home goes to the month start and End to the month end. Enter raises DateValueSelected
        /// without changing the date. Each handled key clears ActiveControl and reports the key as
        /// handled.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            DateTime date = NullDate;
            switch (keyData)
            {
                case Keys.Left:
                case Keys.Left | Keys.Control:
                    date = AddDaysClamped(SelectedDate, -1);
                    break;
                case Keys.Right:
                case Keys.Right | Keys.Control:
                    date = AddDaysClamped(SelectedDate, 1);
                    break;
                case Keys.Up:
                case Keys.Up | Keys.Control:
                    date = AddDaysClamped(SelectedDate, -7);
                    break;
                case Keys.Down:
                case Keys.Down | Keys.Control:
                    date = AddDaysClamped(SelectedDate, 7);
                    break;
                case Keys.Prior:
                    date = AddDaysClamped(SelectedDate, -1);
                    break;
                case Keys.Next:
                    date = AddDaysClamped(SelectedDate, 1);
                    break;
                case Keys.Prior | Keys.Control:
                    date = AddDaysClamped(SelectedDate, -1);
                    break;
                case Keys.Next | Keys.Control:
                    date = AddDaysClamped(SelectedDate, 1);
                    break;
                case Keys.Home:
                case Keys.Home | Keys.Control:
                    date = CalendarHelper.GetMonthStart(SelectedDate, CalendarSystem);
                    break;
                case Keys.End:
                case Keys.End | Keys.Control:
                    // When MaxDate falls in the selected month, End stops at MaxDate. Otherwise
                    // the month end is found by going to the month start, adding a month and
                    // subtracting a day: 2024-02-10 → 2024-02-01 → 2024-03-01 → 2024-02-29.
                    if (MaxDate.Year == SelectedDate.Year && MaxDate.Month == SelectedDate.Month)
                    {
                        date = MaxDate;
                        break;
                    }
                    date = CalendarHelper.GetMonthStart(SelectedDate, CalendarSystem);
                    date = CalendarHelper.AddMonthsToDate(date, 1, CalendarSystem);
                    date = CalendarHelper.AddDaysToDate(date, -1, CalendarSystem);
                    break;
                case Keys.Return:
                    OnDateValueSelected(new NullableDateTimeEventArgs(SelectedDate, false));
                    ActiveControl = null;
                    return true;
                default:
                    return base.ProcessCmdKey(ref msg, keyData);
            }
            SelectedDate = date;
            ActiveControl = null;
            return true;
        }

        /// <summary>
        /// An open year edit is committed, and may scroll, before the base click handling runs.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            CommitYearEdit();
            base.OnMouseClick(e);
        }

        /// <summary>
        /// Draws a one-pixel border around the client area. The cached system pen is used for the
        /// default color; any other color gets a new Pen.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Pen pen = _borderColor == SystemColors.ControlLightLight ? SystemPens.ControlLightLight : new Pen(_borderColor);
            e.Graphics.DrawRectangle(pen, 0, 0, ClientRectangle.Width - 1, ClientRectangle.Height - 1);
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // The renderer is refreshed and the arrow bitmaps rebuilt before the base handler
                // sees the message.
                case WM_THEMECHANGED:
                case WM_DWMCOMPOSITIONCHANGED:
                    _renderer.ThemeChanged();
                    UpdateArrowImages();
                    base.WndProc(ref m);
                    return;
            }
            base.WndProc(ref m);
        }
        #endregion //Overrides

        #region Implementation
        /// <summary>
        /// When the renderer's IsSpinEnabled is true, the arrows are painted by the renderer and
        /// sit over the title row. Otherwise embedded bitmaps sit at both sides and add to the
        /// control's width.
        /// </summary>
        private bool UseStyleArrows
        {
            get { return _renderer.IsSpinEnabled; }
        }

        /// <summary>
        /// True pages one month per arrow click; false pages a whole grid.
        /// </summary>
        private bool ScrollSingleMonth
        {
            get { return _renderer.IsSpinHot; }
        }

        internal IThemeAware StyleSource
        {
            get { return _renderer; }
        }

        /// <summary>
        /// Limits today's date to the allowed range, comparing with the time of day kept.
        /// ClampDate, by contrast, also cuts off the time.
        /// </summary>
        internal DateTime GetClampedToday()
        {
            DateTime today = TodayDate;
            if (today < MinDate)
                return MinDate;
            if (today > MaxDate)
                return MaxDate;
            return today;
        }

        /// <summary>
        /// Moves by the given number of days, but stops at the range bound when the step would pass
        /// it. With MaxDate 2024-01-03, date 2024-01-01 and +7: (Max − date).Days is 2 &lt; 7, so
        /// MaxDate is returned. With MinDate 2024-01-01, date 2024-01-05 and −7: the difference is
        /// −4, −4 ≤ −7 is false, so MinDate is returned.
        /// </summary>
        private DateTime AddDaysClamped(DateTime date, int days)
        {
            DateTime result = date;
            if (days > 0)
            {
                result = (MaxDate - date).Days >= days ? CalendarHelper.AddDaysToDate(date, days, CalendarSystem) : MaxDate;
            }
            else if (days < 0)
            {
                result = (MinDate - date).Days <= days ? CalendarHelper.AddDaysToDate(date, days, CalendarSystem) : MinDate;
            }
            return result;
        }

        /// <summary>
        /// Returns the first visible child, in Controls order, whose bounds contain the point. It
        /// goes down into children that have their own children, except MdiClient. Null means
        /// nothing was hit.
        /// </summary>
        private Control FindControlAt(Control parent, Point screenPoint)
        {
            Point clientPoint = parent.PointToClient(screenPoint);
            foreach (Control child in parent.Controls)
            {
                if (child.Visible && child.Bounds.Contains(clientPoint))
                {
                    if (!(child is MdiClient) && child.Controls.Count > 0)
                    {
                        return FindControlAt(child, screenPoint);
                    }
                    return child;
                }
            }
            return null;
        }

        /// <summary>
        /// Mirroring needs both RightToLeftLayout and RightToLeft.Yes.
        /// </summary>
        private bool IsMirrored
        {
            get
            {
                if (!RightToLeftLayout)
                    return false;
                return RightToLeft == System.Windows.Forms.RightToLeft.Yes;
            }
        }

        /// <summary>
        /// For TitleHeight 24 the result is 24. For 1000 or more with a title font 16 high it is
        /// (int)(16 × 2.5) = 40. For 0 it is the title font height.
        /// </summary>
        private int GetTitleHeight()
        {
            if (TitleHeight > 0 && TitleHeight < 1000)
                return TitleHeight;
            if (TitleHeight >= 1000 && TitleFont != null)
                return (int)(TitleFont.Height * 2.5);
            return TitleFont.Height;
        }

        /// <summary>
        /// Applies colors, resizes this control to its preferred size and, when the parent is a
        /// DropDownCalendar, resizes the parent's client area to match. Arrow enabling runs after
        /// the layout pass.
        /// </summary>
        private void RefreshLayout()
        {
            if (!_constructed)
                return;
            SuspendLayout();
            ApplyColors();
            Size size = CalculatePreferredSize();
            if (size != Size)
            {
                Size = size;
                if (Parent is DropDownCalendar)
                {
                    Parent.ClientSize = size;
                }
            }
            ResumeLayout(true);
            UpdateArrowsEnabled();
        }

        /// <summary>
        /// Prev is enabled while MinDate is before the first shown day; Next while MaxDate is after
        /// the last shown day.
        /// </summary>
        private void UpdateArrowsEnabled()
        {
            _prevMonthButton.Enabled = MinDate < _firstMonth;
            _nextMonthButton.Enabled = MaxDate > _lastMonth;
        }

        /// <summary>
        /// Sums each row's month widths, stacks the row heights, then adds gaps, side arrows, the
        /// today label and the button row. It also records the largest single month in
        /// _months_size. Two 180 × 160 months with 16-wide bitmap arrows give 360 + 5 + 32 = 397
        /// wide. With buttons 23 high the height is 160 + 23 + 6 = 189.
        /// </summary>
        private Size CalculatePreferredSize()
        {
            Size size = Size.Empty;
            _months_size = Size.Empty;
            for (int row = 0; row < _calendarDimensions.Height; row++)
            {
                int rowWidth = 0;
                int rowHeight = 0;
                for (int col = 0; col < _calendarDimensions.Width; col++)
                {
                    Size monthSize = _months[row, col].PreferredSize;
                    int monthWidth = _months[row, col].PreferredSize.Width;
                    rowWidth += monthWidth;
                    rowHeight = Math.Max(rowHeight, monthSize.Height);
                    _months_size.Width = Math.Max(_months_size.Width, monthWidth);
                    _months_size.Height = Math.Max(_months_size.Height, monthSize.Height);
                }
                size.Width = Math.Max(size.Width, rowWidth);
                size.Height += rowHeight;
            }
            size.Width += (_calendarDimensions.Width - 1) * _gap;
            if (!UseStyleArrows)
            {
                size.Width += _prevMonthButton.Width + _nextMonthButton.Width;
            }
            if (ShowToday)
            {
                size.Height += _lblToday.Height;
            }
            Size buttons = Size.Empty;
            if (ShowTodayButton)
            {
                buttons = _btnToday.PreferredSize;
            }
            if (ShowClearButton)
            {
                if (ShowTodayButton)
                {
                    buttons.Width += _gap;
                }
                buttons.Width += _btnClear.PreferredSize.Width;
                buttons.Height = Math.Max(buttons.Height, _btnClear.PreferredSize.Height);
            }
            // The control is always at least as wide as the button row plus one gap.
            size.Width = Math.Max(size.Width, buttons.Width + _gap);
            size.Height += buttons.Height + 6;
            return size;
        }

        /// <summary>
        /// Pushes the resolved colors into the base control without raising base change events. A
        /// Transparent back color is replaced by the window color.
        /// </summary>
        private void ApplyColors()
        {
            _settingColor = true;
            if (BackColor != Color.Transparent)
                base.BackColor = BackColor;
            else
                base.BackColor = SystemColors.Window;
            base.ForeColor = ForeColor;
            _settingColor = false;
        }

        /// <summary>
        /// Rebuilds Controls from scratch: arrows, the optional today label and buttons, then a new
        /// month grid. An open year editor is removed too, so a later CommitYearEdit finds no
        /// parent and does nothing. The new months get no Month value here; callers scroll
        /// afterwards.
        /// </summary>
        private void CreateMonths()
        {
            if (!_constructed)
                return;
            SuspendLayout();
            Controls.Clear();
            Controls.Add(_prevMonthButton);
            Controls.Add(_nextMonthButton);
            if (ShowToday)
            {
                // The today label uses a bold version of the day-names font.
                _lblToday.Font = new Font(DayNamesFont, FontStyle.Bold);
                Controls.Add(_lblToday);
            }
            if (ShowTodayButton)
            {
                Controls.Add(_btnToday);
            }
            if (ShowClearButton)
            {
                Controls.Add(_btnClear);
            }
            _months = new C1OneMonthCalendar[_calendarDimensions.Height, _calendarDimensions.Width];
            for (int row = 0; row < _calendarDimensions.Height; row++)
            {
                for (int col = 0; col < _calendarDimensions.Width; col++)
                {
                    C1OneMonthCalendar month = new C1OneMonthCalendar();
                    month.SuspendLayout();
                    month.MonthLabel.MouseDown += MonthLabel_MouseDown;
                    ApplyMonthProperties(month);
                    // Only the first cell shows leading days and only the last cell shows trailing
                    // days. When mirrored, the first cell is top-right and the last is
                    // bottom-left.
                    if (IsMirrored)
                    {
                        month.ShowLeadingDays = row == 0 && col == _calendarDimensions.Width - 1;
                        month.ShowTrailingDays = row == _calendarDimensions.Height - 1 && col == 0;
                    }
                    else
                    {
                        month.ShowLeadingDays = row == 0 && col == 0;
                        month.ShowTrailingDays = row == _calendarDimensions.Height - 1 && col == _calendarDimensions.Width - 1;
                    }
                    month.UserChange += new C1OneMonthCalendar.UserChangeEventHandler(Month_UserChange);
                    _months[row, col] = month;
                    Controls.Add(month);
                    month.ResumeLayout(false);
                }
            }
            // Copies the settings that ApplyMonthProperties does not set. Today's date is copied
            // only when it is explicitly set.
            SetMonthsProperty("ShowWeekNumbers", _showWeekNumbers);
            SetMonthsProperty("CurrentCulture", CurrentCulture);
            SetMonthsProperty("Calendar", CalendarSystem);
            SetMonthsProperty("ShowTodayCircle", _showTodayCircle);
            SetMonthsProperty("TodayBorderColor", TodayBorderColor);
            if (_todayDate != NullDate)
            {
                SetMonthsProperty("TodayDate", _todayDate);
            }
            SetMonthsProperty("BoldedDates", BoldedDates);
            SetMonthsProperty("DisabledDates", DisabledDates);
            SetMonthsProperty("MinDate", MinDate);
            SetMonthsProperty("MaxDate", MaxDate);
            SetMonthsProperty("TitleFormat", CaptionFormat);
            SetMonthsProperty("CalendarWeekRule", _calendarWeekRule);
            ResumeLayout(true);
        }

        /// <summary>
        /// Adds the display offset in the active calendar before scrolling.
        /// </summary>
        private void ShowMonth(DateTime date, bool force, int offset)
        {
            DateTime month = CalendarHelper.AddMonthsToDate(date, offset, CalendarSystem);
            ScrollToDate(month, force);
        }

        /// <summary>
        /// Assigns months to the grid so the date is shown, then recomputes the shown range.
        /// Without force, nothing moves while the date already lies within FirstMonth..LastMonth. A
        /// date before the range is placed in the first cell, with later months after it. Otherwise
        /// the date goes in the last cell, with earlier months before it.
        /// </summary>
        private void ScrollToDate(DateTime date, bool force)
        {
            DateTime oldFirstMonth = _firstMonth;
            DateTime oldLastMonth = _lastMonth;
            if (!_constructed)
                return;
            // No selection scrolls to the machine's current date, not to TodayDate.
            if (date == NullDate)
            {
                date = DateTime.Today;
            }
            // The mirrored branches fill the columns right to left and apply no MinDate/MaxDate
            // limit to the month placed in the last cell.
            if (IsMirrored)
            {
                if (date.CompareTo(FirstMonth) < 0)
                {
                    int offset = 0;
                    for (int row = 0; row < _calendarDimensions.Height; row++)
                    {
                        for (int col = _calendarDimensions.Width - 1; col >= 0; col--)
                        {
                            _months[row, col].Month = CalendarHelper.AddMonthsToDate(date, offset++, CalendarSystem);
                            if (_months[row, col].ContainsDate(SelectedDate))
                            {
                                _months[row, col].SelectedDate = SelectedDate;
                            }
                        }
                    }
                }
                else if (force || date.CompareTo(LastMonth) > 0)
                {
                    int offset = 0;
                    for (int row = _calendarDimensions.Height - 1; row >= 0; row--)
                    {
                        for (int col = 0; col < _calendarDimensions.Width; col++)
                        {
                            _months[row, col].Month = CalendarHelper.AddMonthsToDate(date, offset--, CalendarSystem);
                            if (_months[row, col].ContainsDate(SelectedDate))
                            {
                                _months[row, col].SelectedDate = SelectedDate;
                            }
                        }
                    }
                }
            }
            else if (date.CompareTo(FirstMonth) < 0)
            {
                int offset = 0;
                for (int row = 0; row < _calendarDimensions.Height; row++)
                {
                    for (int col = 0; col < _calendarDimensions.Width; col++)
                    {
                        _months[row, col].Month = CalendarHelper.AddMonthsToDate(date, offset++, CalendarSystem);
                        if (_months[row, col].ContainsDate(SelectedDate))
                        {
                            _months[row, col].SelectedDate = SelectedDate;
                        }
                    }
                }
            }
            else if (force || date.CompareTo(LastMonth) > 0)
            {
                int offset = 0;
                // Keeps the first cell from falling before MinDate's month. With a 2 × 2 grid,
                // MinDate in January 2024 and a target of February 2024, lowestLast is April, so
                // the cells show January through April.
                DateTime lowestLast = CalendarHelper.AddMonthsToDate(MinDate, _calendarDimensions.Height * _calendarDimensions.Width - 1, CalendarSystem);
                DateTime lastShown = date;
                if (lastShown > MaxDate)
                {
                    lastShown = MaxDate;
                }
                if (lastShown < lowestLast)
                {
                    lastShown = lowestLast;
                }
                for (int row = _calendarDimensions.Height - 1; row >= 0; row--)
                {
                    for (int col = _calendarDimensions.Width - 1; col >= 0; col--)
                    {
                        _months[row, col].Month = CalendarHelper.AddMonthsToDate(lastShown, offset--, CalendarSystem);
                        if (_months[row, col].ContainsDate(SelectedDate))
                        {
                            _months[row, col].SelectedDate = SelectedDate;
                        }
                    }
                }
            }
            // FirstMonth becomes the start of the first cell's month, and LastMonth the day before
            // the month that follows the last cell.
            DateTime month = NullDate;
            if (_calendarDimensions.Height > 0 && _calendarDimensions.Width > 0)
            {
                month = IsMirrored ? _months[0, _calendarDimensions.Width - 1].Month : _months[0, 0].Month;
                _firstMonth = CalendarHelper.GetMonthStart(month, CalendarSystem);
                month = IsMirrored ? _months[_calendarDimensions.Height - 1, 0].Month : _months[_calendarDimensions.Height - 1, _calendarDimensions.Width - 1].Month;
                try
                {
                    month = CalendarHelper.GetMonthStart(month, CalendarSystem);
                    month = CalendarHelper.AddMonthsToDate(month, 1, CalendarSystem);
                    // When the following month lies beyond the culture calendar's maximum, a date
                    // one month before that maximum is used instead. An exception while computing
                    // it leaves LastMonth at the maximum itself.
                    if (month <= CurrentCulture.Calendar.MaxSupportedDateTime)
                        _lastMonth = CalendarHelper.AddDaysToDate(month, -1, CalendarSystem);
                    else
                        _lastMonth = CalendarHelper.AddMonthsToDate(CurrentCulture.Calendar.MaxSupportedDateTime, -1, CalendarSystem);
                }
                catch
                {
                    _lastMonth = CurrentCulture.Calendar.MaxSupportedDateTime;
                }
            }
            else
            {
                _firstMonth = _lastMonth = month;
            }
            // Only a real change in the shown range raises MonthChanged and copies the bolded and
            // disabled dates and the bounds to the months again.
            if (_firstMonth != oldFirstMonth || _lastMonth != oldLastMonth)
            {
                OnMonthChanged(new EventArgs());
                SetMonthsProperty("BoldedDates", BoldedDates);
                SetMonthsProperty("DisabledDates", DisabledDates);
                SetMonthsProperty("MinDate", MinDate);
                SetMonthsProperty("MaxDate", MaxDate);
            }
        }

        /// <summary>
        /// Builds the six arrow bitmaps. With style arrows the renderer paints them at
        /// GetArrowSize. Otherwise embedded bitmaps are recolored: the disabled copy is cloned from
        /// the black original before recoloring, and the pressed image is the same object as the
        /// normal one. Setting Size raises Resize, which re-enters here and is stopped by
        /// _updatingArrows.
        /// </summary>
        private void UpdateArrowImages()
        {
            if (_updatingArrows)
                return;
            _updatingArrows = true;
            if (UseStyleArrows)
            {
                Size size = GetArrowSize();
                _prevBttn_Normal = CreatePrevArrowImage(false, true, size);
                _prevBttn_Pressed = CreatePrevArrowImage(true, true, size);
                _prevBttn_Disabled = CreatePrevArrowImage(false, false, size);
                _nextBttn_Normal = CreateNextArrowImage(false, true, size);
                _nextBttn_Pressed = CreateNextArrowImage(true, true, size);
                _nextBttn_Disabled = CreateNextArrowImage(false, false, size);
            }
            else
            {
                Image prevImage = ImageRenderer.LoadEmbeddedImage("CalendarArrowLeft.bmp");
                _prevBttn_Disabled = CreateDisabledImage(prevImage);
                RecolorPalette(prevImage, Color.Black, ArrowColor);
                _prevBttn_Normal = prevImage;
                _prevBttn_Pressed = _prevBttn_Normal;
                Image nextImage = ImageRenderer.LoadEmbeddedImage("CalendarArrowRight.bmp");
                _nextBttn_Disabled = CreateDisabledImage(nextImage);
                RecolorPalette(nextImage, Color.Black, ArrowColor);
                _nextBttn_Normal = nextImage;
                _nextBttn_Pressed = _nextBttn_Normal;
            }
            _prevMonthButton.Image = _prevMonthButton.Enabled ? _prevBttn_Normal : _prevBttn_Disabled;
            _prevMonthButton.Size = _prevBttn_Normal.Size;
            _nextMonthButton.Image = _nextMonthButton.Enabled ? _nextBttn_Normal : _nextBttn_Disabled;
            _nextMonthButton.Size = _nextBttn_Normal.Size;
            _updatingArrows = false;
        }

        /// <summary>
        /// The previous-month arrow is painted by the renderer's PaintSpinUpImage onto a new bitmap
        /// of the given size.
        /// </summary>
        private Image CreatePrevArrowImage(bool pressed, bool enabled, Size size)
        {
            Bitmap bitmap = new Bitmap(size.Width, size.Height);
            _renderer.PaintSpinUpImage(bitmap, new Rectangle(Point.Empty, size), pressed, enabled);
            return bitmap;
        }

        /// <summary>
        /// The next-month arrow is painted by PaintSpinDownImage.
        /// </summary>
        private Image CreateNextArrowImage(bool pressed, bool enabled, Size size)
        {
            Bitmap bitmap = new Bitmap(size.Width, size.Height);
            _renderer.PaintSpinDownImage(bitmap, new Rectangle(Point.Empty, size), pressed, enabled);
            return bitmap;
        }

        /// <summary>
        /// Every palette entry equal to oldColor becomes newColor, and every other entry becomes
        /// the current BackColor. The image must be indexed. Image.Palette returns a copy, so the
        /// edited palette is written back.
        /// </summary>
        private void RecolorPalette(Image image, Color oldColor, Color newColor)
        {
            System.Drawing.Imaging.ColorPalette palette = image.Palette;
            for (int i = 0; i < palette.Entries.Length; i++)
            {
                if (palette.Entries[i].ToArgb() == oldColor.ToArgb())
                    palette.Entries[i] = newColor;
                else
                    palette.Entries[i] = BackColor;
            }
            image.Palette = palette;
        }

        /// <summary>
        /// Works on a clone so the caller's bitmap stays black and can still be recolored with
        /// ArrowColor.
        /// </summary>
        private Image CreateDisabledImage(Image image)
        {
            Bitmap bitmap = (Bitmap)image.Clone();
            RecolorPalette(bitmap, Color.Black, Color.Silver);
            return bitmap;
        }

        /// <summary>
        /// Finds the C1OneMonthCalendar property by name through TypeDescriptor and sets it on
        /// every month. The name must match a property of that type; the lookup returns null
        /// otherwise. Before Initialize the call does nothing.
        /// </summary>
        private void SetMonthsProperty(string propertyName, object value)
        {
            if (!_constructed)
                return;
            PropertyDescriptor property = TypeDescriptor.GetProperties(typeof(C1OneMonthCalendar))[propertyName];
            for (int row = 0; row < _calendarDimensions.Height; row++)
            {
                for (int col = 0; col < _calendarDimensions.Width; col++)
                {
                    property.SetValue(_months[row, col], value);
                }
            }
        }

        /// <summary>
        /// Sets initial appearance on a newly created month. A month's RightToLeft follows this
        /// control's only when RightToLeftLayout is on.
        /// </summary>
        private void ApplyMonthProperties(C1OneMonthCalendar month)
        {
            month.AutoSize = true;
            month.BackColor = BackColor;
            month.ForeColor = ForeColor;
            month.SelectionForeColor = SelectionForeColor;
            month.SelectionBackColor = SelectionBackColor;
            month.TrailingForeColor = TrailingForeColor;
            month.TitleForeColor = TitleForeColor;
            month.TitleBackColor = TitleBackColor;
            month.TitleFont = TitleFont;
            month.LineColor = LineColor;
            month.DayNamesColor = DayNamesColor;
            month.FirstDayOfWeek = FirstDayOfWeek;
            month.DayNameLength = DayNameLength;
            month.TitleHeight = TitleHeight;
            month.AnnuallyBoldedDates = AnnuallyBoldedDates;
            month.BoldedDates = BoldedDates;
            month.MonthlyBoldedDates = MonthlyBoldedDates;
            month.RightToLeft = RightToLeftLayout ? RightToLeft : System.Windows.Forms.RightToLeft.No;
            month.DayNamesFont = DayNamesFont;
            month.CurrentCulture = CurrentCulture;
        }

        /// <summary>
        /// Adopts a month's new selection unless it is NullDate. DateValueSelected is raised only
        /// when the change came from clicking a date.
        /// </summary>
        private void Month_UserChange(object sender, C1OneMonthCalendar.UserChangeEventArgs e)
        {
            C1OneMonthCalendar month = (C1OneMonthCalendar)sender;
            if (SelectedDate != month.SelectedDate && month.SelectedDate != NullDate)
            {
                SelectedDate = month.SelectedDate;
            }
            if (e.UserChangeKind != C1OneMonthCalendar.UserChangeKind.DateClicked)
                return;
            OnDateValueSelected(new NullableDateTimeEventArgs(SelectedDate, false));
        }

        /// <summary>
        /// The pressed image shows only while the button is enabled; the disabled image otherwise.
        /// </summary>
        private void PrevButton_MouseDown(object sender, MouseEventArgs e)
        {
            _prevMonthButton.Image = _prevMonthButton.Enabled ? _prevBttn_Pressed : _prevBttn_Disabled;
        }

        /// <summary>
        /// The normal image comes back on release, or the disabled image if the button is disabled.
        /// </summary>
        private void PrevButton_MouseUp(object sender, MouseEventArgs e)
        {
            _prevMonthButton.Image = _prevMonthButton.Enabled ? _prevBttn_Normal : _prevBttn_Disabled;
        }

        /// <summary>
        /// The normal image comes back when the pointer leaves, so no pressed state is left behind.
        /// </summary>
        private void PrevButton_MouseLeave(object sender, EventArgs e)
        {
            _prevMonthButton.Image = _prevMonthButton.Enabled ? _prevBttn_Normal : _prevBttn_Disabled;
        }

        private void NextButton_MouseDown(object sender, MouseEventArgs e)
        {
            _nextMonthButton.Image = _nextMonthButton.Enabled ? _nextBttn_Pressed : _nextBttn_Disabled;
        }

        private void NextButton_MouseUp(object sender, MouseEventArgs e)
        {
            _nextMonthButton.Image = _nextMonthButton.Enabled ? _nextBttn_Normal : _nextBttn_Disabled;
        }

        private void NextButton_MouseLeave(object sender, EventArgs e)
        {
            _nextMonthButton.Image = _nextMonthButton.Enabled ? _nextBttn_Normal : _nextBttn_Disabled;
        }

        /// <summary>
        /// If a pending year edit changed the year, that commit already scrolled, so nothing more
        /// happens. Otherwise it counts the months from LastMonth (forward) or FirstMonth (back),
        /// scrolls when the target is in range, and keeps the day number where the month allows.
        /// With LastMonth 2024-01-31, a selected day of 31 and 1 month forward: target 2024-02-29,
        /// day min(29, 31) = 29, so 2024-02-29 is selected.
        /// </summary>
        private void ScrollMonths(bool forward, int months)
        {
            if (CommitYearEdit())
                return;
            try
            {
                DateTime target;
                int day = SelectedDate.Day;
                if (forward)
                    target = CalendarHelper.AddMonthsToDate(LastMonth, months, CalendarSystem);
                else
                    target = CalendarHelper.AddMonthsToDate(FirstMonth, -months, CalendarSystem);
                if (target >= MinDate && target <= MaxDate)
                {
                    ScrollToDate(target, false);
                }
                // The day is clamped with the Gregorian year and month of the target.
                day = Math.Min(DateTime.DaysInMonth(target.Year, target.Month), day);
                DateTime date = new DateTime(target.Year, target.Month, day);
                SelectedDate = date;
            }
            catch
            {
                // Any exception, for example when the target falls outside the supported dates,
                // scrolls back to the current first or last month.
                ScrollToDate(IsMirrored ? LastMonth : FirstMonth, false);
            }
            RefreshLayout();
        }

        /// <summary>
        /// A 3 × 2 grid pages 6 months, unless single-month scrolling is on.
        /// </summary>
        private void ScrollPage(bool forward)
        {
            int months = ScrollSingleMonth ? 1 : _calendarDimensions.Width * _calendarDimensions.Height;
            ScrollMonths(forward, months);
        }

        private void PrevButton_Click(object sender, EventArgs e)
        {
            ScrollPage(false);
        }

        private void NextButton_Click(object sender, EventArgs e)
        {
            ScrollPage(true);
        }

        /// <summary>
        /// A double click pages once more, in the same direction as a click.
        /// </summary>
        private void PrevButton_DoubleClick(object sender, EventArgs e)
        {
            ScrollPage(false);
        }

        private void NextButton_DoubleClick(object sender, EventArgs e)
        {
            ScrollPage(true);
        }

        /// <summary>
        /// Raises ClearButtonClick, then DateValueSelected with NullDate flagged as null.
        /// SelectedDate is not changed here.
        /// </summary>
        private void ClearButton_Click(object sender, EventArgs e)
        {
            OnClearButtonClick(e);
            OnDateValueSelected(new NullableDateTimeEventArgs(NullDate, true));
        }

        /// <summary>
        /// Runs the same steps as a click on the Clear button.
        /// </summary>
        internal void PerformClear()
        {
            ClearButton_Click(this, new EventArgs());
        }

        /// <summary>
        /// Forces a scroll so today's month is shown, selects today (clamped, time cut off), then
        /// raises the click and selection events with the unclamped TodayDate.
        /// </summary>
        private void TodayButton_Click(object sender, EventArgs e)
        {
            ScrollToDate(TodayDate, true);
            SelectedDate = TodayDate;
            OnTodayButtonClick(e);
            OnDateValueSelected(new NullableDateTimeEventArgs(TodayDate, false));
        }

        /// <summary>
        /// NullDate passes through. A date outside the range returns the bound itself, time
        /// included. A date inside the range loses its time: 2024-05-06 15:30 becomes 2024-05-06
        /// 00:00.
        /// </summary>
        private DateTime ClampDate(DateTime date)
        {
            if (date == NullDate)
                return date;
            if (date < MinDate)
                return MinDate;
            if (date > MaxDate)
                return MaxDate;
            date = new DateTime(date.Year, date.Month, date.Day);
            return date;
        }

        /// <summary>
        /// Rebuilds both header menus. Month numbers 1 to 13 cover calendars with a thirteenth
        /// month; empty names are skipped, and each item's Tag holds its month number. Era items,
        /// except era 0, are added only for JapaneseCalendarEx.
        /// </summary>
        private void BuildHeaderMenus()
        {
            _monthsHeader.Items.Clear();
            for (int month = 1; month <= 13; month++)
            {
                string monthName = CalendarHelper.GetMonthNameByNumber(month, CalendarSystem, CurrentCulture);
                if (!string.IsNullOrEmpty(monthName))
                {
                    ToolStripMenuItem item = new ToolStripMenuItem();
                    item.Text = monthName;
                    item.Tag = month;
                    item.Click += MonthMenuItem_Click;
                    _monthsHeader.Items.Add(item);
                }
            }
            _erasHeader.Items.Clear();
            if (CalendarSystem is JapaneseCalendarEx)
            {
                foreach (EraInfo era in ((JapaneseCalendarEx)CalendarSystem).ErasInfo)
                {
                    if (era.Era != 0)
                    {
                        ToolStripMenuItem item = new ToolStripMenuItem();
                        item.Text = era.EraName;
                        item.Tag = era.Era;
                        item.Click += EraMenuItem_Click;
                        _erasHeader.Items.Add(item);
                    }
                }
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CultureInfo CurrentCulture
        {
            // When unset, follows the thread's current culture on every read.
            get
            {
                if (_currentCulture == null)
                    return CultureInfo.CurrentCulture;
                return _currentCulture;
            }
            // Copies the culture to the months and rebuilds the header menus with its month names.
            set
            {
                _currentCulture = value;
                SetMonthsProperty("CurrentCulture", CurrentCulture);
                BuildHeaderMenus();
            }
        }

        /// <summary>
        /// Explicit calendar if set, otherwise the culture's calendar.
        /// </summary>
        internal System.Globalization.Calendar CalendarSystem
        {
            get
            {
                if (_calendar == null)
                    return CurrentCulture.Calendar;
                return _calendar;
            }
            // Narrows any explicit bounds to the new calendar before the months receive it, then
            // rebuilds the header menus.
            set
            {
                _calendar = value;
                ClampRangeToCalendar();
                SetMonthsProperty("Calendar", _calendar);
                BuildHeaderMenus();
            }
        }

        /// <summary>
        /// Only explicit bounds are narrowed, and both effective bounds are copied to the months.
        /// </summary>
        private void ClampRangeToCalendar()
        {
            if (_minDate.HasValue && _minDate.Value < _calendar.MinSupportedDateTime)
            {
                _minDate = _calendar.MinSupportedDateTime;
            }
            if (_maxDate.HasValue && _maxDate.Value > _calendar.MaxSupportedDateTime)
            {
                _maxDate = _calendar.MaxSupportedDateTime;
            }
            SetMonthsProperty("MinDate", MinDate);
            SetMonthsProperty("MaxDate", MaxDate);
        }

        /// <summary>
        /// Limits the editor to the years of MinDate and MaxDate in CalendarSystem and reverts bad
        /// input without a message. The fallback year is the current year, clamped into that range.
        /// Four digits at most.
        /// </summary>
        private void InitializeYearEdit()
        {
            _yearEdit.PostValidation.Intervals.Add(new ValueInterval(CalendarHelper.GetYear(MinDate, CalendarSystem), CalendarHelper.GetYear(MaxDate, CalendarSystem), true, true));
            _yearEdit.ErrorInfo.ShowErrorMessage = false;
            int year = DateTime.Now.Year;
            if (year < CalendarHelper.GetYear(MinDate, CalendarSystem))
            {
                year = CalendarHelper.GetYear(MinDate, CalendarSystem);
            }
            if (year > CalendarHelper.GetYear(MaxDate, CalendarSystem))
            {
                year = CalendarHelper.GetYear(MaxDate, CalendarSystem);
            }
            _yearEdit.ErrorInfo.ValueOnError = year;
            _yearEdit.ErrorInfo.ErrorAction = ErrorActionEnum.SetValueOnError;
            _yearEdit.MaxLength = 4;
            _yearEdit.VisibleButtons = DropDownControlButtonFlags.UpDown;
            _yearEdit.AutoSize = false;
            _yearEdit.DataType = typeof(int);
            _yearEdit.FormatType = FormatTypeEnum.Integer;
            _yearEdit.Leave += YearEdit_Leave;
            _yearEdit.Font = TitleFont;
        }

        /// <summary>
        /// Leaving the year editor commits its value.
        /// </summary>
        private void YearEdit_Leave(object sender, EventArgs e)
        {
            CommitYearEdit();
        }

        /// <summary>
        /// Keeps both arrow images in step with their enabled state.
        /// </summary>
        private void ArrowButton_EnabledChanged(object sender, EventArgs e)
        {
            _prevMonthButton.Image = _prevMonthButton.Enabled ? _prevBttn_Normal : _prevBttn_Disabled;
            _nextMonthButton.Image = _nextMonthButton.Enabled ? _nextBttn_Normal : _nextBttn_Disabled;
        }

        /// <summary>
        /// Only acts while the editor is open. It reads the value, removes the editor and, when the
        /// year differs from the one saved in Tag when editing began, scrolls by whole years. For
        /// example, 2024 to 2021 scrolls back 36 months. Returns true when it scrolled, so callers
        /// skip their own action.
        /// </summary>
        internal bool CommitYearEdit()
        {
            if (_yearEdit.Parent != null)
            {
                _yearEdit.UpdateValueWithCurrentText();
                int newYear = (int)_yearEdit.Value;
                int oldYear = (int)_yearEdit.Tag;
                Controls.Remove(_yearEdit);
                if (oldYear != newYear)
                {
                    bool forward = oldYear < newYear;
                    int months = Math.Abs((newYear - oldYear) * 12);
                    ScrollMonths(forward, months);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The chosen month number is compared with the month of the title the menu opened from.
        /// Shown month 3 and chosen 11 scroll 8 months forward. ScrollMonths counts from FirstMonth
        /// or LastMonth, not from that title.
        /// </summary>
        private void MonthMenuItem_Click(object sender, EventArgs e)
        {
            int newMonth = (int)((ToolStripItem)sender).Tag;
            int oldMonth = CalendarHelper.GetMonth(((C1OneMonthCalendar.MonthYearLabel)_monthsHeader.SourceControl).Date, CalendarSystem);
            if (newMonth != oldMonth)
            {
                int months = Math.Abs(newMonth - oldMonth);
                bool forward = newMonth > oldMonth;
                ScrollMonths(forward, months);
            }
        }

        /// <summary>
        /// Takes the current era from the first shown month. If that matches the chosen era but the
        /// selection lies in another era in the same month, the selection's era is used. The month
        /// count is the distance from the first shown month to the month after the era start: with
        /// the first month 2024-05 and an era start in 2019-05, 24293 − 24234 = 59.
        /// </summary>
        private void EraMenuItem_Click(object sender, EventArgs e)
        {
            if (CalendarSystem is JapaneseCalendarEx)
            {
                JapaneseCalendarEx japaneseCalendar = (JapaneseCalendarEx)CalendarSystem;
                int newEra = (int)((ToolStripItem)sender).Tag;
                int currentEra = CalendarSystem.GetEra(_firstMonth);
                if (currentEra == newEra)
                {
                    int selectedEra = CalendarSystem.GetEra(SelectedDate);
                    if (selectedEra != currentEra && _firstMonth.Year == SelectedDate.Year && _firstMonth.Month == SelectedDate.Month)
                    {
                        currentEra = selectedEra;
                    }
                }
                if (currentEra != newEra)
                {
                    EraInfo eraInfo = japaneseCalendar.GetEraInfo(newEra);
                    int months = Math.Abs(_firstMonth.Year * 12 + _firstMonth.Month - (eraInfo.StartTime.Year * 12 + eraInfo.StartTime.Month + 1));
                    bool forward = currentEra < newEra;
                    ScrollMonths(forward, months);
                }
            }
        }

        /// <summary>
        /// A left click on a month title first commits any open year edit, then acts on the part
        /// hit: Insert opens the month menu, ReadOnly the era menu, Overwrite the year editor.
        /// </summary>
        private void MonthLabel_MouseDown(object sender, MouseEventArgs e)
        {
            if (CommitYearEdit())
                return;
            if (e.Button != MouseButtons.Left)
                return;
            C1OneMonthCalendar.MonthYearLabel titleLabel = (C1OneMonthCalendar.MonthYearLabel)sender;
            if (titleLabel == null)
                return;
            titleLabel.MeasureRanges();
            EditMode2 hit = titleLabel.GetHitTest(e.X, e.Y);
            if (hit == EditMode2.Insert)
            {
                _monthsHeader.Show(titleLabel, new Point(e.X, e.Y));
                return;
            }
            if (hit == EditMode2.ReadOnly)
            {
                _erasHeader.Show(titleLabel, new Point(e.X, e.Y));
                return;
            }
            if (hit == EditMode2.Overwrite)
            {
                // Converts the title's year area to this control's coordinates. It is made at
                // least 18 pixels high and centered: a height of 14 grows to 18 and moves up 2. It
                // is also widened for the spin buttons.
                Rectangle bounds = titleLabel.YearRect;
                bounds = titleLabel.RectangleToScreen(bounds);
                bounds = RectangleToClient(bounds);
                int height = Math.Max(18, bounds.Height + 2);
                bounds.Y -= (height - bounds.Height) / 2;
                bounds.Height = height;
                bounds.X -= 3;
                bounds.Width += SystemInformation.HorizontalScrollBarArrowWidth + 10;
                _yearEdit.Bounds = bounds;
                _yearEdit.VisualStyleBaseStyle = VisualStyleBaseStyle;
                _yearEdit.VisualStyle = VisualStyle;
                Controls.Add(_yearEdit);
                _yearEdit.BringToFront();
                int year = CalendarHelper.GetYear(titleLabel.Date, CalendarSystem);
                _yearEdit.Value = year;
                _yearEdit.ErrorInfo.ValueOnError = year;
                // The starting year is kept in Tag so CommitYearEdit can tell whether it changed.
                _yearEdit.Tag = year;
                _yearEdit.Focus();
            }
        }

        /// <summary>
        /// Font-based autoscaling with a 6 × 13 base, and a zero size until RefreshLayout computes
        /// the real one.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "DateEditMonthCalendar";
            Size = new Size(0, 0);
            ResumeLayout(false);
        }
        #endregion //Implementation

        #region Themes
        /// <summary>
        /// True only while a custom theme applied by ThemeChanged is active.
        /// </summary>
        bool IThemeHost.UseTheme
        {
            get { return _useTheme; }
        }

        /// <summary>
        /// Every property name is allowed.
        /// </summary>
        bool IThemeHost.CanChangeProperty(string propertyName)
        {
            return true;
        }

        ThemeProxy IThemeHost.ThemeProxy
        {
            get { return _themeProxy; }
        }

        /// <summary>
        /// Unset means the default path; the setter takes any string, including null, which
        /// restores the default.
        /// </summary>
        internal string ThemePath
        {
            get
            {
                if (_themePath == null)
                    return DateEditMonthCalendar.DefaultThemePath;
                return _themePath;
            }
            set { _themePath = value; }
        }

        /// <summary>
        /// Applies the theme as a custom style.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
            ThemeChanged(theme, VisualStyle.Custom);
        }

        /// <summary>
        /// Three cases. A null theme resets the border and font state, passes null to child buttons
        /// and labels, and applies the given style. A theme with Custom builds the control if
        /// needed and applies the theme's values. A theme with any other style drops the theme and
        /// uses that style.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme, VisualStyle visualStyle)
        {
            VisualStyle2 style;
            VisualStyle2.Create(theme, ThemePath, out _themeProxy, out style);
            if (theme == null)
            {
                _useTheme = false;
                _borderColor = SystemColors.ControlLightLight;
                _themeFont = null;
                foreach (Control control in Controls)
                {
                    if (control is C1Button)
                    {
                        ((C1Button)control).ThemeChanged(theme);
                    }
                    if (control is C1Label)
                    {
                        ((C1Label)control).ThemeChanged(theme);
                    }
                }
                VisualStyle = visualStyle;
                if (VisualStyle == VisualStyle.Custom)
                {
                    // Reapplies the renderer's Custom theme after the style is set.
                    _renderer.ApplyTheme(this);
                }
            }
            else if (visualStyle == VisualStyle.Custom)
            {
                SuspendLayout();
                if (!_constructed)
                {
                    Initialize();
                }
                // Passing through another style makes the VisualStyle setter run its full switch;
                // a plain Custom-to-Custom assignment would be skipped by its equality check.
                VisualStyle = VisualStyle.Office2010Blue;
                VisualStyle = VisualStyle.Custom;
                _useTheme = true;
                // The font key sits at the editor root, outside ThemePath. Without it, a font
                // taken from an earlier theme is reverted.
                if (_themeProxy.HasValue("GaldaZoLegacy\\C1DateEdit\\Font"))
                {
                    Font = _themeFont = _themeProxy.GetFont("GaldaZoLegacy\\C1DateEdit\\Font");
                }
                else
                {
                    ResetThemeFont();
                }
                if (_themeProxy.HasValue(ThemePath + "BackColor"))
                {
                    Color backColor = _themeProxy.GetColor(ThemePath + "BackColor");
                    // A transparent back color from the theme is ignored, so the current back
                    // color stays.
                    if (backColor != Color.Transparent)
                    {
                        BackColor = backColor;
                    }
                }
                BackgroundImage = _themeProxy.GetImage(ThemePath + "BackgroundImage", (Image)null);
                if (_themeProxy.HasValue(ThemePath + "BackgroundImageLayout"))
                {
                    BackgroundImageLayout = _themeProxy.GetEnum<ImageLayout>(ThemePath + "BackgroundImageLayout", ImageLayout.None);
                }
                if (_themeProxy.HasValue(ThemePath + "BorderColor"))
                {
                    _borderColor = _themeProxy.GetColor(ThemePath + "BorderColor");
                }
                // Child buttons and labels read their theme values from sub-paths under ThemePath.
                foreach (Control control in Controls)
                {
                    if (control is C1Button)
                    {
                        ((C1Button)control).RootPath = ThemePath + "Buttons\\";
                        ((C1Button)control).ThemeChanged(theme);
                    }
                    if (control is C1Label)
                    {
                        ((C1Label)control).ThemePath = ThemePath + "Label\\";
                        ((C1Label)control).ThemeChanged(theme);
                    }
                }
                if (_themeProxy.HasValue(ThemePath + "ArrowColor"))
                {
                    ArrowColor = _themeProxy.GetColor(ThemePath + "ArrowColor");
                }
                if (_themeProxy.HasValue(ThemePath + "DayNamesColor"))
                {
                    DayNamesColor = _themeProxy.GetColor(ThemePath + "DayNamesColor");
                }
                if (_themeProxy.HasValue(ThemePath + "ForeColor"))
                {
                    ForeColor = _themeProxy.GetColor(ThemePath + "ForeColor");
                }
                if (_themeProxy.HasValue(ThemePath + "SelectionBackColor"))
                {
                    SelectionBackColor = _themeProxy.GetColor(ThemePath + "SelectionBackColor");
                }
                if (_themeProxy.HasValue(ThemePath + "SelectionForeColor"))
                {
                    SelectionForeColor = _themeProxy.GetColor(ThemePath + "SelectionForeColor");
                }
                if (_themeProxy.HasValue(ThemePath + "TitleBackColor"))
                {
                    TitleBackColor = _themeProxy.GetColor(ThemePath + "TitleBackColor");
                }
                if (_themeProxy.HasValue(ThemePath + "TitleForeColor"))
                {
                    TitleForeColor = _themeProxy.GetColor(ThemePath + "TitleForeColor");
                }
                if (_themeProxy.HasValue(ThemePath + "TodayBorderColor"))
                {
                    TodayBorderColor = _themeProxy.GetColor(ThemePath + "TodayBorderColor");
                }
                if (_themeProxy.HasValue(ThemePath + "TrailingForeColor"))
                {
                    TrailingForeColor = _themeProxy.GetColor(ThemePath + "TrailingForeColor");
                }
                if (_themeProxy.HasValue(ThemePath + "TitleHeight"))
                {
                    TitleHeight = _themeProxy.GetInt(ThemePath + "TitleHeight");
                }
                // Title and day-name fonts default to the control font when the theme gives none.
                if (_themeProxy.HasValue(ThemePath + "TitleFont"))
                    TitleFont = _themeProxy.GetFont(ThemePath + "TitleFont");
                else
                    TitleFont = Font;
                if (_themeProxy.HasValue(ThemePath + "DayNamesFont"))
                    DayNamesFont = _themeProxy.GetFont(ThemePath + "DayNamesFont");
                else
                    DayNamesFont = Font;
                ResumeLayout();
            }
            else
            {
                // Any theme proxy is dropped and the plain visual style takes over.
                _useTheme = false;
                _borderColor = SystemColors.ControlLightLight;
                VisualStyle = visualStyle;
                _themeProxy = null;
            }
            Invalidate();
        }

        /// <summary>
        /// Reverts Font only while it still equals the last theme font; a font set since then is
        /// kept. Inside a DropDownForm with an owner, the owner's font is used; otherwise the
        /// default control font.
        /// </summary>
        private void ResetThemeFont()
        {
            if (Font.Equals(_themeFont))
            {
                DropDownForm dropDownForm = FindForm() as DropDownForm;
                Font = dropDownForm != null && dropDownForm.OwnerControl != null ? dropDownForm.OwnerControl.Font : Control.DefaultFont;
            }
            _themeFont = null;
        }
        #endregion //Themes
    }
}
