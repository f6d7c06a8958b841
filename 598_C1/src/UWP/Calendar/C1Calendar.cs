/*
 * A templated calendar control that shows the days of a month, the months of a year or the years
 * of a decade, each in its own view. Each view's panel asks the control for slot infos and default
 * slot visuals, and loading events let handlers substitute those visuals. Swipes translate the
 * active panels, and a per-frame handler eases the offset back to centre or, once past half the
 * overflow, onto the neighbouring page before moving DisplayDate, whose change callback rebuilds
 * all panels at zero offset. Selection runs through Select and two mirrored properties under a
 * reentrancy flag, while semaphores serialize mode changes and button navigation.
 */
namespace C1.UWP.Calendar
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Linq;
  using System.Threading;
  using System.Threading.Tasks;
  using Windows.Foundation;
  using Windows.UI;
  using Windows.UI.Xaml;
  using Windows.UI.Xaml.Controls;
  using Windows.UI.Xaml.Input;
  using Windows.UI.Xaml.Media;
  using Windows.UI.Xaml.Media.Animation;
  using C1.UWP.Core;

  [TemplatePart(Name = HeaderViewName, Type = typeof(FrameworkElement))]
  [TemplatePart(Name = HeaderPanelName, Type = typeof(CalendarHeadersPanel))]
  [TemplatePart(Name = PrevButtonName, Type = typeof(Button))]
  [TemplatePart(Name = NextButtonName, Type = typeof(Button))]
  [TemplatePart(Name = MonthViewName, Type = typeof(FrameworkElement))]
  [TemplatePart(Name = DaysOfWeekViewName, Type = typeof(FrameworkElement))]
  [TemplatePart(Name = DaysOfWeekPanelName, Type = typeof(CalendarDaysOfWeekPanel))]
  [TemplatePart(Name = DaysViewName, Type = typeof(FrameworkElement))]
  [TemplatePart(Name = DaysPanelName, Type = typeof(CalendarDaysPanel))]
  [TemplatePart(Name = YearViewName, Type = typeof(FrameworkElement))]
  [TemplatePart(Name = YearPanelName, Type = typeof(CalendarMonthsPanel))]
  [TemplatePart(Name = DecadeViewName, Type = typeof(FrameworkElement))]
  [TemplatePart(Name = DecadePanelName, Type = typeof(CalendarYearsPanel))]
  [C1LicensedControl]
  public partial class C1Calendar : Control, IDependencyObject, IComponent
  {
    #region ** Fields

    /// <summary>
    /// Template part names used by GetTemplateChild in InitializeUI and by the TemplatePart
    /// attributes above, so a custom template must name its elements with exactly these strings.
    /// </summary>
    private const string HeaderViewName = "HeaderView";
    private const string HeaderPanelName = "HeaderPanel";
    private const string PrevButtonName = "PrevButton";
    private const string NextButtonName = "NextButton";
    private const string MonthViewName = "MonthView";
    private const string DaysOfWeekViewName = "DaysOfWeekView";
    private const string DaysOfWeekPanelName = "DaysOfWeekPanel";
    private const string DaysViewName = "DaysView";
    private const string DaysPanelName = "DaysPanel";
    private const string YearViewName = "YearView";
    private const string YearPanelName = "YearPanel";
    private const string DecadeViewName = "DecadeView";
    private const string DecadePanelName = "DecadePanel";

    /// <summary>
    /// Navigation buttons whose Click handlers call GoForwardAsync and GoBackAsync; their glyph,
    /// visibility and foreground are set by the UpdateNavigationButtons methods.
    /// </summary>
    private Button _nextButton;

    private Button _prevButton;

    /// <summary>
    /// View containers switched by view mode, scaled and faded by AnimateOut and AnimateIn, and
    /// clipped so that neighbouring pages stay hidden.
    /// </summary>
    private FrameworkElement _headerView;
    private FrameworkElement _monthView;
    private FrameworkElement _yearView;
    private FrameworkElement _decadeView;
    private FrameworkElement _daysOfWeekView;
    private FrameworkElement _daysView;
    /// <summary>
    /// Panels that build the slots; they hold a back-reference to this control and are the elements
    /// moved by TranslateTo during paging.
    /// </summary>
    private CalendarHeadersPanel _headersPanel;
    private CalendarDaysOfWeekPanel _daysOfWeekPanel;
    private CalendarDaysPanel _daysPanel;
    private CalendarMonthsPanel _monthsPanel;
    private CalendarYearsPanel _yearsPanel;

    /// <summary>
    /// Created in InitializeUI and detached in FinalizeUI; the drag helper's axis and inertia are
    /// chosen for each drag in OnDragPreview.
    /// </summary>
    private C1TapHelper _tapHelper;
    private C1DragHelper _dragHelper;

    /// <summary>
    /// True while GoBackAsync or GoForwardAsync runs, so OnRendering does not pull the panel back
    /// toward centre during a button-driven slide.
    /// </summary>
    private bool _animating;
    /// <summary>
    /// Count of one; makes overlapping ChangeViewModeAsync calls wait instead of interleaving their
    /// exit and enter animations.
    /// </summary>
    private readonly SemaphoreSlim _viewModeSemaphore = new SemaphoreSlim(1);
    /// <summary>
    /// Count of one; makes overlapping GoBackAsync and GoForwardAsync calls run one after the
    /// other.
    /// </summary>
    private readonly SemaphoreSlim _navigationSemaphore = new SemaphoreSlim(1);
    /// <summary>
    /// True between DragStarted and DragCompleted; while set, OnRendering leaves the offset to the
    /// drag.
    /// </summary>
    private bool _manipulating;
    /// <summary>
    /// Panel offset captured when a drag starts; OnDragDelta adds the cumulative drag distance to
    /// it.
    /// </summary>
    private double _startingTranslation;
    /// <summary>
    /// Once a per-frame snap step is smaller than this many pixels, OnRendering jumps straight to
    /// the target offset.
    /// </summary>
    private const double Epsilon = 0.1;
    /// <summary>
    /// Each rendering frame covers one eighth of the remaining distance, an ease-out: 80 pixels
    /// left moves 10, then 8.75, and so on.
    /// </summary>
    private const double SnapAcceleration = 8;

    /// <summary>
    /// Reentrancy flag: setting SelectedDates from the SelectedDate callback, or the reverse, would
    /// otherwise bounce between the two callbacks.
    /// </summary>
    private bool _changingSelection;
    /// <summary>
    /// Flipped after each successful Select: one tap anchors a date, the next extends a range from
    /// it when MaxSelectionCount allows more than one day, and the tap after that starts over.
    /// </summary>
    private bool _extendSelection;

    /// <summary>
    /// Abbreviated month name shown in month slots.
    /// </summary>
    private const string MONTH_FORMAT = "MMM";
    private const string YEAR_FORMAT = "yyyy";

    /// <summary>
    /// The g specifier prefixes the era name; used instead of the plain year when the active
    /// calendar has more than one era.
    /// </summary>
    private const string YEAR_FORMAT_WITH_ERA = "gyyyy";

    /// <summary>
    /// Fonts used for header text, weekday labels and today's slot; the slot infos and default
    /// visuals read them.
    /// </summary>
    private C1Font _actualHeaderFont;
    private C1Font _actualDayOfWeekFont;
    private C1Font _actualTodayFont;

    /// <summary>
    /// Shared empty result for ActualSelectedDates when SelectedDates is null, so callers need no
    /// null check.
    /// </summary>
    private static readonly DateTime[] NoSelectedDates = new DateTime[0];
    #endregion

    #region ** initialize

    public C1Calendar()
    { 
      this.Initialize();
    }

    /// <summary>
    /// Each C1Font wraps getters rather than values, so it always reads the current dependency
    /// properties; the font property callbacks call OnChanged on the matching font.
    /// </summary>
    private void InitializeFonts()
    {
      this._defaultFont = new C1Font(() => this.FontSize, () => this.FontFamily, () => this.FontWeight, () => this.FontStyle);
      this._todayFont = new C1Font(() => this.TodayFontSize, () => this.TodayFontFamily, () => this.TodayFontWeight, () => this.TodayFontStyle);
      this._dayOfWeekFont = new C1Font(() => this.DayOfWeekFontSize, () => this.DayOfWeekFontFamily, () => this.DayOfWeekFontWeight, () => this.DayOfWeekFontStyle);
      this._headerFont = new C1Font(() => this.HeaderFontSize, () => this.HeaderFontFamily, () => this.HeaderFontWeight, () => this.HeaderFontStyle);
    }
    #endregion

    /// <summary>
    /// Called when the control template is applied.
    /// </summary>
    protected override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
      // Resolves and wires the template parts after the base template is applied; the panels
      // cannot refresh until this has run.
      this.InitializeUI();
    }

    #region ** Events

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      // Subscribes the per-frame snapping handler only while the control is in the visual tree.
      C1RenderThread.Rendering += this.OnRendering;

      LicenseManager.Validate();
    }

    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
      // Unsubscribes from the static event so the handler stops running and the event no longer
      // references an unloaded control.
      C1RenderThread.Rendering -= this.OnRendering;
    }
    #endregion

    #region ** InitializeUI
    /// <summary>
    /// Each part is fetched with as and then dereferenced without a null check, so the template
    /// must supply every named part with its declared type or this method throws.
    /// </summary>
    private void InitializeUI()
    {
      this._headerView = this.GetTemplateChild(HeaderViewName) as FrameworkElement;
      this._headersPanel = this.GetTemplateChild(HeaderPanelName) as CalendarHeadersPanel;
      this._prevButton = this.GetTemplateChild(PrevButtonName) as Button;
      this._nextButton = this.GetTemplateChild(NextButtonName) as Button;
      this._monthView = this.GetTemplateChild(MonthViewName) as FrameworkElement;
      this._daysOfWeekView = this.GetTemplateChild(DaysOfWeekViewName) as FrameworkElement;
      this._daysOfWeekPanel = this.GetTemplateChild(DaysOfWeekPanelName) as CalendarDaysOfWeekPanel;
      this._daysView = this.GetTemplateChild(DaysViewName) as FrameworkElement;
      this._daysPanel = this.GetTemplateChild(DaysPanelName) as CalendarDaysPanel;
      this._yearView = this.GetTemplateChild(YearViewName) as FrameworkElement;
      this._monthsPanel = this.GetTemplateChild(YearPanelName) as CalendarMonthsPanel;
      this._decadeView = this.GetTemplateChild(DecadeViewName) as FrameworkElement;
      this._yearsPanel = this.GetTemplateChild(DecadePanelName) as CalendarYearsPanel;

      this._headersPanel.UseLayoutRounding = false;
      this._monthView.UseLayoutRounding = false;
      this._daysOfWeekPanel.UseLayoutRounding = false;
      this._daysPanel.UseLayoutRounding = false;
      this._monthsPanel.UseLayoutRounding = false;
      this._yearsPanel.UseLayoutRounding = false;

      // Centred origins make the scale animations in AnimateOut and AnimateIn zoom around the
      // middle of each view.
      this._monthView.RenderTransformOrigin = new Point(0.5, 0.5);
      this._yearView.RenderTransformOrigin = new Point(0.5, 0.5);
      this._decadeView.RenderTransformOrigin = new Point(0.5, 0.5);

      // Gives every translated or scaled element its own CompositeTransform for the render
      // translate and scale helpers to act on.
      this._headersPanel.RenderTransform = new CompositeTransform();
      this._daysOfWeekPanel.RenderTransform = new CompositeTransform();
      this._daysPanel.RenderTransform = new CompositeTransform();
      this._monthsPanel.RenderTransform = new CompositeTransform();
      this._yearsPanel.RenderTransform = new CompositeTransform();
      this._monthView.RenderTransform = new CompositeTransform();
      this._yearView.RenderTransform = new CompositeTransform();
      this._decadeView.RenderTransform = new CompositeTransform();

      // Panels call back into this control for slot infos (GetDaysSlots, GetHeaders and so on) and
      // slot visuals.
      this._headersPanel.Calendar = this;
      this._daysOfWeekPanel.Calendar = this;
      this._daysPanel.Calendar = this;
      this._monthsPanel.Calendar = this;
      this._yearsPanel.Calendar = this;

      // Clipping hides the neighbouring-page slots that the generators place at negative and
      // beyond-range rows or columns.
      this._headerView.SetClipToBounds(true);
      this._daysOfWeekView.SetClipToBounds(true);
      this._daysView.SetClipToBounds(true);
      this._yearView.SetClipToBounds(true);
      this._decadeView.SetClipToBounds(true);

      // Initial state mirrors ViewMode: the matching view is opaque and hit-testable, the other
      // views are transparent and inert.
      this._monthView.SetUserInteractionEnabled(this.ViewMode == CalendarViewMode.Month);
      this._monthView.SetAlpha(this.ViewMode == CalendarViewMode.Month ? 1 : 0);
      this._yearView.SetVisible(this.ViewMode == CalendarViewMode.Year);
      this._yearView.SetUserInteractionEnabled(this.ViewMode == CalendarViewMode.Year);
      this._yearView.SetAlpha(this.ViewMode == CalendarViewMode.Year ? 1 : 0);
      this._decadeView.SetVisible(this.ViewMode == CalendarViewMode.Decade);
      this._decadeView.SetUserInteractionEnabled(this.ViewMode == CalendarViewMode.Decade);
      this._decadeView.SetAlpha(this.ViewMode == CalendarViewMode.Decade ? 1 : 0);

      this._tapHelper = new C1TapHelper(this, false, false, true);
      this._tapHelper.Tapped += this.OnTapped;
      this._dragHelper = new C1DragHelper(this, C1DragHelperMode.TranslateXY, null, true, false, false, false);
      this._dragHelper.DragPreview += this.OnDragPreview;
      this._dragHelper.DragStarted += this.OnDragStarted;
      this._dragHelper.DragDelta += this.OnDragDelta;
      this._dragHelper.DragInertiaStarted += this.OnDragInertiaStarted;
      this._dragHelper.DragCompleted += this.OnDragCompleted;
      this._prevButton.Click += this.OnPrevClick;
      this._nextButton.Click += this.OnNextClick;

      // Applies the property-driven state once the parts exist, then builds every panel's slots.
      this.UpdateBackground();
      this.UpdateHeaderColors();
      this.UpdateHeaderVisibility();
      this.UpdateNavigationButtonsOrientation();
      this.UpdateNavigationButtonsVisibility();
      this.Refresh();
    }

    /// <summary>
    /// Detaches the tap and drag handlers attached in InitializeUI and drops both helpers.
    /// </summary>
    private void FinalizeUI()
    {
      this._tapHelper.Tapped -= this.OnTapped;
      this._tapHelper = null;
      this._dragHelper.DragPreview -= this.OnDragPreview;
      this._dragHelper.DragStarted -= this.OnDragStarted;
      this._dragHelper.DragDelta -= this.OnDragDelta;
      this._dragHelper.DragInertiaStarted -= this.OnDragInertiaStarted;
      this._dragHelper.DragCompleted -= this.OnDragCompleted;
      this._dragHelper = null;
    }

    /// <summary>
    /// Uses the presence of a resolved days view as the sign that the template has been applied;
    /// OnRendering does nothing before that.
    /// </summary>
    private bool IsLoaded
    {
      get { return this._daysView != null; }
    }
    #endregion

    #region ** fonts

    [C1Font(Default = true, TextForComment = "default calendar")]
    internal C1Font _defaultFont { get; set; }

    /// <summary>
    /// Prefix matches the leading part of the dependency property names (HeaderFontSize and so on)
    /// that feed this font.
    /// </summary>
    [C1Font(Prefix = "Header", TextForComment = "header")]
    internal C1Font _headerFont { get; set; }

    [C1Font(Prefix = "DayOfWeek", TextForComment = "day of week")]
    internal C1Font _dayOfWeekFont { get; set; }

    [C1Font(Prefix = "Today", TextForComment = "today", IsBold= true)]
    internal C1Font _todayFont { get; set; }
    #endregion

    #region ** Refresh

    /// <summary>
    /// Regenerates the calendar slots.
    /// </summary>
    public void Refresh()
    {
      this.Refresh(false);
    }

    internal void Refresh(bool keepSlotContent)
    {
      // Resets the swipe offset first so the rebuilt pages start centred; after a page change this
      // is what replaces the slid-in neighbour with the new current page.
      this.TranslateTo(0);
      // Each panel is refreshed only if the template supplied it, so calling this before
      // OnApplyTemplate only resets the offset; keepSlotContent is passed on unchanged.
      if (this._headersPanel != null)
      {
        this._headersPanel.Refresh(keepSlotContent);
      }
      if (this._daysOfWeekPanel != null)
      {
        this._daysOfWeekPanel.Refresh(keepSlotContent);
      }
      if (this._daysPanel != null)
      {
        this._daysPanel.Refresh(keepSlotContent);
      }
      if (this._monthsPanel != null)
      {
        this._monthsPanel.Refresh(keepSlotContent);
      }
      if (this._yearsPanel != null)
      {
        this._yearsPanel.Refresh(keepSlotContent);
      }
    }
    #endregion

    #region ** DependencyProperties

    #region ** Template

    public DataTemplate AdjacentDaySlotTemplate
    {
      get { return (DataTemplate)this.GetValue(AdjacentDaySlotTemplateProperty); }
      set { this.SetValue(AdjacentDaySlotTemplateProperty, value); }
    }

    public DataTemplate DayOfWeekSlotTemplate
    {
      get { return (DataTemplate)this.GetValue(DayOfWeekSlotTemplateProperty); }
      set { this.SetValue(DayOfWeekSlotTemplateProperty, value); }
    }

    public DataTemplate DaySlotTemplate
    {
      get { return (DataTemplate)this.GetValue(DaySlotTemplateProperty); }
      set { this.SetValue(DaySlotTemplateProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="AdjacentDaySlotTemplate"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty AdjacentDaySlotTemplateProperty =
        DependencyPropertyEx.Register<C1Calendar, DataTemplate>(e => e.AdjacentDaySlotTemplate, null);

    /// <summary>
    /// Identifies the <see cref="DayOfWeekSlotTemplate"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty DayOfWeekSlotTemplateProperty =
        DependencyPropertyEx.Register<C1Calendar, DataTemplate>(e => e.DayOfWeekSlotTemplate, null);

    /// <summary>
    /// Identifies the <see cref="DaySlotTemplate"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty DaySlotTemplateProperty =
        DependencyPropertyEx.Register<C1Calendar, DataTemplate>(e => e.DaySlotTemplate, null);


    #endregion

    #region ** Colors

    #region ** DayColors

    public Brush AdjacentDayForeground
    {
      get { return (Brush)this.GetValue(AdjacentDayForegroundProperty); }
      set { this.SetValue(AdjacentDayForegroundProperty, value); }
    }

    public Brush DayBorderBrush
    {
      get { return (Brush)this.GetValue(DayBorderBrushProperty); }
      set { this.SetValue(DayBorderBrushProperty, value); }
    }

    public double DayBorderWidth
    {
      get { return (double)this.GetValue(DayBorderWidthProperty); }
      set { this.SetValue(DayBorderWidthProperty, value); }
    }

    public Thickness DayPadding
    {
      get { return (Thickness)this.GetValue(DayPaddingProperty); }
      set { this.SetValue(DayPaddingProperty, value); }
    }
    
    /// <summary>
    /// Identifies the <see cref="AdjacentDayForeground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty AdjacentDayForegroundProperty =
        DependencyPropertyEx.Register<C1Calendar, Brush>(e => e.AdjacentDayForeground, null);

    /// <summary>
    /// Identifies the <see cref="DayBorderBrush"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty DayBorderBrushProperty =
        DependencyPropertyEx.Register<C1Calendar, Brush>(e => e.DayBorderBrush, null);

    /// <summary>
    /// Identifies the <see cref="DayBorderWidth"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty DayBorderWidthProperty =
        DependencyPropertyEx.Register<C1Calendar, double>(e => e.DayBorderWidth, 0, null, (c, o, n) => c.Refresh());

    /// <summary>
    /// Identifies the <see cref="DayPadding"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty DayPaddingProperty =
        DependencyPropertyEx.Register<C1Calendar, Thickness>(e => e.DayPadding, ThicknessEx.Create(0));
    #endregion

    #region ** DayOfWeekColors

    public Brush DayOfWeekBackground
    {
      get { return (Brush)this.GetValue(DayOfWeekBackgroundProperty); }
      set { this.SetValue(DayOfWeekBackgroundProperty, value); }
    }

    public Brush DayOfWeekForeground
    {
      get { return (Brush)this.GetValue(DayOfWeekForegroundProperty); }
      set { this.SetValue(DayOfWeekForegroundProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="DayOfWeekBackground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty DayOfWeekBackgroundProperty =
        DependencyPropertyEx.Register<C1Calendar, Brush>(e => e.DayOfWeekBackground, null);

    /// <summary>
    /// Identifies the <see cref="DayOfWeekForeground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty DayOfWeekForegroundProperty =
        DependencyPropertyEx.Register<C1Calendar, Brush>(e => e.DayOfWeekForeground, null);
    #endregion

    #endregion

    #region ** CalendarType

    /// <summary>
    /// Gets or sets the calendar type used to display culture specific date and time data.
    /// </summary>
    public CalendarType CalendarType
    {
      get { return (CalendarType)this.GetValue(CalendarTypeProperty); }
      set { this.SetValue(CalendarTypeProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="CalendarType"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CalendarTypeProperty =
        DependencyPropertyEx.Register<C1Calendar, CalendarType>(e => e.CalendarType, CalendarType.Default, null, (calendar, oldValue, newValue) => calendar.Refresh());
    #endregion

    #region ** DayOfWeekFormat

    /// <summary>
    /// Gets or sets the day of week format string used to display day headers.
    /// </summary>
    public string DayOfWeekFormat
    {
      get { return (string)this.GetValue(DayOfWeekFormatProperty); }
      set { this.SetValue(DayOfWeekFormatProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="DayOfWeekFormat"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty DayOfWeekFormatProperty =
        DependencyPropertyEx.Register<C1Calendar, string>(e => e.DayOfWeekFormat, "ddd", null, null);
    #endregion

    #region ** Header

    #region ** Background
    /// <summary>
    /// Gets or sets the header background.
    /// </summary>
    public Brush HeaderBackground
    {
      get { return (Brush)this.GetValue(HeaderBackgroundProperty); }
      set { this.SetValue(HeaderBackgroundProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="HeaderBackground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty HeaderBackgroundProperty =
        DependencyPropertyEx.Register<C1Calendar, Brush>(e => e.HeaderBackground, null, null, (c, o, n) => c.OnHeaderBackgroundColorPropertyChanged(o, n));
    #endregion

    #region ** Foreground
    /// <summary>
    /// Gets or sets the header foreground.
    /// </summary>
    public Brush HeaderForeground
    {
      get { return (Brush)this.GetValue(HeaderForegroundProperty); }
      set { this.SetValue(HeaderForegroundProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="HeaderForeground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty HeaderForegroundProperty =
        DependencyPropertyEx.Register<C1Calendar, Brush>(e => e.HeaderForeground, null, null, (c, o, n) => c.OnHeaderTextColorChanged(o, n));
    #endregion

    #region ** Format
    /// <summary>
    /// Gets or sets a string that represents a custom month and year format string.
    /// </summary>
    public string HeaderMonthFormat
    {
      get { return (string)this.GetValue(HeaderMonthFormatProperty); }
      set { this.SetValue(HeaderMonthFormatProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="HeaderMonthFormat"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty HeaderMonthFormatProperty =
        DependencyPropertyEx.Register<C1Calendar, string>(e => e.HeaderMonthFormat, null);
    #endregion
    #endregion

    #region ** IsAnimated

    /// <summary>
    /// Gets or sets a value indicating whether the calendar is animated when pivoting from day mode to year mode and back.
    /// </summary>
    public bool IsAnimated
    {
      get { return (bool)this.GetValue(IsAnimatedProperty); }
      set { this.SetValue(IsAnimatedProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="IsAnimated"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty IsAnimatedProperty =
        DependencyPropertyEx.Register<C1Calendar, bool>(e => e.IsAnimated, true, null, null);
    #endregion

    #region ** MinDate / MaxDate / MaxSelectionCount

    /// <summary>
    /// Gets or sets the earliest date for the calendar.
    /// </summary>
    public DateTime? MinDate
    {
      get { return (DateTime?)this.GetValue(MinDateProperty); }
      set { this.SetValue(MinDateProperty, value); }
    }

    /// <summary>
    /// Gets or sets the latest date for the calendar.
    /// </summary>
    public DateTime? MaxDate
    {
      get { return (DateTime?)this.GetValue(MaxDateProperty); }
      set { this.SetValue(MaxDateProperty, value); }
    }

    /// <summary>
    /// Gets or sets the maximum number of dates that can be selected in the calendar.
    /// </summary>
    public int MaxSelectionCount
    {
      get { return (int)this.GetValue(MaxSelectionCountProperty); }
      set { this.SetValue(MaxSelectionCountProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="MinDate"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty MinDateProperty =
        DependencyPropertyEx.Register<C1Calendar, DateTime?>(e => e.MinDate, null);

    /// <summary>
    /// Identifies the <see cref="MaxDate"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty MaxDateProperty =
        DependencyPropertyEx.Register<C1Calendar, DateTime?>(e => e.MaxDate, null);

    /// <summary>
    /// Identifies the <see cref="MaxSelectionCount"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty MaxSelectionCountProperty =
        DependencyPropertyEx.Register<C1Calendar, int>(e => e.MaxSelectionCount, 1, null, null);
    #endregion

    #region ** Orientation

    /// <summary>
    /// Gets or sets the orientation of the Calendar.
    /// </summary>
    public CalendarOrientation Orientation
    {
      get { return (CalendarOrientation)this.GetValue(OrientationProperty); }
      set { this.SetValue(OrientationProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="Orientation"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty OrientationProperty =
        DependencyPropertyEx.Register<C1Calendar, CalendarOrientation>(e => e.Orientation, CalendarOrientation.Horizontal, null, (calendar, oldValue, newValue) => calendar.OnOrientationChanged(oldValue, newValue));
    #endregion

    #region ** SelectedDate/ SelectedDates

    /// <summary>
    /// Gets or sets the currently selected date.
    /// </summary>
    public DateTime? SelectedDate
    {
      get { return (DateTime?)this.GetValue(SelectedDateProperty); }
      set { this.SetValue(SelectedDateProperty, value); }
    }

    /// <summary>
    /// Gets the currently selected dates.
    /// </summary>
    public IReadOnlyList<DateTime> SelectedDates
    {
      get { return (IReadOnlyList<DateTime>)this.GetValue(SelectedDatesProperty); }
      set { this.SetValue(SelectedDatesProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="SelectedDate"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SelectedDateProperty =
        DependencyPropertyEx.Register<C1Calendar, DateTime?>(e => e.SelectedDate, null, null, (calendar, oldValue, newValue) => calendar.OnSelectedDateChanged(oldValue, newValue));

    /// <summary>
    /// Identifies the <see cref="SelectedDates"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SelectedDatesProperty =
        DependencyPropertyEx.Register<C1Calendar, IReadOnlyList<DateTime>>(e => e.SelectedDates, null, null, (calendar, oldValue, newValue) => calendar.OnSelectedDatesChanged(oldValue, newValue));
    #endregion

    #region ** Selection
    public Brush SelectionBackground
    {
      get { return (Brush)this.GetValue(SelectionBackgroundProperty); }
      set { this.SetValue(SelectionBackgroundProperty, value); }
    }

    public Brush SelectionForeground
    {
      get { return (Brush)this.GetValue(SelectionForegroundProperty); }
      set { this.SetValue(SelectionForegroundProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="SelectionBackground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SelectionBackgroundProperty =
        DependencyPropertyEx.Register<C1Calendar, Brush>(e => e.SelectionBackground, ColorEx.AccentBackground, null, null);

    /// <summary>
    /// Identifies the <see cref="SelectionForeground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SelectionForegroundProperty =
        DependencyPropertyEx.Register<C1Calendar, Brush>(e => e.SelectionForeground, ColorEx.AccentForeground, null, null);
    #endregion

    #region ** ShowNavigationButtons

    /// <summary>
    /// Gets or sets a value indicating whether the header navigation buttons are visible. 
    /// </summary>
    public bool ShowNavigationButtons
    {
      get { return (bool)this.GetValue(ShowNavigationButtonsProperty); }
      set { this.SetValue(ShowNavigationButtonsProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="ShowNavigationButtons"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ShowNavigationButtonsProperty =
        DependencyPropertyEx.Register<C1Calendar, bool>(e => e.ShowNavigationButtons, true, null, (c, o, n) => c.UpdateNavigationButtonsVisibility());
    #endregion

    #region ** ShowHeaders

    /// <summary>
    /// Gets or sets a value indicating whether the calendar headers are visible. 
    /// </summary>
    public bool ShowHeader
    {
      get { return (bool)this.GetValue(ShowHeaderProperty); }
      set { this.SetValue(ShowHeaderProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="ShowHeader"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ShowHeaderProperty =
        DependencyPropertyEx.Register<C1Calendar, bool>(e => e.ShowHeader, true, null, (c, o, n) => c.UpdateHeaderVisibility());
    #endregion

    #region ** Today

    /// <summary>
    /// Gets or sets the background Brush used to fill in today's date.
    /// </summary>
    public Brush TodayBackground
    {
      get { return (Brush)this.GetValue(TodayBackgroundProperty); }
      set { this.SetValue(TodayBackgroundProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="TodayBackground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty TodayBackgroundProperty =
        DependencyPropertyEx.Register<C1Calendar, Brush>(e => e.TodayBackground, null, null, null);

    /// <summary>
    /// Gets or sets the foreground Brush used for today's date.
    /// </summary>
    public Brush TodayForeground
    {
      get { return (Brush)this.GetValue(TodayForegroundProperty); }
      set { this.SetValue(TodayForegroundProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="TodayForeground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty TodayForegroundProperty =
        DependencyPropertyEx.Register<C1Calendar, Brush>(e => e.TodayForeground, null, null, null);
    #endregion

    #region ** DisabledForeground

    /// <summary>
    /// Gets or sets the foreground Brush used for disabled dates.
    /// </summary>
    public Brush DisabledBrush
    {
      get { return (Brush)this.GetValue(DisabledBrushProperty); }
      set { this.SetValue(DisabledBrushProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="DisabledBrush"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty DisabledBrushProperty =
        DependencyPropertyEx.Register<C1Calendar, Brush>(e => e.DisabledBrush, null, null, null); 
    #endregion 

    #region ** HeaderFonts

    public double HeaderFontSize
    {
      get { return (double)this.GetValue(HeaderFontSizeProperty); }
      set { this.SetValue(HeaderFontSizeProperty, value); }
    }

    public FontFamily HeaderFontFamily
    {
      get { return (FontFamily)this.GetValue(HeaderFontFamilyProperty); }
      set { this.SetValue(HeaderFontFamilyProperty, value); }
    }

    public Windows.UI.Text.FontWeight HeaderFontWeight
    {
      get { return (Windows.UI.Text.FontWeight)this.GetValue(HeaderFontWeightProperty); }
      set { this.SetValue(HeaderFontWeightProperty, value); }
    }

    public Windows.UI.Text.FontStyle HeaderFontStyle
    {
      get { return (Windows.UI.Text.FontStyle)this.GetValue(HeaderFontStyleProperty); }
      set { this.SetValue(HeaderFontStyleProperty, value); }
    }

    public static readonly DependencyProperty HeaderFontSizeProperty =
        DependencyPropertyEx.Register<C1Calendar, double>(e => e.HeaderFontSize, Double.NaN, null, (c, o, n) => c._headerFont?.OnChanged());

    public static readonly DependencyProperty HeaderFontFamilyProperty =
        DependencyPropertyEx.Register<C1Calendar, FontFamily>(e => e.HeaderFontFamily, null, null, (c, o, n) => c._headerFont?.OnChanged());

    public static readonly DependencyProperty HeaderFontWeightProperty =
        DependencyPropertyEx.Register<C1Calendar, Windows.UI.Text.FontWeight>(e => e.HeaderFontWeight, Windows.UI.Text.FontWeights.Normal, null, (c, o, n) => c._headerFont?.OnChanged());

    public static readonly DependencyProperty HeaderFontStyleProperty =
        DependencyPropertyEx.Register<C1Calendar, Windows.UI.Text.FontStyle>(e => e.HeaderFontStyle, Windows.UI.Text.FontStyle.Normal, null, (c, o, n) => c._headerFont?.OnChanged());
    #endregion
       
    #region ** DayOfWeekFonts

    public double DayOfWeekFontSize
    {
      get { return (double)this.GetValue(DayOfWeekFontSizeProperty); }
      set { this.SetValue(DayOfWeekFontSizeProperty, value); }
    }

    public FontFamily DayOfWeekFontFamily
    {
      get { return (FontFamily)this.GetValue(DayOfWeekFontFamilyProperty); }
      set { this.SetValue(DayOfWeekFontFamilyProperty, value); }
    }

    public Windows.UI.Text.FontWeight DayOfWeekFontWeight
    {
      get { return (Windows.UI.Text.FontWeight)this.GetValue(DayOfWeekFontWeightProperty); }
      set { this.SetValue(DayOfWeekFontWeightProperty, value); }
    }

    public Windows.UI.Text.FontStyle DayOfWeekFontStyle
    {
      get { return (Windows.UI.Text.FontStyle)this.GetValue(DayOfWeekFontStyleProperty); }
      set { this.SetValue(DayOfWeekFontStyleProperty, value); }
    }

    public static readonly DependencyProperty DayOfWeekFontSizeProperty =
        DependencyPropertyEx.Register<C1Calendar, double>(e => e.DayOfWeekFontSize, Double.NaN, null, (c, o, n) => c._dayOfWeekFont?.OnChanged());

    public static readonly DependencyProperty DayOfWeekFontFamilyProperty =
        DependencyPropertyEx.Register<C1Calendar, FontFamily>(e => e.DayOfWeekFontFamily, null, null, (c, o, n) => c._dayOfWeekFont?.OnChanged());

    public static readonly DependencyProperty DayOfWeekFontWeightProperty =
        DependencyPropertyEx.Register<C1Calendar, Windows.UI.Text.FontWeight>(e => e.DayOfWeekFontWeight, Windows.UI.Text.FontWeights.Normal, null, (c, o, n) => c._dayOfWeekFont?.OnChanged());

    public static readonly DependencyProperty DayOfWeekFontStyleProperty =
        DependencyPropertyEx.Register<C1Calendar, Windows.UI.Text.FontStyle>(e => e.DayOfWeekFontStyle, Windows.UI.Text.FontStyle.Normal, null, (c, o, n) => c._dayOfWeekFont?.OnChanged());
    #endregion

    #region ** TodayFonts

    public double TodayFontSize
    {
      get { return (double)this.GetValue(TodayFontSizeProperty); }
      set { this.SetValue(TodayFontSizeProperty, value); }
    }

    public FontFamily TodayFontFamily
    {
      get { return (FontFamily)this.GetValue(TodayFontFamilyProperty); }
      set { this.SetValue(TodayFontFamilyProperty, value); }
    }

    public Windows.UI.Text.FontWeight TodayFontWeight
    {
      get { return (Windows.UI.Text.FontWeight)this.GetValue(TodayFontWeightProperty); }
      set { this.SetValue(TodayFontWeightProperty, value); }
    }

    public Windows.UI.Text.FontStyle TodayFontStyle
    {
      get { return (Windows.UI.Text.FontStyle)this.GetValue(TodayFontStyleProperty); }
      set { this.SetValue(TodayFontStyleProperty, value); }
    }

    public static readonly DependencyProperty TodayFontSizeProperty =
        DependencyPropertyEx.Register<C1Calendar, double>(e => e.TodayFontSize, Double.NaN, null, (c, o, n) => c._todayFont?.OnChanged());

    public static readonly DependencyProperty TodayFontFamilyProperty =
        DependencyPropertyEx.Register<C1Calendar, FontFamily>(e => e.TodayFontFamily, null, null, (c, o, n) => c._todayFont?.OnChanged());

    public static readonly DependencyProperty TodayFontWeightProperty =
        DependencyPropertyEx.Register<C1Calendar, Windows.UI.Text.FontWeight>(e => e.TodayFontWeight, Windows.UI.Text.FontWeights.Bold, null, (c, o, n) => c._todayFont?.OnChanged());

    public static readonly DependencyProperty TodayFontStyleProperty =
        DependencyPropertyEx.Register<C1Calendar, Windows.UI.Text.FontStyle>(e => e.TodayFontStyle, Windows.UI.Text.FontStyle.Normal, null, (c, o, n) => c._todayFont?.OnChanged());
    #endregion 
    #endregion

    #region ** public properties

    /// <summary>
    /// Gets the <see cref="CalendarViewModeAnimation"/> used when changing between calendar modes.
    /// </summary>
    public CalendarViewModeAnimation ViewModeAnimation { get; private set; }

    /// <summary>
    /// Gets the <see cref="CalendarViewMode"/> which specifies how dates are displayed in the calendar.
    /// </summary>
    public CalendarViewMode ViewMode
    {
      get { return (CalendarViewMode)this.GetValue(ViewModeProperty); }
      set { this.SetValue(ViewModeProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="ViewMode"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ViewModeProperty =
        DependencyPropertyEx.Register<C1Calendar, CalendarViewMode>(e => e.ViewMode, CalendarViewMode.Month, 
                                                                    null, (calendar, oldValue, newValue) => calendar.OnViewModeChanged(oldValue, newValue));

    /// <summary>
    /// Occurs when the <see cref="ViewMode"/> changed.
    /// </summary>
    public event EventHandler ViewModeChanged;

    /// <summary>
    /// Gets or sets the starting date used to display the current month or year.
    /// </summary>
    public DateTime DisplayDate
    {
      get { return (DateTime)this.GetValue(DisplayDateProperty); }
      set { this.SetValue(DisplayDateProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="DisplayDate"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty DisplayDateProperty =
        DependencyPropertyEx.Register<C1Calendar, DateTime>(e => e.DisplayDate, DateTime.Today,
                                                            (calendar, oldValue, newValue) => calendar.OnDisplayDateChanging(oldValue, newValue), 
                                                            (calendar, oldValue, newValue) => calendar.OnDisplayDateChanged(oldValue, newValue));

    /// <summary>
    /// Occurs when the <see cref="DisplayDate"/> changes.
    /// </summary>
    public event EventHandler DisplayDateChanged;

    /// <summary>
    /// Occurs when the <see cref="DisplayDate"/> is changing.
    /// </summary>
    public event EventHandler DisplayDateChanging;

    public event EventHandler<CalendarDayOfWeekSlotLoadingEventArgs> DayOfWeekSlotLoading;

    public event EventHandler<CalendarDaySlotLoadingEventArgs> DaySlotLoading;

    public event EventHandler<CalendarMonthSlotLoadingEventArgs> MonthSlotLoading;

    public event EventHandler<CalendarYearSlotLoadingEventArgs> YearSlotLoading;

    /// <summary>
    /// Occurs when the <see cref="SelectedDate"/> or <see cref="SelectedDates"/> are changing.
    /// </summary>
    public event EventHandler<CalendarSelectionChangingEventArgs> SelectionChanging;

    /// <summary>
    /// Occurs when the <see cref="SelectedDate"/> or <see cref="SelectedDates"/> collection has changed.
    /// </summary>
    public event EventHandler<CalendarSelectionChangedEventArgs> SelectionChanged;

    /// <summary>
    /// Gets or sets the first day of each week in the Calendar.
    /// </summary>
    public DayOfWeek? FirstDayOfWeek
    {
      get { return (DayOfWeek?)this.GetValue(FirstDayOfWeekProperty); }
      set { this.SetValue(FirstDayOfWeekProperty, value); }
    }

    /// <summary>
    /// Occurs when the header is being generated for display.
    /// </summary>
    public event EventHandler<CalendarHeaderLoadingEventArgs> HeaderLoading;

    /// <summary>
    /// Identifies the <see cref="FirstDayOfWeek"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty FirstDayOfWeekProperty =
        DependencyPropertyEx.Register<C1Calendar, DayOfWeek?>(e => e.FirstDayOfWeek, null, null, null);
    #endregion

    #region ** private calculated properties

    internal IReadOnlyList<DateTime> ActualSelectedDates
    {
      get
      {
        // Strips the time part from each date so selections match the midnight dates of day slots;
        // each read allocates a new array.
        return this.SelectedDates == null ? NoSelectedDates : this.SelectedDates.Select(d => d.Date).ToArray();
      }
    }

    /// <summary>
    /// Gets the first day of week obtained from the <see cref="FirstDayOfWeek"/> property or, if that is not set,
    /// the <see cref="CultureInfo.CurrentUICulture"/>.
    /// </summary>
    public DayOfWeek ActualFirstDayOfWeek
    {
      // Uses CurrentUICulture, while DateTimeFormat uses CurrentCulture.
      get { return this.FirstDayOfWeek ?? CultureInfo.CurrentUICulture.DateTimeFormat.FirstDayOfWeek; }
    }

    /// <summary>
    /// Gets the minimum available date for navigation.
    /// </summary>
    public DateTime ActualMinDate
    {
      // No MinDate means DateTime.MinValue; otherwise the time part is dropped.
      get { return this.MinDate == null ? DateTime.MinValue : this.MinDate.Value.Date; }
    }

    /// <summary>
    /// Gets the maximum available date for navigation.
    /// </summary>
    public DateTime ActualMaxDate
    {
      // Never earlier than ActualMinDate: a MaxDate before MinDate collapses the range to the
      // single day of MinDate.
      get { return MathEx.Max(this.ActualMinDate, this.MaxDate == null ? DateTime.MaxValue : this.MaxDate.Value.Date); }
    }

    public DateTime ActualDisplayDate
    {
      // DisplayDate clamped into the allowed range, with its time part kept; if MaxDate falls on
      // the same day as DisplayDate but DisplayDate carries a later time, the result is MaxDate at
      // midnight.
      get { return MathEx.Max(this.ActualMinDate, MathEx.Min(this.ActualMaxDate, this.DisplayDate)); }
    }

    /// <summary>
    /// Date last recorded while in Month mode; month and year slots highlight the month or year
    /// that matches it.
    /// </summary>
    internal DateTime PreviousDisplayDate { get; set; }
    #endregion

    #region ** property changed

    private void OnOrientationChanged(CalendarOrientation oldValue, CalendarOrientation newValue)
    {
      // Button glyphs depend on the orientation, and every slot's row and column is regenerated
      // for the new layout.
      this.UpdateNavigationButtonsOrientation();
      this.Refresh(true);
    }

    private void OnViewModeChanged(CalendarViewMode oldViewMode, CalendarViewMode newViewMode)
    {
      // Guards against a set that does not actually change the mode.
      if (oldViewMode == newViewMode)
      {
        return;
      }

      if (this._headersPanel != null)
      {
        // Swaps visibility instantly; ChangeViewModeAsync has already animated its own swap before
        // it sets ViewMode, so this repeats the final state harmlessly.
        FrameworkElement exitElem = GetViewFromMode(oldViewMode);
        FrameworkElement enterElem = this.GetViewFromMode(newViewMode);

        this.UpdateViewsVisibility(exitElem, enterElem);
        // Header dates depend on the mode (month, year or decade), so the headers are rebuilt; the
        // other panels are not refreshed here.
        this._headersPanel.Refresh(false);
      }

      if (newViewMode == CalendarViewMode.Month)
      {
        // Entering Month mode records the current date so that later year and decade views
        // highlight it.
        this.PreviousDisplayDate = this.DisplayDate;
      }

      this.OnViewModeChanged(new EventArgs());
    }

    private void OnDisplayDateChanging(DateTime oldValue, DateTime newValue)
    {
      this.OnDisplayDateChanging(new EventArgs());
    }

    private void OnDisplayDateChanged(DateTime oldValue, DateTime newValue)
    {
      // Keeps PreviousDisplayDate in step while browsing months; in Year or Decade mode it stays
      // on the last month that was shown.
      if (this.ViewMode == CalendarViewMode.Month)
      {
        this.PreviousDisplayDate = this.DisplayDate;
      }

      // Rebuilds every panel for the new date and resets the swipe offset to zero.
      this.Refresh(true);

      this.OnDisplayDateChanged(new EventArgs());
    }

    private void OnTextColorChanged(Brush oldValue, Brush newValue)
    {
      this.Refresh(false);
      this.UpdateHeaderColors();
    }

    private void OnHeaderBackgroundColorPropertyChanged(Brush o, Brush n)
    {
      this.UpdateHeaderColors();
    }

    private void OnHeaderTextColorChanged(Brush o, Brush n)
    {
      this.UpdateHeaderColors();
    }

    private void UpdateHeaderVisibility()
    {
      if (this._headerView != null)
      {
        this._headerView.SetVisible(this.ShowHeader);
      }
    }

    private void UpdateBackground()
    {
    }

    private void OnBorderChanged()
    {
    }

    private void UpdateNavigationButtonsVisibility()
    {
      if (this._prevButton != null)
      {
        this._prevButton.SetVisible(this.ShowNavigationButtons);
      }
      if (this._nextButton != null)
      {
        this._nextButton.SetVisible(this.ShowNavigationButtons);
      }
    }

    private void UpdateNavigationButtonsColors()
    {
      // Prefers HeaderForeground, then Foreground, then the theme foreground.
      Brush foreground = this.HeaderForeground ?? this.Foreground ?? ColorEx.ThemeForegroundColor;

      if (this._prevButton != null)
      {
        // Each button shows DisabledBrush when there is no earlier or later page in the current
        // mode.
        this._prevButton.SetForegroundColor(this.CanGoBack ? foreground : this.DisabledBrush);
      }
      if (this._nextButton != null)
      {
        this._nextButton.SetForegroundColor(this.CanGoForward ? foreground : this.DisabledBrush);
      }
    }

    private void UpdateNavigationButtonsOrientation()
    {
      if (this._prevButton != null)
      {
        // Horizontal and vertical layouts use different glyph characters for the arrows.
        this._prevButton.Content = this.Orientation == CalendarOrientation.Horizontal ? '\xE012' : '\xE014';
      }
      if (this._nextButton != null)
      {
        this._nextButton.Content = this.Orientation == CalendarOrientation.Horizontal ? '\xE013' : '\xE015';
      }
    }

    private void UpdateHeaderColors()
    {
      // Header text takes its foreground when it is built, so the headers are rebuilt without
      // keeping content.
      this._headersPanel?.Refresh(false);

      this.UpdateNavigationButtonsColors();
    }

    private void OnSelectedDateChanged(DateTime? oldValue, DateTime? newValue)
    {
      // Set during Select and the mirrored selection callbacks, so the mirrored assignment below
      // does not recurse.
      if (this._changingSelection) return;

      try
      {
        this._changingSelection = true;

        // A single date becomes a one-element list, and null clears the list.
        this.SelectedDates = this.SelectedDate == null ? null : new DateTime[] { this.SelectedDate.Value };

        this.Refresh(true);

        // A programmatic SelectedDate raises SelectionChanged only; SelectionChanging is raised
        // only by Select.
        this.OnSelectionChanged(new CalendarSelectionChangedEventArgs(this.SelectedDates));
      }
      finally
      {
        this._changingSelection = false;
      }
    }

    private void OnSelectedDatesChanged(IReadOnlyList<DateTime> oldValue, IReadOnlyList<DateTime> newValue)
    {
      if (this._changingSelection) return;

      try
      {
        this._changingSelection = true;

        var actualSelectedDates = this.ActualSelectedDates;
        // SelectedDate becomes the first entry with its time stripped, or null for a null or empty
        // list.
        this.SelectedDate = actualSelectedDates.Count > 0 ? (DateTime?)actualSelectedDates[0] : null;

        this.Refresh(true);

        this.OnSelectionChanged(new CalendarSelectionChangedEventArgs(this.SelectedDates));
      }
      finally
      {
        this._changingSelection = false;
      }
    }

    private void Select(DateTime date)
    {
      // A maximum of zero disables selection by tap.
      if (this.MaxSelectionCount == 0) return;
      if (this._changingSelection) return;

      try
      {
        this._changingSelection = true;

        var selectedDates = new List<DateTime>();

        // Builds a range only on the second tap of a pair, when more than one date may be selected
        // and an anchor date exists.
        if (this._extendSelection && this.MaxSelectionCount != 1 && this.SelectedDate != null)
        {
          var firstDay = this.SelectedDate.Value.Date;

          DateTime minDate, maxDate;
          // Bounded case: the range reaches at most MaxSelectionCount - 1 days from the anchor.
          // With a maximum of 5, an anchor day D and a tap on D+10 select D through D+4; a tap on
          // D-2 selects D-2 through D.
          if (MaxSelectionCount > 1)
          {
            minDate = MathEx.Min(firstDay, MathEx.Max(firstDay.AddDays(-(this.MaxSelectionCount - 1)), date.Date));
            maxDate = MathEx.Max(firstDay, MathEx.Min(firstDay.AddDays((this.MaxSelectionCount - 1)), date.Date));
          }
          else
          {
            // Only a negative maximum reaches here, and the range spans every day between the
            // anchor and the tapped date.
            minDate = MathEx.Min(date.Date, firstDay);
            maxDate = MathEx.Max(date.Date, firstDay);
          }

          // Enumerates every day from minDate to maxDate inclusive: (maxDate - minDate).Days + 1
          // dates.
          selectedDates.AddRange(Enumerable.Range(0, (maxDate - minDate).Days + 1).Select(i => minDate.AddDays(i)));
        }
        else
        {
          selectedDates.Add(date);
        }

        var args = new CalendarSelectionChangingEventArgs(selectedDates);

        // Handlers may replace the proposed dates on the args; their result is what gets applied.
        this.OnSelectionChanging(args);

        // Times are stripped again, since handlers may supply dates with times.
        this.SelectedDates = args.SelectedDates.Select(s => s.Date).ToArray();

        // Both properties are set while the reentrancy flag is up, so their callbacks return early
        // and this method refreshes and raises SelectionChanged itself, once.
        this.SelectedDate = this.SelectedDates.Count() > 0 ? (DateTime?)this.SelectedDates.First() : null;

        this.Refresh(true);

        this.OnSelectionChanged(new CalendarSelectionChangedEventArgs(this.SelectedDates));

        // Reached only after a successful change, so a tap that throws does not advance the anchor
        // and extend cycle.
        this._extendSelection = !this._extendSelection;
      }
      finally
      {
        this._changingSelection = false;
      }
    }
    #endregion

    #region ** timers
    /// <summary>
    /// How far the active panel may move toward the previous page; zero when CanGoBack is false,
    /// which makes OnDragDelta clamp at zero and stops a swipe past the first page.
    /// </summary>
    private double StartOverflow
    {
      get
      {
        if (!this.CanGoBack) return 0;

        switch (this.ViewMode)
        {
          case CalendarViewMode.Month:
            return this._daysPanel == null ? 0 : this._daysPanel.StartOverflow;
          case CalendarViewMode.Year:
            return this._monthsPanel == null ? 0 : this._monthsPanel.StartOverflow;
          default:
            return this._yearsPanel == null ? 0 : this._yearsPanel.StartOverflow;
        }
      }
    }

    /// <summary>
    /// Mirror of StartOverflow for the next page; zero when CanGoForward is false.
    /// </summary>
    private double EndOverflow
    {
      get
      {
        if (!this.CanGoForward) return 0;

        switch (this.ViewMode)
        {
          case CalendarViewMode.Month:
            return this._daysPanel == null ? 0 : this._daysPanel.EndOverflow;
          case CalendarViewMode.Year:
            return this._monthsPanel == null ? 0 : this._monthsPanel.EndOverflow;
          default:
            return this._yearsPanel == null ? 0 : this._yearsPanel.EndOverflow;
        }
      }
    }

    /// <summary>
    /// Current render offset of the active mode's panel along the paging axis: X for horizontal, Y
    /// for vertical.
    /// </summary>
    private double GetTranslate()
    {
      switch (this.ViewMode)
      {
        case CalendarViewMode.Month:
          return GetTranslate(this._daysPanel);
        case CalendarViewMode.Year:
          return GetTranslate(this._monthsPanel);
        default:
          return GetTranslate(this._yearsPanel);
      }
    }

    private void TranslateTo(double translate)
    {
      // A NaN offset is rejected before any transform is touched.
      if (double.IsNaN(translate))
      {
        throw new ArgumentException();
      }

      if (this._headersPanel != null)
      {
        // A positive offset means moving toward the previous page and is measured against
        // StartOverflow; a negative one uses EndOverflow, giving a negative ratio.
        double overflow = (translate > 0) ? this.StartOverflow : this.EndOverflow;
        double ratio = (overflow != 0) ? translate / overflow : 0;
        // The header slides one full header width for a full page slide: with StartOverflow 300,
        // offset 150 and a header 200 wide, the ratio is 0.5 and the header moves 100.
        this.TranslateTo(this._headersPanel,
                         (this.Orientation == CalendarOrientation.Horizontal) ? this._headersPanel.GetActualWidth() * ratio : this._headersPanel.GetActualHeight() * ratio);
      }

      switch (this.ViewMode)
      {
        case CalendarViewMode.Month:
          if (this._daysOfWeekPanel != null && this._daysPanel != null)
          {
            // Weekday labels page horizontally with the days, but in vertical layout they form one
            // fixed row while the weeks scroll.
            if (this.Orientation == CalendarOrientation.Horizontal)
            {
              this.TranslateTo(this._daysOfWeekPanel, translate);
            }
            this.TranslateTo(this._daysPanel, translate);
          }
          break;
        case CalendarViewMode.Year:
          if (this._monthsPanel != null)
          {
            this.TranslateTo(this._monthsPanel, translate);
          }
          break;
        case CalendarViewMode.Decade:
          if (this._yearsPanel != null)
          {
            this.TranslateTo(this._yearsPanel, translate);
          }
          break;
      }
    }

    private double GetTranslate(FrameworkElement view)
    {
      return (this.Orientation == CalendarOrientation.Vertical) ? view.GetRenderTranslateY() : view.GetRenderTranslateX();
    }

    private void TranslateTo(FrameworkElement view, double translate)
    {
      if (this.Orientation == CalendarOrientation.Vertical)
      {
        view.SetRenderTranslateY(translate);
      }
      else
      {
        view.SetRenderTranslateX(translate);
      }
    }

    /// <summary>
    /// Eases the panel offset each frame when nothing else drives it, either back to zero or onto
    /// the neighbouring page.
    /// </summary>
    private void OnRendering(object sender, EventArgs e)
    {
      if (this.IsLoaded)
      {
        if (!this._manipulating && !this._animating)
        {
          double translate = this.GetTranslate();
          if (translate != 0)
          {
            double velocity;
            // Past half of StartOverflow the offset heads to the previous page. With StartOverflow
            // 300 and a release at 200, the first step is (300 - 200) / 8 = 12.5, and it keeps
            // easing until a step drops below Epsilon.
            if (translate > this.StartOverflow / 2)
            {
              velocity = (this.StartOverflow - translate) / SnapAcceleration;
              if (Math.Abs(velocity) < Epsilon)
              {
                this.TranslateTo(this.StartOverflow);
                // The offset sits at a full page; GoBack changes DisplayDate, whose Refresh
                // rebuilds the content and resets the offset to zero with no visible jump.
                this.GoBack();
              }
              else
              {
                this.TranslateTo(translate + velocity);
              }
            }
            else if (-translate > this.EndOverflow / 2)
            {
              // Same as the backward case toward the next page, with the offset negative.
              velocity = (this.EndOverflow + translate) / SnapAcceleration;
              if (Math.Abs(velocity) < Epsilon)
              {
                this.TranslateTo(-this.EndOverflow);
                this.GoForward();
              }
              else
              {
                this.TranslateTo(translate - velocity);
              }
            }
            else
            {
              // Neither threshold was crossed, so the offset eases back to zero: a release at 100
              // moves 12.5 toward zero in the first frame.
              velocity = translate / SnapAcceleration;
              if (Math.Abs(velocity) < Epsilon)
              {
                this.TranslateTo(0);
              }
              else
              {
                this.TranslateTo(translate - velocity);
              }
            }
          }
        }
      }
    }
    #endregion

    #region ** Animate

    /// <summary>
    /// Supplies the duration, delay and easing of the button-driven page slide.
    /// </summary>
    public Core.C1Animation NavigateAnimation { get; private set; }

    private async Task AnimateBack()
    {
      // Scales the animation's progress by StartOverflow, sliding the panels a full page before
      // GoBackAsync calls GoBack.
      await C1Animation.AnimateAsync(this.NavigateAnimation.Duration, this.NavigateAnimation.StartDelay, this.NavigateAnimation.Easing,
                                         translation => this.TranslateTo(translation * this.StartOverflow));
    }

    private async Task AnimateForward()
    {
      // Same slide in the negative direction, scaled by EndOverflow.
      await C1Animation.AnimateAsync(this.NavigateAnimation.Duration, this.NavigateAnimation.StartDelay, this.NavigateAnimation.Easing,
                                                   translation => this.TranslateTo(translation * -this.EndOverflow));
    }


    /// <summary>
    /// Any mode other than Year or Month maps to the decade view.
    /// </summary>
    private FrameworkElement GetViewFromMode(CalendarViewMode mode)
    {
      switch (mode)
      {
        case CalendarViewMode.Year:
          return this._yearView;
        case CalendarViewMode.Month:
          return this._monthView;
        default:
          return this._decadeView;
      }
    }

    private async Task AnimateOut(FrameworkElement exitElem, bool forward)
    {
      double from, to;
      // The exiting view shrinks to 1 / ScaleFactor for ZoomOutIn or when moving toward a higher
      // mode value; otherwise it grows to ScaleFactor.
      if (this.ViewModeAnimation.AnimationMode == CalendarViewModeAnimationMode.ZoomOutIn || forward)
      {
        from = 1;
        to = 1 / this.ViewModeAnimation.ScaleFactor;
      }
      else
      {
        from = 1;
        to = this.ViewModeAnimation.ScaleFactor;
      }

      // Each half of a transition takes half of Duration, with EasingIn for the exit.
      await C1Animation.AnimateAsync(TimeSpan.FromTicks(this.ViewModeAnimation.Duration.Ticks / 2), this.ViewModeAnimation.StartDelay, this.ViewModeAnimation.EasingIn,
                                   unit =>
                                   {
                                     // Interpolates geometrically, from * (to / from)^unit, so
                                     // equal progress gives equal zoom ratios: from 1 to 0.5
                                     // passes about 0.707 halfway. ScaleFactor must be positive
                                     // for the logarithms.
                                     double ratio = Math.Exp(Math.Log(from) + ((Math.Log(to) - Math.Log(from)) * unit));

                                     ViewEx.SetRenderScale(exitElem, ratio, ratio);
                                     // Fades the exit view out as it scales.
                                     ViewEx.SetAlpha(exitElem, 1 - unit);
                                   });
    }

    private async Task AnimateIn(FrameworkElement enterElem, bool forward)
    {
      double from, to;
      // Only Zoom mode moving forward brings the new view in from ScaleFactor down to 1; every
      // other case grows it from 1 / ScaleFactor to 1.
      if (this.ViewModeAnimation.AnimationMode == CalendarViewModeAnimationMode.Zoom && forward)
      {
        from = this.ViewModeAnimation.ScaleFactor;
        to = 1;
      }
      else
      {
        from = 1 / this.ViewModeAnimation.ScaleFactor;
        to = 1;
      }

      await C1Animation.AnimateAsync(TimeSpan.FromTicks(this.ViewModeAnimation.Duration.Ticks / 2), this.ViewModeAnimation.StartDelay, this.ViewModeAnimation.EasingOut,
                                     unit =>
                                     {
                                       double ratio = Math.Exp(Math.Log(from) + ((Math.Log(to) - Math.Log(from)) * unit));

                                       ViewEx.SetRenderScale(enterElem, ratio, ratio);
                                       // Fades the entering view in as it scales, using EasingOut.
                                       ViewEx.SetAlpha(enterElem, unit);
                                     });
    }

    private void UpdateViewsVisibility(FrameworkElement exitElem, FrameworkElement enterElem)
    {
      // The entering view becomes visible, opaque and hit-testable.
      enterElem.SetVisible(true);
      enterElem.SetAlpha(1);
      enterElem.SetUserInteractionEnabled(true);

      // The exiting view is made transparent and inert, but its visibility is not changed.
      exitElem.SetAlpha(0);
      exitElem.SetUserInteractionEnabled(false);
    }
    #endregion

    #region ** click

    private CalendarSlotInfo GetSlotFromPoint(C1TappedEventArgs e)
    {
      // Hit-tests for the slot presenter under the tap; empty space yields null, which OnTapped
      // ignores.
      var presenter = e.HitTest<CalendarSlotPresenter>();
      return presenter == null ? null : presenter.Slot;
    }

    private async void OnTapped(object sender, C1TappedEventArgs e)
    {
      var item = this.GetSlotFromPoint(e);
      // Taps on empty space or on disabled slots are ignored.
      if (item == null || !item.IsEnabled) return;

      if (item is CalendarDaySlotInfo)
      {
        var slot = item as CalendarDaySlotInfo;

        this.PlayClickSound();

        // Selects before navigating, so tapping an adjacent day both selects it and brings its
        // month into view.
        this.Select(slot.Date);

        e.Handled = true;
        if (slot.IsAdjacent)
        {
          // Adjacent days earlier than DisplayDate belong to the previous month; this navigation
          // always animates, regardless of IsAnimated.
          if (slot.Date < this.DisplayDate)
          {
            await this.GoBackAsync(true);
          }
          else
          {
            await this.GoForwardAsync(true);
          }
        }
      }
      else if (item is CalendarDayOfWeekSlotInfo)
      {
      }
      else if (item is CalendarMonthSlotInfo)
      {
        // Reached only for plain month slots, because weekday slots derive from
        // CalendarMonthSlotInfo and are caught by the earlier, empty branch.
        this.PlayClickSound();

        var slot = item as CalendarMonthSlotInfo;
        // Keeps the current day but clamps it to the tapped month's length: day 31 becomes 30 when
        // the tapped month has 30 days.
        await this.ChangeViewModeAsync(CalendarViewMode.Month, new DateTime(slot.Year, slot.Month,
                                                                            Math.Max(0, Math.Min(DateTime.DaysInMonth(slot.Year, slot.Month), this.ActualDisplayDate.Day))),
                                       this.IsAnimated);
      }
      else if (item is CalendarYearSlotInfo)
      {
        this.PlayClickSound();

        var slot = item as CalendarYearSlotInfo;

        // Keeps the current month and day, clamping the day for the tapped year: day 29 of
        // February becomes 28 in a non-leap year.
        await this.ChangeViewModeAsync(CalendarViewMode.Year, new DateTime(slot.Year, this.ActualDisplayDate.Month,
                                                                           Math.Min(DateTime.DaysInMonth(slot.Year, this.ActualDisplayDate.Month), this.ActualDisplayDate.Day)),
                                       this.IsAnimated);
      }
      else if (item is CalendarHeaderSlotInfo)
      {
        // Advances to the next mode value and wraps from the last mode back to the first.
        CalendarViewMode mode = (CalendarViewMode)(((int)this.ViewMode + 1) % 3);

        if ((int)mode - (int)this.ViewMode > 0)
        {
          this.PlayNavigationDownSound();
        }
        else
        {
          this.PlayNavigationUpSound();
        }

        // Changes mode without a new display date, so the next view keeps the current DisplayDate.
        await this.ChangeViewModeAsync(mode, animate: this.IsAnimated);
      }
    }
    #endregion

    #region ** PlaySound
    private void PlayClickSound()
    {
    }

    private void PlayNavigationDownSound()
    {
    }

    private void PlayNavigationUpSound()
    {
    }
    #endregion

    #region ** next/prev buttons

    private async void OnPrevClick(object sender, RoutedEventArgs e)
    {
      // CanGoBack is checked inside GoBackAsync, so a click at the first page does nothing.
      await this.GoBackAsync(this.IsAnimated);
    }

    private async void OnNextClick(object sender, RoutedEventArgs e)
    {
      await this.GoForwardAsync(this.IsAnimated);
    }
    #endregion

    #region ** swipe

    private void OnDragPreview(object sender, C1DragPreviewEventArgs e)
    {
      // The pointer must move 8 pixels before a drag begins; the drag is then confined to the
      // paging axis, with inertia.
      e.InitialThreshold = 8;
      e.Mode = this.Orientation == CalendarOrientation.Horizontal
        ? C1DragHelperMode.TranslateX | C1DragHelperMode.Inertia | C1DragHelperMode.TranslateRailX
        : C1DragHelperMode.TranslateY | C1DragHelperMode.Inertia | C1DragHelperMode.TranslateRailY;
    }

    private void OnDragStarted(object sender, C1DragStartedEventArgs e)
    {
      this._manipulating = true;
      // Records the starting offset so that a drag starting mid-snap continues from where the
      // panel is.
      this._startingTranslation = GetTranslate();
    }

    private void OnDragDelta(object sender, C1DragDeltaEventArgs e)
    {
      double cumulative = (this.Orientation == CalendarOrientation.Vertical) ? e.CumulativeTranslation.Y : e.CumulativeTranslation.X;
      // Cumulative translation is measured from the start of the drag, so each delta is recomputed
      // from the starting offset rather than accumulated.
      double translate = this._startingTranslation + cumulative;
      // Clamped to [-EndOverflow, StartOverflow]: starting at 0 with a 450 drag and StartOverflow
      // 300, the panel shows 300.
      this.TranslateTo(Math.Min(this.StartOverflow, Math.Max(-this.EndOverflow, translate)));

      if (e.IsInertial)
      {
        // Inertia carrying the unclamped offset past a full page ends the drag, so OnRendering
        // takes over and commits the page change.
        if (translate > this.StartOverflow || -translate > this.EndOverflow)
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
      // Once this clears, OnRendering snaps the panel on the next frame.
      this._manipulating = false;
    }
    #endregion

    #region ** slot loading
    internal FrameworkElement GetDaySlot(DateTime date, bool isAdjacentDay)
    {
      // The lambda builds the default visual: the adjacent or normal day template with the date as
      // DataContext, or else a TextBlock with the day number. The visual returned is whatever the
      // args expose as DaySlot after DaySlotLoading handlers run.
      var e = new CalendarDaySlotLoadingEventArgs(date, isAdjacentDay, () =>
      {
        FrameworkElement result = null;
        var template = isAdjacentDay ? this.AdjacentDaySlotTemplate : this.DaySlotTemplate;
        if (template != null)
        {
          result = template.CreateContent() as FrameworkElement;
          // A template whose content is not a FrameworkElement falls through to the default
          // TextBlock.
          if (result != null)
          {
            result.SetDataContext(date);
          }
        }

        if (result == null)
        {
          var textBlock = new TextBlock();
          textBlock.SetText(date.Day.ToString());
          textBlock.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
          textBlock.SetMargin(this.DayPadding);
          textBlock.SetLineBreakMode(LineBreakModeEx.Clip);

          var today = DateTime.Today;

          // The default text uses the today font only for the current date.
          C1Font font = (date.Date == today) ? this._actualTodayFont : this._defaultFont;
          textBlock.SetFont(font);

          result = textBlock;
        }

        return result;
      });

      this.OnDaySlotLoading(e);

      return e.DaySlot;
    }

    internal FrameworkElement GetDayOfWeekSlot(DayOfWeek dayOfWeek, bool isWeekend)
    {
      // Same pattern for weekday labels: DayOfWeekSlotTemplate with the weekday as DataContext,
      // otherwise a TextBlock; isWeekend is passed to handlers on the args.
      var e = new CalendarDayOfWeekSlotLoadingEventArgs(dayOfWeek, isWeekend, () =>
      {
        FrameworkElement result = null;
        var template = this.DayOfWeekSlotTemplate;
        if (template != null)
        {
          result = template.CreateContent() as FrameworkElement;
          if (result != null)
          {
            result.SetDataContext(dayOfWeek);
          }
        }

        if (result == null)
        {
          // Formats the weekday with DayOfWeekFormat in the active calendar's DateTimeFormat.
          var text = DayOfWeekEx.ToString(dayOfWeek, this.DayOfWeekFormat, this.DateTimeFormat);

          var textBlock = new TextBlock();
          textBlock.SetText(text);
          textBlock.SetLineBreakMode(LineBreakModeEx.Clip);
          textBlock.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
          textBlock.SetFont(this._actualDayOfWeekFont);

          result = textBlock;

        }
        return result;
      });

      this.OnDayOfWeekSlotLoading(e);

      return e.DayOfWeekSlot;
    }

    internal FrameworkElement GetMonthSlot(int year, int month)
    {
      // Month slots have no template option; the default text is the abbreviated month name in the
      // active DateTimeFormat, and MonthSlotLoading handlers may replace it.
      var e = new CalendarMonthSlotLoadingEventArgs(year, month, () =>
      {
        string text = new DateTime(year, month, 1).ToString(MONTH_FORMAT, this.DateTimeFormat);

        var textBlock = new TextBlock();
        textBlock.SetText(text);
        textBlock.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
        textBlock.SetFont(this._defaultFont);

        return textBlock;
      });

      this.OnMonthSlotLoading(e);

      return e.MonthSlot;
    }

    internal FrameworkElement GetYearSlot(int year, bool isAdyacentYear)
    {
      var args = new CalendarYearSlotLoadingEventArgs(year, isAdyacentYear, () =>
      {
        var textBlock = new TextBlock();
        var date = new DateTime(year, 1, 1);
        // Calendars with more than one era show the era name before the year.
        var format = DateTimeFormat.Calendar.Eras.Length > 1 ? YEAR_FORMAT_WITH_ERA : YEAR_FORMAT;
        textBlock.SetText(date.ToString(format, this.DateTimeFormat));

        textBlock.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
        textBlock.SetFont(this._defaultFont);

        return textBlock;
      });

      this.OnYearSlotLoading(args);

      return args.YearSlot;
    }

    internal FrameworkElement GetHeaderSlot(DateTime date, CalendarViewMode viewMode)
    {
      // Header text depends on the mode: a year-month pattern, a single year, or a decade range.
      var e = new CalendarHeaderLoadingEventArgs(date, viewMode, () =>
      {
        string text = "";
        if (viewMode == CalendarViewMode.Month)
        {
          // A non-blank HeaderMonthFormat wins; otherwise the culture's YearMonthPattern is used,
          // with the era specifier prefixed for multi-era calendars.
          string format = !string.IsNullOrWhiteSpace(this.HeaderMonthFormat) ? 
            this.HeaderMonthFormat : (DateTimeFormat.Calendar.Eras.Length > 1) ?
            "g" + DateTimeFormat.YearMonthPattern : DateTimeFormat.YearMonthPattern;
          text = date.ToString(format, this.DateTimeFormat);
        }
        else if (viewMode == CalendarViewMode.Year)
        {
          string format = (DateTimeFormat.Calendar.Eras.Length > 1) ? YEAR_FORMAT_WITH_ERA : YEAR_FORMAT;
          text = date.ToString(format, this.DateTimeFormat);
        }
        else if (viewMode == CalendarViewMode.Decade)
        {
          string format = (DateTimeFormat.Calendar.Eras.Length > 1) ? YEAR_FORMAT_WITH_ERA : YEAR_FORMAT;
          // The decade header shows its first year and the year nine later, joined by a hyphen.
          text = $"{date.ToString(format, this.DateTimeFormat)}-{date.AddYears(9).ToString(format, this.DateTimeFormat)}";
        }

        var textBlock = new TextBlock();
        textBlock.SetText(text);
        textBlock.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
        textBlock.SetFont(_actualHeaderFont);

        return textBlock;
      });

      this.OnHeaderLoading(e);

      return e.HeaderSlot;
    }
    #endregion

    #region ** day of week panel methods

    /// <summary>
    /// Vertical layout yields one fixed row of 7 labels; horizontal yields 21, in columns -7 to 13,
    /// one week for each of the previous, current and next pages.
    /// </summary>
    internal IEnumerable<CalendarDayOfWeekSlotInfo> GetDayOfWeekSlots()
    {
      var first = this.ActualFirstDayOfWeek;
      if (this.Orientation == CalendarOrientation.Vertical)
      {
        for (int i = 0; i < 7; i++)
        {
          yield return new CalendarDayOfWeekSlotInfo(this)
          {
            Row = 0,
            Column = i,
            DayOfWeek = (DayOfWeek)(((int)first + i) % 7),
            Month = this.ActualDisplayDate.Month,
            Year = this.ActualDisplayDate.Year
          };
        }
      }
      else
      {
        // Adding 7 keeps the index non-negative for negative columns: with Monday first, column -7
        // gives Monday.
        for (int i = -7; i < 7 * 2; i++)
        {
          yield return new CalendarDayOfWeekSlotInfo(this)
          {
            Row = 0,
            Column = i,
            DayOfWeek = (DayOfWeek)(((int)first + i + 7) % 7),
            Month = this.ActualDisplayDate.Month,
            Year = this.ActualDisplayDate.Year
          };
        }
      }
    }
    #endregion

    #region ** days panel slots info
    /// <summary>
    /// Builds day slots starting from each month's first grid date, its first day walked back to
    /// the first day of the week; a month starting on a Wednesday, with Sunday first, starts its
    /// grid three days earlier.
    /// </summary>
    internal IEnumerable<CalendarDaySlotInfo> GetDaysSlots(bool includeAdjacents = false)
    {
      var date = this.ActualDisplayDate;

      // calculate the date of the fist day of week of the date applied and the first date of adjacent months
      var startDayOfWeek = this.ActualFirstDayOfWeek;
      var baseFirstDate = new DateTime(date.Year, date.Month, 1);
      var firstDateOfWeek = GetFirstDateOfWeek(baseFirstDate, startDayOfWeek);
      var prevMonth = date.AddMonths(-1);
      var nextMonth = date.AddMonths(1);
      var prevFirstDate = new DateTime(prevMonth.Year, prevMonth.Month, 1);
      var prevFirstDateOfWeek = GetFirstDateOfWeek(prevFirstDate, startDayOfWeek);
      var nextFirstDate = new DateTime(nextMonth.Year, nextMonth.Month, 1);
      var nextFirstDateOfWeek = GetFirstDateOfWeek(nextFirstDate, startDayOfWeek);

      if (this.Orientation == CalendarOrientation.Vertical)
      {
        // calculate the number of rows to be shown
        var prevRows = (int)(firstDateOfWeek - prevFirstDateOfWeek).TotalDays / 7;
        // Both subtracted dates fall on the same weekday, so TotalDays is a multiple of 7 and the
        // division counts whole weeks between grid starts.
        var nextRows = (int)(nextFirstDateOfWeek - firstDateOfWeek).TotalDays / 7;
        // The next month's grid starts nextRows weeks below row 0, so 6 + nextRows rows reach the
        // end of its six weeks.
        var numRows = 6 + nextRows;

        // iterate over adjacent month days
        var firstDate = prevFirstDateOfWeek;
        // Vertical layout is one continuous run of weeks: the previous month's rows are negative
        // and row 0 is the current month's first week.
        for (int i = -prevRows; i < numRows; i++)
        {
          for (int j = 0; j < 7; j++)
          {
            yield return new CalendarDaySlotInfo(this)
            {
              Row = i,
              Column = j,
              Date = firstDate,
              IsAdjacent = firstDate.Month != date.Month
            };
            firstDate = firstDate.AddDays(1);
          }
        }
      }
      else
      {
        // iterate over previous month
        var firstDate = prevFirstDateOfWeek;
        // Horizontal layout emits three separate 6 by 7 grids of 42 days each: columns -7 to -1
        // for the previous month, 0 to 6 for the current month, 7 to 13 for the next. Rows restart
        // at 0 for each grid.
        int numRows = 0;
        for (int i = 0; i < 6; i++)
        {
          for (int j = -7; j < 0; j++)
          {
            yield return new CalendarDaySlotInfo(this)
            {
              Row = numRows,
              Column = j,
              Date = firstDate,
              IsAdjacent = firstDate.Month != prevMonth.Month
            };
            firstDate = firstDate.AddDays(1);
          }
          numRows++;
        }

        // iterate over current month
        firstDate = firstDateOfWeek;
        numRows = 0;
        for (int i = 0; i < 6; i++)
        {
          for (int j = 0; j < 7; j++)
          {
            yield return new CalendarDaySlotInfo(this)
            {
              Row = numRows,
              Column = j,
              Date = firstDate,
              IsAdjacent = firstDate.Month != date.Month
            };
            firstDate = firstDate.AddDays(1);
          }
          numRows++;
        }

        // iterate over next month
        firstDate = nextFirstDateOfWeek;
        numRows = 0;
        for (int i = 0; i < 6; i++)
        {
          for (int j = 7; j < (7 * 2); j++)
          {
            yield return new CalendarDaySlotInfo(this)
            {
              Row = numRows,
              Column = j,
              Date = firstDate,
              IsAdjacent = firstDate.Month != nextMonth.Month
            };
            firstDate = firstDate.AddDays(1);
          }
          numRows++;
        }
      }
    }

    /// <summary>
    /// Steps back at most six days to reach the requested first day of the week.
    /// </summary>
    private static DateTime GetFirstDateOfWeek(DateTime date, DayOfWeek firstDayOfWeek)
    {
      while (date.DayOfWeek != firstDayOfWeek) date = date.AddDays(-1);
      return date;
    }
    #endregion

    #region ** month panel methods

    internal IEnumerable<CalendarMonthSlotInfo> GetMonthsSlots()
    {
      if (this.Orientation == CalendarOrientation.Vertical)
      {
        // Vertical layout: rows -3 to -1 hold the previous year, 0 to 2 the current year and 3 to
        // 5 the next, in four columns. ((i + 3) % 3) * 4 + j + 1 maps row -1, column 0 to month 9.
        for (int i = -3; i < 6; i++)
        {
          for (int j = 0; j < 4; j++)
          {
            int month = ((i + 3) % 3) * 4 + j + 1;
            int year = this.ActualDisplayDate.Year + (i < 0 ? -1 : (i >= 3 ? 1 : 0));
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
        // Horizontal layout: three rows, with columns -4 to -1, 0 to 3 and 4 to 7 holding the
        // previous, current and next year. Row 2, column 6 gives month 11 of the next year.
        for (int i = 0; i < 3; i++)
        {
          for (int j = -4; j < 8; j++)
          {
            int columnMonth = ((j + 4) % 4);
            int past = i * 4 + columnMonth + 1;
            int year = this.ActualDisplayDate.Year + ((j < 0) ? -1 : (j >= 4 ? 1 : 0));
            yield return new CalendarMonthSlotInfo(this)
            {
              Row = i,
              Column = j,
              Month = past,
              Year = year
            };
          }
        }
      }
    }
    #endregion

    #region ** year panel methods

    /// <summary>
    /// Each year or decade block is 4 columns by 3 rows, twelve cells.
    /// </summary>
    private const int YEAR_COLUMNS = 4, YEAR_ROWS = 3; // Year 4x3
    private const int DECADE_COLUMNS = 4, DECADE_ROWS = 3; // Decade 4x3

    internal IEnumerable<CalendarYearSlotInfo> GetYearSlots()
    {
      // A decade block starts at the decade rounded down to a multiple of 4, so its rows of four
      // line up across pages. Decade 2030 starts at 2028 and covers 2028 to 2039, with 2030 to
      // 2039 marked in the decade.
      int decade = GetDecade(this.ActualDisplayDate.Year);
      int firstYear = this.GetFirstYear(decade);
      int prevYear = this.GetFirstYear(decade - 10);
      int nextYear = this.GetFirstYear(decade + 10);

      if (this.Orientation == CalendarOrientation.Vertical)
      {
        // Vertical example for decade 2030: the previous block starts at 2020, giving 2 rows
        // before, and the next at 2040, giving (2040 - 2028) / 4 + 3 = 6 rows, so rows -2 to 5
        // span 2020 to 2051.
        int rows = (firstYear - prevYear) / YEAR_COLUMNS;
        int numRows = (nextYear - firstYear) / YEAR_COLUMNS + YEAR_ROWS;

        // iterate over previous, current and next decade years
        var year = prevYear;
        for (int i = -rows; i < numRows; i++)
        {
          for (int j = 0; j < YEAR_COLUMNS; j++)
          {
            yield return new CalendarYearSlotInfo(this)
            {
              Row = i,
              Column = j,
              Year = year,
              IsInDecade = GetDecade(year) == decade
            };
            year++;
          }
        }
      }
      else
      {
        // iterate over previous decade years
        var year = prevYear;
        // Horizontal layout emits three separate 12-year blocks in columns -4 to -1, 0 to 3 and 4
        // to 7, each judging IsInDecade against its own decade.
        int numRows = 0;
        for (int i = 0; i < DECADE_ROWS; i++)
        {
          for (int j = -YEAR_COLUMNS; j < 0; j++)
          {
            yield return new CalendarYearSlotInfo(this)
            {
              Row = numRows,
              Column = j,
              Year = year,
              IsInDecade = GetDecade(year) == decade - 10
            };
            year++;
          }
          numRows++;
        }

        // iterate over current decade years
        year = firstYear;
        numRows = 0;
        for (int i = 0; i < DECADE_ROWS; i++)
        {
          for (int j = 0; j < YEAR_COLUMNS; j++)
          {
            yield return new CalendarYearSlotInfo(this)
            {
              Row = numRows,
              Column = j,
              Year = year,
              IsInDecade = GetDecade(year) == decade
            };
            year++;
          }
          numRows++;
        }

        // iterate over next decade years
        year = nextYear;
        numRows = 0;
        for (int i = 0; i < YEAR_ROWS; i++)
        {
          for (int j = YEAR_COLUMNS; j < (YEAR_COLUMNS * 2); j++)
          {
            yield return new CalendarYearSlotInfo(this)
            {
              Row = numRows,
              Column = j,
              Year = year,
              IsInDecade = GetDecade(year) == decade + 10
            };
            year++;
          }
          numRows++;
        }
      }
    }

    private int GetFirstYear(int currentYear)
    {
      // Rounds down to a multiple of 4: 2030 gives 2028, 2020 stays 2020.
      return currentYear - (currentYear % 4);
    }

    private static int GetDecade(int currentYear)
    {
      // Integer division rounds down to the decade: 2037 gives 2030.
      return (currentYear / 10) * 10;
    }
    #endregion

    #region ** headers
    /// <summary>
    /// The current header is dated at the start of the displayed month, year or decade, with
    /// neighbours one step either side. Vertical layout places them in rows -1, 0 and 1, horizontal
    /// layout in columns -1, 0 and 1, matching how the slot panels page.
    /// </summary>
    internal IEnumerable<CalendarHeaderSlotInfo> GetHeaders()
    {
      DateTime before, current, after;
      if (this.ViewMode == CalendarViewMode.Month)
      {
        current = new DateTime(this.ActualDisplayDate.Year, this.ActualDisplayDate.Month, 1);
        before = current.AddMonths(-1);
        after = current.AddMonths(1);
      }
      else if (this.ViewMode == CalendarViewMode.Year)
      {
        current = new DateTime(this.ActualDisplayDate.Year, 1, 1);
        before = current.AddYears(-1);
        after = current.AddYears(1);
      }
      else
      {
        // Uses the same rounding as GetDecade, so the header matches the decade whose years are
        // marked in the grid.
        current = new DateTime((this.ActualDisplayDate.Year / 10) * 10, 1, 1);
        before = current.AddYears(-10);
        after = current.AddYears(10);
      }


      if (this.Orientation == CalendarOrientation.Vertical)
      {
        yield return new CalendarHeaderSlotInfo(this)
        {
          Row = -1,
          Column = 0,
          Date = before
        };
        yield return new CalendarHeaderSlotInfo(this)
        {
          Row = 0,
          Column = 0,
          Date = current
        };
        yield return new CalendarHeaderSlotInfo(this)
        {
          Row = 1,
          Column = 0,
          Date = after
        };

        yield break;
      }

      yield return new CalendarHeaderSlotInfo(this)
      {
        Row = 0,
        Column = -1,
        Date = before
      };
      yield return new CalendarHeaderSlotInfo(this)
      {
        Row = 0,
        Column = 0,
        Date = current
      };
      yield return new CalendarHeaderSlotInfo(this)
      {
        Row = 0,
        Column = 1,
        Date = after
      };
    }
    #endregion

    #region ** navigations

    #region ** properties

    /// <summary>
    /// Compares start-of-unit dates, so going back stays allowed while the previous month, year or
    /// decade contains MinDate; a MinDate in the middle of last month still allows it.
    /// </summary>
    public bool CanGoBack
    {
      get
      {
        if (this.ViewMode == CalendarViewMode.Month)
        {
          return this.ActualDisplayDate.GetFirstDayOfMonth() > this.ActualMinDate.GetFirstDayOfMonth();
        }

        if (this.ViewMode == CalendarViewMode.Year)
        {
          return this.ActualDisplayDate.GetFirstDayOfYear() > this.ActualMinDate.GetFirstDayOfYear();
        }

        return this.ActualDisplayDate.GetFirstDayOfDecade() > this.ActualMinDate.GetFirstDayOfDecade();
      }
    }

    /// <summary>
    /// Mirror of CanGoBack against ActualMaxDate.
    /// </summary>
    public bool CanGoForward
    {
      get
      {
        if (this.ViewMode == CalendarViewMode.Month)
        {
          return this.ActualDisplayDate.GetFirstDayOfMonth() < this.ActualMaxDate.GetFirstDayOfMonth();
        }

        if (this.ViewMode == CalendarViewMode.Year)
        {
          return this.ActualDisplayDate.GetFirstDayOfYear() < this.ActualMaxDate.GetFirstDayOfYear();
        }

        return this.ActualDisplayDate.GetFirstDayOfDecade() < this.ActualMaxDate.GetFirstDayOfDecade();
      }
    }
    #endregion

    #region ** ChangeViewModeAsync

    public async Task ChangeViewModeAsync(CalendarViewMode mode, DateTime? displayDate = null, bool animate = true)
    {
      try
      {
        // Waits for any running mode change to finish first; the finally block releases the
        // semaphore.
        await this._viewModeSemaphore.WaitAsync();

        // Nothing is animated when the mode does not change.
        animate &= mode != this.ViewMode;
        if (animate)
        {
          var startMode = this.ViewMode;
          int distance = (int)mode - (int)startMode;

          FrameworkElement exitElem = null, enterElem = null;

          while (startMode != mode)
          {
            // Steps one mode at a time toward the target, except ZoomOutIn, which jumps straight
            // to it.
            var nextMode = (CalendarViewMode)((int)startMode + Math.Sign(distance));
            if (this.ViewModeAnimation.AnimationMode == CalendarViewModeAnimationMode.ZoomOutIn)
            {
              nextMode = mode;
            }

            exitElem = this.GetViewFromMode(startMode);
            enterElem = this.GetViewFromMode(nextMode);

            // wait for exit animation to end
            await this.AnimateOut(exitElem, (distance > 0));

            this.UpdateViewsVisibility(exitElem, enterElem);

            if (displayDate != null)
            {
              var value = displayDate.Value.Date;

              if (mode == CalendarViewMode.Month)
              {
                // Sets the new date between the two halves; entering Month mode records it as
                // PreviousDisplayDate.
                this.PreviousDisplayDate = value;
              }
              this.DisplayDate = value;

              // Forces a layout pass so the entering view shows the new date's slots before it
              // animates in.
              enterElem.UpdateLayout();
            }

            // wait for enter animation to end
            await this.AnimateIn(enterElem, distance > 0);

            startMode = nextMode;
          }

          // ViewMode is set only after every step, and OnViewModeChanged then rebuilds the headers
          // for the final mode.
          this.ViewMode = mode;
        }
        else
        {
          // Without animation the mode is set before the date, so the date change refreshes panels
          // that are already in the new mode.
          this.ViewMode = mode;
          if (displayDate != null)
          {
            this.DisplayDate = displayDate.Value.Date;
          }
        }
      }
      finally
      {
        this._viewModeSemaphore.Release();
      }
    }
    #endregion

    #region ** GoBackAsync

    public async Task GoBackAsync(bool animate = true)
    {
      // Returns before taking the semaphore when there is no earlier page.
      if (!this.CanGoBack) return;

      try
      {
        await this._navigationSemaphore.WaitAsync();

        // Stops OnRendering from pulling the panel back toward centre during the slide; cleared in
        // finally even if the animation throws.
        this._animating = true;
        if (animate)
        {
          await this.AnimateBack();
        }

        // Changes DisplayDate, whose Refresh resets the slid offset to zero with the new page in
        // place.
        this.GoBack();
      }
      finally
      {
        this._animating = false;
        this._navigationSemaphore.Release();
      }
    }
    #endregion

    #region ** GoForwardAsync

    public async Task GoForwardAsync(bool animate = true)
    {
      if (!this.CanGoForward) return;

      try
      {
        await this._navigationSemaphore.WaitAsync();

        // Same protection as GoBackAsync, for the forward direction.
        this._animating = true;
        if (animate)
        {
          await this.AnimateForward();
        }

        this.GoForward();
      }
      finally
      {
        this._animating = false;
        this._navigationSemaphore.Release();
      }
    }
    #endregion

    #region ** private GoBack / GoForward
    private void GoBack()
    {
      if (this.ViewMode == CalendarViewMode.Month)
      {
        // Steps from the clamped date; AddMonths trims the day to the target month's length, so
        // day 31 becomes 30 in a 30-day month.
        this.DisplayDate = this.ActualDisplayDate.AddMonths(-1);
      }
      else if (this.ViewMode == CalendarViewMode.Year)
      {
        this.DisplayDate = this.ActualDisplayDate.AddYears(-1);
      }
      else
      {
        // Decade mode pages by ten years.
        this.DisplayDate = this.ActualDisplayDate.AddYears(-10);
      }
    }

    private void GoForward()
    {
      if (this.ViewMode == CalendarViewMode.Month)
      {
        this.DisplayDate = this.ActualDisplayDate.AddMonths(1);
      }
      else if (this.ViewMode == CalendarViewMode.Year)
      {
        this.DisplayDate = this.ActualDisplayDate.AddYears(1);
      }
      else
      {
        this.DisplayDate = this.ActualDisplayDate.AddYears(10);
      }
    }
    #endregion
    #endregion

    #region ** DateTime Info
    internal DateTimeFormatInfo DateTimeFormat
    {
      get
      {
        // Default, and any unlisted calendar type, reads the current culture's format on every
        // access.
        var currentCulture = CultureInfo.CurrentCulture;

        switch (this.CalendarType)
        {
          case CalendarType.Gregorian:
            return GregorianDateTimeFormat.Value;
          case CalendarType.Japanese:
            return JapaneseDateTimeFormat.Value;
          case CalendarType.Default:
          default:
            return currentCulture.DateTimeFormat;
        }
      }
    }

    /// <summary>
    /// Built once per process from the culture current at first use; later culture changes do not
    /// affect it.
    /// </summary>
    private static readonly Lazy<DateTimeFormatInfo> GregorianDateTimeFormat = new Lazy<DateTimeFormatInfo>(() =>
    {
      var calendar = new GregorianCalendar();
      // A new CultureInfo instance gives a writable DateTimeFormatInfo, which the Calendar
      // assignment below requires.
      var info = new CultureInfo(CultureInfo.CurrentCulture.Name).DateTimeFormat;
      info.Calendar = calendar;

      return info;
    });

    private static readonly Lazy<DateTimeFormatInfo> JapaneseDateTimeFormat = new Lazy<DateTimeFormatInfo>(() =>
    {
      var calendar = new JapaneseCalendar();
      // The Japanese culture supplies era names and patterns that match JapaneseCalendar.
      var info = new CultureInfo("ja").DateTimeFormat;
      info.Calendar = calendar;

      return info;
    });

    private static readonly Lazy<DateTimeFormatInfo> BuddhistDateTimeFormat = new Lazy<DateTimeFormatInfo>(() =>
    {
      var calendar = new ThaiBuddhistCalendar();
      var info = new CultureInfo("th").DateTimeFormat;
      info.Calendar = calendar;

      return info;
    });

    #endregion

    #region ** Commands
    /// <summary>
    /// Reports whether any MonthSlotLoading handler is attached.
    /// </summary>
    internal bool RegistedMonthSlotLoadingEvent()
    {
      return this.MonthSlotLoading != null;
    }

    internal bool RegistedYearSlotLoadingEvent()
    {
      return this.YearSlotLoading != null;
    }

    /// <summary>
    /// Raises the <see cref="DayOfWeekSlotLoading" /> event.
    /// </summary>
    /// <param name="e">The data for the event.</param>
    protected internal virtual void OnDayOfWeekSlotLoading(CalendarDayOfWeekSlotLoadingEventArgs e)
    {
      // Handlers can replace the slot visual on the args before GetDayOfWeekSlot reads it back.
      if (this.DayOfWeekSlotLoading != null)
      {
        this.DayOfWeekSlotLoading(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="DaySlotLoading" /> event.
    /// </summary>
    /// <param name="e">The data for the event.</param>
    protected internal virtual void OnDaySlotLoading(CalendarDaySlotLoadingEventArgs e)
    {
      if (this.DaySlotLoading != null)
      {
        this.DaySlotLoading(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="MonthSlotLoading" /> event.
    /// </summary>
    /// <param name="e">The data for the event.</param>
    protected internal virtual void OnMonthSlotLoading(CalendarMonthSlotLoadingEventArgs e)
    {
      if (this.MonthSlotLoading != null)
      {
        this.MonthSlotLoading(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="YearSlotLoading" /> event.
    /// </summary>
    /// <param name="e">The data for the event.</param>
    protected internal virtual void OnYearSlotLoading(CalendarYearSlotLoadingEventArgs e)
    {
      if (this.YearSlotLoading != null)
      {
        this.YearSlotLoading(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="SelectionChanging" /> event.
    /// </summary>
    /// <param name="e">The data for the event.</param>
    protected internal virtual void OnSelectionChanging(CalendarSelectionChangingEventArgs e)
    {
      // Runs synchronously inside Select while the reentrancy flag is set; changes handlers make
      // to SelectedDates on the args are applied.
      if (this.SelectionChanging != null)
      {
        this.SelectionChanging(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="SelectionChanged" /> event.
    /// </summary>
    /// <param name="e">The data for the event.</param>
    protected internal virtual void OnSelectionChanged(CalendarSelectionChangedEventArgs e)
    {
      if (this.SelectionChanged != null)
      {
        this.SelectionChanged(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="HeaderLoading" /> event.
    /// </summary>
    /// <param name="e">The data for the event.</param>
    protected internal void OnHeaderLoading(CalendarHeaderLoadingEventArgs e)
    {
      // Handlers can replace the header visual before GetHeaderSlot reads it back.
      if (this.HeaderLoading != null)
      {
        this.HeaderLoading(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="ViewModeChanged" /> event.
    /// </summary>
    /// <param name="e">The data for the event.</param>
    protected internal virtual void OnViewModeChanged(EventArgs e)
    {
      // Raised by the ViewMode callback after the views are swapped and the headers rebuilt.
      if (this.ViewModeChanged != null)
      {
        this.ViewModeChanged(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="DisplayDateChanging" /> event.
    /// </summary>
    /// <param name="e">The data for the event.</param>
    protected internal virtual void OnDisplayDateChanging(EventArgs e)
    {
      if (this.DisplayDateChanging != null)
      {
        this.DisplayDateChanging(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="DisplayDateChanged" /> event.
    /// </summary>
    /// <param name="e">The data for the event.</param>
    protected internal virtual void OnDisplayDateChanged(EventArgs e)
    {
      // Raised after every panel has been refreshed for the new date.
      if (this.DisplayDateChanged != null)
      {
        this.DisplayDateChanged(this, e);
      }
    }
    #endregion
  }
}
