using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using C1.Win.GaldaZo.Localization;
using C1.Win.Calendar.Localization;
using C1.Win.GaldaZo;
using System.Reflection;
using C1.Framework.Localization;
using System.ComponentModel.Design;
using SmartAssembly.Attributes;

namespace C1.Win.Calendar
{
	/// <summary>
	/// Represents common settings for an appropriate calendar.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class CalendarSettings : IDisposable
	{
		/// <summary>
		/// Sentinel for "no selected date". It is a real DateTime, so picking exactly this instant
		/// is indistinguishable from having no date; DateIsNull, ShouldSerializeSelectedDate and
		/// the field initialisers all compare against it.
		/// </summary>
		private static DateTime _noDate = new DateTime(2000, 11, 11, 23, 59, 59, 999);
		private Size _calendarDimensions = new Size(1, 1);
		/// <summary>
		/// Starts as the sentinel, so a new instance reports DateIsNull as true.
		/// </summary>
		private DateTime _selectedDate = _noDate;
		private DateTime _firstMonth = _noDate;
		private DateTime _lastMonth = _noDate;
		private DateTime _minDate = DateTime.MinValue;
		private DateTime _maxDate = DateTime.MaxValue;

		private Color _backColor = Color.Empty;
		private Color _borderColor = Color.Empty;
		private Color _foreColor = Color.Empty;
		private Color _selectionForeColor = Color.Empty;
		private Color _selectionBackColor = Color.Empty;
		private Color _titleForeColor = Color.Empty;
		private Color _titleBackColor = Color.Empty;
		private Color _lineColor = Color.Empty;
		private Color _arrowColor = Color.Empty;
		private Color _todayBorderColor = Color.Empty;
		private Color _trailingForeColor = Color.Empty;
		private Color _dayNamesColor = Color.Empty;

		private Day _firstDayOfWeek = Day.Default;
		private string _captionFormat = "";
		private Size _maxCalendarSize = Size.Empty;

		private bool _showTodayButton = true;
		private bool _showClearButton = true;
		private bool _showTodayCircle = true;

		private string _todayText = Localization.Strings.CalendarUIStrings.Today;
		private string _clearText = Localization.Strings.CalendarUIStrings.Clear;

		private int _currentMonthDisplayOffset = 0;

		private RightToLeft _rightToLeft = RightToLeft.Inherit;
		private List<DateTime> _boldedDates = new List<DateTime>();
		private List<DateTime> _annuallyBoldedDates = new List<DateTime>();
		private List<DateTime> _monthlyBoldedDates = new List<DateTime>();
		private List<DateTime> _disabledDates = new List<DateTime>();

		private bool _titleNavigation = true;

		private IVsrCalendar _visualStyleRenderer;
		private CalendarWeekRule _calendarWeekRule;
		private bool _showWeekNumbers;
		private Image _backImage;
		private C1.Framework.ImageScaling _backImageScaling;
		private int _dayNameLength;
		private int _titleHeight;
		private Font _font;
		private Font _titleFont;
		private Font _dayNamesFont;
		private Font _weekNumbersFont;
		private bool _showToday;
		private bool _rightToLeftLayout;

		internal static DateTime NoDate
		{
			get { return _noDate; }
		}

		internal CalendarSettings()
		{
			// A renderer always exists from construction, so every property getter can fall back
			// to it without a null check. VisualStyle itself starts as Custom while the renderer
			// is the System one.
			_visualStyleRenderer = VisualStyleDescriptor.GetRenderer(VisualStyle.System);
		}

		/// <summary>
		/// Updates the Value each time the selection is changed.
		/// </summary>
		[C1Category("Behavior")]
		[DefaultValue(false)]
		[C1Description("CalendarSettings.SyncValueWithSelection", "Updates the Value each time the selection is changed.")]
		public bool SyncValueWithSelection { get; set; }

		/// <summary>
		/// Gets or sets whether the C1DateEdit should display tooltips.
		/// </summary>
		[C1Category("Behavior")]
		[DefaultValue(false)]
		[C1Description("C1DateEdit.ShowToolTips", "Gets or sets whether the C1DateEdit should display tooltips.")]
		public bool ShowToolTips { get; set; }

		/// <summary>
		/// Gets or sets the current month display offset.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("CalendarSettings.CurrentMonthDisplayOffset", "Gets or sets the current month display offset.")]
		[DefaultValue(0)]
		[MergablePropertyAttribute(true)]
		public int CurrentMonthDisplayOffset
		{
			get { return _currentMonthDisplayOffset; }
			set
			{
				if (_currentMonthDisplayOffset != value)
				{
					_currentMonthDisplayOffset = value;
					// Raised only on an actual change; the value is not range-checked.
					OnMonthOffsetChangedInternal(EventArgs.Empty);
				}
			}
		}

		#region Visual Style related parameters

		private bool _visualStyleChanging = false;
		private VisualStyle _visualStyle = VisualStyle.Custom;

		/// <summary>
		/// Gets or sets the visual style of the control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Common.VisualStyle", "Gets or sets the visual style of the control.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergablePropertyAttribute(true)]
		public VisualStyle VisualStyle
		{
			get { return _visualStyle; }
			set
			{
				// Reentrancy guard: setting VisualStyleBaseStyle or resetting renderer properties
				// can raise events whose handlers assign VisualStyle again. Nested assignments
				// during a change are ignored rather than recursing.
				if (!_visualStyleChanging)
				{
					_visualStyleChanging = true;
					try
					{
						// Captured before the change so the event is raised only if the value
						// still differs after the renderer has run; the renderer may switch the
						// style again while updating properties.
						VisualStyle oldValue = _visualStyle;
						if (_visualStyle != value)
						{
							_visualStyle = value;
							// Choosing Custom keeps the current renderer but clears the values it
							// styled. Any other style installs a new renderer through
							// VisualStyleBaseStyle, which also refreshes the styled properties.
							if (_visualStyle == VisualStyle.Custom)
								_visualStyleRenderer.ResetProperties(this);
							else
								// reset style properties to default and raise corresponding events
								this.VisualStyleBaseStyle = value;
							// check the style has been really changed
							if (oldValue != _visualStyle)
								OnVisualStyleChanged(EventArgs.Empty);
						}
					}
					finally
					{
						// Cleared in finally so an exception from the renderer or a handler does
						// not leave the guard set, which would make every later VisualStyle
						// assignment a silent no-op.
						_visualStyleChanging = false;
					}
				}
			}
		}

		/// <summary>
		/// Checks if the VisualStyle property should be serialized at design-time.
		/// </summary>
		/// <returns></returns>
		protected virtual bool ShouldSerializeVisualStyle()
		{
			return VisualStyle != VisualStyle.Custom;
		}

		/// <summary>
		/// Resets the VisualStyle property to the default value.
		/// </summary>
		protected virtual void ResetVisualStyle()
		{
			VisualStyle = VisualStyle.Custom;
		}

		/// <summary>
		/// Gets or sets the base visual style used by the renderer.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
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
				// While ThemeChanging is set the renderer is rebuilt even for the same style, but
				// UpdateProperties is skipped, so a theme switch replaces the renderer without
				// overwriting per-property values.
				if (_visualStyleRenderer.VisualStyle != value || ThemeChanging)
				{
					_visualStyleRenderer = VisualStyleDescriptor.GetRenderer(value);
					if (this.VisualStyle != VisualStyle.Custom && !ThemeChanging)
						UpdateProperties();
				}
				// Compares the requested base style with VisualStyle, not with the old renderer,
				// so this raises VisualStyleChanged whenever the two differ, even when the
				// renderer itself was unchanged.
				if (_visualStyle != value)
					OnVisualStyleChanged(EventArgs.Empty);
			}
		}
		#endregion

		#region TodayDate, MinDate, MaxDate, DateIsNull, SelectedDate

		/// <summary>
		/// Property is deprecated - use DateTime.Today instead.
		/// </summary>
		[C1Description("CalendarSettings.TodayDate", "Gets or sets the value that is used by drop down calendar as today's date.")]
		[Obsolete("This property is deprecated.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime TodayDate
		{
			// Always returns today's date and ignores any assigned value; the empty setter exists
			// only so old code that assigns it still compiles.
			get { return DateTime.Today.Date; }
			set { }
		}

		/// <summary>
		/// Returns and sets the minimum date.
		/// </summary>
		[C1Description("CalendarSettings.MinDate", "Gets or sets the minimum allowable date. The default value is DateTime.MinValue (01/01/0001).")]
		public DateTime MinDate
		{
			get { return _minDate; }
			set
			{
				if (_minDate != value)
				{
					// Compares against the current MaxDate, so narrowing a range to one entirely
					// past the old MaxDate must set MaxDate first. Example: Min=2020, Max=2021,
					// target 2030..2031: setting MinDate=2030 first throws.
					if (value > this.MaxDate)
						throw new ArgumentOutOfRangeException("MinDate", String.Format(GaldaZoStrings.errWrongMinDate, value.ToString("d", CultureInfo.CurrentCulture)));
					_minDate = value;
					// Raised only on a real change; the existing SelectedDate is not clamped to
					// the new limit here.
					OnMinDateChangedInternal(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Checks whether the MinDate property value should be be serialized.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeMinDate()
		{
			return _minDate != DateTime.MinValue;
		}

		/// <summary>
		/// Resets MinDate property value.
		/// </summary>
		protected void ResetMinDate()
		{
			// Writes the field directly, so no MinDateChanged notification is raised on reset.
			_minDate = DateTime.MinValue;
		}

		/// <summary>
		/// Returns and sets the maximum date.
		/// </summary>
		[C1Description("CalendarSettings.MaxDate", "Gets or sets the maximum allowable date.")]
		public DateTime MaxDate
		{
			get { return _maxDate; }
			set
			{
				if (_maxDate != value)
				{
					// Mirror of the MinDate check: widening the range downward needs MinDate set
					// before MaxDate.
					if (value < this.MinDate)
						throw new ArgumentOutOfRangeException("MaxDate", String.Format(GaldaZoStrings.errWrongMaxDate, value.ToString("d", CultureInfo.CurrentCulture)));
					_maxDate = value;
					OnMaxDateChangedInternal(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Checks whether the MaxDate property value should be is serialized.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeMaxDate()
		{
			return _maxDate != DateTime.MaxValue;
		}

		/// <summary>
		/// Resets MaxDate property value.
		/// </summary>
		protected void ResetMaxDate()
		{
			// Writes the field directly, so no MaxDate notification is raised on reset.
			_maxDate = DateTime.MaxValue;
		}

		/// <summary>
		/// Indicates whether there's not a selected date.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DateIsNull
		{
			get
			{
				// Null means equal to the sentinel; any other value, including one outside
				// MinDate..MaxDate, counts as a date.
				return _selectedDate == _noDate;
			}
			set
			{
				// Assigning true clears the selection; assigning false keeps the current date.
				if (value)
					this.SelectedDate = _noDate;
			}
		}
		#endregion

		#region appearance
		/// <summary>
		/// Gets or sets the background color of the control.
		/// </summary>
		[C1Description("CalendarSettings.BackColor", "Gets or sets the background color of the control.")]
		public Color BackColor
		{
			// An empty colour means "not set locally", so the renderer's value is returned.
			// Assigning Color.Empty therefore also reverts to the style's colour.
			get { return ShouldSerializeBackColor() ? _backColor : _visualStyleRenderer.BackColor; }
			set
			{
				// Assigning the value the style already supplies is stored as "unset" rather than
				// as an explicit colour, so it keeps tracking later style changes and is not
				// serialized.
				if (this.CheckStyledProperty("BackColor", value))
				{
					this.ResetBackColor();
					return;
				}
				if (_backColor != value)
				{
					_backColor = value;
				}
			}
		}

		/// <summary>
		/// Determines whether the BackColor property value should be serialized.
		/// </summary>
		/// <returns></returns>
		protected internal bool ShouldSerializeBackColor()
		{
			return !_backColor.IsEmpty;
		}

		/// <summary>
		/// Resets the BackColor property value.
		/// </summary>
		protected internal void ResetBackColor()
		{
			_backColor = Color.Empty;
		}

		internal Image BackImage
		{
			get { return ShouldSerializeBackImage() ? _backImage : _visualStyleRenderer.BackImage; }
			set
			{
				if (this.CheckStyledProperty("BackImage", value))
				{
					this.ResetBackImage();
					return;
				}
				if (_backImage != value)
				{
					_backImage = value;
				}
			}
		}

		internal bool ShouldSerializeBackImage()
		{
			return _backImage != null;
		}

		internal void ResetBackImage()
		{
			_backImage = null;
		}

		internal C1.Framework.ImageScaling BackImageScaling
		{
			get { return ShouldSerializeBackImageScaling() ? _backImageScaling : _visualStyleRenderer.BackImageScaling; }
			set
			{
				if (this.CheckStyledProperty("BackImageScaling", value))
				{
					this.ResetBackImageScaling();
					return;
				}
				if (_backImageScaling != value)
				{
					_backImageScaling = value;
				}
			}
		}

		internal bool ShouldSerializeBackImageScaling()
		{
			return _backImageScaling != C1.Framework.ImageScaling.None;
		}

		internal void ResetBackImageScaling()
		{
			_backImageScaling = C1.Framework.ImageScaling.None;
		}

		internal Color BorderColor
		{
			get { return ShouldSerializeBorderColor() ? _borderColor : _visualStyleRenderer.BorderColor; }
			set
			{
				if (this.CheckStyledProperty("BorderColor", value))
				{
					this.ResetBorderColor();
					return;
				}
				if (_borderColor != value)
				{
					_borderColor = value;
				}
			}
		}

		internal bool ShouldSerializeBorderColor()
		{
			return !_borderColor.IsEmpty;
		}

		internal void ResetBorderColor()
		{
			_borderColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the foreground color of the control.
		/// </summary>
		[C1Description("CalendarSettings.ForeColor", "Gets or sets the foreground color of the control.")]
		public Color ForeColor
		{
			get { return ShouldSerializeForeColor() ? _foreColor : _visualStyleRenderer.ForeColor; }
			set
			{
				if (this.CheckStyledProperty("ForeColor", value))
				{
					this.ResetForeColor();
					return;
				}
				if (_foreColor != value)
				{
					_foreColor = value;
				}
			}
		}

		/// <summary>
		/// Determines whether the ForeColor property value should be serialized.
		/// </summary>
		/// <returns></returns>
		protected internal bool ShouldSerializeForeColor()
		{
			return !_foreColor.IsEmpty;
		}

		/// <summary>
		/// Resets the ForeColor property value.
		/// </summary>
		protected internal void ResetForeColor()
		{
			_foreColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the selection background color.
		/// </summary>
		[C1Description("CalendarSettings.SelectionBackColor", "Gets or sets the selection background color.")]
		public Color SelectionBackColor
		{
			get { return ShouldSerializeSelectionBackColor() ? _selectionBackColor : _visualStyleRenderer.SelectionBackColor; }
			set
			{
				if (this.CheckStyledProperty("SelectionBackColor", value))
				{
					this.ResetSelectionBackColor();
					return;
				}
				if (_selectionBackColor != value)
				{
					_selectionBackColor = value;
				}
			}
		}

		/// <summary>
		/// Determines whether the SelectionBackColor property value should be serialized.
		/// </summary>
		/// <returns></returns>
		protected internal bool ShouldSerializeSelectionBackColor()
		{
			return !_selectionBackColor.IsEmpty;
		}

		/// <summary>
		/// Resets the SelectionBackColor property value.
		/// </summary>
		protected internal void ResetSelectionBackColor()
		{
			_selectionBackColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the selection foreground color.
		/// </summary>
		[C1Description("CalendarSettings.SelectionForeColor", "Gets or sets the selection foreground color.")]
		public Color SelectionForeColor
		{
			get { return ShouldSerializeSelectionForeColor() ? _selectionForeColor : _visualStyleRenderer.SelectionForeColor; }
			set
			{
				if (this.CheckStyledProperty("SelectionForeColor", value))
				{
					this.ResetSelectionForeColor();
					return;
				}
				if (_selectionForeColor != value)
				{
					_selectionForeColor = value;
				}
			}
		}

		/// <summary>
		/// Determines whether the SelectionForeColor property value should be serialized.
		/// </summary>
		/// <returns></returns>
		protected internal bool ShouldSerializeSelectionForeColor()
		{
			return !_selectionForeColor.IsEmpty;
		}

		/// <summary>
		/// Resets the SelectionForeColor property value.
		/// </summary>
		protected internal void ResetSelectionForeColor()
		{
			_selectionForeColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the line color.
		/// </summary>
		[C1Description("CalendarSettings.LineColor", "Gets or sets the line color.")]
		public Color LineColor
		{
			get { return ShouldSerializeLineColor() ? _lineColor : _visualStyleRenderer.LineColor; }
			set
			{
				if (this.CheckStyledProperty("LineColor", value))
				{
					this.ResetLineColor();
					return;
				}
				if (_lineColor != value)
				{
					_lineColor = value;
				}
			}
		}

		/// <summary>
		/// Determines whether the LineColor property value should be serialized.
		/// </summary>
		/// <returns></returns>
		protected internal bool ShouldSerializeLineColor()
		{
			return !_lineColor.IsEmpty;
		}

		/// <summary>
		/// Resets the LineColor property value.
		/// </summary>
		protected internal void ResetLineColor()
		{
			_lineColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the color of the arrows.
		/// </summary>
		[C1Description("CalendarSettings.ArrowColor", "Gets or sets the color of the arrows.")]
		public Color ArrowColor
		{
			get { return ShouldSerializeArrowColor() ? _arrowColor : _visualStyleRenderer.ArrowColor; }
			set
			{
				if (this.CheckStyledProperty("ArrowColor", value))
				{
					this.ResetArrowColor();
					return;
				}
				if (_arrowColor != value)
				{
					_arrowColor = value;
				}
			}
		}

		/// <summary>
		/// Determines whether the ArrowColor property value should be serialized.
		/// </summary>
		/// <returns></returns>
		protected internal bool ShouldSerializeArrowColor()
		{
			return !_arrowColor.IsEmpty;
		}

		/// <summary>
		/// Resets the ArrowColor property value.
		/// </summary>
		protected internal void ResetArrowColor()
		{
			_arrowColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the color of the border around the current date.
		/// </summary>
		[C1Description("CalendarSettings.TodayBorderColor", "Gets or sets the color of the border around the current date.")]
		public Color TodayBorderColor
		{
			get { return ShouldSerializeTodayBorderColor() ? _todayBorderColor : _visualStyleRenderer.TodayBorderColor; }
			set
			{
				if (this.CheckStyledProperty("TodayBorderColor", value))
				{
					this.ResetTodayBorderColor();
					return;
				}
				if (_todayBorderColor != value)
				{
					_todayBorderColor = value;
				}
			}
		}

		/// <summary>
		/// Determines whether the TodayBorderColor property value should be serialized.
		/// </summary>
		/// <returns></returns>
		protected internal bool ShouldSerializeTodayBorderColor()
		{
			return !_todayBorderColor.IsEmpty;
		}

		/// <summary>
		/// Resets the TodayBorderColor property value.
		/// </summary>
		protected internal void ResetTodayBorderColor()
		{
			_todayBorderColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets a value indicating the color of days in months that are not fully displayed in the control.
		/// </summary>
		[C1Description("CalendarSettings.TrailingForeColor", "Gets or sets a value indicating the color of days in months that are not fully displayed in the control.")]
		public Color TrailingForeColor
		{
			get { return ShouldSerializeTrailingForeColor() ? _trailingForeColor : _visualStyleRenderer.TrailingForeColor; }
			set
			{
				if (this.CheckStyledProperty("TrailingForeColor", value))
				{
					this.ResetTrailingForeColor();
					return;
				}
				if (_trailingForeColor != value)
				{
					_trailingForeColor = value;
				}
			}
		}

		/// <summary>
		/// Determines whether the TrailingForeColor property value should be serialized.
		/// </summary>
		/// <returns></returns>
		protected internal bool ShouldSerializeTrailingForeColor()
		{
			return !_trailingForeColor.IsEmpty;
		}

		/// <summary>
		/// Resets the TrailingForeColor property value.
		/// </summary>
		protected internal void ResetTrailingForeColor()
		{
			_trailingForeColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the day names' text color.
		/// </summary>
		[C1Description("CalendarSettings.DayNamesColor", " Gets or sets the day names' text color.")]
		public Color DayNamesColor
		{
			get { return ShouldSerializeDayNamesColor() ? _dayNamesColor : _visualStyleRenderer.DayNamesColor; }
			set
			{
				if (this.CheckStyledProperty("DayNamesColor", value))
				{
					this.ResetDayNamesColor();
					return;
				}
				if (_dayNamesColor != value)
				{
					_dayNamesColor = value;
				}
			}
		}

		/// <summary>
		/// Determines whether the DayNamesColor property value should be serialized.
		/// </summary>
		/// <returns></returns>
		protected internal bool ShouldSerializeDayNamesColor()
		{
			return !_dayNamesColor.IsEmpty;
		}

		/// <summary>
		/// Resets the DayNamesColor property value.
		/// </summary>
		protected internal void ResetDayNamesColor()
		{
			_dayNamesColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets a value indicating the background color of the title area of the calendar.
		/// </summary>
		[C1Description("CalendarSettings.TitleBackColor", "Gets or sets a value indicating the background color of the title area of the calendar.")]
		public Color TitleBackColor
		{
			get { return ShouldSerializeTitleBackColor() ? _titleBackColor : _visualStyleRenderer.TitleBackColor; }
			set
			{
				if (this.CheckStyledProperty("TitleBackColor", value))
				{
					this.ResetTitleBackColor();
					return;
				}
				if (_titleBackColor != value)
				{
					_titleBackColor = value;
				}
			}
		}

		/// <summary>
		/// Determines whether the TitleBackColor property value should be serialized.
		/// </summary>
		/// <returns></returns>
		protected internal bool ShouldSerializeTitleBackColor()
		{
			return !_titleBackColor.IsEmpty;
		}

		/// <summary>
		/// Resets the TitleBackColor property value.
		/// </summary>
		protected internal void ResetTitleBackColor()
		{
			_titleBackColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets a value indicating the foreground color of the title area of the calendar.
		/// </summary>
		[C1Description("CalendarSettings.TitleForeColor", "Gets or sets a value indicating the foreground color of the title area of the calendar.")]
		public Color TitleForeColor
		{
			get { return ShouldSerializeTitleForeColor() ? _titleForeColor : _visualStyleRenderer.TitleForeColor; }
			set
			{
				if (this.CheckStyledProperty("TitleForeColor", value))
				{
					this.ResetTitleForeColor();
					return;
				}
				if (_titleForeColor != value)
				{
					_titleForeColor = value;
				}
			}
		}

		/// <summary>
		/// Determines whether the TitleForeColor property value should be serialized.
		/// </summary>
		/// <returns></returns>
		protected internal bool ShouldSerializeTitleForeColor()
		{
			return !_titleForeColor.IsEmpty;
		}

		/// <summary>
		/// Resets the TitleForeColor property value.
		/// </summary>
		protected internal void ResetTitleForeColor()
		{
			_titleForeColor = Color.Empty;
		}

		#endregion
		
		#region FirstMonth, LastMonth, SelectedDate

		Func<DateTime> _getFirstMonth;
		Func<DateTime> _getLastMonth;

		/// <summary>
		/// Gets the first day of the first fully shown month.
		/// </summary>
		[C1Description("CalendarSettings.FirstMonth", "The first day of the first fully shown month.")]
		[Browsable(false)]
		public DateTime FirstMonth
		{
			get
			{
				// Lazy value: a getter supplied by the owner is invoked once on first read,
				// cached, then dropped. Later reads return the cache until
				// SetFirstLastMonthGetters or SetFirstLastMonth supplies new data.
				if (_getFirstMonth != null)
				{
					_firstMonth = _getFirstMonth();
					// Cleared after one use so the getter is not called again on every read.
					_getFirstMonth = null;
				}

				return _firstMonth;
			}
		}

		/// <summary>
		/// Gets the last day of the last fully shown month.
		/// </summary>
		[C1Description("CalendarSettings.LastMonth", "The last day of the last fully shown month.")]
		[Browsable(false)]
		public DateTime LastMonth
		{
			get
			{
				if (_getLastMonth != null)
				{
					_lastMonth = _getLastMonth();
					// Cleared after one use, as for FirstMonth.
					_getLastMonth = null;
				}

				return _lastMonth;
			}
		}

		/// <summary>
		/// Gets or sets the selected date.
		/// </summary>
		[C1Description("CalendarSettings.SelectedDate", "Specifies the selected date.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime SelectedDate
		{
			get { return _selectedDate; }
			set
			{
				// No range check here, unlike SetDate, so values outside MinDate..MaxDate are
				// accepted; assigning the sentinel clears the selection.
				if (_selectedDate != value)
				{
					_selectedDate = value;
					OnSelectedDateChangedInternal(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Determines whether the SelectedDate property value should be serialized.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeSelectedDate()
		{
			return this.SelectedDate != _noDate;
		}

		/// <summary>
		/// Resets SelectedDate property value.
		/// </summary>
		protected void ResetSelectedDate()
		{
			this.SelectedDate = CalendarSettings._noDate;
		}
		#endregion

		#region CalendarDimensions, FirstDayOfWeek, DayNameLength, TitleHeight

		/// <summary>
		/// Gets or sets the number of columns and rows of months displayed.
		/// </summary>
		[Localizable(true), C1Description("CalendarSettings.CalendarDimensions", "Gets or sets the number of columns and rows of months displayed.")]
		public Size CalendarDimensions
		{
			get
			{
				return _calendarDimensions;
			}
			set
			{
				// Only differing sizes are forwarded, and SetCalendarDimensions may store a
				// smaller size than requested.
				if (_calendarDimensions != value)
					SetCalendarDimensions(value.Width, value.Height);
			}
		}

		/// <summary>
		/// Determines whether the CalendarDimensions property value should be serialized.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeCalendarDimensions()
		{
			// One by one is the default grid; any other size is serialized.
			return _calendarDimensions.Width != 1 || _calendarDimensions.Height != 1;
		}

		/// <summary>
		/// Resets the CalendarDimensions property value.
		/// </summary>
		protected void ResetCalendarDimensions()
		{
			// Writes the field directly, so no dimensions-changed notification is raised on reset.
			_calendarDimensions = new Size(1, 1);
		}

		/// <summary>
		/// Gets or sets the first day of the week as displayed in the month calendar.
		/// </summary>
		[C1Description("CalendarSettings.FirstDayOfWeek", "Gets or sets the first day of the week as displayed in the month calendar.")]
		[Localizable(true)]
		[DefaultValue(Day.Default)]
		public Day FirstDayOfWeek
		{
			get
			{
				return _firstDayOfWeek;
			}
			set
			{
				if (_firstDayOfWeek != value)
				{
					_firstDayOfWeek = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the format to use for the calendar caption.
		/// </summary>
		[C1Description("CalendarSettings.CaptionFormat", "Gets or sets the format to use for the calendar caption.")]
		[DefaultValue("")]
		public string CaptionFormat
		{
			get { return _captionFormat; }
			set
			{
				if (_captionFormat != value)
				{
					_captionFormat = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum length of day names.
		/// </summary>
		[C1Description("CalendarSettings.DayNameLength", "Gets or sets the maximum length of day names.")]
		public int DayNameLength
		{
			// Zero means "not set locally" and defers to the renderer, so a literal length of 0
			// cannot be stored as an explicit value.
			get { return ShouldSerializeDayNameLength() ? _dayNameLength : _visualStyleRenderer.DayNameLength; }
			set
			{
				if (this.CheckStyledProperty("DayNameLength", value))
				{
					this.ResetDayNameLength();
					return;
				}
				if (_dayNameLength != value)
				{
					_dayNameLength = value;
				}
			}
		}

		/// <summary>
		/// Determines whether the DayNameLength property value should be serialized.
		/// </summary>
		/// <returns></returns>
		protected internal bool ShouldSerializeDayNameLength()
		{
			return _dayNameLength != 0;
		}

		/// <summary>
		/// Resets the DayNameLength property value.
		/// </summary>
		protected internal void ResetDayNameLength()
		{
			_dayNameLength = 0;
		}

		/// <summary>
		/// Gets or sets the title height.
		/// </summary>
		[C1Description("CalendarSettings.TitleHeight", "Gets or sets the title height.")]
		public int TitleHeight
		{
			// Zero defers to the renderer, as with DayNameLength; a title height of 0 cannot be
			// forced.
			get { return this.ShouldSerializeTitleHeight() ? _titleHeight : _visualStyleRenderer.TitleHeight; }
			set
			{
				if (this.CheckStyledProperty("TitleHeight", value))
				{
					this.ResetTitleHeight();
					return;
				}
				if (_titleHeight != value)
				{
					_titleHeight = value;
				}
			}
		}

		/// <summary>
		/// Determines whether the TitleHeight property value should be serialized.
		/// </summary>
		/// <returns></returns>
		protected internal bool ShouldSerializeTitleHeight()
		{
			return _titleHeight != 0;
		}

		/// <summary>
		/// Resets the TitleHeight property value.
		/// </summary>
		protected internal void ResetTitleHeight()
		{
			_titleHeight = 0;
		}
		#endregion
		
		#region Font, TitleFont, WeekNumbersFont

		/// <summary>
		/// Set by the owning control. When present it overrides the renderer's fonts, but not any
		/// explicitly set font.
		/// </summary>
		internal Font ControlFont
		{
			get;
			set;
		}

		/// <summary>
		/// Font of the text displayed by the dropdown calendar.
		/// </summary>
		[C1Description("CalendarSettings.Font", "Gets or sets the font of the text displayed by the dropdown calendar.")]
		public Font Font
		{
			// Fallback order: explicit font, then the owning control's font, then the renderer's
			// font.
			get { return ShouldSerializeFont() ? _font : (ControlFont != null ? ControlFont : _visualStyleRenderer.Font); }
			set
			{
				if (this.CheckStyledProperty("Font", value))
				{
					this.ResetFont();
					return;
				}
				if (_font != value)
				{
					_font = value;
				}
			}
		}

		/// <summary>
		/// Determines whether the Font property value should be serialized.
		/// </summary>
		/// <returns></returns>
		protected internal bool ShouldSerializeFont()
		{
			return _font != null;
		}

		/// <summary>
		/// Resets the Font property value.
		/// </summary>
		protected internal void ResetFont()
		{
			_font = null;
		}

		/// <summary>
		/// Returns or sets the title font.
		/// </summary>
		[C1Description("CalendarSettings.TitleFont", "Gets or sets the title font.")]
		public Font TitleFont
		{
			// Fallback order: explicit title font, then an explicit Font, then the control font,
			// then the renderer's title font. Only an explicitly set Font is inherited; a
			// renderer-supplied Font is not.
			get { return ShouldSerializeTitleFont() ? _titleFont :
				(ShouldSerializeFont() ? this.Font :
				(ControlFont != null ? ControlFont : _visualStyleRenderer.TitleFont)); }
			set
			{
				if (this.CheckStyledProperty("TitleFont", value))
				{
					this.ResetTitleFont();
					return;
				}
				if (_titleFont != value)
				{
					_titleFont = value;
				}
			}
		}

		/// <summary>
		/// Determines whether the TitleFont property value should be serialized.
		/// </summary>
		/// <returns></returns>
		protected internal bool ShouldSerializeTitleFont()
		{
			return _titleFont != null;
		}

		/// <summary>
		/// Resets the TitleFont property value.
		/// </summary>
		protected internal void ResetTitleFont()
		{
			_titleFont = null;
		}

		/// <summary>
		/// Gets or sets the font of week numbers.
		/// </summary>
		[C1Description("CalendarSettings.WeekNumbersFont", "Gets or sets the font of week numbers.")]
		public Font WeekNumbersFont
		{
			// Same fallback chain as TitleFont, ending with the renderer's week-number font.
			get { return ShouldSerializeWeekNumbersFont() ? _weekNumbersFont :
				(ShouldSerializeFont() ? this.Font :
				(ControlFont != null ? ControlFont : _visualStyleRenderer.WeekNumbersFont)); }
			set
			{
				if (this.CheckStyledProperty("WeekNumbersFont", value))
				{
					this.ResetWeekNumbersFont();
					return;
				}
				if (_weekNumbersFont != value)
				{
					_weekNumbersFont = value;
				}
			}
		}

		/// <summary>
		/// Determines whether the WeekNumbersFont property value should be serialized.
		/// </summary>
		/// <returns></returns>
		protected internal bool ShouldSerializeWeekNumbersFont()
		{
			return _weekNumbersFont != null;
		}

		/// <summary>
		/// Resets the WeekNumbersFont property value.
		/// </summary>
		protected internal void ResetWeekNumbersFont()
		{
			_weekNumbersFont = null;
		}


		/// <summary>
		/// Gets or sets the day names font.
		/// </summary>
		[C1Description("CalendarSettings.DayNamesFont", "Gets or sets the day names font.")]
		public Font DayNamesFont
		{
			// Same fallback chain as TitleFont, ending with the renderer's day-names font.
			get { return ShouldSerializeDayNamesFont() ? _dayNamesFont :
				(ShouldSerializeFont() ? this.Font :
				(ControlFont != null ? ControlFont : _visualStyleRenderer.DayNamesFont)); }
			set
			{
				if (this.CheckStyledProperty("DayNamesFont", value))
				{
					this.ResetDayNamesFont();
					return;
				}
				if (_dayNamesFont != value)
				{
					_dayNamesFont = value;
				}
			}
		}

		/// <summary>
		/// Determines whether the DayNamesFont property value should be serialized.
		/// </summary>
		/// <returns></returns>
		protected internal bool ShouldSerializeDayNamesFont()
		{
			return _dayNamesFont != null;
		}

		/// <summary>
		/// Resets the DayNamesFont property value.
		/// </summary>
		protected internal void ResetDayNamesFont()
		{
			_dayNamesFont = null;
		}

		#endregion

		#region Dates related properties: BoldedDates, MonthlyBoldedDates, DisabledDates

		/// <summary>
		/// Gets or sets the array of System.DateTime objects that determines which nonrecurring dates are displayed in bold.
		/// </summary>
		[C1Description("CalendarSettings.BoldedDates", "Gets or sets the array of System.DateTime objects that determines which nonrecurring dates are displayed in bold.")]
		[Localizable(true)]
		public DateTime[] BoldedDates
		{
			get
			{
				// Returns a copy; changing the array does not change the stored dates, so use the
				// Add and Remove methods or assign a whole new array.
				return _boldedDates.ToArray();
			}
			set
			{
				// Copies the input, so later changes to the caller's array have no effect. A null
				// value throws from the List constructor. Duplicates are kept.
				_boldedDates = new List<DateTime>(value);
			}
		}


		/// <summary>
		/// Checks if the BoldedDates property value should be serialized.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeBoldedDates()
		{
			// The null test can never fail here because every setter allocates a new list, so only
			// the count decides.
			return _boldedDates != null && _boldedDates.Count > 0;
		}

		/// <summary>
		/// Resets the BoldedDates property value.
		/// </summary>
		protected void ResetBoldedDates()
		{
			RemoveAllBoldedDates();
		}


		/// <summary>
		/// Gets or sets the array of System.DateTime objects that determines which annual days are displayed in bold.
		/// </summary>
		[C1Description("CalendarSettings.AnnuallyBoldedDates", "Gets or sets the array of System.DateTime objects that determines which annual days are displayed in bold.")]
		[Localizable(true)]
		public DateTime[] AnnuallyBoldedDates
		{
			get
			{
				return _annuallyBoldedDates.ToArray();
			}
			set
			{
				// Copies the input as BoldedDates does; a null value throws.
				_annuallyBoldedDates = new List<DateTime>(value);
			}
		}

		/// <summary>
		/// Checks if the AnnuallyBoldedDates property value should be serialized.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeAnnuallyBoldedDates()
		{
			return _annuallyBoldedDates != null && _annuallyBoldedDates.Count > 0;
		}

		/// <summary>
		/// Resets the AnnuallyBoldedDates property value.
		/// </summary>
		protected void ResetAnnuallyBoldedDates()
		{
			RemoveAllAnnuallyBoldedDates();
		}

		/// <summary>
		/// Gets or sets the array of System.DateTime objects that determine which monthly days to bold.
		/// </summary>
		[C1Description("CalendarSettings.MonthlyBoldedDates", "Gets or sets the array of System.DateTime objects that determine which monthly days to bold.")]
		[Localizable(true)]
		[Obsolete("This property is obsolete. Use AnnuallyBoldedDates instead.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime[] MonthlyBoldedDates
		{
			get
			{
				return _monthlyBoldedDates.ToArray();
			}
			set
			{
				// Copies the input as BoldedDates does; a null value throws.
				_monthlyBoldedDates = new List<DateTime>(value);
			}
		}

		/// <summary>
		/// Non-obsolete internal access to the same data, so internal callers avoid the Obsolete
		/// warning on MonthlyBoldedDates.
		/// </summary>
		internal DateTime[] GetMontlyBoldedDates()
		{
			return _monthlyBoldedDates.ToArray();
		}

		/// <summary>
		/// Checks if the MonthylBoldedDates property value should be serialized.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeMonthlyBoldedDates()
		{
			return _monthlyBoldedDates != null && _monthlyBoldedDates.Count > 0;
		}

		/// <summary>
		/// Resets the MonthlyBoldedDates property value.
		/// </summary>
		protected void ResetMonthlyBoldedDates()
		{
			RemoveAllMonthlyBoldedDates();
		}

		/// <summary>
		/// Gets or sets the array of System.DateTime objects that determines which dates are disabled.
		/// </summary>
		[C1Description("CalendarSettings.DisabledDates", "Gets or sets the array of System.DateTime objects that determines which dates are disabled.")]
		[Localizable(true)]
		public DateTime[] DisabledDates
		{
			get
			{
				return _disabledDates.ToArray();
			}
			set
			{
				// Copies the input as BoldedDates does; a null value throws.
				_disabledDates = new List<DateTime>(value);
			}
		}

		/// <summary>
		/// Checks if the DisabledDates property value should be serialized.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeDisabledDates()
		{
			return _disabledDates != null && _disabledDates.Count > 0;
		}

		/// <summary>
		/// Resets the DisabledDates property value.
		/// </summary>
		protected void ResetDisabledDates()
		{
			RemoveAllDisabledDates();
		}

		#endregion

		#region ShowToday, ShowTodayCircle, ShowTodayButton, ShowClearButton, TodayText, ClearText, ...
		/// <summary>
		/// Gets or sets a value indicating whether the date represented by the TodayDate property is displayed at the bottom of the control.
		/// </summary>
		[C1Description("CalendarSettings.ShowToday", "Gets or sets a value indicating whether the date represented by the TodayDate property is displayed at the bottom of the control.")]
		[DefaultValue(false)]
		public bool ShowToday
		{
			get { return _showToday; }
			set
			{
				if (_showToday != value)
				{
					_showToday = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether today's date is circled.
		/// </summary>
		[C1Description("CalendarSettings.ShowTodayCircle", "Gets or sets a value indicating whether today's date is circled.")]
		[DefaultValue(true)]
		public bool ShowTodayCircle
		{
			get { return _showTodayCircle; }
			set { _showTodayCircle = value; }
		}

		/// <summary>
		/// Determines if the Today button of the dropdown calendar is visible.
		/// </summary>
		[C1Description("CalendarSettings.ShowTodayButton", "Determines if the Today button of the dropdown calendar is visible.")]
		[DefaultValue(true)]
		public bool ShowTodayButton
		{
			get { return _showTodayButton; }
			set
			{
				if (_showTodayButton != value)
				{
					_showTodayButton = value;
					// Visibility events fire only on a real change; TodayText and ClearText
					// changes raise nothing.
					this.OnTodayButtonVisibilityChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Determines if the Clear button of the dropdown calendar is visible.
		/// </summary>
		[C1Description("CalendarSettings.ShowClearButton", "Determines if the Clear button of the dropdown calendar is visible.")]
		[DefaultValue(true)]
		public bool ShowClearButton
		{
			get { return _showClearButton; }
			set
			{
				if (_showClearButton != value)
				{
					_showClearButton = value;
					this.OnClearButtonVisibilityChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the text of the Today button.
		/// </summary>
		[C1Description("CalendarSettings.TodayText", "Gets or sets the text of the Today button.")]
		public string TodayText
		{
			get { return _todayText; }
			set { _todayText = value; }
		}


		/// <summary>
		/// Method for serializing Text property.
		/// </summary>
		/// <returns></returns>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeTodayText()
		{
			// Compared with the localized default current at serialization time, so text that
			// equals the default in the current UI culture is not written.
			return this.TodayText != Localization.Strings.CalendarUIStrings.Today;
		}

		/// <summary>
		/// Method for reseting Text property.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetTodayText()
		{
			this.TodayText = Localization.Strings.CalendarUIStrings.Today;
		}
		/// <summary>
		/// Gets or sets the text of the Clear button.
		/// </summary>
		[C1Description("CalendarSettings.ClearText", "Gets or sets the text of the Clear button.")]
		public string ClearText
		{
			get { return _clearText; }
			set { _clearText = value; }
		}


		/// <summary>
		/// Method for serializing Text property.
		/// </summary>
		/// <returns></returns>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeClearText()
		{
			// Same culture-dependent default comparison as TodayText.
			return this.ClearText != Localization.Strings.CalendarUIStrings.Clear;
		}

		/// <summary>
		/// Method for reseting Text property.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetClearText()
		{
			this.ClearText = Localization.Strings.CalendarUIStrings.Clear;
		}
		#endregion

		#region CalendarWeekRule, ShowWeekNumbers, RightToLeft, RightToLeftLayout, TitleNavigation

		/// <summary>
		/// Gets or sets a value that specifies which rule is used to determine the first calendar week of the year.
		/// </summary>
		[C1Description("CalendarSettings.CalendarWeekRule", "Gets or sets a value that specifies which rule is used to determine the first calendar week of the year.")]
		[DefaultValue(CalendarWeekRule.FirstDay)]
		public CalendarWeekRule CalendarWeekRule
		{
			get { return _calendarWeekRule; }
			set { _calendarWeekRule = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the month calendar control displays week numbers (1-52) to the left of each row of days.
		/// </summary>
		[C1Description("CalendarSettings.ShowWeekNumbers", "Gets or sets a value indicating whether the month calendar control displays week numbers (1-52) to the left of each row of days.")]
		[DefaultValue(false)]
		[Localizable(true)]
		public bool ShowWeekNumbers
		{
			get { return _showWeekNumbers; }
			set { _showWeekNumbers = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether control's elements are aligned to support locales using right-to-left fonts.
		/// </summary>
		[C1Description("CalendarSettings.RightToLeft", "Gets or sets a value indicating whether control's elements are aligned to support locales using right-to-left fonts.")]
		[DefaultValue(RightToLeft.No)]
		public RightToLeft RightToLeft
		{
			get
			{
				return _rightToLeft;
			}
			set
			{
				if (_rightToLeft != value)
				{
					_rightToLeft = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control is laid out from right to left.
		/// </summary>
		[C1Description("CalendarSettings.RightToLeftLayout", "Gets or sets a value indicating whether the control is laid out from right to left.")]
		[DefaultValue(false)]
		[Localizable(true)]
		public virtual bool RightToLeftLayout
		{
			get { return _rightToLeftLayout; }
			set
			{
				if (_rightToLeftLayout != value)
				{
					_rightToLeftLayout = value;
					// Raised only on a real change, unlike RightToLeft, which raises nothing when
					// set.
					OnRightToLeftLayoutChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether current month and year can be changed by clicking on the title of the calendar.
		/// </summary>
		[C1Description("CalendarSettings.TitleNavigation", "Gets or sets a value indicating whether current month and year can be changed by clicking on the title of the calendar.")]
		[DefaultValue(true)]
		[Localizable(true)]
		public virtual bool TitleNavigation
		{
			get
			{
				return _titleNavigation;
			}
			set
			{
				_titleNavigation = value;
			}
		}

		#endregion
		
		#region CurrentCulture and Calendar

		private CultureInfo _currentCulture = null;
		private System.Globalization.Calendar _calendar = null;

		internal CultureInfo CurrentCulture
		{
			get { return _currentCulture; }
			set { _currentCulture = value; }
		}

		internal System.Globalization.Calendar Calendar
		{
			get { return _calendar; }
			set { _calendar = value; }
		}
		
		#endregion

		internal EventHandler MinDateChangedInternal { get; set; }

		internal void OnMinDateChangedInternal(System.EventArgs e)
		{
			// Copied to a local first so a handler removed between the test and the call cannot
			// cause a null invocation.
			var handler = MinDateChangedInternal;
			if (handler != null)
				handler(this, e);
		}

		internal EventHandler MaxDateChangedInternal { get; set; }

		internal void OnMaxDateChangedInternal(System.EventArgs e)
		{
			var handler = MaxDateChangedInternal;
			if (handler != null)
				handler(this, e);
		}

		internal EventHandler CalendarDimensionsChangedInternal { get; set; }

		internal void OnCalendarDimensionsChangedInternal(System.EventArgs e)
		{
			var handler = CalendarDimensionsChangedInternal;
			if (handler != null)
				handler(this, e);
		}

		#region Events

		/// <summary>
		/// Occurs when the VisualStyle property has changed.
		/// </summary>
		[C1Description("CalendarSettings.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
		[C1Category("Property Changed")]
		public event EventHandler VisualStyleChanged;

		/// <summary>
		/// Occurs when Today button is clicked.
		/// </summary>
		[C1Description("CalendarSettings.TodayButtonClick", "Occurs when Today button is clicked.")]
		public event EventHandler TodayButtonClick;

		/// <summary>
		/// Occurs when Clear button is clicked.
		/// </summary>
		[C1Description("CalendarSettings.ClearButtonClick", "Occurs when Clear button is clicked.")]
		public event EventHandler ClearButtonClick;

		/// <summary>
		/// Occurs when Today button visibility is changed.
		/// </summary>
		[C1Description("CalendarSettings.TodayButtonVisibilityChanged", "Occurs when Today button visibility is changed.")]
		public event EventHandler TodayButtonVisibilityChanged;

		/// <summary>
		/// Occurs when Clear button visibility is changed.
		/// </summary>
		[C1Description("CalendarSettings.ClearButtonVisibilityChanged", "Occurs when Clear button visibility is changed.")]
		public event EventHandler ClearButtonVisibilityChanged;

		/// <summary>
		/// Occurs when the value of the Date property is changed.
		/// </summary>
		[C1Description("CalendarSettings.DateValueChanged", "Occurs when the value of the Date property is changed.")]
		public event NullableDateTimeEventHandler DateValueChanged;

		/// <summary>
		/// Occurs when the user selects a value for the Date property.
		/// </summary>
		[C1Description("CalendarSettings.DateValueSelected", "Occurs when the user selects a value for the Date property.")]
		public event NullableDateTimeEventHandler DateValueSelected;

		/// <summary>
		/// Occurs when the value of the RightToLeftLayout property changes.
		/// </summary>
		[C1Description("CalendarSettings.RightToLeftLayoutChanged", "Occurs when the value of the RightToLeftLayout property changes.")]
		public event EventHandler RightToLeftLayoutChanged;

		/// <summary>
		/// Occurs when the value of the FirstMonth or LastMonth property changes.
		/// </summary>
		[C1Description("CalendarSettings.MonthChanged", "Occurs when the value of the FirstMonth or LastMonth property changes.")]
		public event EventHandler MonthChanged;

		internal event EventHandler SelectedDateChangedInternal;

		internal event EventHandler MonthOffsetChangedInternal;

		/// <summary>
		/// Occurs before the day tooltip is shown.
		/// </summary>
		[C1Description("C1CalendarView.BeforeDayTooltipShow", "Occurs before the day tooltip is shown.")]
		public event EventHandler<BeforeDayTooltipShowEventArgs> BeforeDayTooltipShow;

		/// <summary>
		/// Raises the BeforeDayTooltipShow event.
		/// </summary>
		/// <param name="e">A BeforeDayTooltipShowEventArgs that contains the event data.</param>
		protected void OnBeforeDayTooltipShow(BeforeDayTooltipShowEventArgs e)
		{
			var handler = BeforeDayTooltipShow;
			if (handler != null)
				handler(this, e);
		}

		internal void FireBeforeDayTooltipShow(BeforeDayTooltipShowEventArgs e)
		{
			OnBeforeDayTooltipShow(e);
		}

		/// <summary>
		/// Occurs when display range changed.
		/// </summary>
		[C1Description("C1CalendarView.DisplayRangeChanged", "Occurs when display range changed.")]
		public event DateRangeEventHandler DisplayRangeChanged;

		/// <summary>
		/// Raises the DisplayRangeChanged event.
		/// </summary>
		/// <param name="e">A DateRangeEventArgs that contains the event data.</param>
		protected void OnDisplayRangeChanged(DateRangeEventArgs e)
		{
			var handler = DisplayRangeChanged;
			if (handler != null)
				handler(this, e);
		}

		internal void FireDisplayRangeChanged(DateRangeEventArgs e)
		{
			OnDisplayRangeChanged(e);
		}

		/// <summary>
		/// Occurs before applying styles to a day.
		/// </summary>
		[C1Description("C1CalendarView.DayFormatting", "Occurs before applying styles to a day.")]
		public event EventHandler<DayFormattingEventArgs> DayFormatting;

		/// <summary>
		/// Raises the DayFormatting event.
		/// </summary>
		/// <param name="e">A DayFormattingEventArgs that contains the event data.</param>
		protected void OnDayFormatting(DayFormattingEventArgs e)
		{
			var handler = DayFormatting;
			if (handler != null)
				handler(this, e);
		}

		internal void FireDayFormatting(DayFormattingEventArgs e)
		{
			OnDayFormatting(e);
		}

		#endregion

		#region Event Firing(On...) methods

		/// <summary>
		/// Raises the VisualStyleChanged event.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			// The field is read twice, unlike the Internal handlers, which copy it first.
			if (VisualStyleChanged != null)
				VisualStyleChanged(this, e);
		}

		/// <summary>
		/// Raises the TodayButtonClick event.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected virtual void OnTodayButtonClick(EventArgs e)
		{
			if (TodayButtonClick != null)
				TodayButtonClick(this, e);
		}

		internal void FireTodayButtonClick()
		{
			FireTodayButtonClick(EventArgs.Empty);
		}

		internal void FireTodayButtonClick(EventArgs e)
		{
			OnTodayButtonClick(e);
		}

		/// <summary>
		/// Raises the ClearButtonClick event.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected virtual void OnClearButtonClick(EventArgs e)
		{
			if (ClearButtonClick != null)
				ClearButtonClick(this, e);
		}

		internal void FireClearButtonClick()
		{
			FireClearButtonClick(EventArgs.Empty);
		}

		internal void FireClearButtonClick(EventArgs e)
		{
			OnClearButtonClick(e);
		}

		/// <summary>
		/// Raises the TodayButtonVisibilityChanged event.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected virtual void OnTodayButtonVisibilityChanged(EventArgs e)
		{
			if (TodayButtonVisibilityChanged != null)
				TodayButtonVisibilityChanged(this, e);
		}

		/// <summary>
		/// Raises the ClearButtonVisibilityChanged event.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected virtual void OnClearButtonVisibilityChanged(EventArgs e)
		{
			if (ClearButtonVisibilityChanged != null)
				ClearButtonVisibilityChanged(this, e);
		}

		/// <summary>
		/// Raises the DateValueChanged event.
		/// </summary>
		/// <param name="e">A NullableDateTimeEventArgs that contains the event data.</param>
		protected virtual void OnDateValueChanged(NullableDateTimeEventArgs e)
		{
			if (DateValueChanged != null)
				DateValueChanged(this, e);
		}

		internal void FireDateValueChanged(NullableDateTimeEventArgs e)
		{
			OnDateValueChanged(e);
		}

		/// <summary>
		/// Raises the DateValueSelected event.
		/// </summary>
		/// <param name="e">A NullableDateTimeEventArgs that contains the event data.</param>
		protected virtual void OnDateValueSelected(NullableDateTimeEventArgs e)
		{
			if (DateValueSelected != null)
				DateValueSelected(this, e);
		}

		internal void FireDateValueSelected(NullableDateTimeEventArgs e)
		{
			OnDateValueSelected(e);
		}

		/// <summary>
		/// Raises the RightToLeftLayoutChanged event.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected virtual void OnRightToLeftLayoutChanged(EventArgs e)
		{
			if (RightToLeftLayoutChanged != null)
				RightToLeftLayoutChanged(this, e);
		}

		/// <summary>
		/// Raises the MonthChanged event.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected virtual void OnMonthChanged(EventArgs e)
		{
			if (MonthChanged != null)
				MonthChanged(this, e);
		}

		private void OnSelectedDateChangedInternal(EventArgs e)
		{
			if (SelectedDateChangedInternal != null)
				SelectedDateChangedInternal(this, e);
		}

		private void OnMonthOffsetChangedInternal(EventArgs e)
		{
			if (MonthOffsetChangedInternal != null)
				MonthOffsetChangedInternal(this, e);
		}

		internal void SetFirstLastMonth(DateTime firstMonth, DateTime lastMonth)
		{
			// Raises MonthChanged only when at least one bound actually differs. Pending lazy
			// getters are not cleared here, so a later read of FirstMonth or LastMonth can still
			// replace these values.
			if (_firstMonth != firstMonth || _lastMonth != lastMonth)
			{
				_firstMonth = firstMonth;
				_lastMonth = lastMonth;

				OnMonthChanged(new EventArgs());
			}
		}

		internal void SetFirstLastMonthGetters(Func<DateTime> getFirstMonth, Func<DateTime> getLastMonth)
		{
			// Replaces any pending getters; no MonthChanged is raised by this path.
			_getFirstMonth = getFirstMonth;
			_getLastMonth = getLastMonth;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Adds a date to the dates that display bold every year.
		/// </summary>
		/// <param name="date"></param>
		public void AddAnnuallyBoldedDate(DateTime date)
		{
			// Duplicates are allowed; Remove takes out only the first match, so a date added twice
			// needs two removals.
			_annuallyBoldedDates.Add(date);
		}

		/// <summary>
		/// Adds a nonrecurring date to the dates that display bold.
		/// </summary>
		/// <param name="date"></param>
		public void AddBoldedDate(DateTime date)
		{
			_boldedDates.Add(date);
		}

		/// <summary>
		/// Adds a nonrecurring date to the dates that are disabled.
		/// </summary>
		/// <param name="date"></param>
		public void AddDisabledDate(DateTime date)
		{
			_disabledDates.Add(date);
		}

		/// <summary>
		/// Adds a date to the dates that display bold every month.
		/// </summary>
		/// <param name="date"></param>
		public void AddMonthlyBoldedDate(DateTime date)
		{
			_monthlyBoldedDates.Add(date);
		}

		/// <summary>
		/// Removes all annually bolded dates.
		/// </summary>
		public void RemoveAllAnnuallyBoldedDates()
		{
			_annuallyBoldedDates.Clear();
		}

		/// <summary>
		/// Removes all nonrecurring dates that were previously set to display in bold.
		/// </summary>
		public void RemoveAllBoldedDates()
		{
			_boldedDates.Clear();
		}

		/// <summary>
		/// Removes all dates that are disabled.
		/// </summary>
		public void RemoveAllDisabledDates()
		{
			_disabledDates.Clear();
		}

		/// <summary>
		/// Removes all monthly bolded dates.
		/// </summary>
		public void RemoveAllMonthlyBoldedDates()
		{
			_monthlyBoldedDates.Clear();
		}

		/// <summary>
		/// Removes a date from the dates that display bold every year.
		/// </summary>
		/// <param name="date"></param>
		public void RemoveAnnuallyBoldedDate(DateTime date)
		{
			// Removes the first exact DateTime match including time; a date with a different time
			// part is left alone, and a missing date is ignored.
			_annuallyBoldedDates.Remove(date);
		}

		/// <summary>
		/// Removes a nonrecurring date from the dates to display bold.
		/// </summary>
		/// <param name="date"></param>
		public void RemoveBoldedDate(DateTime date)
		{
			_boldedDates.Remove(date);
		}

		/// <summary>
		/// Removes a date from the dates that are disabled.
		/// </summary>
		/// <param name="date"></param>
		public void RemoveDisabledDate(DateTime date)
		{
			_disabledDates.Remove(date);
		}

		/// <summary>
		/// Removes a date from the dates that display bold every month.
		/// </summary>
		/// <param name="date"></param>
		public void RemoveMonthlyBoldedDate(DateTime date)
		{
			_monthlyBoldedDates.Remove(date);
		}

		/// <summary>
		/// Sets the number of columns and rows of months displayed.
		/// </summary>
		/// <param name="x">An integer representing the number of columns displayed</param>
		/// <param name="y">An integer representing the number of rows displayed</param>
		/// <remarks>
		/// There is a limitation that prevents CalendarDimensions from being wider than a given width.  
		/// Therefore, if the parameters given to this method call exceed that limitation, they will get truncated until they reach a possible value.
		/// </remarks>
		public void SetCalendarDimensions(int x, int y)
		{
			// Zero or negative counts are rejected before the limit loop, which would otherwise
			// never reach one by one.
			if (x < 1 || y < 1)
				throw new ArgumentOutOfRangeException("CalendarDimensions");

			// Caps the grid at 12 months by shrinking the larger side, or the height on a tie.
			// Example: 5x4=20 becomes 4x4=16, then 4x3=12. Example: 13x1 drops to 12x1.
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
			}

			// Raised on every call, even when the stored size did not change.
			OnCalendarDimensionsChangedInternal(EventArgs.Empty);
		}

		/// <summary>
		/// Sets the selected date to the specified date.
		/// </summary>
		/// <param name="date">The date to which to set the calendar.</param>
		public void SetDate(DateTime date)
		{
			// Compares full ticks, so a time part counts: MinDate at midnight accepts any time
			// that day, while MaxDate at midnight rejects a later time on that same day.
			if (date.Ticks < this.MinDate.Ticks)
				throw new ArgumentOutOfRangeException("MinDate");
			if (date.Ticks > this.MaxDate.Ticks)
				throw new ArgumentOutOfRangeException("MaxDate");

			this.SelectedDate = date;
		}

		/// <summary>
		/// Sets the selected date to a range of dates between <em>date1</em> and <em>date2</em>.<br />
		/// Notice there's a bug preventing this method to ever set the selection range, only the selected date.
		/// </summary>
		/// <param name="date1">The beginning of the range.</param>
		/// <param name="date2">The end of the range.</param>
		public void SetSelectionRange(DateTime date1, DateTime date2)
		{
			// Only date1 is checked against MinDate and only date2 against MaxDate; the order of
			// the two dates is not checked.
			if (date1.Ticks < this.MinDate.Ticks)
				throw new ArgumentOutOfRangeException("MinDate");
			if (date2.Ticks > this.MaxDate.Ticks)
				throw new ArgumentOutOfRangeException("MaxDate");

			this.SelectedDate = date1;
		}

		#endregion

		#region Misc

		internal bool ThemeChanging { get; set; }

		internal void UpdateProperties()
		{
			_visualStyleRenderer.UpdateProperties(this);
		}

		internal IVsrCalendar Renderer
		{
			get { return _visualStyleRenderer; }
		}

		/// <summary>
		/// Returns true when the value equals what the current renderer would supply for a styled
		/// property, so the caller clears its own field and keeps following the style. Any other
		/// value for a styled property switches VisualStyle to Custom first, so the explicit value
		/// is no longer overridden by the theme. Properties the renderer does not style always
		/// return false and are stored as given.
		/// </summary>
		private bool CheckStyledProperty(string propertyName, object value)
		{
			if (_visualStyleRenderer.IsStyledProperty(propertyName))
			{
				if (_visualStyleRenderer.PropertyHasStyleValue(propertyName, value))
					return true;
				VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
			}
			return false;
		}

		#endregion

		#region IDisposable Members

		void IDisposable.Dispose()
		{
			// The renderer comes from VisualStyleDescriptor and is disposed only if it implements
			// IDisposable. Fonts and images held here are not disposed.
			if (_visualStyleRenderer != null && _visualStyleRenderer is IDisposable)
			{
				((IDisposable)_visualStyleRenderer).Dispose();
			}
		}

		#endregion
	}
}
