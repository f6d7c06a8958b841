using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using C1.Android.Core;
using Math = System.Math;

namespace C1.Android.Calendar
{
	/// <summary>
	/// Represents a control that displays the dates of a month in a grid where each date is represented by a cell.
	/// </summary>
	[C1LicensedControl]
	public class C1Calendar : FrameLayout, IDependencyObject, IComponent, IDisposable
	{
		#region Fields

		private Button _nextButton;
		private Button _prevButton;
		private ViewGroup _headerView;
		private ViewGroup _monthView;
		private ViewGroup _yearView;
		private ViewGroup _decadeView;
		private ViewGroup _daysOfWeekView;
		private ViewGroup _daysView;
		private CalendarHeadersPanel _headersPanel;
		private CalendarDaysOfWeekPanel _daysOfWeekPanel;
		private CalendarDaysPanel _daysPanel;
		private CalendarMonthsPanel _monthsPanel;
		private CalendarYearsPanel _yearsPanel;
		private C1TapHelper _tapHelper;
		private C1DragHelper _dragHelper;
		private bool _animating;
		private bool _manipulating;
		private double _startingTranslation;
		/// <summary>
		/// An initial count of 1 makes each semaphore act as a lock: one for view mode changes, one
		/// for prev/next navigation.
		/// </summary>
		private SemaphoreSlim _viewModeSemaphore = new SemaphoreSlim(1);
		private SemaphoreSlim _navigationSemaphore = new SemaphoreSlim(1);
		/// <summary>
		/// This default size is reported only before the UI exists.
		/// </summary>
		private readonly double DefaultCalendarWidth = ContextEx.ConvertDipsToPixels(global::Android.App.Application.Context, 400);
		private readonly double DefaultCalendarHeight = ContextEx.ConvertDipsToPixels(global::Android.App.Application.Context, 400);
		/// <summary>
		/// Snapping finishes once a step falls below 0.1 px.
		/// </summary>
		private const double Epsilon = 0.1;
		/// <summary>
		/// Each render tick moves the offset by 1/8 of the remaining distance.
		/// </summary>
		private const double SnapAcceleration = 8d;
		private bool _changingSelection;
		private bool _extendSelection;
		private const string MONTH_FORMAT = "MMM";
		private const string YEAR_FORMAT = "yyyy";
		private const string YEAR_FORMAT_WITH_ERA = "gyyyy";
		private C1Font _actualHeaderFont;
		private C1Font _actualDayOfWeekFont;
		private C1Font _actualTodayFont;
		private bool _hasBeenDisposed;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Calendar"/> class.
		/// </summary>
		/// <param name="context">The context.</param>
		public C1Calendar(Context context) : this(context, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Calendar"/> class.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="attrs">The attributes.</param>
		public C1Calendar(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			// set default theme colors when in edit mode (for design-time) 
			if (IsInEditMode)
			{
				ThemeEx.BackupContext = context;
				BackgroundColor = ThemeEx.BackgroundColor;
				TextColor = ThemeEx.ForegroundColor;
				AdjacentDayTextColor = ThemeEx.ForegroundColor.WithAlpha(136);
				SelectionBackgroundColor = ThemeEx.AccentBackground;
				SelectionTextColor = ThemeEx.AccentForeground;
				DisabledTextColor = ThemeEx.ForegroundColor.WithAlpha(34);
			}

			// load children attributes
			if (attrs != null)
			{
				// Attributes are applied before Initialize runs, while the font objects are still
				// null. The font property callbacks use ?. and therefore skip their notification
				// at this stage.
				var a = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.C1Calendar, 0, 0);
				try
				{
					// Colors that read back as default(Color) are treated as unset, so those
					// properties keep their registered defaults.
					Color c = default(Color);

					// background
					Color backgroundColor = a.GetColor(Resource.Styleable.C1Calendar_c1_backgroundColor, c);
					if (backgroundColor != c) this.BackgroundColor = backgroundColor;

					// foreground
					Color foregroundColor = a.GetColor(Resource.Styleable.C1Calendar_c1_textColor, c);
					if (foregroundColor != c) this.TextColor = foregroundColor;
					// -1 marks an absent size or integer attribute. Any value from 0 upward is
					// applied.
					var textSize = a.GetDimensionPixelSize(Resource.Styleable.C1Calendar_c1_textSize, -1);
					if (textSize >= 0) this.TextSize = textSize;
					// In the designer, a missing text size falls back to 14 so the text is
					// visible.
					if (IsInEditMode && float.IsNaN(TextSize))
					{
						TextSize = 14;
					}
					string fontFamily = a.GetString(Resource.Styleable.C1Calendar_c1_fontFamily);
					int textStyle = a.GetInteger(Resource.Styleable.C1Calendar_c1_textStyle, -1);
					int typeface = a.GetInteger(Resource.Styleable.C1Calendar_c1_typeface, -1);
					// For the calendar and weekday fonts, a text style alone does not build a
					// typeface. The header and today fonts also react to a style on its own.
					if (typeface != -1 || fontFamily != null)
						this.Typeface = GetTypefaceFromAttrs(fontFamily, typeface, textStyle);

					// adjacent days
					Color adjacentDayTextColor = a.GetColor(Resource.Styleable.C1Calendar_c1_adjacentDayTextColor, c);
					if (adjacentDayTextColor != c) this.AdjacentDayTextColor = adjacentDayTextColor;

					// border
					Color borderColor = a.GetColor(Resource.Styleable.C1Calendar_c1_borderColor, c);
					if (borderColor != c) this.BorderColor = borderColor;

					// day border
					Color dayBorderColor = a.GetColor(Resource.Styleable.C1Calendar_c1_dayBorderColor, c);
					if (dayBorderColor != c) this.DayBorderColor = dayBorderColor;
					float dayBorderWidth = a.GetFloat(Resource.Styleable.C1Calendar_c1_dayBorderWidth, -1);
					if (dayBorderWidth >= 0) this.DayBorderWidth = dayBorderWidth;

					// day of week
					Color dayOfWeekBackgroundColor = a.GetColor(Resource.Styleable.C1Calendar_c1_dayOfWeekBackgroundColor, c);
					if (dayOfWeekBackgroundColor != c) this.DayOfWeekBackgroundColor = dayOfWeekBackgroundColor;
					Color dayOfWeekTextColor = a.GetColor(Resource.Styleable.C1Calendar_c1_dayOfWeekTextColor, c);
					if (dayOfWeekTextColor != c) this.DayOfWeekTextColor = dayOfWeekTextColor;
					string dayOfWeekFormat = a.GetString(Resource.Styleable.C1Calendar_c1_dayOfWeekFormat);
					if (dayOfWeekFormat != null) this.DayOfWeekFormat = dayOfWeekFormat;
					var dayOfWeekTextSize = a.GetDimensionPixelSize(Resource.Styleable.C1Calendar_c1_dayOfWeekTextSize, -1);
					if (dayOfWeekTextSize >= 0) this.DayOfWeekTextSize = dayOfWeekTextSize;
					string dayOfWeekFontFamily = a.GetString(Resource.Styleable.C1Calendar_c1_dayOfWeekFontFamily);
					int dayOfWeekTextStyle = a.GetInteger(Resource.Styleable.C1Calendar_c1_dayOfWeekTextStyle, -1);
					int dayOfWeekTypeface = a.GetInteger(Resource.Styleable.C1Calendar_c1_dayOfWeekTypeface, -1);
					if (dayOfWeekTypeface != -1 || dayOfWeekFontFamily != null)
						this.DayOfWeekTypeface = GetTypefaceFromAttrs(dayOfWeekFontFamily, dayOfWeekTypeface, dayOfWeekTextStyle);

					// calendar
					ViewMode = (CalendarViewMode)a.GetInteger(Resource.Styleable.C1Calendar_c1_viewMode, (int)ViewModeProperty.DefaultValue);
					CalendarType = (CalendarType)a.GetInteger(Resource.Styleable.C1Calendar_c1_calendarType, (int)CalendarTypeProperty.DefaultValue);
					int firstDayOfWeek = a.GetInteger(Resource.Styleable.C1Calendar_c1_firstDayOfWeek, -1);
					if (firstDayOfWeek >= 0) this.FirstDayOfWeek = (DayOfWeek)firstDayOfWeek;
					string headerMonthFormat = a.GetString(Resource.Styleable.C1Calendar_c1_headerMonthFormat);
					if (headerMonthFormat != null) this.HeaderMonthFormat = headerMonthFormat;

					// header
					Color headerBackgroundColor = a.GetColor(Resource.Styleable.C1Calendar_c1_headerBackgroundColor, c);
					if (headerBackgroundColor != c) this.HeaderBackgroundColor = headerBackgroundColor;
					Color headerTextColor = a.GetColor(Resource.Styleable.C1Calendar_c1_headerTextColor, c);
					if (headerTextColor != c) this.HeaderTextColor = headerTextColor;
					var headerTextSize = a.GetDimensionPixelSize(Resource.Styleable.C1Calendar_c1_headerTextSize, -1);
					if (headerTextSize >= 0) this.HeaderTextSize = headerTextSize;
					string headerFontFamily = a.GetString(Resource.Styleable.C1Calendar_c1_headerFontFamily);
					int headerTextStyle = a.GetInteger(Resource.Styleable.C1Calendar_c1_headerTextStyle, -1);
					int headerTypeface = a.GetInteger(Resource.Styleable.C1Calendar_c1_headerTypeface, -1);
					if (headerTypeface != -1 || headerFontFamily != null || headerTextStyle != -1)
						this.HeaderTypeface = GetTypefaceFromAttrs(headerFontFamily, headerTypeface, headerTextStyle);

					// other
					IsAnimated = a.GetBoolean(Resource.Styleable.C1Calendar_c1_isAnimated, (bool)IsAnimatedProperty.DefaultValue);
					MaxSelectionCount = a.GetInteger(Resource.Styleable.C1Calendar_c1_maxSelectionCount, (int)MaxSelectionCountProperty.DefaultValue);
					Orientation = (CalendarOrientation)a.GetInteger(Resource.Styleable.C1Calendar_c1_orientation, (int)OrientationProperty.DefaultValue);
					Color selectionBackgroundColor = a.GetColor(Resource.Styleable.C1Calendar_c1_selectionBackgroundColor, c);
					if (selectionBackgroundColor != c) this.SelectionBackgroundColor = selectionBackgroundColor;
					Color selectionTextColor = a.GetColor(Resource.Styleable.C1Calendar_c1_selectionTextColor, c);
					if (selectionTextColor != c) this.SelectionTextColor = selectionTextColor;
					ShowHeader = a.GetBoolean(Resource.Styleable.C1Calendar_c1_showHeader, (bool)ShowHeaderProperty.DefaultValue);
					ShowNavigationButtons = a.GetBoolean(Resource.Styleable.C1Calendar_c1_showNavigationButtons, (bool)ShowNavigationButtonsProperty.DefaultValue);
					Color todayBackgroundColor = a.GetColor(Resource.Styleable.C1Calendar_c1_todayBackgroundColor, c);
					if (todayBackgroundColor != c) this.TodayBackgroundColor = todayBackgroundColor;
					Color todayTextColor = a.GetColor(Resource.Styleable.C1Calendar_c1_todayTextColor, c);
					if (todayTextColor != c) this.TodayTextColor = todayTextColor;
					string todayFontFamily = a.GetString(Resource.Styleable.C1Calendar_c1_todayFontFamily);
					int todayTextStyle = a.GetInteger(Resource.Styleable.C1Calendar_c1_todayTextStyle, -1);
					int todayTypeface = a.GetInteger(Resource.Styleable.C1Calendar_c1_todayTypeface, -1);
					if (todayTypeface != -1 || todayFontFamily != null || todayTextStyle != -1)
						this.TodayTypeface = GetTypefaceFromAttrs(todayFontFamily, todayTypeface, todayTextStyle);
					Color disabledTextColor = a.GetColor(Resource.Styleable.C1Calendar_c1_disabledTextColor, c);
					if (disabledTextColor != c) this.DisabledTextColor = disabledTextColor;
				}
				finally
				{
					// The TypedArray must be recycled after use. The finally block does this even
					// if a setter throws.
					a.Recycle();
				}
			}

			// perform initialization
			Initialize();
		}

		private Typeface GetTypefaceFromAttrs(string fontFamily, int typeface, int textStyle) {
			// A missing style (-1) is clamped to 0, the normal style.
			var style = (global::Android.Graphics.TypefaceStyle)Math.Max(0, textStyle);
			// A font family name takes precedence over the typeface enum. Values 1, 2 and 3 pick
			// sans-serif, serif and monospace, and anything else gives the default face.
			if (fontFamily != null)
				return Typeface.Create(fontFamily, style);
			switch (typeface)
			{
				case 1:
					return Typeface.Create(Typeface.SansSerif, style);
				case 2:
					return Typeface.Create(Typeface.Serif, style);
				case 3:
					return Typeface.Create(Typeface.Monospace, style);
			}
			return Typeface.Create(Typeface.Default, style);
		}

		private void InitializeFonts()
		{
			// Each font reads its size and typeface through lambdas, so it always reflects the
			// current property values.
			_defaultFont = new C1Font(
			   () => TextSize,
			   () => Typeface
			   );
			   _todayFont = new C1Font(
			   () => TodayTextSize,
			   () => TodayTypeface
			   );
			   _dayOfWeekFont = new C1Font(
			   () => DayOfWeekTextSize,
			   () => DayOfWeekTypeface
			   );
			   _headerFont = new C1Font(
			   () => HeaderTextSize,
			   () => HeaderTypeface
			   );
		}
		
		#region Initialization

		private void Initialize()
		{
			
			// set view model (must be set before changing display date or selection)
			PreviousDisplayDate = DateTime.Today;

			// set view mode animation
			ViewModeAnimation = new CalendarViewModeAnimation
			{
				Duration = TimeSpan.FromMilliseconds(400),
				AnimationMode = CalendarViewModeAnimationMode.Zoom,
				ScaleFactor = 8
			};

			// set navigation animation
			NavigateAnimation = new C1Animation
			{
				Duration = TimeSpan.FromMilliseconds(400),
				Easing = C1Easing.CircleOut
			};

			InitializeFonts();
			// event handlers
			_dayOfWeekFont.Changed += (s, e) => Refresh();
			_headerFont.Changed += (s, e) => Refresh();

			// cache font instances
			_actualHeaderFont = C1Font.Cascade(_headerFont, _defaultFont);
			_actualDayOfWeekFont = C1Font.Cascade(_dayOfWeekFont, _defaultFont);
			_actualTodayFont = C1Font.Cascade(_todayFont, _defaultFont);
		}

		#endregion

		#region UI setup

		/// <summary>
		/// Called when the view is attached to a window.
		/// </summary>
		protected override void OnAttachedToWindow()
		{
			base.OnAttachedToWindow();
			// Child views are rebuilt on every attach and removed on detach. The render-tick
			// subscription is added and removed together with them.
			InitializeUI();
			C1RenderThread.Rendering += OnRendering;
		}

		/// <summary>
		/// Called when the view is detached from a window.
		/// </summary>
		protected override void OnDetachedFromWindow()
		{
			base.OnDetachedFromWindow();
			C1RenderThread.Rendering -= OnRendering;
			FinalizeUI();
		}

