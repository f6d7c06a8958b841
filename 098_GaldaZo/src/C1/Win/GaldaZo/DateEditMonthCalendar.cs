using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using C1.Globalization;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	#region DateEditMonthCalendar
	/// <summary>
	/// Represents the Windows month calendar control.
	/// </summary>
	[ToolboxItem(false)]
	public class DateEditMonthCalendar : ContainerControl, IDisposable, IThemeAware
	{
		#region Constructors

		/// <summary>
		/// Creates and returns a new instance of the C1.Win.GaldaZo.DateEditMonthCalendar class.
		/// </summary>
		public DateEditMonthCalendar(): this(null)
		{}

		internal DateEditMonthCalendar(CalendarDropDownPanel owner)
		{
			this.owner = owner;
			Init();
		}
		/// <summary>
		/// Explicit disposal detaches the owner, removes the children, then runs Dispose(bool),
		/// which detaches the strings handler.
		/// </summary>
		void IDisposable.Dispose()
		{
			if (owner != null)
				owner = null;
			Controls.Clear();
			base.Dispose();
		}
		#endregion

		#region Private fields

		private CultureInfo currentCultureField = null;
		private Calendar calendarField = null;
		private int currentMonthDisplayOffsetField = 0;
		private bool handleCreatedField = false;
		private bool setStyleByProperties = false;
		private bool useVisualStyles = false;
		private CalendarDropDownPanel owner;
		private VisualStyle visualStyle;
		private ITrackBarTheme visualStyleRenderer;
		private AmbientStyleMonitor visualStyleHost;
		private CalendarWeekRule calendarWeekRuleField = CalendarWeekRule.FirstDay;
		private bool showWeekNumbersField = false;
		private C1OneMonthCalendar[,] monthArray;
		private DateTime? minDateField = null;
		private DateTime? maxDateField = null;
		private int titleHeightField = 0;
		private Font titleFontField = null;
		private Font dayNamesFontField = null;
		const int separatorSize = 5;
		const int mouseBorder = 3;
		private bool showTodayField = false;
		private bool? rightToLeftLayoutField;
		private Image prevMonthPictureNormal;
		private Image nextMonthPictureNormal;
		private Image prevMonthPictureDisabled;
		private Image nextMonthPictureDisabled;
		private Image prevMonthPicturePressed;
		private Image nextMonthPicturePressed;
		private Form ownerForm = null;
		private bool imageLockField = false;
		private IContainer components;

		private UIStrings _uiStrings = new UIStrings();
		private PictureBox pictPrevMonth = new PictureBox();
		private PictureBox pictNextMonth = new PictureBox();
		private Size calendarDimensionsField = new Size(1, 1);
		private DateTime selectedDateField = NullDate;
		private DateTime firstMonthField = NullDate;
		private DateTime lastMonthField = NullDate;
		private DateTime customTodayDateField = NullDate;
		private Color backColor = Color.Empty;
		private Color foreColor = Color.Empty;
		private Color selectionForeColor = Color.Empty;
		private Color selectionBackColor = Color.Empty;
		private Color titleForeColor = Color.Empty;
		private Color titleBackColor = Color.Empty;
		private Color lineColor = Color.Empty;
		private Color arrowColor = Color.Empty;
		private Color todayBorderColor = Color.Empty;
		private Color trailingForeColor = Color.Empty;
		private Color dayNamesColor = Color.Empty;
		private Day firstDayOfWeekField = Day.Default;
		private string captionFormatField = "";
		private int dayNameLengthField = 1;
		private Size monthSize = Size.Empty;
		private bool showTodayButtonField = true;
		private bool showClearButtonField = true;
		private bool showTodayCircleField = true;
		private C1Button buttonTodayField = new C1Button(true);
		private C1Button buttonClearField = new C1Button(true);
		private Label labelTodayField = new Label();
		private ContextMenuStrip monthPopupMenu = new ContextMenuStrip();
		private ContextMenuStrip erasPopupMenu = new ContextMenuStrip();
		private C1NumericEdit yearEditor = new C1NumericEdit();
		private RightToLeft rightToLeftValueField = RightToLeft.Inherit;
		private ArrayList boldedDatesField = new ArrayList();
		private ArrayList annuallyBoldedDatesField = new ArrayList();
		private ArrayList monthlyBoldedDatesField = new ArrayList();
		private ArrayList disabledDatesField = new ArrayList();
		private Color visibleBackColor = SystemColors.ControlLightLight;

		internal const string ThemeBasePath = @"GaldaZo\C1DateEdit\Calendar\";
		private string visualStyleSchemeName = null;
		private bool useVisualStylesTheme = false;
		private ThemeProxy visualStyleTheme = null;
		private Font defaultFont = null;

		#endregion

		#region Private methods

		private void Init()
		{
			this.visualStyleRenderer = (ITrackBarTheme)StyleBase.GetRenderer(this.GetType(),
				VisualStyle.System, null);
			this.visualStyleHost = new AmbientStyleMonitor(this, "VisualStyle");
			// CalendarLabels is a two-column table. Its length divided by 2 gives the row count.
			// Entries 0 and 1 become the Today and Clear captions.
			for (int i = 0; i < GaldaZoStrings.CalendarLabels.Length / 2; i++)
				_uiStrings.AddInOrder(GaldaZoStrings.CalendarLabels[i, 0],
					GaldaZoStrings.CalendarLabels[i, 1],
					GaldaZoStrings.strUIStringDescription);
			_uiStrings.CollectionChanged += new EventHandler(OnUIStringsChanged);
			this.TodayText = _uiStrings.GetValueAt(0);
			this.ClearText = _uiStrings.GetValueAt(1);
		}

		internal void InitializeControls()
		{
			// Runs only once. Later visibility changes reuse the same children.
			if (this.handleCreatedField) return;

			this.handleCreatedField = true;

			SetStyle(ControlStyles.Selectable, true);
			SuspendLayout();

			InitializeComponent();

			InitYearEditor();

			Padding = new Padding(1);
			this.AutoSize = false;

			this.buttonTodayField.AutoSize = true;
			this.buttonTodayField.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.buttonTodayField.Click += new System.EventHandler(this.todayButtonClick_Click);
			this.buttonClearField.AutoSize = true;
			this.buttonClearField.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.buttonClearField.Click += new System.EventHandler(this.clearButtonClick_Click);
			this.labelTodayField.AutoSize = false;
			this.labelTodayField.Click += new System.EventHandler(this.todayButtonClick_Click);
			this.labelTodayField.TextAlign = ContentAlignment.MiddleCenter;
			this.labelTodayField.Paint += new PaintEventHandler(this.todayLabel_Paint);

			RecreateControls();
			UpdateControl();
			InitMonthMenu();

			pictPrevMonth.MouseDown += new MouseEventHandler(this.pictPrevMonth_MouseDown);
			pictPrevMonth.MouseUp += new MouseEventHandler(this.pictPrevMonth_MouseUp);
			pictPrevMonth.MouseLeave += new EventHandler(this.pictPrevMonth_MouseLeave);
			pictNextMonth.MouseDown += new MouseEventHandler(this.pictNextMonth_MouseDown);
			pictNextMonth.MouseUp += new MouseEventHandler(this.pictNextMonth_MouseUp);
			pictNextMonth.MouseLeave += new EventHandler(this.pictNextMonth_MouseLeave);
			pictPrevMonth.Click += new System.EventHandler(this.pictPrevMonth_Click);
			pictNextMonth.Click += new System.EventHandler(this.pictNextMonth_Click);
			pictPrevMonth.DoubleClick += new System.EventHandler(this.pictPrevMonth_DoubleClick);
			pictNextMonth.DoubleClick += new System.EventHandler(this.pictNextMonth_DoubleClick);
			pictPrevMonth.Resize += new System.EventHandler(this.arrow_Resize);
			pictNextMonth.Resize += new System.EventHandler(this.arrow_Resize);
			pictPrevMonth.EnabledChanged += new EventHandler(this.arrow_paint);
			pictNextMonth.EnabledChanged += new EventHandler(this.arrow_paint);

			this.ResumeLayout(true);

			UpdateThemeData();
		}

		/// <summary>
		/// Releases the resources used by the control.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				visualStyleRenderer = null;
				if (visualStyleHost != null)
					visualStyleHost.Dispose();
				visualStyleHost = null;
				if (monthArray != null)
					for (int i = 0; i < calendarDimensionsField.Height; ++i)
						for (int j = 0; j < calendarDimensionsField.Width; ++j)
							if (monthArray[i,j] != null) 
								monthArray[i,j] = null;
				monthArray = null;
				if (_uiStrings != null)
					_uiStrings.CollectionChanged -= new EventHandler(OnUIStringsChanged);

				if (handleCreatedField)
				{
					buttonTodayField.Click -= new System.EventHandler(this.todayButtonClick_Click);
					this.buttonClearField.Click -= new System.EventHandler(this.clearButtonClick_Click);
					labelTodayField.Click -= new System.EventHandler(this.todayButtonClick_Click);
					labelTodayField.Paint -= new PaintEventHandler(this.todayLabel_Paint);
					pictPrevMonth.MouseDown -= new MouseEventHandler(this.pictPrevMonth_MouseDown);
					pictPrevMonth.MouseUp -= new MouseEventHandler(this.pictPrevMonth_MouseUp);
					pictPrevMonth.MouseLeave -= new EventHandler(this.pictPrevMonth_MouseLeave);
					pictNextMonth.MouseDown -= new MouseEventHandler(this.pictNextMonth_MouseDown);
					pictNextMonth.MouseUp -= new MouseEventHandler(this.pictNextMonth_MouseUp);
					pictNextMonth.MouseLeave -= new EventHandler(this.pictNextMonth_MouseLeave);
					pictPrevMonth.Click -= new EventHandler(this.pictPrevMonth_Click);
					pictNextMonth.Click -= new EventHandler(this.pictNextMonth_Click);
					pictPrevMonth.DoubleClick -= new EventHandler(this.pictPrevMonth_DoubleClick);
					pictNextMonth.DoubleClick -= new EventHandler(this.pictNextMonth_DoubleClick);
					pictPrevMonth.Resize -= new EventHandler(this.arrow_Resize);
					pictNextMonth.Resize -= new EventHandler(this.arrow_Resize);
					monthPopupMenu.Items.Clear();
					erasPopupMenu.Items.Clear();
				}
			}
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void todayLabel_Paint(object sender, PaintEventArgs e)
		{
			if (ShowTodayCircle)
			{
				SizeF size = e.Graphics.MeasureString(this.labelTodayField.Text, this.labelTodayField.Font);
				Point pt = new Point((this.labelTodayField.Width - 25 - (int)size.Width) / 2 - 3,
					(this.labelTodayField.Height - (int)size.Height - 2) / 2);
				// The today marker is 23 px wide and sits inside the 25 px left padding set in
				// OnLayout. Its height is capped at one less than the label's height.
				int height = Math.Min((int)size.Height + 1, this.labelTodayField.Height - 1);
				e.Graphics.DrawRectangle(new Pen(this.TodayBorderColor), new Rectangle(pt, new Size(23, height)));
			}
		}

		private void arrow_Resize(object sender, EventArgs e)
		{
			this.UpdateThemeData();
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets the ambient value of the specified property.
		/// </summary>
		/// <param name="propertyName">The name of the property.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object IC1GetAmbientValue(string propertyName)
		{	
			if(propertyName == "VisualStyle")
			{
				return visualStyle != VisualStyle.Custom ? visualStyle : VisualStyleBaseStyle;
			}
			return null;
		}

		/// <summary>
		/// Gets or sets the current month display offset.
		/// </summary>
		[C1Description("DateEditMonthCalendar.CurrentMonthDisplayOffset", "Gets or sets the current month display offset.")]
		[DefaultValue(0), C1Category("Appearance"), MergableProperty(true)]
		public int CurrentMonthDisplayOffset
		{
			get
			{
				return this.currentMonthDisplayOffsetField;
			}
			set
			{
				this.currentMonthDisplayOffsetField = value;
			}
		}

		#region VisualStyle

		/// <summary>
		/// Gets or sets the visual style of the control.
		/// </summary>
		[C1Description("Common.VisualStyle", "Gets or sets the visual style of the control."), C1Category("Appearance"), MergableProperty(true), RefreshProperties(RefreshProperties.Repaint)]
		public VisualStyle VisualStyle
		{
			get
			{
				return visualStyle;
			}
			set
			{
				// Guard against reentry. Applying a style can set colour properties, which may
				// call ControlPropertySetter.SetVisualStyle and come back here.
				if(!setStyleByProperties)
				{
					setStyleByProperties = true;
					try
					{
						VisualStyle prevStyle = visualStyle;
						if(visualStyle != value)
						{
							visualStyle = value;

							SuspendLayout();
							if(visualStyle == VisualStyle.Custom)
							{
								// useVisualStyles is raised only while the renderer is called, so
								// OnBackColorChanged skips the base notification during that
								// window. The finally block restores it even if the renderer
								// throws.
								useVisualStyles = true;
								try
								{
									((IThemeCore)visualStyleRenderer).bm(this);
								}
								finally
								{
									useVisualStyles = false;
								}
							}
							else
								VisualStyleBaseStyle = value;

							ResumeLayout(false);
							// Raised only on a real change. Setting the same style twice does
							// nothing at all, because of the outer equality test.
							if(prevStyle != visualStyle)
								OnVisualStyleChanged(EventArgs.Empty);
						}
					}
					finally
					{
						setStyleByProperties = false;
					}
				}
			}
		}

		/// <summary>
		/// Resets the VisualStyle used in the current control to default.
		/// </summary>
		protected virtual void ResetVisualStyle()
		{
			if(this.visualStyleHost.g)
				return;

			this.VisualStyle = VisualStyle.Custom;
			this.visualStyleHost.a();
		}
		
		/// <summary>
		/// Shoulds the serialize of VisualStyle is set or not.
		/// </summary>
		protected virtual bool ShouldSerializeVisualStyle()
		{
			if(this.visualStyleHost.g)
				return false;
			return (this.VisualStyle != VisualStyle.Custom);
		}

		/// <summary>
		/// Gets or sets the visual style base style of the control.
		/// </summary>
		[Browsable(false),EditorBrowsable(EditorBrowsableState.Never),DefaultValue(VisualStyle.System), RefreshProperties(RefreshProperties.Repaint)]
		public VisualStyle VisualStyleBaseStyle
		{
			get
			{
				return visualStyleRenderer.e;
			}
			set
			{
				if(visualStyleRenderer.e != value)
				{
					useVisualStyles = true;
					((IThemeCore)visualStyleRenderer).bm(this);
					useVisualStyles = false;

					visualStyleRenderer = (ITrackBarTheme)StyleBase.GetRenderer(this.GetType(),
						value, null);
					visualStyleRenderer.bs(this);
				}
				if(visualStyle != value)
					OnVisualStyleChanged(EventArgs.Empty);
			}
		}

		#endregion

		/// <summary>
		/// Gets or sets the value that is used by DateEditMonthCalendar as today's date.
		/// </summary>
		[C1Description("DateEditMonthCalendar.TodayDate", "Gets or sets the value that is used by DateEditMonthCalendar as today's date.")]
		public DateTime TodayDate
		{
			get
			{
				if(customTodayDateField != NullDate)
					return customTodayDateField;
				return DateTime.Today;
			}
			set
			{
				if(customTodayDateField != value)
				{
					customTodayDateField = value;
					SetMonthsProperty("TodayDate", value);
				}
			}
		}
		/// <summary>
		/// TodayDate shouldn't be serialized if TodayDate property doesn't have default value.
		/// </summary>
		protected bool ShouldSerializeTodayDate()
		{
			return customTodayDateField != NullDate;
		}
		/// <summary>
		/// Returns the TodayDate property to its default value.
		/// </summary>
		protected void ResetTodayDate()
		{
			customTodayDateField = NullDate;
		}

		/// <summary>
		/// Gets or sets the minimum allowable date. The default value is DateTime.MinValue (01/01/0001).
		/// </summary>
		[C1Description("DateEditMonthCalendar.MinDate", "Gets or sets the minimum allowable date. The default value is DateTime.MinValue (01/01/0001).")]
		public DateTime MinDate
		{
			get
			{
				if(minDateField != null)
					return (DateTime)minDateField;
				return ActiveCalendar.MinSupportedDateTime;
			}
			set
			{
				if(minDateField != value)
				{
					// The check runs against the effective MaxDate, which may be the calendar's
					// upper limit when none was set. Equal dates are allowed.
					if (value > MaxDate)
						throw new ArgumentOutOfRangeException("MinDate",
							string.Format(GaldaZoStrings.errWrongMinDate,
							FormatDateTime(value)));

					minDateField = value;
					// Values below what the active calendar supports are raised to its lowest
					// supported date instead of throwing.
					if(minDateField < ActiveCalendar.MinSupportedDateTime)
						minDateField = ActiveCalendar.MinSupportedDateTime;

					// The current selection is re-clamped so it never lies outside the new range.
					SelectedDate = TruncateDate(SelectedDate);

					SetMonthsProperty("MinDate", minDateField);
				}
			}
		}
		private static string FormatDateTime(DateTime date)
		{
			return date.ToString("d", CultureInfo.CurrentCulture);
		}
		/// <summary>
		/// SerializeMinDate() determines when it's time to serialize minDateField
		/// </summary>
		protected bool ShouldSerializeMinDate()
		{
			return (minDateField != null);
		}
		/// <summary>
		/// Reset MinDate property to default value.
		/// </summary>
		protected void ResetMinDate()
		{
			this.minDateField = null;
		}

		/// <summary>
		/// Gets or sets the maximum allowable date.
		/// </summary>
		[C1Description("DateEditMonthCalendar.MaxDate", "Gets or sets the maximum allowable date.")]
		public DateTime MaxDate
		{
			get
			{
				if(maxDateField != null)
					return (DateTime)maxDateField;
				return ActiveCalendar.MaxSupportedDateTime;
			}
			set
			{
				if(maxDateField != value)
				{
					// This mirrors MinDate: a MaxDate below the effective MinDate throws, and
					// values above the calendar limit are lowered to it.
					if (value < MinDate)
						throw new ArgumentOutOfRangeException("MaxDate",
							string.Format(GaldaZoStrings.errWrongMaxDate,
							FormatDateTime(value)));
					maxDateField = value;
					if(maxDateField > ActiveCalendar.MaxSupportedDateTime)
						maxDateField = ActiveCalendar.MaxSupportedDateTime;
					SelectedDate = TruncateDate(SelectedDate);
					// The raw value is forwarded here, not the clamped field, so months may
					// receive a date beyond the calendar limit.
					SetMonthsProperty("MaxDate", value);
				}
			}
		}
		/// <summary>
		/// SerializeMaxDate() determines when it's time to serialize maxDateField
		/// </summary>
		protected bool ShouldSerializeMaxDate()
		{
			return (maxDateField != null);
		}
		/// <summary>
		/// Reset MaxDate property to default value.
		/// </summary>
		protected void ResetMaxDate()
		{
			this.maxDateField = null;
		}

		/// <summary>
		/// Gets whether the date is empty.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DateIsNull
		{
			get
			{
				return selectedDateField == NullDate;
			}
			set
			{
				SelectedDate = NullDate;
			}
		}

		/// <summary>
		/// Gets or sets the background color of the control.
		/// </summary>
		[C1Description("DateEditMonthCalendar.BackColor", "Gets or sets the background color of the control.")]
		public new Color BackColor
		{
			get
			{
				// For each themed property, a value equal to the renderer's own counts as set only
				// while the style is not Custom. Otherwise an explicit value wins, and the
				// renderer default is the fallback.
				if(visualStyle != VisualStyle.Custom && visualStyleRenderer.bt(this, "BackColor", backColor)) 
					return backColor;
				if(ShouldSerializeBackColor())
					return backColor;
				return visualStyleRenderer.n;
			}
			set
			{			
				// Setting a value the renderer does not produce switches the control to the Custom
				// style first.
				if(((IThemeCore)visualStyleRenderer).bn("BackColor") && (!visualStyleRenderer.bt(this, "BackColor", value)))
					ControlPropertySetter.SetVisualStyle(this, VisualStyle.Custom);
				if(value != this.backColor)
				{
					this.backColor = value;
					OnBackColorChanged(EventArgs.Empty);
				}
				SetMonthsProperty("BackColor", value);
			}
		}
		
		/// <summary>
		/// Should show whether resets the back color of the control or not. 
		/// </summary>
		internal protected bool ShouldSerializeBackColor()
		{
			if(visualStyleRenderer.bt(this, "BackColor", backColor))
				return false;
			return !this.backColor.IsEmpty;
		}
		
		/// <summary>
		/// Resets the back color of the control.
		/// </summary>
		protected void ResetBackColor()
		{
			this.backColor = Color.Empty;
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
				if(visualStyle != VisualStyle.Custom && visualStyleRenderer.bt(this, "ForeColor", foreColor))
					return foreColor;
				if(this.ShouldSerializeForeColor())
					return foreColor;
				return visualStyleRenderer.o;
			}
			set
			{
				if(((IThemeCore)visualStyleRenderer).bn("ForeColor") && (!visualStyleRenderer.bt(this, "ForeColor", value)))
					ControlPropertySetter.SetVisualStyle(this, VisualStyle.Custom);
				if(value != this.foreColor)
				{
					this.foreColor = value;
					this.OnForeColorChanged(EventArgs.Empty);
				}
				SetMonthsProperty("ForeColor", value);
			}
		}
		
		/// <summary>
		/// Should show whether resets the fore color of the control or not. 
		/// </summary>
		protected bool ShouldSerializeForeColor()
		{
			if(this.visualStyleRenderer.bt(this, "ForeColor", foreColor))
				return false;
			return !this.foreColor.IsEmpty;
		}

		/// <summary>
		/// Resets the fore color of the control.
		/// </summary>
		protected void ResetForeColor()
		{
			this.foreColor = Color.Empty;
			this.OnForeColorChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Gets or sets the selection foreground color.
		/// </summary>
		[C1Description("DateEditMonthCalendar.SelectionForeColor", "Gets or sets the selection foreground color.")]
		public Color SelectionForeColor
		{
			get
			{
				if(visualStyle != VisualStyle.Custom && visualStyleRenderer.bt(this, "SelectionForeColor", selectionForeColor))
					return selectionForeColor;
				if(this.ShouldSerializeSelectionForeColor())
					return selectionForeColor;
				return visualStyleRenderer.bh;
			}
			set
			{
				if(((IThemeCore)visualStyleRenderer).bn("SelectionForeColor") && (!visualStyleRenderer.bt(this, "SelectionForeColor", value)))
					ControlPropertySetter.SetVisualStyle(this, VisualStyle.Custom);
				this.selectionForeColor = value;
				SetMonthsProperty("SelectionForeColor", value);
			}
		}
		
		/// <summary>
		/// Should show whether resets the selection fore color of the control or not. 
		/// </summary>
		protected bool ShouldSerializeSelectionForeColor()
		{
			if(this.visualStyleRenderer.bt(this, "SelectionForeColor", selectionForeColor))
				return false;
			return !this.selectionForeColor.IsEmpty;
		}

		/// <summary>
		/// Resets the selection fore color of the control.
		/// </summary>
		protected void ResetSelectionForeColor()
		{
			this.selectionForeColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the selection background color.
		/// </summary>
		[C1Description("DateEditMonthCalendar.SelectionBackColor", "Gets or sets the selection background color.")]
		public Color SelectionBackColor
		{
			get
			{
				if(visualStyle != VisualStyle.Custom && visualStyleRenderer.bt(this, "SelectionBackColor", selectionBackColor))
					return selectionBackColor;
				if(this.ShouldSerializeSelectionBackColor())
					return selectionBackColor;
				return visualStyleRenderer.bg;
			}
			set
			{
				if(((IThemeCore)visualStyleRenderer).bn("SelectionBackColor") && (!visualStyleRenderer.bt(this, "SelectionBackColor", value)))
					ControlPropertySetter.SetVisualStyle(this, VisualStyle.Custom);
				this.selectionBackColor = value;
				SetMonthsProperty("SelectionBackColor", value);
			}
		}
		
		/// <summary>
		/// Should show whether resets the selection back color of the control or not. 
		/// </summary>
		protected bool ShouldSerializeSelectionBackColor()
		{
			if(this.visualStyleRenderer.bt(this, "SelectionBackColor", selectionBackColor))
				return false;
			return !this.selectionBackColor.IsEmpty;
		}

		/// <summary>
		/// Resets the selection back color of the control.
		/// </summary>
		protected void ResetSelectionBackColor()
		{
			this.selectionBackColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the line color.
		/// </summary>
		[C1Description("DateEditMonthCalendar.LineColor", "Gets or sets the line color.")]
		public Color LineColor
		{
			get
			{
				if(visualStyle != VisualStyle.Custom && visualStyleRenderer.bt(this, "LineColor", lineColor))
					return lineColor;
				if(this.ShouldSerializeLineColor())
					return lineColor;
				return visualStyleRenderer.be;
			}
			set
			{
				if(((IThemeCore)visualStyleRenderer).bn("LineColor") && (!visualStyleRenderer.bt(this, "LineColor", value)))
					ControlPropertySetter.SetVisualStyle(this, VisualStyle.Custom);
				this.lineColor = value;
				SetMonthsProperty("LineColor", value);
			}
		}
		
		/// <summary>
		/// Should show whether resets the line color of the control or not. 
		/// </summary>
		protected bool ShouldSerializeLineColor()
		{
			if(this.visualStyleRenderer.bt(this, "LineColor", lineColor))
				return false;
			return !this.lineColor.IsEmpty;
		}

		/// <summary>
		/// Resets the line color of the control.
		/// </summary>
		protected void ResetLineColor()
		{
			this.lineColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the color of the arrows.
		/// </summary>
		[C1Description("DateEditMonthCalendar.ArrowColor", "Gets or sets the color of the arrows.")]
		public Color ArrowColor
		{
			get
			{
				if(visualStyle != VisualStyle.Custom && visualStyleRenderer.bt(this, "ArrowColor", arrowColor))
					return arrowColor;
				if(this.ShouldSerializeArrowColor())
					return arrowColor;
				return visualStyleRenderer.bj;
			}
			set
			{
				if(((IThemeCore)visualStyleRenderer).bn("ArrowColor") && (!visualStyleRenderer.bt(this, "ArrowColor", value)))
					ControlPropertySetter.SetVisualStyle(this, VisualStyle.Custom);
				this.arrowColor = value;
				UpdateThemeData();
			}
		}
		
		/// <summary>
		/// Should show whether resets the arrow color of the control or not. 
		/// </summary>
		protected bool ShouldSerializeArrowColor()
		{
			if(this.visualStyleRenderer.bt(this, "ArrowColor", arrowColor))
				return false;
			return !this.arrowColor.IsEmpty;
		}

		/// <summary>
		/// Resets the arrow color of the control.
		/// </summary>
		protected void ResetArrowColor()
		{
			this.arrowColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the color of the border around the current date.
		/// </summary>
		[C1Description("DateEditMonthCalendar.TodayBorderColor", "Gets or sets the color of the border around the current date.")]
		public Color TodayBorderColor
		{
			get
			{
				if(visualStyle != VisualStyle.Custom && visualStyleRenderer.bt(this, "TodayBorderColor", todayBorderColor))
					return todayBorderColor;
				if(this.ShouldSerializeTodayBorderColor())
					return todayBorderColor;
				return visualStyleRenderer.bi;
			}
			set
			{
				if(((IThemeCore)visualStyleRenderer).bn("TodayBorderColor") && (!visualStyleRenderer.bt(this, "TodayBorderColor", value)))
					ControlPropertySetter.SetVisualStyle(this, VisualStyle.Custom);
				this.todayBorderColor = value;
				SetMonthsProperty("TodayBorderColor", value);
			}
		}
		
		/// <summary>
		/// Should show whether resets the today border color of the control or not. 
		/// </summary>
		protected bool ShouldSerializeTodayBorderColor()
		{
			if(this.visualStyleRenderer.bt(this, "TodayBorderColor", todayBorderColor))
				return false;
			return !this.todayBorderColor.IsEmpty;
		}

		/// <summary>
		/// Resets the today border color of the control.
		/// </summary>
		protected void ResetTodayBorderColor()
		{
			this.todayBorderColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets a value indicating the color of days in months that are not fully displayed in the control.
		/// </summary>
		[C1Description("DateEditMonthCalendar.TrailingForeColor", "Gets or sets a value indicating the color of days in months that are not fully displayed in the control.")]
		public Color TrailingForeColor
		{
			get
			{
				if(visualStyle != VisualStyle.Custom && visualStyleRenderer.bt(this, "TrailingForeColor", trailingForeColor))
					return trailingForeColor;
				if(this.ShouldSerializeTrailingForeColor())
					return trailingForeColor;
                return visualStyleRenderer.bf;
            }
			set
			{
				if(((IThemeCore)visualStyleRenderer).bn("TrailingForeColor") && (!visualStyleRenderer.bt(this, "TrailingForeColor", value)))
					ControlPropertySetter.SetVisualStyle(this, VisualStyle.Custom);
				this.trailingForeColor = value;
				SetMonthsProperty("TrailingForeColor", value);
			}
		}
		
		/// <summary>
		/// Should show whether resets the trailing fore color of the control or not. 
		/// </summary>
		protected bool ShouldSerializeTrailingForeColor()
		{
			if(this.visualStyleRenderer.bt(this, "TrailingForeColor", trailingForeColor))
				return false;
			return !this.trailingForeColor.IsEmpty;
		}

		/// <summary>
		/// Resets the trailing fore color of the control.
		/// </summary>
		protected void ResetTrailingForeColor()
		{
			this.trailingForeColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the day names' text color.
		/// </summary>
		[C1Description("DateEditMonthCalendar.DayNamesColor", " Gets or sets the day names' text color.")]
		public Color DayNamesColor
		{
			get
			{
				if(visualStyle != VisualStyle.Custom && visualStyleRenderer.bt(this, "DayNamesColor", dayNamesColor))
					return dayNamesColor;
				if(this.ShouldSerializeDayNamesColor())
					return dayNamesColor;
				return visualStyleRenderer.bd;
			}
			set
			{
				if(((IThemeCore)visualStyleRenderer).bn("DayNamesColor") && (!visualStyleRenderer.bt(this, "DayNamesColor", value)))
					ControlPropertySetter.SetVisualStyle(this, VisualStyle.Custom);
				this.dayNamesColor = value;
				SetMonthsProperty("DayNamesColor", value);
			}
		}
		
		/// <summary>
		/// Should show whether resets the day names color of the control or not. 
		/// </summary>
		protected bool ShouldSerializeDayNamesColor()
		{
			if(this.visualStyleRenderer.bt(this, "DayNamesColor", dayNamesColor))
				return false;
			return !this.dayNamesColor.IsEmpty;
		}

		/// <summary>
		/// Resets the day names color of the control.
		/// </summary>
		protected void ResetDayNamesColor()
		{
			this.dayNamesColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets a value indicating the background color of the title area of the calendar.
		/// </summary>
		[C1Description("DateEditMonthCalendar.TitleBackColor", "Gets or sets a value indicating the background color of the title area of the calendar.")]
		public Color TitleBackColor
		{
			get
			{
				if(visualStyle != VisualStyle.Custom && visualStyleRenderer.bt(this, "TitleBackColor", titleBackColor ))
					return titleBackColor;
				if(this.ShouldSerializeTitleBackColor())
					return titleBackColor;
				return visualStyleRenderer.ay;
			}
			set
			{
				if(((IThemeCore)visualStyleRenderer).bn("TitleBackColor") && (!visualStyleRenderer.bt(this, "TitleBackColor", value)))
					ControlPropertySetter.SetVisualStyle(this, VisualStyle.Custom);
				this.titleBackColor = value;
				SetMonthsProperty("TitleBackColor", value);
			}
		}
		
		/// <summary>
		/// Should show whether resets the title's background color of the control or not. 
		/// </summary>
		protected bool ShouldSerializeTitleBackColor()
		{
			if(this.visualStyleRenderer.bt(this, "TitleBackColor", titleBackColor))
				return false;
			return !this.titleBackColor.IsEmpty;
		}

		/// <summary>
		/// Resets the title's background color of the control.
		/// </summary>
		protected void ResetTitleBackColor()
		{
			this.titleBackColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets a value indicating the foreground color of the title area of the calendar.
		/// </summary>
		[C1Description("DateEditMonthCalendar.TitleForeColor", "Gets or sets a value indicating the foreground color of the title area of the calendar.")]
		public Color TitleForeColor
		{
			get
			{
				if(visualStyle != VisualStyle.Custom && visualStyleRenderer.bt(this, "TitleForeColor", titleForeColor))
					return titleForeColor;
				if(this.ShouldSerializeTitleForeColor())
					return titleForeColor;
				return visualStyleRenderer.az;
			}
			set
			{
				if(((IThemeCore)visualStyleRenderer).bn("TitleForeColor") && (!visualStyleRenderer.bt(this, "TitleForeColor", value)))
					ControlPropertySetter.SetVisualStyle(this, VisualStyle.Custom);
				this.titleForeColor = value;
				SetMonthsProperty("TitleForeColor", value);
			}
		}
		
		/// <summary>
		/// Should show whether resets the title's fore color of the control or not. 
		/// </summary>
		protected bool ShouldSerializeTitleForeColor()
		{
			if(this.visualStyleRenderer.bt(this, "TitleForeColor", titleForeColor))
				return false;
			return !this.titleForeColor.IsEmpty;
		}

		/// <summary>
		/// Resets the title's fore color of the control.
		/// </summary>
		protected void ResetTitleForeColor()
		{
			this.titleForeColor = Color.Empty;
		}


		#region other properties
		/// <summary>
		/// Gets the first day of the first fully shown month.
		/// </summary>
		[C1Description("DateEditMonthCalendar.FirstMonth", "The first day of the first fully shown month.")]
		[Browsable(false)]
		public DateTime FirstMonth
		{
			get
			{
				return firstMonthField;
			}
		}

		/// <summary>
		/// Gets the last day of the last fully shown month.
		/// </summary>
		[C1Description("DateEditMonthCalendar.LastMonth", "The last day of the last fully shown month.")]
		[Browsable(false)]
		public DateTime LastMonth
		{
			get
			{
				return lastMonthField;
			}
		}

		/// <summary>
		/// Gets or sets the selected date.
		/// </summary>
		[C1Description("DateEditMonthCalendar.SelectedDate", "Specifies the selected date.")]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime SelectedDate
		{
			get
			{
				return selectedDateField;
			}
			set
			{
				DateTime newDate = TruncateDate(value);
				// The value is clamped but then dropped before InitializeControls has run.
				// Selections set earlier are lost, not queued.
				if (!handleCreatedField)
					return;
				// This also re-applies when the date is unchanged but not on any shown month, so
				// the grid scrolls to bring it into view.
				if (selectedDateField != newDate || !ContainsDate(newDate))
				{
					selectedDateField = newDate;
					// The flag passed as "is null" is true for the NullDate sentinel and for years
					// below 2 in the active calendar, which covers the clamped low end of the range.
					OnDateValueChanged(new NullableDateTimeEventArgs(newDate, newDate == NullDate || CalendarHelper.GetYearNumber(newDate, ActiveCalendar) < 2));
					UpdateWithDate(selectedDateField, true, this.CurrentMonthDisplayOffset);
				}
				// Month cells are refreshed also when the input was clamped or had a time part
				// (value differs from newDate). This keeps the highlight in step with the stored
				// date.
				if (selectedDateField != newDate || !ContainsDate(newDate) || value != newDate)
				{
					for (int x = 0; x < calendarDimensionsField.Height; ++x)
					{
						for (int y = 0; y < calendarDimensionsField.Width; ++y)
						{
							// Only the one month that contains the date shows it as selected.
							// Every other cell is cleared to NullDate, so no stale highlight
							// remains after scrolling.
							if (monthArray[x,y].ContainsDate(selectedDateField))
							{
								monthArray[x,y].SelectedDate = selectedDateField;
							}
							else
							{
								monthArray[x,y].SelectedDate = NullDate;
							}
						}
					}

					UpdateControl();
				}
			}
		}
		/// <summary>
		/// SerializeSelectedDate() determines when it's time to serialize selectedDateField
		/// </summary>
		protected bool ShouldSerializeSelectedDate()
		{
			return (SelectedDate != NullDate);
		}
		/// <summary>
		/// Reset SelectedDate property to default value.
		/// </summary>
		protected void ResetSelectedDate()
		{
			SelectedDate = NullDate;
		}

		/// <summary>
		/// Gets or sets the number of columns and rows of months displayed.
		/// </summary>
		[C1Description("DateEditMonthCalendar.CalendarDimensions", "Gets or sets the number of columns and rows of months displayed.")]
		[Localizable(true)]
		public Size CalendarDimensions
		{
			get
			{
				return calendarDimensionsField;
			}
			set
			{
				if (calendarDimensionsField != value)
				{
					SetCalendarDimensions(value.Width, value.Height);
				}
			}
		}
		/// <summary>
		/// Here you decide whether to serialize the value of CalendarDimensions.
		/// </summary>
		protected bool ShouldSerializeCalendarDimensions()
		{
			return this.calendarDimensionsField.Width != 1 || this.calendarDimensionsField.Height !=1; 
		}
		/// <summary>
		/// Resetting the value of CalendarDimensions
		/// </summary>
		protected void ResetCalendarDimensions()
		{
			this.calendarDimensionsField = new Size(1, 1);
		}

		/// <summary>
		/// Gets or sets the first day of the week as displayed in the month calendar.
		/// </summary>
		[C1Description("DateEditMonthCalendar.FirstDayOfWeek", "Gets or sets the first day of the week as displayed in the month calendar.")]
		[Localizable(true), DefaultValue(Day.Default)]
		public Day FirstDayOfWeek
		{
			get
			{
				return this.firstDayOfWeekField;
			}
			set
			{
				if (this.firstDayOfWeekField != value)
				{
					this.firstDayOfWeekField = value;
                    SetMonthsProperty("FirstDayOfWeek", this.firstDayOfWeekField);
				}
			}
		}

		/// <summary>
		/// Gets or sets the format to use for the calendar caption.
		/// </summary>
		[C1Description("DateEditMonthCalendar.CaptionFormat", "Gets or sets the format to use for the calendar caption."), DefaultValue("")]
		public string CaptionFormat
		{
			get
			{
				return this.captionFormatField;
			}
			set
			{
				if (this.captionFormatField != value)
				{
					this.captionFormatField = value;
					SetMonthsProperty("TitleFormat", this.captionFormatField);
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
				if(visualStyle != VisualStyle.Custom && visualStyleRenderer.bt(this, "DayNameLength", dayNameLengthField ))
					return dayNameLengthField;
				if(this.ShouldSerializeDayNameLength())
					return dayNameLengthField;
				return visualStyleRenderer.bk;
			}
			set
			{
				if(((IThemeCore)visualStyleRenderer).bn("DayNameLength") && (!visualStyleRenderer.bt(this, "DayNameLength", value)))
					ControlPropertySetter.SetVisualStyle(this, VisualStyle.Custom);
				this.dayNameLengthField = value;
				SetMonthsProperty("DayNameLength", value);
			}
		}
		
		/// <summary>
		/// Should show whether resets the day names length of the control or not. 
		/// </summary>
		protected bool ShouldSerializeDayNameLength()
		{
			if(this.visualStyleRenderer.bt(this, "DayNameLength", dayNameLengthField))
				return false;
			// Always serialised unless it matches the renderer default, unlike the colour
			// properties, which also skip empty values.
			return true;
		}

		/// <summary>
		/// Resets the day names length of the control.
		/// </summary>
		protected void ResetDayNameLength()
		{
			// Reset picks the first length from 1 to 9 that the renderer treats as its default,
			// and falls back to 2.
			for (int i = 1; i < 10; i++)
				if (visualStyleRenderer.bt(this, "DayNameLength", i))
				{
					dayNameLengthField = i;
					return;
				}
			dayNameLengthField = 2;
		}

		/// <summary>
		/// Gets or sets the title height.
		/// </summary>
		[C1Description("DateEditMonthCalendar.TitleHeight", "Gets or sets the title height.")]
		public int TitleHeight
		{
			get
			{
				if(visualStyle != VisualStyle.Custom && visualStyleRenderer.bt(this, "TitleHeight", titleHeightField))
					return titleHeightField;
				if(this.ShouldSerializeTitleHeight())
					return titleHeightField;
                return visualStyleRenderer.bl;
            }
			set
			{
				if (((IThemeCore)visualStyleRenderer).bn("TitleHeight") && (!visualStyleRenderer.bt(this, "TitleHeight", value)))
					ControlPropertySetter.SetVisualStyle(this, VisualStyle.Custom);
				this.titleHeightField = value;
				SetMonthsProperty("TitleHeight", value);
			}
		}
		
		/// <summary>
		/// Should show whether resets the today title height of the control or not. 
		/// </summary>
		protected bool ShouldSerializeTitleHeight()
		{
			if(this.visualStyleRenderer.bt(this, "TitleHeight", titleHeightField))
				return false;
			return (titleHeightField != 0);
		}

		/// <summary>
		/// Resets the title height of the control.
		/// </summary>
		protected void ResetTitleHeight()
		{
			this.titleHeightField = 0;
		}

		/// <summary>
		/// Gets or sets the title font.
		/// </summary>
		[C1Description("DateEditMonthCalendar.TitleFont", "Gets or sets the title font.")]
		public Font TitleFont
		{
			get
			{
				if(visualStyle != VisualStyle.Custom && visualStyleRenderer.bt(this, "TitleFont", titleFontField))
					return titleFontField;
				if(this.ShouldSerializeTitleFont())
					return titleFontField;
				return visualStyleRenderer.ba;
			}
			set
			{
				if(((IThemeCore)visualStyleRenderer).bn("TitleFont") && (!visualStyleRenderer.bt(this, "TitleFont", value)))
					ControlPropertySetter.SetVisualStyle(this, VisualStyle.Custom);
				this.titleFontField = value;
				SetMonthsProperty("TitleFont", value);
				this.yearEditor.Font = value;
			}
		}
		
		/// <summary>
		/// Should show whether resets the title font of the control or not. 
		/// </summary>
		protected bool ShouldSerializeTitleFont()
		{
			if(this.visualStyleRenderer.bt(this, "TitleFont", titleFontField))
				return false;
			return this.titleFontField != null;
		}

		/// <summary>
		/// Resets the title font of the control.
		/// </summary>
		protected void ResetTitleFont()
		{
			this.titleFontField = null;
		}

		/// <summary>
		/// Gets or sets the day names font.
		/// </summary>
		[C1Description("DateEditMonthCalendar.DayNamesFont", "Gets or sets the day names font.")]
		public Font DayNamesFont
		{
			get
			{
				if(visualStyle != VisualStyle.Custom && visualStyleRenderer.bt(this, "DayNamesFont", dayNamesFontField))
					return dayNamesFontField;
				if(this.ShouldSerializeDayNamesFont())
					return dayNamesFontField;
				return visualStyleRenderer.bc;
			}
			set
			{
				if(((IThemeCore)visualStyleRenderer).bn("DayNamesFont") && (!visualStyleRenderer.bt(this, "DayNamesFont", value)))
					ControlPropertySetter.SetVisualStyle(this, VisualStyle.Custom);
				this.dayNamesFontField = value;
				SetMonthsProperty("DayNamesFont", value);
			}
		}
		
		/// <summary>
		/// Should show whether resets the day names font of the control or not. 
		/// </summary>
		protected bool ShouldSerializeDayNamesFont()
		{
			if(this.visualStyleRenderer.bt(this, "DayNamesFont", dayNamesFontField))
				return false;
			return dayNamesFontField != null;
		}

		/// <summary>
		/// Resets the day names font of the control.
		/// </summary>
		protected void ResetDayNamesFont()
		{
			this.dayNamesFontField = null;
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
				DateTime[] dates = new DateTime[this.boldedDatesField.Count];
				for (int i = 0; i < this.boldedDatesField.Count; i++)
				{
					dates[i] = (DateTime)this.boldedDatesField[i];
				}
				return dates;
			}
			set
			{
				this.boldedDatesField.Clear();
				if (value != null && value.Length > 0)
				{
					for (int i = 0; i < value.Length; i++)
					{
						this.boldedDatesField.Add(value[i]);
					}
				}
				// The months receive a fresh copy from the getter, so later edits to the list do
				// not reach them until the next push.
				SetMonthsProperty("BoldedDates", BoldedDates);
			}
		}
		/// <summary>
		/// Update BoldedDates just in case.
		/// </summary>
		[Obsolete("No need to use UpdateBoldedDates.", false), EditorBrowsable(EditorBrowsableState.Never)]
		public void UpdateBoldedDates()
		{
			SetMonthsProperty("BoldedDates", BoldedDates);
		}
		/// <summary>
		/// Here you decide whether to serialize the value of boldedDates.
		/// </summary>
		protected bool ShouldSerializeBoldedDates()
		{
			return this.boldedDatesField.Count > 0;
		}
		/// <summary>
		/// Resetting the value of BoldedDates
		/// </summary>
		protected void ResetBoldedDates()
		{
			this.boldedDatesField.Clear();
			SetMonthsProperty("BoldedDates", BoldedDates);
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
				DateTime[] dates = new DateTime[this.annuallyBoldedDatesField.Count];
				for (int i = 0; i < this.annuallyBoldedDatesField.Count; i++)
				{
					dates[i] = (DateTime)this.annuallyBoldedDatesField[i];
				}
				return dates;
			}
			set
			{
				this.annuallyBoldedDatesField.Clear();
				if (value != null && value.Length > 0)
				{
					for (int i = 0; i < value.Length; i++)
					{
						this.annuallyBoldedDatesField.Add(value[i]);
					}
				}
				SetMonthsProperty("AnnuallyBoldedDates", AnnuallyBoldedDates);
			}
		}
		/// <summary>
		/// Here you decide whether to serialize the value of annuallyBoldedDates.
		/// </summary>
		protected bool ShouldSerializeAnnuallyBoldedDates()
		{
			return this.annuallyBoldedDatesField.Count > 0;
		}
		/// <summary>
		/// Resetting the value of AnnuallyBoldedDates
		/// </summary>
		protected void ResetAnnuallyBoldedDates()
		{
			this.annuallyBoldedDatesField.Clear();
			SetMonthsProperty("AnnuallyBoldedDates", AnnuallyBoldedDates);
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
				DateTime[] dates = new DateTime[this.monthlyBoldedDatesField.Count];
				for (int i = 0; i < this.monthlyBoldedDatesField.Count; i++)
				{
					dates[i] = (DateTime)this.monthlyBoldedDatesField[i];
				}
				return dates;
			}
			set
			{
				this.monthlyBoldedDatesField.Clear();
				if (value != null && value.Length > 0)
				{
					for (int i = 0; i < value.Length; i++)
					{
						this.monthlyBoldedDatesField.Add(value[i]);
					}
				}
				SetMonthsProperty("MonthlyBoldedDates", MonthlyBoldedDates);
			}
		}
		/// <summary>
		/// Here you decide whether to serialize the value of monthlyBoldedDates.
		/// </summary>
		protected bool ShouldSerializeMonthlyBoldedDates()
		{
			return this.monthlyBoldedDatesField.Count > 0;
		}
		/// <summary>
		/// Resetting the value of MonthlyBoldedDates
		/// </summary>
		protected void ResetMonthlyBoldedDates()
		{
			this.monthlyBoldedDatesField.Clear();
			SetMonthsProperty("MonthlyBoldedDates", MonthlyBoldedDates);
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
				DateTime[] dates = new DateTime[this.disabledDatesField.Count];
				for (int i = 0; i < this.disabledDatesField.Count; i++)
				{
					dates[i] = (DateTime)this.disabledDatesField[i];
				}
				return dates;
			}
			set
			{
				this.disabledDatesField.Clear();
				if (value != null && value.Length > 0)
				{
					for (int i = 0; i < value.Length; i++)
					{
						this.disabledDatesField.Add(value[i]);
					}
				}
				SetMonthsProperty("DisabledDates", DisabledDates);
			}
		}
		/// <summary>
		/// Here you decide whether to serialize the value of disabledDatesField.
		/// </summary>
		protected bool ShouldSerializeDisabledDates()
		{
			return this.disabledDatesField.Count > 0;
		}
		/// <summary>
		/// Resetting the value of DisabledDates
		/// </summary>
		protected void ResetDisabledDates()
		{
			this.disabledDatesField.Clear();
			SetMonthsProperty("DisabledDates", DisabledDates);
		}

		/// <summary>
		/// Gets or sets a value indicating whether the date represented by
		/// the TodayDate property is displayed at the bottom of the control.
		/// </summary>
		[C1Description("DateEditMonthCalendar.ShowToday", "Gets or sets a value indicating whether the date represented by the TodayDate property is displayed at the bottom of the control.")]
		[DefaultValue(false)]
		public bool ShowToday
		{
			get
			{
				return this.showTodayField;
			}
			set
			{
				if (this.showTodayField != value)
				{
					this.showTodayField = value;
                    this.RecreateControls();
					this.UpdateControl();
					this.UpdateWithDate(selectedDateField, true, this.CurrentMonthDisplayOffset);
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the today's date is circled.
		/// </summary>
		[C1Description("DateEditMonthCalendar.ShowTodayCircle", "Gets or sets a value indicating whether today's date is circled.")]
		[DefaultValue(true)]
		public bool ShowTodayCircle
		{
			get
			{
				return this.showTodayCircleField;
			}
			set
			{
				this.showTodayCircleField = value;
				SetMonthsProperty("ShowTodayCircle", value);
			}
		}
		/// <summary>
		/// Sets whether the today button visible.
		/// </summary>
		[C1Description("DateEditMonthCalendar.ShowTodayButton", "Determines if the Today button of the dropdown calendar is visible.")]
		[DefaultValue(true)]
		public bool ShowTodayButton
		{
			get
			{
				return this.showTodayButtonField;
			}
			set
			{
				if (this.showTodayButtonField != value)
				{
					this.showTodayButtonField = value;
                    this.RecreateControls();
					this.UpdateControl();
					this.UpdateWithDate(selectedDateField, true, this.CurrentMonthDisplayOffset);
					OnTodayButtonVisibilityChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Sets whether the clear button visible.
		/// </summary>
		[C1Description("DateEditMonthCalendar.ShowClearButton", "Determines if the Clear button of the dropdown calendar is visible.")]
		[DefaultValue(true)]
		public bool ShowClearButton
		{
			get
			{
				return this.showClearButtonField;
			}
			set
			{
				if (this.showClearButtonField != value)
				{
					this.showClearButtonField = value;
                    this.RecreateControls();
					this.UpdateControl();
					this.UpdateWithDate(selectedDateField, true, this.CurrentMonthDisplayOffset);
					OnClearButtonVisibilityChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the today's button text.
		/// </summary>
		[C1Description("DateEditMonthCalendar.TodayText", "Gets or sets the text of the Today button."), DefaultValue("&Today")]
		public string TodayText
		{
			get
			{
				return this.buttonTodayField.Text;
			}
			set
			{
				this.buttonTodayField.Text = value;
				this.UpdateControl();
			}
		}

		/// <summary>
		/// Gets or sets the clear button's text.
		/// </summary>
		[C1Description("DateEditMonthCalendar.ClearText", "Gets or sets the text of the Clear button."), DefaultValue("&Clear")]
		public string ClearText
		{
			get
			{
				return this.buttonClearField.Text;
			}
			set
			{
				this.buttonClearField.Text = value;
				if (this.handleCreatedField)
					this.UpdateControl();
			}
		}

		/// <summary>
		/// Gets or sets a value that specifies which rule is used to determine the first calendar week of the year.
		/// </summary>
		[C1Description("DateEditMonthCalendar.CalendarWeekRule", "Gets or sets a value that specifies which rule is used to determine the first calendar week of the year."), DefaultValue(CalendarWeekRule.FirstDay)]
		public CalendarWeekRule CalendarWeekRule
		{
			get
			{
				return this.calendarWeekRuleField;
			}
			set
			{
				this.calendarWeekRuleField = value;
				this.UpdateControl();
				SetMonthsProperty("CalendarWeekRule", calendarWeekRuleField);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the month calendar control displays week numbers (1-52) to the left of each row of days.
		/// </summary>
		[C1Description("DateEditMonthCalendar.ShowWeekNumbers", "Gets or sets a value indicating whether the month calendar control displays week numbers (1-52) to the left of each row of days."), DefaultValue(false), Localizable(true)]
		public bool ShowWeekNumbers
		{
			get
			{
				return this.showWeekNumbersField;
			}
			set
			{
				this.showWeekNumbersField = value;
				this.UpdateControl();
				SetMonthsProperty("ShowWeekNumbers", showWeekNumbersField);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether control's elements are aligned to support
		/// locales using right-to-left fonts.
		/// </summary>
		[C1Description("DateEditMonthCalendar.RightToLeft", "Gets or sets a value indicating whether control's elements are aligned to support locales using right-to-left fonts."), DefaultValue(RightToLeft.No)]
		public new RightToLeft RightToLeft
		{
			get
			{
				return rightToLeftValueField;
			}
			set
			{
				if ( rightToLeftValueField != value)
				{
					rightToLeftValueField = value;
					monthPopupMenu.RightToLeft = value;
					erasPopupMenu.RightToLeft = value;
					RecreateControls();
					UpdateControl();
					UpdateWithDate(selectedDateField, true, this.CurrentMonthDisplayOffset);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control is laid out from right to left.
		/// </summary>
		[C1Description("DateEditMonthCalendar.RightToLeftLayout", "Gets or sets a value indicating whether the control is laid out from right to left."), DefaultValue(false), Localizable(true)]
		public virtual bool RightToLeftLayout
		{
			get
			{
				return rightToLeftLayoutField.GetValueOrDefault();
			}
			set
			{
				if (rightToLeftLayoutField != value)
				{
					rightToLeftLayoutField = value;
					RecreateControls();
					UpdateControl();
					UpdateMonths(selectedDateField, true);
					OnRightToLeftLayoutChanged(EventArgs.Empty);
				}
			}
		}
		#endregion

		#endregion Public properties

		#region Events

		#region Implement VisualStyleChanged event

		/// <summary>
		/// Occurs when the VisualStyle property has changed.
		/// </summary>
		[C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
		[C1Category("Property Changed")]
		public event EventHandler VisualStyleChanged
		{
			add
			{
				this.Events.AddHandler(_visualStyleChanged, value);
			}
			remove
			{
				this.Events.RemoveHandler(_visualStyleChanged, value);
			}
		}

		/// <summary>
		/// Raises the VisualStyleChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			EventHandler h = this.Events[_visualStyleChanged] as EventHandler;

			if(h != null)
				h(this, e);
		}
		#endregion Implement VisualStyleChanged event

		#region TodayButtonClicked event
		/// <summary>
		/// Occurs when Today button is clicked.
		/// </summary>
		[C1Description("DateEditMonthCalendar.TodayButtonClick", "Occurs when Today button is clicked.")]
		public event EventHandler TodayButtonClick
		{
			add
			{
				this.Events.AddHandler(_todayButtonClick, value);
			}
			remove
			{
				this.Events.RemoveHandler(_todayButtonClick, value);
			}
		}

		/// <summary>
		/// Raises the TodayButtonClick event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnTodayButtonClick(EventArgs e)
		{
			EventHandler h = this.Events[_todayButtonClick] as EventHandler;

			if(h != null)
				h(this, e);
		}
		internal void RaiseTodayButtonClick()
		{
			OnTodayButtonClick(EventArgs.Empty);
		}
		#endregion TodayButtonClicked event

		#region ClearButtonClicked event
		/// <summary>
		/// Occurs when Clear button is clicked.
		/// </summary>
		[C1Description("DateEditMonthCalendar.ClearButtonClick", "Occurs when Clear button is clicked.")]
		public event EventHandler ClearButtonClick
		{
			add
			{
				this.Events.AddHandler(_clearButtonClick, value);
			}
			remove
			{
				this.Events.RemoveHandler(_clearButtonClick, value);
			}
		}

		/// <summary>
		/// Raises the ClearButtonClick event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnClearButtonClick(EventArgs e)
		{
			EventHandler h = this.Events[_clearButtonClick] as EventHandler;

			if(h != null)
				h(this, e);
		}
		/// <summary>
		/// Raises the OnClearButtonClick event
		/// </summary>
		internal void RaiseClearButtonClick()
		{
			OnClearButtonClick(EventArgs.Empty);
		}
		#endregion ClearButtonClicked event

		#region TodayButtonVisibilityChanged event

		/// <summary>
		/// Occurs when Today button visibility is changed.
		/// </summary>
		[C1Description("DateEditMonthCalendar.TodayButtonVisibilityChanged", "Occurs when Today button visibility is changed.")]
		public event EventHandler TodayButtonVisibilityChanged
		{
			add
			{
				this.Events.AddHandler(_todayButtonVisibilityChanged, value);
			}
			remove
			{
				this.Events.RemoveHandler(_todayButtonVisibilityChanged, value);
			}
		}

		/// <summary>
		/// Raises the TodayButtonVisibilityChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnTodayButtonVisibilityChanged(EventArgs e)
		{
			// The owning panel updates its own button row before subscribers are notified.
			if(owner != null)
				owner.UpdateButtonVisibility();

			EventHandler h = this.Events[_todayButtonVisibilityChanged] as EventHandler;

			if(h != null)
				h(this, e);
		}
		#endregion TodayButtonVisibilityChanged event

		#region ClearButtonVisibilityChanged event

		/// <summary>
		/// Occurs when Clear button visibility is changed.
		/// </summary>
		[C1Description("DateEditMonthCalendar.ClearButtonVisibilityChanged", "Occurs when Clear button visibility is changed.")]
		public event EventHandler ClearButtonVisibilityChanged
		{
			add
			{
				this.Events.AddHandler(_clearButtonVisibilityChanged, value);
			}
			remove
			{
				this.Events.RemoveHandler(_clearButtonVisibilityChanged, value);
			}
		}

		/// <summary>
		/// Raises the ClearButtonVisibilityChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnClearButtonVisibilityChanged(EventArgs e)
		{
			if(owner != null)
				owner.UpdateButtonVisibility();

			EventHandler h = this.Events[_clearButtonVisibilityChanged] as EventHandler;

			if(h != null)
				h(this, e);
		}
		#endregion ClearButtonVisibilityChanged event

		#region DateValueChanged event
		/// <summary>
		/// Occurs when the value of the Date property is changed.
		/// </summary>
		[C1Description("DateEditMonthCalendar.DateValueChanged", "Occurs when the value of the Date property is changed.")]
		public event NullableDateTimeEventHandler DateValueChanged
		{
			add
			{
				this.Events.AddHandler(_dateValueChanged, value);
			}
			remove
			{
				this.Events.RemoveHandler(_dateValueChanged, value);
			}
		}
		
		/// <summary>
		/// Raises the DateValueChanged event.
		/// </summary>
		/// <param name="e">An Event-Args that contains the event data.</param>
		protected virtual void OnDateValueChanged(NullableDateTimeEventArgs e)
		{
			NullableDateTimeEventHandler h = this.Events[_dateValueChanged] as NullableDateTimeEventHandler;

			if(h != null)
				h(this, e);
		}
		#endregion DateValueChanged event

		#region DateValueSelected event
		/// <summary>
		/// Occurs when the user selects a value for the Date property.
		/// </summary>
		[C1Description("DateEditMonthCalendar.DateValueSelected", "Occurs when the user selects a value for the Date property.")]
		public event NullableDateTimeEventHandler DateValueSelected
		{
			add
			{
				this.Events.AddHandler(_dateValueSelected, value);
			}
			remove
			{
				this.Events.RemoveHandler(_dateValueSelected, value);
			}
		}
		
		/// <summary>
		/// Raises the DateValueSelected event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnDateValueSelected(NullableDateTimeEventArgs e)
		{
			NullableDateTimeEventHandler h = this.Events[_dateValueSelected] as NullableDateTimeEventHandler;

			if(h != null)
				h(this, e);
		}
		internal void RaiseDateValueSelected(NullableDateTimeEventArgs a)
		{
			OnDateValueSelected(a);
		}

		#endregion DateValueSelected event

		#region RightToLeftLayoutChanged event

		/// <summary>
		/// Occurs when the value of the RightToLeftLayout property changes.
		/// </summary>
		[C1Description("DateEditMonthCalendar.RightToLeftLayoutChanged", "Occurs when the value of the RightToLeftLayout property changes.")]
		public event EventHandler RightToLeftLayoutChanged
		{
			add
			{
				this.Events.AddHandler(_rightToLeftLayoutChanged, value);
			}
			remove
			{
				this.Events.RemoveHandler(_rightToLeftLayoutChanged, value);
			}
		}

		/// <summary>
		/// Raises the RightToLeftLayoutChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnRightToLeftLayoutChanged(EventArgs e)
		{
			EventHandler h = this.Events[_rightToLeftLayoutChanged] as EventHandler;

			if(h != null)
				h(this, e);
		}
		#endregion RightToLeftLayoutChanged event

		#region MonthChanged event

		/// <summary>
		/// Occurs when the displayed months change.
		/// </summary>
		public event EventHandler MonthChanged;

		/// <summary>
		/// Raises the MonthChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnMonthChanged(EventArgs e)
		{
			if (MonthChanged != null)
			{
				MonthChanged(this, e);
			}
		}
		#endregion MonthChanged event
		#endregion Events

		private void OnUIStringsChanged(object sender, EventArgs e)
		{
			this.TodayText = _uiStrings.GetValueAt(0);
			this.ClearText = _uiStrings.GetValueAt(1);
			// The owner rebuilds its calendar so the new captions are measured again.
			if (owner != null)
				owner.EnsureCalendar();
		}

		#region Public methods

		/// <summary>
		/// Returns whether DateEditMonthCalendar contains the date or not.
		/// </summary>
		/// <param name="date">
		/// Date containing time. 
		/// </param>
		public bool ContainsDate(DateTime date)
		{
			// Returns false only after every cell has been checked. Calling it before
			// InitializeControls would find no month array.
			for (int i = calendarDimensionsField.Height - 1; i >= 0; --i)
				for (int j = calendarDimensionsField.Width - 1; j >= 0; --j)
					if (monthArray[i, j].ContainsDate(date))
						return true;
			return false;
		}

		/// <summary>
		/// Suspends layout of all the child controls.
		/// </summary>
		public void SuspendAllLayout()
		{
			foreach (Control month in Controls)
			{
				month.SuspendLayout();
			}
		}

		/// <summary>
		/// Resumes layout of all the child controls.
		/// </summary>
		/// <param name="performLayout">
		/// true to execute pending layout requests; otherwise, false.
		/// </param>
		public void ResumeAllLayout(bool performLayout)
		{
			foreach (Control month in Controls)
			{
				month.ResumeLayout(performLayout);
			}
			UpdateControl();
		}
		#region Editing DateTimeCollections methods.

		/// <summary>
		/// Adds a date that is annually displayed in bold.
		/// </summary>
		/// <param name="date">The System.DateTime object to add to the annually bolded dates array.</param>
		public void AddAnnuallyBoldedDate(DateTime date)
		{
			// Duplicates are detected by exact DateTime equality, including the time part.
			if (!this.annuallyBoldedDatesField.Contains(date))
			{
				this.annuallyBoldedDatesField.Add(date);
				SetMonthsProperty("AnnuallyBoldedDates", AnnuallyBoldedDates);
			}
		}

		/// <summary>
		/// Adds a nonrecurring date that is displayed in bold.
		/// </summary>
		/// <param name="date">
		/// The System.DateTime object to add to the nonannual bolded dates array. 
		/// </param>
		public void AddBoldedDate(DateTime date)
		{
			if (!this.boldedDatesField.Contains(date))
			{
				this.boldedDatesField.Add(date);
				SetMonthsProperty("BoldedDates", BoldedDates);
			}
		}

		/// <summary>
		/// Adds a nonrecurring date that are disabled.
		/// </summary>
		/// <param name="date">The System.DateTime object to add to the disabled dates array.</param>
		public void AddDisabledDate(DateTime date)
		{
			if (!this.disabledDatesField.Contains(date))
			{
				this.disabledDatesField.Add(date);
				SetMonthsProperty("DisabledDates", DisabledDates);
			}
		}

		/// <summary>
		/// Adds a nonrecurring date and time that are displayed in bold on a monthly basis.
		/// </summary>
		/// <param name="date">
		/// The System.DateTime object to add to the monthly bolded dates array. 
		/// </param>
		public void AddMonthlyBoldedDate(DateTime date)
		{
			if (!this.monthlyBoldedDatesField.Contains(date))
			{
				this.monthlyBoldedDatesField.Add(date);
				SetMonthsProperty("MonthlyBoldedDates", MonthlyBoldedDates);
			}
		}

		/// <summary>
		/// Removes all annual bolded dates from the list of annual bolded dates.
		/// </summary>
		public void RemoveAllAnnuallyBoldedDates()
		{
			this.annuallyBoldedDatesField.Clear();
			SetMonthsProperty("AnnuallyBoldedDates", AnnuallyBoldedDates);
		}
		
		/// <summary>
		/// Removes all nonrecurring bolded dates from the bolded dates array.
		/// </summary>
		public void RemoveAllBoldedDates()
		{
			this.boldedDatesField.Clear();
			SetMonthsProperty("BoldedDates", BoldedDates);
		}

		/// <summary>
		/// Removes all nonrecurring days that are disabled from the disabled dates array.
		/// </summary>
		public void RemoveAllDisabledDates()
		{
			this.disabledDatesField.Clear();
			SetMonthsProperty("DisabledDates", DisabledDates);
		}

		/// <summary>
		/// Removes all nonrecurring monthly bolded dates from the monthly bolded dates array.
		/// </summary>
		public void RemoveAllMonthlyBoldedDates()
		{
			this.monthlyBoldedDatesField.Clear();
			SetMonthsProperty("MonthlyBoldedDates", MonthlyBoldedDates);
		}

		/// <summary>
		/// Removes an annual bolded date from the annual bolded dates array.
		/// </summary>
		/// <param name="date">
		/// The System.DateTime object to remove from the annual bolded dates array. 
		/// </param>
		public void RemoveAnnuallyBoldedDate(DateTime date)
		{
			for (int i = 0; i < this.annuallyBoldedDatesField.Count; i++)
			{
				// Only the first entry with the same month and day is removed, whatever its year.
				if (CalendarHelper.IsSameMonthAndDay((DateTime)this.annuallyBoldedDatesField[i], date, ActiveCalendar))
				{
					this.annuallyBoldedDatesField.RemoveAt(i);
					break;
				}
			}
			SetMonthsProperty("AnnuallyBoldedDates", AnnuallyBoldedDates);
		}
		
		/// <summary>
		/// Removes a nonrecurring bolded date from the collection of bolded dates.
		/// </summary>
		/// <param name="date">
		/// The System.DateTime object to remove from the bolded dates array. 
		/// </param>
		public void RemoveBoldedDate(DateTime date)
		{
			for (int i = 0; i < this.boldedDatesField.Count; i++)
			{
				// Matching ignores the time part. Only the first match is removed, and nothing is
				// pushed when no entry matches.
				if (DateTime.Compare(((DateTime)this.boldedDatesField[i]).Date, date.Date) == 0)
				{
					this.boldedDatesField.RemoveAt(i);
					SetMonthsProperty("BoldedDates", BoldedDates);
					Invalidate();
					break;
				}
			}
		}

		/// <summary>
		/// Removes a nonrecurring disabled date from the collection of disabled dates.
		/// </summary>
		/// <param name="date">
		/// The System.DateTime object to remove from the disabled dates array. 
		/// </param>
		public void RemoveDisabledDate(DateTime date)
		{
			for (int i = 0; i < this.disabledDatesField.Count; i++)
			{
				if (DateTime.Compare(((DateTime)this.disabledDatesField[i]).Date, date.Date) == 0)
				{
					this.disabledDatesField.RemoveAt(i);
					SetMonthsProperty("DisabledDates", DisabledDates);
					Invalidate();
					break;
				}
			}
		}

		/// <summary>
		/// Removes a nonrecurring date and time that are displayed in bold on a monthly basis from the array.
		/// </summary>
		/// <param name="date">The System.DateTime object to remove from the monthly bolded dates array.</param>
		public void RemoveMonthlyBoldedDate(DateTime date)
		{
			for (int i = 0; i < this.monthlyBoldedDatesField.Count; i++)
			{
				if (CalendarHelper.IsSameMonthAndDay((DateTime)this.monthlyBoldedDatesField[i], date, ActiveCalendar))
				{
					this.monthlyBoldedDatesField.RemoveAt(i);
					break;
				}
			}
			SetMonthsProperty("MonthlyBoldedDates", MonthlyBoldedDates);
		}

		#endregion

		#region Set calendar dimensions methods
		/// <summary>
		/// Sets the dimensions of the calendar.
		/// </summary>
		/// <param name="x">The number of horizontal calendars.</param>
		/// <param name="y">The number of vertical calendars.</param>
		public void SetCalendarDimensions(int x, int y)
		{
			// Zero or negative dimensions are rejected before any shrinking, so the month array is
			// never allocated empty.
			if (x<1) 
				throw new ArgumentOutOfRangeException("CalendarDimensions");
			if (y>=1)
			{
				// The grid is capped at 12 months by shrinking the larger side first. For example,
				// 5x4 (20 months) becomes 4x4, then 4x3 (12 months). Equal sides shrink the row
				// count.
				while (x*y>12)
				{
					if (x>y) x--;
					else y--;
				}
				if (calendarDimensionsField.Width != x || calendarDimensionsField.Height != y)
				{
					calendarDimensionsField.Width   = x;
					calendarDimensionsField.Height = y;
					RecreateControls();
					UpdateControl();
					UpdateWithDate(selectedDateField, true, this.CurrentMonthDisplayOffset);
				}
			} 
			else 
				throw new ArgumentOutOfRangeException("CalendarDimensions");
		}
		#endregion Set calendar dimensions methods
		
		/// <summary>
		/// Sets the date to be selected in the control.
		/// </summary>
		/// <param name="date">The date to be selected.</param>
		public void SetDate(DateTime date)
		{
			if(date.Ticks < MinDate.Ticks) 
				throw new ArgumentOutOfRangeException("MinDate");
			if(date.Ticks > MaxDate.Ticks) 
				throw new ArgumentOutOfRangeException("MaxDate");
			SelectedDate = date;
		}

		#region GetDisplayRange
		/// <summary>
		/// Gets the dates that are currently displayed on the calendar as a pair.
		/// </summary>
		/// <param name="visible">
		/// Determines whether to return only the dates that are completely displayed.
		/// If true - returns the first and last days of the first and last visible months,
		/// if false - returns the first day of the first column of the first visible month and 
		/// the last day of the last column of the last visible month.
		/// </param>		
		public SelectionRange GetDisplayRange(bool visible)
		{
			SelectionRange res = new SelectionRange();
			if(visible)
			{
				res.Start = firstMonthField;
				res.End = lastMonthField;
			}
			else
			{
				if (this.IsRightToLeftLayout)
				{
					res.Start = monthArray[0,calendarDimensionsField.Width-1].FirstVisibleDay;
					res.End = monthArray[calendarDimensionsField.Height-1,0].LastVisibleDay;
				}
				else
				{
					res.Start = monthArray[0,0].FirstVisibleDay;
					res.End = monthArray[calendarDimensionsField.Height-1,calendarDimensionsField.Width-1].LastVisibleDay;
				}
			}
			return res;
		}
		#endregion GetDisplayRange

		#region SetSelectionRange
		/// <summary>
		/// Sets the dates to be selected.
		/// </summary>
		/// <param name="date1">The start of the range.</param>
		/// <param name="date2">The end of the range.</param>
		public void SetSelectionRange(DateTime date1, DateTime date2)
		{
			if(date1.Ticks < MinDate.Ticks) 
				throw new ArgumentOutOfRangeException("MinDate");
			if(date2.Ticks > MaxDate.Ticks) 
				throw new ArgumentOutOfRangeException("MaxDate");
			SelectedDate = date1;
		}
		#endregion SetSelectionRange

		#region HitTest methods

		/// <summary>
		/// Determines the location on the DateEditMonthCalendar for the specified position.
		/// </summary>
		/// <param name="point">The Point to evaluate. </param>
		/// <returns>
		/// A MonthCalendar.HitTestInfo containing information about what part of the month calendar is at the specified position. 
		/// </returns>
		public MonthCalendar.HitTestInfo HitTest(Point point)
		{
			MonthCalendar.HitArea area = MonthCalendar.HitArea.Nowhere;
			DateTime time = NullDate;
			MonthCalendar.HitTestInfo info = null;

			Point screenLocation = PointToScreen(point);
			if (ClientRectangle.Contains(point))
			{
				// The hit control is the deepest visible child under the point, found by
				// descending through nested containers.
				Control ctrl = GetControl(this, screenLocation);
				if (ctrl is C1OneMonthCalendar.DayLabel)
				{
					C1OneMonthCalendar.DayLabel dayLabel = (C1OneMonthCalendar.DayLabel)ctrl;
					time = dayLabel.DateTime;
					if (time != NullDate)
					{
						if (dayLabel.Current == MonthPosition.b) area = MonthCalendar.HitArea.Date;
						else if (dayLabel.Current == MonthPosition.c) area = MonthCalendar.HitArea.PrevMonthDate;
						else if (dayLabel.Current == MonthPosition.d) area = MonthCalendar.HitArea.NextMonthDate;
						else  area = MonthCalendar.HitArea.CalendarBackground;
					}
					else area = MonthCalendar.HitArea.CalendarBackground;
				}
				else if (ctrl is C1OneMonthCalendar.WeekLabel)
					area = MonthCalendar.HitArea.WeekNumbers;
				else if (ctrl == pictNextMonth)
					area = MonthCalendar.HitArea.NextMonthButton;
				else if (ctrl == pictPrevMonth)
					area = MonthCalendar.HitArea.PrevMonthButton;
				else if (ctrl == buttonTodayField)
					area = MonthCalendar.HitArea.TodayLink;
				else if (ctrl == this.labelTodayField)
					area = MonthCalendar.HitArea.TodayLink;
				else if (ctrl is C1OneMonthCalendar.MonthYearLabel)
				{
					C1OneMonthCalendar.MonthYearLabel myLabel = (C1OneMonthCalendar.MonthYearLabel)ctrl;
					Point label = myLabel.PointToClient(screenLocation);
					switch(myLabel.GetHitTest(label.X, label.Y))
					{
						case MonthYearPart.a:
							area = MonthCalendar.HitArea.TitleBackground;
							break;
						case MonthYearPart.b:
							area = MonthCalendar.HitArea.TitleMonth;
							break;
						case MonthYearPart.c:
							area = MonthCalendar.HitArea.TitleYear;
							break;
						default:
							break;
					}
				}
				else if (ctrl is Label)
					area = MonthCalendar.HitArea.DayOfWeek;
			}

			// HitTestInfo has no public constructor, so it is built through reflection. If that
			// constructor cannot be found, null is returned.
			Type type = typeof(MonthCalendar.HitTestInfo);
			Type[] paramTypes = new Type[]{typeof(Point), typeof(MonthCalendar.HitArea), typeof(DateTime)};
			ConstructorInfo ci = type.GetConstructor(BindingFlags.NonPublic|BindingFlags.Instance, 
				null, 
				paramTypes,
				null);
			if(ci != null)
			{
				object[] parameters = new object[3]{point, area, time};
				info = ci.Invoke(parameters) as MonthCalendar.HitTestInfo;
			}
			return info;
		}

		/// <summary>
		/// Determines the location on the DateEditMonthCalendar for the specified coordinates.
		/// </summary>
		/// <param name="x">The x-coordinate to evaluate. </param>
		/// <param name="y">The y-coordinate to evaluate.</param>
		/// <returns>
		/// A MonthCalendar.HitTestInfo containing information about what part of the month calendar is at the specified location.
		/// </returns>
		public MonthCalendar.HitTestInfo HitTest(int x, int y)
		{
			return HitTest(new Point(x, y));
		}

		#endregion HitTest methods

		#region "Non-browsable" properties

		#region Margin property

		/// <summary>
		/// Gets or sets the space between neighboring controls.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Padding Margin
		{
			get
			{
				return base.Margin;
			}
			set
			{
				base.Margin = value;
			}
		}

		#endregion Margin property

		#region MinimumSize property

		/// <summary>
		/// Gets or sets the lower size limit of the control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Size MinimumSize
		{
			get
			{
				return base.MinimumSize;
			}
			set
			{
				base.MinimumSize = value;
			}
		}

		#endregion MinimumSize property

		#region MaximumSize property

		/// <summary>
		/// Gets or sets the upper size limit for the control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Size MaximumSize
		{
			get
			{
				return base.MaximumSize;
			}
			set
			{
				base.MaximumSize = value;
			}
		}
		#endregion MaximumSize property

		#region Size property

		/// <summary>
		/// Gets or sets the height and width of the control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Size Size
		{
			get
			{
				return base.Size;
			}
			set
			{
				base.Size = value;
			}
		}

		#endregion Size property

		#region AllowDrop property

		/// <summary>
		/// Gets or sets a value indicating whether the control can accept data that the user drags onto it.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool AllowDrop
		{
			get
			{
				return base.AllowDrop;
			}
			set
			{
				base.AllowDrop = value;
			}
		}
		#endregion

		#region CausesValidation property

		/// <summary>
		/// Gets or sets a value indicating whether a control causes validation to be performed on any controls that require validation when it receives focus.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool CausesValidation
		{
			get
			{
				return base.CausesValidation;
			}
			set
			{
				base.CausesValidation = value;
			}
		}
		#endregion

		#region Dock property

		/// <summary>
		/// Gets or sets which control borders are docked to its parent control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override DockStyle Dock
		{
			get
			{
				return base.Dock;
			}
			set
			{
				base.Dock = value;
			}
		}

		#endregion Dock property

		#region Anchor property

		/// <summary>
		/// Gets or sets which edges of the control are anchored to the edges of its container.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override AnchorStyles Anchor
		{
			get
			{
				return base.Anchor;
			}
			set
			{
				base.Anchor = value;
			}
		}

		#endregion Anchor property

		#region Location property

		/// <summary>
		/// Gets or sets the coordinates of the upper-left corner of the control relative to the upper-left corner of its container.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Point Location
		{
			get
			{
				return base.Location;
			}
			set
			{
				base.Location = value;
			}
		}

		#endregion Location property

		#region TabIndex property

		/// <summary>
		/// Gets or sets the tab order of the control within its container.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new int TabIndex
		{
			get
			{
				return base.TabIndex;
			}
			set
			{
				base.TabIndex = value;
			}
		}

		#endregion TabIndex property

		#region TabStop property
		/// <summary>
		/// Gets or sets a value indicating whether the user can give the focus to this control using the TAB key.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool TabStop
		{
			get
			{
				return base.TabStop;
			}
			set
			{
				base.TabStop = value;
			}
		}
		#endregion
		#region Tag property

		/// <summary>
		/// Gets or sets the object that contains data about the control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new object Tag
		{
			get
			{
				return base.Tag;
			}
			set
			{
				base.Tag = value;
			}
		}

		#endregion Tag property

		#region Visibility property

		/// <summary>
		/// Gets or sets a value indicating whether to display the DateEditMonthCalendar.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				base.Visible = value;
			}
		}

		#endregion Visibility property

		#region DataBindings property

		/// <summary>
		/// Gets the data bindings for the control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ControlBindingsCollection DataBindings
		{
			get
			{
				return base.DataBindings;
			}
		}

		#endregion DataBindings property

		#region Controls property

		/// <summary>
		/// Gets the collection of controls contained within the DateEditMonthCalendar.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Control.ControlCollection Controls
		{
			get
			{
				return base.Controls;
			}
		}

		#endregion Controls property

		#region Name property

		/// <summary>
		/// Gets or sets the control's name.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				base.Name = value;
			}
		}

		#endregion Name property

		#region BackgroundImage property

		/// <summary>
		/// Gets or sets the background image for the control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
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

		#endregion BackgroundImage property

		#region BackgroundImageLayout property
		/// <summary>
		/// Gets or sets the background image layout.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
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
		#endregion BackgroundImageLayout property

		#region ImeMode property

		/// <summary>
		/// Gets or sets the Input Method Editor (IME) mode of the control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new ImeMode ImeMode
		{
			get
			{
				return base.ImeMode;
			}
			set
			{
				base.ImeMode = value;
			}
		}

		#endregion ImeMode property

		#region Padding property

		/// <summary>
		/// Gets or sets padding within the control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Padding Padding
		{
			get
			{
				return base.Padding;
			}
			set
			{
				base.Padding = value;
			}
		}

		#endregion Padding property

		#region Text property

		/// <summary>
		/// Gets or sets the text associated with this control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Bindable(false)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}
		#endregion Text property
		#endregion "Non-browsable" properties

		#region "Non-browsable" events

		#region BackgroundImageChanged event

		/// <summary>
		/// Occurs when the value of the BackgroundImage property changes.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler BackgroundImageChanged
		{
			add
			{
				base.BackgroundImageChanged	+= value;
			}
			remove
			{
				base.BackgroundImageChanged	-= value;
			}
		}

		#endregion BackgroundImageChanged event

		#region BindingContextChanged event

		/// <summary>
		/// Occurs when the BindingContext has changed.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler BindingContextChanged
		{
			add
			{
				base.BindingContextChanged += value;
			}
			remove
			{
				base.BindingContextChanged -= value;
			}
		}

		#endregion BindingContextChanged event

		#region CausesValidationChanged event
		/// <summary>
		/// Occurs when the CausesValidation property has changed.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler CausesValidationChanged
		{
			add
			{
				base.CausesValidationChanged += value;
			}
			remove
			{
				base.CausesValidationChanged -= value;
			}
		}

		#endregion CausesValidationChanged event

		#region DockChanged event

		/// <summary>
		/// Occurs when the Dock property value has changed.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler DockChanged
		{
			add
			{
				base.DockChanged += value;
			}
			remove
			{
				base.DockChanged -= value;
			}
		}

		#endregion DockChanged event

		#region DragDrop event

		/// <summary>
		/// Occurs when a drag-and-drop operation is completed.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event DragEventHandler DragDrop
		{
			add
			{
				base.DragDrop += value;
			}
			remove
			{
				base.DragDrop -= value;
			}
		}

		#endregion DragDrop event

		#region DragEnter event

		/// <summary>
		/// Occurs when an object is dragged into the control's bounds.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event DragEventHandler DragEnter
		{
			add
			{
				base.DragEnter += value;
			}
			remove
			{
				base.DragEnter -= value;
			}
		}

		#endregion DragEnter event

		#region DragLeave event

		/// <summary>
		/// Occurs when an object is dragged out of the control's bounds.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler DragLeave
		{
			add
			{
				base.DragLeave += value;
			}
			remove
			{
				base.DragLeave -= value;
			}
		}

		#endregion DragLeave event
		
		#region DragOver event

		/// <summary>
		/// Occurs when an object is dragged over the control's bounds.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event DragEventHandler DragOver
		{
			add
			{
				base.DragOver += value;
			}
			remove
			{
				base.DragOver -= value;
			}
		}

		#endregion DragOver event

		#region Enter event

		/// <summary>
		/// Occurs when the control is entered.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler Enter
		{
			add
			{
				base.Enter += value;
			}
			remove
			{
				base.Enter -= value;
			}
		}

		#endregion Enter event
		
		#region Leave event

		/// <summary>
		/// Occurs when the input focus leaves the control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler Leave
		{
			add
			{
				base.Leave += value;
			}
			remove
			{
				base.Leave -= value;
			}
		}

		#endregion Leave event
		
		#region GiveFeedback event

		/// <summary>
		/// Occurs during a drag-and-drop operation and allows the drag source to give feedback to the user.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event GiveFeedbackEventHandler GiveFeedback
		{
			add
			{
				base.GiveFeedback += value;
			}
			remove
			{
				base.GiveFeedback -= value;
			}
		}

		#endregion GiveFeedback event

		#region ImeModeChanged event

		/// <summary>
		/// Occurs when the value of the ImeMode property changes.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler ImeModeChanged
		{
			add
			{
				base.ImeModeChanged += value;
			}
			remove
			{
				base.ImeModeChanged -= value;
			}
		}

		#endregion ImeModeChanged event

		#region QueryContinueDrag event

		/// <summary>
		/// Occurs during a drag-and-drop operation and enables the drag source to determine whether the drag-and-drop operation should be canceled.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event QueryContinueDragEventHandler QueryContinueDrag
		{
			add
			{
				base.QueryContinueDrag += value;
			}
			remove
			{
				base.QueryContinueDrag -= value;
			}
		}

		#endregion QueryContinueDrag event

		#region TabIndexChanged event

		/// <summary>
		/// Occurs when the TabIndex property value has changed.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler TabIndexChanged
		{
			add
			{
				base.TabIndexChanged += value;
			}
			remove
			{
				base.TabIndexChanged -= value;
			}
		}

		#endregion TabIndexChanged event

		#region TabStopChanged event

		/// <summary>
		/// Occurs when the TabStop property value changes.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler TabStopChanged
		{
			add
			{
				base.TabStopChanged += value;
			}
			remove
			{
				base.TabStopChanged -= value;
			}
		}

		#endregion TabStopChanged event

		#region TextChanged event

		/// <summary>
		/// Occurs when the value of the Text property changes.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler TextChanged
		{
			add
			{
				base.TextChanged += value;
			}
			remove
			{
				base.TextChanged -= value;
			}
		}

		#endregion TextChanged event

		#region Validating event

		/// <summary>
		/// Occurs when the control is validating.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event System.ComponentModel.CancelEventHandler Validating
		{
			add
			{
				base.Validating += value;
			}
			remove
			{
				base.Validating -= value;
			}
		}

		#endregion Validating event

		#region Validated event

		/// <summary>
		/// Occurs when the control is finished validating.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler Validated
		{
			add
			{
				base.Validated += value;
			}
			remove
			{
				base.Validated -= value;
			}
		}

		#endregion Validated event
		
		#region BackgroundImageLayoutChanged event

		/// <summary>
		/// Occurs when the background image layout is changed.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler BackgroundImageLayoutChanged
		{
			add
			{
				base.BackgroundImageLayoutChanged += value;
			}
			remove
			{
				base.BackgroundImageLayoutChanged -= value;
			}
		}
		#endregion BackgroundImageLayoutChanged event

		#region Click event

		/// <summary>
		/// Occurs when the control is clicked.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler Click
		{
			add
			{
				base.Click += value;
			}
			remove
			{
				base.Click -= value;
			}
		}

		#endregion Click event
		
		#region DoubleClick event
		/// <summary>
		/// Ocurrs when the control is double-clicked
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler DoubleClick
		{
			add
			{
				base.DoubleClick += value;
			}
			remove
			{
				base.DoubleClick -= value;
			}
		}
		#endregion DoubleClick event
		
		#region MouseClick event
		/// <summary>
		/// Ocurrs when the mouse pointer is over the control and a mouse button is pressed.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event MouseEventHandler MouseClick
		{
			add
			{
				base.MouseClick += value;
			}
			remove
			{
				base.MouseClick -= value;
			}
		}

		#endregion MouseClick event
		
		#region MouseDoubleClick event

		/// <summary>
		/// Ocurrs when the mouse pointer is over the control and a mouse button is
		/// double-clicked.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event MouseEventHandler MouseDoubleClick
		{
			add
			{
				base.MouseDoubleClick += value;
			}
			remove
			{
				base.MouseDoubleClick -= value;
			}
		}

		#endregion MouseDoubleClick event

		#region PaddingChanged event

		/// <summary>
		/// Occurs when the padding property has changed.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler PaddingChanged
		{
			add
			{
				base.PaddingChanged += value;
			}
			remove
			{
				base.PaddingChanged -= value;
			}
		}

		#endregion PaddingChanged event
		
		#region Paint event

		/// <summary>
		/// Occurs when the control is repainted.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event PaintEventHandler Paint
		{
			add
			{
				base.Paint += value;
			}
			remove
			{
				base.Paint -= value;
			}
		}
		#endregion Paint event
		#endregion "Non-browsable" events

		#endregion Public methods

		#region Overridden methods

		/// <summary>
		/// Fires this event when a new layout has been performed
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			if (!handleCreatedField) 
				return;
			int curTop = 1;

			// When the theme draws arrows inside the title (cutOutsideMonthArea), months start at
			// the left edge. Otherwise they start after the previous-month arrow.
			int curLeft = this.cutOutsideMonthArea ? 0 : (pictPrevMonth.Width);
			int minWidth;
			for (int i = 0; i < calendarDimensionsField.Height ; i++)
			{
				int rowLeft = curLeft;
				minWidth = monthSize.Width * calendarDimensionsField.Width +
					5 * (calendarDimensionsField.Width - 1);
				// Each row of months is centred within the width left after the arrow margins on
				// both sides. For example, Width 450, two months of 200 and arrows of 16: minWidth
				// 405, rowLeft = 16 + (450 - 405 - 32) / 2 = 22.
				rowLeft = curLeft + (Width - minWidth - curLeft - curLeft)/2;
				
				int rowTop = 0;
				for (int j = 0; j < calendarDimensionsField.Width; j++)
				{
					C1OneMonthCalendar month = monthArray[i,j];
					month.Location = new Point(rowLeft, curTop);
					rowLeft += month.Width + 5;
					rowTop = Math.Max(rowTop, month.Height);
				}
				curTop += rowTop;
			}
			if (this.cutOutsideMonthArea)
			{
				// The arrows are centred vertically in the title bar. Half that gap is used as
				// their horizontal inset.
				int separator = (GetTitleHeight() - pictPrevMonth.Height)/2;
				pictPrevMonth.Location = new Point(separator/2 + 1, separator + 1);
				pictNextMonth.Location = new Point(Width - pictNextMonth.Width - separator/2 - 1, separator + 1);
			} 
			else
			{
				pictPrevMonth.Location = new Point(1, 1);
				pictNextMonth.Location = new Point(Width - pictNextMonth.Width - 1, 1);
			}
			
			if (ShowToday)
			{
				labelTodayField.Text = TodayText + ": " + CalendarHelper.ToNativeDigits(TodayDate.ToShortDateString());
				labelTodayField.Bounds = new Rectangle(0, curTop, this.Width, labelTodayField.Height);
				if (this.ShowTodayCircle)
					labelTodayField.Padding = new Padding(25, 0, 0, 0);
				else
					labelTodayField.Padding = new Padding(0, 0, 0, 0);
			}

			Rectangle bounds = Rectangle.Empty;
			if (ShowTodayButton)
			{
				bounds.Width += buttonTodayField.PreferredSize.Width;
				bounds.Height = Math.Max(bounds.Height, buttonTodayField.PreferredSize.Height);
			}
			if (ShowClearButton)
			{
				if (ShowTodayButton)
					bounds.Width += 5;
				bounds.Width += buttonClearField.PreferredSize.Width;
				bounds.Height = Math.Max(bounds.Height, buttonClearField.PreferredSize.Height);
			}

			// Rectangle.Empty means neither button is shown, so no button is positioned.
			if (bounds != Rectangle.Empty)
			{
				bounds.X = (Width - bounds.Width)/2;
				// The button row sits 3 px above the bottom edge. GetNeededSize reserves its
				// height plus 6 px for that.
				bounds.Y = Height - bounds.Height - 3;
				if (ShowTodayButton)
					buttonTodayField.Location = bounds.Location;
				if (ShowClearButton)
					buttonClearField.Location = new Point(bounds.Right - buttonClearField.PreferredSize.Width, bounds.Top);
			}
		}

		private Size GetArrowGlyphSize() 
		{
			Size res = new Size(SystemInformation.HorizontalScrollBarArrowWidth,
				SystemInformation.HorizontalScrollBarHeight);
			Font f = cutOutsideMonthArea? this.TitleFont : this.Font;
			Size titleSize = TextRenderer.MeasureText("X", f);
			if(titleSize.Height > res.Height)
				res.Height = titleSize.Height;
			if(res.Width < res.Height)
				res.Width = res.Height;
			return res;
		}

		/// <summary>
		/// Raises the ParentChanged event.
		/// </summary>
		/// <param name="e">
		/// An EventArgs that contains the event data. 
		/// </param>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			// Hooks move from the old parent form to the new one, so only the current parent is
			// watched.
			if (this.Parent != this.ownerForm)
			{
				if (this.ownerForm != null)
					this.ownerForm.VisibleChanged -= new EventHandler(this.parentForm_VisibleChanged);
				this.ownerForm = this.Parent as Form;
				if (this.ownerForm != null)
					this.ownerForm.VisibleChanged += new EventHandler(this.parentForm_VisibleChanged);
			}
		}

		/// <summary>
		/// When the hosting form is hidden, open month and era menus are closed so they do not
		/// float without it.
		/// </summary>
		private void parentForm_VisibleChanged(object sender, EventArgs e)
		{
			if (this.monthPopupMenu != null)
				this.monthPopupMenu.Close();
			if (this.erasPopupMenu != null)
				this.erasPopupMenu.Close();
		}
		/// <summary>
		/// Occurs when the value of the Visible property is changed.
		/// </summary>
		/// <param name="e">
		/// An EventArgs that contains the event data.For this case it's EventArgs.Empty. 
		/// </param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged (e);

			if (Visible)
			{
				if (!this.handleCreatedField)
					this.InitializeControls();
				// The Today button is enabled only when today lies within MinDate..MaxDate. Dates
				// are compared without their time of day.
				DateTime todayOrMin = TruncateDate(this.TodayDate);
				buttonTodayField.Enabled = this.TodayDate.Date == todayOrMin.Date;
			}
		}

		/// <summary>
		/// Raises the BackColorChanged event and updates the arrow images.
		/// </summary>
		/// <param name="e">
		/// An EventArgs that contains the event data. 
		/// </param>
		protected override void OnBackColorChanged(EventArgs e)
		{
			// Theme-driven colour writes skip the base event but still rebuild the arrow images in
			// the new colour.
			if(!useVisualStyles)
				base.OnBackColorChanged (e);
			this.UpdateThemeData();
		}

		/// <summary>
		/// Overrides the Font property of System.Window.Forms.Control.
		/// </summary>
		/// <param name="e">
		/// An EventArgs that contains the event data. For this case it's EventArgs.Empty. 
		/// </param>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged (e);
			this.monthPopupMenu.Font = this.Font;
			this.erasPopupMenu.Font = this.Font;
		}

		/// <summary>
		/// Overrides the ProcessCmdKey method.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Every handled key except Return falls through to the assignment after the switch.
			// Unhandled keys go to the base class untouched.
			DateTime newDate = NullDate;
			switch(keyData)
			{
				case Keys.Left:
				case Keys.Left | Keys.Control:
					newDate = GetAcceptableDateTime(selectedDateField, -1);
					break;
				case Keys.Right:
				case Keys.Right | Keys.Control:
					newDate = GetAcceptableDateTime(selectedDateField, +1);
					break;
				case Keys.Up:
				case Keys.Up | Keys.Control:
					newDate = GetAcceptableDateTime(selectedDateField, -7);
					break;
				case Keys.Down:
				case Keys.Down | Keys.Control:
					newDate = GetAcceptableDateTime(selectedDateField, 7);
					break;
				// PageUp and PageDown, with or without Ctrl, move a single day here, the same as
				// Left and Right.
				case Keys.Prior:
					newDate = GetAcceptableDateTime(selectedDateField, -1);
					break;
				case Keys.Next:
					newDate = GetAcceptableDateTime(selectedDateField, 1);
					break;
				case Keys.Prior | Keys.Control:
					newDate = GetAcceptableDateTime(selectedDateField, -1);
					break;
				case Keys.Next | Keys.Control:
					newDate = GetAcceptableDateTime(selectedDateField, 1);
					break;
				case Keys.Home:
				case Keys.Home | Keys.Control:
					newDate = CalendarHelper.GetFirstDayOfMonth(selectedDateField, ActiveCalendar);
					break;
				case Keys.End:
				case Keys.End | Keys.Control:
					// End jumps to the last day of the selected month, or to MaxDate when MaxDate
					// falls in that month, so the result never exceeds the range.
					if (MaxDate.Year == selectedDateField.Year &&
						MaxDate.Month == selectedDateField.Month)
						newDate = MaxDate;
					else
					{
						newDate = CalendarHelper.GetFirstDayOfMonth(selectedDateField, ActiveCalendar);
						newDate = CalendarHelper.AddMonths(newDate, 1, ActiveCalendar);
						newDate = CalendarHelper.AddDays(newDate, -1, ActiveCalendar);
					}
					break;
				// Return confirms the current date without changing it.
				case Keys.Return:
					this.OnDateValueSelected(new NullableDateTimeEventArgs(SelectedDate, false));
					// Clearing ActiveControl takes focus off child controls such as the year
					// editor after keyboard navigation.
					ActiveControl = null;
					return true;
				default:
					return base.ProcessCmdKey(ref msg, keyData);

			}
			SelectedDate = newDate;
			ActiveControl = null;
			return true;
		}

		/// <summary>
		/// Raises the click event
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			CommitYearEdit();
			base.OnMouseClick(e);
		}
		/// <summary>
		/// Repaints the control
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Pen pen = visibleBackColor == SystemColors.ControlLightLight
				? SystemPens.ControlLightLight 
				: new Pen(visibleBackColor);
			e.Graphics.DrawRectangle(pen, 0, 0, ClientRectangle.Width - 1, ClientRectangle.Height - 1);
		}

		/// <summary>
		/// WndProc for the control
		/// </summary>
		/// <param name="m"></param>
		protected override void WndProc(ref Message m)
		{
			int msg = m.Msg;
			if (msg == 794 || msg == 795)
			{
				visualStyleRenderer.ThemeChanged();
				UpdateThemeData();
				base.WndProc(ref m);
				return;
			}
			else
				base.WndProc(ref m);
		}

		#endregion Overridden methods

		#region Helper methods

		private bool cutOutsideMonthArea
		{
			get
			{
				return visualStyleRenderer.bm;
			}
		}

		private bool useMouseOverEffect
		{
			get
			{
				return visualStyleRenderer.bn;
			}
		}

		internal IThemeCore ActiveStyle
		{
			get
			{
				return this.visualStyleRenderer;
			}
		}

		/// <summary>
		/// Returns today pinned into MinDate..MaxDate.
		/// </summary>
		internal DateTime GetClampedToday()
		{
			DateTime res = TodayDate;
			if (res < MinDate)
				return MinDate;
			if (res > MaxDate)
				return MaxDate;
			return res;
		}

		/// <summary>
		/// Steps by whole days but clamps to MaxDate or MinDate instead of stepping past them. For
		/// example, with 3 days left before MaxDate, +7 lands on MaxDate.
		/// </summary>
		private DateTime GetAcceptableDateTime(DateTime date, int days)
		{
			DateTime res = date;
			if (days > 0)
				if ((MaxDate - date).Days >= days)
					res = CalendarHelper.AddDays(date, days, ActiveCalendar);
				else
					res = MaxDate;
			else if (days < 0)
				if ((MinDate - date).Days <= days)
					res = CalendarHelper.AddDays(date, days, ActiveCalendar);
				else
					res = MinDate;
			return res;
		}

		private Control GetControl(Control parent, Point hitPoint)
		{
			Point curPoint = parent.PointToClient(hitPoint);
			foreach (Control ctrl in parent.Controls)
			{
				if (ctrl.Visible)
				{
					if (ctrl.Bounds.Contains(curPoint))
					{
						// MdiClient is not descended into even when it has children.
						if (!(ctrl is MdiClient) && ctrl.Controls.Count > 0)
							return GetControl(ctrl, hitPoint);
						return ctrl;
					}
				}
			}
			return null;
		}

		private bool IsRightToLeftLayout
		{
			get
			{
				if (!RightToLeftLayout)
					return false;
				return (RightToLeft == RightToLeft.Yes);
			}
		}

		private int GetTitleHeight()
		{
			// Heights from 1 to 999 are used as pixels. 1000 or more means 2.5 times the title
			// font height, for example a 16 px font gives 40. Zero or a negative value falls back
			// to the font height.
			if (TitleHeight > 0 && TitleHeight < 1000)
				return TitleHeight;
			if (TitleHeight >= 1000 && TitleFont != null)
				return (int)(TitleFont.Height*2.5);
			// TitleFont must be non-null here, unlike in the branch above.
			return TitleFont.Height;
		}

		private void UpdateControl()
		{
			if (!handleCreatedField) return;

			SuspendLayout();
			ApplyBaseColors();
			Size newSize = GetNeededSize();
			if(newSize != Size)
			{
				// A DropDownCalendar parent is resized to fit, so the drop-down follows changes to
				// dimensions or button visibility.
				Size = newSize;
				if (this.Parent is DropDownCalendar)
					this.Parent.ClientSize = newSize;
			}
			ResumeLayout(true);
			UpdateButtonStatus();
		}

		private void UpdateButtonStatus()
		{
			// The arrows are enabled only while the range extends past the shown months. For
			// example, MinDate equal to the first shown day disables the previous-month arrow.
			pictPrevMonth.Enabled = MinDate < firstMonthField;
			pictNextMonth.Enabled = MaxDate > lastMonthField;
		}
		/// <summary>
		/// The needed size is the widest row plus 5 px between months, plus both arrows when they
		/// sit outside the months, plus the today label and button row. For example, 2x1 months of
		/// 200x150 with 16 px arrows and a 30 px button row: width 200+200+5+32 = 437, height
		/// 150+30+6 = 186.
		/// </summary>
		private Size GetNeededSize()
		{
			Size res = Size.Empty;
			// monthSize is recomputed here as a side effect. OnLayout relies on it, so
			// UpdateControl must run before a layout pass uses fresh months.
			monthSize = Size.Empty;
			for (int i = 0; i < calendarDimensionsField.Height; i++)
			{
				int rowWidth = 0;
				int rowHeight = 0;
				for (int j = 0; j < calendarDimensionsField.Width; j++)
				{
					Size size = monthArray[i,j].PreferredSize;
					int width = monthArray[i,j].PreferredSize.Width;
					rowWidth += width;
					rowHeight = Math.Max(rowHeight, size.Height);
					monthSize.Width = Math.Max(monthSize.Width, width);
					monthSize.Height = Math.Max(monthSize.Height, size.Height);
				}

				res.Width = Math.Max(res.Width, rowWidth);

				res.Height += rowHeight;
			}
			
			res.Width += (calendarDimensionsField.Width - 1)*5;
			if (!this.cutOutsideMonthArea)
				res.Width += pictPrevMonth.Width + pictNextMonth.Width;
			if (ShowToday)
			{
				res.Height	+= labelTodayField.Height;
			}
			Size localButtonSizes = Size.Empty;
			if (ShowTodayButton)
				localButtonSizes = buttonTodayField.PreferredSize;
			if (ShowClearButton)
			{
				if (ShowTodayButton)
					localButtonSizes.Width += 5;
				localButtonSizes.Width += buttonClearField.PreferredSize.Width ;
				localButtonSizes.Height = Math.Max(localButtonSizes.Height, buttonClearField.PreferredSize.Height);
			}
			// The buttons keep at least 5 px of spare width, so a one-month calendar still fits
			// both buttons.
			res.Width = Math.Max(res.Width, localButtonSizes.Width + 5);
			res.Height += localButtonSizes.Height + 6;

			return res;
		}

		private void ApplyBaseColors()
		{
			// useVisualStyles is raised so that writing base colours does not raise the public
			// change events.
			useVisualStyles = true;
			// Transparent cannot be used as the container's back colour, so Window is used
			// instead.
			if (BackColor != Color.Transparent)
				base.BackColor = BackColor;
			else
				base.BackColor = SystemColors.Window;
			base.ForeColor = ForeColor;
			useVisualStyles = false;
		}

		private void RecreateControls()
		{
			if (!handleCreatedField) return;

			SuspendLayout();
			// Removing every child also removes the year editor if it was open. The arrows and
			// buttons are re-added in a fixed order.
			Controls.Clear();
			Controls.Add(pictPrevMonth);
			Controls.Add(pictNextMonth);
			if (ShowToday)
			{
				// The today label always uses a bold copy of DayNamesFont, rebuilt on each
				// recreate.
				labelTodayField.Font = new Font(DayNamesFont, FontStyle.Bold);
				Controls.Add(labelTodayField);
			}
			if (ShowTodayButton)
				Controls.Add(buttonTodayField);
			if (ShowClearButton)
				Controls.Add(buttonClearField);

			// The grid is rebuilt from scratch. Month cells from before are dropped, so anything
			// kept on them must be reapplied here through ApplyMonthStyle and SetMonthsProperty.
			monthArray = new C1OneMonthCalendar[calendarDimensionsField.Height, calendarDimensionsField.Width];
			for (int i = 0; i < calendarDimensionsField.Height; i++)
			{
				for (int j = 0; j < calendarDimensionsField.Width; j++)
				{
					C1OneMonthCalendar month = new C1OneMonthCalendar();
					month.SuspendLayout();
					month.MonthLabel.MouseDown += new MouseEventHandler(this.monthYearLabel_MouseDown);
					ApplyMonthStyle(month);
					if (this.IsRightToLeftLayout)
					{
						// Leading days of the previous month are shown only in the chronologically
						// first cell, and trailing days only in the last. In right-to-left layout
						// these are the top-right and bottom-left cells.
						month.ShowLeadingDays = i == 0 && j == calendarDimensionsField.Width - 1;
						month.ShowTrailingDays = i == calendarDimensionsField.Height - 1 && j == 0;
					}
					else
					{
						month.ShowLeadingDays = i == 0 && j == 0;
						month.ShowTrailingDays = i == calendarDimensionsField.Height - 1 && j == calendarDimensionsField.Width - 1;
					}
					month.UserChange += new C1OneMonthCalendar.UserChangeEventHandler(this.month_UserChange);
					monthArray[i, j] = month;
					Controls.Add(month);
					month.ResumeLayout(false);
				}
			}
			SetMonthsProperty("ShowWeekNumbers", showWeekNumbersField);
			SetMonthsProperty("CurrentCulture", CurrentCulture);
			SetMonthsProperty("Calendar", ActiveCalendar);
			SetMonthsProperty("ShowTodayCircle", showTodayCircleField);
			SetMonthsProperty("TodayBorderColor", TodayBorderColor);
			if (customTodayDateField != NullDate)
				SetMonthsProperty("TodayDate", customTodayDateField);
			SetMonthsProperty("BoldedDates", BoldedDates);
			SetMonthsProperty("DisabledDates", DisabledDates);
			SetMonthsProperty("MinDate", MinDate);
			SetMonthsProperty("MaxDate", MaxDate);
			SetMonthsProperty("TitleFormat", CaptionFormat);
			SetMonthsProperty("CalendarWeekRule", calendarWeekRuleField);
			ResumeLayout(true);
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "DateEditMonthCalendar";
			Size = new System.Drawing.Size(0, 0);
			ResumeLayout(false);
		}

		private void UpdateWithDate(DateTime selectedDate, bool calcFirst, int displayOffset)
		{
			DateTime date = CalendarHelper.AddMonths(selectedDate, displayOffset, ActiveCalendar);
			UpdateMonths(date, calcFirst);
		}

		private void UpdateMonths(DateTime date, bool calcFirst)
		{
			DateTime oldFirstMonth = firstMonthField;
			DateTime oldLastMonth = lastMonthField;

			if (!handleCreatedField)	return;

			// With no selection, the grid is laid out around the system date rather than the
			// sentinel.
			if (date == NullDate)
				date = DateTime.Today;
			// In right-to-left layout the months are filled from right to left, so chronological
			// order still runs in reading order.
			if (IsRightToLeftLayout)
			{
				// Moving before the first shown month fills the grid forward from the target date.
				// Moving past the last one, or a forced recalculation, fills backward so the
				// target ends up in the last cell.
				if (date.CompareTo(FirstMonth) < 0)
				{
					int monthCode = 0;
					for (int i = 0; i < calendarDimensionsField.Height; i++)
					{
						for (int j = calendarDimensionsField.Width - 1; j >= 0; j--)
						{
							monthArray[i,j].Month = CalendarHelper.AddMonths(date, monthCode++, ActiveCalendar);
							if (monthArray[i,j].ContainsDate(SelectedDate))
							{
								monthArray[i,j].SelectedDate = SelectedDate;
							}
						}
					}
				}
				else if (calcFirst || (date.CompareTo(LastMonth) > 0))
				{
					int monthCode = 0;
					for (int i = calendarDimensionsField.Height - 1; i >= 0; i--)
					{
						for (int j = 0; j < calendarDimensionsField.Width; j++)
						{
							monthArray[i,j].Month = CalendarHelper.AddMonths(date, monthCode--, ActiveCalendar);
							if (monthArray[i,j].ContainsDate(SelectedDate))
							{
								monthArray[i,j].SelectedDate = SelectedDate;
							}
						}
					}
				}
			}
			else if (date.CompareTo(FirstMonth) < 0)
			{
				int monthCode = 0;
				for (int i = 0; i < calendarDimensionsField.Height; i++)
				{
					for (int j = 0; j < calendarDimensionsField.Width; j++)
					{
						monthArray[i,j].Month = CalendarHelper.AddMonths(date, monthCode++, ActiveCalendar);
						if (monthArray[i,j].ContainsDate(SelectedDate))
						{
							monthArray[i,j].SelectedDate = SelectedDate;
						}
					}
				}
			}
			else if (calcFirst || (date.CompareTo(LastMonth) > 0))
			{
				int monthCode = 0;
				// lastPossible is MinDate plus the number of cells minus one. Raising the last
				// month to at least that value keeps the first cell from falling before MinDate.
				// For example, MinDate in January on a 2x2 grid gives an April minimum.
				DateTime lastPossible = CalendarHelper.AddMonths(MinDate, (calendarDimensionsField.Height * calendarDimensionsField.Width - 1), ActiveCalendar);
				DateTime newFirst = date;
				// The last cell is also kept at or below MaxDate.
				if (newFirst > MaxDate)
					newFirst = MaxDate;
				if (newFirst < lastPossible)
					newFirst = lastPossible;
				for (int i = calendarDimensionsField.Height - 1; i >= 0; i--)
				{
					for (int j = calendarDimensionsField.Width - 1; j >= 0; j--)
					{
						monthArray[i,j].Month = CalendarHelper.AddMonths(newFirst, monthCode --, ActiveCalendar);
						if (monthArray[i,j].ContainsDate(SelectedDate))
						{
							monthArray[i,j].SelectedDate = SelectedDate;
						}
					}
				}
			}

			DateTime curTime = NullDate;
			if(calendarDimensionsField.Height>0 && calendarDimensionsField.Width>0)
			{
				// The first and last shown months come from the chronological corners, which swap
				// columns in right-to-left layout.
				curTime = IsRightToLeftLayout? monthArray[0,calendarDimensionsField.Width-1].Month : monthArray[0,0].Month;
				firstMonthField = CalendarHelper.GetFirstDayOfMonth(curTime, ActiveCalendar);
				curTime = IsRightToLeftLayout? monthArray[calendarDimensionsField.Height-1,0].Month : monthArray[calendarDimensionsField.Height-1,calendarDimensionsField.Width-1].Month;
				try
				{
					curTime = CalendarHelper.GetFirstDayOfMonth(curTime, ActiveCalendar);
					curTime = CalendarHelper.AddMonths(curTime, 1, ActiveCalendar);
					// Adding a month past the calendar's upper limit is avoided. The last day is
					// derived from the supported maximum instead, and any failure falls back to
					// the maximum itself.
					if (curTime<=CurrentCulture.Calendar.MaxSupportedDateTime)
						lastMonthField = CalendarHelper.AddDays(curTime, -1, ActiveCalendar);
					else
						lastMonthField = CalendarHelper.AddMonths(CurrentCulture.Calendar.MaxSupportedDateTime, -1, ActiveCalendar);
				}
				catch
				{
					lastMonthField = CurrentCulture.Calendar.MaxSupportedDateTime;
				}
			}
			else
			{
				firstMonthField = lastMonthField = curTime;
			}
			
			// Bold, disabled and range data are pushed again only when the visible span actually
			// changed, and MonthChanged is raised only then.
			if (firstMonthField != oldFirstMonth || lastMonthField != oldLastMonth)
			{
				OnMonthChanged(new EventArgs());
				SetMonthsProperty("BoldedDates", BoldedDates);
				SetMonthsProperty("DisabledDates", DisabledDates);
				SetMonthsProperty("MinDate", MinDate);
				SetMonthsProperty("MaxDate", MaxDate);
			}
		}

		private void UpdateThemeData()
		{
			// Assigning pictPrevMonth.Size and pictNextMonth.Size below raises Resize, whose
			// handler calls back into this method. The flag stops that recursion.
			if (imageLockField)
			{
				return;
			}
			this.imageLockField = true;
			if (this.cutOutsideMonthArea)
			{
				Size arrowImageSize = GetArrowGlyphSize();
				prevMonthPictureNormal = CreatePrevArrowImage(false, true, arrowImageSize);
				prevMonthPicturePressed = CreatePrevArrowImage(true, true, arrowImageSize);
				prevMonthPictureDisabled = CreatePrevArrowImage(false, false, arrowImageSize);
				nextMonthPictureNormal = CreateNextArrowImage(false, true, arrowImageSize);
				nextMonthPicturePressed = CreateNextArrowImage(true, true, arrowImageSize);
				nextMonthPictureDisabled = CreateNextArrowImage(false, false, arrowImageSize);
			}
			else
			{
				System.Drawing.Image img = BorderMetrics.f("CalendarArrowLeft.bmp");
				this.prevMonthPictureDisabled = GetDisabledImage(img);
				// The disabled copy is made before recolouring, so it is derived from the original
				// black glyph.
				ModColor(img, Color.Black, this.ArrowColor);
				prevMonthPictureNormal = img;
				prevMonthPicturePressed = prevMonthPictureNormal;
				System.Drawing.Image imgRight = BorderMetrics.f("CalendarArrowRight.bmp");
				this.nextMonthPictureDisabled = GetDisabledImage(imgRight);
				ModColor(imgRight, Color.Black, this.ArrowColor);
				nextMonthPictureNormal = imgRight;
				nextMonthPicturePressed = nextMonthPictureNormal;
			}
			// The image must be set before Size, because the size is taken from the normal image,
			// which was just rebuilt.
			pictPrevMonth.Image = pictPrevMonth.Enabled ? prevMonthPictureNormal : prevMonthPictureDisabled;
            pictPrevMonth.Size = prevMonthPictureNormal.Size;
			pictNextMonth.Image = pictNextMonth.Enabled ? nextMonthPictureNormal : nextMonthPictureDisabled;
            pictNextMonth.Size = nextMonthPictureNormal.Size;
			imageLockField = false;
		}

		private System.Drawing.Image CreatePrevArrowImage(bool pressed, bool enabled, Size size)
		{
			Bitmap res = new Bitmap(size.Width, size.Height);
			visualStyleRenderer.dv(res, new Rectangle(Point.Empty, size), pressed, enabled);
			return res;
		}

		private System.Drawing.Image CreateNextArrowImage(bool pressed, bool enabled, Size size)
		{
			Bitmap res = new Bitmap(size.Width, size.Height);
			visualStyleRenderer.dw(res, new Rectangle(Point.Empty, size), pressed, enabled);
			return res;
		}

		/// <summary>
		/// Replaces specified color with another one.
		/// Note this function will change colors of the Image object to which it is applied.
		/// </summary>
		/// <param name="img">Image to modify.</param>
		/// <param name="oldColor">Color to be replaced.</param>
		/// <param name="newColor">Color to replace with.</param>
		private void ModColor(Image img, Color oldColor, Color newColor)
		{
			ColorPalette pal = img.Palette;
			for (int i = 0; i < pal.Entries.Length;i ++)
				if (pal.Entries[i].ToArgb() == oldColor.ToArgb()) 
					pal.Entries[i] = newColor;
				else
					pal.Entries[i] = BackColor;
			img.Palette = pal;
		}

		private System.Drawing.Image GetDisabledImage(Image img)
		{
			// The clone is needed because ModColor changes the image in place, and the normal
			// image is recoloured separately afterwards.
			Bitmap bitmap = (Bitmap)img.Clone();
			ModColor(bitmap, Color.Black, Color.Silver);
			return bitmap;
		}
		/// <summary>
		/// Before InitializeControls has run this does nothing. Values reach the months later
		/// through RecreateControls. The name must match a public property of C1OneMonthCalendar.
		/// </summary>
		private void SetMonthsProperty(string name, object value)
		{
			if (!this.handleCreatedField)	return;
			PropertyDescriptor prop = TypeDescriptor.GetProperties(typeof(C1OneMonthCalendar))[name];

			for (int i = 0; i < calendarDimensionsField.Height; ++i)
				for (int j = 0; j < calendarDimensionsField.Width; ++j)
					prop.SetValue(monthArray[i,j], value);
		}

		private void ApplyMonthStyle(C1OneMonthCalendar month)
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

		private void month_UserChange(object sender, C1OneMonthCalendar.UserChangeEventArgs e)
		{
			C1OneMonthCalendar month = (C1OneMonthCalendar)sender;
			// An empty selection coming from a month cell is ignored, so clicking a disabled or
			// trailing area does not clear the date.
			if ((SelectedDate != month.SelectedDate) 
				&& (month.SelectedDate != NullDate))
				this.SelectedDate = month.SelectedDate;

			C1OneMonthCalendar.UserChangeKind kind = e.UserChangeKind;
			// Only a real date click raises DateValueSelected. Keyboard or scroll changes inside a
			// month do not.
			if (kind != C1OneMonthCalendar.UserChangeKind.DateClicked)
				return;
			OnDateValueSelected(new NullableDateTimeEventArgs(SelectedDate, false));
		}

		private void pictPrevMonth_MouseDown(object sender, MouseEventArgs e)
		{
			pictPrevMonth.Image = pictPrevMonth.Enabled ? prevMonthPicturePressed : prevMonthPictureDisabled;
		}
		
		private void pictPrevMonth_MouseUp(object sender, MouseEventArgs e)
		{
			pictPrevMonth.Image = pictPrevMonth.Enabled ? prevMonthPictureNormal : prevMonthPictureDisabled;
		}
		
		private void pictPrevMonth_MouseLeave(object sender, EventArgs e)
		{
			pictPrevMonth.Image = pictPrevMonth.Enabled ? prevMonthPictureNormal : prevMonthPictureDisabled;
		}
		
		private void pictNextMonth_MouseDown(object sender, MouseEventArgs e)
		{
			pictNextMonth.Image = pictNextMonth.Enabled ? nextMonthPicturePressed : nextMonthPictureDisabled;
		}
		
		private void pictNextMonth_MouseUp(object sender, MouseEventArgs e)
		{
			pictNextMonth.Image = pictNextMonth.Enabled ? nextMonthPictureNormal : nextMonthPictureDisabled;
		}
		
		private void pictNextMonth_MouseLeave(object sender, EventArgs e)
		{
			pictNextMonth.Image = pictNextMonth.Enabled ? nextMonthPictureNormal : nextMonthPictureDisabled;
		}

		private void MoveMonths(bool forward, int amount)
		{
			// A pending year edit that moved the grid counts as the navigation, so the arrow click
			// is not applied on top of it.
			if (CommitYearEdit())
				return;
			try
			{
				DateTime newDate;
				int day = SelectedDate.Day;
				if (forward)
				{
					newDate = CalendarHelper.AddMonths(LastMonth, amount, ActiveCalendar);
				}
				else
				{
					newDate = CalendarHelper.AddMonths(FirstMonth, -amount, ActiveCalendar);
				}
				// The grid moves only when the target month start lies in range. The selection
				// below is still moved and clamped by SelectedDate.
				if (newDate >= MinDate && newDate <= MaxDate)
				{
					this.UpdateMonths(newDate, false);
				}

				// The day of month is kept but capped at the target month's length. For example,
				// the 31st moved into a 30-day month becomes the 30th.
				day = Math.Min(DateTime.DaysInMonth(newDate.Year, newDate.Month), day);
				DateTime newDay = new DateTime(newDate.Year, newDate.Month, day);
				this.SelectedDate = newDay;
			}
			catch 
			{
				this.UpdateMonths(this.IsRightToLeftLayout ? LastMonth : FirstMonth, false);
			}
			UpdateControl();
		}

		private void MoveMonths(bool forward)
		{
			// With a mouse-over theme the arrows move one month. Otherwise they move a whole page,
			// for example 6 months on a 3x2 grid.
			int coef = useMouseOverEffect ? 1 : calendarDimensionsField.Width * calendarDimensionsField.Height;
			this.MoveMonths(forward, coef);
		}

		private void pictPrevMonth_Click(object sender, EventArgs e)
		{
			this.MoveMonths(false);
		}

		private void pictNextMonth_Click(object sender, EventArgs e)
		{
			this.MoveMonths(true);
		}

		private void pictPrevMonth_DoubleClick(object sender, EventArgs e)
		{
			this.MoveMonths(false);
		}

		private void pictNextMonth_DoubleClick(object sender, EventArgs e)
		{
			this.MoveMonths(true);
		}

		private void clearButtonClick_Click(object sender, EventArgs e)
		{
			OnClearButtonClick(e);
			// Clear reports a NullDate selection with the null flag set. SelectedDate itself is
			// not cleared here.
			OnDateValueSelected(new NullableDateTimeEventArgs(NullDate, true));
		}

		internal void PerformClear()
		{
			this.clearButtonClick_Click(this, new EventArgs());
		}

		private void todayButtonClick_Click(object sender, EventArgs e)
		{
            // The grid is laid out around today before selecting it, so today lands in the last
            // cell even if it was already visible.
            this.UpdateMonths(TodayDate, true);
            SelectedDate = TodayDate;
            OnTodayButtonClick(e);
            OnDateValueSelected(new NullableDateTimeEventArgs(TodayDate, false));
		}

		private DateTime TruncateDate(DateTime date)
		{
			// The empty sentinel passes through unclamped, so clearing the selection is never
			// turned into MinDate.
			if (date == NullDate)
				return date;
			if (date < MinDate)
				return MinDate;
			if (date > MaxDate)
				return MaxDate;
			// Stripping the time keeps every real selection at midnight. That guarantees it never
			// equals NullDate and lets month cells match it by day.
			date = new DateTime(date.Year, date.Month, date.Day);
			return date;
		}
 
		private void InitMonthMenu()
		{
			this.monthPopupMenu.Items.Clear();
			// Thirteen names are requested to cover calendars with a leap month. Months the
			// calendar does not have come back empty and are skipped.
			for (int month = 1; month <= 13; ++month)
			{
				string monthName = CalendarHelper.GetMonthNameFromNumber(month, ActiveCalendar, this.CurrentCulture);
				if (!string.IsNullOrEmpty(monthName))
				{
					ToolStripMenuItem item = new ToolStripMenuItem();
					item.Text = monthName;
					item.Tag = month;
					item.Click += new EventHandler(this.monthMenuItem_Click);
					this.monthPopupMenu.Items.Add(item);
				}
			}

			this.erasPopupMenu.Items.Clear();
			if (this.ActiveCalendar is JapaneseCalendarEx)
			{
				JapaneseCalendarEx calEx = (JapaneseCalendarEx)this.ActiveCalendar;
				foreach(EraInfo era in calEx.ErasInfo)
				{
					// Era 0 is left out of the era menu.
					if (era.Era != 0)
					{
						ToolStripMenuItem item = new ToolStripMenuItem();
						item.Text = era.EraName;
						item.Tag = era.Era;
						item.Click += new EventHandler(this.erasMenuItem_Click);
						this.erasPopupMenu.Items.Add(item);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the CurrentCulture of the class.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CultureInfo CurrentCulture
		{
			get
			{
				if (this.currentCultureField == null)
					return CultureInfo.CurrentCulture;
				return currentCultureField ;
			}
			set
			{
				this.currentCultureField = value;
				SetMonthsProperty("CurrentCulture", CurrentCulture);
				this.InitMonthMenu();
			}
		}
		internal Calendar ActiveCalendar
		{
			get
			{
				if (this.calendarField == null)
					return CurrentCulture.Calendar;
				return calendarField;
			}
			set
			{
				this.calendarField = value;
				// The limits are fixed before the calendar reaches the months, so the months never
				// get a range the calendar cannot show.
				this.EnsureLimits();
				SetMonthsProperty("Calendar", calendarField);
				this.InitMonthMenu();
			}
		}

		private void EnsureLimits()
		{
			// Explicit limits outside the newly chosen calendar are pulled in to what it supports.
			if (minDateField != null && ((DateTime)minDateField) < calendarField.MinSupportedDateTime)
				minDateField = calendarField.MinSupportedDateTime;
			if (maxDateField != null && ((DateTime)maxDateField) > calendarField.MaxSupportedDateTime)
				maxDateField = calendarField.MaxSupportedDateTime;
			SetMonthsProperty("MinDate", this.MinDate);
			SetMonthsProperty("MaxDate", this.MaxDate);
		}

		private void InitYearEditor()
		{
			// The year editor only accepts years from MinDate to MaxDate, as numbered in the
			// active calendar. Invalid input falls back to the current year clamped into that
			// range.
			this.yearEditor.PostValidation.Intervals.Add(new ValueInterval(CalendarHelper.GetYearNumber(this.MinDate, ActiveCalendar), 
				CalendarHelper.GetYearNumber(this.MaxDate, ActiveCalendar), true, true));
			this.yearEditor.ErrorInfo.ShowErrorMessage = false;

			int year = DateTime.Now.Year;
			if (year < CalendarHelper.GetYearNumber(this.MinDate, ActiveCalendar))
				year = CalendarHelper.GetYearNumber(this.MinDate, ActiveCalendar);
			if (year > CalendarHelper.GetYearNumber(this.MaxDate, ActiveCalendar))
				year = CalendarHelper.GetYearNumber(this.MaxDate, ActiveCalendar);

			this.yearEditor.ErrorInfo.ValueOnError = year;
			this.yearEditor.ErrorInfo.ErrorAction = ErrorActionEnum.SetValueOnError;

			yearEditor.MaxLength = 4;
			yearEditor.VisibleButtons = DropDownControlButtonFlags.UpDown;
			this.yearEditor.AutoSize = false;
			this.yearEditor.DataType = typeof(int);
			this.yearEditor.FormatType = FormatTypeEnum.Integer;
			this.yearEditor.Leave += new EventHandler(this.yearEditor_LeaveEvent);
			this.yearEditor.Font = TitleFont;
		}

		private void yearEditor_LeaveEvent(object sender, EventArgs e)
		{
			this.CommitYearEdit();
		}

		private void monthMenuItem_Click(object sender, EventArgs e)
		{
			int month = (int)((ToolStripItem)sender).Tag;
			int calendarMonth = CalendarHelper.GetMonthNumber(((C1OneMonthCalendar.MonthYearLabel)this.monthPopupMenu.SourceControl).Date, ActiveCalendar);
			if (month != calendarMonth)
			{
				// The offset is counted from the month the menu was opened on, not from the first
				// shown month.
				int i = Math.Abs(month - calendarMonth);
				bool forward = month > calendarMonth;
				
				this.MoveMonths(forward, i);
			}
		}

		private void erasMenuItem_Click(object sender, EventArgs e)
		{
			if (this.ActiveCalendar is JapaneseCalendarEx)
			{
				JapaneseCalendarEx calEx = (JapaneseCalendarEx)this.ActiveCalendar;
				int index = (int)((ToolStripItem)sender).Tag;
				// When the first month lies in the clicked era but the selected date in the same
				// month is in another era, the selected date's era decides whether to move.
				int startEra = this.ActiveCalendar.GetEra(this.firstMonthField);
				if (startEra == index)
				{
					int selEra = this.ActiveCalendar.GetEra(SelectedDate);
					if(selEra != startEra)
					{
						if (this.firstMonthField.Year == SelectedDate.Year && this.firstMonthField.Month == SelectedDate.Month)
							startEra = selEra;
					}
				}
				if (startEra != index)
				{
					EraInfo info = calEx.n(index);
					// Months are counted as year*12 + month, from the first shown month to the
					// month after the era start.
					int distanse = Math.Abs(this.firstMonthField.Year*12 + this.firstMonthField.Month - (info.StartTime.Year*12 + info.StartTime.Month + 1));
					bool forward = startEra < index;
					this.MoveMonths(forward, distanse);
				}
			}
		}

		private void monthYearLabel_MouseDown(object sender, MouseEventArgs e)
		{
			if (CommitYearEdit()) 
				return;
			if (e.Button == MouseButtons.Left)
			{
				C1OneMonthCalendar.MonthYearLabel ctrl = (C1OneMonthCalendar.MonthYearLabel)sender;
				if (ctrl != null)
				{
					ctrl.MeasureRanges();
					MonthYearPart hitTest = ctrl.GetHitTest(e.X, e.Y);
					if (hitTest == MonthYearPart.b)
						this.monthPopupMenu.Show(ctrl, new Point(e.X, e.Y));
					else if (hitTest == MonthYearPart.d)
						this.erasPopupMenu.Show(ctrl, new Point(e.X, e.Y));
					else if (hitTest == MonthYearPart.c)
					{
						Rectangle yearEditorBounds = ctrl.YearRect;
						yearEditorBounds = ctrl.RectangleToScreen(yearEditorBounds);
						yearEditorBounds = this.RectangleToClient(yearEditorBounds);

						// The inline year editor is at least 18 px tall. It is widened by a
						// scroll-arrow width plus 10 px so the up-down buttons fit beside the
						// year.
						int oldHeight = Math.Max(18, yearEditorBounds.Height + 2);
						yearEditorBounds.Height = Math.Max(18, yearEditorBounds.Height + 2);
						yearEditorBounds.Y -= (oldHeight - yearEditorBounds.Height)/2;
						yearEditorBounds.Height = oldHeight;
						yearEditorBounds.X -= 3;
						yearEditorBounds.Width += SystemInformation.HorizontalScrollBarArrowWidth + 10;
						this.yearEditor.Bounds = yearEditorBounds;
						this.yearEditor.VisualStyleBaseStyle = this.VisualStyleBaseStyle;
						this.yearEditor.VisualStyle = this.VisualStyle;
						this.Controls.Add(this.yearEditor);
						this.yearEditor.BringToFront();
						int year = CalendarHelper.GetYearNumber(ctrl.Date, ActiveCalendar);
						this.yearEditor.Value = year;
						this.yearEditor.ErrorInfo.ValueOnError = year;
						// Tag keeps the starting year, which CommitYearEdit compares against to
						// decide how far to move.
						this.yearEditor.Tag = year;
						this.yearEditor.Focus();
					}
				}
			}
		}

		private void arrow_paint(object sender, System.EventArgs e)
		{
			pictPrevMonth.Image = pictPrevMonth.Enabled ? this.prevMonthPictureNormal : this.prevMonthPictureDisabled;
			pictNextMonth.Image = pictNextMonth.Enabled ? this.nextMonthPictureNormal : this.nextMonthPictureDisabled;
		}
		/// <summary>
		/// Returns true only when the typed year differed and the grid was moved. Closing the
		/// editor without a change returns false, so callers go on with their own action.
		/// </summary>
		internal bool CommitYearEdit()
		{
			if (this.yearEditor.Parent != null)
			{
				// The typed text is committed first so Value reflects what the user entered.
				this.yearEditor.UpdateValueWithCurrentText();
				int value = (int)this.yearEditor.Value;
				int oldValue = (int)this.yearEditor.Tag;
				this.Controls.Remove(this.yearEditor);
				if (oldValue != value)
				{
					bool forward = oldValue < value ;
					// Whole years are turned into months. For example, 2020 changed to 2023 moves
					// 36 months forward.
					int count = Math.Abs((value - oldValue) * 12);
					this.MoveMonths(forward, count);
					return true;
				}
			}
			return false;
		}

		#endregion Helper methods

		#region Theme support

		bool IThemeAware.UseTheme { get { return useVisualStylesTheme; }}

		bool IThemeAware.CanChangeProperty(string propertyName){return true;}

		ThemeProxy IThemeAware.ThemeProxy { get { return this.visualStyleTheme; } }

		internal string ThemeRootPath
		{
			get
			{
				if(visualStyleSchemeName == null)
					return DateEditMonthCalendar.ThemeBasePath;
				else
					return visualStyleSchemeName;
			}
			set
			{
				visualStyleSchemeName = value;
			}
		}

		/// <summary>
		/// Applies the specified theme to the control.
		/// </summary>
		/// <param name="theme">The theme to apply.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			ThemeChanged( theme, VisualStyle.Custom );
		}

		/// <summary>
		/// Applies the specified theme and visual style to the control.
		/// </summary>
		/// <param name="theme">The theme to apply.</param>
		/// <param name="visualStyle">The visual style to use.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme, VisualStyle visualStyle)
		{
			ControlTheme root;
			// A null theme restores system colours and pushes the reset to child buttons and
			// labels before reapplying the style.
			ControlTheme.Load(theme, this.ThemeRootPath, out this.visualStyleTheme, out root );
			if ( null == theme )
			{
				this.useVisualStylesTheme = false;
				this.visibleBackColor = SystemColors.ControlLightLight;
				this.defaultFont = null;
				foreach ( Control childControl in this.Controls )
				{
					if ( childControl is C1Button )
					{
						( ( C1Button )childControl ).ThemeChanged( theme );
					}
					if ( childControl is C1Label )
					{
						( ( C1Label )childControl ).ThemeChanged( theme );
					}
				}
				this.VisualStyle = visualStyle;
				if ( this.VisualStyle == VisualStyle.Custom)
			 		visualStyleRenderer.bs(this);
			}
			else
			{
				if ( visualStyle == VisualStyle.Custom)
				{
					this.SuspendLayout();
					if ( false == handleCreatedField)
						this.InitializeControls();
					// Setting a different style first forces a real change. Without it, a control
					// already at Custom would skip the Custom branch of the VisualStyle setter.
					this.VisualStyle = VisualStyle.Office2010Blue;
					this.VisualStyle = VisualStyle.Custom;
					this.useVisualStylesTheme = true;
					if(this.visualStyleTheme.HasValue("GaldaZo\\C1DateEdit\\Font"))
					{
						this.Font = this.defaultFont = this.visualStyleTheme.GetFont("GaldaZo\\C1DateEdit\\Font");
					}
					else
						this.SetThemeDefaultFont();

					if(this.visualStyleTheme.HasValue(this.ThemeRootPath + "BackColor"))
					{
						Color backColor = this.visualStyleTheme.GetColor(this.ThemeRootPath + "BackColor");
						// A transparent theme colour is ignored, so the control keeps an opaque
						// background.
						if ( backColor != Color.Transparent )
						{
							this.BackColor = backColor;
						}
					}

					this.BackgroundImage = this.visualStyleTheme.GetImage(this.ThemeRootPath + "BackgroundImage", null);
					if(this.visualStyleTheme.HasValue(this.ThemeRootPath + "BackgroundImageLayout"))
						this.BackgroundImageLayout = this.visualStyleTheme.d<ImageLayout>(this.ThemeRootPath + "BackgroundImageLayout", ImageLayout.None);

					if ( this.visualStyleTheme.HasValue( this.ThemeRootPath + "BorderColor" ) )
					{
						this.visibleBackColor = this.visualStyleTheme.GetColor( 
							this.ThemeRootPath + "BorderColor" );
					}

					foreach ( Control childControl in this.Controls )
					{
						if ( childControl is C1Button )
						{
							( ( C1Button )childControl ).RootPath = this.ThemeRootPath + "Buttons\\";
							( ( C1Button )childControl ).ThemeChanged( theme );
						}
						if ( childControl is C1Label )
						{
							( ( C1Label )childControl ).ThemeRootPath = this.ThemeRootPath + "Label\\";
							( ( C1Label )childControl ).ThemeChanged( theme );
						}
					}

					if(this.visualStyleTheme.HasValue(this.ThemeRootPath + "ArrowColor"))
					{
						this.ArrowColor = this.visualStyleTheme.GetColor(this.ThemeRootPath + "ArrowColor");
					}

					if(this.visualStyleTheme.HasValue(this.ThemeRootPath + "DayNamesColor"))
					{
						this.DayNamesColor = this.visualStyleTheme.GetColor(this.ThemeRootPath + "DayNamesColor");
					}

					if(this.visualStyleTheme.HasValue(this.ThemeRootPath + "ForeColor"))
					{
						this.ForeColor = this.visualStyleTheme.GetColor(this.ThemeRootPath + "ForeColor");
					}

					if(this.visualStyleTheme.HasValue(this.ThemeRootPath + "SelectionBackColor"))
					{
						this.SelectionBackColor = this.visualStyleTheme.GetColor(this.ThemeRootPath + "SelectionBackColor");
					}

					if(this.visualStyleTheme.HasValue(this.ThemeRootPath + "SelectionForeColor"))
					{
						this.SelectionForeColor = this.visualStyleTheme.GetColor(this.ThemeRootPath + "SelectionForeColor");
					}

					if(this.visualStyleTheme.HasValue(this.ThemeRootPath + "TitleBackColor"))
					{
						this.TitleBackColor = this.visualStyleTheme.GetColor(this.ThemeRootPath + "TitleBackColor");
					}

					if(this.visualStyleTheme.HasValue(this.ThemeRootPath + "TitleForeColor"))
					{
						this.TitleForeColor = this.visualStyleTheme.GetColor(this.ThemeRootPath + "TitleForeColor");
					}

					if(this.visualStyleTheme.HasValue(this.ThemeRootPath + "TodayBorderColor"))
					{
						this.TodayBorderColor = this.visualStyleTheme.GetColor(this.ThemeRootPath + "TodayBorderColor");
					}

					if(this.visualStyleTheme.HasValue(this.ThemeRootPath + "TrailingForeColor"))
					{
						this.TrailingForeColor = this.visualStyleTheme.GetColor(this.ThemeRootPath + "TrailingForeColor");
					}

					if(this.visualStyleTheme.HasValue(this.ThemeRootPath + "TitleHeight"))
					{
						this.TitleHeight = this.visualStyleTheme.GetInt(this.ThemeRootPath + "TitleHeight");
					}

					if(this.visualStyleTheme.HasValue(this.ThemeRootPath + "TitleFont"))
					{
						this.TitleFont = this.visualStyleTheme.GetFont(this.ThemeRootPath + "TitleFont");
					}
					else
						this.TitleFont = this.Font;
					if(this.visualStyleTheme.HasValue(this.ThemeRootPath + "DayNamesFont"))
					{
						this.DayNamesFont = this.visualStyleTheme.GetFont(this.ThemeRootPath + "DayNamesFont");
					}
					else
						this.DayNamesFont = this.Font;

					this.ResumeLayout();
				}
				else
				{
					this.useVisualStylesTheme = false;
					this.visibleBackColor = SystemColors.ControlLightLight;
					this.VisualStyle = visualStyle;
					this.visualStyleTheme = null;
				}
			}
			this.Invalidate();
		}

		private void SetThemeDefaultFont()
		{
			// The font is replaced only if it is still the one the previous theme set. A font
			// chosen by the user survives theme changes.
			if(this.Font.Equals(this.defaultFont))
			{
				DropDownForm dropDownForm = this.FindForm() as DropDownForm;
				this.Font = dropDownForm != null && dropDownForm.OwnerControl != null ? dropDownForm.OwnerControl.Font : Control.DefaultFont;
			}
			this.defaultFont = null;
		}
		#endregion Theme support

		#region Constants

		/// <summary>
		/// Sentinel instant that stands for "no date". It carries a 23:59:59.999 time part, and
		/// TruncateDate strips the time from every real date it returns, so a selected date can
		/// never collide with it.
		/// </summary>
		private static DateTime EmptyDateTime = new DateTime(2000, 11, 11, 23, 59, 59, 999);

		/// <summary>
		/// Compare against this value, not against null or DateTime.MinValue. DateIsNull,
		/// ShouldSerializeSelectedDate and the month cells all test for it.
		/// </summary>
		internal static DateTime NullDate
		{
			get
			{
				return EmptyDateTime;
			}
		}

		private static readonly object _visualStyleChanged = new object();
		private static readonly object _todayButtonClick = new object();
		private static readonly object _clearButtonClick = new object();
		private static readonly object _todayButtonVisibilityChanged = new object();
		private static readonly object _clearButtonVisibilityChanged = new object();
		private static readonly object _dateValueChanged = new object();
		private static readonly object _dateValueSelected = new object();
		private static readonly object _rightToLeftLayoutChanged = new object();
		#endregion
	}
	#endregion DateEditMonthCalendar
}
