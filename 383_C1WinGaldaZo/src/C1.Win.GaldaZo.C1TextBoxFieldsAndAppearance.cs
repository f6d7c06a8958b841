/*
 * Defines the fields, constructors, disposal and appearance-related properties of the C1TextBox
 * text-editing control: border, visual style, colors, placeholder and culture. A constructor first
 * calls ProviderInfo.Validate, then Init builds the visual-style renderer, the update validators,
 * the mask, format, parse and validation objects and the input helpers. Color getters share one
 * precedence: return the stored base color when themes are on or the renderer accepts it as a
 * style value, else return it if it would be serialized, else return the renderer's default. Color
 * setters on styled properties switch the control to VisualStyle.Custom when the new value is not
 * a style value. Culture-related setters re-run ProcessCultureInfoSetup only when Initialization
 * is false.
 */
namespace C1.Win.GaldaZo
{
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.GaldaZo.Localization;


	///<summary>
    /// Represents a data bound control used for editing information in text form
    /// while supporting data formatting, mask editing, data validation etc.
	///</summary>
    [ToolboxBitmap(typeof(C1TextBox), "C1TextBox.png")]
    [LicenseProvider()]
    [Designer(typeof(C1.Win.GaldaZo.Design.C1TextBoxDesigner))]
    [C1Description("C1TextBox", "Represents a data bound control used for editing information in text form while supporting data formatting, mask editing, data validation etc.")]
    [DefaultBindingProperty("Value"), DefaultProperty("Value")]
	public partial class C1TextBox : TextBox, ISupportInitialize, ICustomTypeDescriptor, 
        C1.Win.GaldaZo.IGaldaZoControl, IFlagsUpdateValidatorHost, IVisualStyleHolder, C1.Win.C1Themes.Shared.IC1ThemeControl, C1.Win.C1Themes.Shared.IC1ThemeControlEx2, C1.Win.C1Themes.Shared.IC1ThemeControlEx
    {
		#region fields

        /// <summary>
        /// Starting value of _maxLength.
        /// </summary>
        private const int DEFAULT_MAXLENGTH = 32767;
		
        private bool _firstPaint = true;
        private CharCategory _charCategory;
        private CharCategoryFilter _charCategoryFilter;
        /// <summary>
        /// Created in Init through FlagsConverter.NewUpdateValidator, bound to the CharCategory
        /// property name.
        /// </summary>
        private IFlagsUpdateValidator _uvCharCategory;
        /// <summary>
        /// Same kind of validator as _uvCharCategory, bound to the NumericInputKeys property name.
        /// </summary>
        private IFlagsUpdateValidator _uvNumericInputKeys;
		
		private bool _modifiedAfterGotFocus;
		private bool _useColumnStyles = true;
        private bool _safeRecreatingHandle;

        // visual style
        private VisualStyle _visualStyle = VisualStyle.System;
        /// <summary>
        /// Swapped whenever VisualStyleBaseStyle changes; every color getter, setter and
        /// ShouldSerialize method below consults whichever renderer is current.
        /// </summary>
        private IVsrTextBox _visualStyleRenderer;
        /// <summary>
        /// Watches the ambient "VisualStyle" property; while its CanApply is true, the visual style
        /// Reset and ShouldSerialize methods return without acting.
        /// </summary>
        private AmbientPropertyWatcher _ambientVisualStyleMonitor;

		/// <summary>
		/// Zero is the default; CultureName turns this code into a name through CultureConverter.
		/// </summary>
		private int _cultureCode;
		private bool _userCultureOverride = true; 
		private CultureInfo _cultureInfo;
		private System.Globalization.Calendar _calendar;
		
		private MaskInfo _maskInfo;
		private FormatInfo _displayFormat;
		private FormatInfo _editFormat;
		private PreValidation _preValidation;
		private ParseInfo _parseInfo;
		private PostValidation _postValidation;

		// reference to the bound field's column style (may be null)
		private PropertyDescriptor _fieldDescriptor;

		// the control's data type and the underlying value 
		private System.Type _dataType = typeof(string);
		private object _value = DBNull.Value;
		private bool _valueIsLocked;
        private bool _editMode;
		
		// indicates the format type (automatically determined from Mask, 
		// CustomFormat and dataType properties)
		private FormatTypeEnum _formatType;

		// colors
		private Color _backColor;
		private Color _foreColor;
		/// <summary>
		/// Set by the BackColor setter when the value is not a style value, and cleared by the
		/// VisualStyle setter and ResetBackColor; while it is true on a disabled control, BackColor
		/// does not overwrite _backBaseColor.
		/// </summary>
		private bool _useCustomBackColor;
		/// <summary>
		/// Color.Empty in these base colors means "use the renderer default"; the getters and
		/// ShouldSerialize methods test IsEmpty for this.
		/// </summary>
		private Color _backBaseColor = Color.Empty;
		private Color _customBackColor = Color.Empty;
		private Color _foreBaseColor = Color.Empty;		
		private Color _disabledForeColor = Color.Empty;			// user-defined disabled foreground color (Empty by default)
		private Color _negativeForeColor = Color.Empty;         // user-defined negative controls's foreground color(Empty by default)
		private Color _borderBaseColor = Color.Empty;
		private SolidBrush _disabledBackBrush;

		// special values
		private string _customFormat = "";
		private string _nullText = "";

		// settings
		private bool _trimEnd = true;
		private bool _emptyAsNull;
		private bool _trimStart;
		private bool _showContextMenu = true;
		private bool _caseSensitive;
		private bool _disableOnNoData = true;
		private bool _acceptsEscape = true;
		private bool _autoSize = true;
		private BorderStyle _borderStyle = BorderStyle.Fixed3D;

		protected bool m_c1embedded = false;
		protected bool m_c1embedEndOnSideArrows = false;

		// version 2
		private bool _textDetached;
		private NumericInputHelper _numericInputHelper;
		private FocusMover _focusMover;
		private DateTimeInputHelper _dtInputHelper;
		private RegexMaskInput _regexMaskInput;
		private bool _spDoubleClick;
		private TimeSpan _gmtOffset;
		private bool _dateTimeInput = true;
		private bool _numericInput = true;
		private bool _currentTimeZone = true;
		private object _lastValueBeforeNull;
		private bool _modified;
		private string _dataField = "";
		private object _dataSource;
		private ErrorInfo _errorInfo;
		private bool _errorState;
		private object _valueBeforeEdit;
		/// <summary>
		/// Starts as DBNull.Value, the same as _value.
		/// </summary>
		private object _lastSetValue = DBNull.Value;
        private bool _focusLost = true;
        private string _lastParsedText;
		private bool _refreshInSetValue;
		private bool _mouseDownOccured;
		private int _tabDirection;
		private int _oldw;
		private int _oldh;
		private int _heightMultiline;
		private bool _inValueChanged;
		private bool _creatingHandle;			
		private bool _deferredRecreateHandle;
		private bool _forbidSizeChanging;
		/// <summary>
		/// Starts with all four sides at zero; Init subscribes ProcessMarginsChanged to its Changed
		/// event.
		/// </summary>
		private Margins _margins = new Margins(0, 0, 0, 0);
		private bool _disabledAfterBinding;
		private bool _showFocusRectangle;
		private VerticalAlignEnum _verticalAlign;
		private int _lineCount;
		private int _calculatedFontHeight;
		private Label _label;
		private bool _validation;
		private bool _markEmpty;
		private bool _loopPosition;
		private int _maxLineCount;
		private string _placeholder = "";
		/// <summary>
		/// Starts at DEFAULT_MAXLENGTH.
		/// </summary>
		private int _maxLength = DEFAULT_MAXLENGTH;
		private LengthUnit _lengthUnit;
		private DaylightTimeAdjustmentEnum _daylightTimeAdjustment;
		private bool _isNegative;
		private InitialSelectionEnum _initialSelection;
		private CalendarType _calendarType;
		private bool _settingText;
		private bool _failedValidating;
        /// <summary>
        /// The three buffered-painting objects are rebuilt together in CreateBufferedGraphics and
        /// released in Dispose.
        /// </summary>
        private BufferedGraphicsContext _bufferedGraphicsContext;
        private BufferedGraphics _bufferedGraphics;
        private Graphics _bufferTargetGraphics;

		private int _imeChars = 0;
        /// <summary>
        /// Static, so one value is shared by every instance.
        /// </summary>
        private static bool _internalChangeOfTabIndex;
		private ValueChangedBehaviorEnum _valueChangedBehavior;
        private bool _needRecreateHandle;
        private XpTheme _xpTheme;
        private bool _inOnEnabledChanged;
        private bool _updatingVisualStyle;

        private C1.Util.Win.Win32.RECT _lastNCRect;
        private C1.Util.Win.Win32.RECT _lastClientRect;
        private C1.Util.Win.Win32.RECT _lastFocusRect;
        private long _enterTime;
        private long _clickTime;
        private bool _disposed;
        private const long _editModeStartDelay = 3000000L;

        /// <summary>
        /// Resolved once in the static constructor; all three are null if the lookup throws, and
        /// GetMethod or GetField also return null when nothing matches, so any caller must check
        /// them before use.
        /// </summary>
        private static readonly System.Reflection.MethodInfo s_miSetState;
        private static readonly System.Reflection.MethodInfo s_miGetState;
        private static readonly System.Reflection.FieldInfo s_fi_parent;
        private const int c_enabledFlag = 4;

        private bool _valueChangeSuspended;
        private bool _valueChangeFired;

        // themes
        private bool _changingTheme;
        private string _rootPath;
        private bool _useThemes;
        private C1.Win.C1Themes.Shared.C1ThemeProxy _themeProxy;
        private Font _themedFont;
        /// <summary>
        /// Each instance gets its own helper.
        /// </summary>
        private C1.Win.C1Themes.Shared.ThemeBrushHelper _themeDisabledBackHelper = new C1.Win.C1Themes.Shared.ThemeBrushHelper();

        private Region _roundedRegion;

        // event keys
        private static readonly object EVENT_BorderColorChanged = new object();
        /// <summary>
        /// Each key is a distinct object instance and only its identity matters, so two keys never
        /// compare equal.
        /// </summary>
        private static readonly object EVENT_VisualStyleChanged = new object();
        private static readonly object EVENT_CultureInfoSetup = new object();
        private static readonly object EVENT_FormatError = new object();
        private static readonly object EVENT_Formatting = new object();
        private static readonly object EVENT_Formatted = new object();
        private static readonly object EVENT_PreValidating = new object();
        private static readonly object EVENT_PreValidated = new object();
        private static readonly object EVENT_Parsing = new object();
        private static readonly object EVENT_Parsed = new object();
        private static readonly object EVENT_PostValidating = new object();
        private static readonly object EVENT_PostValidated = new object();
        private static readonly object EVENT_DataTypeChanged = new object();
        private static readonly object EVENT_ValueChanged = new object();
        private static readonly object EVENT_ValidationError = new object();
        private static readonly object EVENT_BindingFormatting = new object();
        private static readonly object EVENT_BindingParsing = new object();
        private static readonly object EVENT_VerticalAlignChanged = new object();
        private static readonly object EVENT_MarginsChanged = new object();
        #endregion

        #region ** ctors

        /// <summary>
        /// Runs once per AppDomain before the first instance is created; any exception from the
        /// reflection lookups is caught so that type initialization cannot fail.
        /// </summary>
        static C1TextBox()
        {
            try
            {
                // The explicit parameter-type arrays select the overload taking (int, bool) for
                // SetState and (int) for GetState.
                s_miSetState = typeof(TextBox).GetMethod("SetState",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic,
                    null, new Type[] { typeof(int), typeof(bool) }, null);
                s_miGetState = typeof(TextBox).GetMethod("GetState",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic,
                    null, new Type[] { typeof(int) }, null);
                // Looks up the non-public instance field named "parent" declared on Control.
                s_fi_parent = typeof(Control).GetField("parent",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            }
            catch
            {
                s_miSetState = null;
                s_miGetState = null;
                s_fi_parent = null;
            }
        }

        /// <summary>
        /// Every constructor follows the same order: validation through ProviderInfo first, then
        /// Init.
        /// </summary>
        public C1TextBox()
            : base()
        {
            ProviderInfo.Validate(typeof(C1TextBox), this);
            Init();
        }

        /// <summary>
        /// Builds all per-instance state; the event subscriptions and helper objects created here
        /// are what Dispose releases later.
        /// </summary>
        private void Init()
        {
            // visual style
            _visualStyleRenderer = (IVsrTextBox)VisualStyleDescriptor.GetRenderer(GetType(), VisualStyle.System, null);
            UpdateRegion();
            _ambientVisualStyleMonitor = new AmbientPropertyWatcher(this, "VisualStyle");

            _uvNumericInputKeys = FlagsConverter.NewUpdateValidator(this, "NumericInputKeys");
            _uvCharCategory = FlagsConverter.NewUpdateValidator(this, "CharCategory");

			// Opaque and ResizeRedraw are switched on, AllPaintingInWmPaint is switched off, and
			// transparent back colors are allowed.
			this.SetStyle(ControlStyles.Opaque | ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, false);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            _margins.Changed += new EventHandler(this.ProcessMarginsChanged);
            this.DataBindings.CollectionChanged += new System.ComponentModel.CollectionChangeEventHandler(
				this.DataBindingChanged);
			// Runs before the format, parse and validation objects are constructed.
			InitialCultureInfoSetup();
			_errorInfo = new ErrorInfo(this);
			_maskInfo = new MaskInfo(this, false);
			// The display and edit FormatInfo objects share the same error, formatting and
			// formatted handlers and differ only in their FormatTargetEnum target.
			_displayFormat = new FormatInfo(this, FormatTargetEnum.ForDisplay, new FormatErrorDelegate(OnFormatError),
				new FormatDelegate(OnFormatting), new FormatDelegate(OnFormatted));
			_editFormat = new FormatInfo(this, FormatTargetEnum.ForEdit, new FormatErrorDelegate(OnFormatError),
				new FormatDelegate(OnFormatting), new FormatDelegate(OnFormatted));
			// Each stage gets a pair of delegates that this control implements: one raised before
			// the stage runs and one raised after it.
			_preValidation = new PreValidation(this, new PreValidationDelegate(OnPreValidating), new PreValidationDelegate(OnPreValidated));
			_parseInfo = new ParseInfo(this, new ParseDelegate(OnParsing), new ParseDelegate(OnParsed));
			_postValidation = new PostValidation(this, new PostValidationDelegate(OnPostValidating), new PostValidationDelegate(OnPostValidated));
			_numericInputHelper = new NumericInputHelper(this);
			_focusMover = new FocusMover(this);
			_dtInputHelper = new DateTimeInputHelper(this);
			_regexMaskInput = new RegexMaskInput(this);
            _charCategoryFilter = new CharCategoryFilter(this);
			_gmtOffset = new TimeSpan(0);
            // The base AutoSize is turned off; the control's own _autoSize field keeps its default
            // of true.
            base.AutoSize = false;
            // bug #18184 - flickering when scrolling grid with bordered editor (2007/09/18)
            base.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // Cause BorderStyle setter has some side-effects
            _setBorderStyleInternal(System.Windows.Forms.BorderStyle.Fixed3D);

            // Re-applies the current bounds, and _oldw and _oldh then record the size at
            // construction.
            UpdateBounds(this.Left, this.Top, this.Width, this.Height);
            _oldw = Width;
            _oldh = Height;
            MouseObserver = new InpMouseObserver(this);
            LoopPosition = true;
        }

        /// <summary>
        /// Does nothing after disposal, before the handle exists, or while either dimension is
        /// zero. Otherwise it sizes the shared context one pixel larger than the control, disposes
        /// the old buffer and target Graphics, and allocates a fresh buffer. Example: a 200x21
        /// control gets MaximumBuffer 201x22 and a buffer covering (0, 0, 200, 21).
        /// </summary>
        void CreateBufferedGraphics()
        {
            if (_disposed)
                return;
            if (IsHandleCreated && Width > 0 && Height > 0)
            {
                if (_bufferedGraphicsContext == null)
                {
                    _bufferedGraphicsContext = BufferedGraphicsManager.Current;
                }
                _bufferedGraphicsContext.MaximumBuffer = new Size(Width + 1, Height + 1);
                // The old buffer and target are disposed before new ones are allocated, so
                // repeated calls after resizing do not leak GDI objects.
                if (_bufferedGraphics != null)
                {
                    _bufferedGraphics.Dispose();
                    _bufferedGraphics = null;
                }
                _bufferTargetGraphics?.Dispose();
                _bufferTargetGraphics = CreateGraphics();
                _bufferedGraphics = _bufferedGraphicsContext.Allocate(_bufferTargetGraphics,
                    new Rectangle(0, 0, Width, Height));
            }
        }

		/// <summary>
		/// Hidden from IntelliSense; the assembly passed to validation is the immediate caller's,
		/// as reported by GetCallingAssembly.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1TextBox(string runtimeKey)
			: base()
		{
			ProviderInfo.Validate(typeof(C1TextBox), this, System.Reflection.Assembly.GetCallingAssembly(), runtimeKey);
			Init();
		}

		/// <summary>
		/// Same as the public runtime-key overload, except that the caller supplies the assembly to
		/// validate against.
		/// </summary>
		internal C1TextBox(System.Reflection.Assembly asm, string runtimeKey)
			: base()
		{
			ProviderInfo.Validate(typeof(C1TextBox), this, asm, runtimeKey);
			Init();
		}
		#endregion

		#region ** overrides
		
		/// <summary>
		/// The base class is disposed first. The managed cleanup then runs only when disposing is
		/// true: it sets _disposed, which stops CreateBufferedGraphics, and releases the pipeline
		/// objects in the reverse of their creation order in Init, each after a null check.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
            if (disposing)
            {
                _disposed = true;
                if (_xpTheme != null)
                    ((IDisposable)_xpTheme).Dispose();
                if (_postValidation != null)
                    ((IDisposable)_postValidation).Dispose();
                if (_parseInfo != null)
                    ((IDisposable)_parseInfo).Dispose();
                if (_preValidation != null)
                    ((IDisposable)_preValidation).Dispose();
                if (_editFormat != null)
                    ((IDisposable)_editFormat).Dispose();
                if (_displayFormat != null)
                    ((IDisposable)_displayFormat).Dispose();
                if (_maskInfo != null)
                    ((IDisposable)_maskInfo).Dispose();
                if (_ambientVisualStyleMonitor != null)
                    _ambientVisualStyleMonitor.Dispose();
                if (_bufferedGraphics != null)
                {
                    _bufferedGraphics.Dispose();
                    _bufferedGraphics = null;
                }
                _bufferTargetGraphics?.Dispose();
                _bufferTargetGraphics = null;
                if (MouseObserver != null)
                    MouseObserver.Dispose();
                if (_roundedRegion != null)
                    _roundedRegion.Dispose();
            }
		}
        #endregion

        #region ** borders

        /// <summary>
        /// Use system border ("flat"-like style) for controls with BorderStyle = Fixed3D.
        /// Default is False.
        /// </summary>
        public static bool FlatSystemBorder
        {
            // Static, so one value applies to every C1TextBox; it starts as false, the default for
            // an auto-property.
            get;
            set;
        }
        #endregion

        #region ** MarkEmpty
        /// <summary>
		/// Draws a red dotted line if Text is empty
		/// </summary>
		[C1Category("Behavior"), C1Description("C1TextBox.MarkEmpty", "Draws a red dotted line if Text is empty.")]
		[DefaultValue(false)]
		public bool MarkEmpty
		{
			get { return _markEmpty; }
			set 
			{
				// The user-paint style is touched only when a handle exists; before that, only the
				// field changes.
				if (_markEmpty != value)
				{
					_markEmpty = value;
                    if (IsHandleCreated)
					    this.SetUserPaint(false);
				}
			}
        }
        #endregion

        #region ** Placeholder

        /// <summary>
        /// The textual place holder, that is displayed by C1TextBox to prompt the user for information.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TextBox.Placeholder", "The textual place holder, that is displayed by C1TextBox to prompt the user for information.")]
        [DefaultValue("")]
        public string Placeholder
        {
            get { return _placeholder; }
            set
            {
                // A change only repaints; the handle is not recreated.
                if (_placeholder != value)
                {
                    _placeholder = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Unlike Placeholder, a change here recreates the handle through SafeRecreateHandle.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TextBox.FloatingPlaceholderEnabled", "Indicates whether the floating placeholder is enabled.")]
        [DefaultValue(false)]
        public bool FloatingPlaceHolderEnabled
        {
            get { return _floatingPlaceHolderEnabled; }
            set
            {
                if (_floatingPlaceHolderEnabled != value)
                {
                    _floatingPlaceHolderEnabled = value;
                    SafeRecreateHandle();
                }
            }
        }

        internal bool IsFloatingPlaceHolderEnabled
        {
            // Both conditions must hold; for example, the flag is true but Placeholder is "", so
            // this returns false.
            get { return !string.IsNullOrEmpty(this.Placeholder) && this.FloatingPlaceHolderEnabled; }
        }

        private bool _floatingPlaceHolderEnabled;
        
        #endregion

        #region ** bordercolor
        /// <summary>
        /// The getter returns _borderBaseColor when themes are on (&amp;&amp; binds tighter than
        /// ||, so _useThemes alone is enough), when the renderer accepts it as a style value, or
        /// when ShouldSerializeBorderColor is true; otherwise it returns the renderer's
        /// DefaultBorderColor.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Common.BorderColor", "Gets or sets the border color of the control.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        public Color BorderColor
        {
            get
            {
                if (_useThemes || _visualStyle != VisualStyle.System && _visualStyleRenderer.PropertyHasStyleValue(this, "BorderColor", _borderBaseColor))
                    return _borderBaseColor;
                if (ShouldSerializeBorderColor())
                    return _borderBaseColor;
                else
                    return _visualStyleRenderer.DefaultBorderColor;
            }
            set
            {
                // When the renderer styles this property and the new color is not one of its style
                // values, the control switches to Custom before the color is stored.
                if (_visualStyleRenderer.IsStyledProperty("BorderColor"))
                {
                    if (!_visualStyleRenderer.PropertyHasStyleValue(this, "BorderColor", value))
                    {
                        VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                    }
                }
                // The change event and the non-client repaint run only when the color differs from
                // the stored one.
                if (_borderBaseColor != value)
                {
                    _borderBaseColor = value;
                    OnBorderColorChanged(EventArgs.Empty);
                    this.SendNcPaint();
                }
            }
        }


		/// <summary>
		/// A color the renderer treats as a style value is never serialized; otherwise a color is
		/// serialized only when it is non-empty and differs from the renderer's default.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBorderColor()
		{
			if (VisualStyle != VisualStyle.System && _visualStyleRenderer.PropertyHasStyleValue(this, "BorderColor", _borderBaseColor))
				return false;

			return (_borderBaseColor != Color.Empty) &&
				(_borderBaseColor != _visualStyleRenderer.DefaultBorderColor);
		}


		/// <summary>
		/// Unlike the setter, this does not call SendNcPaint after clearing the color.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ResetBorderColor()
		{
			_borderBaseColor = Color.Empty;
			OnBorderColorChanged(EventArgs.Empty);
		}
        #endregion

        #region ** visual style

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotPrune]
        internal event EventHandler VisualStyleChangedInternal;

        /// <summary>
        /// Raises the internal event with a fresh EventArgs when anyone is subscribed.
        /// </summary>
        private void OnVisualStyleChangedInternal()
        {
            if (VisualStyleChangedInternal != null)
                VisualStyleChangedInternal(this, new EventArgs());
        }

        /// <summary>
        /// The setter is guarded by _updatingVisualStyle, so a nested assignment made while the
        /// style is being applied is ignored. OnVisualStyleChangedInternal still fires on every
        /// assignment, including unchanged and nested ones.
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
				if (!_updatingVisualStyle)
				{
					if (_visualStyle != value)
					{
						_updatingVisualStyle = true;
						try
						{
							// Layout is suspended while renderer properties change and resumed
							// with false, so no layout pass is forced.
							this.SuspendLayout();
							_visualStyle = value;
							_useCustomBackColor = false;

							// reset properties
							if (_visualStyle == VisualStyle.System)
							{
								// For System, the current renderer is told to reset the control's
								// properties and is not swapped.
								_visualStyleRenderer.ResetProperties(this);
							}
							else
							{
								// The renderer is swapped through VisualStyleBaseStyle before
								// UpdateProperties, so the new renderer applies its properties.
								VisualStyleBaseStyle = value;
								_visualStyleRenderer.UpdateProperties(this);
							}
                            // Choosing a style explicitly turns theme-driven colors off.
                            _useThemes = false;
							_useCustomBackColor = false;
							this.ResumeLayout(false);
							OnVisualStyleChanged(EventArgs.Empty);
						}
						finally
						{
							_updatingVisualStyle = false;
						}
					}
				}
                OnVisualStyleChangedInternal();
            }
		}


		/// <summary>
		/// Does nothing while the ambient style can be applied; otherwise it sets Custom, not
		/// System, and then refreshes the ambient monitor.
		/// </summary>
		protected virtual void ResetVisualStyle()
		{
			if (_ambientVisualStyleMonitor.CanApply)
				return;
			this.VisualStyle = VisualStyle.Custom;

			_ambientVisualStyleMonitor.Refresh();
		}


		/// <summary>
		/// The style is serialized only when no ambient style applies and it differs from System.
		/// </summary>
		protected virtual bool ShouldSerializeVisualStyle()
		{
			if (_ambientVisualStyleMonitor.CanApply)
				return false;
			return VisualStyle != VisualStyle.System;
		}		


        /// <summary>
        /// Reads the renderer's own style and replaces the renderer when the value differs or
        /// themes are on. OnVisualStyleChanged is raised only when _visualStyle differs from the
        /// value, so the VisualStyle setter, which stores _visualStyle first, does not get a second
        /// event from here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public VisualStyle VisualStyleBaseStyle
        {
            get { return _visualStyleRenderer.VisualStyle; }
            set
            {
                if (_visualStyleRenderer.VisualStyle != value || _useThemes)
                {
                    _visualStyleRenderer = (IVsrTextBox)VisualStyleDescriptor.GetRenderer(GetType(), value, null);
                    UpdateRegion();
                }

                if (_visualStyle != value)
                    OnVisualStyleChanged(EventArgs.Empty);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void ResetVisualStyleBaseStyle()
        {
            if (_ambientVisualStyleMonitor.CanApply)
                return;
            VisualStyleBaseStyle = VisualStyle.System;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeVisualStyleBaseStyle()
        {
            if (_ambientVisualStyleMonitor.CanApply)
                return false;
            return VisualStyleBaseStyle != VisualStyle.System;
        }
		#endregion

        #region ** background and foreground colors

		/// <summary>
		/// Uses the same precedence as BorderColor: with themes on or a matching style value the
		/// stored color wins, then a serializable stored color, otherwise the renderer's
		/// DefaultBackground.
		/// </summary>
		public new Color BackColor
		{
			get
			{
				Color result;
                if (_useThemes || _visualStyle != VisualStyle.System && _visualStyleRenderer.PropertyHasStyleValue(this, "BackColor", _backBaseColor))
                    result = _backBaseColor;
                else if (ShouldSerializeBackColor())
                    result = _backBaseColor;
                else
					result = _visualStyleRenderer.DefaultBackground;
				return result;
			}
			set
			{
				// A value that is not a style value switches to Custom, goes to the renderer when
				// themes are on, and is remembered in _customBackColor; a value that is a style
				// value clears the custom flag.
				if (_visualStyleRenderer.IsStyledProperty("BackColor"))
				{
					if (!_visualStyleRenderer.PropertyHasStyleValue(this, "BackColor", value))
					{
						VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                        if (_useThemes)
                        {
                            _visualStyleRenderer.SetCustomBackColor(value);
                        }
                        _useCustomBackColor = true;
						_customBackColor = value;
					}
					else
					{
						_useCustomBackColor = false;
					}
				}

				// On a disabled control with a custom color, the value stays only in
				// _customBackColor, so the stored base color is unchanged. OnBackColorChanged is
				// raised in every case.
				if (Enabled || !_useCustomBackColor)
					_backBaseColor = value;
				OnBackColorChanged(EventArgs.Empty);
			}
		}

        /// <summary>
        /// Assigns to the base property only when the value differs, so an equal assignment raises
        /// no base change notification.
        /// </summary>
        private Color BaseBackColor
		{
			get { return base.BackColor; }
			set
			{
				if (base.BackColor != value)
					base.BackColor = value;
			}
		}

        private Color BaseForeColor
		{
			get { return base.ForeColor; }
			set
			{
				if (base.ForeColor != value)
					base.ForeColor = value;
			}
		}

		// bug #16452 used to reset color in designer
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBackColor()
		{
			// Same rule as ShouldSerializeBorderColor, compared against the renderer's
			// DefaultBackground.
			if (VisualStyle != VisualStyle.System && _visualStyleRenderer.PropertyHasStyleValue(this, "BackColor", _backBaseColor))
				return false;

			return !_backBaseColor.IsEmpty &&
				(_backBaseColor != _visualStyleRenderer.DefaultBackground);
		}

		/// <summary>
		/// Clears both the custom flag and the stored color, so the getter falls back to the
		/// renderer's default.
		/// </summary>
		public override void ResetBackColor()
		{
			_useCustomBackColor = false;
			_backBaseColor = Color.Empty;
			OnBackColorChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Uses the same precedence as BackColor, falling back to the renderer's DefaultForeground.
		/// </summary>
		public new Color ForeColor
		{
			get
			{
                if (_useThemes || _visualStyle != VisualStyle.System && _visualStyleRenderer.PropertyHasStyleValue(this, "ForeColor", _foreBaseColor))
                    return _foreBaseColor;
                if (ShouldSerializeForeColor())
                    return _foreBaseColor;
				else
					return _visualStyleRenderer.DefaultForeground;
			}
			set
			{
				// Unlike BackColor, no custom flag or separate custom color is kept; with themes
				// on, the value also goes to the renderer.
				if (_visualStyleRenderer.IsStyledProperty("ForeColor"))
				{
					if (!_visualStyleRenderer.PropertyHasStyleValue(this, "ForeColor", value))
					{
						VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                        if (_useThemes)
                        {
                            _visualStyleRenderer.SetCustomForeColor(value);
                        }
                    }
				}

				// The color is stored when the control is enabled or uses the System style;
				// otherwise it is dropped, but OnForeColorChanged is still raised.
				if (Enabled || VisualStyle == VisualStyle.System)
					_foreBaseColor = value;
				OnForeColorChanged(EventArgs.Empty);
			}
		}

		// bug #16452 used to reset color in designer
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeForeColor()
		{
			if (VisualStyle != VisualStyle.System && _visualStyleRenderer.PropertyHasStyleValue(this, "ForeColor", _foreBaseColor))
				return false;

			return !_foreBaseColor.IsEmpty &&
				(_foreBaseColor != _visualStyleRenderer.DefaultForeground);
		}

		public override void ResetForeColor()
		{
			_foreBaseColor = Color.Empty;
			OnForeColorChanged(EventArgs.Empty);
		}
        #endregion

        #region ** disabled foreground color

        /// <summary>
        /// Gets or sets the foreground color of the disabled control.        
        /// </summary>        
        [C1Description("C1TextBox.DisabledForeColor", "Gets or sets the foreground color of the disabled control.")]
        public Color DisabledForeColor
		{
			// Unlike the other color getters, _useThemes is not checked here; only a matching
			// style value or a serializable stored color overrides the renderer's
			// DefaultDisabledForeground.
			get
			{
                if (_visualStyle != VisualStyle.System && _visualStyleRenderer.PropertyHasStyleValue(this, "DisabledForeColor", _disabledForeColor))
                    return _disabledForeColor;
                if (ShouldSerializeDisabledForeColor())
                    return _disabledForeColor;
				else
					return _visualStyleRenderer.DefaultDisabledForeground;
			}
			set
			{
				if (_visualStyleRenderer.IsStyledProperty("DisabledForeColor"))
				{
					if (!_visualStyleRenderer.PropertyHasStyleValue(this, "DisabledForeColor", value))
					{
						VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                        if (_useThemes)
                        {
                            _visualStyleRenderer.SetCustomDisabledForeColor(value);
                        }
                    }
				}

                // Stores the value, resets the user-paint style and recreates the handle on every
                // assignment, even when the color is unchanged.
                _disabledForeColor = value;
                SetUserPaint(false);
                SafeRecreateHandle();
                OnForeColorChanged(EventArgs.Empty);
            }
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeDisabledForeColor()
		{
			if (VisualStyle != VisualStyle.System && _visualStyleRenderer.PropertyHasStyleValue(this, "DisabledForeColor", _disabledForeColor))
				return false;

			// Any non-empty color counts; it is not compared with the renderer's default as the
			// other colors are.
			return !_disabledForeColor.IsEmpty;
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ResetDisabledForeColor()
		{
			_disabledForeColor = Color.Empty;
			OnForeColorChanged(EventArgs.Empty);
		}
        #endregion

        #region ** negative controls's foreground color

        /// <summary>
        /// Gets or sets the foreground color of the control which contains negative value.
        /// </summary>
		[C1Category("Appearance")]
        [C1Description("C1TextBox.NegativeForeColor", "Gets or sets the foreground color of the control which contains negative value.")]
		public Color NegativeForeColor
		{
			// The renderer is not consulted: the value is stored as given, and every assignment
			// resets user paint, recreates the handle and recomputes colors through UpdateColors.
			get { return _negativeForeColor; }
			set
			{
				_negativeForeColor = value;
                SetUserPaint(false);
                SafeRecreateHandle();
				UpdateColors();
				OnForeColorChanged(EventArgs.Empty);
			}
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeNegativeForeColor()
		{
			// Serialized whenever it is set; Color.Empty means no negative color has been
			// assigned.
			return !_negativeForeColor.IsEmpty;
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ResetNegativeForeColor()
		{
			_negativeForeColor = Color.Empty;
			OnForeColorChanged(EventArgs.Empty);
		}
        #endregion

        #region ** UseColumnStyles

		/// <summary>
		/// Indicates whether to honor the ColumnStyle properties defined on 
		/// the <see cref="C1ViewColumn"/> object that this control is bound to.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.UseColumnStyles", "Indicates whether to honor the ColumnStyle properties defined on the C1ViewColumn object that this control is bound to.")]
		[DefaultValue(true)]
		public bool UseColumnStyles
		{
			get { return _useColumnStyles; }
			set
			{
				// DefineStyle runs only when the flag actually changes.
				if (_useColumnStyles != value)
				{
					_useColumnStyles = value;
					DefineStyle();
				}
			}
		}
        #endregion

        #region ** culture

        [C1Category("Format")]
		[C1Description("C1TextBox.Culture", "The culture ID.")]
		[DefaultValue(0)]
		[TypeConverter(typeof(C1.Win.GaldaZo.Design.CultureConverter))]
		[Localizable(true)]
		public int Culture
		{
			// During Initialization only the code is stored; otherwise the calendar types are
			// reset before the culture setup runs again.
			get { return _cultureCode; }
			set
			{
				if (_cultureCode != value)
				{
					_cultureCode = value;
					if (!Initialization)
					{
						ResetCalendarTypes();
						ProcessCultureInfoSetup();
					}
				}
			}
		}


		/// <summary>
		/// Calendar, used to format date.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.CalendarType", "Calendar, used to format date.")]
		[DefaultValue(CalendarType.Default)]
		[Localizable(true)]
		[Editor(typeof(C1.Win.GaldaZo.Design.CalendarTypeEditor), typeof(UITypeEditor))]
		public CalendarType CalendarType
		{
			get { return _calendarType; }
			set
			{
				// There is no equality check, so when Initialization is false, every assignment
				// re-runs the culture setup, even with the same value.
				_calendarType = value;
				if (!Initialization)
					ProcessCultureInfoSetup();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string CultureName
		{
			// Derived from _cultureCode on each read, never stored, and hidden from the designer.
			get { return C1.Win.GaldaZo.Design.CultureConverter.CodeToString(_cultureCode); }
		}


		[C1Category("Format")]
		[C1Description("C1TextBox.UserCultureOverride", "If True, current user regional settings override the selected culture.")]
		[DefaultValue(true)]
		[Localizable(true)]
		public bool UserCultureOverride
		{
			get { return _userCultureOverride; }
			set
			{
				if (_userCultureOverride != value)
				{
					_userCultureOverride = value;
					// Toggling the override re-runs setup only outside Initialization and only
					// when the culture code is neither 0 nor 127.
					if (!Initialization && _cultureCode != 0
                        && _cultureCode != 127)
						ProcessCultureInfoSetup();
				}
			}
		}


        /// <summary>
        /// In design mode the current thread culture is returned instead of the configured
        /// _cultureInfo.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CultureInfo CultureInfo
        {
            get
            {
                if (!this.DesignMode)
                    return _cultureInfo;
                return CultureInfo.CurrentCulture;
            }
        }

        internal System.Globalization.Calendar CultCalendar
        {
            // An explicitly stored _calendar wins; otherwise the calendar from CultureInfo's
            // DateTimeFormat is used, which in design mode means the current culture's calendar.
            get { return _calendar == null ? CultureInfo.DateTimeFormat.Calendar : _calendar; }
        }
        #endregion
    }
}
