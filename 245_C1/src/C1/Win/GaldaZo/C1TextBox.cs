/*
 * Extends the WinForms TextBox with its own appearance, format, culture and length settings,
 * layered over the base control's properties. A static constructor looks up non-public TextBox and
 * Control members by reflection, once per type. The instance constructor builds a renderer
 * (controlTracker) and the helpers for formatting, masking, parsing, validation and input, then
 * sets the base border to None. Colour getters return a stored value only when the theme accepts
 * it or it was set explicitly, and otherwise fall back to a renderer colour. Assigning a value the
 * theme rejects switches VisualStyle to Custom. Culture and calendar changes are applied
 * immediately unless Initialization is true.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using C1.Win.GaldaZo.Design;
using C1.Win.GaldaZo.UIAutomation;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Represents a data bound control used for editing information in text form while supporting data formatting, mask editing, data validation etc.
	/// </summary>
	/// <include file='Doc/C1TextBox.doc.xml'  path='doc/members[@name="C1TextBox"]/*'/>
    [
    ToolboxBitmap(typeof(C1TextBox), "C1TextBox.png"),
    LicenseProvider(typeof(C1LicenseProvider)),
    Designer(typeof(C1TextBoxDesigner)),
    Localization.C1Description("C1TextBox", "Represents a data bound control used for editing information in text form while supporting data formatting, mask editing, data validation etc."),
    DefaultBindingProperty("Value"),
    DefaultProperty("Value")
    ]
	public partial class C1TextBox : TextBox, ISupportInitialize, ICustomTypeDescriptor, IInputBehavior, IComparerProvider, IVisualStyled, IEmbeddedEditor, C1.Win.Themes.Shared.IC1ThemeControl, IRootPathHost, IThemeHost
    {
        #region Fields

	    /// <summary>
	    /// Matches the default of maxLength further down and the DefaultValue attribute on
	    /// MaxLength.
	    /// </summary>
	    private const int maxLengthLimit = 32767;
	    private bool escapePending;
	    private bool isDesignTimeLoaded = true;
	    private bool focusSuppressed;
	    private VisualStyle currentVisualStyle;
	    private ITextBoxRenderer controlTracker;
	    private AmbientPropertyWatcher visualStyleWatcher;
	    private int cultureId;
	    private bool userCultureOverride = true;
	    private CultureInfo currentCulture;
	    private Calendar calendar;
	    private MaskInfo maskInfo;
	    private FormatInfo displayFormatInfo;
	    private FormatInfo detachedFormatInfo;
	    private PreValidation preValidation;
	    private ParseInfo parseInfo;
	    private PostValidation postValidation;
	    /// <summary>
	    /// Value, type and binding state used by the data-binding part of the control.
	    /// </summary>
	    private PropertyDescriptor boundProperty;
	    private bool useColumnStyles = true;
	    private Type dataType = typeof(string);
	    /// <summary>
	    /// Starts as DBNull.Value rather than null, so an unbound control begins with a
	    /// database-style empty value.
	    /// </summary>
	    private object currentValue = DBNull.Value;
	    private bool ignoreNullValues;
	    private bool enforceMaxLength;
	    private FormatTypeEnum formatType;
	    private string customFormat = "";
	    private string nullText = "";
	    private bool emptyAsNull;
	    private bool isLoaded;
	    private bool trimEnd = true;
	    private bool isCaseSensitive;
	    private bool isFormatting;
	    private bool numericInput = true;
	    private NumericInputHelper editorCore;
	    private TextBoxKeyNavigator keyboardHandler;
	    private bool dateTimeInput = true;
	    private DateTimeEditor dateTimeFieldState;
	    private ControlHandle clipboardHandler;
	    private bool clickSelectedAll;
	    private bool currentTimeZone = true;
	    private TimeSpan gmtOffset;
	    private object lastValueBeforeNull;
	    private bool isBound;
	    private object dataSource;
	    private string dataField = "";
	    private ErrorInfo errorDetails;
	    private bool hasError;
	    private object detachedValue;
	    private string lastParsedText;
	    private bool isValidating;
	    private object lastAssignedValue = DBNull.Value;
	    private bool TextByteUtils = true;
	    private bool FormatStateChecker;
	    private int ControlStartup;
	    private int designWidth;
	    private int designHeight;
	    private int extraPadding;
	    private bool StyleFactory;
	    private bool isAutoSizing;
	    private bool isInternalChange;
	    private bool isRecreating;
	    private bool isLayoutPending;
	    private bool focusRectangleVisible;
	    private Color customBackColor;
	    /// <summary>
	    /// The background and colour fields below hold explicitly assigned colours; Color.Empty
	    /// means "not set" and makes the matching getter fall back to the renderer.
	    /// </summary>
	    private BackgroundFill backgroundSetting = new BackgroundFill();
	    private Color customSelectionColor;
	    private Color backColor = Color.Empty;
	    private Color assignedBackColor = Color.Empty;
	    private bool isBackColorSet;
	    private Color foreColor = Color.Empty;
	    private Color disabledForeColor = Color.Empty;
	    private Color negativeForeColor = Color.Empty;
	    private Color borderColor = Color.Empty;
	    private bool contextMenuEnabled = true;
	    private bool isStateActive = true;
	    private bool acceptsEscape = true;
	    private bool isStyleActive = true;
	    private BorderStyle borderStyleBase = BorderStyle.Fixed3D;
	    private VerticalAlignEnum verticalAlignment;
	    /// <summary>
	    /// Starts with all four sides at zero; InitializeState subscribes HandleMarginsChanged to
	    /// its change handler.
	    /// </summary>
	    private Margins margins = new Margins(0, 0, 0, 0);
	    private int leftMargin;
	    private int topMargin;
	    private IValueComparer numericInputSource;
	    private Label overlayLabel;
	    private DaylightTimeAdjustmentEnum daylightAdjustment;
	    private InitialSelectionEnum initialSelection;
	    private ValueChangedBehaviorEnum valueChangedBehavior;
	    private ThemeRenderer textRenderer;
	    private bool inEnabledChange;
	    private bool isApplyingStyle;
	    private string placeholder = "";
		C1.Util.Win.Win32.RECT textBounds;
		C1.Util.Win.Win32.RECT clientBounds;
        C1.Util.Win.Win32.RECT outerBounds;
        long lastClickTicks;
        long lastClickTicks2;
		bool isDisposed;
		private const long doubleClickTicks = 3000000L;
		private static bool isNativeLookupDone;
		/// <summary>
		/// Filled by the static constructor through reflection; each may be null, because GetMethod
		/// and GetField return null when no member matches.
		/// </summary>
		private static readonly MethodInfo setStateMethod;
		private static readonly MethodInfo getStateMethod;
		private static readonly FieldInfo parentField;
	    private const int borderPadding = 4;
	    private bool isMaskComplete;
	    private bool markEmpty;
	    private bool isFocusPending;
	    private int maxLineCount;
	    private LengthUnit lengthUnit;
	    /// <summary>
	    /// The value reported by MaxLength; the base TextBox's own MaxLength may be set lower by
	    /// UpdateMaxLength when the unit is Byte.
	    /// </summary>
	    private int maxLength = 32767;
	    private CalendarType calendarType;
	    private KeyMapper keyMapper;
	    private CharCategory charCategory;
	    private IValueComparer charCategoryValidator;
	    private bool isNegative;
	    private bool isPaintSuspended;
	    private bool isAnimating;
	    private BufferedGraphicsContext bufferContext;
	    private BufferedGraphics bufferGraphics;
	    private int caretWidth;
	    private bool isSelectionVisible;
	    private Region cachedRegion;
	    private bool floatingPlaceholderEnabled;
	    private UiaTextBox accessibilityPeer;
	    /// <summary>
	    /// Each key is a distinct object whose identity alone tells one event apart from another.
	    /// </summary>
	    private static readonly object formatErrorEventKey = new object();
	    private static readonly object formattingEventKey = new object();
	    private static readonly object formattedEventKey = new object();
	    private static readonly object preValidatingEventKey = new object();
	    private static readonly object preValidatedEventKey = new object();
	    private static readonly object parsingEventKey = new object();
	    private static readonly object parsedEventKey = new object();
	    private static readonly object postValidatingEventKey = new object();
	    private static readonly object postValidatedEventKey = new object();
	    private static readonly object borderColorChangedEventKey = new object();
	    private static readonly object visualStyleChangedEventKey = new object();
	    private static readonly object backColorChangedEventKey = new object();
	    private static readonly object foreColorChangedEventKey = new object();
	    private static readonly object valueChangedEventKey = new object();
	    private static readonly object textAlignChangedEventKey = new object();
	    private static readonly object fieldChangedEventKey = new object();
	    private static readonly object layoutEventKey = new object();
	    private static readonly object dataValidatedEventKey = new object();
	    private static readonly object maskChangedEventKey = new object();
	    /// <summary>
	    /// Selection start and length remembered across selection changes.
	    /// </summary>
	    private int lastSelectionStart;
	    private int lastSelectionLength;
	    private bool isSelectionChanging;
	    private MouseLeaveWatcher accessor;
	    private SolidBrush selectionBrush;
	    private bool isTextSelected;
	    private bool isDrawingCaret;

		protected bool m_c1embedded;
		protected bool m_c1embedEndOnSideArrows;

	    private bool isApplyingTheme;
	    private string placeholderText;
	    private bool clipRegionEnabled;
	    private bool isStyleReset;
	    private ThemeProxy hostRenderer;
	    private Font textFont;

	    /// <summary>
	    /// Runs once for the type, before the first instance is created.
	    /// </summary>
	    static C1TextBox()
	    {
			try
			{
				// Looks up the non-public instance methods SetState(int, bool) and GetState(int)
				// and the private Control field "parent". A member that does not exist yields null
				// rather than an exception.
				setStateMethod = typeof(TextBox).GetMethod("SetState", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(int), typeof(bool) }, null);
				getStateMethod = typeof(TextBox).GetMethod("GetState", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(int) }, null);
				parentField = typeof(Control).GetField("parent", BindingFlags.Instance | BindingFlags.NonPublic);
			}
			catch
			{
				// If reflection throws, all three members are cleared together, so none of them is
				// left half-initialised.
				setStateMethod = null;
				getStateMethod = null;
				parentField = null;
			}
	    }
        #endregion

        #region Construction and disposal

        /// <summary>
        /// Registers the type with ComponentRegistry before any state is built, then delegates all
        /// set-up to InitializeState.
        /// </summary>
        public C1TextBox()
        {
            ComponentRegistry.Register(typeof(C1TextBox));
            InitializeState();
        }

        /// <summary>
        /// Order matters here: the property getters dereference controlTracker without a null
        /// check, so the renderer is created before anything can read a colour.
        /// </summary>
        private void InitializeState()
        {
            // Starts with the System style renderer. VisualStyleBaseStyle later swaps it for the
            // renderer of whichever style is chosen.
            this.controlTracker = (ITextBoxRenderer)ControlAppearance.GetRenderer(this.GetType(), VisualStyle.System, null);
            UpdateWindowRegion();
            this.visualStyleWatcher = new AmbientPropertyWatcher(this, "VisualStyle");
            // Both validators are bound to a property name. The CharCategory setter accepts a new
            // value only when its validator's Compare returns true.
            this.numericInputSource = FlagsConverter.NewUpdateValidator(this, "NumericInputKeys");
            this.charCategoryValidator = FlagsConverter.NewUpdateValidator(this, "CharCategory");
            // Opaque with ResizeRedraw means the control paints its whole area itself and repaints
            // on every resize. AllPaintingInWmPaint is switched off, and transparent back colours
            // are allowed.
            this.SetStyle(ControlStyles.Opaque | ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, false);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.margins.changedHandler += new EventHandler(HandleMarginsChanged);
            this.DataBindings.CollectionChanged += new CollectionChangeEventHandler(OnDataBindingsChanged);
            // Resolves currentCulture before the format, parse and mask helpers are created.
            ApplyCultureSetting();
            this.errorDetails = new ErrorInfo(this);
            this.maskInfo = new MaskInfo(this, false);
            // The display and edit formats differ only in their target (ForDisplay or ForEdit).
            // Both route errors and formatting notifications to the same OnFormatError,
            // OnFormatting and OnFormatted handlers.
            this.displayFormatInfo = new FormatInfo(this, FormatTargetEnum.ForDisplay, new FormatErrorHandler(OnFormatError), new FormatHandler(OnFormatting), new FormatHandler(OnFormatted));
            this.detachedFormatInfo = new FormatInfo(this, FormatTargetEnum.ForEdit, new FormatErrorHandler(OnFormatError), new FormatHandler(OnFormatting), new FormatHandler(OnFormatted));
            // Pre-validation, parsing and post-validation each receive a pair of handlers, one
            // raised before the step and one after it.
            this.preValidation = new PreValidation(this, new PreValidationHandler(OnPreValidating), new PreValidationHandler(OnPreValidated));
            this.parseInfo = new ParseInfo(this, new ParseHandler(OnParsing), new ParseHandler(OnParsed));
            this.postValidation = new PostValidation(this, new PostValidationHandler(OnPostValidating), new PostValidationHandler(OnPostValidated));
            this.editorCore = new NumericInputHelper(this);
            this.keyboardHandler = new TextBoxKeyNavigator(this);
            this.dateTimeFieldState = new DateTimeEditor(this);
            this.clipboardHandler = new ControlHandle(this);
            this.keyMapper = new KeyMapper(this);
            this.gmtOffset = new TimeSpan(0L);
            // The base class's auto-size and native border are turned off. The Fixed3D style is
            // passed to ApplyBorderStyle instead, so the stored border setting stays Fixed3D while
            // the base control draws none.
            base.AutoSize = false;
            base.BorderStyle = BorderStyle.None;
            ApplyBorderStyle(BorderStyle.Fixed3D);
            // Reapplies the current bounds after the border change, then records the resulting
            // width and height as designWidth and designHeight.
            base.UpdateBounds(this.Left, this.Top, this.Width, this.Height);
            this.designWidth = this.Width;
            this.designHeight = this.Height;
            AccessorProxy = new MouseLeaveWatcher(this);
            LoopPosition = true;
        }

        /// <summary>
        /// Rebuilds the back buffer to match the control's size. It does nothing after disposal,
        /// before the handle exists, or when either dimension is zero or less.
        /// </summary>
        private void RecreateBuffer()
        {
            if (this.isDisposed)
                return;
            if (this.IsHandleCreated && this.Width > 0 && this.Height > 0)
            {
                // Uses the application's shared BufferedGraphicsManager context, fetched once and
                // then kept.
                if (this.bufferContext == null)
                    this.bufferContext = BufferedGraphicsManager.Current;
                // The maximum buffer is one pixel larger than the control in each direction. For
                // example, a 120×24 control gets a 121×25 limit.
                this.bufferContext.MaximumBuffer = new Size(this.Width + 1, this.Height + 1);
                // The previous buffer is disposed before the new one is allocated, so only one
                // buffer is held at a time.
                if (this.bufferGraphics != null)
                {
                    this.bufferGraphics.Dispose();
                    this.bufferGraphics = null;
                }
                // Allocates a buffer covering exactly the client area, from (0,0) to Width×Height.
                this.bufferGraphics = this.bufferContext.Allocate(this.CreateGraphics(), new Rectangle(0, 0, this.Width, this.Height));
            }
        }

        /// <summary>
        /// Disposes the base control first, then, only on an explicit dispose, marks the control as
        /// disposed and releases the helpers it owns.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                // Setting isDisposed first makes any later RecreateBuffer call return at once.
                this.isDisposed = true;
                ((IDisposable)this.textRenderer)?.Dispose();
                ((IDisposable)this.postValidation)?.Dispose();
                ((IDisposable)this.parseInfo)?.Dispose();
                ((IDisposable)this.preValidation)?.Dispose();
                ((IDisposable)this.detachedFormatInfo)?.Dispose();
                ((IDisposable)this.displayFormatInfo)?.Dispose();
                ((IDisposable)this.maskInfo)?.Dispose();
                this.visualStyleWatcher?.Dispose();
                // Releases the back buffer and clears the reference so it cannot be reused.
                if (this.bufferGraphics != null)
                {
                    this.bufferGraphics.Dispose();
                    this.bufferGraphics = null;
                }
                AccessorProxy?.Detach();
                this.cachedRegion?.Dispose();
                this.accessibilityPeer?.Unsubscribe();
            }
        }
        #endregion

        #region Appearance

        /// <summary>
        /// Static, so one value is shared by every C1TextBox in the process.
        /// </summary>
        public static bool FlatSystemBorder { get; set; }

        /// <summary>
        /// Repaints only through UpdateOpaqueStyles, and only once the window handle exists. Before
        /// that, the new value is just stored.
        /// </summary>
        [
        Localization.C1Category("Behavior"),
        Localization.C1Description("C1TextBox.MarkEmpty", "Draws a red dotted line if Text is empty."),
        DefaultValue(false)
        ]
        public bool MarkEmpty
        {
            get { return this.markEmpty; }
            set
            {
                if (this.markEmpty != value)
                {
                    this.markEmpty = value;
                    if (this.IsHandleCreated)
                        UpdateOpaqueStyles(false);
                }
            }
        }

        /// <summary>
        /// Changing the text only invalidates the control for a repaint. Assigning the same string
        /// again does nothing.
        /// </summary>
        [
        Localization.C1Category("Appearance"),
        Localization.C1Description("C1TextBox.Placeholder", "The textual place holder, that is displayed by C1TextBox to prompt the user for information."),
        DefaultValue("")
        ]
        public string Placeholder
        {
            get { return this.placeholder; }
            set
            {
                if (this.placeholder != value)
                {
                    this.placeholder = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// A change recreates the window handle rather than just repainting it.
        /// </summary>
        [
        Localization.C1Category("Behavior"),
        Localization.C1Description("C1TextBox.FloatingPlaceholderEnabled", "Indicates whether the floating placeholder is enabled."),
        DefaultValue(false)
        ]
        public bool FloatingPlaceHolderEnabled
        {
            get { return this.floatingPlaceholderEnabled; }
            set
            {
                if (this.floatingPlaceholderEnabled != value)
                {
                    this.floatingPlaceholderEnabled = value;
                    SafeRecreateHandle();
                }
            }
        }

        /// <summary>
        /// True only when both a non-empty Placeholder is set and the floating option is on.
        /// </summary>
        internal bool HasFloatingPlaceholder
        {
            get { return !string.IsNullOrEmpty(Placeholder) && FloatingPlaceHolderEnabled; }
        }

        /// <summary>
        /// The getter has three steps. First, it returns the stored colour if isStyleReset is set,
        /// or if the style is not Custom and the theme accepts the stored value; &amp;&amp; binds
        /// tighter than ||, so isStyleReset alone is enough. Second, it returns the stored colour
        /// if ShouldSerializeBorderColor says it was set explicitly. Otherwise it returns the
        /// renderer's DisabledColor.
        /// </summary>
        [
        Localization.C1Category("Appearance"),
        Localization.C1Description("Common.BorderColor", "Gets or sets the border color of the control."),
        RefreshProperties(RefreshProperties.Repaint),
        MergableProperty(true)
        ]
        public Color BorderColor
        {
            get
            {
                if (this.isStyleReset || this.currentVisualStyle != VisualStyle.Custom && this.controlTracker.TryGetThemeValue(this, "BorderColor", this.borderColor))
                    return this.borderColor;
                if (ShouldSerializeBorderColor())
                    return this.borderColor;
                return this.controlTracker.DisabledColor;
            }
            set
            {
                // A value the theme rejects for a themed property switches VisualStyle to Custom
                // before the value is stored.
                if (this.controlTracker.IsThemeProperty("BorderColor") && !this.controlTracker.TryGetThemeValue(this, "BorderColor", value))
                    ControlPropertyHelper.SetVisualStyle(this, VisualStyle.Custom);
                // The change event and the frame refresh run only when the colour actually
                // changes.
                if (this.borderColor != value)
                {
                    this.borderColor = value;
                    OnBorderColorChanged(EventArgs.Empty);
                    RefreshNonClientFrame();
                }
            }
        }

        /// <summary>
        /// False while the theme supplies the colour. Otherwise true only for a non-empty colour
        /// that differs from the renderer's DisabledColor fallback.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeBorderColor()
        {
            if (this.VisualStyle != VisualStyle.Custom && this.controlTracker.TryGetThemeValue(this, "BorderColor", this.borderColor))
                return false;
            return this.borderColor != Color.Empty && this.borderColor != this.controlTracker.DisabledColor;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected void ResetBorderColor()
        {
            // Storing Color.Empty makes the getter fall back to the renderer value.
            this.borderColor = Color.Empty;
            OnBorderColorChanged(EventArgs.Empty);
        }

        /// <summary>
        /// The isApplyingStyle flag blocks re-entry, so a nested VisualStyle assignment made while
        /// a theme is being applied or removed is ignored.
        /// </summary>
        [
        Localization.C1Category("Appearance"),
        Localization.C1Description("Common.VisualStyle", "Gets or sets the visual style of the control."),
        RefreshProperties(RefreshProperties.Repaint),
        MergableProperty(true)
        ]
        public VisualStyle VisualStyle
        {
            get { return this.currentVisualStyle; }
            set
            {
                if (!this.isApplyingStyle && this.currentVisualStyle != value)
                {
                    this.isApplyingStyle = true;
                    try
                    {
                        // Layout is suspended while the theme is swapped, so the intermediate
                        // states do not trigger layout passes.
                        this.SuspendLayout();
                        // The new style is stored before VisualStyleBaseStyle is set. Because of
                        // that, the base-style setter sees currentVisualStyle equal to its value
                        // and does not raise its own OnVisualStyleChanged, so the event fires
                        // once, after ResumeLayout.
                        this.currentVisualStyle = value;
                        this.isBackColorSet = false;
                        if (this.currentVisualStyle == VisualStyle.Custom)
                        {
                            // Custom removes the theme and keeps the current renderer.
                            this.controlTracker.RemoveTheme(this);
                        }
                        else
                        {
                            // Any other style first replaces the renderer with the one for that
                            // style, so ApplyTheme runs on the new renderer.
                            VisualStyleBaseStyle = value;
                            this.controlTracker.ApplyTheme(this);
                        }
                        this.isStyleReset = false;
                        this.isBackColorSet = false;
                        this.ResumeLayout(false);
                        OnVisualStyleChanged(EventArgs.Empty);
                    }
                    finally
                    {
                        // Cleared in finally, so an exception while applying a theme does not
                        // leave the setter blocked.
                        this.isApplyingStyle = false;
                    }
                }
                // Runs on every assignment, including repeats of the same value and ignored
                // re-entrant ones.
                RaiseVisualStyleChangedInternal();
            }
        }

        private void RaiseVisualStyleChangedInternal()
        {
            VisualStyleChangedInternal?.Invoke(this, new EventArgs());
        }

        internal event EventHandler VisualStyleChangedInternal;

        /// <summary>
        /// When the ambient watcher can apply a style, the reset is skipped. Otherwise the style
        /// becomes Custom and the watcher is refreshed.
        /// </summary>
        protected virtual void ResetVisualStyle()
        {
            if (this.visualStyleWatcher.CanApply)
                return;
            this.VisualStyle = VisualStyle.Custom;
            this.visualStyleWatcher.Refresh();
        }

        /// <summary>
        /// An ambient style is never serialized. An explicit one is serialized unless it is Custom.
        /// </summary>
        protected virtual bool ShouldSerializeVisualStyle()
        {
            if (this.visualStyleWatcher.CanApply)
                return false;
            return this.VisualStyle != VisualStyle.Custom;
        }

        /// <summary>
        /// Reads the style from the current renderer rather than from a field of its own.
        /// </summary>
        [
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        RefreshProperties(RefreshProperties.Repaint)
        ]
        public VisualStyle VisualStyleBaseStyle
        {
            get { return this.controlTracker.ThemeVisualStyle; }
            set
            {
                // A new renderer is fetched when the style differs or when isStyleReset is set,
                // even if the style is unchanged, and the window region is then updated.
                if (this.controlTracker.ThemeVisualStyle != value || this.isStyleReset)
                {
                    this.controlTracker = (ITextBoxRenderer)ControlAppearance.GetRenderer(this.GetType(), value, null);
                    UpdateWindowRegion();
                }
                if (this.currentVisualStyle != value)
                    OnVisualStyleChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Skipped under an ambient style. Otherwise it returns to the System renderer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void ResetVisualStyleBaseStyle()
        {
            if (this.visualStyleWatcher.CanApply)
                return;
            VisualStyleBaseStyle = VisualStyle.System;
        }

        /// <summary>
        /// Serialized only when no ambient style applies and the base style is not System.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeVisualStyleBaseStyle()
        {
            if (this.visualStyleWatcher.CanApply)
                return false;
            return !(VisualStyleBaseStyle == VisualStyle.System);
        }

        /// <summary>
        /// Same three-step lookup as BorderColor, falling back to the renderer's BackgroundColor.
        /// </summary>
        public new Color BackColor
        {
            get
            {
                Color color;
                if (this.isStyleReset || this.currentVisualStyle != VisualStyle.Custom && this.controlTracker.TryGetThemeValue(this, "BackColor", this.backColor))
                    color = this.backColor;
                else if (ShouldSerializeBackColor())
                    color = this.backColor;
                else
                    color = this.controlTracker.BackgroundColor;
                return color;
            }
            set
            {
                // For a themed property, isBackColorSet records whether this value was rejected by
                // the theme, which also switches the style to Custom; assignedBackColor keeps the
                // rejected value.
                if (this.controlTracker.IsThemeProperty("BackColor"))
                {
                    if (!this.controlTracker.TryGetThemeValue(this, "BackColor", value))
                    {
                        ControlPropertyHelper.SetVisualStyle(this, VisualStyle.Custom);
                        if (this.isStyleReset)
                            this.controlTracker.SetBorderColor(value);
                        this.isBackColorSet = true;
                        this.assignedBackColor = value;
                    }
                    else
                        this.isBackColorSet = false;
                }
                // While the control is disabled and an explicit colour is recorded, the field
                // keeps its previous value. The new colour stays only in assignedBackColor.
                if (Enabled || !this.isBackColorSet)
                    this.backColor = value;
                // The change event is raised on every assignment, whether or not the field
                // changed.
                OnBackColorChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Wrappers that write the base colour only when it differs, avoiding redundant base
        /// assignments.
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

        /// <summary>
        /// False while the theme supplies the colour. Otherwise true for a non-empty colour that
        /// differs from the renderer's BackgroundColor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeBackColor()
        {
            if (this.VisualStyle != VisualStyle.Custom && this.controlTracker.TryGetThemeValue(this, "BackColor", this.backColor))
                return false;
            return !this.backColor.IsEmpty && this.backColor != this.controlTracker.BackgroundColor;
        }

        /// <summary>
        /// Clears both the stored colour and isBackColorSet, so the getter falls back to the
        /// renderer.
        /// </summary>
        public override void ResetBackColor()
        {
            this.isBackColorSet = false;
            this.backColor = Color.Empty;
            OnBackColorChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Same lookup as BackColor, falling back to the renderer's BorderColor member.
        /// </summary>
        public new Color ForeColor
        {
            get
            {
                if (this.isStyleReset || this.currentVisualStyle != VisualStyle.Custom && this.controlTracker.TryGetThemeValue(this, "ForeColor", this.foreColor))
                    return this.foreColor;
                if (ShouldSerializeForeColor())
                    return this.foreColor;
                return this.controlTracker.BorderColor;
            }
            set
            {
                if (this.controlTracker.IsThemeProperty("ForeColor") && !this.controlTracker.TryGetThemeValue(this, "ForeColor", value))
                {
                    ControlPropertyHelper.SetVisualStyle(this, VisualStyle.Custom);
                    if (this.isStyleReset)
                        this.controlTracker.SetFocusColor(value);
                }
                // The field is written only while the control is enabled or the style is Custom.
                // In a disabled, themed control, the assignment just raises the event.
                if (Enabled || this.VisualStyle == VisualStyle.Custom)
                    this.foreColor = value;
                OnForeColorChanged(EventArgs.Empty);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeForeColor()
        {
            if (this.VisualStyle != VisualStyle.Custom && this.controlTracker.TryGetThemeValue(this, "ForeColor", this.foreColor))
                return false;
            return !this.foreColor.IsEmpty && this.foreColor != this.controlTracker.BorderColor;
        }

        public override void ResetForeColor()
        {
            this.foreColor = Color.Empty;
            OnForeColorChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Unlike BorderColor, BackColor and ForeColor, this getter does not check isStyleReset. It
        /// falls back to the renderer's TextColor.
        /// </summary>
        [
        Localization.C1Description("C1TextBox.DisabledForeColor", "Gets or sets the foreground color of the disabled control.")
        ]
        public Color DisabledForeColor
        {
            get
            {
                if (this.currentVisualStyle != VisualStyle.Custom && this.controlTracker.TryGetThemeValue(this, "DisabledForeColor", this.disabledForeColor))
                    return this.disabledForeColor;
                if (ShouldSerializeDisabledForeColor())
                    return this.disabledForeColor;
                return this.controlTracker.TextColor;
            }
            set
            {
                if (this.controlTracker.IsThemeProperty("DisabledForeColor") && !this.controlTracker.TryGetThemeValue(this, "DisabledForeColor", value))
                {
                    ControlPropertyHelper.SetVisualStyle(this, VisualStyle.Custom);
                    if (this.isStyleReset)
                        this.controlTracker.SetHoverColor(value);
                }
                // Always stored. Then the opaque styles are updated and the handle is recreated
                // before ForeColorChanged is raised.
                this.disabledForeColor = value;
                UpdateOpaqueStyles(false);
                SafeRecreateHandle();
                OnForeColorChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// False while the theme supplies the colour; otherwise true for any non-empty colour.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeDisabledForeColor()
        {
            if (this.VisualStyle != VisualStyle.Custom && this.controlTracker.TryGetThemeValue(this, "DisabledForeColor", this.disabledForeColor))
                return false;
            return !this.disabledForeColor.IsEmpty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected void ResetDisabledForeColor()
        {
            this.disabledForeColor = Color.Empty;
            OnForeColorChanged(EventArgs.Empty);
        }

        /// <summary>
        /// No equality check, so every assignment, even of the same colour, recreates the handle
        /// and reapplies the colours.
        /// </summary>
        [
        Localization.C1Category("Appearance"),
        Localization.C1Description("C1TextBox.NegativeForeColor", "Gets or sets the foreground color of the control which contains negative value.")
        ]
        public Color NegativeForeColor
        {
            get { return this.negativeForeColor; }
            set
            {
                this.negativeForeColor = value;
                UpdateOpaqueStyles(false);
                SafeRecreateHandle();
                UpdateColors();
                OnForeColorChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Serialized whenever a colour has been set, since this property has no renderer fallback.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeNegativeForeColor()
        {
            return !this.negativeForeColor.IsEmpty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected void ResetNegativeForeColor()
        {
            this.negativeForeColor = Color.Empty;
            OnForeColorChanged(EventArgs.Empty);
        }
        #endregion

        #region Format

        /// <summary>
        /// Reapplies the column styles on every real change of the flag.
        /// </summary>
        [
        Localization.C1Category("Format"),
        Localization.C1Description("C1TextBox.UseColumnStyles", "Indicates whether to honor the ColumnStyle properties defined on the C1ViewColumn object that this control is bound to."),
        DefaultValue(true)
        ]
        public bool UseColumnStyles
        {
            get { return this.useColumnStyles; }
            set
            {
                if (this.useColumnStyles != value)
                {
                    this.useColumnStyles = value;
                    ApplyColumnStyles();
                }
            }
        }

        /// <summary>
        /// A new culture id is stored at once. Calendar types are reset and the culture is
        /// reapplied only when Initialization is false.
        /// </summary>
        [
        Localization.C1Category("Format"),
        Localization.C1Description("C1TextBox.Culture", "The culture ID."),
        DefaultValue(0),
        TypeConverter(typeof(CultureConverter)),
        Localizable(true)
        ]
        public int Culture
        {
            get { return this.cultureId; }
            set
            {
                if (this.cultureId != value)
                {
                    this.cultureId = value;
                    if (!Initialization)
                    {
                        ResetCalendarTypes();
                        ReapplyCulture();
                    }
                }
            }
        }

        /// <summary>
        /// No equality check: outside initialization, every assignment reapplies the culture.
        /// </summary>
        [
        Localization.C1Category("Format"),
        Localization.C1Description("C1TextBox.CalendarType", "Calendar, used to format date."),
        DefaultValue(CalendarType.Default),
        Localizable(true),
        Editor(typeof(CalendarTypeEditor), typeof(UITypeEditor))
        ]
        public CalendarType CalendarType
        {
            get { return this.calendarType; }
            set
            {
                this.calendarType = value;
                if (!Initialization)
                    ReapplyCulture();
            }
        }

        /// <summary>
        /// Derived from the numeric id through CultureConverter and hidden from serialization.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public string CultureName
        {
            get { return CultureConverter.CodeToString(this.cultureId); }
        }

        /// <summary>
        /// The change reapplies the culture only outside initialization, and only for culture ids
        /// other than 0 and 127.
        /// </summary>
        [
        Localization.C1Category("Format"),
        Localization.C1Description("C1TextBox.UserCultureOverride", "If True, current user regional settings override the selected culture."),
        DefaultValue(true),
        Localizable(true)
        ]
        public bool UserCultureOverride
        {
            get { return this.userCultureOverride; }
            set
            {
                if (this.userCultureOverride != value)
                {
                    this.userCultureOverride = value;
                    if (!Initialization && this.cultureId != 0 && this.cultureId != 127)
                        ReapplyCulture();
                }
            }
        }

        /// <summary>
        /// In design mode this returns the current thread culture instead of the resolved
        /// currentCulture.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public CultureInfo CultureInfo
        {
            get
            {
                if (!this.DesignMode)
                    return this.currentCulture;
                return CultureInfo.CurrentCulture;
            }
        }

        /// <summary>
        /// An explicitly set calendar wins. Otherwise the calendar of CultureInfo's date format is
        /// used, which in design mode is the current culture's.
        /// </summary>
        internal Calendar ActiveCalendar
        {
            get
            {
                if (this.calendar == null)
                    return CultureInfo.DateTimeFormat.Calendar;
                return this.calendar;
            }
        }

        [
        Localization.C1Category("Format"),
        Localization.C1Description("C1TextBox.DisplayFormat", "Format used to display the value when the control is not in edit mode."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Localizable(true)
        ]
        public FormatInfo DisplayFormat
        {
            get { return this.displayFormatInfo; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeDisplayFormat()
        {
            return TextHelper.HasSerializableProperties(this.displayFormatInfo);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected void ResetDisplayFormat()
        {
            this.displayFormatInfo.Reset();
        }

        [
        Localization.C1Category("Format"),
        Localization.C1Description("C1TextBox.EditFormat", "Format used to display the value when the control is in edit mode  (has input focus and is not read-only)."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Localizable(true)
        ]
        public FormatInfo EditFormat
        {
            get { return this.detachedFormatInfo; }
        }

        /// <summary>
        /// The new category is accepted only when charCategoryValidator.Compare returns true.
        /// Otherwise the assignment is silently ignored.
        /// </summary>
        [
        Localization.C1Category("Format"),
        Localization.C1Description("C1TextBox.CharCategory", "Defines rules to filter keyboard input."),
        DefaultValue(0)
        ]
        public CharCategory CharCategory
        {
            get { return this.charCategory; }
            set
            {
                if (this.charCategoryValidator.Compare(this.charCategory, value))
                    this.charCategory = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeEditFormat()
        {
            return TextHelper.HasSerializableProperties(this.detachedFormatInfo);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected void ResetEditFormat()
        {
            this.detachedFormatInfo.Reset();
        }

        [
        Localization.C1Category("Format"),
        Localization.C1Description("C1TextBox.ParseInfo", "Settings affecting parsing, that is, converting the string entered by the user to the data type."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Localizable(true)
        ]
        public ParseInfo ParseInfo
        {
            get { return this.parseInfo; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeParseInfo()
        {
            return TextHelper.HasSerializableProperties(this.parseInfo);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected void ResetParseInfo()
        {
            this.parseInfo.Reset();
        }

        [
        Localization.C1Category("Format"),
        Localization.C1Description("C1TextBox.MaskInfo", "Edit mask settings."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Localizable(true)
        ]
        public MaskInfo MaskInfo
        {
            get { return this.maskInfo; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeMaskInfo()
        {
            return TextHelper.HasSerializableProperties(this.maskInfo);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected void ResetMaskInfo()
        {
            this.maskInfo.Reset();
        }
        #endregion

        #region Behavior

        /// <summary>
        /// Negative values throw ArgumentOutOfRangeException. Any other value is kept here and then
        /// converted into the base TextBox's limit.
        /// </summary>
        [
        Localization.C1Category("Behavior"),
        Localization.C1Description("C1TextBox.MaxLength", "The maximum number of characters the user can type or paste into the text box control."),
        DefaultValue(32767)
        ]
        public new int MaxLength
        {
            get { return this.maxLength; }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("MaxLength");
                this.maxLength = value;
                UpdateMaxLength();
            }
        }

        /// <summary>
        /// In Byte mode, the base limit drops by one for each full-width character already in Text.
        /// The loop stops once the limit reaches 1. For example, MaxLength 10 with Text containing
        /// two full-width characters gives a base limit of 8. With MaxLength 2 and three full-width
        /// characters it stops at 1. A limit of 0 is passed through unchanged.
        /// </summary>
        private void UpdateMaxLength()
        {
            int length = MaxLength;
            if (MaxLengthUnit == LengthUnit.Byte)
            {
                string text = Text;
                for (int i = 0; i < text.Length && length > 1; i++)
                {
                    if (CharHelper.IsFullWidth(text[i]))
                        length--;
                }
            }
            // The limit is based on Text at the moment of the call. It is recomputed when
            // MaxLength or MaxLengthUnit is assigned.
            BaseMaxLength = length;
        }

        internal int BaseMaxLength
        {
            set { base.MaxLength = value; }
        }

        /// <summary>
        /// Only stored here; nothing in this code reads it back.
        /// </summary>
        [
        Localization.C1Category("Behavior"),
        Localization.C1Description("C1TextBox.MaxLineCount", "Gets or sets the maximum number of lines."),
        DefaultValue(0)
        ]
        public int MaxLineCount
        {
            get { return this.maxLineCount; }
            set { this.maxLineCount = value; }
        }

        /// <summary>
        /// No equality check: every assignment recomputes the base length limit.
        /// </summary>
        [
        Localization.C1Category("Behavior"),
        Localization.C1Description("C1TextBox.MaxLengthUnit", "Determines the unit for counting for the MaxLength property."),
        DefaultValue(typeof(LengthUnit), "Char")
        ]
        public LengthUnit MaxLengthUnit
        {
            get { return this.lengthUnit; }
            set
            {
                this.lengthUnit = value;
                UpdateMaxLength();
            }
        }

        /// <summary>
        /// Only stored here. The getter returns whatever was last assigned.
        /// </summary>
        [
        Localization.C1Category("Behavior"),
        Localization.C1Description("C1TextBox.CaseSensitive", "True if string comparisons are case-sensitive; otherwise, False."),
        DefaultValue(false),
        RefreshProperties(RefreshProperties.Repaint),
        Localizable(true)
        ]
        public bool CaseSensitive
        {
            get { return this.isCaseSensitive; }
            set { this.isCaseSensitive = value; }
        }
        #endregion
	}
}
