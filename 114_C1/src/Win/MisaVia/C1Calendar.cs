/*
 * Wraps a CalendarPanel element in a Windows Forms control and exposes its day-display options,
 * selected and bolded dates and theme as designer properties, most of them passed straight through
 * to the panel. The visual style is held in an ambient property. UpdateTheme swaps the panel's
 * theme, and Theme_ThemeChanged feeds later edits of that theme back into the style and the
 * tooltip settings. When a MisaVia schedule is attached, the control follows that schedule's
 * selection and bolded-date events and pushes its own selection back through
 * ApplySelectionToSchedule, holding that push back during a left-button mouse selection until
 * OnMouseUp. Dropping an appointment on a day inside the CalendarInfo range moves the appointment
 * to that date. BeginInit and EndInit toggle the initialized flag, which gates Refresh and the
 * size floors.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.MisaVia;
using C1.Framework;
using C1.Util.Licensing;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Themes.Shared;
using C1.Win.MisaVia.Design;
using C1.Win.MisaVia.Localization;
using C1.Win.MisaVia.Localization.Strings;
using C1.Win.MisaVia.UI;
using System.Collections.Generic;
using System.Drawing.Design;

namespace C1.Win.MisaVia
{
	/// <summary>
	/// Calendar control.
	/// </summary>
	[ToolboxItem(true)]
	[LicenseProvider(typeof(System.ComponentModel.LicenseProvider))]
	[C1Description("C1Calendar", "C1Calendar")]
	[Designer(typeof(C1CalendarDesigner))]
	[ToolboxBitmap(typeof(C1Calendar), "C1Calendar.png")]
	public class C1Calendar : XView, IC1ThemeControl, ISupportInitialize
	{
		/// <summary>
		/// Default upper bound for MaxSelectionCount. While a schedule is attached, the getter also
		/// caps any larger setting to this value.
		/// </summary>
		internal static int DefaultMaxSelectionCount = 42;

		#region Fields

		/// <summary>
		/// Set by ThemeChanged when it builds a custom theme from individual accessor values. While
		/// it is set, ShouldSerializeTheme returns false, so the designer does not write that theme
		/// out.
		/// </summary>
		private bool _themeChanged;
		/// <summary>
		/// Font seen at the previous OnFontChanged call. Its size is the starting point when theme
		/// fonts are scaled to a new font size.
		/// </summary>
		private Font _lastFont;

		/// <summary>
		/// The attached schedule, or null. It is assigned in the Schedule setter, which also moves
		/// the event subscriptions from the old schedule to the new one.
		/// </summary>
		private MisaVia _schedule;
		/// <summary>
		/// Root element of the control, assigned to Element in Initialize. Most public properties
		/// read and write its getters and setters.
		/// </summary>
		private CalendarPanel _calendar;
		/// <summary>
		/// Holds the VisualStyle value. HasLocalValue decides whether the value is serialized, and
		/// Reset drops the local value.
		/// </summary>
		private AmbientProperty<VisualStyle> _visualStyle;

		/// <summary>
		/// Shared by all instances. The constructor validates the license when this is still null
		/// and stores the result for later instances.
		/// </summary>
		private static LicenseInfo _licenseInfo;

		private static Size _defaultSize = new Size(200, 180);
		/// <summary>
		/// False until Initialize finishes and between BeginInit and EndInit. While it is false,
		/// Refresh does nothing and AdjustWidth and AdjustHeight apply the DefaultSize floor only
		/// to a zero size.
		/// </summary>
		internal bool initialized;

		/// <summary>
		/// Backing delegates for the public events. This class invokes them directly from its own
		/// handlers.
		/// </summary>
		private EventHandler<SelectionChangedEventArgs> _selectionChangedHandler;
		private EventHandler<BeforeDayTooltipShowEventArgs> _beforeDayTooltipShowHandler;
		private EventHandler<BeforeDayFormatEventArgs> _beforeDayFormatHandler;
		/// <summary>
		/// Set when the panel reports a selection change while the control is focused and the left
		/// button is down. OnMouseUp then raises SelectionChanged once and clears the flag.
		/// </summary>
		private bool _mouseSelecting;
		/// <summary>
		/// Guard for OnTimeChanged: a nested call that arrives while the culture caches are being
		/// cleared and the control refreshed returns at once.
		/// </summary>
		private bool _scheduleDatesChanging;

		/// <summary>
		/// Applies the specified theme to the control.
		/// </summary>
		/// <param name="newTheme">The theme to apply, or null to restore the default visual style.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object newTheme)
		{
			// Cleared first so that a theme naming a built-in style leaves the theme serializable.
			// It is set again below only when a custom theme is built from individual values.
			_themeChanged = false;
			// A null theme resets the control to the Office2010Blue style, not to the ambient
			// default.
			if (newTheme == null)
			{
				VisualStyle = VisualStyle.Office2010Blue;
				return;
			}
			ThemeAccessor accessor = new ThemeAccessor(newTheme);
			// If the theme names a non-Custom style, that style is applied and nothing else is
			// read. A Custom value falls through to the per-element settings below.
			if (accessor.HasValue("MisaVia\\C1Calendar\\VisualStyle"))
			{
				VisualStyle themeStyle = accessor.GetValue<VisualStyle>("MisaVia\\C1Calendar\\VisualStyle", VisualStyle.Custom);
				if (themeStyle != VisualStyle.Custom)
				{
					VisualStyle = themeStyle;
					return;
				}
			}
			_themeChanged = true;
			// Setting Office2010Blue and then Custom makes UpdateTheme clone a fresh
			// Office2010Blue theme. Any value the accessor does not supply therefore starts from
			// that style, not from an earlier custom theme. BeginUpdate and EndUpdate bracket all
			// the edits.
			BeginUpdate();
			VisualStyle = VisualStyle.Office2010Blue;
			VisualStyle = VisualStyle.Custom;
			// Theme now returns the cloned custom theme, and the following lines edit it in place.
			CalendarTheme theme = Theme;
			// The base font comes from the theme if it defines one, otherwise from the parent's
			// font. With neither, the cloned font is kept.
			if (accessor.HasValue("MisaVia\\C1Calendar\\Common\\BaseFont"))
			{
				theme.BaseFont = accessor.GetFont("MisaVia\\C1Calendar\\Common\\BaseFont");
			}
			else if (Parent != null)
			{
				theme.BaseFont = Parent.Font;
			}
			// If the theme has no tooltip values, the gradient falls back to Gold and the corners
			// are not rounded.
			theme.ToolTipBackgroundGradient = accessor.GetValue<BackgroundGradient>("MisaVia\\C1Calendar\\Common\\ToolTipBackgroundGradient", BackgroundGradient.Gold);
			theme.ToolTipRoundedCorners = accessor.GetValue("MisaVia\\C1Calendar\\Common\\ToolTipRoundedCorners", false);
			ThemeStyleLoader.LoadStyle(accessor, theme.Common, "MisaVia\\C1Calendar\\Common\\Common\\");
			theme.ImagePrevious = accessor.GetValue("MisaVia\\C1Calendar\\NavButtons\\ImagePrevious", (Image)null);
			theme.ImageNext = accessor.GetValue("MisaVia\\C1Calendar\\NavButtons\\ImageNext", (Image)null);
			// Navigation symbols are read as strings and applied only when GetCharFromString
			// returns a value. Otherwise the cloned symbol stays.
			char? symbol = Utils.GetCharFromString(accessor.GetValue("MisaVia\\C1Calendar\\NavButtons\\SymbolPrevious", ""));
			if (symbol.HasValue)
			{
				theme.SymbolPrevious = symbol.Value;
			}
			symbol = Utils.GetCharFromString(accessor.GetValue("MisaVia\\C1Calendar\\NavButtons\\SymbolNext", ""));
			if (symbol.HasValue)
			{
				theme.SymbolNext = symbol.Value;
			}
			// The button's normal style and its hot style are read from the same key prefix, the
			// hot style under its Hot subkey.
			ThemeStyleLoader.LoadStyle(accessor, theme.Button, "MisaVia\\C1Calendar\\NavButtons\\Button\\");
			ThemeStyleLoader.LoadHotStyle(accessor, theme.Button, "MisaVia\\C1Calendar\\NavButtons\\Button\\Hot\\");
			ThemeStyleLoader.LoadStyle(accessor, theme.Header, "MisaVia\\C1Calendar\\MonthHeader\\");
			ThemeStyleLoader.LoadStyle(accessor, theme.DayHeader, "MisaVia\\C1Calendar\\DayHeader\\");
			ThemeStyleLoader.LoadStyle(accessor, theme.Day, "MisaVia\\C1Calendar\\DayStyles\\Day\\");
			ThemeStyleLoader.LoadStyle(accessor, theme.DaySelected, "MisaVia\\C1Calendar\\DayStyles\\DaySelected\\");
			ThemeStyleLoader.LoadStyle(accessor, theme.DaySelectedBold, "MisaVia\\C1Calendar\\DayStyles\\DaySelectedBold\\");
			ThemeStyleLoader.LoadStyle(accessor, theme.DayWeekend, "MisaVia\\C1Calendar\\DayStyles\\DayWeekend\\");
			ThemeStyleLoader.LoadStyle(accessor, theme.DayToday, "MisaVia\\C1Calendar\\DayStyles\\DayToday\\");
			ThemeStyleLoader.LoadStyle(accessor, theme.DayBold, "MisaVia\\C1Calendar\\DayStyles\\DayBold\\");
			ThemeStyleLoader.LoadStyle(accessor, theme.DayTrail, "MisaVia\\C1Calendar\\DayStyles\\DayTrail\\");
			// All loaded values are applied before a single redraw.
			EndUpdate();
			Refresh();
		}

		/// <summary>
		/// Copies the theme's tooltip gradient and corner setting to the inner tooltip.
		/// Theme_ThemeChanged calls it so the tooltip follows edits to the theme.
		/// </summary>
		private void UpdateSettings()
		{
			InnerTooltip.BackgroundGradient = _calendar.GetTheme().ToolTipBackgroundGradient;
			InnerTooltip.RoundedCorners = _calendar.GetTheme().ToolTipRoundedCorners;
		}

		/// <summary>
		/// Raised from Calendar_SelectionChanged for changes made outside a left-button drag, and
		/// from OnMouseUp after a drag selection.
		/// </summary>
		[C1Category("Selection"), C1Description("SelectionChanged", "Fired when the range of selected days is changed.")]
		public event EventHandler<SelectionChangedEventArgs> SelectionChanged
		{
			add { _selectionChangedHandler += value; }
			remove { _selectionChangedHandler -= value; }
		}

		[C1Category("UI"), C1Description("BeforeDayTooltipShow", "Fired before the day tooltip is shown.")]
		public event EventHandler<BeforeDayTooltipShowEventArgs> BeforeDayTooltipShow
		{
			add { _beforeDayTooltipShowHandler += value; }
			remove { _beforeDayTooltipShowHandler -= value; }
		}

		/// <summary>
		/// Invokes the BeforeDayTooltipShow subscribers with this control as sender, and does
		/// nothing when there are none.
		/// </summary>
		internal void OnBeforeDayTooltipShow(BeforeDayTooltipShowEventArgs args)
		{
			if (_beforeDayTooltipShowHandler != null)
			{
				_beforeDayTooltipShowHandler(this, args);
			}
		}

		[C1Category("UI"), C1Description("BeforeDayFormat", "Fired before the day is formatted.")]
		public event EventHandler<BeforeDayFormatEventArgs> BeforeDayFormat
		{
			add { _beforeDayFormatHandler += value; }
			remove { _beforeDayFormatHandler -= value; }
		}

		/// <summary>
		/// Invokes the BeforeDayFormat subscribers with this control as sender, and does nothing
		/// when there are none.
		/// </summary>
		internal void OnBeforeDayFormat(BeforeDayFormatEventArgs args)
		{
			if (_beforeDayFormatHandler != null)
			{
				_beforeDayFormatHandler(this, args);
			}
		}

		/// <summary>
		/// Stored as set. The MaxSelectionCount getter applies the schedule cap.
		/// </summary>
		private int _maxSelectionCount = DefaultMaxSelectionCount;
		/// <summary>
		/// Kept between 1 and 12 by the DropDownMonthCount setter.
		/// </summary>
		private int _dropDownMonthCount = 9;

		#endregion Fields

		#region ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Calendar"/> class.
		/// </summary>
		public C1Calendar()
		{
			// License info is static, so validation runs under a lock on the type when the field
			// is still null. Once it is filled, later instances skip validation.
			if (_licenseInfo == null)
			{
				lock (typeof(C1Calendar))
				{
					_licenseInfo = LicenseHelper.Validate(typeof(C1Calendar), this);
				}
			}
			Initialize();
		}

		#endregion ctor

		#region Initialization

		private void Initialize()
		{
			// Writes base.BorderStyle directly because this class's BorderStyle setter discards
			// assignments.
			base.BorderStyle = BorderStyle.None;
			// Width and height both follow the element's measured content.
			AutoSizeElement = AutoSizeElement.Width | AutoSizeElement.Height;
			ShowToolTips = true;

			// Visual style creating
			_visualStyle = new AmbientProperty<VisualStyle>(this, "VisualStyle", VisualStyle.Office2007Blue);

			// Create calendar element
			_calendar = new CalendarPanel(CalendarTheme.Office2007Blue, this);

			// init Theme
			UpdateTheme(_visualStyle.GetValue());

			// Subscribe events
			_calendar.AddSelectionChangedHandler(Calendar_SelectionChanged);

			// The panel becomes the control's root element and is marked dirty.
			Element = _calendar;
			Element.SetDirty(true);

			// The ScrollBars override below reports None and ignores later assignments.
			ScrollBars = ScrollBars.None;
			// Removed again in Dispose. Because SystemEvents is static, this subscription has to
			// be undone when the control is disposed.
			Microsoft.Win32.SystemEvents.TimeChanged += OnTimeChanged;
			// With no schedule attached yet, this only hooks CalendarInfo.PropertyChanged.
			Schedule_Changed();
			_lastFont = Font;
			// Set last, so Refresh and the post-initialization size floor stay inactive during
			// construction.
			initialized = true;
		}

		/// <summary>
		/// Handles edits to the current theme. If an edit changed the theme's VisualStyle, the
		/// ambient property takes that value directly, skipping the VisualStyle setter so the theme
		/// is not replaced again.
		/// </summary>
		private void Theme_ThemeChanged(object sender, PropertyChangedEventArgs e)
		{
			if (VisualStyle != _calendar.GetTheme().VisualStyle)
			{
				_visualStyle.SetValue(_calendar.GetTheme().VisualStyle);
			}
			UpdateSettings();
			Refresh();
		}
		#endregion

		#region Properties

		/// <summary>
		/// The parent <see cref="MisaVia"/> control.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("Calendar.Schedule", "The reference to the MisaVia control associated with the C1Calendar control.")]
		[DefaultValue(null)]
		public MisaVia Schedule
		{
			get { return _schedule; }
			set
			{
				// Assigning the same schedule leaves the subscriptions and the dates as they are.
				if (_schedule == value)
				{
					return;
				}
				// Removes the CalendarInfo and old-schedule handlers before the switch, and
				// Schedule_Changed adds them again afterwards for the new state.
				ScheduleChanging();
				if (_schedule != null)
				{
					_calendar.SetCalendarInfo(null);
				}
				// Bolded dates are cleared on every switch. With a new schedule they are replaced
				// by its BoldedDates items; with none they stay empty.
				_calendar.boldDates.Clear();
				_schedule = value;
				if (_schedule != null)
				{
					// The panel adopts the schedule's CalendarInfo, and the calendar takes the
					// schedule's current selection.
					_calendar.SetCalendarInfo(_schedule.CalendarInfo);
					_calendar.SetBoldDates(_schedule.BoldedDates.Items);
					this.SelectedDates = _schedule.SelectedDates;
					this.Refresh();
				}
				Schedule_Changed();
			}
		}

		[C1Category("Behavior")]
		[C1Description("CalendarInfo", "The CalendarInfo object.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CalendarInfo CalendarInfo
		{
			get { return _calendar.GetCalendarInfo(); }
		}

		/// <summary>
		/// CalendarInfo is written by the designer only when no schedule is attached.
		/// </summary>
		internal protected bool ShouldSerializeCalendarInfo()
		{
			return Schedule == null;
		}

		/// <summary>
		/// Gets or sets the maximum number of days that can be selected in the control.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("Calendar.MaxSelectionCount", "Gets or sets the maximum number of days that can be selected in the control.")]
		[DefaultValue(42)]
		public int MaxSelectionCount
		{
			get
			{
				if (_schedule != null)
				{
					// With a schedule attached, the value is capped at DefaultMaxSelectionCount,
					// so a setting of 100 reads back as 42. Without a schedule, it reads back as
					// set.
					return Math.Min(_maxSelectionCount, DefaultMaxSelectionCount);
				}

				return _maxSelectionCount;
			}
			set
			{
				// Zero or a negative value throws. Assigning the current value does not refresh.
				if (value < 1)
				{
					throw new ArgumentException(Strings.MisaVia.Exceptions.ValueLessThan1);
				}
				if (_maxSelectionCount != value)
				{
					_maxSelectionCount = value;
					Refresh();
				}
			}
		}

		/// <summary>
		/// Gets or sets value indicating whether navigation buttons are displayed or not.
		/// </summary>
		[C1Description("Calendar.ShowNavigationButtons", "Indicates whether control displays navigation buttons in the month header.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(true)]
		[C1Category("Behavior")]
		public bool ShowNavigationButtons
		{
			get
			{
				return _calendar.GetShowOutsideDays();
			}
			set
			{
				_calendar.SetShowOutsideDays(value);
			}
		}

		/// <summary>
		/// Gets or sets value indicating whether week numbers are displayed or not.
		/// </summary>
		[C1Description("Calendar.ShowWeekNumbers", "Indicates whether control displays week numbers to the left of each row of days.")]
		[DefaultValue(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Category("Behavior")]
		public bool ShowWeekNumbers
		{
			get
			{
				return _calendar.GetShowHeaders();
			}
			set
			{
				_calendar.SetShowHeaders(value);
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of items in dropdown month/year selectors.
		/// </summary>
		[C1Description("Calendar.DropDownMonthCount", "Gets or sets the number of items in dropdown month/year selectors.")]
		[DefaultValue(9)]
		[C1Category("Behavior")]
		public int DropDownMonthCount
		{
			get { return _dropDownMonthCount; }
			set
			{
				// Out-of-range values are clamped rather than rejected: 0 becomes 1 and 15 becomes
				// 12. A refresh happens only if the clamped value differs from the stored one.
				if (value < 1)
				{
					value = 1;
				}
				else if (value > 12)
				{
					value = 12;
				}
				if (_dropDownMonthCount != value)
				{
					_dropDownMonthCount = value;
					Refresh();
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of months to display.
		/// </summary>
		[C1Description("Calendar.CalendarDimensions", "Gets or sets the maximum number of months to display in control.")]
		[DefaultValue(1)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Category("Appearance")]
		public int CalendarDimensions
		{
			get
			{
				return _calendar.GetMaxMonths();
			}
			set
			{
				_calendar.SetMaxMonths(value);
			}
		}

		/// <summary>
		/// Gets or sets the current month display offset.
		/// </summary>
		[C1Description("Calendar.CurrentMonthDisplayOffset", "Gets or sets the current month display offset.")]
		[DefaultValue(0)]
		[C1Category("Appearance")]
		public int CurrentMonthDisplayOffset
		{
			get
			{
				return _calendar.GetMonthOffset();
			}
			set
			{
				_calendar.SetMonthOffset(value);
			}
		}

		[C1Description("Theme", "The Theme object determining the control appearance.")]
		[Editor(typeof(BaseThemeEditor), typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Appearance")]
		[RefreshProperties(RefreshProperties.All)]
		[ParenthesizePropertyName(true)]
		public CalendarTheme Theme
		{
			get
			{
				return _calendar.GetTheme();
			}
			set
			{
				// Replacing the theme moves the ThemeChanged subscription from the old theme to
				// the new one, updates the tooltip, and stores the new theme's VisualStyle as the
				// style. Assigning the current instance does nothing.
				if (_calendar.GetTheme() != value)
				{
					_calendar.GetTheme().ThemeChanged -= Theme_ThemeChanged;
					_calendar.SetTheme(value);
					UpdateToolTip();
					_visualStyle.SetValue(Theme.VisualStyle);
					_calendar.GetTheme().ThemeChanged += Theme_ThemeChanged;
				}
			}
		}

		/// <summary>
		/// An array of selected dates.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Calendar.SelectedDates", "An array of selected dates.")]
		[C1Category("Misc")]
		public DateTime[] SelectedDates
		{
			get
			{
				return _calendar.GetSelectedDates().ToArray();
			}
			set
			{
				// Passes the panel a new list built from the array, so a null array throws
				// ArgumentNullException from the List constructor.
				_calendar.SetSelectedDates(new List<DateTime>(value));
			}
		}

		/// <summary>
		/// An array of bolded dates.
		/// </summary>
		[Browsable(false)]
		[C1Description("Calendar.BoldedDates", "An array of bolded dates.")]
		[C1Category("Misc")]
		public DateTime[] BoldedDates
		{
			get
			{
				return _calendar.GetBoldDates().ToArray();
			}
			set
			{
				_calendar.SetBoldDates(new List<DateTime>(value));
			}
		}

		internal protected bool ShouldSerializeTheme()
		{
			// Theme contents are serialized only for a Custom style that ThemeChanged did not
			// build from a theme accessor. Named styles are restored from VisualStyle alone.
			return VisualStyle == VisualStyle.Custom && !_themeChanged;
		}

		/// <summary>
		/// Gets or sets the visual style of the control.
		/// </summary>
		[C1Description("VisualStyle", "Determines the visual style of control.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[RefreshProperties(RefreshProperties.All)]
		[C1Category("Appearance")]
		public VisualStyle VisualStyle
		{
			get
			{
				return _visualStyle.GetValue();
			}
			set
			{
				if (_visualStyle.GetValue() != value)
				{
					// UpdateTheme swaps the panel's theme first, then the style stores the
					// VisualStyle that the new theme reports.
					UpdateTheme(value);
					_visualStyle.SetValue(_calendar.GetTheme().VisualStyle);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control 
		/// can be laid out from right to left.
		/// </summary>
		[C1Category("Appearance")]
		[DefaultValue(false)]
		[C1Description("Calendar.RightToLeftLayout", "Gets or sets a value indicating whether the control can be laid out from right to left.")]
		public virtual bool RightToLeftLayout
		{
			get
			{
				return _calendar.GetAllowRightToLeft();
			}
			set
			{
				_calendar.SetAllowRightToLeft(value);
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="VisualStyle"/> property should be serialized.
		/// </summary>
		protected bool ShouldSerializeVisualStyle()
		{
			return _visualStyle.HasLocalValue();
		}

		/// <summary>
		/// Resets the <see cref="VisualStyle"/> property to its default value.
		/// </summary>
		public void ResetVisualStyle()
		{
			// After the local value is dropped, the theme is rebuilt for whatever value the
			// ambient property now yields.
			_visualStyle.Reset();
			UpdateTheme(_visualStyle.GetValue());
		}

		/// <summary>
		/// Called when the ambient <see cref="VisualStyle"/> value was changed.
		/// </summary>
		protected void OnAmbientChangedVisualStyle()
		{
			VisualStyle visualStyle = _visualStyle.GetValue();
			// Rebuilds the theme only when there is none or its style differs from the ambient
			// value, so an unchanged Custom style is not cloned again.
			if (_calendar.GetTheme() == null || (visualStyle != _calendar.GetTheme().VisualStyle))
			{
				UpdateTheme(_visualStyle.GetValue());
			}
		}

		private void UpdateTheme(VisualStyle vs)
		{
			// The handler moves from the old theme to the new one, so edits to a discarded theme
			// no longer reach this control.
			_calendar.GetTheme().ThemeChanged -= Theme_ThemeChanged;
			bool isCustomStyle = vs == VisualStyle.Custom;
			// For Custom, the current theme is cloned so that edits change the copy rather than
			// its source, and the clone is added to CalendarTheme.Themes. Other styles use the
			// instance that CalendarTheme.GetTheme returns.
			if (isCustomStyle)
			{
				_calendar.SetTheme(_calendar.GetTheme().Clone());
				CalendarTheme.Themes.Add(_calendar.GetTheme());
			}
			else
			{
				_calendar.SetTheme(CalendarTheme.GetTheme(vs));
			}
			_calendar.GetTheme().ThemeChanged += Theme_ThemeChanged;
		}

		#endregion Properties

		#region Public methods

		/// <summary>
		/// Gets the range of visible dates.
		/// </summary>
		/// <param name="visible">The range of visible days (if false) or all displayed days (if true).</param>
		/// <returns></returns>
		public SelectionRange GetDisplayRange(bool visible)
		{
			return _calendar.GetSelectionRange(visible);
		}

		#endregion Public methods

		#region Overriden Properties

		/// <summary>
		/// Gets or sets the background color for the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the background image displayed in the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override Image BackgroundImage
		{
			get
			{
				return base.BackgroundImage;
			}
			set
			{
				base.BackgroundImage = value;
			}
		}

		/// <summary>
		/// Gets or sets the background image layout as defined in the <see cref="ImageLayout"/> enumeration.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
		public override ImageLayout BackgroundImageLayout
		{
			get
			{
				return base.BackgroundImageLayout;
			}
			set
			{
				base.BackgroundImageLayout = value;
			}
		}

		/// <summary>
		/// Gets or set the font for the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;
			}
		}

		/// <summary>
		/// Gets or sets the foreground color of the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
			}
		}

		/// <summary>
		/// Indicates which scroll bars are displayed on the control.
		/// </summary>
		[C1Category("Layout")]
		[DefaultValue(ScrollBars.None)]
		[C1Description("ScrollBars", "Gets or sets which scroll bars should appear on the control.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
		public override ScrollBars ScrollBars
		{
			get
			{
				// Always reports None and discards assignments.
				return ScrollBars.None;
			}
			set {}
		}

		#endregion Overriden Properties

		#region Overriden Methods

		/// <summary>
		/// Performs the work of setting the specified bounds of this control.
		/// </summary> 
		/// <param name="x">The new Left property value of the control.</param> 
		/// <param name="y">The new Top property value of the control.</param> 
		/// <param name="width">The new Width property value of the control.</param> 
		/// <param name="height">The new Height property value of the control.</param> 
		/// <param name="specified">A bitwise combination of the BoundsSpecified values.</param> 
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			Rectangle bounds = Bounds;
			Size maxSize = SystemInformation.MaxWindowTrackSize;

			// Only a changing dimension is adjusted. A new width is first capped at the system's
			// maximum window track width and then passed through AdjustWidth; an unchanged width
			// goes to the base as it is.
			if (width != bounds.Width)
			{
				if (width > maxSize.Width)
				{
					width = maxSize.Width;
				}

				width = AdjustWidth(width);
			}

			// Height follows the same steps as width, using the track height and AdjustHeight.
			if (height != bounds.Height)
			{
				if (height > maxSize.Height)
				{
					height = maxSize.Height;
				}

				height = AdjustHeight(height);
			}

			base.SetBoundsCore(x, y, width, height, specified);
		}

		private int AdjustHeight(int height)
		{
			if (MinimumSize.Height > 0)
			{
				// This uses Math.Max, so a positive MinimumSize acts as a lower bound here before
				// the DefaultSize floor is applied.
				height = Math.Max(height, MinimumSize.Height);
			}

			// The DefaultSize floor applies once the control is initialized, and before that only
			// to a zero height. Example: initialized, 100 requested, DefaultSize height 180,
			// MaximumSize height 150. A MinimumSize of 0 leaves 100, the floor raises it to 180,
			// and the maximum cuts it to 150, so the maximum wins.
			if (initialized || height == 0)
			{
				height = Math.Max(height, DefaultSize.Height);
			}

			// A MaximumSize height of zero means no upper bound.
			if (MaximumSize.Height > 0)
			{
				if (height > MaximumSize.Height)
				{
					height = MaximumSize.Height;
				}
			}
			return height;
		}

		/// <summary>
		/// Same order as AdjustHeight: MinimumSize raises the width, DefaultSize then floors it
		/// (after initialization, or for a zero width), and a positive MaximumSize caps it last.
		/// </summary>
		private int AdjustWidth(int width)
		{
			if (MinimumSize.Width > 0)
			{
				width = Math.Max(width, MinimumSize.Width);
			}

			if (initialized || width == 0)
			{
				width = Math.Max(width, DefaultSize.Width);
			}

			if (MaximumSize.Width > 0)
			{
				if (width > MaximumSize.Width)
				{
					width = MaximumSize.Width;
				}
			}
			return width;
		}

		/// <summary>
		/// Protected virtual method called when RightToLeft is changed,
		/// enables developers to add additional actions in a derived class.
		/// </summary>
		/// <param name="e">The event args.</param>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			base.OnRightToLeftChanged(e);
			// The base handler runs first, then the panel receives the new RightToLeft value.
			_calendar.ApplyRightToLeft(RightToLeft);
		}

		/// <summary>
		/// Handles Font changed event.
		/// Scale fonts in theme.
		/// </summary>
		protected override void OnFontChanged(EventArgs e)
		{
			// The theme receives the old and new sizes, for example 8 and 12 when the font grows
			// from 8pt to 12pt. _lastFont must be updated after that call so the next change
			// scales from 12.
			if (_lastFont != null && Font != null)
			{
                Theme.ScaleBaseFont(_lastFont.Size, Font.Size);
			}
			_lastFont = Font;
			base.OnFontChanged(e);
			Refresh();
		}

		/// <summary>
		/// Gets the size that is the lower limit that 
		/// <see cref="M:System.Windows.Forms.Control.SetBoundsCore(System.Int32,System.Int32,System.Int32,System.Int32,System.Windows.Forms.BoundsSpecified)"/> 
		/// can specify.
		/// </summary>
		protected override Size DefaultSize
		{
			get
			{
				// Invalidates the panel and, when it reports a positive maxItemWidth, returns the
				// item size plus the theme's border thickness: maxItemWidth 180 with a border
				// Width of 2 gives a width of 182. If _calendar is null, as during base
				// construction, or maxItemWidth is not positive, the fixed 200 by 180 size is
				// returned.
				if (_calendar != null)
				{
					_calendar.Invalidate();
					if (_calendar.maxItemWidth > 0)
					{
						Thickness thickness = Theme.Common.Border;
						return new Size(_calendar.maxItemWidth + thickness.Width,
											 _calendar.maxItemHeight + thickness.Height);
					}
				}
				return _defaultSize;
			}
		}

		/// <summary>
		/// Specifies the border style of the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
		public override BorderStyle BorderStyle
		{
			get { return base.BorderStyle; }
			// Assignments are discarded. Initialize sets the base value to None.
			set { }
		}

		/// <summary>
		/// Disposes the control.
		/// </summary>
		/// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; 
		/// <b>false</b> to releases only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Removes the theme handler and the CalendarInfo and schedule handlers through
			// ScheduleChanging, then the static TimeChanged subscription, before the base
			// disposal.
			if (_calendar != null)
			{
				if (_calendar.GetTheme() != null)
				{
					_calendar.GetTheme().ThemeChanged -= Theme_ThemeChanged;
				}
				ScheduleChanging();
			}
			Microsoft.Win32.SystemEvents.TimeChanged -= OnTimeChanged;
			base.Dispose(disposing);
		}

		/// <summary>
		/// Causes the control to redraw the invalidated regions within its client area.
		/// </summary>
		public override void Refresh()
		{
			// Skipped while initialized is false, so setters called during construction or between
			// BeginInit and EndInit do not restyle the panel. EndInit refreshes once.
			if (initialized)
			{
				_calendar.RefreshStyle();
				base.Refresh();
			}
		}

		/// <summary>
		/// Raises the MouseWheel event.
		/// </summary>
		/// <param name="e">An <see cref="HandledMouseEventArgs"></see> that contains the event data.</param>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);

			// The cast relies on Windows Forms supplying HandledMouseEventArgs for wheel events.
			// The panel scrolls only if no base handler marked the event handled and the pointer
			// is inside the client area.
			if (!((HandledMouseEventArgs)e).Handled && ClientRectangle.Contains(e.Location))
			{
				_calendar.HandleMouseWheel(e);
			}
		}

		/// <summary>
		/// Parent control changed.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			// In the designer, a panel that has no measured height yet is refreshed when the
			// control gets a parent.
			if (DesignMode && _calendar != null && _calendar.maxItemHeight == 0)
			{
				Refresh();
			}
			base.OnParentChanged(e);
		}

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			// A drop is handled only when a schedule is attached, it accepts the data, and the
			// effect is Copy or Move. Otherwise the base handler is skipped as well.
			if (Schedule != null && Schedule.CanAcceptAppointmentData(drgevent.Data))
			{
				if (drgevent.Effect == DragDropEffects.Copy || drgevent.Effect == DragDropEffects.Move)
				{
					Appointment apt = (Appointment)drgevent.Data.GetData(typeof(Appointment));
					// Drag coordinates are screen points, so they are converted to panel
					// coordinates before hit testing. A hit on a child of a day cell resolves to
					// its parent DayItem.
					Element hitElement = _calendar.HitTest(_calendar.PointToClient(new Point(drgevent.X, drgevent.Y)));
					if (hitElement != null)
					{
						DayItem calendarDay = hitElement as DayItem
							?? hitElement.GetParentOfType(typeof(DayItem)) as DayItem;
						if (calendarDay != null)
						{
							// Days outside CalendarInfo's FirstDate to LastDate range are ignored.
							if (calendarDay.Date >= this.CalendarInfo.FirstDate
								&& calendarDay.Date <= this.CalendarInfo.LastDate)
							{
								AppointmentCollection appts = Schedule.DataStorage.AppointmentStorage.Appointments;
								// An appointment from another collection, or from none, counts as
								// inserting. It is removed from its source first and added to this
								// schedule's storage only after the drop is approved.
								bool inserting = !object.ReferenceEquals(apt.ParentCollection, appts);
								AppointmentCollection source = apt.ParentCollection;
								if (inserting)
								{
									if (apt.ParentCollection != null)
									{
										apt.ParentCollection.Remove(apt);
									}
								}
								// The appointment moves to the target day and keeps its time of
								// day: 10:30 on the 3rd dropped on the 7th becomes 10:30 on the
								// 7th.
								apt.Start = calendarDay.Date.Add(apt.Start.TimeOfDay);
								CancelAppointmentEventArgs args = new CancelAppointmentEventArgs(apt);
								Schedule.RaiseBeforeAppointmentDrop(this, args, null, true, false);

								// On cancel, the edit is undone, an inserted appointment goes back
								// to its source collection, occurrences are recalculated, and the
								// effect becomes None.
								if (args.Cancel)
								{
									apt.CancelEdit();
									if (inserting && source != null)
									{
										source.Add(apt);
									}
									Schedule.UpdateAppointmentOccurrences(this, new AppointmentEventArgs(apt));
									drgevent.Effect = DragDropEffects.None;
									return;
								}
								else
								{
									// On acceptance, an inserted appointment gets an extra edit
									// level before it is added to the storage, then EndEdit runs.
									// The schedule navigates to the target day and the effect is
									// reported as Move.
									if (inserting)
									{
										apt.IncrementEditLevel();
										appts.Add(apt);
									}
									apt.EndEdit();
									Schedule.GoToDate(calendarDay.Date);
									drgevent.Effect = DragDropEffects.Move;
								}
							}
						}
					}
					base.OnDragDrop(drgevent);
				}
			}
		}

		protected override void OnDragOver(DragEventArgs drgevent)
		{
			if (HandleDragAppointment(drgevent))
			{
				base.OnDragOver(drgevent);
			}
		}

		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			if (HandleDragAppointment(drgevent))
			{
				base.OnDragEnter(drgevent);
			}
		}

		/// <summary>
		/// Resets the effect to None, then offers Copy, or Move if Copy is not allowed, over a day
		/// inside the CalendarInfo range. It returns true whenever a schedule accepts the data,
		/// even over no day, so the drag-enter and drag-over base handlers run. It returns false,
		/// and those handlers are skipped, when there is no schedule or the data is refused.
		/// </summary>
		private bool HandleDragAppointment(DragEventArgs drgevent)
		{
			drgevent.Effect = DragDropEffects.None;

			if (Schedule != null && Schedule.CanAcceptAppointmentData(drgevent.Data))
			{
				Element hitElement = _calendar.HitTest(_calendar.PointToClient(new Point(drgevent.X, drgevent.Y)));
				if (hitElement != null)
				{
					DayItem calendarDay = hitElement as DayItem
						?? hitElement.GetParentOfType(typeof(DayItem)) as DayItem;
					if (calendarDay != null)
					{
						if (calendarDay.Date >= this.CalendarInfo.FirstDate && calendarDay.Date <= this.CalendarInfo.LastDate)
						{
							if ((drgevent.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
							{
								drgevent.Effect = DragDropEffects.Copy;
							}
							else if ((drgevent.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
							{
								drgevent.Effect = DragDropEffects.Move;
							}
						}
					}
				}
				return true;
			}
			return false;
		}

		#endregion Overriden Methods

		#region Event Handlers

		private void Calendar_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// While the control has focus and the left button is down, the change is treated as
			// part of a mouse drag: only _mouseSelecting is set, and the schedule update and the
			// event wait for OnMouseUp. Any other change, such as one made from the keyboard,
			// updates the schedule and raises SelectionChanged at once.
			if (!Focused || ((MouseButtons & MouseButtons.Left) == 0))
			{
				ApplySelectionToSchedule();
				if (_selectionChangedHandler != null)
				{
					_selectionChangedHandler(this, e);
				}
			}
			else
			{
				_mouseSelecting = true;
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// Applies the selection to the schedule on every mouse-up, but raises SelectionChanged
			// only if a drag selection was held back. The event carries the dates read after
			// ApplySelectionToSchedule, which may have replaced them with the schedule's
			// selection.
			ApplySelectionToSchedule();
			if (_mouseSelecting && _selectionChangedHandler != null)
			{
				SelectionChangedEventArgs args = new SelectionChangedEventArgs(SelectedDates);
				_selectionChangedHandler(this, args);
			}
			_mouseSelecting = false;
		}

		private void ApplySelectionToSchedule()
		{
			DateTime[] dates = this.SelectedDates;
			// Nothing happens when no schedule is attached or the selection is empty.
			if (_schedule != null && dates.Length != 0)
			{
				bool selectionChanged = false;
				// Dates are compared position by position, so the same days in a different order
				// count as a change.
				if (dates.Length != _schedule.SelectedDates.Length)
				{
					selectionChanged = true;
				}
				else
				{
					for (int i = dates.Length - 1; i >= 0; i--)
					{
						if (dates[i] != _schedule.SelectedDates[i])
						{
							selectionChanged = true;
							break;
						}
					}
				}

				if (selectionChanged)
				{
					// A single day in work-week view, or in Office2007-style week view, is passed
					// to GoToDate. Any other selection goes to ShowDates.
					if (dates.Length == 1
						&& (_schedule.ViewType == ScheduleViewEnum.WorkWeekView ||
						    (_schedule.ViewType == ScheduleViewEnum.WeekView && _schedule.WeekViewStyle == WeekViewStyleEnum.Office2007)))
					{
						_schedule.GoToDate(dates[0]);
					}
					else
					{
						_schedule.ShowDates(dates);
					}
					// The calendar then adopts the schedule's resulting selection, which can
					// differ from the dates that were sent.
					this.SelectedDates = _schedule.SelectedDates;
				}
			}
		}

		private void Schedule_Changed()
		{
			if (_schedule != null)
			{
				// At run time the control follows the schedule's selection and bolded dates. In
				// design mode it only listens for the schedule's disposal, which clears Schedule.
				// ScheduleChanging undoes these subscriptions.
				if (!DesignMode)
				{
					_schedule.SelectionChanged += Schedule_SelectionChanged;
					_schedule.BoldedDatesChanged += Schedule_BoldedDatesChanged;
				}
				else
				{
					_schedule.Disposed += Schedule_Disposed;
				}
			}
			// CalendarInfo is read after any schedule switch, so the handler is attached to
			// whichever instance the panel holds now. ScheduleChanging removes it before the next
			// switch.
			CalendarInfo.PropertyChanged += CalendarInfo_PropertyChanged;
		}

		private void Schedule_Disposed(object sender, EventArgs e)
		{
			this.Schedule = null;
		}

		private void CalendarInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only these five properties trigger a refresh. With a schedule attached, the
			// selection is first read again from the schedule.
			if (e.PropertyName == "WeekStart" || e.PropertyName == "WorkDays" || e.PropertyName == "CultureInfo"
				|| e.PropertyName == "FirstDate" || e.PropertyName == "LastDate")
			{
				if (_schedule != null)
				{
					this.SelectedDates = _schedule.SelectedDates;
				}
				Refresh();
			}
		}

		private void Schedule_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			SelectedDates = e.Selection;
		}

		private void Schedule_BoldedDatesChanged(object sender, System.EventArgs e)
		{
			// Replaces the panel's bolded dates with the schedule's current items. This handler is
			// hooked only while a schedule is attached at run time.
			_calendar.SetBoldDates(_schedule.BoldedDates.Items);
		}

		private void OnTimeChanged(object sender, EventArgs e)
		{
			// A system time change clears the cached data of both culture objects and redraws. The
			// flag makes a nested call during that work return at once.
			if (_scheduleDatesChanging)
			{
				return;
			}
			_scheduleDatesChanging = true;
			CalendarInfo.Culture.ClearCachedData();
			CalendarInfo.CultureInfo.ClearCachedData();
			Refresh();
			_scheduleDatesChanging = false;
		}

		private void ScheduleChanging()
		{
			// Must run while _schedule still holds the old schedule and before the panel's
			// CalendarInfo changes, because it removes handlers from those same instances. The
			// Disposed handler is removed only in design mode, matching where Schedule_Changed
			// adds it.
			CalendarInfo.PropertyChanged -= CalendarInfo_PropertyChanged;
			if (_schedule != null)
			{
				if (DesignMode)
				{
					_schedule.Disposed -= Schedule_Disposed;
				}
				_schedule.SelectionChanged -= Schedule_SelectionChanged;
				_schedule.BoldedDatesChanged -= Schedule_BoldedDatesChanged;
			}
		}

		#endregion Event Handlers

		#region ISupportInitialize Members

		/// <summary>
		/// Begins the initialization of the control.
		/// </summary>
		public void BeginInit()
		{
			// Between BeginInit and EndInit, Refresh is suppressed and the DefaultSize floor
			// applies only to zero sizes. EndInit restores both and refreshes once.
			initialized = false;
		}

		/// <summary>
		/// Ends the initialization of the control.
		/// </summary>
		public void EndInit()
		{
			initialized = true;
			Refresh();
		}

		#endregion
	}
}
