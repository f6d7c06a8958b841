using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Calendar
{
    [C1LicensedControl]
    public partial class C1Calendar : View, IDependencyObject, IComponent, IDisposable
    {
        #region Fields
        /// <summary>
        /// "MMM" gives the abbreviated month name used in month slots.
        /// </summary>
        private const string MONTH_FORMAT = "MMM";
        private const string YEAR_FORMAT = "yyyy";
        /// <summary>
        /// The "g" specifier prefixes the era. It is used only when the culture's calendar has more
        /// than one era, as with the Japanese calendar.
        /// </summary>
        private const string YEAR_FORMAT_WITH_ERA = "gyyyy";

        /// <summary>
        /// This is a re-entrancy guard. The SelectedDate and SelectedDates callbacks each set the
        /// other, and without the flag they would recurse. Select also sets it, so its own
        /// assignments do not trigger the sync callbacks.
        /// </summary>
        private bool _changingSelection;
        /// <summary>
        /// This flag alternates after each completed Select. Taps thus go single date, then range
        /// from the previous date, then single date again.
        /// </summary>
        private bool _extendSelection;

        /// <summary>
        /// This shared empty array is returned by ActualSelectedDates when SelectedDates is null,
        /// so callers of ActualSelectedDates never receive null.
        /// </summary>
        private static DateTime[] NoSelectedDates = new DateTime[0];
        #endregion

        #region Fonts
        [C1Font(Default = true, TextForComment = "default calendar")]
        internal C1Font _defaultFont { get; set; }

        [C1Font(Prefix = "Header", TextForComment = "header")]
        internal C1Font _headerFont { get; set; }

        C1Font _actualHeaderFont;

        [C1Font(Prefix = "DayOfWeek", TextForComment = "day of week")]
        internal C1Font _dayOfWeekFont { get; set; }

        C1Font _actualDayOfWeekFont;

        [C1Font(Prefix = "Today", TextForComment = "today", IsBold = true)]
        internal C1Font _todayFont { get; set; }

        C1Font _actualTodayFont;

        /// <summary>
        /// Each C1Font receives getters rather than values, so it reads the current bindable
        /// properties whenever it is evaluated.
        /// </summary>
        private void InitializeFonts()
        {
            // The default font has no attributes property. Its attributes are always
            // default(FontAttributes).
            _defaultFont = new C1Font(() => FontSize, () => FontFamily, () => default(FontAttributes));
            _todayFont = new C1Font(() => TodayFontSize, () => TodayFontFamily, () => TodayFontAttributes);
            _dayOfWeekFont = new C1Font(() => DayOfWeekFontSize, () => DayOfWeekFontFamily, () => DayOfWeekFontAttributes);
            _headerFont = new C1Font(() => HeaderFontSize, () => HeaderFontFamily, () => HeaderFontAttributes);
        }
        #endregion

        /// <summary>
        /// Creates the C1Calendar.
        /// </summary>
        public C1Calendar()
        {
            Initialize();
        }

        private void Initialize()
        {
            // PreviousDisplayDate starts at today, the same value DisplayDate defaults to.
            PreviousDisplayDate = DateTime.Today;
            ViewModeAnimation = new CalendarViewModeAnimation
            {
                Duration = TimeSpan.FromMilliseconds(400),
                AnimationMode = CalendarViewModeAnimationMode.Zoom,
                ScaleFactor = 8,
            };
            NavigateAnimation = new C1Animation
            {
                Duration = TimeSpan.FromMilliseconds(400),
                Easing = C1Easing.CircleOut
            };
            this.BackgroundColor = ThemeEx.BackgroundColor;

            // This must run before the subscriptions and Cascade calls below, which would
            // otherwise meet null fonts.
            InitializeFonts();
            // Only day-of-week and header font changes trigger Refresh here.
            _dayOfWeekFont.Changed += (s, e) => Refresh();
            _headerFont.Changed += (s, e) => Refresh();

            // Each specific font is combined with _defaultFont. Day slots for today, day-of-week
            // slots and headers use these cascaded fonts. Other day, month and year slots use
            // _defaultFont directly.
            _actualHeaderFont = C1Font.Cascade(_headerFont, _defaultFont);
            _actualDayOfWeekFont = C1Font.Cascade(_dayOfWeekFont, _defaultFont);
            _actualTodayFont = C1Font.Cascade(_todayFont, _defaultFont);
        }

        #region Properties
        #region Bindable properties

        /// <summary>
        /// Identifies the <see cref="TextColor"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TextColorProperty = BindablePropertyEx.Register<C1Calendar, Color>(nameof(TextColor), ThemeEx.ForegroundColor, (calendar, oldValue, newValue) => calendar.OnTextColorChanged(oldValue, newValue));

        /// <summary>
        /// Specifies the color to display for date time text.
        /// </summary>
        /// <value>A color to display for date time text. The default value is ThemeEx.ForegroundColor.</value>
        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="AdjacentDaySlotTemplate"/> bindable property.
        /// </summary>
        public static readonly BindableProperty AdjacentDaySlotTemplateProperty = BindablePropertyEx.Register<C1Calendar, DataTemplate>(nameof(AdjacentDaySlotTemplate), default(DataTemplate));

        /// <summary>
        /// Gets or sets the template used to create the content of the adjacent day slots.
        /// </summary>
        /// <value>A template for the adjacent day slots. The default value is null, which means that the <see cref="C1Calendar"/> default content will be used. The binding context is the date value that will be applied as template content.</value>
        public DataTemplate AdjacentDaySlotTemplate
        {
            get { return (DataTemplate)GetValue(AdjacentDaySlotTemplateProperty); }
            set { SetValue(AdjacentDaySlotTemplateProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="DayOfWeekSlotTemplate"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DayOfWeekSlotTemplateProperty = BindablePropertyEx.Register<C1Calendar, DataTemplate>(nameof(DayOfWeekSlotTemplate), default(DataTemplate));

        /// <summary>
        /// Gets or sets the template used to create the content of the day of week slots.
        /// </summary>
        /// <value>A template for the day of week slots. The default value is null, which means that the <see cref="C1Calendar"/> default content will be used. The binding context is the day of week value that will be applied as template content.</value>
        public DataTemplate DayOfWeekSlotTemplate
        {
            get { return (DataTemplate)GetValue(DayOfWeekSlotTemplateProperty); }
            set { SetValue(DayOfWeekSlotTemplateProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="DaySlotTemplate"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DaySlotTemplateProperty = BindablePropertyEx.Register<C1Calendar, DataTemplate>(nameof(DaySlotTemplate), default(DataTemplate));

        /// <summary>
        /// Gets or sets the template used to create the content of the day slots.
        /// </summary>
        /// <value>A template for the day slots. The default value is null, which means that the <see cref="C1Calendar"/> default content will be used. The binding context is the date value that will be applied as template content.</value>
        public DataTemplate DaySlotTemplate
        {
            get { return (DataTemplate)GetValue(DaySlotTemplateProperty); }
            set { SetValue(DaySlotTemplateProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="AdjacentDayTextColor"/> bindable property.
        /// </summary>
        public static readonly BindableProperty AdjacentDayTextColorProperty = BindablePropertyEx.Register<C1Calendar, Color>(nameof(AdjacentDayTextColor), ThemeEx.ForegroundColor.WithAlpha(136));

        /// <summary>
        /// Specifies the color to display for the calendar‘s adjacent date.
        /// </summary>
        /// <value>A color to display for the calendar‘s adjacent date. The default value is ThemeEx.ForegroundColor with alpha set to 136.</value>
        public Color AdjacentDayTextColor
        {
            get { return (Color)GetValue(AdjacentDayTextColorProperty); }
            set { SetValue(AdjacentDayTextColorProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="BorderColor"/> bindable property.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty = BindablePropertyEx.Register<C1Calendar, Color>(nameof(BorderColor), ColorEx.Default, (calendar, oldValue, newValue) => calendar.OnBorderChanged());

        /// <summary>
        /// Specifies the border color.
        /// </summary>
        /// <value>A border color. The default value is default color.</value>
        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="BorderWidth"/> bindable property.
        /// </summary>
        public static readonly BindableProperty BorderWidthProperty = BindablePropertyEx.Register<C1Calendar, double>(nameof(BorderWidth), 0d, (calendar, oldValue, newValue) => calendar.OnBorderChanged());

        /// <summary>
        /// Specifies the size of the border.
        /// </summary>
        /// <value>A border size. The default value is 0.</value>
        public double BorderWidth
        {
            get { return (double)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="DayBorderColor"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DayBorderColorProperty = BindablePropertyEx.Register<C1Calendar, Color>(nameof(DayBorderColor), ColorEx.Default, (c, o, n) => c.Refresh());

        /// <summary>
        /// Specifies the color of border of days.
        /// </summary>
        /// <value>A day border color. The default value is default color.</value>
        public Color DayBorderColor
        {
            get { return (Color)GetValue(DayBorderColorProperty); }
            set { SetValue(DayBorderColorProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="DayBorderWidth"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DayBorderWidthProperty = BindablePropertyEx.Register<C1Calendar, double>(nameof(DayBorderWidth), 0d, (c, o, n) => c.Refresh());

        /// <summary>
        /// Specifies the size of border of the days.
        /// </summary>
        /// <value>A day border size. The default value is 0.</value>
        public double DayBorderWidth
        {
            get { return (double)GetValue(DayBorderWidthProperty); }
            set { SetValue(DayBorderWidthProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="DayPadding"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DayPaddingProperty = BindablePropertyEx.Register<C1Calendar, Thickness>(nameof(DayPadding), ThicknessEx.Create(0d));

        /// <summary>
        /// Specifies a space that day content should fit within. The day content is placed inside the padded area.
        /// </summary>
        /// <value>A day padding value. The default value is Thickness(0).</value>
        public Thickness DayPadding
        {
            get { return (Thickness)GetValue(DayPaddingProperty); }
            set { SetValue(DayPaddingProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="DayOfWeekBackgroundColor"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DayOfWeekBackgroundColorProperty = BindablePropertyEx.Register<C1Calendar, Color>(nameof(DayOfWeekBackgroundColor), ColorEx.Default);

        /// <summary>
        /// Specifies the background color for the day of week row.
        /// </summary>
        /// <value>A background color for the day of week row. The default value is default color.</value>
        public Color DayOfWeekBackgroundColor
        {
            get { return (Color)GetValue(DayOfWeekBackgroundColorProperty); }
            set { SetValue(DayOfWeekBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="DayOfWeekTextColor"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DayOfWeekTextColorProperty = BindablePropertyEx.Register<C1Calendar, Color>(nameof(DayOfWeekTextColor), ColorEx.Default);

        /// <summary>
        /// Specifies the text color of the day of week names.
        /// </summary>
        /// <value>A day of week text color. The default value is default color.</value>
        public Color DayOfWeekTextColor
        {
            get { return (Color)GetValue(DayOfWeekTextColorProperty); }
            set { SetValue(DayOfWeekTextColorProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="DayOfWeekFormat"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DayOfWeekFormatProperty = BindablePropertyEx.Register<C1Calendar, string>(nameof(DayOfWeekFormat), "ddd");

        /// <summary>
        /// The format applied to the textual representation of the day of week.
        /// </summary>
        /// <value>A day of week format. The default value is "ddd"</value>
        public string DayOfWeekFormat
        {
            // The pattern is applied through DayOfWeekEx.ToString with the current culture's
            // DateTimeFormat.
            get { return (string)GetValue(DayOfWeekFormatProperty); }
            set { SetValue(DayOfWeekFormatProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ViewMode"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ViewModeProperty = BindablePropertyEx.Register<C1Calendar, CalendarViewMode>(nameof(ViewMode), CalendarViewMode.Month, (calendar, oldValue, newValue) => calendar.OnViewModeChanged(oldValue, newValue));

        /// <summary>
        /// Gets or sets how to display the days.
        /// </summary>
        /// <value>Specifies how to display the days. The default value is <see cref="CalendarViewMode.Month"/>.</value>
        public CalendarViewMode ViewMode
        {
            // ViewModeChanged is raised only when the new mode differs from the old one.
            get { return (CalendarViewMode)GetValue(ViewModeProperty); }
            set { SetValue(ViewModeProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="DisplayDate"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DisplayDateProperty = BindablePropertyEx.Register<C1Calendar, DateTime>(nameof(DisplayDate), DateTime.Today, (calendar, oldValue, newValue) => calendar.OnDisplayDateChanged(oldValue, newValue), (calendar, oldValue, newValue) => calendar.OnDisplayDateChanging(oldValue, newValue));

        /// <summary>
        /// Gets or sets the date to be displayed.
        /// </summary>
        /// <value>Specifies the date the to display. This property can be set to any date. The default value is DateTime.Today.</value>
        public DateTime DisplayDate
        {
            // Any date may be stored here. Navigation and CanGoBack/CanGoForward use
            // ActualDisplayDate, which clamps the value into [ActualMinDate, ActualMaxDate].
            // Setting this raises DisplayDateChanging before the value is stored and
            // DisplayDateChanged after.
            get { return (DateTime)GetValue(DisplayDateProperty); }
            set { SetValue(DisplayDateProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="FirstDayOfWeek"/> bindable property.
        /// </summary>
        public static readonly BindableProperty FirstDayOfWeekProperty = BindablePropertyEx.Register<C1Calendar, DayOfWeek?>(nameof(FirstDayOfWeek), default(DayOfWeek?));

        /// <summary>
        /// Gets or sets a value indicating the day of the week to display as the first column in the day of week header.
        /// </summary>
        /// <value>Specifies the day of the week to display as the first column in the day of week header. The default is null, which indicates the culture's first day of the week will be used.</value>
        public DayOfWeek? FirstDayOfWeek
        {
            // Null falls back to CurrentUICulture, while the day and month names are formatted
            // with CurrentCulture through DateTimeFormat.
            get { return (DayOfWeek?)GetValue(FirstDayOfWeekProperty); }
            set { SetValue(FirstDayOfWeekProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="HeaderMonthFormat"/> bindable property.
        /// </summary>
        public static readonly BindableProperty HeaderMonthFormatProperty = BindablePropertyEx.Register<C1Calendar, string>(nameof(HeaderMonthFormat), default(string));

        /// <summary>
        /// Specifies the format to use when displaying month in the header.
        /// </summary>
        /// <value>A header month format. The default value is null.</value>
        public string HeaderMonthFormat
        {
            // Null or whitespace uses the culture's YearMonthPattern, prefixed with the era
            // specifier "g" when the calendar has more than one era.
            get { return (string)GetValue(HeaderMonthFormatProperty); }
            set { SetValue(HeaderMonthFormatProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="HeaderBackgroundColor"/> bindable property.
        /// </summary>
        public static readonly BindableProperty HeaderBackgroundColorProperty = BindablePropertyEx.Register<C1Calendar, Color>(nameof(HeaderBackgroundColor), ColorEx.Default, (c, o, n) => c.OnHeaderBackgroundColorPropertyChanged(o, n));

        /// <summary>
        /// Specifies the background color for the calendar header.
        /// </summary>
        /// <value>A background color for the calendar header. The default value is default color.</value>
        public Color HeaderBackgroundColor
        {
            get { return (Color)GetValue(HeaderBackgroundColorProperty); }
            set { SetValue(HeaderBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="HeaderTextColor"/> bindable property.
        /// </summary>
        public static readonly BindableProperty HeaderTextColorProperty = BindablePropertyEx.Register<C1Calendar, Color>(nameof(HeaderTextColor), ColorEx.Default, (c, o, n) => c.OnHeaderTextColorChanged(o, n));

        /// <summary>
        /// Specifies the foreground color of the calendar header.
        /// </summary>
        /// <value>A foreground color of the calendar header. The default value is default color.</value>
        public Color HeaderTextColor
        {
            get { return (Color)GetValue(HeaderTextColorProperty); }
            set { SetValue(HeaderTextColorProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="IsAnimated"/> bindable property.
        /// </summary>
        public static readonly BindableProperty IsAnimatedProperty = BindablePropertyEx.Register<C1Calendar, bool>(nameof(IsAnimated), true);

        /// <summary>
        /// Specifies if the <see cref="C1Calendar"/> should use animations on view mode changes.
        /// </summary>
        /// <value>True (default) if the <see cref="C1Calendar"/> uses animations on view mode changes, false otherwise.</value>
        public bool IsAnimated
        {
            get { return (bool)GetValue(IsAnimatedProperty); }
            set { SetValue(IsAnimatedProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="MinDate"/> bindable property.
        /// </summary>
        public static readonly BindableProperty MinDateProperty = BindablePropertyEx.Register<C1Calendar, DateTime?>(nameof(MinDate), default(DateTime?));

        /// <summary>
        /// Gets or sets the minimum date that can be displayed.
        /// </summary>
        /// <value>The minimum date that can be displayed. The default value is null, which means that the minimum date is <see cref="DateTime.MinValue"/>.</value>
        public DateTime? MinDate
        {
            // Null means no lower limit (DateTime.MinValue). ActualMinDate drops the time part.
            get { return (DateTime?)GetValue(MinDateProperty); }
            set { SetValue(MinDateProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="MaxDate"/> bindable property.
        /// </summary>
        public static readonly BindableProperty MaxDateProperty = BindablePropertyEx.Register<C1Calendar, DateTime?>(nameof(MaxDate), default(DateTime?));

        /// <summary>
        /// Gets or sets the maximum date that can be displayed.
        /// </summary>
        /// <value>The maximum date that can be displayed. The default value is null, which means that the maximum date is <see cref="DateTime.MaxValue"/>.</value>
        public DateTime? MaxDate
        {
            // Null means DateTime.MaxValue. ActualMaxDate drops the time part and never returns
            // less than ActualMinDate, so a MaxDate earlier than MinDate collapses the range to
            // the single day MinDate.
            get { return (DateTime?)GetValue(MaxDateProperty); }
            set { SetValue(MaxDateProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="MaxSelectionCount"/> bindable property.
        /// </summary>
        public static readonly BindableProperty MaxSelectionCountProperty = BindablePropertyEx.Register<C1Calendar, int>(nameof(MaxSelectionCount), 1);

        /// <summary>
        /// Gets or sets the maximum number of dates that can be selected.
        /// </summary>
        /// <value>The maximum number of dates that can be selected. The default value is 1.</value>
        public int MaxSelectionCount
        {
            // 0 disables selection, 1 selects one date per tap, and larger values cap the length
            // of a range. Select treats negative values as no cap.
            get { return (int)GetValue(MaxSelectionCountProperty); }
            set { SetValue(MaxSelectionCountProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Orientation"/> bindable property.
        /// </summary>
        public static readonly BindableProperty OrientationProperty = BindablePropertyEx.Register<C1Calendar, CalendarOrientation>(nameof(Orientation), CalendarOrientation.Horizontal, (calendar, oldValue, newValue) => calendar.OnOrientationChanged(oldValue, newValue));

        /// <summary>
        /// Gets or sets the alignment of the shortcuts and header.
        /// </summary>
        /// <value>Specifies the alignment of the shortcuts and header. The default value is <see cref="CalendarOrientation.Horizontal"/>.</value>
        public CalendarOrientation Orientation
        {
            get { return (CalendarOrientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="SelectedDate"/> bindable property.
        /// </summary>
        public static readonly BindableProperty SelectedDateProperty = BindablePropertyEx.Register<C1Calendar, DateTime?>(nameof(SelectedDate), default(DateTime?), (calendar, oldValue, newValue) => calendar.OnSelectedDateChanged(oldValue, newValue));

        /// <summary>
        /// Gets or sets the currently selected date.
        /// </summary>
        public DateTime? SelectedDate
        {
            // This is kept in sync with SelectedDates. Setting a date replaces SelectedDates with
            // a one-element array, and setting null sets SelectedDates to null.
            get { return (DateTime?)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="SelectedDates"/> bindable property.
        /// </summary>
        public static readonly BindableProperty SelectedDatesProperty = BindablePropertyEx.Register<C1Calendar, IReadOnlyList<DateTime>>(nameof(SelectedDates), default(IReadOnlyList<DateTime>), (calendar, oldValue, newValue) => calendar.OnSelectedDatesChanged(oldValue, newValue));

        /// <summary>
        /// Gets or sets a list containing all currently selected dates.
        /// </summary>
        /// <value>Specifies a list containing all currently selected dates. The shortcut is to use the <see cref="SelectedDate"/> property. The default value is null.</value>
        public IReadOnlyList<DateTime> SelectedDates
        {
            // Setting a list makes its first date, time-stripped, the SelectedDate. Read
            // ActualSelectedDates for a never-null, date-only view.
            get { return (IReadOnlyList<DateTime>)GetValue(SelectedDatesProperty); }
            set { SetValue(SelectedDatesProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="SelectionBackgroundColor"/> bindable property.
        /// </summary>
        public static readonly BindableProperty SelectionBackgroundColorProperty = BindablePropertyEx.Register<C1Calendar, Color>(nameof(SelectionBackgroundColor), ThemeEx.AccentBackground);

        /// <summary>
        /// Specifies the background color of the selection.
        /// </summary>
        /// <value>A background color of the selection. The default value is ThemeEx.AccentBackground.</value>
        public Color SelectionBackgroundColor
        {
            get { return (Color)GetValue(SelectionBackgroundColorProperty); }
            set { SetValue(SelectionBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="SelectionTextColor"/> bindable property.
        /// </summary>
        public static readonly BindableProperty SelectionTextColorProperty = BindablePropertyEx.Register<C1Calendar, Color>(nameof(SelectionTextColor), ThemeEx.AccentForeground);

        /// <summary>
        /// Specifies the foreground color of the selection.
        /// </summary>
        /// <value>A foreground color of the selection. The default value is ThemeEx.AccentForeground.</value>
        public Color SelectionTextColor
        {
            get { return (Color)GetValue(SelectionTextColorProperty); }
            set { SetValue(SelectionTextColorProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ShowNavigationButtons"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ShowNavigationButtonsProperty = BindablePropertyEx.Register<C1Calendar, bool>(nameof(ShowNavigationButtons), true, (c, o, n) => c.UpdateNavigationButtonsVisibility());

        /// <summary>
        /// Gets or sets a bool value indicating if the navigation buttons are visible or not.
        /// </summary>
        /// <value>true if the navigation buttons are visible; otherwise, false. The default value is true.</value>
        public bool ShowNavigationButtons
        {
            get { return (bool)GetValue(ShowNavigationButtonsProperty); }
            set { SetValue(ShowNavigationButtonsProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ShowHeader"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ShowHeaderProperty = BindablePropertyEx.Register<C1Calendar, bool>(nameof(ShowHeader), true, (c, o, n) => c.UpdateHeaderVisibility());

        /// <summary>
        /// Gets or sets a bool value indicating if the header is visible or not.
        /// </summary>
        /// <value>true if the header is visible (at top); otherwise, false. The default value is true.</value>
        public bool ShowHeader
        {
            get { return (bool)GetValue(ShowHeaderProperty); }
            set { SetValue(ShowHeaderProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="TodayBackgroundColor"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TodayBackgroundColorProperty = BindablePropertyEx.Register<C1Calendar, Color>(nameof(TodayBackgroundColor), ColorEx.Default);

        /// <summary>
        /// Specifies the background color of the Today.
        /// </summary>
        /// <value>A background color of the Today. The default value is default color.</value>
        public Color TodayBackgroundColor
        {
            get { return (Color)GetValue(TodayBackgroundColorProperty); }
            set { SetValue(TodayBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="TodayTextColor"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TodayTextColorProperty = BindablePropertyEx.Register<C1Calendar, Color>(nameof(TodayTextColor), ColorEx.Default);

        /// <summary>
        /// Specifies the foreground color of the Today.
        /// </summary>
        /// <value>A foreground color of Today. The default value is default color.</value>
        public Color TodayTextColor
        {
            get { return (Color)GetValue(TodayTextColorProperty); }
            set { SetValue(TodayTextColorProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="DisabledTextColor"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DisabledTextColorProperty = BindablePropertyEx.Register<C1Calendar, Color>(nameof(DisabledTextColor), ThemeEx.ForegroundColor.WithAlpha(34));

        /// <summary>
        /// Specifies the foreground color of disabled .
        /// </summary>
        /// <value>A foreground color of disabled. The default value is ThemeEx.ForegroundColor with alpha 34.</value>
        public Color DisabledTextColor
        {
            get { return (Color)GetValue(DisabledTextColorProperty); }
            set { SetValue(DisabledTextColorProperty, value); }
        }
        #endregion

        public CalendarViewModeAnimation ViewModeAnimation { get; private set; }

        public C1Animation NavigateAnimation { get; private set; }
        #endregion

        #region Events
        /// <summary>
        /// Occurs after the view mode has changed.
        /// </summary>
        public event EventHandler ViewModeChanged;

        /// <summary>
        /// Occurs after the display date has changed.
        /// </summary>
        public event EventHandler DisplayDateChanged;

        /// <summary>
        /// Occurs before the display date has changed.
        /// </summary>
        public event EventHandler DisplayDateChanging;

        /// <summary>
        /// Occurs after a slot ("cell") containing a DayOfWeek value is generated for display.
        /// </summary>
        public event EventHandler<CalendarDayOfWeekSlotLoadingEventArgs> DayOfWeekSlotLoading;

        /// <summary>
        /// Occurs after a slot ("cell") containing a Day value is generated for display.
        /// </summary>
        public event EventHandler<CalendarDaySlotLoadingEventArgs> DaySlotLoading;

        /// <summary>
        /// Occurs after a slot ("cell") containing a Month value is generated for display.
        /// </summary>
        public event EventHandler<CalendarMonthSlotLoadingEventArgs> MonthSlotLoading;

        /// <summary>
        /// Occurs after a slot ("cell") containing a Year value is generated for display.
        /// </summary>
        public event EventHandler<CalendarYearSlotLoadingEventArgs> YearSlotLoading;

        /// <summary>
        /// Occurs when the user or a method is about to change the set of selected days.
        /// </summary>
        public event EventHandler<CalendarSelectionChangingEventArgs> SelectionChanging;

        /// <summary>
        /// Occurs when the set of selected days is changed.
        /// </summary>
        public event EventHandler<CalendarSelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// Occurs after a slot ("cell") containing a Calendar View Mode + Date value is generated for display.
        /// </summary>
        public event EventHandler<CalendarHeaderLoadingEventArgs> HeaderLoading;

        /// <summary>
        /// Raises the <see cref="ViewModeChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnViewModeChanged(EventArgs e)
        {
            ViewModeChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="DisplayDateChanging"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnDisplayDateChanging(EventArgs e)
        {
            DisplayDateChanging?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="DisplayDateChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnDisplayDateChanged(EventArgs e)
        {
            DisplayDateChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="DayOfWeekSlotLoading"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CalendarDayOfWeekSlotLoadingEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnDayOfWeekSlotLoading(CalendarDayOfWeekSlotLoadingEventArgs e)
        {
            DayOfWeekSlotLoading?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="DaySlotLoading"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CalendarDaySlotLoadingEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnDaySlotLoading(CalendarDaySlotLoadingEventArgs e)
        {
            DaySlotLoading?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="MonthSlotLoading"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CalendarMonthSlotLoadingEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnMonthSlotLoading(CalendarMonthSlotLoadingEventArgs e)
        {
            MonthSlotLoading?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="YearSlotLoading"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CalendarYearSlotLoadingEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnYearSlotLoading(CalendarYearSlotLoadingEventArgs e)
        {
            YearSlotLoading?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="SelectionChanging"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CalendarSelectionChangingEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnSelectionChanging(CalendarSelectionChangingEventArgs e)
        {
            SelectionChanging?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="SelectionChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CalendarSelectionChangedEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnSelectionChanged(CalendarSelectionChangedEventArgs e)
        {
            SelectionChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="HeaderLoading"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CalendarHeaderLoadingEventArgs"/> that contains the event data.</param>
        protected internal void OnHeaderLoading(CalendarHeaderLoadingEventArgs e)
        {
            HeaderLoading?.Invoke(this, e);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Create again date slots to be displayed.
        /// </summary>
        public void Refresh()
        {
            // This delegates to RefreshAction, which is assigned outside this class. Until it is
            // assigned, Refresh does nothing.
            Refresh(false);
        }

        /// <summary>
        /// Create again date slots to be displayed.
        /// </summary>
        internal void Refresh(bool keepSlotContent)
        {
            RefreshAction?.Invoke();
        }

        /// <summary>
        /// Gets or sets an <see cref="Action"/> representing the method that raises the <see cref="Refresh()"/> method.
        /// </summary>
        /// <value>The <see cref="Action"/> representing the method that raises the <see cref="Refresh()"/> method.</value>
        internal Action RefreshAction { get; set; }

        /// <summary>
        /// Change the current view mode and the visible date (<see cref="DisplayDate"/> ).
        /// </summary>
        /// <param name="mode">Specifies the view mode to display.</param>
        /// <param name="displayDate">Specifies the date to display.</param>
        /// <param name="animate">true to use animations; otherwise, false.</param>
        public async Task ChangeViewModeAsync(CalendarViewMode mode, DateTime? displayDate = null, bool animate = true)
        {
            // ViewMode is not set here. When ChangeViewModeAction is null, the task completes and
            // nothing changes.
            if (ChangeViewModeAction != null)
            {
                await ChangeViewModeAction(mode, displayDate, animate);
            }
        }

        /// <summary>
        /// Gets or sets a method representing the method that raises the <see cref="ChangeViewModeAsync"/> method.
        /// </summary>
        /// <value>The <see cref="Action"/> representing the method that raises the <see cref="ChangeViewModeAsync"/> method.</value>
        internal Func<CalendarViewMode, DateTime?, bool, Task> ChangeViewModeAction { get; set; }

        /// <summary>
        /// Go to the previous date (the value in <see cref="DisplayDate"/> property changes).
        /// </summary>
        public async Task GoBackAsync(bool animate = true)
        {
            // Navigation is checked against the limits here. The delegate is not called when the
            // displayed period already contains ActualMinDate. When no GoBackAction is assigned
            // the task completes without moving.
            if (CanGoBack && GoBackAction != null)
            {
                await GoBackAction(animate);
            }
        }

        /// <summary>
        /// Go to the next date (the value in <see cref="DisplayDate"/> property changes).
        /// </summary>
        public async Task GoForwardAsync(bool animate = true)
        {
            if (CanGoForward && GoForwardAction != null)
            {
                await GoForwardAction(animate);
            }
        }

        /// <summary>
        /// Gets or sets a method representing the method that raises the <see cref="GoBackAsync"/> method.
        /// </summary>
        /// <value>The <see cref="Action"/> representing the method that raises the <see cref="GoBackAsync"/> method.</value>
        internal Func<bool, Task> GoBackAction { get; set; }

        /// <summary>
        /// Gets or sets a method representing the method that raises the <see cref="GoForwardAsync"/> method.
        /// </summary>
        /// <value>The <see cref="Action"/> representing the method that raises the <see cref="GoForwardAsync"/> method.</value>
        internal Func<bool, Task> GoForwardAction { get; set; }

        /// <summary>
        /// Gets a value indicating whether it is possible to navigate to the previous date.
        /// </summary>
        /// <value>true if it is possible to navigate to the previous date, otherwise , false.</value>
        public bool CanGoBack
        {
            get
            {
                if (ViewMode == CalendarViewMode.Month)
                {
                    // Whole periods are compared, not exact dates. With MinDate Mar 15, a display
                    // date of Apr 2 compares Apr 1 > Mar 1 and can go back. A display date of Mar
                    // 20 compares Mar 1 with Mar 1 and cannot.
                    return ActualDisplayDate.GetFirstDayOfMonth() > ActualMinDate.GetFirstDayOfMonth();
                }
                else if (ViewMode == CalendarViewMode.Year)
                {
                    return ActualDisplayDate.GetFirstDayOfYear() > ActualMinDate.GetFirstDayOfYear();
                }
                else
                {
                    // This else branch covers Decade and any other view mode value.
                    return ActualDisplayDate.GetFirstDayOfDecade() > ActualMinDate.GetFirstDayOfDecade();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether it is possible to navigate to the next date.
        /// </summary>
        /// <value>true if it is possible to navigate to the next date, otherwise , false.</value>
        public bool CanGoForward
        {
            get
            {
                if (ViewMode == CalendarViewMode.Month)
                {
                    // This mirrors CanGoBack. Going forward is allowed while the displayed period
                    // starts before the period containing ActualMaxDate.
                    return ActualDisplayDate.GetFirstDayOfMonth() < ActualMaxDate.GetFirstDayOfMonth();
                }
                else if (ViewMode == CalendarViewMode.Year)
                {
                    return ActualDisplayDate.GetFirstDayOfYear() < ActualMaxDate.GetFirstDayOfYear();
                }
                else
                {
                    return ActualDisplayDate.GetFirstDayOfDecade() < ActualMaxDate.GetFirstDayOfDecade();
                }
            }
        }

        private void GoBack()
        {
            if (ViewMode == CalendarViewMode.Month)
            {
                // The step starts from the clamped ActualDisplayDate, not the raw DisplayDate.
                // AddMonths keeps the day where possible and clamps it otherwise, so Mar 31 goes
                // back to the last day of February.
                DisplayDate = ActualDisplayDate.AddMonths(-1);
            }
            else if (ViewMode == CalendarViewMode.Year)
            {
                DisplayDate = ActualDisplayDate.AddYears(-1);
            }
            else
            {
                // A decade step is ten years, matching the decade header span of date through date
                // + 9 years.
                DisplayDate = ActualDisplayDate.AddYears(-10);
            }
        }

        private void GoForward()
        {
            if (ViewMode == CalendarViewMode.Month)
            {
                DisplayDate = ActualDisplayDate.AddMonths(1);
            }
            else if (ViewMode == CalendarViewMode.Year)
            {
                DisplayDate = ActualDisplayDate.AddYears(1);
            }
            else
            {
                DisplayDate = ActualDisplayDate.AddYears(10);
            }
        }

        /// <summary>
        /// Gets a formatting information based on the current culture.
        /// </summary>
        /// <value>A formatting information based on the current culture.</value>
        internal DateTimeFormatInfo DateTimeFormat
        {
            get
            {
                // The culture is read on every access, so a culture change affects slots created
                // afterwards.
                var culture = CultureInfo.CurrentCulture;
                return culture.DateTimeFormat;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="MonthSlotLoading"/> event is bound to a handler.
        /// </summary>
        /// <returns>true if the <see cref="MonthSlotLoading"/> event is bound; otherwise, false.</returns>
        internal bool RegistedMonthSlotLoadingEvent()
        {
            // These checks let callers skip building event args when nothing is subscribed.
            return MonthSlotLoading != null;
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="YearSlotLoading"/> event is bound to a handler.
        /// </summary>
        /// <returns>true if the <see cref="YearSlotLoading"/> event is bound; otherwise, false.</returns>
        internal bool RegistedYearSlotLoadingEvent()
        {
            return YearSlotLoading != null;
        }

        /// <summary>
        /// Gets a value indicating the current first day of week based on <see cref="FirstDayOfWeek"/> value.
        /// </summary>
        /// <value>A value indicating the current first day of week based on <see cref="FirstDayOfWeek"/> value.</value>
        public DayOfWeek ActualFirstDayOfWeek => FirstDayOfWeek ?? CultureInfo.CurrentUICulture.DateTimeFormat.FirstDayOfWeek;

        /// <summary>
        /// Gets a value indicating the current minimum  date based on <see cref="MinDate"/> value.
        /// </summary>
        /// <value>A value indicating the current minimum date based on <see cref="MinDate"/> value.</value>
        public DateTime ActualMinDate => MinDate == null ? DateTime.MinValue : ((DateTime)MinDate).Date;

        /// <summary>
        /// Gets a value indicating the current maximum date based on <see cref="MaxDate"/> value.
        /// </summary>
        /// <value>A value indicating the current maximum date based on <see cref="MaxDate"/> value.</value>
        public DateTime ActualMaxDate => MathEx.Max(ActualMinDate, (MaxDate == null ? DateTime.MaxValue: ((DateTime)MaxDate).Date));

        /// <summary>
        /// Gets a value indicating the current display date.
        /// </summary>
        /// <value>A value indicating the current display date.</value>
        public DateTime ActualDisplayDate => MathEx.Max(ActualMinDate, MathEx.Min(ActualMaxDate, DisplayDate));

        internal DateTime PreviousDisplayDate { get; set; }
        #endregion

        #region Private members

        #region Bindable properties

        internal virtual void OnFlowDirectionPropertyChanged(FlowDirection oldValue, FlowDirection newValue)
        {
        }

        private void OnOrientationChanged(CalendarOrientation oldValue, CalendarOrientation newValue)
        {
        }

        private void OnViewModeChanged(CalendarViewMode oldViewMode, CalendarViewMode newViewMode)
        {
            // Guards against raising ViewModeChanged when the value did not actually change.
            if (oldViewMode == newViewMode)
            {
                return;
            }

            OnViewModeChanged(new EventArgs());
        }

        private void OnDisplayDateChanging(DateTime oldValue, DateTime newValue)
        {
            // The args carry neither the old nor the new date. Handlers that need them must read
            // DisplayDate.
            OnDisplayDateChanging(new EventArgs());
        }

        private void OnDisplayDateChanged(DateTime oldValue, DateTime newValue)
        {
            OnDisplayDateChanged(new EventArgs());
        }

        private void OnTextColorChanged(Color oldValue, Color newValue)
        {
        }

        private void OnHeaderBackgroundColorPropertyChanged(Color o, Color n)
        {
        }

        private void OnHeaderTextColorChanged(Color o, Color n)
        {
        }

        private void UpdateHeaderVisibility()
        {
        }

        private void UpdateBackground()
        {
        }

        private void OnBorderChanged()
        {
        }

        private void UpdateNavigationButtonsVisibility()
        {
        }

        private void UpdateNavigationButtonsColors()
        {
        }

        private void UpdateNavigationButtonsOrientation()
        {
        }
        #endregion

        /// <summary>
        /// Time parts are stripped, and a new array is built on every access.
        /// </summary>
        internal IReadOnlyList<DateTime> ActualSelectedDates => SelectedDates == null ? NoSelectedDates : SelectedDates.Select(d => d.Date).ToArray();

        /// <summary>
        /// This reads SelectedDate, which already holds newValue. A null date sets SelectedDates to
        /// null, not to an empty list.
        /// </summary>
        private void OnSelectedDateChanged(DateTime? oldValue, DateTime? newValue)
        {
            if (!_changingSelection)
            {
                try
                {
                    _changingSelection = true;

                    SelectedDates = SelectedDate.HasValue ? new DateTime[] { SelectedDate.Value } : null;
                }
                finally
                {
                    _changingSelection = false;
                }
            }
        }

        private void OnSelectedDatesChanged(IReadOnlyList<DateTime> oldValue, IReadOnlyList<DateTime> newValue)
        {
            if (!_changingSelection)
            {
                try
                {
                    _changingSelection = true;

                    // The first date of SelectedDates, time-stripped, becomes SelectedDate. The
                    // list keeps the order the caller supplied.
                    SelectedDate = ActualSelectedDates.Select(d => (DateTime?)d).FirstOrDefault();
                }
                finally
                {
                    _changingSelection = false;
                }
            }
        }

        private void Select(DateTime date)
        {
            // Zero disables selection entirely. No events are raised and _extendSelection does not
            // toggle.
            if (MaxSelectionCount == 0)
            {
                return;
            }
            // A Select call from inside a SelectionChanging or SelectionChanged handler lands here
            // and is ignored.
            if (_changingSelection)
            {
                return;
            }

            try
            {
                _changingSelection = true;

                var dates = new List<DateTime>();

                // A range is built only on every second completed Select, when a SelectedDate
                // exists to anchor it and more than one date is allowed. Otherwise the tapped date
                // starts a fresh single selection.
                if (_extendSelection && MaxSelectionCount != 1 && SelectedDate != null)
                {
                    DateTime min, max;

                    // The anchor is the current SelectedDate. Select itself sets SelectedDate to
                    // the first selected date, so after a range the anchor is its earliest day.
                    var last = SelectedDate.Value.Date;

                    if (MaxSelectionCount > 1)
                    {
                        // The range is capped at MaxSelectionCount days, counted from the anchor
                        // toward the tapped date. With MaxSelectionCount 3, anchor Jan 10 and
                        // tapped date Jan 20: min = Min(Jan 10, Max(Jan 8, Jan 20)) = Jan 10 and
                        // max = Max(Jan 10, Min(Jan 12, Jan 20)) = Jan 12, so Jan 10–12 are
                        // selected. Tapping Jan 5 instead gives Jan 8–10.
                        min = MathEx.Min(last, MathEx.Max(last.AddDays(-(MaxSelectionCount - 1)), date.Date));
                        max = MathEx.Max(last, MathEx.Min(last.AddDays(MaxSelectionCount - 1), date.Date));
                    }
                    else
                    {
                        // This branch is reached only when MaxSelectionCount is negative, because
                        // 0 returned early and 1 skipped the range. The range between the anchor
                        // and the tapped date then has no length limit.
                        min = MathEx.Min(date.Date, last);
                        max = MathEx.Max(date.Date, last);
                    }
                    // The range is inclusive at both ends: (max - min).Days + 1 dates, each at
                    // midnight. For Jan 10 to Jan 12 that is three dates.
                    dates.AddRange(Enumerable.Range(0, (max - min).Days + 1).Select(i => min.AddDays(i)));
                }
                else
                {
                    dates.Add(date);
                }

                // Whatever e.SelectedDates holds after the SelectionChanging handlers run becomes
                // the new selection.
                var e = new CalendarSelectionChangingEventArgs(dates);
                OnSelectionChanging(e);

                // SelectedDates is assigned before SelectedDate, and both happen while
                // _changingSelection is true. Their mutual-sync callbacks therefore do nothing,
                // and SelectedDate is set explicitly from the final list. Time parts are stripped
                // here, so the Changing handlers may return dates with times.
                SelectedDates = e.SelectedDates.Select(s => s.Date).ToArray();
                SelectedDate = SelectedDates.Count() > 0 ? SelectedDates.First() : (DateTime?)null;
                // The refresh follows both assignments so rebuilt slots see the final selection.
                // SelectionChanged is raised only after that.
                Refresh(true);

                OnSelectionChanged(new CalendarSelectionChangedEventArgs(SelectedDates));
                // The toggle happens only after a full pass. If a handler throws, _extendSelection
                // keeps its old value, and the finally block still clears the guard.
                _extendSelection = !_extendSelection;
            }
            finally
            {
                _changingSelection = false;
            }
        }
        #endregion

        #region Internal members
        internal View GetDaySlot(DateTime date, bool isAdjacentDay)
        {
            // The default-content factory is passed to the event args. The view returned is
            // whatever eventArgs.DaySlot yields once DaySlotLoading handlers have run.
            CalendarDaySlotLoadingEventArgs eventArgs = new CalendarDaySlotLoadingEventArgs(date, isAdjacentDay,
                () =>
                {
                    View result = null;
                    var templ = isAdjacentDay ? AdjacentDaySlotTemplate : DaySlotTemplate;
                    if (templ != null)
                    {
                        // Template content that is not a View yields null here, and the default
                        // label is used instead.
                        result = templ.CreateContent() as View;
                        result?.SetDataContext(date);
                    }
                    if (result == null)
                    {
                        var label = new Label();
                        label.SetText(date.Day.ToString());
                        label.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
                        label.SetMargin(DayPadding);
                        label.SetLineBreakMode(LineBreakModeEx.NoWrap);

                        var now = DateTime.Today;

                        // Only the date part is compared with today, so a date with a time still
                        // gets the today font.
                        var font = date.Date == now ? _actualTodayFont : _defaultFont;
                        label.SetFont(font);
                        result = label;
                    }
                    return result;
                });
            this.OnDaySlotLoading(eventArgs);
            return eventArgs.DaySlot;
        }

        internal View GetDayOfWeekSlot(DayOfWeek dayOfWeek, bool isWeekend)
        {
            CalendarDayOfWeekSlotLoadingEventArgs eventArgs = new CalendarDayOfWeekSlotLoadingEventArgs(dayOfWeek, isWeekend,
                () =>
                {
                    View result = null;
                    var templ = DayOfWeekSlotTemplate;
                    if (templ != null)
                    {
                        result = templ.CreateContent() as View;
                        result?.SetDataContext(dayOfWeek);
                    }
                    if (result == null)
                    {
                        string name = DayOfWeekEx.ToString(dayOfWeek, DayOfWeekFormat, DateTimeFormat);
                        var label = new Label();
                        label.SetText(name);
                        label.SetLineBreakMode(LineBreakModeEx.NoWrap);
                        label.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
                        label.SetFont(_actualDayOfWeekFont);
                        result = label;
                    }
                    return result;
                });
            this.OnDayOfWeekSlotLoading(eventArgs);
            return eventArgs.DayOfWeekSlot;
        }

        internal View GetMonthSlot(int year, int month)
        {
            CalendarMonthSlotLoadingEventArgs eventArgs = new CalendarMonthSlotLoadingEventArgs(year, month,
                () =>
                {
                    View result = null;

                    // Day 1 serves only to format the month name. Month slots have no template and
                    // use only the default font.
                    string monthName = new DateTime(year, month, 1).ToString(MONTH_FORMAT, DateTimeFormat);

                    var label = new Label();
                    label.SetText(monthName);

                    label.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
                    label.SetFont(_defaultFont);
                    result = label;

                    return result;
                });
            OnMonthSlotLoading(eventArgs);
            return eventArgs.MonthSlot;
        }

        internal View GetYearSlot(int year, bool isAdyacentYear)
        {
            CalendarYearSlotLoadingEventArgs eventArgs = new CalendarYearSlotLoadingEventArgs(year, isAdyacentYear,
                () =>
                {
                    var label = new Label();
                    var dt = new DateTime(year, 1, 1);

                    // Year labels carry the era when the calendar has several, so equal year
                    // numbers from different eras stay distinct.
                    string format = DateTimeFormat.Calendar.Eras.Length > 1 ? YEAR_FORMAT_WITH_ERA : YEAR_FORMAT;
                    label.SetText(dt.ToString(format, DateTimeFormat));

                    label.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
                    label.SetFont(_defaultFont);

                    return label;
                });
            OnYearSlotLoading(eventArgs);
            return eventArgs.YearSlot;
        }

        internal View GetHeaderSlot(DateTime date, CalendarViewMode viewMode)
        {

            CalendarHeaderLoadingEventArgs eventArgs = new CalendarHeaderLoadingEventArgs(date, viewMode,
                () =>
                {
                    string text = "";
                    if (viewMode == CalendarViewMode.Month)
                    {
                        // A HeaderMonthFormat that is set wins. Otherwise the culture pattern is
                        // used, with the era prefix on multi-era calendars.
                        var format = string.IsNullOrWhiteSpace(HeaderMonthFormat) ? (DateTimeFormat.Calendar.Eras.Length > 1 ? "g" + DateTimeFormat.YearMonthPattern : DateTimeFormat.YearMonthPattern) : HeaderMonthFormat;
                        text = date.ToString(format, DateTimeFormat);
                    }
                    else if (viewMode == CalendarViewMode.Year)
                    {
                        string format = DateTimeFormat.Calendar.Eras.Length > 1 ? YEAR_FORMAT_WITH_ERA : YEAR_FORMAT;
                        text = date.ToString(format, DateTimeFormat);
                    }
                    else if (viewMode == CalendarViewMode.Decade)
                    {
                        string format = DateTimeFormat.Calendar.Eras.Length > 1 ? YEAR_FORMAT_WITH_ERA : YEAR_FORMAT;
                        string text_format = "{0}-{1}";
                        // The span covers date through date + 9 years. For date 2020-01-01 with
                        // "yyyy" the text is "2020-2029".
                        text = string.Format(text_format, date.ToString(format, DateTimeFormat), date.AddYears(9).ToString(format, DateTimeFormat));
                    }
                    var label = new Label();
                    label.SetText(text);
                    label.SetLineBreakMode(LineBreakModeEx.NoWrap);
                    label.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
                    label.SetFont(_actualHeaderFont);

                    return label;
                });
            OnHeaderLoading(eventArgs);
            return eventArgs.HeaderSlot;
        }
        #endregion

        #region IDisposable Support
        /// <summary>
        /// Gets or sets the <see cref="ISite"/> associated with the object.
        /// </summary>
        /// <value>The <see cref="ISite"/> associated with the object.</value>
        public ISite Site { get; set; }

        /// <summary>
        /// A delegate executed when object is disposed. 
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Releases all the resources used by this <see cref="C1Calendar"/>.
        /// </summary>
        public void Dispose()
        {
            // Disposing only raises Disposed.
            Disposed?.Invoke(this, new EventArgs());
        }
        #endregion
    }
}