		private void InitializeUI()
		{
			// create views
			_headerView = new FrameLayout(Context);
			_daysOfWeekView = new FrameLayout(Context);
			_daysView = new FrameLayout(Context);
			_monthView = new FrameLayout(Context);
			_yearView = new FrameLayout(Context);
			_decadeView = new FrameLayout(Context);
			_daysPanel = new CalendarDaysPanel(Context);
			_daysOfWeekPanel = new CalendarDaysOfWeekPanel(Context);
			_headersPanel = new CalendarHeadersPanel(Context);
			_monthsPanel = new CalendarMonthsPanel(Context);
			_yearsPanel = new CalendarYearsPanel(Context);
			_prevButton = new Button(Context, null);
			_nextButton = new Button(Context, null);

			// set navigation buttons size
			var metrics = global::Android.Content.Res.Resources.System.DisplayMetrics;
			// The buttons are 45 dip squares. The -10 dip top padding and text size 40 fit the
			// large ‹ › glyphs inside that square.
			int buttonSize = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 45, metrics);
			int buttonOffset = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, -10, metrics);
			_prevButton.SetPadding(0, buttonOffset, 0, 0);
			_nextButton.SetPadding(0, buttonOffset, 0, 0);
			_prevButton.TextSize = 40;
			_nextButton.TextSize = 40;
			_prevButton.LayoutParameters = new ViewGroup.LayoutParams(buttonSize, buttonSize);
			_nextButton.LayoutParameters = new ViewGroup.LayoutParams(buttonSize, buttonSize);

			// set prev/next glyphs
			_prevButton.Text = "‹";
			_nextButton.Text = "›";

			// allow children to be drawn outside of their bounds
			_headerView.SetClipChildren(false);
			// Neighboring periods sit in columns or rows beyond the visible area, so these
			// containers must not clip them while they slide in.
			_daysOfWeekView.SetClipChildren(false);
			_daysView.SetClipChildren(false);
			_yearView.SetClipChildren(false);
			_decadeView.SetClipChildren(false);

			// create controls hierarchy
			_headerView.AddView(_headersPanel);
			_headerView.AddView(_prevButton);
			_headerView.AddView(_nextButton);
			this.AddView(_headerView);

			_daysOfWeekView.AddView(_daysOfWeekPanel);
			_daysView.AddView(_daysPanel);
			_monthView.AddView(_daysOfWeekView);
			_monthView.AddView(_daysView);
			this.AddView(_monthView);

			_yearView.AddView(_monthsPanel);
			this.AddView(_yearView);

			_decadeView.AddView(_yearsPanel);
			this.AddView(_decadeView);

			// set panel calendar to know how to create slot content
			_headersPanel.Calendar = this;
			_daysOfWeekPanel.Calendar = this;
			_daysPanel.Calendar = this;
			_monthsPanel.Calendar = this;
			_yearsPanel.Calendar = this;

			// update views visibility
			_monthView.SetUserInteractionEnabled(ViewMode == CalendarViewMode.Month);
			// At startup the month view is controlled only through alpha and interaction. The year
			// and decade views also toggle visibility.
			_monthView.SetAlpha(ViewMode == CalendarViewMode.Month ? 1 : 0);
			_yearView.SetVisible(ViewMode == CalendarViewMode.Year);
			_yearView.SetUserInteractionEnabled(ViewMode == CalendarViewMode.Year);
			_yearView.SetAlpha(ViewMode == CalendarViewMode.Year ? 1 : 0);
			_decadeView.SetVisible(ViewMode == CalendarViewMode.Decade);
			_decadeView.SetUserInteractionEnabled(ViewMode == CalendarViewMode.Decade);
			_decadeView.SetAlpha(ViewMode == CalendarViewMode.Decade ? 1 : 0);

			// create tap helper
			_tapHelper = new C1TapHelper(this, false, false, true);
			_tapHelper.Tapped += OnTapped;

			// create drag helper
			_dragHelper = new C1DragHelper(this, C1DragHelperMode.Translate, null, true, false, false, false);
			_dragHelper.DragPreview += OnDragPreview;
			_dragHelper.DragStarted += OnDragStarted;
			_dragHelper.DragDelta += OnDragDelta;
			_dragHelper.DragInertiaStarted += OnDragInertiaStarted;
			_dragHelper.DragCompleted += OnDragCompleted;

			// handle navigation buttons
			_prevButton.Click += OnPrevClick;
			_nextButton.Click += OnNextClick;

