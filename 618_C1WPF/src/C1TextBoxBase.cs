using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.ComponentModel;
using System.Globalization;
using System.Diagnostics;
using C1.Util;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using C1.Util.Licensing;


namespace C1.WPF
{
    /// <summary>
    /// Base class representing single line or multiline text box.
    /// </summary>
    [StyleTypedProperty(Property = "ValidationDecoratorStyle", StyleTargetType = typeof(C1ValidationDecorator))]
    [TemplateVisualState(GroupName = "WatermarkStates", Name = "Unwatermarked")]
    [TemplateVisualState(GroupName = "WatermarkStates", Name = "Watermarked")]
    [TemplateVisualState(GroupName = "ValidationStatesStates", Name = "Valid")]
    [TemplateVisualState(GroupName = "ValidationStatesStates", Name = "InvalidUnfocused")]
    [TemplateVisualState(GroupName = "ValidationStatesStates", Name = "InvalidFocused")]
    [TemplateVisualState(GroupName = "FocusStates", Name = "Focused")]
    [TemplateVisualState(GroupName = "FocusStates", Name = "Unfocused")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [LicenseProvider]
    [TemplatePart(Name = C1TextBoxBase.WatermarkElementName, Type = typeof(ContentControl))]
    [TemplatePart(Name = C1TextBoxBase.FocusVisualElementName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = C1TextBoxBase.RootElementElementName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = C1TextBoxBase.PART_ContentHostElementName, Type = typeof(FrameworkElement))]
    public class C1TextBoxBase : System.Windows.Controls.TextBox, INotifyPropertyChanged
    {

        #region Internal

        /// <summary>
        /// Bit flags that order IME composition events against the Text property callback and
        /// TextChanged, whichever of the two arrives first.
        /// </summary>
        private enum Flags
        {
            /// <summary>
            /// Set by TextInputStart and cleared by the TextChanged that completes the composition.
            /// </summary>
            ImeStarted = (1 << 2),
            /// <summary>
            /// Set while a TextInputUpdate carries non-empty composition text. The TextChanged it
            /// posts is swallowed, and the Text callback returns early while it is set.
            /// </summary>
            ImeUpdated = (1 << 3),
            /// <summary>
            /// Set when a composition starts over existing composition text. It lets a TextChanged
            /// that brings no update be dropped once.
            /// </summary>
            ImeReplaceStarted = (1 << 4),

            IgnorePromptChange = 0x00000020,

            /// <summary>
            /// Marks the end of the shared flag range. The flags above it are specific to text
            /// translation.
            /// </summary>
            LASTCOMMON = 0x00000020,

            /// <summary>
            /// The TextChanged event came before the Text property callback. The callback consumes
            /// this flag and raises OnTextTranslation.
            /// </summary>
            TextChangedTriggered = 0x00000040,
            /// <summary>
            /// The Text property callback came before TextChanged. The event consumes this flag and
            /// raises OnTextTranslation.
            /// </summary>
            CallbackTriggered = 0x00000080,
        }

        private Flags _flags = 0;

        private bool GetFlag(Flags flag)
        {
            // True only when every bit of a combined flag is set, not just any one of them.
            return (_flags & flag) == flag;
        }

        /// <summary>
        /// Works on combined flags too. Clearing TextChangedTriggered | CallbackTriggered clears
        /// both bits in one call.
        /// </summary>
        private void SetFlag(Flags flag, bool on)
        {
            if (on)
                _flags |= flag;
            else
                _flags &= ~flag;
        }

        internal System.Windows.Media.Animation.Storyboard _currentState;
        private bool? _isTabStop;
        #endregion


        /// <summary>
        /// Changes the visual state for C1TextBoxBase watermark.
        /// </summary>
        /// <param name="useTransitions">True to use transitions when updating the visual state, false to jump immediately to the new state.</param>
        protected void ChangeVisualStateWatermark(bool useTransitions)
        {
            // Read-only boxes show the watermark whenever they are empty. Editable boxes show it
            // only while they are also unfocused.
            VisualStateHelper.GoToState(this, IsWatermarked ? "Watermarked" : "Unwatermarked", useTransitions);
        }

        /// <summary>
        /// Changes the visual state for C1TextBoxBase focus.
        /// </summary>
        /// <param name="useTransitions">True to use transitions when updating the visual state, false to jump immediately to the new state.</param>
        protected void ChangeVisualStateFocus(bool useTransitions)
        {
            VisualStateHelper.GoToState(this, IsFocused ? "Focused" : "Unfocused", useTransitions);
        }

        #region public

        /// <summary>
        /// Occurs before a key is pressed when a control has focus.
        /// </summary>
        public event KeyEventHandler KeyDown;

        #region dependency properties

        #region C1Text dependency property

        /// <summary>
        /// Identifies the C1Text dependency property.
        /// </summary>
        public static readonly DependencyProperty C1TextProperty =
            DependencyProperty.Register("C1Text", typeof(string), typeof(C1TextBoxBase), new PropertyMetadata("", OnTextChanged));

        /// <summary>
        /// C1Text replaces the Text dependency property.
        /// </summary>
        public string C1Text
        {
            get { return (string)GetValue(C1TextProperty); }
            set { SetValue(C1TextProperty, value); }
        }
#endregion

        #endregion dependency properties

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the property changed event.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #region InternalText
        private static readonly DependencyProperty InternalTextProperty =
            DependencyProperty.Register("InternalText", typeof(string), typeof(C1TextBoxBase),
            new PropertyMetadata("", (d, a) => (d as C1TextBoxBase).OnTextChanged(a)));
        #endregion
        #region IsWatermarked
        /// <summary>
        /// Gets a value indicating whether the control is watermarked.
        /// </summary>
        public virtual bool IsWatermarked
        {
            get
            {
                // A read-only box cannot be typed into, so focus alone does not hide the
                // watermark.
                if (IsReadOnly)
                {
                    return string.IsNullOrEmpty(Text);
                }
                else
                    return !IsFocused && string.IsNullOrEmpty(Text);
            }
        }
        #endregion

        #region reintroduced dependency properties

        #region SelectionBackground

        /// <summary>
        /// Identifies the reintroduced SelectionBackground dependency property.
        /// This property is not browsable at design-time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public static readonly DependencyProperty SelectionBackgroundProperty =
            DependencyProperty.Register("SelectionBackground", typeof(Brush), typeof(C1TextBoxBase));

        /// <summary>
        /// SelectionBackground reintroduces the property, by making it not browsable at design-time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new Brush SelectionBackground
        {
            get { return (Brush)GetValue(SelectionBackgroundProperty); }
            set { SetValue(SelectionBackgroundProperty, value); }
        }

        #endregion SelectionBackground

        #region SelectionForeground

        /// <summary>
        /// Identifies the reintroduced SelectionForeground dependency property.
        /// This property is not browsable at design-time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public static readonly DependencyProperty SelectionForegroundProperty =
            DependencyProperty.Register("SelectionForeground", typeof(Brush), typeof(C1TextBoxBase));

        /// <summary>
        /// SelectionForeground reintroduces the property, by making it not browsable at design-time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new Brush SelectionForeground
        {
            get { return (Brush)GetValue(SelectionForegroundProperty); }
            set { SetValue(SelectionForegroundProperty, value); }
        }

        #endregion SelectionForeground

        #endregion reintroduced properties

        #endregion public

        #region internal

        /// <summary>
        /// Occurs after a text change has been processed.
        /// </summary>
        internal event EventHandler TextTranslation;

        /// <summary>
        /// Raised once per completed text change. It waits until both TextChanged and the Text
        /// property callback have been seen, or until an IME composition ends.
        /// </summary>
        internal virtual void OnTextTranslation()
        {
            if (TextTranslation != null)
                TextTranslation(this, EventArgs.Empty);
        }

        /// <summary>
        /// OnDefaultSelection selects all text only when the caret is at 0 with nothing selected.
        /// This keeps a selection the user made before focus. Any exception from Select is
        /// swallowed.
        /// </summary>
        internal virtual void DoSelectOnFocus()
        {
            if (SelectOnFocus == SelectOnFocusCondition.Always ||
                (SelectOnFocus == SelectOnFocusCondition.OnDefaultSelection
                && SelectionStart == 0 && SelectionLength == 0))
            {
                try
                {
                    Select(0, Text.Length);
                }
                catch (Exception) { }
            }
        }

        #region protected

        #region Protected helpers

        /// <summary>
        /// Called from the constructor to define properties and events.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            LicenseHelper.License(typeof(C1TextBoxBase), this);
            UpdateIsWatermarked();
            // Keeps C1Text equal to Text after each edit. The inequality check stops the two
            // property callbacks from setting each other in a loop.
            TextChanged += (s, e) =>
            {
                if ((string)GetValue(C1TextProperty) != Text) SetValue(C1TextProperty, Text);
            };

            // Handlers for composition start and update feed the IME flags that
            // ProcessTextChangedEvent reads.
            AddHandler(TextCompositionManager.TextInputStartEvent, new TextCompositionEventHandler(C1TextBoxBase_TextInputStart), false);
            AddHandler(TextCompositionManager.TextInputUpdateEvent, new TextCompositionEventHandler(C1TextBoxBase_TextInputUpdate), false);
            // handledEventsToo is true, so the translation logic still runs when another handler
            // has already marked TextChanged handled.
            AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(C1TextBoxBase_TextChanged), true);
        }

