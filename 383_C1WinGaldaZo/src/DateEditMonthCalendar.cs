/*
 * Implements a drop-down month calendar built from a grid of up to twelve C1OneMonthCalendar
 * children, with previous and next arrow picture boxes, Today and Clear buttons, an optional today
 * label, month and era context menus and an in-place year editor. Construction only registers the
 * UI strings and a System-style renderer. The children and their handlers are built by
 * PostInitialize, which runs when the control first becomes visible or when a theme is applied,
 * and most update helpers return early until _initialized is set. Property setters store a value
 * and push it by name to every child through _updateAllCalendars. Navigation from keys, arrows,
 * menus and child clicks ends in SelectedDate, which clamps the date, repositions the months in
 * _updateCalendars and resizes the control in _updateLayout, raising DateValueChanged,
 * DateValueSelected or MonthChanged on the way.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using C1.Util.Win;
using C1.Win.GaldaZo.Localization;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Shared;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// Represents a month calendar for use in the <see cref="DateEdit"/> control.
    /// </summary>
    [ToolboxItem(false)]
    public class DateEditMonthCalendar : ContainerControl, IDisposable, IC1ThemeControlEx
    {
        #region ** fields

        /// <summary>
        /// Theme key prefix that RootPath returns when no path was assigned; ThemeChanged appends
        /// names such as BackColor, Buttons\ and Label\ to it to look up themed values.
        /// </summary>
        internal const string sDefaultThemeRootPath = "GaldaZo\\C1DateEdit\\Calendar\\";
        private string _rootPath;
        /// <summary>
        /// Marks an empty date. SelectedDate, TodayDate and the first and last month fields start
        /// at this value, and every test for an empty date is an equality comparison against it.
        /// </summary>
        private static DateTime _noDate = new DateTime(2000, 11, 11, 23, 59, 59, 999);
        /// <summary>
        /// Localizable texts for the buttons; entry 0 feeds TodayText and entry 1 feeds ClearText,
        /// both in PreInitialize and whenever the collection changes.
        /// </summary>
        private UIStrings _uiStrings = new UIStrings();
        /// <summary>
        /// Null means CurrentCulture falls back to the thread's current culture on every read.
        /// </summary>
        private CultureInfo _currentCulture;
        /// <summary>
        /// Null means the Calendar property falls back to CurrentCulture.Calendar, so changing the
        /// culture also changes the calendar used for month arithmetic.
        /// </summary>
        private System.Globalization.Calendar _calendar;
        /// <summary>
        /// Width is the number of month columns and Height the number of rows; _omcs is allocated
        /// with the same shape, and SetCalendarDimensions keeps Width times Height at 12 or less.
        /// </summary>
        private Size _calendarDimensions = new Size(1, 1);
        private DateTime _selectedDate = NoDate;
        /// <summary>
        /// Number of months added to the selected date before the months are laid out; it only
        /// takes effect on the next _updateCalendars call that passes it, since the setter itself
        /// repaints nothing.
        /// </summary>
        private int _currentMonthDisplayOffset;
        /// <summary>
        /// First day of the first fully shown month and last day of the last one, recomputed at the
        /// end of _updateCalendars; UpdatePrevNextEnabled and ShiftMonth measure navigation from
        /// these two values.
        /// </summary>
        private DateTime _firstMonth = NoDate;
        private DateTime _lastMonth = NoDate;
        /// <summary>
        /// While this holds NoDate, TodayDate reports DateTime.Today, so the displayed today moves
        /// with the clock.
        /// </summary>
        private DateTime _todayDate = NoDate;
        /// <summary>
        /// Color.Empty in these appearance fields means no value of the user's own; the matching
        /// getters then fall back to the renderer's default for the current visual style.
        /// </summary>
        private Color _backBaseColor = Color.Empty;
        private Color _foreBaseColor = Color.Empty;

        private Color _selectionFore = Color.Empty;
        private Color _selectionBack = Color.Empty;
        private Color _titleFore = Color.Empty;
        private Color _titleBack = Color.Empty;
        private Color _line = Color.Empty;
        private Color _arrow = Color.Empty;
        private Color _todayBorderColor = Color.Empty;
        private Color _trailingFore = Color.Empty;
        private Color _dayNamesColor = Color.Empty;
        /// <summary>
        /// The unthemed border color; OnPaint reuses the system pen while the field still equals
        /// this value and creates a pen only for a themed border color.
        /// </summary>
        private Color _borderColor = SystemColors.ControlLightLight;

        /// <summary>
        /// Set once by PostInitialize and never cleared; _updateControls, _updateLayout,
        /// _updateCalendars, _updateAllCalendars, OnLayout and the SelectedDate setter all do
        /// nothing while it is false.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Re-entrancy guard for the VisualStyle setter, because resetting or updating renderer
        /// properties can run property setters that call VsrHelper.SetVisualStyle on this control
        /// again.
        /// </summary>
        private bool _visualStyleChanging;
        /// <summary>
        /// True while the renderer resets properties or UpdateColors copies colors to the base
        /// control; OnBackColorChanged then skips the base event so these internal writes do not
        /// surface as user changes.
        /// </summary>
        private bool _visualPropsReseting;
        /// <summary>
        /// Owning calendar told about button visibility and caption changes; it can be null, in
        /// which case those notifications are simply not sent.
        /// </summary>
        private BaseCalendar _baseCalendar;
        private VisualStyle _visualStyle;
        /// <summary>
        /// Source of every default color, font and size, of the arrow drawing and of the
        /// ArrowOnCaption and PageByOneMonth flags; it is replaced whenever the base visual style
        /// changes.
        /// </summary>
        private IVsrMonthCalendar _visualStyleRenderer;
        /// <summary>
        /// Watches the ambient VisualStyle value; while it can apply, ResetVisualStyle leaves the
        /// style alone and ShouldSerializeVisualStyle reports nothing to persist.
        /// </summary>
        private AmbientPropertyWatcher _ambientVisualStyleMonitor;
        // public properties
        private Day _firstDayOfWeek = Day.Default;
        /// <summary>
        /// Caption format string; children receive it under their TitleFormat property name, not
        /// CaptionFormat.
        /// </summary>
        private string _captionFormat = "";
        /// <summary>
        /// Stored day name length; it is reported only when it is the style's value or when
        /// ShouldSerializeDayNameLength says it is the user's own, otherwise the renderer default
        /// wins.
        /// </summary>
        private int _dayNameLength = 1;
        /// <summary>
        /// Widest and tallest preferred month size found by the last _calcSize run; OnLayout uses
        /// the width to centre each row, so _calcSize must run before layout.
        /// </summary>
        private Size _maxCalendarSize = Size.Empty;
        private System.Globalization.CalendarWeekRule _calendarWeekRule = CalendarWeekRule.FirstDay;
        private bool _showWeekNumbers;
        private bool _showTodayButton = true;
        private bool _showClearButton = true;
        private bool _showTodayCircle = true;
        // days controls
        C1OneMonthCalendar[,] _omcs;
        /// <summary>
        /// Null means MinDate reports the active calendar's earliest supported date; _maxDate
        /// likewise falls back to the latest supported date.
        /// </summary>
        private DateTime? _minDate = null;
        private DateTime? _maxDate = null;
        /// <summary>
        /// Zero means TitleHeight falls back to the renderer; GetTitleHeight treats stored values
        /// of 1000 and above as a request to scale the title font height.
        /// </summary>
        private int _titleHeight;
        private Font _titleFont;
        private Font _dayNamesFont;

        // bolded and disabled dates
        private ArrayList _boldedDates = new ArrayList();
        /// <summary>
        /// These lists hold boxed DateTime values; the array properties copy them out, and every
        /// change is pushed to all children so each month repaints its bold or disabled days.
        /// </summary>
        private ArrayList _annuallyBoldedDates = new ArrayList();
        private ArrayList _monthlyBoldedDates = new ArrayList();
        private ArrayList _disabledDates = new ArrayList();

        // arrows controls
        private PictureBox _prev = new PictureBox();
        /// <summary>
        /// The two arrow boxes are always in Controls after _updateControls; their images and sizes
        /// come from _updateArrowImages and their Enabled state from UpdatePrevNextEnabled.
        /// </summary>
        private PictureBox _next = new PictureBox();
        /// <summary>
        /// Cached arrow images for the normal, disabled and pressed states, rebuilt by
        /// _updateArrowImages; in bitmap mode the pressed image is the same object as the normal
        /// one.
        /// </summary>
        private Image _prevArrowNormal;
        private Image _nextArrowNormal;
        private Image _prevArrowDisabled;
        private Image _nextArrowDisabled;
        private Image _prevArrowPressed;
        private Image _nextArrowPressed;
        /// <summary>
        /// Guards _updateArrowImages against itself, because resizing an arrow box raises Resize,
        /// whose handler calls _updateArrowImages again.
        /// </summary>
        private bool _resizingArrow;
        /// <summary>
        /// Horizontal gap in pixels between month columns, used both by _calcSize and by the
        /// centring arithmetic in OnLayout.
        /// </summary>
        private const int _xgap = 5;
        private const int _ygap = 3;
        /// <summary>
        /// When true, _updateControls adds the today label below the grid and _calcSize reserves
        /// its height.
        /// </summary>
        private bool _showToday;
        private C1Button _today = new C1Button(true);
        private C1Button _clear = new C1Button(true);
        private Label _todayLabel = new Label();
        /// <summary>
        /// Lists month names for the calendar in use; Month_MouseDown shows it when a caption's
        /// month part is clicked, and each item's Tag holds its month number.
        /// </summary>
        private ContextMenuStrip _monthMenu = new ContextMenuStrip();
        private ContextMenuStrip _eraMenu = new ContextMenuStrip();
        /// <summary>
        /// Added to Controls only while a year is being edited; a non-null Parent therefore means
        /// editing is open, and its Tag stores the year it started with.
        /// </summary>
        private C1NumericEdit _yearUpDown = new C1NumericEdit();
        /// <summary>
        /// Kept apart from the base control's RightToLeft; it mirrors the layout only when
        /// RightToLeftLayout is also true, as RightToLeftInternal checks.
        /// </summary>
        private RightToLeft _rightToLeft = RightToLeft.Inherit;
        private IContainer components;

        /// <summary>
        /// Exposes the empty-date marker to the rest of the assembly so owners can compare against
        /// the same value.
        /// </summary>
        internal static DateTime NoDate
        {
            get { return _noDate; }
        }

        /// <summary>
        /// Stores the owning calendar, which may be null, and does only the string and renderer
        /// setup; children and handlers wait for PostInitialize.
        /// </summary>
        internal DateEditMonthCalendar(BaseCalendar baseCalendar)
        {
            _baseCalendar = baseCalendar;
            PreInitialize();
        }
        #endregion

        #region ** initializing and terminating
        /// <summary>
        /// Initializes a new instance of the <see cref="DateEditMonthCalendar"/> class.
        /// </summary>
        public DateEditMonthCalendar() : this(null)
        {
        }

        /// <summary>
        /// Explicit IDisposable implementation. It detaches the base calendar, empties Controls,
        /// then runs Dispose(bool), which detaches the UI string handler.
        /// </summary>
        void IDisposable.Dispose()
        {
            // Dropping the owner first means the visibility notifications in
            // OnTodayButtonVisibilityChanged and OnClearButtonVisibilityChanged stop reaching it
            // during teardown.
            if (_baseCalendar != null)
                _baseCalendar = null;
            // Detaching the children before base.Dispose means the base container does not dispose
            // them through the Controls collection.
            Controls.Clear();
            base.Dispose();
        }

        // This method is supposed to be called only once 
        // on the singleton instance of the control before it's inserted
        // into DropDownForm
        private void PreInitialize()
        {
            // Starts with the renderer for VisualStyle.System, which is what VisualStyleBaseStyle
            // reports and what its DefaultValue attribute declares.
            _visualStyleRenderer = (IVsrMonthCalendar)VisualStyleDescriptor.GetRenderer(GetType(), VisualStyle.System, null);
            _ambientVisualStyleMonitor = new AmbientPropertyWatcher(this, "VisualStyle");
            // CalendarUIStrings is a two-column table of key and value, so Length / 2 is its row
            // count; a table with 2 rows has Length 4 and runs the loop twice.
            for (int i = 0; i < GaldaZo.GaldaZoStrings.CalendarUIStrings.Length / 2; i++)
            {
                _uiStrings.AddInOrder(GaldaZoStrings.CalendarUIStrings[i, 0],
                                 GaldaZoStrings.CalendarUIStrings[i, 1], GaldaZoStrings.strUIStringDescription);
            }

            // Lets a localized text change reach the buttons and the owner's captions through
            // UIStringsCollectionChanged; Dispose(bool) detaches this handler.
            _uiStrings.CollectionChanged += new EventHandler(UIStringsCollectionChanged);

            // TodayText calls _updateLayout, which returns at once here because _initialized is
            // still false; ClearText checks the flag itself.
            TodayText = _uiStrings.GetValueAt(0);
            ClearText = _uiStrings.GetValueAt(1);
        }

        // This method should be called once per the singleton instance of the control
        // - when it's inserted into a DropDownForm
        internal void PostInitialize()
        {
            // Makes the method idempotent, since both OnVisibleChanged and ThemeChanged may call
            // it.
            if (_initialized)
                return;

            _initialized = true;
            // Marks the control as able to take focus, which ProcessCmdKey relies on to receive
            // arrow, Home, End and Return keys.
            SetStyle(ControlStyles.Selectable, true);

            // Layout stays suspended while children are created and placed so that OnLayout runs
            // once, at ResumeLayout(true) below.
            SuspendLayout();
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // The year editor's allowed interval and fallback year are taken from MinDate, MaxDate
            // and Calendar as they stand at this moment.
            CreateYearUpDown();

            // One pixel of padding matches the one-pixel border that OnPaint draws around the
            // client rectangle.
            Padding = new Padding(1);
            AutoSize = false;

            // Both buttons size themselves to their text, and OnLayout and _calcSize read their
            // PreferredSize to place them side by side.
            _today.AutoSize = true;
            _today.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _today.Click += new EventHandler(_today_Click);

            _clear.AutoSize = true;
            _clear.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _clear.Click += new EventHandler(_clear_Click);

            _todayLabel.AutoSize = false;
            // Clicking the today label behaves exactly like the Today button, since both are wired
            // to _today_Click.
            _todayLabel.Click += new EventHandler(_today_Click);
            _todayLabel.TextAlign = ContentAlignment.MiddleCenter;
            _todayLabel.Paint += new PaintEventHandler(_todayLabel_Paint);

            // Order matters: _updateControls creates the _omcs grid, and _updateLayout then
            // measures it through _calcSize, which would dereference a null grid if the calls were
            // swapped.
            _updateControls();
            _updateLayout();

            // create context menus

            CreateContextMenu();

            // configure the controls to default properties
            _prev.MouseDown += new MouseEventHandler(_prev_MouseDown);
            // Mouse down, up and leave only swap the arrow image between pressed and normal; the
            // month change itself comes from Click.
            _prev.MouseUp += new MouseEventHandler(_prev_MouseUp);
            _prev.MouseLeave += new EventHandler(_prev_MouseLeave);

            // configure the controls to default properties
            _next.MouseDown += new MouseEventHandler(_next_MouseDown);
            _next.MouseUp += new MouseEventHandler(_next_MouseUp);
            _next.MouseLeave += new EventHandler(_next_MouseLeave);

            _prev.Click += new EventHandler(_prev_Click);
            _next.Click += new EventHandler(_next_Click);
            // Double-click also shifts, so a fast second click moves another page instead of being
            // swallowed.
            _prev.DoubleClick += new EventHandler(_prev_DoubleClick);
            _next.DoubleClick += new EventHandler(_next_DoubleClick);
            _prev.Resize += new EventHandler(_arrow_Resize);
            _next.Resize += new EventHandler(_arrow_Resize);
            // UpdatePrevNextEnabled toggles Enabled after each layout, and this handler swaps in
            // the normal or disabled image to match.
            _prev.EnabledChanged += PrevNext_EnabledChanged;
            _next.EnabledChanged += PrevNext_EnabledChanged;

            // ResumeLayout(true) runs OnLayout now that _initialized is true, placing the months,
            // arrows, label and buttons.
            ResumeLayout(true);
            // Runs last because the arrow images depend on ArrowColor and BackColor and set the
            // arrow box sizes that OnLayout positions.
            _updateArrowImages();
        }

        /// <summary>
        /// Releases the renderer reference and ambient watcher, drops the month grid, and detaches
        /// every handler that PostInitialize attached before handing off to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _visualStyleRenderer = null;
                if (_ambientVisualStyleMonitor != null)
                    _ambientVisualStyleMonitor.Dispose();
                _ambientVisualStyleMonitor = null;

                // The loop bounds come from _calendarDimensions, which matches the grid's shape
                // because _updateControls allocates _omcs from it.
                if (_omcs != null)
                {
                    for (int i = 0; i < _calendarDimensions.Height; i++)
                    {
                        for (int j = 0; j < _calendarDimensions.Width; j++)
                        {
                            if (_omcs[i, j] != null)
                                _omcs[i, j] = null;
                        }
                    }
                }
                _omcs = null;

                // Matches the subscription made in PreInitialize, which ran for every instance, so
                // it is removed regardless of _initialized.
                _uiStrings.CollectionChanged -= new EventHandler(UIStringsCollectionChanged);

                // The button, label and arrow handlers exist only if PostInitialize ran, so they
                // are detached only in that case.
                if (_initialized)
                {
                    _today.Click -= new EventHandler(_today_Click);
                    _clear.Click -= new EventHandler(_clear_Click);
                    _todayLabel.Click -= new EventHandler(_today_Click);
                    _todayLabel.Paint -= new PaintEventHandler(_todayLabel_Paint);

                    _prev.MouseDown -= new MouseEventHandler(_prev_MouseDown);
                    _prev.MouseUp -= new MouseEventHandler(_prev_MouseUp);
                    _prev.MouseLeave -= new EventHandler(_prev_MouseLeave);

                    _next.MouseDown -= new MouseEventHandler(_next_MouseDown);
                    _next.MouseUp -= new MouseEventHandler(_next_MouseUp);
                    _next.MouseLeave -= new EventHandler(_next_MouseLeave);

                    _prev.Click -= new EventHandler(_prev_Click);
                    _next.Click -= new EventHandler(_next_Click);
                    _prev.DoubleClick -= new EventHandler(_prev_DoubleClick);
                    _next.DoubleClick -= new EventHandler(_next_DoubleClick);
                    _prev.Resize -= new EventHandler(_arrow_Resize);
                    _next.Resize -= new EventHandler(_arrow_Resize);

                    // Clearing the menus drops the items whose Click handlers point back at this
                    // control.
                    _monthMenu.Items.Clear();
                    _eraMenu.Items.Clear();
                }
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Draws the today marker as a 23-pixel-wide rectangle in the 25-pixel left padding that
        /// OnLayout gives the label when ShowTodayCircle is set. For a label 200 by 20 with text
        /// measuring 100 by 15, x is (200 - 25 - 100) / 2 - 3 = 34, y is (20 - 15 - 2) / 2 = 1, and
        /// the height is Math.Min(16, 19) = 16.
        /// </summary>
        private void _todayLabel_Paint(object sender, PaintEventArgs e)
        {
            if (ShowTodayCircle)
            {
                var sz_f = e.Graphics.MeasureString(_todayLabel.Text, _todayLabel.Font);
                Point pnt = new Point((_todayLabel.Width - 25 - (int)sz_f.Width) / 2 - 3, (_todayLabel.Height - (int)sz_f.Height - 2) / 2);
                int c_height = Math.Min((int)sz_f.Height + 1, _todayLabel.Height - 1);
                e.Graphics.DrawRectangle(new Pen(TodayBorderColor), new Rectangle(pnt, new Size(23, c_height)));
            }
        }

        /// <summary>
        /// Both arrow boxes share this handler; the _resizingArrow guard stops the size changes
        /// made inside _updateArrowImages from recursing.
        /// </summary>
        private void _arrow_Resize(object sender, EventArgs e)
        {
            _updateArrowImages();
        }
        #endregion

        #region ** properties
        #region ** IC1 interfaces
        /// <summary>
        /// Answers ambient queries for VisualStyle; with the own style set to Custom it reports the
        /// renderer's base style instead, so callers never receive Custom from here. Any other
        /// property name yields null.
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
        #endregion

        #region ** maintenance properties


        #region currentMonthOffset
        /// <summary>
        /// Gets or sets the current month display offset.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("DateEditMonthCalendar.CurrentMonthDisplayOffset", "Gets or sets the current month display offset.")]
        [DefaultValue(0)]
        [MergableProperty(true)]
        public int CurrentMonthDisplayOffset
        {
            get
            {
                // Plain field access; no layout or month update is triggered by either accessor.
                return _currentMonthDisplayOffset;
            }
            set { _currentMonthDisplayOffset = value; }
        }
        #endregion

        #region visual style
        /// <summary>
        /// Gets or sets the visual style of the control.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Common.VisualStyle", "Gets or sets the visual style of the control.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        public VisualStyle VisualStyle
        {
            get { return _visualStyle; }
            set
            {
                // A nested assignment while a change is in progress is ignored entirely, so
                // renderer callbacks cannot start a second style switch.
                if (!_visualStyleChanging)
                {
                    _visualStyleChanging = true;

                    try
                    {
                        // Remembered to decide whether VisualStyleChanged is raised once the
                        // renderer work is done.
                        VisualStyle oldVisualStyle = _visualStyle;
                        if (_visualStyle != value)
                        {
                            _visualStyle = value;
                            SuspendLayout();
                            // Custom keeps the current renderer but asks it to reset this
                            // control's properties; _visualPropsReseting stays set meanwhile so
                            // OnBackColorChanged suppresses the base event.
                            if (_visualStyle == VisualStyle.Custom)
                            {
                                _visualPropsReseting = true;
                                try
                                {
                                    _visualStyleRenderer.ResetProperties(this);
                                }
                                finally
                                {
                                    _visualPropsReseting = false;
                                }
                            }
                            else
                            {
                                // Any named style goes through VisualStyleBaseStyle, which swaps
                                // the renderer. Its own change event is skipped because
                                // _visualStyle already equals value, so only the event raised just
                                // below fires.
                                VisualStyleBaseStyle = value;
                            }
                            ResumeLayout(false);
                            if (oldVisualStyle != _visualStyle)
                                OnVisualStyleChanged(EventArgs.Empty);
                        }
                    }
                    finally
                    {
                        // Cleared in finally so an exception from the renderer does not leave
                        // later style changes permanently blocked.
                        _visualStyleChanging = false;
                    }
                }
            }
        }

        /// <summary>
        /// Resets the VisualStyle property to it's default value.
        /// </summary>
        protected virtual void ResetVisualStyle()
        {
            // While an ambient style can apply, the property is owned by the ambient value and is
            // left untouched.
            if (_ambientVisualStyleMonitor.CanApply)
                return;
            VisualStyle = VisualStyle.Custom;
            // After moving to Custom, the watcher is asked to refresh so that an ambient value can
            // take over again.
            _ambientVisualStyleMonitor.Refresh();
        }

        /// <summary>
        /// Determines whether the VisualStyle property should be persisted.
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeVisualStyle()
        {
            // Nothing is persisted while the ambient value drives the style; otherwise only a
            // style other than Custom is written.
            if (_ambientVisualStyleMonitor.CanApply)
                return false;

            return VisualStyle != VisualStyle.Custom;
        }


        /// <summary>
        /// The style of the active renderer; Custom never appears here because the renderer is only
        /// ever created for named styles.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DefaultValue(VisualStyle.System)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public VisualStyle VisualStyleBaseStyle
        {
            get
            {
                return _visualStyleRenderer.VisualStyle;
            }
            set
            {
                // Changing the renderer is three steps in order: the old renderer resets its
                // properties, the new renderer is created for the requested style, and the new
                // renderer writes its values into this control.
                if (_visualStyleRenderer.VisualStyle != value)
                {
                    _visualPropsReseting = true;
                    _visualStyleRenderer.ResetProperties(this);
                    _visualPropsReseting = false;
                    _visualStyleRenderer = (IVsrMonthCalendar)VisualStyleDescriptor.GetRenderer(GetType(), value, null);
                    _visualStyleRenderer.UpdateProperties(this);
                }
                // Raises VisualStyleChanged only when the own VisualStyle differs from the
                // requested base style; the VisualStyle setter sets _visualStyle first, so calls
                // from there do not raise it twice.
                if (_visualStyle != value)
                    OnVisualStyleChanged(EventArgs.Empty);
            }
        }
        #endregion

        #region today date
        /// <summary>
        /// Gets or sets the value that is used by DateEditMonthCalendar as today's date.
        /// </summary>
        [C1Description("DateEditMonthCalendar.TodayDate", "Gets or sets the value that is used by DateEditMonthCalendar as today's date.")]
        public DateTime TodayDate
        {
            // An explicit value wins; otherwise the current date is read on each access, so a
            // calendar left open past midnight reports the new day.
            get { return _todayDate != NoDate ? _todayDate : DateTime.Today; }
            set
            {
                // Compares against the stored field, so assigning DateTime.Today while nothing is
                // stored still stores it and stops the getter following the clock.
                if (_todayDate != value)
                {
                    _todayDate = value;
                    _updateAllCalendars("TodayDate", value);
                }
            }
        }

        /// <summary>
        /// Determines whether thevalue of the TodayDate property should be persisted.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeTodayDate()
        {
            // Only an explicit value is persisted; the NoDate marker means the date follows the
            // system clock.
            return _todayDate != NoDate;
        }

        /// <summary>
        /// Resets the TodayDate property to its default value.
        /// </summary>
        protected void ResetTodayDate()
        {
            _todayDate = NoDate;
        }
        #endregion

        #region min date
        /// <summary>
        /// Gets or sets the minimum allowable date. The default value is DateTime.MinValue (01/01/0001).
        /// </summary>
        [C1Description("DateEditMonthCalendar.MinDate", "Gets or sets the minimum allowable date. The default value is DateTime.MinValue (01/01/0001).")]
        public DateTime MinDate
        {
            // An unset minimum follows the calendar in use, so assigning a different Calendar
            // moves the default lower bound with it.
            get { return _minDate ?? Calendar.MinSupportedDateTime; }
            set
            {
                // Comparison with a nullable: an unset _minDate never equals a real value, so the
                // first assignment always proceeds.
                if (_minDate != value)
                {
                    // Checked against the effective MaxDate, which is the calendar's last
                    // supported date when none was set, and reported with the value in short date
                    // form.
                    if (value > MaxDate)
                    {
                        throw new ArgumentOutOfRangeException("MinDate", String.Format(GaldaZo.GaldaZoStrings.errWrongMinDate, FormatDate(value)));
                    }
                    _minDate = value;
                    // A value below the calendar's range is raised to its first supported date
                    // instead of being rejected.
                    if (_minDate < Calendar.MinSupportedDateTime)
                    {
                        _minDate = Calendar.MinSupportedDateTime;
                    }

                    // set SelectedDate, _updateCalendars 
                    SelectedDate = AdjustDateForMinMax(SelectedDate);
                    // The selection is re-clamped first through the SelectedDate setter; the
                    // children then receive the clamped minimum. Before initialization both steps
                    // return early and only the field changes.
                    _updateAllCalendars("MinDate", _minDate.Value);
                }
            }
        }

        /// <summary>
        /// Formats with the thread's current culture and the short date pattern "d", not with this
        /// control's CurrentCulture, for the exception message.
        /// </summary>
        private static string FormatDate(DateTime value)
        {
            return value.ToString("d", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Determines whether thevalue of the MinDate property should be persisted.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeMinDate()
        {
            // Persisted only when a minimum was set explicitly; an unset value follows the
            // calendar.
            return _minDate != null;
        }

        /// <summary>
        /// Resets the MinDate property to its default value.
        /// </summary>
        protected void ResetMinDate()
        {
            _minDate = null;
        }
        #endregion

        #region max date
        /// <summary>
        /// Gets or sets the maximum allowable date. 
        /// </summary>
        /// <value>The maximum allowable date. The default is December 31, 9998 A.D.</value>
        [C1Description("DateEditMonthCalendar.MaxDate", "Gets or sets the maximum allowable date.")]
        public DateTime MaxDate
        {
            // An unset maximum follows the calendar's last supported date, mirroring MinDate.
            get { return _maxDate ?? Calendar.MaxSupportedDateTime; }
            set
            {
                if (_maxDate != value)
                {
                    // Rejects a maximum below the effective MinDate, with the value in the
                    // message.
                    if (value < MinDate)
                    {
                        throw new ArgumentOutOfRangeException("MaxDate", String.Format(GaldaZo.GaldaZoStrings.errWrongMaxDate, FormatDate(value)));
                    }
                    _maxDate = value;
                    // A value past the calendar's range is lowered to its last supported date
                    // instead of being rejected.
                    if (_maxDate > Calendar.MaxSupportedDateTime)
                    {
                        _maxDate = Calendar.MaxSupportedDateTime;
                    }

                    // set SelectedDate, _updateCalendars 
                    SelectedDate = AdjustDateForMinMax(SelectedDate);
                    _updateAllCalendars("MaxDate", value);
                }
            }
        }

        /// <summary>
        /// Determines whether thevalue of the MaxDate property should be persisted.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeMaxDate()
        {
            // Persisted only when a maximum was set explicitly.
            return _maxDate != null;
        }

        /// <summary>
        /// Resets the MaxDate property to its default value.
        /// </summary>
        protected void ResetMaxDate()
        {
            _maxDate = null;
        }
        #endregion

        /// <summary>
        /// True while the selection holds the NoDate marker; assigning goes through SelectedDate
        /// with NoDate, which AdjustDateForMinMax passes through unclamped.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DateIsNull
        {
            get { return _selectedDate == NoDate; }
            set { SelectedDate = NoDate; }
        }

        #region colors
        /// <summary>
        /// Gets or sets the background color of the control.
        /// </summary>
        [C1Description("DateEditMonthCalendar.BackColor", "Gets or sets the background color of the control.")]
        public new Color BackColor
        {
            // Every styled appearance getter follows the same three steps: a stored value the
            // renderer recognises as the style's own is returned while the style is not Custom; a
            // stored user value is returned next; otherwise the renderer default is used. For
            // example, Empty with the System style returns the renderer's DefaultBackground.
            get
            {
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue(this, "BackColor", _backBaseColor))
                    return _backBaseColor;
                if (ShouldSerializeBackColor())
                    return _backBaseColor;
                return _visualStyleRenderer.DefaultBackground;
            }
            set
            {
                // A value that does not match the style's own value turns the control's style into
                // Custom, so the user color is not overwritten by the next style refresh.
                if (_visualStyleRenderer.IsStyledProperty("BackColor") && !_visualStyleRenderer.PropertyHasStyleValue(this, "BackColor", value))
                    VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                // Only a real change raises BackColorChanged, whose override also rebuilds the
                // arrow images so their palette background matches.
                if (value != _backBaseColor)
                {
                    _backBaseColor = value;
                    OnBackColorChanged(EventArgs.Empty);
                }
                // The value is pushed to every month even when unchanged, so children that were
                // just rebuilt pick it up.
                _updateAllCalendars("BackColor", value);
            }
        }

        /// <summary>
        /// Determines whether thevalue of the BackColor property should be persisted.
        /// </summary>
        /// <returns></returns>
        protected internal bool ShouldSerializeBackColor()
        {
            // A value equal to the style's own is not persisted, because reapplying the style
            // reproduces it.
            if (_visualStyleRenderer.PropertyHasStyleValue(this, "BackColor", _backBaseColor))
                return false;
            return !_backBaseColor.IsEmpty;
        }

        /// <summary>
        /// Resets the BackColor property to its default value.
        /// </summary>
        protected void ResetBackColor()
        {
            // Clearing to Empty makes the getter fall back to the renderer default, and the event
            // lets the arrows be redrawn with it.
            _backBaseColor = Color.Empty;
            OnBackColorChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Gets or sets the foreground color of the control.
        /// </summary>
        [C1Description("DateEditMonthCalendar.ForeColor", "Gets or sets the foreground color of the control.")]
        public new Color ForeColor
        {
            get
            {
                // Same fallback order as BackColor, ending in the renderer's DefaultForeground.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue(this, "ForeColor", _foreBaseColor))
                    return _foreBaseColor;
                if (ShouldSerializeForeColor())
                    return _foreBaseColor;

                return _visualStyleRenderer.DefaultForeground;
            }
            set
            {
                // Same rule as BackColor: a value foreign to the style switches the style to
                // Custom before it is stored.
                if (_visualStyleRenderer.IsStyledProperty("ForeColor") && !_visualStyleRenderer.PropertyHasStyleValue(this, "ForeColor", value))
                    VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                if (value != _foreBaseColor)
                {
                    _foreBaseColor = value;

                    OnForeColorChanged(EventArgs.Empty);
                }
                // Pushed to all months after the change event, regardless of whether the value
                // changed.
                _updateAllCalendars("ForeColor", value);
            }
        }

        /// <summary>
        /// Determines whether thevalue of the ForeColor property should be persisted.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeForeColor()
        {
            // Style values are not persisted; any other non-empty color is.
            if (_visualStyleRenderer.PropertyHasStyleValue(this, "ForeColor", _foreBaseColor))
                return false;
            return !_foreBaseColor.IsEmpty;
        }

        /// <summary>
        /// Resets the ForeColor property to its default value.
        /// </summary>
        protected void ResetForeColor()
        {
            _foreBaseColor = Color.Empty;
            OnForeColorChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Gets or sets the selection foreground color.
        /// </summary>
        [C1Description("DateEditMonthCalendar.SelectionForeColor", "Gets or sets the selection foreground color.")]
        public Color SelectionForeColor
        {
            get
            {
                // Same fallback order as BackColor, ending in the renderer's
                // DefaultSelectedForeground.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue(this, "SelectionForeColor", _selectionFore))
                    return _selectionFore;
                if (ShouldSerializeSelectionForeColor())
                    return _selectionFore;
                return _visualStyleRenderer.DefaultSelectedForeground;
            }
            set
            {
                if (_visualStyleRenderer.IsStyledProperty("SelectionForeColor") && !_visualStyleRenderer.PropertyHasStyleValue(this, "SelectionForeColor", value))
                    VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                // Stored unconditionally and pushed to all months; no change event exists for this
                // property.
                _selectionFore = value;
                _updateAllCalendars("SelectionForeColor", value);
            }
        }

        /// <summary>
        /// Determines whether thevalue of the SelectionFore property should be persisted.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeSelectionForeColor()
        {
            if (_visualStyleRenderer.PropertyHasStyleValue(this, "SelectionForeColor", _selectionFore))
                return false;
            return !_selectionFore.IsEmpty;
        }

        /// <summary>
        /// Resets the SelectionFore property to its default value.
        /// </summary>
        protected void ResetSelectionForeColor()
        {
            _selectionFore = Color.Empty;
        }

        /// <summary>
        /// Gets or sets the selection background color.
        /// </summary>
        [C1Description("DateEditMonthCalendar.SelectionBackColor", "Gets or sets the selection background color.")]
        public Color SelectionBackColor
        {
            get
            {
                // Same fallback order as BackColor, ending in the renderer's
                // DefaultSelectedBackground.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue(this, "SelectionBackColor", _selectionBack))
                    return _selectionBack;
                if (ShouldSerializeSelectionBackColor())
                    return _selectionBack;
                return _visualStyleRenderer.DefaultSelectedBackground;
            }
            set
            {
                if (_visualStyleRenderer.IsStyledProperty("SelectionBackColor") && !_visualStyleRenderer.PropertyHasStyleValue(this, "SelectionBackColor", value))
                    VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _selectionBack = value;
                _updateAllCalendars("SelectionBackColor", value);
            }
        }

        /// <summary>
        /// Determines whether thevalue of the SelectionBack property should be persisted.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeSelectionBackColor()
        {
            if (_visualStyleRenderer.PropertyHasStyleValue(this, "SelectionBackColor", _selectionBack))
                return false;
            return !_selectionBack.IsEmpty;
        }

        /// <summary>
        /// Resets the SelectionBack property to its default value.
        /// </summary>
        protected void ResetSelectionBackColor()
        {
            _selectionBack = Color.Empty;
        }

        /// <summary>
        /// Gets or sets the line color.
        /// </summary>
        [C1Description("DateEditMonthCalendar.LineColor", "Gets or sets the line color.")]
        public Color LineColor
        {
            get
            {
                // Same fallback order as BackColor, ending in the renderer's DefaultLineColor.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue(this, "LineColor", _line))
                    return _line;
                if (ShouldSerializeLineColor())
                    return _line;
                return _visualStyleRenderer.DefaultLineColor;
            }
            set
            {
                if (_visualStyleRenderer.IsStyledProperty("LineColor") && !_visualStyleRenderer.PropertyHasStyleValue(this, "LineColor", value))
                    VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _line = value;
                _updateAllCalendars("LineColor", value);
            }
        }

        /// <summary>
        /// Determines whether the value of the Line property should be persisted.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeLineColor()
        {
            if (_visualStyleRenderer.PropertyHasStyleValue(this, "LineColor", _line))
                return false;
            return !_line.IsEmpty;
        }

        /// <summary>
        /// Resets the Line property to its default value.
        /// </summary>
        protected void ResetLineColor()
        {
            _line = Color.Empty;
        }

        /// <summary>
        /// Gets or sets the color of the arrows.
        /// </summary>
        [C1Description("DateEditMonthCalendar.ArrowColor", "Gets or sets the color of the arrows.")]
        public Color ArrowColor
        {
            get
            {
                // Same fallback order as BackColor, ending in the renderer's DefaultArrowColor.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue(this, "ArrowColor", _arrow))
                    return _arrow;
                if (ShouldSerializeArrowColor())
                    return _arrow;
                return _visualStyleRenderer.DefaultArrowColor;
            }
            set
            {
                if (_visualStyleRenderer.IsStyledProperty("ArrowColor") && !_visualStyleRenderer.PropertyHasStyleValue(this, "ArrowColor", value))
                    VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                // Arrows belong to this control, not to the months, so the value only triggers an
                // image rebuild instead of a push to the children.
                _arrow = value;

                // In bitmap mode the new color is written into the arrow palettes; in caption mode
                // the renderer draws the arrows, so the result depends on the renderer.
                _updateArrowImages();
            }
        }

        /// <summary>
        /// Determines whether the value of the ArrowColor property should be persisted.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeArrowColor()
        {
            if (_visualStyleRenderer.PropertyHasStyleValue(this, "ArrowColor", _arrow))
                return false;
            return !_arrow.IsEmpty;
        }

        /// <summary>
        /// Resets the ArrowColor property to its default value.
        /// </summary>
        protected void ResetArrowColor()
        {
            _arrow = Color.Empty;
        }

        /// <summary>
        /// Gets or sets the color of the border around the current date.
        /// </summary>
        [C1Description("DateEditMonthCalendar.TodayBorderColor", "Gets or sets the color of the border around the current date.")]
        public Color TodayBorderColor
        {
            get
            {
                // Same fallback order as BackColor, ending in the renderer's DefaultTodayBorder;
                // _todayLabel_Paint also reads this color for the label's marker.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue(this, "TodayBorderColor", _todayBorderColor))
                    return _todayBorderColor;
                if (ShouldSerializeTodayBorderColor())
                    return _todayBorderColor;
                return _visualStyleRenderer.DefaultTodayBorder;
            }
            set
            {
                if (_visualStyleRenderer.IsStyledProperty("TodayBorderColor") && !_visualStyleRenderer.PropertyHasStyleValue(this, "TodayBorderColor", value))
                    VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _todayBorderColor = value;
                // Months receive the color for their own today marker; the today label reads the
                // property directly when it paints.
                _updateAllCalendars("TodayBorderColor", value);
            }
        }

        /// <summary>
        /// Determines whether thevalue of the TodayBorder property should be persisted.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeTodayBorderColor()
        {
            if (_visualStyleRenderer.PropertyHasStyleValue(this, "TodayBorderColor", _todayBorderColor))
                return false;
            return !_todayBorderColor.IsEmpty;
        }

        /// <summary>
        /// Resets the TodayBorder property to its default value.
        /// </summary>
        protected void ResetTodayBorderColor()
        {
            _todayBorderColor = Color.Empty;
        }

        /// <summary>
        /// Gets or sets a value indicating the color of days in months that are not fully displayed in the control.
        /// </summary>
        [C1Description("DateEditMonthCalendar.TrailingForeColor", "Gets or sets a value indicating the color of days in months that are not fully displayed in the control.")]
        public Color TrailingForeColor
        {
            get
            {
                // Same fallback order as BackColor, ending in the renderer's
                // DefaultOtherMonthForeground.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue(this, "TrailingForeColor", _trailingFore))
                    return _trailingFore;
                if (ShouldSerializeTrailingForeColor())
                    return _trailingFore;
                return _visualStyleRenderer.DefaultOtherMonthForeground;
            }
            set
            {
                if (_visualStyleRenderer.IsStyledProperty("TrailingForeColor") && !_visualStyleRenderer.PropertyHasStyleValue(this, "TrailingForeColor", value))
                    VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _trailingFore = value;

                _updateAllCalendars("TrailingForeColor", value);
            }
        }

        /// <summary>
        /// Determines whether thevalue of the TrailingFore property should be persisted.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeTrailingForeColor()
        {
            if (_visualStyleRenderer.PropertyHasStyleValue(this, "TrailingForeColor", _trailingFore))
                return false;
            return !_trailingFore.IsEmpty;
        }

        /// <summary>
        /// Resets the TrailingFore property to its default value.
        /// </summary>
        protected void ResetTrailingForeColor()
        {
            _trailingFore = Color.Empty;
        }

        /// <summary>
        /// Gets or sets the day names' text color.
        /// </summary>
        [C1Description("DateEditMonthCalendar.DayNamesColor", " Gets or sets the day names' text color.")]
        public Color DayNamesColor
        {
            get
            {
                // Same fallback order as BackColor, ending in the renderer's DefaultDayNamesColor.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue(this, "DayNamesColor", _dayNamesColor))
                    return _dayNamesColor;
                if (ShouldSerializeDayNamesColor())
                    return _dayNamesColor;
                return _visualStyleRenderer.DefaultDayNamesColor;
            }
            set
            {
                if (_visualStyleRenderer.IsStyledProperty("DayNamesColor") && !_visualStyleRenderer.PropertyHasStyleValue(this, "DayNamesColor", value))
                    VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _dayNamesColor = value;
                _updateAllCalendars("DayNamesColor", value);
            }
        }

        /// <summary>
        /// Determines whether thevalue of the DayNameslColor property should be persisted.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeDayNamesColor()
        {
            if (_visualStyleRenderer.PropertyHasStyleValue(this, "DayNamesColor", _dayNamesColor))
                return false;
            return !_dayNamesColor.IsEmpty;
        }

        /// <summary>
        /// Resets the DayNamesColor property to its default value.
        /// </summary>
        protected void ResetDayNamesColor()
        {
            _dayNamesColor = Color.Empty;
        }

        /// <summary>
        /// Gets or sets a value indicating the background color of the title area of the calendar.
        /// </summary>
        [C1Description("DateEditMonthCalendar.TitleBackColor", "Gets or sets a value indicating the background color of the title area of the calendar.")]
        public Color TitleBackColor
        {
            get
            {
                // Same fallback order as BackColor, ending in the renderer's
                // DefaultTitleBackColor.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue(this, "TitleBackColor", _titleBack))
                    return _titleBack;
                if (ShouldSerializeTitleBackColor())
                    return _titleBack;
                return _visualStyleRenderer.DefaultTitleBackColor;
            }
            set
            {
                if (_visualStyleRenderer.IsStyledProperty("TitleBackColor") && !_visualStyleRenderer.PropertyHasStyleValue(this, "TitleBackColor", value))
                    VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _titleBack = value;
                _updateAllCalendars("TitleBackColor", value);
            }
        }

        /// <summary>
        /// Determines whether thevalue of the TitleBackColor property should be persisted.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeTitleBackColor()
        {
            if (_visualStyleRenderer.PropertyHasStyleValue(this, "TitleBackColor", _titleBack))
                return false;
            return !_titleBack.IsEmpty;
        }

        /// <summary>
        /// Resets the TitleBackColor property to its default value.
        /// </summary>
        protected void ResetTitleBackColor()
        {
            _titleBack = Color.Empty;
        }

        /// <summary>
        /// Gets or sets a value indicating the foreground color of the title area of the calendar.
        /// </summary>
        [C1Description("DateEditMonthCalendar.TitleForeColor", "Gets or sets a value indicating the foreground color of the title area of the calendar.")]
        public Color TitleForeColor
        {
            get
            {
                // Same fallback order as BackColor, ending in the renderer's
                // DefaultTitleForeColor.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue(this, "TitleForeColor", _titleFore))
                    return _titleFore;
                if (ShouldSerializeTitleForeColor())
                    return _titleFore;
                return _visualStyleRenderer.DefaultTitleForeColor;
            }
            set
            {
                if (_visualStyleRenderer.IsStyledProperty("TitleForeColor") && !_visualStyleRenderer.PropertyHasStyleValue(this, "TitleForeColor", value))
                    VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _titleFore = value;
                _updateAllCalendars("TitleForeColor", value);
            }
        }

        /// <summary>
        /// Determines whether thevalue of the TitleFore property should be persisted.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeTitleForeColor()
        {
            if (_visualStyleRenderer.PropertyHasStyleValue(this, "TitleForeColor", _titleFore))
                return false;
            return !_titleFore.IsEmpty;
        }

        /// <summary>
        /// Resets the TitleFore property to its default value.
        /// </summary>
        protected void ResetTitleForeColor()
        {
            _titleFore = Color.Empty;
        }
        #endregion
        #endregion // maintenance properties

        #region colendar properties
        /// <summary>
        /// The first day of the first fully shown month.
        /// </summary>
        [C1Description("DateEditMonthCalendar.FirstMonth", "The first day of the first fully shown month.")]
        [Browsable(false)]
        public DateTime FirstMonth { get { return _firstMonth; } }

        /// <summary>
        /// The last day of the last fully shown month.
        /// </summary>
        [C1Description("DateEditMonthCalendar.LastMonth", "The last day of the last fully shown month.")]
        [Browsable(false)]
        public DateTime LastMonth { get { return _lastMonth; } }

        /// <summary>
        /// Specifies the selected date.
        /// </summary>
        [C1Description("DateEditMonthCalendar.SelectedDate", "Specifies the selected date.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime SelectedDate
        {
            // Holds either NoDate or a date whose time part was removed by AdjustDateForMinMax.
            get { return _selectedDate; }
            set
            {
                // Clamps to MinDate and MaxDate and drops the time of day; for example 2024-03-05
                // 14:30 inside the range becomes 2024-03-05 00:00, while a date before MinDate
                // becomes MinDate itself.
                DateTime _date = AdjustDateForMinMax(value);

                // value has been set from the DateEdit's OnParentChanged
                // but the calendar wasn't initialized yet
                if (_initialized == false)
                {
                    // Stops here before PostInitialize, so a value assigned early is not stored at
                    // all.
                    return;
                }

                // SelectedDate is set correctly but we need to update calendars (test case 1 for SetSelectedDate).
                if (_selectedDate != _date || !ContainsDate(_date))
                {
                    // A new date, or one that no visible month contains, is stored, announced, and
                    // the months are repositioned around it with the current display offset.
                    _selectedDate = _date;

                    // The second argument marks the date as null when it is the NoDate sentinel
                    // or its year in the active calendar is below 2.
                    OnDateValueChanged(new NullableDateTimeEventArgs(_date, _date == NoDate || DateTimeCultureHelper.GetYear(_date, Calendar) < 2));
                    // update calendars
                    _updateCalendars(_selectedDate, true, CurrentMonthDisplayOffset);
                }
                // update SO month calendars
                if (_selectedDate != _date || !ContainsDate(_date) || value != _date)
                {
                    // Re-syncs the children when the date was just changed or when the assigned
                    // value had to be adjusted; for example 2024-03-05 14:30 differs from its
                    // adjusted form, so the months are re-synced even if that day was already
                    // selected. Each month gets the date if it contains it and NoDate otherwise,
                    // so only one cell is highlighted.
                    for (int i = 0; i < _calendarDimensions.Height; i++)
                    {
                        for (int j = 0; j < _calendarDimensions.Width; j++)
                        {
                            if (_omcs[i, j].ContainsDate(_selectedDate))
                            {
                                _omcs[i, j].SelectedDate = _selectedDate;
                            }
                            else
                            {
                                _omcs[i, j].SelectedDate = NoDate;
                            }
                        }
                    }
                    // The layout pass also refreshes the arrow Enabled states against the new
                    // first and last months.
                    _updateLayout();
                }
            }
        }

        /// <summary>
        /// Determines whether the value of the SelectedDate property should be persisted.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeSelectedDate()
        {
            // An empty selection is never persisted.
            return SelectedDate != NoDate;
        }

        /// <summary>
        /// Resets the SelectedDate to its default value.
        /// </summary>
        protected void ResetSelectedDate()
        {
            SelectedDate = NoDate;
        }

        /// <summary>
        /// Gets or sets the number of columns and rows of months displayed.
        /// </summary>
        [Localizable(true)]
        [C1Description("DateEditMonthCalendar.CalendarDimensions", "Gets or sets the number of columns and rows of months displayed.")]
        public Size CalendarDimensions
        {
            get { return _calendarDimensions; }
            set
            {
                // SetCalendarDimensions may shrink the requested size, so the stored dimensions
                // can differ from the value assigned.
                if (_calendarDimensions != value)
                    SetCalendarDimensions(value.Width, value.Height);
            }
        }

        /// <summary>
        /// Determines whether the value of the CalendarDimensions property should be persisted.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeCalendarDimensions()
        {
            // The one-by-one grid is the default and is not persisted.
            return !(_calendarDimensions.Width == 1 && _calendarDimensions.Height == 1);
        }

        /// <summary>
        /// Resets the CalendarDemension to its default value.
        /// </summary>
        protected void ResetCalendarDimensions()
        {
            _calendarDimensions = new Size(1, 1);
        }

        /// <summary>
        /// Gets or sets the first day of the week as displayed in the month calendar.
        /// </summary>
        [C1Description("DateEditMonthCalendar.FirstDayOfWeek", "Gets or sets the first day of the week as displayed in the month calendar.")]
        [Localizable(true)]
        [DefaultValue(Day.Default)]
        public Day FirstDayOfWeek
        {
            get { return _firstDayOfWeek; }
            set
            {
                if (_firstDayOfWeek != value)
                {
                    // Pushed only on a real change; every month redraws its day-name row.
                    _firstDayOfWeek = value;
                    _updateAllCalendars("FirstDayOfWeek", _firstDayOfWeek);
                }
            }
        }

        /// <summary>
        /// Gets or sets the format to use for the calendar caption.
        /// </summary>
        [C1Description("DateEditMonthCalendar.CaptionFormat", "Gets or sets the format to use for the calendar caption.")]
        [DefaultValue("")]
        public string CaptionFormat
        {

            get { return _captionFormat; }
            set
            {
                if (_captionFormat != value)
                {
                    _captionFormat = value;
                    // Children expose this setting as TitleFormat, which is the name
                    // _updateAllCalendars must receive.
                    _updateAllCalendars("TitleFormat", _captionFormat);
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum length of day names.
        /// </summary>
        [C1Description("DateEditMonthCalendar.DayNameLength", "Gets or sets the maximum length of day names.")]
        public int DayNameLength
        {
            get
            {
                // Same fallback order as the color properties, ending in the renderer's
                // DefaultDayNameLength.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue(this, "DayNameLength", _dayNameLength))
                    return _dayNameLength;
                if (ShouldSerializeDayNameLength())
                    return _dayNameLength;
                return _visualStyleRenderer.DefaultDayNameLength;
            }
            set
            {
                // A length that is not the style's own switches the style to Custom, then every
                // month gets the new length.
                if (_visualStyleRenderer.IsStyledProperty("DayNameLength") && !_visualStyleRenderer.PropertyHasStyleValue(this, "DayNameLength", value))
                    VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _dayNameLength = value;
                _updateAllCalendars("DayNameLength", value);
            }
        }

        /// <summary>
        /// Determines whether thevalue of the DayNameLength property should be persisted..
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeDayNameLength()
        {
            // Unlike the colors there is no empty value here, so any length the style does not
            // produce is persisted, including the initial 1.
            if (_visualStyleRenderer.PropertyHasStyleValue(this, "DayNameLength", _dayNameLength))
                return false;
            return true;
        }

        /// <summary>
        /// Resets the DayNameLength property to its default value.
        /// </summary>
        protected void ResetDayNameLength()
        {
            // Probes lengths 1 through 9 and keeps the first one the renderer accepts as its style
            // value, falling back to 2. If the style's value is 3, the checks for 1 and 2 fail and
            // 3 is stored.
            for (int i = 1; i < 10; i++)
                if (_visualStyleRenderer.PropertyHasStyleValue(this, "DayNameLength", i))
                {
                    _dayNameLength = i;
                    return;
                }
            _dayNameLength = 2;
        }

        /// <summary>
        /// Gets or sets the title height.
        /// </summary>
        [C1Description("DateEditMonthCalendar.TitleHeight", "Gets or sets the title height.")]
        public int TitleHeight
        {
            get
            {
                // Same fallback order as the color properties, ending in the renderer's
                // DefaultTitleHeight.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue(this, "TitleHeight", _titleHeight))
                    return _titleHeight;
                if (ShouldSerializeTitleHeight())
                    return _titleHeight;
                return _visualStyleRenderer.DefaultTitleHeight;
            }
            set
            {
                if (_visualStyleRenderer.IsStyledProperty("TitleHeight") && !_visualStyleRenderer.PropertyHasStyleValue(this, "TitleHeight", value))
                    VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _titleHeight = value;
                // Months receive the raw stored value; GetTitleHeight interprets it only for arrow
                // placement.
                _updateAllCalendars("TitleHeight", value);
            }
        }

        /// <summary>
        /// Determines whether the value of the TitleHeight property should be persisted.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeTitleHeight()
        {
            if (_visualStyleRenderer.PropertyHasStyleValue(this, "TitleHeight", _titleHeight))
                return false;
            // Zero is the unset state and is not persisted.
            return _titleHeight != 0;
        }

        /// <summary>
        /// Resets the TitleHeight property to its default value.
        /// </summary>
        protected void ResetTitleHeight()
        {
            _titleHeight = 0;
        }

        /// <summary>
        /// Gets or sets the title font.
        /// </summary>
        [C1Description("DateEditMonthCalendar.TitleFont", "Gets or sets the title font.")]
        public Font TitleFont
        {
            get
            {
                // Same fallback order as the color properties, ending in the renderer's
                // DefaultTitleFont.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue(this, "TitleFont", _titleFont))
                    return _titleFont;
                if (ShouldSerializeTitleFont())
                    return _titleFont;
                return _visualStyleRenderer.DefaultTitleFont;
            }
            set
            {
                if (_visualStyleRenderer.IsStyledProperty("TitleFont") && !_visualStyleRenderer.PropertyHasStyleValue(this, "TitleFont", value))
                    VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _titleFont = value;
                _updateAllCalendars("TitleFont", value);
                // The year editor overlays the caption's year text, so it takes the same font.
                _yearUpDown.Font = value;
            }
        }

        /// <summary>
        /// Determines whether the value of the TitleFont property should be persisted.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeTitleFont()
        {
            if (_visualStyleRenderer.PropertyHasStyleValue(this, "TitleFont", _titleFont))
                return false;
            // Null is the unset state and is not persisted.
            return _titleFont != null;
        }

        /// <summary>
        /// Resets the TitleFont property to its default value.
        /// </summary>
        protected void ResetTitleFont()
        {
            _titleFont = null;
        }

        /// <summary>
        /// Gets or sets the day names font.
        /// </summary>
        [C1Description("DateEditMonthCalendar.DayNamesFont", "Gets or sets the day names font.")]
        public Font DayNamesFont
        {
            get
            {
                // Same fallback order as the color properties, ending in the renderer's
                // DefaultDayNamesFont; _updateControls also derives the bold today-label font from
                // it.
                if (_visualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue(this, "DayNamesFont", _dayNamesFont))
                    return _dayNamesFont;
                if (ShouldSerializeDayNamesFont())
                    return _dayNamesFont;
                return _visualStyleRenderer.DefaultDayNamesFont;
            }
            set
            {
                if (_visualStyleRenderer.IsStyledProperty("DayNamesFont") && !_visualStyleRenderer.PropertyHasStyleValue(this, "DayNamesFont", value))
                    VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                _dayNamesFont = value;
                _updateAllCalendars("DayNamesFont", value);
            }
        }

        /// <summary>
        /// Determines whether the value of the DayNamesFont property should be persisted.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeDayNamesFont()
        {
            if (_visualStyleRenderer.PropertyHasStyleValue(this, "DayNamesFont", _dayNamesFont))
                return false;
            return _dayNamesFont != null;
        }

        /// <summary>
        /// Resets the DayNamesFont to its default value.
        /// </summary>
        protected void ResetDayNamesFont()
        {
            _dayNamesFont = null;
        }

        /// <summary>
        /// Gets or sets the array of System.DateTime objects that determines which nonrecurring dates are displayed in bold.
        /// </summary>
        [C1Description("DateEditMonthCalendar.BoldedDates", "Gets or sets the array of System.DateTime objects that determines which nonrecurring dates are displayed in bold.")]
        [Localizable(true)]
        public DateTime[] BoldedDates
        {
            get
            {
                // Returns a new array on each read, so changing the returned array does not change
                // the bolded dates.
                DateTime[] dates = new DateTime[_boldedDates.Count];
                for (int i = 0; i < _boldedDates.Count; i++)
                {
                    dates[i] = (DateTime)_boldedDates[i];
                }
                return dates;
            }
            set
            {
                // Null or an empty array leaves the list empty, which clears all bolding.
                _boldedDates.Clear();

                if (value != null && value.Length != 0)
                {
                    for (int i = 0; i < value.Length; i++)
                    {
                        _boldedDates.Add(value[i]);
                    }
                }
                // Children receive a fresh copy built by the getter, never the caller's array.
                _updateAllCalendars("BoldedDates", BoldedDates);
            }
        }

        [Obsolete("No need to use UpdateBoldedDates.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UpdateBoldedDates()
        {
            // Same push the setter and the Add and Remove methods already perform.
            _updateAllCalendars("BoldedDates", BoldedDates);
        }

        /// <summary>
        /// Determines whether the value of the BoldedDates property should be persisted.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeBoldedDates()
        {
            // Persisted only when at least one date is listed.
            return _boldedDates.Count > 0;
        }

        /// <summary>
        /// Resets the BoldedDates property to its default value.
        /// </summary>
        protected void ResetBoldedDates()
        {
            _boldedDates.Clear();
            _updateAllCalendars("BoldedDates", BoldedDates);
        }

        /// <summary>
        /// Gets or sets the array of System.DateTime objects that determines which annual days are displayed in bold.
        /// </summary>
        [C1Description("DateEditMonthCalendar.AnnuallyBoldedDates", "Gets or sets the array of System.DateTime objects that determines which annual days are displayed in bold.")]
        [Localizable(true)]
        public DateTime[] AnnuallyBoldedDates
        {
            get
            {
                // Copy-out getter as for BoldedDates.
                DateTime[] dates = new DateTime[_annuallyBoldedDates.Count];
                for (int i = 0; i < _annuallyBoldedDates.Count; i++)
                {
                    dates[i] = (DateTime)_annuallyBoldedDates[i];
                }
                return dates;
            }
            set
            {
                // Replaces the whole list; null or empty clears it.
                _annuallyBoldedDates.Clear();

                if (value != null && value.Length != 0)
                {
                    for (int i = 0; i < value.Length; i++)
                    {
                        _annuallyBoldedDates.Add(value[i]);
                    }
                }
                _updateAllCalendars("AnnuallyBoldedDates", AnnuallyBoldedDates);
            }
        }

        /// <summary>
        /// Determines whether the value of the AnnuallyBoldedDates property should be persisted.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeAnnuallyBoldedDates()
        {
            return _annuallyBoldedDates.Count > 0;
        }

        /// <summary>
        /// Resets the AnnuallyBoldedDates property to its default value.
        /// </summary>
        protected void ResetAnnuallyBoldedDates()
        {
            _annuallyBoldedDates.Clear();
            _updateAllCalendars("AnnuallyBoldedDates", AnnuallyBoldedDates);
        }

        /// <summary>
        /// Gets or sets the array of System.DateTime objects that determine which monthly days to bold.
        /// </summary>
        [C1Description("DateEditMonthCalendar.MonthlyBoldedDates", "Gets or sets the array of System.DateTime objects that determine which monthly days to bold.")]
        [Localizable(true)]
        public DateTime[] MonthlyBoldedDates
        {
            get
            {
                // Copy-out getter as for BoldedDates.
                DateTime[] dates = new DateTime[_monthlyBoldedDates.Count];
                for (int i = 0; i < _monthlyBoldedDates.Count; i++)
                {
                    dates[i] = (DateTime)_monthlyBoldedDates[i];
                }
                return dates;
            }
            set
            {
                // Replaces the whole list; null or empty clears it.
                _monthlyBoldedDates.Clear();

                if (value != null && value.Length != 0)
                {
                    for (int i = 0; i < value.Length; i++)
                    {
                        _monthlyBoldedDates.Add(value[i]);
                    }
                }
                _updateAllCalendars("MonthlyBoldedDates", MonthlyBoldedDates);
            }
        }

        /// <summary>
        /// Determines whether the value of the MonthlyBoldedDates property should be persisted.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeMonthlyBoldedDates()
        {
            return _monthlyBoldedDates.Count > 0;
        }

        /// <summary>
        /// Resets the MonthlyBoldedDates property to its default value.
        /// </summary>
        protected void ResetMonthlyBoldedDates()
        {
            _monthlyBoldedDates.Clear();
            _updateAllCalendars("MonthlyBoldedDates", MonthlyBoldedDates);
        }

        /// <summary>
        /// Gets or sets the array of System.DateTime objects that determines which dates are disabled.
        /// </summary>
        [C1Description("DateEditMonthCalendar.DisabledDates", "Gets or sets the array of System.DateTime objects that determines which dates are disabled.")]
        [Localizable(true)]
        public DateTime[] DisabledDates
        {
            get
            {
                // Copy-out getter as for BoldedDates.
                DateTime[] dates = new DateTime[_disabledDates.Count];
                for (int i = 0; i < _disabledDates.Count; i++)
                {
                    dates[i] = (DateTime)_disabledDates[i];
                }
                return dates;
            }
            set
            {
                // Replaces the whole list; null or empty clears it.
                _disabledDates.Clear();

                if (value != null && value.Length != 0)
                {
                    for (int i = 0; i < value.Length; i++)
                    {
                        _disabledDates.Add(value[i]);
                    }
                }
                _updateAllCalendars("DisabledDates", DisabledDates);
            }
        }

        /// <summary>
        /// Determines whether the value of the DisabledDates property should be persisted.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeDisabledDates()
        {
            return _disabledDates.Count > 0;
        }

        /// <summary>
        /// Resets the DisabledDates property to its default value.
        /// </summary>
        protected void ResetDisabledDates()
        {
            _disabledDates.Clear();
            _updateAllCalendars("DisabledDates", DisabledDates);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the date represented by the TodayDate property is displayed at the bottom of the control.
        /// </summary>
        [C1Description("DateEditMonthCalendar.ShowToday", "Gets or sets a value indicating whether the date represented by the TodayDate property is displayed at the bottom of the control.")]
        [DefaultValue(false)]
        public bool ShowToday
        {
            // The label is added to Controls only inside _updateControls, so toggling requires a
            // full rebuild of children.
            get { return _showToday; }
            set
            {
                if (_showToday != value)
                {
                    _showToday = value;
                    // Rebuilding creates new month controls, so layout and month positions must be
                    // recomputed in that order.
                    this._updateControls();
                    this._updateLayout();
                    _updateCalendars(_selectedDate, true, CurrentMonthDisplayOffset);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether today's date is circled.
        /// </summary>
        [C1Description("DateEditMonthCalendar.ShowTodayCircle", "Gets or sets a value indicating whether today's date is circled.")]
        [DefaultValue(true)]
        public bool ShowTodayCircle
        {
            get { return _showTodayCircle; }
            set
            {
                // Stored and pushed even when unchanged; OnLayout and the label's paint handler
                // also read it to pad and mark the today label.
                _showTodayCircle = value;
                _updateAllCalendars("ShowTodayCircle", value);
            }
        }

        /// <summary>
        /// Determines if the Today button of the dropdown calendar is visible.
        /// </summary>
        [C1Description("DateEditMonthCalendar.ShowTodayButton", "Determines if the Today button of the dropdown calendar is visible.")]
        [DefaultValue(true)]
        public bool ShowTodayButton
        {
            get
            {
                return _showTodayButton;
            }
            set
            {
                if (_showTodayButton != value)
                {
                    // Same rebuild sequence as ShowToday, then the owner and subscribers learn the
                    // visibility changed.
                    _showTodayButton = value;
                    this._updateControls();
                    this._updateLayout();
                    _updateCalendars(_selectedDate, true, CurrentMonthDisplayOffset);
                    OnTodayButtonVisibilityChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Determines if the Clear button of the dropdown calendar is visible.
        /// </summary>
        [C1Description("DateEditMonthCalendar.ShowClearButton", "Determines if the Clear button of the dropdown calendar is visible.")]
        [DefaultValue(true)]
        public bool ShowClearButton
        {
            get { return _showClearButton; }
            set
            {
                if (_showClearButton != value)
                {
                    // Same rebuild sequence as ShowToday, then the owner and subscribers learn the
                    // visibility changed.
                    _showClearButton = value;
                    this._updateControls();
                    this._updateLayout();
                    _updateCalendars(_selectedDate, true, CurrentMonthDisplayOffset);
                    OnClearButtonVisibilityChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text of the Today button.
        /// </summary>
        [C1Description("DateEditMonthCalendar.TodayText", "Gets or sets the text of the Today button.")]
        [DefaultValue("&Today")]
        public string TodayText
        {
            // The text lives in the button itself, so button size and the label prefix follow it
            // directly.
            get { return _today.Text; }
            set
            {
                // A longer text widens the button, which _calcSize uses for the minimum control
                // width.
                _today.Text = value;
                this._updateLayout();
            }
        }
        /// <summary>
        /// Gets or sets the text of the Clear button.
        /// </summary>
        [C1Description("DateEditMonthCalendar.ClearText", "Gets or sets the text of the Clear button.")]
        [DefaultValue("&Clear")]
        public string ClearText
        {
            get { return _clear.Text; }
            set
            {
                // Checked here because PreInitialize assigns this before any child exists.
                _clear.Text = value;
                if (_initialized)
                    this._updateLayout();
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies which rule is used to determine the first calendar week of the year.
        /// </summary>
        [C1Description("DateEditMonthCalendar.CalendarWeekRule", "Gets or sets a value that specifies which rule is used to determine the first calendar week of the year.")]
        [DefaultValue(CalendarWeekRule.FirstDay)]
        public CalendarWeekRule CalendarWeekRule
        {
            get { return _calendarWeekRule; }
            set
            {
                // No equality check: every assignment relayouts and is pushed to the months.
                _calendarWeekRule = value;
                _updateLayout();
                _updateAllCalendars("CalendarWeekRule", _calendarWeekRule);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the month calendar control displays week numbers (1-52) to the left of each row of days.
        /// </summary>
        [C1Description("DateEditMonthCalendar.ShowWeekNumbers", "Gets or sets a value indicating whether the month calendar control displays week numbers (1-52) to the left of each row of days.")]
        [DefaultValue(false), Localizable(true)]
        public bool ShowWeekNumbers
        {
            get { return _showWeekNumbers; }
            set
            {
                // Week numbers widen each month, so layout runs before the push as well as after
                // through the children's size changes.
                _showWeekNumbers = value;
                _updateLayout();
                _updateAllCalendars("ShowWeekNumbers", _showWeekNumbers);
            }
        }
        #endregion // calendar properties

        #region layout
        /// <summary>
        /// Gets or sets a value indicating whether control's elements are aligned to support locales using right-to-left fonts.
        /// </summary>
        [C1Description("DateEditMonthCalendar.RightToLeft", "Gets or sets a value indicating whether control's elements are aligned to support locales using right-to-left fonts.")]
        [DefaultValue(RightToLeft.No)]
        public RightToLeft RightToLeft
        {
            // Returns the own field, not the base control's value; the default is Inherit.
            get { return _rightToLeft; }
            set
            {
                if (_rightToLeft != value)
                {
                    _rightToLeft = value;

                    // Menus follow the direction immediately, independent of RightToLeftLayout.
                    _monthMenu.RightToLeft = value;
                    _eraMenu.RightToLeft = value;

                    // Leading and trailing day flags depend on the mirrored order, so the children
                    // are rebuilt before layout and month positions.
                    _updateControls();
                    _updateLayout();
                    _updateCalendars(_selectedDate, true, CurrentMonthDisplayOffset);
                }
            }
        }
        #endregion

        #region RightToLeftLayout
        /// <summary>
        /// Gets or sets a value indicating whether the control is laid out from right to left.
        /// </summary>
        [Localizable(true)]
        [DefaultValue(false)]
        [C1Description("DateEditMonthCalendar.RightToLeftLayout", "Gets or sets a value indicating whether the control is laid out from right to left.")]
        public virtual bool RightToLeftLayout
        {
            get
            {
                // The backing field is nullable; null counts as false.
                return _rightToLeftLayout == true;
            }
            set
            {
                if (_rightToLeftLayout != value)
                {
                    _rightToLeftLayout = value;
                    _updateControls();
                    _updateLayout();
                    // Uses the overload without CurrentMonthDisplayOffset, so the months are
                    // positioned around the selected date itself.
                    _updateCalendars(_selectedDate, true);
                    OnRightToLeftLayoutChanged(EventArgs.Empty);
                }
            }
        }

        private bool? _rightToLeftLayout;
        #endregion

        #endregion // properties

        #region ** events

        /// <summary>
        /// Occurs when the VisualStyle property has changed.
        /// </summary>
        [C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
        [C1Category("Property Changed")]
        public event EventHandler VisualStyleChanged
        {
            // Handlers are kept in the control's Events list under the static keys declared below,
            // which costs no field per event.
            add { Events.AddHandler(EVENT_VisualStyleChanged, value); }
            remove { Events.RemoveHandler(EVENT_VisualStyleChanged, value); }
        }

        /// <summary>
        /// Raises the <see cref="VisualStyleChanged"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnVisualStyleChanged(EventArgs e)
        {
            // Looked up at raise time, so handlers added during a change are included.
            EventHandler h = Events[EVENT_VisualStyleChanged] as EventHandler;
            if (h != null)
                h(this, e);
        }

        /// <summary>
        /// Occurs when Today button is clicked.
        /// </summary>
        [C1Description("DateEditMonthCalendar.TodayButtonClick", "Occurs when Today button is clicked.")]
        public event EventHandler TodayButtonClick
        {
            add { Events.AddHandler(EVENT_TodayButtonClick, value); }
            remove { Events.RemoveHandler(EVENT_TodayButtonClick, value); }
        }

        /// <summary>
        /// Raises the <see cref="TodayButtonClick"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnTodayButtonClick(EventArgs e)
        {
            EventHandler h = Events[EVENT_TodayButtonClick] as EventHandler;
            if (h != null)
                h(this, e);
        }

        /// <summary>
        /// Lets the owning control raise the event as if the button had been clicked.
        /// </summary>
        internal void FireTodayButtonClick() { OnTodayButtonClick(EventArgs.Empty); }

        /// <summary>
        /// Occurs when Clear button is clicked.
        /// </summary>
        [C1Description("DateEditMonthCalendar.ClearButtonClick", "Occurs when Clear button is clicked.")]
        public event EventHandler ClearButtonClick
        {
            add { Events.AddHandler(EVENT_ClearButtonClick, value); }
            remove { Events.RemoveHandler(EVENT_ClearButtonClick, value); }
        }

        /// <summary>
        /// Raises the <see cref="ClearButtonClick"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnClearButtonClick(EventArgs e)
        {
            EventHandler h = Events[EVENT_ClearButtonClick] as EventHandler;
            if (h != null)
                h(this, e);
        }

        /// <summary>
        /// Lets the owning control raise the event as if the Clear button had been clicked.
        /// </summary>
        internal void FireClearButtonClick() { OnClearButtonClick(EventArgs.Empty); }

        /// <summary>
        /// Occurs when Today button visibility is changed.
        /// </summary>
        [C1Description("DateEditMonthCalendar.TodayButtonVisibilityChanged", "Occurs when Today button visibility is changed.")]
        public event EventHandler TodayButtonVisibilityChanged
        {
            add { Events.AddHandler(EVENT_TodayButtonVisibilityChanged, value); }
            remove { Events.RemoveHandler(EVENT_TodayButtonVisibilityChanged, value); }
        }

        /// <summary>
        /// Raises the <see cref="TodayButtonVisibilityChanged"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnTodayButtonVisibilityChanged(EventArgs e)
        {
            // The owner is notified before any subscriber, so subscribers see the owner already
            // updated.
            if (_baseCalendar != null)
                _baseCalendar.ButtonVisibilityChanged();
            EventHandler h = Events[EVENT_TodayButtonVisibilityChanged] as EventHandler;
            if (h != null)
                h(this, e);
        }

        /// <summary>
        /// Occurs when Clear button visibility is changed.
        /// </summary>
        [C1Description("DateEditMonthCalendar.ClearButtonVisibilityChanged", "Occurs when Clear button visibility is changed.")]
        public event EventHandler ClearButtonVisibilityChanged
        {
            add { Events.AddHandler(EVENT_ClearButtonVisibilityChanged, value); }
            remove { Events.RemoveHandler(EVENT_ClearButtonVisibilityChanged, value); }
        }

        /// <summary>
        /// Raises the <see cref="ClearButtonVisibilityChanged"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnClearButtonVisibilityChanged(EventArgs e)
        {
            // Same order as for the Today button: owner first, then subscribers.
            if (_baseCalendar != null)
                _baseCalendar.ButtonVisibilityChanged();
            EventHandler h = Events[EVENT_ClearButtonVisibilityChanged] as EventHandler;
            if (h != null)
                h(this, e);
        }

        /// <summary>
        /// Occurs when the value of the Date property is changed.
        /// </summary>
        [C1Description("DateEditMonthCalendar.DateValueChanged", "Occurs when the value of the Date property is changed.")]
        public event NullableDateTimeEventHandler DateValueChanged
        {
            add { Events.AddHandler(EVENT_DateValueChanged, value); }
            remove { Events.RemoveHandler(EVENT_DateValueChanged, value); }
        }

        /// <summary>
        /// Raises the <see cref="DateValueChanged"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnDateValueChanged(NullableDateTimeEventArgs e)
        {
            // Raised by the SelectedDate setter whenever the stored date changes, including
            // programmatic changes.
            NullableDateTimeEventHandler h = Events[EVENT_DateValueChanged] as NullableDateTimeEventHandler;
            if (h != null)
                h(this, e);
        }

        /// <summary>
        /// Occurs when the user selects a value for the Date property.
        /// </summary>
        [C1Description("DateEditMonthCalendar.DateValueSelected", "Occurs when the user selects a value for the Date property.")]
        public event NullableDateTimeEventHandler DateValueSelected
        {
            add { Events.AddHandler(EVENT_DateValueSelected, value); }
            remove { Events.RemoveHandler(EVENT_DateValueSelected, value); }
        }

        /// <summary>
        /// Raises the <see cref="DateValueSelected"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnDateValueSelected(NullableDateTimeEventArgs e)
        {
            // Raised only for explicit user choices: a day click, Return, Today or Clear.
            NullableDateTimeEventHandler h = Events[EVENT_DateValueSelected] as NullableDateTimeEventHandler;
            if (h != null)
                h(this, e);
        }

        /// <summary>
        /// Lets the owning control raise DateValueSelected with its own arguments.
        /// </summary>
        internal void FireDateSelected(NullableDateTimeEventArgs e) { OnDateValueSelected(e); }
        /// <summary>
        /// Occurs when the value of the RightToLeftLayout property changes.
        /// </summary>
        [C1Description("DateEditMonthCalendar.RightToLeftLayoutChanged", "Occurs when the value of the RightToLeftLayout property changes.")]
        public event EventHandler RightToLeftLayoutChanged
        {
            add { Events.AddHandler(EVENT_RightToLeftLayoutChanged, value); }
            remove { Events.RemoveHandler(EVENT_RightToLeftLayoutChanged, value); }
        }

        /// <summary>
        /// Raises the RightToLeftLayoutChanged event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnRightToLeftLayoutChanged(EventArgs e)
        {
            EventHandler h = Events[EVENT_RightToLeftLayoutChanged] as EventHandler;
            if (h != null)
                h(this, e);
        }

        /// <summary>
        /// One key object per event; each is compared by reference in the Events list.
        /// </summary>
        private static readonly object EVENT_VisualStyleChanged = new object();
        private static readonly object EVENT_TodayButtonClick = new object();
        private static readonly object EVENT_ClearButtonClick = new object();
        private static readonly object EVENT_TodayButtonVisibilityChanged = new object();
        private static readonly object EVENT_ClearButtonVisibilityChanged = new object();
        private static readonly object EVENT_DateValueChanged = new object();
        private static readonly object EVENT_DateValueSelected = new object();
        private static readonly object EVENT_RightToLeftLayoutChanged = new object();

        /// <summary>
        /// A plain field event, not in Events; _updateCalendars raises it when the first or last
        /// shown month changes.
        /// </summary>
        public event EventHandler MonthChanged;

        protected virtual void OnMonthChanged(EventArgs e)
        {
            if (MonthChanged != null)
            {
                MonthChanged(this, e);
            }
        }
        #endregion //** events

        #region ** state maintenance
        /// <summary>
        /// Re-reads both button texts from fixed positions 0 and 1, then asks the owner, if any, to
        /// refresh its captions.
        /// </summary>
        private void UIStringsCollectionChanged(object sender, EventArgs e)
        {
            TodayText = _uiStrings.GetValueAt(0);
            ClearText = _uiStrings.GetValueAt(1);
            if (_baseCalendar != null)
            {
                _baseCalendar.UpdateCaptions();
            }
        }
        #endregion // state maintenance

        #region ** public methods

        /// <summary>
        /// Determines whether a date is contained in the control.
        /// </summary>
        /// <param name="date">A date.</param>
        /// <returns>true if the date is present in the control; otherwise, false</returns>
        public bool ContainsDate(DateTime date)
        {
            // Needs the grid, so it must not run before PostInitialize; it checks every month and
            // stops at the first that contains the date.
            for (int i = _calendarDimensions.Height - 1; i >= 0; i--)
            {
                for (int j = _calendarDimensions.Width - 1; j >= 0; j--)
                {
                    if (_omcs[i, j].ContainsDate(date))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Suspends layout logic.
        /// </summary>
        public void SuspendAllLayout()
        {
            // Suspends only the children; this control's own layout keeps running.
            foreach (Control c in Controls)
                c.SuspendLayout();
        }

        /// <summary>
        /// Resumes layout logic.
        /// </summary>
        public void ResumeAllLayout(bool performLayout)
        {
            foreach (Control c in Controls)
                c.ResumeLayout(performLayout);
            // After the children resume, a full layout pass recalculates the size and arrow
            // states.
            this._updateLayout();
        }

        public void AddAnnuallyBoldedDate(DateTime date)
        {
            // Contains uses full DateTime equality, so the same day at another time of day is
            // added as a separate entry.
            if (!_annuallyBoldedDates.Contains(date))
            {
                _annuallyBoldedDates.Add(date);
                _updateAllCalendars("AnnuallyBoldedDates", AnnuallyBoldedDates);
            }
        }

        public void AddBoldedDate(DateTime date)
        {
            // Same duplicate rule: exact DateTime equality, time of day included.
            if (!_boldedDates.Contains(date))
            {
                _boldedDates.Add(date);
                _updateAllCalendars("BoldedDates", BoldedDates);
            }
        }

        public void AddDisabledDate(DateTime date)
        {
            // Same duplicate rule: exact DateTime equality, time of day included.
            if (!_disabledDates.Contains(date))
            {
                _disabledDates.Add(date);
                _updateAllCalendars("DisabledDates", DisabledDates);
            }
        }

        public void AddMonthlyBoldedDate(DateTime date)
        {
            // Same duplicate rule: exact DateTime equality, time of day included.
            if (!_monthlyBoldedDates.Contains(date))
            {
                _monthlyBoldedDates.Add(date);
                _updateAllCalendars("MonthlyBoldedDates", MonthlyBoldedDates);
            }
        }

        public void RemoveAllAnnuallyBoldedDates()
        {
            // Clears and pushes even if the list was already empty.
            _annuallyBoldedDates.Clear();
            _updateAllCalendars("AnnuallyBoldedDates", AnnuallyBoldedDates);
        }

        public void RemoveAllBoldedDates()
        {
            _boldedDates.Clear();
            _updateAllCalendars("BoldedDates", BoldedDates);
        }

        public void RemoveAllDisabledDates()
        {
            _disabledDates.Clear();
            _updateAllCalendars("DisabledDates", DisabledDates);
        }

        public void RemoveAllMonthlyBoldedDates()
        {
            _monthlyBoldedDates.Clear();
            _updateAllCalendars("MonthlyBoldedDates", MonthlyBoldedDates);
        }

        public void RemoveAnnuallyBoldedDate(DateTime date)
        {
            // Removes at most the first entry that CompareDayMonth matches for the active
            // calendar; the push runs whether or not anything was removed.
            for (int i = 0; i < _annuallyBoldedDates.Count; i++)
            {
                if (DateTimeCultureHelper.CompareDayMonth((DateTime)_annuallyBoldedDates[i], date, Calendar))
                {
                    _annuallyBoldedDates.RemoveAt(i);
                    break;
                }
            }
            _updateAllCalendars("AnnuallyBoldedDates", AnnuallyBoldedDates);
        }

        public void RemoveBoldedDate(DateTime date)
        {
            // Matches by calendar day only, ignoring time of day, and removes just the first
            // match; nothing is pushed when no entry matches.
            for (int i = 0; i < _boldedDates.Count; i++)
                if (DateTime.Compare(((DateTime)_boldedDates[i]).Date, date.Date) == 0)
                {
                    _boldedDates.RemoveAt(i);
                    _updateAllCalendars("BoldedDates", BoldedDates);
                    Invalidate();
                    return;
                }
        }

        public void RemoveDisabledDate(DateTime date)
        {
            // Matches by calendar day only, removes the first match, then repaints; a missing date
            // does nothing.
            for (int i = 0; i < _disabledDates.Count; i++)
                if (DateTime.Compare(((DateTime)_disabledDates[i]).Date, date.Date) == 0)
                {
                    _disabledDates.RemoveAt(i);
                    _updateAllCalendars("DisabledDates", DisabledDates);
                    Invalidate();
                    return;
                }
        }

        public void RemoveMonthlyBoldedDate(DateTime date)
        {
            // Same first-match rule as RemoveAnnuallyBoldedDate, using CompareDayMonth with the
            // active calendar.
            for (int i = 0; i < _monthlyBoldedDates.Count; i++)
            {
                if (DateTimeCultureHelper.CompareDayMonth((DateTime)_monthlyBoldedDates[i], date, Calendar))
                {
                    _monthlyBoldedDates.RemoveAt(i);
                    break;
                }
            }

            _updateAllCalendars("MonthlyBoldedDates", MonthlyBoldedDates);
        }

        public void SetCalendarDimensions(int x, int y)
        {
            // Values below one are rejected before any correction is tried.
            if (x < 1)
                throw new ArgumentOutOfRangeException("CalendarDimensions");

            if (y < 1)
                throw new ArgumentOutOfRangeException("CalendarDimensions");

            // correct the values

            while (x * y > 12)
            {
                // Shrinks the larger side first until at most 12 months remain. For 5 by 4: 20
                // becomes 4 by 4 = 16, then 4 by 3 = 12. For 12 by 2 the width falls to 6, giving
                // 6 by 2.
                if (x > y)
                    x--;
                else
                    y--;
            }


            // An unchanged size after correction does nothing, avoiding a rebuild of all months.
            if (_calendarDimensions.Width != x || _calendarDimensions.Height != y)
            {
                _calendarDimensions.Width = x;
                _calendarDimensions.Height = y;
                // New dimensions mean a new grid, so children, layout and month positions are
                // rebuilt in that order.
                this._updateControls();
                this._updateLayout();
                // update calendars
                _updateCalendars(_selectedDate, true, CurrentMonthDisplayOffset);
            }
        }

        /// <summary>
        /// Sets the date to display in the control.
        /// </summary>
        /// <param name="date">A date.</param>
        public void SetDate(DateTime date)
        {
            // Unlike the SelectedDate setter, which clamps, this throws for dates outside the
            // range; the comparison uses ticks, so time of day counts.
            if (date.Ticks < MinDate.Ticks)
                throw new ArgumentOutOfRangeException("MinDate");

            if (date.Ticks > MaxDate.Ticks)
                throw new ArgumentOutOfRangeException("MaxDate");

            SelectedDate = date;
        }

        /// <summary>
        /// Retrieves the date that would be contained in the first day box in the upper left corner of the month calendar.
        /// </summary>
        /// <param name="visible">If value is true, the first month fully displayed in the calendar is used as calculation baseline;
        /// if value is false, the first month displayed (either fully or partially) in the calendar is used as calculation baseline.</param>
        /// <returns>A SelectionRange that represents the date that is be contained in the upper left corner of the month calendar.</returns>
        public SelectionRange GetDisplayRange(bool visible)
        {
            // With visible true the range is the first fully shown month's first day to the last
            // one's last day; otherwise it spans the leading and trailing days in the corner
            // months.
            SelectionRange sr = new SelectionRange();
            if (visible)
            {
                sr.Start = _firstMonth;
                sr.End = _lastMonth;
            }
            else
            {
                // In mirrored layout the earliest month sits top-right and the latest bottom-left.
                if (RightToLeftInternal)
                {
                    sr.Start = _omcs[0, _calendarDimensions.Width - 1].FirstVisibleDay;
                    sr.End = _omcs[_calendarDimensions.Height - 1, 0].LastVisibleDay;
                }
                else
                {
                    sr.Start = _omcs[0, 0].FirstVisibleDay;
                    sr.End = _omcs[_calendarDimensions.Height - 1, _calendarDimensions.Width - 1].LastVisibleDay;
                }
            }
            return sr;
        }

        /// <summary>
        /// Sets the selection range.
        /// </summary>
        /// <param name="date1">The start date.</param>
        /// <param name="date2">The end date.</param>
        public void SetSelectionRange(DateTime date1, DateTime date2)
        {
            // Checks date1 against MinDate and date2 against MaxDate, then selects date1 through
            // SelectedDate.
            if (date1.Ticks < MinDate.Ticks)
                throw new ArgumentOutOfRangeException("MinDate");

            if (date2.Ticks > MaxDate.Ticks)
                throw new ArgumentOutOfRangeException("MaxDate");

            SelectedDate = date1;
        }
        #endregion // public methods

        #region ** UI maintenance
        /// <summary>
        /// Returns information about the parts of a month calendar control at the specified screen coordinates.
        /// </summary>
        /// <param name="point">The position to return information about.</param>
        /// <returns>A HitTestInfo object that contains information about the parts of a month calendar 
        /// control at the specified coordinates.</returns>
        public MonthCalendar.HitTestInfo HitTest(Point point)
        {
            // Starts as Nowhere with an empty date; these remain when the point is outside the
            // client area or over no child.
            MonthCalendar.HitArea hit = MonthCalendar.HitArea.Nowhere;
            DateTime time = NoDate;

            MonthCalendar.HitTestInfo htInfo = null;

            // Converted to screen coordinates because GetControlAtPoint converts back into each
            // nested parent's client space.
            Point screenPos = PointToScreen(point);
            if (ClientRectangle.Contains(point))
            {
                Control c = GetControlAtPoint(this, screenPos);
                // A day cell reports its date and whether it belongs to the shown month, the
                // previous one or the next one; a day with NoDate counts as calendar background.
                if (c is C1OneMonthCalendar.DayLabel)
                {
                    C1OneMonthCalendar.DayLabel dl = (C1OneMonthCalendar.DayLabel)c;
                    time = dl.DateTime;
                    if (time != NoDate)
                    {
                        if (dl.Current == DateHitTestArea.CurrentDays)
                            hit = MonthCalendar.HitArea.Date;
                        else if (dl.Current == DateHitTestArea.LeadingDays)
                            hit = MonthCalendar.HitArea.PrevMonthDate;
                        else if (dl.Current == DateHitTestArea.TrailingDays)
                            hit = MonthCalendar.HitArea.NextMonthDate;
                        else
                            hit = MonthCalendar.HitArea.CalendarBackground;
                    }
                    else
                    {
                        hit = MonthCalendar.HitArea.CalendarBackground;
                    }
                }
                else if (c is C1OneMonthCalendar.WeekLabel)
                {
                    hit = MonthCalendar.HitArea.WeekNumbers;
                }
                else if (c == _next)
                {
                    hit = MonthCalendar.HitArea.NextMonthButton;
                }
                else if (c == _prev)
                {
                    hit = MonthCalendar.HitArea.PrevMonthButton;
                }
                else if (c == _today)
                {
                    hit = MonthCalendar.HitArea.TodayLink;
                }
                else if (c == _todayLabel)
                {
                    hit = MonthCalendar.HitArea.TodayLink;
                }
                else if (c is C1OneMonthCalendar.MonthYearLabel)
                {
                    // The month and year caption is split further by its own hit test, so a click
                    // on the year part reports TitleYear.
                    C1OneMonthCalendar.MonthYearLabel mylabel = (C1OneMonthCalendar.MonthYearLabel)c;
                    Point mylabelPos = mylabel.PointToClient(screenPos);
                    MonthHitTestArea myhit = mylabel.GetHitTest(mylabelPos.X, mylabelPos.Y);
                    switch (myhit)
                    {
                        case MonthHitTestArea.NoWhere:
                            hit = MonthCalendar.HitArea.TitleBackground;
                            break;
                        case MonthHitTestArea.Month:
                            hit = MonthCalendar.HitArea.TitleMonth;
                            break;
                        case MonthHitTestArea.Year:
                            hit = MonthCalendar.HitArea.TitleYear;
                            break;
                    }
                }
                else if (c is Label)
                {
                    hit = MonthCalendar.HitArea.DayOfWeek;
                }
            }
            // HitTestInfo has no public constructor, so the non-public one taking a point, area
            // and date is found by reflection; if it is not found the method returns null.
            Type htInfoType = typeof(MonthCalendar.HitTestInfo);
            Type[] types = new Type[3];
            types[0] = typeof(Point);
            types[1] = typeof(MonthCalendar.HitArea);
            types[2] = typeof(DateTime);
            ConstructorInfo constructor = htInfoType.GetConstructor(
                        BindingFlags.NonPublic | BindingFlags.Instance, null,
                        types, null);
            if (constructor != null)
            {
                object[] parameters = new object[3];
                parameters[0] = point;
                parameters[1] = hit;
                parameters[2] = time;
                htInfo = constructor.Invoke(parameters) as MonthCalendar.HitTestInfo;
            }
            return htInfo;
        }

        /// <summary>
        /// Returns information about the parts of a month calendar control at the specified screen coordinates.
        /// </summary>
        /// <param name="x">The horizontal screen coordinate.</param>
        /// <param name="y">The vertical screen coordinate.</param>
        /// <returns>A HitTestInfo object that contains information about the parts of a month calendar control 
        /// at the specified coordinates.</returns>
        public MonthCalendar.HitTestInfo HitTest(int x, int y)
        {
            // Convenience overload that builds the point and delegates.
            return HitTest(new Point(x, y));
        }

        #region Hided properties and events
        /// <summary>
        /// Gets or sets the space between controls. This property is hidden.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Padding Margin
        {
            // These members only re-declare base members to hide them from the designer and the
            // editor; their behaviour is the base class's.
            get { return base.Margin; }
            set { base.Margin = value; }
        }

        /// <summary>
        /// Hided.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new System.Drawing.Size MinimumSize
        {
            get { return base.MinimumSize; }
            set { base.MinimumSize = value; }
        }

        /// <summary>
        /// Hided.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new System.Drawing.Size MaximumSize
        {
            get { return base.MaximumSize; }
            set { base.MaximumSize = value; }
        }
        /// <summary>
        /// Hided.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new System.Drawing.Size Size
        {
            get { return base.Size; }
            set { base.Size = value; }
        }
        /// <summary>
        /// Hided.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AllowDrop
        {
            get { return base.AllowDrop; }
            set { base.AllowDrop = value; }
        }
        /// <summary>
        /// Hided.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new bool CausesValidation
        {
            get { return base.CausesValidation; }
            set { base.CausesValidation = value; }
        }
        /// <summary>
        /// Hided.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override DockStyle Dock
        {
            get { return base.Dock; }
            set { base.Dock = value; }
        }
        /// <summary>
        /// Hided.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override AnchorStyles Anchor
        {
            get { return base.Anchor; }
            set { base.Anchor = value; }
        }

        /// <summary>
        /// Hided.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new System.Drawing.Point Location
        {
            get { return base.Location; }
            set { base.Location = value; }
        }
        /// <summary>
        /// Hided.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new int TabIndex
        {
            get { return base.TabIndex; }
            set { base.TabIndex = value; }
        }
        /// <summary>
        /// Hided.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new bool TabStop
        {
            get { return base.TabStop; }
            set { base.TabStop = value; }
        }
        /// <summary>
        /// Hided.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new object Tag
        {
            get { return base.Tag; }
            set { base.Tag = value; }
        }
        /// <summary>
        /// Hided.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new bool Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }
        /// <summary>
        /// Hided.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new ControlBindingsCollection DataBindings
        {
            get { return base.DataBindings; }
        }

        /// <summary>
        /// Hided.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Control.ControlCollection Controls
        {
            get { return base.Controls; }
        }
        /// <summary>
        /// Hided.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }
        /// <summary>
        /// Hided.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override Image BackgroundImage
        {
            get { return base.BackgroundImage; }
            set { base.BackgroundImage = value; }
        }
        /// <summary>
        /// Hided.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler BackgroundImageChanged
        {
            add { base.BackgroundImageChanged += value; }
            remove { base.BackgroundImageChanged -= value; }
        }
        /// <summary>
        /// Hide.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override ImageLayout BackgroundImageLayout
        {
            get { return base.BackgroundImageLayout; }
            set { base.BackgroundImageLayout = value; }
        }
        /// <summary>
        /// Hided.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new ImeMode ImeMode
        {
            get { return base.ImeMode; }
            set { base.ImeMode = value; }
        }
        /// <summary>
        /// Hide
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Padding Padding
        {
            get { return base.Padding; }
            set { base.Padding = value; }
        }
        /// <summary>
        /// Hide
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Bindable(false)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }
        #endregion // hided properties

        #region Hided events
        /// <summary>
        /// Hide
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler BindingContextChanged
        {
            add { base.BindingContextChanged += value; }
            remove { base.BindingContextChanged -= value; }
        }

        /// <summary>
        /// Hide
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler CausesValidationChanged
        {
            add { base.CausesValidationChanged += value; }
            remove { base.CausesValidationChanged -= value; }
        }
        /// <summary>
        /// Hide
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler DockChanged
        {
            add { base.DockChanged += value; }
            remove { base.DockChanged -= value; }
        }
        /// <summary>
        /// Hide
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event DragEventHandler DragDrop
        {
            add { base.DragDrop += value; }
            remove { base.DragDrop -= value; }
        }
        /// <summary>
        /// Hide
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event DragEventHandler DragEnter
        {
            add { base.DragEnter += value; }
            remove { base.DragEnter -= value; }
        }
        /// <summary>
        /// Hide
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler DragLeave
        {
            add { base.DragLeave += value; }
            remove { base.DragLeave -= value; }
        }
        /// <summary>
        /// Hide
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event DragEventHandler DragOver
        {
            add { base.DragOver += value; }
            remove { base.DragOver -= value; }
        }
        /// <summary>
        /// Hide
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler Enter
        {
            add { base.Enter += value; }
            remove { base.Enter -= value; }
        }

        /// <summary>
        /// Hide
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler Leave
        {
            add { base.Leave += value; }
            remove { base.Leave -= value; }
        }
        /// <summary>
        /// Hide
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event GiveFeedbackEventHandler GiveFeedback
        {
            add { base.GiveFeedback += value; }
            remove { base.GiveFeedback -= value; }
        }
        /// <summary>
        /// Hide
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler ImeModeChanged
        {
            add { base.ImeModeChanged += value; }
            remove { base.ImeModeChanged -= value; }
        }
        /// <summary>
        /// Hide
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event QueryContinueDragEventHandler QueryContinueDrag
        {
            add { base.QueryContinueDrag += value; }
            remove { base.QueryContinueDrag -= value; }
        }
        /// <summary>
        /// Hide
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler TabIndexChanged
        {
            add { base.TabIndexChanged += value; }
            remove { base.TabIndexChanged -= value; }
        }
        /// <summary>
        /// Hide
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler TabStopChanged
        {
            add { base.TabStopChanged += value; }
            remove { base.TabStopChanged -= value; }
        }
        /// <summary>
        /// Hide
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler TextChanged
        {
            add { base.TextChanged += value; }
            remove { base.TextChanged -= value; }
        }
        /// <summary>
        /// Hide
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event CancelEventHandler Validating
        {
            add { base.Validating += value; }
            remove { base.Validating -= value; }
        }
        /// <summary>
        /// Hide.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler Validated
        {
            add { base.Validated += value; }
            remove { base.Validated -= value; }
        }

        /// <summary>
        /// Hide
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler BackgroundImageLayoutChanged
        {
            add { base.BackgroundImageLayoutChanged += value; }
            remove { base.BackgroundImageLayoutChanged -= value; }
        }
        /// <summary>
        /// Hide
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler Click
        {
            add { base.Click += value; }
            remove { base.Click -= value; }
        }
        /// <summary>
        /// Hide
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler DoubleClick
        {
            add { base.DoubleClick += value; }
            remove { base.DoubleClick -= value; }
        }
        /// <summary>
        /// Hide
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event MouseEventHandler MouseClick
        {
            add { base.MouseClick += value; }
            remove { base.MouseClick -= value; }
        }
        /// <summary>
        /// Hide
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event MouseEventHandler MouseDoubleClick
        {
            add { base.MouseDoubleClick += value; }
            remove { base.MouseDoubleClick -= value; }
        }
        /// <summary>
        /// Hide
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler PaddingChanged
        {
            add { base.PaddingChanged += value; }
            remove { base.PaddingChanged -= value; }
        }
        /// <summary>
        /// Hide
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event PaintEventHandler Paint
        {
            add { base.Paint += value; }
            remove { base.Paint -= value; }
        }
        #endregion // hided events

        /// <summary>
        /// Positions controls on container.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLayout(LayoutEventArgs e)
        {
            // Places each row of months, centred in the width left over; for Width 400, column
            // width 180, two columns and arrows on the caption, contentRight is 365 and left
            // starts at (400 - 365) / 2 = 17.
            base.OnLayout(e);
            if (!_initialized) return;
            const int xgap = 5;
            int top = 1;
            // With arrows outside the caption, the first month starts after the previous arrow and
            // the same width is subtracted again on the right for the next arrow.
            int initContentLeft = ArrowOnCaption ? 0 : _prev.Width;
            for (int i = 0; i < _calendarDimensions.Height; i++) // rows
            {
                int left = initContentLeft;
                // Centring uses the widest month for every column, measured by the last _calcSize
                // run.
                int contentRight = _maxCalendarSize.Width * _calendarDimensions.Width + xgap * (_calendarDimensions.Width - 1);
                left = initContentLeft + (Width - contentRight - initContentLeft - initContentLeft) / 2;
                int maxHeight = 0;
                for (int j = 0; j < _calendarDimensions.Width; j++) // columns
                {
                    C1OneMonthCalendar c = _omcs[i, j];
                    c.Location = new Point(left, top);
                    left += c.Width + xgap;
                    maxHeight = Math.Max(maxHeight, c.Height);
                }
                // Each row is as tall as its tallest month, and the today label and buttons go
                // below the last row.
                top += maxHeight;
            }
            // Outside the caption the arrows sit in the top corners, one pixel in from the border.
            if (ArrowOnCaption == false)
            {
                _prev.Location = new Point(1, 1);
                _next.Location = new Point(Width - _next.Width - 1, 1);
            }
            else
            {
                // calc title height
                int titleHeight = GetTitleHeight();

                // Centres the arrows vertically in the title; with a title 30 high and an arrow 18
                // high, delta is 6, so the previous arrow lands at (4, 7).
                int delta = (titleHeight - _prev.Height) / 2;
                _prev.Location = new Point(delta / 2 + 1, delta + 1);
                _next.Location = new Point(Width - _next.Width - delta / 2 - 1, delta + 1);
            }

            if (ShowToday)
            {
                // The label shows the Today text, a colon and the short date, with digits
                // converted by TranslateNumbersToNative.
                _todayLabel.Text = TodayText + ": " + DateTimeCultureHelper.TranslateNumbersToNative(TodayDate.ToShortDateString());
                // Spans the full width directly under the last row, keeping its own height.
                _todayLabel.Bounds = new Rectangle(0, top, Width, _todayLabel.Height);
                // The 25-pixel left padding leaves room for the marker drawn by _todayLabel_Paint.
                if (ShowTodayCircle)
                    _todayLabel.Padding = new Padding(25, 0, 0, 0);
                else
                    _todayLabel.Padding = new Padding();
            }
            // locate buttons

            Rectangle rect = Rectangle.Empty; // area for both buttons
            // Builds one rectangle enclosing both buttons with a 5-pixel gap; a Today button 60 by
            // 23 and a Clear button 55 by 23 give 120 by 23.
            if (ShowTodayButton)
            {
                rect.Width += _today.PreferredSize.Width;
                rect.Height = Math.Max(rect.Height, _today.PreferredSize.Height);
            }
            if (ShowClearButton)
            {
                if (ShowTodayButton)
                    rect.Width += 5;
                rect.Width += _clear.PreferredSize.Width;
                rect.Height = Math.Max(rect.Height, _clear.PreferredSize.Height);
            }
            // An empty rectangle means neither button is shown, so nothing is placed.
            if (rect != Rectangle.Empty)
            {
                // Centred horizontally and 3 pixels above the bottom; Clear is right-aligned
                // inside the rectangle, so with Width 200 the Today button starts at x 40 and
                // Clear at x 105.
                rect.X = (Width - rect.Width) / 2;
                rect.Y = Height - rect.Height - 3;
                if (ShowTodayButton)
                    _today.Location = rect.Location;
                if (ShowClearButton)
                    _clear.Location = new Point(rect.Right - _clear.PreferredSize.Width, rect.Top);
            }
        }
        /// <summary>
        /// Arrow size starts at the system scroll arrow size, grows to the height of an X in the
        /// caption or control font, and is made at least square; a 17 by 17 system size with a
        /// 20-pixel font height gives 20 by 20.
        /// </summary>
        private Size GetPrevNextSize()
        {
            Size size = new Size(SystemInformation.HorizontalScrollBarArrowWidth,
                                SystemInformation.HorizontalScrollBarHeight);

            // if we have TitleFont, measure text with it or with default font;
            Font font = ArrowOnCaption ? TitleFont : Font;
            var fontSize = TextRenderer.MeasureText("X", font);
            if (fontSize.Height > size.Height)
                size.Height = fontSize.Height;
            if (size.Width < size.Height)
                size.Width = size.Height;

            return size;
        }

        /// <summary>
        /// The form currently watched for visibility changes, so the handler can be moved when the
        /// parent changes.
        /// </summary>
        private Form _parentForm = null;

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // Moves the VisibleChanged handler from the old form to the new parent.
            if (Parent != _parentForm)
            {
                if (_parentForm != null)
                    _parentForm.VisibleChanged -= new EventHandler(ParentFormClosed);
                // only a form parent is watched; another container leaves _parentForm null
                _parentForm = Parent as Form;
                if (_parentForm != null)
                    _parentForm.VisibleChanged += new EventHandler(ParentFormClosed);
            }
        }
        /// <summary>
        /// Runs on every visibility change of the parent form, showing as well as hiding, and
        /// closes both menus so they do not stay open over a closed drop-down.
        /// </summary>
        private void ParentFormClosed(object sender, EventArgs e)
        {
            if (_monthMenu != null)
                _monthMenu.Close();
            if (_eraMenu != null)
                _eraMenu.Close();
        }


        /// <summary>
        /// The first time the control becomes visible it finishes its setup, which is why the
        /// children exist before they are first shown.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (Visible)
            {
                if (!_initialized)
                    PostInitialize();

                // The Today button is enabled only when today falls within MinDate to MaxDate.
                // Dates are compared without their time of day.
                DateTime tod = AdjustDateForMinMax(TodayDate);
                // The Today button is enabled only when clamping today's date leaves its day
                // unchanged; with today 2024-05-10 and MaxDate 2024-05-01 the clamped day differs,
                // so the button is disabled.
                _today.Enabled = TodayDate.Date == tod.Date;
            }
        }

        /// <summary>
        /// Base notification is skipped during internal resets, but the arrows are always redrawn
        /// because their palette uses BackColor.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
            if (!_visualPropsReseting)
                base.OnBackColorChanged(e);
            _updateArrowImages();
        }

        /// <summary>
        /// Keeps the menu text in the control's font.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            _monthMenu.Font = Font;
            _eraMenu.Font = Font;
        }

        /// <summary>
        /// Processes key commands that are in the menus.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Keyboard navigation: Left and Right move one day, Up and Down one week, Home goes to
            // the first of the month, End to the month's last day, and Return confirms the date.
            // Every move goes through SafeAddDays or the calendar helpers, then SelectedDate.
            DateTime newDate = NoDate;
            switch (keyData)
            {
                case (Keys.Left):
                case (Keys.Control | Keys.Left):
                    newDate = SafeAddDays(SelectedDate, -1);
                    SelectedDate = newDate;
                    // Clearing ActiveControl takes focus away from any child, such as the year
                    // editor, after each handled key.
                    ActiveControl = null;
                    return true;
                case (Keys.Right):
                case (Keys.Control | Keys.Right):
                    newDate = SafeAddDays(SelectedDate, 1);
                    SelectedDate = newDate;
                    ActiveControl = null;
                    return true;
                case (Keys.Up):
                case (Keys.Control | Keys.Up):
                    newDate = SafeAddDays(SelectedDate, -7);
                    SelectedDate = newDate;
                    ActiveControl = null;
                    return true;
                case (Keys.Down):
                case (Keys.Control | Keys.Down):
                    newDate = SafeAddDays(SelectedDate, 7);
                    SelectedDate = newDate;
                    ActiveControl = null;
                    return true;
                case (Keys.PageUp):
                    newDate = SafeAddDays(SelectedDate, -1);
                    SelectedDate = newDate;
                    ActiveControl = null;
                    return true;
                case (Keys.PageDown):
                    newDate = SafeAddDays(SelectedDate, 1);
                    SelectedDate = newDate;
                    ActiveControl = null;
                    return true;
                case (Keys.Control | Keys.PageUp):
                    newDate = SafeAddDays(SelectedDate, -1);
                    SelectedDate = newDate;
                    ActiveControl = null;
                    return true;
                case (Keys.Control | Keys.PageDown):
                    newDate = SafeAddDays(SelectedDate, 1);
                    SelectedDate = newDate;
                    ActiveControl = null;
                    return true;
                // The first day is computed in the active calendar, so the move stays correct for
                // non-Gregorian months.
                case (Keys.Home):
                case (Keys.Control | Keys.Home):
                    newDate = DateTimeCultureHelper.GetFirstDayOfMonth(SelectedDate, Calendar);
                    SelectedDate = newDate;
                    ActiveControl = null;
                    return true;
                case (Keys.End):
                case (Keys.Control | Keys.End):
                    // If the selection is in MaxDate's month, End goes to MaxDate itself so it
                    // cannot pass the maximum; otherwise it takes the first of the month, adds a
                    // month and steps back a day. For 2024-02-10 that is 02-01, then 03-01, then
                    // 02-29.
                    if (MaxDate.Year == SelectedDate.Year)
                    {
                        if (MaxDate.Month == SelectedDate.Month)
                        {
                            newDate = MaxDate;
                        }
                        else
                        {
                            newDate = DateTimeCultureHelper.GetFirstDayOfMonth(SelectedDate, Calendar);
                            newDate = DateTimeCultureHelper.AddMonths(newDate, 1, Calendar);
                            newDate = DateTimeCultureHelper.AddDays(newDate, -1, Calendar);
                        }
                    }
                    else
                    {
                        newDate = DateTimeCultureHelper.GetFirstDayOfMonth(SelectedDate, Calendar);
                        newDate = DateTimeCultureHelper.AddMonths(newDate, 1, Calendar);
                        newDate = DateTimeCultureHelper.AddDays(newDate, -1, Calendar);
                    }
                    SelectedDate = newDate;
                    ActiveControl = null;
                    return true;
                // Confirms the current selection as non-null, even when it is the NoDate marker.
                case (Keys.Return):
                    OnDateValueSelected(new NullableDateTimeEventArgs(SelectedDate, false));
                    ActiveControl = null;
                    return true;
                default:
                    // Unhandled keys, including Tab and Escape, go to the base class unchanged.
                    return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        /// <summary>
        /// A click anywhere on the control commits and closes the year editor before normal click
        /// handling.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            CloseYearUpDown();
            base.OnMouseClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Draws the one-pixel border inside the client rectangle; a themed border color gets
            // its own pen.
            Pen pen = _borderColor == SystemColors.ControlLightLight ? SystemPens.ControlLightLight : new Pen(_borderColor);
            e.Graphics.DrawRectangle(pen, 0, 0, ClientRectangle.Width - 1, ClientRectangle.Height - 1);
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // On a system theme change the renderer refreshes its theme data and the arrows
                // are redrawn before default processing continues.
                case 0x31A: // WM_THEMECHANGED
                case 0x31B:
                    _visualStyleRenderer.ThemeChanged();
                    _updateArrowImages();
                    base.WndProc(ref m);
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// True when the renderer draws arrows in the first month's caption; false puts bitmap
        /// arrows beside the grid and makes _calcSize add their widths.
        /// </summary>
        private bool ArrowOnCaption
        {
            get
            {
                return _visualStyleRenderer.DefaultArrowOnCaption;
            }
        }
        /// <summary>
        /// True pages by a single month; false pages by the whole grid, as ShiftMonth(bool)
        /// computes.
        /// </summary>
        private bool PageByOneMonth
        {
            get
            {
                return _visualStyleRenderer.DefaultPageByOneMonth;
            }
        }
        /// <summary>
        /// Lets the owner read the active renderer.
        /// </summary>
        internal IVisualStyleRenderer VisualStyleRenderer
        {
            get
            {
                return _visualStyleRenderer;
            }
        }
        #endregion

        #region ** helper methods
        /// <summary>
        /// Clamps today into MinDate to MaxDate while keeping its time part; TodayDate before
        /// MinDate yields MinDate.
        /// </summary>
        internal DateTime GetSafeTodayDate()
        {
            DateTime today = TodayDate;
            if (today < MinDate)
                return MinDate;
            if (today > MaxDate)
                return MaxDate;
            return today;
        }

        /// <summary>
        /// Moves by whole days but stops at the bounds. With MaxDate 2024-12-31, adding 7 to
        /// 2024-12-30 sees only 1 day of room and returns MaxDate; with MinDate Jan 1, subtracting
        /// 7 from Jan 3 sees -2, which is not at or below -7, so MinDate is returned.
        /// </summary>
        private DateTime SafeAddDays(DateTime date, int days)
        {
            DateTime d = date;
            if (days > 0)
            {
                d = ((MaxDate - date).Days >= days) ? DateTimeCultureHelper.AddDays(date, days, Calendar) : MaxDate;
            }
            else if (days < 0)
            {
                d = ((MinDate - date).Days <= days) ? DateTimeCultureHelper.AddDays(date, days, Calendar) : MinDate;
            }
            return d;
        }
        /// <summary>
        /// Returns the first visible child in Controls order whose bounds contain the point,
        /// descending into nested containers except MdiClient; if no child matches, null comes back
        /// and HitTest reports Nowhere.
        /// </summary>
        private Control GetControlAtPoint(Control parent, Point p)
        {
            Point pc = parent.PointToClient(p);

            foreach (Control c in parent.Controls)
            {
                if (c.Visible)
                {
                    if (c.Bounds.Contains(pc))
                    {
                        if (!(c is MdiClient) && c.Controls.Count > 0)
                            return GetControlAtPoint(c, p);
                        return c;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Mirroring needs both switches: RightToLeftLayout true and the own RightToLeft set to
        /// Yes; Inherit counts as not mirrored.
        /// </summary>
        private bool RightToLeftInternal
        {
            get
            {
                if (RightToLeftLayout == false)
                    return false;
                return this.RightToLeft == System.Windows.Forms.RightToLeft.Yes;
            }
        }

        /// <summary>
        /// Values from 1 to 999 are used as pixels; 1000 and above scale the title font, for
        /// example font height 14 gives 35; anything else uses the font height, such as 15 for a
        /// 15-pixel font.
        /// </summary>
        private int GetTitleHeight()
        {
            if (TitleHeight > 0 && TitleHeight < 1000)
            {
                return TitleHeight;
            }
            if (TitleHeight >= 1000 && TitleFont != null)
            {
                return (int)(TitleFont.Height * 2.5);
            }
            return TitleFont.Height;
        }
        #endregion // helper methods

        #region ** private methods
        /// <summary>
        /// One layout pass: sync colors to the base control, compute the size, resize itself and a
        /// hosting DropDownCalendar, lay out children, then refresh the arrow states.
        /// </summary>
        private void _updateLayout()
        {

            if (!_initialized)
                return;

            this.SuspendLayout();
            UpdateColors();
            Size size = _calcSize();
            if (size != this.Size)
            {
                Size = size;
                // When hosted in the drop-down, the host's client area is resized to match so the
                // frame fits the calendar.
                if (Parent is DropDownCalendar) // resize DropDownForm.
                    Parent.ClientSize = size;
            }
            this.ResumeLayout(true);
            // Run after layout because _firstMonth and _lastMonth must already reflect the current
            // months.
            UpdatePrevNextEnabled();
        }

        /// <summary>
        /// An arrow is enabled only while there is room past the shown range; with MinDate
        /// 2024-01-01 and the first shown month starting 2024-01-01, the previous arrow is
        /// disabled.
        /// </summary>
        private void UpdatePrevNextEnabled()
        {
            _prev.Enabled = MinDate < _firstMonth;
            _next.Enabled = MaxDate > _lastMonth;
        }

        /// <summary>
        /// Sums row widths and heights of the months' preferred sizes, adds column gaps, outside
        /// arrows, the today label and the button row. A 2 by 1 grid of 180 by 160 months with
        /// 16-pixel arrows and buttons 120 wide and 23 high gives 397 by 189.
        /// </summary>
        private Size _calcSize()
        {
            Size size = Size.Empty;
            // Reset here so OnLayout centres rows by the current children, not by an earlier grid.
            _maxCalendarSize = Size.Empty;
            for (int i = 0; i < _calendarDimensions.Height; i++)
            {
                int width = 0;
                int height = 0;
                for (int j = 0; j < _calendarDimensions.Width; j++)
                {
                    Size cur_size = _omcs[i, j].PreferredSize;
                    int monthWidth = _omcs[i, j].PreferredSize.Width;
                    width += monthWidth;
                    height = Math.Max(height, cur_size.Height);

                    _maxCalendarSize.Width = Math.Max(_maxCalendarSize.Width, monthWidth);
                    _maxCalendarSize.Height = Math.Max(_maxCalendarSize.Height, cur_size.Height);
                }
                size.Width = Math.Max(size.Width, width);
                size.Height += height;
            }
            size.Width += (_calendarDimensions.Width - 1) * _xgap;
            if (!ArrowOnCaption)
            {
                size.Width += _prev.Width + _next.Width;
            }

            if (ShowToday)// add today label height
            {
                size.Height += _todayLabel.Height;
            }

            Size btnDim = Size.Empty;
            if (ShowTodayButton)
                btnDim = _today.PreferredSize;
            if (ShowClearButton)
            {
                if (ShowTodayButton)
                    btnDim.Width += 5;
                btnDim.Width += _clear.PreferredSize.Width;
                btnDim.Height = Math.Max(btnDim.Height, _clear.PreferredSize.Height);
            }

            // The control is never narrower than the buttons plus 5 pixels, and 6 pixels are
            // reserved around the button row.
            size.Width = Math.Max(size.Width, btnDim.Width + 5);
            size.Height += btnDim.Height + 6;

            return size;
        }

        /// <summary>
        /// Copies the effective colors onto the base control, replacing a transparent back color
        /// with the system window color.
        /// </summary>
        private void UpdateColors()
        {
            // Set so OnBackColorChanged skips the base event while this internal copy is made.
            _visualPropsReseting = true;
            if (BackColor != Color.Transparent)
                base.BackColor = BackColor;
            else
                base.BackColor = SystemColors.Window;

            base.ForeColor = ForeColor;
            _visualPropsReseting = false;
        }

        /// <summary>
        /// Rebuilds all children from scratch: arrows, optional label and buttons, then a new month
        /// grid, and sends every shared setting to the new months.
        /// </summary>
        private void _updateControls()
        {

            if (!_initialized) // control is not attached to DropDownForm
                return;

            SuspendLayout();

            // Drops every current child, including any year editor that is open; the new grid
            // replaces the old month controls.
            Controls.Clear();

            Controls.Add(_prev);
            Controls.Add(_next);
            if (ShowToday) // add today label
            {
                // The today label uses a bold variant of the day-names font, created anew on each
                // rebuild.
                _todayLabel.Font = new Font(DayNamesFont, FontStyle.Bold);
                Controls.Add(_todayLabel);
            }
            if (ShowTodayButton)
                Controls.Add(_today);
            if (ShowClearButton)
                Controls.Add(_clear);

            // Allocated with rows first, matching _omcs[i, j] indexing throughout the class.
            _omcs = new C1OneMonthCalendar[_calendarDimensions.Height, _calendarDimensions.Width];
            for (int i = 0; i < _calendarDimensions.Height; i++)
            {
                for (int j = 0; j < _calendarDimensions.Width; j++)
                {
                    C1OneMonthCalendar omc = new C1OneMonthCalendar();
                    omc.SuspendLayout();
                    omc.MonthLabel.MouseDown += new MouseEventHandler(Month_MouseDown);
                    _updateOneMonthCalendarStaticProps(omc);
                    // Only the earliest month shows days of the month before it and only the
                    // latest shows days of the month after it. In a 3-column, 2-row left-to-right
                    // grid leading days go to [0,0] and trailing days to [1,2]; mirrored they go
                    // to [0,2] and [1,0].
                    if (RightToLeftInternal)
                    {
                        omc.ShowLeadingDays = (i == 0 && j == _calendarDimensions.Width - 1);
                        omc.ShowTrailingDays = (i == _calendarDimensions.Height - 1 && j == 0);
                    }
                    else
                    {
                        omc.ShowLeadingDays = (i == 0 && j == 0);
                        omc.ShowTrailingDays = (i == _calendarDimensions.Height - 1 && j == _calendarDimensions.Width - 1);
                    }
                    // Day clicks and other user changes inside a month come back through
                    // omc_UserChange.
                    omc.UserChange += new C1OneMonthCalendar.UserChangeEventHandler(omc_UserChange);
                    _omcs[i, j] = omc;
                    Controls.Add(omc);
                    omc.ResumeLayout(false);
                }
            }

            // The static properties were set per month above; these remaining settings are pushed
            // once the whole grid exists.
            _updateAllCalendars("ShowWeekNumbers", _showWeekNumbers);

            //notify all days calendars of the changes of the CurrentCulture
            _updateAllCalendars("CurrentCulture", CurrentCulture);
            _updateAllCalendars("Calendar", Calendar);

            _updateAllCalendars("ShowTodayCircle", _showTodayCircle);
            _updateAllCalendars("TodayBorderColor", TodayBorderColor);
            // An unset today date is not sent, so the months keep their own idea of today.
            if (_todayDate != NoDate)
                _updateAllCalendars("TodayDate", _todayDate);
            _updateAllCalendars("BoldedDates", BoldedDates);
            _updateAllCalendars("DisabledDates", DisabledDates);
            _updateAllCalendars("MinDate", MinDate);
            _updateAllCalendars("MaxDate", MaxDate);
            _updateAllCalendars("TitleFormat", CaptionFormat);
            _updateAllCalendars("CalendarWeekRule", _calendarWeekRule);
            ResumeLayout(true);
        }

        /// <summary>
        /// Applies the display offset before positioning; with a selection of 2024-03-15 and offset
        /// -1, the months are positioned around 2024-02-15.
        /// </summary>
        private void _updateCalendars(DateTime selectedDate, bool force, int curMonthOffset)
        {
            DateTime _date = DateTimeCultureHelper.AddMonths(selectedDate, curMonthOffset, Calendar);
            _updateCalendars(_date, force);
        }

        /// <summary>
        /// Repositions the months around selectedDate only when needed: a date before the first
        /// shown month puts its month at the start of the grid, and a date after the last shown
        /// month, or any forced call, puts it at the end. Otherwise the months stay where they are.
        /// </summary>
        private void _updateCalendars(DateTime selectedDate, bool force)
        {
            DateTime oldFirstMonth = _firstMonth;
            DateTime oldLastMonth = _lastMonth;

            // this is a special case when selectedDate is set
            // from the OnParentChanged event in DateEdit
            // but the calendar wasn't initialized yet
            if (_initialized == false)
            {
                return;
            }

            // special case for NoDate
            if (selectedDate == NoDate)
                selectedDate = DateTime.Today;

            // fill each days calendar with corresponding months
            // i.e. with uncut months
            if (RightToLeftInternal)
            {
                // In mirrored layout the grid is filled right to left within each row, so month
                // order still reads in display direction.
                if (selectedDate.CompareTo(FirstMonth) < 0)
                {
                    int offset = 0;
                    for (int i = 0; i < _calendarDimensions.Height; i++)
                        for (int j = _calendarDimensions.Width - 1; j >= 0; j--)
                        {
                            _omcs[i, j].Month = DateTimeCultureHelper.AddMonths(selectedDate, offset++, Calendar);
                            if (_omcs[i, j].ContainsDate(SelectedDate))
                                _omcs[i, j].SelectedDate = SelectedDate;
                        }
                }
                else if (force || (selectedDate.CompareTo(LastMonth) > 0))
                {
                    int offset = 0;
                    for (int i = _calendarDimensions.Height - 1; i >= 0; i--)
                    {
                        for (int j = 0; j < _calendarDimensions.Width; j++)
                        {
                            _omcs[i, j].Month = DateTimeCultureHelper.AddMonths(selectedDate, offset--, Calendar);
                            if (_omcs[i, j].ContainsDate(SelectedDate))
                                _omcs[i, j].SelectedDate = SelectedDate;
                        }
                    }
                }
            }
            else
            {
                // Filling forward from the top-left means a 2 by 2 grid showing April onwards and
                // a selection on February 10 becomes February, March, April and May.
                if (selectedDate.CompareTo(FirstMonth) < 0) // now we change the month to which the SelectedDate belongs to position (0,0)
                {
                    int offset = 0;
                    for (int i = 0; i < _calendarDimensions.Height; i++)
                    {
                        for (int j = 0; j < _calendarDimensions.Width; j++)
                        {
                            _omcs[i, j].Month = DateTimeCultureHelper.AddMonths(selectedDate, offset++, Calendar);
                            if (_omcs[i, j].ContainsDate(SelectedDate))
                                _omcs[i, j].SelectedDate = SelectedDate;
                        }
                    }
                }
                else if (force || (selectedDate.CompareTo(LastMonth) > 0)) // now we change the month to which the SelectedDate belongs to at position (Width-1,Height-1)
                {
                    int offset = 0;
                    // Filling backward from the bottom-right, the anchor is clamped to MaxDate and
                    // to MinDate plus the grid size minus one months, so the first cell is not
                    // before MinDate's month. For a 2 by 2 grid and MinDate 2024-01-05 the anchor
                    // becomes at least 2024-04-05, giving January to April.
                    DateTime minDate = DateTimeCultureHelper.AddMonths(MinDate, _calendarDimensions.Height * _calendarDimensions.Width - 1, Calendar);
                    DateTime startDate = selectedDate;
                    if (startDate > MaxDate)
                        startDate = MaxDate;
                    if (startDate < minDate)
                        startDate = minDate;

                    for (int i = _calendarDimensions.Height - 1; i >= 0; i--)
                    {
                        for (int j = _calendarDimensions.Width - 1; j >= 0; j--)
                        {
                            _omcs[i, j].Month = DateTimeCultureHelper.AddMonths(startDate, offset--, Calendar);
                            if (_omcs[i, j].ContainsDate(SelectedDate))
                                _omcs[i, j].SelectedDate = SelectedDate;
                        }
                    }
                }
            }

            // Derives _firstMonth and _lastMonth from the corner months, whose positions depend on
            // mirroring.
            DateTime firstMonth = NoDate;
            if (_calendarDimensions.Height > 0 && _calendarDimensions.Width > 0)
            {
                firstMonth = RightToLeftInternal ? _omcs[0, _calendarDimensions.Width - 1].Month : _omcs[0, 0].Month;
                _firstMonth = DateTimeCultureHelper.GetFirstDayOfMonth(firstMonth, Calendar);
                firstMonth = RightToLeftInternal ? _omcs[_calendarDimensions.Height - 1, 0].Month : _omcs[_calendarDimensions.Height - 1, _calendarDimensions.Width - 1].Month;
                // Adding a month past the calendar's end can throw, in which case the last
                // supported date of the culture's calendar is used instead.
                try
                {
                    firstMonth = DateTimeCultureHelper.GetFirstDayOfMonth(firstMonth, Calendar);
                    firstMonth = DateTimeCultureHelper.AddMonths(firstMonth, 1, Calendar);
                    // The upper limit here is checked against CurrentCulture.Calendar rather than
                    // the Calendar property.
                    if (firstMonth <= CurrentCulture.Calendar.MaxSupportedDateTime)
                    {
                        _lastMonth = DateTimeCultureHelper.AddDays(firstMonth, -1, Calendar);
                    }
                    else
                    {
                        _lastMonth = DateTimeCultureHelper.AddMonths(CurrentCulture.Calendar.MaxSupportedDateTime, -1, Calendar);
                    }
                }
                catch
                {
                    _lastMonth = CurrentCulture.Calendar.MaxSupportedDateTime;
                }
            }
            else
            {
                _firstMonth = _lastMonth = firstMonth;
            }

            // fire OnMonthChanged if first/last month of any calendar has changed.
            if (_firstMonth != oldFirstMonth || _lastMonth != oldLastMonth)
            {
                // Subscribers hear of the month change first; the months are then re-sent the date
                // lists and limits so the newly shown months pick them up.
                OnMonthChanged(new EventArgs());
                _updateAllCalendars("BoldedDates", BoldedDates);
                _updateAllCalendars("DisabledDates", DisabledDates);
                _updateAllCalendars("MinDate", MinDate);
                _updateAllCalendars("MaxDate", MaxDate);
            }
        }

        /// <summary>
        /// Rebuilds all six arrow images and sizes the arrow boxes to them; the guard flag blocks
        /// the Resize events this raises from re-entering.
        /// </summary>
        private void _updateArrowImages()
        {
            if (_resizingArrow)
                return;
            _resizingArrow = true;
            // Caption arrows are drawn by the renderer on new bitmaps in the pressed, normal and
            // disabled states, all sized by GetPrevNextSize.
            if (ArrowOnCaption == true)
            {
                Size newSize = GetPrevNextSize();
                _prevArrowNormal = _drawPrevArrow(false, true, newSize);
                _prevArrowPressed = _drawPrevArrow(true, true, newSize);
                _prevArrowDisabled = _drawPrevArrow(false, false, newSize);
                _nextArrowNormal = _drawNextArrow(false, true, newSize);
                _nextArrowPressed = _drawNextArrow(true, true, newSize);
                _nextArrowDisabled = _drawNextArrow(false, false, newSize);
            }
            else
            {
                // Bitmap arrows come from embedded images: the disabled copy is taken before
                // recoloring, so it is built from the original black arrow, and the normal image
                // is then recolored in place.
                Image i = DrawUtil.GetImageFromResources("CalendarArrowLeft.bmp");
                _prevArrowDisabled = CreateDisabledImageFrom(i);
                ReplaceArrorColor(i, Color.Black, this.ArrowColor);
                _prevArrowNormal = i;
                _prevArrowPressed = _prevArrowNormal;
                i = DrawUtil.GetImageFromResources("CalendarArrowRight.bmp");
                _nextArrowDisabled = CreateDisabledImageFrom(i);
                ReplaceArrorColor(i, Color.Black, this.ArrowColor);
                _nextArrowNormal = i;
                _nextArrowPressed = _nextArrowNormal;
            }

            // update arrows according to the "enabled" state of controls
            _prev.Image = _prev.Enabled ? _prevArrowNormal : _prevArrowDisabled;
            // Setting the box size raises Resize, which calls back into this method and returns at
            // once because _resizingArrow is set.
            var size = _prevArrowNormal.Size;
            _prev.Size = size;
            _next.Image = _next.Enabled ? _nextArrowNormal : _nextArrowDisabled;
            _next.Size = _nextArrowNormal.Size;
            // Cleared only at the end, so an exception partway through leaves later rebuilds
            // blocked.
            _resizingArrow = false;
        }

        /// <summary>
        /// Returns a new bitmap of the given size with the left arrow drawn by the renderer for the
        /// requested state.
        /// </summary>
        private Image _drawPrevArrow(bool pressed, bool enabled, Size size)
        {
            Bitmap newImage = new Bitmap(size.Width, size.Height);

            _visualStyleRenderer.DrawLeftArrow(newImage, new Rectangle(Point.Empty, size), pressed, enabled);
            return newImage;
        }

        /// <summary>
        /// Right-arrow counterpart of _drawPrevArrow.
        /// </summary>
        private Image _drawNextArrow(bool pressed, bool enabled, Size size)
        {
            Bitmap newImage = new Bitmap(size.Width, size.Height);

            _visualStyleRenderer.DrawRightArrow(newImage, new Rectangle(Point.Empty, size), pressed, enabled);
            return newImage;
        }

        /// <summary>
        /// Recolors an indexed image's palette: entries equal to oldColor become newColor and every
        /// other entry becomes BackColor, so the result has two colors. The palette must be
        /// assigned back because Image.Palette returns a copy.
        /// </summary>
        private void ReplaceArrorColor(Image image, Color oldColor, Color newColor)
        {
            ColorPalette cp = image.Palette;
            for (int i = 0; i < cp.Entries.Length; i++)
                if (cp.Entries[i].ToArgb() == oldColor.ToArgb())
                    cp.Entries[i] = newColor;
                else
                    cp.Entries[i] = this.BackColor;
            image.Palette = cp;
        }

        /// <summary>
        /// Works on a clone so the source image keeps its colors for the normal state.
        /// </summary>
        private Image CreateDisabledImageFrom(Image image)
        {
            Bitmap ret = (Bitmap)image.Clone();
            ReplaceArrorColor(ret, Color.Black, Color.Silver);
            return ret;
        }

        /// <summary>
        /// Sets one named property on every month through TypeDescriptor, so the name must match a
        /// property of C1OneMonthCalendar, such as TitleFormat rather than CaptionFormat.
        /// </summary>
        private void _updateAllCalendars(string propName, object value)
        {
            if (!_initialized)
                return;

            PropertyDescriptor prop = TypeDescriptor.GetProperties(typeof(C1OneMonthCalendar))[propName];

            for (int i = 0; i < _calendarDimensions.Height; i++)
            {
                for (int j = 0; j < _calendarDimensions.Width; j++)
                {
                    prop.SetValue(_omcs[i, j], value);
                }
            }
        }
        #endregion

        #region ** special calendars helper methods
        /// <summary>
        /// Copies every appearance setting from this control onto one new month before it is added,
        /// so it looks right on its first paint.
        /// </summary>
        private void _updateOneMonthCalendarStaticProps(C1OneMonthCalendar omc)
        {
            omc.AutoSize = true;
            omc.BackColor = this.BackColor;
            omc.ForeColor = this.ForeColor;
            omc.SelectionForeColor = this.SelectionForeColor;
            omc.SelectionBackColor = this.SelectionBackColor;
            omc.TrailingForeColor = this.TrailingForeColor;
            omc.TitleForeColor = this.TitleForeColor;
            omc.TitleBackColor = this.TitleBackColor;
            omc.TitleFont = TitleFont;
            omc.LineColor = LineColor;
            omc.DayNamesColor = DayNamesColor;

            omc.FirstDayOfWeek = FirstDayOfWeek;
            omc.DayNameLength = DayNameLength;
            omc.TitleHeight = TitleHeight;

            omc.AnnuallyBoldedDates = AnnuallyBoldedDates;
            omc.BoldedDates = BoldedDates;
            omc.MonthlyBoldedDates = MonthlyBoldedDates;
            // Months mirror only when RightToLeftLayout is on; otherwise they are forced to
            // left-to-right.
            omc.RightToLeft = (this.RightToLeftLayout ? this.RightToLeft : RightToLeft.No);
            omc.DayNamesFont = DayNamesFont;
            omc.CurrentCulture = CurrentCulture;
        }
        #endregion // spec calendars helper methods

        #region ** event handlers
        /// <summary>
        /// A month reporting a real date that differs from the current one moves the selection
        /// there; only a DateClicked change also confirms the date through DateValueSelected.
        /// </summary>
        private void omc_UserChange(object sender, C1OneMonthCalendar.UserChangeEventArgs e)
        {
            C1OneMonthCalendar tmp = (C1OneMonthCalendar)sender;
            if (SelectedDate != tmp.SelectedDate && tmp.SelectedDate != NoDate)
                this.SelectedDate = tmp.SelectedDate;
            switch (e.UserChangeKind)
            {
                case C1OneMonthCalendar.UserChangeKind.DateClicked:
                    OnDateValueSelected(new NullableDateTimeEventArgs(SelectedDate, false));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The pressed image is shown only if the arrow is enabled.
        /// </summary>
        private void _prev_MouseDown(object sender, MouseEventArgs e)
        {
            _prev.Image = _prev.Enabled ? _prevArrowPressed : _prevArrowDisabled;
        }

        private void _prev_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing or leaving the arrow restores the normal image, or the disabled one if
            // navigation is blocked.
            _prev.Image = _prev.Enabled ? _prevArrowNormal : _prevArrowDisabled;
        }

        private void _prev_MouseLeave(object sender, EventArgs e)
        {
            _prev.Image = _prev.Enabled ? _prevArrowNormal : _prevArrowDisabled;
        }

        private void _next_MouseDown(object sender, MouseEventArgs e)
        {
            _next.Image = _next.Enabled ? _nextArrowPressed : _nextArrowDisabled;
        }

        private void _next_MouseUp(object sender, MouseEventArgs e)
        {
            _next.Image = _next.Enabled ? _nextArrowNormal : _nextArrowDisabled;
        }

        private void _next_MouseLeave(object sender, EventArgs e)
        {
            _next.Image = _next.Enabled ? _nextArrowNormal : _nextArrowDisabled;
        }

        /// <summary>
        /// If the year editor was open and committing it already moved the months, nothing more
        /// happens. Otherwise the target month is computed from the last shown month going forward
        /// or the first going back, the months move if it is in range, and the selection moves to
        /// the same day number, capped at the month's length.
        /// </summary>
        private void ShiftMonth(bool forward, int numMonths)
        {
            if (CloseYearUpDown())
                return;

            try
            {
                DateTime firstDate;
                int sd = SelectedDate.Day;
                if (forward)
                    firstDate = DateTimeCultureHelper.AddMonths(LastMonth, numMonths, Calendar);
                else
                    firstDate = DateTimeCultureHelper.AddMonths(FirstMonth, -numMonths, Calendar);
                // The months only move for targets inside the limits, while the selection
                // assignment below still runs and is clamped by SelectedDate.
                if (firstDate >= MinDate && firstDate <= MaxDate)
                {
                    _updateCalendars(firstDate, false);
                }

                // Keeps the selected day number but caps it at the target month's length; a
                // selection on the 31st landing in a 30-day month becomes the 30th.
                sd = Math.Min(DateTime.DaysInMonth(firstDate.Year, firstDate.Month), sd);
                DateTime sdt = new DateTime(firstDate.Year, firstDate.Month, sd);
                SelectedDate = sdt;
            }
            catch
            {
                // Any exception, for example past the calendar's limits, resets the grid to its
                // current first month, or last month in mirrored layout.
                _updateCalendars((RightToLeftInternal ? LastMonth : FirstMonth), false);
            }


            _updateLayout();
        }

        private void ShiftMonth(bool forward)
        {
            // Pages by one month or by the whole grid; a 3 by 2 grid pages six months at a time.
            int count = (PageByOneMonth) ? 1 : _calendarDimensions.Width * _calendarDimensions.Height;
            ShiftMonth(forward, count);
        }

        private void _prev_Click(object sender, EventArgs e)
        {
            ShiftMonth(false);
        }
        private void _next_Click(object sender, EventArgs e)
        {
            ShiftMonth(true);
        }
        private void _prev_DoubleClick(object sender, EventArgs e)
        {
            ShiftMonth(false);
        }

        private void _next_DoubleClick(object sender, EventArgs e)
        {
            ShiftMonth(true);
        }
        /// <summary>
        /// Raises ClearButtonClick, then confirms an empty date; the stored selection itself is not
        /// changed here.
        /// </summary>
        private void _clear_Click(object sender, EventArgs e)
        {
            OnClearButtonClick(e);
            OnDateValueSelected(new NullableDateTimeEventArgs(NoDate, true));
        }

        /// <summary>
        /// Lets the owner trigger the Clear action with empty event arguments.
        /// </summary>
        internal void ClearClick() { _clear_Click(this, new EventArgs()); }

        /// <summary>
        /// The months are forced to reposition around today before the selection moves, so today's
        /// month is shown even if the selected date already matched.
        /// </summary>
        private void _today_Click(object sender, EventArgs e)
        {
            _updateCalendars(TodayDate, true);
            SelectedDate = TodayDate;
            OnTodayButtonClick(e);
            OnDateValueSelected(new NullableDateTimeEventArgs(TodayDate, false));
        }

        /// <summary>
        /// Returns NoDate unchanged; a date outside the range is replaced by the bound itself, time
        /// part included; an in-range date loses its time. With MinDate 2024-01-01, 2023-12-31
        /// gives 2024-01-01, and 2024-02-02 09:00 gives 2024-02-02.
        /// </summary>
        private DateTime AdjustDateForMinMax(DateTime value)
        {
            if (value == NoDate)
                return value;

            if (value < MinDate)
                return MinDate;
            else if (value > MaxDate)
                return MaxDate;

            value = new DateTime(value.Year, value.Month, value.Day);
            return value;
        }
        #endregion

        #region ** private methods for monthMenu
        /// <summary>
        /// Offers up to 13 month names so calendars with a thirteenth month are covered; empty
        /// names are skipped, so a 12-month calendar yields 12 items.
        /// </summary>
        private void CreateContextMenu()
        {
            _monthMenu.Items.Clear();
            for (int i = 1; i <= 13; i++)
            {
                string s = DateTimeCultureHelper.GetMonthName(i, Calendar, CurrentCulture);
                if (string.IsNullOrEmpty(s)) continue;
                ToolStripMenuItem nmi = new ToolStripMenuItem();
                nmi.Text = s;
                nmi.Tag = i;
                nmi.Click += new EventHandler(_month_Click);
                _monthMenu.Items.Add(nmi);
            }
            _eraMenu.Items.Clear();
            // Era choices exist only for JapaneseCalendarEx; era 0 is skipped and each item's Tag
            // holds the era number.
            if (Calendar is JapaneseCalendarEx)
            {
                foreach (EraInfo era in ((JapaneseCalendarEx)Calendar).ErasInfo)
                {
                    if (era.Era == 0)
                        continue;
                    ToolStripMenuItem nmi = new ToolStripMenuItem();
                    nmi.Text = era.EraName;
                    nmi.Tag = era.Era;
                    nmi.Click += new EventHandler(_era_Click);
                    _eraMenu.Items.Add(nmi);
                }
            }
        }


        /// <summary>
        /// Gets or sets current culture.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CultureInfo CurrentCulture
        {
            // An unset culture follows the thread's current culture on every read.
            get
            {
                if (_currentCulture == null)
                    return System.Globalization.CultureInfo.CurrentCulture;
                else return _currentCulture;
            }
            set
            {
                // Assigning null restores the fallback; the months get the effective culture and
                // the menus are rebuilt with its month names.
                _currentCulture = value;
                _updateAllCalendars("CurrentCulture", CurrentCulture);
                CreateContextMenu();
            }
        }

        /// <summary>
        /// Assemblywide; the calendar used for every month calculation in this class and by the
        /// children.
        /// </summary>
        internal Calendar Calendar
        {
            get
            {
                if (_calendar == null)
                    return CurrentCulture.Calendar;
                return _calendar;
            }
            set
            {
                // The stored limits are clamped to the new calendar first, then the months get the
                // calendar, and the menus are rebuilt for its month and era names.
                _calendar = value;
                UpdateMinMaxDates();
                _updateAllCalendars("Calendar", _calendar);
                CreateContextMenu();
            }
        }

        /// <summary>
        /// Clamps stored limits into the calendar's supported range; unset limits already follow
        /// the calendar, and both effective limits are pushed to the months.
        /// </summary>
        private void UpdateMinMaxDates()
        {
            if (_minDate.HasValue && _minDate.Value < _calendar.MinSupportedDateTime)
                _minDate = _calendar.MinSupportedDateTime;
            if (_maxDate.HasValue && _maxDate.Value > _calendar.MaxSupportedDateTime)
                _maxDate = _calendar.MaxSupportedDateTime;
            _updateAllCalendars("MinDate", MinDate);
            _updateAllCalendars("MaxDate", MaxDate);
        }

        /// <summary>
        /// Limits the editor to MinDate's year through MaxDate's year inclusive, in the active
        /// calendar. On invalid input it falls back to a value: the current year clamped into that
        /// range, later replaced by the edited year when editing starts.
        /// </summary>
        private void CreateYearUpDown()
        {
            _yearUpDown.PostValidation.Intervals.Add(new ValueInterval(DateTimeCultureHelper.GetYear(MinDate, Calendar), DateTimeCultureHelper.GetYear(MaxDate, Calendar), true, true));
            _yearUpDown.ErrorInfo.ShowErrorMessage = false;
            int y = DateTime.Now.Year;
            if (y < DateTimeCultureHelper.GetYear(MinDate, Calendar)) y = DateTimeCultureHelper.GetYear(MinDate, Calendar);
            if (y > DateTimeCultureHelper.GetYear(MaxDate, Calendar)) y = DateTimeCultureHelper.GetYear(MaxDate, Calendar);
            _yearUpDown.ErrorInfo.ValueOnError = y;
            _yearUpDown.ErrorInfo.ErrorAction = ErrorActionEnum.SetValueOnError;
            // At most four characters can be typed for a year.
            _yearUpDown.MaxLength = 4;
            _yearUpDown.VisibleButtons = DropDownControlButtonFlags.UpDown;
            _yearUpDown.AutoSize = false;
            _yearUpDown.DataType = typeof(int);
            _yearUpDown.FormatType = FormatTypeEnum.Integer;
            _yearUpDown.Leave += new EventHandler(_yearUpDown_Leave);
            _yearUpDown.Font = TitleFont;
        }

        /// <summary>
        /// Leaving the editor commits the year and shifts the months if it changed.
        /// </summary>
        private void _yearUpDown_Leave(object sender, EventArgs e)
        {
            CloseYearUpDown();
        }

        /// <summary>
        /// Keeps each arrow's image in line with its Enabled state after UpdatePrevNextEnabled
        /// changes it.
        /// </summary>
        private void PrevNext_EnabledChanged(object sender, EventArgs e)
        {
            _prev.Image = _prev.Enabled ? _prevArrowNormal : _prevArrowDisabled;
            _next.Image = _next.Enabled ? _nextArrowNormal : _nextArrowDisabled;
        }

        /// <summary>
        /// Returns true only when the editor was open and its year changed, after moving the
        /// display by the year difference in months: from 2024 to 2026 is forward by 24. The editor
        /// is removed before ShiftMonth, so the CloseYearUpDown call inside ShiftMonth finds it
        /// closed and returns false.
        /// </summary>
        internal bool CloseYearUpDown()
        {
            if (_yearUpDown.Parent != null)
            {
                _yearUpDown.UpdateValueWithCurrentText();
                int value = (int)_yearUpDown.Value;
                int oldValue = (int)_yearUpDown.Tag;
                Controls.Remove(_yearUpDown);
                if (oldValue != value)
                {
                    bool forward = oldValue < value;
                    int delta = Math.Abs((value - oldValue) * 12);
                    ShiftMonth(forward, delta);

                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// The menu's source control is the caption that opened it, so the move is measured from
        /// that caption's month: picking July from March shifts forward by 4.
        /// </summary>
        private void _month_Click(object sender, EventArgs e)
        {
            int month = (int)((ToolStripItem)sender).Tag;
            int origMonth = DateTimeCultureHelper.GetMonth(((C1OneMonthCalendar.MonthYearLabel)_monthMenu.SourceControl).Date, Calendar);

            if (month != origMonth)
            {
                int delta = Math.Abs(month - origMonth);
                bool forward = month > origMonth;
                ShiftMonth(forward, delta);
            }
        }

        /// <summary>
        /// Measures the era change from the first shown month. If that month's era already equals
        /// the chosen one, but the selected date in the same month lies in another era, the
        /// selected date's era counts as the starting one.
        /// </summary>
        private void _era_Click(object sender, EventArgs e)
        {
            if (Calendar is JapaneseCalendarEx)
            {
                JapaneseCalendarEx jc = (JapaneseCalendarEx)Calendar;
                int newEra = (int)((ToolStripItem)sender).Tag;
                int origEra = Calendar.GetEra(_firstMonth);
                if (origEra == newEra)
                {
                    int last = Calendar.GetEra(SelectedDate);
                    if (last != origEra)
                    {
                        if ((_firstMonth.Year == SelectedDate.Year) && (_firstMonth.Month == SelectedDate.Month))
                            origEra = last;
                    }
                }
                if (origEra != newEra)
                {
                    var item = jc.GetEraInfo(newEra);
                    // Counts the months between the first shown month and the month after the era
                    // starts; first month 2020-06 and an era starting 2019-05 give 24246 - 24234 =
                    // 12.
                    int delta = Math.Abs((_firstMonth.Year * 12 + _firstMonth.Month) - (item.StartTime.Year * 12 + item.StartTime.Month + 1));
                    bool forward = origEra < newEra;
                    ShiftMonth(forward, delta);
                }
            }
        }

        /// <summary>
        /// A click first commits any open year editor; if that moved the months the click is
        /// consumed. Otherwise a left click on the caption opens the month menu, the era menu or
        /// the year editor, depending on which part was hit.
        /// </summary>
        private void Month_MouseDown(object sender, MouseEventArgs e)
        {
            if (CloseYearUpDown())
                return;
            if (e.Button == MouseButtons.Left)
            {
                C1OneMonthCalendar.MonthYearLabel label = (C1OneMonthCalendar.MonthYearLabel)sender;
                if (label != null)
                {
                    label.MeasureRanges();
                    MonthHitTestArea hit = label.GetHitTest(e.X, e.Y);
                    if (hit == MonthHitTestArea.Month)
                    {
                        _monthMenu.Show(label, new Point(e.X, e.Y));
                    }
                    else if (hit == MonthHitTestArea.Era)
                    {
                        _eraMenu.Show(label, new Point(e.X, e.Y));
                    }
                    else if (hit == MonthHitTestArea.Year)
                    {
                        // The editor is placed over the year text in this control's coordinates,
                        // at least 18 pixels high, 3 pixels further left and wider by the scroll
                        // arrow width plus 10 for its up and down buttons.
                        Rectangle rect = label.YearRect;
                        rect = label.RectangleToScreen(rect);
                        rect = this.RectangleToClient(rect);
                        int height = Math.Max(18, rect.Height + 2);
                        rect.Height = Math.Max(18, rect.Height + 2);
                        rect.Y -= (height - rect.Height) / 2;
                        rect.Height = height;
                        rect.X -= 3;
                        rect.Width += SystemInformation.HorizontalScrollBarArrowWidth + 10;
                        _yearUpDown.Bounds = rect;
                        _yearUpDown.VisualStyleBaseStyle = VisualStyleBaseStyle;
                        _yearUpDown.VisualStyle = VisualStyle;
                        Controls.Add(_yearUpDown);
                        _yearUpDown.BringToFront();
                        // The starting year is used as value, error fallback and Tag, so
                        // CloseYearUpDown can tell whether it changed.
                        int value = DateTimeCultureHelper.GetYear(label.Date, Calendar);
                        _yearUpDown.Value = value;
                        _yearUpDown.ErrorInfo.ValueOnError = value;
                        _yearUpDown.Tag = value;
                        _yearUpDown.Focus();
                    }
                }
            }
        }
        /// <summary>
        /// Sets font-based scaling and a zero starting size; the real size comes from
        /// _updateLayout.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DateEditMonthCalendar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DateEditMonthCalendar";
            this.Size = new System.Drawing.Size(0, 0);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// True only while a theme is applied through the Custom path of ThemeChanged.
        /// </summary>
        bool IC1ThemeControlEx.UseTheme
        {
            get { return _useThemes; }
        }

        /// <summary>
        /// Accepts every property change requested by the theme engine.
        /// </summary>
        bool IC1ThemeControlEx.CanChangeProperty(string property)
        {
            return true;
        }

        C1ThemeProxy IC1ThemeControlEx.ThemeProxy
        {
            get { return _themeProxy; }
        }
        /// <summary>
        /// The theme key prefix; when none was assigned the default calendar path is used.
        /// </summary>
        internal string RootPath
        {
            get { return _rootPath ?? sDefaultThemeRootPath; }
            set { _rootPath = value; }
        }

        private bool _useThemes;
        private C1ThemeProxy _themeProxy;
        /// <summary>
        /// Remembers the font the theme applied, so ResetThemedFont reverts only a font the user
        /// has not replaced.
        /// </summary>
        private Font _themedFont;

        /// <summary>
        /// Sets the theme to a control.
        /// </summary>
        /// <param name="theme">The new theme.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
            // The one-argument form applies a theme as Custom, or clears it when theme is null.
            ThemeChanged(theme, VisualStyle.Custom);
        }

        /// <summary>
        /// Sets the theme to a control.
        /// </summary>
        /// <param name="theme">The new theme.</param>
        /// <param name="visualStyle">The current visual style.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme, VisualStyle visualStyle)
        {
            // Resolves the theme proxy first; then a null theme restores unthemed settings, a
            // Custom style applies the theme's values, and any other style drops the theme in
            // favour of that style.
            ThemeDescriptor descr;
            ThemeDescriptor.GetThemeProxyAndDescriptor(theme, RootPath, out _themeProxy, out descr);

            // Without a theme the border, font record and child buttons and labels go back to
            // unthemed settings before the requested style is applied.
            if (theme == null)
            {
                _useThemes = false;
                _borderColor = SystemColors.ControlLightLight;
                _themedFont = null;
                foreach (Control c in Controls)
                {
                    if (c is C1Button)
                    {
                        ((C1Button)c).ThemeChanged(theme);
                    }
                    if (c is C1Label)
                    {
                        ((C1Label)c).ThemeChanged(theme);
                    }
                }

                // Setting the style may do nothing if it is already Custom, so in that case the
                // renderer is asked to reapply its values.
                VisualStyle = visualStyle;

                if (VisualStyle == VisualStyle.Custom)
                    _visualStyleRenderer.UpdateProperties(this);
            }
            else if (visualStyle == VisualStyle.Custom)
            {
                // Themed values need the children to exist, so initialization is forced even if
                // the control has not been shown.
                SuspendLayout();
                if (!_initialized)
                    PostInitialize();
                // Set a known visual style before setting VisualStyle = Custom,
                // otherwise the properties are not initialized within the VisualStyle varibale is changed to Custom.
                // Ex.: BackgroundImage = theme images are the same as with VisualStyle = System  
                VisualStyle = VisualStyle.Office2010Blue;
                VisualStyle = VisualStyle.Custom;
                _useThemes = true;

                // A themed font is applied and remembered; without one, a previously themed font
                // is reverted.
                if (_themeProxy.HasValue("GaldaZo\\C1DateEdit\\Font"))
                    Font = _themedFont = _themeProxy.GetFont("GaldaZo\\C1DateEdit\\Font");
                else
                    ResetThemedFont();
                // A transparent themed back color is ignored and the previous color kept.
                if (_themeProxy.HasValue(RootPath + "BackColor"))
                {
                    Color color = _themeProxy.GetColor(RootPath + "BackColor");
                    if (color != Color.Transparent)
                        BackColor = color;
                }
                // Always assigned, so a theme without a background image clears any earlier one.
                BackgroundImage = _themeProxy.GetImage(RootPath + "BackgroundImage", null);
                if (_themeProxy.HasValue(RootPath + "BackgroundImageLayout"))
                    BackgroundImageLayout = _themeProxy.GetEnum(RootPath + "BackgroundImageLayout", ImageLayout.None);
                if (_themeProxy.HasValue(RootPath + "BorderColor"))
                    _borderColor = _themeProxy.GetColor(RootPath + "BorderColor");

                // Only children currently in Controls are themed; buttons or a label hidden by
                // their Show properties are not in Controls and keep their previous look.
                foreach (Control c in Controls)
                {
                    if (c is C1Button)
                    {
                        ((C1Button)c).RootPath = RootPath + "Buttons\\";
                        ((C1Button)c).ThemeChanged(theme);
                    }
                    if (c is C1Label)
                    {
                        ((C1Label)c).RootPath = RootPath + "Label\\";
                        ((C1Label)c).ThemeChanged(theme);
                    }
                }
                // Each themed value goes through the public setter, so it reaches every month and,
                // for ArrowColor, rebuilds the arrows.
                if (_themeProxy.HasValue(RootPath + "ArrowColor"))
                    ArrowColor = _themeProxy.GetColor(RootPath + "ArrowColor");
                if (_themeProxy.HasValue(RootPath + "DayNamesColor"))
                    DayNamesColor = _themeProxy.GetColor(RootPath + "DayNamesColor");
                if (_themeProxy.HasValue(RootPath + "ForeColor"))
                    ForeColor = _themeProxy.GetColor(RootPath + "ForeColor");
                if (_themeProxy.HasValue(RootPath + "SelectionBackColor"))
                    SelectionBackColor = _themeProxy.GetColor(RootPath + "SelectionBackColor");
                if (_themeProxy.HasValue(RootPath + "SelectionForeColor"))
                    SelectionForeColor = _themeProxy.GetColor(RootPath + "SelectionForeColor");
                if (_themeProxy.HasValue(RootPath + "TitleBackColor"))
                    TitleBackColor = _themeProxy.GetColor(RootPath + "TitleBackColor");
                if (_themeProxy.HasValue(RootPath + "TitleForeColor"))
                    TitleForeColor = _themeProxy.GetColor(RootPath + "TitleForeColor");
                if (_themeProxy.HasValue(RootPath + "TodayBorderColor"))
                    TodayBorderColor = _themeProxy.GetColor(RootPath + "TodayBorderColor");
                if (_themeProxy.HasValue(RootPath + "TrailingForeColor"))
                    TrailingForeColor = _themeProxy.GetColor(RootPath + "TrailingForeColor");

                if (_themeProxy.HasValue(RootPath + "TitleHeight"))
                    TitleHeight = _themeProxy.GetInt(RootPath + "TitleHeight");
                // Missing title and day-name fonts fall back to the control's font.
                if (_themeProxy.HasValue(RootPath + "TitleFont"))
                    TitleFont = _themeProxy.GetFont(RootPath + "TitleFont");
                else
                    TitleFont = Font;
                if (_themeProxy.HasValue(RootPath + "DayNamesFont"))
                    DayNamesFont = _themeProxy.GetFont(RootPath + "DayNamesFont");
                else
                    DayNamesFont = Font;
                // Layout resumes once, after all themed values are applied.
                ResumeLayout();
            }
            else
            {
                // A named style with a theme given drops the theme and reverts the border before
                // applying the style.
                _useThemes = false;
                _borderColor = SystemColors.ControlLightLight;
                VisualStyle = visualStyle;
                _themeProxy = null;
            }

            // Repaints so the border and background reflect whichever branch ran.
            Invalidate();
        }

        /// <summary>
        /// Reverts the font only if it is still the one the theme set: to the owner control's font
        /// inside a DropDownForm, otherwise to the default font. The record is cleared either way.
        /// </summary>
        private void ResetThemedFont()
        {
            if (Font.Equals(_themedFont))
            {
                var df = FindForm() as DropDownForm;
                Font = (df != null && df.OwnerControl != null) ? df.OwnerControl.Font : DefaultFont;
            }

            _themedFont = null;
        }
    }
}
