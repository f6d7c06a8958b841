/*
 * Implements a UIKit calendar view that shows a month of days, a year of months or a span of
 * years, and moves between these modes with zoom animations. Buttons, taps and drags move it from
 * one period to the next. Dependency properties hold its settings, and their change callbacks
 * refresh the header, weekday, day, month and year panels, which are built when the view is
 * parented. The panels read grid positions from GetDaysSlots, GetMonthsSlots, GetYearSlots and
 * GetHeaders, and get cell views from the Get...Slot methods, which raise loading events. On each
 * render tick, OnRendering eases dragged content back or commits a period change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

using CoreGraphics;
using Foundation;
using UIKit;

using C1.iOS.Core;

namespace C1.iOS.Calendar
{
    /// <summary>
    /// Represents a control that allows the user to view and select dates.
    /// </summary>
    [Register("C1Calendar"), DesignTimeVisible(true)]
    [C1LicensedControl]
    public class C1Calendar : UIView, IDependencyObject, IComponent
    {
        /// <summary>
        /// Identifies the <see cref="TextColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextColorProperty = DependencyPropertyEx.Register<C1Calendar, UIColor>(p => p.TextColor,
            ColorEx.ThemeForegroundColor,
            null, (calendar, oldValue, newValue) => calendar.OnTextColorChanged(oldValue, newValue));

        /// <summary>
        /// Identifies the <see cref="AdjacentDayTextColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AdjacentDayTextColorProperty = DependencyPropertyEx.Register<C1Calendar, UIColor>(p => p.AdjacentDayTextColor,
            ColorEx.ThemeForegroundColor.WithAlpha(0x88));

        /// <summary>
        /// Identifies the <see cref="BorderColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BorderColorProperty = DependencyPropertyEx.Register<C1Calendar, UIColor>(p => p.BorderColor,
            ColorEx.Default,
            null, (calendar, oldValue, newValue) => calendar.OnBorderChanged());

        /// <summary>
        /// Identifies the <see cref="BorderWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BorderWidthProperty = DependencyPropertyEx.Register<C1Calendar, double>(p => p.BorderWidth,
            0,
            null, (calendar, oldValue, newValue) => calendar.OnBorderChanged());

        /// <summary>
        /// Identifies the <see cref="DayBorderColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayBorderColorProperty = DependencyPropertyEx.Register<C1Calendar, UIColor>(p => p.DayBorderColor,
            ColorEx.Default,
            null, (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="DayBorderWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayBorderWidthProperty = DependencyPropertyEx.Register<C1Calendar, double>(p => p.DayBorderWidth,
            0,
            null, (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="DayPadding"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayPaddingProperty = DependencyPropertyEx.Register<C1Calendar, UIEdgeInsets>(p => p.DayPadding,
            ThicknessEx.Create(0));

        /// <summary>
        /// Identifies the <see cref="DayOfWeekBackgroundColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekBackgroundColorProperty = DependencyPropertyEx.Register<C1Calendar, UIColor>(p => p.DayOfWeekBackgroundColor,
            ColorEx.Default);

        /// <summary>
        /// Identifies the <see cref="DayOfWeekTextColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekTextColorProperty = DependencyPropertyEx.Register<C1Calendar, UIColor>(p => p.DayOfWeekTextColor,
            ColorEx.Default);

        /// <summary>
        /// Identifies the <see cref="CalendarType"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CalendarTypeProperty = DependencyPropertyEx.Register<C1Calendar, CalendarType>(p => p.CalendarType,
            CalendarType.Default,
            null, (calendar, oldValue, newValue) => calendar.Refresh());

        /// <summary>
        /// Identifies the <see cref="DayOfWeekFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekFormatProperty = DependencyPropertyEx.Register<C1Calendar, string>(p => p.DayOfWeekFormat, "ddd");

        /// <summary>
        /// Identifies the <see cref="ViewMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty = DependencyPropertyEx.Register<C1Calendar, CalendarViewMode>(p => p.ViewMode,
            CalendarViewMode.Month,
            null, (calendar, oldValue, newValue) => calendar.OnViewModeChanged(oldValue, newValue));

        /// <summary>
        /// Identifies the <see cref="DisplayDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayDateProperty = DependencyPropertyEx.Register<C1Calendar, DateTime>(p => p.DisplayDate,
            DateTime.Today,
            (calendar, oldValue, newValue) => calendar.OnDisplayDateChanging(oldValue, newValue),
            (calendar, oldValue, newValue) => calendar.OnDisplayDateChanged(oldValue, newValue));

        /// <summary>
        /// Identifies the <see cref="FirstDayOfWeek"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FirstDayOfWeekProperty = DependencyPropertyEx.Register<C1Calendar, DayOfWeek?>(p => p.FirstDayOfWeek);

        /// <summary>
        /// Identifies the <see cref="HeaderMonthFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderMonthFormatProperty = DependencyPropertyEx.Register<C1Calendar, string>(p => p.HeaderMonthFormat);

        /// <summary>
        /// Identifies the <see cref="HeaderBackgroundColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderBackgroundColorProperty = DependencyPropertyEx.Register<C1Calendar, UIColor>(p => p.HeaderBackgroundColor,
            ColorEx.Default,
            null, (c, o, n) => c.OnHeaderBackgroundColorPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="HeaderTextColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderTextColorProperty = DependencyPropertyEx.Register<C1Calendar, UIColor>(p => p.HeaderTextColor,
            ColorEx.Default,
            null, (c, o, n) => c.OnHeaderTextColorChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="IsAnimated"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsAnimatedProperty = DependencyPropertyEx.Register<C1Calendar, bool>(p => p.IsAnimated, true);

        /// <summary>
        /// Identifies the <see cref="MinDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinDateProperty = DependencyPropertyEx.Register<C1Calendar, DateTime?>(p => p.MinDate);

        /// <summary>
        /// Identifies the <see cref="MaxDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxDateProperty = DependencyPropertyEx.Register<C1Calendar, DateTime?>(p => p.MaxDate);

        /// <summary>
        /// Identifies the <see cref="MaxSelectionCount"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxSelectionCountProperty = DependencyPropertyEx.Register<C1Calendar, int>(p => p.MaxSelectionCount, 1);

        /// <summary>
        /// Identifies the <see cref="Orientation"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty = DependencyPropertyEx.Register<C1Calendar, CalendarOrientation>(p => p.Orientation,
            CalendarOrientation.Horizontal,
            null, (calendar, oldValue, newValue) => calendar.OnOrientationChanged(oldValue, newValue));

        /// <summary>
        /// Identifies the <see cref="SelectedDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedDateProperty = DependencyPropertyEx.Register<C1Calendar, DateTime?>(p => p.SelectedDate,
            null,
            null, (calendar, oldValue, newValue) => calendar.OnSelectedDateChanged(oldValue, newValue));

        /// <summary>
        /// Identifies the <see cref="SelectedDates"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedDatesProperty = DependencyPropertyEx.Register<C1Calendar, IReadOnlyList<DateTime>>(p => p.SelectedDates,
            null,
            null, (calendar, oldValue, newValue) => calendar.OnSelectedDatesChanged(oldValue, newValue));

        /// <summary>
        /// Identifies the <see cref="SelectionBackgroundColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionBackgroundColorProperty = DependencyPropertyEx.Register<C1Calendar, UIColor>(p => p.SelectionBackgroundColor,
            ColorEx.AccentBackground);

        /// <summary>
        /// Identifies the <see cref="SelectionTextColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionTextColorProperty = DependencyPropertyEx.Register<C1Calendar, UIColor>(p => p.SelectionTextColor,
            ColorEx.AccentForeground);

        /// <summary>
        /// Identifies the <see cref="ShowNavigationButtons"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowNavigationButtonsProperty = DependencyPropertyEx.Register<C1Calendar, bool>(p => p.ShowNavigationButtons,
            true,
            null, (c, o, n) => c.UpdateNavigationButtonsVisibility());

        /// <summary>
        /// Identifies the <see cref="ShowHeader"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowHeaderProperty = DependencyPropertyEx.Register<C1Calendar, bool>(p => p.ShowHeader, true,
            null, (c, o, n) => c.UpdateHeaderVisibility());

        /// <summary>
        /// Identifies the <see cref="TodayBackgroundColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TodayBackgroundColorProperty = DependencyPropertyEx.Register<C1Calendar, UIColor>(p => p.TodayBackgroundColor,
            ColorEx.Default);

        /// <summary>
        /// Identifies the <see cref="TodayTextColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TodayTextColorProperty = DependencyPropertyEx.Register<C1Calendar, UIColor>(p => p.TodayTextColor,
            ColorEx.Default);

        /// <summary>
        /// Identifies the <see cref="DisabledTextColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisabledTextColorProperty = DependencyPropertyEx.Register<C1Calendar, UIColor>(p => p.DisabledTextColor,
            ColorEx.ThemeForegroundColor.WithAlpha(0x22));

        /// <summary>
        /// Lazily builds a format info from the current culture's name with its calendar replaced
        /// by GregorianCalendar; the culture in effect on first access is kept for the rest of the
        /// process and shared by every calendar instance.
        /// </summary>
        private static readonly Lazy<System.Globalization.DateTimeFormatInfo> GregorianDateTimeFormat = new Lazy<System.Globalization.DateTimeFormatInfo>(() =>
        {
            var gCalendar = new System.Globalization.GregorianCalendar();
            // A new CultureInfo is created because the DateTimeFormat of
            // CultureInfo.CurrentCulture can be read-only, and assigning Calendar on a read-only
            // DateTimeFormatInfo throws InvalidOperationException.
            var df = new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.Name).DateTimeFormat;
            df.Calendar = gCalendar;
            return df;
        });

        /// <summary>
        /// Japanese-language formats with JapaneseCalendar, which has several eras, so header and
        /// year texts built from it include the era specifier.
        /// </summary>
        private static readonly Lazy<System.Globalization.DateTimeFormatInfo> JapaneseDateTimeFormat = new Lazy<System.Globalization.DateTimeFormatInfo>(() =>
        {
            var gCalendar = new System.Globalization.JapaneseCalendar();
            var df = new System.Globalization.CultureInfo("ja").DateTimeFormat;
            df.Calendar = gCalendar;
            return df;
        });

        /// <summary>
        /// Thai-language formats with ThaiBuddhistCalendar, returned by DateTimeFormat when the
        /// device calendar identifier is buddhist and CalendarType is neither Gregorian nor
        /// Japanese.
        /// </summary>
        private static readonly Lazy<System.Globalization.DateTimeFormatInfo> BuddhistDateTimeFormat = new Lazy<System.Globalization.DateTimeFormatInfo>(() =>
        {
            var gCalendar = new System.Globalization.ThaiBuddhistCalendar();
            var df = new System.Globalization.CultureInfo("th").DateTimeFormat;
            df.Calendar = gCalendar;
            return df;
        });

        /// <summary>
        /// Shared empty result that ActualSelectedDates returns when SelectedDates is null, so
        /// callers such as IsSelected never receive null.
        /// </summary>
        private static readonly DateTime[] NoSelectedDates = new DateTime[0];

        /// <summary>
        /// Year and decade grids are 4 columns by 3 rows; GetMonthsSlots and GetYearSlots lay out
        /// 12 cells per period in this shape.
        /// </summary>
        private const int YEAR_COLUMNS = 4;
        private const int YEAR_ROWS = 3;
        private const int DECADE_COLUMNS = 4;
        private const int DECADE_ROWS = 3;

        /// <summary>
        /// Set in Dispose and checked after every await and inside animation callbacks, so work
        /// that finishes after disposal stops touching the view.
        /// </summary>
        private bool _hasBeenDisposed;

        /// <summary>
        /// Each semaphore admits one caller at a time: the first serializes ChangeViewModeAsync,
        /// the second GoBackAsync and GoForwardAsync, so a second tap waits for the running
        /// transition. The two are independent, so a mode change and a period navigation can run at
        /// the same time.
        /// </summary>
        private SemaphoreSlim
#pragma warning disable IDE1006
            _viewModeSemaphore = new SemaphoreSlim(1),
            _navigationSemaphore = new SemaphoreSlim(1);
#pragma warning restore IDE1006

        /// <summary>
        /// Created in InitializeUI and null until the view is first parented, which is why the
        /// Update methods and Refresh check them for null before use.
        /// </summary>
        private UIButton _nextButton;
        private UIButton _prevButton;
        private UIView _headerView;
        private UIView _monthView;
        private UIView _yearView;
        private UIView _decadeView;
        private UIView _daysOfWeekView;
        private UIView _daysView;
        /// <summary>
        /// Panels that present the slots; each is handed this calendar in InitializeUI and rebuilds
        /// itself when Refresh is called.
        /// </summary>
        private CalendarHeadersPanel _headersPanel;
        private CalendarDaysOfWeekPanel _daysOfWeekPanel;
        private CalendarDaysPanel _daysPanel;
        private CalendarMonthsPanel _monthsPanel;
        private CalendarYearsPanel _yearsPanel;
        /// <summary>
        /// Gesture helpers created in InitializeUI and detached in FinalizeUI.
        /// </summary>
        private C1TapHelper _tapHelper;
        private C1DragHelper _dragHelper;

        /// <summary>
        /// Constructor used when the runtime wraps an existing native object; like the
        /// parameterless one it only runs Initialize, and the subview tree waits for
        /// MovedToSuperview.
        /// </summary>
        public C1Calendar(IntPtr handle) : base(handle)
        {
            Initialize();
        }

        public C1Calendar()
        {
            Initialize();
        }

        /// <summary>
        /// Each C1Font receives a delegate that reads the matching UIFont property, rather than a
        /// font value, so the wrappers can be created before any font is set.
        /// </summary>
        private void InitializeFonts()
        {
            _defaultFont = new C1Font(() => Font);
            _todayFont = new C1Font(() => TodayFont);
            _dayOfWeekFont = new C1Font(() => DayOfWeekFont);
            _headerFont = new C1Font(() => HeaderFont);
        }

        /// <summary>
        /// Sets up everything that does not depend on subviews: the view-mode and navigation
        /// animations, the font wrappers and the cascaded fonts used by the slot factories and slot
        /// infos.
        /// </summary>
        private void Initialize()
        {
            // Until a month is shown, the year and decade views highlight the current month and
            // year through PreviousDisplayDate.
            PreviousDisplayDate = DateTime.Today;

            // Both animations last 400 ms; AnimateOut and AnimateIn each take half of the
            // view-mode duration, 200 ms, and ScaleFactor 8 is the zoom ratio they interpolate
            // toward or from.
            ViewModeAnimation = new CalendarViewModeAnimation()
            {
                Duration = TimeSpan.FromMilliseconds(400),
                AnimationMode = CalendarViewModeAnimationMode.Zoom,
                ScaleFactor = 8
            };

            NavigateAnimation = new C1Animation()
            {
                Duration = TimeSpan.FromMilliseconds(400),
                Easing = C1Easing.CircleOut
            };

            InitializeFonts();
            // Header and day-of-week font changes rebuild the panels. InitializeFonts must run
            // first, because these subscriptions and the cascades below dereference the wrappers
            // it creates.
            _dayOfWeekFont.Changed += (s, e) => Refresh();
            _headerFont.Changed += (s, e) => Refresh();
            // The actual fonts pair each specific font with the default font through
            // C1Font.Cascade; these are the fonts the default labels and slot infos use.
            _actualHeaderFont = C1Font.Cascade(_headerFont, _defaultFont);
            _actualDayOfWeekFont = C1Font.Cascade(_dayOfWeekFont, _defaultFont);
            _actualTodayFont = C1Font.Cascade(_todayFont, _defaultFont);
        }

        /// <summary>
        /// Called after this control is parented.
        /// </summary>
        public override void MovedToSuperview()
        {
            base.MovedToSuperview();

            // Superview is null when the view is removed, so only an add rebuilds the tree;
            // ClearChildren first removes subviews from an earlier parenting so the tree is not
            // built twice inside the view.
            if (Superview != null)
            {
                this.ClearChildren();
                InitializeUI();
            }
        }

        /// <summary>
        /// Builds the subview tree: the header view holds the header panel and both arrows, the
        /// month view holds the weekday row above the day grid, and the year and decade views hold
        /// one panel each. It then wires panels, gestures and buttons, pushes current property
        /// values into the views and joins the render loop.
        /// </summary>
        private void InitializeUI()
        {
            _headerView = new UIView();
            _monthView = new UIView();
            _yearView = new UIView();
            _decadeView = new UIView();
            _daysView = new UIView();
            _daysOfWeekView = new UIView();
            _nextButton = new UIButton();
            _prevButton = new UIButton();
            _headersPanel = new CalendarHeadersPanel();
            _daysOfWeekPanel = new CalendarDaysOfWeekPanel();
            _daysPanel = new CalendarDaysPanel();
            _monthsPanel = new CalendarMonthsPanel();
            _yearsPanel = new CalendarYearsPanel();

            // The arrows use a 30-point system font; UpdateNavigationButtonsColors later replaces
            // the black title color with the header text color or the disabled color.
            _prevButton.SetTitle("‹", UIControlState.Normal);
            _prevButton.TitleLabel.Font = UIFont.SystemFontOfSize(30);
            _prevButton.SetTitleColor(UIColor.Black, UIControlState.Normal);

            _nextButton.SetTitle("›", UIControlState.Normal);
            _nextButton.TitleLabel.Font = UIFont.SystemFontOfSize(30);
            _nextButton.SetTitleColor(UIColor.Black, UIControlState.Normal);

            try
            {
                AddSubview(_headerView);
                AddSubview(_monthView);
                AddSubview(_yearView);
                AddSubview(_decadeView);
                _headerView.AddSubview(_headersPanel);
                _headerView.AddSubview(_nextButton);
                _headerView.AddSubview(_prevButton);
                _daysOfWeekView.AddSubview(_daysOfWeekPanel);
                _daysView.AddSubview(_daysPanel);
                _monthView.AddSubview(_daysOfWeekView);
                _monthView.AddSubview(_daysView);
                _yearView.AddSubview(_monthsPanel);
                _decadeView.AddSubview(_yearsPanel);
            }
            catch (Exception)
            {

            }

            // The panels read properties and slot lists back through this reference, so it must be
            // set before the Refresh at the end of this method.
            _headersPanel.Calendar = this;
            _daysOfWeekPanel.Calendar = this;
            _daysPanel.Calendar = this;
            _monthsPanel.Calendar = this;
            _yearsPanel.Calendar = this;

            // Clipping keeps cells placed at negative or out-of-range rows and columns, such as
            // those of neighbouring periods, from drawing outside these views while the panels
            // slide.
            _headerView.SetClipToBounds(true);
            _daysOfWeekView.SetClipToBounds(true);
            _daysView.SetClipToBounds(true);
            _yearView.SetClipToBounds(true);
            _decadeView.SetClipToBounds(true);

            // Only the view for the current mode is opaque and touchable; the month view is never
            // hidden here, only made transparent and inert, while the year and decade views are
            // also hidden.
            _monthView.SetUserInteractionEnabled(ViewMode == CalendarViewMode.Month);
            _monthView.SetAlpha(ViewMode == CalendarViewMode.Month ? 1 : 0);
            _yearView.SetVisible(ViewMode == CalendarViewMode.Year);
            _yearView.SetUserInteractionEnabled(ViewMode == CalendarViewMode.Year);
            _yearView.SetAlpha(ViewMode == CalendarViewMode.Year ? 1 : 0);
            _decadeView.SetVisible(ViewMode == CalendarViewMode.Decade);
            _decadeView.SetUserInteractionEnabled(ViewMode == CalendarViewMode.Decade);
            _decadeView.SetAlpha(ViewMode == CalendarViewMode.Decade ? 1 : 0);

            // Taps are caught on the whole calendar; OnTapped hit-tests to find which slot was
            // touched.
            _tapHelper = new C1TapHelper(this, false, false, true);
            _tapHelper.Tapped += OnTapped;

            // The drag helper is created for both axes, and OnDragPreview narrows each drag to the
            // axis of the current Orientation.
            _dragHelper = new C1DragHelper(this, C1DragHelperMode.Vertical | C1DragHelperMode.Horizontal, null, true, false, false, false);
            _dragHelper.DragPreview += OnDragPreview;
            _dragHelper.DragStarted += OnDragStarted;
            _dragHelper.DragDelta += OnDragDelta;
            _dragHelper.DragInertiaStarted += OnDragInertiaStarted;
            _dragHelper.DragCompleted += OnDragCompleted;

            _prevButton.AddTarget(OnPrevClick, UIControlEvent.TouchUpInside);
            _nextButton.AddTarget(OnNextClick, UIControlEvent.TouchUpInside);

            // Property callbacks that fired before parenting had no views to update, so the
            // current values are applied to the new views here.
            UpdateBackground();
            UpdateHeaderColors();
            UpdateHeaderVisibility();
            UpdateNavigationButtonsOrientation();
            UpdateNavigationButtonsVisibility();
            Refresh();
            // Hooks OnRendering into the render loop that settles the content after drags, once
            // however often the control is parented.
            C1RenderThread.Rendering -= OnRendering;
            C1RenderThread.Rendering += OnRendering;
        }

        /// <summary>
        /// Undoes the gesture and render-loop subscriptions made in InitializeUI, so the helpers
        /// and the static Rendering event stop referring to this view.
        /// </summary>
        private void FinalizeUI()
        {
            _tapHelper.Tapped -= OnTapped;
            _tapHelper = null;

            _dragHelper.DragPreview -= OnDragPreview;
            _dragHelper.DragStarted -= OnDragStarted;
            _dragHelper.DragDelta -= OnDragDelta;
            _dragHelper.DragInertiaStarted -= OnDragInertiaStarted;
            _dragHelper.DragCompleted -= OnDragCompleted;
            _dragHelper = null;

            C1RenderThread.Rendering -= OnRendering;
        }

        private bool IsLoaded
        {
            get
            {
                // _daysView is assigned in InitializeUI, so this reports whether the subview tree
                // exists; OnRendering does nothing until it does.
                return _daysView != null;
            }
        }

        /// <summary>
        /// Font wrappers created in InitializeFonts; the matching font property's change callback
        /// notifies each wrapper.
        /// </summary>
        [C1Font(Default = true, TextForComment = "default calendar")]
        internal C1Font _defaultFont { get; set; }

        [C1Font(Prefix = "Header", TextForComment = "header")]
        internal C1Font _headerFont { get; set; }

        [C1Font(Prefix = "DayOfWeek", TextForComment = "day of week")]
        internal C1Font _dayOfWeekFont { get; set; }

        [C1Font(Prefix = "Today", TextForComment = "today", IsBold = true)]
        internal C1Font _todayFont { get; set; }

        /// <summary>
        /// Local helpers that route every property access through the DependencyProperty registered
        /// for this class.
        /// </summary>
        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        /// <summary>
        /// Gets or sets the background color of the control.
        /// </summary>
        public override UIColor BackgroundColor
        {
            get
            {
                return base.BackgroundColor;
            }
            set
            {
                // Header and arrow backgrounds fall back to BackgroundColor when
                // HeaderBackgroundColor is null, so they are recolored after the base setter runs.
                base.BackgroundColor = value;
                UpdateHeaderColors();
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates the color for the calendar text.
        /// </summary>
        [Export("TextColor"), Browsable(true)]
        public UIColor TextColor
        {
            // Text color defaults to the theme foreground. A change refreshes every panel and then
            // recolors the header and arrows, which fall back to this color when HeaderTextColor
            // is null.
            get { return (UIColor)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates the color for the text in adjacent days.
        /// </summary>
        [Export("AdjacentDayTextColor"), Browsable(true)]
        public UIColor AdjacentDayTextColor
        {
            // Defaults to the theme foreground with alpha 0x88; used for days of neighbouring
            // months and, in the decade view, for years outside the block's decade.
            get { return (UIColor)GetValue(AdjacentDayTextColorProperty); }
            set { SetValue(AdjacentDayTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates the color of the control border.
        /// </summary>
        [Export("BorderColor"), Browsable(true)]
        public UIColor BorderColor
        {
            // Border color and width both trigger OnBorderChanged, which writes them onto the
            // view's layer; the width is also subtracted on both sides in LayoutSubviews and added
            // in IntrinsicContentSize.
            get { return (UIColor)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the width of the control border.
        /// </summary>
        [Export("BorderWidth"), Browsable(true)]
        public double BorderWidth
        {
            // Default width 0 lets LayoutSubviews give the header and contents the whole frame.
            get { return (double)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates the color for day border.
        /// </summary>
        [Export("DayBorderColor"), Browsable(true)]
        public UIColor DayBorderColor
        {
            // Changing either day border setting rebuilds every panel through Refresh with
            // keepSlotContent false.
            get { return (UIColor)GetValue(DayBorderColorProperty); }
            set { SetValue(DayBorderColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the width of day border.
        /// </summary>
        [Export("DayBorderWidth"), Browsable(true)]
        public double DayBorderWidth
        {
            get { return (double)GetValue(DayBorderWidthProperty); }
            set { SetValue(DayBorderWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates the padding in days.
        /// </summary>
        public UIEdgeInsets DayPadding
        {
            // Starts at zero on all sides and becomes the margin of each default day label built
            // in GetDaySlot.
            get { return (UIEdgeInsets)GetValue(DayPaddingProperty); }
            set { SetValue(DayPaddingProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates day of week background color.
        /// </summary>
        [Export("DayOfWeekBackgroundColor"), Browsable(true)]
        public UIColor DayOfWeekBackgroundColor
        {
            get { return (UIColor)GetValue(DayOfWeekBackgroundColorProperty); }
            set { SetValue(DayOfWeekBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates day of week text color.
        /// </summary>
        [Export("DayOfWeekTextColor"), Browsable(true)]
        public UIColor DayOfWeekTextColor
        {
            get { return (UIColor)GetValue(DayOfWeekTextColorProperty); }
            set { SetValue(DayOfWeekTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the type of the calendar.
        /// </summary>
        [Export("CalendarType"), Browsable(true)]
        public CalendarType CalendarType
        {
            // Selects which format info DateTimeFormat returns, so a change refreshes every panel
            // to reformat its texts.
            get { return (CalendarType)GetValue(CalendarTypeProperty); }
            set { SetValue(CalendarTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates day of week format.
        /// </summary>
        [Export("DayOfWeekFormat"), Browsable(true)]
        public string DayOfWeekFormat
        {
            // Defaults to "ddd"; GetDayOfWeekSlot passes it with DateTimeFormat to
            // DayOfWeekEx.ToString for each weekday label.
            get { return (string)GetValue(DayOfWeekFormatProperty); }
            set { SetValue(DayOfWeekFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates the control view mode.
        /// </summary>
        [Export("ViewMode"), Browsable(true)]
        public CalendarViewMode ViewMode
        {
            // Starts at Month. Setting it directly swaps the views instantly through
            // OnViewModeChanged; ChangeViewModeAsync is the animated route and assigns this
            // property only after its animations.
            get { return (CalendarViewMode)GetValue(ViewModeProperty); }
            set { SetValue(ViewModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates the control display date.
        /// </summary>
        public DateTime DisplayDate
        {
            // The default DateTime.Today is read once, when the static field is initialized. The
            // changing callback raises DisplayDateChanging; the changed callback refreshes the
            // panels and raises DisplayDateChanged.
            get { return (DateTime)GetValue(DisplayDateProperty); }
            set { SetValue(DisplayDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates the week's first day of week.
        /// </summary>
        public DayOfWeek? FirstDayOfWeek
        {
            // Null makes ActualFirstDayOfWeek use the current UI culture's first day of week.
            get { return (DayOfWeek?)GetValue(FirstDayOfWeekProperty); }
            set { SetValue(FirstDayOfWeekProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates header month format.
        /// </summary>
        [Export("HeaderMonthFormat"), Browsable(true)]
        public string HeaderMonthFormat
        {
            // Null by default, and GetHeaderSlot also ignores a blank value: the month header then
            // uses YearMonthPattern, prefixed with the era specifier when the calendar has more
            // than one era.
            get { return (string)GetValue(HeaderMonthFormatProperty); }
            set { SetValue(HeaderMonthFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates header background color.
        /// </summary>
        [Export("HeaderBackgroundColor"), Browsable(true)]
        public UIColor HeaderBackgroundColor
        {
            // Both header colors only call UpdateHeaderColors, which recolors the header strip and
            // arrows and refreshes the header panel.
            get { return (UIColor)GetValue(HeaderBackgroundColorProperty); }
            set { SetValue(HeaderBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates header text color.
        /// </summary>
        [Export("HeaderTextColor"), Browsable(true)]
        public UIColor HeaderTextColor
        {
            get { return (UIColor)GetValue(HeaderTextColorProperty); }
            set { SetValue(HeaderTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates if month, year or decade changes should be animated.
        /// </summary>
        [Export("IsAnimated"), Browsable(true)]
        public bool IsAnimated
        {
            // Read by the tap and arrow handlers; the public async methods take their own animate
            // argument instead of reading this property.
            get { return (bool)GetValue(IsAnimatedProperty); }
            set { SetValue(IsAnimatedProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the minimum selectable date.
        /// </summary>
        public DateTime? MinDate
        {
            // Null bounds become DateTime.MinValue and DateTime.MaxValue in ActualMinDate and
            // ActualMaxDate. CanGoBack, CanGoForward, the overflows and each slot's IsEnabled read
            // the bounds when they are evaluated.
            get { return (DateTime?)GetValue(MinDateProperty); }
            set { SetValue(MinDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates the maximum selectable date.
        /// </summary>
        public DateTime? MaxDate
        {
            get { return (DateTime?)GetValue(MaxDateProperty); }
            set { SetValue(MaxDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates the maximum number of days that could be selected at a time.
        /// Note: Only consecutive dates closest to the first selected date will remain selected when reducing the maximum
        /// </summary>
        [Export("MaxSelectionCount"), Browsable(true)]
        public int MaxSelectionCount
        {
            // Defaults to 1. Select treats 0 as selection off, 1 as a single date, values above 1
            // as a cap on a consecutive range, and negative values as an uncapped range.
            get { return (int)GetValue(MaxSelectionCountProperty); }
            set { SetValue(MaxSelectionCountProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates calendar orientation.
        /// </summary>
        [Export("Orientation"), Browsable(true)]
        public CalendarOrientation Orientation
        {
            // Decides whether periods slide horizontally or vertically; a change rotates the
            // arrows and refreshes while keeping slot content, since all slot positions depend on
            // it.
            get { return (CalendarOrientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates the date that is selected.
        /// </summary>
        public DateTime? SelectedDate
        {
            // SelectedDate and SelectedDates mirror each other: a change to either rewrites the
            // other inside a _changingSelection guard, then refreshes and raises SelectionChanged
            // once.
            get { return (DateTime?)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the collection of dates that are selected.
        /// </summary>
        public IReadOnlyList<DateTime> SelectedDates
        {
            // May be null, which ActualSelectedDates reports as an empty list.
            get { return (IReadOnlyList<DateTime>)GetValue(SelectedDatesProperty); }
            set { SetValue(SelectedDatesProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates selection background color.
        /// </summary>
        [Export("SelectionBackgroundColor"), Browsable(true)]
        public UIColor SelectionBackgroundColor
        {
            // Accent colors used for selected days and for the highlighted month or year in the
            // year and decade views.
            get { return (UIColor)GetValue(SelectionBackgroundColorProperty); }
            set { SetValue(SelectionBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates selection text color.
        /// </summary>
        [Export("SelectionTextColor"), Browsable(true)]
        public UIColor SelectionTextColor
        {
            get { return (UIColor)GetValue(SelectionTextColorProperty); }
            set { SetValue(SelectionTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates if navigation buttons are displayed or not.
        /// </summary>
        [Export("ShowNavigationButtons"), Browsable(true)]
        public bool ShowNavigationButtons
        {
            // Toggles only the visibility of both arrows; LayoutSubviews still sizes the header
            // from the arrow heights.
            get { return (bool)GetValue(ShowNavigationButtonsProperty); }
            set { SetValue(ShowNavigationButtonsProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates if header is displayed or not.
        /// </summary>
        [Export("ShowHeader"), Browsable(true)]
        public bool ShowHeader
        {
            // When false the header view is hidden and LayoutSubviews gives it zero height, so the
            // contents start just below the top border.
            get { return (bool)GetValue(ShowHeaderProperty); }
            set { SetValue(ShowHeaderProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates today date background color.
        /// </summary>
        [Export("TodayBackgroundColor"), Browsable(true)]
        public UIColor TodayBackgroundColor
        {
            // Day slots use the today colors only when they are non-null; the today font applies
            // regardless.
            get { return (UIColor)GetValue(TodayBackgroundColorProperty); }
            set { SetValue(TodayBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates today date text color.
        /// </summary>
        [Export("TodayTextColor"), Browsable(true)]
        public UIColor TodayTextColor
        {
            get { return (UIColor)GetValue(TodayTextColorProperty); }
            set { SetValue(TodayTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates disabled date text color.
        /// </summary>
        [Export("DisabledTextColor"), Browsable(true)]
        public UIColor DisabledTextColor
        {
            // Defaults to the theme foreground with alpha 0x22; used for days, months and years
            // outside the allowed range and for an arrow whose direction cannot navigate.
            get { return (UIColor)GetValue(DisabledTextColorProperty); }
            set { SetValue(DisabledTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the C1Calendar view mode animation.
        /// </summary>
        public CalendarViewModeAnimation ViewModeAnimation { get; private set; }

        /// <summary>
        /// Gets or sets the C1Calendar navigate animation.
        /// </summary>
        public C1Animation NavigateAnimation { get; private set; }

        /// <summary>
        /// Occurs when the user changes the <see cref="ViewMode"/> property value.
        /// </summary>
        public event EventHandler ViewModeChanged;

        /// <summary>
        /// Occurs after the <see cref="DisplayDate"/> is changed.
        /// </summary>
        public event EventHandler DisplayDateChanged;

        /// <summary>
        /// Occurs before the <see cref="DisplayDate"/> is changed.
        /// </summary>
        public event EventHandler DisplayDateChanging;

        /// <summary>
        /// Occurs each time a header is needed.
        /// </summary>
        public event EventHandler<CalendarDayOfWeekSlotLoadingEventArgs> DayOfWeekSlotLoading;

        /// <summary>
        /// Occurs each time a day is needed.
        /// </summary>
        public event EventHandler<CalendarDaySlotLoadingEventArgs> DaySlotLoading;

        /// <summary>
        /// Occurs each time a month is needed.
        /// </summary>
        public event EventHandler<CalendarMonthSlotLoadingEventArgs> MonthSlotLoading;

        /// <summary>
        /// Occurs each time a year is needed.
        /// </summary>
        public event EventHandler<CalendarYearSlotLoadingEventArgs> YearSlotLoading;

        /// <summary>
        /// Occurs when the calendar is about to change the selection state.
        /// </summary>
        public event EventHandler<CalendarSelectionChangingEventArgs> SelectionChanging;

        /// <summary>
        /// Occurs when the calendar state has changed.
        /// </summary>
        public event EventHandler<CalendarSelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// Occurs each time a header is needed.
        /// </summary>
        public event EventHandler<CalendarHeaderLoadingEventArgs> HeaderLoading;

        /// <summary>
        /// Raises the <see cref="ViewModeChanged"/> event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected internal virtual void OnViewModeChanged(EventArgs e)
        {
            // Raised from the ViewMode change callback after the month, year or decade views have
            // been swapped.
            ViewModeChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="DisplayDateChanging"/> event.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected internal virtual void OnDisplayDateChanging(System.EventArgs e)
        {
            // Raised from the changing callback registered for DisplayDate, ahead of the changed
            // callback.
            DisplayDateChanging?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="DisplayDateChanged"/> event.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected internal virtual void OnDisplayDateChanged(System.EventArgs e)
        {
            // Raised after the panels have been refreshed for the new date.
            DisplayDateChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="DayOfWeekSlotLoading"/> event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected internal virtual void OnDayOfWeekSlotLoading(CalendarDayOfWeekSlotLoadingEventArgs e)
        {
            DayOfWeekSlotLoading?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="DaySlotLoading"/> event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected internal virtual void OnDaySlotLoading(CalendarDaySlotLoadingEventArgs e)
        {
            // Handlers receive the args built in GetDaySlot, which carry the date, the adjacency
            // flag and the factory for the default label.
            DaySlotLoading?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="MonthSlotLoading"/> event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected internal virtual void OnMonthSlotLoading(CalendarMonthSlotLoadingEventArgs e)
        {
            MonthSlotLoading?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="YearSlotLoading"/> event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected internal virtual void OnYearSlotLoading(CalendarYearSlotLoadingEventArgs e)
        {
            // Handlers receive the year, whether it is adjacent, and the factory for the default
            // year label.
            YearSlotLoading?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="C1Calendar.SelectionChanging"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CalendarSelectionChangingEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnSelectionChanging(CalendarSelectionChangingEventArgs e)
        {
            // Raised from Select with the proposed dates before they are applied.
            SelectionChanging?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="C1Calendar.SelectionChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CalendarSelectionChangedEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnSelectionChanged(CalendarSelectionChangedEventArgs e)
        {
            SelectionChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="HeaderLoading"/> event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected internal void OnHeaderLoading(CalendarHeaderLoadingEventArgs e)
        {
            HeaderLoading?.Invoke(this, e);
        }

        /// <summary>
        /// Computes the preffered size of the control.
        /// </summary>
        public override CGSize IntrinsicContentSize
        {
            get
            {
                // Width is the widest of the header, weekday row and day grid, height is their
                // sum, and the border is added on both sides. Example: widths 280, 300, 300 and
                // heights 40, 20, 240 with BorderWidth 1 give 302 by 302. The panels read here are
                // created in InitializeUI.
                var width = MathEx.Max(
                    (double)_headersPanel.IntrinsicContentSize.Width,
                    (double)_daysOfWeekPanel.IntrinsicContentSize.Width,
                    (double)_daysPanel.IntrinsicContentSize.Width);

                var height = _headersPanel.IntrinsicContentSize.Height +
                    _daysOfWeekPanel.IntrinsicContentSize.Height +
                    _daysPanel.IntrinsicContentSize.Height;

                return new CGSize(width + 2 * BorderWidth, height + 2 * BorderWidth).ToSafeSize();
            }
        }

        /// <summary>
        /// Called when the control must render itself.
        /// </summary>
        public override void LayoutSubviews()
        {
            base.LayoutSubviews();

            try
            {
                // Example: a 320 by 400 frame with BorderWidth 1 leaves 318 by 398; with a
                // 44-point header the header gets (1, 1, 318, 44) and the contents (1, 45, 318,
                // 354). Math.Max keeps the size from going negative when the border exceeds half
                // the frame.
                var availWidth = Math.Max(0, (double)Frame.Width - 2 * BorderWidth);
                var availHeight = Math.Max(0, (double)Frame.Height - 2 * BorderWidth);

                // Header height is the tallest of the header panel and the two arrows, or 0 when
                // ShowHeader is false, so the contents take that space.
                var headerHeight = ShowHeader ? MathEx.Max(
                    (double)_headersPanel.IntrinsicContentSize.Height,
                    (double)_nextButton.IntrinsicContentSize.Height,
                    (double)_prevButton.IntrinsicContentSize.Height) : 0;
                var buttonWidth = Math.Max((double)_nextButton.IntrinsicContentSize.Width,
                    (double)_prevButton.IntrinsicContentSize.Width);

                var headerRect = new CGRect(BorderWidth, BorderWidth, availWidth, headerHeight);
                var contentsRect = new CGRect(BorderWidth, headerHeight + BorderWidth, availWidth, availHeight - headerHeight);

                _headerView.Frame = headerRect;
                _headersPanel.Frame = new CGRect(0, 0, headerRect.Width, headerRect.Height);
                // The arrows sit at the left and right ends of the header, over the header panel
                // that spans its full width.
                _prevButton.Frame = new CGRect(0, 0, buttonWidth, headerHeight);
                _nextButton.Frame = new CGRect(availWidth - buttonWidth, 0, buttonWidth, headerHeight);
                // Inside the month view the weekday row takes its intrinsic height at the top and
                // the day grid fills what remains below it.
                _daysOfWeekView.Frame = new CGRect(0, 0, contentsRect.Width, _daysOfWeekPanel.IntrinsicContentSize.Height);
                _daysOfWeekPanel.Frame = new CGRect(0, 0, contentsRect.Width, _daysOfWeekPanel.IntrinsicContentSize.Height);
                _daysView.Frame = new CGRect(0, _daysOfWeekPanel.IntrinsicContentSize.Height, contentsRect.Width, contentsRect.Height - _daysOfWeekPanel.IntrinsicContentSize.Height);
                _daysPanel.Frame = new CGRect(0, 0, contentsRect.Width, contentsRect.Height - _daysOfWeekPanel.IntrinsicContentSize.Height);
                _monthsPanel.Frame = new CGRect(0, 0, contentsRect.Width, contentsRect.Height);
                _yearsPanel.Frame = new CGRect(0, 0, contentsRect.Width, contentsRect.Height);

                // These three views receive scale transforms during view-mode animations; UIKit
                // leaves Frame undefined for a non-identity transform, so they are placed through
                // Bounds and Center.
                _monthView.Bounds = new CGRect(0, 0, contentsRect.Width, contentsRect.Height);
                _monthView.Center = new CGPoint(contentsRect.GetMidX(), contentsRect.GetMidY());
                _yearView.Bounds = new CGRect(0, 0, contentsRect.Width, contentsRect.Height);
                _yearView.Center = new CGPoint(contentsRect.GetMidX(), contentsRect.GetMidY());
                _decadeView.Bounds = new CGRect(0, 0, contentsRect.Width, contentsRect.Height);
                _decadeView.Center = new CGPoint(contentsRect.GetMidX(), contentsRect.GetMidY());
            }
            catch (Exception ex)
            {
                // Layout errors are written to the error stream instead of propagating out of
                // UIKit's layout pass.
                Console.Error.WriteLine(ex.ToString());
            }

            // License validation
            if (!ViewEx.IsDesignTime(this))
            {
                // Runs on every layout pass outside design time.
                LicenseManager.Validate();
            }
        }

        /// <summary>
        /// Refreshes the contents of the control.
        /// </summary>
        public void Refresh()
        {
            // Public refresh passes false, so slot content is rebuilt rather than kept.
            Refresh(false);
        }

        /// <summary>
        /// Refreshes the contents of the control.
        /// </summary>
        internal void Refresh(bool keepSlotContent)
        {
            // Any drag or navigation offset is cleared first, so the panels rebuild in their
            // resting position. GoBack and GoForward depend on this: the DisplayDate change they
            // make ends here and removes the slide they finished on.
            TranslateTo(0);

            // Each panel is checked because property callbacks call this before InitializeUI has
            // created the panels.
            if (_headersPanel != null)
            {
                _headersPanel.Refresh(keepSlotContent);
            }

            if (_daysOfWeekPanel != null)
            {
                _daysOfWeekPanel.Refresh(keepSlotContent);
            }

            if (_daysPanel != null)
            {
                _daysPanel.Refresh(keepSlotContent);
            }

            if (_monthsPanel != null)
            {
                _monthsPanel.Refresh(keepSlotContent);
            }

            if (_yearsPanel != null)
            {
                _yearsPanel.Refresh(keepSlotContent);
            }
        }

        /// <summary>
        /// Asynchronously changes the view mode of the calendar.
        /// </summary>
        /// <param name="mode">A <see cref="CalendarViewMode"/> that specifies the new view mode.</param>
        /// <param name="displayDate">A <see cref="DateTime"/> that specifies the new displayed date.</param>
        /// <param name="animate">true to use transitions to change the <see cref="C1Calendar.ViewMode"/>; otherwise, false.</param>
        /// <returns>A task object that represents the asynchronous operation.</returns>
        public async Task ChangeViewModeAsync(CalendarViewMode mode, DateTime? displayDate = null, bool animate = true)
        {
            try
            {
                // The wait is inside the try, so the finally releases the semaphore on every exit
                // path, including the early return after disposal.
                await _viewModeSemaphore.WaitAsync();

                if (_hasBeenDisposed)
                {
                    return;
                }

                // A call for the current mode skips animation; the non-animated branch still
                // applies displayDate.
                animate &= mode != ViewMode;

                if (animate)
                {
                    var currentViewMode = ViewMode;
                    // steps is the signed distance between the two enum values; its sign gives the
                    // direction, and each pass advances one mode. Example: from value 0 to value
                    // 2, steps is 2 and the loop animates out and in twice, through the mode in
                    // between.
                    var steps = (int)mode - (int)currentViewMode;
                    while (currentViewMode != mode)
                    {
                        CalendarViewMode nextViewMode = currentViewMode + Math.Sign(steps);
                        // ZoomOutIn jumps straight to the target, so the loop runs once.
                        if (ViewModeAnimation.AnimationMode == CalendarViewModeAnimationMode.ZoomOutIn)
                        {
                            nextViewMode = mode;
                        }

                        UIView exitElem = GetViewFromMode(currentViewMode);
                        UIView enterElem = GetViewFromMode(nextViewMode);

                        // The leaving view animates out first; the views are then swapped and the
                        // new date applied, then the entering view animates in. Disposal during
                        // either await ends the method.
                        await AnimateOut(exitElem, steps > 0);
                        if (_hasBeenDisposed) return;
                        UpdateViewsVisibility(exitElem, enterElem);

                        if (displayDate.HasValue)
                        {
                            var newDisplayDate = displayDate.Value.Date;

                            // Entering month view records the date, so the year view will
                            // highlight this month later.
                            if (mode == CalendarViewMode.Month)
                            {
                                PreviousDisplayDate = newDisplayDate;
                            }

                            // Assigning DisplayDate refreshes the panels, and UpdateLayout lays
                            // the entering view out with the new content before it animates in.
                            DisplayDate = newDisplayDate;
                            enterElem.UpdateLayout();
                        }

                        await AnimateIn(enterElem, steps > 0);
                        if (_hasBeenDisposed) return;
                        currentViewMode = nextViewMode;
                    }

                    // ViewMode is set only after all animation. Its callback swaps the same views
                    // again with absolute values, which leaves them unchanged, and then raises
                    // ViewModeChanged.
                    ViewMode = mode;
                }
                else
                {
                    // Without animation, assigning ViewMode makes OnViewModeChanged swap the views
                    // at once; the date follows, and OnDisplayDateChanged then records
                    // PreviousDisplayDate when the new mode is Month.
                    ViewMode = mode;

                    if (displayDate.HasValue)
                    {
                        DisplayDate = displayDate.Value.Date;
                    }
                }
            }
            finally
            {
                _viewModeSemaphore.Release();
            }
        }

        /// <summary>
        /// Asynchronously modifies the <see cref="C1Calendar.DisplayDate"/> to the previous date/year/decade (depending on the <see cref="C1Calendar.ViewMode"/> property value).
        /// </summary>
        /// <param name="animate">true to use transitions to change the <see cref="C1Calendar.DisplayDate"/>; otherwise, false.</param>
        /// <returns>A task object that represents the asynchronous operation.</returns>
        public async Task GoBackAsync(bool animate = true)
        {
            // CanGoBack is checked before waiting, so a call at the start of the range does
            // nothing and never takes the semaphore.
            if (CanGoBack)
            {
                try
                {
                    await _navigationSemaphore.WaitAsync();

                    if (_hasBeenDisposed)
                    {
                        return;
                    }

                    // _animating keeps OnRendering from easing the panels while the slide runs;
                    // the finally clears it and releases the semaphore even if the animation
                    // throws.
                    _animating = true;
                    if (animate)
                    {
                        // AnimateBack slides the content by +StartOverflow so the previous period
                        // comes into view; GoBack then changes DisplayDate, whose refresh resets
                        // the offset to 0 with the new content in place.
                        await AnimateBack();
                    }

                    if (!_hasBeenDisposed)
                    {
                        GoBack();
                    }
                }
                finally
                {
                    _animating = false;
                    _navigationSemaphore.Release();
                }
            }
        }

        /// <summary>
        /// Asynchronously modifies the <see cref="C1Calendar.DisplayDate"/> to the next date/year/decade (depending on the <see cref="C1Calendar.ViewMode"/> property value).
        /// </summary>
        /// <param name="animate">true to use transitions to change the <see cref="C1Calendar.DisplayDate"/>; otherwise, false.</param>
        /// <returns>A task object that represents the asynchronous operation.</returns>
        public async Task GoForwardAsync(bool animate = true)
        {
            // Mirror of GoBackAsync: the content slides by -EndOverflow, then GoForward advances
            // DisplayDate.
            if (CanGoForward)
            {
                try
                {
                    await _navigationSemaphore.WaitAsync();

                    if (_hasBeenDisposed)
                    {
                        return;
                    }

                    _animating = true;
                    if (animate)
                    {
                        await AnimateForward();
                    }

                    if (!_hasBeenDisposed)
                    {
                        GoForward();
                    }
                }
                finally
                {
                    _animating = false;
                    _navigationSemaphore.Release();
                }
            }
        }

        /// <summary>
        /// Gets a value that indicates if it can be navigated to a previous date/year/decade (depending on the <see cref="ViewMode"/> property value).
        /// </summary>
        public bool CanGoBack
        {
            get
            {
                // Compares the first day of the current period with that of ActualMinDate, so a
                // period that is only partly allowed can still be reached. Example: with MinDate
                // on the 20th of the displayed month, both sides give the same first day and the
                // result is false.
                if (ViewMode == CalendarViewMode.Month)
                {
                    return ActualDisplayDate.GetFirstDayOfMonth() > ActualMinDate.GetFirstDayOfMonth();
                }
                else if (ViewMode == CalendarViewMode.Year)
                {
                    return ActualDisplayDate.GetFirstDayOfYear() > ActualMinDate.GetFirstDayOfYear();
                }
                else
                {
                    // The decade view compares decade starts from the GetFirstDayOfDecade
                    // extension.
                    return ActualDisplayDate.GetFirstDayOfDecade() > ActualMinDate.GetFirstDayOfDecade();
                }
            }
        }

        /// <summary>
        /// Gets a value that indicates if it can be navigated to a next date/year/decade (depending on the <see cref="ViewMode"/> property value).
        /// </summary>
        public bool CanGoForward
        {
            get
            {
                // Same comparison against ActualMaxDate, period by period, for the forward
                // direction.
                if (ViewMode == CalendarViewMode.Month)
                {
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

        /// <summary>
        /// Moves one period back from the clamped ActualDisplayDate, so a DisplayDate outside the
        /// bounds re-enters the range first. AddMonths keeps the day where it can: from the 31st
        /// into a 30-day month it gives the 30th.
        /// </summary>
        private void GoBack()
        {
            if (ViewMode == CalendarViewMode.Month)
            {
                DisplayDate = ActualDisplayDate.AddMonths(-1);
            }
            else if (ViewMode == CalendarViewMode.Year)
            {
                DisplayDate = ActualDisplayDate.AddYears(-1);
            }
            else
            {
                DisplayDate = ActualDisplayDate.AddYears(-10);
            }
        }

        /// <summary>
        /// Decade steps are ten years; neither this method nor GoBack checks the range, so
        /// GoForwardAsync and GoBackAsync check CanGoForward and CanGoBack, and the overflows are 0
        /// at the range ends.
        /// </summary>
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

        internal System.Globalization.DateTimeFormatInfo DateTimeFormat
        {
            // Picks the format info used for every slot and header text. Gregorian and Japanese
            // return their cached formats; any other CalendarType follows the device calendar
            // identifier from NSCalendar, using the Japanese or Thai Buddhist formats for those
            // calendars and otherwise the current culture's own format info.
            get
            {
                System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CurrentCulture;

                switch (CalendarType)
                {
                    case CalendarType.Gregorian:
                        return GregorianDateTimeFormat.Value;
                    case CalendarType.Japanese:
                        return JapaneseDateTimeFormat.Value;
                    default:
                        {
                            bool isJapanese = Foundation.NSCalendar.CurrentCalendar.Identifier == "japanese";
                            bool isBuddhist = Foundation.NSCalendar.CurrentCalendar.Identifier == "buddhist";

                            if (isJapanese)
                            {
                                return JapaneseDateTimeFormat.Value;
                            }

                            if (isBuddhist)
                            {
                                return BuddhistDateTimeFormat.Value;
                            }

                            return ci.DateTimeFormat;
                        }
                }
            }
        }

        internal bool RegistedMonthSlotLoadingEvent()
        {
            // Reports whether any handler is attached to MonthSlotLoading; the next method does
            // the same for YearSlotLoading.
            return MonthSlotLoading != null;
        }

        internal bool RegistedYearSlotLoadingEvent()
        {
            return YearSlotLoading != null;
        }

        /// <summary>
        /// Gets the day of week the calendar is using to build the weeks grid, taking the <see cref="C1Calendar.FirstDayOfWeek"/> property value or the 
        /// <see cref="System.Globalization.CultureInfo.DateTimeFormat"/> first day of week.
        /// </summary>
        public DayOfWeek ActualFirstDayOfWeek
        {
            get
            {
                // Falls back to the first day of week of CurrentUICulture when FirstDayOfWeek is
                // null.
                return FirstDayOfWeek ??
                    System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat.FirstDayOfWeek;
            }
        }

        /// <summary>
        /// Gets the minimum date of the calendar, taking the <see cref="C1Calendar.MinDate"/> property value or as minimum date <see cref="DateTime.MinValue"/>
        /// </summary>
        public DateTime ActualMinDate
        {
            get
            {
                // The time of day is dropped, so comparisons with slot dates, which are whole
                // days, include the bound's own day.
                return MinDate.HasValue ?
                    MinDate.Value.Date :
                    DateTime.MinValue;
            }
        }

        /// <summary>
        /// Gets the maximum date of the calendar, taking the <see cref="C1Calendar.MaxDate"/> property value or as maximum date <see cref="DateTime.MaxValue"/>.
        /// </summary>
        public DateTime ActualMaxDate
        {
            get
            {
                // Never earlier than ActualMinDate: if MaxDate is below MinDate, both bounds
                // collapse onto MinDate's day and only that day stays enabled.
                return MathEx.Max(ActualMinDate, MaxDate.HasValue ?
                    MaxDate.Value.Date :
                    DateTime.MaxValue);
            }
        }

        /// <summary>
        /// Gets the date the calendar is currently showing, taking into account the <see cref="ActualMinDate"/> and <see cref="ActualMaxDate"/> values, as well as the value of the <see cref="C1Calendar.DisplayDate"/> property.
        /// </summary>
        public DateTime ActualDisplayDate
        {
            get
            {
                // Clamps DisplayDate into the range from ActualMinDate to ActualMaxDate. Example:
                // with the range ending on the 20th and DisplayDate ten days later, the calendar
                // shows the month of the 20th and navigates from there.
                return MathEx.Max(ActualMinDate, MathEx.Min(ActualMaxDate, DisplayDate));
            }
        }

        /// <summary>
        /// Gets or sets the display date last shown in month view.
        /// </summary>
        internal DateTime PreviousDisplayDate { get; set; }

        /// <summary>
        /// Rotates the arrows, then refreshes while keeping slot content; the positions produced by
        /// GetDaysSlots and the other slot methods depend on Orientation.
        /// </summary>
        private void OnOrientationChanged(CalendarOrientation oldValue, CalendarOrientation newValue)
        {
            UpdateNavigationButtonsOrientation();
            Refresh(true);
        }

        private void OnViewModeChanged(CalendarViewMode oldViewMode, CalendarViewMode newViewMode)
        {
            // Returns without swapping views or raising ViewModeChanged when the old and new modes
            // match.
            if (oldViewMode == newViewMode)
            {
                return;
            }

            // _headersPanel stands for the whole tree: until InitializeUI has run there are no
            // views to swap, and only the event is raised.
            if (_headersPanel != null)
            {
                var exitElem = GetViewFromMode(oldViewMode);
                var enterElem = GetViewFromMode(newViewMode);

                UpdateViewsVisibility(exitElem, enterElem);
                _headersPanel.Refresh(false);
            }

            // Switching to month view records DisplayDate, so the year view will highlight this
            // month next time.
            if (newViewMode == CalendarViewMode.Month)
            {
                PreviousDisplayDate = DisplayDate;
            }

            OnViewModeChanged(new EventArgs());
        }

        private void OnDisplayDateChanging(DateTime oldValue, DateTime newValue)
        {
            OnDisplayDateChanging(new EventArgs());
        }

        private void OnDisplayDateChanged(DateTime oldValue, DateTime newValue)
        {
            // PreviousDisplayDate follows DisplayDate only in month view, so browsing years or
            // decades keeps highlighting the month and year last shown in month view.
            if (ViewMode == CalendarViewMode.Month)
            {
                PreviousDisplayDate = DisplayDate;
            }

            // Refresh(true) clears any slide offset and rebuilds the panels for the new date while
            // keeping slot content.
            Refresh(true);
            OnDisplayDateChanged(new EventArgs());
        }

        private void OnTextColorChanged(UIColor oldValue, UIColor newValue)
        {
            // TextColor is also the fallback for header text, so the header colors are updated
            // after the panels.
            Refresh();
            UpdateHeaderColors();
        }

        private void OnHeaderBackgroundColorPropertyChanged(UIColor o, UIColor n)
        {
            UpdateHeaderColors();
        }

        private void OnHeaderTextColorChanged(UIColor o, UIColor n)
        {
            UpdateHeaderColors();
        }

        private void UpdateHeaderVisibility()
        {
            if (_headerView != null)
            {
                // Hiding the header view does not change its height; LayoutSubviews reads
                // ShowHeader on its own.
                _headerView.SetVisible(ShowHeader);
            }
        }

        private void UpdateBackground()
        {
        }

        private void OnBorderChanged()
        {
            // Writes straight to the layer, so Core Animation draws the border outside the subview
            // tree; a null BorderColor sets a null layer color.
            Layer.BorderColor = BorderColor?.CGColor;
            Layer.BorderWidth = (nfloat)BorderWidth;
        }

        private void UpdateNavigationButtonsVisibility()
        {
            if (_prevButton != null)
            {
                // Each arrow is checked because this also runs from the property callback before
                // InitializeUI.
                _prevButton.SetVisible(ShowNavigationButtons);
            }

            if (_nextButton != null)
            {
                _nextButton.SetVisible(ShowNavigationButtons);
            }
        }

        private void UpdateNavigationButtonsColors()
        {
            // Backgrounds fall back from HeaderBackgroundColor to BackgroundColor to transparent,
            // text from HeaderTextColor to TextColor to the theme foreground.
            var backgroundColor = HeaderBackgroundColor ?? BackgroundColor ?? ColorEx.Transparent;
            var foregroundColor = HeaderTextColor ?? TextColor ?? ColorEx.ThemeForegroundColor;

            if (_prevButton != null)
            {
                _prevButton.SetBackgroundColor(backgroundColor);
                // An arrow whose direction cannot navigate is drawn in DisabledTextColor;
                // CanGoBack and CanGoForward are read at the time this runs.
                _prevButton.SetForegroundColor(CanGoBack ? foregroundColor : DisabledTextColor);
            }
            if (_nextButton != null)
            {
                _nextButton.SetBackgroundColor(backgroundColor);
                _nextButton.SetForegroundColor(CanGoForward ? foregroundColor : DisabledTextColor);
            }
        }

        private void UpdateNavigationButtonsOrientation()
        {
            if (_prevButton != null)
            {
                // In vertical orientation the arrow glyphs turn 90 degrees so they point along the
                // axis the periods slide on.
                _prevButton.SetRenderRotation(Orientation == CalendarOrientation.Horizontal ? 0 : 90);
            }

            if (_nextButton != null)
            {
                _nextButton.SetRenderRotation(Orientation == CalendarOrientation.Horizontal ? 0 : 90);
            }
        }

        private void UpdateHeaderColors()
        {
            if (_headerView != null)
            {
                // The header strip uses the same fallback chain as the arrows.
                var backgroundColor = HeaderBackgroundColor ?? BackgroundColor ?? ColorEx.Transparent;
                _headerView.SetBackgroundColor(backgroundColor);
            }

            // The header panel is refreshed because header slot foregrounds read HeaderTextColor,
            // falling back to TextColor.
            _headersPanel?.Refresh(false);
            UpdateNavigationButtonsColors();
        }

        /// <summary>
        /// Gets a collection that represents the date that are currently selected.
        /// </summary>
        internal IReadOnlyList<DateTime> ActualSelectedDates
        {
            get
            {
                // Returns the shared empty array for null, and otherwise a new array of the
                // selected days with the time removed; IsSelected calls this for every day slot it
                // checks.
                if (SelectedDates == null)
                {
                    return NoSelectedDates;
                }

                return SelectedDates.Select(d => d.Date).ToArray();
            }
        }

        private void OnSelectedDateChanged(DateTime? oldValue, DateTime? newValue)
        {
            // Runs when SelectedDate is set outside Select; the flag makes the nested
            // SelectedDates callback return at once, so SelectionChanged is raised once per
            // change.
            if (!_changingSelection)
            {
                try
                {
                    _changingSelection = true;
                    // A date becomes a one-element SelectedDates; clearing SelectedDate sets
                    // SelectedDates to null.
                    SelectedDates = SelectedDate.HasValue ? new DateTime[] { SelectedDate.Value } : null;
                    Refresh(true);
                    OnSelectionChanged(new CalendarSelectionChangedEventArgs(SelectedDates));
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
                    // SelectedDate becomes the first selected day with its time removed, or null
                    // when the list is null or empty; the list itself is kept as given.
                    SelectedDate = ActualSelectedDates.Select(d => (DateTime?)d).FirstOrDefault();
                    Refresh(true);
                    OnSelectionChanged(new CalendarSelectionChangedEventArgs(SelectedDates));
                }
                finally
                {
                    _changingSelection = false;
                }
            }
        }

        private void Select(DateTime date)
        {
            // MaxSelectionCount 0 turns tap selection off entirely.
            if (MaxSelectionCount == 0)
            {
                return;
            }

            // Each completed call toggles _extendSelection, so taps alternate: one picks a single
            // anchor day, the next extends a range from SelectedDate to the tapped day, and the
            // one after starts over.
            if (!_changingSelection)
            {
                try
                {
                    _changingSelection = true;

                    List<DateTime> target = new List<DateTime>();

                    // Extending needs an anchor; with no SelectedDate, or with a single-date
                    // limit, only the tapped day is used.
                    if (_extendSelection && MaxSelectionCount != 1 && SelectedDate != null)
                    {
                        var initialDate = SelectedDate.Value.Date;
                        DateTime minDate;
                        DateTime maxDate;

                        // The range runs from the anchor toward the tapped day, at most
                        // MaxSelectionCount days including the anchor. Example: count 3, anchor D,
                        // tap D+5 gives minDate D and maxDate Min(D+2, D+5) = D+2, so D to D+2;
                        // tapping D-5 instead gives D-2 to D.
                        if (MaxSelectionCount > 1)
                        {
                            minDate = MathEx.Min(initialDate, MathEx.Max(initialDate.AddDays(-(MaxSelectionCount - 1)), date.Date));
                            maxDate = MathEx.Max(initialDate, MathEx.Min(initialDate.AddDays(MaxSelectionCount - 1), date.Date));
                        }
                        else
                        {
                            // Negative counts reach here and select every day between the anchor
                            // and the tapped day, in either order.
                            minDate = MathEx.Min(date.Date, initialDate);
                            maxDate = MathEx.Max(date.Date, initialDate);
                        }
                        // Days + 1 includes both ends, so equal bounds give a single day.
                        target.AddRange(Enumerable.Range(0, (maxDate - minDate).Days + 1).Select(i => minDate.AddDays(i)));
                    }
                    else
                    {
                        target.Add(date);
                    }

                    // SelectionChanging handlers see the proposed list; whatever
                    // args.SelectedDates holds after they run is applied, with the time removed.
                    var args = new CalendarSelectionChangingEventArgs(target);
                    OnSelectionChanging(args);

                    SelectedDates = args
                        .SelectedDates.Select(s => s.Date).ToArray();
                    // SelectedDate becomes the first entry, which for a range built above is
                    // minDate, or null when the handlers left no dates.
                    SelectedDate = SelectedDates.Count() > 0 ? SelectedDates.First() : new DateTime?();

                    // Both assignments above ran inside the guard, so their callbacks skipped the
                    // refresh and the event, and they are done here.
                    Refresh(true);

                    OnSelectionChanged(new CalendarSelectionChangedEventArgs(SelectedDates));

                    _extendSelection = !_extendSelection;
                }
                finally
                {
                    _changingSelection = false;
                }
            }
        }

        private double StartOverflow
        {
            get
            {
                // Distance the active panel may slide toward the previous period; 0 when CanGoBack
                // is false, which stops drags and the back animation at the range start.
                if (!CanGoBack)
                {
                    return 0;
                }

                if (ViewMode == CalendarViewMode.Month)
                {
                    // Each mode reads its own panel, and the result is 0 before that panel exists.
                    return _daysPanel == null ?
                        0 : _daysPanel.StartOverflow;
                }
                else if (ViewMode == CalendarViewMode.Year)
                {
                    return _monthsPanel == null ?
                        0 : _monthsPanel.StartOverflow;
                }
                else
                {
                    return _yearsPanel == null ?
                        0 : _yearsPanel.StartOverflow;
                }
            }
        }

        private double EndOverflow
        {
            get
            {
                // Distance toward the next period, kept positive; TranslateTo receives it negated.
                // It is 0 when CanGoForward is false.
                if (!CanGoForward)
                {
                    return 0;
                }

                if (ViewMode == CalendarViewMode.Month)
                {
                    return _daysPanel == null ?
                        0 : _daysPanel.EndOverflow;
                }
                if (ViewMode == CalendarViewMode.Year)
                {
                    return _monthsPanel == null ?
                        0 : _monthsPanel.EndOverflow;
                }
                else
                {
                    return _yearsPanel == null ?
                        0 : _yearsPanel.EndOverflow;
                }
            }
        }

        /// <summary>
        /// _changingSelection breaks the mutual updates between SelectedDate and SelectedDates;
        /// _extendSelection alternates taps between starting and extending a range.
        /// </summary>
        private bool _changingSelection;
        private bool _extendSelection;
        /// <summary>
        /// MMM is the abbreviated month name; gyyyy prefixes the era to the year for calendars with
        /// several eras.
        /// </summary>
        private const string MONTH_FORMAT = "MMM";
        private const string YEAR_FORMAT = "yyyy";
        private const string YEAR_FORMAT_WITH_ERA = "gyyyy";
        /// <summary>
        /// Cascaded fonts built once in Initialize and handed to default labels and slot infos.
        /// </summary>
        private C1Font _actualHeaderFont;
        private C1Font _actualDayOfWeekFont;
        private C1Font _actualTodayFont;

        private double GetTranslate()
        {
            // Reads the current slide offset from the panel of the active mode, along the axis of
            // the current Orientation.
            if (ViewMode == CalendarViewMode.Month)
            {
                return GetTranslate(_daysPanel);
            }
            else if (ViewMode == CalendarViewMode.Year)
            {
                return GetTranslate(_monthsPanel);
            }
            else
            {
                return GetTranslate(_yearsPanel);
            }
        }

        private void TranslateTo(double translate)
        {
            // Applies one offset to every panel of the current mode; positive values reveal the
            // previous period, negative ones the next. NaN is rejected with ArgumentException.
            if (double.IsNaN(translate))
            {
                throw new ArgumentException();
            }

            if (_headersPanel != null)
            {
                // The header moves in proportion: translate divided by the overflow on that side,
                // times the header's width or height. Example: StartOverflow 300, translate 150,
                // header width 318 give factor 0.5 and a header shift of 159.
                var headerOverflow = translate > 0 ? StartOverflow : EndOverflow;
                var factor = headerOverflow != 0 ? translate / headerOverflow : 0;
                TranslateTo(_headersPanel, Orientation == CalendarOrientation.Horizontal ?
                    _headersPanel.GetActualWidth() * factor :
                    _headersPanel.GetActualHeight() * factor);
            }

            if (ViewMode == CalendarViewMode.Month && _daysOfWeekPanel != null && _daysPanel != null)
            {
                // The weekday row slides only in horizontal orientation; in vertical orientation
                // the same weekdays head every month, so the row stays put while the days scroll.
                if (Orientation == CalendarOrientation.Horizontal)
                {
                    TranslateTo(_daysOfWeekPanel, translate);
                }

                TranslateTo(_daysPanel, translate);
            }
            else if (ViewMode == CalendarViewMode.Year && _monthsPanel != null)
            {
                TranslateTo(_monthsPanel, translate);
            }
            else if (ViewMode == CalendarViewMode.Decade && _yearsPanel != null)
            {
                TranslateTo(_yearsPanel, translate);
            }
        }

        private double GetTranslate(UIView view)
        {
            // Vertical orientation uses the Y render translation, horizontal the X one;
            // TranslateTo(UIView, double) below writes the same axis.
            if (Orientation == CalendarOrientation.Vertical)
            {
                return view.GetRenderTranslateY();
            }
            else
            {
                return view.GetRenderTranslateX();
            }
        }

        private void TranslateTo(UIView view, double translate)
        {
            if (Orientation == CalendarOrientation.Vertical)
            {
                view.SetRenderTranslateY(translate);
            }
            else
            {
                view.SetRenderTranslateX(translate);
            }
        }

        private void OnRendering(object sender, EventArgs e)
        {
            // Runs on each render tick to settle the content after a drag. It does nothing before
            // loading, during a drag, during a button slide or after disposal.
            if (!IsLoaded || _manipulating || _animating || _hasBeenDisposed)
            {
                return;
            }

            var translate = GetTranslate();

            if (translate != 0)
            {
                // Past half of StartOverflow the offset moves an eighth of the remaining distance
                // per tick. Example: StartOverflow 320 and translate 200 give rate 15 and a new
                // offset of 215; once a step falls below 0.1 the offset snaps to 320 and GoBack
                // commits, and its refresh resets it to 0.
                if (translate > StartOverflow / 2)
                {
                    var rate = (StartOverflow - translate) / 8;

                    if (Math.Abs(rate) < 0.1)
                    {
                        TranslateTo(StartOverflow);
                        GoBack();
                        return;
                    }
                    else
                    {
                        TranslateTo(translate + rate);
                        return;
                    }
                }

                // Negative offsets past half of EndOverflow settle the same way toward
                // -EndOverflow, and GoForward commits once the step falls below 0.1.
                if (-translate > EndOverflow / 2)
                {
                    var rate = (EndOverflow + translate) / 8;

                    if (Math.Abs(rate) < 0.1)
                    {
                        TranslateTo(-EndOverflow);
                        GoForward();
                        return;
                    }
                    else
                    {
                        TranslateTo(translate - rate);
                        return;
                    }
                }

                // Below half an overflow the offset decays toward 0 by an eighth per tick,
                // snapping to 0 once the step is below 0.1. Example: 40 becomes 35, then 30.625.
                var snapRate = translate / 8;

                if (Math.Abs(snapRate) < 0.1)
                {
                    TranslateTo(0);
                }
                else
                {
                    TranslateTo(translate - snapRate);
                }
            }
        }

        private async Task AnimateBack()
        {
            // Drives the offset from 0 toward StartOverflow with the navigation animation's
            // duration, delay and easing; StartOverflow is read again on every callback.
            await C1Animation.AnimateAsync(NavigateAnimation.Duration,
                NavigateAnimation.StartDelay,
                NavigateAnimation.Easing,
                d =>
                {
                    if (!_hasBeenDisposed)
                    {
                        TranslateTo(d * StartOverflow);
                    }
                });
        }

        private async Task AnimateForward()
        {
            // Same as AnimateBack in the other direction, scaling -EndOverflow by the callback
            // value.
            await C1Animation.AnimateAsync(NavigateAnimation.Duration,
                NavigateAnimation.StartDelay,
                NavigateAnimation.Easing,
                d =>
                {
                    if (!_hasBeenDisposed)
                    {
                        TranslateTo(d * -EndOverflow);
                    }
                });
        }

        private UIView GetViewFromMode(CalendarViewMode mode)
        {
            // Year and Month map to their views; every other value, including Decade, gets the
            // decade view.
            switch (mode)
            {
                case CalendarViewMode.Year:
                    return _yearView;
                case CalendarViewMode.Month:
                    return _monthView;
            }
            return _decadeView;
        }

        private async Task AnimateOut(UIView exitElem, bool forward)
        {
            double from, to;
            // Half of the view-mode duration. Moving forward, or in ZoomOutIn mode, the leaving
            // view shrinks from 1 to 1/ScaleFactor; moving back in Zoom mode it grows from 1 to
            // ScaleFactor.
            var duration = TimeSpan.FromTicks(ViewModeAnimation.Duration.Ticks / 2);
            if (ViewModeAnimation.AnimationMode == CalendarViewModeAnimationMode.ZoomOutIn || forward)
            {
                from = 1;
                to = 1.0 / ViewModeAnimation.ScaleFactor;
            }
            else
            {
                from = 1;
                to = ViewModeAnimation.ScaleFactor;
            }
            await C1Animation.AnimateAsync(duration, ViewModeAnimation.StartDelay, ViewModeAnimation.EasingIn, d =>
            {
                // Scale is interpolated through logarithms, so each equal step of d multiplies it
                // by the same ratio. Example: from 1 to 1/8 at d 0.5 gives 1/sqrt(8), about 0.354,
                // where linear interpolation would give 0.5625. The logarithm needs a positive
                // ScaleFactor.
                var xy = Math.Exp(Math.Log(from) + (Math.Log(to) - Math.Log(from)) * d);
                exitElem.SetRenderScale(xy, xy);
                exitElem.SetAlpha(1 - d);
            });
        }

        private async Task AnimateIn(UIView enterElem, bool forward)
        {
            double from, to;
            var duration = TimeSpan.FromTicks(ViewModeAnimation.Duration.Ticks / 2);
            // In Zoom mode moving forward the entering view shrinks from ScaleFactor down to 1; in
            // every other case it grows from 1/ScaleFactor to 1. Alpha follows d directly.
            if (ViewModeAnimation.AnimationMode == CalendarViewModeAnimationMode.Zoom && forward)
            {
                from = ViewModeAnimation.ScaleFactor;
                to = 1;
            }
            else
            {
                from = 1.0 / ViewModeAnimation.ScaleFactor;
                to = 1;
            }
            await C1Animation.AnimateAsync(duration, ViewModeAnimation.StartDelay, ViewModeAnimation.EasingOut, d =>
            {
                var xy = Math.Exp(Math.Log(from) + (Math.Log(to) - Math.Log(from)) * d);
                enterElem.SetRenderScale(xy, xy);
                enterElem.SetAlpha(d);
            });
        }

        private void UpdateViewsVisibility(UIView exitElem, UIView enterElem)
        {
            // The entering view is reset to full alpha, undoing any fade from an earlier
            // transition; the leaving view stays in the tree but becomes transparent and stops
            // receiving touches.
            enterElem.SetVisible(true);
            enterElem.SetAlpha(1);
            enterElem.SetUserInteractionEnabled(true);
            exitElem.SetAlpha(0);
            exitElem.SetUserInteractionEnabled(false);
        }

        private C1Calendar.CalendarSlotInfo GetSlotFromPoint(C1TappedEventArgs e)
        {
            // Hit-tests the tap for a CalendarSlotPresenter and returns its slot info, or null
            // when the tap misses every slot.
            var elem = e.HitTest<CalendarSlotPresenter>();

            if (elem == null)
            {
                return null;
            }

            return elem.Slot;
        }

        private async void OnTapped(object sender, C1TappedEventArgs e)
        {
            var slot = GetSlotFromPoint(e);

            // Slots outside the allowed range report IsEnabled false, and taps on them are
            // ignored.
            if (slot == null || !slot.IsEnabled)
            {
                return;
            }
            if (slot is C1Calendar.CalendarDaySlotInfo day)
            {
                PlayClickSound();
                Select(day.Date);
                e.Handled = true;

                // A day of a neighbouring month is selected first, then the calendar navigates
                // toward that month with animation on, since IsAnimated is not passed here.
                if (day.IsAdjacent)
                {
                    if (day.Date < DisplayDate)
                    {
                        await GoBackAsync();
                    }
                    else
                    {
                        await GoForwardAsync();
                    }
                }
            }
            else if (slot is C1Calendar.CalendarDayOfWeekSlotInfo)
            {
            }
            else if (slot is C1Calendar.CalendarMonthSlotInfo monthSlot)
            {
                PlayClickSound();
                // Keeps the current day number but clamps it to the tapped month's length.
                // Example: day 31 with a 30-day month gives day 30.
                await ChangeViewModeAsync(CalendarViewMode.Month, new DateTime(monthSlot.Year, monthSlot.Month, Math.Max(0, Math.Min(DateTime.DaysInMonth(monthSlot.Year, monthSlot.Month), ActualDisplayDate.Day))), IsAnimated);
            }
            else if (slot is C1Calendar.CalendarYearSlotInfo yearSlot)
            {
                PlayClickSound();
                // Opens the year view for the tapped year with the same month; a 29 February moved
                // to a non-leap year becomes the 28th through DaysInMonth.
                await ChangeViewModeAsync(CalendarViewMode.Year, new DateTime(yearSlot.Year, ActualDisplayDate.Month, Math.Min(DateTime.DaysInMonth(yearSlot.Year, ActualDisplayDate.Month), ActualDisplayDate.Day)), IsAnimated);
            }
            else if (slot is C1Calendar.CalendarHeaderSlotInfo)
            {
                // The header steps to the next mode by enum value, wrapping to value 0 after the
                // third; the sound chosen depends on whether the value rose.
                var newViewMode = (CalendarViewMode)(((int)ViewMode + 1) % 3);

                if ((int)newViewMode - (int)ViewMode > 0)
                {
                    PlayNavigationDownSound();
                }
                else
                {
                    PlayNavigationUpSound();
                }

                await ChangeViewModeAsync(newViewMode, null, IsAnimated);
            }
        }

        private void PlayClickSound()
        {
        }

        private void PlayNavigationDownSound()
        {
        }

        private void PlayNavigationUpSound()
        {
        }

        private async void OnPrevClick(object sender, EventArgs e)
        {
            // The arrows honour IsAnimated; the range checks inside the async methods make taps at
            // the range ends do nothing.
            await GoBackAsync(IsAnimated);
        }

        private async void OnNextClick(object sender, EventArgs e)
        {
            await GoForwardAsync(IsAnimated);
        }

        private void OnDragPreview(object sender, C1DragPreviewEventArgs e)
        {
            // A drag is recognized only after 8 units of movement and is locked to the axis of the
            // current Orientation.
            e.InitialThreshold = 8;
            e.Mode = Orientation == CalendarOrientation.Vertical ?
                C1DragHelperMode.Vertical :
                C1DragHelperMode.Horizontal;
        }

        private double _startingTranslation;
        private const double Epsilon = 0.1;
        private const double SnapAcceleration = 8;
        private bool _animating;
        private bool _manipulating;

        private void OnDragStarted(object sender, C1DragStartedEventArgs e)
        {
            // Stops OnRendering from settling and records the current offset, so grabbing content
            // that is still easing continues from where it is.
            _manipulating = true;
            _startingTranslation = GetTranslate();
        }

        private void OnDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            var cumTranslation = Orientation == CalendarOrientation.Vertical ?
                e.CumulativeTranslation.Y : e.CumulativeTranslation.X;

            // The offset is the starting offset plus the total movement on the active axis,
            // clamped so the content never slides past one neighbouring period. Example: start 0,
            // movement 500 and StartOverflow 320 give 320.
            var translate = _startingTranslation + cumTranslation;
            TranslateTo(Math.Min(StartOverflow, Math.Max(-EndOverflow, translate)));

            if (e.IsInertial)
            {
                // Once inertia carries past either overflow the gesture is completed;
                // OnDragCompleted then clears _manipulating and OnRendering commits the
                // navigation.
                if (translate > StartOverflow || -translate > EndOverflow)
                {
                    e.Complete();
                }
            }
        }

        private void OnDragInertiaStarted(object sender, C1DragInertiaStartedEventArgs e)
        {
        }

        private void OnDragCompleted(object sender, C1DragCompletedEventArgs e)
        {
            // Clearing the flag hands the offset back to OnRendering on the next tick.
            _manipulating = false;
        }

        internal UIView GetDaySlot(DateTime date, bool isAdjacentDay)
        {
            // Builds the event args with a factory for the default day view, raises DaySlotLoading
            // and returns e.DaySlot. The default is a centred, non-wrapping label with the day
            // number, DayPadding as margin, and the today font for today's date or the default
            // font otherwise.
            CalendarDaySlotLoadingEventArgs e = new CalendarDaySlotLoadingEventArgs(date, isAdjacentDay, delegate()
            {
                UIView slot = null;
                if (slot == null)
                {
                    var label = new UILabel();
                    label.SetText(date.Day.ToString());
                    label.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
                    label.SetMargin(DayPadding);
                    label.SetLineBreakMode(LineBreakModeEx.NoWrap);

                    var today = DateTime.Today;
                    C1Font font = (date.Date == today) ? _actualTodayFont : _defaultFont;
                    label.SetFont(font);
                    slot = label;
                }

                return slot;
            });

            OnDaySlotLoading(e);
            return e.DaySlot;
        }

        internal UIView GetDayOfWeekSlot(DayOfWeek dayOfWeek, bool isWeekend)
        {
            // Same pattern for a weekday heading: the default label text comes from DayOfWeekEx
            // with DayOfWeekFormat and DateTimeFormat, in the cascaded day-of-week font.
            CalendarDayOfWeekSlotLoadingEventArgs e = new CalendarDayOfWeekSlotLoadingEventArgs(dayOfWeek, isWeekend, delegate()
            {
                UIView slot = null;
                if (slot == null)
                {
                    var text = DayOfWeekEx.ToString(dayOfWeek, DayOfWeekFormat, DateTimeFormat);
                    var label = new UILabel();
                    label.SetText(text);
                    label.SetLineBreakMode(LineBreakModeEx.NoWrap);
                    label.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
                    label.SetFont(_actualDayOfWeekFont);
                    slot = label;
                }
                return slot;

            });
            OnDayOfWeekSlotLoading(e);
            return e.DayOfWeekSlot;
        }

        internal UIView GetMonthSlot(int year, int month)
        {
            CalendarMonthSlotLoadingEventArgs e = new CalendarMonthSlotLoadingEventArgs(year, month, delegate()
            {
                // The default month label formats the first of the month as MMM in the active
                // format info, so the name follows the calendar and culture chosen by
                // DateTimeFormat.
                var monthText = new DateTime(year, month, 1).ToString(MONTH_FORMAT, DateTimeFormat);
                var label = new UILabel();
                label.SetText(monthText);
                label.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
                label.SetFont(_defaultFont);
                return label;
            });

            OnMonthSlotLoading(e);
            return e.MonthSlot;
        }

        internal UIView GetYearSlot(int year, bool isAdyacentYear)
        {
            CalendarYearSlotLoadingEventArgs e = new CalendarYearSlotLoadingEventArgs(year, isAdyacentYear, delegate()
            {
                var label = new UILabel();
                // The year is formatted with the active calendar, so the Japanese or Thai Buddhist
                // formats number it in their own system; with more than one era the era name comes
                // first.
                var yearText = new DateTime(year, 1, 1).ToString(DateTimeFormat.Calendar.Eras.Length > 1 ? YEAR_FORMAT_WITH_ERA : YEAR_FORMAT, DateTimeFormat);
                label.SetText(yearText);
                label.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
                label.SetFont(_defaultFont);
                return label;
            });

            OnYearSlotLoading(e);
            return e.YearSlot;
        }

        internal UIView GetHeaderSlot(DateTime date, CalendarViewMode viewMode)
        {
            CalendarHeaderLoadingEventArgs e = new CalendarHeaderLoadingEventArgs(date, viewMode, delegate()
            {
                string text = "";

                // Month view uses HeaderMonthFormat, or YearMonthPattern with an era prefix for
                // multi-era calendars; year view shows the year; decade view joins the first year
                // and the year nine later with a hyphen. Example: a decade header dated in year
                // 1230 reads 1230-1239 with the Gregorian format.
                if (viewMode == CalendarViewMode.Month)
                {
                    var hasEras = DateTimeFormat.Calendar.Eras.Length > 1;
                    var monthFormat = !String.IsNullOrWhiteSpace(HeaderMonthFormat) ?
                        HeaderMonthFormat : (hasEras ? "g" + DateTimeFormat.YearMonthPattern : DateTimeFormat.YearMonthPattern);
                    text = date.ToString(monthFormat, DateTimeFormat);
                }
                else if (viewMode == CalendarViewMode.Year)
                {
                    var monthFormat = DateTimeFormat.Calendar.Eras.Length > 1 ? YEAR_FORMAT_WITH_ERA : YEAR_FORMAT;
                    text = date.ToString(monthFormat, DateTimeFormat);
                }
                else if (viewMode == CalendarViewMode.Decade)
                {
                    var yearFormat = DateTimeFormat.Calendar.Eras.Length > 1 ? YEAR_FORMAT_WITH_ERA : YEAR_FORMAT;
                    text = String.Format("{0}-{1}", date.ToString(yearFormat, DateTimeFormat), date.AddYears(9).ToString(yearFormat, DateTimeFormat));
                }
                UILabel label = new UILabel();
                label.SetText(text);
                label.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
                label.SetFont(_actualHeaderFont);
                return label;
            });

            OnHeaderLoading(e);
            return e.HeaderSlot;
        }

        internal IEnumerable<CalendarDayOfWeekSlotInfo> GetDayOfWeekSlots()
        {
            // Vertical orientation yields one row of 7 headings starting at ActualFirstDayOfWeek.
            // Horizontal yields 21 columns, -7 to 13, so the neighbouring months' headings sit
            // beside the current ones while the row slides.
            var firstDayOfWeek = ActualFirstDayOfWeek;

            if (Orientation == CalendarOrientation.Vertical)
            {
                for (int i = 0; i < 7; i++)
                {
                    yield return new CalendarDayOfWeekSlotInfo(this)
                    {
                        Row = 0,
                        Column = i,
                        DayOfWeek = (DayOfWeek)(((int)firstDayOfWeek + i) % 7),
                        Month = ActualDisplayDate.Month,
                        Year = ActualDisplayDate.Year
                    };
                }
            }
            else
            {
                for (int i = -7; i < 7 + 7; i++)
                {
                    yield return new CalendarDayOfWeekSlotInfo(this)
                    {
                        Row = 0,
                        Column = i,
                        DayOfWeek = (DayOfWeek)(((int)firstDayOfWeek + i + 7) % 7),
                        Month = ActualDisplayDate.Month,
                        Year = ActualDisplayDate.Year
                    };
                }
            }
        }

        internal IEnumerable<CalendarDaySlotInfo> GetDaysSlots(bool includeAdjacents = false)
        {
            var displayDate = ActualDisplayDate;
            var firstDayOfWeek = ActualFirstDayOfWeek;
            var currentYear = displayDate.Year;
            var currentMonth = displayDate.Month;
            // Each month's grid starts at the week start on or before its 1st, as found by
            // GetFirstDateOfWeek, for the displayed, previous and next months.
            var start = GetFirstDateOfWeek(new DateTime(currentYear, currentMonth, 1), firstDayOfWeek);
            var prevMonth = displayDate.AddMonths(-1);
            var nextMonth = displayDate.AddMonths(1);
            var startPrevMonth = GetFirstDateOfWeek(new DateTime(prevMonth.Year, prevMonth.Month, 1), firstDayOfWeek);
            var startNextMonth = GetFirstDateOfWeek(new DateTime(nextMonth.Year, nextMonth.Month, 1), firstDayOfWeek);
            int totalweeks;
            DateTime current;

            if (Orientation == CalendarOrientation.Vertical)
            {
                // Vertical: one continuous column of weeks. start_index counts how many weeks
                // earlier the previous month's grid begins, giving negative rows; totalweeks
                // reaches six weeks past the next month's grid start. Example: grids 5 weeks apart
                // on each side give rows -5 to 10, 16 weeks of consecutive days from
                // startPrevMonth.
                var start_index = (start - startPrevMonth).Days / 7;
                totalweeks = (startNextMonth - start).Days / 7 + (7 - 1);

                current = startPrevMonth;

                for (int i = -start_index; i < totalweeks; i++)
                {
                    for (int j = 0; j < 7; j++)
                    {
                        yield return new CalendarDaySlotInfo(this)
                        {
                            Row = i,
                            Column = j,
                            Date = current,
                            IsAdjacent = current.Month != currentMonth,
                        };

                        current = current.AddDays(1);
                    }
                }
            }
            else
            {
                // Horizontal: three side-by-side grids of 6 weeks by 7 days in columns -7 to -1, 0
                // to 6 and 7 to 13, each starting at its own month's grid start and judging
                // adjacency against its own month. Six rows always suffice: at most 6 days precede
                // the 1st and 6 weeks hold 42 days.
                current = startPrevMonth;

                for (int i = 0; i < 6; i++)
                {
                    for (int j = -7; j < 0; j++)
                    {
                        yield return new CalendarDaySlotInfo(this)
                        {
                            Row = i,
                            Column = j,
                            Date = current,
                            IsAdjacent = current.Month != prevMonth.Month,
                        };

                        current = current.AddDays(1);
                    }
                }

                current = start;

                for (int i = 0; i < 6; i++)
                {
                    for (int j = 0; j < 7; j++)
                    {
                        yield return new CalendarDaySlotInfo(this)
                        {
                            Row = i,
                            Column = j,
                            Date = current,
                            IsAdjacent = current.Month != currentMonth,
                        };

                        current = current.AddDays(1);
                    }
                }

                current = startNextMonth;

                for (int i = 0; i < 6; i++)
                {
                    for (int j = 7; j < 14; j++)
                    {
                        yield return new CalendarDaySlotInfo(this)
                        {
                            Row = i,
                            Column = j,
                            Date = current,
                            IsAdjacent = current.Month != nextMonth.Month,
                        };

                        current = current.AddDays(1);
                    }
                }
            }
        }

        private static DateTime GetFirstDateOfWeek(DateTime date, DayOfWeek firstDayOfWeek)
        {
            // Steps back one day at a time to the nearest firstDayOfWeek, at most six steps.
            // Example: a 1st falling on a Wednesday with weeks starting Monday returns the date
            // two days earlier.
            while (date.DayOfWeek != firstDayOfWeek)
            {
                date = date.AddDays(-1);
            }

            return date;
        }

        internal IEnumerable<CalendarMonthSlotInfo> GetMonthsSlots()
        {
            // Yields the twelve months of the previous, current and next years, each year as a 3
            // by 4 block.
            if (Orientation == CalendarOrientation.Vertical)
            {
                for (int i = -3; i < 3 * 2; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        // Vertical: rows -3 to 5 stack the three years and (i + 3) % 3 gives the
                        // row within a year. Example: row -1 gives 2 * 4 + j + 1, months 9 to 12
                        // of the previous year; row 0 gives months 1 to 4 of the current year.
                        var month = (i + 3) % 3 * 4 + j + 1;
                        var year = ActualDisplayDate.Year + (i < 0 ? -1 : (i < 3 ? 0 : 1));

                        yield return new CalendarMonthSlotInfo(this)
                        {
                            Row = i,
                            Column = j,
                            Month = month,
                            Year = year
                        };
                    }
                }
            }
            else
            {
                for (int i = 0; i < 3; i++)
                {
                    for (int j = -4; j < 4 * 2; j++)
                    {
                        // Horizontal: columns -4 to 7 put the years side by side and (j + 4) % 4
                        // gives the column within a year. Example: columns -4, 0 and 4 all map to
                        // offset 0, so in row 1 each year shows months 5 to 8.
                        var monthOffset = (j + 4) % 4;
                        var month = i * 4 + monthOffset + 1;

                        var year = ActualDisplayDate.Year + (j < 0 ? -1 : (j < 4 ? 0 : 1));

                        yield return new CalendarMonthSlotInfo(this)
                        {
                            Row = i,
                            Column = j,
                            Month = month,
                            Year = year
                        };
                    }
                }
            }
        }

        internal IEnumerable<CalendarYearSlotInfo> GetYearSlots()
        {
            // Yields three blocks of 12 years around the current decade. Each block starts on the
            // multiple of 4 at or below its decade start, so the decade's first year can fall
            // mid-row; IsInDecade marks the years that belong to each block's decade.
            var displayDate = ActualDisplayDate;
            var currentYear = displayDate.Year;
            var currentDecade = GetDecade(currentYear);
            var start = GetFirstYear(currentDecade);
            var startPrevDecade = GetFirstYear(currentDecade - 10);
            var startNextDecade = GetFirstYear(currentDecade + 10);
            int totalRows;
            int current;

            if (Orientation == CalendarOrientation.Vertical)
            {
                // Vertical example: year 1234 has decade 1230 and block start 1228, with previous
                // and next starts 1220 and 1240. start_index is 8 / 4 = 2 and totalRows is 12 / 4
                // + 3 = 6, so rows -2 to 5 list 1220 through 1251.
                var start_index = (start - startPrevDecade) / 4;
                totalRows = (startNextDecade - start) / 4 + 3;
                current = startPrevDecade;

                for (int i = -start_index; i < totalRows; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        yield return new CalendarYearSlotInfo(this)
                        {
                            Row = i,
                            Column = j,
                            Year = current,
                            IsInDecade = GetDecade(current) == currentDecade,
                        };

                        current++;
                    }
                }
            }
            else
            {
                // Horizontal: columns -4 to -1, 0 to 3 and 4 to 7 hold the previous, current and
                // next blocks, 3 rows each, and IsInDecade compares against each block's own
                // decade.
                current = startPrevDecade;

                for (int i = 0; i < 3; i++)
                {
                    for (int j = -4; j < 0; j++)
                    {
                        yield return new CalendarYearSlotInfo(this)
                        {
                            Row = i,
                            Column = j,
                            Year = current,
                            IsInDecade = GetDecade(current) == currentDecade - 10,
                        };

                        current++;
                    }
                }

                current = start;

                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        yield return new CalendarYearSlotInfo(this)
                        {
                            Row = i,
                            Column = j,
                            Year = current,
                            IsInDecade = GetDecade(current) == currentDecade,
                        };

                        current++;
                    }
                }

                current = startNextDecade;

                for (int i = 0; i < 3; i++)
                {
                    for (int j = 4; j < 8; j++)
                    {
                        yield return new CalendarYearSlotInfo(this)
                        {
                            Row = i,
                            Column = j,
                            Year = current,
                            IsInDecade = GetDecade(current) == currentDecade + 10,
                        };

                        current++;
                    }
                }
            }
        }

        private int GetFirstYear(int currentYear)
        {
            // Rounds down to a multiple of 4. Example: 1230 gives 1228.
            return currentYear - currentYear % 4;
        }

        private static int GetDecade(int currentYear)
        {
            // Integer division rounds down to the decade start. Example: 1234 gives 1230.
            return (currentYear / 10) * 10;
        }

        internal IEnumerable<CalendarHeaderSlotInfo> GetHeaders()
        {
            DateTime prevDate;
            DateTime currentDate;
            DateTime nextDate;

            // Each mode normalizes the period start: the first of the month, the first of January,
            // or the first of January in the decade year, with the neighbours one period away.
            if (ViewMode == CalendarViewMode.Month)
            {
                currentDate = new DateTime(ActualDisplayDate.Year, ActualDisplayDate.Month, 1);
                prevDate = currentDate.AddMonths(-1);
                nextDate = currentDate.AddMonths(1);
            }
            else if (ViewMode == CalendarViewMode.Year)
            {
                currentDate = new DateTime(ActualDisplayDate.Year, 1, 1);
                prevDate = currentDate.AddYears(-1);
                nextDate = currentDate.AddYears(1);
            }
            else
            {
                // Decade headers begin at the decade year itself, not at the multiple of 4 where
                // the year grid's block starts.
                currentDate = new DateTime((ActualDisplayDate.Year / 10) * 10, 1, 1);
                prevDate = currentDate.AddYears(-10);
                nextDate = currentDate.AddYears(10);
            }

            // Slots sit at -1, 0 and 1 on the row axis in vertical orientation and on the column
            // axis in horizontal, matching the direction TranslateTo shifts the header.
            if (Orientation == CalendarOrientation.Vertical)
            {
                yield return new CalendarHeaderSlotInfo(this)
                {
                    Row = -1,
                    Column = 0,
                    Date = prevDate
                };
                yield return new CalendarHeaderSlotInfo(this)
                {
                    Row = 0,
                    Column = 0,
                    Date = currentDate
                };
                yield return new CalendarHeaderSlotInfo(this)
                {
                    Row = 1,
                    Column = 0,
                    Date = nextDate
                };
            }
            else
            {
                yield return new CalendarHeaderSlotInfo(this)
                {
                    Row = 0,
                    Column = -1,
                    Date = prevDate
                };
                yield return new CalendarHeaderSlotInfo(this)
                {
                    Row = 0,
                    Column = 0,
                    Date = currentDate
                };
                yield return new CalendarHeaderSlotInfo(this)
                {
                    Row = 0,
                    Column = 1,
                    Date = nextDate
                };
            }
        }

        /// <summary>
        /// Base description of one cell: the owning calendar plus its Row and Column in the panel
        /// grid, where negative or out-of-range indices place neighbouring periods. IsEnabled is
        /// true unless a subclass checks the date range.
        /// </summary>
        public abstract class CalendarSlotInfo
        {
            internal CalendarSlotInfo(C1Calendar calendar)
            {
                Calendar = calendar;
            }

            internal C1Calendar Calendar { get; private set; }

            internal int Row { get; set; }

            internal int Column { get; set; }

            internal virtual bool IsEnabled
            {
                get
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Derives from the month slot so it carries Year and Month. Equality adds DayOfWeek to the
        /// base Year and Month check; Column plays no part in it.
        /// </summary>
        public class CalendarDayOfWeekSlotInfo : CalendarMonthSlotInfo
        {
            internal CalendarDayOfWeekSlotInfo(C1Calendar calendar) : base(calendar)
            {
            }

            internal DayOfWeek DayOfWeek { get; set; }

            internal override UIColor Background
            {
                get
                {
                    // Background and foreground come from the day-of-week colors, falling back to
                    // transparent and TextColor, instead of the month highlight rules they
                    // override.
                    return Calendar.DayOfWeekBackgroundColor ?? ColorEx.Transparent;
                }
            }

            internal override UIColor Foreground
            {
                get
                {
                    return Calendar.DayOfWeekTextColor ?? Calendar.TextColor;
                }
            }

            internal C1Font Font
            {
                get
                {
                    return Calendar._actualDayOfWeekFont;
                }
            }

            public override bool Equals(object obj)
            {
                var other = obj as CalendarDayOfWeekSlotInfo;
                return base.Equals(obj) && other != null && other.DayOfWeek == DayOfWeek;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode() ^ DayOfWeek.GetHashCode();
            }
        }

        /// <summary>
        /// Equality uses Date and IsAdjacent only, so in horizontal mode the same date shown in two
        /// neighbouring grids, once as an adjacent day and once as an in-month day, counts as two
        /// distinct slots.
        /// </summary>
        public class CalendarDaySlotInfo : CalendarSlotInfo
        {
            internal CalendarDaySlotInfo(C1Calendar calendar) : base(calendar)
            {
            }

            internal DateTime Date { get; set; }

            internal bool IsAdjacent { get; set; }

            internal bool IsSelected
            {
                get
                {
                    // Compares against the day-only list from ActualSelectedDates, which builds a
                    // new array on each access.
                    return Calendar.ActualSelectedDates.Contains(Date);
                }
            }

            internal bool IsToday
            {
                get
                {
                    return Date == DateTime.Today;
                }
            }

            internal override bool IsEnabled
            {
                get
                {
                    // Inclusive check against the day-only bounds, so the bound days themselves
                    // can be tapped.
                    return Date >= Calendar.ActualMinDate && Date <= Calendar.ActualMaxDate;
                }
            }

            internal UIColor Background
            {
                get
                {
                    // Selection wins over today, and today's color applies only when it has been
                    // set.
                    if (IsSelected)
                    {
                        return Calendar.SelectionBackgroundColor;
                    }
                    else
                    {
                        if (IsToday && Calendar.TodayBackgroundColor != null)
                        {
                            return Calendar.TodayBackgroundColor;
                        }
                        else
                        {
                            return ColorEx.Transparent;
                        }
                    }
                }
            }

            internal UIColor Foreground
            {
                get
                {
                    // Precedence: the selection text color when set; then, for enabled days, the
                    // adjacent color, today's color when set, or TextColor. Disabled days always
                    // use DisabledTextColor, even when adjacent.
                    if (IsSelected && Calendar.SelectionTextColor != null)
                    {
                        return Calendar.SelectionTextColor;
                    }

                    if (IsEnabled)
                    {
                        return IsAdjacent ? Calendar.AdjacentDayTextColor : IsToday && Calendar.TodayTextColor != null ? Calendar.TodayTextColor : Calendar.TextColor;
                    }
                    else
                    {
                        return Calendar.DisabledTextColor;
                    }
                }
            }

            internal C1Font Font
            {
                get
                {
                    // Today's date uses the cascaded today font, every other day the default font.
                    return IsToday ? Calendar._actualTodayFont : Calendar._defaultFont;
                }
            }

            public override bool Equals(object obj)
            {
                var other = obj as CalendarDaySlotInfo;
                return other != null && other.Date == Date && other.IsAdjacent == IsAdjacent;
            }

            public override int GetHashCode()
            {
                return Date.GetHashCode() ^ IsAdjacent.GetHashCode();
            }
        }

        /// <summary>
        /// IsHighlighted marks the month last shown in month view through PreviousDisplayDate, not
        /// the selected dates.
        /// </summary>
        public class CalendarMonthSlotInfo : CalendarSlotInfo
        {
            internal CalendarMonthSlotInfo(C1Calendar calendar) : base(calendar)
            {
            }

            internal int Year { get; set; }

            internal int Month { get; set; }

            internal bool IsHighlighted
            {
                get
                {
                    return Calendar.PreviousDisplayDate.Year == Year && Calendar.PreviousDisplayDate.Month == Month;
                }
            }

            internal override bool IsEnabled
            {
                get
                {
                    // Enabled when the month's first day lies between the first days of the bound
                    // months, so the months containing MinDate and MaxDate stay enabled.
                    var date = new DateTime(Year, Month, 1);
                    return date >= Calendar.ActualMinDate.GetFirstDayOfMonth() && date <= Calendar.ActualMaxDate.GetFirstDayOfMonth();
                }
            }

            internal virtual UIColor Background
            {
                get
                {
                    if (!IsHighlighted)
                    {
                        return ColorEx.Transparent;
                    }

                    return Calendar.SelectionBackgroundColor;
                }
            }

            internal virtual UIColor Foreground
            {
                get
                {
                    // A highlighted month uses SelectionTextColor unless it is null, in which case
                    // it gets the normal enabled or disabled color.
                    if (!IsHighlighted || Calendar.SelectionTextColor == null)
                    {
                        if (IsEnabled)
                        {
                            return Calendar.TextColor;
                        }
                        else
                        {
                            return Calendar.DisabledTextColor;
                        }
                    }
                    else
                    {
                        return Calendar.SelectionTextColor;
                    }
                }
            }

            public override bool Equals(object obj)
            {
                var other = obj as CalendarMonthSlotInfo;
                // Equal year and month make equal slots, whatever their row and column.
                return other != null && other.Year == Year && other.Month == Month;
            }

            public override int GetHashCode()
            {
                return Year.GetHashCode() ^ Month.GetHashCode();
            }
        }

        /// <summary>
        /// Highlighted when it is the year of PreviousDisplayDate, and enabled for whole years from
        /// ActualMinDate's year to ActualMaxDate's year.
        /// </summary>
        public class CalendarYearSlotInfo : CalendarSlotInfo
        {
            internal CalendarYearSlotInfo(C1Calendar calendar) : base(calendar)
            {
            }

            internal int Year { get; set; }

            internal bool IsInDecade { get; set; }

            internal bool IsHighlighted
            {
                get
                {
                    return Calendar.PreviousDisplayDate.Year == Year;
                }
            }

            internal override bool IsEnabled
            {
                get
                {
                    return Year >=
                        Calendar.ActualMinDate.Year && Year <= Calendar.ActualMaxDate.Year;
                }
            }

            internal UIColor Background
            {
                get
                {
                    if (!IsHighlighted)
                    {
                        return ColorEx.Transparent;
                    }

                    return Calendar.SelectionBackgroundColor;
                }
            }

            internal UIColor Foreground
            {
                get
                {
                    if (!IsHighlighted || Calendar.SelectionTextColor == null)
                    {
                        if (IsEnabled)
                        {
                            // Years outside the block's own decade reuse AdjacentDayTextColor.
                            return IsInDecade ? Calendar.TextColor : Calendar.AdjacentDayTextColor;
                        }
                        else
                        {
                            return Calendar.DisabledTextColor;
                        }
                    }
                    else
                    {
                        return Calendar.SelectionTextColor;
                    }
                }
            }

            public override bool Equals(object obj)
            {
                var other = obj as CalendarYearSlotInfo;
                // IsInDecade is part of equality, as IsAdjacent is for day slots.
                return other != null && other.Year == Year && other.IsInDecade == IsInDecade;
            }

            public override int GetHashCode()
            {
                return Year.GetHashCode() ^ IsInDecade.GetHashCode();
            }
        }

        /// <summary>
        /// Header cell for one period start date: equal dates make equal slots, and the text color
        /// falls back from HeaderTextColor to TextColor.
        /// </summary>
        public class CalendarHeaderSlotInfo : CalendarSlotInfo
        {
            internal CalendarHeaderSlotInfo(C1Calendar calendar) : base(calendar)
            {
            }

            internal DateTime Date { get; set; }

            internal UIColor Foreground
            {
                get
                {
                    return Calendar.HeaderTextColor ?? Calendar.TextColor;
                }
            }

            public override bool Equals(object obj)
            {
                var other = obj as CalendarHeaderSlotInfo;
                return other != null && other.Date == Date;
            }

            public override int GetHashCode()
            {
                return Date.GetHashCode();
            }
        }

        public ISite Site { get; set; }

        protected override void Dispose(bool disposing)
        {
            // The flag is set before the base dispose, so pending awaits and animation callbacks
            // see it; leaving the static Rendering event stops it from calling OnRendering on this
            // view.
            _hasBeenDisposed = true;
            C1RenderThread.Rendering -= OnRendering;
            base.Dispose(disposing);
        }

        public event EventHandler Disposed;

        /// <summary>
        /// Identifies the <see cref="Font"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FontProperty = DependencyPropertyEx.Register<C1Calendar, UIFont>(p => p.Font,
            UIFont.FromDescriptor(UIFont.SystemFontOfSize(UIFont.SystemFontSize).FontDescriptor.CreateWithTraits(default(UIFontDescriptorSymbolicTraits)), UIFont.SystemFontSize),
            null, (c, o, n) => c._defaultFont?.OnChanged());

        /// <summary>
        /// Identifies the <see cref="HeaderFont"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontProperty = DependencyPropertyEx.Register<C1Calendar, UIFont>(p => p.HeaderFont,
            UIFont.FromDescriptor(UIFont.SystemFontOfSize(UIFont.SystemFontSize).FontDescriptor.CreateWithTraits(default(UIFontDescriptorSymbolicTraits)), UIFont.SystemFontSize),
            null, (c, o, n) => c._headerFont?.OnChanged());

        /// <summary>
        /// Identifies the <see cref="DayOfWeekFont"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekFontProperty = DependencyPropertyEx.Register<C1Calendar, UIFont>(p => p.DayOfWeekFont,
            UIFont.FromDescriptor(UIFont.SystemFontOfSize(UIFont.SystemFontSize).FontDescriptor.CreateWithTraits(default(UIFontDescriptorSymbolicTraits)), UIFont.SystemFontSize),
            null, (c, o, n) => c._dayOfWeekFont?.OnChanged());

        /// <summary>
        /// Identifies the <see cref="TodayFont"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TodayFontProperty = DependencyPropertyEx.Register<C1Calendar, UIFont>(p => p.TodayFont,
            UIFont.FromDescriptor(UIFont.SystemFontOfSize(UIFont.SystemFontSize).FontDescriptor.CreateWithTraits(UIFontDescriptorSymbolicTraits.Bold), UIFont.SystemFontSize),
            null, (c, o, n) => c._todayFont?.OnChanged());

        /// <summary>
        /// Gets or sets the default font of the calendar.
        /// </summary>
        public UIFont Font
        {
            // Defaults to the system font at the system size with no symbolic traits. A change
            // calls OnChanged on the wrapper through a null-conditional call, which covers a
            // wrapper not created yet.
            get { return (UIFont)GetValue(FontProperty); }
            set { SetValue(FontProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font of the header.
        /// </summary>
        public UIFont HeaderFont
        {
            // A change notifies the header wrapper, whose Changed event Initialize hooks to
            // Refresh.
            get { return (UIFont)GetValue(HeaderFontProperty); }
            set { SetValue(HeaderFontProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font of the days of week.
        /// </summary>
        public UIFont DayOfWeekFont
        {
            // A change notifies the day-of-week wrapper, whose Changed event Initialize also hooks
            // to Refresh.
            get { return (UIFont)GetValue(DayOfWeekFontProperty); }
            set { SetValue(DayOfWeekFontProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font of today's date.
        /// </summary>
        public UIFont TodayFont
        {
            // Built like the other fonts but with the Bold trait, so today's number is bold by
            // default.
            get { return (UIFont)GetValue(TodayFontProperty); }
            set { SetValue(TodayFontProperty, value); }
        }
    }
}
