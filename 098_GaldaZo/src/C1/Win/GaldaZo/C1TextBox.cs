namespace C1.Win.GaldaZo
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Globalization;
	using System.Reflection;
	using C1.Util.Win.Win32;
	using C1.Win.GaldaZo.Localization;

	/// <summary>
	/// Represents a data bound control used for editing information in text form
	/// while supporting data formatting, mask editing, data validation etc.
	/// </summary>
	[ToolboxBitmap(typeof(C1TextBox), "C1TextBox.png")]
	[LicenseProvider()]
	[Designer(typeof(C1.Win.GaldaZo.Design.C1TextBoxDesigner))]
	[C1Description("C1TextBox", "Represents a data bound control used for editing information in text form while supporting data formatting, mask editing, data validation etc.")]
	[DefaultBindingProperty("Value")]
	[DefaultProperty("Value")]
	public partial class C1TextBox : TextBox, ISupportInitialize, ICustomTypeDescriptor, NumericEditHost, IInputBinding, IDataBindingHost, C1.Win.C1Themes.Shared.IC1ThemeControl, IValueEditor, IThemeAware
	{
		#region ** constants

		/// <summary>
		/// Also the default MaxLength, the same value the standard TextBox uses.
		/// </summary>
		private const int maxTextLength = 32767;
		/// <summary>
		/// As 100-nanosecond ticks, 3000000 equals 0.3 seconds.
		/// </summary>
		private const long DoubleClickTicks = 3000000L;
		private const int fixedBorderInset = 4;
		#endregion

		#region ** fields

		private bool isMouseInside;
		private bool inSafeRecreate;
		private VisualStyle visualStyleValue;
		private DesignPropertyStore controlThemer;
		private AmbientValueTracker themeState;
		private int culture;
		private CultureInfo culture2;
		private Calendar activeCalendar;
		private MaskInfo maskInfo;
		private FormatInfo displayFormatInfo;
		private FormatInfo editFormatInfo;
		private PreValidation preValidation;
		private ParseInfo parseInfo;
		private PostValidation postValidation;
		private PropertyDescriptor valueDescriptor;
		private bool designBindingPending;
		private bool enforceMaxLength;
		private FormatTypeEnum formatType;
		private bool emptyAsNull;
		private bool isLoading;
		private bool caseSensitive;
		private bool allowReadOnlyEdit;
		private NumericInputHandler bindingHelper;
		private ShortcutHandler shortcutHandler;
		private DateTimeInputHandler dateTimeEditor;
		private InputControlHolder cursorTracker;
		private bool hasPendingValue;
		private TimeSpan utcOffset;
		private object lastValueBeforeNull;
		private bool hasPendingChange;
		private object boundValue;
		private ErrorInfo errorInfo;
		private bool hasError;
		private object defaultValue;
		private string BorderMetrics;
		private bool isTextChanged;
		private bool isPropertyChanging;
		private int savedLeft;
		private int lastWidth;
		private int lastHeight;
		private int savedHeight;
		private bool isMaskActive;
		private bool ByteLengthHelper;
		private bool ValueHelper;
		private bool ComponentLocalizer;
		private bool disabledByBinding;
		private bool isPainting;
		private Color defaultBackColor;
		private Color defaultForeColor;
		private bool isBackColorPending;
		private VerticalAlignEnum verticalAlign;
		private int lineCount;
		private int horizontalOffset;
		private UpdateValidator numericKeysValidator;
		private Label placeholderLabel;
		private DaylightTimeAdjustmentEnum daylightAdjustment;
		private InitialSelectionEnum StyleApplier;
		private ValueChangedBehaviorEnum valueChangedBehavior;
		private ValidationHelper validationEngine;
		private bool isChangingEnabled;
		private bool isApplyingVisualStyle;
		private RECT boundsRect;
		private RECT contentBounds;
		private RECT clientRect;
		private long lastClickTicks;
		private long baseTicks;
		private bool isDisposed;
		private static bool isReflectionLoaded;
		private static readonly MethodInfo setStateMethod;
		private static readonly MethodInfo getStateMethod;
		private static readonly FieldInfo parentField;
		private bool isParsing;
		private bool markEmpty;
		private bool isMultiline;
		private int maxLineCount;
		private LengthUnit maxLengthUnit;
		private CalendarType calendarKind;
		private EditingState editingState;
		private CharCategory charCategory;
		private UpdateValidator charCategoryValidator;
		private bool isHovering;
		private bool isCaptured;
		private bool isDrawing;
		private System.Drawing.BufferedGraphicsContext bufferedGraphicsContext;
		private System.Drawing.BufferedGraphics bufferedGraphics;
		private Graphics bufferTargetGraphics;
		private int bufferLimit;
		private bool isBufferDirty;
		private Region cachedRegion;
		private bool floatingPlaceHolderEnabled;
		private UIAutomation.UiaTextBox accessibility;
		private static readonly object borderColorChangedEventKey = new object();
		private static readonly object backColorChangedEventKey = new object();
		private static readonly object foreColorChangedEventKey = new object();
		private static readonly object visualStyleChangedEventKey = new object();
		private static readonly object formattingEventKey = new object();
		private static readonly object formattedEventKey = new object();
		private static readonly object formatErrorEventKey = new object();
		private static readonly object parsingEventKey = new object();
		private static readonly object parsedEventKey = new object();
		private static readonly object preValidatingEventKey = new object();
		private static readonly object preValidatedEventKey = new object();
		private static readonly object postValidatingEventKey = new object();
		private static readonly object postValidatedEventKey = new object();
		private static readonly object valueChangedEventKey = new object();
		private static readonly object autoSizeChangedEventKey = new object();
		private static readonly object enabledChangedEventKey = new object();
		private static readonly object marginsChangedEventKey = new object();
		private static readonly object borderStyleChangedEventKey = new object();
		private static readonly object errorInfoChangedEventKey = new object();
		private int borderWidth;
		private int borderHeight;
		private bool isCaretMoved;
		private MatchCache regexCache;
		private SolidBrush backBrush;
		private bool isBatchingValue;
		private bool isKeyHandled;
		protected bool m_c1embedded;
		protected bool m_c1embedEndOnSideArrows;
		private bool isApplyingTheme;
		private string placeholderText;
		private bool isPlaceholderShown;
		private bool customBackground;
		private ThemeProxy layoutHelper;
		private Font textFont;

		private bool isCreatingHandle = true;
		private bool isMouseTracking = true;
		private bool isCompact = true;
		private Type valueType = typeof(string);
		/// <summary>
		/// DBNull.Value marks "no value", which is kept distinct from a null reference.
		/// </summary>
		private object currentValue = DBNull.Value;
		private string customFormat = "";
		private string formattedText = "";
		private bool isNotifying = true;
		private bool isSetting = true;
		private bool dateTimeInputEnabled = true;
		private bool allowNull = true;
		private string dataField = "";
		/// <summary>
		/// Starts as DBNull.Value like currentValue, so the first real value is seen as a change.
		/// </summary>
		private object previousValue = DBNull.Value;
		private bool isDesignerLoaded = true;
		private BackgroundPainter StyleResolver = new BackgroundPainter();
		private Color backColor = Color.Empty;
		private Color baseBackColor = Color.Empty;
		private Color foreColor = Color.Empty;
		private Color disabledForeColor = Color.Empty;
		private Color negativeForeColor = Color.Empty;
		private Color borderColor = Color.Empty;
		private bool allowContextMenu = true;
		private bool disableOnNoDataValue = true;
		private bool acceptsEscape = true;
		private bool autoSizeValue = true;
		private System.Windows.Forms.BorderStyle borderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		private Margins margins = new Margins(0, 0, 0, 0);
		private string placeholder = "";
		/// <summary>
		/// MaxLength starts at 32767, the same as the DefaultValue attribute, so an untouched
		/// control is not serialized.
		/// </summary>
		private int maxLength = maxTextLength;
		#endregion

		/// <summary>
		/// Indicates whether the control frame should be flat if <b>VisualStyle</b> is set to System.
		/// </summary>
		public static bool FlatSystemBorder { get; set; } = false;

		/// <summary>
		/// Resolves private members of TextBox and Control by reflection once per process. If
		/// lookup throws, all three are null, so every caller must check for null before invoking
		/// them.
		/// </summary>
		static C1TextBox()
		{
			isReflectionLoaded = false;
			try
			{
				setStateMethod = typeof(TextBox).GetMethod("SetState", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(int), typeof(bool) }, null);
				getStateMethod = typeof(TextBox).GetMethod("GetState", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(int) }, null);
				parentField = typeof(Control).GetField("parent", BindingFlags.Instance | BindingFlags.NonPublic);
			}
			catch
			{
				setStateMethod = null;
				getStateMethod = null;
				parentField = null;
			}
		}

		#region ** constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="C1TextBox"/> class.
		/// </summary>
		public C1TextBox()
		{
			ControlLocalizer.a(typeof(C1TextBox), this);
			Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1TextBox"/> class using the specified runtime key.
		/// </summary>
		/// <param name="runtimeKey">The runtime key.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1TextBox(string runtimeKey)
		{
			// Assembly.GetCallingAssembly reports the assembly that called this constructor. The
			// internal overload lets a wrapper pass its own caller explicitly instead.
			ControlLocalizer.b(typeof(C1TextBox), this, Assembly.GetCallingAssembly(), runtimeKey);
			Initialize();
		}

		internal C1TextBox(Assembly callingAssembly, string runtimeKey)
		{
			ControlLocalizer.b(typeof(C1TextBox), this, callingAssembly, runtimeKey);
			Initialize();
		}

		private void Initialize()
		{
			// The themer must exist before anything reads the color properties, because their
			// getters fall back to controlThemer values.
			controlThemer = (DesignPropertyStore)(object)StyleBase.GetRenderer(GetType(), C1.Win.GaldaZo.VisualStyle.System, null);
			UpdateRegion();
			themeState = new AmbientValueTracker(this, "VisualStyle");
			numericKeysValidator = FlagsConverter.NewUpdateValidator(this, "NumericInputKeys");
			charCategoryValidator = FlagsConverter.NewUpdateValidator(this, "CharCategory");
			// Opaque suppresses the background erase, and ResizeRedraw repaints the whole client
			// on every resize.
			SetStyle(ControlStyles.Opaque | ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, false);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			// Margin edits made through the Margins object reach the control through this handler.
			margins.changedHandler += new EventHandler(HandleMarginsChanged);
			// Adding or removing bindings on DataBindings is tracked through this handler.
			DataBindings.CollectionChanged += new CollectionChangeEventHandler(OnDataBindingsChanged);
			UpdateCultureInfo();
			errorInfo = new ErrorInfo(this);
			maskInfo = new MaskInfo(this, false);
			displayFormatInfo = new FormatInfo(this, FormatTargetEnum.ForDisplay, new FormatErrorHandler(OnFormatError), new FormatEventHandler2(OnFormatting), new FormatEventHandler2(OnFormatted));
			editFormatInfo = new FormatInfo(this, FormatTargetEnum.ForEdit, new FormatErrorHandler(OnFormatError), new FormatEventHandler2(OnFormatting), new FormatEventHandler2(OnFormatted));
			preValidation = new PreValidation(this, new ValidationEventHandler(OnPreValidating), new ValidationEventHandler(OnPreValidated));
			parseInfo = new ParseInfo(this, new ParseEventHandler(OnParsing), new ParseEventHandler(OnParsed));
			postValidation = new PostValidation(this, new ValidationHandler(OnPostValidating), new ValidationHandler(OnPostValidated));
			bindingHelper = new NumericInputHandler(this);
			shortcutHandler = new ShortcutHandler(this);
			dateTimeEditor = new DateTimeInputHandler(this);
			cursorTracker = new InputControlHolder(this);
			editingState = new EditingState(this);
			// The offset starts at zero ticks.
			utcOffset = new TimeSpan(0L);
			// The native AutoSize and border are turned off, and the control applies its own
			// Fixed3D frame. This matches the borderStyle field's default.
			base.AutoSize = false;
			base.BorderStyle = System.Windows.Forms.BorderStyle.None;
			ApplyBorderStyle(System.Windows.Forms.BorderStyle.Fixed3D);
			// lastWidth and lastHeight are captured after bounds are applied, so the first size
			// comparison starts from the real initial size.
			UpdateBounds(Left, Top, Width, Height);
			lastWidth = Width;
			lastHeight = Height;
			RegexState = new MatchCache(this);
			LoopPosition = true;
		}

		private void UpdateBufferedGraphics()
		{
			// The disposed flag stops a late resize or handle event from allocating a new buffer
			// after Dispose has released it.
			if (isDisposed)
				return;
			// Nothing is allocated before the handle exists or while either side is zero. In that
			// case the previous buffer, if any, is kept.
			if (IsHandleCreated && Width > 0 && Height > 0)
			{
				if (bufferedGraphicsContext == null)
					bufferedGraphicsContext = BufferedGraphicsManager.Current;
				// BufferedGraphicsContext serves allocations up to MaximumBuffer from its cached
				// buffer and uses a temporary buffer for anything larger. Sizing it one pixel
				// beyond the control keeps the full-client allocation below inside the cached
				// buffer.
				bufferedGraphicsContext.MaximumBuffer = new Size(Width + 1, Height + 1);
				// The old buffer is released before a new one is taken, so resizing does not hold
				// two buffers at once.
				if (bufferedGraphics != null)
				{
					bufferedGraphics.Dispose();
					bufferedGraphics = null;
				}
				bufferTargetGraphics?.Dispose();
				bufferTargetGraphics = CreateGraphics();
				bufferedGraphics = bufferedGraphicsContext.Allocate(bufferTargetGraphics, new Rectangle(0, 0, Width, Height));
			}
		}

		/// <summary>
		/// Releases the resources used by the control.
		/// </summary>
		/// <param name="disposing"><c>True</c> to release both managed and unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// The base control is disposed first, and only then are the helper objects released.
			// isDisposed is set before the buffer is dropped so UpdateBufferedGraphics cannot
			// recreate it.
			base.Dispose(disposing);
			if (disposing)
			{
				isDisposed = true;
				((IDisposable)validationEngine)?.Dispose();
				((IDisposable)postValidation)?.Dispose();
				((IDisposable)parseInfo)?.Dispose();
				((IDisposable)preValidation)?.Dispose();
				((IDisposable)editFormatInfo)?.Dispose();
				((IDisposable)displayFormatInfo)?.Dispose();
				((IDisposable)maskInfo)?.Dispose();
				themeState?.Dispose();
				if (bufferedGraphics != null)
				{
					bufferedGraphics.Dispose();
					bufferedGraphics = null;
				}
				bufferTargetGraphics?.Dispose();
				bufferTargetGraphics = null;
				RegexState?.Release();
				cachedRegion?.Dispose();
				accessibility?.Detach();
			}
		}
		#endregion

		#region MarkEmpty

		/// <summary>
		/// Indicates whether to draw a red dotted line around the control when its Empty property is set to <c>True</c>,
		/// that is, when <see cref="System.Windows.Forms.Control.Text"> Text</see>  property does not contain any characters.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TextBox.MarkEmpty", "Draws a red dotted line if Text is empty.")]
		[DefaultValue(false)]
		public bool MarkEmpty
		{
			get { return markEmpty; }
			set
			{
				if (markEmpty != value)
				{
					markEmpty = value;
					// Before the handle exists the flag is only stored. Styles are updated on a
					// later handle creation.
					if (IsHandleCreated)
						UpdateControlStyles(false);
				}
			}
		}

		#endregion MarkEmpty

		#region Placeholder

		/// <summary>
		/// Gets or sets the textual place holder, that is displayed by C1TextBox to prompt the user for information.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1TextBox.Placeholder", "The textual place holder, that is displayed by C1TextBox to prompt the user for information.")]
		[DefaultValue("")]
		public string Placeholder
		{
			get { return placeholder; }
			set
			{
				// Only repaints; a null value is treated like an empty one by
				// IsFloatingPlaceholderActive.
				if (placeholder != value)
				{
					placeholder = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the floating placeholder is enabled.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TextBox.FloatingPlaceholderEnabled", "Indicates whether the floating placeholder is enabled.")]
		[DefaultValue(false)]
		public bool FloatingPlaceHolderEnabled
		{
			get { return floatingPlaceHolderEnabled; }
			set
			{
				if (floatingPlaceHolderEnabled != value)
				{
					floatingPlaceHolderEnabled = value;
					// Switching the floating mode recreates the native handle rather than just
					// repainting.
					SafeRecreateHandle();
				}
			}
		}

		/// <summary>
		/// A floating placeholder needs both a non-empty Placeholder and the flag. Setting either
		/// alone has no floating effect.
		/// </summary>
		internal bool IsFloatingPlaceholderActive
		{
			get { return !string.IsNullOrEmpty(Placeholder) && FloatingPlaceHolderEnabled; }
		}

		#endregion Placeholder

		#region ColorSettings Related

		#region BorderColor

		/// <summary>
		/// Gets or sets the border color of the control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Common.BorderColor", "Gets or sets the border color of the control.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		public Color BorderColor
		{
			// Precedence is as follows. The stored color is returned when customBackground is set
			// or when a non-Custom theme reports the color as a custom override. Otherwise the
			// stored color is returned only if it would be serialized, and the theme color is
			// returned in every other case.
			get
			{
				if (customBackground == true || (visualStyleValue != C1.Win.GaldaZo.VisualStyle.Custom && controlThemer.ShouldSerializeCustomProperty(this, "BorderColor", borderColor)))
				{
					return borderColor;
				}
				if (ShouldSerializeBorderColor())
				{
					return borderColor;
				}
				else
				{
					return controlThemer.BorderColor;
				}
			}
			set
			{
				// Assigning a color the theme does not consider its own switches VisualStyle to
				// Custom before the color is stored. This happens even if the value equals the
				// current color.
				if (controlThemer.IsClassCustomProperty("BorderColor") && !controlThemer.ShouldSerializeCustomProperty(this, "BorderColor", value))
				{
					ControlPropertySetter.SetVisualStyle(this, C1.Win.GaldaZo.VisualStyle.Custom);
				}

				// The event and frame refresh happen only on an actual change.
				if (borderColor != value)
				{
					borderColor = value;
					OnBorderColorChanged(System.EventArgs.Empty);
					RefreshFrame();
				}
			}
		}

		/// <summary>
		/// Determines whether the <b>BorderColor</b> property values should be serialized.
		/// </summary>
		/// <returns><c>True</c> if the input field border color should be serialized in parent container.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBorderColor()
		{
			if ((VisualStyle != C1.Win.GaldaZo.VisualStyle.Custom)
				&& controlThemer.ShouldSerializeCustomProperty(this, "BorderColor", borderColor))
			{
				return false;
			}
			// A color equal to the theme's own color is not persisted. Reloading then follows the
			// theme.
			return (borderColor != Color.Empty) && (borderColor != controlThemer.BorderColor);
		}
		/// <summary>
		/// Resets <b>BorderColor</b> property to default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ResetBorderColor()
		{
			borderColor = Color.Empty;
			OnBorderColorChanged(System.EventArgs.Empty);
		}

		#endregion BorderColor

		#region VisualStyle

		/// <summary>
		/// Gets or sets the visual style of the control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Common.VisualStyle", "Gets or sets the visual style of the control.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		public VisualStyle VisualStyle
		{
			get
			{
				return visualStyleValue;
			}
			set
			{
				// isApplyingVisualStyle blocks re-entry while themer calls or event handlers set
				// VisualStyle again.
				if ((isApplyingVisualStyle == false) && (visualStyleValue != value))
				{
					isApplyingVisualStyle = true;
					try
					{
						// Layout is suspended while the themer changes, and ResumeLayout(false)
						// resumes it without forcing an immediate layout pass.
						this.SuspendLayout();
						visualStyleValue = value;
						isBackColorPending = false;
						if (visualStyleValue == C1.Win.GaldaZo.VisualStyle.Custom)
							controlThemer.DetachControl(this);
						else
						{
							// The base style is set before attaching, so AttachControl runs on the
							// renderer for the new style. By this point visualStyleValue already
							// equals value, so VisualStyleBaseStyle does not raise
							// VisualStyleChanged a second time.
							VisualStyleBaseStyle = value;
							controlThemer.AttachControl(this);
						}
						customBackground = false;
						isBackColorPending = false;
						this.ResumeLayout(false);
						OnVisualStyleChanged(EventArgs.Empty);
					}
					finally
					{
						isApplyingVisualStyle = false;
					}
				}
				// Raised on every assignment, including unchanged and re-entrant ones.
				OnVisualStyleChangedInternal();
			}
		}

		private void OnVisualStyleChangedInternal()
		{
			VisualStyleChangedInternal?.Invoke(this, new EventArgs());
		}

		internal event EventHandler VisualStyleChangedInternal;

		/// <summary>
		/// Resets the <b>VisualStyle</b> property to default value;
		/// </summary>
		protected virtual void ResetVisualStyle()
		{
			if (themeState.g)
				return;
			VisualStyle = C1.Win.GaldaZo.VisualStyle.Custom;
			themeState.a();
		}
		/// <summary>
		/// Determines whether the <b>VisualStyle</b> property values should be serialized.
		/// </summary>
		/// <returns><c>True</c> if the <b>VisualStyle</b> property values should be serialized.</returns>
		protected virtual bool ShouldSerializeVisualStyle()
		{
			if (themeState.g)
				return false;
			return VisualStyle != C1.Win.GaldaZo.VisualStyle.Custom;
		}

		/// <summary>
		/// Gets or sets the base style for the <b>VisualStyle</b> property if it is set to any value
		/// except <b>Custom</b> and any control's property value differ from the appropriated theme value.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public VisualStyle VisualStyleBaseStyle
		{
			get { return controlThemer.BaseStyle; }
			set
			{
				// A new renderer is fetched when the base style changes, and also when
				// customBackground is set so that custom colors are dropped.
				if (controlThemer.BaseStyle != value || customBackground)
				{
					controlThemer = (DesignPropertyStore)(object)StyleBase.GetRenderer(GetType(), value, null);
					UpdateRegion();
				}
				// Raised only when the base style differs from VisualStyle, that is, when it is
				// set independently.
				if (visualStyleValue != value)
					OnVisualStyleChanged(System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// Resets the <b>VisualStyleBaseStyle</b> property to the default value (System).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void ResetVisualStyleBaseStyle()
		{
			if (themeState.g)
				return;
			VisualStyleBaseStyle = C1.Win.GaldaZo.VisualStyle.System;
		}
		/// <summary>
		/// Determines whether the <b>VisualStyleBaseStyle</b> property values should be serialized.
		/// </summary>
		/// <returns><c>True</c> if the <b>VisualStyleBaseStyle</b> property values should be serialized.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeVisualStyleBaseStyle()
		{
			if (themeState.g)
				return false;
			return VisualStyleBaseStyle != C1.Win.GaldaZo.VisualStyle.System;
		}
		#endregion VisualStyle

		#region Background/ForeColor

		/// <summary>
		/// Gets or sets the background color of the control.
		/// </summary>
		public new Color BackColor
		{
			get
			{
				if (customBackground == true || (visualStyleValue != C1.Win.GaldaZo.VisualStyle.Custom && controlThemer.ShouldSerializeCustomProperty(this, "BackColor", backColor)))
				{
					return backColor;
				}
				if (ShouldSerializeBackColor())
				{
					return backColor;
				}
				else
				{
					return controlThemer.BackColor;
				}
			}
			// A BackColor that departs from the theme switches to Custom and is remembered in
			// baseBackColor with isBackColorPending set.
			set
			{
				if (controlThemer.IsClassCustomProperty("BackColor"))
				{
					if (!controlThemer.ShouldSerializeCustomProperty(this, "BackColor", value))
					{
						ControlPropertySetter.SetVisualStyle(this, C1.Win.GaldaZo.VisualStyle.Custom);

						if (customBackground)
							controlThemer.SetCustomBackColor(value);

						isBackColorPending = true;
						baseBackColor = value;
					}
					else
					{
						isBackColorPending = false;
					}
				}

				// While disabled with a pending themed override, the backColor field is left
				// unchanged and the requested value is held only in baseBackColor. The change
				// event is raised either way.
				if (Enabled || !isBackColorPending)
				{
					backColor = value;
				}

				OnBackColorChanged(System.EventArgs.Empty);
			}
		}

		private Color BackColorInternal
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				if (base.BackColor != value)
				{
					base.BackColor = value;
				}
			}
		}

		private Color ForeColorInternal
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				if (base.ForeColor != value)
				{
					base.ForeColor = value;
				}
			}
		}

		/// <summary>
		/// Determines whether the <b>BackColor</b> property values should be serialized.
		/// </summary>
		/// <returns><c>True</c> if the <b>BackColor</b> property values should be serialized.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBackColor()
		{
			if ((VisualStyle != C1.Win.GaldaZo.VisualStyle.Custom)
				&& controlThemer.ShouldSerializeCustomProperty(this, "BackColor", backColor))
			{
				return false;
			}
			return (backColor != Color.Empty) && (backColor != controlThemer.BackColor);
		}
		/// <summary>
		/// Resets the <b>BackColor</b> property to default value.
		/// </summary>
		public override void ResetBackColor()
		{
			// Clearing the pending flag makes the next disabled assignment store directly again.
			isBackColorPending = false;
			backColor = Color.Empty;
			OnBackColorChanged(EventArgs.Empty);
		}
		/// <summary>
		/// Gets or sets the foreground color of the control.
		/// </summary>
		public new Color ForeColor
		{
			get
			{
				if (customBackground == true || (visualStyleValue != C1.Win.GaldaZo.VisualStyle.Custom && controlThemer.ShouldSerializeCustomProperty(this, "ForeColor", foreColor)))
				{
					return foreColor;
				}
				if (ShouldSerializeForeColor())
				{
					return foreColor;
				}
				else
				{
					return controlThemer.ForeColor;
				}
			}
			set
			{
				if (controlThemer.IsClassCustomProperty("ForeColor"))
				{
					if (!controlThemer.ShouldSerializeCustomProperty(this, "ForeColor", value))
					{
						ControlPropertySetter.SetVisualStyle(this, C1.Win.GaldaZo.VisualStyle.Custom);
						if (customBackground == true)
						{
							controlThemer.SetCustomForeColor(value);
						}
					}
				}

				// While disabled and not Custom, the foreColor field keeps its old value. The
				// change event is still raised.
				if (Enabled || (this.VisualStyle == C1.Win.GaldaZo.VisualStyle.Custom))
				{
					foreColor = value;
				}

				OnForeColorChanged(System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// Determines whether the <b>ForeColor</b> property values should be serialized.
		/// </summary>
		/// <returns><c>True</c> if the <b>ForeColor</b> property values should be serialized.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeForeColor()
		{
			if ((VisualStyle != C1.Win.GaldaZo.VisualStyle.Custom)
				&& controlThemer.ShouldSerializeCustomProperty(this, "ForeColor", foreColor))
			{
				return false;
			}
			return (foreColor != Color.Empty) && (foreColor != controlThemer.ForeColor);
		}
		/// <summary>
		/// Resets the <b>ForeColor</b> property to default value.
		/// </summary>
		public override void ResetForeColor()
		{
			foreColor = Color.Empty;
			OnForeColorChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Gets or sets the foreground color of the disabled control.
		/// </summary>
		[C1Description("C1TextBox.DisabledForeColor", "Gets or sets the foreground color of the disabled control.")]
		public Color DisabledForeColor
		{
			get
			{
				if ((visualStyleValue != C1.Win.GaldaZo.VisualStyle.Custom) && controlThemer.ShouldSerializeCustomProperty(this, "DisabledForeColor", disabledForeColor))
				{
					return disabledForeColor;
				}
				if (ShouldSerializeDisabledForeColor())
				{
					return disabledForeColor;
				}
				else
				{
					return controlThemer.DisabledForeColor;
				}
			}
			set
			{
				if (controlThemer.IsClassCustomProperty("DisabledForeColor"))
				{
					if (!controlThemer.ShouldSerializeCustomProperty(this, "DisabledForeColor", value))
					{
						ControlPropertySetter.SetVisualStyle(this, C1.Win.GaldaZo.VisualStyle.Custom);
						if (customBackground == true)
						{
							controlThemer.SetCustomDisabledForeColor(value);
						}
					}
				}

				// Always stored and always recreates the handle, even when the value is unchanged.
				disabledForeColor = value;

				UpdateControlStyles(false);
				SafeRecreateHandle();

				OnForeColorChanged(System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// Determines whether the <b>DisabledForeColor</b> property values should be serialized.
		/// </summary>
		/// <returns><c>True</c> if the <b>DisabledForeColor</b> property values should be serialized.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeDisabledForeColor()
		{
			if ((VisualStyle != C1.Win.GaldaZo.VisualStyle.Custom)
				&& controlThemer.ShouldSerializeCustomProperty(this, "DisabledForeColor", disabledForeColor))
			{
				return false;
			}
			// Unlike the other colors, a value equal to the theme's own color is still persisted.
			return (disabledForeColor != Color.Empty);
		}
		/// <summary>
		/// Resets the <b>DisabledForeColor</b> property to default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ResetDisabledForeColor()
		{
			disabledForeColor = Color.Empty;
			OnForeColorChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Gets or sets the foreground color of the control which contains negative value.
		/// Returns Color.Empty when there's no custom color assigned, otherwise the custom color is returned.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1TextBox.NegativeForeColor", "Gets or sets the foreground color of the control which contains negative value.")]
		public Color NegativeForeColor
		{
			get { return negativeForeColor; }
			// No equality check: every assignment recreates the handle and refreshes colors.
			// Color.Empty means no negative coloring is set.
			set
			{
				negativeForeColor = value;
				UpdateControlStyles(false);
				SafeRecreateHandle();
				RefreshColors();
				OnForeColorChanged(System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// Determines whether the <b>NegativeForeColor</b> property values should be serialized.
		/// </summary>
		/// <returns><c>True</c> if the <b>NegativeForeColor</b> property values should be serialized.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeNegativeForeColor()
		{
			return (negativeForeColor != Color.Empty);
		}
		/// <summary>
		/// Resets the <b>NegativeForeColor</b> property to default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ResetNegativeForeColor()
		{
			negativeForeColor = Color.Empty;
			OnForeColorChanged(EventArgs.Empty);
		}
		#endregion Background/ForeColor

		#endregion ColorSettings Related

		#region ** culture

		/// <summary>
		/// Gets or sets a value indicating whether to honor the <b>ColumnStyle</b> properties defined on the
		/// <b>C1ViewColumn</b> object that this control is bound to.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.UseColumnStyles", "Indicates whether to honor the ColumnStyle properties defined on the C1ViewColumn object that this control is bound to.")]
		[DefaultValue(true)]
		public bool UseColumnStyles
		{
			get
			{
				return isCompact;
			}
			set
			{
				if (isCompact != value)
				{
					isCompact = value;
					ApplyColumnStyles();
				}
			}
		}

		/// <summary>
		/// Gets or sets the culture ID.
		/// This culture is used to determine defaults for formatting settings.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.Culture", "The culture ID.")]
		[Localizable(true), TypeConverter(typeof(C1.Win.GaldaZo.Design.CultureConverter))]
		[DefaultValue(0)]
		public int Culture
		{
			get { return culture; }
			set
			{
				if (culture != value)
				{
					culture = value;
					// While Initialization is true, the new ID is only stored.
					if (Initialization == false)
					{
						// The calendar is reset before the culture is reapplied.
						ResetCalendar();
						ApplyCulture();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating what calendar is used to format DateTime.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.CalendarType", "Calendar, used to format date.")]
		[Localizable(true), Editor(typeof(C1.Win.GaldaZo.Design.CalendarTypeEditor), typeof(UITypeEditor))]
		[DefaultValue(CalendarType.Default)]
		public CalendarType CalendarType
		{
			get { return calendarKind; }
			set
			{
				// No equality check: every assignment outside initialization reapplies the
				// culture.
				calendarKind = value;
				if (Initialization == false)
				{
					ApplyCulture();
				}
			}
		}

		/// <summary>
		/// Gets a culture name.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string CultureName
		{
			get { return C1.Win.GaldaZo.Design.CultureConverter.CodeToString(culture); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether current user regional settings should override the selected culture.
		/// This property works only in Windows OS.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.UserCultureOverride", "If True, current user regional settings override the selected culture.")]
		[Localizable(true)]
		[DefaultValue(true)]
		public bool UserCultureOverride
		{
			get
			{
				return isMouseTracking;
			}
			set
			{
				if (isMouseTracking != value)
				{
					isMouseTracking = value;
					// Values 0 and 0x7f (the invariant culture's LCID) skip reapplying when the
					// override flag changes.
					if (Initialization == false && culture != 0 && culture != 0x7f)
					{
						ApplyCulture();
					}
				}
			}
		}

		/// <summary>
		/// Gets the culture info.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CultureInfo CultureInfo
		{
			get
			{
				// The designer always shows the current culture. At run time, the value
				// UpdateCultureInfo stored is returned.
				if (DesignMode == true)
					return CultureInfo.CurrentCulture;
				return culture2;
			}
		}

		internal Calendar ActiveCalendar
		{
			get
			{
				// With no explicit calendar, the culture's own calendar is used.
				if (activeCalendar == null)
					return CultureInfo.DateTimeFormat.Calendar;
				return activeCalendar;
			}
		}

		#endregion

		#region ** format infos

		/// <summary>
		/// Gets an object, containing format settings, used to display value when control is in non-edit mode.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.DisplayFormat", "Format used to display the value when the control is not in edit mode.")]
		[Localizable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FormatInfo DisplayFormat
		{
			get { return displayFormatInfo; }
		}
		/// <summary>
		/// Determines whether the <b>DisplayFormat</b> property values should be serialized.
		/// </summary>
		/// <returns><c>True</c> if the <b>DisplayFormat</b> property values should be serialized.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeDisplayFormat()
		{
			return StringHelper.q(displayFormatInfo);
		}
		/// <summary>
		/// Resets the <b>DisplayFormat</b> property to default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ResetDisplayFormat()
		{
			displayFormatInfo.Reset();
		}

		/// <summary>
		/// Gets an object, containing format settings, used to display value when control is in edit mode.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.EditFormat", "Format used to display the value when the control is in edit mode  (has input focus and is not read-only).")]
		[Localizable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FormatInfo EditFormat
		{
			get { return editFormatInfo; }
		}

		/// <summary>
		/// Gets or sets the rules used to filter keyboard input.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.CharCategory", "Defines rules to filter keyboard input.")]
		[DefaultValue(0)]
		public CharCategory CharCategory
		{
			get { return charCategory; }
			set
			{
				// The assignment takes effect only if the validator accepts the change.
				if (charCategoryValidator.UpdateMemberValue(charCategory, value))
				{
					charCategory = value;
				}
			}
		}

		/// <summary>
		/// Determines whether the <b>EditFormat</b> property values should be serialized.
		/// </summary>
		/// <returns><c>True</c> if the <b>EditFormat</b> property values should be serialized.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeEditFormat()
		{
			return StringHelper.q(editFormatInfo);
		}
		/// <summary>
		/// Resets the <b>EditFormat</b> property to default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ResetEditFormat()
		{
			editFormatInfo.Reset();
		}

		/// <summary>
		/// Gets an object, containing settings, used to parse value, entered by the user, so
		/// it becomes possible to get the value of the specified type.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.ParseInfo", "Settings affecting parsing, that is, converting the string entered by the user to the data type.")]
		[Localizable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ParseInfo ParseInfo
		{
			get { return parseInfo; }
		}
		/// <summary>
		/// Determines whether the <b>ParseInfo</b> property values should be serialized.
		/// </summary>
		/// <returns><c>True</c> if the <b>ParseInfo</b> property values should be serialized.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeParseInfo()
		{
			return StringHelper.q(parseInfo);
		}
		/// <summary>
		/// Resets the <b>ParseInfo</b> property to default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ResetParseInfo()
		{
			parseInfo.Reset();
		}

		/// <summary>
		/// Gets an object, containing settings, describing editing mask.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.MaskInfo", "Edit mask settings.")]
		[Localizable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MaskInfo MaskInfo
		{
			get { return maskInfo; }
		}
		/// <summary>
		/// Determines whether the <b>MaskInfo</b> property values should be serialized.
		/// </summary>
		/// <returns><c>True</c> if the <b>MaskInfo</b> property values should be serialized.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeMaskInfo()
		{
			return StringHelper.q(maskInfo);
		}
		/// <summary>
		/// Resets the <b>MaskInfo</b> property to default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ResetMaskInfo()
		{
			maskInfo.Reset();
		}
		#endregion

		#region ** misc settings

		/// <summary>
		/// Gets or sets the maximum number of characters that can be typed or pasted into the text box.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TextBox.MaxLength", "The maximum number of characters the user can type or paste into the text box control.")]
		[DefaultValue(maxTextLength)]
		public new int MaxLength
		{
			get { return maxLength; }
			set
			{
				// Negative values throw. Zero is accepted and passed through ApplyMaxLength.
				if (value < 0)
					throw new ArgumentOutOfRangeException("MaxLength");
				maxLength = value;
				ApplyMaxLength();
			}
		}

		/// <summary>
		/// With LengthUnit.Byte, each full-width character in the current Text lowers the native
		/// limit by one, so it counts as two units. For example, MaxLength 10 with text of two
		/// half-width and three full-width characters gives a native limit of 7. The limit is
		/// computed from the Text present at the time of the call.
		/// </summary>
		private void ApplyMaxLength()
		{
			int maxLength = MaxLength;
			if (MaxLengthUnit == LengthUnit.Byte)
			{
				string txt = Text;
				// Decrementing stops once the limit falls below 2, so a long full-width text
				// cannot drive the native limit far down.
				for (int idx = 0; idx < txt.Length && maxLength > 1; ++idx)
				{
					if (CharHelper.IsFullWidth(txt[idx]))
					{
						--maxLength;
					}
				}
			}
			this.MaxLengthInternal = maxLength;
		}

		internal int MaxLengthInternal
		{
			set { base.MaxLength = value; }
		}

		/// <summary>
		/// Gets or sets the maximum number of lines.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TextBox.MaxLineCount", "Gets or sets the maximum number of lines.")]
		[DefaultValue(0)]
		public int MaxLineCount
		{
			get { return maxLineCount; }
			set { maxLineCount = value; }
		}

		/// <summary>
		/// Gets or sets the MaxLength unit.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TextBox.MaxLengthUnit", "Determines the unit for counting for the MaxLength property.")]
		[DefaultValue(LengthUnit.Char)]
		public LengthUnit MaxLengthUnit
		{
			get { return maxLengthUnit; }
			set
			{
				// Changing the unit recomputes the native limit against the current Text.
				maxLengthUnit = value;
				ApplyMaxLength();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether string comparisons are case-sensitive.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TextBox.CaseSensitive", "True if string comparisons are case-sensitive; otherwise, False.")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public bool CaseSensitive
		{
			get
			{
				return caseSensitive;
			}
			set
			{
				caseSensitive = value;
			}
		}
		#endregion
	}
}