        /// <summary>
        /// Called after the template is applied to bind properties and implement functionality common for all derived classes.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            OnWatermarkChanged(null);
            // Binds the private InternalText to Text, so every Text change also passes through
            // OnTextChanged and refreshes the watermark.
            SetBinding(InternalTextProperty, new Binding().From(this, x => x.Text));
            UpdateIsWatermarked();
        }

        /// <summary>
        /// Updates control watermarked state
        /// </summary>
        protected void UpdateIsWatermarked()
        {
            ChangeVisualStateWatermark(true);
            RaisePropertyChanged("IsWatermarked");
        }
        #endregion Protected helpers

        #region virtual methods
        /// <summary>
        /// Called when the logical focus of the control has changed.
        /// </summary>
        /// <param name="oldValue">The previous focus value.</param>
        protected virtual void OnIsFocusedChanged(bool oldValue)
        {
            // Select-on-focus runs only on an enabled control. The watermark state is refreshed
            // either way, because IsWatermarked depends on focus.
            if (IsFocused && IsEnabled)
                DoSelectOnFocus();
            UpdateIsWatermarked();
        }

        /// <summary>
        /// Called when the text of the control has changed.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnTextChanged(DependencyPropertyChangedEventArgs e)
        {
            // Copies the new text into C1Text only when it differs, which stops mutual updates
            // from recursing.
            if ((string)e.NewValue != (string)GetValue(C1TextProperty))
                SetValue(C1TextProperty, e.NewValue);
            UpdateIsWatermarked();
        }

        /// <summary>
        /// Raises the System.Windows.UIElement.KeyDown event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The public KeyDown event runs first. If a subscriber sets Handled, the base TextBox
            // key processing is skipped.
            if (KeyDown != null)
            {
                KeyDown(this, e);
            }

            if (!e.Handled)
            {
                base.OnKeyDown(e);
            }
        }
        #region IsEnabled-changes
        /// <summary>
        /// Saves IsTabStop while the control is disabled and restores the saved value when it is
        /// enabled again. If the control was never disabled, there is nothing to restore.
        /// </summary>
        private void OnIsEnabledChanged(bool oldValue)
        {
            if (IsEnabled)
            {
                //restore everything on enabling
                if (_isTabStop.HasValue)
                {
                    IsTabStop = _isTabStop.Value;
                }
            }
            else
            {
                //save and eventually disable on disabling
                _isTabStop = IsTabStop;
                IsTabStop = false;
            }
        }
        #endregion IsEnabled-changes

        internal virtual void OnWatermarkChanged(object oldValue)
        {
            if (_elementWatermark != null)
            {
                _elementWatermark.Content = Watermark;
                // Makes a Control watermark neither focusable nor hit-testable, so clicks and
                // tabbing go to the text box. Non-Control watermarks are left unchanged.
                Control wm = Watermark as Control;
                if (wm != null)
                {
                    wm.IsTabStop = false;
                    wm.IsHitTestVisible = false;
                }
            }
        }
        #endregion virtual methods

        #region C1Text

        private static void OnTextChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            C1TextBoxBase t = d as C1TextBoxBase;
            string newText = e.NewValue as string;
            if (t.Text != newText)
            {
                // A null C1Text is written to Text as an empty string.
                t.Text = newText ?? "";
            }
        }
        #endregion C1Text

        #region Text translator

        private void C1TextBoxBase_TextChanged(object sender, TextChangedEventArgs e)
        {
            ProcessTextChangedEvent(e);
        }

        private void ProcessTextChangedEvent(TextChangedEventArgs e)
        {
            // Order matters here. The replace check has to clear its flag before the update check
            // reads ImeUpdated.
            bool isImeReplaceStarted = false;
            if (GetFlag(Flags.ImeReplaceStarted))
            {
                isImeReplaceStarted = true;
                SetFlag(Flags.ImeReplaceStarted, false);
                if (!GetFlag(Flags.ImeUpdated))
                {
                    // this TEXT_CHANGED was caused by replacing existing text with the
                    // same starting character.  TEXT_UPDATE did nothing, but TEXT_CHANGED
                    // was posted.
                    return;
                }
            }

            if (GetFlag(Flags.ImeUpdated))
            {
                SetFlag(Flags.ImeUpdated, false);
                if (!isImeReplaceStarted)
                {
                    // this TEXT_CHANGED came from an IME update, we'll ignore it here.
                    return;
                }
            }

            // Both pending-order flags are reset here, because the completed composition
            // supersedes any half-matched pair.
            if (GetFlag(Flags.ImeStarted))
            {
                // this TextChanged completes an IME composition.
                SetFlag(Flags.ImeStarted, false);
                SetFlag(Flags.TextChangedTriggered | Flags.CallbackTriggered, false);
                OnTextTranslation();
            }
            else if (GetFlag(Flags.CallbackTriggered))
            {
                // the Text property callback has already been called.
                OnTextTranslation();
                SetFlag(Flags.CallbackTriggered, false);
            }
            else
            {
                // Text was changed but callback was not triggered yet
                SetFlag(Flags.TextChangedTriggered, true);
            }
        }

        private void OnTextPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // no need to process temp IME start/update events - Text itself hasn't been affected yet
            if (GetFlag(Flags.ImeUpdated))
                return;

            if (GetFlag(Flags.TextChangedTriggered))
            {
                // TextChanged event has already been raised
                OnTextTranslation();
                SetFlag(Flags.TextChangedTriggered, false);
            }
            else
                // TextChanged event was not called prior the property changed
                SetFlag(Flags.CallbackTriggered, true);
        }

        private static void OnTextPropertyChangedCallback(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            ((C1TextBoxBase)d).OnTextPropertyChanged(e);
        }

        private void C1TextBoxBase_TextInputStart(object sender, TextCompositionEventArgs e)
        {
            SetFlag(Flags.ImeStarted, true);
            // Composition text that is already present means this start replaces existing text.
            SetFlag(Flags.ImeReplaceStarted, !string.IsNullOrEmpty(e.TextComposition.CompositionText));
        }

        private void C1TextBoxBase_TextInputUpdate(object sender, TextCompositionEventArgs e)
        {
            SetFlag(Flags.ImeUpdated, !string.IsNullOrEmpty(e.TextComposition.CompositionText));
        }
        #endregion Text translator


        #region IsFocused dependency property

        /// <summary>
        /// Gets a value indicating whether the control has logical focus.
        /// </summary>
        public bool IsFocused
        {
            get { return (bool)GetValue(IsFocusedProperty); }
            private set { SetValue(IsFocusedProperty, value); }
        }

        private static void OnIsFocusedPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TextBoxBase ctrl = d as C1TextBoxBase;
            // OnIsFocusedChanged runs before the focus visual state is updated.
            Debug.Assert(ctrl != null);

            bool oldValue = (bool)e.OldValue;
            ctrl.OnIsFocusedChanged(oldValue);
            ctrl.ChangeVisualStateFocus(true);
        }

        #endregion IsFocused dependency property

        #region Watermark dependency property

        /// <summary>
        /// Gets or sets an object to be shown as watermark when the control value is not set.
        /// </summary>
        public object Watermark
        {
            get { return (object)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        private static void OnWatermarkPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TextBoxBase ctrl = d as C1TextBoxBase;
            Debug.Assert(ctrl != null);

            object oldValue = e.OldValue;
            ctrl.OnWatermarkChanged(oldValue);
        }
        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.C1TextBoxBase.Watermark" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.Register(WatermarkElementName, typeof(object), typeof(C1TextBoxBase),
            new PropertyMetadata(new PropertyChangedCallback(OnWatermarkPropertyChanged)));
        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.C1TextBoxBase.IsFocused" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.Register("IsFocused", typeof(bool), typeof(C1TextBoxBase),
            new PropertyMetadata(new PropertyChangedCallback(OnIsFocusedPropertyChanged)));
        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.C1TextBoxBase.CornerRadius" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(C1TextBoxBase), null);

        /// <summary>
        /// Gets or sets the <see cref="P:C1.WPF.C1TextBoxBase.CornerRadius" /> value.
        /// </summary>
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.C1TextBoxBase.SelectOnFocus" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectOnFocusProperty =
            DependencyProperty.Register("SelectOnFocus", typeof(SelectOnFocusCondition), typeof(C1TextBoxBase),
            new PropertyMetadata(SelectOnFocusCondition.OnDefaultSelection));
        /// <summary>
        /// Gets or sets whether the text should be automatically selected when the control receives focus.
        /// </summary>
        public SelectOnFocusCondition SelectOnFocus
        {
            get { return (SelectOnFocusCondition)GetValue(SelectOnFocusProperty); }
            set { SetValue(SelectOnFocusProperty, value); }
        }

        /// <summary>
        /// Identifies the FocusCuesVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusCuesVisibilityProperty =
            DependencyProperty.Register("FocusCuesVisibility", typeof(Visibility), typeof(C1TextBoxBase), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Gets or sets a value indicating whether the FocusVisual should be visible.
        /// </summary>
        public Visibility FocusCuesVisibility
        {
            get { return (Visibility)GetValue(FocusCuesVisibilityProperty); }
            set { SetValue(FocusCuesVisibilityProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.C1TextBoxBase.DisabledCuesVisibility" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisabledCuesVisibilityProperty =
            DependencyProperty.Register("DisabledCuesVisibility", typeof(Visibility), typeof(C1TextBoxBase), new PropertyMetadata(Visibility.Visible));
        /// <summary>
        /// Gets or sets a value indicating whether the DisabledVisual should be visible.
        /// </summary>
        public Visibility DisabledCuesVisibility
        {
            get { return (Visibility)GetValue(DisabledCuesVisibilityProperty); }
            set { SetValue(DisabledCuesVisibilityProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.C1TextBoxBase.ValidationDecoratorStyle" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValidationDecoratorStyleProperty =
            DependencyProperty.Register("ValidationDecoratorStyle", typeof(Style), typeof(C1TextBoxBase), null);
        /// <summary>
        /// Gets or sets the Style for the <see cref="C1.WPF.C1ValidationDecorator" />.
        /// </summary>
        public Style ValidationDecoratorStyle
        {
            get { return (Style)GetValue(ValidationDecoratorStyleProperty); }
            set { SetValue(ValidationDecoratorStyleProperty, value); }
        }


        /// <summary>
        /// Identifies the MouseOverBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1TextBoxBase), null);

        /// <summary>
        /// Gets or sets the <see cref="T:System.Windows.Media.Brush" /> value to use for MouseOver.
        /// </summary>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        /// <summary>
        /// Identifies the FocusBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusBrushProperty =
            DependencyProperty.Register("FocusBrush", typeof(Brush), typeof(C1TextBoxBase), null);

        /// <summary>
        /// Gets or sets the <see cref="T:System.Windows.Media.Brush" /> value to use for Focus visual.
        /// </summary>
        public Brush FocusBrush
        {
            get { return (Brush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }
        #endregion
        #endregion protected
        #endregion internal

        #region private
        #region Init
        static C1TextBoxBase()
        {
            // This OverrideMetadata call tells the system that this element wants to provide a style that is different than its base class.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1TextBoxBase), new FrameworkPropertyMetadata(typeof(C1TextBoxBase)));
            // Routes Text changes into OnTextPropertyChanged, which pairs them with TextChanged
            // events.
            TextProperty.OverrideMetadata(typeof(C1TextBoxBase), new FrameworkPropertyMetadata(OnTextPropertyChangedCallback));
            IsEnabledProperty.OverrideMetadata(typeof(C1TextBoxBase), new FrameworkPropertyMetadata(true));
        }
        private void C1Control_LostFocus(object sender, RoutedEventArgs e)
        {
            // update control focus status
            IsFocused = false;
        }

        private void C1Control_GotFocus(object sender, RoutedEventArgs e)
        {
            // update control focus status
            IsFocused = true;
        }

        /// <summary>
        /// Initializes a new instance of the C1TextBoxBase class.
        /// </summary>
        public C1TextBoxBase()
        {
            Loaded += (a, b) =>
            {
                ChangeVisualStateWatermark(false);
                ChangeVisualStateFocus(false);
            };
            // IsFocused follows the routed GotFocus and LostFocus events. GotFocus bubbles, so
            // focus moving into a child of the template also sets it.
            GotFocus += new RoutedEventHandler(C1Control_GotFocus);
            LostFocus += new RoutedEventHandler(C1Control_LostFocus);

            // Set any custom default values BEFORE calling ApplyTemplate, to avoid any animations
            SetCustomDefaultValues();
        }

        #endregion Init
        #region ApplyTemplate

        internal ContentControl _elementWatermark;
        internal const string WatermarkElementName = "Watermark";
        internal FrameworkElement _elementFocusVisual;
        internal const string FocusVisualElementName = "FocusVisual";
        internal FrameworkElement _elementRootElement;
        internal const string RootElementElementName = "RootElement";
        internal FrameworkElement _elementPART_ContentHost;
        internal const string PART_ContentHostElementName = "PART_ContentHost";

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Every failed part check appends its message here, so all template problems are
            // reported together.
            string templateApplicationErrors = string.Empty;

            base.OnApplyTemplate();
            _elementWatermark = GetTemplateChild<ContentControl>(WatermarkElementName, false, ref templateApplicationErrors);
            _elementFocusVisual = GetTemplateChild<FrameworkElement>(FocusVisualElementName, false, ref templateApplicationErrors);
            _elementRootElement = GetTemplateChild<FrameworkElement>(RootElementElementName, true, ref templateApplicationErrors);
            _elementPART_ContentHost = GetTemplateChild<FrameworkElement>(PART_ContentHostElementName, true, ref templateApplicationErrors);

            if (!string.IsNullOrEmpty(templateApplicationErrors))
            {
                //if the template is null, the child elements can't be created; this is assumed to be design time and no exception is needed
                if (Template == null)
                    return;
                // Outside the designer, a missing required part (RootElement or PART_ContentHost)
                // throws. In the designer it is ignored.
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1TextBoxBase.\nDetails: {0}",
                        templateApplicationErrors));
                }
            }
            else
            {
                ChangeVisualStateWatermark(false);
                ChangeVisualStateFocus(false);
                // Runs only when every part check passed, so the watermark and the Text binding
                // are set up only on a complete template.
                OnAfterApplyTemplate();
            }
        }

        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject element = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, element, required, ref errors);
            return element as T;
        }
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
        #endregion ApplyTemplate
        #endregion private
    }
}