			// initial refresh
			UpdateBackground();
			UpdateHeaderColors();
			UpdateHeaderVisibility();
			UpdateNavigationButtonsOrientation();
			UpdateNavigationButtonsVisibility();
			this.Refresh();
		}

		private void FinalizeUI()
		{
			// remove views
			this.RemoveView(_headerView);
			this.RemoveView(_monthView);
			this.RemoveView(_yearView);
			this.RemoveView(_decadeView);

			// release tap helper
			if (_tapHelper != null)
			{
				_tapHelper.Tapped -= OnTapped;
				_tapHelper.FinalizeHelper();
				_tapHelper = null;
			}

			// release drag helper
			if (_dragHelper != null)
			{
				_dragHelper.DragPreview -= OnDragPreview;
				_dragHelper.DragStarted -= OnDragStarted;
				_dragHelper.DragDelta -= OnDragDelta;
				_dragHelper.DragInertiaStarted -= OnDragInertiaStarted;
				_dragHelper.DragCompleted -= OnDragCompleted;
				_dragHelper = null;
			}
		}

		private bool IsLoaded
		{
			get
			{
				// The control counts as loaded once the UI has been built on attach.
				return _daysView != null;
			}
		}

		#endregion

		#region Fonts

		[C1FontAttribute(Default = true, TextForComment = "default calendar")]
		internal C1Font _defaultFont { get; set; }

		[C1FontAttribute(Prefix = "Header", TextForComment = "header")]
		internal C1Font _headerFont { get; set; }

		[C1FontAttribute(Prefix = "DayOfWeek", TextForComment = "day of week")]
		internal C1Font _dayOfWeekFont { get; set; }

		[C1FontAttribute(Prefix = "Today", TextForComment = "today", IsBold = true)]
		internal C1Font _todayFont { get; set; }

		#endregion

		#region Layout

		/// <summary>
		/// Called when the layout of the control has changed.
		/// </summary>
		/// <param name="changed">This is a new size or position for this view.</param>
		/// <param name="left">Left position, relative to parent.</param>
		/// <param name="top">Top position, relative to parent.</param>
		/// <param name="right">Right position, relative to parent.</param>
		/// <param name="bottom">Bottom position, relative to parent.</param>
		protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
		{
			// get width of navigation buttons
			int navigationWidth = Math.Max(_prevButton.MeasuredWidth, _nextButton.MeasuredWidth);

			// get starting point and total width and height
			int headerHeight = 0;
			// The border width is used as an inset on all four sides.
			int startX = (int)BorderWidth;
			int targetWidth = Math.Max(0, right - left - startX * 2);
			int targetHeight = Math.Max(0, bottom - top - startX * 2);

			// layout header
			if (ShowHeader)
			{
				// get header size
				headerHeight = Math.Max(_headersPanel.MeasuredHeight, Math.Max(_prevButton.MeasuredHeight, _nextButton.MeasuredHeight));

				// layout header view
				_headerView.Layout(startX, startX, startX + targetWidth, startX + headerHeight);

				// layout header
				_headersPanel.Layout(0, 0, targetWidth, headerHeight);

				// layout navigation buttons
				if (ShowNavigationButtons)
				{
					// The buttons sit at the two ends of the header strip, on top of the headers
					// panel.
					_prevButton.Layout(0, 0, navigationWidth, headerHeight);
					_nextButton.Layout(targetWidth - navigationWidth, 0, targetWidth, headerHeight);
				}
			}

			// layout month view
			_monthView.Layout((int)BorderWidth, (int)BorderWidth + headerHeight, (int)BorderWidth + targetWidth, (int)BorderWidth + targetHeight);

			// layout day of week
			_daysOfWeekView.Layout(0, 0, targetWidth, _daysOfWeekPanel.MeasuredHeight);

			// layout days
			_daysView.Layout(0, _daysOfWeekPanel.MeasuredHeight, targetWidth, targetHeight - headerHeight);

			// layout day of week
			_daysOfWeekPanel.Layout(0, 0, targetWidth, _daysOfWeekPanel.MeasuredHeight);

			// layout days
			_daysPanel.Layout(0, 0, targetWidth, targetHeight - _daysOfWeekPanel.MeasuredHeight - headerHeight);

			// layout year view
			_yearView.Layout((int)BorderWidth, (int)BorderWidth + headerHeight, (int)BorderWidth + targetWidth, (int)BorderWidth + targetHeight);

			// layout months
			_monthsPanel.Layout(0, 0, targetWidth, targetHeight - headerHeight);

			// layout decade view
			_decadeView.Layout((int)BorderWidth, (int)BorderWidth + headerHeight, (int)BorderWidth + targetWidth, (int)BorderWidth + targetHeight);

			// layout years
			_yearsPanel.Layout(0, 0, targetWidth, targetHeight - headerHeight);

			// validate license
			if (!this.IsDesignTime())
				C1.Android.Core.LicenseManager.Validate(Context);
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Refreshes the slots of the dates.
		/// </summary>
		public void Refresh()
		{
			// Cached slot content is dropped. Internal callers pass true to keep it. Either way,
			// the translation is zeroed first, discarding any swipe offset in progress.
			this.Refresh(false);
		}

		/// <summary>
		/// Refreshes the slots of the dates.
		/// </summary>
		/// <param name="keepSlotContent">if true, will keep existing slot content</param>
		internal void Refresh(bool keepSlotContent)
		{
			// reset translation
			TranslateTo(0);

			// refresh panels
			if (_headersPanel != null) _headersPanel.Refresh(keepSlotContent);
			if (_daysOfWeekPanel != null) _daysOfWeekPanel.Refresh(keepSlotContent);
			if (_daysPanel != null) _daysPanel.Refresh(keepSlotContent);
			if (_monthsPanel != null) _monthsPanel.Refresh(keepSlotContent);
			if (_yearsPanel != null) _yearsPanel.Refresh(keepSlotContent);
		}

		#endregion
		#region Commands

		/// <summary>
		/// Changes the calendar active view modes and display date asynchronously.
		/// </summary>
		/// <param name="mode">The <see cref="CalendarViewMode"/> value.</param>
		/// <param name="displayDate">The display date.</param>
		/// <param name="animate">Value indicating if the view modes change should be animated.</param>
		/// <returns>The async operation.</returns>
		public async Task ChangeViewModeAsync(CalendarViewMode mode, DateTime? displayDate = null, bool animate = true)
		{
			try
			{
				// The semaphore lets only one view mode change run at a time. A second call waits
				// until the first has finished every animation step.
				await _viewModeSemaphore.WaitAsync();
				// Any await may resume after the control was disposed, so the flag is checked
				// before views are touched again.
				if (_hasBeenDisposed) return;
				// Animation is skipped when the mode stays the same, even if a new display date is
				// passed.
				animate &= mode != this.ViewMode;
				if (animate)
				{
					CalendarViewMode currentMode = this.ViewMode;
					int steps = mode - currentMode;
					while (currentMode != mode)
					{
						// Modes are walked one level at a time toward the target, so a two-level
						// jump plays two out/in pairs. ZoomOutIn jumps straight to the target in a
						// single pair.
						CalendarViewMode next = (CalendarViewMode)((int)currentMode + Math.Sign(steps));
						if (this.ViewModeAnimation.AnimationMode == CalendarViewModeAnimationMode.ZoomOutIn)
							next = mode;

						// animate out
						View exitElem = GetViewFromMode(currentMode);
						View enterElem = GetViewFromMode(next);
						await AnimateOut(exitElem, steps > 0);
						if (_hasBeenDisposed) return;
						UpdateViewsVisibility(exitElem, enterElem);
						// The new date is applied between the out and in halves so the entering
						// view already shows it. PreviousDisplayDate is set only when the target
						// is Month, since that date drives the highlighted month and year slots.
						if (displayDate.HasValue)
						{
							DateTime date = displayDate.Value.Date;
							if (mode == CalendarViewMode.Month)
							{
								this.PreviousDisplayDate = date;
							}
							this.DisplayDate = date;
							enterElem.UpdateLayout();
						}

						// animate in
						await AnimateIn(enterElem, steps > 0);
						if (_hasBeenDisposed) return;
						currentMode = next;
					}
					// Setting ViewMode at the end runs OnViewModeChanged. That repeats the
					// visibility update, refreshes the headers and raises ViewModeChanged.
					this.ViewMode = mode;
				}
				else
				{
					// Without animation the mode is set before the date. OnDisplayDateChanged then
					// sees the new mode when it decides whether to record PreviousDisplayDate.
					this.ViewMode = mode;
					if (displayDate.HasValue)
					{
						this.DisplayDate = displayDate.Value.Date;
					}
				}
			}
			finally
			{
				_viewModeSemaphore.Release();
			}
		}

		/// <summary>
		/// Goes to back asynchronously.
		/// </summary>
		/// <param name="animate">Value indicating if the navigation should be animated.</param>
		/// <returns>The async operation.</returns>
		public async Task GoBackAsync(bool animate = true)
		{
			// CanGoBack is read before the semaphore wait. When it is false, nothing is awaited
			// and the call returns at once.
			if (this.CanGoBack)
			{
				try
				{
					await _navigationSemaphore.WaitAsync();
					if (_hasBeenDisposed) return;
					// While this is set, OnRendering leaves the translation alone, so its snap
					// cannot work against the animation.
					_animating = true;
					// The animation only slides the panel out to the full start overflow. GoBack
					// then changes the date, and the resulting refresh resets the offset to 0.
					if (animate) await this.AnimateBack();
					if (_hasBeenDisposed) return;
					this.GoBack();
				}
				finally
				{
					_animating = false;
					_navigationSemaphore.Release();
				}
			}
		}

		/// <summary>
		/// Goes to forward asynchronously.
		/// </summary>
		/// <param name="animate">Value indicating if the navigation should be animated.</param>
		/// <returns>The async operation.</returns>
		public async Task GoForwardAsync(bool animate = true)
		{
			// CanGoForward is read before waiting on the semaphore. When it is false, the call
			// returns without waiting.
			if (this.CanGoForward)
			{
				try
				{
					await _navigationSemaphore.WaitAsync();
					if (_hasBeenDisposed) return;
					_animating = true;
					if (animate) await this.AnimateForward();
					if (_hasBeenDisposed) return;
					this.GoForward();
				}
				finally
				{
					_animating = false;
					_navigationSemaphore.Release();
				}
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Gets a value that indicates wheter the calendar display date is within the navigation range.
		/// </summary>
		public bool CanGoBack
		{
			get
			{
				if (this.ViewMode == CalendarViewMode.Month)
				{
					// Comparisons use the first day of each period, so the period that contains
					// MinDate stays reachable. Example: with MinDate March 15 and display date
					// April 2, April 1 is compared with March 1, so going back to March is
					// allowed.
					return this.ActualDisplayDate.GetFirstDayOfMonth() > this.ActualMinDate.GetFirstDayOfMonth();
				}
				else if (this.ViewMode == CalendarViewMode.Year)
				{
					return this.ActualDisplayDate.GetFirstDayOfYear() > this.ActualMinDate.GetFirstDayOfYear();
				}
				return this.ActualDisplayDate.GetFirstDayOfDecade() > this.ActualMinDate.GetFirstDayOfDecade();
			}
		}

		/// <summary>
		/// Gets a value that indicates wheter the calendar display date is within the navigation range.
		/// </summary>
		public bool CanGoForward
		{
			get
			{
				if (this.ViewMode == CalendarViewMode.Month)
				{
					// The same first-of-period rule applies forward, so the period that contains
					// MaxDate stays reachable.
					return this.ActualDisplayDate.GetFirstDayOfMonth() < this.ActualMaxDate.GetFirstDayOfMonth();
				}
				else if (this.ViewMode == CalendarViewMode.Year)
				{
					return this.ActualDisplayDate.GetFirstDayOfYear() < this.ActualMaxDate.GetFirstDayOfYear();
				}
				return this.ActualDisplayDate.GetFirstDayOfDecade() < this.ActualMaxDate.GetFirstDayOfDecade();
			}
		}
		
		#endregion

		#region Private methods

		private void GoBack()
		{
			if (this.ViewMode == CalendarViewMode.Month)
			{
				this.DisplayDate = (this.ActualDisplayDate.AddMonths(-1));
			}
			else if (this.ViewMode == CalendarViewMode.Year)
			{
				this.DisplayDate = (this.ActualDisplayDate.AddYears(-1));
			}
			else
			{
				this.DisplayDate = (this.ActualDisplayDate.AddYears(-10));
			}
		}

		private void GoForward()
		{
			if (this.ViewMode == CalendarViewMode.Month)
			{
				this.DisplayDate = (this.ActualDisplayDate.AddMonths(1));
			}
			else if (this.ViewMode == CalendarViewMode.Year)
			{
				this.DisplayDate = (this.ActualDisplayDate.AddYears(1));
			}
			else
			{
				this.DisplayDate = (this.ActualDisplayDate.AddYears(10));
			}
		}
		
		/// <summary>
		/// Gets the actual DateTimeFormatInfo value.
		/// </summary>
		internal DateTimeFormatInfo DateTimeFormat
		{
			get
			{
				var culture = CultureInfo.CurrentCulture;
				switch (this.CalendarType)
				{
					case CalendarType.Gregorian:
						// The Gregorian format is built once per process and cached. It copies the
						// culture that is current at first use, so later culture changes do not
						// reach it.
						return GregorianDateTimeFormat.Value;
					case CalendarType.Japanese:
						return JapaneseDateTimeFormat.Value;
					case CalendarType.Default:
					default:
						// Default follows the current culture each time it is read.
						return culture.DateTimeFormat;
				}
			}
		}

		private static Lazy<DateTimeFormatInfo> GregorianDateTimeFormat = new Lazy<DateTimeFormatInfo>(() =>
		{
			var calendar = new GregorianCalendar();
			var format = new CultureInfo(CultureInfo.CurrentCulture.Name).DateTimeFormat;
			format.Calendar = calendar;
			return format;
		});

		private static Lazy<DateTimeFormatInfo> JapaneseDateTimeFormat = new Lazy<DateTimeFormatInfo>(() =>
		{
			var calendar = new JapaneseCalendar();
			// Japanese formatting always uses the "ja" culture with the Japanese calendar,
			// whatever the current culture is, and is likewise cached once.
			var format = new CultureInfo("ja").DateTimeFormat;
			format.Calendar = calendar;
			return format;
		});

		private static Lazy<DateTimeFormatInfo> BuddhistDateTimeFormat = new Lazy<DateTimeFormatInfo>(() =>
		{
			var calendar = new ThaiBuddhistCalendar();
			var format = new CultureInfo("th").DateTimeFormat;
			format.Calendar = calendar;
			return format;
		});

		internal bool RegistedMonthSlotLoadingEvent()
		{
			return this.MonthSlotLoading != null;
		}

		internal bool RegistedYearSlotLoadingEvent()
		{
			return this.YearSlotLoading != null;
		}
		
		/// <summary>
		/// Gets the actual <see cref="DayOfWeek"/> value. The default value is the <see cref="DayOfWeek"/> value that
		/// represents the first day of week for the current culture.
		/// </summary>
		public DayOfWeek ActualFirstDayOfWeek
		{
			get
			{
				// When FirstDayOfWeek is null, the UI culture's first day is used.
				return this.FirstDayOfWeek ?? CultureInfo.CurrentUICulture.DateTimeFormat.FirstDayOfWeek;
			}
		}

		/// <summary>
		/// Gets the actual minimum <see cref="DateTime"/> value.
		/// </summary>
		public DateTime ActualMinDate
		{
			get
			{
				// A null MinDate means there is no lower bound. The time part is dropped.
				return this.MinDate == null ? DateTime.MinValue : this.MinDate.Value.Date;
			}
		}

		/// <summary>
		/// Gets the actual maximum <see cref="DateTime"/> value.
		/// </summary>
		public DateTime ActualMaxDate
		{
			get
			{
				// MaxDate is never allowed below MinDate, so a reversed pair collapses the range
				// to MinDate. Times are dropped.
				return MathEx.Max(this.ActualMinDate, this.MaxDate == null ? DateTime.MaxValue : this.MaxDate.Value.Date);
			}
		}

		/// <summary>
		/// Gets the actual <see cref="DateTime"/> value within the valid range.
		/// </summary>
		public DateTime ActualDisplayDate
		{
			get
			{
				// DisplayDate itself is not clamped. Navigation and slot generation read this
				// value, which keeps them inside the range.
				return MathEx.Max(this.ActualMinDate, MathEx.Min(this.ActualMaxDate, this.DisplayDate));
			}
		}

		/// <summary>
		/// Gets or sets the previous display date.
		/// </summary>
		internal DateTime PreviousDisplayDate { get; set; }

		#endregion

		#region Dependency Properties

		private static Color? UndefinedColor = ColorEx.Default;

		private void SetValue(DependencyProperty dp, object value)
		{
			dp.SetValue(this, value, true);
		}

		private object GetValue(DependencyProperty dp)
		{
			return dp.GetValue(this);
		}

		/// <summary>
		/// Identifies the <see cref="BackgroundColor"/> property.
		/// </summary>
		public static readonly DependencyProperty BackgroundColorProperty = DependencyPropertyEx.Register<C1Calendar, Color?>("BackgroundColor", ThemeEx.BackgroundColor, null, null);

		/// <summary>
		/// Gets or sets the background color of the calendar.
		/// </summary>
		public Color? BackgroundColor
		{
			get { return (Color?)GetValue(BackgroundColorProperty); }
			set { SetValue(BackgroundColorProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="TextColor"/> property.
		/// </summary>
		public static readonly DependencyProperty TextColorProperty = DependencyPropertyEx.Register<C1Calendar, Color?>("TextColor", ThemeEx.ForegroundColor, null, (calendar, oldValue, newValue) => calendar.OnTextColorChanged(oldValue, newValue));

		/// <summary>
		/// Gets or sets the text color of the calendar.
		/// </summary>
		public Color? TextColor
		{
			get { return (Color?)GetValue(TextColorProperty); }
			set { SetValue(TextColorProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="AdjacentDayTextColor"/> property.
		/// </summary>
		public static readonly DependencyProperty AdjacentDayTextColorProperty = DependencyPropertyEx.Register<C1Calendar, Color?>("AdjacentDayTextColor", ThemeEx.ForegroundColor.WithAlpha(136), null, null);

		/// <summary>
		/// Gets or sets the text color of the days belonging to adjacent months.
		/// </summary>
		public Color? AdjacentDayTextColor
		{
			get { return (Color?)GetValue(AdjacentDayTextColorProperty); }
			set { SetValue(AdjacentDayTextColorProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="BorderColor"/> property.
		/// </summary>
		public static readonly DependencyProperty BorderColorProperty = DependencyPropertyEx.Register<C1Calendar, Color?>("BorderColor", ColorEx.Default, null, (calendar, oldValue, newValue) => calendar.OnBorderChanged());

		/// <summary>
		/// Gets or sets the border color of the calendar.
		/// </summary>
		public Color? BorderColor
		{
			get { return (Color?)GetValue(BorderColorProperty); }
			set { SetValue(BorderColorProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="BorderWidth"/> property.
		/// </summary>
		public static readonly DependencyProperty BorderWidthProperty = DependencyPropertyEx.Register<C1Calendar, double>("BorderWidth", 0d, null, (calendar, oldValue, newValue) => calendar.OnBorderChanged());

		/// <summary>
		/// Gets or sets the border width of the calendar.
		/// </summary>
		public double BorderWidth
		{
			get { return (double)GetValue(BorderWidthProperty); }
			set { SetValue(BorderWidthProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="DayBorderColor"/> property.
		/// </summary>
		public static readonly DependencyProperty DayBorderColorProperty = DependencyPropertyEx.Register<C1Calendar, Color?>("DayBorderColor", ColorEx.Default, null, (c, o, n) => c.Refresh());

		/// <summary>
		/// Gets or sets the border color of the day slots.
		/// </summary>
		public Color? DayBorderColor
		{
			get { return (Color?)GetValue(DayBorderColorProperty); }
			set { SetValue(DayBorderColorProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="DayBorderWidth"/> property.
		/// </summary>
		public static readonly DependencyProperty DayBorderWidthProperty = DependencyPropertyEx.Register<C1Calendar, double>("DayBorderWidth", 0d, null, (c, o, n) => c.Refresh());

		/// <summary>
		/// Gets or sets the border width of the day slots.
		/// </summary>
		public double DayBorderWidth
		{
			get { return (double)GetValue(DayBorderWidthProperty); }
			set { SetValue(DayBorderWidthProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="DayPadding"/> property.
		/// </summary>
		public static readonly DependencyProperty DayPaddingProperty = DependencyPropertyEx.Register<C1Calendar, C1Thickness>("DayPadding", ThicknessEx.Create(0d), null, null);

		/// <summary>
		/// Gets or sets the padding of the day slots.
		/// </summary>
		public C1Thickness DayPadding
		{
			get { return (C1Thickness)GetValue(DayPaddingProperty); }
			set { SetValue(DayPaddingProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="DayOfWeekBackgroundColor"/> property.
		/// </summary>
		public static readonly DependencyProperty DayOfWeekBackgroundColorProperty = DependencyPropertyEx.Register<C1Calendar, Color?>("DayOfWeekBackgroundColor", ColorEx.Default, null, null);

		/// <summary>
		/// Gets or sets the background color of the days of week.
		/// </summary>
		public Color? DayOfWeekBackgroundColor
		{
			get { return (Color?)GetValue(DayOfWeekBackgroundColorProperty); }
			set { SetValue(DayOfWeekBackgroundColorProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="DayOfWeekTextColor"/> property.
		/// </summary>
		public static readonly DependencyProperty DayOfWeekTextColorProperty = DependencyPropertyEx.Register<C1Calendar, Color?>("DayOfWeekTextColor", ColorEx.Default, null, null);

		/// <summary>
		/// Gets or sets the text color of the days of week.
		/// </summary>
		public Color? DayOfWeekTextColor
		{
			get { return (Color?)GetValue(DayOfWeekTextColorProperty); }
			set { SetValue(DayOfWeekTextColorProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="CalendarType"/> property.
		/// </summary>
		public static readonly DependencyProperty CalendarTypeProperty = DependencyPropertyEx.Register<C1Calendar, CalendarType>("CalendarType", CalendarType.Default, null, (calendar, oldValue, newValue) => calendar.Refresh());

		/// <summary>
		/// Gets or sets the type of calendar used to format the dates.
		/// </summary>
		public CalendarType CalendarType
		{
			get { return (CalendarType)GetValue(CalendarTypeProperty); }
			set { SetValue(CalendarTypeProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="DayOfWeekFormat"/> property.
		/// </summary>
		public static readonly DependencyProperty DayOfWeekFormatProperty = DependencyPropertyEx.Register<C1Calendar, string>("DayOfWeekFormat", "ddd", null, null);

		/// <summary>
		/// Gets or sets the format used to display the days of week.
		/// </summary>
		public string DayOfWeekFormat
		{
			get { return (string)GetValue(DayOfWeekFormatProperty); }
			set { SetValue(DayOfWeekFormatProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="ViewMode"/> property.
		/// </summary>
		public static readonly DependencyProperty ViewModeProperty = DependencyPropertyEx.Register<C1Calendar, CalendarViewMode>("ViewMode", CalendarViewMode.Month, null, (calendar, oldValue, newValue) => calendar.OnViewModeChanged(oldValue, newValue));

		/// <summary>
		/// Gets or sets the view mode of the calendar.
		/// </summary>
		public CalendarViewMode ViewMode
		{
			get { return (CalendarViewMode)GetValue(ViewModeProperty); }
			set { SetValue(ViewModeProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="DisplayDate"/> property.
		/// </summary>
		public static readonly DependencyProperty DisplayDateProperty = DependencyPropertyEx.Register<C1Calendar, DateTime>("DisplayDate", DateTime.Today, (calendar, oldValue, newValue) => calendar.OnDisplayDateChanging(oldValue, newValue), (calendar, oldValue, newValue) => calendar.OnDisplayDateChanged(oldValue, newValue));

		/// <summary>
		/// Gets or sets the date to display.
		/// </summary>
		public DateTime DisplayDate
		{
			get { return (DateTime)GetValue(DisplayDateProperty); }
			set { SetValue(DisplayDateProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="FirstDayOfWeek"/> property.
		/// </summary>
		public static readonly DependencyProperty FirstDayOfWeekProperty = DependencyPropertyEx.Register<C1Calendar, DayOfWeek?>("FirstDayOfWeek", null, null, null);

		/// <summary>
		/// Gets or sets the day that is considered the beginning of the week.
		/// </summary>
		public DayOfWeek? FirstDayOfWeek
		{
			get { return (DayOfWeek?)GetValue(FirstDayOfWeekProperty); }
			set { SetValue(FirstDayOfWeekProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="HeaderMonthFormat"/> property.
		/// </summary>
		public static readonly DependencyProperty HeaderMonthFormatProperty = DependencyPropertyEx.Register<C1Calendar, string>("HeaderMonthFormat", null, null, null);

		/// <summary>
		/// Gets or sets the format used to display the month in the header.
		/// </summary>
		public string HeaderMonthFormat
		{
			get { return (string)GetValue(HeaderMonthFormatProperty); }
			set { SetValue(HeaderMonthFormatProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="HeaderBackgroundColor"/> property.
		/// </summary>
		public static readonly DependencyProperty HeaderBackgroundColorProperty = DependencyPropertyEx.Register<C1Calendar, Color?>("HeaderBackgroundColor", ColorEx.Default, null, (c, o, n) => c.OnHeaderBackgroundColorPropertyChanged(o, n));

		/// <summary>
		/// Gets or sets the background color of the header.
		/// </summary>
		public Color? HeaderBackgroundColor
		{
			get { return (Color?)GetValue(HeaderBackgroundColorProperty); }
			set { SetValue(HeaderBackgroundColorProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="HeaderTextColor"/> property.
		/// </summary>
		public static readonly DependencyProperty HeaderTextColorProperty = DependencyPropertyEx.Register<C1Calendar, Color?>("HeaderTextColor", ColorEx.Default, null, (c, o, n) => c.OnHeaderTextColorChanged(o, n));

		/// <summary>
		/// Gets or sets the text color of the header.
		/// </summary>
		public Color? HeaderTextColor
		{
			get { return (Color?)GetValue(HeaderTextColorProperty); }
			set { SetValue(HeaderTextColorProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="IsAnimated"/> property.
		/// </summary>
		public static readonly DependencyProperty IsAnimatedProperty = DependencyPropertyEx.Register<C1Calendar, bool>("IsAnimated", true, null, null);

		/// <summary>
		/// Gets or sets a value indicating whether the navigation and view mode changes are animated.
		/// </summary>
		public bool IsAnimated
		{
			get { return (bool)GetValue(IsAnimatedProperty); }
			set { SetValue(IsAnimatedProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="MinDate"/> property.
		/// </summary>
		public static readonly DependencyProperty MinDateProperty = DependencyPropertyEx.Register<C1Calendar, DateTime?>("MinDate", null, null, null);

		/// <summary>
		/// Gets or sets the minimum date that can be displayed.
		/// </summary>
		public DateTime? MinDate
		{
			get { return (DateTime?)GetValue(MinDateProperty); }
			set { SetValue(MinDateProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="MaxDate"/> property.
		/// </summary>
		public static readonly DependencyProperty MaxDateProperty = DependencyPropertyEx.Register<C1Calendar, DateTime?>("MaxDate", null, null, null);

		/// <summary>
		/// Gets or sets the maximum date that can be displayed.
		/// </summary>
		public DateTime? MaxDate
		{
			get { return (DateTime?)GetValue(MaxDateProperty); }
			set { SetValue(MaxDateProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="MaxSelectionCount"/> property.
		/// </summary>
		public static readonly DependencyProperty MaxSelectionCountProperty = DependencyPropertyEx.Register<C1Calendar, int>("MaxSelectionCount", 1, null, null);

		/// <summary>
		/// Gets or sets the maximum number of days that can be selected.
		/// </summary>
		public int MaxSelectionCount
		{
			get { return (int)GetValue(MaxSelectionCountProperty); }
			set { SetValue(MaxSelectionCountProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="Orientation"/> property.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty = DependencyPropertyEx.Register<C1Calendar, CalendarOrientation>("Orientation", CalendarOrientation.Horizontal, null, (calendar, oldValue, newValue) => calendar.OnOrientationChanged(oldValue, newValue));

		/// <summary>
		/// Gets or sets the navigation orientation of the calendar.
		/// </summary>
		public CalendarOrientation Orientation
		{
			get { return (CalendarOrientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="SelectedDate"/> property.
		/// </summary>
		public static readonly DependencyProperty SelectedDateProperty = DependencyPropertyEx.Register<C1Calendar, DateTime?>("SelectedDate", null, null, (calendar, oldValue, newValue) => calendar.OnSelectedDateChanged(oldValue, newValue));

		/// <summary>
		/// Gets or sets the selected date.
		/// </summary>
		public DateTime? SelectedDate
		{
			get { return (DateTime?)GetValue(SelectedDateProperty); }
			set { SetValue(SelectedDateProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="SelectedDates"/> property.
		/// </summary>
		public static readonly DependencyProperty SelectedDatesProperty = DependencyPropertyEx.Register<C1Calendar, IReadOnlyList<DateTime>>("SelectedDates", null, null, (calendar, oldValue, newValue) => calendar.OnSelectedDatesChanged(oldValue, newValue));

		/// <summary>
		/// Gets or sets the selected dates.
		/// </summary>
		public IReadOnlyList<DateTime> SelectedDates
		{
			get { return (IReadOnlyList<DateTime>)GetValue(SelectedDatesProperty); }
			set { SetValue(SelectedDatesProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="SelectionBackgroundColor"/> property.
		/// </summary>
		public static readonly DependencyProperty SelectionBackgroundColorProperty = DependencyPropertyEx.Register<C1Calendar, Color?>("SelectionBackgroundColor", ThemeEx.AccentBackground, null, null);

		/// <summary>
		/// Gets or sets the background color of the selected slots.
		/// </summary>
		public Color? SelectionBackgroundColor
		{
			get { return (Color?)GetValue(SelectionBackgroundColorProperty); }
			set { SetValue(SelectionBackgroundColorProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="SelectionTextColor"/> property.
		/// </summary>
		public static readonly DependencyProperty SelectionTextColorProperty = DependencyPropertyEx.Register<C1Calendar, Color?>("SelectionTextColor", ThemeEx.AccentForeground, null, null);

		/// <summary>
		/// Gets or sets the text color of the selected slots.
		/// </summary>
		public Color? SelectionTextColor
		{
			get { return (Color?)GetValue(SelectionTextColorProperty); }
			set { SetValue(SelectionTextColorProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="ShowNavigationButtons"/> property.
		/// </summary>
		public static readonly DependencyProperty ShowNavigationButtonsProperty = DependencyPropertyEx.Register<C1Calendar, bool>("ShowNavigationButtons", true, null, (c, o, n) => c.UpdateNavigationButtonsVisibility());

		/// <summary>
		/// Gets or sets a value indicating whether the navigation buttons are shown.
		/// </summary>
		public bool ShowNavigationButtons
		{
			get { return (bool)GetValue(ShowNavigationButtonsProperty); }
			set { SetValue(ShowNavigationButtonsProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="ShowHeader"/> property.
		/// </summary>
		public static readonly DependencyProperty ShowHeaderProperty = DependencyPropertyEx.Register<C1Calendar, bool>("ShowHeader", true, null, (c, o, n) => c.UpdateHeaderVisibility());

		/// <summary>
		/// Gets or sets a value indicating whether the header is shown.
		/// </summary>
		public bool ShowHeader
		{
			get { return (bool)GetValue(ShowHeaderProperty); }
			set { SetValue(ShowHeaderProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="FlowDirection"/> property (set by the Xamarin.Forms renderer): the view's layout
		/// direction follows it.
		/// </summary>
		public static readonly DependencyProperty FlowDirectionProperty = DependencyPropertyEx.Register<C1Calendar, FlowDirection>("FlowDirection", FlowDirection.Default, null,
			(c, o, n) => c.LayoutDirection = n == FlowDirection.RightToLeft ? global::Android.Views.LayoutDirection.Rtl : global::Android.Views.LayoutDirection.Ltr);

		/// <summary>
		/// Gets or sets the direction the calendar flows in.
		/// </summary>
		public FlowDirection FlowDirection
		{
			get { return (FlowDirection)GetValue(FlowDirectionProperty); }
			set { SetValue(FlowDirectionProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="TodayBackgroundColor"/> property.
		/// </summary>
		public static readonly DependencyProperty TodayBackgroundColorProperty = DependencyPropertyEx.Register<C1Calendar, Color?>("TodayBackgroundColor", ColorEx.Default, null, null);

		/// <summary>
		/// Gets or sets the background color of today's slot.
		/// </summary>
		public Color? TodayBackgroundColor
		{
			get { return (Color?)GetValue(TodayBackgroundColorProperty); }
			set { SetValue(TodayBackgroundColorProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="TodayTextColor"/> property.
		/// </summary>
		public static readonly DependencyProperty TodayTextColorProperty = DependencyPropertyEx.Register<C1Calendar, Color?>("TodayTextColor", ColorEx.Default, null, null);

		/// <summary>
		/// Gets or sets the text color of today's slot.
		/// </summary>
		public Color? TodayTextColor
		{
			get { return (Color?)GetValue(TodayTextColorProperty); }
			set { SetValue(TodayTextColorProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="DisabledTextColor"/> property.
		/// </summary>
		public static readonly DependencyProperty DisabledTextColorProperty = DependencyPropertyEx.Register<C1Calendar, Color?>("DisabledTextColor", ThemeEx.ForegroundColor.WithAlpha(34), null, null);

		/// <summary>
		/// Gets or sets the text color of the disabled slots.
		/// </summary>
		public Color? DisabledTextColor
		{
			get { return (Color?)GetValue(DisabledTextColorProperty); }
			set { SetValue(DisabledTextColorProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="TextSize"/> property.
		/// </summary>
		public static readonly DependencyProperty TextSizeProperty = DependencyPropertyEx.Register<C1Calendar, float>(p => p.TextSize, float.NaN, null, (c, o, n) => c._defaultFont?.OnChanged());

		/// <summary>
		/// Gets or sets the text size of the calendar.
		/// </summary>
		public float TextSize
		{
			get { return (float)GetValue(TextSizeProperty); }
			set { SetValue(TextSizeProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="Typeface"/> property.
		/// </summary>
		public static readonly DependencyProperty TypefaceProperty = DependencyPropertyEx.Register<C1Calendar, Typeface>(p => p.Typeface, Typeface.Create(Typeface.Default, TypefaceStyle.Normal), null, (c, o, n) => c._defaultFont?.OnChanged());

		/// <summary>
		/// Gets or sets the typeface of the calendar.
		/// </summary>
		public Typeface Typeface
		{
			get { return (Typeface)GetValue(TypefaceProperty); }
			set { SetValue(TypefaceProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="HeaderTextSize"/> property.
		/// </summary>
		public static readonly DependencyProperty HeaderTextSizeProperty = DependencyPropertyEx.Register<C1Calendar, float>(p => p.HeaderTextSize, float.NaN, null, (c, o, n) => c._headerFont?.OnChanged());

		/// <summary>
		/// Gets or sets the text size of the header.
		/// </summary>
		public float HeaderTextSize
		{
			get { return (float)GetValue(HeaderTextSizeProperty); }
			set { SetValue(HeaderTextSizeProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="HeaderTypeface"/> property.
		/// </summary>
		public static readonly DependencyProperty HeaderTypefaceProperty = DependencyPropertyEx.Register<C1Calendar, Typeface>(p => p.HeaderTypeface, Typeface.Create(Typeface.Default, TypefaceStyle.Normal), null, (c, o, n) => c._headerFont?.OnChanged());

		/// <summary>
		/// Gets or sets the typeface of the header.
		/// </summary>
		public Typeface HeaderTypeface
		{
			get { return (Typeface)GetValue(HeaderTypefaceProperty); }
			set { SetValue(HeaderTypefaceProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="DayOfWeekTextSize"/> property.
		/// </summary>
		public static readonly DependencyProperty DayOfWeekTextSizeProperty = DependencyPropertyEx.Register<C1Calendar, float>(p => p.DayOfWeekTextSize, float.NaN, null, (c, o, n) => c._dayOfWeekFont?.OnChanged());

		/// <summary>
		/// Gets or sets the text size of the days of week.
		/// </summary>
		public float DayOfWeekTextSize
		{
			get { return (float)GetValue(DayOfWeekTextSizeProperty); }
			set { SetValue(DayOfWeekTextSizeProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="DayOfWeekTypeface"/> property.
		/// </summary>
		public static readonly DependencyProperty DayOfWeekTypefaceProperty = DependencyPropertyEx.Register<C1Calendar, Typeface>(p => p.DayOfWeekTypeface, Typeface.Create(Typeface.Default, TypefaceStyle.Normal), null, (c, o, n) => c._dayOfWeekFont?.OnChanged());

		/// <summary>
		/// Gets or sets the typeface of the days of week.
		/// </summary>
		public Typeface DayOfWeekTypeface
		{
			get { return (Typeface)GetValue(DayOfWeekTypefaceProperty); }
			set { SetValue(DayOfWeekTypefaceProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="TodayTextSize"/> property.
		/// </summary>
		public static readonly DependencyProperty TodayTextSizeProperty = DependencyPropertyEx.Register<C1Calendar, float>(p => p.TodayTextSize, float.NaN, null, (c, o, n) => c._todayFont?.OnChanged());

		/// <summary>
		/// Gets or sets the text size of today's slot.
		/// </summary>
		public float TodayTextSize
		{
			get { return (float)GetValue(TodayTextSizeProperty); }
			set { SetValue(TodayTextSizeProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="TodayTypeface"/> property.
		/// </summary>
		public static readonly DependencyProperty TodayTypefaceProperty = DependencyPropertyEx.Register<C1Calendar, Typeface>(p => p.TodayTypeface, Typeface.Create(Typeface.Default, TypefaceStyle.Bold), null, (c, o, n) => c._todayFont?.OnChanged());

		/// <summary>
		/// Gets or sets the typeface of today's slot.
		/// </summary>
		public Typeface TodayTypeface
		{
			get { return (Typeface)GetValue(TodayTypefaceProperty); }
			set { SetValue(TodayTypefaceProperty, value); }
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the animation information about <see cref="C1Calendar"/> month view mode transition.
		/// </summary>
		public CalendarViewModeAnimation ViewModeAnimation { get; private set; }

		/// <summary>
		/// Gets the animation information about <see cref="C1Calendar"/> date navigation.
		/// </summary>
		public C1Animation NavigateAnimation { get; private set; }

		#endregion

		#region Events

		/// <summary>
		/// Occurs when the <see cref="C1Calendar" /> view mode changes.
		/// </summary>
		public event EventHandler ViewModeChanged;

		/// <summary>
		/// Occurs when the <see cref="C1Calendar" /> display date changed.
		/// </summary>
		public event EventHandler DisplayDateChanged;

		/// <summary>
		/// Occurs when the <see cref="C1Calendar" /> display date is changing.
		/// </summary>
		public event EventHandler DisplayDateChanging;

		/// <summary>
		/// Occurs when a slot for a day of week displayed in the calendar is being loaded.
		/// </summary>
		public event EventHandler<CalendarDayOfWeekSlotLoadingEventArgs> DayOfWeekSlotLoading;

		/// <summary>
		/// Occurs when a slot for a day displayed in the calendar is being loaded.
		/// </summary>
		public event EventHandler<CalendarDaySlotLoadingEventArgs> DaySlotLoading;

		/// <summary>
		/// Occurs when a slot for a month displayed in the calendar is being loaded.
		/// </summary>
		public event EventHandler<CalendarMonthSlotLoadingEventArgs> MonthSlotLoading;

		/// <summary>
		/// Occurs when a slot for a year displayed in the calendar is being loaded.
		/// </summary>
		public event EventHandler<CalendarYearSlotLoadingEventArgs> YearSlotLoading;

		/// <summary>
		/// Occurs when the <see cref="C1Calendar" /> selection is changing.
		/// </summary>
		public event EventHandler<CalendarSelectionChangingEventArgs> SelectionChanging;

		/// <summary>
		/// Occurs when the <see cref="C1Calendar" /> selection has changed.
		/// </summary>
		public event EventHandler<CalendarSelectionChangedEventArgs> SelectionChanged;

		/// <summary>
		/// Occurs when a slot for a header is being loaded.
		/// </summary>
		public event EventHandler<CalendarHeaderLoadingEventArgs> HeaderLoading;

		#endregion

		#region Event invoking

		/// <summary>
		/// Occurs when the view mode changes.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		protected internal virtual void OnViewModeChanged(EventArgs e)
		{
			if (this.ViewModeChanged != null)
			{
				this.ViewModeChanged(this, e);
			}
		}

		/// <summary>
		/// Occurs when the display date is changing.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		protected internal virtual void OnDisplayDateChanging(EventArgs e)
		{
			if (this.DisplayDateChanging != null)
			{
				this.DisplayDateChanging(this, e);
			}
		}

		/// <summary>
		/// Occurs when the display date change.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		protected internal virtual void OnDisplayDateChanged(EventArgs e)
		{
			if (this.DisplayDateChanged != null)
			{
				this.DisplayDateChanged(this, e);
			}
		}

		/// <summary>
		/// Occurs when a day slot for a day of week is being loaded.
		/// </summary>
		/// <param name="e">Contains information about the <see cref="C1Calendar"/> and the day of the week being loaded.</param>
		protected internal virtual void OnDayOfWeekSlotLoading(CalendarDayOfWeekSlotLoadingEventArgs e)
		{
			if (this.DayOfWeekSlotLoading != null)
			{
				this.DayOfWeekSlotLoading(this, e);
			}
		}

		/// <summary>
		/// Occurs when a day slot for a day is being loaded.
		/// </summary>
		/// <param name="e">Contains information about the <see cref="C1Calendar"/> and the day being loaded.</param>
		protected internal virtual void OnDaySlotLoading(CalendarDaySlotLoadingEventArgs e)
		{
			if (this.DaySlotLoading != null)
			{
				this.DaySlotLoading(this, e);
			}
		}

		/// <summary>
		/// Occurs when a slot for a month is being loaded.
		/// </summary>
		/// <param name="e">Contains information about the <see cref="C1Calendar"/> and the month being loaded.</param>
		protected internal virtual void OnMonthSlotLoading(CalendarMonthSlotLoadingEventArgs e)
		{
			if (this.MonthSlotLoading != null)
			{
				this.MonthSlotLoading(this, e);
			}
		}

		/// <summary>
		/// Occurs when a slot for a year is being loaded.
		/// </summary>
		/// <param name="e">Contains information about the <see cref="C1Calendar"/> and the year being loaded.</param>
		protected internal virtual void OnYearSlotLoading(CalendarYearSlotLoadingEventArgs e)
		{
			if (this.YearSlotLoading != null)
			{
				this.YearSlotLoading(this, e);
			}
		}

		/// <summary>
		/// Occurs when the selection is changing.
		/// </summary>
		/// <param name="e">Contains information about the <see cref="C1Calendar"/> and the selection.</param>
		protected internal virtual void OnSelectionChanging(CalendarSelectionChangingEventArgs e)
		{
			if (this.SelectionChanging != null)
			{
				this.SelectionChanging(this, e);
			}
		}

		/// <summary>
		/// Occurs when the selection change.
		/// </summary>
		/// <param name="e">Contains information about the <see cref="C1Calendar"/> and the selection.</param>
		protected internal virtual void OnSelectionChanged(CalendarSelectionChangedEventArgs e)
		{
			if (this.SelectionChanged != null)
			{
				this.SelectionChanged(this, e);
			}
		}

		/// <summary>
		/// Occurs when a slot for a header is being loaded.
		/// </summary>
		/// <param name="e">Contains information about the <see cref="C1Calendar"/> and the header being loaded.</param>
		protected internal void OnHeaderLoading(CalendarHeaderLoadingEventArgs e)
		{
			if (this.HeaderLoading != null)
			{
				this.HeaderLoading(this, e);
			}
		}

		#endregion

		#region Measure and Arrange

		/// <summary>
		/// Called when the control has to measure its content and return the size of this view.
		/// </summary>
		/// <param name="widthMeasureSpec">The size requirements for the width.</param>
		/// <param name="heightMeasureSpec">The size requirements for the height.</param>
		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			// resolve default
			if (!this.IsLoaded)
			{
				// Before attach there are no children to measure, so a fixed 400×400 dip size is
				// reported.
				this.SetMeasuredDimension((int)DefaultCalendarWidth, (int)DefaultCalendarHeight);
				return;
			}

			// get measure modes
			var widthMode = MeasureSpec.GetMode(widthMeasureSpec);
			var heightMode = MeasureSpec.GetMode(heightMeasureSpec);
			int w = MeasureSpec.GetSize(widthMeasureSpec);
			int h = MeasureSpec.GetSize(heightMeasureSpec);

			// adjust size according to padding
			if (widthMode != MeasureSpecMode.Unspecified)
			{
				// The border width is subtracted on both sides before the children are measured
				// and added back at the end.
				w -= (int)BorderWidth * 2;
				widthMeasureSpec = MeasureSpec.MakeMeasureSpec(w, widthMode);
			}
			if (heightMode != MeasureSpecMode.Unspecified)
			{
				h -= (int)BorderWidth * 2;
				heightMeasureSpec = MeasureSpec.MakeMeasureSpec(h, heightMode);
			}

			// build measurement specs
			var anyMeasureSpec = MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);

			int headerWidth = 0, headerHeight = 0;

			// measure header
			if (ShowHeader)
			{
				// get navigation buttons size
				int navigatonButtonWidth = 0, navigatonButtonHeight = 0;
				if (ShowNavigationButtons)
				{
					// Both buttons are measured exactly at their layout width (45 dip) in both
					// directions.
					var childMeasureSpec = MeasureSpec.MakeMeasureSpec(_prevButton.LayoutParameters.Width, MeasureSpecMode.Exactly);
					_prevButton.Measure(childMeasureSpec, childMeasureSpec);
					_nextButton.Measure(childMeasureSpec, childMeasureSpec);
					navigatonButtonWidth = Math.Max(_prevButton.MeasuredWidth, _nextButton.MeasuredWidth);
					navigatonButtonHeight = Math.Max(_prevButton.MeasuredHeight, _nextButton.MeasuredHeight);
				}

				// measure header panel
				_headersPanel.Measure(widthMeasureSpec, navigatonButtonHeight > 0 ? MeasureSpec.MakeMeasureSpec(navigatonButtonHeight, MeasureSpecMode.Exactly) : MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));

				// get header size
				headerWidth = Math.Max(_headersPanel.MeasuredWidth, navigatonButtonWidth * 2);
				// When the buttons are shown, the header panel was measured to their exact height.
				headerHeight = Math.Max(_headersPanel.MeasuredHeight, navigatonButtonHeight);
			}
			
			// Measure day of week (only width for horizontal orientation, for vertical orientation, computed heigth will be ignored)
			_daysOfWeekPanel.Measure(widthMeasureSpec, anyMeasureSpec);

			// Measure day slots based on computed day of week height
			var daySlotMeasureSpec = MeasureSpec.MakeMeasureSpec(h - _daysOfWeekPanel.MeasuredHeight - headerHeight, heightMode);
			// The days panel gets the height left after the header and the weekday row.
			_daysPanel.Measure(widthMeasureSpec, daySlotMeasureSpec);

			// Measure month and decade slots based on available height
			var monthMeasureSpec = MeasureSpec.MakeMeasureSpec(h - headerHeight, heightMode);
			_monthsPanel.Measure(widthMeasureSpec, monthMeasureSpec);
			_yearsPanel.Measure(widthMeasureSpec, monthMeasureSpec);

			// Measure available size
			int widthMeasured = MathEx.Max(headerWidth, _daysOfWeekPanel.MeasuredWidth, _daysPanel.MeasuredWidth);
			// An exact height is used as given. Otherwise the calendar takes at least the incoming
			// size and grows to fit the header, weekday row and days.
			int heightMeasured = heightMode == MeasureSpecMode.Exactly ? h : Math.Max(headerHeight + _daysOfWeekPanel.MeasuredHeight + _daysPanel.MeasuredHeight, h);

			// measure calendar
			this.SetMeasuredDimension(widthMeasured + (int)BorderWidth * 2, heightMeasured + (int)BorderWidth * 2);
		}

		#endregion
		#region Refresh Properties

		private void OnOrientationChanged(CalendarOrientation oldValue, CalendarOrientation newValue)
		{
			// update navigation buttons orientation
			this.UpdateNavigationButtonsOrientation();

			// refresh
			this.Refresh(true);
		}

		private void OnViewModeChanged(CalendarViewMode oldViewMode, CalendarViewMode newViewMode)
		{

			// check if something changed
			if (oldViewMode == newViewMode) return;

			// refresh headers panel
			if (_headersPanel != null)
			{
				// update visibility
				View exitElem = GetViewFromMode(oldViewMode);
				View enterElem = GetViewFromMode(newViewMode);
				UpdateViewsVisibility(exitElem, enterElem);

				// refresh
				_headersPanel.Refresh();
			}

			// update previous display date
			if (newViewMode == CalendarViewMode.Month)
			{
				// PreviousDisplayDate records the date last shown in month view. Month and year
				// slots use it for their highlight.
				this.PreviousDisplayDate = this.DisplayDate;
			}

			// invoke event
			OnViewModeChanged(new EventArgs());
		}

		private void OnDisplayDateChanging(DateTime oldValue, DateTime newValue)
		{
			this.OnDisplayDateChanging(new EventArgs());
		}

		private void OnDisplayDateChanged(DateTime oldValue, DateTime newValue)
		{
			// update previous display date
			if (this.ViewMode == CalendarViewMode.Month)
			{
				// Only month view updates this, so browsing years or decades keeps the highlight
				// on the last month shown.
				this.PreviousDisplayDate = this.DisplayDate;
			}

			// refresh
			this.Refresh(true);
			this.OnDisplayDateChanged(new EventArgs());
		}

		private void OnTextColorChanged(Color? oldValue, Color? newValue)
		{
			// refresh panels
			this.Refresh();

			// update header colors
			this.UpdateHeaderColors();
		}

		private void OnHeaderBackgroundColorPropertyChanged(Color? o, Color? n)
		{
			// update header colors
			this.UpdateHeaderColors();
		}

		private void OnHeaderTextColorChanged(Color? o, Color? n)
		{
			// update header colors
			this.UpdateHeaderColors();
		}

		private void UpdateHeaderVisibility()
		{
			// update visibility
			if (_headerView != null) _headerView.SetVisible(this.ShowHeader);
		}

		private void UpdateBackground()
		{
			// apply border
			var background = new global::Android.Graphics.Drawables.GradientDrawable();

			// set background color
			if (BackgroundColor.HasValue) background.SetColor(BackgroundColor.Value);

			// set border color and width
			if (BorderWidth > 0)
			{
				if (BorderColor.HasValue)
				{
					// A stroke is drawn only when the width is positive and a border color is set.
					background.SetStroke((int)BorderWidth, BorderColor.Value);
				}
			}

			// set background
			this.Background = background;
		}

		/// <summary>
		/// Sets the background color of the C1Calendar.
		/// </summary>
		/// <param name="color">The color of the background.</param>
		public override void SetBackgroundColor(Color color)
		{
			base.SetBackgroundColor(color);
			this.BackgroundColor = color;
		}

		private void OnBorderChanged()
		{
			// update colors
			this.UpdateBackground();

			// re-measure
			this.RequestLayout();
		}

		private void UpdateNavigationButtonsVisibility()
		{
			// update navigation buttons
			if (_prevButton != null) _prevButton.SetVisible(this.ShowNavigationButtons);
			if (_nextButton != null) _nextButton.SetVisible(this.ShowNavigationButtons);
		}

		private void UpdateNavigationButtonsColors()
		{
			// The header background falls back to the calendar background, then to transparent.
			Color backgroundColor = this.HeaderBackgroundColor ?? this.BackgroundColor ?? ColorEx.Transparent;
			Color foregroundColor = this.HeaderTextColor ?? this.TextColor ?? ThemeEx.ForegroundColor;

			// update navigation buttons background
			if (_prevButton != null)
			{
				_prevButton.SetBackground(backgroundColor);
				// A button that cannot navigate further is drawn in DisabledTextColor.
				_prevButton.SetForeground(this.CanGoBack ? foregroundColor : this.DisabledTextColor);
			}
			if (_nextButton != null)
			{
				_nextButton.SetBackground(backgroundColor);
				_nextButton.SetForeground(this.CanGoForward ? foregroundColor : this.DisabledTextColor);
			}
		}

		private void UpdateNavigationButtonsOrientation()
		{
			// Vertical navigation rotates the glyphs 90° so they point along the swipe axis.
			int rotation = this.Orientation == CalendarOrientation.Horizontal ? 0 : 90;

			// update navigation buttons rotation
			if (_prevButton != null) _prevButton.SetRenderRotation(rotation);
			if (_nextButton != null) _nextButton.SetRenderRotation(rotation);
		}

		private void UpdateHeaderColors()
		{
			// update header background
			if (_headerView != null)
			{
				Color backgroundColor = this.HeaderBackgroundColor ?? this.BackgroundColor ?? ColorEx.Transparent;
				_headerView.SetBackground(backgroundColor);
			}

			// refresh headery panel
			if (_headersPanel != null) _headersPanel.Refresh();

			// update navigation buttons colors
			this.UpdateNavigationButtonsColors();
		}

		#endregion

		#region Selection Properties

		internal IReadOnlyList<DateTime> ActualSelectedDates
		{
			get
			{
				// A shared empty array is returned when nothing is selected. Otherwise every read
				// builds a new time-stripped copy.
				if (this.SelectedDates == null) return NoSelectedDates;
				return this.SelectedDates.Select(d => d.Date).ToArray();
			}
		}

		private static readonly DateTime[] NoSelectedDates = new DateTime[0];

		private void OnSelectedDateChanged(DateTime? oldValue, DateTime? newValue)
		{
			// SelectedDate and SelectedDates each update the other. The flag stops that from
			// recursing and from raising SelectionChanged twice.
			if (!this._changingSelection)
			{
				try
				{
					this._changingSelection = true;
					// A null single date clears the whole list. Any other value replaces the list
					// with just that date, dropping a range.
					this.SelectedDates = this.SelectedDate == null ? null : new DateTime[] { this.SelectedDate.Value };
					this.Refresh(true);
					this.OnSelectionChanged(new CalendarSelectionChangedEventArgs(this.SelectedDates));
				}
				finally
				{
					this._changingSelection = false;
				}
			}
		}

		private void OnSelectedDatesChanged(IReadOnlyList<DateTime> oldValue, IReadOnlyList<DateTime> newValue)
		{
			if (!this._changingSelection)
			{
				try
				{
					this._changingSelection = true;
					var actualSelectedDates = this.ActualSelectedDates;
					// The single date follows the first entry of the time-stripped list. It
					// becomes null when the list is null or empty.
					this.SelectedDate = actualSelectedDates.Count > 0 ? actualSelectedDates[0] : (DateTime?)null;
					this.Refresh(true);
					this.OnSelectionChanged(new CalendarSelectionChangedEventArgs(this.SelectedDates));
				}
				finally
				{
					this._changingSelection = false;
				}
			}
		}

		/// <summary>
		/// A MaxSelectionCount of 0 turns tap selection off entirely. Otherwise taps alternate: the
		/// first picks a single date, and the next extends a range from SelectedDate to the tapped
		/// date. The tap after that starts over.
		/// </summary>
		private void Select(DateTime date)
		{
			if (MaxSelectionCount != 0)
			{
				if (!this._changingSelection)
				{
					try
					{
						// The guard makes the SelectedDates and SelectedDate change callbacks skip
						// their own syncing, refresh and event. One tap therefore raises
						// SelectionChanged exactly once.
						this._changingSelection = true;

						// update selected dates
						List<DateTime> selectedDates = new List<DateTime>();
						// A count of 1 always gives a single date. Any value other than 0, 1 or a
						// number above 1 (a negative count) reaches the else branch below and
						// allows a range of any length.
						if (_extendSelection && this.MaxSelectionCount != 1 && this.SelectedDate != null)
						{
							DateTime minDate, maxDate;
							DateTime currentDate = this.SelectedDate.Value.Date;
							if (this.MaxSelectionCount > 1)
							{
								// The range is capped at MaxSelectionCount days counted from the
								// anchor in either direction. Example: count 5 with the anchor on
								// the 10th gives the 10th–14th for a tap on the 20th, and the
								// 6th–10th for a tap on the 2nd.
								minDate = MathEx.Min(currentDate, MathEx.Max(currentDate.AddDays(-this.MaxSelectionCount + 1), date.Date));
								maxDate = MathEx.Max(currentDate, MathEx.Min(currentDate.AddDays(this.MaxSelectionCount - 1), date.Date));
							}
							else
							{
								minDate = MathEx.Min(date.Date, currentDate);
								maxDate = MathEx.Max(date.Date, currentDate);
							}
							// Every day from minDate to maxDate inclusive is added, so the
							// 10th–14th yields five dates.
							selectedDates.AddRange(Enumerable.Range(0, (maxDate - minDate).Days + 1).Select(i => minDate.AddDays(i)));
						}
						else
						{
							selectedDates.Add(date);
						}

						// trigger SelectionChanging event
						CalendarSelectionChangingEventArgs changingEventArgs = new CalendarSelectionChangingEventArgs(selectedDates);
						// Handlers may replace the proposed list. Whatever they leave in it is
						// what gets stored.
						this.OnSelectionChanging(changingEventArgs);

						// update selection
						this.SelectedDates = changingEventArgs.SelectedDates.Select(s => s.Date).ToArray();
						this.SelectedDate = this.SelectedDates.Count() > 0 ? this.SelectedDates.First() : (DateTime?)null;
						this.Refresh(true);

						// trigger SelectionChanged event
						this.OnSelectionChanged(new CalendarSelectionChangedEventArgs(this.SelectedDates));

						// toggle extension selection
						_extendSelection = !_extendSelection;
					}
					finally
					{
						this._changingSelection = false;
					}
				}
			}
		}
		#endregion
		#region Panel Manipulation

		private double StartOverflow
		{
			get
			{
				// At the first reachable period the start overflow is 0. That clamps drags and
				// blocks snapping toward the previous period.
				if (!this.CanGoBack) return 0d;
				if (this.ViewMode == CalendarViewMode.Month)
				{
					if (this._daysPanel == null) return 0d;
					return this._daysPanel.StartOverflow;
				}
				else if (this.ViewMode == CalendarViewMode.Year)
				{
					if (this._monthsPanel == null) return 0d;
					return this._monthsPanel.StartOverflow;
				}
				else
				{
					if (this._yearsPanel == null) return 0d;
					return this._yearsPanel.StartOverflow;
				}
			}
		}

		private double EndOverflow
		{
			get
			{
				// At the last reachable period the end overflow is 0, which blocks dragging and
				// snapping forward.
				if (!this.CanGoForward) return 0d;
				if (this.ViewMode == CalendarViewMode.Month)
				{
					if (this._daysPanel == null) return 0d;
					return this._daysPanel.EndOverflow;
				}
				else if (this.ViewMode == CalendarViewMode.Year)
				{
					if (this._monthsPanel == null) return 0d;
					return this._monthsPanel.EndOverflow;
				}
				else
				{
					if (this._yearsPanel == null) return 0d;
					return this._yearsPanel.EndOverflow;
				}
			}
		}

		private double GetTranslate()
		{
			if (this.ViewMode == CalendarViewMode.Month) return GetTranslate(this._daysPanel);
			else if (this.ViewMode == CalendarViewMode.Year) return GetTranslate(this._monthsPanel);
			else return GetTranslate(this._yearsPanel);
		}

		private void TranslateTo(double translate)
		{
			// NaN is rejected here because it would otherwise spread into the render translation
			// of every panel.
			if (double.IsNaN(translate))
			{
				throw new ArgumentException();
			}

			// update header translation
			if (_headersPanel != null)
			{
				// get header relative translation
				double relativeTranslate = translate > 0 ? this.StartOverflow : this.EndOverflow;
				// The header slides by the same fraction of its own size as the content has moved
				// of its overflow. Example: with overflow 400, translate 200 and header width 300,
				// the header shifts 150. A negative translate is divided by EndOverflow, which
				// keeps the sign. An overflow of zero leaves the header at rest instead of
				// dividing by zero.
				double headerTranslate = relativeTranslate != 0 ? translate / relativeTranslate : 0;

				// set header translation
				TranslateTo(_headersPanel, this.Orientation == CalendarOrientation.Horizontal ? _headersPanel.GetActualWidth() * headerTranslate : _headersPanel.GetActualHeight() * headerTranslate);
			}

			if (this.ViewMode == CalendarViewMode.Month && _daysOfWeekPanel != null && _daysPanel != null)
			{
				// In horizontal mode the weekday row spans three weeks of columns and slides with
				// the days. In vertical mode it stays fixed while the weeks scroll underneath it.
				if (this.Orientation == CalendarOrientation.Horizontal) TranslateTo(_daysOfWeekPanel, translate);
				TranslateTo(_daysPanel, translate);
			}
			else if (this.ViewMode == CalendarViewMode.Year && _monthsPanel != null)
			{
				TranslateTo(_monthsPanel, translate);
			}
			else if (this.ViewMode == CalendarViewMode.Decade && _yearsPanel != null)
			{
				TranslateTo(_yearsPanel, translate);
			}
		}

		private double GetTranslate(View view)
		{
			if (this.Orientation == CalendarOrientation.Vertical) return view.GetRenderTranslateY();
			return view.GetRenderTranslateX();
		}

		private void TranslateTo(View view, double translate)
		{
			if (this.Orientation == CalendarOrientation.Vertical) view.SetRenderTranslateY(translate);
			else view.SetRenderTranslateX(translate);
		}

		/// <summary>
		/// Runs on every render tick to settle a released swipe. It does nothing during a drag,
		/// during GoBackAsync or GoForwardAsync animations, or after disposal, so it never competes
		/// with those translations.
		/// </summary>
		private void OnRendering(object sender, EventArgs e)
		{
			// don't do anything if not loaded or manipulating
			if (IsLoaded && !_manipulating && !_animating && !this._hasBeenDisposed)
			{
				double translate = GetTranslate();

				// check if translating
				if (translate != 0)
				{
					// snap start
					if (translate > this.StartOverflow / 2)
					{
						// Each tick closes one eighth of the remaining gap. Example: with
						// StartOverflow 400 and translate 300 the step is (400 − 300) / 8 = 12.5,
						// so the next frame sits at 312.5.
						double deltaTranslate = (this.StartOverflow - translate) / SnapAcceleration;
						// When a step drops below 0.1 px (within 0.8 px of the target), the offset
						// is set exactly and the date moves. Changing DisplayDate refreshes the
						// panels, and that resets the translation to 0, so this branch does not
						// fire twice.
						if (Math.Abs(deltaTranslate) < Epsilon)
						{
							TranslateTo(this.StartOverflow);
							this.GoBack();
						}
						else
						{
							TranslateTo(translate + deltaTranslate);
						}
					}

					// snap end
					else if (-translate > this.EndOverflow / 2)
					{
						// This mirrors the start case. Translate is negative here, so EndOverflow
						// + translate is the distance still left to -EndOverflow.
						double deltaTranslate = (this.EndOverflow + translate) / SnapAcceleration;
						if (Math.Abs(deltaTranslate) < Epsilon)
						{
							TranslateTo(-this.EndOverflow);
							this.GoForward();
						}
						else
						{
							TranslateTo(translate - deltaTranslate);
						}
					}

					// snap back
					else
					{
						// Neither half-way mark has been passed, so the offset decays toward zero
						// by one eighth per tick and no navigation happens.
						double deltaTranslate = translate / SnapAcceleration;
						if (Math.Abs(deltaTranslate) < Epsilon)
						{
							TranslateTo(0);
						}
						else
						{
							TranslateTo(translate - deltaTranslate);
						}
					}
				}
			}
		}

		#endregion

		#region Navigation Animation

		private async Task AnimateBack()
		{
			// d runs from 0 to 1 with the easing applied, moving the offset from 0 to
			// StartOverflow.
			await C1Animation.AnimateAsync(this.NavigateAnimation.Duration, this.NavigateAnimation.StartDelay, this.NavigateAnimation.Easing,
				(d) => {
					if(!this._hasBeenDisposed)
						TranslateTo(d * this.StartOverflow);
				});
		}

		private async Task AnimateForward()
		{
			await C1Animation.AnimateAsync(this.NavigateAnimation.Duration, this.NavigateAnimation.StartDelay, this.NavigateAnimation.Easing,
				(d) => {
					// The offset is negative so the content slides toward the start, bringing the
					// next period into view.
					if (!this._hasBeenDisposed)
						TranslateTo(d * -this.EndOverflow);
				});
		}

		#endregion

		#region View Mode Animation

		private View GetViewFromMode(CalendarViewMode mode)
		{
			switch (mode)
			{
				case CalendarViewMode.Year:
					return _yearView;
				case CalendarViewMode.Month:
					return _monthView;
				default:
					return _decadeView;
			}
		}

		private async Task AnimateOut(View exitElem, bool forward)
		{
			double from, to;
			// The out and in halves each take half the configured duration. With the 400 ms
			// default, each half lasts 200 ms per mode level.
			TimeSpan duration = TimeSpan.FromTicks(this.ViewModeAnimation.Duration.Ticks / 2);

			// get from, to & easing
			if (this.ViewModeAnimation.AnimationMode == CalendarViewModeAnimationMode.ZoomOutIn || forward)
			{
				// forward animation is zoom out-in
				from = 1.0;
				// Scale is interpolated in log space. With ScaleFactor 8 the midpoint (d = 0.5) is
				// 1/√8 ≈ 0.354 rather than the linear 0.5625. Taking the logarithm requires
				// ScaleFactor to be above zero.
				to = 1 / this.ViewModeAnimation.ScaleFactor;
			}
			else
			{
				// backward animation is zoom in-out
				from = 1.0;
				to = this.ViewModeAnimation.ScaleFactor;
			}

			// set layer type to hardware accelerated
			var oldLayerType = exitElem.LayerType;
			// The view is given a hardware layer only for the animation. Its previous layer type
			// is restored afterward unless the control was disposed in the meantime.
			if (IsHardwareAccelerated) exitElem.SetLayerType(LayerType.Hardware, null);

			// animate
			await C1Animation.AnimateAsync(
				duration,
				this.ViewModeAnimation.StartDelay,
				ViewModeAnimation.EasingIn,
				(d) =>
				{
					// calculate geometric average of source and destination values: x(t) = exp( ln(A) + [ ln(B) - ln(A) ] * t )
					var scale = Math.Exp(Math.Log(@from) + (Math.Log(to) - Math.Log(@from)) * d);

					// update scale
					exitElem.SetRenderScale(scale, scale);

					// update alpha
					exitElem.SetAlpha(1 - d);
				});

			// restore previous layer type
			if (_hasBeenDisposed) return;
			if (IsHardwareAccelerated) exitElem.SetLayerType(oldLayerType, null);
		}

		private async Task AnimateIn(View enterElem, bool forward)
		{
			double from, to;
			TimeSpan duration = TimeSpan.FromTicks(ViewModeAnimation.Duration.Ticks / 2);

			// Only a forward Zoom brings the new view in from ScaleFactor down to 1. Every other
			// case grows it from 1/ScaleFactor up to 1, using the same log-space interpolation.
			if (ViewModeAnimation.AnimationMode == CalendarViewModeAnimationMode.Zoom && forward)
			{
				// forward animation is zoom in
				from = this.ViewModeAnimation.ScaleFactor;
				to = 1.0;
			}
			else
			{
				from = 1 / this.ViewModeAnimation.ScaleFactor;
				to = 1.0;
			}

			// set layer type to hardware accelerated
			var oldLayerType = enterElem.LayerType;
			if (IsHardwareAccelerated) enterElem.SetLayerType(LayerType.Hardware, null);

			// animate
			await C1Animation.AnimateAsync(
				duration,
				this.ViewModeAnimation.StartDelay,
				ViewModeAnimation.EasingOut,
				(d) =>
				{
					// calculate geometric average of source and destination values: x(t) = exp( ln(A) + [ ln(B) - ln(A) ] * t )
					var scale = System.Math.Exp(System.Math.Log(from) + (System.Math.Log(to) - System.Math.Log(from)) * d);

					// update scale
					enterElem.SetRenderScale(scale, scale);

					// update alpha
					enterElem.SetAlpha(d);
				});

			// restore previous layer type
			if (_hasBeenDisposed) return;
			if (IsHardwareAccelerated) enterElem.SetLayerType(oldLayerType, null);
		}

		private void UpdateViewsVisibility(View exitElem, View enterElem)
		{
			// The entering view is made visible and opaque before AnimateIn starts driving its
			// alpha up from 0.
			enterElem.SetVisible(true);
			enterElem.SetAlpha(1);
			enterElem.SetUserInteractionEnabled(true);

			// The exiting view only becomes transparent and non-interactive. It is not hidden
			// here.
			exitElem.SetAlpha(0);
			exitElem.SetUserInteractionEnabled(false);
		}

		#endregion

		#region Touch Handling

		private CalendarSlotInfo GetSlotFromPoint(C1TappedEventArgs e)
		{
			CalendarSlotPresenter slotPresenter = e.HitTest<CalendarSlotPresenter>();
			if (slotPresenter == null) return null;
			return slotPresenter.Slot;
		}

		private async void OnTapped(object sender, C1TappedEventArgs e)
		{
			// get slot from location
			var slot = this.GetSlotFromPoint(e);

			// Disabled slots, meaning those outside MinDate/MaxDate, ignore taps.
			if (slot == null || !slot.IsEnabled) return;

			// select day
			CalendarDaySlotInfo dayInfo = slot as CalendarDaySlotInfo;
			if (dayInfo != null)
			{
				this.PlayClickSound();

				// select tapped date
				this.Select(dayInfo.Date);
				e.Handled = true;

				// if day is not within display date, go to previous/next month
				if (dayInfo.IsAdjacent)
				{
					// A tap on a day from a neighboring month selects it first and then navigates
					// one month toward it.
					if (dayInfo.Date < this.DisplayDate)
						await GoBackAsync();
					else
						await GoForwardAsync();
				}

				// done
				return;
			}

			// select day of week
			CalendarDayOfWeekSlotInfo dayOfWeekInfo = slot as CalendarDayOfWeekSlotInfo;
			// Weekday cells accept the tap but take no action.
			if (dayOfWeekInfo != null)
			{
				return;
			}

			// select month
			CalendarMonthSlotInfo monthInfo = slot as CalendarMonthSlotInfo;
			// The current day is clamped to the length of the tapped month. Example: a display
			// date of January 31 opens February on its 28th or 29th.
			if (monthInfo != null)
			{
				this.PlayClickSound();

				// go to month view with display date defaulted with selected month
				await this.ChangeViewModeAsync(
					CalendarViewMode.Month, 
					new DateTime(monthInfo.Year, monthInfo.Month, Math.Max(0, Math.Min(DateTime.DaysInMonth(monthInfo.Year, monthInfo.Month), this.ActualDisplayDate.Day))), 
					this.IsAnimated
				);

				// done
				return;
			}

			// select year
			CalendarYearSlotInfo yearInfo = slot as CalendarYearSlotInfo;
			if (yearInfo != null)
			{
				this.PlayClickSound();

				// go to year view with display date defaulted with selected year
				await this.ChangeViewModeAsync(
					CalendarViewMode.Year,
					new DateTime(yearInfo.Year, this.ActualDisplayDate.Month, Math.Min(DateTime.DaysInMonth(yearInfo.Year, this.ActualDisplayDate.Month), this.ActualDisplayDate.Day)),
					this.IsAnimated
				);

				// done
				return;
			}

			// select header
			CalendarHeaderSlotInfo headerInfo = slot as CalendarHeaderSlotInfo;
			if (headerInfo != null)
			{
				// change view mode to next
				CalendarViewMode viewMode = (CalendarViewMode)(((int)this.ViewMode + 1) % 3);
				if ((int)viewMode - (int)this.ViewMode > 0)
					this.PlayNavigationDownSound();
				else
					this.PlayNavigationUpSound();
				await this.ChangeViewModeAsync(viewMode, animate: this.IsAnimated);

				// done
				return;
			}
		}

		private void PlayClickSound()
		{
			this.PlaySoundEffect(SoundEffects.Click);
		}

		private void PlayNavigationDownSound()
		{
			this.PlaySoundEffect(SoundEffects.NavigationDown);
		}

		private void PlayNavigationUpSound()
		{
			this.PlaySoundEffect(SoundEffects.NavigationUp);
		}

		private async void OnPrevClick(object sender, EventArgs e)
		{
			await GoBackAsync(this.IsAnimated);
		}

		private async void OnNextClick(object sender, EventArgs e)
		{
			await GoForwardAsync(this.IsAnimated);
		}

		private void OnDragPreview(object sender, C1DragPreviewEventArgs e)
		{
			// A drag starts only after 8 units of movement (the same constant that divides each
			// snap step) and is locked to the navigation axis.
			e.InitialThreshold = SnapAcceleration;
			e.Mode = this.Orientation == CalendarOrientation.Horizontal ? C1DragHelperMode.Horizontal : C1DragHelperMode.Vertical;
		}

		private void OnDragStarted(object sender, C1DragStartedEventArgs e)
		{
			// While this is set, OnRendering does not snap. OnDragCompleted clears it.
			_manipulating = true;
			// Starting from the current offset lets a drag catch a panel that is still snapping,
			// without a jump.
			_startingTranslation = GetTranslate();
		}

		private void OnDragDelta(object sender, C1DragDeltaEventArgs e)
		{
			var delta = this.Orientation == CalendarOrientation.Vertical ? e.CumulativeTranslation.Y : e.CumulativeTranslation.X;
			var translate = _startingTranslation + delta;
			// The applied offset is clamped to [-EndOverflow, StartOverflow]. At a navigation
			// limit the matching bound is 0, so the panel cannot be pulled toward a period that
			// CanGoBack or CanGoForward rules out.
			TranslateTo(Math.Min(this.StartOverflow, Math.Max(-this.EndOverflow, translate)));

			if (e.IsInertial)
			{
				// During inertia the unclamped value is tested. A fling that would carry past a
				// full period therefore ends the drag, and OnRendering then snaps and navigates.
				if (translate > this.StartOverflow || -translate > this.EndOverflow)
				{
					e.Complete();
				}
			}
		}

		private void OnDragInertiaStarted(object sender, C1DragInertiaStartedEventArgs e)
		{
			// just keep moving
		}

		private void OnDragCompleted(object sender, C1DragCompletedEventArgs e)
		{
			_manipulating = false;
		}

		#endregion

		#region Panel support

		internal View GetDaySlot(DateTime date, bool isAdjacentDay)
		{
			// get content
			CalendarDaySlotLoadingEventArgs e = new CalendarDaySlotLoadingEventArgs(date, isAdjacentDay, () =>
			{
				// This factory builds the default text cell. The view returned is whatever the
				// event args hold after DaySlotLoading handlers have run.
				View c = null;
				if (c == null)
				{
					var t = new TextView(this.Context);
					t.SetText(date.Day.ToString());
					t.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
					t.SetMargin(this.DayPadding);
					t.SetLineBreakMode(LineBreakModeEx.Clip);

					DateTime today = DateTime.Today;
					// Today's cell uses the cascaded today font, and every other day uses the
					// calendar font.
					C1Font font = date.Date == today ? _actualTodayFont : _defaultFont;
					t.SetFont(font);

					c = t;
				}
				return c;
			});
			this.OnDaySlotLoading(e);
			return e.DaySlot;
		}

		internal View GetDayOfWeekSlot(DayOfWeek dayOfWeek, bool isWeekend)
		{
			// get content
			CalendarDayOfWeekSlotLoadingEventArgs e = new CalendarDayOfWeekSlotLoadingEventArgs(dayOfWeek, isWeekend, () =>
			{
				View c = null;
				if (c == null)
				{
					string dayOfWeekFormat = this.DayOfWeekFormat;
					string text = DayOfWeekEx.ToString(dayOfWeek, dayOfWeekFormat, this.DateTimeFormat);
					TextView t = new TextView(this.Context);
					t.SetText(text);
					t.SetLineBreakMode(LineBreakModeEx.Clip);
					t.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
					t.SetFont(_actualDayOfWeekFont);
					c = t;
				}
				return c;
			});
			this.OnDayOfWeekSlotLoading(e);
			return e.DayOfWeekSlot;
		}

		internal View GetMonthSlot(int year, int month)
		{
			// get content
			CalendarMonthSlotLoadingEventArgs e = new CalendarMonthSlotLoadingEventArgs(year, month, () =>
			{
				// Month cells show the abbreviated month name under the active calendar format.
				string text = new DateTime(year, month, 1).ToString(MONTH_FORMAT, this.DateTimeFormat);
				TextView t = new TextView(this.Context);
				t.SetText(text);
				t.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
				t.SetFont(_defaultFont);
				return t;
			});
			this.OnMonthSlotLoading(e);
			return e.MonthSlot;
		}

		internal View GetYearSlot(int year, bool isAdyacentYear)
		{
			// get content
			CalendarYearSlotLoadingEventArgs e = new CalendarYearSlotLoadingEventArgs(year, isAdyacentYear, () =>
			{
				// create text of year
				TextView t = new TextView(this.Context);
				DateTime date = new DateTime(year, 1, 1);
				// The era specifier "g" is added only for calendars with more than one era, such
				// as the Japanese calendar, where the year number alone is ambiguous.
				string format = this.DateTimeFormat.Calendar.Eras.Length > 1 ? YEAR_FORMAT_WITH_ERA : YEAR_FORMAT;
				t.SetText(date.ToString(format, this.DateTimeFormat));
				t.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
				t.SetFont(_defaultFont);
				return t;
			});
			this.OnYearSlotLoading(e);
			return e.YearSlot;
		}

		internal View GetHeaderSlot(DateTime date, CalendarViewMode viewMode)
		{
			// get content
			CalendarHeaderLoadingEventArgs e = new CalendarHeaderLoadingEventArgs(date, viewMode, () =>
			{
				// get text
				string text = "";
				if (viewMode == CalendarViewMode.Month)
				{
					// A blank or whitespace HeaderMonthFormat falls back to the culture's
					// year-month pattern, with the era prefix added under the same rule.
					string monthFormat = !string.IsNullOrWhiteSpace(this.HeaderMonthFormat) ? this.HeaderMonthFormat :
						this.DateTimeFormat.Calendar.Eras.Length > 1 ? "g" + this.DateTimeFormat.YearMonthPattern : this.DateTimeFormat.YearMonthPattern;
					text = date.ToString(monthFormat, this.DateTimeFormat);
				}
				else if (viewMode == CalendarViewMode.Year)
				{
					string format = this.DateTimeFormat.Calendar.Eras.Length > 1 ? YEAR_FORMAT_WITH_ERA : YEAR_FORMAT;
					text = date.ToString(format, this.DateTimeFormat);
				}
				else if (viewMode == CalendarViewMode.Decade)
				{
					string format = this.DateTimeFormat.Calendar.Eras.Length > 1 ? YEAR_FORMAT_WITH_ERA : YEAR_FORMAT;
					text = string.Format("{0}-{1}", date.ToString(format, this.DateTimeFormat), date.AddYears(9).ToString(format, this.DateTimeFormat));
				}
				TextView t = new TextView(this.Context);
				t.SetText(text);
				t.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
				t.SetFont(_actualHeaderFont);
				return t;
			});
			this.OnHeaderLoading(e);
			return e.HeaderSlot;
		}

		internal IEnumerable<CalendarDayOfWeekSlotInfo> GetDayOfWeekSlots()
		{
			DayOfWeek firstDayOfWeek = this.ActualFirstDayOfWeek;
			if (this.Orientation == CalendarOrientation.Vertical)
			{
				// The vertical weekday row is a single fixed set of seven columns starting at the
				// first day of week.
				for (int i = 0; i < 7; i++)
				{
					yield return new CalendarDayOfWeekSlotInfo(this)
					{
						Row = 0,
						Column = i,
						DayOfWeek = (DayOfWeek)(((int)firstDayOfWeek + i) % 7),
						Month = this.ActualDisplayDate.Month,
						Year = this.ActualDisplayDate.Year
					};
				}
			}
			else
			{
				// The horizontal weekday row spans 21 columns (-7..13) to line up with the three
				// month blocks. Adding 7 keeps the operand of % non-negative. Example: with Monday
				// first and i = -7, (1 − 7 + 7) % 7 = 1, which is Monday.
				for (int i = -7; i < 14; i++)
				{
					yield return new CalendarDayOfWeekSlotInfo(this)
					{
						Row = 0,
						Column = i,
						DayOfWeek = (DayOfWeek)(((int)firstDayOfWeek + i + 7) % 7),
						Month = this.ActualDisplayDate.Month,
						Year = this.ActualDisplayDate.Year
					};
				}
			}
		}

		internal IEnumerable<CalendarDaySlotInfo> GetDaysSlots(bool includeAdjacents = false)
		{
			// get first date in view
			DateTime displayDate = this.ActualDisplayDate;
			DayOfWeek firstDayOfWeek = this.ActualFirstDayOfWeek;
			int year = displayDate.Year;
			int month = displayDate.Month;
			DateTime firstDayOfMonth = new DateTime(year, month, 1);
			// The grid starts on the configured first day of week, on or before the 1st. Example:
			// a month that begins on Wednesday, with weeks starting Sunday, starts its grid three
			// days earlier.
			DateTime start = GetFirstDateOfWeek(firstDayOfMonth, firstDayOfWeek);
			DateTime prevMonth = displayDate.AddMonths(-1);
			DateTime nextMonth = displayDate.AddMonths(1);
			DateTime startPrevMonth = GetFirstDateOfWeek(new DateTime(prevMonth.Year, prevMonth.Month, 1), firstDayOfWeek);
			DateTime firstDayOfNextMonth = new DateTime(nextMonth.Year, nextMonth.Month, 1);
			// Each neighboring month gets its own grid start computed the same way. Horizontal
			// mode uses these for its side blocks, and vertical mode uses them for its row
			// offsets.
			DateTime startNextMonth = GetFirstDateOfWeek(firstDayOfNextMonth, firstDayOfWeek);

			// create slots
			if (this.Orientation == CalendarOrientation.Vertical)
			{
				// get vertical start index based on horizontal start index
				int offset = (start - startPrevMonth).Days / 7;

				// get total weeks
				int totalweeks = (startNextMonth - start).Days / 7 + 6;

				// create slots
				DateTime current = startPrevMonth;
				// Vertical mode yields one continuous run of weeks starting at the previous
				// month's grid start, with rows before the current month numbered negatively.
				// Example: if that start is 5 weeks before the current start, rows begin at -5.
				// totalweeks adds six rows past the next month's grid start so the next month is
				// fully covered.
				for (int row = -offset; row < totalweeks; row++)
				{
					for (int col = 0; col < 7; col++)
					{
						// In this continuous run, every date outside the displayed month counts as
						// adjacent, including all days of the previous and next months.
						yield return new CalendarDaySlotInfo(this)
						{
							Row = row,
							Column = col,
							Date = current,
							IsAdjacent = current.Month != displayDate.Month
						};
						current = current.AddDays(1);
					}
				}
			}
			else
			{
				// prev month
				DateTime current = startPrevMonth;
				// Horizontal mode places three independent 6×7 blocks side by side: columns -7..-1
				// for the previous month, 0..6 for the current one and 7..13 for the next. Each
				// block always holds 42 days, so a date can appear in two blocks.
				for (int row = 0; row < 6; row++)
				{
					for (int col = -7; col < 0; col++)
					{
						yield return new CalendarDaySlotInfo(this)
						{
							Row = row,
							Column = col,
							Date = current,
							IsAdjacent = current.Month != prevMonth.Month
						};
						current = current.AddDays(1);
					}
				}

				// current month
				current = start;
				for (int row = 0; row < 6; row++)
				{
					for (int col = 0; col < 7; col++)
					{
						yield return new CalendarDaySlotInfo(this)
						{
							Row = row,
							Column = col,
							Date = current,
							IsAdjacent = current.Month != displayDate.Month
						};
						current = current.AddDays(1);
					}
				}

				// next month
				current = startNextMonth;
				for (int row = 0; row < 6; row++)
				{
					for (int col = 7; col < 14; col++)
					{
						yield return new CalendarDaySlotInfo(this)
						{
							Row = row,
							Column = col,
							Date = current,
							IsAdjacent = current.Month != nextMonth.Month
						};
						current = current.AddDays(1);
					}
				}
			}
		}

		private static DateTime GetFirstDateOfWeek(DateTime date, DayOfWeek firstDayOfWeek)
		{
			// This steps back at most six days to reach the requested first day of week.
			while (date.DayOfWeek != firstDayOfWeek)
			{
				date = date.AddDays(-1);
			}
			return date;
		}

		internal IEnumerable<CalendarMonthSlotInfo> GetMonthsSlots()
		{
			if (this.Orientation == CalendarOrientation.Vertical)
			{
				for (int row = -3; row < 6; row++)
				{
					for (int col = 0; col < 4; col++)
					{
						// Vertical rows -3..5 hold three years, each as Jan–Apr, May–Aug and
						// Sep–Dec. (row + 3) % 3 keeps the index positive. Example: row -2 gives
						// (1 % 3) × 4 + col + 1, which is months 5–8 of the previous year.
						int month = (row + 3) % 3 * 4 + col + 1;
						int year = this.ActualDisplayDate.Year + (row < 0 ? -1 : (row < 3 ? 0 : 1));
						yield return new CalendarMonthSlotInfo(this)
						{
							Row = row,
							Column = col,
							Month = month,
							Year = year
						};
					}
				}
			}
			else
			{
				for (int row = 0; row < 3; row++)
				{
					for (int col = -4; col < 8; col++)
					{
						// Horizontal columns -4..7 hold three years side by side, and (col + 4) %
						// 4 maps each column into 0..3. Example: row 1, column -3 gives c = 1 and
						// month 6 of the previous year.
						int c = (col + 4) % 4;
						int month = row * 4 + c + 1;
						int year = this.ActualDisplayDate.Year + (col < 0 ? -1 : (col < 4 ? 0 : 1));
						yield return new CalendarMonthSlotInfo(this)
						{
							Row = row,
							Column = col,
							Month = month,
							Year = year
						};
					}
				}
			}
		}

		internal IEnumerable<CalendarYearSlotInfo> GetYearSlots()
		{
			DateTime date = this.ActualDisplayDate;
			int currentYear = date.Year;
			int currentDecade = GetDecade(currentYear);
			// Each year block starts on the multiple of four at or below its decade start.
			// Example: 2023 is in decade 2020, whose block runs 2020–2031, while the previous
			// decade's block starts at 2008.
			int start = GetFirstYear(currentDecade);
			int offset = GetFirstYear(currentDecade - 10);
			int startNextDecade = GetFirstYear(currentDecade + 10);

			// create slots
			if (this.Orientation == CalendarOrientation.Vertical)
			{
				// get vertical start index based on horizontal start index
				int indexOffset = (start - offset) / 4;

				// get total rows
				int totalRows = (startNextDecade - start) / 4 + 3;

				// create slots
				int year = offset;
				// Vertical mode runs one continuous sequence of years from the previous block's
				// start. Example for decade 2020: offset 2008, start 2020 and next 2028 give 3
				// rows before row 0, and (2028 − 2020) / 4 + 3 = 5 rows from row 0.
				for (int row = -indexOffset; row < totalRows; row++)
				{
					for (int col = 0; col < 4; col++)
					{
						yield return new CalendarYearSlotInfo(this)
						{
							Row = row,
							Column = col,
							Year = year,
							IsInDecade = GetDecade(year) == currentDecade
						};
						year++;
					}
				}
			}
			else
			{
				// prev years
				int year = offset;
				// Horizontal mode lays out three 3×4 blocks at columns -4..-1, 0..3 and 4..7. Each
				// block starts at its own GetFirstYear; for decade 2020 the starts are 2008, 2020
				// and 2028.
				for (int row = 0; row < 3; row++)
				{
					for (int col = -4; col < 0; col++)
					{
						yield return new CalendarYearSlotInfo(this)
						{
							Row = row,
							Column = col,
							Year = year,
							IsInDecade = GetDecade(year) == currentDecade - 10
						};
						year++;
					}
				}

				// current years
				year = start;
				for (int row = 0; row < 3; row++)
				{
					for (int col = 0; col < 4; col++)
					{
						yield return new CalendarYearSlotInfo(this)
						{
							Row = row,
							Column = col,
							Year = year,
							IsInDecade = GetDecade(year) == currentDecade
						};
						year++;
					}
				}

				// next years
				year = startNextDecade;
				for (int row = 0; row < 3; row++)
				{
					for (int col = 4; col < 8; col++)
					{
						yield return new CalendarYearSlotInfo(this)
						{
							Row = row,
							Column = col,
							Year = year,
							IsInDecade = GetDecade(year) == currentDecade + 10
						};
						year++;
					}
				}
			}
		}

		private const int YEAR_COLUMNS = 4;
		private const int YEAR_ROWS = 3;

		private const int DECADE_COLUMNS = YEAR_COLUMNS;
		private const int DECADE_ROWS = YEAR_ROWS;

		private int GetFirstYear(int currentYear)
		{
			// This rounds down to a multiple of four, the row width of the year grid. Example:
			// 2023 becomes 2020 and 2010 becomes 2008.
			return currentYear - currentYear % 4;
		}

		private static int GetDecade(int currentYear)
		{
			// Integer division rounds a positive year down to its decade, so 2023 becomes 2020.
			return (currentYear / 10) * 10;
		}

		internal IEnumerable<CalendarHeaderSlotInfo> GetHeaders()
		{
			// get dates
			DateTime currentDate; 
			DateTime nextDate;
			DateTime prevDate;
			if (this.ViewMode == CalendarViewMode.Month)
			{
				currentDate = new DateTime(this.ActualDisplayDate.Year, this.ActualDisplayDate.Month, 1);
				prevDate = currentDate.AddMonths(-1);
				nextDate = currentDate.AddMonths(1);
			}
			else if(this.ViewMode == CalendarViewMode.Year)
			{
				currentDate = new DateTime(this.ActualDisplayDate.Year, 1, 1);
				prevDate = currentDate.AddYears(-1);
				nextDate = currentDate.AddYears(1);
			}
			else
			{
				// The decade header starts at year / 10 × 10. Its text spans that year to nine
				// years later, so 2023 shows 2020–2029.
				currentDate = new DateTime((this.ActualDisplayDate.Year / 10) * 10, 1, 1);
				prevDate = currentDate.AddYears(-10);
				nextDate = currentDate.AddYears(10);
			}

			// create headers
			if (this.Orientation == CalendarOrientation.Vertical)
			{
				// Previous, current and next headers sit at offsets -1, 0 and 1 along the
				// navigation axis so the header strip can slide with a swipe.
				yield return new CalendarHeaderSlotInfo(this) { Row = -1, Column = 0, Date = prevDate };
				yield return new CalendarHeaderSlotInfo(this) { Row = 0, Column = 0, Date = currentDate };
				yield return new CalendarHeaderSlotInfo(this) { Row = 1, Column = 0, Date = nextDate };
			}
			else
			{
				yield return new CalendarHeaderSlotInfo(this) { Row = 0, Column = -1, Date = prevDate };
				yield return new CalendarHeaderSlotInfo(this) { Row = 0, Column = 0, Date = currentDate };
				yield return new CalendarHeaderSlotInfo(this) { Row = 0, Column = 1, Date = nextDate };
			}
		}

		#endregion

		#region IComponent

		/// <summary>
		/// Gets or sets the site of the component.
		/// </summary>
		public ISite Site { get; set; }

		/// <summary>
		/// Occurs when the component is disposed.
		/// </summary>
		public event EventHandler Disposed;

		/// <summary>
		/// Releases the resources used by the calendar.
		/// </summary>
		/// <param name="disposing">Whether managed resources are being released.</param>
		protected override void Dispose(bool disposing)
		{
			// The UI is torn down and the flag set before base disposal, so pending awaits that
			// resume see _hasBeenDisposed and stop.
			FinalizeUI();
			_hasBeenDisposed = true;
			base.Dispose(disposing);
			Disposed?.Invoke(this, new EventArgs());
		}

		#endregion

		#region Classes

		/// <summary>
		/// Contains information about a <see cref="C1Calendar"/> cell.
		/// </summary>
		public abstract class CalendarSlotInfo
		{
			internal CalendarSlotInfo(C1Calendar calendar)
			{
				this.Calendar = calendar;
			}

			/// <summary>
			/// Gets the <see cref="C1Calendar"/> that contains the day of week slot.
			/// </summary>
			internal C1Calendar Calendar { get; private set; }

			/// <summary>
			/// Gets the row index of the cell containing the day slot.
			/// </summary>
			internal int Row { get; set; }

			/// <summary>
			/// Gets the column index of the cell containing the day slot.
			/// </summary>
			internal int Column { get; set; }

			/// <summary>
			/// Gets a value indicating if slot is enabled.
			/// </summary>
			internal virtual bool IsEnabled { get { return true; } }
		}

		/// <summary>
		/// Contains information about a <see cref="C1Calendar"/> day of week cell.
		/// </summary>
		public class CalendarDayOfWeekSlotInfo : CalendarMonthSlotInfo
		{
			internal CalendarDayOfWeekSlotInfo(C1Calendar calendar) : base(calendar)
			{
			}

			#region Public Properties

			/// <summary>
			/// Gets the day of week.
			/// </summary>
			internal DayOfWeek DayOfWeek { get; set; }

			internal override Color? Background
			{
				get
				{
					// An unset weekday background is transparent, and unset weekday text falls
					// back to the calendar text color.
					return this.Calendar.DayOfWeekBackgroundColor ?? ColorEx.Transparent;
				}
			}

			internal override Color? Foreground
			{
				get
				{
					return this.Calendar.DayOfWeekTextColor ?? this.Calendar.TextColor;
				}
			}

			internal C1Font Font
			{
				get
				{
					return this.Calendar._actualDayOfWeekFont;
				}
			}

			#endregion

			#region Object Members
			/// <summary>
			/// Determines whether the specified <see cref="object" /> is equal to this instance.
			/// </summary>
			/// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
			/// <returns>
			///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
			/// </returns>
			public override bool Equals(object obj)
			{
				CalendarDayOfWeekSlotInfo other = obj as CalendarDayOfWeekSlotInfo;
				// Identity inherits the month fields (Year, Month) and adds the weekday.
				return base.Equals(obj) && other != null && other.DayOfWeek == this.DayOfWeek;
			}

			/// <summary>
			/// Returns the hash code for this instance.
			/// </summary>
			/// <returns>
			/// A 32-bit signed integer that is the hash code for this instance.
			/// </returns>
			public override int GetHashCode()
			{
				return base.GetHashCode() ^ this.DayOfWeek.GetHashCode();
			}

			#endregion

		}

		/// <summary>
		/// Contains information about a <see cref="C1Calendar"/> date cell.
		/// </summary>
		public class CalendarDaySlotInfo : CalendarSlotInfo
		{
			internal CalendarDaySlotInfo(C1Calendar calendar) : base(calendar)
			{
			}

			#region Public Properties

			/// <summary>
			/// Gets the date.
			/// </summary>
			internal DateTime Date { get; set; }

			/// <summary>
			/// Gets a value indicating if the date is an adjacent date (should be rendered with a faded foreground color).
			/// </summary>
			internal bool IsAdjacent { get; set; }

			/// <summary>
			/// Gets a value indicating if the date is selected.
			/// </summary>
			internal bool IsSelected { get { return this.Calendar.ActualSelectedDates.Contains(this.Date); } }

			/// <summary>
			/// Gets a value indicating if the date is today.
			/// </summary>
			internal bool IsToday { get { return Date == DateTime.Today; } }

			/// <summary>
			/// A day is enabled only within [ActualMinDate, ActualMaxDate], both bounds inclusive.
			/// </summary>
			internal override bool IsEnabled { get { return this.Date >= this.Calendar.ActualMinDate && this.Date <= this.Calendar.ActualMaxDate; } }

			internal Color? Background
			{
				get
				{
					// The selection color takes precedence over today's background. All other days
					// are transparent.
					if (!IsSelected)
					{
						return IsToday && this.Calendar.TodayBackgroundColor.HasValue ? this.Calendar.TodayBackgroundColor : ColorEx.Transparent;
					}
					return this.Calendar.SelectionBackgroundColor;
				}
			}

			internal Color? Foreground
			{
				get
				{
					// Text color precedence is: the selection color if set; then, for enabled
					// days, adjacent, today, then regular; disabled days use DisabledTextColor.
					if (IsSelected && this.Calendar.SelectionTextColor.HasValue)
					{
						return this.Calendar.SelectionTextColor;
					}
					if (IsEnabled)
					{
						return IsAdjacent ? this.Calendar.AdjacentDayTextColor : IsToday && this.Calendar.TodayTextColor.HasValue ? this.Calendar.TodayTextColor : this.Calendar.TextColor;
					}
					return this.Calendar.DisabledTextColor;
				}
			}

			internal C1Font Font
			{
				get
				{
					return IsToday ? this.Calendar._actualTodayFont : this.Calendar._defaultFont;
				}
			}

			#endregion

			#region Object Members
			/// <summary>
			/// Determines whether the specified <see cref="object" /> is equal to this instance.
			/// </summary>
			/// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
			/// <returns>
			///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
			/// </returns>
			public override bool Equals(object obj)
			{
				CalendarDaySlotInfo other = obj as CalendarDaySlotInfo;
				// IsAdjacent is part of the identity, so the same date as an in-month cell and as
				// a leading or trailing cell are distinct slots.
				return other != null && other.Date == this.Date && other.IsAdjacent == this.IsAdjacent;
			}

			/// <summary>
			/// Returns the hash code for this instance.
			/// </summary>
			/// <returns>
			/// A 32-bit signed integer that is the hash code for this instance.
			/// </returns>
			public override int GetHashCode()
			{
				return Date.GetHashCode() ^ IsAdjacent.GetHashCode();
			}

			#endregion
		}

		/// <summary>
		/// Contains information about a <see cref="C1Calendar"/> month cell.
		/// </summary>
		public class CalendarMonthSlotInfo : CalendarSlotInfo
		{
			internal CalendarMonthSlotInfo(C1Calendar calendar) : base(calendar)
			{
			}

			#region Public Properties

			/// <summary>
			/// Gets the year.
			/// </summary>
			internal int Year { get; set; }

			/// <summary>
			/// Gets the month.
			/// </summary>
			internal int Month { get; set; }

			/// <summary>
			/// Gets a value indicating if the month is highlighted.
			/// </summary>
			internal bool IsHighlighted { get { return this.Calendar.PreviousDisplayDate.Year == this.Year && this.Calendar.PreviousDisplayDate.Month == this.Month; } }

			/// <summary>
			/// Months are compared by their first day, so a month that is only partly inside the
			/// range is still enabled.
			/// </summary>
			internal override bool IsEnabled { get { return new DateTime(Year, Month, 1) >= this.Calendar.ActualMinDate.GetFirstDayOfMonth() && new DateTime(Year, Month, 1) <= this.Calendar.ActualMaxDate.GetFirstDayOfMonth(); } }

			internal virtual Color? Background
			{
				get
				{
					// handle default colors
					return this.IsHighlighted ? this.Calendar.SelectionBackgroundColor : ColorEx.Transparent;
				}
			}

			internal virtual Color? Foreground
			{
				get
				{
					if (this.IsHighlighted && this.Calendar.SelectionTextColor.HasValue)
					{
						return this.Calendar.SelectionTextColor;
					}
					if (IsEnabled)
					{
						return this.Calendar.TextColor;
					}
					return this.Calendar.DisabledTextColor;
				}
			}

			#endregion

			#region Object Members
			/// <summary>
			/// Determines whether the specified <see cref="object" /> is equal to this instance.
			/// </summary>
			/// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
			/// <returns>
			///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
			/// </returns>
			public override bool Equals(object obj)
			{
				CalendarMonthSlotInfo other = obj as CalendarMonthSlotInfo;
				return other != null && other.Year == this.Year && other.Month == this.Month;
			}

			/// <summary>
			/// Returns the hash code for this instance.
			/// </summary>
			/// <returns>
			/// A 32-bit signed integer that is the hash code for this instance.
			/// </returns>
			public override int GetHashCode()
			{
				return Year.GetHashCode() ^ Month.GetHashCode();
			}

			#endregion
		}

		/// <summary>
		/// Contains information about a <see cref="C1Calendar"/> year cell.
		/// </summary>
		public class CalendarYearSlotInfo : CalendarSlotInfo
		{
			internal CalendarYearSlotInfo(C1Calendar calendar) : base(calendar)
			{
			}

			#region Public Properties

			/// <summary>
			/// Gets the year.
			/// </summary>
			internal int Year { get; set; }

			/// <summary>
			/// Gets a value indicating if the year belongs to the displayed decade.
			/// </summary>
			internal bool IsInDecade { get; set; }

			/// <summary>
			/// Gets a value indicating if the year is highlighted.
			/// </summary>
			internal bool IsHighlighted { get { return this.Calendar.PreviousDisplayDate.Year == this.Year; } }

			/// <summary>
			/// Years are enabled by whole year, so MinDate and MaxDate within a year enable that
			/// entire year.
			/// </summary>
			internal override bool IsEnabled { get { return Year >= this.Calendar.ActualMinDate.Year && Year <= this.Calendar.ActualMaxDate.Year; } }

			internal Color? Background
			{
				get
				{
					// handle default colors
					return this.IsHighlighted ? this.Calendar.SelectionBackgroundColor : ColorEx.Transparent;
				}
			}

			internal Color? Foreground
			{
				get
				{
					if (this.IsHighlighted && this.Calendar.SelectionTextColor.HasValue)
					{
						return this.Calendar.SelectionTextColor;
					}
					if (IsEnabled)
					{
						return IsInDecade ? this.Calendar.TextColor : this.Calendar.AdjacentDayTextColor;
					}
					return this.Calendar.DisabledTextColor;
				}
			}

			#endregion

			#region Object Members
			/// <summary>
			/// Determines whether the specified <see cref="object" /> is equal to this instance.
			/// </summary>
			/// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
			/// <returns>
			///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
			/// </returns>
			public override bool Equals(object obj)
			{
				CalendarYearSlotInfo other = obj as CalendarYearSlotInfo;
				// IsInDecade is part of the identity, so the same year inside and outside the
				// current decade are distinct slots.
				return other != null && other.Year == this.Year && other.IsInDecade == this.IsInDecade;
			}

			/// <summary>
			/// Returns the hash code for this instance.
			/// </summary>
			/// <returns>
			/// A 32-bit signed integer that is the hash code for this instance.
			/// </returns>
			public override int GetHashCode()
			{
				return Year.GetHashCode() ^ IsInDecade.GetHashCode();
			}

			#endregion
		}

		/// <summary>
		/// Contains information about a <see cref="C1Calendar"/> header cell.
		/// </summary>
		public class CalendarHeaderSlotInfo : CalendarSlotInfo
		{
			internal CalendarHeaderSlotInfo(C1Calendar calendar) : base(calendar)
			{
			}

			#region Public Properties

			/// <summary>
			/// Gets the date.
			/// </summary>
			internal DateTime Date { get; set; }

			internal Color? Foreground { get { return this.Calendar.HeaderTextColor ?? this.Calendar.TextColor; } }

			#endregion

			#region Object Members
			/// <summary>
			/// Determines whether the specified <see cref="object" /> is equal to this instance.
			/// </summary>
			/// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
			/// <returns>
			///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
			/// </returns>
			public override bool Equals(object obj)
			{
				CalendarHeaderSlotInfo other = obj as CalendarHeaderSlotInfo;
				return other != null && other.Date == this.Date;
			}

			/// <summary>
			/// Returns the hash code for this instance.
			/// </summary>
			/// <returns>
			/// A 32-bit signed integer that is the hash code for this instance.
			/// </returns>
			public override int GetHashCode()
			{
				return Date.GetHashCode();
			}

			#endregion
		}

		#endregion
	}
}
